/*
 * Drives the bird garden, the nursery's seed-mixing machines and the mystery chest through their
 * own click handlers inside a built play scene, then checks the user data and UI each leaves
 * behind. PlayScene builds every manager and template these screens reach for under an inactive
 * root, then activates it, so all of them wake with their references already set; every test calls
 * it first. Helpers such as OpenBirdGarden, OpenNursery, Mix and FillGloves chain the clicks a
 * player would make, then wait with RunUntil for a screen state or for Answered. Each test ends
 * with AssertNoFault, which counts only errors whose text names one of these screens.
 */
using System;
using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

// the bird garden, the nursery's fusion seed machines and the mystery chest, run from their screens' handlers
public class BirdFusionChestTests : GameTest
{
	/// <summary>
	/// Substrings matched against each logged error. An error counts as a fault when it contains
	/// any one of them, so adding a name here widens what AssertNoFault catches. "FS_" alone covers
	/// every nursery class with that prefix.
	/// </summary>
	static readonly string[] screens = { "Bird", "FS_", "SFusionSeed", "SMysteryChest", "Mystery", "Chest", "MC_", "FlyingGlove", "UIMinimap", "HandleResponse" };
	/// <summary>
	/// root holds the live scene. prefabs is a second holder that stays inactive, so templates made
	/// under it never wake unless they are moved out, as the nursery top test does.
	/// </summary>
	Transform root, prefabs;

	public BirdFusionChestTests(ITestOutputHelper output) : base(output) { }

	// no error logged by these screens' code (the HUD around them is not run here)
	void AssertNoFault()
	{
		// The match is an ordinal, case-sensitive substring test, run for every error against
		// every entry in screens. Errors from code outside these screens pass.
		Assert.DoesNotContain(errors, e => Array.Exists(screens, s => e.Contains(s)));
	}

	// every request answered and its reply handled
	static bool Answered()
	{
		// Both lists must be empty. If only the request list were checked, a reply still queued
		// for handling would let a test read user data before that reply had changed it.
		return UserData.instance.requestMessageListID.Count == 0 && UserData.instance.handleMessageList.Count == 0;
	}

	static UserData User { get { return UserData.instance; } }

	// the play scene's objects that these screens use, wired before they wake; the HUD is there but its own frame code does not run
	void PlayScene()
	{
		// The base class's play-scene load runs before anything is built, so every object below is
		// added on top of it.
		LoadToPlayScene();
		root = new GameObject("PlayScene", typeof(RectTransform)).transform;
		// Unity does not call Awake on objects under an inactive parent. Keeping root off until
		// the end of PlayScene lets every field be wired before any component wakes.
		root.gameObject.SetActive(false);
		prefabs = new GameObject("Prefabs", typeof(RectTransform)).transform;
		prefabs.gameObject.SetActive(false);
		// Shared managers the screens call into, created before the screens themselves.
		Make<SoundManager>(root); Make<NotifyController>(root); Make<PopuplistManager>(root); Make<FocusController>(root);
		Make<CameraManager>(root, depth: 1);
		Make<UpgradePotHandler>(root, depth: 0);
		// The flying-object control gets its two templates from the inactive prefabs holder. The
		// object template carries a TweenPosition and an Image on the same object.
		FlyingObjectControl spam = Make<FlyingObjectControl>(root);
		spam.prefabResource = Make<FlyingResourceItem>(prefabs).gameObject;
		spam.prefabObject = Make<TweenPosition>(prefabs).gameObject;
		spam.prefabObject.AddComponent<Image>();
		Make<UIEventCollectManager>(root);
		Make<InteractiveDialogHandler>(root, depth: 1);
		InterfaceHandler hud = Make<InterfaceHandler>(root, depth: 0);
		hud.trophyScript = Make<UITrophyControl>(root, depth: 0);
		hud.btnHudMenu = Make<Image>(root).gameObject;
		hud.tShop = Make<TweenPosition>(root); hud.tFriend = Make<TweenPosition>(root); hud.tQuest = Make<TweenPosition>(root);
		hud.tShelf = Make<TweenPosition>(root); hud.tOrderHandler = Make<TweenPosition>(root);
		// An empty array rather than null for the HUD's buttons.
		hud.interfaceButtons = new Button[0];
		// Disabling only the component keeps its object and fields in place for the other screens.
		// Unity still calls Awake on a disabled component when root activates, but it skips Start
		// and Update.
		hud.enabled = false;
		PropertyController properties = Make<PropertyController>(root, depth: 1);
		// Each of the gold, diamond and exp objects gets an Animation component. The bird garden
		// test later reads goGold's state through Global.hudProperties.
		foreach (GameObject go in new[] { properties.goGold, properties.goDiamond, properties.goExp }) go.AddComponent<Animation>();
		UIManager ui = Make<UIManager>(root, depth: 0);
		ui.IBShop = Make<IBShopControl>(root);
		ui.enabled = false;
		Make<DecorManager>(root, depth: 1);
		UIMinimapController minimap = Make<UIMinimapController>(root);
		// Seven location entries, each one a separate live object, so no entry is null.
		minimap.listLocation = new GameObject[7];
		for (int i = 0; i < 7; i++) minimap.listLocation[i] = Make<Image>(root).gameObject;
		BirdGarden();
		Nursery();
		MysteryChest();
		// Activating root wakes every component at once. The two frames that follow let Start run
		// before any test acts.
		root.gameObject.SetActive(true);
		Engine.RunFrames(2);
		// The chest info popup is switched off once it has woken, so it starts hidden. The
		// chest-touch test then checks that a touch turns it on.
		InfoChestPopupHandler.instance.gameObject.SetActive(false);
	}

