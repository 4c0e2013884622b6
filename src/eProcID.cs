using UnityEngine;

/// <summary>
/// 用于区分不同界面的程序id
/// </summary>
/// 
public enum eProcID
{
    /// <summary>
    /// None is 0, the default value, so an unset field reads as no screen; the rest count up from
    /// 1, so inserting a member shifts every later value and any stored or serialized number.
    /// </summary>
    None = 0,
    TitlePage,  //标题界面
    Background, //背景界面
    ServerList, //服务器列表
    CardList, //卡牌列表
    CardInfo,  //卡牌详情
    DevTeamDeploy, //卡牌部署界面
    WarningScreen, // 警告界面(主要用于验证用)
    MessageBox, //消息框
    Main,    //主界面
    MainPage, //主页
    Map,     // 迷宫地图界面
    Activity, //活动界面
    MailSys, //邮件系统
    Fight,   //进入战斗界面
    FightEffectPlay, // 战斗表现画面
    Friend, // 好友界面
    Shop, // 商店界面
    Backpack, // 背包界面
    CardUpgrade, // 卡牌升级界面
    CheckList, // 查看服务端存在的指定卡牌的界面
    CollectionBook, // 卡牌(普通或者特殊)的图鉴界面
    CollectionInfo, // 卡牌(普通或者特殊)的图鉴详情界面
    AOG, // 战斗结算界面
    Config, // 更多设置界面
    SoundSetting, // 声音设置界面
    CodeInput, // 激活码输入界面
    Dialog, // 对话界面
    Congratulation, // 庆祝界面
    Education, // 教育界面,主要用于外面链接的教育系统控制
    ZoneInfo, // 关卡情报界面(点击地图中大关卡的图标弹出的界面)
    CardMenu, // 从主界面的健壮菜单调出的界面
    CardList_ViewCardInfo, // 卡牌列表希望查看卡牌详情界面
    CheckList_ViewCardInfo, // 查看卡牌列表希望查看卡牌详情界面
    CardList_CardInfoNoBtn, // 卡牌列表下的卡牌详情界面 不带按钮版
    CheckList_CardInfoNoBtn, // 卡牌查看列表下的卡牌详情界面 不带按钮版
    TeamDeploy_CardList, // 卡牌部署下的卡牌列表
    CardUpgrade_CardList, // 卡牌升级下的卡牌列表
    CardUpgrade_CheckList, // 卡牌升级下的卡牌查看列表
    CardInfo_CardUpgrade, // 卡牌详情下的卡牌升级界面
    CardInfo_CardEvolve, // 卡牌详情下的卡牌进化界面
    CardInfo_CardSkillLearn, // 卡牌详情下的卡牌技能学习界面
    CardInfo_IconLongPress, // 卡牌详情下的卡牌图标的长按界面(卡牌属性解释)
    Achievement,// 成就界面
    RedeemCodeInput = CodeInput,
}
