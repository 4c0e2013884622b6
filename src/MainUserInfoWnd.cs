/*
 * Shows the top user-info bar: player name, level, experience, AP with its recovery countdown,
 * gold, ruby, bean and VIP badge. V_Create caches the labels, slider and sprite nodes, and callers
 * then push fresh values through setPlayerData and setHpRecoverTime. Any counter above 9999999 is
 * shown as "9999999+". The window reacts to no events of its own.
 */
using UnityEngine;
using EldaTor;

public class MainUserInfoWnd : WndBase
{
    #region instance
    #endregion

    #region compoments

    GameObject _Top_Background;
    GameObject _Top_Bean;
    GameObject _Top_Exp;
    GameObject _Top_Gold;
    GameObject _Top_Ap;
    GameObject _Top_Level;
    GameObject _Top_Name;
    GameObject _Top_Ruby;
    GameObject _Top_Slider_Xp;
    GameObject _Top_Slider_Ap;
    GameObject _Top_VIP;

    UILabel Text_Level;
    UILabel Text_Name;
    UILabel Text_Ap_Amount;
    UILabel Text_Ap_Max;
    UILabel Text_Ap_Recover;
    UILabel Text_Exp;
    UILabel Text_Exp_Max;
    UILabel Text_Exp_Slash;
    UILabel Text_Gold;
    UILabel Text_Ruby;
    UILabel Text_Bean;
    UILabel Text_Ap_Slash;
    UILabel Text_XP_Slash;
    
    UISprite Sprite_VIP;

    UISlider Slider_Ap;
    UISlider Slider_Xp;
    #endregion



    #region override

