using System;
using System.Collections.Generic;
using System.Linq;
using Farm;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

// The account and system jobs, run from their screens' handlers: social accounts and the choice of account on a conflict, new game and
// reset profile, settings, help and fan page, the play-time limit, payments, the cheat panel, item hints, the HUD menu, the server's notices.
public class AccountTests : GameTest
{
	/// <summary>
	/// The parent of every object that PlayScene and the helpers build. It is set once PlayScene
	/// starts, so SnsPanel, Hud and the other builders work only inside its screens callback or
	/// after it.
	/// </summary>
	Transform root;

	public AccountTests(ITestOutputHelper output) : base(output) { }

	public override void Dispose()
	{
		// the sign-in SDKs, the client config and the tutorial live in statics: back to a device that never signed in
		Zalo.SetTestProfile(null, null, null);
		// Clearing the profile alone is not enough, because SetTestProfile leaves the signed-in
		// flag and the s_User fields as they are; Logout clears them.
		Zalo.getInstance().Logout();
		FBManager.SetTestProfile(null, null, null);
		FBManager.getInstance().Logout();
		// This flag is a static that the play-time test sets, so it is switched off here for the
		// tests that follow.
		Zalo.b_ZingLoginEnable = false;
		TutorialManager.SetMainStep(0, 0);
		// Friend mappings learnt through send_RequestFriendsInfo stay in this singleton until they
		// are cleared.
		SNSFriendInfo.instance.ClearAllFriendsData();
		base.Dispose();
	}

	static UserData User { get { return UserData.instance; } }

	// every request answered and its reply handled
	static bool Answered()
	{
		return User.requestMessageListID.Count == 0 && User.handleMessageList.Count == 0;
	}

	static string Notice()
	{
		// Null while the notice popup is hidden, so a test can wait with Notice() != null. The
		// text it returns is compared against message keys such as facebook_diff.
		return NotifyController.instance.container.activeSelf ? NotifyController.instance.messageText.text : null;
	}

	// the next start of the game on this device: a new engine and scene, the same PlayerPrefs file and server (and what the player
	// does as the loading scene starts)
	void Restart(Action atStart = null)
	{
		// Reset drops all scenes and objects, so both scenes are registered again. PlayScene is
		// registered empty because each test builds its own content with PlayScene().
		Engine.Reset();
		// atStart runs after BuildLoadingScene, so the player's action sees the loading scene's
		// objects.
		Engine.RegisterScene("LoadingScene", () => { Program.BuildLoadingScene(); atStart?.Invoke(); });
		Engine.RegisterScene("PlayScene", delegate { });
		LoadToPlayScene();
	}

	// the play scene's common objects and the screens a test adds, wired before they wake
	void PlayScene(Action screens = null)
	{
		// Restart has already loaded the play scene, so the load is skipped when a test builds it
		// again after a restart.
		if (Application.loadedLevelName != "PlayScene") LoadToPlayScene();
		root = new GameObject("PlayScene", typeof(RectTransform)).transform;
		root.gameObject.SetActive(false);
		Make<Camera>(root);
		Make<SoundManager>(root); Make<NotifyController>(root); Make<PopuplistManager>(root); Make<FocusController>(root);
		Make<UpgradePotBtnHandler>(root); Make<UIEventCollectManager>(root);
		Make<InteractiveDialogHandler>(root, depth: 1).container.SetActive(false);
		UIManager ui = Make<UIManager>(root, depth: 0);
		ui.IBShop = Make<IBShopControl>(root);
		ui.notifyBtnTrophy = Make<Image>(root).gameObject;
		// A disabled component still gets Awake when the root activates, but its Update does not
		// run.
		ui.enabled = false;
		Make<UpgradePotHandler>(root, depth: 0);
		Make<CameraManager>(root, depth: 1);
		SFusionSeedManager nursery = Make<SFusionSeedManager>(root, depth: 0);
		nursery.containerScript = Make<FS_ContainerScript>(root);
		nursery.containerScript.content.SetActive(false);
		nursery.panelUpgradeHandler = Make<FS_PanelUpgradeHandler>(root, depth: 1);
		nursery.panelUpgradeHandler.containerUpgrade.gameObject.SetActive(false);
		nursery.enabled = false;
		PropertyController properties = Make<PropertyController>(root, depth: 1);
		foreach (GameObject go in new[] { properties.goGold, properties.goDiamond, properties.goExp, properties.goHappyExp }) go.AddComponent<Animation>();
		screens?.Invoke();
		root.gameObject.SetActive(true);
		// Runs two frames so that the woken components have started and updated once before the
		// test calls their handlers.
		Engine.RunFrames(2);
	}

	// the social connect panel, closed, with its choice of network
	ConnectSocialPanel SnsPanel()
	{
		ConnectSocialPanel panel = Make<ConnectSocialPanel>(root);
		// Every panel starts hidden, so afterwards only the panel that the connect itself opened
		// is active.
		foreach (GameObject go in new[] { panel.container, panel.panelConnecting, panel.panelSuccess, panel.panelFail, panel.chooseSnsTypeDialog }) go.SetActive(false);
		return panel;
	}

	// a connect through the panel: the network chosen, its sign-in, the mapping answered
	static void Connect(ConnectSocialPanel panel, bool zalo)
	{
		panel.ChooseSNS();
		Assert.True(panel.chooseSnsTypeDialog.activeSelf);
		if (zalo) panel.OnLogZalo();
		else panel.OnLogFacebook();
		Assert.False(panel.chooseSnsTypeDialog.activeSelf);
		Assert.True(panel.container.activeSelf);
		// SdkCallbacks delivers the sign-in answer on a later frame, so this waits for the
		// connecting panel to close and for the server's mapping reply to be handled.
		RunUntil(() => !panel.panelConnecting.activeSelf && Answered());
	}

