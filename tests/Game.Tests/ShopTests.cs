// The shop and storage jobs: the shop's tabs and buy buttons, the storage tabs and upgrades, quick-get, the pot album, the egg pot exchange.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// Drives the play scene's shop, storage, quick-get, pot album and bird-house egg screens through
/// their click handlers, then checks the user data and UI text they produce. Each test first calls
/// PlayScene, which wires the screens and their templates under an inactive root, starts the
/// events, then activates the root and runs two frames. Purchases, upgrades and exchanges go out as
/// requests, so assertions on gold, diamonds and item counts come after Replied or a RunUntil.
/// Where a click must send nothing, the test checks User.requestMessageListID is empty right after
/// it. Every test ends by asserting that errors is empty.
/// </summary>
public class ShopTests : GameTest
{
	/// <summary>
	/// root holds the screens under test; prefabs holds templates and stays inactive for the whole
	/// test.
	/// </summary>
	Transform root, prefabs;

	public ShopTests(ITestOutputHelper output) : base(output) { }

	static UserData User { get { return UserData.instance; } }

	/// <summary>
	/// Reads the held count at the moment of the call, so tests take it before an action and
	/// compare it after.
	/// </summary>
	static long Count(int cat, int type)
	{
		return User.getItemCount(cat, type);
	}

	// the play scene's objects that the shop and storage screens use, wired before they wake
	void PlayScene()
	{
		LoadToPlayScene();
		root = new GameObject("PlayScene", typeof(RectTransform)).transform;
		// Deactivated at once so that components added below do not get Awake until root is
		// activated at the end, after their fields are wired.
		root.gameObject.SetActive(false);
		prefabs = new GameObject("prefabs", typeof(RectTransform)).transform;
		prefabs.gameObject.SetActive(false);
		Make<SoundManager>(root); Make<NotifyController>(root); Make<PopuplistManager>(root); Make<UIEventCollectManager>(root);
		Make<UpgradePotHandler>(root, depth: 0);
		Make<HintBoardControl>(Make<RectTransform>(root));
		FlyingObjectControl fly = Make<FlyingObjectControl>(root);
		fly.prefabResource = Make<FlyingResourceItem>(prefabs).gameObject;
		fly.prefabObject = Make<Image>(prefabs).gameObject;
		fly.prefabObject.AddComponent<TweenPosition>();
		SFusionSeedManager fusion = Make<SFusionSeedManager>(root, depth: 0);
		fusion.panelUpgradeHandler = Make<FS_PanelUpgradeHandler>(root, depth: 1);
		// The upgrade container starts hidden.
		fusion.panelUpgradeHandler.containerUpgrade.gameObject.SetActive(false);
		// the HUD: its Awake and Start need the whole garden; present for the screens that show and hide behind it, not woken
		Global.interfaceHandler = Make<InterfaceHandler>(prefabs, depth: 1);
		UIManager ui = Make<UIManager>(root, depth: 0);
		ui.txtNameUser = Make<Text>(root);
		ui.IBShop = Make<IBShopControl>(root);
		ui.levelup = Make<LevelUpControl>(root);
		ui.preventUserTouch = Make<RectTransform>(root).gameObject;
		ui.preventUserTouch.SetActive(false);
		// The tests fetch this back through Global.UImanager.shopControl.
		ShopHandler shop = ui.shopControl = Make<ShopHandler>(root);
		Scroll(shop.scrollViewControl);
		shop.m_prefabShopItem = Make<UIItemShop>(prefabs).gameObject;
		// Each of the shop's six tab buttons gets the image, "ImageDisable" child and label that
		// Tab adds.
		foreach (Button b in new[] { shop.btnSeed, shop.btnPot, shop.btnSupport, shop.btnDecord, shop.btnSale, shop.btnStamp }) Tab(b);
		StorageController storage = Make<StorageController>(root);
		Scroll(storage.scrollViewControl);
		storage.prefab_itemIventory = Make<ItemInventoryContoller>(prefabs).gameObject;
		storage.uiUpgrade.pf_StorageUpgradeItem = Make<UIItemUpgradeStorage>(prefabs).gameObject;
		foreach (Button b in new[] { storage.btnProduct, storage.btnOther, storage.btnPot, storage.btnDecord }) Tab(b);
		QuickGetItemHandler quick = Make<QuickGetItemHandler>(root);
		// descText is a GameObject; a Text is added to it before the handler wakes.
		quick.descText.AddComponent<Text>();
		quick.container.SetActive(false);
		// The sign-in dialog starts hidden; asking friends as a guest is expected to show it.
		Make<ConnectSocialPanel>(root).chooseSnsTypeDialog.SetActive(false);
		PotAlbumManager album = Make<PotAlbumManager>(root);
		foreach (ScrollViewController v in new[] { album.viewHandler, album.viewZodiacHandler, album.viewEventHandler }) Scroll(v);
		album.prefabPotAlbumItem = Make<PotAlbumItemHandler>(prefabs).gameObject;
		album.prefabPotAlbumItemSplit = Make<PotAlbumDoubleItemHandler>(prefabs).gameObject;
		// Hidden at start; OnClickAlbum is expected to show it.
		album.albumContainer.SetActive(false);
		foreach (Button b in new[] { album.btnPot, album.btnPotZodiac, album.btnPotEvent }) Tab(b);
		BirdHouseControl birds = Make<BirdHouseControl>(root);
		Scroll(birds.scrollViewControl);
		Scroll(birds.scrollViewEggShopControl);
		birds.pf_item = Make<BirdHouseShopItem>(prefabs).gameObject;
		birds.pf_iEggPotItem = Make<EggShopItemHandler>(prefabs).gameObject;
		birds.container.SetActive(false);
		// the play scene starts the events
		User.InitEvent();
		// Activation wakes every component under root; the two frames let their Start run before
		// the test acts.
		root.gameObject.SetActive(true);
		Engine.RunFrames(2);
	}