	// a scroll view with room for its items (the items outside its view are switched off)
	void Scroll(ScrollViewController scroll)
	{
		scroll.prefab_dotBarItem = Make<Image>(prefabs).gameObject;
		// A 4000 by 4000 view is large enough that the items the tests reach by index lie inside
		// it.
		scroll.scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(4000f, 4000f);
	}

	// the bird garden: its places to walk, swim and fly to, its four birds, the bird shop and the nest
	void BirdGarden()
	{
		BirdsBankHandler bank = Make<BirdsBankHandler>(root);
		// All five garden panels start hidden. The opening test then checks that waking turns the
		// welcome popup on.
		foreach (GameObject go in new[] { bank.birdZoneContainer, bank.welcomePopUpContainer, bank.limitLevelPopup, bank.hintBirdGarden, bank.hintBuyBird }) go.SetActive(false);
		// Two child positions are added to each of the four position containers, so each container
		// holds more than one place.
		foreach (RectTransform places in new[] { bank.treePosContainer, bank.landPosContainer, bank.waterPosContainer, bank.airPosContainer }) {
			Make<RectTransform>(places); Make<RectTransform>(places);
		}
		// The four bird handlers are moved under the zone container, so they show and hide with
		// it. Passing false keeps their local position and scale as they were.
		foreach (BirdMoveHandler bird in new[] { bank.chickenHandlers, bank.peacockHandlers, bank.swanHandlers, bank.phoenixHandlers }) bird.transform.SetParent(bank.birdZoneContainer.transform, false);
		BirdHouseControl shop = Make<BirdHouseControl>(root);
		// The shop starts closed, with one template for bird items and one for egg items. Both of
		// its scroll views get room.
		shop.container.SetActive(false);
		shop.pf_item = Make<BirdHouseShopItem>(prefabs).gameObject;
		shop.pf_iEggPotItem = Make<EggShopItemHandler>(prefabs).gameObject;
		Scroll(shop.scrollViewControl); Scroll(shop.scrollViewEggShopControl);
		BirdNestEggControl nest = Make<BirdNestEggControl>(root);
		// The nest panel also starts closed, and its egg template is taken from prefabs.
		nest.container.SetActive(false);
		nest.pf_item = Make<BirdNestEggItem>(prefabs).gameObject;
		Scroll(nest.scrollViewControl);
	}

	// the nursery: three mix machines, the dialog that chooses what to mix, the upgrade panel and the album of mixed seeds
	void Nursery()
	{
		SFusionSeedManager fusion = Make<SFusionSeedManager>(root, depth: 4);
		FS_PanelUpgradeHandler panel = fusion.panelUpgradeHandler;
		// The content, the choose dialog, the upgrade panel, its result view, the unlock dialog
		// and the intro all start hidden.
		foreach (GameObject go in new[] { fusion.containerScript.content, fusion.chooseSeedDialogHandler.container, panel.containerUpgrade.gameObject,
			panel.containerUpgrade.refUpgradeResult.gameObject, panel.unlockDialog.gameObject, panel.containerIntro }) go.SetActive(false);
		fusion.midHandler.listSlot = new List<FS_MachineSlotHander>();
		// Three machine slots. The tests read each slot by index through Machine and expect a
		// different state for each one.
		for (int i = 0; i < 3; i++) fusion.midHandler.listSlot.Add(Make<FS_MachineSlotHander>(fusion.midHandler.transform));
		// A hint button sits on the first slot and points back at that slot. The opening test
		// sends OnMouseDown to it.
		Make<FS_BtnHintHandler>(fusion.midHandler.listSlot[0].transform).refSlot = fusion.midHandler.listSlot[0];
		fusion.chooseSeedDialogHandler.pf_Item = Make<FS_SeedItemScript>(prefabs).gameObject;
		fusion.chooseSeedDialogHandler.botHandler.pf_ResultItem = Make<FS_ResultItemScript>(prefabs).gameObject;
		fusion.botHandler.pf_AlbumItem = Make<FS_AlbumItemScript>(prefabs).gameObject;
		// All three nursery scroll views get the large size, so the seed list, the results and the
		// album have room.
		foreach (ScrollViewController scroll in new[] { fusion.chooseSeedDialogHandler.scrollView, fusion.chooseSeedDialogHandler.botHandler.scrollResult, fusion.botHandler.scrollAlbum }) Scroll(scroll);
	}

