using System;
using System.Collections.Generic;
using System.Reflection;
using Farm;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

// The player's own garden (the start player's slots: 1 ripe, 2 and 3 empty pots, 4 no pot, 5 a seed, 6 and 7 growing,
// 8 growing with a worm, 9 and 10 growing with their coins dropped, 11 ripe with a ladybug in a pot 2; 12 the next to unlock)
public class GardenTests : GameTest
{
	/// <summary>
	/// every text logged as "Notify: key", kept as "key" (the 8-character prefix cut); unlike
	/// Notified, it still holds a notice after the panel has closed
	/// </summary>
	readonly List<string> notes = new List<string>();

	public GardenTests(ITestOutputHelper output) : base(output) { }

	protected override void OnLog(string text, string stack, LogType type)
	{
		// the base still records errors, so the Assert.Empty(errors) checks also cover tests that
		// look for notices
		base.OnLog(text, stack, type);
		if (text.StartsWith("Notify: ")) notes.Add(text.Substring(8));
	}

	/// <summary>
	/// the garden tests set these statics themselves, and they outlive the scene; -1 is the "no pot
	/// chosen for mixing" value the rope test expects after a tie
	/// </summary>
	public override void Dispose()
	{
		ShelfHandler.s_iCursorID = 0;
		ShelfHandler.s_iCurPotMix = -1;
		DecorManager.sAutoUse = DecorManager.sIsSendingAutoActivate = false;
		SNSFriendInfo.LastAddedNeighborIndexFLPanel = -1;
		base.Dispose();
	}

	/// <summary>
	/// the logged-in player's data; only valid once LoadToPlayScene has returned
	/// </summary>
	static UserData User { get { return UserData.instance; } }

	GardenManager garden;
	InterfaceHandler hud;
	Transform root, prefabs;

