// Stand-in for the game's server: the events' part of the command table (collect event, event shop, gift and point exchange,
// lucky money, lucky roulette, special day, saving pay, item invite, promotion, diamond rush), answered only while GameServerHost.EventsOn is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using Farm;

namespace GameServer
{
	// data/event.json as one player's copy: the events and what the player has done in them
	class Events
	{
		public class Gift
		{
			public string GiftId { get; set; }
			public int Point { get; set; }
			public List<MsgItem> Items { get; set; }
		}

		public class LuckyMoneyConst
		{
			public string EventId { get; set; }
			public MsgItem Envelope { get; set; }
			public List<MsgItem> Gifts { get; set; }
		}

		public List<MsgEventCollectItem> Collect { get; set; }
		public List<Gift> Gifts { get; set; }
		public List<MsgEventItemSale> Shop { get; set; }
		public LuckyMoneyConst LuckyMoney { get; set; }
		public List<MsgItem> SpecialDayGift { get; set; }
		public MsgItemInvite ItemInvite { get; set; }
		public List<MsgItem> ItemInviteGift { get; set; }
		public ResponseSavingPayInfo Saving { get; set; }
		public List<MsgUserPromotionShop> Promotions { get; set; }
		// the promotion offered (the first unless a cheat code chose another)
		public MsgUserPromotionShop Promotion { get; set; }
		public ResponseDMSConst DiamondRush { get; set; }
		public long SpecialDayTaken;
		public bool ItemInviteTaken;
		// the lucky roulette: the day its free chips were taken, the draws per chip type since its special gift, the score, the marks taken
		public long FreeChipTaken;
		public Dictionary<int, int> LuckySpins = new Dictionary<int, int>();
		public int LuckyScore;
		public List<int> LuckyBonusTaken = new List<int>();

		static readonly JsonSerializerOptions json = new JsonSerializerOptions {
			PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate, ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true, Converters = { new JsonStringEnumConverter() }
		};

		public static Events Load(long now)
		{
			Events e = JsonSerializer.Deserialize<Events>(File.ReadAllText(Path.Combine(Data.Dir, "event.json")), json);
			foreach (MsgEventCollectItem c in e.Collect) {
				c.StartDate += now;
				c.EndDate += now;
			}
			e.ItemInvite.StartTime += now;
			e.ItemInvite.EndTime += now;
			e.Saving.StartDate += now;
			e.Saving.EndDate += now;
			foreach (MsgUserPromotionShop p in e.Promotions) {
				p.TimeStart += now;
				p.TimeEnd += now;
			}
			e.Promotion = e.Promotions[0];
			e.DiamondRush.StartTime = (now + long.Parse(e.DiamondRush.StartTime)).ToString();
			e.DiamondRush.EndTime = (now + long.Parse(e.DiamondRush.EndTime)).ToString();
			return e;
		}
	}

	static partial class Commands
	{
		// the player's events (null: the server runs none now)
		static Events Ev(Session s)
		{
			if (!GameServerHost.EventsOn) return null;
			if (!s.Player.State.TryGetValue(typeof(Events), out object e)) s.Player.State[typeof(Events)] = e = Events.Load(Now());
			return (Events)e;
		}

		static MsgEventCollectItem Running(Events e, string id)
		{
			return e?.Collect.Find(c => c.EventId == id && c.StartDate <= Now() && Now() < c.EndDate);
		}

		static void Collect(MsgEventCollectItem ev, MsgItem item)
		{
			MsgItem have = ev.CollectedItems.Find(i => i.Category == item.Category && i.Type == item.Type);
			if (have == null) ev.CollectedItems.Add(have = new MsgItem { Category = item.Category, Type = item.Type });
			have.Amount += item.Amount;
		}

		// every event, the asked one first (the client opens the first)
		static void EventInfo(Session s, RequestGetEventInfo q, ResponseGetEventInfo a)
		{
			Events e = Ev(s);
			if (e == null) return;
			a.Event.AddRange(e.Collect);
			int i = a.Event.FindIndex(c => c.EventId == q.EventId);
			if (i > 0) {
				a.Event.Insert(0, a.Event[i]);
				a.Event.RemoveAt(i + 1);
			}
		}

		static void EventShop(Session s, RequestEventShop q, ResponseEventShop a)
		{
			Events e = Ev(s);
			if (e != null) a.ShopItem.AddRange(e.Shop);
		}