	// the HUD's buttons these jobs use; its own frame code does not run
	InterfaceHandler Hud()
	{
		InterfaceHandler hud = Make<InterfaceHandler>(root, depth: 0);
		hud.trophyScript = Make<UITrophyControl>(root);
		hud.trophyScript.leaderboard.enabled = false;
		hud.tBtnEffect = Make<TweenPosition>(root);
		hud.tBtnEffect.gameObject.SetActive(false);
		hud.tpHudMenu = Make<TweenPosition>(root);
		hud.btnEffectHudMenu = Make<Image>(root).gameObject;
		hud.btnChangePot = Make<Image>(root).gameObject;
		hud.BtnShop = Make<Image>(root).gameObject;
		hud.BtnFriend = Make<Image>(root).gameObject;
		hud.btnFanpage = Make<Image>(root).gameObject;
		hud.BtnQuest = Make<Image>(root).gameObject;
		hud.btnNotifyQuestComplete = Make<Image>(root).gameObject;
		hud.btnNotifyQuestNewQuest = Make<Image>(root).gameObject;
		hud.tutoArrowQuestBtn = Make<Image>(root).gameObject;
		hud.setttingScript = Make<SettingHandler>(root);
		// The settings and help screens start hidden, so the tests can check that the HUD's click
		// handlers open them.
		hud.setttingScript.gameObject.SetActive(false);
		hud.helpNewScript = Make<HelpNewControler>(root);
		hud.helpNewScript.content.SetActive(false);
		Make<DecorManager>(root, depth: 1).selectionDialog.SetActive(false);
		hud.enabled = false;
		return hud;
	}

	[Fact]
	public void ConnectingZaloMapsItToThisAccountAndTheNextStartKnowsIt()
	{
		ConnectSocialPanel panel = null;
		PlayScene(() => panel = SnsPanel());
		// The profile is read when Login is called, so setting it after the scene is built still
		// makes the connect below succeed.
		Zalo.SetTestProfile("zalo-1", "Lan", "code-1");
		Connect(panel, true);
		Assert.True(panel.panelSuccess.activeSelf);
		Assert.True(panel.zaloIconSuccess.activeSelf);
		Assert.Equal("zalo-1", User.userZaloID);
		Assert.Equal(AccountType.ZALO, User.userAccountType);
		// The id is saved in PlayerPrefs, which Restart keeps, so the next start can read it back.
		Assert.Equal("zalo-1", PlayerPrefs.GetString(UserData.KEY_USER_ZALOID));
		panel.onClickBack();
		RunUntil(() => !panel.container.activeSelf);

		string id = User.userGameID;
		// After Restart the same game id and the Zalo name come back, from the saved id and the
		// server.
		Restart();
		Assert.Equal(id, User.userGameID);
		Assert.Equal("zalo-1", User.userZaloID);
		Assert.Equal("Lan", User.userZaloDisplayName);
		Assert.Empty(errors);
	}

	[Fact]
	public void ExpiredZaloSignInIsAskedForAgainAndTheGameGoesOn()
	{
		ConnectSocialPanel panel = null;
		PlayScene(() => panel = SnsPanel());
		Zalo.SetTestProfile("zalo-1", "Lan", "code-1");
		Connect(panel, true);
		// Signs out locally, so the dialog's button has to sign in again. The test profile is
		// still set, so that sign-in succeeds.
		Zalo.getInstance().Logout();
		// the server's notice that the Zalo code expired
		server.Push(CommandId.MAIL_NOTIFY, new ResponseMailNotify { NotifyType = Defines.Notify.NOTIFY_ZALO_CODE_INVALID });
		InteractiveDialogHandler dialog = InteractiveDialogHandler.instance;
		RunUntil(() => dialog.container.activeSelf);
		Assert.Equal("oathcode_expire", dialog.contentText.text);
		Assert.Equal("log_zalo", dialog.okBtnText.text);
		dialog.okBtn.onClick.Invoke();
		// Thirty frames of 0.05 s give the deferred sign-in callback and the login that follows
		// time to finish.
		Engine.RunFrames(30, 0.05f);
		Assert.False(dialog.container.activeSelf);
		Assert.True(Zalo.IsLogined());
		Assert.True(User.isLogin);
		Assert.Empty(errors);
	}

	[Fact]
	public void FacebookConnectFailsWithoutSignInAndRefusesASecondFacebookAccount()
	{
		ConnectSocialPanel panel = null;
		PlayScene(() => panel = SnsPanel());
		// With no test profile, FBManager.Login leaves the access token null and answers false, so
		// the connect fails.
		Connect(panel, false);
		Assert.True(panel.panelFail.activeSelf);
		Assert.True(panel.facebookIconFail.activeSelf);
		Assert.True(panel.backButton.interactable);
		Assert.Equal(string.Empty, User.userFacebookID);

		FBManager.SetTestProfile("fb-1", "Minh", "token-1");
		panel.retry();
		RunUntil(() => User.userFacebookID == "fb-1" && Answered());
		Assert.True(panel.panelSuccess.activeSelf);

		// signed in as another Facebook user: the account keeps its own, the other is signed out
		FBManager.SetTestProfile("fb-2", "Tuan", "token-2");
		panel.retry();
		RunUntil(() => panel.panelFail.activeSelf);
		Assert.Equal("facebook_diff", Notice());
		Assert.Equal("fb-1", User.userFacebookID);
		// IsLogined reads AccessToken.CurrentAccessToken, which in these stubs is cleared only by
		// FB.LogOut, so false here shows that the game signed the second user out.
		Assert.False(FBManager.IsLogined());
		Assert.Empty(errors);
	}

