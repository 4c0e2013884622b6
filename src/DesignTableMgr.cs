using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using UnityEngine;

// 這個類別管理所有不同種類的設計表檔案
public class DesignTableMgr
{
    /// <summary>
    /// File names in this list are skipped when CheckDesignVersion builds its JSON of generation
    /// times; being static, it is shared by every instance.
    /// </summary>
    static List<string> checkDesignVersionPass = new List<string>();
    /// <summary>
    /// Holds the one shared instance; the runtime runs a type's static initialization once, so
    /// every read of Instance returns the same object.
    /// </summary>
    private class Soloist { internal static readonly DesignTableMgr instance = new DesignTableMgr(); }
    public static DesignTableMgr Instance
    {
        get { return Soloist.instance; }
    }
    // 設計表檔案集合
    private List<string> _preloadDesignList = new List<string>();                   //list of design file need preload
    /// <summary>
    /// Set only when PreLoadingDesignProgress receives the done message and cleared only by ReSet;
    /// PreLoadDesign uses it to answer a repeat call at once.
    /// </summary>
    private bool _done;                                                             //if load done
    public bool done
    {
        get { return _done; }
    }
    /// <summary>
    /// Set when PreLoadDesign starts requesting tables and cleared by ReSet; a second PreLoadDesign
    /// while it is set and _done is not is rejected with an error log.
    /// </summary>
    private bool _init;
    /// <summary>
    /// Position in _preloadDesignList; it is advanced before each LoadDesign call and reset to 0
    /// only by ReSet, so a later coDoLoadingDesign run started through ChangeLanguage continues
    /// from where the last run stopped.
    /// </summary>
    private int _loadIdx;               // 目前設計檔之Idx

    /// <summary>
    /// Caller callback passed to PreLoadDesign; PreLoadingDesignProgress forwards every message to
    /// it and drops it after forwarding done, so it receives done at most once per registration.
    /// </summary>
    private AssetCacher.aLoadPrerequisitesHandler _preLoadDesignHandler; // 設計表檔載入之回呼

    /// <summary>
    /// Built and parsed in LoadDesign2; GetEffectShowParse reads its datas map after
    /// DropTable&lt;EffectShowRow&gt; has run.
    /// </summary>
    private EffectShowParse _effectShowParse;
    /// <summary>
    /// These table references stay null until LoadDesign2 assigns them from StaticTableManager,
    /// which is why most getters below check for null first.
    /// </summary>
    private EffectTable _effectTable;
    private EffectShowTable _effectShowTable;
    private PlayerInfoTable _playerInfoTable;
    private ZoneTable _zoneTable;
    private SubZoneTable _subzoneTable;
    private CardTable _cardTable;
    private SkillTable _skillTable;
    private GrowFormulaTable _growFormulaTable;
    private CardExpTable _cardExpTable;
    private StrZoneTable _strZoneTable;
    private StrSubZoneTable _strSubzoneTable;
    private StrCardTable _strCardTable;
    private StrSkillTable _strSkillTable;
    private StrOthersTable _strOthersTable;
    private StrAchievementTable _strAchievementTable;
    private StrDialogTable _strDialogTable;
    private StrSystemNoticeCustomTable _strSystemNoticeCustomTable;
    private StrEducationTable _strEducationTable;
    private StrEventInfoTable _strEventInfoTable;
    private StrEventSubZoneTable _strEventSubZoneTable;
    private StrBattleEventTable _strBattleEventTable;
    private StrHitParadeTable _strHitParadeTable;
    private StrFirstDepositTable _strFirstDepositTable;
    private StrMailSystemTable _strMailSystemTable;
    private StrItemAttributeTable _strItemAttributeTable;
    private StrItemEquipmentTable _strItemEquipmentTable;
    private StrItemRarityBagTable _strItemRarityTable;
    private StrItemPotionTable _strItemPotionTable;
    private StrItemOrbTable _strItemOrbTable;
    private StrItemChestTable _strItemChestTable;
    private StrItemLuckyBagTable _strItemLuckyBagTable;
    private StrItemFragmentTable _strItemFragmentTable;
    private StoreTable _storeTable;
    private StoreEventTable _storeEventTable;
    private StoreGemTable _storeGemTable;
    private StoreItemTable _storeItemTable;
    private StoreOtherTable _storeOtherTable;
    private CombinationTable _combinationTable;
    private EventTable _eventTable;
    private EventInfoTable _eventInfoTable;
    private EventSubZoneTable _eventSubZoneTable;
    private BattleEventTable _battleEventTable;
    private VipTable _VipRuleTable;
    private FightUnitTable _fightUnitTable;
    private FightDramaTable _fightDramaTable;
    private FightWaveTable _fightWaveTable;
    private ItemTable _itemTable;
    private ItemAttributeTable _itemAttributeTable;
    private ItemEquipmentTable _itemEquipmentTable;
    private ItemRarityBagTable _itemRarityBagTable;
    private ItemPotionTable _itemPotionTable;
    private ItemOrbTable _itemOrbTable;
    private ItemChestTable _itemChestTable;
    private ItemLuckyBagTable _itemLuckyBagTable;
    private ItemFragmentTable _itemFragmentTable;
    private AchievementCommonTable _achievementCommonTable;
    private AchievementSpecialTable _achievementSpecialTable;
    private AchievementTypeTable _achievementTypeTable;
    private ServiceDeductTable _serviceDeductTable;
    private DialogTable _dialogTable;
    private HitParadeTable _hitParadeTable;
    private FirstDepositTable _firstDepositTable;

	/// <summary>
	/// Keyed by the design file name passed to LoadDesign; only non-null assets are added, and
	/// LoadDesignFinish treats presence here as finished.
	/// </summary>
	private Dictionary<string, UnityEngine.Object> _cacheAsset = new Dictionary<string, UnityEngine.Object>();   //在讀取Resource中的.asset檔時，存放檔案的字典
    /// <summary>
    /// Names handed to LoadDesign by coDoLoadingDesign that were not yet seen in _cacheAsset at the
    /// last check; coDoLoadingDesign keeps it at five entries or fewer.
    /// </summary>
    private List<string> _loadQue = new List<string>(5);                            //在Design沒有全部讀到_cacheAsset字典時，用來暫存載入動作的Stack
    /// <summary>
    /// Filled by CB_LoadDesignFinish with one generation time per file, the first value kept;
    /// CheckDesignVersion turns it into JSON.
    /// </summary>
    private Dictionary<string, long> _loadFinishDesign = new Dictionary<string, long>(); //all finish design file's gTime

    //---[ Static Function ]------------------------------------------------
    public static bool LoadDesignPackTime(string fileName, string filePath, ref long gTime)
    {
        // Counts underscores in the name: with two or more, the last underscore and everything
        // after it are cut, so a_b_c becomes a_b while a_b stays as it is.
        Regex old_pattern = new Regex("_");
        MatchCollection ms = old_pattern.Matches(fileName);
        if (ms.Count > 1)
            fileName = fileName.Substring(0, fileName.LastIndexOf("_"));

        // An empty result means no table class matches the name; gTime is then left untouched and
        // false is returned.
        string name = DesignFile.getClassName(fileName);
        if (name != string.Empty)
        {
            // On a match the method returns true even when the asset or its gTime property is not
            // found, because the helper returns nothing to tell the two apart.
            LoadDesignPackTimeGenerics(name, filePath, ref gTime);
        }
        else
        {
            Debug.LogWarning("can't find match, fileName:" + fileName + ", filePath=" + filePath);
            return false;
        }

        return true;
    }
	/// <summary>
	/// Writes gTime only when the asset loads and exposes a gTime property; otherwise the caller's
	/// value is left as it was.
	/// </summary>
	private static void LoadDesignPackTimeGenerics(string name, string filePath, ref long gTime)
	{
        // The asset class name is the matched prefix plus DesignTable; Type.GetType with an
        // unqualified name searches only the calling assembly and mscorlib, so that class has to
        // live alongside this one.
        string  classScriptableObject = name + "DesignTable";

		System.Type type = Type.GetType(classScriptableObject);
        UnityEngine.Object obj = Resources.LoadAssetAtPath(filePath, type);
        if (obj != null)
        {
            // Scans the public properties by name and reads gTime as a string; Convert.ToInt64
            // turns a null string into 0 and throws FormatException on non-numeric text, and the
            // loop stops at the first match.
            PropertyInfo[] tProperty = type.GetProperties();
            foreach (var item in tProperty)
            {
                if (item.Name == "gTime")
                {
                    string gameTime = (string)item.GetValue(obj, null);
                    gTime = Convert.ToInt64(gameTime);
                    break;
                }
            }
        }
	}

	public static DesignData CreateDesignData(string fileName, uint designDataID, Dictionary<int, string> iData)
	{
        // Like LoadDesignPackTime this maps the file name to a class prefix first, but without
        // trimming an underscore suffix; no match logs a warning and yields null.
        string name = DesignFile.getClassName(fileName); 
        if (name != string.Empty)
        {
            return CreateDesignDataGenerics(name, fileName, designDataID, iData);
        }
        else
        {
            Debug.LogWarning(string.Format("DesignTableMgr::CreateDesignData: {0}", fileName));
        }

		return null;
	}

	private static DesignData CreateDesignDataGenerics(string name, string fileName, uint designDataID, Dictionary<int, string> iData)
	{
		// Builds the class name prefix plus DesignData and calls its constructor with
		// designDataID, iData and fileName in that order, so each such class needs a constructor
		// with exactly that signature; the as cast gives null for an object of another type, and
		// Activator.CreateInstance throws if GetType found no type.
		string classScriptableObject = name+ "DesignData";

		System.Type type = System.Type.GetType(classScriptableObject);		
		return Activator.CreateInstance(type, new object[]{designDataID, iData, fileName}) as DesignData;
	}
    //---------------------------------------------------------------------