		// price x amount in gold, stamps or diamonds; the event items go to the event's collection
		static void BuyEventItem(Session s, RequestBuyEventItem q, ResponseBuyEventItem a)
		{
			Events e = Ev(s);
			MsgEventItemSale sale = e?.Shop.Find(x => x.ShopId == q.ShopId);
			MsgEventCollectItem ev = sale == null ? null : Running(e, sale.EventId);
			a.CurrentBuyItem = sale == null ? new MsgItem() : new MsgItem { Category = sale.EventItem.Category, Type = sale.EventItem.Type, Amount = sale.EventItem.Amount * q.Amount };
			long price = sale == null ? 0 : q.UseGold ? sale.GoldValue : q.UserStamp ? sale.StampValue : sale.DiamondValue;
			MsgItem cost = new MsgItem { Category = q.UseGold ? 2 : q.UserStamp ? 7 : 3, Type = q.UserStamp ? 7 : 0, Amount = price * q.Amount };
			if (ev == null || q.Amount <= 0) {
				a.Result = ev == null ? ResponseCode.ERROR_INVALID_EVENT_ID : ResponseCode.ERROR_SHOP_BUY_INVALID_AMOUNT;
			} else if (price <= 0) {
				a.Result = ResponseCode.ERROR_NOT_ALLOW_MONEY;
			} else if (!s.Player.Add(cost.Category, cost.Type, -cost.Amount)) {
				a.Result = Short(cost);
			} else {
				Collect(ev, a.CurrentBuyItem);
				a.ShopItem = sale;
				a.Currency = cost;
				a.CurrentCollectedItem.AddRange(ev.CollectedItems);
			}
		}

		// a gift box for one of each item collected: its gifts and its points
		static void EventGiftExchange(Session s, RequestEventGiftExchange q, ResponseEventGiftExchange a)
		{
			Events e = Ev(s);
			MsgEventCollectItem ev = Running(e, q.EventId);
			Events.Gift gift = ev != null && ev.GiftInfo.Exists(g => g.GiftId == q.GiftId) ? e.Gifts.Find(g => g.GiftId == q.GiftId) : null;
			if (gift == null) {
				a.Result = ResponseCode.ERROR_INVALID_EVENT_ID;
			} else if (ev.CollectedItems.Count == 0 || ev.CollectedItems.Exists(i => i.Amount < 1)) {
				a.Result = ResponseCode.ERROR_INVALID_EVENT_ITEMS;
			} else {
				foreach (MsgItem i in ev.CollectedItems) i.Amount--;
				s.Player.Add(gift.Items);
				ev.TotalGiftPoint += gift.Point;
				a.GiftInfo.AddRange(ev.GiftInfo);
				a.CollectedItems.AddRange(ev.CollectedItems);
				a.TotalGiftPoint = ev.TotalGiftPoint;
				a.GiftItem.AddRange(gift.Items);
			}
		}

		// the gift of a point mark the event's points have reached, once
		static void EventPointExchange(Session s, RequestEventPointExchange q, ResponseEventPointExchange a)
		{
			MsgEventCollectItem ev = Running(Ev(s), q.EventId);
			MsgEventSaving mark = ev?.SavingGifts.Find(m => m.PointMark == q.PointMark);
			if (mark == null) {
				a.Result = ResponseCode.ERROR_INVALID_EVENT_ID;
			} else if (ev.TotalGiftPoint < mark.PointMark) {
				a.Result = ResponseCode.ERROR_ACTION_DENIED;
			} else if (mark.IsReceived) {
				a.Result = ResponseCode.ERROR_ALREADY_GET_THIS_GIFT;
			} else {
				mark.IsReceived = true;
				s.Player.Add(mark.ListItem);
				a.ListItem.AddRange(mark.ListItem);
			}
		}

		// the lucky money event and the gifts an envelope may hold
		static void LuckyMoneyInfo(Session s, RequestEventLuckyDrawInfo q, ResponseEventLuckyDrawInfo a)
		{
			Events e = Ev(s);
			a.Event = Running(e, e?.LuckyMoney.EventId);
			if (a.Event != null) a.Gifts.AddRange(e.LuckyMoney.Gifts);
		}