	[Fact]
	public void FacebookSignInOnANewDeviceReachesTheMappedAccount_AnUnknownIdStartsAGuest()
	{
		ConnectSocialPanel panel = null;
		PlayScene(() => panel = SnsPanel());
		FBManager.SetTestProfile("fb-1", "Minh", "token-1");
		Connect(panel, false);
		string first = User.userGameID;
		// a new device, no game id saved: the player signs in with Facebook as the game starts
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		// Signs in during the loading scene through the game's own login callback, before any game
		// id exists.
		Restart(() => FBManager.getInstance().Login(User.OnLoginFacebookCallback));
		Assert.Equal(first, User.userGameID);
		Assert.Equal("fb-1", User.userFacebookID);
		Assert.Equal(AccountType.FACEBOOK, User.userAccountType);

		// a Facebook id no account holds is refused: the game goes on as a new guest
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		FBManager.SetTestProfile("fb-2", "Tuan", "token-2");
		// fb-2 was never mapped to an account, so the login that follows can only create a guest.
		Restart(() => FBManager.getInstance().Login(User.OnLoginFacebookCallback));
		Assert.NotEqual(first, User.userGameID);
		Assert.Equal(AccountType.GUEST, User.userAccountType);
		Assert.Empty(errors);
	}

	[Fact]
	public void ZaloNameAndPictureSentToTheServerComeBackWithThePlayersData()
	{
		ConnectSocialPanel panel = null;
		PlayScene(() => panel = SnsPanel());
		Zalo.SetTestProfile("zalo-1", "Lan", "code-1");
		Connect(panel, true);
		Zalo.s_UserDisplayName = "Lan Nguyen";
		Zalo.s_UserAvatarURL = "http://avatar.example/lan.png";
		// Sends the current Zalo name and avatar statics to the server.
		User.sendUpdateZaloInfo();
		RunUntil(Answered);
		// Syncing the indexer shows that the new name and avatar come from the server's copy, not
		// from the local statics.
		User.send_SyncDataOne(DataType.DATA_TYPE_INDEXER);
		RunUntil(() => User.userZaloDisplayName == "Lan Nguyen");
		Assert.Equal("http://avatar.example/lan.png", User.currentUserIndexer.SnsAvatar);
		Assert.Empty(errors);
	}

	[Fact]
	public void FriendsWhoPlayAreNamedInTheNoticeThatThisPlayerJoined()
	{
		// a Zalo friend who plays on this server
		ConnectSocialPanel panel = null;
		PlayScene(() => panel = SnsPanel());
		Zalo.SetTestProfile("zalo-f", "Mai", "code-f");
		Connect(panel, true);
		// Keeps the friend's game id, then wipes the saved id and signs out so that the next start
		// plays as a different, new player.
		string friend = User.userGameID;
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Zalo.getInstance().Logout();

		Restart();
		PlayScene(() => panel = SnsPanel());
		Zalo.SetTestProfile("zalo-1", "Lan", "code-1");
		Connect(panel, true);
		// the Zalo friend list, with the game accounts of those who play
		List<MsgUserAvatar> zaloFriends = new List<MsgUserAvatar> {
			new MsgUserAvatar { SnsId = "zalo-f", AccountType = AccountType.ZALO }, new MsgUserAvatar { SnsId = "zalo-x", AccountType = AccountType.ZALO }
		};
		User.send_RequestFriendsInfo(zaloFriends, true);
		// The server's reply maps zalo-f to the friend's game account; zalo-x belongs to no
		// account.
		RunUntil(() => SNSFriendInfo.instance.GetGameID("zalo-f", SNSFriendInfo.SNS_ZALO) == friend);

		User.SendNofityToFriends(new List<string> { "zalo-f", "zalo-x" }, SNSFriendInfo.SNS_ZALO);
		// Only friends with a game account are put in the request, so zalo-x is dropped and a
		// single id goes out.
		Assert.Equal(new[] { friend }, ((RequestNotifyFriend)User.requestMessageListContent.Last()).FriendId);
		RunUntil(Answered);
		// An empty list sends no request at all: nothing is left in requestMessageListID right
		// after the call.
		User.SendNofityToFriends(new List<string>(), SNSFriendInfo.SNS_ZALO);
		Assert.Empty(User.requestMessageListID);
		Assert.Empty(errors);
	}

	// the play scene with the screens of a change of account
	ConnectSocialPanel AccountScreens(out ChangeAccountHandler change)
	{
		ConnectSocialPanel panel = null;
		ChangeAccountHandler handler = null;
		PlayScene(() => {
			panel = SnsPanel();
			handler = Make<ChangeAccountHandler>(root);
			handler.mainContainer.SetActive(false);
			handler.confirmPanel.SetActive(false);
			Make<WelcomePopupManager>(root).enabled = false;
			WeatherController weather = Make<WeatherController>(root);
			foreach (GameObject go in new[] { weather.bgDay, weather.bgNight, weather.day_change, weather.night_change }) go.AddComponent<SpriteRenderer>();
			weather.day_change.AddComponent<TweenAlphaForSkyFarm>();
			weather.night_change.AddComponent<TweenAlphaForSkyFarm>();
			GardenDog();
			Make<AutoBehavior>(root, depth: 0).enabled = false;
			// The daily quest manager sits under the HUD that Hud() builds, so account changes can
			// refresh both.
			DailyQuestManager quests = Make<DailyQuestManager>(Hud().transform);
			quests.countDownFree.SetActive(false);
			quests.prefabQuestGiverAvatar = Make<CharacterAvatarHandler>(root).gameObject;
			for (int i = 0; i < quests.actionGameObj.Length; i++) quests.actionGameObj[i] = Make<QuestActionHandler>(quests.transform).gameObject;
		});
		change = handler;
		return panel;
	}