	private void PreLoadingDesignProgress(AssetCacher.HandlerMsg msg, object data, string loadUrl)
	{
		// Done is the only message that changes state here; progress and error are logged and then
		// forwarded to the handler like done.
		if(msg == AssetCacher.HandlerMsg.done)
		{
			_done = true;
		}
		else if(msg == AssetCacher.HandlerMsg.updateProgress)
		{
			// The progress payload must be a boxed float, as coDoLoadingDesign sends it; any other
			// object makes this cast throw.
			Debug.Log(string.Format("loadPrerequisitesHandler {0}",(float)data));
		}
		else if(msg == AssetCacher.HandlerMsg.error)
		{
			// On error the handler is kept and _done stays false, so IsLoading keeps reporting
			// true after a failed load.
			Debug.Log("Load Design Error : "+StaticTableManager.bErrorMsg);
		}

		if(_preLoadDesignHandler != null)
		{
			_preLoadDesignHandler(msg, data, loadUrl);
			if( msg == AssetCacher.HandlerMsg.done )
			{
				// Clearing after done makes the callback one-shot; a later done message, such as
				// one from a ChangeLanguage pass, reaches no handler unless PreLoadDesign
				// registered a new one.
				_preLoadDesignHandler = null;
			}
		}
	}

    //---------------------------------------------------------------------
    public void ChangeLanguage(string langPath)
    {
        // Each string table type is dropped and then requested again with CheckAndLoadDesign; the
        // non-string tables are left in StaticTableManager as they are.
        StaticTableManager.langPath = langPath;
        StaticTableManager.DropTable<StrZoneTable>();
        StaticTableManager.DropTable<StrSubZoneTable>();
        StaticTableManager.DropTable<StrCardTable>();
        StaticTableManager.DropTable<StrSkillTable>();
        StaticTableManager.DropTable<StrOthersTable>();
        StaticTableManager.DropTable<StrAchievementTable>();
        StaticTableManager.DropTable<StrDialogTable>();
        StaticTableManager.DropTable<StrSystemNoticeCustomTable>();
        StaticTableManager.DropTable<StrEducationTable>();
        StaticTableManager.DropTable<StrEventInfoTable>();
        StaticTableManager.DropTable<StrEventSubZoneTable>();
        StaticTableManager.DropTable<StrBattleEventTable>();
        StaticTableManager.DropTable<StrHitParadeTable>();
        StaticTableManager.DropTable<StrFirstDepositTable>();
        StaticTableManager.DropTable<StrMailSystemTable>();
        StaticTableManager.DropTable<StrItemAttributeTable>();
        StaticTableManager.DropTable<StrItemEquipmentTable>();
        StaticTableManager.DropTable<StrItemRarityBagTable>();
        StaticTableManager.DropTable<StrItemPotionTable>();
        StaticTableManager.DropTable<StrItemOrbTable>();
        StaticTableManager.DropTable<StrItemChestTable>();
        StaticTableManager.DropTable<StrItemLuckyBagTable>();
        StaticTableManager.DropTable<StrItemFragmentTable>();
        // langPath is set again just before the reload requests and emptied right after them, the
        // same bracket PreLoadDesign puts around its string tables.
        StaticTableManager.langPath = langPath;
        StaticTableManager.CheckAndLoadDesign<StrZoneTable>();
        StaticTableManager.CheckAndLoadDesign<StrSubZoneTable>();
        StaticTableManager.CheckAndLoadDesign<StrCardTable>();
        StaticTableManager.CheckAndLoadDesign<StrSkillTable>();
        StaticTableManager.CheckAndLoadDesign<StrOthersTable>();
        StaticTableManager.CheckAndLoadDesign<StrAchievementTable>();
        StaticTableManager.CheckAndLoadDesign<StrDialogTable>();
        StaticTableManager.CheckAndLoadDesign<StrMailSystemTable>();
        StaticTableManager.CheckAndLoadDesign<StrSystemNoticeCustomTable>();
        StaticTableManager.CheckAndLoadDesign<StrEducationTable>();
        StaticTableManager.CheckAndLoadDesign<StrEventInfoTable>();
        StaticTableManager.CheckAndLoadDesign<StrEventSubZoneTable>();
        StaticTableManager.CheckAndLoadDesign<StrBattleEventTable>();
        StaticTableManager.CheckAndLoadDesign<StrHitParadeTable>();
        StaticTableManager.CheckAndLoadDesign<StrFirstDepositTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemAttributeTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemEquipmentTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemRarityBagTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemPotionTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemOrbTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemChestTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemLuckyBagTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemFragmentTable>();
        StaticTableManager.langPath = string.Empty;
        // The same finish check as PreLoadDesign: once StaticTableManager reports all loads
        // finished, LoadDesign2 reassigns every table field, and until then the Str fields keep
        // their previous references.
        Main.Instance.StartCoroutine(checkLoadDesignFinish());
    }
    // 是否正在載入所有表格設計
    public bool IsLoading
    {
        get
        {
            // True only in the window after PreLoadDesign set _init and before the done message
            // set _done, and it stays true after a load error, which never sets _done.
            bool INTtrue = true;
            return (_done == false) && (_init == INTtrue);
        }
    }
	// 需載入表格總量
	private int _designTotalCount = 0;
	/// <summary>
	/// Set once at the end of PreLoadDesign from StaticTableManager.LoadingCount; ReSet and
	/// ChangeLanguage leave it unchanged.
	/// </summary>
	public int designTotalCount
	{
		get{ return _designTotalCount; }
	}
	// 仍有幾個未載入之表格
	public int DLCount
	{
		// Reads StaticTableManager.LoadingCount live, whereas designTotalCount is the value taken
		// once at the end of PreLoadDesign.
		get{ return StaticTableManager.LoadingCount; }
	}

    public void ReSet()
    {
        // Only the flags, _loadIdx and StaticTableManager's tables are cleared; _cacheAsset,
        // _loadQue, _loadFinishDesign, the handler and the table fields keep their contents, so
        // LoadDesign on an already cached name still warns about loading twice.
        _done = false;
        _init = false;
        _loadIdx = 0;
        StaticTableManager.DropAll();
    }
    // 預讀取設計表
    public void PreLoadDesign(AssetCacher.aLoadPrerequisitesHandler handler = null)
    {
        // A call after loading finished installs the new handler and sends it done at once through
        // PreLoadingDesignProgress, which then clears it again.
        if (_done)
        {
            _preLoadDesignHandler = handler;
            PreLoadingDesignProgress(AssetCacher.HandlerMsg.done, null, string.Empty);
            return;
        }

        //檢查Init旗標，如果為真，則顯示Error並返回
        if (_init)
        {
            // Reached while a load is running or after one failed without ReSet; the handler
            // passed in this call is ignored and the earlier one stays registered.
            Debug.LogError("PreLoadDesign called Duplicate");
            return;
        }

        //打開Init旗標
        _init = true;

        // The handler is set before any table is requested so every message from this load reaches
        // it.
        _preLoadDesignHandler = handler;

        // Data tables are requested with langPath left as it was; only the string tables further
        // down are requested after langPath is set to the current language.
        StaticTableManager.CheckAndLoadDesign<EffectTable>();
        StaticTableManager.CheckAndLoadDesign<EffectShowTable>();
        StaticTableManager.CheckAndLoadDesign<PlayerInfoTable>();
        StaticTableManager.CheckAndLoadDesign<ZoneTable>();
        StaticTableManager.CheckAndLoadDesign<SubZoneTable>();
        StaticTableManager.CheckAndLoadDesign<CardTable>();
        StaticTableManager.CheckAndLoadDesign<SkillTable>();
        StaticTableManager.CheckAndLoadDesign<GrowFormulaTable>();
        StaticTableManager.CheckAndLoadDesign<CardExpTable>();
        StaticTableManager.CheckAndLoadDesign<StoreTable>();
        StaticTableManager.CheckAndLoadDesign<StoreEventTable>();
        StaticTableManager.CheckAndLoadDesign<StoreGemTable>();
        StaticTableManager.CheckAndLoadDesign<StoreOtherTable>();
        StaticTableManager.CheckAndLoadDesign<StoreItemTable>();
        StaticTableManager.CheckAndLoadDesign<FirstDepositTable>();
        StaticTableManager.CheckAndLoadDesign<EventTable>();
        StaticTableManager.CheckAndLoadDesign<EventInfoTable>();
        StaticTableManager.CheckAndLoadDesign<EventSubZoneTable>();
        StaticTableManager.CheckAndLoadDesign<BattleEventTable>();
        StaticTableManager.CheckAndLoadDesign<CombinationTable>();

		StaticTableManager.CheckAndLoadDesign<ItemTable>();
		StaticTableManager.CheckAndLoadDesign<ItemAttributeTable>();
		StaticTableManager.CheckAndLoadDesign<ItemEquipmentTable>();
		StaticTableManager.CheckAndLoadDesign<ItemRarityBagTable>();
		StaticTableManager.CheckAndLoadDesign<ItemPotionTable>();
		StaticTableManager.CheckAndLoadDesign<ItemOrbTable>();
		StaticTableManager.CheckAndLoadDesign<ItemChestTable>();
		StaticTableManager.CheckAndLoadDesign<ItemLuckyBagTable>();
		StaticTableManager.CheckAndLoadDesign<ItemFragmentTable>();

        StaticTableManager.CheckAndLoadDesign<AchievementCommonTable>();
        StaticTableManager.CheckAndLoadDesign<AchievementSpecialTable>();
        StaticTableManager.CheckAndLoadDesign<AchievementTypeTable>();

        StaticTableManager.CheckAndLoadDesign<VipTable>();

        StaticTableManager.CheckAndLoadDesign<FightUnitTable>();
        StaticTableManager.CheckAndLoadDesign<FightDramaTable>();
        StaticTableManager.CheckAndLoadDesign<FightWaveTable>();

        StaticTableManager.CheckAndLoadDesign<ServiceDeductTable>();
        StaticTableManager.CheckAndLoadDesign<DialogTable>();

        StaticTableManager.CheckAndLoadDesign<HitParadeTable>();

        //---------prepare string bin file---------
        StaticTableManager.langPath = LanguageMgr.instance.getLanguagePath();

        // These string tables are the same set ChangeLanguage drops and reloads, and LoadDesign2
        // reads each of them, so adding one means changing all three places.
        StaticTableManager.CheckAndLoadDesign<StrZoneTable>();
        StaticTableManager.CheckAndLoadDesign<StrSubZoneTable>();
        StaticTableManager.CheckAndLoadDesign<StrCardTable>();
        StaticTableManager.CheckAndLoadDesign<StrSkillTable>();
        StaticTableManager.CheckAndLoadDesign<StrOthersTable>();
        StaticTableManager.CheckAndLoadDesign<StrAchievementTable>();
        StaticTableManager.CheckAndLoadDesign<StrDialogTable>();
        StaticTableManager.CheckAndLoadDesign<StrMailSystemTable>();
        StaticTableManager.CheckAndLoadDesign<StrSystemNoticeCustomTable>();
        StaticTableManager.CheckAndLoadDesign<StrEducationTable>();
        StaticTableManager.CheckAndLoadDesign<StrEventInfoTable>();
        StaticTableManager.CheckAndLoadDesign<StrEventSubZoneTable>();
        StaticTableManager.CheckAndLoadDesign<StrBattleEventTable>();
        StaticTableManager.CheckAndLoadDesign<StrHitParadeTable>();
        StaticTableManager.CheckAndLoadDesign<StrFirstDepositTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemAttributeTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemEquipmentTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemRarityBagTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemPotionTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemOrbTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemChestTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemLuckyBagTable>();
        StaticTableManager.CheckAndLoadDesign<StrItemFragmentTable>();
        // Emptied right after the string requests so the language path does not stay set for later
        // requests.
        StaticTableManager.langPath = string.Empty;
        //-----------------------------------------
        Main.Instance.StartCoroutine(checkLoadDesignFinish());
		// Unity runs a coroutine up to its first yield inside StartCoroutine, and
		// checkLoadDesignFinish tests LoadDesignAllFinish before yielding, so if every table is
		// already finished LoadDesign2 runs before this count is taken.
		_designTotalCount = StaticTableManager.LoadingCount;
    }