		// an envelope of the event's collection opened: one of its gifts
		static void OpenLuckyMoney(Session s, RequestEventLuckyDraw q, ResponseEventLuckyDraw a)
		{
			Events e = Ev(s);
			MsgEventCollectItem ev = Running(e, e?.LuckyMoney.EventId);
			MsgItem envelope = ev?.CollectedItems.Find(i => i.Category == e.LuckyMoney.Envelope.Category && i.Type == e.LuckyMoney.Envelope.Type);
			if (ev == null) {
				a.Result = ResponseCode.ERROR_INVALID_EVENT_ID;
			} else if (envelope == null || envelope.Amount < e.LuckyMoney.Envelope.Amount) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				envelope.Amount -= e.LuckyMoney.Envelope.Amount;
				MsgItem gift = e.LuckyMoney.Gifts[Random.Shared.Next(e.LuckyMoney.Gifts.Count)];
				s.Player.Add(gift.Category, gift.Type, gift.Amount);
				a.UsedItem = e.LuckyMoney.Envelope;
				a.Items.Add(gift);
			}
		}

		// the lucky roulette's constants (CONSTANT_LUCKY_ROULETTE): a wheel per chip type, the free chips, the score marks
		static ResponseGetConst Roulette()
		{
			return Data.Const(ConstantType.CONSTANT_LUCKY_ROULETTE);
		}

		static MsgLuckyRouletteConst Wheel(Events e, int chipType)
		{
			return e == null ? null : Roulette().LuckyRouletteConstList.LuckyRouletteConst.Find(w => w.ChipType == chipType);
		}

		// the lucky roulette's special gifts (its chests), one a wheel
		static void LuckyRouletteInfo(Session s, RequestLuckyRouletteInfo q, ResponseLuckyRouletteInfo a)
		{
			Events e = Ev(s);
			if (e == null) a.Result = ResponseCode.ERROR_EVENT_EXPIRE;
			else foreach (MsgLuckyRouletteConst w in Roulette().LuckyRouletteConstList.LuckyRouletteConst) a.SpecialGifts.Add(w.SpecialGift);
		}

		// the day's free chips, once a day
		static void LuckyFreeChip(Session s, RequestLuckyRouletteFreeChip q, ResponseLuckyRouletteFreeChip a)
		{
			Events e = Ev(s);
			if (e == null || e.FreeChipTaken == Now() / 86400) {
				a.Result = e == null ? ResponseCode.ERROR_EVENT_EXPIRE : ResponseCode.ERROR_BONUS_RECEIVED;
				return;
			}
			e.FreeChipTaken = Now() / 86400;
			foreach (MsgLuckyRouletteFreeChipConst c in Roulette().LuckyRouletteFreeChipConstList.LuckyRouletteFreeChipConst) a.Chips.Add(c.Chip);
			s.Player.Add(a.Chips);
		}

		// a chip of the kind played for one of its wheel's gifts; the draw counts toward the wheel's special gift and adds the chip's score
		static void LuckyDraw(Session s, RequestLuckyRoulettePlay q, ResponseLuckyRoulettePlay a)
		{
			Events e = Ev(s);
			MsgLuckyRouletteConst wheel = Wheel(e, q.ChipType);
			if (wheel == null) {
				a.Result = e == null ? ResponseCode.ERROR_EVENT_EXPIRE : ResponseCode.ERROR_INVALID_PARAM;
			} else if (!s.Player.Add(Defines.Category.CATEGORY_COLLECTION_ITEM, q.ChipType, -1)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				MsgItem gift = wheel.Gifts[Random.Shared.Next(wheel.Gifts.Count)];
				s.Player.Add(gift.Category, gift.Type, gift.Amount);
				e.LuckySpins[q.ChipType] = e.LuckySpins.GetValueOrDefault(q.ChipType) + 1;
				e.LuckyScore += q.ChipType == Defines.CollectionItem.YELLOW_CHIP ? Roulette().YellowChipScore : Roulette().PurpleChipScore;
				a.UsedChip = new MsgItem { Category = Defines.Category.CATEGORY_COLLECTION_ITEM, Type = q.ChipType, Amount = 1 };
				a.Gifts.Add(gift);
			}
		}

