// Stand-in for the game's server: the pets' part of the command table (care, wake, wear and skin, skills, house, rescue, diary, pet autos).
using System;
using System.Collections.Generic;
using Farm;

namespace GameServer
{
	partial class Player
	{
		public int PetRescuers;
	}

	static partial class Commands
	{
		static readonly ConstantType[] petConsts = { ConstantType.CONSTANT_PET_ONLY, ConstantType.CONSTANT_PET_CAT_ONLY, ConstantType.CONSTANT_PET_PENGUIN_ONLY };
		static readonly ConstantType[] petItemConsts = { ConstantType.CONSTANT_PET_ITEM, ConstantType.CONSTANT_PET_CAT_ITEM, ConstantType.CONSTANT_PET_PENGUIN_ITEM };
		static readonly ConstantType[] petWearConsts = { ConstantType.CONSTANT_PET_WEAR, ConstantType.CONSTANT_PET_CAT_WEAR, ConstantType.CONSTANT_PET_PENGUIN_WEAR };

		// dogs are the house's Pets, cats its PetCollection[0], penguins PetCollection[1]
		static List<MsgPet> Pets(Session s, int type)
		{
			MsgUserPetHouse house = s.Player.PetHouse;
			return type == 0 ? house.Pets : type - 1 < house.PetCollection.Count ? house.PetCollection[type - 1].Pets : null;
		}

		static MsgPet Pet(Session s, int type, int index, int id)
		{
			List<MsgPet> pets = type >= 0 && type <= 2 ? Pets(s, type) : null;
			return pets != null && index >= 0 && index < pets.Count && pets[index].Id == id ? pets[index] : null;
		}

		static MsgPetConst PetConst(MsgPet pet)
		{
			ResponseGetConst c = Data.Const(petConsts[pet.Type]);
			return (pet.Type == 0 ? c?.Pet : pet.Type == 1 ? c?.PetCat : c?.PetPenguin)?.Items.Find(x => x.Id == pet.Id);
		}

		static MsgPetItemConst PetItem(int type, int id)
		{
			ResponseGetConst c = type >= 0 && type <= 2 ? Data.Const(petItemConsts[type]) : null;
			return (type == 0 ? c?.PetItem : type == 1 ? c?.PetCatItem : c?.PetPenguinItem)?.Items.Find(x => x.Id == id && x.SupportPetType.Contains(type));
		}

		static MsgPetWearConst PetWear(int type, int id)
		{
			ResponseGetConst c = type >= 0 && type <= 2 ? Data.Const(petWearConsts[type]) : null;
			return (type == 0 ? c?.PetWear : type == 1 ? c?.PetCatWear : c?.PetPenguinWear)?.Items.Find(x => x.Id == id);
		}

		static MsgPetGeneralConst PetGeneral()
		{
			return Data.Const(ConstantType.CONSTANT_PET_GENERAL).PetGeneral;
		}

		// a pet item is paid with one of the stock (USE_ITEM) or its gold (by level where so priced) or diamond price
		static ResponseCode PayPetItem(Session s, MsgPetItemConst item, MoneyType money, out long spent)
		{
			spent = money == MoneyType.USE_GOLD ? item.PriceGold * (item.PriceGoldByLevel ? s.Player.Indexer.Level : 1) : money == MoneyType.USE_DIAMOND ? item.PriceDiamond : 0;
			int cat = money == MoneyType.USE_GOLD ? 2 : money == MoneyType.USE_DIAMOND ? 3 : 17;
			if (money != MoneyType.USE_ITEM && spent <= 0) return ResponseCode.ERROR_NOT_ALLOW_MONEY;
			if (!s.Player.Add(cat, cat == 17 ? item.Id : 0, cat == 17 ? -1 : -spent)) return Short(new MsgItem { Category = cat == 17 ? 0 : cat });
			return ResponseCode.SUCCESS;
		}