	void Scroll(ScrollViewController scroll)
	{
		// Each scroll view gets an Image template for its dot bar.
		scroll.prefab_dotBarItem = Make<Image>(prefabs).gameObject;
	}

	// a tab button: its image, the "ImageDisable" child and its label
	static void Tab(Button b)
	{
		// Gives the button a target graphic on its own object.
		b.image = b.gameObject.AddComponent<Image>();
		// Found by name later: the selected tab is expected to show this child.
		Make<Image>(b.transform).name = "ImageDisable";
		Make<Text>(b.transform);
	}

	// frames until every request sent has had its reply handled
	static void Replied()
	{
		// requestMessageListID holds the requests still awaiting a reply, so this returns once it
		// is empty. If nothing was sent, that is at once.
		RunUntil(() => User.requestMessageListID.Count == 0);
	}

	// a shop tab clicked and loaded: the shop ids it lists
	static List<int> Tab(ShopHandler shop, Action click, GameObject container)
	{
		// Clicks, then waits for isLoadShop before reading the rows. GetComponentsInChildren skips
		// inactive rows and returns the rest in hierarchy order, so tests that compare exact
		// sequences, such as { 4, 5 }, also check the order.
		click();
		RunUntil(() => shop.isLoadShop);
		return new List<int>(Array.ConvertAll(container.GetComponentsInChildren<UIItemShop>(), i => i.shopID));
	}

	static UIItemShop Item(GameObject container, int shopId)
	{
		// Gives null when no row has that id, so a caller's next member access throws.
		return Array.Find(container.GetComponentsInChildren<UIItemShop>(), i => i.shopID == shopId);
	}

