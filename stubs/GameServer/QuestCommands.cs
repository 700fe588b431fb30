// Stand-in for the game's server: orders (the customers' order board, the penguin's fish store) and quests (daily quests and the pushes that advance them).
using System;
using System.Collections.Generic;
using Farm;

namespace GameServer
{
	static partial class Commands
	{
		// how long a customer's place on the order board stays empty after an order is delivered or refused
		const long OrderWaitSec = 600;
		// an order's wanted items as the client counts them: Params = { kind, type }, Value = amount
		static readonly Dictionary<int, int> orderCategory = new Dictionary<int, int> { [1] = 20, [2] = 25, [3] = 9, [34] = 20, [35] = 14, [36] = 5 };

		const int VipOrder = 201, VipOrderInProgress = 1, VipOrderAmount = 2;

		// the VIP customers a cat brings a day, by its level
		internal static int VipInvitesDaily(int catId, int level)
		{
			MsgPetLevelConst c = Data.Const(ConstantType.CONSTANT_PET_CAT_LEVEL)?.PetCatLevel?.Items.Find(x => x.Level == level);
			return c?.PetSkills.Find(x => x.PetId == catId)?.VipCustomerInviteDaily ?? 0;
		}

		// the fed cat brings a VIP customer who wants two of each product the player offers (the allowed ones he holds)
		// and pays twice their harvest gold; the order takes the VIP place 201 of the order list
		static void VipOrderGenerate(Session s, RequestQuestOrderVipGenerate q, ResponseQuestOrderVipGenerate a)
		{
			MsgPet cat = Pets(s, 1)?.Count > 0 ? Pets(s, 1)[0] : null;
			List<MsgMapEntryList> allowed = Data.Const(ConstantType.CONSTANT_QUEST).OrderVipConst.AllowItems;
			// none offered (the client sends none when the player holds products): the customer picks one of the products held
			List<int> held = allowed.Find(m => m.Key == 20)?.Values.FindAll(t => s.Player.Count(20, t) > 0) ?? new List<int>();
			if (q.ItemToSell.Count == 0 && held.Count > 0) q.ItemToSell.Add(new MsgItem { Category = 20, Type = held[Random.Shared.Next(held.Count)], Amount = 1 });
			if (cat == null) {
				a.Result = ResponseCode.ERROR_PET_INVALID;
			} else if (cat.TimeFull < Now()) {
				a.Result = ResponseCode.ERROR_PET_HUNGRY;
			} else if (cat.VipCustomerInviteToday <= 0) {
				a.Result = ResponseCode.ERROR_PET_TOO_MANY_ACTION_TODAY;
			} else if (q.ItemToSell.Count == 0 || !q.ItemToSell.TrueForAll(i => s.Player.Count(i.Category, i.Type) > 0 && allowed.Exists(m => m.Key == i.Category && m.Values.Contains(i.Type)))) {
				a.Result = ResponseCode.ERROR_INVALID_DATA;
			} else {
				MsgQuestProgress order = new MsgQuestProgress { Id = VipOrder, Type = QuestType.QUEST_ORDER, Status = VipOrderInProgress };
				long gold = 0;
				foreach (MsgItem i in q.ItemToSell) {
					order.Actions.Add(new MsgQuestAction { Requirement = new MsgQuestRequirement { Params = { 34, i.Type }, Value = VipOrderAmount } });
					gold += 2 * VipOrderAmount * (PlantConst(i.Type)?.HarvestGainGold ?? 0);
				}
				order.Bonus.Add(new MsgItem { Category = 2, Amount = gold });
				List<MsgQuestProgress> orders = Quests(s).Quest.DailyOrders;
				orders.RemoveAll(o => o.Id == VipOrder);
				orders.Add(order);
				a.NewOrder = order;
			}
		}

		// the order at place Index of the order board (201: the VIP customer the cat brings)
		static MsgQuestProgress Order(Session s, int index)
		{
			return s.Player.Get<MsgUserQuest>()?.Quest?.DailyOrders.Find(o => o.Id == index);
		}

		static List<MsgItem> Goods(MsgQuestProgress order)
		{
			return order.Actions.ConvertAll(x => new MsgItem { Category = orderCategory.GetValueOrDefault(x.Requirement.Params[0]), Type = x.Requirement.Params[1], Amount = x.Requirement.Value });
		}

		// a place whose wait is over has its customer again
		static void QuestLoad(Session s, RequestQuestLoad q, ResponseQuestLoad a)
		{
			foreach (MsgQuestProgress o in a.Quest?.Quest?.DailyOrders ?? new List<MsgQuestProgress>()) {
				if (o.Expire > 0 && o.Expire <= Now()) {
					o.Expire = 0;
					o.Status = MsgQuestProgress.STATUS_CREATED;
				}
			}
		}