		// happiness and tidiness fall by the minute from the value they had at their base time
		static int Now(int value, long since, int perMinute)
		{
			return (int)Math.Max(0, value - (Now() - since) * perMinute / 60);
		}

		// each care the pet gets brings the player the hearts of one game
		static List<MsgItem> Hearts(Session s)
		{
			MsgItem heart = new MsgItem { Category = 22, Amount = PetGeneral().HeartPerGame };
			s.Player.Add(heart.Category, 0, heart.Amount);
			return new List<MsgItem> { heart };
		}

		// the checks every care shares: the pet, the item meant for it, a pet that has eaten (for a bath or a game)
		static ResponseCode Care(Session s, int type, int index, int id, int itemId, bool fed, out MsgPet pet, out MsgPetItemConst item)
		{
			pet = Pet(s, type, index, id);
			item = PetItem(type, itemId);
			return pet == null ? ResponseCode.ERROR_PET_INVALID : item == null ? ResponseCode.ERROR_PET_ITEM_INVALID
				: fed && pet.TimeFull < Now() ? ResponseCode.ERROR_PET_HUNGRY : ResponseCode.SUCCESS;
		}

		static void PetFeed(Session s, RequestPetFeed q, ResponsePetFeed a)
		{
			long spent = 0;
			a.Result = Care(s, q.PetType, q.PetIndex, q.PetId, q.FoodId, false, out MsgPet pet, out MsgPetItemConst food);
			if (a.Result == ResponseCode.SUCCESS && (food.SecPetFull <= 0 || pet.TimeFull >= Now())) a.Result = food.SecPetFull <= 0 ? ResponseCode.ERROR_PET_ITEM_INVALID : ResponseCode.ERROR_PET_FULL;
			if (a.Result == ResponseCode.SUCCESS) a.Result = PayPetItem(s, food, q.BuyType, out spent);
			if (a.Result != ResponseCode.SUCCESS) return;
			pet.TimeFullStart = Now();
			pet.TimeFull = pet.TimeFullStart + food.SecPetFull;
			a.SpentMoney = spent;
			a.TargetPet = pet;
			a.BonusItems = Hearts(s);
		}

		static void PetBath(Session s, RequestPetTakeBath q, ResponsePetTakeBath a)
		{
			long spent = 0;
			a.Result = Care(s, q.PetType, q.PetIndex, q.PetId, q.ItemId, true, out MsgPet pet, out MsgPetItemConst tool);
			MsgPetConst c = pet == null ? null : PetConst(pet);
			if (a.Result == ResponseCode.SUCCESS && (tool.TidyGain <= 0 || pet.BathToday >= c.BathMaxDaily)) a.Result = tool.TidyGain <= 0 ? ResponseCode.ERROR_PET_ITEM_INVALID : ResponseCode.ERROR_PET_TOO_MANY_ACTION_TODAY;
			if (a.Result == ResponseCode.SUCCESS) a.Result = PayPetItem(s, tool, q.BuyType, out spent);
			if (a.Result != ResponseCode.SUCCESS) return;
			pet.Tidy = Math.Min(c.TidyMax, Now(pet.Tidy, pet.SecTidyBase, c.TidyDecreasePerMinute) + tool.TidyGain);
			pet.SecTidyBase = Now();
			pet.BathToday++;
			a.SpendMoney = spent;
			a.TargetPet = pet;
			a.Bonus = Hearts(s);
		}