	// the mystery chest screen: the chest and its glove bar, the missions, the chest that opens, its info popup
	void MysteryChest()
	{
		SMysteryChestManager chest = Make<SMysteryChestManager>(root, depth: 3);
		// The chest panel, the upgrade popup and the opening zone all start off, so Show is what
		// turns the panel on.
		chest.panel.SetActive(false);
		chest.upgradeChestPopup.SetActive(false);
		chest.openChestZone.gameObject.SetActive(false);
		// A ScaleEffect is added to the chest animation's object.
		chest.progressHandler.ChestZone.chestAnim.gameObject.AddComponent<ScaleEffect>();
		// Unlike the other templates, this field takes the component itself, not its GameObject.
		chest.pfQuestItem = Make<MysteryChestQuestItem>(prefabs, depth: 3);
		InfoChestPopupHandler info = Make<InfoChestPopupHandler>(root, depth: 2);
		// The lucky list gets an empty base-position list beside its items. The sure list does
		// not.
		info.ListLuckyItems.ListItems = new List<GameObject>();
		info.ListLuckyItems.ListBasePosition = new List<Vector3>();
		info.ListSureItems.ListItems = new List<GameObject>();
		// Three lucky entries and three sure entries. The touch test checks the first lucky entry
		// on, the second off, and the first sure entry's amount.
		for (int i = 0; i < 3; i++) {
			info.ListLuckyItems.ListItems.Add(Make<MC_LuckyItemHandler>(info.transform).gameObject);
			info.ListSureItems.ListItems.Add(Make<MC_SureItemHandler>(info.transform).gameObject);
		}
	}

	void OpenBirdGarden()
	{
		// Location (0, 0) is the one that opens the bird garden, as the garden tests show.
		UIMinimapController.instance.onChooseLocation(0, 0);
		RunUntil(() => BirdsBankHandler.instance.isShow);
	}

	// a chicken bought in the bird shop, for diamonds
	BirdHouseShopItem BuyChicken()
	{
		BirdsBankHandler.instance.OnClickBirdShop();
		// The first item in the shop's scroll view is the chicken, priced "10" in the shop test.
		BirdHouseShopItem item = BirdHouseControl.instance.scrollViewControl.getAllChild()[0].GetComponent<BirdHouseShopItem>();
		item.onClickBuy();
		// Waiting for both a bird in the list and Answered means the reply has been handled.
		// Callers can then check the item's buttons and the diamond count straight away.
		RunUntil(() => User.userBirds.Count > 0 && Answered());
		return item;
	}

	/// <summary>
	/// After waking, the welcome popup is on. Pressing OK brings the minimap up with its hint arrow
	/// and an egg count of "1". Inside the garden, that single egg is shown outside the nest, the
	/// second egg slot is off, there are no birds yet, and BIRD_ZONE is on top of the popup list.
	/// </summary>
	[Fact]
	public void BirdGardenOpensFromTheMinimapWithItsNest()
	{
		PlayScene();
		BirdsBankHandler bank = BirdsBankHandler.instance;
		Assert.True(bank.welcomePopUpContainer.activeSelf);
		bank.OnClickOkWelcome();
		UIMinimapController minimap = UIMinimapController.instance;
		Assert.True(minimap.container.activeSelf);
		Assert.True(minimap.arrowHint.gameObject.activeSelf);
		Assert.Equal("1", minimap.eggNum.text);

		minimap.onChooseLocation(0, 0);
		RunUntil(() => bank.isShow);
		Assert.False(minimap.container.activeSelf);
		Assert.True(bank.birdZoneContainer.activeSelf);
		Assert.False(bank.limitLevelPopup.activeSelf);
		Assert.Equal("1", bank.numEggsText.text);
		Assert.True(bank.aEggOutSide[0].gameObject.activeSelf);
		Assert.False(bank.aEggOutSide[1].gameObject.activeSelf);
		Assert.Empty(User.userBirds);
		Assert.Equal((int)PopupManager.PopupType.BIRD_ZONE, Global.popupList.GetLastpopup());

		bank.HideBirdZone();
		Assert.False(bank.birdZoneContainer.activeSelf);
		AssertNoFault();
	}

	/// <summary>
	/// With the level one below the unlock level, opening the garden shows only the limit popup.
	/// The gold HUD is hidden and no request is sent. Closing the popup hides the garden and brings
	/// the minimap back.
	/// </summary>
	[Fact]
	public void BirdGardenBelowItsLevelShowsOnlyItsLimit()
	{
		PlayScene();
		// GetLevelUnlockBirdsBank() - 1 is the highest level that still counts as too low.
		User.level = User.GetLevelUnlockBirdsBank() - 1;
		UIMinimapController.instance.onChooseLocation(0, 0);
		BirdsBankHandler bank = BirdsBankHandler.instance;
		Assert.True(bank.isShow);
		Assert.True(bank.limitLevelPopup.activeSelf);
		Assert.False(Global.hudProperties.goGold.activeSelf);
		Assert.Empty(User.requestMessageListID);
		bank.OnClickCloseLimitLevel();
		Assert.False(bank.isShow);
		Assert.True(UIMinimapController.instance.container.activeSelf);
		AssertNoFault();
	}