	[Fact]
	public void ShopTabsListTheirItems()
	{
		PlayScene();
		ShopHandler shop = Global.UImanager.shopControl;
		// The sale tab lists ids 3 and 5 but not 1. Item 3 shows its old price 100 and its current
		// price 80.
		List<int> sale = Tab(shop, shop.onClick_Sale, shop.containerSale);
		Assert.True(ShopHandler.isShow);
		Assert.Contains(3, sale);
		Assert.Contains(5, sale);
		Assert.DoesNotContain(1, sale);
		Assert.Equal("100", Item(shop.containerSale, 3).txtSaleGold.text);
		Assert.Equal("80", Item(shop.containerSale, 3).txtPriceGold.text);
		List<int> pots = Tab(shop, shop.onClick_Pot, shop.containerPot);
		Assert.Equal(new[] { 4, 5 }, pots);
		// Switching tabs hides the previous tab's container. The pot tab shows the album button.
		Assert.False(shop.containerSale.activeSelf);
		Assert.True(shop.buttonAlbum.activeSelf);
		List<int> support = Tab(shop, shop.onClick_Support, shop.containerSupport);
		Assert.Contains(17, support);
		Assert.DoesNotContain(18, support);
		List<int> seeds = Tab(shop, shop.onClick_Seed, shop.containerSeed);
		Assert.Equal(new[] { 1, 2, 3, 15 }, seeds);
		// The selected tab's button is disabled and its "ImageDisable" child is shown.
		Assert.False(shop.btnSeed.enabled);
		Assert.True(shop.btnSeed.transform.FindChild("ImageDisable").gameObject.activeSelf);
		UIItemShop seed = Item(shop.containerSeed, 2);
		// Seed 2 offers gold and diamond prices but no stamp price.
		Assert.True(seed.btnPriceGold.activeSelf && seed.btnPriceDiamond.activeSelf && !seed.btnPriceStamp.activeSelf);
		Assert.Equal("30", seed.txtPriceGold.text);
		Assert.Equal(new[] { 10 }, Tab(shop, shop.onClick_Background, shop.containerDecor));
		Assert.Contains(11, Tab(shop, shop.onClick_Stamp, shop.containerStamp));
		Assert.True(shop.oStampHint.activeSelf);
		// The stamp counter shows the held count of category 7 type 7 as plain ToString text.
		Assert.Equal(Count(7, 7).ToString(), shop.tAmountStamp.text);
		Assert.Empty(errors);
	}

	[Fact]
	public void BuyingForGoldPaysAndStocksTheItem()
	{
		PlayScene();
		ShopHandler shop = Global.UImanager.shopControl;
		Tab(shop, shop.onClick_Seed, shop.containerSeed);
		// Snapshots gold, the held count of seed 9/1 and how many times shop id 1 has been bought.
		long gold = User.gold, seeds = Count(9, 1), bought = User.getCountBuyItemShop(1);
		Item(shop.containerSeed, 1).onClickGold();
		Replied();
		// Shop item 1 costs 10 gold: gold drops by 10, one seed is added and the buy counter rises
		// by one.
		Assert.Equal(gold - 10, User.gold);
		Assert.Equal(seeds + 1, Count(9, 1));
		Assert.Equal(bought + 1, User.getCountBuyItemShop(1));
		Assert.Empty(errors);
	}

	[Fact]
	public void BuyingForDiamondsOrStampsPaysInThatMoney()
	{
		PlayScene();
		ShopHandler shop = Global.UImanager.shopControl;
		Tab(shop, shop.onClick_Pot, shop.containerPot);
		// Gold is snapshotted too, so the end can check that neither purchase touched it.
		long gold = User.gold, diamond = User.diamond, pots = Count(5, 2), stamps = Count(7, 7), bought = Count(7, 2);
		Item(shop.containerPot, 5).onClickDiamond();
		Replied();
		// Pot 5 costs 20 diamonds and adds one of category 5 type 2.
		Assert.Equal(diamond - 20, User.diamond);
		Assert.Equal(pots + 1, Count(5, 2));
		Tab(shop, shop.onClick_Stamp, shop.containerStamp);
		Item(shop.containerStamp, 11).onClickStamp();
		Replied();
		// Stamp item 11 costs 5 of category 7 type 7 and adds one of category 7 type 2.
		Assert.Equal(stamps - 5, Count(7, 7));
		Assert.Equal(bought + 1, Count(7, 2));
		// One more frame is needed before the stamp counter text shows the new count.
		Engine.RunFrames(1);
		Assert.Equal((stamps - 5).ToString(), shop.tAmountStamp.text);
		Assert.Equal(gold, User.gold);
		Assert.Empty(errors);
	}