		static void PetPlay(Session s, RequestPetPlay q, ResponsePetPlay a)
		{
			long spent = 0;
			a.Result = Care(s, q.PetType, q.PetIndex, q.PetId, q.ItemId, true, out MsgPet pet, out MsgPetItemConst toy);
			MsgPetConst c = pet == null ? null : PetConst(pet);
			if (a.Result == ResponseCode.SUCCESS && (toy.HappyGain <= 0 || pet.PlayToday >= c.PlayMaxDaily)) a.Result = toy.HappyGain <= 0 ? ResponseCode.ERROR_PET_ITEM_INVALID : ResponseCode.ERROR_PET_TOO_MANY_ACTION_TODAY;
			if (a.Result == ResponseCode.SUCCESS) a.Result = PayPetItem(s, toy, q.BuyType, out spent);
			if (a.Result != ResponseCode.SUCCESS) return;
			pet.Happy = Math.Min(c.HappyMax, Now(pet.Happy, pet.SecHappyBase, c.HappyDecreasePerMinute) + toy.HappyGain);
			pet.SecHappyBase = Now();
			pet.PlayToday++;
			a.SpentMoney = spent;
			a.TargetPet = pet;
			a.Bonus = Hearts(s);
		}

		// "play now" / "bath now": the pet's meter emptied for diamonds, a price per interval of the time it had left
		static ResponseCode ResetMeter(Session s, MsgPet pet, MoneyType money, bool bath, out long spent)
		{
			MsgPetConst c = PetConst(pet);
			MsgPetGeneralConst g = PetGeneral();
			int value = bath ? Now(pet.Tidy, pet.SecTidyBase, c.TidyDecreasePerMinute) : Now(pet.Happy, pet.SecHappyBase, c.HappyDecreasePerMinute);
			int perMinute = bath ? c.TidyDecreasePerMinute : c.HappyDecreasePerMinute;
			int interval = bath ? g.BathResetDiamondPriceInterval : g.PlayResetDiamondPriceInterval;
			spent = Math.Max(bath ? g.BathResetDiamondPriceMin : g.PlayResetDiamondPriceMin, (value * 60 / perMinute / interval + 1) * (bath ? g.BathResetDiamondPricePerInterval : g.PlayResetDiamondPricePerInterval));
			if (money != MoneyType.USE_DIAMOND) return ResponseCode.ERROR_NOT_ALLOW_MONEY;
			if (!s.Player.Add(3, 0, -spent)) return ResponseCode.ERROR_NOT_ENOUGH_DIAMOND;
			if (bath) {
				pet.Tidy = 0;
				pet.SecTidyBase = Now();
			} else {
				pet.Happy = 0;
				pet.SecHappyBase = Now();
			}
			return ResponseCode.SUCCESS;
		}

		static void PetResetBath(Session s, RequestPetResetBath q, ResponsePetResetBath a)
		{
			MsgPet pet = Pet(s, q.PetType, q.PetIndex, q.PetId);
			long spent = 0;
			a.Result = pet == null ? ResponseCode.ERROR_PET_INVALID : ResetMeter(s, pet, q.BuyType, true, out spent);
			a.SpentMoney = spent;
			a.TargetPet = pet;
		}

		static void PetResetPlay(Session s, RequestPetResetPlay q, ResponsePetResetPlay a)
		{
			MsgPet pet = Pet(s, q.PetType, q.PetIndex, q.PetId);
			long spent = 0;
			a.Result = pet == null ? ResponseCode.ERROR_PET_INVALID : ResetMeter(s, pet, q.BuyType, false, out spent);
			a.SpentMoney = spent;
			a.TargetPet = pet;
		}

		// a cat or a penguin asleep since it came (TimeLastGrow) wakes at once for diamonds: a price per minute of sleep left
		static void PetWakeUp(Session s, RequestPetWakeUp q, ResponsePetWakeUp a)
		{
			MsgPet pet = q.PetType > 0 ? Pet(s, q.PetType, q.PetIndex, q.PetId) : null;
			MsgPetConst c = pet == null ? null : PetConst(pet);
			long left = c == null ? 0 : pet.TimeLastGrow + c.SecSleep - Now();
			a.Cost = Math.Max(c?.WakeUpDiamondMin ?? 0, (left + 59) / 60 * (c?.WakeUpDiamondPerMinute ?? 0));
			a.Result = pet == null ? ResponseCode.ERROR_PET_INVALID : pet.Status != 3 || left <= 0 ? ResponseCode.ERROR_PET_INVALID_STATUS
				: q.MoneyType != MoneyType.USE_DIAMOND ? ResponseCode.ERROR_NOT_ALLOW_MONEY : !s.Player.Add(3, 0, -a.Cost) ? ResponseCode.ERROR_NOT_ENOUGH_DIAMOND : ResponseCode.SUCCESS;
			if (a.Result != ResponseCode.SUCCESS) return;
			pet.Status = 10;
			a.Pet = pet;
		}