		static void QuestGetBonus(Session s, RequestQuestGetBonus q, ResponseQuestGetBonus a)
		{
			if (q.Type == QuestType.QUEST_ORDER) DeliverOrder(s, q, a);
			else if (q.Type == QuestType.QUEST_DAILY) DailyQuestReward(s, q, a);
			else if (q.Type == QuestType.QUEST_ACHIEVEMENT) AchievementReward(s, q, a);
		}

		// the wanted items taken, the order's bonus given; the place waits for its next customer
		static void DeliverOrder(Session s, RequestQuestGetBonus q, ResponseQuestGetBonus a)
		{
			MsgQuestProgress order = Order(s, q.Index);
			if (order == null || order.Expire > 0 || order.Status == MsgQuestProgress.STATUS_REDEEMED) {
				a.Result = ResponseCode.ERROR_QUEST_INVALID_STATUS;
			} else if (!Goods(order).TrueForAll(g => s.Player.Count(g.Category, g.Type) >= g.Amount)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				foreach (MsgItem g in Goods(order)) s.Player.Add(g.Category, g.Type, -g.Amount);
				s.Player.Add(order.Bonus);
				a.Bonus.AddRange(order.Bonus);
				order.Status = MsgQuestProgress.STATUS_REDEEMED;
				order.Expire = q.Index == VipOrder ? 0 : Now() + OrderWaitSec;
				a.Progress = order;
				if (q.Index == VipOrder) Pets(s, 1)[0].VipCustomerInviteToday--;
			}
		}

		// the customer sent away: the place waits for the next one
		static void QuestCancel(Session s, RequestQuestCancel q, ResponseQuestCancel a)
		{
			MsgQuestProgress order = Order(s, q.Index);
			if (order == null || order.Expire > 0 || order.Status == MsgQuestProgress.STATUS_REDEEMED) {
				a.Result = ResponseCode.ERROR_QUEST_INVALID_STATUS;
				return;
			}
			if (q.Index == VipOrder) order.Status = MsgQuestProgress.STATUS_CREATED;
			else order.Expire = Now() + OrderWaitSec;
			a.Progress = order;
		}

		// the next customer at once, for diamonds by the minutes left to wait
		static void QuestPassWaiting(Session s, RequestQuestPassWaiting q, ResponseQuestPassWaiting a)
		{
			MsgQuestProgress order = Order(s, q.Index);
			MsgQuestConfigConst c = Data.Const(ConstantType.CONSTANT_QUEST).QuestConfig;
			long wait = order == null ? 0 : order.Expire - Now();
			int price = (int)Math.Max(c.NormalOrderPassWaitingDiamondMin, Math.Ceiling(c.NormalOrderPassWaitingDiamondPerMinute * wait / 60f));
			if (wait <= 0) {
				a.Result = ResponseCode.ERROR_QUEST_INVALID_STATUS;
			} else if (!s.Player.Add(3, 0, -price)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_DIAMOND;
			} else {
				order.Expire = 0;
				order.Status = MsgQuestProgress.STATUS_CREATED;
				a.Progress = order;
				a.PriceDiamond = price;
			}
		}

		// the penguin's fish orders; a place whose wait is over has its customer again
		static List<MsgPenguinOrder> FishOrders(Session s)
		{
			List<MsgPenguinOrder> orders = s.Player.Get<List<MsgPenguinOrder>>() ?? new List<MsgPenguinOrder>();
			foreach (MsgPenguinOrder o in orders) if (o.CancelTime > 0 && o.CancelTime <= Now()) o.CancelTime = 0;
			return orders;
		}

		// the fish (kg) taken, the order's reward given; the place waits for its next customer
		static void FishExchangeOrder(Session s, RequestPenguinExchangeOrder q, ResponsePenguinExchangeOrder a)
		{
			MsgPenguinOrder o = FishOrders(s).Find(x => x.OrderId == q.OrderId);
			if (o == null || o.CancelTime > 0) {
				a.Result = ResponseCode.ERROR_INVALID_PARAM;
			} else if (!s.Player.Add(o.Source.Category, o.Source.Type, -o.Source.Amount)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				s.Player.Add(o.Dest.Category, o.Dest.Type, o.Dest.Amount);
				a.ItemSource.Add(o.Source);
				a.ItemDes = o.Dest;
				o.CancelTime = Now() + OrderWaitSec;
			}
			a.PenguinOrder.AddRange(FishOrders(s));
		}