	// the garden's dog (its walk is not run)
	void GardenDog()
	{
		BGObjectsHandler garden = Make<BGObjectsHandler>(root);
		garden.dogBehaviour.petSke = garden.dogSke;
		foreach (PetBehaviour pet in new[] { garden.dogBehaviour, garden.catBehaviour, garden.penguinBehaviour }) pet.enabled = false;
		garden.enabled = false;
	}

	// a Zalo account mapped to one game account, then connected from a new game on this device: the choice between the two
	string Conflict(out ChangeAccountHandler change)
	{
		ConnectSocialPanel panel = AccountScreens(out change);
		Zalo.SetTestProfile("zalo-1", "Lan", "code-1");
		// First life: Zalo is mapped to this game account and its id is kept, then the saved id is
		// deleted.
		Connect(panel, true);
		string first = User.userGameID;
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();

		// With no saved id the restart plays a new guest, and connecting the same Zalo then raises
		// the choice of account.
		Restart();
		panel = AccountScreens(out change);
		Assert.NotEqual(first, User.userGameID);
		Connect(panel, true);
		Assert.True(change.mainContainer.activeSelf);
		// The level the server holds for the first account, shown beside that account's name.
		Assert.Equal("5", change.previousAccLevel.text);
		Assert.Equal("Lan", change.previousAccName.text);
		Assert.Equal("Lan", change.currentName.text);
		Assert.True(change.chooseDeviceBtn.interactable);
		// Zalo stays unmapped on the device account until the player chooses.
		Assert.Equal(string.Empty, User.userZaloID);
		return first;
	}

	[Fact]
	public void ChoosingThePreviousAccountOnAZaloConflictPlaysThatAccount()
	{
		string first = Conflict(out ChangeAccountHandler change);
		change.ChoosePreviousAcc();
		// The buttons are locked while the choice is sent, so a second choice cannot go out.
		Assert.False(change.chooseSystemBtn.interactable);
		RunUntil(() => !change.mainContainer.activeSelf, 30f);
		Assert.Equal(first, User.userGameID);
		Assert.Equal("zalo-1", User.userZaloID);
		// The saved id now points at the first account, so later starts play it.
		Assert.Equal(first, PlayerPrefs.GetString(UserData.KEY_USER_ID));
		Assert.True(User.isAllDataSynced);
		Assert.Empty(errors);
	}

	[Fact]
	public void KeepingTheDeviceAccountOnAZaloConflictMovesZaloToIt()
	{
		string first = Conflict(out ChangeAccountHandler change);
		string second = User.userGameID;
		// a choice about a network the server asked nothing about is refused: the buttons come back
		User.requestChangeAccount(AccountType.FACEBOOK, ActionType.ACCEPT_PREVIOUS_ACCOUNT);
		// Locks the buttons as a pending choice would; the server's refusal of the FACEBOOK choice
		// unlocks them again.
		change.EnableChooseButtons(false);
		RunUntil(() => change.chooseDeviceBtn.interactable);

		change.ChooseCurrentAcc();
		Assert.True(change.confirmPanel.activeSelf);
		Assert.Equal(change.currentLevel.text, change.selectedAccLevel.text);
		// No closes only the confirmation and leaves the choice open.
		change.OnConfirmNo();
		Assert.False(change.confirmPanel.activeSelf);
		Assert.True(change.chooseDeviceBtn.interactable);
		change.ChooseCurrentAcc();
		change.OnConfirmYes();
		RunUntil(() => !change.mainContainer.activeSelf, 30f);
		Assert.Equal(second, User.userGameID);
		Assert.Equal("zalo-1", User.userZaloID);
		Assert.Empty(errors);
	}

	[Fact]
	public void UnlinkingSignsOutAndStartsAgainAsANewGuest()
	{
		ConnectSocialPanel panel = null;
		PlayScene(() => panel = SnsPanel());
		Zalo.SetTestProfile("zalo-1", "Lan", "code-1");
		Connect(panel, true);
		string id = User.userGameID;
		// Unlinking signs out of Zalo and deletes the saved game id at once, before any frame
		// runs.
		User.clearSnSInfo();
		Assert.False(Zalo.IsLogined());
		Assert.False(PlayerPrefs.HasKey(UserData.KEY_USER_ID));
		// The game goes back to the loading scene and, with no saved id, reaches the play scene as
		// a new guest.
		RunUntil(() => Application.loadedLevelName == "LoadingScene");
		RunUntil(() => Application.loadedLevelName == "PlayScene", 60f);
		Assert.NotEqual(id, User.userGameID);
		Assert.Equal(string.Empty, User.userZaloID);
		Assert.Empty(errors);
	}

	[Fact]
	public void NewGameOnTheLoadingScreenAsksFirstThenStartsANewGuest()
	{
		Engine.LoadScene("LoadingScene");
		RunUntil(() => User.isLogin, 30f);
		string id = User.userGameID;
		LoadingSceneController loading = LoadingSceneController.instance;
		loading.onClickNewGame();
		Assert.True(loading.ConfirmNewAccDialog.activeSelf);
		// No closes the dialog and keeps the saved id.
		loading.onClickNoNewGame();
		Assert.False(loading.ConfirmNewAccDialog.activeSelf);
		Assert.Equal(id, PlayerPrefs.GetString(UserData.KEY_USER_ID));

		loading.onClickNewGame();
		loading.onClickYesNewGame();
		RunUntil(() => Application.loadedLevelName == "PlayScene", 60f);
		Assert.NotEqual(id, User.userGameID);
		Assert.Equal(User.userGameID, PlayerPrefs.GetString(UserData.KEY_USER_ID));
		Assert.Empty(errors);
	}