		// a wear of the house's store put on the pet (WearIndex -1: the pet's own look)
		static void PetChangeWear(Session s, RequestPetChangeWear q, ResponsePetChangeWear a)
		{
			MsgPet pet = Pet(s, q.PetType, q.PetIndex, q.PetId);
			List<MsgPetWearInfo> store = s.Player.PetHouse.WearStore;
			if (pet == null || q.WearIndex >= store.Count || (q.WearIndex >= 0 && PetWear(q.PetType, store[q.WearIndex].Id)?.RequirePetId != pet.Id)) {
				a.Result = pet == null ? ResponseCode.ERROR_PET_INVALID : ResponseCode.ERROR_PET_WEAR_NOT_FIT;
				return;
			}
			pet.Wear = q.WearIndex < 0 ? null : store[q.WearIndex];
			a.TargetPet = pet;
		}

		// a wear made for the pet bought for its gold or diamond price, kept in the house's store and put on
		static void PetBuyWear(Session s, RequestPetBuyWear q, ResponsePetBuyWear a)
		{
			MsgPet pet = Pet(s, q.PetType, q.PetIndex, q.PetId);
			MsgPetWearConst wear = PetWear(q.PetType, q.WearId);
			MsgUserPetHouse house = s.Player.PetHouse;
			a.SpendMoney = wear == null ? 0 : q.MoneyType == MoneyType.USE_GOLD ? wear.PriceGold : q.MoneyType == MoneyType.USE_DIAMOND ? wear.PriceDiamond : 0;
			a.Result = pet == null ? ResponseCode.ERROR_PET_INVALID : wear == null ? ResponseCode.ERROR_PET_WEAR_INVALID : wear.RequirePetId != pet.Id ? ResponseCode.ERROR_PET_WEAR_NOT_FIT
				: house.OwnWear.Contains(wear.Id) ? ResponseCode.ERROR_PET_WEAR_OWNED : a.SpendMoney <= 0 ? ResponseCode.ERROR_NOT_ALLOW_MONEY
				: !s.Player.Add(q.MoneyType == MoneyType.USE_GOLD ? 2 : 3, 0, -a.SpendMoney) ? Short(new MsgItem { Category = q.MoneyType == MoneyType.USE_GOLD ? 2 : 3 }) : ResponseCode.SUCCESS;
			if (a.Result != ResponseCode.SUCCESS) return;
			house.OwnWear.Add(wear.Id);
			house.WearStore.Add(pet.Wear = new MsgPetWearInfo { Id = wear.Id });
			a.TargetPet = pet;
		}

		// the dog in use takes the look of another dog while it stays fed; its own id takes its own look back
		static void PetChangeSkin(Session s, RequestPetChangeSkin q, ResponsePetChangeSkin a)
		{
			MsgUserPetHouse house = s.Player.PetHouse;
			MsgPet pet = q.PetIndex >= 0 && q.PetIndex < house.Pets.Count ? house.Pets[q.PetIndex] : null;
			bool own = pet != null && q.SkinId == pet.Id;
			a.Result = pet == null ? ResponseCode.ERROR_PET_INVALID : !PetConst(pet).CanChangeSkin ? ResponseCode.ERROR_PET_NOT_HAS_ABILITY
				: !own && PetConst(new MsgPet { Id = q.SkinId }) == null ? ResponseCode.ERROR_INVALID_PARAM : !own && pet.TimeFull < Now() ? ResponseCode.ERROR_PET_HUNGRY : ResponseCode.SUCCESS;
			if (a.Result != ResponseCode.SUCCESS) return;
			pet.CurSkin = own ? 0 : q.SkinId;
			pet.TimeSkin = own ? 0 : pet.TimeFull;
			a.TargetPet = pet;
		}

