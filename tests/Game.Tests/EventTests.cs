/*
 * Drives the play scene's event screens through the handlers their buttons call and checks both
 * the items the server grants and what the HUD shows. PlayScene builds an inactive tree of
 * managers, wires prefabs and cross references, and only then activates the root, so each
 * component wakes with its fields already set. Tests open a screen, fire a click, wait with
 * RunUntil for a visible change and compare item counts read through Count. They then repeat or
 * force a request the server refuses and wait a fixed time with RunFor to show that nothing
 * changed. Each test ends by asserting that no errors were logged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Farm;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

// the events: each job from the handler its screen's button calls, the server stand-in running its events (EventsOn)
public class EventTests : GameTest
{
	public EventTests(ITestOutputHelper output) : base(output) { }

	Transform root, prefabs;
	InterfaceHandler hud;
	UIEventCollectManager events;

	// the play scene's HUD and the objects the event screens and their replies reach, wired before they wake
	void PlayScene(bool eventsOn = true)
	{
		// This flag is set before LoadToPlayScene, so the server starts the session with or
		// without running events.
		GameServerHost.EventsOn = eventsOn;
		LoadToPlayScene();
		// Clearing here means errors logged while loading do not fail the Assert.Empty(errors) at
		// the end of each test.
		errors.Clear();
		// Both roots start inactive, so no component's Awake or Start runs before the fields below
		// are assigned.
		root = new GameObject("PlayScene", typeof(RectTransform)).transform;
		root.gameObject.SetActive(false);
		// Objects made under this root stay inactive and serve only as templates that the screens
		// copy.
		prefabs = new GameObject("prefabs", typeof(RectTransform)).transform;
		prefabs.gameObject.SetActive(false);
		Make<SoundManager>(root); Make<PopuplistManager>(root); Make<NotifyController>(root); Make<FocusController>(root, 4, 0);
		Make<UpgradePotBtnHandler>(root, 4, 0); Make<UpgradePotHandler>(root, 4, 0);
		FlyingObjectControl fly = Make<FlyingObjectControl>(root);
		fly.prefabResource = Make<FlyingResourceItem>(prefabs).gameObject;
		fly.prefabObject = Make<Image>(prefabs).gameObject;
		fly.prefabObject.AddComponent<TweenPosition>();
		SFusionSeedManager fusion = Make<SFusionSeedManager>(root, 4, 0);
		fusion.panelUpgradeHandler = Make<FS_PanelUpgradeHandler>(root, 4, 1);
		fusion.panelUpgradeHandler.containerUpgrade.gameObject.SetActive(false);
		UIManager ui = Only(Make<UIManager>(root, 4, 1));
		ui.IBShop = Make<IBShopControl>(root);
		ui.IBShop.pf_item = Make<UIItemShop>(prefabs).gameObject;
		ui.levelup = Make<LevelUpControl>(root, 4, 1);
		events = Make<UIEventCollectManager>(root);
		// Only the first two gift buttons are kept. Their names match gift ids the server accepts,
		// such as the "gift_2" that GiftBoxTakesOneOfEachItem sends directly.
		events.giftBoxButtons = new[] { events.giftBoxButtons[0], events.giftBoxButtons[1] };
		events.giftBoxButtons[0].name = "gift_1";
		events.giftBoxButtons[1].name = "gift_2";
		events.tichluy.pfGift = Make<EventTichLuyGift>(prefabs);
		events.tichluy.pfGift.btnHintGift = Make<EvenGiftboxHintController>(events.tichluy.pfGift.transform).gameObject;
		// Only strips the background handler's screen references, and the handler is also disabled
		// so that it does no per-frame work.
		Only(Make<BGObjectsHandler>(root, 4, 1)).enabled = false;
		// trophyScript is the only screen reference of the HUD that survives Only.
		hud = Only(Make<InterfaceHandler>(root, 4, 1), "trophyScript");
		hud.pfEventIcon = Make<UIEventIcon>(prefabs).gameObject;
		hud.dailyRewardScript = Make<DailyRewardControl>(root);
		hud.eventBonusDiamonScript = Make<BonusDiamonController>(root);
		hud.eventBonusDiamonScript.pfItem = Make<ItemBonusDiamon>(prefabs).gameObject;
		hud.btnItemInvite = Make<TicTacEvent>(hud.leftGridContainer).gameObject;
		hud.btnItemInviteOutside = Make<TicTacEvent>(root).gameObject;
		// These objects must start hidden because the tests later assert that the code itself
		// shows or hides them.
		Hidden(hud.tBtnEffect.gameObject, hud.btnItemInvite, hud.btnItemInviteOutside, hud.eventDailyBonusBtn, hud.dailyRewardScript.content, events.eventPanel, events.luckyPanel);
		root.gameObject.SetActive(true);
		// Two frames let Awake, Start and the first Update of the new components run before a test
		// touches them.
		Engine.RunFrames(2);
	}

	// the screens a scene object points to that the event jobs do not open are left out
	static T Only<T>(T c, params string[] keep) where T : Component
	{
		// Only public instance fields are scanned, and only those holding a MonoBehaviour from
		// outside the engine's assembly are cleared. Tweeners, SkeletonRenderer and any field
		// named in keep are left alone. Each cleared screen's object is deactivated before its
		// field is set to null.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (f.GetValue(c) is MonoBehaviour b && b.GetType().Assembly != typeof(Component).Assembly && !(b is UITweener) && !(b is SkeletonRenderer) && Array.IndexOf(keep, f.Name) < 0) {
				b.gameObject.SetActive(false);
				f.SetValue(c, null);
			}
		}
		return c;
	}

	// what the scene has hidden until the code shows it (popups, HUD buttons of events)
	static void Hidden(params GameObject[] objects)
	{
		foreach (GameObject go in objects) go.SetActive(false);
	}

	// a request the server refuses changes nothing the client shows: frames run a while
	static void RunFor(float seconds)
	{
		// The condition is never true, so frames simply run for the whole period. A refused
		// request then has time to get its reply back before the test asserts that nothing
		// changed.
		Engine.RunUntil(() => false, seconds);
	}

	static long Count(int category, int type = 0)
	{
		// Category and type go straight to the user data, so a test compares counts before and
		// after an action.
		return UserData.instance.getItemCount(category, type);
	}

	// the HUD's event icon opens the running event: the items collected, the gift boxes, the point marks
	UIEventCollectManager OpenEvent()
	{
		PlayScene();
		// With events on, the HUD has built one event icon, and index 0 is that icon.
		UIEventIcon icon = hud.lstIconEvent[0].GetComponent<UIEventIcon>();
		icon.buttonMain.onClick.Invoke();
		// The panel opens once the server's event data arrives, so the test waits frames for the
		// flag.
		RunUntil(() => events.isEventCollectShow);
		return events;
	}

	// the event icon's lucky roulette: its wheels, played with yellow or purple chips
	UIEventCollectManager OpenLucky()
	{
		PlayScene();
		hud.lstIconEvent[0].GetComponent<UIEventIcon>().OnClickLucky();
		RunUntil(() => events.isShowLucky);
		return events;
	}

	[Fact]
	public void EventIconOpensTheRunningEvent()
	{
		UIEventCollectManager ev = OpenEvent();
		UIEventIcon icon = hud.lstIconEvent[0].GetComponent<UIEventIcon>();
		Assert.True(icon.gameObject.activeSelf);
		// The remaining time text is checked only for a day part, so the test holds for any count
		// of days left.
		Assert.Contains("d ", icon.txtTime.text);
		Assert.Equal("TET", ev.GetEventId());
		Assert.True(ev.eventPanel.activeSelf);
		// The event starts with two of the first item and one of the second, and the third amount
		// slot stays hidden.
		Assert.Equal(new[] { "2", "1" }, new[] { ev.collectedAmounts[0].text, ev.collectedAmounts[1].text });
		Assert.False(ev.collectedAmounts[2].gameObject.activeSelf);
		Assert.True(ev.giftBoxButtons[0].interactable);
		Assert.True(ev.btnMainEventNotify.activeSelf);
		// Two point marks are listed under the accumulation container, and the player starts with
		// a total of zero points.
		Assert.Equal(2, ev.tichluy.container.childCount);
		Assert.Equal("0", ev.txtTotalPoint.text);
		Assert.Empty(errors);
	}

	[Fact]
	public void NoEventRunningOffersNoEvent()
	{
		PlayScene(false);
		// With events off, no event icon is made, and the requests below each get a reply that
		// shows no button.
		Assert.Empty(hud.lstIconEvent);
		Assert.False(EventCollectController.instance.HasEventCollectActive());
		Make<ItemInviteControl>(root);
		Make<DMSManager>(root);
		PromotionHandler rush = Make<PromotionHandler>(root);
		UserData.instance.sendRequestCheckDMSBonus();
		UserData.instance.sendRequestItemInvite();
		UserData.instance.RequestTetLuckyGifts();
		RunFor(1f);
		Assert.False(hud.btnPromotion.activeSelf);
		Assert.False(hud.btnItemInvite.activeSelf || hud.btnItemInviteOutside.activeSelf);
		Assert.False(hud.btnEventHaiLoc.activeSelf || hud.btnEventHaiLocOutside.activeSelf);
		Assert.False(rush.diamondRushButton.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void GiftBoxTakesOneOfEachItem()
	{
		UIEventCollectManager ev = OpenEvent();
		long gold = Count(2), stuff = Count(7, 1);
		ev.giftBoxButtons[0].onClick.Invoke();
		// One box takes one of each item: the amounts go from 2 and 1 to 1 and 0, the points reach
		// 10, and the reward adds 200 of category 2 and one of category 7 type 1.
		RunUntil(() => ev.txtTotalPoint.text == "10");
		Assert.Equal(gold + 200, Count(2));
		Assert.Equal(stuff + 1, Count(7, 1));
		Assert.Equal(new[] { "1", "0" }, new[] { ev.collectedAmounts[0].text, ev.collectedAmounts[1].text });
		Assert.False(ev.btnMainEventNotify.activeSelf);
		// without one of each item the server gives no box
		UserData.instance.Event_sendExchangeGift("TET", "gift_2");
		RunFor(1f);
		Assert.Equal("10", ev.txtTotalPoint.text);
		Assert.Equal(gold + 200, Count(2));
		Assert.Empty(errors);
	}

	[Fact]
	public void PointMarkGivesItsGiftOnce()
	{
		UIEventCollectManager ev = OpenEvent();
		ev.giftBoxButtons[0].onClick.Invoke();
		RunUntil(() => ev.txtTotalPoint.text == "10");
		EventTichLuyGift first = ev.tichluy.container.GetChild(0).GetComponent<EventTichLuyGift>();
		EventTichLuyGift second = ev.tichluy.container.GetChild(1).GetComponent<EventTichLuyGift>();
		// A total of 10 points reaches only the first mark, so only its receive button is shown.
		Assert.True(first.btnRevceive.gameObject.activeSelf);
		Assert.False(second.btnRevceive.gameObject.activeSelf);
		long gold = Count(2), diamond = Count(3);
		first.onRevceiveClick();
		RunUntil(() => !first.btnRevceive.gameObject.activeSelf);
		// Receiving the first mark adds 300 of category 2 and hides its button.
		Assert.Equal(gold + 300, Count(2));
		// a mark not reached, or taken already, gives nothing
		second.onRevceiveClick();
		first.onRevceiveClick();
		RunFor(1f);
		Assert.Equal(gold + 300, Count(2));
		Assert.Equal(diamond, Count(3));
		Assert.Empty(errors);
	}

	[Fact]
	public void GiftBoxLackingAnItemOpensTheEventShop()
	{
		UIEventCollectManager ev = OpenEvent();
		UIEventBuyitem shop = Make<UIEventBuyitem>(root);
		shop.m_prefabShopItem = Make<UIItemShop>(prefabs).gameObject;
		Hidden(shop.mainContainer);
		Engine.RunFrames(1);
		ev.giftBoxButtons[0].onClick.Invoke();
		RunUntil(() => ev.collectedAmounts[1].text == "0");
		ev.giftBoxButtons[1].onClick.Invoke();
		// With the second item at 0, the gift button opens the event shop synchronously, with no
		// frames run, instead of sending the exchange.
		Assert.True(shop.mainContainer.activeSelf);
		UIItemShop item = shop.lstItemShops[0].GetComponent<UIItemShop>();
		// The shop offers item category 19 type 5 at 2 diamonds, which is the item lacking for the
		// second box.
		Assert.Equal(ResourceManager.getName(19, 5, Languages.Lang.NONE), item.txtName.text);
		Assert.Equal("2", item.txtPriceDiamond.text);
		long diamond = Count(3);
		item.onClickDiamond();
		RunUntil(() => !shop.mainContainer.activeSelf);
		Assert.Equal(diamond - 2, Count(3));
		// The purchase brings the second amount back to 1, which turns the event's notify mark on
		// again.
		Assert.Equal("1", ev.collectedAmounts[1].text);
		Assert.True(ev.btnMainEventNotify.activeSelf);
		// twenty envelopes cost more diamonds than the player has: not bought
		shop.show(new MsgItem { Category = 19, Type = 6, Amount = 1 }, 20);
		shop.lstItemShops[0].GetComponent<UIItemShop>().onClickDiamond();
		RunFor(1f);
		Assert.Equal("not_enough_diamond", NotifyController.instance.messageText.text);
		Assert.Equal(diamond - 2, Count(3));
		// The refused purchase leaves event item 6 at a count of 1, and the notify message names
		// the reason.
		Assert.Equal(1, EventCollectController.instance.GetEvenItemCount(6));
		Assert.Empty(errors);
	}

	[Fact]
	public void LuckyMoneyEnvelopeOpensForOneOfItsGifts()
	{
		PlayScene();
		HaiLocHandler haiLoc = Make<HaiLocHandler>(root);
		Hidden(haiLoc.content);
		hud.OnClickBtnHaiLoc();
		// The envelope screen fills once the gift list arrives, and the fourth gift slot stays
		// hidden.
		RunUntil(() => haiLoc.giftAmounts[0].text == "x500");
		Assert.False(haiLoc.giftIcons[3].gameObject.activeSelf);
		Assert.True(hud.btnEventHaiLoc.activeSelf || hud.btnEventHaiLocOutside.activeSelf);
		Assert.Equal("1", haiLoc.txtLixiCount.text);
		long gold = Count(2), diamond = Count(3), stuff = Count(7, 1);
		haiLoc.OnClickOpenLixi();
		RunUntil(() => haiLoc.txtLixiCount.text == "0");
		Assert.False(haiLoc.btnOpen.activeSelf);
		// Exactly one of the three possible gifts must arrive: 500 of category 2, 2 of category 3
		// or 3 of category 7 type 1.
		Assert.Equal(1, (Count(2) == gold + 500 ? 1 : 0) + (Count(3) == diamond + 2 ? 1 : 0) + (Count(7, 1) == stuff + 3 ? 1 : 0));
		Assert.Empty(errors);
	}

	[Fact]
	public void DailyGiftIsTakenOnce()
	{
		PlayScene(false);
		DailyRewardControl daily = hud.dailyRewardScript;
		hud.OnClickDailyReward();
		Assert.True(daily.btnReceive.activeSelf);
		// The day's gift shows an amount of x100, and receiving it adds 100 of category 2.
		Assert.Equal("x100", daily.txtAmount.text);
		long gold = Count(2);
		daily.onClickReceive();
		RunUntil(() => daily.txtReceived.activeSelf);
		Assert.False(daily.btnReceive.activeSelf);
		Assert.False(UIManager.instance.notifyBtnDailyReward.activeSelf);
		Assert.Equal(gold + 100, Count(2));
		// the server gives a day's gift once
		UserData.instance.send_getDailyGift(1);
		RunFor(1f);
		Assert.Equal(gold + 100, Count(2));
		Assert.Empty(errors);
	}

	[Fact]
	public void SpecialDayGiftWaitsInTheHudGiftBox()
	{
		PlayScene();
		UIEventDailyBonusManager special = Make<UIEventDailyBonusManager>(root);
		Hidden(special.panel);
		UserData.instance.sendRequestGetSpecialDayInfo();
		RunUntil(() => hud.eventDailyBonusBtn.activeSelf);
		hud.onEventdailybonusclick();
		Assert.True(special.panel.activeSelf);
		special.OnClickGetGift();
		// The gift is held in the HUD gift box state until the HUD button is clicked. That click
		// grants 100 of category 2 and one event item 4, and hides the button.
		RunUntil(() => special.state == UIEventDailyBonusManager.STATE.GIFT_BOX);
		long gold = Count(2), cakes = EventCollectController.instance.GetEvenItemCount(4);
		hud.onEventdailybonusclick();
		Assert.Equal(gold + 100, Count(2));
		Assert.Equal(cakes + 1, EventCollectController.instance.GetEvenItemCount(4));
		Assert.False(hud.eventDailyBonusBtn.activeSelf);
		// the event screen opened again: the server has the item in the event's collection
		hud.lstIconEvent[0].GetComponent<UIEventIcon>().OnClickIcon();
		RunUntil(() => events.isEventCollectShow);
		// Reopening the event shows the first collected amount raised by that one item.
		Assert.Equal((cakes + 1).ToString(), events.collectedAmounts[0].text);
		// one a day: asked again, the server has no gift left today
		UserData.instance.sendRequestGetSpecialDayInfo();
		special.OnClickGetGift();
		RunFor(1f);
		Assert.False(hud.eventDailyBonusBtn.activeSelf);
		// With no gift left that day, the screen falls back to the NONE state and the HUD button
		// stays hidden.
		Assert.Equal(UIEventDailyBonusManager.STATE.NONE, special.state);
		Assert.Empty(errors);
	}

	[Fact]
	public void DiamondBonusButtonShowsAfterTheStart_ItsMarksWithoutPayments()
	{
		PlayScene();
		Assert.False(hud.btnBonusDiamon.activeSelf || hud.btnBonusDiamondOutside.activeSelf);
		Make<PlaySceneControl>(root);
		// The bonus button appears only after a PlaySceneControl exists in the scene.
		RunUntil(() => hud.btnBonusDiamon.activeSelf || hud.btnBonusDiamondOutside.activeSelf);
		BonusDiamonController bonus = hud.eventBonusDiamonScript;
		hud.OnClickBonusDiamon();
		// The bonus screen lists two marks, and the first needs 50 points while the current total
		// shows 0.
		RunUntil(() => bonus.constantsItem.transform.childCount == 2);
		Assert.Equal("0", bonus.txtCurDiamon.text);
		ItemBonusDiamon mark = bonus.constantsItem.transform.GetChild(0).GetComponent<ItemBonusDiamon>();
		Assert.Equal("50", mark.txtPoint.text);
		Assert.False(mark.btnRevceive.activeSelf);
		// no diamonds bought (payments are refused): the server gives no mark's reward
		long gold = Count(2);
		mark.onRevceiveClick();
		RunFor(1f);
		Assert.Equal(gold, Count(2));
		// The forced receive request is refused, so the mark stays unreceived and no gold is
		// added.
		Assert.False(mark.info.IsReceived);
		Assert.Empty(errors);
	}

	[Fact]
	public void PromotionSellsAtItsPrice()
	{
		PlayScene();
		UserData.instance.sendRequestCheckDMSBonus();
		RunUntil(() => hud.btnPromotion.activeSelf);
		hud.onClickBtnPromotion();
		IBShopControl ibShop = UIManager.instance.IBShop;
		Assert.True(ibShop.content.activeSelf);
		UIItemShop item = ibShop.itemContainer.GetChild(0).GetComponent<UIItemShop>();
		// The promotion shows the price of 12 next to the sale value of 20. Buying takes 12
		// diamonds and adds one item of category 5 type 2.
		Assert.Equal("12", item.txtPriceDiamond.text);
		Assert.Equal("20", item.txtSaleDiamond.text);
		long diamond = Count(3), pots = Count(5, 2);
		item.onClickDiamond();
		RunUntil(() => Count(5, 2) == pots + 1);
		Assert.Equal(diamond - 12, Count(3));
		Assert.Empty(errors);
	}

	[Fact]
	public void DiamondRushShowsItsBonusButPaymentsStayOff()
	{
		PlayScene();
		Make<DMSManager>(root);
		PromotionHandler rush = Make<PromotionHandler>(root);
		Hidden(rush.diamondRushContainer, rush.diamondRushButton);
		RunUntil(() => rush.diamondRushButton.activeSelf);
		rush.OnClickIconDiamondRush();
		Assert.True(rush.diamondRushContainer.activeSelf);
		Assert.Equal("+20%", rush.percent.text);
		rush.onBuyNowClick();
		// The refusal message appears at once, and the rush screen closes afterwards over later
		// frames.
		Assert.Equal("payment_not_available", NotifyController.instance.messageText.text);
		RunUntil(() => !rush.diamondRushContainer.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void ItemInviteGiftsAreTakenOnce()
	{
		PlayScene();
		ItemInviteControl invite = Make<ItemInviteControl>(root);
		Hidden(invite.content);
		UserData.instance.sendRequestItemInvite();
		RunUntil(() => hud.btnItemInvite.activeSelf || hud.btnItemInviteOutside.activeSelf);
		hud.onClickBtnItemInvite();
		Assert.True(invite.content.activeSelf);
		long stuff = Count(7, 1), diamond = Count(3);
		invite.onClickGet();
		// Taking the invite gift adds 2 of category 7 type 1 and 1 diamond, then closes the
		// screen.
		RunUntil(() => Count(7, 1) == stuff + 2);
		Assert.Equal(diamond + 1, Count(3));
		Assert.False(invite.content.activeSelf);
		// a second time the server gives nothing
		invite.onClickGet();
		RunFor(1f);
		Assert.Equal(stuff + 2, Count(7, 1));
		Assert.Empty(errors);
	}

	[Fact]
	public void LuckyDrawShowsItsChipsAndSellsThem()
	{
		OpenLucky();
		// The roulette lists two special gifts, and the first chip counter starts at zero.
		Assert.Equal(2, events.Lucky_getListSpecialGift().Count);
		Assert.Equal("0", events.txtChips[0].text);
		UIChipItemShop chip = Make<UIChipItemShop>(events.luckyPanel.transform);
		chip.init(UserData.instance.getShopItem(19));
		long gold = Count(2), chips = Count(7, 9);
		chip.onBuyGold();
		// The first chip counter shows the count of category 7 type 9. One purchase with gold
		// raises it by 1 and costs 50 of category 2.
		RunUntil(() => events.txtChips[0].text == (chips + 1).ToString());
		Assert.Equal(gold - 50, Count(2));
		Assert.Empty(errors);
	}

	[Fact]
	public void LuckyDrawTakesAChipForOneOfItsWheelsGifts()
	{
		UIEventCollectManager ev = OpenLucky();
		ev.OnClickFreeChip();
		// The free chips bring the yellow count to 2.
		RunUntil(() => ev.txtChips[0].text == "2");
		long gold = Count(2), nails = Count(7, 1), diamond = Count(3), pots = Count(5, 2);
		ev.OnClickDraw(Defines.CollectionItem.YELLOW_CHIP);
		RunUntil(() => ev.txtChips[0].text == "1");
		// One yellow draw uses one chip and grants exactly one of its wheel's gifts: 100 of
		// category 2 or 2 of category 7 type 1.
		Assert.Equal(1, (Count(2) == gold + 100 ? 1 : 0) + (Count(7, 1) == nails + 2 ? 1 : 0));
		// no purple chip: the purple wheel gives nothing
		ev.OnClickDraw(Defines.CollectionItem.PURPLE_CHIP);
		RunFor(1f);
		// With zero purple chips, the purple draw is refused and none of the purple wheel's counts
		// move.
		Assert.Equal("0", ev.txtChips[1].text);
		Assert.Equal(new[] { diamond, pots }, new[] { Count(3), Count(5, 2) });
		Assert.Empty(errors);
	}

	// two yellow draws open the yellow special gift, a score of 10 its gift, each once; the free chips come once a day
	[Fact]
	public void LuckyGiftsComeAtTheirCountsOnce_RankingByScore()
	{
		UIEventCollectManager ev = OpenLucky();
		using OtherPlayer other = new OtherPlayer(server.TcpPort);
		int yellow = Defines.CollectionItem.YELLOW_CHIP;
		ev.OnClickFreeChip();
		RunUntil(() => ev.txtChips[0].text == "2");
		ev.OnClickDraw(yellow);
		RunUntil(() => ev.txtChips[0].text == "1");
		long diamond = Count(3), stamps = Count(7, 7);
		ev.OnClickSpecialGift(yellow);
		ev.OnClickTichLuyGift(10);
		ev.OnClickFreeChip();
		RunFor(1f);
		// After one draw, the special gift, the score gift and a second free chip claim are all
		// refused, so the counts and the chip total do not change.
		Assert.Equal(new[] { diamond, stamps }, new[] { Count(3), Count(7, 7) });
		Assert.Equal("1", ev.txtChips[0].text);
		ev.OnClickDraw(yellow);
		RunUntil(() => ev.txtChips[0].text == "0");
		ev.OnClickSpecialGift(yellow);
		ev.OnClickTichLuyGift(10);
		// After the second draw, both gifts together add 10 diamonds and 3 of category 7 type 7.
		RunUntil(() => Count(3) == diamond + 10 && Count(7, 7) == stamps + 3);
		ev.OnClickSpecialGift(yellow);
		ev.OnClickTichLuyGift(10);
		RunFor(1f);
		Assert.Equal(new[] { diamond + 10, stamps + 3 }, new[] { Count(3), Count(7, 7) });
		ev.OnClickRank();
		RunUntil(() => ev.rankPanel.activeSelf);
		// the player, the other player and the neighbour KimChi
		Assert.Equal(new[] { "10", "0", "0", "" }, Array.ConvertAll(ev.txtRankScores, t => t.text));
		Assert.Empty(errors);
	}

	// no screen sends a gift code or a lucky chest request: their replies, when the server sends them, still give the gifts
	[Fact]
	public void GiftCodeAndLuckyChestRepliesGiveTheirGifts()
	{
		PlayScene();
		long chips = Count(7, 1);
		ResponseRedeemGiftCode code = new ResponseRedeemGiftCode { Result = ResponseCode.SUCCESS };
		code.Items.Add(new MsgItem { Category = 7, Type = 1, Amount = 3 });
		// Push sends the reply without any request, so the client must apply the item list on its
		// own.
		server.Push(CommandId.GIFTCODE_REWARD_REQUEST_RETURN, code);
		RunUntil(() => Count(7, 1) == chips + 3);
		ResponseLuckyRouletteOpenSpecialGift chest = new ResponseLuckyRouletteOpenSpecialGift { Result = ResponseCode.SUCCESS };
		chest.Gifts.Add(new MsgItem { Category = 7, Type = 1, Amount = 2 });
		server.Push(CommandId.LUCKY_OPEN_CHEST, chest);
		// The two replies together add 3 and then 2, for a total of five of category 7 type 1.
		RunUntil(() => Count(7, 1) == chips + 5);
		Assert.Empty(errors);
	}

	[Fact]
	public void BroadcastMessageShowsInTheHud()
	{
		PlayScene(false);
		NotifySystemScript line = Make<NotifySystemScript>(root);
		long now = UserData.getServerTimeLong();
		ResponseBroadcastMessage message = new ResponseBroadcastMessage();
		// The message's window opens now and closes 60 seconds later, so it is current when the
		// reply arrives.
		message.Messages.Add(new MsgBroadcastMessage { Id = 1, Content = "Server maintenance at 23:00", TimeStart = now, TimeEnd = now + 60 });
		server.Push(CommandId.UPDATE_BROADCAST_MESSAGE_LIST, message);
		RunUntil(() => line.container.activeSelf);
		Assert.Equal("Server maintenance at 23:00", line.messageText.text);
		Assert.Empty(errors);
	}
}