	/// <summary>
	/// The buy costs exactly 10 diamonds, swaps the buy button for the status mark, and shows the
	/// chicken's animation. Switching to the egg tab and back leaves the bird list shown and the
	/// eggshell view hidden.
	/// </summary>
	[Fact]
	public void BirdShopSellsAChickenForDiamonds()
	{
		PlayScene();
		OpenBirdGarden();
		long diamond = User.diamond;
		BirdHouseShopItem item = BuyChicken();
		Assert.True(BirdHouseControl.isShow);
		Assert.Equal("10", item.txtPrice.text);
		Assert.False(item.btnBuy.activeSelf);
		Assert.True(item.status.activeSelf);
		BirdHouseControl.instance.ShowTabEgg();
		BirdHouseControl.instance.ShowTabBird();
		Assert.True(BirdHouseControl.instance.scrollViewControl.gameObject.activeSelf);
		Assert.False(BirdHouseControl.instance.eggshells.activeSelf);
		Assert.Equal(diamond - 10, User.diamond);
		MsgBird chicken = Assert.Single(User.userBirds);
		Assert.Equal(1, chicken.BirdId);
		// The expiry, minus the server time now, must fall within ten of 86400 either way, which
		// allows for the time the reply took.
		Assert.InRange(chicken.ExpireTime - UserData.getServerTimeLong(), 86390, 86410);
		Assert.True(BirdsBankHandler.instance.chickenHandlers.skeAnim.gameObject.activeSelf);

		// the chicken lives on: it is not sold again
		item.onClickBuy();
		// The second buy is still answered, but it changes neither the diamonds nor the bird list.
		RunUntil(Answered);
		Assert.Equal(diamond - 10, User.diamond);
		Assert.Single(User.userBirds);
		AssertNoFault();
	}

	/// <summary>
	/// Clicking the bird shows its hint. The egg-count text must then equal the nest's size, and
	/// the second egg slot outside the nest turns on.
	/// </summary>
	[Fact]
	public void ChickenLaysAnEggInTheNest()
	{
		PlayScene();
		OpenBirdGarden();
		BuyChicken();
		BirdMoveHandler chicken = BirdsBankHandler.instance.chickenHandlers;
		chicken.OnClickBird();
		Assert.True(chicken.hintObject.activeSelf);

		// The wait passes once any nest entry's SpawningTime is past 1700000000, with a longer
		// limit than the default passed to RunUntil. The second wait makes sure the reply that
		// added the egg has been handled before the text is read.
		RunUntil(() => User.userNest.Nest.Exists(e => e.SpawningTime > 1700000000), 8f);
		RunUntil(Answered);
		Assert.Equal(User.userNest.Nest.Count.ToString(), BirdsBankHandler.instance.numEggsText.text);
		Assert.True(BirdsBankHandler.instance.aEggOutSide[1].gameObject.activeSelf);
		AssertNoFault();
	}

	/// <summary>
	/// Opening the single starting egg empties the nest. It gives exactly 100 gold, between 1 and 3
	/// diamonds inclusive, and one more of the item counted by getItemCount(17, 501). It plays the
	/// break animation over the hidden egg image.
	/// </summary>
	[Fact]
	public void OpeningAnEggGivesItsGifts()
	{
		PlayScene();
		OpenBirdGarden();
		long gold = User.gold, shells = User.getItemCount(17, 501);
		long diamond = User.diamond;
		BirdsBankHandler.instance.OpenBirdNest();
		BirdNestEggItem egg = BirdNestEggControl.instance.scrollViewControl.getAllChild()[0].GetComponent<BirdNestEggItem>();
		// The nest key the test expects for the first egg.
		Assert.Equal("1_1700000000", egg.Nest_Key);
		egg.OpenEgg();
		RunUntil(() => User.userNest.Nest.Count == 0);
		Assert.True(egg.animBreak.gameObject.activeSelf);
		Assert.False(egg.imgEgg.gameObject.activeSelf);
		Assert.Equal(gold + 100, User.gold);
		Assert.InRange(User.diamond, diamond + 1, diamond + 3);
		Assert.Equal(shells + 1, User.getItemCount(17, 501));
		Assert.False(BirdsBankHandler.instance.numEggs.activeSelf);
		// The break animation must finish and switch itself off before the second open, so that
		// open starts from a settled item.
		RunUntil(() => !egg.animBreak.gameObject.activeSelf);

		// an egg opened already gives nothing
		diamond = User.diamond;
		// Opening the same egg again is answered, but it changes neither diamonds nor gold.
		egg.OpenEgg();
		RunUntil(Answered);
		Assert.Equal(diamond, User.diamond);
		Assert.Equal(gold + 100, User.gold);
		AssertNoFault();
	}

	static SFusionSeedManager Nurse { get { return SFusionSeedManager.Instance; } }

	static FS_MachineSlotHander Machine(int i)
	{
		// Index 0 is the first machine. The nursery tests expect index 1 and index 2 to start
		// locked and not yet unlockable.
		return Nurse.midHandler.GetListSlot()[i];
	}

	void OpenNursery()
	{
		UIMinimapController.instance.OnClickNurserySeedLocation();
		// The album fills with ten items once the nursery has loaded. Waiting for that count marks
		// the screen as ready.
		RunUntil(() => Nurse.botHandler.scrollAlbum.getAllChild().Count == 10);
	}

	// the first machine mixes the two plant products the player has (the one at index first picked first)
	void Mix(int first = 0)
	{
		// Clicking the slot first is what shows the slot's popup with the mix button, as the
		// mixing test checks.
		Machine(0).OnClickSlot();
		Machine(0).OnClickBtnMix();
		FS_ChooseSeedDialogHandler dialog = Nurse.chooseSeedDialogHandler;
		// The choose dialog lists exactly two products. The helper assumes that list.
		RunUntil(() => dialog.scrollView.getAllChild().Count == 2);
		List<RectTransform> items = dialog.scrollView.getAllChild();
		// 1 - first picks the other item. With first = 1 the order is item 1, then item 0; with
		// the default 0 it is item 0, then item 1.
		items[first].GetComponent<FS_SeedItemScript>().OnClickItem();
		items[1 - first].GetComponent<FS_SeedItemScript>().OnClickItem();
		dialog.OnClickBtnMix();
		RunUntil(() => Machine(0).GetStatus() == FS_MachineSlotHander.MachineState.MIXING);
	}