		// a wheel's special gift, once its draws reach the wheel's count (YellowMaxSpin, PurpleMaxSpin); its count starts again
		static void LuckySpecialGift(Session s, RequestLuckyRouletteOpenSpecialGift q, ResponseLuckyRouletteOpenSpecialGift a)
		{
			Events e = Ev(s);
			MsgLuckyRouletteConst wheel = Wheel(e, q.ChipType);
			int count = q.ChipType == Defines.CollectionItem.YELLOW_CHIP ? Roulette().YellowMaxSpin : Roulette().PurpleMaxSpin;
			if (wheel == null) {
				a.Result = e == null ? ResponseCode.ERROR_EVENT_EXPIRE : ResponseCode.ERROR_INVALID_PARAM;
			} else if (e.LuckySpins.GetValueOrDefault(q.ChipType) < count) {
				a.Result = ResponseCode.ERROR_ACTION_DENIED;
			} else {
				e.LuckySpins[q.ChipType] -= count;
				s.Player.Add(wheel.SpecialGift.Category, wheel.SpecialGift.Type, wheel.SpecialGift.Amount);
				a.Gifts.Add(wheel.SpecialGift);
			}
		}

		// the gifts of a score mark that the player's draws have reached, once
		static void LuckyBonus(Session s, RequestLuckyRouletteGetBonus q, ResponseLuckyRouletteGetBonus a)
		{
			Events e = Ev(s);
			MsgLuckyRouletteBonusConst mark = e == null ? null : Roulette().LuckyRouletteBonusList.LuckyRouletteBonusConst.Find(m => m.Score == q.Score);
			if (mark == null) {
				a.Result = e == null ? ResponseCode.ERROR_EVENT_EXPIRE : ResponseCode.ERROR_INVALID_PARAM;
			} else if (e.LuckyScore < mark.Score) {
				a.Result = ResponseCode.ERROR_ACTION_DENIED;
			} else if (e.LuckyBonusTaken.Contains(mark.Score)) {
				a.Result = ResponseCode.ERROR_ALREADY_GET_THIS_GIFT;
			} else {
				e.LuckyBonusTaken.Add(mark.Score);
				s.Player.Add(mark.Gifts);
				a.Gifts.AddRange(mark.Gifts);
			}
		}

		// the server's players by their roulette score
		static void LuckyRanking(Session s, RequestGetRanking q, ResponseGetRanking a)
		{
			if (Ev(s) == null) {
				a.Result = ResponseCode.ERROR_EVENT_EXPIRE;
				return;
			}
			lock (s.Host.players) {
				foreach (Player p in s.Host.players.Values) {
					a.Ranking.Add(new MsgLuckyRank { User = Avatar(p), Score = p.State.TryGetValue(typeof(Events), out object e) ? ((Events)e).LuckyScore : 0 });
				}
			}
			a.Ranking.Sort((x, y) => y.Score.CompareTo(x.Score));
		}

		// the special day's gift, once a day while an event runs
		static void SpecialDayInfo(Session s, RequestSpecialDayInfo q, ResponseSpecialDayInfo a)
		{
			Events e = Ev(s);
			a.HasBonus = e != null && e.Collect.Exists(c => Running(e, c.EventId) != null) && e.SpecialDayTaken != Now() / 86400;
		}

		static void SpecialDayGift(Session s, RequestSpecialDayGift q, ResponseSpecialDayGift a)
		{
			ResponseSpecialDayInfo info = new ResponseSpecialDayInfo();
			SpecialDayInfo(s, null, info);
			if (!info.HasBonus) {
				a.Result = Ev(s) == null ? ResponseCode.ERROR_EVENT_EXPIRE : ResponseCode.ERROR_BONUS_RECEIVED;
				return;
			}
			Ev(s).SpecialDayTaken = Now() / 86400;
			s.Player.Add(Ev(s).SpecialDayGift);
			// its event items go to the event's collection too, as the client counts them (EventCollectController.IncreaseEventItem)
			foreach (MsgItem g in Ev(s).SpecialDayGift.FindAll(x => x.Category == 19)) {
				Collect(Ev(s).Collect.Find(c => c.CollectedItems.Exists(x => x.Type == g.Type)) ?? Ev(s).Collect.Find(c => Running(Ev(s), c.EventId) != null), g);
			}
			a.Items.AddRange(Ev(s).SpecialDayGift);
		}