	[Fact]
	public void ShopRefusesLockedItemsAndWhatThePlayerCannotPay()
	{
		PlayScene();
		ShopHandler shop = Global.UImanager.shopControl;
		Tab(shop, shop.onClick_Seed, shop.containerSeed);
		UIItemShop locked = Item(shop.containerSeed, 15);
		// Seed 15 is above the player's level: its lock shows and its gold click sends nothing.
		Assert.True(locked.lockLevel.activeSelf);
		locked.onClickGold();
		Assert.Empty(User.requestMessageListID);
		Tab(shop, shop.onClick_Support, shop.containerSupport);
		UIItemShop dear = Item(shop.containerSupport, 16);
		dear.onClickGold();
		// With too little gold or too few diamonds, each click puts the matching message in the
		// notice and sends no request.
		Assert.Equal(ResourceManager.getText("not_enough_gold", Languages.Package.INGAME, Languages.Lang.NONE), NotifyController.instance.messageText.text);
		dear.onClickDiamond();
		Assert.Equal(ResourceManager.getText("not_enough_diamond", Languages.Package.INGAME, Languages.Lang.NONE), NotifyController.instance.messageText.text);
		Assert.Empty(User.requestMessageListID);
		// the server has the last word: a client that counts more gold than the player has gets nothing
		User.gold = 1000000;
		dear.onClickGold();
		Replied();
		// After the reply, gold is still the inflated value and the item count checked stays zero:
		// nothing was charged or granted.
		Assert.Equal(1000000, User.gold);
		Assert.Equal(0, Count(14, 2));
		Assert.Empty(errors);
	}

	// the storage as the play scene leaves it once started: closed
	static StorageController Storage()
	{
		// The tests click a tab only after this, so the open state seen afterwards comes from the
		// click.
		StorageController storage = Global.storageControl;
		RunUntil(() => !storage.gameObject.activeSelf);
		return storage;
	}

	static int Listed(StorageController storage)
	{
		// One child per listed row in the scroll view.
		return storage.scrollViewControl.getAllChild().Count;
	}

	// the kinds of items the player holds of these categories: what a storage tab lists
	static int Kinds(params int[] categories)
	{
		int kinds = 0;
		foreach (int c in categories) {
			// Counts entries with a positive amount; in category 17, keys 605 through 608 are not
			// counted. For example, category 17 holding {501: 4, 606: 1, 700: 0} counts 1.
			foreach (KeyValuePair<int, long> i in User.getCategogy(c, true)) if (i.Value > 0 && (c != 17 || i.Key < 605 || i.Key > 608)) kinds++;
		}
		return kinds;
	}

	static string Used(int storageType, int capacity)
	{
		// For example, 12 used with capacity 50 gives "12/50". The decor check below writes
		// "/1,000" by hand because this would give "1000".
		return User.getCountStorage(storageType) + "/" + capacity;
	}

	[Fact]
	public void StorageTabsListWhatThePlayerHolds()
	{
		PlayScene();
		StorageController storage = Storage();
		storage.onClick_Product();
		Assert.True(storage.gameObject.activeSelf);
		// The product tab lists categories 9 and 20 together; the silo starts at capacity 50.
		Assert.Equal(Kinds(9, 20), Listed(storage));
		Assert.Equal(Used(StorageController.SILO, 50), storage.txtAmountOnCapacity.text);
		// The test takes the first row to be seed 9/1.
		ItemInventoryContoller seed = storage.scrollViewControl.getAllChild()[0].GetComponent<ItemInventoryContoller>();
		Assert.Equal(Count(9, 1).ToString(), seed.txtAmount.text);
		Assert.Equal(ResourceManager.getName(9, 1), seed.txtName.text);
		storage.onClick_Other();
		// As in the shop, the selected tab's button is disabled.
		Assert.False(storage.btnOther.enabled);
		Assert.Equal(Kinds(UserData.tagItemCountInStorage_Other), Listed(storage));
		Assert.Equal(Used(StorageController.GENERAL, 50), storage.txtAmountOnCapacity.text);
		storage.onClick_Pot();
		Assert.Equal(Kinds(5), Listed(storage));
		Assert.Equal(Used(StorageController.POT, 20), storage.txtAmountOnCapacity.text);
		storage.onClick_Decord();
		Assert.Equal(Kinds(10), Listed(storage));
		Assert.Equal(User.getCountStorage(StorageController.DECORD) + "/1,000", storage.txtAmountOnCapacity.text);
		Assert.Empty(errors);
	}

