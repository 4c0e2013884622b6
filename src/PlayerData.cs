using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Everything the client knows about the logged-in player: the profile the login replies fill, the
/// buy counts and request timers, and the managers for cards, decks, items, equipment, friends,
/// mail, achievements, events, stores and the tutorial. Each manager is created on first use.
/// </summary>
public class PlayerData
{
	private static PlayerData _instance = null;
	public static PlayerData instance {
		get {
			if (_instance == null) {
				_instance = new PlayerData();
			}
			return _instance;
		}
	}

	private PlayerData()
	{
	}

	#region profile

	public string UID;
	public string nickName;
	public string recommender;
	public int lastLoginTime;
	public int level;
	// Total experience; showExp and nextLevelExp are measured within the current level.
	public int exp;
	// Energy (AP), its cap, and the server time it last changed.
	public int ep;
	public int epMax;
	public int epLastUpdate;
	public int bp;
	public int bpLastUpdate;
	public int rank;
	public int gold;
	public int bean;
	// Gems.
	public int ruby;
	public int coupon;
	public int vipLevel;
	public int cardLimit;
	public int friendLimit;
	public int equipmentLimit;
	// Highest rarity a card may evolve to, which is also the skill level cap.
	public int rarityMax;
	public int obtainBeanCount;
	public int obtainBeanAmount;
	// Beans received today for using helpers.
	public int receivedBeanCount;
	// Tutorial step reached and the character chosen in it.
	public int beginnerGuideStatus;
	public int characterOption;

	#endregion

	#region buy counts (today)

	public int buyEnergyCount_Bean;
	public int buyEnergyCount_Ruby;
	public int buyCardlimitCount_Bean;
	public int buyCardlimitCount_Ruby;
	public int buyFriendlimitCount_Bean;
	public int buyFriendlimitCount_Ruby;
	public int buyEquipmentLimitCount_Bean;
	public int buyEquipmentLimitCount_Ruby;
	public int buyResurrectionLimitCount_Bean;
	public int buyResurrectionLimitCount_Gem;

	#endregion

	#region request timers

	public DateTime LastMailSystemRequestTime;
	public DateTime LastFriendInvitationRequestTime;
	public DateTime nextDrawLostsSystemRequestTime;
	public DateTime nextUpdateDailyRecordRequestTime;

	#endregion

	#region draw lots

	// Whether today's draw is still open, the slot of the big reward, the nine slots and their
	// rewards ({ item type, item id, count, minutes }).
	public bool bShowDrawLosts;
	public int drawLostsBigRewardIndex;
	public int[] drawLostsData = new int[9];
	public int[][] drawLostsRewardData = new int[9][];

	#endregion

	// Card ids in the player's collection book.
	public List<int> CardCollectionList = new List<int>();

	// Bonus cards the stores hold for the player, each { PC card, int expiredTime, int storeId }.
	public List<ArrayList> commonBonusCardInfoList;
	public List<ArrayList> eventBonusCardInfoList;

	#region managers

	private PCManager _pcMgr = null;
	public PCManager pcMgr {
		get {
			if (_pcMgr == null) {
				_pcMgr = new PCManager();
			}
			return _pcMgr;
		}
	}

	private DeckManager _deckMgr = null;
	public DeckManager deckMgr {
		get {
			if (_deckMgr == null) {
				_deckMgr = new DeckManager();
			}
			return _deckMgr;
		}
	}

	private EquipmentManager _equipmentMgr = null;
	public EquipmentManager equipmentMgr {
		get {
			if (_equipmentMgr == null) {
				_equipmentMgr = new EquipmentManager();
			}
			return _equipmentMgr;
		}
	}

	private BackpackManager _backpackMgr = null;
	public BackpackManager backpackMgr {
		get {
			if (_backpackMgr == null) {
				_backpackMgr = new BackpackManager();
			}
			return _backpackMgr;
		}
	}

	private FriendDataManager _friendDataManager = null;
	public FriendDataManager friendDataManager {
		get {
			if (_friendDataManager == null) {
				_friendDataManager = new FriendDataManager();
			}
			return _friendDataManager;
		}
	}

	private InvitationManager _invitationMgr = null;
	public InvitationManager invitationMgr {
		get {
			if (_invitationMgr == null) {
				_invitationMgr = new InvitationManager();
			}
			return _invitationMgr;
		}
	}

	// Its default helpers take their names from the design tables, so it is made only once they
	// are loaded, on first use.
	private BattleFriendDataManager _battleFriendDataManager = null;
	public BattleFriendDataManager battleFriendDataManager {
		get {
			if (_battleFriendDataManager == null) {
				_battleFriendDataManager = new BattleFriendDataManager();
			}
			return _battleFriendDataManager;
		}
	}