		static void FishCancelOrder(Session s, RequestPenguinCancelOrder q, ResponsePenguinCancelOrder a)
		{
			MsgPenguinOrder o = FishOrders(s).Find(x => x.OrderId == q.OrderId);
			if (o == null || o.CancelTime > 0) a.Result = ResponseCode.ERROR_INVALID_PARAM;
			else o.CancelTime = Now() + OrderWaitSec;
			a.PenguinOrder.AddRange(FishOrders(s));
		}

		// the next customer at once: one diamond for each SkipTime1Diamond seconds left
		static void FishSkipWait(Session s, RequestPenguinSkipTimeCancelOrder q, ResponsePenguinSkipTimeCancelOrder a)
		{
			MsgPenguinOrder o = FishOrders(s).Find(x => x.OrderId == q.OrderId);
			long wait = o == null ? 0 : o.CancelTime - Now();
			int price = wait <= 0 ? 0 : (int)Math.Ceiling(wait / (double)Math.Max(1, o.SkipTime1Diamond));
			if (wait <= 0) {
				a.Result = ResponseCode.ERROR_INVALID_PARAM;
			} else if (!s.Player.Add(3, 0, -price)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_DIAMOND;
			} else {
				o.CancelTime = 0;
				a.PriceDiamond = new MsgItem { Category = 3, Amount = price };
			}
			a.PenguinOrder.AddRange(FishOrders(s));
		}

		// how long after a daily quest's reward the next one opens by itself
		const long DailyQuestWaitSec = 3600;
		// what a daily quest action counts (its Params[0]), by the command that does it
		static readonly Dictionary<CommandId, EnumQuestType> questKinds = new Dictionary<CommandId, EnumQuestType> {
			[CommandId.SHOP_BUY] = EnumQuestType.QUEST_SHOP, [CommandId.PLANT_HARVEST] = EnumQuestType.QUEST_PLANT_HARVEST
		};

		static MsgUserQuest Quests(Session s)
		{
			return s.Player.Get<MsgUserQuest>();
		}

		static MsgQuestProgress DailyQuest(Session s, int id)
		{
			return Quests(s).DailyQuest.Find(x => x.Id == id);
		}

		// a quest in progress whose actions are all done waits for its reward
		static void Progressed(MsgQuestProgress quest)
		{
			if (quest.Status == (int)QuestStatus.QUEST_PROGRESSING && quest.Actions.TrueForAll(x => x.Complete >= x.Requirement.Value)) {
				quest.Status = (int)QuestStatus.QUEST_READY_TO_COMPLETE;
			}
		}

		static void DailyQuestReward(Session s, RequestQuestGetBonus q, ResponseQuestGetBonus a)
		{
			MsgQuestProgress quest = DailyQuest(s, q.Index);
			if (quest == null || quest.Status != (int)QuestStatus.QUEST_READY_TO_COMPLETE) {
				a.Result = ResponseCode.ERROR_QUEST_NOT_COMPLETE;
				return;
			}
			s.Player.Add(quest.Bonus);
			a.Bonus.AddRange(quest.Bonus);
			quest.Status = (int)QuestStatus.QUEST_COMPLETE;
			a.Progress = quest;
			a.TimeUnlockNextDailyQuest = Quests(s).TimeUnlockNextDailyQuest = Now() + DailyQuestWaitSec;
		}

		// the next daily quest, once the one before is complete: free when its time has come, or for its gold, or for diamonds by the minutes left
		static void QuestUnlock(Session s, RequestQuestUnlock q, ResponseQuestUnlock a)
		{
			MsgQuestProgress quest = DailyQuest(s, q.Index), before = DailyQuest(s, q.Index - 1);
			long wait = Math.Max(0, Quests(s).TimeUnlockNextDailyQuest - Now());
			long price = q.MoneyType == MoneyType.USE_GOLD ? quest?.PriceUnlockGold ?? 0
				: (long)Math.Ceiling(wait / 60.0 * Data.Const(ConstantType.CONSTANT_QUEST).QuestConfig.DailyQuestQuickUnlockDiamondPerMinute);
			if (quest == null || quest.Status != (int)QuestStatus.QUEST_READY_TO_START || (before != null && before.Status != (int)QuestStatus.QUEST_COMPLETE)) {
				a.Result = ResponseCode.ERROR_QUEST_INVALID_STATUS;
			} else if (q.MoneyType == MoneyType.FREE ? wait > 0 : price <= 0 && wait > 0) {
				a.Result = ResponseCode.ERROR_INVALID_MONEY;
			} else if (q.MoneyType != MoneyType.FREE && !s.Player.Add(q.MoneyType == MoneyType.USE_GOLD ? 2 : 3, 0, -price)) {
				a.Result = q.MoneyType == MoneyType.USE_GOLD ? ResponseCode.ERROR_NOT_ENOUGH_GOLD : ResponseCode.ERROR_NOT_ENOUGH_DIAMOND;
			} else {
				quest.Status = (int)QuestStatus.QUEST_PROGRESSING;
				Progressed(quest);
				a.Progress = quest;
				a.TimeUnlockNextDailyQuest = Quests(s).TimeUnlockNextDailyQuest;
			}
		}