	[Fact]
	public void SiloThenBarnAreUpgradedWithTheirMaterials()
	{
		PlayScene();
		StorageController storage = Storage();
		storage.onClick_Product();
		storage.showUIUpgradeStorage();
		UIUpgradeStorageController upgrade = storage.uiUpgrade;
		UIItemUpgradeStorage material = upgrade.container.GetComponentInChildren<UIItemUpgradeStorage>();
		// Enough material is held: the row shows its check icon and no buy button.
		Assert.True(material.go_iconCheck.activeSelf);
		Assert.False(material.go_btn.activeSelf);
		long had = Count(7, 1);
		upgrade.onClickUpgrade();
		// Waits until the label reads the silo at capacity 100; level becomes 2 and two of
		// category 7 type 1 are used.
		RunUntil(() => storage.txtAmountOnCapacity.text == Used(StorageController.SILO, 100));
		Assert.Equal(2, User.capacityPlantLevel);
		Assert.Equal(100, User.getCapacitySilo());
		Assert.Equal(had - 2, Count(7, 1));
		// The upgrade dialog closes after upgrading.
		Assert.False(upgrade.isShow);
		// the barn asks the same material, one short now: the row buys it, then the barn grows
		storage.onClick_Pot();
		storage.showUIUpgradeStorage();
		Engine.RunFrames(1);
		// The barn shows 3 used of 20; the dialog offers growth to 40.
		Assert.Equal("3/20", storage.txtAmountOnCapacity.text);
		Assert.Equal(ResourceManager.getTextWithParas("upgrade_capacity", Languages.Package.INGAME, "3", "20"), upgrade.TextCapacity.text);
		Assert.Equal(ResourceManager.getTextWithPara("inscrease_storage", "40", Languages.Package.INGAME), upgrade.TextIncreaseCapacity.text);
		material = upgrade.container.GetComponentInChildren<UIItemUpgradeStorage>();
		// The held amount is inside a color tag before "/needed": here one held of the two needed.
		Assert.EndsWith(">1</color>/2", material.TextAmount.text);
		Assert.True(material.go_btn.activeSelf);
		material.onClickBuy();
		Replied();
		// After buying one, two of two are held and the buy button hides.
		Assert.EndsWith(">2</color>/2", material.TextAmount.text);
		Assert.False(material.go_btn.activeSelf);
		upgrade.onClickUpgrade();
		// The barn grows to 40, using both, so none of category 7 type 1 remain.
		RunUntil(() => storage.txtAmountOnCapacity.text == "3/40");
		Assert.Equal(2, User.capacityBarnLevel);
		Assert.Equal(0, Count(7, 1));
		Assert.Empty(errors);
	}

	[Fact]
	public void WarehouseMaterialIsBoughtThenTheWarehouseUpgraded()
	{
		PlayScene();
		StorageController storage = Storage();
		storage.onClick_Other();
		storage.showUIUpgradeStorage();
		UIUpgradeStorageController upgrade = storage.uiUpgrade;
		// The second material row is the one the player lacks; buying it costs 3 diamonds.
		UIItemUpgradeStorage missing = upgrade.container.GetComponentsInChildren<UIItemUpgradeStorage>()[1];
		Assert.True(missing.go_btn.activeSelf);
		Assert.Equal("3", missing.priceDiamond.text);
		long diamond = User.diamond, had = Count(7, 1);
		missing.onClickBuy();
		Replied();
		Assert.Equal(diamond - 3, User.diamond);
		// After the buy, one of category 7 type 3 is held.
		Assert.Equal(1, Count(7, 3));
		upgrade.onClickUpgrade();
		RunUntil(() => User.capacityWareHouseLevel == 2);
		// Upgrading uses that one and two of category 7 type 1; the warehouse reaches level 2 with
		// capacity 100.
		Assert.Equal(100, User.getCapacityWareHouse());
		Assert.Equal(0, Count(7, 3));
		Assert.Equal(had - 2, Count(7, 1));
		Assert.Empty(errors);
	}

