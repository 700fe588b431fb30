// Stand-in for the game's server: the bird garden (birds lay eggs, eggs open into gifts), the mystery chest (missions give gloves,
// gloves open or trade chests) and the nursery's mix machines (unlock, upgrade, mix, skip the time, collect).
using System;
using System.Collections.Generic;
using Farm;

namespace GameServer
{
	static partial class Commands
	{
		// birds: a live bird lays an egg each spawning time (eggs laid while nobody looked are laid at the next look); the nest keeps them
		static void BirdNestInfo(Session s, RequestGetBirdNestInfo q, ResponseGetBirdNestInfo a)
		{
			long now = Now();
			foreach (MsgBird b in s.Player.Birds) {
				MsgBirdsConst c = Data.Const(ConstantType.CONSTANT_PET_BIRD)?.PetBird?.Birds.Find(x => x.BirdId == b.BirdId);
				for (; c != null && c.SpawningTime > 0 && b.SpawningTime <= Math.Min(now, b.ExpireTime); b.SpawningTime += c.SpawningTime) {
					s.Player.Nest.Nest.Add(new MsgBirdEgg { BirdId = b.BirdId, SpawningTime = b.SpawningTime });
				}
			}
			a.Birds.AddRange(s.Player.Birds.FindAll(b => b.ExpireTime > now));
			a.Nest = s.Player.Nest;
		}

		// an egg of the nest (key "<bird id>_<spawning time>") opened: its bird's gifts and a few diamonds
		static void ExchangeBirdEgg(Session s, RequestExchangeBirdEgg q, ResponseExchangeBirdEgg a)
		{
			MsgBirdEgg egg = s.Player.Nest.Nest.Find(e => e.BirdId + "_" + e.SpawningTime == q.NestKey);
			MsgBirdGift gift = egg == null ? null : Data.Const(ConstantType.CONSTANT_PET_BIRD_GIFT)?.PetBirdGift?.BirdGifts.Find(g => g.BirdId == egg.BirdId);
			if (gift == null) {
				a.Result = ResponseCode.ERROR_BIRD_GIFT_IVALID_PARAM;
				return;
			}
			s.Player.Nest.Nest.Remove(egg);
			a.Gifts.AddRange(gift.GiftItems);
			a.Gifts.Add(new MsgItem { Category = 3, Amount = Random.Shared.Next(gift.DiamondMin, gift.DiamondMax + 1) });
			s.Player.Add(a.Gifts);
		}

		// mystery chest: chest types count from 1 in the order of the constants (as the client counts them)
		static MsgMysteryChestConst ChestConst(int type)
		{
			List<MsgMysteryChestConst> chests = Data.Const(ConstantType.CONSTANT_MYSTERY_CHEST).MysteryChestConstList.MysteryChestConst;
			return type >= 1 && type <= chests.Count ? chests[type - 1] : null;
		}

		// a mission done as often as it asks: its gloves go to the chest, once
		static void GetGloves(Session s, RequestGetGloves q, ResponseGetGloves a)
		{
			MsgUserMysteryChest chest = s.Player.Get<MsgUserMysteryChest>();
			MsgMysteryChestMissionConst m = Data.Const(ConstantType.CONSTANT_MYSTERY_CHEST).MysteryChestMissionConstList.MysteryChestMissionConst.Find(x => x.Id == q.MissionIndex);
			int i = q.MissionIndex;
			if (m == null || i >= chest.ListMissionCount.Count || chest.ListMissionCount[i] < m.Condition || chest.ListMissionComplete[i] == 1) {
				a.Result = ResponseCode.ERROR_QUEST_INVALID_STATUS;
				return;
			}
			chest.ListMissionComplete[i] = 1;
			chest.GloveCount += (int)m.Items[0].Amount;
		}

		// a chest with all its gloves opened: its sure gifts (an amount within their range) and, by their luck, its lucky ones;
		// the gloves it took are gone and the first chest comes again
		static void OpenMysteryChest(Session s, RequestOpenMysteryChest q, ResponseOpenMysteryChest a)
		{
			MsgUserMysteryChest chest = s.Player.Get<MsgUserMysteryChest>();
			MsgMysteryChestConst c = ChestConst(q.ChestType);
			if (c == null || q.ChestType != chest.ChestType || chest.GloveCount < c.GloveRequire) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
				return;
			}
			foreach (MsgLuckyItem g in c.Gifts) a.Items.Add(new MsgItem { Category = g.Category, Type = g.Type, Amount = g.MaxAmount > g.MinAmount ? Random.Shared.NextInt64(g.MinAmount, g.MaxAmount + 1) : g.Amount });
			foreach (MsgLuckyItem g in c.LuckyGifts) if (Random.Shared.Next(10000) < g.LuckRate) a.Items.Add(new MsgItem { Category = g.Category, Type = g.Type, Amount = g.Amount });
			s.Player.Add(a.Items);
			chest.GloveCount -= c.GloveRequire;
			chest.ChestType = 1;
		}