     IEnumerator checkLoadDesignFinish()
    {
        // Polls once per frame; the first test runs before any yield, while the error string is
        // checked only after each yield.
        while(!StaticTableManager.LoadDesignAllFinish())
        {
            // Yielding a plain value such as 1 makes Unity resume the coroutine on the next frame.
            yield return 1;
            // Any non-empty bErrorMsg aborts the wait: the error message goes to the handler and
            // LoadDesign2 is not called, so the table fields stay as they were and _done stays
            // false.
            if(!string.IsNullOrEmpty(StaticTableManager.bErrorMsg))
            {
                this.PreLoadingDesignProgress(AssetCacher.HandlerMsg.error, null, string.Empty);
                yield break;
            }
        }
        // Reached only when every requested table has finished, which is the precondition for the
        // GetStaticTable calls in LoadDesign2.
        LoadDesign2();
    }
    //--------------------------------------------------------------------
    void LoadDesign2()
    {
        // The file-queue coroutine starts before the fields are assigned and Unity runs it up to
        // its first yield right here; with an empty list it sends done at that point, so the
        // handler can see done before the table fields below are filled.
        Main.Instance.StartCoroutine(coDoLoadingDesign());
        // Each field takes the table object StaticTableManager now holds for its type; running
        // this again, as ChangeLanguage does, replaces every reference.
        _effectTable = StaticTableManager.GetStaticTable<EffectTable>();
        _effectShowTable = StaticTableManager.GetStaticTable<EffectShowTable>();
        _playerInfoTable = StaticTableManager.GetStaticTable<PlayerInfoTable>();
        _zoneTable = StaticTableManager.GetStaticTable<ZoneTable>();
        _subzoneTable = StaticTableManager.GetStaticTable<SubZoneTable>();
        _cardTable = StaticTableManager.GetStaticTable<CardTable>();
        _skillTable = StaticTableManager.GetStaticTable<SkillTable>();
        _growFormulaTable = StaticTableManager.GetStaticTable<GrowFormulaTable>();
        _cardExpTable = StaticTableManager.GetStaticTable<CardExpTable>();
        _storeTable = StaticTableManager.GetStaticTable<StoreTable>();
        _storeEventTable = StaticTableManager.GetStaticTable<StoreEventTable>();
        _storeGemTable = StaticTableManager.GetStaticTable<StoreGemTable>();
        _storeItemTable = StaticTableManager.GetStaticTable<StoreItemTable>();
        _storeOtherTable = StaticTableManager.GetStaticTable<StoreOtherTable>();
        _firstDepositTable = StaticTableManager.GetStaticTable<FirstDepositTable>();
        _eventTable = StaticTableManager.GetStaticTable<EventTable>();
        _eventInfoTable = StaticTableManager.GetStaticTable<EventInfoTable>();
        _eventSubZoneTable = StaticTableManager.GetStaticTable<EventSubZoneTable>();
        _combinationTable = StaticTableManager.GetStaticTable<CombinationTable>();
        _battleEventTable = StaticTableManager.GetStaticTable<BattleEventTable>();
		_itemTable = StaticTableManager.GetStaticTable<ItemTable>();
		_itemAttributeTable = StaticTableManager.GetStaticTable<ItemAttributeTable>();
		_itemEquipmentTable = StaticTableManager.GetStaticTable<ItemEquipmentTable>();
		_itemRarityBagTable = StaticTableManager.GetStaticTable<ItemRarityBagTable>();
		_itemPotionTable = StaticTableManager.GetStaticTable<ItemPotionTable>();
		_itemOrbTable = StaticTableManager.GetStaticTable<ItemOrbTable>();
		_itemChestTable = StaticTableManager.GetStaticTable<ItemChestTable>();
		_itemLuckyBagTable = StaticTableManager.GetStaticTable<ItemLuckyBagTable>();
		_itemFragmentTable = StaticTableManager.GetStaticTable<ItemFragmentTable>();
        _achievementCommonTable = StaticTableManager.GetStaticTable<AchievementCommonTable>();
        _achievementSpecialTable = StaticTableManager.GetStaticTable<AchievementSpecialTable>();
        _achievementTypeTable = StaticTableManager.GetStaticTable<AchievementTypeTable>();
        _VipRuleTable = StaticTableManager.GetStaticTable<VipTable>();
        _fightUnitTable = StaticTableManager.GetStaticTable<FightUnitTable>();
        _fightDramaTable = StaticTableManager.GetStaticTable<FightDramaTable>();
        _fightWaveTable = StaticTableManager.GetStaticTable<FightWaveTable>();
        _serviceDeductTable = StaticTableManager.GetStaticTable<ServiceDeductTable>();
        _dialogTable = StaticTableManager.GetStaticTable<DialogTable>();
        _hitParadeTable = StaticTableManager.GetStaticTable<HitParadeTable>();
        _strZoneTable = StaticTableManager.GetStaticTable<StrZoneTable>();
        _strSubzoneTable = StaticTableManager.GetStaticTable<StrSubZoneTable>();
        _strCardTable = StaticTableManager.GetStaticTable<StrCardTable>();
        _strSkillTable = StaticTableManager.GetStaticTable<StrSkillTable>();
        _strOthersTable = StaticTableManager.GetStaticTable<StrOthersTable>();
        _strAchievementTable = StaticTableManager.GetStaticTable<StrAchievementTable>();
        _strDialogTable = StaticTableManager.GetStaticTable<StrDialogTable>();
        _strMailSystemTable = StaticTableManager.GetStaticTable<StrMailSystemTable>();
        _strSystemNoticeCustomTable = StaticTableManager.GetStaticTable<StrSystemNoticeCustomTable>();
        _strEducationTable = StaticTableManager.GetStaticTable<StrEducationTable>();
        _strEventInfoTable = StaticTableManager.GetStaticTable<StrEventInfoTable>();
        _strEventSubZoneTable = StaticTableManager.GetStaticTable<StrEventSubZoneTable>();
        _strBattleEventTable = StaticTableManager.GetStaticTable<StrBattleEventTable>();
        _strHitParadeTable = StaticTableManager.GetStaticTable<StrHitParadeTable>();
        _strFirstDepositTable = StaticTableManager.GetStaticTable<StrFirstDepositTable>();
		_strItemAttributeTable = StaticTableManager.GetStaticTable<StrItemAttributeTable>();
		_strItemEquipmentTable = StaticTableManager.GetStaticTable<StrItemEquipmentTable>();
		_strItemRarityTable = StaticTableManager.GetStaticTable<StrItemRarityBagTable>();
		_strItemPotionTable = StaticTableManager.GetStaticTable<StrItemPotionTable>();
		_strItemOrbTable = StaticTableManager.GetStaticTable<StrItemOrbTable>();
		_strItemChestTable = StaticTableManager.GetStaticTable<StrItemChestTable>();
		_strItemLuckyBagTable = StaticTableManager.GetStaticTable<StrItemLuckyBagTable>();
		_strItemFragmentTable = StaticTableManager.GetStaticTable<StrItemFragmentTable>();

        // ParseProcess runs before DropTable<EffectShowRow>, so whatever it reads is still
        // present; GetEffectShowParse serves the parsed result afterwards.
        _effectShowParse = new EffectShowParse();
        if (_effectShowParse != null)
        {
            _effectShowParse.ParseProcess();
            StaticTableManager.DropTable<EffectShowRow>();
        }

    }

    IEnumerator coDoLoadingDesign()
    {
        // Each pass adds one file to _loadQue after first waiting until fewer than five queued
        // files are unfinished; the coroutine ends by sending done as soon as _loadIdx reaches the
        // list count, which can be before the last files land in _cacheAsset.
        while (_loadIdx <= _preloadDesignList.Count)
        {
            // 當載入佇列數大於5時(因local端能最多平行同時讀取到6個檔)，先等待一下，把已載入之項目提掉
            while (_loadQue.Count >= 5)
            { 
                // Finished names are collected first and removed afterwards, because removing from
                // _loadQue while enumerating it would throw InvalidOperationException.
                List<string> _deq = new List<string>();
                foreach (var desFile in _loadQue)
                {
                    if (LoadDesignFinish(desFile) == true)
                    {
                        _deq.Add(desFile);
                    }
                }
                //把完成載入文件從Queue中提掉
                foreach (var deqF in _deq)
                {
                    _loadQue.Remove(deqF);
                }
                // Re-checks every 0.05 seconds; a file counts as finished only once
                // LoadDesignFinish finds it in _cacheAsset, so its slot stays taken until then.
                yield return new WaitForSeconds(0.05f);
            }

            // Advancing before the bounds check means the check sees the index about to be loaded;
            // once it equals the count, done is sent instead of another load.
            ++_loadIdx;
            
            // 用來檢查是否已全數讀取檔案(但不代表此時已解析完成)
            if (_loadIdx >= _preloadDesignList.Count)
            {
                // PreLoadingDesignProgress sets _done here and passes done to the handler if one
                // is registered.
                this.PreLoadingDesignProgress(AssetCacher.HandlerMsg.done, null, string.Empty);
                yield break;
            }
            
            // 將檔案加入讀取Queue裡
            LoadDesign(_preloadDesignList[_loadIdx]);
            // The name joins _loadQue right after LoadDesign is called; progress is _loadIdx over
            // the list count capped at 1, e.g. index 4 of 10 sends 0.4, and the count cannot be
            // zero here because an empty list ends at the check above.
            _loadQue.Add(_preloadDesignList[_loadIdx]);

            // 顯示讀取百分比
            PreLoadingDesignProgress(AssetCacher.HandlerMsg.updateProgress, Math.Min((float)_loadIdx / (float)_preloadDesignList.Count, 1.0f), _preloadDesignList[_loadIdx]);
            // Yielding null limits this loop to one LoadDesign call per frame.
            yield return null;
        }

        // 等待讀取檔案的結果
        Main.Instance.StartCoroutine(coWaitLoadDesign());
    }