	[Fact]
	public void MissingMaterialIsGotFromQuickGet()
	{
		PlayScene();
		StorageController storage = Storage();
		storage.onClick_Other();
		storage.showUIUpgradeStorage();
		storage.uiUpgrade.onClickUpgrade();
		// With a material missing, the upgrade sends nothing and opens quick-get.
		Assert.Empty(User.requestMessageListID);
		QuickGetItemHandler quick = QuickGetItemHandler.instance;
		Assert.True(quick.container.activeSelf);
		Assert.True(quick.askFriendObj.activeSelf && quick.buySingleObj.activeSelf && quick.buyPackObj.activeSelf);
		Assert.False(quick.inviteFriendObj.activeSelf);
		// Quick-get offers asking friends for 3, a single buy and a pack of 5 for 12 diamonds;
		// there is no invite button.
		Assert.Equal("x3", quick.askFriendNum.text);
		Assert.Equal("12", quick.textPricePack.text);
		Assert.Equal("x5", quick.buyPackNum.text);
		long diamond = User.diamond;
		quick.OnClickBuyPack();
		Replied();
		Assert.Equal(diamond - 12, User.diamond);
		Assert.Equal(5, Count(7, 3));
		quick.OnClickBuySingle();
		Replied();
		// The pack cost 12 and the single 3: 12 + 3 = 15 diamonds below the snapshot, and 5 + 1 =
		// 6 held.
		Assert.Equal(diamond - 15, User.diamond);
		Assert.Equal(6, Count(7, 3));
		// a guest asks friends once a social account is connected
		quick.OnClickAskFriend();
		Assert.True(ConnectSocialPanel.instance.chooseSnsTypeDialog.activeSelf);
		Assert.Empty(errors);
	}

	// an item that only friends give: its quick get offers no buy button, nor that of the item asked before
	[Fact]
	public void QuickGetOfAnItemNotSoldOffersNoBuy()
	{
		PlayScene();
		QuickGetItemHandler quick = QuickGetItemHandler.instance;
		// Showing a sold item first makes the buy button visible, so the second Show must hide it.
		quick.Show(7, 3);
		Assert.True(quick.buySingleObj.activeSelf);
		// A quick-buy entry with only an ask amount is added before showing the item.
		SNSFriendInfo.instance.quickBuyInfo.Add(new Farm.MsgPriceQuickBuy { Category = 13, Type = 2, AmountAsk = 2 });
		quick.Show(13, 2);
		Assert.True(quick.askFriendObj.activeSelf);
		Assert.False(quick.buySingleObj.activeSelf);
		Assert.Empty(errors);
	}

	// the storage shows the art of its level: the silo's changes with its upgrade
	[Fact]
	public void StorageArtFollowsTheUpgrade()
	{
		PlayScene();
		StorageController storage = Storage();
		storage.onClick_Product();
		// The null-conditional gives null when there is no sprite, and that fails StartsWith.
		string top = storage.imgTop.sprite?.name;
		Assert.StartsWith("storage_bg_top_", top);
		Assert.StartsWith("storage_icon_plant_", storage.imgPlant.sprite?.name);
		storage.showUIUpgradeStorage();
		storage.uiUpgrade.onClickUpgrade();
		RunUntil(() => storage.txtAmountOnCapacity.text == Used(StorageController.SILO, 100));
		Assert.StartsWith("storage_bg_top_", storage.imgTop.sprite?.name);
		// Upgrading the silo keeps the prefix but swaps the top sprite.
		Assert.NotEqual(top, storage.imgTop.sprite?.name);
		Assert.Empty(errors);
	}