		// one action of a quest in progress done at once for the quest's diamond price
		static void QuestCompleteAction(Session s, RequestQuestCompleteAction q, ResponseQuestCompleteAction a)
		{
			MsgQuestProgress quest = DailyQuest(s, q.Index);
			MsgQuestAction action = quest == null || q.ActionIndex < 0 || q.ActionIndex >= quest.Actions.Count ? null : quest.Actions[q.ActionIndex];
			if (action == null || quest.Status != (int)QuestStatus.QUEST_PROGRESSING || action.Complete >= action.Requirement.Value) {
				a.Result = ResponseCode.ERROR_QUEST_INVALID_STATUS;
			} else if (!s.Player.Add(3, 0, -quest.PriceDiamondCompleteAnAction)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_DIAMOND;
			} else {
				action.Complete = action.Requirement.Value;
				Progressed(quest);
				a.Progress = quest;
			}
		}

		// a command done counts for the daily quests in progress that ask for it; the client hears of it by a push
		static void QuestProgress(Session s, CommandId cmd)
		{
			if (!questKinds.TryGetValue(cmd, out EnumQuestType kind) || Quests(s) == null) return;
			ResponseQuestUpdateNotify notify = new ResponseQuestUpdateNotify();
			foreach (MsgQuestProgress quest in Quests(s).DailyQuest) {
				MsgQuestAction action = quest.Status == (int)QuestStatus.QUEST_PROGRESSING ? quest.Actions.Find(x => x.Requirement.Params[0] == (int)kind && x.Complete < x.Requirement.Value) : null;
				if (action == null) continue;
				action.Complete++;
				Progressed(quest);
				notify.UpdatedProgress.Add(quest);
			}
			if (notify.UpdatedProgress.Count > 0) Push(s.Player, CommandId.QUEST_UPDATE_NOTIFY, notify);
		}

		// an achievement whose action is done gives its bonus and asks twice as much for the next level; taken at level 4 it is done
		static void AchievementReward(Session s, RequestQuestGetBonus q, ResponseQuestGetBonus a)
		{
			MsgQuestProgressAchievement ach = Quests(s).Achievements.Find(x => x.Id == q.Index);
			MsgQuestAction action = ach == null || ach.Actions.Count == 0 ? null : ach.Actions[0];
			if (action == null || action.Complete < action.Requirement.Value || ach.Status == (int)QuestStatus.QUEST_DONE) {
				a.Result = ResponseCode.ERROR_QUEST_NOT_COMPLETE;
				return;
			}
			s.Player.Add(ach.Bonus);
			a.Bonus.AddRange(ach.Bonus);
			if (ach.Level >= 4) {
				ach.Status = (int)QuestStatus.QUEST_DONE;
			} else {
				ach.Level++;
				action.Requirement.Value *= 2;
			}
			a.ProgressNext = new MsgQuestProgress { Id = ach.Id, Type = QuestType.QUEST_ACHIEVEMENT, Level = ach.Level, Status = ach.Status, Actions = ach.Actions, Bonus = ach.Bonus };
		}

		// a level trophy (Id 7000 + its place on the trophy tree), once the player's level reaches it; each is taken once
		static void TrophyBonus(Session s, RequestTrophyBonus q, ResponseTrophyBonus a)
		{
			MsgTrophyConst trophy = Data.Const(ConstantType.CONSTANT_TROPHY)?.TrophyLevel?.Trophy.Find(x => x.Id == q.TrophyId);
			if (trophy == null || Quests(s).TrophyReceived.Contains(q.TrophyId)) {
				a.Result = ResponseCode.ERROR_ACTION_ALREADY_PERFORMED;
			} else if (s.Player.Indexer.Level < trophy.NeededValue) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_LEVEL;
			} else {
				Quests(s).TrophyReceived.Add(q.TrophyId);
				s.Player.Add(trophy.Bonuses);
				a.ReceivedBonus.AddRange(trophy.Bonuses);
			}
		}

