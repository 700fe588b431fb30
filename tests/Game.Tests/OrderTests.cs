/*
 * Exercises the play scene's order and reward screens end to end against the game server the tests
 * talk to: the customer order board, the penguin's fish store, daily quests, achievements and
 * level trophies, the cat's VIP customer, fishing, and the level-up screen with its pot change.
 * Static helpers build each screen out of components made by the base class, usually under an
 * inactive root whose references are all wired before it is switched on. Each test first loads the
 * play scene, then opens its screen through a helper. It drives the screen the way a player's
 * click would, waits with RunUntil for the server's reply to reach UserData, and checks gold,
 * diamonds, item counts and visible state. Several helpers open a screen only once the data it
 * needs has arrived, so they wait on that data before the click that shows it.
 */
using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OrderTests : GameTest
{
	// the play scene's pieces the order screens use: sounds, the short notices, the flying "+N" icons
	static void Hud()
	{
		// The used-character list is static, so it outlives a single test; clearing it keeps one
		// test's customers from affecting the board built by the next.
		ClientOrderHandler.s_lUsedCharID.Clear();
		Make<SoundManager>();
		Make<NotifyController>();
		Make<PopuplistManager>();
		FlyingObjectControl fly = Make<FlyingObjectControl>();
		// The flying effect is given templates to copy: a resource item for resources and a
		// tweened object with an Image for other objects.
		fly.prefabResource = Make<FlyingResourceItem>().gameObject;
		fly.prefabObject = Make<TweenPosition>().gameObject;
		fly.prefabObject.AddComponent<Image>();
	}

	// the order board as the play scene holds it, opened by its button (InterfaceHandler.OnClickOrder)
	static OrderManager OpenOrders()
	{
		Hud();
		Make<OrderTopManager>();
		OrderManager board = Make<OrderManager>();
		// The board is opened through its static entry rather than the instance, the same way the
		// HUD button opens it.
		OrderManager.ShowStatic();
		// Place 0 counts as ready only when it holds its order data, is active and has finished
		// fading in, so the tests that follow never click a customer who is still appearing.
		RunUntil(() => board.orderHandlers[0].currentQuestData != null && board.orderHandlers[0].gameObject.activeSelf && !board.orderHandlers[0].IsFading());
		return board;
	}

	// the penguin's fish store, opened from its pet room (PetRoomController.EventFishStore)
	static OrderManager OpenFishOrders()
	{
		Hud();
		Make<OrderTopManager>();
		OrderManager board = Make<OrderManager>();
		// Fish mode needs no static entry; the wait below is on place 1's fish order, because the
		// fish tests read places 0 and 1.
		board.Show(OrderManager.Mode.Fish);
		RunUntil(() => board.orderHandlers[1].currentFishOrder != null && board.orderHandlers[1].gameObject.activeSelf && !board.orderHandlers[1].IsFading());
		return board;
	}

	// the confirm dialog; its OK button runs what it asks for
	static InteractiveDialogHandler Dialog()
	{
		InteractiveDialogHandler dialog = Make<InteractiveDialogHandler>();
		// The dialog starts hidden and gets a frame to settle, so any later check that its
		// container is active shows it was opened by the code under test.
		dialog.container.SetActive(false);
		Engine.Step();
		return dialog;
	}

	// the HUD's buttons and tweens the quest screens reach (its other parts and its frame work are not on show here)
	static InterfaceHandler HudButtons()
	{
		GameObject root = new GameObject("Hud");
		// The root stays inactive while its fields are filled, so the components' Awake and
		// OnEnable run only after every reference below is in place, when the root is switched on.
		root.SetActive(false);
		InterfaceHandler hud = Make<InterfaceHandler>(root.transform, depth: 0);
		hud.trophyScript = Make<UITrophyControl>(root.transform, depth: 0);
		hud.tBtnEffect = Make<TweenPosition>(root.transform);
		hud.tBtnEffect.gameObject.SetActive(false);
		hud.tShop = Make<TweenPosition>(root.transform); hud.tFriend = Make<TweenPosition>(root.transform); hud.tQuest = Make<TweenPosition>(root.transform);
		hud.tShelf = Make<TweenPosition>(root.transform); hud.tOrderHandler = Make<TweenPosition>(root.transform);
		hud.tutoArrowQuestBtn = new GameObject("tutoArrowQuestBtn");
		hud.BtnQuest = new GameObject("BtnQuest");
		hud.btnNotifyQuestComplete = new GameObject("btnNotifyQuestComplete");
		hud.btnNotifyQuestNewQuest = new GameObject("btnNotifyQuestNewQuest");
		// Disabled before the root is activated, so the HUD's Update never runs in these tests.
		hud.enabled = false;
		root.SetActive(true);
		return hud;
	}

	// the daily quests screen, opened by its button on the HUD (InterfaceHandler.OnClickQuest)
	static DailyQuestManager OpenDailyQuests()
	{
		Hud();
		Make<FlyingObjectControl3>().prefabResource = Make<FlyingResourceItem>().gameObject;
		Make<UpgradePotBtnHandler>();
		Make<FocusController>();
		Make<UIManager>(depth: 0).enabled = false;
		InterfaceHandler hud = HudButtons();
		DailyQuestManager quests = Make<DailyQuestManager>(hud.transform);
		hud.questScript = quests;
		quests.countDownFree.SetActive(false);
		// Each lucky reward image is moved under its own RectTransform frame parented to the quest
		// screen.
		foreach (Image lucky in quests.luckyRewardsImage) {
			GameObject frame = new GameObject("lucky", typeof(RectTransform));
			frame.transform.SetParent(quests.transform, false);
			lucky.transform.SetParent(frame.transform, false);
		}
		quests.prefabQuestGiverAvatar = Make<CharacterAvatarHandler>().gameObject;
		// Every action slot of the quest screen gets its own QuestActionHandler, which Action
		// later reads back by index.
		for (int i = 0; i < quests.actionGameObj.Length; i++) quests.actionGameObj[i] = Make<QuestActionHandler>(quests.transform).gameObject;
		// The quest list must arrive from the server before the screen is opened by its HUD
		// button.
		RunUntil(() => quests.listDataQuests != null);
		hud.OnClickQuest();
		// The screen counts as open once it shows mission 1, the first quest.
		RunUntil(() => quests.currentMissionIndex.text == "1");
		return quests;
	}

	// the trophy panel (InterfaceHandler.OnClickTrophy): the achievements tab and the leaderboard's trophy tree
	static UITrophyControl TrophyPanel()
	{
		Hud();
		Transform prefabs = new GameObject("prefabs").transform;
		// Templates sit under an inactive root so they never run as live objects themselves; the
		// panel copies them for each achievement, trophy and leaderboard user.
		prefabs.gameObject.SetActive(false);
		UIManager ui = Make<UIManager>(depth: 0);
		ui.enabled = false;
		ui.notifyBtnTrophy = new GameObject("notifyBtnTrophy");
		UITrophyControl panel = Make<UITrophyControl>();
		panel.imgBtnLeaderboard.gameObject.AddComponent<Button>();
		panel.imgBtnAchievement.gameObject.AddComponent<Button>();
		AchievementItem achievement = Make<AchievementItem>(prefabs);
		achievement.pf_reward = Make<RewardItem>(prefabs).gameObject;
		(ui.achievement = panel.achivement).pf_item = achievement.gameObject;
		LeaderBoardTrophyItem trophy = Make<LeaderBoardTrophyItem>(prefabs);
		trophy.pf_item = Make<ItemUIControl>(prefabs).gameObject;
		(ui.leaderboard = panel.leaderboard).pf_TrophyItem = trophy.gameObject;
		// Both sides of the leaderboard's user list share one template.
		panel.leaderboard.prefab_UserItemLeft = panel.leaderboard.prefab_UserItemRight = Make<LeaderBoardUserItem>(prefabs).gameObject;
		foreach (GameObject body in new[] { panel.leaderboard.treeRoot, panel.leaderboard.pf_treeBody, panel.leaderboard.pf_treeTop }) {
			// The tree root and both tree templates each get three children, named TreeBot,
			// TreeMid and TreeTop.
			foreach (string part in new[] { "TreeBot", "TreeMid", "TreeTop" }) new GameObject(part, typeof(RectTransform)).transform.SetParent(body.transform, false);
		}
		return panel;
	}

	// the player's cat, bought in the shop and read with the pet house (fed too unless hungry), and the order board's cat button
	// with the VIP customer screen it opens
	static OrderButtonCatHandler CatOrders(bool fed = true)
	{
		// Made before the order board opens, so the board's setup can already reach it.
		Make<UpgradePotHandler>(depth: 0);
		OpenOrders();
		UserData.instance.send_ShopBuy(24001, 1, MoneyType.USE_GOLD);
		UserData.instance.send_SyncDataOne(DataType.DATA_TYPE_PET_HOUSE);
		// Buying is not enough on its own: the pet house is synced, and the helper waits until pet
		// slot 1 reports an active pet.
		RunUntil(() => UserData.instance.GetActivePet(1) != null);
		if (fed) {
			UserData.instance.send_FeedPet(UserData.instance.GetActivePet(1), 302, MoneyType.USE_GOLD);
			// Feeding counts as done once the pet's full-until time lies ahead of the server's
			// clock.
			RunUntil(() => UserData.instance.GetActivePet(1).TimeFull > UserData.getServerTimeLong());
		}
		Make<PetController>(depth: 0);
		Transform root = new GameObject("CatOrders").transform, prefabs = new GameObject("prefabs").transform;
		// Both roots stay inactive while the VIP screen is wired together; the root is switched on
		// only after every reference is set.
		root.gameObject.SetActive(false);
		prefabs.gameObject.SetActive(false);
		Make<CatSkillOrderTopManager>(root).boxHolderAnim.AddComponent<BoxAnimHandler>();
		CatSkillOrderManager vip = Make<CatSkillOrderManager>(root);
		CatDialog dialog = Make<CatDialog>(root);
		dialog.scrollView.prefab_dotBarItem.AddComponent<Image>();
		CatSkillDialogItemHandler item = Make<CatSkillDialogItemHandler>(prefabs);
		item.checkedIcon.SetActive(false);
		item.pf_RewardItem = Make<RewardItem>(item.transform).gameObject;
		dialog.pf_OrderItem = item.gameObject;
		vip.catDialog = dialog.gameObject;
		vip.customer = Make<CatSkillCustomerHandler>(root).gameObject;
		CatSkillOrderListItemManager wanted = Make<CatSkillOrderListItemManager>(root);
		// The wanted list and, below, the reward list each get two display slots.
		wanted.ListItemDisplay = new List<GameObject> { Make<CatSkillOrderItem>(wanted.transform).gameObject, Make<CatSkillOrderItem>(wanted.transform).gameObject };
		vip.orderListItem = wanted.gameObject;
		CatSkillRewardItemListManager rewards = Make<CatSkillRewardItemListManager>(root);
		rewards.ListRewardItems = new List<GameObject> { Make<CatSkillRewardItem>(rewards.transform).gameObject, Make<CatSkillRewardItem>(rewards.transform).gameObject };
		vip.rewardListItem = rewards.gameObject;
		root.gameObject.SetActive(true);
		Engine.Step();
		// The cat button is made last, after the VIP screen has had a frame to start.
		return Make<OrderButtonCatHandler>();
	}

	// the penguin, bought in the shop and fed, in its fishing room (PetRoomController.EnterSubRoom opens it so)
	static DogPlayHouseHandler FishingRoom()
	{
		Hud();
		UserData.instance.send_ShopBuy(27001, 1, MoneyType.USE_GOLD);
		UserData.instance.send_SyncDataOne(DataType.DATA_TYPE_PET_HOUSE);
		RunUntil(() => UserData.instance.GetActivePet(2) != null);
		UserData.instance.send_FeedPet(UserData.instance.GetActivePet(2), 402, MoneyType.USE_GOLD);
		// As with the cat, feeding is confirmed once pet slot 2's full-until time is ahead of the
		// server clock.
		RunUntil(() => UserData.instance.GetActivePet(2).TimeFull > UserData.getServerTimeLong());
		Make<PetController>(depth: 0);
		Make<CameraManager>();
		PropertyController hud = Make<PropertyController>();
		foreach (GameObject go in new[] { hud.goGold, hud.goDiamond, hud.goExp, hud.goHappyExp }) go.AddComponent<Animation>();
		DogPlayHouseHandler room = Make<DogPlayHouseHandler>(null, 8);
		room.selectedDog = Make<PetInfo>(room.transform).gameObject;
		room.commonItemPrefab = Make<CommonItemHandler>(room.transform).gameObject;
		room.cursorItem.AddComponent<SpriteRenderer>();
		room.boneTween.gameObject.AddComponent<SkeletonAnimation>();
		// The drop animation template gets two TweenPosition components, a SpriteRenderer and an
		// OnMouseEnterEvent before it is hidden.
		foreach (System.Type part in new[] { typeof(TweenPosition), typeof(TweenPosition), typeof(SpriteRenderer), typeof(OnMouseEnterEvent) }) room.dropAnims.itemDropAnimPrefab.AddComponent(part);
		room.dropAnims.itemDropAnimPrefab.SetActive(false);
		// The room's container and the selected pet start hidden, so the room itself shows them
		// when Show is called.
		room.mainContainer.SetActive(false);
		room.selectedDog.SetActive(false);
		Engine.Step();
		// Opens the fishing room for pet slot 2.
		room.Show(2, 1, DogPlayHouseHandler.RoomName.FishingRoom);
		Engine.Step();
		return room;
	}

	/// <summary>
	/// Returns the action handler in the given quest slot; OpenDailyQuests filled those slots.
	/// </summary>
	static QuestActionHandler Action(DailyQuestManager quests, int index)
	{
		return quests.actionGameObj[index].GetComponent<QuestActionHandler>();
	}

	/// <summary>
	/// Reads the player's held count of one item, by category and type, from the client's UserData.
	/// </summary>
	static long Count(int cat, int type)
	{
		return UserData.instance.getItemCount(cat, type);
	}

	[Fact]
	public void OrderIsLoadedAndDelivered()
	{
		LoadToPlayScene();
		OrderManager board = OpenOrders();
		ClientOrderHandler customer = board.orderHandlers[0];
		// Place 0's order shows 5 held against 3 wanted, in green because it can be delivered; its
		// reward reads 120 gold.
		Assert.Equal("<color=#00FF00>5</color>/3", customer.txtAmountOrderItems[0].text);
		Assert.Equal("120", customer.txtAmountRewardItems[0].text);
		// The third place starts with no customer.
		Assert.False(board.orderHandlers[2].gameObject.activeSelf);
		long gold = UserData.instance.gold;

		customer.OnClickClient();
		Assert.True(OrderTopManager.instance.deliveryBtns[0].activeSelf);
		OrderTopManager.instance.OnClickDelivery(0);
		// Delivering pays the order's 120 gold, and 3 of the 5 held goods are taken, which leaves
		// 2.
		RunUntil(() => UserData.instance.gold == gold + 120);
		Assert.Equal(2, Count(9, 1));
		Assert.Equal(4, Count(7, 1));
		// The delivered box appears in place 0's top slot.
		Assert.True(OrderTopManager.instance.boxes[0].gameObject.activeSelf);

		// the customer leaves with the box; the place waits for the next one
		RunUntil(() => OrderTopManager.instance.waitClock[0].activeSelf);
		// Once the wait clock shows, the order is redeemed and its expiry lies ahead, which is
		// when the next customer is due.
		Assert.Equal(MsgQuestProgress.STATUS_REDEEMED, customer.currentQuestData.Status);
		Assert.True(customer.currentQuestData.Expire > UserData.getServerTimeLong());
	}

	[Fact]
	public void MissingGoodsAreBoughtWithDiamondsAndDelivered()
	{
		LoadToPlayScene();
		OrderManager board = OpenOrders();
		InteractiveDialogHandler dialog = Dialog();
		// Place 1's order shows 0 held against 2 wanted, in red.
		Assert.Equal("<color=#FF0000>0</color>/2", board.orderHandlers[1].txtAmountOrderItems[0].text);
		long gold = UserData.instance.gold, diamond = UserData.instance.diamond;

		OrderTopManager.instance.OnClickDelivery(1);
		// Delivering without the goods asks for confirmation first; the OK button shows the
		// diamond price for the 2 missing goods.
		Assert.True(dialog.container.activeSelf);
		Assert.Equal("4", dialog.okBtnText.text);
		dialog.okBtn.onClick.Invoke();
		RunUntil(() => UserData.instance.gold == gold + 200);
		Assert.Equal(diamond - 4, UserData.instance.diamond);
		// Bought goods go straight into the order, so the held count stays 0, while the order's
		// 200 gold is paid and 4 diamonds are spent.
		Assert.Equal(0, Count(20, 1));
	}

	[Fact]
	public void DeliveryNeedsTheGoodsOrTheDiamonds()
	{
		LoadToPlayScene();
		OrderManager board = OpenOrders();
		InteractiveDialogHandler dialog = Dialog();
		long gold = UserData.instance.gold;

		// fewer diamonds than the quick delivery costs: a notice, no dialog
		UserData.instance.diamond = 3;
		// With only 3 diamonds against the 4 the quick delivery costs, the client stops before
		// asking the server.
		OrderTopManager.instance.OnClickDelivery(1);
		Assert.Equal("not_enough_diamond", NotifyController.instance.messageText.text);
		Assert.False(dialog.container.activeSelf);

		// goods the server does not know of: it refuses, the order stays
		MsgQuestProgress order = board.orderHandlers[1].currentQuestData;
		// Goods are written into the client's data only, so the client finds enough goods and
		// sends the delivery, which the server refuses.
		UserData.instance.saveItemToData(20, 1, 2);
		OrderTopManager.instance.OnClickDelivery(1);
		// The refusal replaces place 1's order data, so the wait is on a new object rather than on
		// a field change; the order is still created and no gold is paid.
		RunUntil(() => board.orderHandlers[1].currentQuestData != order);
		Assert.Equal(gold, UserData.instance.gold);
		Assert.Equal(MsgQuestProgress.STATUS_CREATED, board.orderHandlers[1].currentQuestData.Status);
	}

	[Fact]
	public void RefusedCustomerComesBackForDiamonds()
	{
		LoadToPlayScene();
		OrderManager board = OpenOrders();
		InteractiveDialogHandler dialog = Dialog();
		ClientOrderHandler customer = board.orderHandlers[0];

		customer.OnClickClient();
		OrderTopManager.instance.OnClickCancel(0);
		// Cancelling needs the dialog's OK; the customer then leaves and the place starts waiting.
		dialog.okBtn.onClick.Invoke();
		RunUntil(() => OrderTopManager.instance.waitClock[0].activeSelf && !customer.gameObject.activeSelf);
		// Refusing keeps the goods, so the 5 held stay held, and the place offers a skip of its
		// wait for 1 diamond.
		Assert.Equal(5, Count(9, 1));
		Assert.Equal(1, customer.passWaitDiamond);

		long diamond = UserData.instance.diamond;
		OrderTopManager.instance.OnClickQuickBuy(0);
		RunUntil(() => customer.gameObject.activeSelf && !OrderTopManager.instance.waitClock[0].activeSelf);
		// The quick buy costs that 1 diamond, brings the customer back at once and clears the
		// order's expiry to 0.
		Assert.Equal(diamond - 1, UserData.instance.diamond);
		Assert.Equal(0, customer.currentQuestData.Expire);
	}

	[Fact]
	public void PenguinSellsFishAndTheNextCustomerComesForDiamonds()
	{
		LoadToPlayScene();
		OrderManager board = OpenFishOrders();
		ClientOrderHandler customer = board.orderHandlers[0];
		// The fish customer wants 5 kg for 300 gold; the check shows because enough fish is held.
		Assert.Equal("5 kg", customer.fishPrice.text);
		Assert.Equal("x300", customer.rewardFishAmount.text);
		Assert.True(customer.checkDoneFish.activeSelf);
		long gold = UserData.instance.gold;

		customer.OnClickClient();
		OrderTopManager.instance.OnClickDelivery(0);
		RunUntil(() => UserData.instance.gold == gold + 300);
		// The store held 8 kg (as the next test shows), and 5 are taken, which leaves 3.
		Assert.Equal(3, Count(17, 607));
		RunUntil(() => OrderTopManager.instance.waitClock[0].activeSelf);

		// a diamond for each two minutes of the wait (the price shown counts by the client's clock, which may lag a second)
		long diamond = UserData.instance.diamond;
		// The server charges 5, even when the client shows 6.
		Assert.InRange(customer.passWaitFishDiamond, 5, 6);
		OrderTopManager.instance.OnClickQuickBuy(0);
		// Skipping the wait clears the fish order's cancel time to 0 and hides the wait clock.
		RunUntil(() => customer.currentFishOrder.CancelTime == 0 && !OrderTopManager.instance.waitClock[0].activeSelf);
		Assert.Equal(diamond - 5, UserData.instance.diamond);
	}

	[Fact]
	public void FishOrderWithoutEnoughFishSendsToFishingOrIsRefused()
	{
		LoadToPlayScene();
		OrderManager board = OpenFishOrders();
		InteractiveDialogHandler dialog = Dialog();
		ClientOrderHandler customer = board.orderHandlers[1];
		Assert.False(customer.checkDoneFish.activeSelf);

		// Place 1's fish order needs more than is held, so delivery opens the dialog with the
		// not_enough_fish text instead of sending anything, and the 8 kg stay.
		OrderTopManager.instance.OnClickDelivery(1);
		Assert.Equal("not_enough_fish", dialog.contentText.text);
		Assert.Equal(8, Count(17, 607));

		customer.OnClickClient();
		OrderTopManager.instance.OnClickCancel(1);
		dialog.okBtn.onClick.Invoke();
		RunUntil(() => OrderTopManager.instance.waitClock[1].activeSelf);
		// A refused fish customer sets a cancel time ahead of the server clock, and that time
		// drives the wait clock.
		Assert.True(customer.currentFishOrder.CancelTime > UserData.getServerTimeLong());
	}

	[Fact]
	public void DailyQuestsAreRewardedUnlockedBoughtAndAdvancedByPlay()
	{
		LoadToPlayScene();
		DailyQuestManager quests = OpenDailyQuests();
		// Quest 1 is complete, so its reward button is shown and can be pressed; its first regular
		// reward reads 80.
		Assert.True(quests.getQuestRewardBtn.gameObject.activeSelf && quests.getQuestRewardBtn.interactable);
		Assert.Equal("80", quests.regularRewardsAmount[0].text);
		long gold = UserData.instance.gold;

		quests.OnGetGift();
		RunUntil(() => UserData.instance.gold == gold + 80);
		// Taking the reward adds its 80 gold and an item count of 4, and hides the button.
		Assert.Equal(4, Count(7, 1));
		Assert.False(quests.getQuestRewardBtn.gameObject.activeSelf);

		// the next quest waits for its time; it opens at once for its gold
		quests.scrollView.OnClickNext();
		RunUntil(() => quests.currentMissionIndex.text == "2");
		// Quest 2 shows its free-unlock countdown, and the unlock button can still be pressed.
		Assert.True(quests.unlockQuestBtn.interactable);
		Assert.True(quests.countDownFree.activeSelf);
		MsgQuestProgress locked = quests.listDataQuests[1];
		quests.OnBuyQuest();
		// Buying the quest replaces its list entry, so the wait is on a new object; it turns to
		// progressing, and the 100 gold price comes out of the gold after the reward.
		RunUntil(() => quests.listDataQuests[1] != locked);
		Assert.Equal((int)QuestStatus.QUEST_PROGRESSING, quests.listDataQuests[1].Status);
		Assert.Equal(gold + 80 - 100, UserData.instance.gold);
		Assert.True(Action(quests, 1).quickCompleteBtn.gameObject.activeSelf);
		// The second action can be finished at once for 3 diamonds.
		Assert.Equal("3", Action(quests, 1).quickCompletePrice.text);

		// one action bought with diamonds, the other done by buying in the shop: the server's push makes the quest ready
		long diamond = UserData.instance.diamond;
		MsgQuestProgress bought = quests.listDataQuests[1];
		Action(quests, 1).OnQuickComplete(1);
		// Quick-completing action 1 also replaces the quest entry; 3 diamonds go and the action
		// reads 3/3.
		RunUntil(() => quests.listDataQuests[1] != bought);
		Assert.Equal(diamond - 3, UserData.instance.diamond);
		Assert.Equal("3/3", Action(quests, 1).questProgress.text);
		UserData.instance.send_ShopBuy(1, 1, MoneyType.USE_GOLD);
		// The quest is ready only after the server pushes the shop purchase's progress, which both
		// enables the reward button and lights the HUD's completion notice.
		RunUntil(() => quests.getQuestRewardBtn.interactable && Global.interfaceHandler.btnNotifyQuestComplete.activeSelf);
		Assert.Equal((int)QuestStatus.QUEST_READY_TO_COMPLETE, quests.listDataQuests[1].Status);
		Assert.Equal("1/1", Action(quests, 0).questProgress.text);
	}

	[Fact]
	public void AchievementBonusIsTakenAndItsNextLevelShown()
	{
		LoadToPlayScene();
		UITrophyControl panel = TrophyPanel();
		panel.showAchievement();
		// Two achievements are listed: the first can be collected, and the second stands at 3 of
		// 50.
		RunUntil(() => panel.achivement.itemContainer.childCount == 2);
		AchievementItem done = panel.achivement.itemContainer.GetChild(0).GetComponent<AchievementItem>();
		AchievementItem going = panel.achivement.itemContainer.GetChild(1).GetComponent<AchievementItem>();
		Assert.True(done.btn.activeSelf);
		Assert.False(going.btn.activeSelf);
		Assert.Equal("3/50", going.txtStatus.text);
		// The tab's notice shows while any achievement waits to be collected.
		Assert.True(panel.achivement.notifyBtn2.activeSelf);

		long gold = UserData.instance.gold;
		done.onClick();
		// Collecting moves the achievement up to level 1, whose goal reads 12/20; the button hides
		// and the tab notice goes off.
		RunUntil(() => done.txtStatus.text == "12/20");
		Assert.Equal(gold + 100, UserData.instance.gold);
		Assert.False(done.btn.activeSelf);
		Assert.Equal(1, done.info.Level);
		Assert.False(panel.achivement.notifyBtn2.activeSelf);
	}

	[Fact]
	public void LevelTrophyIsCollectedFromTheLeaderboard()
	{
		LoadToPlayScene();
		UITrophyControl panel = TrophyPanel();
		// the trophies received, as the play scene's ChangeAccountHandler asks for them once the data is synced
		UserData.instance.send_getListRecievedTrophy();
		// The received list must be loaded before the leaderboard opens, or no trophy would show
		// as collected.
		RunUntil(() => UserData.instance.isLoadedTrophyQuest);
		panel.showLeaderBoard();
		Transform tree = panel.leaderboard.container_Tree.transform;
		// The tree is built from the server's data; waiting for trophy_2 makes sure both trophies
		// checked below are present.
		RunUntil(() => tree.Find("trophy_2") != null);
		LeaderBoardTrophyItem reached = tree.Find("trophy_1").GetComponent<LeaderBoardTrophyItem>();
		Assert.True(reached.goBtnCollect.activeSelf);
		Assert.False(tree.Find("trophy_2").GetComponent<LeaderBoardTrophyItem>().goBtnCollect.activeSelf);
		// The trophy notice on the HUD is on while a trophy waits to be collected.
		Assert.True(Global.UImanager.notifyBtnTrophy.activeSelf);
		long diamond = UserData.instance.diamond;

		reached.onClick();
		// The 5 diamonds are credited on the client at once, before any reply; the wait that
		// follows lets the server's answer arrive.
		Assert.Equal(diamond + 5, UserData.instance.diamond);
		Assert.False(reached.goBtnCollect.activeSelf);
		RunUntil(() => UserData.instance.requestMessageListID.Count == 0);
		// After the answer, the trophy is in the received list and no error notice has been shown.
		Assert.Contains(7001, UserData.instance.listReceivedTrophy);
		Assert.False(NotifyController.instance.container.activeSelf);
	}

	[Fact]
	public void CatBringsAVipCustomerWhoBuysTheChosenProducts()
	{
		LoadToPlayScene();
		CatOrders().OnClickCatSkillOrderButton();
		CatSkillOrderManager vip = CatSkillOrderManager.GetInstance();
		CatDialog dialog = vip.catDialog.GetComponent<CatDialog>();
		// The product list has two entries once it is filled.
		RunUntil(() => dialog.scrollView.getAllChild().Count == 2);
		// Opening the VIP screen hides the order board.
		Assert.False(OrderManager.instance.isShow());
		// One invite is left today, so the find button works.
		Assert.Equal(1, vip.GetInviteRemain());
		Assert.True(dialog.btnFind.interactable);
		long gold = UserData.instance.gold;

		// two of the offered product, paid twice its harvest gold
		dialog.scrollView.getAllChild()[0].GetComponent<CatSkillDialogItemHandler>().OnClickItem();
		dialog.OnClickBtnFindCustomer();
		RunUntil(() => vip.GetCurrentQuestProgress() != null);
		// The customer's bonus is 240 gold for the two products chosen.
		Assert.Equal(240, vip.GetCurrentQuestProgress().Bonus[0].Amount);
		Assert.False(dialog.btnFind.interactable);
		Assert.True(CatSkillOrderTopManager.GetInstance().btnsSell.activeSelf);

		CatSkillOrderTopManager.GetInstance().OnClickButtonSell();
		// Selling pays the 240 gold, takes both products and uses up the day's invite, which
		// leaves no current quest.
		RunUntil(() => UserData.instance.gold == gold + 240);
		Assert.Equal(0, Count(20, 2));
		Assert.Equal(0, vip.GetInviteRemain());
		Assert.Null(vip.GetCurrentQuestProgress());
		RunUntil(() => UserData.instance.GetActivePet(1).VipCustomerInviteToday == 0);
	}

	[Fact]
	public void VipCustomerIsSentAwayAndAHungryCatBringsNone()
	{
		LoadToPlayScene();
		InteractiveDialogHandler confirm = Dialog();
		CatOrders(false).OnClickCatSkillOrderButton();
		// A hungry cat opens the confirm dialog with the skill text instead of the VIP screen, and
		// the order board stays shown.
		Assert.Equal("cat_skill_button_content", confirm.contentText.text);
		Assert.True(OrderManager.instance.isShow());

		UserData.instance.send_FeedPet(UserData.instance.GetActivePet(1), 302, MoneyType.USE_GOLD);
		RunUntil(() => !PetController.instance.IsPetHungry(1));
		// The button is found in the scene because CatOrders was not kept as a variable here.
		Object.FindObjectOfType<OrderButtonCatHandler>().OnClickCatSkillOrderButton();
		CatSkillOrderManager vip = CatSkillOrderManager.GetInstance();
		CatDialog dialog = vip.catDialog.GetComponent<CatDialog>();
		RunUntil(() => dialog.scrollView.getAllChild().Count == 2);
		dialog.OnClickBtnFindCustomer();
		RunUntil(() => vip.GetCurrentQuestProgress() != null);

		CatSkillOrderTopManager.GetInstance().OnClickButtonCancel();
		// The cancel's confirm uses the dialog's yes button; the quest is cleared on the client at
		// once.
		confirm.yesBtn.onClick.Invoke();
		Assert.Null(vip.GetCurrentQuestProgress());
		Assert.True(dialog.btnFind.interactable);
		// Order 201 going back to created on the server marks the cancel as done; the invite is
		// given back and the 2 products are kept.
		RunUntil(() => UserData.instance.userOrderQuestData.Quest.DailyOrders.Exists(o => o.Id == 201 && o.Status == MsgQuestProgress.STATUS_CREATED));
		Assert.Equal(1, vip.GetInviteRemain());
		Assert.Equal(2, Count(20, 2));
	}

	[Fact]
	public void PenguinFishesWithARodBoughtForGold()
	{
		LoadToPlayScene();
		DogPlayHouseHandler room = FishingRoom();
		InteractiveDialogHandler dialog = Dialog();
		// The fish popup starts hidden, so the wait below sees it opened by the catch.
		dialog.fishPopUpContainer.SetActive(false);
		long gold = UserData.instance.gold;

		// the rod dragged onto the penguin: none held, so bought for its gold; the fish's kilos go to the fish store
		System.Array.Find(room.menuContainer.GetComponentsInChildren<CommonItemHandler>(), i => i.curData.Id == 601).OnPointerDown(null);
		// The static flag allows the drop on the pet to count as play.
		CommonItemHandler.canPlaypet = true;
		room.OnDropItemOnDog();
		RunUntil(() => dialog.fishPopUpContainer.activeSelf);
		Assert.Equal("3 kg", dialog.fishWeight.text);
		// The catch of 3 kg takes the store from 8 to 11, and the rod costs 30 gold.
		Assert.Equal(11, Count(17, 607));
		Assert.Equal(gold - 30, UserData.instance.gold);
	}

	[Fact]
	public void VipCustomerGetsTheMissingGoodsForDiamonds()
	{
		LoadToPlayScene();
		InteractiveDialogHandler confirm = Dialog();
		OrderButtonCatHandler button = CatOrders();
		// one of product 1 held; the customer the cat brings wants two
		UserData.instance.send_ShopBuy(40, 1, MoneyType.USE_DIAMOND);
		RunUntil(() => Count(20, 1) == 1);
		button.OnClickCatSkillOrderButton();
		CatSkillOrderManager vip = CatSkillOrderManager.GetInstance();
		CatDialog dialog = vip.catDialog.GetComponent<CatDialog>();
		// With product 1 held, the list has three entries, and product 1 is picked by its reward
		// item's type rather than by position.
		RunUntil(() => dialog.scrollView.getAllChild().Count == 3);
		CatSkillDialogItemHandler product1 = dialog.scrollView.getAllChild().Find(c => c.GetComponent<CatSkillDialogItemHandler>().pf_RewardItem.GetComponent<RewardItem>().type == 1).GetComponent<CatSkillDialogItemHandler>();
		product1.OnClickItem();
		dialog.OnClickBtnFindCustomer();
		RunUntil(() => vip.GetCurrentQuestProgress() != null);
		// The customer's bonus for product 1 is 80 gold.
		Assert.Equal(80, vip.GetCurrentQuestProgress().Bonus[0].Amount);
		long gold = UserData.instance.gold, diamond = UserData.instance.diamond;

		// the missing one bought with diamonds (OnConfirmFastDelivery), then the order sold
		CatSkillOrderTopManager.GetInstance().OnClickButtonSell();
		// Selling with one of the two products missing first asks to buy it: the price shown is 2
		// diamonds.
		Assert.Equal("2", confirm.okBtnText.text);
		confirm.okBtn.onClick.Invoke();
		RunUntil(() => UserData.instance.gold == gold + 80);
		Assert.Equal(diamond - 2, UserData.instance.diamond);
		// The held one goes into the order, so none is left, and the customer is gone.
		Assert.Equal(0, Count(20, 1));
		Assert.Null(vip.GetCurrentQuestProgress());
	}

	// the VIP screen shown again while its list still fills (the pet house synced): each product listed once
	[Fact]
	public void VipCustomerScreenShownAgainListsEachProductOnce()
	{
		LoadToPlayScene();
		CatOrders().OnClickCatSkillOrderButton();
		CatSkillOrderManager vip = CatSkillOrderManager.GetInstance();
		CatDialog dialog = vip.catDialog.GetComponent<CatDialog>();

		// The sync handler is called again while the list may still be filling.
		vip.HandleSyncDataPetHouse();
		Engine.RunFrames(20, 0.05f);
		// After 20 frames the list still holds exactly the two products, not a second copy of
		// them.
		Assert.Equal(2, dialog.scrollView.getAllChild().Count);
	}

	// the level-up screen (UIManager.levelup) and the play scene's parts its show, OK and close reach: the HUD's bars and
	// buttons, the change-pot screen it offers, the garden with its slots, the decor base; the bonus background's frame work is off
	static LevelUpControl LevelUpScreen()
	{
		Hud();
		Transform root = new GameObject("PlayScene", typeof(RectTransform)).transform, prefabs = new GameObject("prefabs").transform;
		// Both roots stay inactive until every reference is wired; then the scene's parts start
		// together.
		root.gameObject.SetActive(false);
		prefabs.gameObject.SetActive(false);
		Make<FocusController>(root, depth: 1).content.SetActive(false);
		PropertyController bars = Make<PropertyController>(root);
		foreach (GameObject go in new[] { bars.goGold, bars.goDiamond, bars.goExp, bars.goHappyExp }) go.AddComponent<Animation>();
		InterfaceHandler hud = Make<InterfaceHandler>(root, depth: 1);
		// The HUD's other screen scripts are passed to Drop before a new trophy panel is made for
		// it.
		Drop(hud.shopScript, hud.eventBonusDiamonScript, hud.stockScript, hud.trophyScript, hud.setttingScript, hud.questScript, hud.friendListScript,
			hud.dailyRewardScript, hud.helpNewScript, hud.gardenPotHintController);
		hud.trophyScript = Make<UITrophyControl>(hud.transform);
		hud.trophyScript.leaderboard.enabled = false;
		hud.btnItemInvite = Make<TicTacEvent>(hud.transform).gameObject;
		hud.btnItemInviteOutside = Make<TicTacEvent>(hud.transform).gameObject;
		// The change-pot button starts hidden, so the tests can show that a level reached turns it
		// on.
		hud.btnChangePot.SetActive(false);
		hud.enabled = false;
		Make<BonusBGHandler>(root, depth: 0).enabled = false;
		Make<DecorManager>(root, depth: 1).selectionDialog.SetActive(false);
		GardenManager garden = Make<GardenManager>(root, depth: 1);
		SlotHandler slot = Make<SlotHandler>(prefabs);
		slot.gameObject.AddComponent<BoxCollider2D>();
		slot.gameObject.AddComponent<Animation>();
		slot.goldStack.pickZoneScript.script = slot.goldStack;
		// Each slot's gold stack gets a coin template and its pick zone points back at the stack.
		slot.goldStack.prefabCoin = Coin(prefabs).gameObject;
		garden.slotPrefab = slot.gameObject;
		BGObjectsHandler bg = Make<BGObjectsHandler>(root, depth: 0);
		bg.dogContainer = Make<Transform>(bg.transform).gameObject;
		bg.catContainer = Make<Transform>(bg.transform).gameObject;
		bg.penguinContainer = Make<Transform>(bg.transform).gameObject;
		bg.enabled = false;
		UIManager ui = Make<UIManager>(root, depth: 0);
		ui.enabled = false;
		ui.notifyBtnTrophy = new GameObject("notifyBtnTrophy");
		ui.ChangePotControl = Make<ChangePotController>(root, depth: 1);
		// Every pot image on the change-pot screen gets an ItemHintController.
		foreach (Image pot in new[] { ui.ChangePotControl.ImagePotFrom, ui.ChangePotControl.ImagePotTo, ui.ChangePotControl.ImagePotInStorage, ui.ChangePotControl.ImagePotInGarden }) pot.gameObject.AddComponent<ItemHintController>();
		ui.ChangePotControl.gameObject.SetActive(false);
		LevelUpControl screen = ui.levelup = Make<LevelUpControl>(root, depth: 1);
		screen.pf_itemReward = Make<RewardItemControl>(prefabs).gameObject;
		screen.gameObject.SetActive(false);
		// Every SkeletonRenderer among the templates gets a new asset created in code.
		foreach (SkeletonRenderer anim in prefabs.GetComponentsInChildren<SkeletonRenderer>(true)) anim.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		root.gameObject.SetActive(true);
		// Two frames let the newly active parts run their start-up.
		Engine.RunFrames(2);
		return screen;
	}

	// level 6 reached: the server's new level comes with the indexer and readIndexer shows the screen (the exp is given by the
	// cheat GardenTests levels with too: the start player lacks 80 exp and no single play job gives that much)
	static LevelUpControl LevelReached(LevelUpControl screen = null)
	{
		// A screen already built can be passed in, so a test can check the state before level 6
		// and then reach it.
		screen = screen ?? LevelUpScreen();
		// The server accepts the cheat command only while this flag is set.
		GameServer.GameServerHost.HasCheat = true;
		UserData.instance.send_cheat("+level");
		// The helper returns only once the screen is shown and the pot-change offer has arrived,
		// since tests read both.
		RunUntil(() => screen.gameObject.activeSelf && UserData.instance.infoChangePot != null);
		return screen;
	}

	[Fact]
	public void LevelUpBonusIsTakenOnceAndItsPotChangeOffered()
	{
		LoadToPlayScene();
		LevelUpControl screen = LevelReached();
		Assert.True(LevelUpControl.isShow);
		Assert.Equal("6", screen.level.text);
		// Level 6 lists two rewards and the pot-change part of the screen.
		Assert.Equal(2, screen.container.GetComponentsInChildren<RewardItemControl>().Length);
		Assert.True(screen.containerChangePot.gameObject.activeSelf);
		Assert.True(Global.interfaceHandler.btnChangePot.activeSelf);
		long gold = UserData.instance.gold;

		screen.onClickOK();
		// The 150 gold is credited on the client as soon as OK is pressed, before the server
		// answers.
		Assert.Equal(gold + 150, UserData.instance.gold);
		RunUntil(() => UserData.instance.requestMessageListID.Count == 0 && UserData.instance.handleMessageList.Count == 0 && !screen.gameObject.activeSelf);
		Assert.Equal(6, UserData.instance.levelReceive);
		// Once the answer is handled, the received level is 6, the next level needs 150 exp, and
		// the screen is closed.
		Assert.Equal(150, UserData.instance.expNext);
		Assert.False(LevelUpControl.isShow);

		// No errors were logged for the first taking; the refusal below is expected to log one.
		Assert.Empty(errors);

		// the server gave it too, and gives it once: asked again, it refuses
		UserData.instance.send_getLevelBonus();
		UserData.instance.send_SyncDataOne(DataType.DATA_TYPE_INDEXER);
		RunUntil(() => UserData.instance.requestMessageListID.Count == 0 && UserData.instance.handleMessageList.Count == 0);
		// Asking again leaves the gold and the level as they were, and the client logs the
		// failure.
		Assert.Equal(gold + 150, UserData.instance.gold);
		Assert.Equal(6, UserData.instance.levelReceive);
		Assert.Contains(errors, e => e.Contains("handle_getLevelBonus fail"));
	}

	[Fact]
	public void LevelUpShareAsksAGuestToSignInAndPostsForAZaloPlayer()
	{
		LoadToPlayScene();
		LevelUpControl screen = LevelReached();
		ConnectSocialPanel panel = Make<ConnectSocialPanel>();
		foreach (GameObject go in new[] { panel.container, panel.panelConnecting, panel.panelSuccess, panel.panelFail, panel.chooseSnsTypeDialog }) go.SetActive(false);
		// the friend list the feed's reply closes, as its Start registers it (its frame work is not on show here)
		FriendListHandler friends = FriendListHandler.instance = Make<FriendListHandler>(depth: 0);
		friends.enabled = false;
		friends.container = new GameObject("friends");
		friends.container.SetActive(false);
		Engine.Step();
		List<string> log = new List<string>();
		// Every log message is kept, so the feed's request and reply can be found in the log.
		Application.logMessageReceived += (text, stack, type) => log.Add(text);

		// a guest: the share stops at the choice of network to sign in with; the bonus is not taken
		screen.onClickOKAndShare();
		Assert.True(panel.chooseSnsTypeDialog.activeSelf);
		Assert.True(screen.gameObject.activeSelf);
		// The guest's screen stays open and the received level stays 5.
		Assert.Equal(5, UserData.instance.levelReceive);

		// signed in to Zalo: the level goes to the wall (as a feed action too) and the bonus is taken
		Zalo.SetTestProfile("zalo-1", "Lan", "code-1");
		Zalo.getInstance().Login(null);
		try {
			long gold = UserData.instance.gold;
			screen.onClickOKAndShare();
			// The share button is disabled while the post is being sent.
			Assert.False(screen.btnShare.interactable);
			RunUntil(() => UserData.instance.requestMessageListID.Count == 0 && UserData.instance.handleMessageList.Count == 0 && !screen.gameObject.activeSelf);
			// The request goes out as the level-up feed for the signed-in user, and the reply
			// reports success.
			Assert.Contains(log, l => l.Contains("ZALO requestSNSFeed") && l.Contains("ZALO_FEED_LEVEL_UP") && l.Contains("request.UserZaloId:zalo-1"));
			Assert.Contains(log, l => l.Contains("ZALO_FEED_LEVEL_UP response.Result[0]:SUCCESS"));
			Assert.Equal(6, UserData.instance.levelReceive);
			// the level's gold and the day's wall post bonus, held alike by the client and the server
			long held = UserData.instance.gold;
			Assert.Equal(gold + 150 + 50, held);
			UserData.instance.send_SyncDataOne(DataType.DATA_TYPE_INDEXER);
			RunUntil(() => UserData.instance.requestMessageListID.Count == 0 && UserData.instance.handleMessageList.Count == 0);
			// The synced indexer leaves the gold unchanged, so the server counted the same 200 as
			// the client.
			Assert.Equal(held, UserData.instance.gold);
			Assert.Empty(errors);
		} finally {
			// The test profile is cleared and the user logged out even when an assertion fails, so
			// later tests start as a guest.
			Zalo.SetTestProfile(null, null, null);
			Zalo.getInstance().Logout();
		}
	}

	// the change-pot screen opened by the HUD's clock button; the HUD's frame code (not run here) keeps the time left, from the clock
	// that the offer started (InterfaceHandler.ShowChangePotClock)
	static ChangePotController OpenChangePot()
	{
		ChangePotController change = Global.UImanager.ChangePotControl;
		Global.interfaceHandler.remainTimeChangePot = (int)UserData.instance.infoChangePot.RemainTime;
		change.show();
		// The screen counts as open once it is shown and no request or reply is still pending.
		RunUntil(() => change.isShow && UserData.instance.requestMessageListID.Count == 0 && UserData.instance.handleMessageList.Count == 0);
		return change;
	}

	[Fact]
	public void LevelUpPotChangeTurnsAPotOfStorageOrGardenIntoTheNewOne()
	{
		LoadToPlayScene();
		LevelUpControl screen = LevelReached();
		// The offer turns pots into pot type 2, with a full time of 3600.
		Assert.Equal(2, UserData.instance.infoChangePot.NewPot.Type);
		Assert.Equal(3600, UserData.instance.infoChangePot.FullTime);
		screen.onClickOK();
		RunUntil(() => !screen.gameObject.activeSelf);

		// from the storage: one of its two pots 1 becomes a pot 2
		ChangePotController change = OpenChangePot();
		// The screen shows 2 pots in storage and 9 in the garden.
		Assert.Equal("2", change.textAmountInStorage.text);
		Assert.Equal("9", change.textAmountInGarden.text);
		change.onClickChooseInStorage();
		// Choosing the storage shows the transfer button.
		Assert.True(change.btnTransfer.gameObject.activeSelf);
		change.OnClickDoTransferPot();
		RunUntil(() => Count(5, 2) == 2);
		// Storage pots of type 1 go from 2 to 1.
		Assert.Equal(1, Count(5, 1));
		// The screen closes by itself after the transfer.
		RunUntil(() => !change.isShow, 20f);

		// from the garden: the first slot with a pot 1 gets the pot 2, its plant stays
		change = OpenChangePot();
		Assert.Equal("1", change.textAmountInStorage.text);
		// Slot 1 is read before the transfer, so the same slot can be checked after it.
		SlotHandler slot = GardenManager.instance.GetSlotHandler(1);
		change.onClickChooseInGarden();
		change.OnClickDoTransferPot();
		RunUntil(() => slot.GetPotId() == 2);
		Assert.True(slot.HavePlant());
		// The pot comes from the garden, so the storage count stays 1.
		Assert.Equal(1, Count(5, 1));
		RunUntil(() => !change.isShow, 20f);
		Assert.Empty(errors);
	}

	[Fact]
	public void LevelBonusAndPotChangeNeedTheLevelThePotAndTheTime()
	{
		LoadToPlayScene();
		LevelUpControl screen = LevelUpScreen();
		// level 5, its bonus taken: no bonus to take, and no level reached unlocks a pot
		UserData.instance.send_getLevelBonus();
		// Both requests are sent before one wait, which lets both replies be handled.
		UserData.instance.sendRequestLevelUpChangePotShow();
		RunUntil(() => UserData.instance.requestMessageListID.Count == 0 && UserData.instance.handleMessageList.Count == 0);
		Assert.Equal(5, UserData.instance.levelReceive);
		Assert.Contains(errors, e => e.Contains("handle_getLevelBonus fail"));
		// No offer arrives, so the HUD's change-pot button stays hidden.
		Assert.Null(UserData.instance.infoChangePot);
		Assert.False(Global.interfaceHandler.btnChangePot.activeSelf);

		// level 6 offers it; a slot with no pot 1 (slot 4 has none) is refused and the screen shows the offer again
		LevelReached(screen).onClickOK();
		RunUntil(() => !screen.gameObject.activeSelf);
		ChangePotController change = OpenChangePot();
		// The request is sent directly for slot 4, skipping the screen's own choice.
		UserData.instance.sendRequestLevelUpChangePot(true, 4);
		RunUntil(() => NotifyController.instance.container.activeSelf);
		Assert.Equal("fail", NotifyController.instance.messageText.text);
		Assert.False(GardenManager.instance.GetSlotHandler(4).HavePot());
		// The refused slot stays without a pot and the garden count stays 9.
		Assert.Equal("9", change.textAmountInGarden.text);

		// its time out (the HUD's clock at zero): the screen closes with a notice
		Global.interfaceHandler.remainTimeChangePot = 0;
		// Nothing else is needed: at zero time left the screen closes by itself.
		RunUntil(() => !change.isShow);
		Assert.Equal("change_pot_outoftime", NotifyController.instance.messageText.text);
	}
}