    IEnumerator coWaitLoadDesign()
    {
        // Waits for each file in list order, one frame per check, until LoadDesignFinish finds it
        // in _cacheAsset; it sends no message when it ends.
        foreach (var desFile in _preloadDesignList)
        {
            while (LoadDesignFinish(desFile) == false)
            {
                yield return null;
            }
        }
    }

    // 取得設計表
    public UnityEngine.Object GetDesignAsset(string FileName)
    {
        // Returns null both for a name never loaded and for one whose asset came back null, since
        // null assets never enter the cache.
        if (_cacheAsset.ContainsKey(FileName) == true)
        {
            return _cacheAsset[FileName];
        }
        else
        {
            return null;
        }
    }

    // 檢查設計表是否已有存在快取中
    public bool CheckDesignAsset(string FileName)
    {
        // Same test as LoadDesignFinish; LoadDesign uses it to skip names already cached.
        if (_cacheAsset.ContainsKey(FileName) == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


	/// <summary> 讀取表格設計 </summary>
	/// <param name="FileName">設計檔名</param>
	public void LoadDesign(string FileName)
    {
        //檢查現在快取中，是否有檔案
        if (CheckDesignAsset(FileName) == false)
        {
            // The branch depends only on UjApplicationSetting flags: web player or asset-bundle
            // mode first, then Android, then the path-based load with a Resources fallback.
            UnityEngine.Object obj = null;
            if (UjApplicationSetting.isWebPlayer || UjApplicationSetting.IsLoadFromAssetBundle )
            {
                // AB 版載入設計表
				string filePath = AssetbundlePath.designPack + FileName;
                // The fetch completes later, so in this branch the name enters _cacheAsset only
                // when Co_loadScriptData finishes; callers must poll LoadDesignFinish rather than
                // read the cache right away.
                UjAb.abFetcher getAB = new UjAb.abFetcher(filePath, -1, false);

                //使用coroutine固定每一幀做一個檔案，避免當多個檔案同時讀取時，瞬間Memory佔用過高導致crash
                Main.Instance.StartCoroutine(Co_loadScriptData(filePath, FileName, getAB));
            }
            else if (UjApplicationSetting.isAndroid)
			{
                // Android loads from Resources under xls_pack within this call, so the asset is
                // cached before LoadDesign returns.
                string filePath = string.Format("xls_pack/{0}", FileName);
                obj = Resources.Load(filePath, typeof(UnityEngine.Object));
                _addAssetToCache(obj, FileName);
			}
			else
			{
				// 直接讀檔的版本載入設計表
				string filePath = AssetbundlePath.designAsset + FileName + ".asset";
				// Tries the .asset file under AssetbundlePath.designAsset first.
				obj = UnityEngine.Resources.LoadAssetAtPath(filePath, typeof(UnityEngine.Object));

                // When that path gives nothing, the same xls_pack Resources path as the Android
                // branch is tried.
                if (obj == null)
                {
                    filePath = string.Format("xls_pack/{0}", FileName);
                    obj = Resources.Load(filePath, typeof(UnityEngine.Object));
                }
                // A null result from both attempts is only logged by _addAssetToCache, so the name
                // stays out of the cache and LoadDesign can be called for it again without the
                // twice warning.
                _addAssetToCache(obj, FileName);

            }
        }
        else
        {
            // Only names already in _cacheAsset reach here; an asset-bundle fetch still in flight
            // is not yet cached, so a second call for it starts a second fetch and the later
            // result is logged as already present.
            Debug.LogWarning(string.Format("Try to load {0} twice!", FileName));
        }
    }

    private IEnumerator Co_loadScriptData(string filePath, string fileName, UjAb.abFetcher fetcher)
    {
        // Checks the fetcher once per frame until it reports ready; there is no timeout.
        while (!fetcher.IsReady)
        {
            yield return 1;
        }
        // A usable bundle is asked for the asset named after the file itself, not the bundle path.
        if (fetcher.usable)
        {
            UnityEngine.Object obj = fetcher.assetBundle.Load(fileName);
            _addAssetToCache(obj, fileName);
        }
        else
        {
            Debug.LogWarning("[" + fileName + "] " + fetcher.error);
            // On a failed fetch null is passed on, which _addAssetToCache only logs, so the name
            // is not marked finished.
            _addAssetToCache(null, fileName);
        }
    }
    private void _addAssetToCache(UnityEngine.Object obj, string FileName)
    {
        // Null assets are logged and skipped; the first non-null asset for a name is kept and
        // later ones are only logged.
        if (obj != null)
        {
            if (!_cacheAsset.ContainsKey(FileName))
            {
                _cacheAsset.Add(FileName, obj);
            }
            else
            {
                Debug.LogWarning("already has design asset, filename=" + FileName);
            }
        }
        else
        {
            Debug.LogWarning("null Asset, filename=" + FileName);
        }
    }

    // 檢查表格設計是否載入完成
    public bool LoadDesignFinish(string designFile)
    {
        // Finished means present in _cacheAsset, so a name whose load gave null never counts as
        // finished.
        return _cacheAsset.ContainsKey(designFile);
    }

    public void CB_LoadDesignFinish(string designFile, long generateTime)
    {
        // For a file already recorded, the first generation time is kept and a warning is logged.
        if (_loadFinishDesign.ContainsKey(designFile))
        {
            Debug.LogWarning("Already has Design File, designFile:"+ designFile);
            return;
        }
        _loadFinishDesign.Add(designFile, generateTime);
    }

    public void CheckDesignVersion()
    {
        // Runs only in Develop game mode inside the editor, and only after at least one generation
        // time was recorded.
        if (gDefines.GameMode == gDefines.eGameMode.Develop && UjApplicationSetting.isEditor && _loadFinishDesign.Count > 0)
        {
            // The command object is disposed when the using block ends, after its parameters are
            // set.
            using (EldaTor.BatchCmdDeliver paramsSet = new EldaTor.BatchCmdDeliver(EldaTor.eNetCmd_Shared.VerifyDesignVersion))
            {
                LitJson.JsonData jdatas = new LitJson.JsonData();
                foreach(KeyValuePair<string, long> pair in _loadFinishDesign)
                {
                    // Names listed in checkDesignVersionPass are left out.
                    if (checkDesignVersionPass.Contains(pair.Key))
                        continue;
                    // Each entry maps the file name to its generation time as a decimal string,
                    // e.g. a time of 12345 becomes "12345".
                    jdatas[pair.Key] = pair.Value.ToString();
                }
                // The whole map goes under the key "0" of the command's JsonSet.
                paramsSet.JsonSet["0"] = jdatas;
            }
        }
    }

    public UnityEngine.Object _createXlsDesScriptableObject(string fileName, XMLDesign xmlDesign, long xlsGTime)
    {
        // Uses the same name lookup as CreateDesignData; an unmatched name logs a warning and
        // returns null.
        string name = DesignFile.getClassName(fileName);
        if (name != string.Empty)
        {
            return _createXlsDesScriptableObjectGenerics(name, fileName, xmlDesign, xlsGTime);
        }
        else
        {
            Debug.LogWarning("can't find match, fileName=" + fileName);
            return null;
        }
    }

    private UnityEngine.Object _createXlsDesScriptableObjectGenerics(string name, string fileName, XMLDesign xmlDesign, long xlsGTime)
    {
        // The class name is the prefix plus DesignTable, resolved with Type.GetType under the same
        // same-assembly rule as LoadDesignPackTimeGenerics.
        string classScriptableObject = name + "DesignTable";

        System.Type type = Type.GetType(classScriptableObject);

        // ScriptableObject.CreateInstance builds the object in memory only; nothing here saves it
        // as an asset.
        ScriptableObject _ScriptableObject = ScriptableObject.CreateInstance(type);

        if (_ScriptableObject != null)
        {
            MethodInfo mi = type.GetMethod("PackDesignData");

            // The class must declare a public PackDesignData taking fileName, xmlDesign and
            // xlsGTime in that order; GetMethod finds only public methods, and Invoke throws on an
            // argument mismatch.
            mi.Invoke(_ScriptableObject, new object[] { fileName, xmlDesign, xlsGTime });
            return _ScriptableObject;
        }
        else
            return null;
    }

    //---------------------------------------------------------------------
    private void ShowErrorLog(string log, bool log2S = true)
    {
        // Forwards to Main with log2S passed through; every getter below passes true.
        Main.Instance.ShowErrorLog(log, log2S);
    }
    //--------------------------------------------------------------------
    // 玩家等級表格相關存取方法
    public PlayerInfoRow GetPlayerInfoData(uint itemId)
    {
        // Getter pattern used through the rest of the class: a table field still null because
        // LoadDesign2 has not run logs one error and returns null, and a key with no row logs
        // another and also returns null, so callers see null in both cases and must check for it.
        if (_playerInfoTable == null)
        {
            this.ShowErrorLog("no this designTable : _playerInfoTable", true);
            return null;
        }

        PlayerInfoRow pr = _playerInfoTable.GetItem(itemId);
        if (pr == null)
        {
            this.ShowErrorLog("PlayerInfoRow has no this Item : key=" + itemId, true);
            return null;
        }

        return pr;
    }

    /// <summary>
    /// Returns 0 when the table is missing, which a caller cannot tell apart from an empty table by
    /// the value alone.
    /// </summary>
    public int GetPlayerInfoDataCount()
    {
        if (_playerInfoTable == null)
        {
            this.ShowErrorLog("no this designTable : _playerInfoTable", true);
            return 0;
        }

        return _playerInfoTable.GetCount();
    }

	/// <summary> 查詢單個子場景表格 </summary>
	public SubZoneRow GetSubzoneData(uint itemId)
    {
        // Same null-table and missing-row checks as GetPlayerInfoData, keyed by sub zone ID.
        if (_subzoneTable == null)
        {
            this.ShowErrorLog("no this designTable : _subzoneTable", true);
            return null;
        }

        SubZoneRow sr = _subzoneTable.GetItem(itemId);
        if (sr == null)
        {
            this.ShowErrorLog("SubZoneRow has no this Item : key=" + itemId, true);
            return null;
        }

        return sr;
    }

	/// <summary> 查詢單個場景表格 </summary>
	public ZoneRow GetZoneData(uint itemId)
    {
        if (_zoneTable == null)
        {
            this.ShowErrorLog("no this designTable : _zoneTable", true);
            return null;
        }

        ZoneRow zr = _zoneTable.GetItem(itemId);
        if (zr == null)
        {
            this.ShowErrorLog("ZoneRow has no this Item : key=" + itemId, true);
            return null;
        }

        return zr;
    }

	/// <summary> 查詢場景表格中的所有ID </summary>
	public Dictionary<uint, SubZoneRow>.KeyCollection GetSubZoneAllID()
    {
        // Returns the table's key collection as GetAllID gives it; null when the table is not
        // loaded.
        if (_subzoneTable == null)
        {
            this.ShowErrorLog("no this designTable : _subzoneTable", true);
            return null;
        }

        return _subzoneTable.GetAllID();
    }

	/// <summary> 查詢場景表格中的所有ID </summary>
	public List<ZoneRow> GetZoneListByTypeID(int typeID_)
	{
		// Unlike the getters around it, this calls _zoneTable without checking for null, so it
		// needs LoadDesign2 to have run first.
		return _zoneTable.GetItemsBySceneType(typeID_);
	}

	/// <summary> 查詢場景表格中的所有ID </summary>
	public List<SubZoneRow> GetSubZoneListByZoneID(int zoneID_)
	{
		// Also reads _subzoneTable without a null check; call it only after loading is done.
		return _subzoneTable.GetItemsByZoneID(zoneID_);
	}

	/// <summary> 查詢場景表格中的所有ID </summary>
	public Dictionary<uint, ZoneRow>.KeyCollection GetZoneAllID()
    {
        if (_zoneTable == null)
        {
            this.ShowErrorLog("no this designTable : _zoneTable", true);
            return null;
        }

        return _zoneTable.GetAllID();
    }


	#region 即時戰報相關
	/// <summary> 查詢即時戰報可見的項目 </summary>
	public List<HitParadeRow> GetHitParadeByVisible()
	{
		if( _hitParadeTable == null )
		{
			ShowErrorLog("no this designTable : _hitParadeTable", true);
			return null;
		}

		// Returns the visible rows as GetItemsByIsVisable gives them; only a missing table is
		// logged.
		return _hitParadeTable.GetItemsByIsVisable();
	}

	/// <summary> 用EventID查詢即時戰報表格 </summary>
	public HitParadeRow GetHitParadeDataByEventID(int eventID)
	{
		if( _hitParadeTable == null )
		{
			ShowErrorLog("no this designTable : _hitParadeTable", true);
			return null;
		}

		// Looks up by event ID through GetRowData rather than GetItem, and passes its result
		// straight through with no missing-row log.
		return _hitParadeTable.GetRowData( eventID );
	}
	#endregion 即時戰報相關


	#region 首次儲值相關
	/// <summary> 查詢首次儲值表格 </summary>
	public FirstDepositRow GetFirstDepositData(uint iID)
	{
		if (_firstDepositTable == null)
		{
			this.ShowErrorLog("no this designTable : _firstDepositTable", true);
			return null;
		}

		FirstDepositRow eventRow = _firstDepositTable.GetItem(iID);
		if (eventRow == null)
		{
			this.ShowErrorLog("FirstDepositRow has no this Item : key=" + iID, true);
			return null;
		}

		return eventRow;
	}
	#endregion 首次儲值相關

	#region 事件相關
	/// <summary> 查詢事件表格 </summary>
	public EventRow GetEventData(uint iID)
    {
        if (_eventTable == null)
        {
            this.ShowErrorLog("no this designTable : _eventTable", true);
            return null;
        }

        EventRow eventRow = _eventTable.GetItem(iID);
        if (eventRow == null)
        {
            this.ShowErrorLog("EventRow has no this Item : key=" + iID, true);
            return null;
        }

        return eventRow;
    }
	/// <summary> 查詢事件詳細內容表格 </summary>
	public EventInfoRow GetEventInfoData(uint iID)
	{
		if (_eventInfoTable == null)
		{
			this.ShowErrorLog("no this designTable : _eventInfoTable", true);
			return null;
		}

		EventInfoRow eventInfoRow = _eventInfoTable.GetItem(iID);
		if (eventInfoRow == null)
		{
			this.ShowErrorLog("EventInfoRow has no this Item : key=" + iID, true);
			return null;
		}

		return eventInfoRow;
	}
	/// <summary> 查詢事件子場景表格 </summary>
	public EventSubZoneRow GetEventSubZoneData(uint itemID)
	{
		if( _eventSubZoneTable == null)
		{
			ShowErrorLog("no this designTable : _eventSubZoneTable", true);
			return null;
		}

		EventSubZoneRow esRow = _eventSubZoneTable.GetItem(itemID);
		if(esRow == null)
		{
			ShowErrorLog("EventSubZoneRow has no this Item : key=" + itemID, true);
			return null;
		}
		return esRow;
	}

	/// <summary> 查詢事件子場景表格中的所有ID </summary>
	public Dictionary<uint, EventSubZoneRow>.KeyCollection GetEventSubZoneAllID()
	{
		if( _eventSubZoneTable == null )
		{
			ShowErrorLog("no this designTable : _eventSubZoneTable", true);
			return null;
		}

		return _eventSubZoneTable.GetAllID();
	}

	/// <summary> 由場景ID查詢事件子場景表格中的列表 </summary>
	public List<EventSubZoneRow> GetEventSubZoneListByZoneID(int zoneID)
	{
		// No null check on _eventSubZoneTable here, unlike GetEventSubZoneAllID above.
		return _eventSubZoneTable.GetItemsByZoneID( zoneID );
	}


	#endregion 事件相關


	#region 怪物相關
	/// <summary> 卡片表格取得單項卡片的設計圖檔名稱表格 </summary>
	public CardRow GetCardData(uint itemId)
    {
        if (_cardTable == null)
        {
            this.ShowErrorLog("no this designTble : _cardTable ", true);
            return null;
        }

        // Card lookup by card ID, with the two null returns of the getter pattern.
        CardRow cr = _cardTable.GetItem(itemId);
        if (cr == null)
        {
            this.ShowErrorLog("CardRow has no this Item : key=" + itemId, true);
            return null;
        }

        return cr;
    }

	#endregion 怪物相關


	#region 技能相關
	/// <summary> 技能表格取得單項技能的設計圖檔名稱表格 </summary>
	public SkillRow GetSkillData(uint itemId)
    {
        if (_skillTable == null)
        {
            this.ShowErrorLog("no this designTable : _skillTable ", true);
            return null;
        }

        SkillRow sr = _skillTable.GetItem(itemId);
        if (sr == null)
        {
            this.ShowErrorLog("SkillRow has no this Item : key=" + itemId, true);
            return null;
        }

        return sr;
    }

	#endregion 技能相關



	/// <summary> 查詢卡片成長公式表格 </summary>
	public GrowFormulaRow GetGrowFormulaData(uint itemId)
    {
        if (_growFormulaTable == null)
        {
            this.ShowErrorLog("no this designTable : _growFormula", true);
            return null;
        }

        GrowFormulaRow gfr = _growFormulaTable.GetItem(itemId);
        if (gfr == null)
        {
            this.ShowErrorLog("GrowFormulaRow has no this Item : key=" + itemId, true);
            return null;
        }

        return gfr;
    }

    // 武將升級經驗表
    public CardExpRow GetCardExpData(uint itemId)
    {
        if (_cardExpTable == null)
        {
            this.ShowErrorLog("no this designTable : _cardExpTable", true);
            return null;
        }

        CardExpRow cer = _cardExpTable.GetItem(itemId);
        if (cer == null)
        {
            this.ShowErrorLog("CardExpRow has no this Item : key=" + itemId, true);
            return null;
        }

        return cer;
    }

	#region 道具相關
	/// <summary> 查詢道具表格 </summary>
	public ItemRow GetItemData( uint itemId )
	{
		if (_itemTable == null)
		{
			this.ShowErrorLog("no this designTable : _itemTable", true);
			return null;
		}

		ItemRow iRow = _itemTable.GetItem(itemId);
		if (iRow == null)
		{
			this.ShowErrorLog("ItemRow has no this Item : key=" + itemId, true);
			return null;
		}

		return iRow;
	}
	/// <summary> 查詢道具屬性表格 </summary>
	public ItemAttributeRow GetItemAttributeData( uint itemId )
	{
		if (_itemAttributeTable == null)
		{
			this.ShowErrorLog("no this designTable : _itemAttributeTable", true);
			return null;
		}

		ItemAttributeRow iRow = _itemAttributeTable.GetItem(itemId);
		if (iRow == null)
		{
			this.ShowErrorLog("ItemAttributeRow has no this Item : key=" + itemId, true);
			return null;
		}

		return iRow;
	}
	/// <summary> 查詢單件式裝備類道具表格 </summary>
	public ItemEquipmentRow GetItemEquipmentData( uint itemId )
	{
		if (_itemEquipmentTable == null)
		{
			this.ShowErrorLog("no this designTable : _itemEquipmentTable", true);
			return null;
		}

		ItemEquipmentRow iRow = _itemEquipmentTable.GetItem(itemId);
		if (iRow == null)
		{
			this.ShowErrorLog("ItemEquipmentRow has no this Item : key=" + itemId, true);
			return null;
		}

		return iRow;
	}
	/// <summary> 查詢品階卷袋類道具表格 </summary>
	public ItemRarityBagRow GetItemRarityBagData( uint itemId )
	{
		if (_itemRarityBagTable == null)
		{
			this.ShowErrorLog("no this designTable : _itemRarityBagTable", true);
			return null;
		}

		ItemRarityBagRow iRow = _itemRarityBagTable.GetItem(itemId);
		if (iRow == null)
		{
			this.ShowErrorLog("ItemRarityBagRow has no this Item : key=" + itemId, true);
			return null;
		}

		return iRow;
	}
	/// <summary> 查詢藥水類道具表格 </summary>
	public ItemPotionRow GetItemPotionData( uint itemId )
	{
		if (_itemPotionTable == null)
		{
			this.ShowErrorLog("no this designTable : _itemPotionTable", true);
			return null;
		}

		ItemPotionRow iRow = _itemPotionTable.GetItem(itemId);
		if (iRow == null)
		{
			this.ShowErrorLog("ItemPotionRow has no this Item : key=" + itemId, true);
			return null;
		}

		return iRow;
	}

	/// <summary> 查詢靈珠類道具表格 </summary>
	public ItemOrbRow GetItemOrbData( uint itemId )
	{
		if (_itemOrbTable == null)
		{
			this.ShowErrorLog("no this designTable : _itemOrbTable", true);
			return null;
		}

		ItemOrbRow iRow = _itemOrbTable.GetItem(itemId);
		if (iRow == null)
		{
			this.ShowErrorLog("ItemOrbRow has no this Item : key=" + itemId, true);
			return null;
		}

		return iRow;
	}

	/// <summary> 查詢寶箱類道具表格 </summary>
	public ItemChestRow GetItemChestData( uint itemId )
	{
		if (_itemChestTable == null)
		{
			this.ShowErrorLog("no this designTable : _itemChestTable", true);
			return null;
		}

		ItemChestRow iRow = _itemChestTable.GetItem(itemId);
		if (iRow == null)
		{
			this.ShowErrorLog("ItemChestRow has no this Item : key=" + itemId, true);
			return null;
		}

		return iRow;
	}

	/// <summary> 查詢福袋類道具表格 </summary>
	public ItemLuckyBagRow GetItemLuckyBagData( uint itemId )
	{
		if (_itemLuckyBagTable == null)
		{
			this.ShowErrorLog("no this designTable : _itemLuckyBagTable", true);
			return null;
		}

		ItemLuckyBagRow iRow = _itemLuckyBagTable.GetItem(itemId);
		if (iRow == null)
		{
			this.ShowErrorLog("ItemLuckyBagRow has no this Item : key=" + itemId, true);
			return null;
		}

		return iRow;
	}

	/// <summary> 查詢碎片道具表格 </summary>
	public ItemFragmentRow GetItemFragmentData( uint itemId )
	{
		if (_itemFragmentTable == null)
		{
			this.ShowErrorLog("no this designTable : _itemFragmentTable", true);
			return null;
		}

		ItemFragmentRow iRow = _itemFragmentTable.GetItem(itemId);
		if (iRow == null)
		{
			this.ShowErrorLog("ItemFragmentRow has no this Item : key=" + itemId, true);
			return null;
		}

		return iRow;
	}
	#endregion 道具相關

	#region 豪傑成就相关

	/// <summary> 查詢共通类成就表格 </summary>
    public AchievementCommonRow GetAchievementCommonData(uint itemId)
    {
        if (_achievementCommonTable == null)
        {
            this.ShowErrorLog("no this designTable : _achievementCommonTable", true);
            return null;
        }

        // Achievement rows are split over three tables, common, special and type, and each of
        // these getters reads only its own.
        AchievementCommonRow acRow = _achievementCommonTable.GetItem(itemId);
        if (acRow == null)
        {
            this.ShowErrorLog("AchievementCommonRow has no this Item : key=" + itemId, true);
            return null;
        }

        return acRow;
    }

	/// <summary> 查詢特殊类成就表格 </summary>
	public AchievementSpecialRow GetAchievementSpecialData(uint itemId)
	{
		if (_achievementSpecialTable == null)
		{
			this.ShowErrorLog("no this designTable : _achievementSpecialTable", true);
			return null;
		}

		AchievementSpecialRow asRow = _achievementSpecialTable.GetItem(itemId);
		if (asRow == null)
		{
			this.ShowErrorLog("AchievementSpecialRow has no this Item : key=" + itemId, true);
			return null;
		}

		return asRow;
	}

	/// <summary> 查詢特殊类成就属于第几类的表格 </summary>
	public AchievementTypeRow GetAchievementTypeData(uint itemId)
	{
		if (_achievementTypeTable == null)
		{
			this.ShowErrorLog("no this designTable : _achievementTypeTable", true);
			return null;
		}

		AchievementTypeRow atRow = _achievementTypeTable.GetItem(itemId);
		if (atRow == null)
		{
			this.ShowErrorLog("AchievementTypeRow has no this Item : key=" + itemId, true);
			return null;
		}

		return atRow;
	}
	#endregion 豪傑成就相关

    /// <summary> 查詢服務扣除表格 </summary>
    public ServiceDeductRow GetServiceDeductData(uint itemId)
    {
        if (_serviceDeductTable == null)
        {
            this.ShowErrorLog("no this designTable : _serviceDeductTable", true);
            return null;
        }

        ServiceDeductRow sdr = _serviceDeductTable.GetItem(itemId);
        if (sdr == null)
        {
            this.ShowErrorLog("ServiceDeductRow has no this Item : key=" + itemId, true);
            return null;
        }

        return sdr;
    }

    /// <summary> 劇情對話表格 </summary>
    public DialogRow GetDialogData(uint itemId)
    {
        if (_dialogTable == null)
        {
            this.ShowErrorLog("no this designTable : _dialogTable", true);
            return null;
        }

        DialogRow dR = _dialogTable.GetItem(itemId);
        if (dR == null)
        {
            this.ShowErrorLog("DialogRow has no this Item : key=" + itemId, true);
            return null;
        }

        return dR;
    }
		
	#region 即時戰報相關
	/// <summary> 用ID查詢即時戰報表格 </summary>
	public HitParadeRow GetHitParadeData(uint id)
	{
		if (_hitParadeTable == null)
		{
			this.ShowErrorLog("no this designTable : _hitParadeTable", true);
			return null;
		}

		HitParadeRow hpRow = _hitParadeTable.GetItem(id);
		if (hpRow == null)
		{
			this.ShowErrorLog("HitParadeRow has no this Item : key=" + id, true);
			return null;
		}

		return hpRow;
	}
	#endregion 即時戰報相關

	/// <summary> 戰鬥特效表格 </summary>
    public EffectRow GetEffectData(uint nIndex)
    {
        // No null check on _effectTable and no log: IsExistId gates the GetItem call, so an
        // unknown index yields null quietly.
        if (_effectTable.IsExistId(nIndex) == true)
        {
            return _effectTable.GetItem(nIndex);
        }
        return null;
    }

    /// <summary> 戰鬥特效演出表格大小 </summary>
    public int GetEffectShowSize()
    {
        // Counts rows in _effectShowTable directly; it needs LoadDesign2 to have assigned the
        // field.
        return _effectShowTable.GetCount();
    }
    /// <summary> 戰鬥特效演出表格 </summary>
    public EffectShowRow GetEffectShowData(uint nIndex)
    {
        // Same quiet IsExistId gate as GetEffectData, over the effect show table.
        if (_effectShowTable.IsExistId(nIndex) == true)
        {
            return _effectShowTable.GetItem(nIndex);
        }
        return null;
    }

    public gDefines.EffectPartAll GetEffectShowParse(uint nIndex)
    {
        // nIndex is cast to int unchecked for the key, so values above int.MaxValue wrap to
        // negatives, e.g. 4294967295 looks up key -1.
        if (_effectShowParse.datas.ContainsKey((int)nIndex) == true)
        {
            return _effectShowParse.datas[(int)nIndex];
        }
        return null;
    }

    /// <summary> 文字_地區表格 </summary>
    public StrZoneRow GetZoneStrData(uint itemId)
    {
        if (_strZoneTable == null)
        {
            this.ShowErrorLog("no this designTable : _strZoneTable", true);
            return null;
        }

        // String getters from here on read the Str fields, which the LoadDesign2 pass after
        // ChangeLanguage replaces; a call made before that pass reads the previous references.
        StrZoneRow szr = _strZoneTable.GetItem(itemId);
        if (szr == null)
        {
            this.ShowErrorLog("StrZoneRow has no this Item : key=" + itemId, true);
            return null;
        }

        return szr;
    }

    /// <summary> 文字_地區子場景表格 </summary>
    public StrSubZoneRow GetSubZoneStrData(uint itemId)
    {
        if (_strSubzoneTable == null)
        {
            this.ShowErrorLog("no this designTable : _strSubzoneTable", true);
            return null;
        }

        StrSubZoneRow ssr = _strSubzoneTable.GetItem(itemId);
        if (ssr == null)
        {
            this.ShowErrorLog("StrSubZoneRow has no this Item : key=" + itemId, true);
            return null;
        }

        return ssr;
    }

	/// <summary> 文字_卡片表格 </summary>
	public StrCardRow GetCardStrData(uint itemId)
    {
        if (_strCardTable == null)
        {
            this.ShowErrorLog("no this designTble : _strCardTable ", true);
            return null;
        }

        StrCardRow cr = _strCardTable.GetItem(itemId);
        if (cr == null)
        {
            this.ShowErrorLog("StrCardRow has no this Item : key=" + itemId, true);
            return null;
        }

        return cr;
    }

	/// <summary> 文字_卡片表格 </summary>
	public StrSkillRow GetSkillStrData(uint itemId)
    {
        if (_strSkillTable == null)
        {
            this.ShowErrorLog("no this designTable : _strSkillTable ", true);
            return null;
        }

        StrSkillRow sr = _strSkillTable.GetItem(itemId);
        if (sr == null)
        {
            this.ShowErrorLog("StrSkillRow has no this Item : key=" + itemId, true);
            return null;
        }

        return sr;
    }

	/// <summary> 文字_系統訊息表格 </summary>
	public StrMailSystemRow GetMailSystemStrData(uint mailID)
    {
        if (_strMailSystemTable == null)
        {
            this.ShowErrorLog("no this designTable : _strMailSystemTable ", true);
            return null;
        }

        StrMailSystemRow sr = _strMailSystemTable.GetItem(mailID);
        if (sr == null)
        {
            this.ShowErrorLog("StrMailSystemRow has no this Item : key=" + mailID, true);
            return null;
        }

        return sr;
    }
    /// <summary> 文字_洗練相關系統通知表格 </summary>
    public StrSystemNoticeCustomRow GetSystemNoticeCustomData(uint itemId)
    {
        if (_strSystemNoticeCustomTable == null)
        {
            this.ShowErrorLog("no this designTable : _strSystemNoticeCustomTable ", true);
            return null;
        }

        StrSystemNoticeCustomRow cr = _strSystemNoticeCustomTable.GetItem(itemId);
        if (cr == null)
        {
            this.ShowErrorLog("StrSystemNoticeCustomRow has no this Item : key=" + itemId, true);
            return null;
        }

        return cr;
    }

	/// <summary> 文字_其它表格 </summary>
	public bool CheckStrOtherTableExist()
	{
		// Lets callers test for the table before GetOthersStrData, which would otherwise log an
		// error when it is missing.
		return (_strOthersTable != null);
	}

	public StrOthersRow GetOthersStrData(uint itemId)
    {
        if (_strOthersTable == null)
        {
            this.ShowErrorLog("no this designTable : _strOthersTable ", true);
            return null;
        }

        StrOthersRow or = _strOthersTable.GetItem(itemId);
        if (or == null)
        {
            this.ShowErrorLog("StrOthersRow has no this Item : key=" + itemId, true);
            return null;
        }

        return or;
    }
    /// <summary> 文字_教育關卡表格 </summary>
    public StrEducationRow GetEducationStrData(uint itemId)
    {
        if (_strEducationTable == null)
        {
            this.ShowErrorLog("no this designTable : _strEducationTable ", true);
            return null;
        }

        StrEducationRow or = _strEducationTable.GetItem(itemId);
        if (or == null)
        {
            this.ShowErrorLog("StrOthersRow has no this Item : key=" + itemId, true);
            return null;
        }

        return or;
    }

	/// <summary> 文字_豪傑成就表格 </summary>
	public StrAchievementRow GetAchievementStrData(uint itemId)
    {
        if (_strAchievementTable == null)
        {
            this.ShowErrorLog("no this designTable : _strAchievementTable ", true);
            return null;
        }

        StrAchievementRow achievementRow = _strAchievementTable.GetItem(itemId);
        if (achievementRow == null)
        {
            this.ShowErrorLog("StrAchievementRow has no this Item : key=" + itemId, true);
            return null;
        }

        return achievementRow;
    }

    /// <summary> 劇情對話文字表格 </summary>
    public StrDialogRow GetDialogStrData(uint itemId)
    {
        if (_strDialogTable == null)
        {
            this.ShowErrorLog("no this designTable : _strDialogTable ", true);
            return null;
        }

        StrDialogRow sdr = _strDialogTable.GetItem(itemId);
        if (sdr == null)
        {
            this.ShowErrorLog("StrDialogRow has no this Item : key=" + itemId, true);
            return null;
        }

        return sdr;
    }

	#region 事件相關
	/// <summary> 文字_事件表格 </summary>
	public StrEventInfoRow GetEventInfoStrData( uint itemId )
	{
		if (_strEventInfoTable == null)
		{
			this.ShowErrorLog("no this designTable : _strEventInfoTable ", true);
			return null;
		}

		StrEventInfoRow eventInfoRow = _strEventInfoTable.GetItem(itemId);
		if (eventInfoRow == null)
		{
			this.ShowErrorLog("StrEventInfoRow has no this Item : key=" + itemId, true);
			return null;
		}

		return eventInfoRow;
	}
	/// <summary> 文字_事件子場景表格 </summary>
	public StrEventSubZoneRow GetEventSubZoneStrData(uint itemId)
	{
		if (_strEventSubZoneTable == null)
		{
			this.ShowErrorLog("no this designTable : _strEventSubZoneTable ", true);
			return null;
		}

		StrEventSubZoneRow ersRow = _strEventSubZoneTable.GetItem(itemId);
		if (ersRow == null)
		{
			this.ShowErrorLog("StrEventSubZoneRow has no this Item : key=" + itemId, true);
			return null;
		}

		return ersRow;
	}
	#endregion 事件相關

	#region 戰鬥特殊事件相關
	/// <summary> 文字戰鬥特殊事件相關內容表格 </summary>
	public StrBattleEventRow GetBattleEventStrData( uint itemId)
	{
		if (_strBattleEventTable == null)
		{
			this.ShowErrorLog("no this designTable : _strBattleEventTable ", true);
			return null;
		}

		StrBattleEventRow ebRow = _strBattleEventTable.GetItem(itemId);
		if (ebRow == null)
		{
			this.ShowErrorLog("StrBattleEventRow has no this Item : key=" + itemId, true);
			return null;
		}

		return ebRow;
	}
	#endregion 戰鬥特殊事件相關

	#region 即時戰報相關
	/// <summary> 文字_即時戰報表格 </summary>
	public StrHitParadeRow GetHitParadeStrData(uint id)
	{
		if (_strHitParadeTable == null)
		{
			this.ShowErrorLog("no this designTable : _strHitParadeTable ", true);
			return null;
		}

		StrHitParadeRow hpRow = _strHitParadeTable.GetItem(id);
		if (hpRow == null)
		{
			this.ShowErrorLog("StrHitParadeRow has no this Item : key=" + id, true);
			return null;
		}

		return hpRow;
	}
	#endregion 即時戰報相關

	#region 首次儲值相關
	/// <summary> 首次儲值文字檔表格 </summary>
	public StrFirstDepositRow GetFirstDepositStrData(uint id)
	{
		if (_strFirstDepositTable == null)
		{
			this.ShowErrorLog("no this designTable : _strFirstDepositTable", true);
			return null;
		}

		StrFirstDepositRow strFirstDepositRow = _strFirstDepositTable.GetItem(id);
		if (strFirstDepositRow == null)
		{
			this.ShowErrorLog("StrFirstDepositRow has no this Item : key=" + id, true);
			return null;
		}

		return strFirstDepositRow;
	}
	#endregion 首次儲值相關

	#region 道具相關
	/// <summary> 文字_道具屬性表格 </summary>
	public StrItemAttributeRow GetItemAttributeStrData( uint itemId )
	{
		// Item string getters mirror the item data getters above, one Str table per item kind,
		// with the same two null returns.
		if (_strItemAttributeTable == null)
		{
			this.ShowErrorLog("no this designTable : _strItemAttributeTable ", true);
			return null;
		}

		StrItemAttributeRow iaRow = _strItemAttributeTable.GetItem(itemId);
		if (iaRow == null)
		{
			this.ShowErrorLog("StrItemAttributeRow has no this Item : key=" + itemId, true);
			return null;
		}

		return iaRow;
	}
	/// <summary> 文字_單件式裝備類道具表格 </summary>
	public StrItemEquipmentRow GetItemEquipmentStrData( uint itemId )
	{
		if (_strItemEquipmentTable == null)
		{
			this.ShowErrorLog("no this designTable : _strItemEquipmentTable ", true);
			return null;
		}

		StrItemEquipmentRow eqRow = _strItemEquipmentTable.GetItem(itemId);
		if (eqRow == null)
		{
			this.ShowErrorLog("StrItemEquipmentRow has no this Item : key=" + itemId, true);
			return null;
		}

		return eqRow;
	}
	/// <summary> 文字_品階卷袋類道具屬性表格 </summary>
	public StrItemRarityBagRow GetItemRarityBagStrData( uint itemId )
	{
		if (_strItemRarityTable == null)
		{
			this.ShowErrorLog("no this designTable : _strItemRarityTable ", true);
			return null;
		}

		StrItemRarityBagRow raRow = _strItemRarityTable.GetItem(itemId);
		if (raRow == null)
		{
			this.ShowErrorLog("StrItemRarityBagRow has no this Item : key=" + itemId, true);
			return null;
		}

		return raRow;
	}
	/// <summary> 文字_藥水類道具表格 </summary>
	public StrItemPotionRow GetItemPotionStrData( uint itemId )
	{
		if (_strItemPotionTable == null)
		{
			this.ShowErrorLog("no this designTable : _strItemPotionTable ", true);
			return null;
		}

		StrItemPotionRow pRow = _strItemPotionTable.GetItem(itemId);
		if (pRow == null)
		{
			this.ShowErrorLog("StrItemPotionRow has no this Item : key=" + itemId, true);
			return null;
		}

		return pRow;
	}

	/// <summary> 文字_靈珠類道具表格 </summary>
	public StrItemOrbRow GetItemOrbStrData( uint itemId )
	{
		if (_strItemOrbTable == null)
		{
			this.ShowErrorLog("no this designTable : _strItemOrbTable ", true);
			return null;
		}

		StrItemOrbRow oRow = _strItemOrbTable.GetItem(itemId);
		if (oRow == null)
		{
			this.ShowErrorLog("StrItemOrbRow has no this Item : key=" + itemId, true);
			return null;
		}

		return oRow;
	}

	/// <summary> 文字_寶箱類道具表格 </summary>
	public StrItemChestRow GetItemChestStrData( uint itemId )
	{
		if (_strItemChestTable == null)
		{
			this.ShowErrorLog("no this designTable : _strItemChestTable ", true);
			return null;
		}

		StrItemChestRow oRow = _strItemChestTable.GetItem(itemId);
		if (oRow == null)
		{
			this.ShowErrorLog("StrItemChestRow has no this Item : key=" + itemId, true);
			return null;
		}

		return oRow;
	}

	/// <summary> 文字_福袋類道具表格 </summary>
	public StrItemLuckyBagRow GetItemLuckyBagStrData( uint itemId )
	{
		if (_strItemLuckyBagTable == null)
		{
			this.ShowErrorLog("no this designTable : _strItemLuckyBagTable ", true);
			return null;
		}

		StrItemLuckyBagRow oRow = _strItemLuckyBagTable.GetItem(itemId);
		if (oRow == null)
		{
			this.ShowErrorLog("StrItemLuckyBagRow has no this Item : key=" + itemId, true);
			return null;
		}

		return oRow;
	}

	/// <summary> 文字_碎片道具表格 </summary>
	public StrItemFragmentRow GetItemFragmentStrData( uint itemId )
	{
		if (_strItemFragmentTable == null)
		{
			this.ShowErrorLog("no this designTable : _strItemFragmentTable ", true);
			return null;
		}

		StrItemFragmentRow oRow = _strItemFragmentTable.GetItem(itemId);
		if (oRow == null)
		{
			this.ShowErrorLog("StrItemFragmentRow has no this Item : key=" + itemId, true);
			return null;
		}

		return oRow;
	}
	#endregion 道具相關

	#region 商店相關
	/// <summary> 商店表格 </summary>
	public StoreRow GetStoreData(uint itemId)
    {
        if (_storeTable == null)
        {
            this.ShowErrorLog("no this designTable : _storeTable ", true);
            return null;
        }

        StoreRow sr = _storeTable.GetItem(itemId);
        if (sr == null)
        {
            this.ShowErrorLog("StoreRow has no this Item : key=" + itemId, true);
            return null;
        }

        return sr;
    }
    /// <summary> 所有商店 </summary>
    public List<StoreRow> GetAllStoreData()
    {
        List<StoreRow> li = new List<StoreRow>();
        if (_storeTable == null)
        {
            this.ShowErrorLog("no this designTable : _storeTable ", true);
            return null;
        }
        int count = _storeTable.GetCount();
        // Assumes store IDs run from 1 to the row count without gaps: with a count of 3 it asks
        // for IDs 1, 2 and 3, and whatever GetItem returns for a missing ID is added as is.
        for (uint i = 1; i <= count; i++)
        {
            li.Add(_storeTable.GetItem(i));
        }
        return li;
    }

	/// <summary> 商店_地區表格 </summary>
	public StoreEventRow GetStoreEventData(uint itemId)
    {
        if (_storeEventTable == null)
        {
            this.ShowErrorLog("no this designTable : _storeEventTable ", true);
            return null;
        }

        StoreEventRow ser = _storeEventTable.GetItem(itemId);
        if (ser == null)
        {
            this.ShowErrorLog("StoreEventRow has no this Item : key=" + itemId, true);
            return null;
        }

        return ser;
    }
    /// <summary> 所有商店_地區 </summary>
    public List<StoreEventRow> GetAllStoreEventData()
    {
        List<StoreEventRow> li = new List<StoreEventRow>();
        if (_storeEventTable == null)
        {
            this.ShowErrorLog("no this designTable : _storeEventTable ", true);
            return null;
        }
        int count = _storeEventTable.GetCount();
        // Same 1-to-count walk as GetAllStoreData, over the store event table.
        for (uint i = 1; i <= count; i++)
        {
            li.Add(_storeEventTable.GetItem(i));
        }
        return li;
    }
    /// <summary> 商店_寶石表格 </summary>
    public StoreGemRow GetStoreGemData(uint itemId)
    {
        if (_storeGemTable == null)
        {
            this.ShowErrorLog("no this designTable : _storeGemTable ", true);
            return null;
        }

        StoreGemRow sgr = _storeGemTable.GetItem(itemId);
        if (sgr == null)
        {
            this.ShowErrorLog("StoreGemRow has no this Item : key=" + itemId, true);
            return null;
        }

        return sgr;
    }
    /// <summary> 所有商店_寶石 </summary>
    public List<StoreGemRow> GetAllStoreGemData()
    {
        List<StoreGemRow> li = new List<StoreGemRow>();
        if (_storeGemTable == null)
        {
            this.ShowErrorLog("no this designTable : _storeGemTable ", true);
            return null;
        }
        int count = _storeGemTable.GetCount();
        // Same 1-to-count walk, over the gem table.
        for (uint i = 1; i <= count; i++)
        {
            li.Add(_storeGemTable.GetItem(i));
        }
        return li;
    }

    /// <summary> 商店_道具表格 </summary>
    public StoreItemRow GetStoreItemData(uint itemId)
    {
        if (_storeItemTable == null)
        {
            this.ShowErrorLog("no this designTable : _storeItemTable ", true);
            return null;
        }

        StoreItemRow sir = _storeItemTable.GetItem(itemId);
        if (sir == null)
        {
            this.ShowErrorLog("StoreItemRow has no this Item : key=" + itemId, true);
            return null;
        }

        return sir;
    }
    /// <summary> 商店_其它表格 </summary>
    public StoreOtherRow GetStoreOtherData(uint itemId)
    {
        if (_storeOtherTable == null)
        {
            this.ShowErrorLog("no this designTable : _storeOtherTable ", true);
            return null;
        }

        StoreOtherRow sor = _storeOtherTable.GetItem(itemId);
        if (sor == null)
        {
            this.ShowErrorLog("StoreOtherRow has no this Item : key=" + itemId, true);
            return null;
        }

        return sor;
    }
    #endregion 商店相關

	#region 組合召喚相關
	/// <summary> 取得組合召喚表格 </summary>
	public CombinationRow GetCombinationData(uint itemId)
    {
        if (_combinationTable == null)
        {
            this.ShowErrorLog("no this designTable : _combinationTable ", true);
            return null;
        }

        CombinationRow cr = _combinationTable.GetItem(itemId);
        if (cr == null)
        {
            this.ShowErrorLog("CombinationRow has no this Item : key=" + itemId, true);
            return null;
        }

        return cr;
    }
    /// <summary> 取得組合召喚 </summary>
    public string[] GetCombinationGroupsToStr(uint itemId)
    {
        if (_combinationTable == null)
        {
            this.ShowErrorLog("no this designTable : _combinationTable ", true);
            return null;
        }

        CombinationRow cr = _combinationTable.GetItem(itemId);
        if (cr == null)
        {
            // A missing row returns null here without the log the plain GetCombinationData writes.
            return null;
        }

        // groups is a comma-separated list: "3,5,8" gives the strings "3", "5" and "8", and an
        // empty groups string gives one empty entry.
        string[] results = cr.groups.Split(new char[] { ',' });
        return results;
    }
    /// <summary> 取得組合召喚 </summary>
    public int[] GetCombinationGroupsToInt(uint itemId)
    {
        if (_combinationTable == null)
        {
            this.ShowErrorLog("no this designTable : _combinationTable ", true);
            return null;
        }

        CombinationRow cr = _combinationTable.GetItem(itemId);
        if (cr == null)
        {
            return null;
        }

        // Same split as GetCombinationGroupsToStr, then each piece is parsed, so "3,5,8" becomes
        // {3, 5, 8}.
        string[] results = cr.groups.Split(new char[] { ',' });
        int[] iResults = null;
        if (results != null && results.Length > 0)
        {
            iResults = new int[results.Length];
            for (int j = 0; j < results.Length; j++)
            {
                // int.Parse accepts surrounding spaces such as " 5" but throws FormatException on
                // an empty or non-numeric piece, e.g. the empty last piece of "3,5,".
                iResults[j] = int.Parse(results[j]);
            }
        }

        return iResults;
    }
	#endregion 組合召喚相關

	#region 戰鬥特殊事件相關
	/// <summary> 戰鬥特殊事件 </summary>
	public BattleEventRow GetBattleEventData( uint itemId )
	{
		if (_battleEventTable == null)
		{
			this.ShowErrorLog("no this designTable : _battleEventTable ", true);
			return null;
		}

		BattleEventRow ebR = _battleEventTable.GetItem(itemId);
		if (ebR == null)
		{
			this.ShowErrorLog("BattleEventRow has no this Item : key=" + itemId, true);
			return null;
		}

		return ebR;
	}
	#endregion 戰鬥特殊事件相關

	/// <summary> VIP相關表格 </summary>
	public VipRow GetVipRuleStrData(uint rank)
    {
        if (_VipRuleTable == null)
        {
            this.ShowErrorLog("no this designTable : _VipRuleTable ", true);
            return null;
        }
        VipRow vipRuleRow = null;
        // Keyed by VIP rank instead of a row ID; a missing rank logs and returns null.
        vipRuleRow = _VipRuleTable.GetItem(rank);
        if (vipRuleRow == null)
        {
            this.ShowErrorLog("StrVipRuleRow has no this Item : key=" + rank, true);
            return null;
        }
        return vipRuleRow;
    }

    /// <summary>
    /// Fight unit, drama and wave getters follow the same pattern, each keyed by its own row ID.
    /// </summary>
    public FightUnitRow GetFightUnitData(uint id)
    {
        if (_fightUnitTable == null)
        {
            this.ShowErrorLog("no this designTable : _fightUnitTable ", true);
            return null;
        }
        FightUnitRow row = _fightUnitTable.GetItem(id);
        if (row == null)
        {
            this.ShowErrorLog("FightUnitRow has no this Item : key=" + id, true);
            return null;
        }
        return row;
    }

    public FightDramaRow GetFightDramaData(uint id)
    {
        if (_fightDramaTable == null)
        {
            this.ShowErrorLog("no this designTable : _fightDramaTable ", true);
            return null;
        }
        FightDramaRow row = _fightDramaTable.GetItem(id);
        if (row == null)
        {
            this.ShowErrorLog("FightDramaRow has no this Item : key=" + id, true);
            return null;
        }
        return row;
    }

    public FightWaveRow GetFightWaveData(uint id)
    {
        if (_fightWaveTable == null)
        {
            this.ShowErrorLog("no this designTable : _fightWaveTable ", true);
            return null;
        }
        FightWaveRow row = _fightWaveTable.GetItem(id);
        if (row == null)
        {
            this.ShowErrorLog("FightWaveRow has no this Item : key=" + id, true);
            return null;
        }
        return row;
    }

    #region 地區相關
    public string GetSubZoneBackgroundPicture(int type, uint itemId)
    {
        // type 1 selects the normal sub zone table and every other value the event sub zone table,
        // e.g. type 2 reads EventSubZoneRow; a missing row gives null, and neither table field is
        // checked for null first.
        if (type == 1)
        {
            SubZoneRow sr = _subzoneTable.GetItem(itemId);
            if (sr != null)
                return sr.background_picture;
        }
        else
        {
            EventSubZoneRow esr = _eventSubZoneTable.GetItem(itemId);
            if (esr != null)
                return esr.background_picture;
        }

        return null;
    }

    public string GetSubZoneSound(int type, uint itemId)
    {
        // Same type switch as GetSubZoneBackgroundPicture, returning the sound field.
        if (type == 1)
        {
            SubZoneRow sr = _subzoneTable.GetItem(itemId);
            if (sr != null)
                return sr.sound;
        }
        else
        {
            EventSubZoneRow esr = _eventSubZoneTable.GetItem(itemId);
            if (esr != null)
                return esr.sound;
        }

        return null;
    }

    public string GetSubZoneBonusEffect(int type, uint itemId)
    {
        // Same switch again, returning bonus_effect.
        if (type == 1)
        {
            SubZoneRow sr = _subzoneTable.GetItem(itemId);
            if (sr != null)
                return sr.bonus_effect;
        }
        else
        {
            EventSubZoneRow esr = _eventSubZoneTable.GetItem(itemId);
            if (esr != null)
                return esr.bonus_effect;
        }

        return null;
    }
    #endregion
}