	[Fact]
	public void PotAlbumTabsShowTheUpgradeLines()
	{
		PlayScene();
		// the garden's Start reads the pot constants (the rest of it builds the garden, not needed here)
		GardenManager garden = Make<GardenManager>(root, depth: 0);
		// Disabled so its Start does not build the garden; LoadPotConst is called directly in its
		// place.
		garden.enabled = false;
		garden.LoadPotConst(User.potConst);
		Engine.RunFrames(1);
		PotAlbumManager album = PotAlbumManager.instance;
		ShopHandler shop = Global.UImanager.shopControl;
		Tab(shop, shop.onClick_Pot, shop.containerPot);
		shop.OnClickAlbum();
		// The shop's content hides while the album shows.
		Assert.False(shop.content.activeSelf);
		Assert.True(album.albumContainer.activeSelf && album.viewHandler.gameObject.activeSelf);
		List<RectTransform> line = album.viewHandler.getAllChild();
		// The plain line has three rows: a first with no arrow, a single pot row, and a split row
		// of two pots where only the first shows its requirement hint.
		Assert.Equal(3, line.Count);
		Assert.False(line[0].GetComponent<PotAlbumItemHandler>().arrow.activeSelf);
		Assert.Equal(ResourceManager.getName(5, 2, Languages.Lang.NONE), line[1].GetComponent<PotAlbumItemHandler>().nameText.text);
		PotAlbumDoubleItemHandler split = line[2].GetComponent<PotAlbumDoubleItemHandler>();
		Assert.Equal(ResourceManager.getName(5, 3, Languages.Lang.NONE), split.nameText1.text);
		Assert.Equal(ResourceManager.getName(5, 4, Languages.Lang.NONE), split.nameText2.text);
		Assert.True(split.requirementHint1.activeSelf && !split.requirementHint2.activeSelf);
		Assert.True(split.arrowSplitTop.activeSelf);
		album.onClick_PotZodiac();
		// Each album tab shows its own view and hides the others.
		Assert.True(album.viewZodiacHandler.gameObject.activeSelf && !album.viewHandler.gameObject.activeSelf);
		PotAlbumDoubleItemHandler zodiac = album.viewZodiacHandler.getAllChild()[0].GetComponent<PotAlbumDoubleItemHandler>();
		Assert.True(zodiac.slot1.activeSelf && zodiac.slot2.activeSelf);
		album.onClick_PotEvent();
		PotAlbumDoubleItemHandler ev = album.viewEventHandler.getAllChild()[0].GetComponent<PotAlbumDoubleItemHandler>();
		// The first zodiac row fills both slots; the first event row fills only the first.
		Assert.True(ev.slot1.activeSelf && !ev.slot2.activeSelf);
		album.Hide();
		// Hiding the album brings the shop content back after some frames.
		RunUntil(() => shop.content.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void EggShellsAreExchangedForAPot()
	{
		PlayScene();
		BirdHouseControl birds = BirdHouseControl.instance;
		birds.Show();
		birds.ShowTabEgg();
		// Egg shells are category 17 type 501; the pot given is category 5 type 3.
		long shells = Count(17, 501), pots = Count(5, 3);
		Assert.True(birds.scrollViewEggShopControl.gameObject.activeSelf);
		Assert.Equal(shells.ToString(), birds.textEggShellNumber.text);
		EggShopItemHandler pot = birds.scrollViewEggShopControl.getAllChild()[0].GetComponent<EggShopItemHandler>();
		Assert.Equal("3", pot.potPrice.text);
		pot.OnExchangePot();
		// The shell label shows the count minus the price of 3 once the reply is handled.
		RunUntil(() => birds.textEggShellNumber.text == (shells - 3).ToString());
		Assert.Equal(shells - 3, Count(17, 501));
		Assert.Equal(pots + 1, Count(5, 3));
		// What is left is below the price, so the second exchange must send nothing.
		Assert.True(shells - 3 < 3);
		pot.OnExchangePot();
		Assert.Empty(User.requestMessageListID);
		Assert.Empty(errors);
	}
}