		// a chest with all its gloves traded for the next, better one, which asks for more gloves
		static void UpgradeMysteryChest(Session s, RequestUpgradeMysteryChest q, ResponseUpgradeMysteryChest a)
		{
			MsgUserMysteryChest chest = s.Player.Get<MsgUserMysteryChest>();
			MsgMysteryChestConst c = ChestConst(chest.ChestType);
			if (c == null || ChestConst(q.ChestType) == null || q.ChestType != chest.ChestType + 1 || chest.GloveCount < c.GloveRequire) {
				a.Result = ResponseCode.ERROR_NOT_ALLOW_UPGRADE;
				return;
			}
			chest.ChestType = q.ChestType;
		}

		// nursery: machines count from 1; status -2/-1 locked (client only), 0 ready, 1 mixing, 2 done
		static MsgMixPlantSlotInfo MixSlot(Session s, int id)
		{
			return s.Player.Get<MsgUserPlantNursery>().Slots.Find(x => x.Id == id);
		}

		// the next machine opened for the price the client shows (the first of the slot constants)
		static void MixPlantSlotUnlock(Session s, RequestMixPlantSlotUnlock q, ResponseMixPlantSlotUnlock a)
		{
			List<MsgMixPlantSlotInfo> slots = s.Player.Get<MsgUserPlantNursery>().Slots;
			MsgMixPlantSlotConst c = Data.Const(ConstantType.CONSTANT_MIX_PLANT).MixPlantSlot.Items[0];
			bool gold = q.MoneyType == MoneyType.USE_GOLD;
			long price = gold ? c.UnlockPriceGold : q.MoneyType == MoneyType.USE_DIAMOND ? c.UnlockPriceDiamond : 0;
			if (q.SlotId != slots.Count + 1 || price <= 0) {
				a.Result = ResponseCode.ERROR_MIX_PLANT_SLOT_INVALID;
			} else if (!s.Player.Add(gold ? 2 : 3, 0, -price)) {
				a.Result = gold ? ResponseCode.ERROR_NOT_ENOUGH_GOLD : ResponseCode.ERROR_NOT_ENOUGH_DIAMOND;
			} else {
				a.MixPlantSlot = new MsgMixPlantSlotInfo { Id = q.SlotId, Level = 1 };
				slots.Add(a.MixPlantSlot);
				a.SpendMoney = (int)price;
			}
		}

