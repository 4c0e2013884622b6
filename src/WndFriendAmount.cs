/*
 * Bottom panel of the friend screens, showing a page number, a friend, invitation or
 * battle-partner count, and the beans still available. setPage switches its label groups on and
 * off with FriendAmountVisable and BeanAmountVisable and fills them with setFriendAmountData and
 * setGetBeanNumData. V_Create must have found the labels first.
 */
using UnityEngine;
using EldaTor; 

/// <summary>
/// 好友介面-好友數量
/// </summary>
public partial class WndFriend : WndBase
{
	/// <summary>
	/// Nested window, created by WndFriend.setAmountPanel and registered with the friend proc.
	/// </summary>
	class AmountWnd : WndBase 
	{
		//創建物件
		GameObject _label_PageAmountObj = null; 
		GameObject _friendAmountObj = null;
		
		//放置文字
		UILabel _pageAmount = null; 
		UILabel _friendAmount = null; 
		UILabel _getBeanNum = null;
		//目前物件高度
		int backgroundheight;
		
		#region 物件操作
		//利用粉移動父物件來讓移動父物件切換可視模式
		public AmountWnd(ProcBase proc) : base(proc)
		{
			// Loads the "Friend_Bottom" prefab anchored to the bottom, without its own UI root or
			// pixel-perfect scaling.
			_prefabName = "Friend_Bottom";
			_anchor = UIAnchor.Side.Bottom;
			_bUIRoot = false;
			_pixelPerfect = false;
		}
		
		/// <summary>
		/// 取得高度
		/// </summary>
		/// <value>
		/// The height of the page.
		/// </value>
		public int pageHeight
		{
			// Height of the page background, read in V_Create; it is 0 before that.
			get{ return backgroundheight; }
		}
		#endregion
		
		
		#region 繪圖處理
		/// <summary>
		/// Each label's parent object is the group that the visibility methods toggle.
		/// </summary>
		protected override void V_Create ()
		{
			_label_PageAmountObj = _panelGameObj.transform.Find("Label_PageAmount").gameObject;
			_friendAmountObj = _panelGameObj.transform.Find("Label_FriendAmount").gameObject;
			_pageAmount = _panelGameObj.transform.Find("Label_PageAmount/Text").gameObject.GetComponent<UILabel>();
			_friendAmount = _panelGameObj.transform.Find("Label_FriendAmount/Text").gameObject.GetComponent<UILabel>();
			_getBeanNum = _panelGameObj.transform.Find("Label_GetBeanNum/Text").gameObject.GetComponent<UILabel>();
			backgroundheight = _panelGameObj.transform.Find("Label_PageAmount/PageAmount_Background").GetComponent<UISprite>().height;
		}
		
		/// <summary>
		/// 設定好友數量
		/// </summary>
		/// <param name='windowType'>
		/// Window type.
		/// </param>
		/// <param name='pageAmount'>
		/// Page amount.
		/// </param>
		public void setFriendAmountData(ProcFriend.WindowType windowType, uint pageAmount, uint friendAmount, uint friendAmountMax = 0, uint pageAmountMax = 0)
		{
			// Both groups are switched on first; the FIGHT_FRIEND case turns the page group back
			// off.
			_label_PageAmountObj.SetActive(true);
			_friendAmountObj.SetActive(true);
			
			// With a maximum the page text reads pageAmount/pageAmountMax, for example 1/1;
			// otherwise only the page number is shown.
			if(pageAmountMax > 0)
			{ _pageAmount.text = DefConst.DefString.PageAmount + pageAmount + "/" + pageAmountMax; }
			else
			{ _pageAmount.text = DefConst.DefString.PageAmount + pageAmount; }
			
			switch(windowType)
			{
			case ProcFriend.WindowType.FRIEND:
				// The count is capped at the limit; for example, 120 friends with a limit of 100
				// shows 100/100.
				if(friendAmount >= friendAmountMax)
				{ _friendAmount.text = DefConst.DefString.Friends + " " + friendAmountMax + "/" + friendAmountMax;}
				else
				{ _friendAmount.text = DefConst.DefString.Friends + " " + friendAmount + "/" + friendAmountMax;}
				break;
			case ProcFriend.WindowType.INVITE:
				// Shows the count capped at the maximum, without a slash.
				if(friendAmount >= friendAmountMax)
				{ _friendAmount.text = DefConst.DefString.Invite + " " + friendAmountMax; }
				else
				{ _friendAmount.text = DefConst.DefString.Invite + " " + friendAmount; }
				break;
			case ProcFriend.WindowType.FIGHT_FRIEND:
				//因為戰友模式下所以不用顯示頁數以及放取Bean設置
				_label_PageAmountObj.SetActive(false);
				// Hides the bean group that setPage has just switched on, since the page and bean
				// groups are not used on this page.
				BeanAmountVisable(false);
				
				_friendAmount.text = DefConst.DefString.BattleFriend + " " + friendAmount;
				break;
			default:
				Debug.LogError("沒有此模式可以顯示的數量資訊");
				break;
			}
			
		}
		
		/// <summary>
		/// 設定大心丟棄數量
		/// </summary>
		/// <param name='getBeanNum'>
		/// Get bean number.
		/// </param>
		public void setGetBeanNumData(int getBeanNum)
		{	if(getBeanNum < 0) 
			{ getBeanNum = 0; }
			_getBeanNum.text = DefConst.DefString.defaultStr0441 + getBeanNum;
		}
		
		public void FriendAmountVisable(bool isVisable)
		{
			// Toggles the parent groups of the page and friend count labels, not only the labels.
			_pageAmount.gameObject.transform.parent.gameObject.SetActive(isVisable);
			_friendAmount.gameObject.transform.parent.gameObject.SetActive(isVisable);
		} 
		
		public void BeanAmountVisable(bool isVisable)
		{
			_getBeanNum.gameObject.transform.parent.gameObject.SetActive(isVisable);
		}
		#endregion
	}
}