		// the bonus of the next level not yet taken, once that level is reached (the request names none)
		static void GetLevelBonus(Session s, RequestGetLevelBonus q, ResponseGetLevelBonus a)
		{
			UserIndexerMsg ix = s.Player.Indexer;
			MsgLevelConst level = Data.Const(ConstantType.CONSTANT_LEVEL)?.Levels?.Items.Find(l => l.Level == ix.LevelBonusReceived + 1);
			if (level == null || level.Level > ix.Level) {
				a.Result = ResponseCode.ERROR_BONUS_RECEIVED;
			} else {
				s.Player.Add(level.Bonus);
				ix.LevelBonusReceived = level.Level;
			}
			a.Indexer = ix;
		}

		// how long the pot change that a level unlocking a pot offers stays open (no constant of the client holds it)
		const long ChangePotOfferSec = 3600;

		// the offer of the highest level reached that unlocks a pot: a pot of the type below it (LevelUpControl.showChangePot
		// names NewPot.Type - 1) becomes the new one; it opens when first asked for and stays open its time
		static ResponseLevelUpShowPot ChangePotOffer(Session s)
		{
			UserIndexerMsg ix = s.Player.Indexer;
			MsgLevelConst level = Data.Const(ConstantType.CONSTANT_LEVEL)?.Levels?.Items.FindLast(l => l.Level <= ix.Level && l.Unlock.Exists(u => u.Category == 5 && u.Type > 1));
			if (level == null) return null;
			int pot = level.Unlock.Find(u => u.Category == 5 && u.Type > 1).Type;
			if (!s.Player.PotOffers.TryGetValue(level.Level, out long start)) s.Player.PotOffers[level.Level] = start = Now();
			long remain = start + ChangePotOfferSec - Now();
			if (remain <= 0) return null;
			int garden = s.Player.Indexer.CurrentGardenId;
			return new ResponseLevelUpShowPot {
				UnlockedLevel = level.Level, RequiredPot = new MsgItem { Category = 5, Type = pot - 1, Amount = 1 }, NewPot = new MsgItem { Category = 5, Type = pot, Amount = 1 },
				SlotPot = new MsgItem { Category = 5, Type = pot - 1, Amount = GardenPots(s, garden, pot - 1).Count },
				StoragePot = new MsgItem { Category = 5, Type = pot - 1, Amount = s.Player.Count(5, pot - 1) },
				FullTime = ChangePotOfferSec, RemainTime = remain
			};
		}

		// the slots of a garden (1-3; 16 places each) holding a pot of the type
		static List<MsgGardenSlot> GardenPots(Session s, int garden, int pot)
		{
			return s.Player.Garden.Slots.FindAll(x => (x.Pos - 1) / 16 + 1 == garden && x.Pot != null && x.Pot.Id == pot);
		}

		static void LevelUpShowPot(Session s, RequestLevelUpShowPot q, ResponseLevelUpShowPot a)
		{
			ResponseLevelUpShowPot offer = ChangePotOffer(s);
			if (offer == null) a.Result = ResponseCode.ERROR_INVALID_LEVEL;
			else Data.Merge(offer, a);
		}

		// while the offer is open, one pot of the required type (from the garden: its first slot holding one) becomes the new pot
		static void LevelUpChangePot(Session s, RequestLevelUpChangePot q, ResponseLevelUpChangePot a)
		{
			ResponseLevelUpShowPot offer = ChangePotOffer(s);
			int from = offer?.RequiredPot.Type ?? 0, to = offer?.NewPot.Type ?? 0;
			MsgGardenSlot slot = offer == null || !q.FromGarden ? null : q.SlotId > 0 ? GardenPots(s, q.GardenId, from).Find(x => x.Pos == q.SlotId) : GardenPots(s, q.GardenId, from).Find(x => true);
			if (offer == null) {
				a.Result = ResponseCode.ERROR_INVALID_LEVEL;
			} else if (q.FromGarden ? slot == null : !s.Player.Add(5, from, -1)) {
				a.Result = ResponseCode.ERROR_POT_NOT_ENOUGH;
			} else if (slot != null) {
				slot.Pot.Id = to;
				a.Slot = slot;
			} else {
				s.Player.Add(5, to, 1);
			}
		}
	}

	partial class Player
	{
		// the pot change offers opened: the level that unlocked the pot -> when the offer opened
		public readonly Dictionary<int, long> PotOffers = new Dictionary<int, long>();
	}
}