		// the house's active dog, the one that goes with the player
		static MsgPet ActiveDog(MsgUserPetHouse house)
		{
			return house.Pets.Count > 0 ? house.Pets[Math.Clamp(house.ActivePetIndex, 0, house.Pets.Count - 1)] : null;
		}

		// the other players of this server with what the dog sniffs for: coins under a plant, a bug, a worm, a hungry dog
		static List<Player> Sniff(Session s, int type, out ResponseCode result)
		{
			MsgPet dog = ActiveDog(s.Player.PetHouse);
			result = dog == null ? ResponseCode.ERROR_PET_NOT_ACTIVE : dog.TimeFull < Now() ? ResponseCode.ERROR_PET_HUNGRY : ResponseCode.SUCCESS;
			List<Player> found = new List<Player>();
			if (result != ResponseCode.SUCCESS) return found;
			int kind = type > 5 && type < 9 ? type - 5 : type == 12 ? 11 : type;
			lock (s.Host.players) {
				foreach (Player p in s.Host.players.Values) {
					if (p == s.Player) continue;
					bool hungry = p.PetHouse.Pets.Exists(d => d.TimeFull < Now());
					if (kind == 11 ? hungry : p.Garden.Slots.Exists(g => g.Plant != null && g.Plant.Id > 0
						&& (kind == 1 ? CoinsDropped(g.Plant) > g.Plant.GoldDropCollected + g.Plant.GoldDropStolen : kind == 2 ? g.Plant.BugId > 0 : kind == 3 && g.Plant.PestId > 0))) found.Add(p);
				}
			}
			return found;
		}

		static void PetSniff(Session s, RequestPetSniff q, ResponsePetSniff a)
		{
			List<string> ids = Sniff(s, q.PetSniffType, out ResponseCode result).ConvertAll(p => p.Id);
			a.Result = result;
			(q.PetSniffType == 1 ? a.FriendHasGold : q.PetSniffType == 2 ? a.FriendHasBug : q.PetSniffType == 3 ? a.FriendHasWorm : a.FriendHasHungryPet).AddRange(ids);
		}

		static void PetSniffStranger(Session s, RequestPetSniffStranger q, ResponsePetSniffStranger a)
		{
			List<MsgUserAvatar> found = Sniff(s, q.PetSniffType, out ResponseCode result).ConvertAll(Avatar);
			a.Result = result;
			(q.PetSniffType == 6 ? a.StrangerfriendHasGold : q.PetSniffType == 7 ? a.StrangerfriendHasBug : q.PetSniffType == 8 ? a.StrangerfriendHasWorm : a.StrangerfriendHasHungryPet).AddRange(found);
		}

		// the dog of the first days waits for four rescuers; asked to check, it is let out once they are there (or let go):
		// the dog in use, fed for twelve hours, as the client counts
		static void PetRescue(Session s, RequestRescuePet q, ResponseRescuePet a)
		{
			MsgUserPetHouse house = s.Player.PetHouse;
			for (int i = 0; i < s.Player.PetRescuers; i++) a.FriendList.Add(new MsgFriend());
			if (!q.CheckActivated || (s.Player.PetRescuers < 4 && !q.LetItGo)) return;
			house.Activated = true;
			house.ActivePetIndex = 0;
			house.Pets[0].TimeFull = Now() + 43200L;
		}

		// a rescuer of the emergency team costs ten diamonds, as the client counts
		static void AddPetRescuer(Session s, RequestAddPetRescuer q, ResponseAddPetRescuer a)
		{
			if (!s.Player.Add(3, 0, -10)) a.Result = ResponseCode.ERROR_NOT_ENOUGH_DIAMOND;
			else s.Player.PetRescuers++;
		}

