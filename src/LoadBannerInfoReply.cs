/*
 * Replaces the stored banner list with the one in the reply. Each entry's id, image URL and link
 * URL become a BannerData, and then the login step is reported complete. A nonzero status only
 * shows the error code and leaves the old banners in place.
 */
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;


public class LoadBannerInfoReply : NetReplyBase
{
	public LoadBannerInfoReply()
	{		
	}
	
	//[重写]网络回复到达时（必要）
	public override void OnNetReply(JsonData obj)
	{

		int result = (int)obj["status"];
		if(result != 0) {
			
			string message = string.Empty;
			switch(result){
			default: 
				message = DefConst.DefString.ErrorCode + result;	
				break;
			}

			MainBaseBehaviour.procMgr.ShowMsgBox(null, message, 
			                                     new string[] { DefConst.DefString.Confirm} , null, null, 0);
			
		} else {

			// "list" is read with string indexes "0", "1", … up to Count-1, so the entries must be
			// keyed without gaps from 0.
			JsonData list = obj["list"];


			// Cleared only on success, right before refilling.
			PlayerData.instance.bannerDataManager.ClearAllBannerData();

			for( uint i=0; i<list.Count; i++ ){

				JsonData ele = list[i.ToString()];
			
				int id = (int)ele["id"];
				// BannerData takes the id as a string, so the numeric id is converted here.
				string id2 = id.ToString();
				string picUrl = (string)ele["url"]; //图片ＵＲＬ
				string linkUrl  = (string)ele["link"];  //点击时的跳转ＵＲＬ

				PlayerData.instance.bannerDataManager.AddBannerData(new BannerData(id2, picUrl, linkUrl ));

			}

            MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadBannerPic complete");

		}
	}

	
	//图片一次加载完毕
	private void LoadBannerPicFinish(){

		//通知观察者
		SubjectNotify(eSubjectKind.DID_LOADBANNERPIC, new ArrayList() { 0 });

	}


}
