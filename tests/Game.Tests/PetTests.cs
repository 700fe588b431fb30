using System;
using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PetTests : GameTest
{
	public PetTests(Xunit.Abstractions.ITestOutputHelper output) : base(output) { }

	static UserData User { get { return UserData.instance; } }

	// the play scene's parts every pet job reaches: flying rewards, sounds, the short notice, the HUD
	PropertyController hud;
	NotifyController notify;

	void PlayScene()
	{
		LoadToPlayScene();
		FlyingObjectControl fly = Make<FlyingObjectControl>();
		fly.prefabResource = Make<FlyingResourceItem>(fly.transform).gameObject;
		// the flying reward template stays inactive; only its copies show
		fly.prefabResource.SetActive(false);
		Make<SoundManager>();
		Make<CameraManager>();
		Make<PopuplistManager>();
		notify = Make<NotifyController>();
		hud = Make<PropertyController>();
		// the HUD's gold, diamond, exp and happy exp counters each get an Animation component
		foreach (GameObject go in new[] { hud.goGold, hud.goDiamond, hud.goExp, hud.goHappyExp }) go.AddComponent<Animation>();
	}

	// the pet house's sub room (feed, bath, play, costume) with the dog on show, as PetRoomController.EnterSubRoom opens it
	DogPlayHouseHandler PlayHouse(DogPlayHouseHandler.RoomName room, int petType = 0, int petId = 1)
	{
		DogPlayHouseHandler h = Make<DogPlayHouseHandler>(null, 8);
		h.selectedDog = Make<PetInfo>(h.transform).gameObject;
		h.commonItemPrefab = Make<CommonItemHandler>(h.transform).gameObject;
		h.costumeItemPrefab = Make<CostumeItemHandler>(h.transform).gameObject;
		h.boneTween.gameObject.AddComponent<SkeletonAnimation>();
		h.cursorItem.AddComponent<SpriteRenderer>();
		GameObject point = h.dropAnims.itemDropAnimPrefab;
		// two TweenPosition components on the drop point, not one
		point.AddComponent<TweenPosition>();
		point.AddComponent<TweenPosition>();
		point.AddComponent<SpriteRenderer>();
		point.AddComponent<OnMouseEnterEvent>();
		// inactive after its components are added, so each copy starts hidden and complete
		point.SetActive(false);
		// both are kept hidden until Show opens them
		h.mainContainer.SetActive(false);
		h.selectedDog.SetActive(false);
		// one frame so the handler's own start-up runs before Show, as it would in the scene
		Engine.Step();
		h.Show(petType, petId, room);
		return h;
	}

	// the drag of a menu item onto the pet: CommonItemHandler picks the item and the money, the drop on the pet sends
	void DropOnPet(DogPlayHouseHandler h, int itemId)
	{
		CommonItemHandler item = Array.Find(h.menuContainer.GetComponentsInChildren<CommonItemHandler>(), i => i.curData.Id == itemId);
		// picking the item chooses it and what it costs; there is no event data here
		item.OnPointerDown(null);
		// the static flag the drag sets before a drop counts; the drop is called directly here, so
		// it is set by hand
		CommonItemHandler.canPlaypet = true;
		h.OnDropItemOnDog();
		// one frame so the request goes out
		Engine.Step();
	}

	// a screen with a scroll view, whose page dots need their image before it wakes
	static T WithScroll<T>(Func<T, ScrollViewController> scroll) where T : Component
	{
		GameObject root = new GameObject();
		// kept inactive so the screen does not wake until the dot prefab has its Image
		root.SetActive(false);
		T screen = Make<T>(root.transform);
		scroll(screen).prefab_dotBarItem.AddComponent<Image>();
		// activating the root wakes the screen, now with its dot image in place
		root.SetActive(true);
		return screen;
	}

	bool Replied()
	{
		// true when every request sent so far has had its reply, and also when none was sent
		return User.requestMessageListID.Count == 0;
	}

	// what the play scene logged as errors, leaving out the HUD's diamond counter (its tween hands a float to an int callback)
	void NoErrors()
	{
		Assert.Empty(errors.FindAll(e => !e.Contains("'System.Single' cannot be converted to type 'System.Int32'")));
	}

	InteractiveDialogHandler Dialog()
	{
		InteractiveDialogHandler d = Make<InteractiveDialogHandler>();
		Engine.Step();
		return d;
	}

	[Fact]
	public void FeedingTheHungryDogFillsItAndBringsHearts()
	{
		PlayScene();
		DogPlayHouseHandler h = PlayHouse(DogPlayHouseHandler.RoomName.DinningRoom);
		long gold = User.gold;
		int hearts = User.Pets.Heart;
		// the dog starts hungry, or the feed would be refused
		Assert.True(User.GetInfoPet(0, 1).TimeFull < UserData.getServerTimeLong());

		DropOnPet(h, 1);
		RunUntil(() => User.GetInfoPet(0, 1).TimeFull > UserData.getServerTimeLong());
		// one of the two foods in stock is eaten, so no gold is paid
		Assert.Equal(1, User.getItemCount(17, 1));
		Assert.Equal(gold, User.gold);
		// the heart comes after the feed is answered
		RunUntil(() => User.Pets.Heart == hearts + 1);
		NoErrors();
	}

	[Fact]
	public void BathingTheDirtyDogWithSoapBoughtForGold()
	{
		PlayScene();
		DogPlayHouseHandler h = PlayHouse(DogPlayHouseHandler.RoomName.BathRoom, 0, 2);
		long gold = User.gold;

		DropOnPet(h, 101);
		RunUntil(() => User.GetInfoPet(0, 2).BathToday == 1);
		// the soap is bought for 20 gold
		Assert.Equal(gold - 20, User.gold);
		Assert.Equal(2500, User.GetInfoPet(0, 2).Tidy);
		RunUntil(() => User.Pets.Heart == 11);
		NoErrors();
	}

	[Fact]
	public void PlayingWithTheBoredDogAndPlayingAgainNowForDiamonds()
	{
		PlayScene();
		DogPlayHouseHandler h = PlayHouse(DogPlayHouseHandler.RoomName.PlayRoom, 0, 2);
		InteractiveDialogHandler dialog = Dialog();
		long gold = User.gold;
		long diamond = User.diamond;

		DropOnPet(h, 201);
		RunUntil(() => User.GetInfoPet(0, 2).PlayToday == 1);
		Assert.Equal(gold - 20, User.gold);
		Assert.Equal(2500, User.GetInfoPet(0, 2).Happy);

		// 2500 happiness left lasts 250 minutes: four whole hours, a diamond each, and one more
		h.RequestResetPlay();
		// resetting asks first in the confirm dialog
		Assert.True(dialog.container.activeSelf);
		dialog.okBtn.onClick.Invoke();
		RunUntil(() => User.GetInfoPet(0, 2).Happy == 0);
		Assert.Equal(diamond - 5, User.diamond);
		NoErrors();
	}

	[Fact]
	public void BathingAgainNowForDiamonds()
	{
		PlayScene();
		DogPlayHouseHandler h = PlayHouse(DogPlayHouseHandler.RoomName.BathRoom, 0, 2);
		InteractiveDialogHandler dialog = Dialog();
		DropOnPet(h, 101);
		RunUntil(() => User.GetInfoPet(0, 2).BathToday == 1);
		long diamond = User.diamond;

		h.RequestResetBath();
		dialog.okBtn.onClick.Invoke();
		// the same 2500 tidiness as the play: 250 minutes, five diamonds
		RunUntil(() => User.GetInfoPet(0, 2).Tidy == 0);
		Assert.Equal(diamond - 5, User.diamond);
		// the reset only empties the tidiness; it does not count as another bath today
		Assert.Equal(1, User.GetInfoPet(0, 2).BathToday);
		NoErrors();
	}

	[Fact]
	public void CareThePetCannotTakeIsRefused()
	{
		PlayScene();
		DogPlayHouseHandler h = PlayHouse(DogPlayHouseHandler.RoomName.DinningRoom, 0, 2);
		DropOnPet(h, 1);
		// the dog is already full, so the feed is refused on this screen and nothing is sent
		Assert.Contains("too_much_eat", notify.messageText.text);
		Assert.True(Replied());

		// the server's word counts: a dog this screen took for hungry is full there, and nothing is spent
		User.GetInfoPet(0, 2).TimeFull = 0;
		h.Show(0, 2, DogPlayHouseHandler.RoomName.DinningRoom);
		DropOnPet(h, 1);
		RunUntil(Replied);
		Assert.Equal(0, User.GetInfoPet(0, 2).TimeFull);
		// the food in stock is untouched: two, where the fed dog left one
		Assert.Equal(2, User.getItemCount(17, 1));

		h.Show(0, 1, DogPlayHouseHandler.RoomName.BathRoom);
		DropOnPet(h, 101);
		// the dirty but hungry dog is refused a bath on this screen, before any request
		Assert.Equal(ResourceManager.getText("notification_dog_hungry"), notify.messageText.text);
		Assert.True(Replied());
	}

	[Fact]
	public void PickingUpTheExpTheDogDropped()
	{
		PlayScene();
		PetRoomController room = Make<PetRoomController>();
		room.gameObject.SetActive(false);
		ExpStackHandler stack = room.mainRoomControl.dogExpStack;
		stack.prefabCoin = Make<ExpHandler>(stack.transform).gameObject;
		PetInfo dog = Make<PetInfo>();
		dog.SetData(0, 2, null, true, true);
		long exp = User.exp;

		dog.spamExpOffline();
		stack.PickAllCoin();
		Assert.Equal(exp + 10, User.exp);
		RunUntil(Replied);
		NoErrors();
	}

	BGObjectsHandler Garden()
	{
		BGObjectsHandler g = Make<BGObjectsHandler>();
		// each pet's skeleton animation is loaded before the first frame, when the garden sets up
		// its pets
		foreach (PetBehaviour pet in new[] { g.dogBehaviour, g.catBehaviour, g.penguinBehaviour }) ResourceManager.getAnim("pet", pet.petSke);
		Engine.Step();
		return g;
	}

	[Fact]
	public void CollectingTheGoldTheDogKeptFromAThief()
	{
		PlayScene();
		BGObjectsHandler g = Garden();
		long gold = User.gold;
		Assert.Equal(20, User.petDiary.CollectedGold);

		g.onClick_foodBowl();
		RunUntil(() => User.petDiary.CollectedGold == 0);
		Assert.Equal(gold + 20, User.gold);
		NoErrors();
	}

	// the kept gold collected at the penguin's bowl: the marker at its bowl gone too
	[Fact]
	public void CollectingTheKeptGoldAtThePenguinsBowl()
	{
		PlayScene();
		BGObjectsHandler g = Garden();
		long gold = User.gold;

		g.onClickPenguinFoodBowl();
		RunUntil(() => User.petDiary.CollectedGold == 0);
		Assert.Equal(gold + 20, User.gold);
		Assert.False(g.penguinStealGold.activeSelf);
		NoErrors();
	}

	// the hint of a dog whose level lists no skills of its own (dog 3 has none past level 1): filled to the exp it needs
	[Fact]
	public void TheHintOfADogWithNoSkillsListedForItsLevel()
	{
		PlayScene();
		DogfeedPethintManager hint = Make<DogfeedPethintManager>();
		Engine.Step();
		MsgPet dog = new MsgPet { Id = 3, Type = 0, Level = 1 };
		User.Pets.Pets.Add(dog);

		hint.Show(0, 3);
		Assert.Equal(ResourceManager.getTextWithPara("pethint_nextlevelneed", "100", Languages.Package.INGAME), hint.txtNextLevel.text);
		dog.Level = 2;
		hint.Show(0, 3);
		Assert.Equal(ResourceManager.getTextWithPara("pethint_nextlevelneed", "300", Languages.Package.INGAME), hint.txtNextLevel.text);
		NoErrors();
	}

	CostumeItemHandler Wear(DogPlayHouseHandler h, int wearId)
	{
		return Array.Find(h.menuContainer.GetComponentsInChildren<CostumeItemHandler>(), c => c.GetInfo().Id == wearId);
	}

	[Fact]
	public void BuyingAWearForGoldPutsItOn()
	{
		PlayScene();
		DogPlayHouseHandler h = PlayHouse(DogPlayHouseHandler.RoomName.CostumeRoom);
		long gold = User.gold;
		Wear(h, 1).onWearItemClick();
		// a wear the dog does not own shows its buy-for-gold button
		Assert.True(h.btnBuyWearItemGold.activeSelf);

		h.Wear_onBuyWearGoldClick();
		RunUntil(() => User.GetInfoPet(0, 1).Wear != null);
		// the wear costs 500 gold and is owned from then on
		Assert.Equal(gold - 500, User.gold);
		Assert.Contains(1, User.Pets.OwnWear);
		Assert.True(Wear(h, 1).objSelected.activeSelf);
		Assert.False(h.btnBuyWearItemGold.activeSelf);
		NoErrors();
	}

	[Fact]
	public void AWearBoughtForDiamondsComesOffAndGoesBackOn()
	{
		PlayScene();
		DogPlayHouseHandler h = PlayHouse(DogPlayHouseHandler.RoomName.CostumeRoom);
		long diamond = User.diamond;
		Wear(h, 1).onWearItemClick();
		h.Wear_onBuyWearDiamondClick();
		RunUntil(() => User.GetInfoPet(0, 1).Wear != null);
		Assert.Equal(diamond - 5, User.diamond);

		// wear 0 takes the wear off
		Wear(h, 0).onWearItemClick();
		RunUntil(() => User.GetInfoPet(0, 1).Wear == null);
		// owned but not worn
		Assert.True(Wear(h, 1).objChoose.activeSelf);

		Wear(h, 1).onWearItemClick();
		RunUntil(() => User.GetInfoPet(0, 1).Wear != null);
		Assert.True(Wear(h, 1).objSelected.activeSelf);
		// putting an owned wear back on costs nothing
		Assert.Equal(diamond - 5, User.diamond);
		NoErrors();
	}

	// the dog's skills board over the garden, as a touch on the dog opens it
	DogSkillControl Skills(out BGObjectsHandler g)
	{
		return Skills(g = Garden());
	}

	DogSkillControl Skills(BGObjectsHandler g)
	{
		DogSkillControl skills = Make<DogSkillControl>();
		skills.pf_item = Make<SkillPetEntry>(skills.transform);
		Engine.Step();
		// touching the dog opens the skills board
		g.onClickDog();
		return skills;
	}

	void Choose(DogSkillControl skills, PetSniffType skill)
	{
		Array.Find(skills.container.GetComponentsInChildren<SkillPetEntry>(), e => e.skill == skill).onClick();
	}

	[Fact]
	public void TheDogTakesTheLookOfAnotherDog()
	{
		PlayScene();
		DogChooseSkin choose = Make<DogChooseSkin>();
		choose.pf_item = Make<DogSkinItem>(choose.transform).gameObject;
		DogSkillControl skills = Skills(out BGObjectsHandler g);
		Choose(skills, PetSniffType.PET_ABILITY_CHANGE_SKIN);
		skills.onClickSearch();
		Assert.True(choose.content.activeSelf);

		DogSkinItem other = Array.Find(choose.itemContainer.GetComponentsInChildren<DogSkinItem>(), i => i.skinID == 1);
		other.btnSelect.onClick.Invoke();
		RunUntil(() => User.GetActivePet(0).CurSkin == 1);
		// the new look lasts exactly as long as the dog stays fed
		Assert.Equal(User.GetActivePet(0).TimeFull, User.GetActivePet(0).TimeSkin);
		NoErrors();
	}

	[Fact]
	public void TheDogSniffsOutStrangersWithCoins()
	{
		BGObjectsHandler g = GardenScene();
		using OtherPlayer other = new OtherPlayer(server.TcpPort);
		// the strangers listed first, as the search button lists them, then sniffed among
		UserData.instance.sendRequestSearchStranger();
		RunUntil(() => scene.strangers.isShow && scene.strangers.scrollViewNeighbors.container_item.transform.Find(other.Id) != null);
		DogSkillControl skills = Skills(g);
		Choose(skills, PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_GOLD);
		skills.onClickSearch();

		// the list made again in the sniffed order: the stranger marked with the coins
		RunUntil(() => scene.strangers.scrollViewNeighbors.container_item.transform.Find(other.Id)?.Find("ImageGold").gameObject.activeSelf == true);
		NoErrors();
	}

	[Fact]
	public void SniffingForFriendsAsksForASocialLoginFirst()
	{
		PlayScene();
		ConnectSocialPanel connect = Make<ConnectSocialPanel>();
		DogSkillControl skills = Skills(out BGObjectsHandler g);
		Engine.Step();
		skills.onClickSearch();
		// with no social login the search opens the connect dialog, and no request goes out
		Assert.True(connect.chooseSnsTypeDialog.activeSelf);
		Assert.True(Replied());
	}

	// what a shop purchase's reply passes on its way (the pot upgrade panel, the event and nursery screens, the shop's pet list), none showing
	void ShopParts()
	{
		GameObject root = new GameObject();
		root.SetActive(false);
		Make<UpgradePotHandler>(root.transform, depth: 0);
		Make<UIEventCollectManager>(root.transform);
		SFusionSeedManager fusion = Make<SFusionSeedManager>(root.transform, depth: 0);
		fusion.panelUpgradeHandler = Make<FS_PanelUpgradeHandler>(root.transform, depth: 1);
		// the upgrade container stays hidden so the fusion screen shows nothing
		fusion.panelUpgradeHandler.containerUpgrade.gameObject.SetActive(false);
		UIManager ui = Make<UIManager>(root.transform, depth: 0);
		ui.IBShop = Make<IBShopControl>(root.transform);
		ui.levelup = Make<LevelUpControl>(root.transform);
		ui.txtNameUser = Make<Text>(root.transform);
		// everything is in place before the root wakes them
		root.SetActive(true);
	}

	// the pet house shop of the dog's room, on the dogs' or the houses' tab: the item the shop sells under this id
	DogHouseItem HouseShopItem(int tab, int shopId)
	{
		DogHouseControl shop = Make<DogHouseControl>();
		DogHouseItem prefab = Make<DogHouseItem>(shop.transform);
		// the item's choosing marker looks for a Text among its children
		new GameObject("Text", typeof(Text)).transform.SetParent(prefab.choosing.transform, false);
		shop.pf_item = prefab.gameObject;
		shop.pf_item.SetActive(false);
		// room type 0, the dog's room, so the shop opens on the dog's items
		PetRoomController.s_currentRoomType = 0;
		shop.show();
		if (tab == DogHouseControl.TAB_HOUSE) shop.OnClickTabHouse();
		// an item can be sold under a diamond id and a gold id; either one finds it
		return Array.Find(shop.itemContainer.GetComponentsInChildren<DogHouseItem>(), i => i.shopID == shopId || i.shopGoldID == shopId);
	}

	[Fact]
	public void BuyingADogAndMakingItTheDogInUse()
	{
		PlayScene();
		ShopParts();
		BGObjectsHandler g = Garden();
		long gold = User.gold;
		// shop id 12 is dog 3, sold for 3000 gold
		DogHouseItem dog = HouseShopItem(DogHouseControl.TAB_PET, 12);
		Assert.True(dog.btnBuyGold.activeSelf);

		dog.onClickBuyGold();
		RunUntil(() => User.isGotDog(3));
		Assert.Equal(gold - 3000, User.gold);
		Assert.True(dog.btnChoose.gameObject.activeSelf);

		dog.onClickChange();
		// the dog in use changes here at once; the request follows
		Assert.True(User.isUseThisDog(3));
		RunUntil(Replied);
		Assert.True(dog.choosing.activeSelf);
		// the dog house lives in a static; closing it keeps it from reaching the next test
		Global.doghouseControl.hide();
		NoErrors();
	}

	[Fact]
	public void ADogBoughtWhileThePromotionShopIsOpenIsAddedOnce()
	{
		PlayScene();
		ShopParts();
		Garden();
		// the promotion shop (IBShopControl.showPromotion) stays open behind the dog house
		UIManager.instance.IBShop.isShow = true;
		int dogs = User.Pets.Pets.Count;

		HouseShopItem(DogHouseControl.TAB_PET, 12).onClickBuyGold();
		RunUntil(() => User.isGotDog(3) && Replied());
		// exactly one more dog, though both the dog house and the open promotion shop see the
		// reply
		Assert.Equal(dogs + 1, User.Pets.Pets.Count);
		Global.doghouseControl.hide();
		NoErrors();
	}

	[Fact]
	public void BuyingAHouseAndPuttingItUp()
	{
		PlayScene();
		ShopParts();
		BGObjectsHandler g = Garden();
		long diamond = User.diamond;
		DogHouseItem house = HouseShopItem(DogHouseControl.TAB_HOUSE, 13);

		// shop id 13 is house 2, sold for 20 diamonds
		house.onClickBuy();
		RunUntil(() => User.isGotHouse(2));
		Assert.Equal(diamond - 20, User.diamond);

		house.onClickChange();
		// the house in use changes here at once; the request follows
		Assert.Equal(2, User.GetPetHouseID(0));
		RunUntil(Replied);
		Assert.True(house.choosing.activeSelf);
		Global.doghouseControl.hide();
		NoErrors();
	}

	// the cat's and penguin's corner of the garden with the choose-a-pet dialog, and the pet room the new pet moves into
	PetController PetCorner(out BGObjectsHandler g)
	{
		ShopParts();
		g = Garden();
		PetRoomController room = Make<PetRoomController>();
		room.mainRoomControl.petAnimGameObject = Make<PetInfo>(room.transform).gameObject;
		room.mainRoomControl.petAnimGameObject.SetActive(false);
		// the pet room exists but stays hidden until a pet moves in
		room.gameObject.SetActive(false);
		PetController pets = Make<PetController>();
		Engine.Step();
		return pets;
	}

	[Fact]
	public void BuyingACatForGoldAndWakingItForDiamonds()
	{
		PlayScene();
		PetController pets = PetCorner(out BGObjectsHandler g);
		long gold = User.gold;
		long diamond = User.diamond;
		g.onClickCat();
		Assert.True(pets.selectCatDialog.activeSelf);

		pets.ChoosePetMale();
		pets.OnClickBuyCatWithGold();
		RunUntil(() => User.IsUserHaveAPet(1));
		// the cat is bought for 2000 gold and arrives asleep
		Assert.Equal(gold - 2000, User.gold);
		Assert.Equal(1, User.GetActivePet(1).Id);
		Assert.False(pets.selectCatDialog.activeSelf);
		Assert.Equal(PetController.PetState.Waiting, pets.curCatState);

		// half an hour of sleep left: a diamond a minute
		g.OnClickQuickWakeCat();
		RunUntil(() => User.GetActivePet(1).Status == 10);
		Assert.Equal(diamond - 30, User.diamond);
		NoErrors();
	}

	[Fact]
	public void APenguinWithMoreSleepThanDiamondsStaysAsleep()
	{
		PlayScene();
		PetController pets = PetCorner(out BGObjectsHandler g);
		long diamond = User.diamond;
		g.onclickPenguin();
		Assert.True(pets.selectPenguinDialog.activeSelf);
		pets.OnClickBuyPenguinWithGold();
		RunUntil(() => User.IsUserHaveAPet(2));
		Assert.Equal(PetController.PetState.Waiting, pets.curPenguinState);

		// two hours of sleep at a diamond a minute is 120 diamonds, more than the player holds:
		// refused, and nothing spent
		g.OnClickQuickWakePenguin();
		RunUntil(Replied);
		Assert.Equal(3, User.GetActivePet(2).Status);
		Assert.Equal(diamond, User.diamond);
	}

	[Fact]
	public void APenguinBoughtAnHourAgoSleepsOn()
	{
		PlayScene();
		PetController pets = PetCorner(out BGObjectsHandler g);
		g.onclickPenguin();
		pets.OnClickBuyPenguinWithGold();
		RunUntil(() => User.IsUserHaveAPet(2));

		// a penguin sleeps two hours (a cat half an hour)
		User.GetActivePet(2).TimeLastGrow -= 3600;
		// one hour into a two-hour sleep: still waiting
		Assert.Equal(PetController.PetState.Waiting, pets.GetPetState(2));
	}

	[Fact]
	public void TheDogRoomShownAgainBeforeAllDogsCameShowsEachOnce()
	{
		PlayScene();
		PetRoomController room = Make<PetRoomController>();
		room.gameObject.SetActive(false);
		DogMainRoomControl dogs = room.mainRoomControl;
		// taken out of the inactive room so it can run while the room stays hidden
		dogs.transform.SetParent(null);
		dogs.petAnimGameObject = Make<PetInfo>(room.transform).gameObject;
		dogs.petAnimGameObject.SetActive(false);
		dogs.dogExpStack.prefabCoin = Make<ExpHandler>(dogs.dogExpStack.transform).gameObject;
		Engine.Step();

		dogs.Show(0);
		// shown again before the dogs of the first Show have come in
		dogs.Show(0);
		Engine.RunFrames(10, 0.05f);
		// the player's two dogs, each shown once, not once per Show
		Assert.Equal(2, dogs.userHouse.GetComponentsInChildren<PetInfo>(true).Length);
		NoErrors();
	}

	[Fact]
	public void RescuersBoughtForDiamondsLetTheDogOut()
	{
		PlayScene();
		BGObjectsHandler g = Garden();
		DogTutorial rescue = Make<DogTutorial>();
		g.onClickDogRescue();
		Assert.True(rescue.isShow);
		RunUntil(Replied);
		// no rescuers yet
		Assert.Empty(DogTutorial.rescueInfo.FriendList);

		// no rescuers yet: the dog stays in
		rescue.btnUnlock.onClick.Invoke();
		RunUntil(Replied);
		// still index 1: the dog stays in
		Assert.Equal(1, User.Pets.ActivePetIndex);

		for (int i = 0; i < 4; i++) rescue.btnInvite.onClick.Invoke();
		RunUntil(() => User.diamond == 10 && Replied());
		rescue.btnUnlock.onClick.Invoke();
		RunUntil(Replied);
		Assert.Equal(4, DogTutorial.rescueInfo.FriendList.Count);
		// four rescuers: the dog is out, index 0, and fed
		Assert.Equal(0, User.Pets.ActivePetIndex);
		Assert.True(User.Pets.Pets[0].TimeFull > UserData.getServerTimeLong());

		// with ten diamonds one more rescuer, then none
		rescue.btnInvite.onClick.Invoke();
		rescue.btnInvite.onClick.Invoke();
		RunUntil(Replied);
		// the second invite finds no diamonds left
		Assert.Equal(0, User.diamond);
		rescue.btnClose.onClick.Invoke();
		Assert.False(rescue.isShow || rescue.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void FeedingTheHungryPetAuto()
	{
		PlayScene();
		UIPetAutoController list = WithScroll<UIPetAutoController>(c => c.scrollViewcontroller);
		list.petGameObjectList = new List<GameObject>();
		Engine.Step();
		// the pet auto starts hungry
		Assert.True(User.PetIsHungry(1));

		list.FeedPet();
		RunUntil(() => !User.PetIsHungry(1));
		// one of the two foods in stock is eaten
		Assert.Equal(1, User.getItemCount(17, 3));
		// the pet auto in use is the same as its entry in the list
		Assert.Equal(User.listPetAuto.Pets[0].TimeFull, User.curPetAuto.TimeFull);

		list.FeedPet();
		// a fed pet auto is refused on this screen, before any request
		Assert.Equal(ResourceManager.getText("not_hungry_pet_auto"), notify.messageText.text);
		Assert.True(Replied());
		NoErrors();
	}

	[Fact]
	public void SendingAnotherPetAutoToTheGarden()
	{
		PlayScene();
		GameObject garden = new GameObject();
		// the garden stays inactive, so only its instance is reached
		garden.SetActive(false);
		GardenManager.instance = Make<GardenManager>(garden.transform, depth: 1);
		AutoBehavior auto = Make<AutoBehavior>();
		CellPetController cell = Make<CellPetController>();
		cell.SetPet(User.listPetAuto.Pets[1]);
		Assert.True(cell.changePet.gameObject.activeSelf);

		cell.ChangePet();
		RunUntil(() => User.curPetAuto.Id == 2);
		// the garden places swap: the second pet auto goes out, the first comes in
		Assert.Equal(1, User.listPetAuto.Pets[1].Garden);
		Assert.Equal(0, User.listPetAuto.Pets[0].Garden);
		RunUntil(() => auto.pet.idpet == 2);
		NoErrors();
	}

	[Fact]
	public void TheDiaryTellsOfTheThiefAndIsReadSharedAndDeleted()
	{
		PlayScene();
		ShopParts();
		InteractiveDialogHandler dialog = Dialog();
		// no popup up yet, as the thief's dialog waits for none
		foreach (GameObject shown in new[] { dialog.container, dialog.networkLayer, dialog.loadingFrameObj }) shown.SetActive(false);
		// the HUD the mail screen hides its menu on (its frame code does not run)
		Transform root = new GameObject().transform;
		root.gameObject.SetActive(false);
		InterfaceHandler menu = Make<InterfaceHandler>(root, depth: 0);
		menu.trophyScript = Make<UITrophyControl>(root, depth: 0);
		menu.enabled = false;
		root.gameObject.SetActive(true);
		MailPanelHandler mail = WithScroll<MailPanelHandler>(m => {
			m.viewContainer.prefab_dotBarItem.AddComponent<Image>();
			m.connectZaloItem.AddComponent<Button>();
			m.connectFacebookItem.AddComponent<Button>();
			return m.viewContainerLog;
		});
		mail.logItemPrefab = Make<DogLogItem>(mail.transform).gameObject;
		mail.logItemPrefab.SetActive(false);
		BGObjectsHandler g = Garden();

		// the thief's 30 gold counted as lost, and told
		g.checkNotifyLog();
		// every entry counted, the thief's 30 gold among them
		RunUntil(() => User.petDiary.Entries.TrueForAll(e => e.Count));
		RunUntil(() => dialog.container.activeSelf);
		dialog.okBtn.onClick.Invoke();
		Assert.True(mail.logContainer.activeSelf);
		DogLogItem[] log = mail.viewContainerLog.container_item.GetComponentsInChildren<DogLogItem>(true);
		// the thief who got away and the one the dog bit
		Assert.Equal(2, log.Length);

		// the thief who got away, and the one the dog bit
		DogLogItem thief = log[0];
		DogLogItem bitten = log[1];
		Assert.True(thief.btnSteal.activeSelf);
		Assert.True(bitten.btnShare.activeSelf);
		thief.SendReadLog();
		RunUntil(() => User.petDiary.Entries.Find(e => e.Id == "d1").Read);

		bitten.onClickShare();
		// sharing takes the entry out of the diary
		RunUntil(() => User.petDiary.Entries.Count == 1);
		Assert.Single(mail.viewContainerLog.container_item.GetComponentsInChildren<DogLogItem>(true));
		NoErrors();
	}

	public override void Dispose()
	{
		// the sign-in SDK and the friend lists live in statics: back to a device that never signed in
		Zalo.SetTestProfile(null, null, null);
		Zalo.getInstance().Logout();
		SNSFriendInfo.instance.ClearAllFriendsData();
		SNSFriendInfo.LastAddedNeighborIndexFLPanel = -1;
		base.Dispose();
	}


	// the play scene's garden with its slots, the friend lists and the mail panel, and what a visit goes through
	PlayGarden scene;

	BGObjectsHandler GardenScene()
	{
		LoadToPlayScene();
		scene = BuildGarden();
		// the HUD and the notice of the built scene, so the helpers check those
		hud = scene.props;
		notify = scene.notify;
		return scene.bg;
	}

	// the dog of a player signed in with Zalo, whose Zalo friend plays here, sniffs out the friends with coins under their plants
	[Fact]
	public void TheDogSniffsOutZaloFriendsWithCoins()
	{
		BGObjectsHandler g = GardenScene();
		using OtherPlayer friend = new OtherPlayer(server.TcpPort);
		Zalo.SetTestProfile("zalo-1", "Lan", "code-1");
		Zalo.getInstance().Login(null);
		// the Zalo friend list as the SDK hands it over, with the game accounts of those who play
		User.send_RequestFriendsInfo(new List<MsgUserAvatar> { new MsgUserAvatar { UserId = friend.Id, SnsId = "zalo-f", AccountType = AccountType.ZALO } }, true);
		RunUntil(() => SNSFriendInfo.instance.NeighborList.Count == 1);
		DogSkillControl skills = Skills(g);
		Choose(skills, PetSniffType.PET_SNIFF_FRIEND_HAS_GOLD);

		skills.onClickSearch();
		RunUntil(() => scene.friends.isShow);
		// the list made again in the sniffed order: the friend first, marked with the coins
		RunUntil(() => scene.friends.scrollViewNeighbors.container_item.transform.Find(friend.Id)?.Find("ImageGold").gameObject.activeSelf == true);
		NoErrors();
	}

	[Fact]
	public void AHungryDogSniffsForNoOne()
	{
		PlayScene();
		Zalo.SetTestProfile("zalo-1", "Lan", "code-1");
		Zalo.getInstance().Login(null);
		DogSkillControl skills = Skills(out BGObjectsHandler g);
		// TimeFull 0: the dog is hungry
		User.GetActivePet(0).TimeFull = 0;
		foreach (PetSniffType skill in new[] { PetSniffType.PET_SNIFF_FRIEND_HAS_GOLD, PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_GOLD }) {
			Choose(skills, skill);
			skills.onClickSearch();
			Assert.Equal(ResourceManager.getText("dog_hungry", Languages.Package.INGAME, Languages.Lang.NONE), notify.messageText.text);
			// a few frames, in case a request would go out
			Engine.RunFrames(3);
			Assert.DoesNotContain(CommandId.PET_SNIFF, User.requestMessageListID);
			Assert.DoesNotContain(CommandId.PET_SNIFF_SRANGER, User.requestMessageListID);
		}
	}

	// the thief of the dog's diary visited from his entry: his garden shown with the coins lying there to take back
	[Fact]
	public void StealingBackFromTheThiefInTheDiary()
	{
		GardenScene();
		ShopParts();
		scene.mail.ShowLog();
		DogLogItem thief = Array.Find(scene.mail.viewContainerLog.container_item.GetComponentsInChildren<DogLogItem>(true), i => i.btnSteal.activeSelf);

		thief.onClickSteal();
		RunUntil(() => UserData.s_isInFriendGarden && !User.isLoadingFriend);
		// the thief's game id from the diary's entry d1
		Assert.Equal("KimChi", User.currentFriendGameID);
		Assert.True(scene.garden.FriendGardenContainer.gameObject.activeSelf);
		Assert.False(scene.garden.UserGardenContainer.gameObject.activeSelf);
		RunUntil(() => Array.Exists(scene.garden.FriendGardenContainer.GetComponentsInChildren<SlotHandler>(), s => s.goldStack.getCurrentCoinOnFloor() > 0));
		// his entry taken out of the diary
		RunUntil(() => !User.petDiary.Entries.Exists(e => e.Id == "d1"));
		NoErrors();
	}

	// a thief the server no longer knows: the visit is refused and the player stays home
	[Fact]
	public void StealingBackFromAThiefWhoLeftStaysHome()
	{
		GardenScene();
		ShopParts();
		// an id the server does not know
		User.petDiary.Entries.Find(e => e.Id == "d1").FriendId = "gone";
		scene.mail.ShowLog();
		DogLogItem thief = Array.Find(scene.mail.viewContainerLog.container_item.GetComponentsInChildren<DogLogItem>(true), i => i.btnSteal.activeSelf);

		thief.onClickSteal();
		// the loading frame stays up while the visit waits for its reply
		Assert.True(InteractiveDialogHandler.instance.loadingFrameObj.activeSelf);
		RunUntil(() => !InteractiveDialogHandler.instance.loadingFrameObj.activeSelf);
		Assert.False(UserData.s_isInFriendGarden);
		Assert.True(scene.garden.UserGardenContainer.gameObject.activeSelf);
		NoErrors();
	}

	// the pet auto of the garden, waiting at its place while the screens a coin pick checks (dialog, bank, minimap) stay closed
	AutoBehavior PetAuto()
	{
		// the bank is there but its frame code does not run
		Make<BirdsBankHandler>(null, depth: 0).enabled = false;
		Make<UIMinimapController>(null, depth: 1);
		InteractiveDialogHandler.instance.container.SetActive(false);
		AutoBehavior auto = Make<AutoBehavior>();
		// hidden, so the test sees it come on when the pet is hungry
		auto.pet.hungryNotify.SetActive(false);
		Engine.Step();
		return auto;
	}

	// the hungry pet auto touched: the list of pet autos, whose feed button feeds it; then it picks the coins lying under the plants
	[Fact]
	public void ThePetAutoFedFromItsListPicksTheCoinsOfTheGarden()
	{
		GardenScene();
		UIPetAutoController list = WithScroll<UIPetAutoController>(c => c.scrollViewcontroller);
		list.petGameObjectList = new List<GameObject>();
		list.cell_petsellect = Make<CellPetController>().gameObject;
		list.cell_petsellect.SetActive(false);
		AutoBehavior auto = PetAuto();
		SlotHandler[] coins = { scene.garden.GetSlotHandler(9), scene.garden.GetSlotHandler(10) };
		// four coins wait under each of the two plants
		RunUntil(() => Array.TrueForAll(coins, s => s.goldStack.getCurrentCoinOnFloor() == 4));
		// hungry, it waits at its place and picks nothing
		RunUntil(() => auto.pet.hungryNotify.activeSelf);
		// a hundred frames in which a hungry pet picks nothing
		Engine.RunFrames(100);
		Assert.True(Array.TrueForAll(coins, s => s.goldStack.getCurrentCoinOnFloor() == 4));
		long gold = User.gold;

		auto.SendMessage("onClickAuto");
		Assert.True(list.isShow);
		Assert.Equal(2, list.petGameObjectList.Count);
		list.FeedPet();
		RunUntil(() => !User.PetIsHungry(1));
		Assert.False(list.isShow);

		// it goes from plant to plant and picks all their coins for the player
		RunUntil(() => Array.TrueForAll(coins, s => s.goldStack.getCurrentCoinOnFloor() == 0), 30f);
		// eight coins of three gold each: 24 gold, paid only once the pick's request is answered
		RunUntil(() => User.gold == gold + 24 && Replied());
		Assert.False(auto.pet.hungryNotify.activeSelf);
		NoErrors();
	}

	// a player with a single pet auto: a touch on the hungry pet feeds it at once with food in stock; fed, the touch tells how long it stays fed
	[Fact]
	public void TouchingTheOnlyPetAutoFeedsItThenTellsItsTime()
	{
		PlayScene();
		GameObject place = new GameObject();
		place.SetActive(false);
		GardenManager.instance = Make<GardenManager>(place.transform, depth: 1);
		AutoBehavior auto = Make<AutoBehavior>();
		auto.petStatus.container.SetActive(false);
		// one pet auto left, so a touch feeds at once instead of opening the list
		User.listPetAuto.Pets.RemoveAt(1);

		auto.SendMessage("onClickAuto");
		RunUntil(() => !User.PetIsHungry(1));
		// one of the two foods in stock is eaten
		Assert.Equal(1, User.getItemCount(17, 3));
		Assert.False(auto.petStatus.container.activeSelf);

		auto.SendMessage("onClickAuto");
		Assert.True(auto.petStatus.container.activeSelf);
		Assert.True(Replied());
		// the fed pet only tells its time; nothing is eaten
		Assert.Equal(1, User.getItemCount(17, 3));
		NoErrors();
	}
}