		// the exp the pet dropped while fed goes to the player
		static void PetCollectExp(Session s, RequestPetCollectExp q)
		{
			MsgPet pet = Pet(s, q.PetType, q.PetIndex, q.PetId);
			if (pet == null || pet.DropExpCurrent <= pet.DropExpCollected) return;
			s.Player.AddExp(pet.DropExpCurrent - pet.DropExpCollected);
			pet.DropExpCollected = pet.DropExpCurrent;
		}

		static void PetSelect(Session s, RequestPetSelect q)
		{
			if (q.PetType == 0 && q.PetIndex >= 0 && q.PetIndex < s.Player.PetHouse.Pets.Count) s.Player.PetHouse.ActivePetIndex = q.PetIndex;
		}

		// a house of the store put up in a garden (1 dog, 2 cat, 3 penguin)
		static void PetChangeHouse(Session s, RequestPetChangeHouse q)
		{
			MsgUserPetHouse house = s.Player.PetHouse;
			if (!house.HouseStore.Contains(q.HouseId) || q.GardenId < 1 || q.GardenId > 3) return;
			while (house.HouseUsing.Count < q.GardenId) house.HouseUsing.Add(0);
			house.HouseUsing[q.GardenId - 1] = q.HouseId;
		}

		// the diary of what visitors did: read, counted, shared, deleted; the gold and ladybugs the pets kept from thieves collected
		static void DiaryUpdate(Session s, RequestDiaryUpdate q, ResponseDiaryUpdate a)
		{
			MsgUserDiary diary = s.Player.Get<MsgUserDiary>();
			List<MsgUserDiaryEntry> entries = diary.Entries.FindAll(e => q.EntryIds.Contains(e.Id));
			if (q.Action == DiaryAction.DIARY_ACTION_FEED && entries.Exists(e => e.Feed)) {
				a.Result = ResponseCode.ERROR_DIARY_ENTRY_ALREADY_FEED;
				return;
			}
			foreach (MsgUserDiaryEntry e in entries) {
				if (q.Action == DiaryAction.DIARY_ACTION_READ) e.Read = true;
				else if (q.Action == DiaryAction.DIARY_ACTION_COUNT) e.Count = true;
				else if (q.Action == DiaryAction.DIARY_ACTION_FEED) e.Feed = true;
				else if (q.Action == DiaryAction.DIARY_ACTION_DELETE) diary.Entries.Remove(e);
			}
			if (q.Action == DiaryAction.DIARY_ACTION_COLLECT_GOLD) {
				if (diary.CollectedGold > 0) a.CollectedItems.Add(new MsgItem { Category = 2, Amount = diary.CollectedGold });
				if (diary.CollectLadyBug > 0) a.CollectedItems.Add(new MsgItem { Category = 14, Type = 1, Amount = diary.CollectLadyBug });
				s.Player.Add(a.CollectedItems);
				diary.CollectedGold = diary.CollectLadyBug = 0;
			}
			a.Diary = diary;
		}

