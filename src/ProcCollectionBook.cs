/*
 * Builds the card list for one page of a collection book, covering one card ID range, and marks
 * which cards the player owns. ReadParamater with a first parameter of 1 picks the range, loads
 * matching rows from the card table into CardList, flags owned cards and hides the loading circle.
 * Any other first parameter only resets the page offset direction. CardList is keyed by card ID
 * for icon clicks, while CardItemList is the indexed copy used by GetCardItem. Scene transitions
 * wait on a counter before telling the manager they are done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EldaTor;
using UnityEngine;

public class ProcCollectionBook : ProcBase
{
    /// <summary>
    /// Book entry built from a card row; rarity is always set to 1 here, and has is filled in by
    /// CheckEvenHave.
    /// </summary>
    public class CardItem
    {
        public int ID;

        public int cardID;

        public int rarity;

        public int attack;

        public int hp;

        public int skill1;

        public int skill2;

        public bool has;
    }

    /// <summary>
    /// Keyed by card ID; stays null until loadAllCardList runs.
    /// </summary>
    public Dictionary<int, CardItem> CardList;

    /// <summary>
    /// After CheckEvenHave this is the same list object as PlayerData.instance.CardCollectionList,
    /// not a copy.
    /// </summary>
    public List<int> HaveList = new List<int>();

    /// <summary>
    /// Owned card IDs that also exist in the current book range.
    /// </summary>
    public List<int> CurrentTypeHaveList = new List<int>();

    public List<CardItem> CardItemList = new List<CardItem>();

    private CollectionBookWnd _collectionBookWnd;

    private bool isLoaded;

    public uint titleTextId;

    private int startID;

    private int maxID;

    /// <summary>
    /// Range selector passed to SetShowRange; 1 by default and replaced by the second parameter.
    /// </summary>
    private int ShowRangeType = 1;

    /// <summary>
    /// Number of window transitions still running; set to 1 because there is one window.
    /// </summary>
    private int transformSceneCounter;

    protected override void V_Proc_Create()
    {
        base.bEnableAddWnd = true;
        this._collectionBookWnd = new CollectionBookWnd(this);
        base.AddWnd("aCollectionBookWnd", this._collectionBookWnd);
        base.bEnableAddWnd = false;
    }

    protected override void V_Create_End()
    {
        this._collectionBookWnd.ChangePageOffsetDirection = "Left";
    }

    public override void ReadParamater(ArrayList tmpParList)
    {
        // Index 0 holds a mode int and, for mode 1, index 1 holds the range type.
        if ((int)tmpParList[0] == 1)
        {
            this.ShowRangeType = (int)tmpParList[1];
            this.SetShowRange(this.ShowRangeType);
            this.loadAllCardList();
            this.CheckEvenHave();
            MainBaseBehaviour.procMgr.HideLoadingCircle(false);
        }
        else
        {
            this._collectionBookWnd.ChangePageOffsetDirection = "Left";
        }
    }

    public override void InitSetting()
    {
        Main.Instance.backgroundMgr.ShowByProcID();
        this._collectionBookWnd.initTransformSceneIn();
        this.RefreshUIData();
    }

    public override void Show()
    {
        this._collectionBookWnd.visible = true;
        base.ObserverLinker_Destroy();
        base.attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_LOAD_COLLECTION_BOOK_INFO_REPLY).observer);
    }

    public override void Hide()
    {
        this._collectionBookWnd.visible = false;
        base.ObserverLinker_Destroy();
    }

    protected override void V_Proc_Destroy()
    {
    }

    protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
    {
    }

    public void RefreshUIData()
    {
        this._collectionBookWnd.setPage();
    }

    private void SetShowRange(int showRangeType)
    {
        // Type 1 covers IDs 1 to 1000 and type 2 covers IDs 1001 to 9000; any other value keeps
        // the previous range and title.
        switch (showRangeType)
        {
            case 1:
                this.startID = 1;
                this.maxID = 1000;
                this.titleTextId = 488u;
                break;
            case 2:
                this.startID = 1001;
                this.maxID = 9000;
                this.titleTextId = 489u;
                break;
        }
    }

    public void loadAllCardList()
    {
        CardItem value = new CardItem();
        CardRow cardRow = null;
        int itemID = 0;
        uint cardID = 0;
        CardTable staticTable = StaticTableManager.GetStaticTable<CardTable>();
        List<uint> list = new List<uint>(staticTable.GetAllID());
        // Skips reloading when a list was built before and its count equals the table's ID count.
        if (this.isLoaded && this.CardList.Count == list.Count)
        {
            return;
        }
        this.CardList = new Dictionary<int, CardItem>();
        // startID must appear exactly in the ID list; if it is absent, CardList is left as the new
        // empty dictionary.
        int startIndex = list.FindIndex((uint x) => x == this.startID);
        if (startIndex < 0)
        {
            UnityEngine.Debug.LogError("startIndex is wrong");
            return;
        }
        // The loop stops at the first ID above maxID, so the range is right only when GetAllID
        // returns IDs in ascending order; for type 2 it starts at 1001 and stops at the first ID
        // past 9000.
        for (int i = startIndex; i < list.Count; i++)
        {
            cardID = list[i];
            if (list[i] > this.maxID)
            {
                break;
            }
            cardRow = staticTable.GetItem(cardID);
            // Only rows whose bookShow converts to true become book entries.
            if (Convert.ToBoolean(cardRow.bookShow))
            {
                value = new CardItem();
                // itemID is never incremented, so every entry gets ID 0.
                value.ID = itemID;
                value.cardID = (int)cardID;
                value.rarity = 1;
                value.attack = cardRow.attack;
                value.hp = cardRow.hp;
                value.skill1 = cardRow.skill1;
                value.skill2 = cardRow.skill2;
                value.has = false;
                // Dictionary.Add throws ArgumentException if the table yields the same ID twice.
                this.CardList.Add((int)cardID, value);
            }
        }
        this.isLoaded = true;
        // GetCardItem indexes this snapshot, which is taken from the dictionary values after
        // loading.
        this.CardItemList = new List<CardItem>(this.CardList.Values);
    }

    private string GetPathName(string spriteName)
    {
        string result = string.Empty;
        // For "abc" this yields "gui_atlases/HD/Icon/abc" in HD mode and "gui_atlases/SD/Icon/abc"
        // otherwise.
        if (UjApplicationSetting.ABDefinitionISHD)
        {
            result = string.Format("gui_atlases/HD/{0}/{1}", "Icon", spriteName);
        }
        else
        {
            result = string.Format("gui_atlases/SD/{0}/{1}", "Icon", spriteName);
        }
        return result;
    }

    public void CheckEvenHave()
    {
        this.HaveList = PlayerData.instance.CardCollectionList;
        this.CurrentTypeHaveList.Clear();
        this.CurrentTypeHaveList.AddRange(this.HaveList);
        List<int> notInBook = new List<int>();
        int cardID = 0;
        // Owned IDs found in CardList are flagged; the rest are collected and removed afterwards,
        // so the loop never edits the list it walks.
        for (int i = 0; i < this.HaveList.Count; i++)
        {
            cardID = this.HaveList[i];
            if (this.CardList.ContainsKey(cardID))
            {
                this.CardList[cardID].has = true;
            }
            else
            {
                notInBook.Add(cardID);
            }
        }
        for (int j = 0; j < notInBook.Count; j++)
        {
            // List.Remove drops only the first match, so a duplicated owned ID leaves one copy
            // behind.
            this.CurrentTypeHaveList.Remove(notInBook[j]);
        }
    }

    public CardItem GetCardItem(int index)
    {
        // Only the upper bound is checked, so a negative index throws instead of returning null.
        if (index < this.CardItemList.Count)
        {
            return this.CardItemList[index];
        }
        return null;
    }

    public void onClickBack()
    {
        MainBaseBehaviour.procMgr.popAndSwitchToProc(null, false);
    }

    public void onClickFilter()
    {
        string[] btnText = new string[]
        {
            "Close"
        };
        MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.UnderConstruction, btnText, null, null, 0);
    }

    public void onClickIcon(GameObject iconObj, uint cardUID)
    {
        // Throws KeyNotFoundException if cardUID is not a key in CardList.
        CardItem cardItem = this.CardList[(int)cardUID];
        PC pC = new PC();
        pC.nowRare = cardItem.rarity;
        pC.CardID = (uint)cardItem.cardID;
        pC.attack = cardItem.attack;
        pC.hp = cardItem.hp;
        pC.skill02 = cardItem.skill2;
        pC.skillLevel02 = 1;
        List<PC> list = new List<PC>();
        list.Add(pC);
        // The CardInfo proc reads these five entries in this order: param type, card, card list,
        // open type and window type.
        ArrayList paramToChildLevelProc = new ArrayList
        {
            DefConst.CardInfoParamType.CHECKLIST,
            pC,
            list,
            DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE,
            DefConst.CardInfoOpenWndType.CARDINFO
        };
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.CardInfo, paramToChildLevelProc);
    }

    protected override void V_TransformSceneOut()
    {
        this.transformSceneCounter = 1;
        this._collectionBookWnd.transformSceneOut(new CollectionBookWnd.FuncPtr(this.finishTransformSceneOut));
    }

    private void finishTransformSceneOut()
    {
        // The manager is notified only when the count reaches zero, which with a start of 1
        // happens on the first callback.
        this.transformSceneCounter--;
        if (this.transformSceneCounter != 0)
        {
            return;
        }
        MainBaseBehaviour.procMgr.finishTransformSceneOut();
    }

    protected override void V_TransformSceneIn()
    {
        this.transformSceneCounter = 1;
        this._collectionBookWnd.transformSceneIn(new CollectionBookWnd.FuncPtr(this.finishTransformSceneIn));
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

    protected override void V_LockInput()
    {
        this._collectionBookWnd.LockInput();
    }

    protected override void V_UnlockInput()
    {
        this._collectionBookWnd.UnlockInput();
    }
}