		// a machine's next level, by its chance (each clover adds to it); a failed try costs its own, smaller price
		static void UpgradeMixPlantSlot(Session s, RequestUpgradeMixPlantSlot q, ResponseUpgradeMixPlantSlot a)
		{
			MsgMixPlantSlotInfo slot = MixSlot(s, q.SlotId);
			List<MsgMixPlantSlotLevelConst> levels = Data.Const(ConstantType.CONSTANT_MIX_PLANT).MixPlantSlotLevel.Items;
			MsgMixPlantSlotLevelConst level = slot == null || !levels.Exists(l => l.Level == slot.Level + 1) ? null : levels.Find(l => l.Level == slot.Level);
			MsgUpgradeInfo up = level == null ? null : q.UpgradeType == MoneyType.USE_GOLD ? level.UpgradeGold : q.UpgradeType == MoneyType.USE_DIAMOND ? level.UpgradeDiamond : null;
			a.MixPlantSlot = slot;
			if (up == null) {
				a.Result = ResponseCode.ERROR_MIX_PLANT_SLOT_INVALID_LEVEL;
			} else if (s.Player.Indexer.Level < up.RequireLevel) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_LEVEL;
			} else if (q.UseClover > up.MaxCloverAllow || s.Player.Count(13, 15) < q.UseClover || !up.CostSuccess.TrueForAll(i => s.Player.Count(i.Category, i.Type) >= i.Amount)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				bool success = Random.Shared.Next(10000) < up.SuccessBasispoint + up.SuccessBasispointIncreasePerClover * q.UseClover;
				a.SpendItems.AddRange(success ? up.CostSuccess : up.CostFail);
				s.Player.Add(a.SpendItems, -1);
				s.Player.Add(13, 15, -q.UseClover);
				a.UpgradeResult = success ? UpgradeResult.UPGRADE_RESULT_SUCCESS : UpgradeResult.UPGRADE_RESULT_FAIL;
				if (success) slot.Level++;
			}
		}

		// two plant products mixed in a ready machine for gold (the client's formula): as many seeds of the mix as the machine's level
		// gives, done when the slowest of them would have grown
		static void MixPlantStart(Session s, RequestMixPlantStart q, ResponseMixPlantStart a)
		{
			ResponseGetConst c = Data.Const(ConstantType.CONSTANT_MIX_PLANT);
			MsgMixPlantSlotInfo slot = MixSlot(s, q.SlotId);
			MsgMixPlantSlotLevelConst level = slot == null ? null : c.MixPlantSlotLevel.Items.Find(l => l.Level == slot.Level);
			MsgMixPlantDetailConst mix = c.MixPlant.Items.Find(m => m.SeedId == q.MixFromSeedId)?.MixDetail.Find(d => d.MixToSeedId == q.MixToSeedId);
			if (level == null || slot.Status != 0) {
				a.Result = ResponseCode.ERROR_MIX_PLANT_SLOT_INVALID_STATUS;
				return;
			}
			if (mix == null || mix.MixResultSeeds.Count == 0) {
				a.Result = ResponseCode.ERROR_MIX_PLANT_INVALID;
				return;
			}
			MsgMixPlantGeneralConst g = c.MixPlantGeneral;
			MsgLongMapEntry from = g.MixPlantCostMixSeedPrice.Find(p => p.Key == q.MixFromSeedId), to = g.MixPlantCostMixSeedPrice.Find(p => p.Key == q.MixToSeedId);
			float cost = g.MixPlantCostGoldPerResultSeedSeedFromCoefficient * (from != null && to != null ? from.Value : 0) + g.MixPlantCostGoldPerResultSeedSeedToCoefficient * (from != null && to != null ? to.Value : 0)
				+ g.MixPlantCostGoldPerResultSeedBase + g.MixPlantCostGoldPerResultSeedLevelCoefficeint * s.Player.Indexer.Level;
			List<MsgItem> spend = new List<MsgItem> {
				new MsgItem { Category = 20, Type = q.MixFromSeedId, Amount = g.MixCostPlantProductAmount },
				new MsgItem { Category = 20, Type = q.MixToSeedId, Amount = g.MixCostPlantProductAmount },
				new MsgItem { Category = 2, Amount = (long)Math.Round(cost) * level.BonusIncreaseMixSeed }
			};
			MsgItem shortOf = spend.Find(i => s.Player.Count(i.Category, i.Type) < i.Amount);
			if (shortOf != null) {
				a.Result = shortOf.Category == 2 ? ResponseCode.ERROR_NOT_ENOUGH_GOLD : ResponseCode.ERROR_NOT_ENOUGH_ITEM;
				return;
			}
			s.Player.Add(spend, -1);
			List<MsgItem> seeds = new List<MsgItem>();
			long grow = 0;
			for (int n = 0; n < level.BonusIncreaseMixSeed; n++) {
				int id = mix.MixResultSeeds[Random.Shared.Next(mix.MixResultSeeds.Count)];
				MsgItem seed = seeds.Find(i => i.Type == id);
				if (seed == null) seeds.Add(seed = new MsgItem { Category = 9, Type = id });
				seed.Amount++;
				grow = Math.Max(grow, PlantConst(id)?.GrowSecTotal ?? 0);
			}
			s.Player.Mixes[slot.Id] = (seeds, Now() + grow);
			slot.Status = 1;
			a.MixPlantSlot = slot;
			a.SpendItem.AddRange(spend);
		}

		// a mix finished at once for diamonds by the minutes it had left
		static void MixPlantSkipTime(Session s, RequestMixPlantSkipTime q, ResponseMixPlantSkipTime a)
		{
			MsgMixPlantSlotInfo slot = MixSlot(s, q.SlotId);
			if (slot == null || slot.Status != 1 || !s.Player.Mixes.TryGetValue(slot.Id, out var mix)) {
				a.Result = ResponseCode.ERROR_MIX_PLANT_SLOT_INVALID_STATUS;
				return;
			}
			long left = mix.End - Now();
			int price = left <= 0 ? 0 : (int)Math.Max(1, Math.Ceiling(left / 60f * Data.Const(ConstantType.CONSTANT_MIX_PLANT).MixPlantGeneral.SkipTimePriceDiamondPerMinute));
			if (q.MoneyType != MoneyType.USE_DIAMOND) {
				a.Result = ResponseCode.ERROR_NOT_ALLOW_MONEY;
			} else if (!s.Player.Add(3, 0, -price)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_DIAMOND;
			} else {
				s.Player.Mixes[slot.Id] = (mix.Seeds, Now());
				slot.Status = 2;
				a.SpendMoney = price;
				a.MixPlantSlot = slot;
			}
		}

		// the machines whose mix has had its time are done
		static void MixesDone(Session s)
		{
			foreach (MsgMixPlantSlotInfo slot in s.Player.Get<MsgUserPlantNursery>().Slots) {
				if (slot.Status == 1 && s.Player.Mixes.TryGetValue(slot.Id, out var mix) && mix.End <= Now()) slot.Status = 2;
			}
		}

		// the seeds of a finished mix taken out; the machine is ready again
		static void MixPlantCollect(Session s, RequestMixPlantCollect q, ResponseMixPlantCollect a)
		{
			MsgMixPlantSlotInfo slot = MixSlot(s, q.SlotId);
			if (slot == null || !s.Player.Mixes.TryGetValue(slot.Id, out var mix)) {
				a.Result = ResponseCode.ERROR_MIX_PLANT_SLOT_INVALID_STATUS;
			} else if (mix.End > Now()) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_TIME;
			} else {
				s.Player.Add(mix.Seeds);
				s.Player.Mixes.Remove(slot.Id);
				slot.Status = 0;
				a.ReceivedItems.AddRange(mix.Seeds);
				a.MixPlantSlot = slot;
			}
		}
	}
}