	// the play scene's garden: GardenManager builds the slots from its slot prefab; the parts a touch on a pot reaches
	void Garden(Action more = null)
	{
		// the login and sync come first: the slots, items and money the tests expect come from the
		// synced player
		LoadToPlayScene();
		// root stays inactive until every part is wired, so no Awake runs on a half-built scene;
		// prefabs never turns active, its objects are only templates to clone
		root = new GameObject("PlayScene", typeof(RectTransform)).transform;
		root.gameObject.SetActive(false);
		prefabs = new GameObject("prefabs", typeof(RectTransform)).transform;
		prefabs.gameObject.SetActive(false);
		Make<Camera>(root);
		Make<SoundManager>(root); Make<NotifyController>(root); Make<PopuplistManager>(root);
		Make<FlyingObjectControl>(root).prefabResource = Make<FlyingResourceItem>(prefabs).gameObject;
		Make<FlyingObjectControl2>(root).prefabResource = Make<FlyingResourceItem>(prefabs).gameObject;
		DecorManager decor = Make<DecorManager>(root);
		// the decor's list item: a button with image and text, whose onClick
		// GardenBoostIsPutOnTheDecorBase invokes on the first clone
		Button boostItem = Make<Button>(prefabs);
		boostItem.gameObject.AddComponent<Image>();
		Make<Text>(boostItem.transform);
		decor.pf_item = boostItem.gameObject;
		// both start hidden, because the boost test waits for autoOnMark to turn on after
		// OnClickAuto
		decor.selectionDialog.SetActive(false);
		decor.autoOnMark.SetActive(false);
		Make<ActiveDecorBuffDialogHandler>(root).content.SetActive(false);
		Make<EffectBackgroundController>(root); Make<UpgradePotBtnHandler>(root); Make<DragCollectingGoldHandler>(root);
		// depth 0 leaves all its fields empty but the button set here
		Make<UIPetAutoController>(root, depth: 0).feedButton = Make<Button>(root);
		Make<InteractiveDialogHandler>(root, depth: 1);
		// depth 0: only the trophy script and the tweens set below; disabled so Unity calls none
		// of its Update
		hud = Make<InterfaceHandler>(root, depth: 0);
		hud.trophyScript = Make<UITrophyControl>(hud.transform, depth: 0);
		hud.tShop = Make<TweenPosition>(hud.transform); hud.tFriend = Make<TweenPosition>(hud.transform); hud.tQuest = Make<TweenPosition>(hud.transform);
		hud.tShelf = Make<TweenPosition>(hud.transform); hud.tOrderHandler = Make<TweenPosition>(hud.transform);
		hud.enabled = false;
		FocusController focus = Make<FocusController>(root);
		// the picker that a click on a pot opens clones pf_item for each item; the tests read cat,
		// type and txtAmount from those clones
		focus.finger.AddComponent<ItemInfoHolder>();
		focus.pf_item = Make<ItemDragController>(prefabs).gameObject;
		// a pets' corner with only its containers and collider; the minimap test replaces it with
		// a full one
		BGObjectsHandler bg = Make<BGObjectsHandler>(root, depth: 0);
		bg.dogContainer = Make<Transform>(bg.transform).gameObject;
		bg.catContainer = Make<Transform>(bg.transform).gameObject;
		bg.penguinContainer = Make<Transform>(bg.transform).gameObject;
		bg.foodBowlCollider = Make<BoxCollider2D>(bg.transform);
		bg.enabled = false;
		// depth 1 gives its BeginPosition and SpacePosition objects, set apart here before the
		// slots are laid out
		garden = Make<GardenManager>(root, depth: 1);
		garden.BeginPosition.position = new Vector3(10, 10, 0);
		garden.SpacePosition.position = new Vector3(13, 13, 0);
		// Make only fills fields, so components the slot's own object carries are added by hand
		SlotHandler slot = Make<SlotHandler>(prefabs);
		slot.gameObject.AddComponent<BoxCollider2D>();
		slot.gameObject.AddComponent<Animation>();
		slot.mixEffectPrefab = Make<SkeletonAnimation>(prefabs).gameObject;
		// one TweenScale for each of the six rope directions that
		// NeighbouringPlantsAreTiedWithARope exercises
		foreach (SkeletonAnimation rope in new[] { slot.fusionDir1Anim, slot.fusionDir2Anim, slot.fusionDir3Anim, slot.fusionDir4Anim, slot.fusionDir5Anim, slot.fusionDir6Anim }) rope.gameObject.AddComponent<TweenScale>();
		// its animations and glows show when the code turns them on
		foreach (SkeletonAnimation anim in slot.GetComponentsInChildren<SkeletonAnimation>(true)) {
			// asset loaded under the object's name; Resources.Load gives null where none matches
			anim.skeletonDataAsset = Resources.Load<SkeletonDataAsset>(anim.name);
			anim.gameObject.SetActive(false);
		}
		foreach (UITweener tween in slot.GetComponentsInChildren<UITweener>(true)) tween.enabled = false;
		// hidden at the start so each test can tell the code turned one on, e.g. only slot 7
		// glowing, not slot 1, once slot 6 is chosen for a rope
		foreach (GameObject go in new[] { slot.glowObject, slot.glowForSelectObjectBlue, slot.glowForSelectObjectPink, slot.selectedGlow, slot.upgradeArrow, slot.needWaterAnim, slot.timePanel, slot.timePanel_pest }) go.SetActive(false);
		// the pick zone reports back to its own stack; Coin gives the stack a coin template whose
		// drop tween ends in OnCoinDroppedOut
		slot.goldStack.pickZoneScript.script = slot.goldStack;
		slot.goldStack.prefabCoin = Coin(prefabs).gameObject;
		// GardenManager clones this for every slot it builds
		garden.slotPrefab = slot.gameObject;
		// the test's extra parts are added while root is still inactive, so they are wired before
		// they wake up
		if (more != null) more();
		root.gameObject.SetActive(true);
		// two frames let the new objects start and the garden show its slots before the test acts
		Engine.RunFrames(2);
		// what the bare scene logged while starting doesn't count; from here only the test's own
		// steps can fail Assert.Empty(errors)
		errors.Clear();
	}

	/// <summary>
	/// the handler at a garden position, numbered as in the class comment; null where the current
	/// garden has none, e.g. Slot(1) in garden 2
	/// </summary>
	SlotHandler Slot(int pos)
	{
		return garden.GetSlotHandler(pos);
	}

	/// <summary>
	/// the silo's count, by category and type, e.g. (9, 1) the seed the picker offers, (13, 1) the
	/// fertilizer, (14, 1) the ladybugs
	/// </summary>
	static long Count(int cat, int type)
	{
		return User.getItemCount(cat, type);
	}

	/// <summary>
	/// null unless the notify panel is showing now
	/// </summary>
	static string Notified()
	{
		return NotifyController.instance.container.activeSelf ? NotifyController.instance.messageText.text : null;
	}

	// a sent request is answered and its reply handled
	static void Answered()
	{
		// both lists empty: no request still waits for its reply and no reply waits to be handled;
		// fails after the default 10 s
		RunUntil(() => User.requestMessageListID.Count == 0 && User.handleMessageList.Count == 0);
	}