	private AchievementManager _achievementMgr = null;
	public AchievementManager achievementMgr {
		get {
			if (_achievementMgr == null) {
				_achievementMgr = new AchievementManager();
			}
			return _achievementMgr;
		}
	}

	private ActivityZoneManager _activityZoneMgr = null;
	public ActivityZoneManager activityZoneMgr {
		get {
			if (_activityZoneMgr == null) {
				_activityZoneMgr = new ActivityZoneManager();
			}
			return _activityZoneMgr;
		}
	}

	private SubZoneManager _subZoneMgr = null;
	public SubZoneManager subZoneMgr {
		get {
			if (_subZoneMgr == null) {
				_subZoneMgr = new SubZoneManager();
			}
			return _subZoneMgr;
		}
	}

	private BannerDataManager _bannerDataManager = null;
	public BannerDataManager bannerDataManager {
		get {
			if (_bannerDataManager == null) {
				_bannerDataManager = new BannerDataManager();
			}
			return _bannerDataManager;
		}
	}

	private MailDataManager _mailDataMgr = null;
	public MailDataManager MailDatalMgr {
		get {
			if (_mailDataMgr == null) {
				_mailDataMgr = new MailDataManager();
			}
			return _mailDataMgr;
		}
	}

	private HitParadeManager _hitParadeMgr = null;
	public HitParadeManager HitParadeMgr {
		get {
			if (_hitParadeMgr == null) {
				_hitParadeMgr = new HitParadeManager();
			}
			return _hitParadeMgr;
		}
	}

	private StoreDataManager _storeDataManager = null;
	public StoreDataManager storeDataManager {
		get {
			if (_storeDataManager == null) {
				_storeDataManager = new StoreDataManager();
			}
			return _storeDataManager;
		}
	}

	private StoreEventDataManager _storeEventDataManager = null;
	public StoreEventDataManager storeEventDataManager {
		get {
			if (_storeEventDataManager == null) {
				_storeEventDataManager = new StoreEventDataManager();
			}
			return _storeEventDataManager;
		}
	}

	private StoreGoodsDataManager _storeGoodsDataManager = null;
	public StoreGoodsDataManager storeGoodsDataManager {
		get {
			if (_storeGoodsDataManager == null) {
				_storeGoodsDataManager = new StoreGoodsDataManager();
			}
			return _storeGoodsDataManager;
		}
	}

	private EducationManager _educationMgr = null;
	public EducationManager educationMgr {
		get {
			if (_educationMgr == null) {
				_educationMgr = new EducationManager();
			}
			return _educationMgr;
		}
	}

	#endregion

	#region values from the design tables

	/// <summary>
	/// Experience gained within the current level. The player level table (PlayerInfoTable, one row
	/// per level) holds the total experience each level starts at; the last row is the top level,
	/// where this is 0, as it is before the profile has arrived (level 0).
	/// </summary>
	public int showExp {
		get {
			if (level <= 0 || level >= DesignTableMgr.Instance.GetPlayerInfoDataCount()) {
				return 0;
			}
			return exp - DesignTableMgr.Instance.GetPlayerInfoData((uint)level).exp;
		}
	}

	/// <summary>
	/// Experience the current level spans, up to the next level; 0 at the top level.
	/// </summary>
	public int nextLevelExp {
		get {
			if (level <= 0 || level >= DesignTableMgr.Instance.GetPlayerInfoDataCount()) {
				return 0;
			}
			return DesignTableMgr.Instance.GetPlayerInfoData((uint)(level + 1)).exp
				- DesignTableMgr.Instance.GetPlayerInfoData((uint)level).exp;
		}
	}

	#endregion

	/// <summary>
	/// True while the player has room for one more card.
	/// </summary>
	public bool CheckCardLimitEnough()
	{
		return pcMgr.GetPCCount() < cardLimit;
	}

	/// <summary>
	/// True while the player has room for one more piece of equipment.
	/// </summary>
	public bool CheckEquipmentLimitEnough()
	{
		return equipmentMgr.GetEquipmentList().Count < equipmentLimit;
	}

	/// <summary>
	/// Seconds until the next energy point comes back: one every DefConst.AUTO_ADD_EP_TIME seconds
	/// counted from the last energy update; 0 while energy is full.
	/// </summary>
	public int getEpCoolDownTime()
	{
		if (ep >= epMax) {
			return 0;
		}

		int passed = GameTime.instance.getNowTimeStamp() - epLastUpdate;
		return DefConst.AUTO_ADD_EP_TIME - (passed % DefConst.AUTO_ADD_EP_TIME);
	}
}