	[Fact]
	public void ResetProfileOnTheLoadingScreenForgetsTheAccount()
	{
		// The first start creates an account; the engine is then rebuilt so the loading screen
		// opens over that saved id.
		LoadToPlayScene();
		string id = User.userGameID;
		Engine.Reset();
		Engine.RegisterScene("LoadingScene", Program.BuildLoadingScene);
		Engine.RegisterScene("PlayScene", delegate { });
		Engine.LoadScene("LoadingScene");
		Assert.Equal(id, PlayerPrefs.GetString(UserData.KEY_USER_ID));
		LoadingSceneController.instance.onClick_ResetProfile();
		// The saved id is removed right away, so the load that follows can only start a new
		// account.
		Assert.False(PlayerPrefs.HasKey(UserData.KEY_USER_ID));
		RunUntil(() => Application.loadedLevelName == "PlayScene", 60f);
		Assert.NotEqual(id, User.userGameID);
		Assert.Empty(errors);
	}

	[Fact]
	public void SettingsOpenFromTheHudAndKeepTheSoundSwitch()
	{
		InterfaceHandler hud = null;
		PlayScene(() => hud = Hud());
		hud.OnClickSetting();
		SettingHandler settings = hud.setttingScript;
		Assert.True(settings.gameObject.activeSelf);
		Assert.True(settings.toggleSound.isOn);
		Assert.Equal(SettingHandler.POPUP_ID, Global.popupList.GetLastpopup());
		// A click with no pointer data flips the toggle, turning sound off.
		settings.toggleSound.OnPointerClick(null);
		Assert.False(Global.sound.isSoundOn);
		// The sound setting is stored as 0, so the next start reads it as off.
		Assert.Equal(0, PlayerPrefs.GetInt(SoundManager.KEY_SOUND_ON));
		settings.hide();
		Assert.False(settings.gameObject.activeSelf);
		// Hiding the screen removes it from the top of the popup list.
		Assert.NotEqual(SettingHandler.POPUP_ID, Global.popupList.GetLastpopup());
		Assert.Empty(errors);
	}

