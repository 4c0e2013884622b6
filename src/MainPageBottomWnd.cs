/*
 * Builds the main page's bottom button bar once in V_Create by finding each button and badge under
 * BtnGrp, then keeps it current. Button labels are written on creation and again each time the
 * window becomes visible, while badges change only when a caller passes counts to RefreshBadge.
 * Clicks go through V_OnNguiWndEvent, which ignores them while input is locked or
 * PlayerData.instance.educationMgr.NowHasEducation is set. It plays the click sound for buttons in
 * the group and forwards only the friend, backpack and collection book buttons to the parent proc.
 * The other three buttons rely on the ProcSwitcher components attached in V_Create.
 */
using UnityEngine;
using EldaTor;
using static DefConst;

/// <summary>
/// Entry buttons of the main page: card menu, friends, mail, achievements, backpack and collection
/// book. Card menu, mail and achievements need no arguments and switch through a ProcSwitcher on
/// their button; the others go through ProcMainPage. Mail, achievements and friends carry a badge
/// with the count waiting there.
/// </summary>
public class MainPageBottomWnd : WndBase
{
    private ProcMainPage _parentProc;

    private GameObject _btnGrp;
    private GameObject _btnCardMenu;
    private GameObject _btnFriend;
    private GameObject _btnMail;
    private GameObject _btnAchievement;
    private GameObject _btnBackpack;
    private GameObject _btnCollectionBook;

    private GameObject _mailBadge;
    private GameObject _achievementBadge;
    private GameObject _friendBadge;

    public MainPageBottomWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "MainPage_Bottom";
        _anchor = UIAnchor.Side.Bottom;
        _bUIRoot = false;
        _pixelPerfect = false;
        // The cast gives null for any proc that is not a ProcMainPage. The friend, backpack and
        // collection book clicks all call through this field.
        _parentProc = _proc as ProcMainPage;
    }

    protected override void V_Create()
    {
        _btnGrp = _panelGameObj.transform.FindChild("BtnGrp").gameObject;

        _btnCardMenu = _btnGrp.transform.FindChild("Btn_CardMenu").gameObject;
        _btnFriend = _btnGrp.transform.FindChild("Btn_Friend").gameObject;
        _btnMail = _btnGrp.transform.FindChild("Btn_Mail").gameObject;
        _btnAchievement = _btnGrp.transform.FindChild("Btn_Achievement").gameObject;
        _btnBackpack = _btnGrp.transform.FindChild("Btn_Backpack").gameObject;
        _btnCollectionBook = _btnGrp.transform.FindChild("Btn_CollectionBook").gameObject;

        // Each badge is the Badge child of its own button, and setBadge expects a Num label under
        // it.
        _mailBadge = _btnMail.transform.FindChild("Badge").gameObject;
        _achievementBadge = _btnAchievement.transform.FindChild("Badge").gameObject;
        _friendBadge = _btnFriend.transform.FindChild("Badge").gameObject;

        // Only these three buttons get a ProcSwitcher, and V_OnNguiWndEvent does nothing for them
        // beyond the click sound.
        _btnCardMenu.AddComponent<ProcSwitcher>().targetProc = eProcID.CardMenu;
        _btnMail.AddComponent<ProcSwitcher>().targetProc = eProcID.MailSys;
        _btnAchievement.AddComponent<ProcSwitcher>().targetProc = eProcID.Achievement;

        setButtonText();
    }

    protected override void V_Destroy()
    {
    }

    protected override void V_postVisible(bool bVisible)
    {
        if (bVisible)
        {
            setButtonText();
        }
    }

    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (MainBaseBehaviour.procMgr.IsLockInput())
            return false;

        if (PlayerData.instance.educationMgr.NowHasEducation)
            return false;

        // The null check comes first because the parent test below reads fromGameObj.transform.
        if (e.eventType == NguiEventType.onClick && e.fromGameObj != null)
        {
            // The sound plays only for direct children of BtnGrp, which includes the three
            // ProcSwitcher buttons that have no branch below.
            if (e.fromGameObj.transform.parent == _btnGrp.transform)
            {
                AudioMgr.Instance.Play2DSound(GUI_Sound_OnClick);
            }

            if (e.fromGameObj == _btnFriend)
            {
                _parentProc.OpenFriendList();
            }
            else if (e.fromGameObj == _btnBackpack)
            {
                _parentProc.OpenBackpack();
            }
            else if (e.fromGameObj == _btnCollectionBook)
            {
                _parentProc.OpenCollectionBook();
            }
        }
        // Returns false on every path, handled clicks included.
        return false;
    }

    private void setButtonText()
    {
        _btnCardMenu.transform.FindChild("Text").GetComponent<UILabel>().text = DefString.Cards;
        _btnFriend.transform.FindChild("Text").GetComponent<UILabel>().text = DefString.Friends;
        _btnMail.transform.FindChild("Text").GetComponent<UILabel>().text = DefString.Mail;
        _btnAchievement.transform.FindChild("Text").GetComponent<UILabel>().text = DefString.Title_Achievement;
        _btnBackpack.transform.FindChild("Text").GetComponent<UILabel>().text = DefString.Bag;
        // Unlike the others, this label comes from a design table row rather than DefString, so
        // that row must exist whenever the window is created or shown.
        _btnCollectionBook.transform.FindChild("Text").GetComponent<UILabel>().text = DesignTableMgr.Instance.GetOthersStrData(244).stringName;
    }

    /// <summary>
    /// Unread mails, achievement rewards not yet taken, and friend invitations; a badge shows only
    /// for a count above 0.
    /// </summary>
    public void RefreshBadge(int mailCount, int achievementCount, int invitationCount)
    {
        setBadge(_mailBadge, mailCount);
        setBadge(_achievementBadge, achievementCount);
        setBadge(_friendBadge, invitationCount);
    }

    private void setBadge(GameObject badge, int count)
    {
        // A count of 0 or below hides the badge, but its label is still written, so -1 is set as
        // "-1" under the hidden badge.
        badge.SetActive(count > 0);
        badge.transform.FindChild("Num").GetComponent<UILabel>().text = count.ToString();
    }
}