	[Fact]
	public void SeedIsPlantedFromThePicker()
	{
		Garden();
		// slot 2 holds an empty pot, so a click opens the picker rather than an action
		SlotHandler slot = Slot(2);
		slot.onClick();
		Assert.True(Global.focus.isShow);
		ItemDragController seed = Global.focus.itemContainer.GetComponentInChildren<ItemDragController>();
		Assert.Equal(new[] { 9, 1 }, new[] { seed.cat, seed.type });
		Assert.Equal("5", seed.txtAmount.text);
		// starting the drag closes the picker, as the real drag does
		seed.OnBeginDrag(null);
		Assert.False(Global.focus.isShow);
		// the drop over the slot happens while the item is still dragged, before OnEndDrag
		slot.onDragItem();
		seed.OnEndDrag(null);
		// the count drops from 5 to 4 at the drop, before any reply
		Assert.Equal(4, Count(9, 1));
		Assert.Equal("4", seed.txtAmount.text);
		// the new plant's values once it is in: a coin value of 1, status seed and 60 s to grow;
		// then it asks for water
		RunUntil(() => slot.slotData.Plant.DropCoinValue == 1);
		Assert.Equal(PlantStatus.STATUS_SEED, slot.slotData.Plant.Status);
		Assert.Equal(60, slot.slotData.Plant.SecGrow);
		RunUntil(() => slot.needWaterAnim.activeSelf);

		// a seed the silo has none of: the server refuses and the pot shows what the server holds, empty
		SlotHandler other = Slot(3);
		// slot 3 gets seed 3 at once, and loses it once the refusal has been handled
		other.DoPlant(3);
		Assert.True(other.HavePlant());
		RunUntil(() => !other.HavePlant());
		Assert.Empty(errors);
	}

