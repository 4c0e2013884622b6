/*
 * Plain data records for achievement progress, and for the text shown in a popup when an
 * achievement is completed.
 */
using UnityEngine;

	//通用成就数据
	public class AchievementData
	{
		public int ID;              			//成就ID
		public string specialID;				//特殊成就ID
		public int currCount;         			//已完成数量
		/// <summary>
		/// A value of 0 means unclaimed. A record with currCount at or above terminalCurrCount and
		/// got still 0 counts as claimable.
		/// </summary>
		public int got;               			//是否领取
		public int type;                        //成就作用域
		public int terminalCurrCount;    		//作用域基础数值
		public int showEffect;
		public int order;
		public int compare1;
	}

	//成就完成后将弹出的数据
	public class AchievementCompleteData
	{
		public string msgText;						//弹窗的文字内容或特殊成就中的专属文字
        public string iconName;                     //弹窗的图标内容或特殊成就中的圆形头像
        public string achievementTitle;             //通用成就中弹窗的标题
        public string rarityText;                   //通用成就中的稀有度
    }
