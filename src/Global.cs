/*
 * Keeps shared state in static fields: boolean flags and references to controllers, handlers and
 * HUD objects, reachable from any script through the class name. Static fields belong to the type,
 * not an instance, and reference fields stay null until something assigns them.
 */
using UnityEngine.UI;
using UnityEngine;

public class Global
{
	public static bool is_BUILDSD = false;
	/// <summary>
	/// Each of these three fields has its own control type, so each holds at most one object of
	/// that class.
	/// </summary>
	public static 	FlyingObjectControl SpamItem;
	public static 	FlyingObjectControl2 SpamItem2;
	public static 	FlyingObjectControl3 SpamItem3;
	public static UIManager UImanager;
	public static FocusController focus;
	public static UpgradePotHandler upgradePotPanelHandler;
	public static SoundManager sound;
	/// <summary>
	/// These flags start false, so a check made before anything sets them reads false.
	/// </summary>
	public static bool isBeginWithLoadScene = false;
	public static bool isLoadingDone = false;
	public static bool isInPlayScene = false;
	public static StorageController storageControl;
	public static UIUpgradeStorageController uiUpgradeStorage;
	public static WeatherController weather;
	public static HintBoardControl hintboard;
	public static ShelfHandler shelfToolHandler;
	/// <summary>
	/// These are plain GameObject references rather than components, so callers must fetch any
	/// component they need.
	/// </summary>
	public static GameObject hudGameObj;
	public static GameObject friendHudGameObj;
	public static PropertyController hudProperties;
	public static FriendInfoHandler friendHudProperties;
	public static InterfaceHandler interfaceHandler;
	public static PopUpUnlockChestHandler unlockChestHandler;
	public static LeaderBoardHintControl leaderboardHintControl;
	public static ShopHandler shopControl;
	public static SettingHandler setting;
	public static UpgradePotBtnHandler upBtnHandler;
	public static DogTutorial dogTutorial;
	public static DailyRewardControl dailyReward;
	public static DogHouseControl doghouseControl;
	public static UIPetAutoController uiPetAuto;
	public static ItemInviteControl itemInviteControl;
	public static PopuplistManager popupList;
}