	[Fact]
	public void SeedIsWateredAndStartsGrowing()
	{
		Garden();
		SlotHandler slot = Slot(5);
		RunUntil(() => slot.needWaterAnim.activeSelf);
		// slot 5's seed needs water, so the click waters it, with no tool chosen
		slot.onClick();
		Assert.True(slot.wateringAnim.gameObject.activeSelf);
		RunUntil(() => slot.slotData.Plant.TimeWater > 0 && !slot.wateringAnim.gameObject.activeSelf);
		Answered();
		Assert.Equal(PlantStatus.STATUS_GROWING_BUD, slot.slotData.Plant.Status);
		// the watering time is the server's clock, allowed 5 s either way
		Assert.InRange(UserData.getServerTimeLong() - slot.slotData.Plant.TimeWater, -5, 5);
		Assert.False(slot.needWaterAnim.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void RipePlantIsHarvested()
	{
		Garden();
		long gold = User.gold, exp = User.exp, product = Count(20, 1);
		SlotHandler slot = Slot(1);
		slot.onClick();
		// the plant leaves the pot at the click; gold, 20, and experience, 5, follow with the
		// reply
		Assert.False(slot.HavePlant());
		RunUntil(() => User.gold == gold + 20);
		Assert.Equal(exp + 5, User.exp);
		Assert.Equal(product + 1, Count(20, 1));
		Assert.True(slot.HavePot());
		Assert.Empty(errors);
	}

	[Fact]
	public void CoinsArePickedOneByOne()
	{
		Garden();
		SlotHandler slot = Slot(9);
		// slot 9's stack has 4 coins on the floor
		RunUntil(() => slot.goldStack.getCurrentCoinOnFloor() == 4);
		long gold = User.gold;
		// one coin picked: 3 left on the floor and 3 gold added right away
		slot.goldStack.ProcessMouseUp();
		Assert.Equal(3, slot.goldStack.getCurrentCoinOnFloor());
		RunUntil(() => User.gold == gold + 3);
		Answered();
		// the reply leaves the gold as the pick already set it
		Assert.Equal(gold + 3, User.gold);
		Assert.Empty(errors);
	}

	[Fact]
	public void DragOverPlantsCollectsTheirCoinsInOneRequest()
	{
		Garden();
		SlotHandler a = Slot(9), b = Slot(10);
		RunUntil(() => a.goldStack.getCurrentCoinOnFloor() == 4 && b.goldStack.getCurrentCoinOnFloor() == 4);
		long gold = User.gold;
		// the finger passes over one plant, then the other
		foreach (SlotHandler s in new[] { a, b }) {
			// the garden container is shifted so this stack sits at the world origin, then the
			// pointer enters it
			garden.UserGardenContainer.position -= s.goldStack.transform.position;
			s.SendMessage("OnMouseEnter");
		}
		// 24 at once: 8 coins at 3 gold each, as one coin gave in CoinsArePickedOneByOne
		Assert.Equal(gold + 24, User.gold);
		// both plants count their 4 coins collected only after the server's answer
		RunUntil(() => a.slotData.Plant.GoldDropCollected == 4 && b.slotData.Plant.GoldDropCollected == 4);
		Answered();
		Assert.Equal(gold + 24, User.gold);
		Assert.Equal(0, a.goldStack.getCurrentCoinOnFloor());
		Assert.Empty(errors);
	}

	[Fact]
	public void SpadeRemovesAPlantButNotOneWithAWorm()
	{
		Garden();
		// tool 1, the spade
		ShelfHandler.s_iCursorID = 1;
		SlotHandler slot = Slot(6);
		slot.onDragItem();
		// the remove animation starts before the server answers
		Assert.True(slot.removeAnim.gameObject.activeSelf);
		RunUntil(() => !slot.HavePlant());
		Answered();
		Assert.False(slot.HavePlant());
		Assert.True(slot.HavePot());

		// slot 8 has a worm: refused with a notice, and no animation
		Slot(8).onDragItem();
		Assert.Equal("notify_cannot_spade_when_pest_alive", Notified());
		Assert.False(Slot(8).removeAnim.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void FertilizerAndVipFertilizerOncePerPlant()
	{
		Garden();
		// tool 4, the fertilizer; tool 5 below, the VIP one
		ShelfHandler.s_iCursorID = 4;
		SlotHandler slot = Slot(6);
		slot.onDragItem();
		// one used, one left in the silo
		Assert.Equal(1, Count(13, 1));
		RunUntil(() => !slot.fertAnim.gameObject.activeSelf);
		Answered();
		Assert.Equal(new List<int> { 1 }, slot.slotData.Plant.Fertilizer);
		Assert.True(slot.isFertedWith(1));

		ShelfHandler.s_iCursorID = 5;
		Slot(7).onDragItem();
		Assert.Equal(0, Count(13, 2));
		RunUntil(() => !Slot(7).superFertAnim.gameObject.activeSelf);
		Answered();
		Assert.True(Slot(7).isFertedWith(2));

		// a plant takes one fertilizer; none is left of the VIP one
		ShelfHandler.s_iCursorID = 4;
		// slot 6 already took fertilizer 1, so nothing plays and the count stays 1
		slot.onDragItem();
		Assert.False(slot.fertAnim.gameObject.activeSelf);
		ShelfHandler.s_iCursorID = 5;
		// slot 9 would take it, but the VIP count is already 0
		Slot(9).onDragItem();
		Assert.False(Slot(9).superFertAnim.gameObject.activeSelf);
		Assert.Equal(1, Count(13, 1));
		Assert.Empty(errors);
	}

	[Fact]
	public void WormIsSprayedAndLadybugCaughtBeforeTheHarvest()
	{
		Garden();
		SlotHandler slot = Slot(8);
		Assert.True(slot.HavePest());
		Assert.True(slot.pestAnim.gameObject.activeSelf);
		// a press on the worm sprays it
		slot.pestScript.SendMessage("OnMouseDown");
		RunUntil(() => !slot.HavePest() && !slot.pestAnim.gameObject.activeSelf);

		SlotHandler ripe = Slot(11);
		Assert.True(ripe.HaveBug());
		long bugs = Count(14, 1), gold = User.gold;
		ripe.onClick();
		// unlike slot 1, slot 11's plant stays at the click: the ladybug is caught first, then the
		// harvest gives its 20 gold
		Assert.True(ripe.HavePlant());
		RunUntil(() => Count(14, 1) == bugs + 1);
		RunUntil(() => User.gold == gold + 20);
		Assert.False(ripe.HavePlant());
		Assert.Empty(errors);
	}

	[Fact]
	public void SlotsAreUnlockedWithGoldAndDiamondsFromTheirLevel()
	{
		Garden();
		InteractiveDialogHandler dialog = InteractiveDialogHandler.instance;
		long gold = User.gold, diamond = User.diamond;
		// the start player has 11 slots open, so 12 is the next one
		Assert.Equal(11, garden.currentUnlockSlots);
		Assert.True(Slot(12).lockSlotMark.gameObject.activeSelf);
		Slot(12).onClick();
		Assert.True(dialog.yesBtn.gameObject.activeSelf);
		// slot 12's price is shown on the yes button, in gold with a thousands separator
		Assert.Equal("1,000", dialog.yesBtnText.text);
		dialog.yesBtn.onClick.Invoke();
		RunUntil(() => garden.currentUnlockSlots == 12);
		Assert.Equal(gold - 1000, User.gold);
		Assert.False(Slot(12).lockSlotMark.gameObject.activeSelf);
		Assert.True(Slot(12).unlockSlotMark.gameObject.activeSelf);

		Slot(13).onClick();
		// slot 13's price is in diamonds, on the no button
		Assert.Equal("20", dialog.noBtnText.text);
		dialog.noBtn.onClick.Invoke();
		RunUntil(() => garden.currentUnlockSlots == 13);
		Assert.Equal(diamond - 20, User.diamond);

		// slot 14 waits for level 8
		Slot(14).onClick();
		// below the level, only a notice with OK; no request changes the count
		Assert.Contains("require_level", dialog.contentText.text);
		Assert.True(dialog.okBtn.gameObject.activeSelf);
		Answered();
		Assert.Equal(13, garden.currentUnlockSlots);
		Assert.Empty(errors);
	}

	[Fact]
	public void NeighbouringPlantsAreTiedWithARope()
	{
		Garden();
		// tool 8 ties two plants; slot 8's worm refuses it
		ShelfHandler.s_iCursorID = 8;
		Slot(8).onClick();
		Assert.Equal("notify_cannot_mix_when_pest_alive", Notified());
		SlotHandler from = Slot(6), to = Slot(7);
		from.onClick();
		// the first click only marks slot 6 as the rope's start; its neighbour 7 glows, slot 1
		// doesn't
		Assert.Equal(6, ShelfHandler.s_iCurPotMix);
		Assert.True(to.glowObject.activeSelf);
		Assert.False(Slot(1).glowObject.activeSelf);
		to.onClick();
		// the tie's item (13, 5) is used up once the reply is handled
		RunUntil(() => Count(13, 5) == 0);
		// each slot records the other one's position
		Assert.Equal(7, from.slotData.MixToSlot);
		Assert.Equal(6, to.slotData.MixToSlot);
		Assert.True(from.HaveMix() && to.HaveMix());
		Assert.False(to.isMixing);
		Assert.Equal(-1, ShelfHandler.s_iCurPotMix);
		Assert.Empty(errors);
	}

	ItemDragController Picked(int cat, int type)
	{
		// the picker's items now showing; null when none has that category and type
		foreach (ItemDragController item in Global.focus.itemContainer.GetComponentsInChildren<ItemDragController>()) {
			if (item.cat == cat && item.type == type) return item;
		}
		return null;
	}

	// an item of the picker dragged onto the slot
	void DragOnto(SlotHandler slot, int cat, int type)
	{
		// the same order as the seed in SeedIsPlantedFromThePicker: begin (closing the picker),
		// drop over the slot, end
		ItemDragController item = Picked(cat, type);
		item.OnBeginDrag(null);
		slot.onDragItem();
		item.OnEndDrag(null);
	}

	[Fact]
	public void PotsArePutFromTheBarnAndChanged()
	{
		Garden();
		SlotHandler slot = Slot(4);
		// slot 4 has no pot, so its picker offers the barn's pots
		slot.onClick();
		Assert.NotNull(Picked(5, 1));
		DragOnto(slot, 5, 2);
		// the slot shows pot 2 at once; the wait below is for the POT_MOVE request to leave the
		// pending list
		Assert.Equal(2, slot.GetPotId());
		RunUntil(() => slot.slotData.Pot.Id == 2 && !User.requestMessageListID.Contains(CommandId.POT_MOVE));
		Assert.Equal(0, Count(5, 2));

		// a long press on the pot: the pots to change it for
		slot.DoLongPress();
		RunUntil(() => Global.focus.isShow);
		// the pot already in the slot isn't offered as its own change
		Assert.Null(Picked(5, 2));
		DragOnto(slot, 5, 1);
		Answered();
		Assert.Equal(1, slot.GetPotId());
		// pot 1 taken from the barn, pot 2 back in it
		Assert.Equal(1, Count(5, 1));
		Assert.Equal(1, Count(5, 2));
		Assert.Empty(errors);
	}

	[Fact]
	public void PotIsMovedToAnotherSlotAndBought()
	{
		Garden();
		SlotHandler source = Slot(3), dest = Slot(4);
		// slot 3's empty pot, selected by the long press
		source.DoLongPress();
		RunUntil(() => Global.focus.isShow && source.selectedGlow.activeSelf);
		// the finger lifts once the pot is picked, then drags it
		source.SendMessage("OnMouseUp");
		source.onDragSelectedPot();
		// the drag makes slot 3 the moved pot's source
		Assert.Same(source, SlotHandler.sourcePot);
		// the finger lets go over slot 4
		SlotHandler.destPot = dest;
		// the private request the pot drop would make, called with source and destination
		typeof(SlotHandler).GetMethod("requestChangePot", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SlotHandler), typeof(SlotHandler) }, null).Invoke(source, new object[] { source, dest });
		Answered();
		// the two handlers swap places: slot 3's handler now sits at position 4 with its pot 1,
		// and position 3 is left without a pot
		Assert.Same(source, Slot(4));
		Assert.Same(dest, Slot(3));
		Assert.Equal(1, Slot(4).GetPotId());
		Assert.False(Slot(3).HavePot());

		// a pot bought for diamonds straight into the slot
		User.requestBuyPot(0, 3, 2, true, MoneyType.USE_DIAMOND);
		RunUntil(() => Slot(3).GetPotId() == 2);
		Assert.Equal(1, Count(5, 2));
		Assert.Empty(errors);
	}

	UpgradePotHandler panel;

	void UpgradePanel()
	{
		Make<ItemHintController>(root);
		// added while root is inactive, through Garden's more
		panel = Make<UpgradePotHandler>(root);
	}

	[Fact]
	public void PotIsUpgradedWithGoldThenAnInsuredTryFails()
	{
		Garden(UpgradePanel);
		long gold = User.gold, bugs = Count(14, 1);
		// slot 3's pot 1; the panel registers itself as the game's upgrade panel
		panel.show(3, 1);
		Assert.Equal(panel, Global.upgradePotPanelHandler);
		panel.onClickUpgradeGold();
		RunUntil(() => Slot(3).GetPotId() == 2);
		Assert.Equal(gold - 300, User.gold);
		// the gold way costs 300 gold and one ladybug
		Assert.Equal(bugs - 1, Count(14, 1));

		// pot 2 to 3 by gold never succeeds here; the paper keeps the gold and ladybug it would cost. The panel stays open
		// on pot 2's gold way until the result
		RunUntil(() => !panel.effectSuccess.gameObject.activeSelf);
		// pot 2 isn't the top level, so no max-level notice
		panel.show(3, 2, true);
		Assert.DoesNotContain("pot_max_level_reach", notes);
		// the insurance box on, then the gold way again
		panel.OnClickEnsureBox();
		Assert.True(panel.insureCheckBox.activeSelf);
		panel.onClickUpgradeGold();
		RunUntil(() => notes.Contains("upgrade_fail"));
		Assert.True(panel.isShow);
		Assert.Equal(2, Slot(3).GetPotId());
		// the failed try costs no gold, and the insurance paper (13, 16) is used up
		Assert.Equal(gold - 300, User.gold);
		Assert.Equal(0, Count(13, 16));
		Assert.Empty(errors);
	}

	[Fact]
	public void PotIsUpgradedWithDiamondsAndInOneClick()
	{
		Garden(UpgradePanel);
		long diamond = User.diamond;
		panel.show(2, 1);
		// pot 1 to 2 for 10 diamonds
		panel.onClickUpgradeDiamond();
		RunUntil(() => Slot(2).GetPotId() == 2);
		Assert.Equal(diamond - 10, User.diamond);
		RunUntil(() => !panel.effectSuccess.gameObject.activeSelf);
		panel.show(3, 1);
		// the one-click way on slot 3: 20 more diamonds, 30 in all
		panel.onClickUpgradeDiamondSpecial();
		RunUntil(() => Slot(3).GetPotId() == 2);
		Assert.Equal(diamond - 30, User.diamond);
		Assert.Empty(errors);
	}

	[Fact]
	public void PotComboIsChosenWhenTheGardenHasItsPots()
	{
		ComboHintControl combos = null;
		Garden(() => {
			// its shop control is disabled with it, so neither runs per-frame code
			UIManager ui = Make<UIManager>(root, depth: 1);
			ui.enabled = ui.shopControl.enabled = false;
			combos = Make<ComboHintControl>(root);
			// the dot prefab the scroll view clones for its pages
			combos.scrollViewController.prefab_dotBarItem = Make<Image>(prefabs).gameObject;
			combos.pf_Item = Make<ComboHintEntry>(prefabs);
			// the combos go into the scroll view's container, which has room for them (those outside its view are switched off)
			combos.comboContainer = combos.scrollViewController.container_item;
			combos.scrollViewController.scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(4000f, 4000f);
		});
		combos.Show();
		ComboHintEntry[] entries = combos.comboContainer.GetComponentsInChildren<ComboHintEntry>();
		// the garden's pots allow 2 combos here
		Assert.Equal(2, entries.Length);
		entries[0].OnPointerDown(null);
		RunUntil(() => entries[0].check.gameObject.activeSelf);
		// combo 7 active, with background effect 1
		Assert.Equal(7, User.userGarden.PotCombo.ActivePotCombo);
		Assert.Equal(1, EffectBackgroundController.instance.GetcurEffect());

		// combo 8 asks for two pots 3
		entries[1].OnPointerDown(null);
		RunUntil(() => Notified() == "fail");
		Assert.Equal(7, User.userGarden.PotCombo.ActivePotCombo);
		Assert.False(entries[1].check.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void GardenBoostIsPutOnTheDecorBase()
	{
		// the server accepts cheats only in this test; the base Dispose sets it back to false
		GameServerHost.HasCheat = true;
		Garden(() => {
			PropertyController properties = Make<PropertyController>(root, depth: 1);
			foreach (GameObject go in new[] { properties.goGold, properties.goDiamond, properties.goExp, properties.goHappyExp }) go.AddComponent<Animation>();
		});
		DecorManager decor = DecorManager.instance;
		Assert.False(decor.decorBase.activeSelf);
		// the auto use switched on, with its mark shown once the server agrees
		decor.OnClickAuto();
		RunUntil(() => decor.autoOnMark.activeSelf);
		Assert.True(DecorManager.sAutoUse);

		// level 6: closing the level-up dialog loads the decors (LevelUpControl), and the auto use puts boost 1 on
		User.send_cheat("+level");
		RunUntil(() => User.level == 6);
		// called by hand in place of the level-up dialog's close
		decor.Load();
		Assert.True(decor.decorBase.activeSelf);
		RunUntil(() => decor.decors[0].activeSelf);
		Assert.Equal(1, Count(Defines.Category.CATEGORY_GARDEN_BOOST, 1));
		Assert.True(ActiveDecorBuffDialogHandler.instance.content.activeSelf);

		// the base holds one boost at a time
		decor.OnClickBase();
		Assert.True(decor.selectionDialog.activeSelf);
		// the first boost in the selection; the base already holds one, so nothing changes
		decor.itemContainer.GetComponentInChildren<Button>().onClick.Invoke();
		Answered();
		Assert.Equal(1, Count(Defines.Category.CATEGORY_GARDEN_BOOST, 1));
		Assert.Single(GardenManager.userGardenBoosts[1]);
		Assert.Empty(errors);
	}

	// a player of level 5 with only the first background: the NPC brings the temporary one (BonusBGHandler), taken with OK;
	// then the first one put back as the shop's preview puts one (WeatherController.changeToBackGround)
	[Fact]
	public void BonusBackgroundIsTakenThenTheFirstOnePutBack()
	{
		BonusBGHandler bonus = null;
		PopUpBonusBG popup = null;
		Garden(() => {
			WeatherController weather = Make<WeatherController>(root);
			foreach (GameObject go in new[] { weather.bgDay, weather.bgNight, weather.day_change, weather.night_change }) go.AddComponent<SpriteRenderer>();
			weather.day_change.AddComponent<TweenAlphaForSkyFarm>();
			weather.night_change.AddComponent<TweenAlphaForSkyFarm>();
			// AutoBehavior disabled, but its object stays active until the temporary background
			// turns it off
			Make<AutoBehavior>(root, depth: 0).enabled = false;
			Make<NPCMovingScript>(root).m_TweenPos.gameObject.SetActive(false);
			bonus = Make<BonusBGHandler>(root);
			popup = Make<PopUpBonusBG>(root);
			// the popup starts hidden; BonusBGHandler shows it when the NPC brings the background
			popup.container.SetActive(false);
			bonus.popUpContainer = popup.gameObject;
		});
		RunUntil(() => popup.container.activeSelf);
		bonus.SendRequestChangeToTempBackground();
		Assert.False(popup.container.activeSelf);
		// background 10, the temporary one, with its end time kept
		RunUntil(() => User.curBackGround == 10);
		Assert.Equal(1, Count(10, 10));
		Assert.True(User.GetListBackgroundEndTimeInfo().ContainsKey(10));
		Assert.False(AutoBehavior._instance.gameObject.activeSelf);

		// background 1 put back as the shop's preview would put it; AutoBehavior's object turns
		// active again
		Global.weather.changeToBackGround(1);
		Answered();
		Assert.Equal(1, User.GetBackgroundGardenUse(1));
		Assert.True(AutoBehavior._instance.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	// the minimap, its unlock notice, and what the move to another garden goes through (returnHomeGarden, LoadInterface):
	// the HUD, the pets' corner, the friends' panels and the weather as FriendTests.PlayScene builds them, for the garden's bare ones
	void Minimap()
	{
		// the garden's depth-0 HUD and pets' corner go; fuller ones take their place below
		Drop(hud, root.GetComponentInChildren<BGObjectsHandler>(true));
		// the move between gardens shows this bar, which needs a fill image
		ProgressBarController loading = root.GetComponentInChildren<InteractiveDialogHandler>(true).loadingProgressBar;
		loading.fill = Make<Image>(loading.transform);
		Make<ShelfHandler>(root, depth: 1); Make<FriendInfoHandler>(root, depth: 1);
		PropertyController props = Make<PropertyController>(root, depth: 1);
		foreach (GameObject go in new[] { props.goGold, props.goDiamond, props.goExp, props.goHappyExp }) go.AddComponent<Animation>();
		WeatherController weather = Make<WeatherController>(root, depth: 1);
		foreach (GameObject go in new[] { weather.bgDay, weather.bgNight, weather.day_change, weather.night_change }) go.AddComponent<SpriteRenderer>();
		FriendListPanel friends = Make<FriendListPanel>(root, depth: 1);
		Drop(friends.scrollViewNeighbors, friends.cPanelFB);
		friends.scrollViewNeighbors = Scroll(friends.transform);
		FriendStrangerListPanel strangers = Make<FriendStrangerListPanel>(root, depth: 1);
		Drop(strangers.scrollViewNeighbors);
		strangers.scrollViewNeighbors = Scroll(strangers.transform);
		MailPanelHandler mail = Make<MailPanelHandler>(root, depth: 1);
		Drop(mail.viewContainer, mail.viewContainerLog, mail.cPanel);
		mail.viewContainer = Scroll(mail.transform);
		mail.viewContainerLog = Scroll(mail.transform);
		mail.connectZaloItem.AddComponent<Button>(); mail.connectFacebookItem.AddComponent<Button>();
		hud = Make<InterfaceHandler>(root, depth: 1);
		Drop(hud.shopScript, hud.eventBonusDiamonScript, hud.stockScript, hud.trophyScript, hud.setttingScript, hud.questScript, hud.friendListScript,
			hud.dailyRewardScript, hud.helpNewScript, hud.gardenPotHintController);
		hud.trophyScript = Make<UITrophyControl>(hud.transform, depth: 0);
		hud.friendListScript = friends;
		hud.enabled = false;
		BGObjectsHandler bg = Make<BGObjectsHandler>(root);
		bg.enabled = false;
		bg.dogBehaviour.petSke = bg.dogSke; bg.dogBehaviour.foodSke = bg.boneSke;
		bg.catBehaviour.petSke = bg.catSke; bg.catBehaviour.foodSke = bg.catFoodSke;
		bg.penguinBehaviour.petSke = bg.penguinSke; bg.penguinBehaviour.foodSke = bg.penguinFoodSke;
		foreach (SkeletonRenderer anim in bg.GetComponentsInChildren<SkeletonRenderer>(true)) anim.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		// n: 7 gives the minimap seven of each array entry, so listLocation[0] to [6] exist
		Make<UIMinimapController>(root, n: 7, depth: 1);
		Make<UINotifyUnlockGarden>(root, depth: 1).bgGarden.AddComponent<Image>();
		// hidden, as it starts in the scene
		FS_ContainerScript nursery = Make<FS_ContainerScript>(root, depth: 1);
		nursery.content.SetActive(false);
		Make<SFusionSeedManager>(root, depth: 0).containerScript = nursery;
		// present for the move's code, disabled so it runs no Update
		Make<BirdsBankHandler>(root, depth: 0).enabled = false;
	}

	// garden 2 opens at level 5 and the player goes there from the minimap; garden 3 waits for level 30 (the notice's OK opens
	// the minimap again, and the server refuses it too); then back to garden 1
	[Fact]
	public void MinimapMovesToGarden2AndGarden3WaitsForItsLevel()
	{
		Garden(Minimap);
		UIMinimapController map = UIMinimapController.instance;
		// garden 2 is open at level 5, so it shows in the list
		hud.onClickMinimap();
		Assert.True(map.listLocation[0].activeSelf);
		map.onChooseLocation(2, UIMinimapController.MAIN_HOUSE);
		Assert.False(map.container.activeSelf);
		// the move ends with the new garden's slots built, 17 among them
		RunUntil(() => User.CurrentGardenId == 2 && Slot(17) != null);
		Answered();
		Assert.Equal(2, User.CurrentGardenUnlocked);
		// garden 2 has its own positions, 20 unlocked, and none numbered 1
		Assert.Null(Slot(1));
		Assert.True(Slot(20).HavePot());
		Assert.Equal(20, garden.currentUnlockSlots);
		// the HUD names the garden with its number last
		Assert.EndsWith(" 2", hud.currentGarden.text);
		Assert.True(BGObjectsHandler.instance.catContainer.activeSelf);

		hud.onClickMinimap();
		// garden 3's entry shows, but choosing it gives the level notice rather than a move
		Assert.True(map.listLocation[2].activeSelf);
		map.onChooseLocation(3, UIMinimapController.MAIN_HOUSE);
		UINotifyUnlockGarden notice = UINotifyUnlockGarden.instance;
		Assert.True(notice.container.activeSelf);
		// the notice text is its key with the level it needs, 30
		Assert.Equal("unlockgarden_content_3 30", notice.txtNotify.text);
		notice.OnClickOK();
		Assert.False(notice.container.activeSelf);
		Assert.True(map.isShow);
		// asked of the server directly, the move is refused too and the player stays in garden 2
		User.SelectGardenLocation(3);
		RunUntil(() => Notified() == "fail");
		Assert.Equal(2, User.CurrentGardenId);

		// back to garden 1, where slot 1 holds its plant again
		map.onChooseLocation(1, UIMinimapController.MAIN_HOUSE);
		RunUntil(() => User.CurrentGardenId == 1 && Slot(1) != null);
		Answered();
		Assert.True(Slot(1).HavePlant());
		Assert.Empty(errors);
	}
}