	/// <summary>
	/// On opening, the machines read READY, LOCKED and CANNOT_UNLOCK in order, and the hint arrow
	/// is shown. SendMessage calls OnMouseDown by name on the hint button's components, which shows
	/// a "+2" bonus. The nursery's own hint button then opens the intro panel.
	/// </summary>
	[Fact]
	public void NurseryOpensFromTheMinimapWithItsMachines()
	{
		PlayScene();
		OpenNursery();
		Assert.True(Nurse.containerScript.IsShow());
		Assert.Equal(FS_ContainerScript.POPUP_ID, Global.popupList.GetLastpopup());
		Assert.Equal(FS_MachineSlotHander.MachineState.READY, Machine(0).GetStatus());
		Assert.Equal(FS_MachineSlotHander.MachineState.LOCKED, Machine(1).GetStatus());
		Assert.True(Machine(1).goLocked.activeSelf);
		Assert.Equal(FS_MachineSlotHander.MachineState.CANNOT_UNLOCK, Machine(2).GetStatus());
		Assert.True(Nurse.midHandler.arrowHint.activeSelf);
		Machine(0).GetComponentInChildren<FS_BtnHintHandler>().SendMessage("OnMouseDown");
		FS_MachineHintPopup hint = Machine(0).GetComponentInChildren<FS_BtnHintHandler>().hintPopup;
		Assert.True(hint.gameObject.activeSelf);
		Assert.Equal("+2", hint.txtBonus.text);
		Nurse.OnClickBtnHint();
		Assert.True(Nurse.panelUpgradeHandler.containerIntro.activeSelf);
		AssertNoFault();
	}

	/// <summary>
	/// The third machine cannot be unlocked before the second, so clicking it only shows that
	/// notice. The second unlocks for 1,000 gold, which turns the third to LOCKED. The third then
	/// unlocks for 10 diamonds. In the end all three slots hold Status 0 in the user's data.
	/// </summary>
	[Fact]
	public void MachinesUnlockForGoldOrDiamonds()
	{
		PlayScene();
		OpenNursery();
		long gold = User.gold, diamond = User.diamond;
		Machine(2).OnClickSlot();
		Assert.Equal("nursery_seed_unlock_previous", NotifyController.instance.messageText.text);
		Assert.False(Nurse.panelUpgradeHandler.unlockDialog.gameObject.activeSelf);

		Machine(1).OnClickSlot();
		FS_UnlockDialog unlock = Nurse.panelUpgradeHandler.unlockDialog;
		Assert.True(unlock.gameObject.activeSelf);
		Assert.Equal("1,000", unlock.txtGold.text);
		unlock.OnClickButtonGold();
		RunUntil(() => Machine(1).GetStatus() == FS_MachineSlotHander.MachineState.READY);
		Assert.Equal(gold - 1000, User.gold);
		Assert.False(unlock.gameObject.activeSelf);
		Assert.Equal(FS_MachineSlotHander.MachineState.LOCKED, Machine(2).GetStatus());

		Machine(2).OnClickSlot();
		unlock.OnClickButtonDiamond();
		RunUntil(() => Machine(2).GetStatus() == FS_MachineSlotHander.MachineState.READY);
		Assert.Equal(diamond - 10, User.diamond);
		Assert.Equal(3, User.plantNursery.Slots.FindAll(x => x.Status == 0).Count);
		AssertNoFault();
	}

	/// <summary>
	/// With no slots in the user's data, the first machine becomes the one to unlock and the second
	/// cannot be unlocked yet.
	/// </summary>
	[Fact]
	public void NurseryWithoutSlotsYetShowsItsFirstMachineToUnlock()
	{
		PlayScene();
		User.plantNursery.Slots.Clear();
		OpenNursery();
		Assert.Equal(FS_MachineSlotHander.MachineState.LOCKED, Machine(0).GetStatus());
		Assert.Equal(FS_MachineSlotHander.MachineState.CANNOT_UNLOCK, Machine(1).GetStatus());
		AssertNoFault();
	}

	[Fact]
	public void NurseryTopShowsTheDiamondsLeftAfterAnUnlock()
	{
		PlayScene();
		// The top bar is made under the inactive prefabs holder, so it can get its Animation
		// components before it wakes. Reparenting it into the live root is what wakes it.
		FS_TopHandler top = Make<FS_TopHandler>(prefabs);
		foreach (GameObject go in new[] { top.goGold, top.goDiamond, top.goExp }) go.AddComponent<Animation>();
		top.transform.SetParent(root, false);
		OpenNursery();
		Machine(1).OnClickSlot();
		Nurse.panelUpgradeHandler.unlockDialog.OnClickButtonDiamond();
		RunUntil(() => Machine(1).GetStatus() == FS_MachineSlotHander.MachineState.READY);
		// The wait passes only when the top's text matches the diamonds after the unlock,
		// formatted with Utils' comma formatting.
		RunUntil(() => top.txtDiamond.text == Utils.convertNumberINHUDToStringWithCommas(User.diamond));
		AssertNoFault();
	}

