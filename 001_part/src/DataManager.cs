/*
 * Holds the client's shared state in static fields: the server URLs, play flags, the logged-in
 * user's data and the master tables. The item, idol, idol person, player level and tips lists,
 * plus the user's items and idols, each have a look-up map. Each map is rebuilt from scratch by
 * its set*Data method, so a list that has been replaced must have its setter run before the get*
 * look-ups see the new rows. setTableList restores a cached table by name and then calls that
 * setter. Look-ups return null for an unknown id, except getUserItemData, which returns a new
 * empty item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using idol.entity;

/// <summary>
/// The client's state: the logged-in user and their idols, teams and items, the master data and
/// its look-ups, and what is being played. util.HttpJson fills it from every reply.
/// </summary>
public static class DataManager {

	// 接続先: 設定 (環境変数 IDOL_HOST_URL / IDOL_RES_URL) から
	public static string hostUrl = Environment.GetEnvironmentVariable ("IDOL_HOST_URL");
	/// <summary>
	/// Null when the variable is unset; getResUrl then falls back to hostUrl.
	/// </summary>
	public static string resUrl = Environment.GetEnvironmentVariable ("IDOL_RES_URL");

	public static bool isResume;
	public static bool isConnectNoah;
	public static bool isError;
	public static bool isResult;
	public static bool isJumpEpisode;
	public static bool isAutoPlay;
	public static bool isDebug;
	public static bool isEditScoreMode;
	public static bool isPlayGame;
	/// <summary>
	/// Used as the cache version of every card and cut-in bundle.
	/// </summary>
	public static int getMasterVersion;

	public static float SE_VOLUME = 1.0f;
	public static float VOICE_VOLUME = 1.0f;

	// ユーザー
	public static User myUser;
	public static PartnerData selectPartnerData;
	public static Live selectedLive;
	public static int playingBattleCount;
	public static int playKeyNo;
	public static long userPlayId;
	/// <summary>
	/// Holds one charge value for each of the five members. OnPlayGUI copies it when a battle
	/// begins and writes it back through setSkillValue.
	/// </summary>
	public static List<float> skillValueList = new List<float> { 0f, 0f, 0f, 0f, 0f };
	public static List<Reward> rewardList = new List<Reward> ();
	public static int beforeBattleEx;
	public static int beforeBattleLv;
	public static List<StoryScene> storySceneList = new List<StoryScene> ();
	public static float motionStartTime;

	// マスター
	public static Dictionary<string, string> configDataMap = new Dictionary<string, string> ();
	public static List<idol.entity.Event> eventList = new List<idol.entity.Event> ();
	public static List<PlayerLv> playerLvList = new List<PlayerLv> ();
	public static List<Item> itemList = new List<Item> ();
	public static List<Idol> idolList = new List<Idol> ();
	public static List<IdolPerson> idolPersonList = new List<IdolPerson> ();
	public static List<Tips> tipsList = new List<Tips> ();
	public static Dictionary<long, MasterResource> masterResourceMap = new Dictionary<long, MasterResource> ();
	/// <summary>
	/// These maps start empty, so their look-ups return null until the matching set*Data method has
	/// run.
	/// </summary>
	private static Dictionary<int, Item> itemMap = new Dictionary<int, Item> ();
	private static Dictionary<long, Idol> idolMap = new Dictionary<long, Idol> ();
	private static Dictionary<int, IdolPerson> idolPersonMap = new Dictionary<int, IdolPerson> ();
	private static Dictionary<int, PlayerLv> playerLvMap = new Dictionary<int, PlayerLv> ();
	private static Dictionary<int, Tips> tipsMap = new Dictionary<int, Tips> ();

	// ユーザーデータ
	public static List<UserItem> userItemList = new List<UserItem> ();
	public static List<UserIdol> userIdolList = new List<UserIdol> ();
	public static List<UserTeam> userTeamList = new List<UserTeam> ();
	public static Dictionary<long, UserIdol> userIdolMap = new Dictionary<long, UserIdol> ();
	private static Dictionary<int, UserItem> userItemMap = new Dictionary<int, UserItem> ();

	public static string getHostUrl ()
	{
		return hostUrl;
	}

	public static string getResUrl ()
	{
		return resUrl ?? hostUrl;
	}

	public static string AssetbundleBaseURL {
		get { return getResUrl () + "/assetbundle/"; }
	}

	/// <summary>
	/// Reads a master table back from the binary cache that util.HttpJson saved through Serializer.
	/// </summary>
	public static void setTableList (string tableName)
	{
		string saveName = tableName + "List";
		// A table that was never cached leaves the current list and its map untouched.
		if (!ES2.Exists (saveName)) {
			return;
		}
		// The casts below must match the type that was stored; a mismatch throws
		// InvalidCastException.
		object table = Serializer.loadBinary (ES2.LoadList<byte> (saveName));
		if (tableName == "item") {
			itemList = (List<Item>)table;
			setItemData ();
		} else if (tableName == "idol") {
			idolList = (List<Idol>)table;
			setIdolData ();
		} else if (tableName == "idolPerson") {
			idolPersonList = (List<IdolPerson>)table;
			setIdolPersonData ();
		} else if (tableName == "playerLv") {
			playerLvList = (List<PlayerLv>)table;
			setPlayerLvData ();
		} else if (tableName == "tips") {
			tipsList = (List<Tips>)table;
			setTipsData ();
		}
	}

	public static void setItemData ()
	{
		// Builds a new dictionary rather than clearing the old one, and assigns through the
		// indexer, so a duplicate id keeps its last row instead of throwing. The other setters
		// work the same way.
		itemMap = new Dictionary<int, Item> ();
		foreach (Item item in itemList) {
			itemMap [item.id] = item;
		}
	}

	public static void setIdolData ()
	{
		idolMap = new Dictionary<long, Idol> ();
		foreach (Idol idol in idolList) {
			idolMap [idol.id] = idol;
		}
	}

	public static void setIdolPersonData ()
	{
		idolPersonMap = new Dictionary<int, IdolPerson> ();
		foreach (IdolPerson person in idolPersonList) {
			idolPersonMap [person.id] = person;
		}
	}

	public static void setPlayerLvData ()
	{
		playerLvMap = new Dictionary<int, PlayerLv> ();
		foreach (PlayerLv playerLv in playerLvList) {
			// Keyed by level rather than by id.
			playerLvMap [playerLv.lv] = playerLv;
		}
	}

	public static void setTipsData ()
	{
		tipsMap = new Dictionary<int, Tips> ();
		foreach (Tips tips in tipsList) {
			tipsMap [tips.id] = tips;
		}
	}

	public static void setUserItemData ()
	{
		userItemMap = new Dictionary<int, UserItem> ();
		foreach (UserItem userItem in userItemList) {
			// Keyed by the master item id, not by the user item's own id.
			userItemMap [userItem.itemId] = userItem;
		}
	}

	// 所持アイドルをマップにし、マスターのアイドルを紐付ける
	public static void setUseridolData ()
	{
		// setIdolData must have run first, or every UserIdol.idol is set to null by getIdolData.
		userIdolMap = new Dictionary<long, UserIdol> ();
		foreach (UserIdol userIdol in userIdolList) {
			setUseridolData (userIdol.id, userIdol);
		}
	}

	public static void setUseridolData (long userIdolId, UserIdol userIdol)
	{
		userIdol.idol = getIdolData (userIdol.idolId);
		// Adds or replaces one entry, so this overload can also update a single idol without
		// rebuilding the map.
		userIdolMap [userIdolId] = userIdol;
	}

	public static Idol getIdolData (long idolId)
	{
		Idol idol;
		idolMap.TryGetValue (idolId, out idol);
		return idol;
	}

	public static UserIdol getUseridolData (long userIdolId)
	{
		UserIdol userIdol;
		userIdolMap.TryGetValue (userIdolId, out userIdol);
		return userIdol;
	}

	public static UserIdol getUseridolDataFromIdolId (long idolId)
	{
		// Searches the list linearly rather than using the map, and returns the first owned copy
		// of that idol, or null.
		return userIdolList.Find (u => u.idolId == idolId);
	}

	public static Item getItemData (int itemId)
	{
		Item item;
		itemMap.TryGetValue (itemId, out item);
		return item;
	}

	// 持っていないアイテムは数量0
	public static UserItem getUserItemData (int itemId)
	{
		UserItem userItem;
		// The new UserItem is added to neither the map nor the list, and its other fields keep
		// their defaults.
		if (!userItemMap.TryGetValue (itemId, out userItem)) {
			userItem = new UserItem ();
			userItem.itemId = itemId;
		}
		return userItem;
	}

	public static PlayerLv getPlayerLvData (int lv)
	{
		PlayerLv playerLv;
		playerLvMap.TryGetValue (lv, out playerLv);
		return playerLv;
	}

	public static IdolPerson getIdolPersonData (int personId)
	{
		IdolPerson person;
		idolPersonMap.TryGetValue (personId, out person);
		return person;
	}

	// 報酬のアイコン種別 (LoginCountReward.REWARD_ICON_TYPE_*)
	public static int getRewardIconType (Reward reward)
	{
		// The fields are checked in this order, so a reward with both coin and gold shows the coin
		// icon.
		if (reward.coin > 0) {
			return LoginCountReward.REWARD_ICON_TYPE_COIN;
		} else if (reward.gold > 0) {
			return LoginCountReward.REWARD_ICON_TYPE_GOLD;
		} else if (reward.ticket > 0) {
			return LoginCountReward.REWARD_ICON_TYPE_TICKET;
		} else if (reward.ex > 0) {
			return LoginCountReward.REWARD_ICON_TYPE_EX;
		} else if (reward.friendPoint > 0) {
			return LoginCountReward.REWARD_ICON_TYPE_FP;
		} else if (reward.itemId > 0) {
			return LoginCountReward.REWARD_ICON_TYPE_ITEM_UNKNOWN;
		} else if (reward.idolId > 0) {
			Idol idol = getIdolData (reward.idolId);
			// An idol's icon type is offset from REWARD_ICON_TYPE_IDOL_UNKNOWN by its rarity; for
			// example, rare 2 gives that constant plus 2. An idol missing from the master keeps
			// the base value.
			return idol == null ? LoginCountReward.REWARD_ICON_TYPE_IDOL_UNKNOWN : LoginCountReward.REWARD_ICON_TYPE_IDOL_UNKNOWN + idol.rare;
		}
		return LoginCountReward.REWARD_ICON_TYPE_UNKNOWN;
	}
}