		// the fed penguin casts once each TotalFishingTime / FishDaily seconds since LastFishing (FishDaily casts at most in store);
		// the exchange's rod is paid with one held or its gold or diamond price, its fish (Amount: kg) goes to the fish weight 17:607
		static void PlayFishing(Session s, RequestPlayFishing q, ResponsePlayFishing a)
		{
			MsgPet pet = Pets(s, 2)?.Count > 0 ? Pets(s, 2)[0] : null;
			MsgExchangeConst ex = Data.Const(ConstantType.CONSTANT_EXCHANGE_ITEMS)?.ExchangeConstList?.ExchangeConst.Find(x => x.Id == q.IdExchange);
			MsgItem rodItem = ex?.ItemsSource.Find(i => i.Category == 17), fish = ex?.ItemsDest.Find(i => i.Category == 17);
			MsgPetItemConst rod = rodItem == null ? null : PetItem(2, rodItem.Type);
			int daily = pet == null ? 0 : Data.Const(ConstantType.CONSTANT_PET_PENGUIN_LEVEL)?.PetPenguinLevel?.Items.Find(x => x.Level == pet.Level)?.PetSkills.Find(x => x.PetId == pet.Id)?.FishDaily ?? 0;
			int interval = daily <= 0 ? 0 : Math.Max(1, PetConst(pet).TotalFishingTime / daily);
			long casts = interval == 0 ? 0 : Math.Min(daily, (Now() - pet.LastFishing) / interval);
			long spent = 0;
			a.Result = pet == null ? ResponseCode.ERROR_PET_INVALID : rod == null || fish == null ? ResponseCode.ERROR_PET_ITEM_INVALID
				: pet.TimeFull < Now() ? ResponseCode.ERROR_PET_HUNGRY : casts <= 0 ? ResponseCode.ERROR_PET_TOO_MANY_ACTION_TODAY : PayPetItem(s, rod, q.MoneyType, out spent);
			if (a.Result != ResponseCode.SUCCESS) return;
			pet.LastFishing = (int)(casts >= daily ? Now() - (daily - 1) * interval : pet.LastFishing + interval);
			s.Player.Add(17, 607, fish.Amount);
			a.ListItemsSource.Add(q.MoneyType == MoneyType.USE_ITEM ? new MsgItem { Category = 17, Type = rod.Id, Amount = 1 } : new MsgItem { Category = q.MoneyType == MoneyType.USE_GOLD ? 2 : 3, Amount = spent });
			a.Fish = fish;
			a.FishWeight = (int)fish.Amount;
			a.TotalWeight = s.Player.Count(17, 607);
			a.LastFishing = pet.LastFishing;
		}

		// the pet autos that came with backgrounds: one works in a garden, eating the food made for it (a pet item of no pet type)
		static void PetAutoFeed(Session s, RequestPetAutoFeed q, ResponsePetAutoFeed a)
		{
			MsgPetAuto pet = s.Player.Get<MsgPetAutoList>()?.Pets.Find(p => p.Id == q.PetId);
			MsgPetItemConst food = Data.Const(ConstantType.CONSTANT_PET_ITEM)?.PetItem?.Items.Find(x => x.Id == q.FoodId && x.SupportPetType.Count == 0);
			a.Result = pet == null ? ResponseCode.ERROR_PET_INVALID : food == null || food.SecPetFull <= 0 ? ResponseCode.ERROR_PET_ITEM_INVALID
				: pet.TimeFull > Now() ? ResponseCode.ERROR_PET_FULL : !s.Player.Add(17, q.FoodId, -1) ? ResponseCode.ERROR_NOT_ENOUGH_ITEM : ResponseCode.SUCCESS;
			if (a.Result != ResponseCode.SUCCESS) return;
			pet.TimeFull = Now() + food.SecPetFull;
			if (s.Player.Get<MsgPetAuto>()?.Id == pet.Id) s.Player.State[typeof(MsgPetAuto)] = pet;
			a.PetAuto = pet;
		}

		// the pet auto sent to work in the garden, the one there before going back to the list
		static void PetAutoChange(Session s, RequestPetAutoChange q, ResponsePetAutoChange a)
		{
			MsgPetAutoList list = s.Player.Get<MsgPetAutoList>();
			MsgPetAuto pet = list?.Pets.Find(p => p.Id == q.PetId);
			if (pet == null) {
				a.Result = ResponseCode.ERROR_PET_INVALID;
				return;
			}
			foreach (MsgPetAuto p in list.Pets) if (p.Garden == q.GardenId) p.Garden = 0;
			pet.Garden = q.GardenId;
			s.Player.State[typeof(MsgPetAuto)] = a.CurPetauto = pet;
			a.Petautos = list;
		}
	}
}