	/// <summary>
	/// A gold upgrade costing 500 with one clover takes the first machine to level 2. It uses that
	/// clover and shows the success view.
	/// </summary>
	[Fact]
	public void MachineUpgradeSucceedsOrFailsByItsChance()
	{
		PlayScene();
		OpenNursery();
		long gold = User.gold, diamond = User.diamond, ladybugs = User.getItemCount(14, 1), clovers = User.getItemCount(13, 15);
		Machine(0).OnClickBtnUpgrade();
		FS_UpgradeSlotHandler upgrade = Nurse.panelUpgradeHandler.containerUpgrade;
		Assert.True(upgrade.IsShow());
		Assert.Equal("500", upgrade.txtGoldValue.text);
		upgrade.OnClickUpdateClover(1);
		Assert.Equal("1", upgrade.cloverSection.txtNumber.text);
		upgrade.OnClickBtnGoldUpgrade();
		RunUntil(() => Machine(0).GetSlotInfo().Level == 2);
		Assert.Equal(gold - 500, User.gold);
		Assert.Equal(clovers - 1, User.getItemCount(13, 15));
		Assert.True(upgrade.refUpgradeResult.goSuccess.activeSelf);
		Assert.Equal("2", upgrade.refUpgradeResult.txtLevel.text);
		RunUntil(() => !upgrade.refUpgradeResult.gameObject.activeSelf);
		Assert.Equal(2, upgrade.GetTheConst().Level);

		// level 3 is never reached without clovers: the failed try costs a ladybug
		upgrade.OnClickBtnDiamondUpgrade();
		RunUntil(() => upgrade.refUpgradeResult.gameObject.activeSelf);
		Assert.True(upgrade.refUpgradeResult.goFail.activeSelf);
		Assert.Equal(2, Machine(0).GetSlotInfo().Level);
		Assert.Equal(ladybugs - 1, User.getItemCount(14, 1));
		Assert.Equal(gold - 500, User.gold);

		// the panel then offers the missing ladybug for diamonds
		RunUntil(() => !upgrade.refUpgradeResult.gameObject.activeSelf);
		Assert.True(upgrade.btnBuyLadyBug.gameObject.activeSelf);
		Assert.Equal("2", upgrade.txtPriceLadyBug.text);
		// Buying the missing ladybug costs 2 diamonds, brings the count back to where it started,
		// and hides the buy button.
		upgrade.OnClickBtnBuyLadyBug();
		RunUntil(() => User.getItemCount(14, 1) == ladybugs);
		Assert.Equal(diamond - 2, User.diamond);
		Assert.False(upgrade.btnBuyLadyBug.gameObject.activeSelf);
		AssertNoFault();
	}

	/// <summary>
	/// Mixing with only one product chosen sends nothing. Two chosen show a price of 200. Reset
	/// clears the price and the check marks. The real mix takes 200 gold and moves the first
	/// machine to MIXING. It leaves one of the product counted by getItemCount(20, 2) and none of
	/// the one counted by getItemCount(20, 3), and hides the arrow hint.
	/// </summary>
	[Fact]
	public void MixingTwoPlantProductsTakesThemAndGold()
	{
		PlayScene();
		OpenNursery();
		long gold = User.gold;
		Machine(0).OnClickSlot();
		Assert.True(Machine(0).btnPopup.activeSelf);
		Machine(0).OnClickBtnMix();
		FS_ChooseSeedDialogHandler dialog = Nurse.chooseSeedDialogHandler;
		Assert.True(dialog.IsShow());
		RunUntil(() => dialog.scrollView.getAllChild().Count == 2);
		List<RectTransform> items = dialog.scrollView.getAllChild();
		items[0].GetComponent<FS_SeedItemScript>().OnClickItem();
		dialog.OnClickBtnMix();
		Assert.Empty(User.requestMessageListID);
		items[1].GetComponent<FS_SeedItemScript>().OnClickItem();
		Assert.Equal("200", dialog.txtMixPrice.text);
		dialog.OnClickButtonReset();
		Assert.False(dialog.btnPrice.gameObject.activeSelf);
		Assert.False(items[0].GetComponent<FS_SeedItemScript>().iconCheck.activeSelf);
		items[0].GetComponent<FS_SeedItemScript>().OnClickItem();
		items[1].GetComponent<FS_SeedItemScript>().OnClickItem();
		Assert.True(dialog.btnPrice.gameObject.activeSelf);
		dialog.OnClickBtnMix();
		RunUntil(() => Machine(0).GetStatus() == FS_MachineSlotHander.MachineState.MIXING);
		Assert.False(dialog.IsShow());
		Assert.Equal(gold - 200, User.gold);
		Assert.Equal(1, User.getItemCount(20, 2));
		Assert.Equal(0, User.getItemCount(20, 3));
		Assert.True(Machine(0).goMixing.activeSelf);
		Assert.False(Nurse.midHandler.arrowHint.activeSelf);
		AssertNoFault();
	}

