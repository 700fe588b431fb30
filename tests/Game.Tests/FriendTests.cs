using System;
using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FriendTests : GameTest
{
	public FriendTests(Xunit.Abstractions.ITestOutputHelper output) : base(output)
	{
		// The friend lists live in a static and are cleared so friends from an earlier test do not
		// carry over.
		SNSFriendInfo.instance.ClearAllFriendsData();
	}

	public override void Dispose()
	{
		// the sign-in SDKs live in statics: back to a device that never signed in
		Zalo.SetTestProfile(null, null, null);
		Zalo.getInstance().Logout();
		FBManager.SetTestProfile(null, null, null);
		FBManager.getInstance().Logout();
		// The friend lists are cleared on the way out as well as in the constructor.
		SNSFriendInfo.instance.ClearAllFriendsData();
		base.Dispose();
	}

	[Fact]
	public void SearchStrangersListsOtherPlayers()
	{
		LoadToPlayScene();
		using OtherPlayer other = new OtherPlayer(server.TcpPort);
		SoundManager sound = Make<SoundManager>();
		UpgradePotBtnHandler up = Make<UpgradePotBtnHandler>();
		FocusController focus = Make<FocusController>();
		InterfaceHandler hud = Make<InterfaceHandler>();
		FriendStrangerListPanel panel = Make<FriendStrangerListPanel>();
		Engine.RunFrames(2);
		hud.tBtnEffect.gameObject.SetActive(false);
		// Both are hidden first, so being shown afterwards is what the search did.
		panel.mainContainer.SetActive(false);
		hud.onClickSearchOther();
		RunUntil(() => panel.isShow);
		Assert.True(panel.mainContainer.activeSelf);
		Assert.Contains(SNSFriendInfo.instance.NeighborStrangerList, f => f.userGameInfo.UserId == other.Id);
		// One stranger search is left after this one.
		Assert.Equal(1, UserData.instance.remainFindStranger);
	}

	// the play scene's objects that a visit and the return home go through
	InterfaceHandler hud;
	GardenManager garden;
	BGObjectsHandler bg;
	FriendListPanel friendPanel;
	FriendStrangerListPanel strangerPanel;
	MailPanelHandler mail;

	void PlayScene()
	{
		LoadToPlayScene();
		PlayGarden scene = BuildGarden();
		hud = scene.menu;
		garden = scene.garden;
		bg = scene.bg;
		friendPanel = scene.friends;
		strangerPanel = scene.strangers;
		mail = scene.mail;
	}

	// KimChi, the neighbour every player has, visited from the friend list (no other friends: VisitAnyFriend goes to her)
	void VisitKimChi()
	{
		PlayScene();
		FriendListPanel.instance.VisitAnyFriend();
		// Both conditions are needed: being in the friend's garden is not enough while its slots
		// are still loading.
		RunUntil(() => UserData.s_isInFriendGarden && !UserData.instance.isLoadingFriend);
	}

	// a slot of the friend's garden (or of one's own) whose plant is as asked
	SlotHandler FriendSlot(Predicate<MsgGardenPlant> plant)
	{
		// Slots with no plant or a plant id of 0 never match.
		return Array.Find(garden.FriendGardenContainer.GetComponentsInChildren<SlotHandler>(), s => s.slotData.Plant != null && s.slotData.Plant.Id > 0 && plant(s.slotData.Plant));
	}

	static bool Growing(MsgGardenPlant p)
	{
		// The status must lie strictly between STATUS_GROWING_BUD and STATUS_RIPEN, with no worm
		// on the plant.
		return p.Status > PlantStatus.STATUS_GROWING_BUD && p.Status < PlantStatus.STATUS_RIPEN && p.PestHealth == 0;
	}

	static string Notice()
	{
		// Returns null while no notice shows, so a test can wait for one.
		return NotifyController.instance.container.activeSelf ? NotifyController.instance.messageText.text : null;
	}

	[Fact]
	public void VisitKimChiAndReturnHome()
	{
		VisitKimChi();
		Assert.Equal("KimChi", UserData.instance.currentFriendGameID);
		Assert.True(garden.FriendGardenContainer.gameObject.activeSelf);
		Assert.False(garden.UserGardenContainer.gameObject.activeSelf);
		Func<MsgGardenSlot, string> plant = s => s.Pos + ":" + (s.Plant?.Id ?? 0);
		// The neighbour's garden holds plants with the same ids at the same positions as the
		// player's own.
		Assert.Equal(UserData.instance.userGarden.Slots.FindAll(s => s.Plant?.Id > 0).ConvertAll(x => plant(x)), garden.friendGarden.Slots.FindAll(s => s.Plant?.Id > 0).ConvertAll(x => plant(x)));
		Assert.NotNull(FriendSlot(p => p.Status == PlantStatus.STATUS_RIPEN));
		Assert.Equal("KimChi", Global.friendHudProperties.displayName.text);
		Assert.Equal(UserData.instance.level.ToString(), Global.friendHudProperties.txtLevel.text);
		Assert.True(hud.BtnHome.activeSelf);
		// The shop button is hidden while visiting and comes back after returning home.
		Assert.False(hud.BtnShop.activeSelf);
		Global.friendHudProperties.ReturnHome();
		RunUntil(() => !UserData.s_isInFriendGarden && garden.UserGardenContainer.gameObject.activeSelf);
		Assert.Equal(UserData.instance.userGameID, UserData.instance.currentFriendGameID);
		Assert.False(garden.FriendGardenContainer.gameObject.activeSelf);
		Assert.False(hud.BtnHome.activeSelf);
		Assert.True(hud.BtnShop.activeSelf);
	}

	[Fact]
	public void VisitOfAnUnknownPlayerStaysHome()
	{
		PlayScene();
		UserData.instance.send_visitFriend("123", 0);
		// The loading frame shows within the call and goes away with no visit made.
		Assert.True(InteractiveDialogHandler.instance.loadingFrameObj.activeSelf);
		RunUntil(() => !InteractiveDialogHandler.instance.loadingFrameObj.activeSelf);
		Assert.False(UserData.s_isInFriendGarden);
		Assert.True(garden.UserGardenContainer.gameObject.activeSelf);
	}

	[Fact]
	public void StealGoldLayWormSprayAndCatchBugInKimChisGarden()
	{
		VisitKimChi();
		UserData user = UserData.instance;
		long gold = user.gold;
		SlotHandler coins = FriendSlot(p => Growing(p) && p.GoldDropTotal > 0);
		user.requestFriendGold(coins.slotData.Pos, 1);
		RunUntil(() => user.gold > gold);
		// One coin is stolen: GoldDropStolen becomes 1 and gold rises by one DropCoinValue.
		Assert.Equal(1, coins.slotData.Plant.GoldDropStolen);
		Assert.Equal(gold + coins.slotData.Plant.DropCoinValue, user.gold);

		SlotHandler growing = FriendSlot(Growing);
		MsgGardenSlot before = growing.slotData;
		growing.LayingPest();
		// The worm leaves storage within the call, before any reply, and the count stays the same
		// after it.
		Assert.Equal(1, user.getItemCount(15, 1));
		// The reply replaces slotData, so the wait compares references.
		RunUntil(() => growing.slotData != before);
		Assert.Equal(1, growing.slotData.Plant.PestHealth);
		Assert.Equal(1, user.getItemCount(15, 1));

		// This must be another plant with a worm, not the one just laid.
		SlotHandler pest = FriendSlot(p => p.PestHealth > 0 && p != growing.slotData.Plant);
		// The touch is sent through SendMessage so OnMouseDown runs as it would on a click.
		pest.pestScript.SendMessage("OnMouseDown");
		RunUntil(() => pest.slotData.Plant.PestHealth == 0);
		Assert.Equal(0, pest.slotData.Plant.PestId);

		SlotHandler bug = FriendSlot(p => p.BugId > 0);
		long bugs = user.getItemCount(14, 1);
		bug.ladybugScript.SendMessage("OnMouseDown");
		RunUntil(() => user.getItemCount(14, 1) > bugs);
		Assert.Equal(0, bug.slotData.Plant.BugId);
		Assert.Equal(bugs + 1, user.getItemCount(14, 1));
	}

	[Fact]
	public void NoCoinsLeftAndARipePlantTakeNoWorm()
	{
		VisitKimChi();
		UserData user = UserData.instance;
		SlotHandler coins = FriendSlot(p => Growing(p) && p.GoldDropTotal > 0);
		long gold = user.gold;
		// The loop steals until a notice shows, at most 10 times; each try waits for the notice or
		// for the stolen count to pass i.
		for (int i = 0; i < 10 && Notice() == null; i++) {
			user.requestFriendGold(coins.slotData.Pos, 1);
			Engine.RunUntil(() => Notice() != null || coins.slotData.Plant.GoldDropStolen > i, 10f);
		}
		Assert.Equal(ResourceManager.getText("all_coins_gone", Languages.Package.INGAME), Notice());
		// Gold rose by one coin value for each steal that went through.
		Assert.Equal(gold + coins.slotData.Plant.DropCoinValue * coins.slotData.Plant.GoldDropStolen, user.gold);

		FriendSlot(p => p.Status == PlantStatus.STATUS_RIPEN).LayingPest();
		Assert.Equal(ResourceManager.getText("can_not_lay_pest_too_old", Languages.Package.INGAME, Languages.Lang.NONE), Notice());
		// The refused lay keeps both worms in storage.
		Assert.Equal(2, user.getItemCount(15, 1));
	}

	// each friend's chest opens once: KimChi's the first of the day free, another player's for the gold price the scene sets
	[Fact]
	public void FriendsChestOpensFreeThenForGold()
	{
		VisitKimChi();
		using OtherPlayer other = new OtherPlayer(server.TcpPort);
		UserData user = UserData.instance;
		PopUpUnlockChestHandler chest = Global.unlockChestHandler;
		Assert.True(chest.container.activeSelf);
		long gold = user.gold, seeds = user.getItemCount(9, 2);
		chest.OnClickFree();
		// The free chest gives 2 seeds of (9, 2) and 50 gold.
		RunUntil(() => user.getItemCount(9, 2) == seeds + 2);
		Assert.Equal(gold + 50, user.gold);
		Assert.False(chest.container.activeSelf);
		// the opened chest goes away after its animation (its HideChest would cancel the next chest's gifts)
		RunUntil(() => !BGObjectsHandler.instance.chestBtn.activeSelf);

		user.send_visitFriend(other.Id);
		RunUntil(() => user.currentFriendGameID == other.Id && !user.isLoadingFriend && chest.container.activeSelf);
		// At a price of 200 plus the chest's 50, gold ends at gold + 50 - 200 + 50.
		chest.priceGold = 200;
		chest.OnClickGold();
		RunUntil(() => user.getItemCount(9, 2) == seeds + 4);
		Assert.Equal(gold + 50 - 200 + 50, user.gold);
	}

	// a touch on the seed of a player visited from the strangers' list waters it: his slot grows on the server, my own garden's
	// seed stays a seed
	[Fact]
	public void WaterAFriendsSeedByTouch()
	{
		PlayScene();
		using OtherPlayer other = new OtherPlayer(server.TcpPort);
		UserData user = UserData.instance;
		user.send_visitFriend(other.Id, 0, true);
		RunUntil(() => user.currentFriendGameID == other.Id && !user.isLoadingFriend);
		SlotHandler seed = FriendSlot(p => p.Status == PlantStatus.STATUS_SEED);
		int pos = seed.slotData.Pos;
		Global.focus.seedFinger = null;
		// Hidden first, so its being active after the touch shows the touch started it.
		seed.wateringAnim.gameObject.SetActive(false);
		seed.onClick();
		Assert.True(seed.wateringAnim.gameObject.activeSelf);
		RunUntil(() => !seed.wateringAnim.gameObject.activeSelf);
		// Both queues must be empty, so the water request has been answered before the other
		// player reads the slot.
		RunUntil(() => user.requestMessageListID.Count == 0 && user.handleMessageList.Count == 0);
		// The slot is read from the server through the other player's own connection.
		MsgGardenPlant his = other.Send<RequestLoadGardenSlot, ResponseLoadGardenSlot>(CommandId.LOAD_GARDEN_SLOT, new RequestLoadGardenSlot { SlotIds = { pos } }).Slots[0].Plant;
		Assert.Equal(PlantStatus.STATUS_GROWING_BUD, his.Status);
		Assert.Equal(PlantStatus.STATUS_SEED, garden.GetSlotHandler(pos).slotData.Plant.Status);
		// The visited slot holds the server's watering time.
		Assert.Equal(his.TimeWater, seed.slotData.Plant.TimeWater);
	}

	static MsgMail Ask(string to, int cat, int type)
	{
		MsgMail m = new MsgMail { ReceiverId = to, MailText = "help" };
		m.MList.Add(new MsgItem { Category = cat, Type = type, Amount = 1 });
		return m;
	}

	// the mail panel's buttons (each mail item's accept and send)
	void Click(string method, params object[] args)
	{
		// These handlers are non-public, so they are called by reflection.
		typeof(MailPanelHandler).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(mail, args);
	}

	// I ask a friend for a seed, he sends it (the mail push brings it to my box) and asks me for a fertilizer; I accept and send back
	[Fact]
	public void AskHelpThenAcceptAGiftMailAndSendARequestBack()
	{
		PlayScene();
		using OtherPlayer other = new OtherPlayer(server.TcpPort);
		UserData user = UserData.instance;
		MailManager box = UserData.s_mailManager;
		user.send_MailBoxAsk(new List<MsgMail> { Ask(other.Id, 9, 1) });
		RunUntil(() => Notice() == ResourceManager.getText("send_request_success", Languages.Package.INGAME));

		ResponseUserMailBox his = other.Send<RequestUserMailBox, ResponseUserMailBox>(CommandId.MAIL_BOX, new RequestUserMailBox());
		Assert.Equal(Defines.Mail.MAIL_TYPE_REQUEST, Assert.Single(his.Mail).Type);
		// He answers my request by sending the seed, then uses ASK_HELP to ask me for (7, 1).
		other.Send<RequestUserMail, ResponseUserMail>(CommandId.MAIL_SEND, new RequestUserMail { ListMailId = { his.Mail[0].MailId } });
		other.Send<RequestHelpFromFriend, RequestHelpFromFriend>(CommandId.ASK_HELP, new RequestHelpFromFriend { Mail = { Ask(user.userGameID, 7, 1) } });
		// Both mails arrive by push and unread: his gift and his request.
		RunUntil(() => box.displayMailList.Count == 2 && box.GetUnreadMailIds().Count == 2);
		mail.ShowTab(MailPanelHandler.TAB_ID.MESSAGE_TAB);
		// Opening the message tab marks both mails read.
		RunUntil(() => box.GetUnreadMailIds().Count == 0 && box.displayMailList.Count == 2);

		DisplayMailItem gift = box.displayMailList.Find(d => d.getGroupType() == Defines.Mail.MAIL_TYPE_GIFT);
		long seeds = user.getItemCount(9, 1);
		Click("onClickAccept", gift, mail.gameObject);
		// Accepting removes the gift mail, leaving only his request.
		RunUntil(() => box.displayMailList.Count == 1);
		Assert.Equal(seeds + 1, user.getItemCount(9, 1));

		Click("onClickSend", box.displayMailList[0]);
		RunUntil(() => box.displayMailList.Count == 0);
		his = other.Send<RequestUserMailBox, ResponseUserMailBox>(CommandId.MAIL_BOX, new RequestUserMailBox());
		Assert.Equal(7, Assert.Single(his.Mail).MList[0].Category);
	}

	// my gift box screen: the first box touched offers the hire and is hired for gold; a friend puts two seeds in it (the mail push
	// reloads my boxes), a touch takes them; he puts two more, the box's reject button throws them away and the box stays hired
	[Fact]
	public void GiftBoxesHiredAcceptedAndRejectedByTouch()
	{
		PlayScene();
		using OtherPlayer other = new OtherPlayer(server.TcpPort);
		FriendGiftboxesHandler gifts = GiftBoxScreen();
		UserData user = UserData.instance;
		user.requestUserGiftboxesInfo();
		// The hire info lists my two boxes.
		RunUntil(() => bg.userHireGiftInfo != null && bg.userHireGiftInfo.Count == 2);
		bg.OnClickGiftBox();
		// These are my own boxes, so the friend part of the screen stays hidden.
		Assert.False(gifts.friendObj.activeSelf);
		GiftboxHandler box = gifts.giftBoxes[0].GetComponent<GiftboxHandler>();
		long gold = user.gold, seeds = user.getItemCount(9, 1);
		box.OnClickBox();
		Assert.True(gifts.popUpHireBox.activeSelf);
		gifts.OnHire(0);
		// The hire costs 100 gold, and the popup closes with the reply.
		RunUntil(() => user.gold == gold - 100 && !gifts.popUpHireBox.activeSelf);
		Assert.True(box.hiredObj.activeSelf);
		// a hired, empty box: a touch asks nothing
		box.OnClickBox();
		Assert.False(gifts.popUpHireBox.activeSelf);
		Assert.Empty(user.requestMessageListID);

		MsgGiftVisitConst gift = new MsgGiftVisitConst { GiftId = 1, Gift = new MsgItem { Category = 9, Type = 1, Amount = 2 } };
		// The same put is made twice: first a touch on the box takes it, then reject throws it
		// away.
		foreach (Action touch in new Action[] { box.OnClickBox, box.OnClickReject }) {
			ResponseGiftFriend put = other.Send<RequestGiftFriend, ResponseGiftFriend>(CommandId.GIFT_FRIEND, new RequestGiftFriend { FriendId = user.userGameID, GiftsList = { gift } });
			Assert.Equal(ResponseCode.SUCCESS, put.Result);
			RunUntil(() => bg.userGiftboxInfo.GBox.Exists(b => b.GiftId == 1 && b.MGift?.Amount == 2));
			bg.OnClickGiftBox();
			Assert.True(box.giftObj.activeSelf);
			touch();
			RunUntil(() => !box.giftObj.activeSelf);
		}
		Assert.True(box.hiredObj.activeSelf);
		Assert.Null(bg.userGiftboxInfo.GBox.Find(b => b.GiftId == 1).MGift);
		// Only the first two seeds reached storage.
		Assert.Equal(seeds + 2, user.getItemCount(9, 1));
	}

	// the gift box screen as the scene holds it: two boxes of mine and two of the visited friend's, the list of gifts to give
	FriendGiftboxesHandler GiftBoxScreen()
	{
		Make<UIManager>(depth: 0).enabled = false;
		FriendGiftboxesHandler gifts = Make<FriendGiftboxesHandler>(n: 2, depth: 1);
		gifts.gameObject.SetActive(false);
		Drop(gifts.scrollView);
		gifts.scrollView = Scroll(gifts.transform);
		gifts.prefabItem = Make<ItemHandler>(gifts.transform).gameObject;
		for (int i = 0; i < gifts.giftBoxes.Length; i++) {
			gifts.giftBoxes[i] = Make<GiftboxHandler>(gifts.transform).gameObject;
			gifts.friendGiftBoxes[i] = Make<GiftboxHandler>(gifts.transform).gameObject;
			gifts.friendGiftBoxes[i].AddComponent<BoxCollider2D>();
		}
		gifts.gameObject.SetActive(true);
		Engine.RunFrames(1);
		return gifts;
	}

	// visiting a friend with a hired box: the gift list shows my seeds; two of them dragged onto his box leave my storage and fill it
	[Fact]
	public void GiveAGiftInAFriendsBoxWhileVisiting()
	{
		PlayScene();
		using OtherPlayer other = new OtherPlayer(server.TcpPort);
		ResponseGiftBox his = other.Send<RequestGiftBox, ResponseGiftBox>(CommandId.GIFT_BOX, new RequestGiftBox());
		// He hires his box 1 at the first listed price, so there is a box to give into.
		other.Send<RequestHireGiftBox, ResponseHireGiftBox>(CommandId.HIRE_GIFT_BOX, new RequestHireGiftBox { GiftId = 1, HirePrice = his.HirePriceList[0] });
		FriendGiftboxesHandler gifts = GiftBoxScreen();
		UserData user = UserData.instance;
		user.send_visitFriend(other.Id);
		RunUntil(() => user.currentFriendGameID == other.Id && !user.isLoadingFriend);
		bg.OnClickGiftBox();
		// While visiting, my own part of the screen stays hidden.
		Assert.False(gifts.userObj.activeSelf);
		GiftboxHandler box = gifts.friendGiftBoxes[0].GetComponent<GiftboxHandler>();
		Assert.False(box.giftObj.activeSelf);
		ItemHandler seed = null;
		// The gift list fills after a reply; the assignment inside the wait keeps the seed item
		// found.
		RunUntil(() => (seed = Array.Find(gifts.scrollView.container_item.GetComponentsInChildren<ItemHandler>(true), i => i.itemCat == 9 && i.itemType == 1)) != null);
		long seeds = user.getItemCount(9, 1);
		Assert.Equal(seeds, seed.itemAmount);
		// A press on the seed and a release on the drop handler make the drag onto his box; 2
		// seeds are given.
		seed.OnPointerDown(null);
		Make<FriendGiftboxEventHandler>().OnPointerUp(null);
		RunUntil(() => user.getItemCount(9, 1) == seeds - 2);
		Assert.True(box.giftObj.activeSelf);
		Assert.Equal(seeds - 2, seed.itemAmount);
		Assert.True(gifts.TextAlreadyGift.activeSelf);
		his = other.Send<RequestGiftBox, ResponseGiftBox>(CommandId.GIFT_BOX, new RequestGiftBox());
		Assert.Equal(2, his.GiftBox.GBox.Find(b => b.GiftId == 1).MGift.Amount);
	}

	// a friend's worm and watering show in my garden; his watering takes only a seed that needs water
	[Fact]
	public void AFriendsWormAndWateringShowInMyGarden()
	{
		PlayScene();
		using OtherPlayer other = new OtherPlayer(server.TcpPort);
		List<MsgGardenSlot> slots = UserData.instance.userGarden.Slots;
		int pos = slots.Find(s => s.Plant != null && s.Plant.Id > 0 && Growing(s.Plant)).Pos;
		ResponseFriendPutWorm put = other.Send<RequestFriendPutWorm, ResponseFriendPutWorm>(CommandId.FRIEND_PUT_WORM,
			new RequestFriendPutWorm { FriendId = UserData.instance.userGameID, SlotId = pos });
		// He puts a worm on one of my growing plants through his own connection.
		Assert.Equal(FriendActionResult.FRIEND_ACTION_RESULT_SUCCESS, put.ActionResult);
		RunUntil(() => garden.GetSlotHandler(pos).slotData.Plant.PestHealth == 1);
		Assert.Equal(1, garden.GetSlotHandler(pos).slotData.Plant.PestId);

		int seed = slots.Find(s => s.Plant?.Status == PlantStatus.STATUS_SEED).Pos;
		Func<int, ResponseCode> water = at => other.Send<RequestFriendWaterPlant, ResponseFriendWaterPlant>(CommandId.FRIEND_WATER_PLANT,
			new RequestFriendWaterPlant { FriendId = UserData.instance.userGameID, SlotId = at }).Result;
		// Watering works once on a seed; the same seed again and a growing plant are both refused.
		Assert.Equal(ResponseCode.SUCCESS, water(seed));
		Assert.Equal(ResponseCode.ERROR_GARDEN_PLANT_INVALID_STATUS, water(seed));
		Assert.Equal(ResponseCode.ERROR_GARDEN_PLANT_INVALID_STATUS, water(pos));
		RunUntil(() => garden.GetSlotHandler(seed).slotData.Plant.Status == PlantStatus.STATUS_GROWING_BUD);
	}

	// the invite / share list the scene holds (friend items with their check mark), the friends' and the neighbours' tabs
	FriendListHandler InviteList()
	{
		Make<UIManager>(depth: 0).enabled = false;
		Transform root = new GameObject("InviteList", typeof(RectTransform)).transform;
		root.gameObject.SetActive(false);
		FriendListHandler list = Make<FriendListHandler>(root, depth: 1);
		Drop(list.scrollViewFriends, list.scrollViewNeighbors);
		list.scrollViewFriends = Scroll(list.transform);
		list.scrollViewNeighbors = Scroll(list.transform);
		list.friendsBtn.gameObject.AddComponent<Image>(); list.neighborsBtn.gameObject.AddComponent<Image>();
		list.friendObject = Make<FriendSnsInfo>(root).gameObject;
		list.friendObject.AddComponent<Button>();
		GameObject check = new GameObject("IconCheckSelected", typeof(RectTransform));
		check.transform.SetParent(list.friendObject.transform, false);
		check.SetActive(false);
		list.container.SetActive(false);
		root.gameObject.SetActive(true);
		Engine.RunFrames(1);
		return list;
	}

	// Zalo friends who do not play yet, as the Zalo SDK lists them
	static SNSFriendInfoDetail[] ZaloFriends(params string[] ids)
	{
		return Array.ConvertAll(ids, id => {
			// Each friend goes into both the not-in-game list and its dictionary, under its id.
			SNSFriendInfoDetail f = new SNSFriendInfoDetail(SNSFriendInfo.SNS_ZALO, id, id, null, false);
			SNSFriendInfo.instance.NotIngameFriendList.Add(f);
			SNSFriendInfo.instance.NotIngameFriendDict[id] = f;
			return f;
		});
	}

	static void SignInZalo()
	{
		Zalo.SetTestProfile("zalo-1", "Lan", "code-1");
		Zalo.getInstance().Login(null);
	}

	// the friend list's invite button: one of two Zalo friends checked and invited; the reply closes the list, that friend counts
	// one invite today and the list shows only the other
	[Fact]
	public void InviteAZaloFriendFromTheFriendList()
	{
		PlayScene();
		FriendListHandler list = InviteList();
		SignInZalo();
		SNSFriendInfoDetail[] zalo = ZaloFriends("zalo-a", "zalo-b");
		friendPanel.onClickAddFriend();
		Assert.True(list.container.activeSelf);
		RunUntil(() => list.scrollViewFriends.Allchilds.Count == 2);
		// Items are named by friend id, and only zalo-a is checked.
		list.scrollViewFriends.Allchilds.Find(c => c.name == "zalo-a").GetComponent<Button>().onClick.Invoke();
		list.sendRequests();
		RunUntil(() => !list.container.activeSelf);
		Assert.Equal(1, zalo[0].m_iSendInvite);
		Assert.Equal(0, zalo[1].m_iSendInvite);
		// the event's invite for an item (its screen is not in the repo: the panel's call with the item): the mails go out after the reply
		UserData user = UserData.instance;
		friendPanel.onClickAddFriend(new MsgItem { Category = 9, Type = 1, Amount = 1 }, ActionType.EVENT_INVITE_GET_ITEM);
		// zalo-a, invited today, is no longer listed.
		RunUntil(() => list.scrollViewFriends.Allchilds.Count == 1);
		Assert.Equal("zalo-b", list.scrollViewFriends.Allchilds[0].name);
		list.selectAll();
		list.sendRequests();
		RunUntil(() => !list.container.activeSelf && user.requestMessageListID.Count == 0 && user.handleMessageList.Count == 0);
		Assert.Equal(ResourceManager.getText("invite_friend_rescue_dog_success", Languages.Package.INGAME), Notice());
		Assert.Equal(1, zalo[1].m_iSendInvite);
	}

	// out of fertilizer: the quick get's ask button, the neighbours' tab, a Zalo neighbour who plays here checked and asked;
	// his mail asks for the amount the quick get offers
	[Fact]
	public void AskANeighbourForAnItem()
	{
		PlayScene();
		using OtherPlayer other = new OtherPlayer(server.TcpPort);
		FriendListHandler list = InviteList();
		QuickGetItemHandler quick = Make<QuickGetItemHandler>();
		quick.descText.AddComponent<Text>();
		SignInZalo();
		UserData user = UserData.instance;
		user.send_RequestFriendsInfo(new List<MsgUserAvatar> { new MsgUserAvatar { UserId = other.Id, SnsId = "zalo-f", AccountType = AccountType.ZALO } }, true);
		RunUntil(() => SNSFriendInfo.instance.NeighborList.Count == 1);
		quick.Show(13, 1);
		// The quick get offers 2 of (13, 1), and the mail must ask for the same amount.
		Assert.Equal("x2", quick.askFriendNum.text);
		quick.OnClickAskFriend();
		list.changeTabNeighbor();
		RunUntil(() => list.scrollViewNeighbors.Allchilds.Count == 1);
		list.scrollViewNeighbors.Allchilds[0].GetComponent<Button>().onClick.Invoke();
		list.sendRequests();
		RunUntil(() => !list.container.activeSelf && user.requestMessageListID.Count == 0 && user.handleMessageList.Count == 0);
		MsgMail mail = Assert.Single(other.Send<RequestUserMailBox, ResponseUserMailBox>(CommandId.MAIL_BOX, new RequestUserMailBox()).Mail);
		MsgItem asked = Assert.Single(mail.MList);
		Assert.Equal(new long[] { 13, 1, 2 }, new long[] { asked.Category, asked.Type, asked.Amount });
	}

	// a Zalo neighbour at Jenny's level and exp comes first in the friend list: Jenny moves beside him in the first row
	[Fact]
	public void ANeighbourSortedBeforeJennyPutsHerBesideHim()
	{
		PlayScene();
		using OtherPlayer other = new OtherPlayer(server.TcpPort);
		SignInZalo();
		UserData.instance.send_RequestFriendsInfo(new List<MsgUserAvatar> { new MsgUserAvatar { UserId = other.Id, SnsId = "zalo-f", AccountType = AccountType.ZALO } }, true);
		ScrollViewController list = friendPanel.scrollViewNeighbors;
		RunUntil(() => list.Allchilds.Count == 2 && list.Allchilds[0].name == other.Id);
		// The second item sits one gap_item_x to the right of the first, on the same row.
		Assert.Equal(list.Allchilds[0].anchoredPosition + new Vector2(list.gap_item_x, 0), list.Allchilds[1].anchoredPosition);
	}

	// not signed in to Zalo or Facebook: the invite and the photo buttons ask to sign in first, nothing is sent
	[Fact]
	public void InviteAndPhotoWithoutSignInAskToSignIn()
	{
		PlayScene();
		FriendListHandler list = InviteList();
		ConnectSocialPanel sns = Make<ConnectSocialPanel>();
		// Hidden first, so its showing is what the click did.
		sns.chooseSnsTypeDialog.SetActive(false);
		friendPanel.cPanelFB = sns;
		// This waits out the scene's startup requests, so the empty queue at the end belongs to
		// this test.
		RunUntil(() => UserData.instance.requestMessageListID.Count == 0);
		friendPanel.onClickAddFriend();
		Assert.True(sns.chooseSnsTypeDialog.activeSelf);
		Assert.False(list.container.activeSelf);
		sns.chooseSnsTypeDialog.SetActive(false);
		friendPanel.onTakeScreenShot();
		Assert.True(sns.chooseSnsTypeDialog.activeSelf);
		Assert.Empty(UserData.instance.requestMessageListID);
	}

	// the dog level-up popup's share: the feed dialog posted on the Zalo wall, then on Facebook (posted once the publish permission
	// is given); each network's first feed of the day gives the feed bonus, a second Zalo feed nothing
	[Fact]
	public void ShareToTheZaloAndFacebookWallsGivesTheFeedBonusOnceADay()
	{
		PlayScene();
		InviteList();
		SignInZalo();
		FBManager.SetTestProfile("fb-1", "Minh", "token-1");
		FBManager.getInstance().Login(null);
		InteractiveDialogHandler dialog = InteractiveDialogHandler.instance;
		UserData user = UserData.instance;
		long gold = user.gold;
		dialog.OnClickSharePopUpDogLevelUp();
		Assert.True(dialog.containerShare.activeSelf);
		dialog.OnPostOnWallZalo();
		// The Zalo feed bonus is 50 gold.
		RunUntil(() => user.gold == gold + 50 && !dialog.containerShare.activeSelf);

		dialog.OnClickSharePopUpDogLevelUp();
		dialog.OnPostOnWallFacebook();
		// The Facebook post goes out only once the publish permission is given, and it brings
		// another 50.
		RunUntil(() => FBManager.isPublishPermissionGranted && user.gold == gold + 100);

		dialog.OnClickSharePopUpDogLevelUp();
		dialog.OnPostOnWallZalo();
		// Empty queues mean the request was answered; it gave nothing.
		RunUntil(() => user.requestMessageListID.Count == 0 && user.handleMessageList.Count == 0);
		Assert.Equal(gold + 100, user.gold);
	}

	// the friend list's photo button: the photo screen shows with the HUD hidden; shared, the HUD is back with the day's photo bonus;
	// a second photo the same day is counted no more
	[Fact]
	public void SharedPhotoGivesItsBonusOnceADay()
	{
		PlayScene();
		InviteList();
		UIManager ui = UIManager.instance;
		// A HUD object, so that hiding and showing it can be checked.
		ui.hud = Make<Image>().gameObject;
		ui.takeScreenshot = Make<TakeScreenShotControl>();
		ui.takeScreenshot.panel.SetActive(false);
		Make<BirdsBankHandler>(depth: 0).enabled = false;
		Make<NotifySystemScript>();
		SignInZalo();
		UserData user = UserData.instance;
		long gold = user.gold;
		friendPanel.onTakeScreenShot();
		RunUntil(() => ui.takeScreenshot.panel.activeSelf);
		Assert.False(ui.hud.activeSelf);
		Assert.False(friendPanel.gameObject.activeSelf);
		ui.takeScreenshot.onClickShare();
		// The HUD and the friend panel come back within the share call; the bonus comes only with
		// the reply.
		Assert.True(ui.hud.activeSelf);
		Assert.True(friendPanel.gameObject.activeSelf);
		// The photo bonus is 100 gold.
		RunUntil(() => user.gold == gold + 100);

		friendPanel.onTakeScreenShot();
		RunUntil(() => ui.takeScreenshot.panel.activeSelf);
		ui.takeScreenshot.onClickShare();
		RunUntil(() => user.requestMessageListID.Count == 0 && user.handleMessageList.Count == 0);
		Assert.Equal(gold + 100, user.gold);
	}
}
