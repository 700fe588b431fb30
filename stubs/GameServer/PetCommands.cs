// Stand-in for the game's server: the pets' part of the command table (feed, bathe, play, resets, wake, wear and skin).
using System;
using System.Collections.Generic;
using Farm;

namespace GameServer
{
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
	}
}