		// the saving event: the diamonds the player has bought (payments are refused here, so none) against its marks
		static void SavingPay(Session s, RequestSavingPayInfo q, ResponseSavingPayInfo a)
		{
			ResponseSavingPayInfo sv = Ev(s)?.Saving;
			MsgSavingPayItem mark = sv?.ListMark.Find(m => m.DiamondMark == q.DiamondMark);
			if (sv == null || Now() >= sv.EndDate) {
				a.Result = ResponseCode.ERROR_EVENT_EXPIRE;
				return;
			}
			if (q.DiamondMark > 0) {
				a.Result = mark == null ? ResponseCode.ERROR_INVALID_PARAM : mark.IsReceived ? ResponseCode.ERROR_BONUS_RECEIVED
					: sv.CurrentExchangeTime >= sv.MaxExchangeTime ? ResponseCode.ERROR_REACH_MAX_ACTION_TIME
					: sv.CurrentDiamond < mark.DiamondMark ? ResponseCode.ERROR_NOT_ENOUGH_DIAMOND_SPEND : ResponseCode.SUCCESS;
				if (a.Result != ResponseCode.SUCCESS) return;
				mark.IsReceived = true;
				sv.CurrentExchangeTime++;
				s.Player.Add(mark.ListReward);
			}
			Data.Merge(sv, a);
		}

		static void ItemInviteCheck(Session s, RequestCheckItemInvite q, ResponseItemInvite a)
		{
			Events e = Ev(s);
			if (e != null) a.ItemInvite.Add(e.ItemInvite);
		}

		// the item invite's gifts, once while it runs
		static void ItemInviteGet(Session s, RequestGetItemInvite q, ResponseGetItemInvite a)
		{
			Events e = Ev(s);
			if (e == null || Now() < e.ItemInvite.StartTime || Now() >= e.ItemInvite.EndTime) {
				a.Result = ResponseCode.ERROR_EVENT_EXPIRE;
			} else if (e.ItemInviteTaken) {
				a.Result = ResponseCode.ERROR_ALREADY_GET_THIS_GIFT;
			} else {
				e.ItemInviteTaken = true;
				s.Player.Add(e.ItemInviteGift);
				a.Items.AddRange(e.ItemInviteGift);
			}
		}

		// the promotion offered to the player; it stays in the player's data (sync) until it ends
		static void CheckDmsBonus(Session s, RequestCheckDMSBonus q, ResponseCheckDMSBonus a)
		{
			Events e = Ev(s);
			if (e == null || Now() >= e.Promotion.TimeEnd) return;
			s.Player.State[typeof(MsgUserPromotionShop)] = a.Promotion = e.Promotion;
		}

		// the diamond rush: its bonus on the diamond packs while it runs (buying them stays refused)
		static void DiamondRush(Session s, ResponseDMSConst a)
		{
			ResponseDMSConst rush = Ev(s)?.DiamondRush;
			if (rush == null) return;
			a.AddBonus = rush.AddBonus;
			a.StartTime = rush.StartTime;
			a.EndTime = rush.EndTime;
		}

		// today's login gift (the gift box's DailyGift), once: it leaves the gift box
		static void DailyGift(Session s, RequestDailyGiftGet q, ResponseDailyGiftGet a)
		{
			MsgGift gift = s.Player.Get<MsgUserGiftBox>()?.DailyGift;
			if (gift?.MGift == null || gift.GiftId != q.Day) {
				a.Result = ResponseCode.ERROR_DAILY_GIFT_INVALID_STATUS;
				return;
			}
			s.Player.Add(gift.MGift.Category, gift.MGift.Type, gift.MGift.Amount);
			a.ReceivedBonus.Add(gift.MGift);
			s.Player.Get<MsgUserGiftBox>().DailyGift = null;
		}

		// a shop item bought as the item of the player's running promotion that the request names costs its promotion price
		static MsgItem PromoPrice(Session s, RequestShopBuy q, MsgShopItem item)
		{
			MsgUserPromotionShop p = s.Player.Get<MsgUserPromotionShop>();
			MsgPromotionShopItemConst promo = p == null || p.PromoId != q.PromotionId || Now() < p.TimeStart || Now() >= p.TimeEnd ? null
				: p.PromoItems.Find(i => i.PromoItemId == q.PromotionItemId && i.ShopId == item.Id && i.MoneyType == q.MoneyType);
			return promo == null ? null : new MsgItem { Category = q.MoneyType == MoneyType.USE_GOLD ? 2 : 3, Amount = promo.Price * q.BuyAmount };
		}
	}
}