	[Fact]
	public void HelpBookTurnsItsPages()
	{
		InterfaceHandler hud = null;
		PlayScene(() => hud = Hud());
		HelpNewControler help = hud.helpNewScript;
		hud.OnClickHelpNew();
		Assert.True(help.content.activeSelf);
		Assert.True(help.pages[0].activeSelf);
		Assert.False(help.btnPrev.activeSelf);
		// pages.Length − 1 clicks of Next move from the first page to the last.
		for (int i = 1; i < help.pages.Length; i++) help.OnClickNext();
		Assert.True(help.pages[help.pages.Length - 1].activeSelf);
		Assert.False(help.pages[0].activeSelf);
		Assert.False(help.btnNext.activeSelf);
		help.OnClickPrev();
		Assert.True(help.pages[help.pages.Length - 2].activeSelf);
		help.hide();
		Assert.False(help.content.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void FanpageButtonOpensTheWebPageOnceAndSaysWhenItCannotLoad()
	{
		InterfaceHandler hud = null;
		PlayScene(() => hud = Hud());
		// The UniWebView stub fails every load, so the click ends in the cannot-connect notice.
		hud.onClickFanpage();
		Assert.Equal("notify_cannot_connect_server", Notice());
		Engine.Step();
		// One step later the failed web view is no longer on the UserData object.
		Assert.Null(User.GetComponent<UniWebView>());
		// The button is hidden and the click remembered, so the page is offered only once.
		Assert.False(hud.btnFanpage.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt(InterfaceHandler.FANPAGE_CLICK_KEY));
		Assert.Empty(errors);
	}

	// the pet house's dining room with the dog, as PetRoomController opens it
	DogPlayHouseHandler DiningRoom()
	{
		// The prefab holder is inactive, so the templates made under it never wake and serve only
		// as copies.
		Transform prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		Make<FlyingObjectControl>(root).prefabResource = Make<FlyingResourceItem>(prefabs).gameObject;
		GardenDog();
		DogPlayHouseHandler house = Make<DogPlayHouseHandler>(root, 8);
		house.selectedDog = Make<PetInfo>(house.transform).gameObject;
		house.commonItemPrefab = Make<CommonItemHandler>(prefabs).gameObject;
		house.costumeItemPrefab = Make<CostumeItemHandler>(prefabs).gameObject;
		house.boneTween.gameObject.AddComponent<SkeletonAnimation>();
		house.cursorItem.AddComponent<SpriteRenderer>();
		GameObject point = house.dropAnims.itemDropAnimPrefab;
		point.AddComponent<TweenPosition>();
		point.AddComponent<TweenPosition>();
		point.AddComponent<SpriteRenderer>();
		point.AddComponent<OnMouseEnterEvent>();
		// The drop-animation template stays inactive like the other templates.
		point.SetActive(false);
		house.mainContainer.SetActive(false);
		house.selectedDog.SetActive(false);
		return house;
	}

	[Fact]
	public void TutorialStepsAreSavedAsTheyAreDoneAndTheNextStartResumesTheirPart()
	{
		DogPlayHouseHandler house = null;
		PlayScene(() => house = DiningRoom());
		house.Show(0, 1, DogPlayHouseHandler.RoomName.DinningRoom);
		// the dog tutorial has come to its feeding step: the food dropped on the dog
		TutorialManager.SetMainStep(TutorialManager.MAIN_STEP_DOG, 6);
		// The menu item of food id 1, picked up with a press and then dropped on the dog.
		CommonItemHandler food = Array.Find(house.menuContainer.GetComponentsInChildren<CommonItemHandler>(), i => i.curData.Id == 1);
		food.OnPointerDown(null);
		CommonItemHandler.canPlaypet = true;
		house.OnDropItemOnDog();
		// Waits for the server to save one step and then the next, so each step is saved as it is
		// done.
		RunUntil(() => TutorialManager.s_iServerSaveStep == 2007);
		RunUntil(() => TutorialManager.s_iServerSaveStep == 2008);
		Assert.Equal(8, TutorialManager.currentSubstep);

		// a new run of the game has no step in memory: the login brings back the dog tutorial from its start
		TutorialManager.SetMainStep(0, 0);
		Restart();
		// After the restart the login restores the last step the server saved.
		Assert.Equal(2008, TutorialManager.s_iServerSaveStep);
		Assert.Equal(TutorialManager.MAIN_STEP_DOG, TutorialManager.currentMainStep);
		Assert.Equal(0, TutorialManager.currentSubstep);
		Assert.True(TutorialManager.IsInTutorial());
		Assert.Empty(errors);
	}

	// the play-time clock of the HUD
	TimeLimitHandler Limit()
	{
		TimeLimitHandler limit = Make<TimeLimitHandler>(root);
		// Puts the clock inside the limit object, so showing or hiding the limit carries the clock
		// with it.
		limit.clockLimit.transform.SetParent(limit.limitObject.transform, false);
		limit.hintObject.SetActive(false);
		return limit;
	}

	[Fact]
	public void PlayTimeLeftIsKeptByTheServerAndItsEndClosesTheGame()
	{
		TimeLimitHandler limit = null;
		// the client config of a Zing Me build turns the limit on
		PlayScene(() => { Zalo.b_ZingLoginEnable = true; limit = Limit(); });
		Assert.True(limit.limitObject.activeSelf);
		// 86400 s is a full day, the play time left for a new day.
		Assert.Equal(86400, TimeLimitHandler.sTodayPlaytimeRemain);
		// Leaves 60 s of play. The extra step lets the clock update before the hint is read.
		Engine.Step(86400f - 60f);
		Engine.Step();
		limit.OnShowHintLimitTime();
		Engine.Step();
		Assert.StartsWith("remain_playtime\n", limit.hintText.text);
		Assert.EndsWith(limit.timeText.text, limit.hintText.text);
		// the player closes the game: the time left goes to the server
		Application.Quit();
		Engine.Step();
		RunUntil(Answered);
		int left = TimeLimitHandler.sTodayPlaytimeRemain;
		// About 60 s were left, minus the frames run since, so the server stores a value between
		// 30 and 60.
		Assert.InRange(left, 30, 60);

		Restart();
		Assert.Equal(left, TimeLimitHandler.sTodayPlaytimeRemain);
		PlayScene(() => { Zalo.b_ZingLoginEnable = true; limit = Limit(); });
		// One second more than the time left runs it out, which brings up the overtime dialog.
		Engine.Step(left + 1f);
		Engine.Step();
		InteractiveDialogHandler dialog = InteractiveDialogHandler.instance;
		Assert.True(dialog.container.activeSelf);
		Assert.Equal("overtime", dialog.contentText.text);
		Assert.Equal(Utils.ConvertSecondToString(0, TIME_FORMAT.FULL), limit.timeText.text);
		// The game asks to quit only once the player presses OK.
		Assert.False(Engine.quitRequested);
		dialog.okBtn.onClick.Invoke();
		Assert.True(Engine.quitRequested);
		Assert.Empty(errors);
	}

	DMSManager Dms()
	{
		DMSManager shop = Make<DMSManager>(root);
		shop.mainContainer.SetActive(false);
		shop.othersContainer.SetActive(false);
		return shop;
	}

	[Fact]
	public void DiamondShopShowsItsPacksButStaysClosedWhilePaymentsAreOff()
	{
		DMSManager shop = null;
		PlayScene(() => shop = Dms());
		// Waits until the server's diamond-shop constants have arrived.
		RunUntil(() => shop.getDMSConst() != null);
		Assert.Equal("$0.99", shop.smdOptionPrice[0].text);
		Assert.Equal("110", shop.smdOptionDiamondAmount[1].text);
		shop.OnClickBtnPlusDiamond();
		Assert.Equal("payment_not_available", Notice());
		Assert.False(shop.isShow);
		Assert.False(shop.mainContainer.activeSelf);
		Assert.False(shop.othersContainer.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void EveryPaymentChannelIsRefusedAndNoDiamondIsGranted()
	{
		// the login says the payment channels are open; the billing stand-in still refuses to be paid
		GameServerHost.DmsOn = GameServerHost.DmsZaloOn = GameServerHost.DmsGoogleOn = true;
		DMSManager shop = null;
		PlayScene(() => shop = Dms());
		RunUntil(() => shop.getDMSConst() != null);
		long diamond = User.diamond;
		shop.OnClickBtnPlusDiamond();
		Assert.True(shop.mainContainer.activeSelf);
		Assert.True(shop.btnDMSGG.gameObject.activeSelf);
		Action[] channels = { () => shop.OnClickSMDOption(0), shop.OnClickDMSSCHANNEOL75, shop.OnClickDMSSCHANNEOL715, shop.OnClickSMDCHANEOL1,
			shop.OnClickSMDCHANEOL3, shop.OnClickSMDCHANEOL4, shop.OnClickSMDCHANEOL5, shop.OnClickSMDCHANEOL6 };
		foreach (Action pay in channels) {
			// The notice is hidden before each channel, so the wait below catches this channel's
			// own notice and not the last one.
			NotifyController.instance.container.SetActive(false);
			pay();
			RunUntil(() => Answered() && Notice() != null);
			Assert.Equal("payment_not_available", Notice());
		}
		Assert.Equal(diamond, User.diamond);
		shop.OnClickSMDChannelGG();
		Assert.False(shop.mainContainer.activeSelf);
		Assert.True(shop.othersContainer.activeSelf);

		// an Apple receipt the server does not confirm stays kept for a retry
		shop.confirmAppleIAP("farm.diamond.20,trans-1,receipt-1");
		RunUntil(Answered);
		// The unconfirmed receipt is stored under transID_0, so it can be sent again later.
		Assert.Equal("farm.diamond.20,trans-1,receipt-1", PlayerPrefs.GetString("transID_0"));
		Assert.Equal(diamond, User.diamond);
		Assert.Empty(errors);
	}

	CheatControl Cheats()
	{
		CheatControl cheat = Make<CheatControl>(root);
		cheat.cheatContainer.SetActive(false);
		return cheat;
	}

	static void Sequence(CheatControl cheat, params int[] keys)
	{
		foreach (int key in keys) cheat.CheatSequenceInput(key);
	}

	/// <summary>
	/// The ten-key sequence that opens the cheat panel.
	/// </summary>
	static readonly int[] cheatKeys = { 1, 2, 3, 4, 4, 3, 2, 1, 3, 2 };

	[Fact]
	public void CheatPanelStaysClosedForAnAccountWithoutCheatsAndTheServerRefusesThem()
	{
		CheatControl cheat = null;
		PlayScene(() => cheat = Cheats());
		Sequence(cheat, cheatKeys);
		Assert.False(cheat.cheatContainer.activeSelf);
		long gold = User.gold;
		cheat.cheatGold();
		RunUntil(Answered);
		Assert.Equal(gold, User.gold);
		Assert.Empty(errors);
	}

	[Fact]
	public void CheatCodesChangeWhatThePlayerHolds()
	{
		GameServerHost.HasCheat = true;
		CheatControl cheat = null;
		PlayScene(() => cheat = Cheats());
		// The stream typed here never holds the ten keys in a row, so the panel stays shut; only
		// the full sequence below opens it.
		Sequence(cheat, 1, 2, 3, 4, 3);
		Sequence(cheat, cheatKeys.Skip(1).ToArray());
		Assert.False(cheat.cheatContainer.activeSelf);
		Sequence(cheat, cheatKeys);
		Assert.True(cheat.cheatContainer.activeSelf);

		long gold = User.gold, diamond = User.diamond;
		int level = User.level;
		cheat.cheatGold();
		cheat.cheatDiamond();
		cheat.cheatExp();
		cheat.cheatItem();
		cheat.cheatPot();
		cheat.cheatTem();
		RunUntil(Answered);
		// Each count is its starting amount plus what the matching cheat grants.
		Assert.Equal(gold + 1000000, User.gold);
		Assert.Equal(diamond + 1000, User.diamond);
		Assert.Equal(level + 1, User.level);
		Assert.Equal(3 + 10, User.getItemCount(7, 1));
		Assert.Equal(2 + 1, User.getItemCount(5, 1));
		Assert.Equal(1, User.getItemCount(5, 3));
		Assert.Equal(10 + 100, User.getItemCount(7, 7));
		// Waits until the HUD's diamond counter shows the new total.
		RunUntil(() => Global.hudProperties.txtDiamond.text == Utils.convertNumberINHUDToStringWithCommas(User.diamond));

		// a new day at once: the day's shop counters start again
		User.send_ShopBuy(1, 2, MoneyType.USE_GOLD);
		// The day's buy counter for shop item 1 first reaches 2; the daily reset then brings it
		// back to 0.
		RunUntil(() => Answered() && User.getCountBuyItemShop(1) == 2);
		cheat.cheatDailyReset();
		RunUntil(() => Answered() && User.getCountBuyItemShop(1) == 0);
		Assert.Empty(errors);
	}

	[Fact]
	public void CheatCodesAddADogRaiseTheActiveOneClearTheSnsMappingAndChooseThePromotion()
	{
		GameServerHost.HasCheat = true;
		CheatControl cheat = null;
		ConnectSocialPanel panel = null;
		DogPlayHouseHandler house = null;
		PlayScene(() => { cheat = Cheats(); panel = SnsPanel(); house = DiningRoom(); });
		int dogs = User.Pets.Pets.Count;
		cheat.cheatRescuePet();
		RunUntil(() => Answered() && User.Pets.Pets.Count == dogs + 1);
		// The rescued dog is added at the end of the list with id 3.
		Assert.Equal(3, User.Pets.Pets.Last().Id);

		house.Show(0, 1, DogPlayHouseHandler.RoomName.DinningRoom);
		int level = User.Pets.Pets[User.Pets.ActivePetIndex].Level;
		house.CheatLevelDog();
		RunUntil(() => Answered() && User.Pets.Pets[User.Pets.ActivePetIndex].Level == level + 1);

		Zalo.SetTestProfile("zalo-1", "Lan", "code-1");
		Connect(panel, true);
		cheat.clearSNSMapping();
		RunUntil(() => Answered() && User.userZaloID == string.Empty);

		// the server runs its promotions: the one asked for becomes the player's
		GameServerHost.EventsOn = true;
		cheat.cheatPromotion(2);
		RunUntil(Answered);
		User.send_SyncDataOne(DataType.DATA_TYPE_PROMOTION);
		RunUntil(() => User.PromoShop.Count > 0);
		Assert.Equal(2, User.PromoShop[0].PromoId);
		Assert.Empty(errors);
	}

	[Fact]
	public void ItemHintShowsWhatTheItemGivesWhilePressed()
	{
		HintBoardControl hint = null;
		ItemHintController boost = null;
		InfoChestPopupHandler chest = null;
		PlayScene(() => {
			// The hint board sits under a RectTransform of its own and starts hidden.
			hint = Make<HintBoardControl>(Make<RectTransform>(root));
			boost = Make<ItemHintController>(root);
			chest = Make<InfoChestPopupHandler>(root, depth: 1);
			chest.ListSureItems.ListItems = new List<GameObject> { Make<MC_SureItemHandler>(root).gameObject, Make<MC_SureItemHandler>(root).gameObject };
			chest.ListLuckyItems.ListItems = new List<GameObject> { Make<MC_LuckyItemHandler>(root).gameObject, Make<MC_LuckyItemHandler>(root).gameObject };
			chest.ListLuckyItems.ListBasePosition = new List<Vector3>();
			chest.Chest = Make<ChestTypeHandler>(root);
			chest.gameObject.SetActive(false);
		});
		Assert.False(hint.gameObject.activeSelf);
		// a garden boost decor: +10% gold for an hour
		boost.init((int)CategoryEntity.PAYMENT_BOARD_BOOST, 1);
		boost.OnPointerDown(null);
		Assert.True(hint.gameObject.activeSelf);
		Assert.StartsWith("<b>name_26_1</b>", hint.Title.text);
		Assert.True(hint.goldplus.activeSelf);
		Assert.Equal("+10%", hint.txtGoldPlus.text);
		// The boost's duration is written in the content text rather than shown on the clock.
		Assert.False(hint.clock.activeSelf);
		Assert.Contains(Utils.ConvertSecondToStringFull(3600), hint.content.text);
		boost.OnPointerUp(null);
		Assert.False(hint.gameObject.activeSelf);

		// the mystery chest's info: what the second chest surely gives and may give
		chest.SetDataInfo(2);
		chest.ShowPopup();
		Assert.True(chest.gameObject.activeSelf);
		Assert.Equal("800-1,000", chest.txtRangeCoinValue.text);
		Assert.Equal("x2", chest.ListSureItems.ListItems[0].GetComponent<MC_SureItemHandler>().amountText.text);
		// The second slot is hidden, so this chest shows a single sure item.
		Assert.False(chest.ListSureItems.ListItems[1].activeSelf);
		Assert.True(chest.ListLuckyItems.ListItems[0].activeSelf);
		chest.HidePopup();
		Assert.False(chest.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void HudMenuFoldsButtonsAwayAndBackAndTheMinimapShowsWhereThePlayerIs()
	{
		InterfaceHandler hud = null;
		UIMinimapController minimap = null;
		PlayScene(() => {
			hud = Hud();
			Make<BirdsBankHandler>(root, depth: 0).enabled = false;
			minimap = Make<UIMinimapController>(root);
			// The minimap gets seven location markers, and only the marker for the player's
			// current place is shown.
			minimap.listLocation = new GameObject[7];
			for (int i = 0; i < 7; i++) minimap.listLocation[i] = Make<Image>(root).gameObject;
		});
		hud.onHudMenuClick();
		Assert.True(hud.isHudMenuShow);
		// Folding the menu hides the buttons only after its animation, so the test waits for it;
		// unfolding shows them again at once.
		RunUntil(() => !hud.BtnShop.activeSelf);
		Assert.False(hud.BtnFriend.activeSelf);
		Assert.False(hud.btnFanpage.activeSelf);
		hud.onHudMenuClick();
		Assert.False(hud.isHudMenuShow);
		Assert.True(hud.BtnShop.activeSelf);
		Assert.True(hud.BtnFriend.activeSelf);

		hud.onClickMinimap();
		Assert.True(minimap.container.activeSelf);
		Assert.True(minimap.listLocation[0].activeSelf);
		Assert.False(minimap.listLocation[2].activeSelf);
		Assert.Equal("1", minimap.eggNum.text);
		Assert.Empty(errors);
	}

	[Fact]
	public void ServerShutdownNoticeStopsTheGameUntilThePlayerLeaves()
	{
		PlayScene();
		server.Push(CommandId.EXIT, new ResponseExitGame { Result = ResponseCode.SUCCESS, Reason = ExitGameReason.EXIT_GAME_REASON_SERVER_SHUTDOWN });
		InteractiveDialogHandler dialog = InteractiveDialogHandler.instance;
		RunUntil(() => dialog.container.activeSelf);
		Assert.Equal("exit_reason_5", dialog.contentText.text);
		// 200 frames of 0.05 s, ten seconds in all: the game has logged out, but the dialog stays
		// until the player presses OK.
		Engine.RunFrames(200, 0.05f);
		Assert.False(User.isLogin);
		dialog.okBtn.onClick.Invoke();
		Assert.True(Engine.quitRequested);
		Assert.Empty(errors);
	}

	[Fact]
	public void PlaySceneAsksForTheMailBoxAfterItStarts_OpenedBeforeTheLoadingItGoesBackToIt()
	{
		PlayScene(() => Make<PlaySceneControl>(root));
		// Marks the mailbox as not loaded, so the request that the play scene makes can be seen
		// arriving.
		UserData.s_mailManager.isLoaded = false;
		// After about one second of frames the mailbox is still not asked for, because the request
		// comes only later.
		Engine.RunFrames(10, 0.1f);
		Assert.False(UserData.s_mailManager.isLoaded);
		RunUntil(() => UserData.s_mailManager.isLoaded);

		// a play scene loaded before the game is: back to the loading scene
		Global.isLoadingDone = false;
		new GameObject("PlaySceneControl").AddComponent<PlaySceneControl>();
		// One step is enough for the control to send the game back to the loading scene.
		Engine.Step();
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Assert.Empty(errors);
	}
}
