/*
 * Shows the details of one card across three windows: a picture, a data panel and a ribbon with
 * skill details. ReadParamater takes the card ID at index 0 and a page number at index 1, and
 * RefreshUIData fills all three windows from the design tables. A horizontal drag of at least 100
 * pixels refreshes the view again. Back returns the stored page number to the parent proc. Scene
 * transitions count down from 3 so the manager is told only after all three windows finish.
 */
using System.Collections;
using EldaTor;
using UnityEngine;

public class ProcCollectionInfo : ProcBase
{
    /// <summary>
    /// Page number received at index 1 and handed back to the parent in onClickBack.
    /// </summary>
    private int nowPage;

    private CollectionPicWnd _CardInfoWnd;

    private CollectionInfoWnd _CardInfoDataWnd;

    private CollectionEquipmentWnd _CardInfoRightTop;

    private int transformSceneCounter;

    /// <summary>
    /// Gates the press and release handlers; while false, drags are ignored.
    /// </summary>
    private bool enableRotate = true;

    private Vector2 tmpSatrtMousePos = Vector2.zero;

    private Vector2 tmpEndMousePos = Vector2.zero;

    protected override void V_Proc_Create()
    {
        base.bEnableAddWnd = true;
        this._CardInfoWnd = new CollectionPicWnd(this);
        base.AddWnd("aCardCollectionInfoPicWnd", this._CardInfoWnd);
        this._CardInfoDataWnd = new CollectionInfoWnd(this);
        base.AddWnd("aCardICollectionnfoDataWnd", this._CardInfoDataWnd);
        this._CardInfoRightTop = new CollectionEquipmentWnd(this);
        base.AddWnd("aCardCollectionInfoSkillWnd", this._CardInfoRightTop);
        base.bEnableAddWnd = false;
    }

    protected override void V_Create_End()
    {
    }

    public override void ReadParamater(ArrayList tmpParList)
    {
        // A null list leaves the windows as they were.
        if (tmpParList == null)
        {
            return;
        }
        // Index 0 must be a boxed uint card ID and index 1 a boxed int page.
        this.nowPage = (int)tmpParList[1];
        this.RefreshUIData((uint)tmpParList[0]);
    }

    public override void InitSetting()
    {
        Main.Instance.backgroundMgr.ShowByProcID();
        this._CardInfoWnd.initTransformSceneIn();
        this._CardInfoRightTop.initTransformSceneIn();
        this._CardInfoDataWnd.initTransformSceneIn();
        this._CardInfoWnd.setTitleText();
        this._CardInfoDataWnd.SetBottomDataObjVisible();
    }

    public override void Show()
    {
        this._CardInfoWnd.visible = true;
        this._CardInfoDataWnd.visible = true;
        this._CardInfoRightTop.visible = true;
        base.ObserverLinker_Destroy();
    }

    public override void Hide()
    {
        this._CardInfoWnd.visible = false;
        this._CardInfoDataWnd.visible = false;
        this._CardInfoRightTop.visible = false;
        base.ObserverLinker_Destroy();
    }

    protected override void V_Proc_Destroy()
    {
    }

    protected override void V_OnNguiEvent(aNguiEvent e)
    {
        if (e.eventType == NguiEventType.onPress)
        {
            // Press events carry a bool: true on press down and false on release.
            if ((bool)e.value)
            {
                this.onPress();
            }
            else
            {
                this.onRelease();
            }
        }
    }

    protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
    {
    }

    private void onPress()
    {
        if (!this.enableRotate)
        {
            return;
        }
        this.tmpSatrtMousePos = Input.mousePosition;
    }

    private void onRelease()
    {
        if (!this.enableRotate)
        {
            return;
        }
        this.tmpEndMousePos = Input.mousePosition;
        // Only horizontal movement counts: a press at x=300 released at 250 gives -50 and is
        // ignored, while a release at 450 gives 150 and switches.
        float dragX = this.tmpEndMousePos.x - this.tmpSatrtMousePos.x;
        if (Mathf.Abs(dragX) < 100f)
        {
            return;
        }
        this.SwitchToNextCard();
    }

    private void SwitchToNextCard()
    {
        // Refreshes with card ID 0 and then calls Show again.
        this.RefreshUIData(0u);
        this.Show();
    }

    public void onClickBack()
    {
        GameProcMgr procMgr = MainBaseBehaviour.procMgr;
        // The parent gets a return-type flag followed by the page to reopen.
        ArrayList paramToParentProc = new ArrayList
        {
            DefConst.CollectionBookBackType.COLLECTION_BOOK_BACKFROM_TYPE_INFO,
            this.nowPage
        };
        procMgr.popAndSwitchToProc(paramToParentProc, false);
    }

    public void RefreshUIData(uint charID = 0u)
    {
        CardRow cardData = DesignTableMgr.Instance.GetCardData(charID);
        StrCardRow cardStrData = DesignTableMgr.Instance.GetCardStrData(charID);
        this._CardInfoRightTop.setRibbonData(cardStrData.name, cardData.rank, false);
        this._CardInfoWnd.setCardIconData(cardData.bigIcon, cardData.rank);
        // Level 1 is passed, with hp and attack each given twice.
        this._CardInfoDataWnd.setCardBaseData(1, cardData.hp, cardData.hp, cardData.attack, cardData.attack);
        SkillRow skillData = DesignTableMgr.Instance.GetSkillData((uint)cardData.skill1);
        this._CardInfoDataWnd.setNSkillData(skillData.skillName, skillData.icon, skillData.description, 1, 0);
        uint skill2 = (uint)cardData.skill2;
        // A skill2 of 0 blanks the second skill slot; a negative int becomes a large uint and
        // counts as present.
        if (0u < skill2)
        {
            skillData = DesignTableMgr.Instance.GetSkillData((uint)cardData.skill2);
            this._CardInfoDataWnd.setSSkillData(skillData.skillName, skillData.icon, skillData.description, 1, 0);
        }
        else
        {
            this._CardInfoDataWnd.setSSkillData(string.Empty, string.Empty, string.Empty, 0, 0);
        }
    }

    protected override void V_TransformSceneOut()
    {
        // One count for each window; each window's callback decrements it, and the manager is
        // notified when it reaches zero.
        this.transformSceneCounter = 3;
        this._CardInfoWnd.transformSceneOut(new CollectionPicWnd.FuncPtr(this.finishTransformSceneOut));
        this._CardInfoRightTop.transformSceneOut(new CollectionEquipmentWnd.FuncPtr(this.finishTransformSceneOut));
        this._CardInfoDataWnd.transformSceneOut(new CollectionInfoWnd.FuncPtr(this.finishTransformSceneOut));
    }

    private void finishTransformSceneOut()
    {
        this.transformSceneCounter--;
        if (this.transformSceneCounter != 0)
        {
            return;
        }
        MainBaseBehaviour.procMgr.finishTransformSceneOut();
    }

    protected override void V_TransformSceneIn()
    {
        this.transformSceneCounter = 3;
        this._CardInfoWnd.transformSceneIn(new CollectionPicWnd.FuncPtr(this.finishTransformSceneIn));
        this._CardInfoRightTop.transformSceneIn(new CollectionEquipmentWnd.FuncPtr(this.finishTransformSceneIn));
        this._CardInfoDataWnd.transformSceneIn(new CollectionInfoWnd.FuncPtr(this.finishTransformSceneIn));
    }

    private void finishTransformSceneIn()
    {
        this.transformSceneCounter--;
        if (this.transformSceneCounter != 0)
        {
            return;
        }
        MainBaseBehaviour.procMgr.finishTransformSceneIn();
    }
}