	[Fact]
	public void MixDoneAtOnceForDiamondsGivesItsSeeds()
	{
		PlayScene();
		OpenNursery();
		// The default order gives a mix that is still running when the collect request is sent.
		Mix();
		long diamond = User.diamond;

		// not done yet: nothing to collect
		Nurse.SendRequestMixPlantCollect(1, null);
		// The collect request is sent directly for the slot with id 1 while it is still mixing. It
		// is answered with the error dialog, and the machine stays MIXING.
		RunUntil(() => InteractiveDialogHandler.instance.contentText.text == "nursery_seed_popup_error_content");
		Assert.Equal(FS_MachineSlotHander.MachineState.MIXING, Machine(0).GetStatus());

		// Skipping costs 5 diamonds and turns the machine DONE. A click then collects two of the
		// seed counted by getItemCount(9, 4), puts it first in the album, and returns the machine
		// to READY.
		Machine(0).OnClickBtnSkipTime();
		RunUntil(() => Machine(0).GetStatus() == FS_MachineSlotHander.MachineState.DONE);
		Assert.Equal(diamond - 5, User.diamond);
		Machine(0).OnClickSlot();
		RunUntil(() => Machine(0).GetStatus() == FS_MachineSlotHander.MachineState.READY);
		Assert.Equal(2, User.getItemCount(9, 4));
		Assert.Equal("name_9_4", Nurse.botHandler.scrollAlbum.getAllChild()[0].GetComponent<FS_AlbumItemScript>().txtName.text);
		AssertNoFault();
	}

	// the nursery shown again from the player's nursery as the server has it now
	void SyncAndReopenNursery()
	{
		// Syncing the nursery data and closing the screen before opening it again makes the slots
		// rebuild from the synced data, not from the state the screen was already showing.
		User.send_SyncDataOne(DataType.DATA_TYPE_PLANT_NURSERY);
		RunUntil(Answered);
		Nurse.HideByBackKey();
		OpenNursery();
	}

	[Fact]
	public void MixDoneInItsTimeIsCollectedWithoutSkip()
	{
		PlayScene();
		OpenNursery();
		// mixed the other way round, the two products give a seed that grows in seconds
		Mix(1);
		// done is taken five seconds after the mix starts. The wait below compares it against the
		// server time.
		long diamond = User.diamond, done = UserData.getServerTimeLong() + 5;
		SyncAndReopenNursery();
		Assert.Equal(FS_MachineSlotHander.MachineState.MIXING, Machine(0).GetStatus());

		// The wait uses the longer limit, so the five seconds can pass. The sync that follows
		// makes the machine show as done without any skip.
		RunUntil(() => UserData.getServerTimeLong() >= done, 8f);
		SyncAndReopenNursery();
		Assert.True(Machine(0).goDone.activeSelf);
		Machine(0).OnClickSlot();
		RunUntil(() => Machine(0).GetStatus() == FS_MachineSlotHander.MachineState.READY);
		// The collect gives two of the seed counted by getItemCount(9, 5) and spends no diamonds.
		Assert.Equal(2, User.getItemCount(9, 5));
		Assert.Equal(diamond, User.diamond);
		AssertNoFault();
	}

	static SMysteryChestManager Chest { get { return SMysteryChestManager.Instance; } }

	MysteryChestQuestItem Quest(int id)
	{
		// Id 0 maps to the first mission item. Any other id maps to the second, so Quest(3) reads
		// the second item.
		return Chest.questContainer.GetComponentsInChildren<MysteryChestQuestItem>()[id == 0 ? 0 : 1];
	}

	void OpenChestScreen()
	{
		Chest.Show();
		// The screen is ready once its two mission items exist.
		RunUntil(() => Chest.questContainer.childCount == 2);
	}

	// the first mission's gloves fill the chest
	void FillGloves()
	{
		Quest(0).OnClickButtonGet();
		// The chest is full once the progress bar reports full. The first mission's gloves are
		// enough for that.
		RunUntil(() => Chest.progressHandler.ProgressBar.isFull());
	}

	/// <summary>
	/// Opening the screen shows 1 of 3 gloves, a locked open button and chest type 1, with the
	/// upgrade section hidden. Both missions offer their gloves, the first for "x2".
	/// </summary>
	[Fact]
	public void ChestScreenShowsMissionsAndGloves()
	{
		PlayScene();
		OpenChestScreen();
		MysteryQuestProgressHandler progress = Chest.progressHandler;
		Assert.True(Chest.panel.activeSelf);
		Assert.Equal("1/3", progress.ProgressBar.txtValue.text);
		Assert.False(progress.ButtonOpen.interactable);
		Assert.Equal(1, progress.ChestZone.GetChestType());
		Assert.False(progress.UpgradeSection.gameObject.activeSelf);
		Assert.True(Quest(0).ButtonGet.activeSelf);
		Assert.Equal("x2", Quest(0).RewardHandler.txtNumber.text);
		Assert.True(Quest(3).ButtonGet.activeSelf);

		// the list of missions done, as the server keeps it
		User.SendRequestListMissionComplete(new RequestListMissionComplete());
		RunUntil(Answered);
		Assert.Equal(new List<int> { 3, 0, 0, 1 }, Chest.userChest.ListMissionCount);
		Assert.True(Quest(0).ButtonGet.activeSelf);
		AssertNoFault();
	}