    /// <summary>
    /// Anchored to the top of the screen; the prefab is loaded later by the base class before
    /// V_Create runs.
    /// </summary>
    public MainUserInfoWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "Main_Top_UserInfo";
        _anchor = UIAnchor.Side.Top;
        _bUIRoot = false;
        _pixelPerfect = false;
    }
    protected override void V_Create()
    {
        // Every path is relative to the panel root, so renaming a node in the prefab breaks the
        // matching lookup.
        _Top_Background = _panelGameObj.transform.Find("Background").gameObject;
        _Top_Bean = _panelGameObj.transform.Find("Bean").gameObject;
        _Top_Exp = _panelGameObj.transform.Find("XP").gameObject;
        _Top_Gold = _panelGameObj.transform.Find("Gold").gameObject;
        _Top_Ap = _panelGameObj.transform.Find("AP").gameObject;
        _Top_Level = _panelGameObj.transform.Find("Level").gameObject;
        _Top_Name = _panelGameObj.transform.Find("Name").gameObject;
        _Top_Ruby = _panelGameObj.transform.Find("Ruby").gameObject;
        _Top_Slider_Xp = _panelGameObj.transform.Find("Slider_Xp").gameObject;
        _Top_Slider_Ap = _panelGameObj.transform.Find("Slider_Ap").gameObject;
        _Top_VIP = _panelGameObj.transform.Find("VIP").gameObject;


        // The label fields below are resolved once here, so the setters must not be called before
        // V_Create.
        Text_Level = _Top_Level.transform.Find("Text").GetComponent<UILabel>();
        Text_Name = _Top_Name.transform.Find("Text").GetComponent<UILabel>();

        Text_Ap_Amount = _Top_Ap.transform.Find("Text_Ap_Amount").GetComponent<UILabel>();
        Text_Ap_Max = _Top_Ap.transform.Find("Text_Ap_Max").GetComponent<UILabel>();
        Text_Ap_Recover = _Top_Ap.transform.Find("Text_Ap_Recover").GetComponent<UILabel>();

        Text_Exp = _Top_Exp.transform.Find("Text_Xp_Amount").GetComponent<UILabel>();
        Text_Exp_Max = _Top_Exp.transform.Find("Text_Xp_Max").GetComponent<UILabel>();
        Text_Exp_Slash = _Top_Exp.transform.Find("Text_Xp_Slash").GetComponent<UILabel>();

        Text_Gold = _Top_Gold.transform.Find("Text").GetComponent<UILabel>();
        Text_Ruby = _Top_Ruby.transform.Find("Text").GetComponent<UILabel>();
        Text_Bean = _Top_Bean.transform.Find("Text").GetComponent<UILabel>();

        Sprite_VIP = _Top_VIP.transform.Find("Sprite_Name").GetComponent<UISprite>();

        Slider_Ap = _Top_Slider_Ap.GetComponent<UISlider>();
        Slider_Xp = _Top_Slider_Xp.GetComponent<UISlider>();
    }

    /// <summary>
    /// cd is a remaining time in seconds shown as m:ss, and ep and epMax are the current and
    /// maximum AP.
    /// </summary>
    public void setHpRecoverTime(int cd, int ep, int epMax)
    {
        string epstr = string.Empty;
        string epMaxStr = string.Empty;

        // Values are capped for display only; 12345678 is shown as "9999999+", while the slider
        // below still uses the raw numbers.
        if (ep > 9999999)
            epstr = 9999999.ToString() + "+";
        else
            epstr = ep.ToString();

        if (epMax > 9999999)
            epMaxStr = 9999999.ToString() + "+";
        else
            epMaxStr = epMax.ToString();

        Text_Ap_Amount.text = epstr;
        Text_Ap_Max.text = epMaxStr;

        // A cd of 0 clears the countdown text instead of showing "0:00".
        if (cd != 0)
        {
            // For example, cd = 125 gives min 2 and sec 5, padded to "2:05"; minutes are never
            // padded, so 605 gives "10:05".
            int min = cd / 60;
            int sec = cd % 60;

            string minStr = string.Empty;
            string secStr = string.Empty;

            minStr = min.ToString();
            if (sec < 10)
                secStr = "0" + sec.ToString();
            else
                secStr = sec.ToString();

            Text_Ap_Recover.text = minStr + ":" + secStr;
        }
        else
        {
            Text_Ap_Recover.text = string.Empty;
        }

        // The float casts keep the fraction; with integers, 30 / 60 would give 0 instead of 0.5.
        Slider_Ap.value = (float)ep / (float)epMax;
    }

    /// <summary>
    /// This refreshes every field of the bar in one call, and each call overwrites all the labels.
    /// </summary>
    public void setPlayerData(string nickname,
                              int level,
                              int exp,
                              int nextLevelExp,
                              int ruby,
                              int gold,
                              int bean,
                              int vipLevel)
    {
        Text_Name.text = nickname;
        Text_Level.text = level.ToString();

        string ExpStr = string.Empty;
        string NextLevelExpStr = string.Empty;

        if (exp > 9999999)
            ExpStr = 9999999 + "+";
        else
            ExpStr = exp.ToString();

        if (nextLevelExp > 9999999)
            NextLevelExpStr = 9999999 + "+";
        else
            NextLevelExpStr = nextLevelExp.ToString();

        // Max level is detected when level equals the row count from GetPlayerInfoDataCount and
        // both exp values are 0. In that case the slash label shows "MAX" and the two number
        // labels are blanked.
        if (level == DesignTableMgr.Instance.GetPlayerInfoDataCount() && exp == 0 && nextLevelExp == 0)
        {
            Text_Exp_Slash.text = "MAX";
            Text_Exp.text = string.Empty;
            Text_Exp_Max.text = string.Empty;
        }
        else
        {
            Text_Exp.text = ExpStr;
            Text_Exp_Slash.text = "/";
            Text_Exp_Max.text = NextLevelExpStr;
        }

        if (gold > 9999999)
            Text_Gold.text = 9999999 + "+";
        else
            Text_Gold.text = gold.ToString();

        if (ruby > 9999999)
            Text_Ruby.text = 9999999 + "+";
        else
            Text_Ruby.text = ruby.ToString();

        if (bean > 9999999)
            Text_Bean.text = 9999999 + "+";
        else
            Text_Bean.text = bean.ToString();

        // A VIP level of 0 hides the badge's parent object, not just the sprite.
        if (vipLevel == 0)
        {
            Sprite_VIP.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            Sprite_VIP.transform.parent.gameObject.SetActive(true);

            // The level is zero-padded to two digits, so 3 gives sprite "VIP03" and 12 gives
            // "VIP12".
            string VipStr = (vipLevel < 10) ? ("0" + vipLevel.ToString()) : vipLevel.ToString();

            Sprite_VIP.spriteName = "VIP" + VipStr;
        }

        // As in setHpRecoverTime, the ratio uses the raw, uncapped values.
        Slider_Xp.value = (float)exp / (float)nextLevelExp;
    }

    protected override void V_Destroy()
    {
        
    }

    protected override void V_postVisible(bool bVisible)
    {
        
    }

    /// <summary>
    /// The result is false in both cases; this bar has no clickable behaviour.
    /// </summary>
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        //如果ProcMgr的IsLockInput, 表示有lock, 於是就不能按
        if (MainBaseBehaviour.procMgr.IsLockInput())
            return false;

        return false;
    }

    #endregion

    #region private function
    public float getLabelWidth(UILabel label)
    {
        // This returns the label's NGUI widget width.
        return label.width;
    }
    #endregion
    #region Get, Set
    public GameObject getTopBackground()
    {
        // This exposes the background object, which is null until V_Create has run.
        return _Top_Background;
    }
    #endregion
}