	[Fact]
	public void MissionGivesGlovesOnce()
	{
		PlayScene();
		OpenChestScreen();
		MysteryChestQuestItem quest = Quest(0);
		// The get button hides at once. The done text, the flying glove and a full bar at 3/3
		// follow, and they unlock the open button and bring up both the upgrade popup and the
		// upgrade section.
		quest.OnClickButtonGet();
		Assert.False(quest.ButtonGet.activeSelf);
		RunUntil(() => quest.txtDone.gameObject.activeSelf);
		Assert.True(quest.RewardHandler.flyingGlove.gameObject.activeSelf);
		RunUntil(() => Chest.progressHandler.ProgressBar.isFull());
		Assert.Equal("3/3", Chest.progressHandler.ProgressBar.txtValue.text);
		Assert.True(Chest.progressHandler.ButtonOpen.interactable);
		Assert.True(Chest.upgradeChestPopup.activeSelf);
		Assert.True(Chest.progressHandler.UpgradeSection.gameObject.activeSelf);

		// its gloves are given once
		quest.OnClickButtonGet();
		RunUntil(() => quest.ButtonGet.activeSelf);
		Assert.Equal(3, Chest.userChest.GloveCount);
		AssertNoFault();
	}

	[Fact]
	public void FullChestOpensIntoItsGifts()
	{
		PlayScene();
		OpenChestScreen();
		MysteryQuestProgressHandler progress = Chest.progressHandler;
		// not full yet: the chest stays shut
		progress.OnClickBtnOpenChest();
		Assert.False(progress.ButtonOpen.interactable);
		RunUntil(() => progress.ButtonOpen.interactable);
		Assert.False(Chest.openChestZone.gameObject.activeSelf);

		FillGloves();
		long gold = User.gold, stuff = User.getItemCount(7, 1);
		// A full chest gives between 300 and 500 gold inclusive, plus one more of the item counted
		// by getItemCount(7, 1).
		progress.OnClickBtnOpenChest();
		RunUntil(() => Chest.openChestZone.gameObject.activeSelf);
		Assert.InRange(User.gold, gold + 300, gold + 500);
		Assert.Equal(stuff + 1, User.getItemCount(7, 1));
		OpenChestAnimZoneHandler zone = Chest.openChestZone;
		RunUntil(() => zone.ItemChest.gameObject.activeSelf);
		// The zone is tapped two frames apart until it switches itself off. After that the bar
		// reads 0/3, the button is locked again and the glove count is 0.
		while (zone.gameObject.activeSelf) {
			zone.SendMessage("OnMouseDown");
			Engine.RunFrames(2);
		}
		Assert.Equal("0/3", progress.ProgressBar.txtValue.text);
		Assert.False(progress.ButtonOpen.interactable);
		Assert.Equal(0, Chest.userChest.GloveCount);
		AssertNoFault();
	}

	[Fact]
	public void FullChestTradesUpOrStays()
	{
		PlayScene();
		OpenChestScreen();
		FillGloves();
		MysteryQuestProgressHandler progress = Chest.progressHandler;
		// Declining the upgrade closes the popup and keeps chest type 1 openable.
		Chest.OnClickCancelUpgrade();
		RunUntil(Answered);
		Assert.False(Chest.upgradeChestPopup.activeSelf);
		Assert.Equal(1, progress.ChestZone.GetChestType());
		Assert.True(progress.ButtonOpen.interactable);

		progress.UpgradeSection.OnClickUpgrade();
		Assert.True(Chest.upgradeChestPopup.activeSelf);
		// The upgrade takes the chest to type 2 and shows its trade effect. The same 3 gloves now
		// read 3/5, so the chest can no longer be opened.
		Chest.OnClickUpgradeChest();
		RunUntil(() => progress.ChestZone.GetChestType() == 2);
		Assert.Equal("3/5", progress.ProgressBar.txtValue.text);
		Assert.False(progress.ButtonOpen.interactable);
		Assert.True(progress.ChestZone.effectTrade.gameObject.activeSelf);

		// a chest short of gloves is not traded
		Chest.OnClickUpgradeChest();
		RunUntil(Answered);
		Assert.Equal(2, Chest.userChest.ChestType);
		Assert.Equal(2, progress.ChestZone.GetChestType());
		AssertNoFault();
	}

	[Fact]
	public void TouchingTheChestTellsWhatItGives()
	{
		PlayScene();
		OpenChestScreen();
		// Touching the type 1 chest opens the info popup. It shows the gold range 300-500, the
		// gold chest name key, an amount of x1 for the first sure item, and only the first lucky
		// item.
		Chest.progressHandler.ChestZone.SendMessage("OnMouseDown");
		InfoChestPopupHandler info = InfoChestPopupHandler.instance;
		Assert.True(info.gameObject.activeSelf);
		Assert.Equal("300-500", info.txtRangeCoinValue.text);
		Assert.Equal("mystery_chest_gold_name", info.Chest.txtType.text);
		Assert.Equal("x1", info.ListSureItems.ListItems[0].GetComponent<MC_SureItemHandler>().amountText.text);
		Assert.True(info.ListLuckyItems.ListItems[0].activeSelf);
		Assert.False(info.ListLuckyItems.ListItems[1].activeSelf);
		AssertNoFault();
	}
}
