// Stand-in for the game's server: the player's own garden (watering, coins, fertilizer, pests, ladybugs, removing, cross-breeding,
// pots and their upgrades and combos, garden boosts, gardens 2 and 3, backgrounds).
using System;
using System.Collections.Generic;
using Farm;

namespace GameServer
{
	partial class Player
	{
		// the gardens the player is not in, by id (the one he is in is Garden)
		public readonly Dictionary<int, MsgUserGarden> Gardens = new Dictionary<int, MsgUserGarden>();

		// the start garden's plants were watered before the player came: data/player.json holds their TimeWater as -seconds
		public Player()
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			foreach (MsgGardenSlot slot in Garden.Slots) if (slot.Plant != null && slot.Plant.TimeWater < 0) slot.Plant.TimeWater += now;
		}
	}

	static partial class Commands
	{
		// the temporary background a new player may take (BonusBGHandler) stays this long
		const long BonusBackgroundSec = 7 * 86400;
		const int BonusBackground = 10;

		static MsgPlantGrowConst GrowConst()
		{
			return Data.Const(ConstantType.CONSTANT_PLANT)?.PlantGrowConst ?? new MsgPlantGrowConst();
		}

		static MsgGardenPlant PlantIn(Session s, int pos)
		{
			MsgGardenPlant p = Slot(s, pos)?.Plant;
			return p != null && p.Id > 0 ? p : null;
		}

		static long YoungSec(MsgGardenPlant p)
		{
			return (long)p.SecGrow * GrowConst().GrowPeriodBudBasispoint / 10000;
		}

		// the growth as the client works it out from the watering time (SlotHandler.LoadPlant); not watered yet: as stored
		static PlantStatus StatusNow(MsgGardenPlant p)
		{
			long t = Now() - p.TimeWater;
			if (p.TimeWater <= 0 || t <= 0) return p.Status;
			long young = YoungSec(p), adult = young + (long)p.SecGrow * GrowConst().GrowPeriodSmallBasispoint / 10000;
			return t <= young ? PlantStatus.STATUS_GROWING_BUD : t < adult ? PlantStatus.STATUS_GROWING_SMALL : t < p.SecGrow ? PlantStatus.STATUS_GROWING_MATURE : PlantStatus.STATUS_RIPEN;
		}

		// the coins dropped so far: one each DropCoinInterval after the bud, at most GoldDropTotal (SlotHandler.UpdateCoinStack)
		static long CoinsDropped(MsgGardenPlant p)
		{
			long t = p.TimeWater > 0 ? Now() - p.TimeWater - YoungSec(p) : 0;
			return t <= 0 || p.DropCoinInterval <= 0 ? 0 : Math.Min(p.GoldDropTotal, t / p.DropCoinInterval);
		}

		// up to coins of those lying under the plant picked up: their gold to the player
		static long PickCoins(Session s, MsgGardenPlant p, long coins)
		{
			p.GoldDropCurrent = CoinsDropped(p);
			coins = Math.Min(coins, p.GoldDropCurrent - p.GoldDropCollected - p.GoldDropStolen);
			if (coins <= 0) return 0;
			p.GoldDropCollected += coins;
			s.Player.Add(2, 0, coins * p.DropCoinValue);
			return coins * p.DropCoinValue;
		}

		static void PlantWater(Session s, RequestPlantWater q, ResponsePlantWater a)
		{
			MsgGardenPlant p = PlantIn(s, q.SlotId);
			if (p == null || p.Status != PlantStatus.STATUS_SEED) {
				a.Result = ResponseCode.ERROR_GARDEN_PLANT_INVALID_STATUS;
				return;
			}
			p.TimeWater = Now();
			p.Status = PlantStatus.STATUS_GROWING_BUD;
		}

		static void PlantCollectGold(Session s, RequestPlantCollectGold q, ResponsePlantCollectGold a)
		{
			MsgGardenPlant p = PlantIn(s, q.SlotId);
			if (p == null) a.Result = ResponseCode.ERROR_GARDEN_PLANT_INVALID_STATUS;
			else a.CollectedGold = (int)PickCoins(s, p, q.DropCoinAmount);
		}

		// a drag over several plants: all the coins under each
		static void PlantCollectGoldsMultiSlots(Session s, RequestPlantCollectGoldsMultiSlots q, ResponsePlantCollectGoldsMultiSlots a)
		{
			foreach (int pos in q.Slots) {
				MsgGardenPlant p = PlantIn(s, pos);
				int gold = p == null ? 0 : (int)PickCoins(s, p, p.GoldDropTotal);
				a.SlotGold.Add(gold);
				a.CollectedGold += gold;
			}
		}

		// a fertilizer (item 13 of its type) once on a growing plant
		static void PlantFertilize(Session s, RequestPlantFertilize q, ResponsePlantFertilize a)
		{
			MsgGardenPlant p = PlantIn(s, q.SlotId);
			PlantStatus st = p == null ? PlantStatus.STATUS_INVALID : StatusNow(p);
			if (st <= PlantStatus.STATUS_SEED || st >= PlantStatus.STATUS_RIPEN || p.Fertilizer.Count > 0) {
				a.Result = ResponseCode.ERROR_GARDEN_PLANT_INVALID_STATUS;
			} else if (!s.Player.Add(13, q.FertilizeType, -1)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				p.Fertilizer.Add(q.FertilizeType);
			}
		}

		// the spade: a plant without pests leaves the pot
		static void PlantCancel(Session s, RequestPlantCancel q, ResponsePlantCancel a)
		{
			MsgGardenPlant p = PlantIn(s, q.SlotId);
			if (p == null || p.PestHealth > 0) {
				a.Result = ResponseCode.ERROR_GARDEN_PLANT_INVALID_STATUS;
				return;
			}
			Unmix(s, a.Slot);
			a.Slot.Plant = new MsgGardenPlant();
		}

		static void Unmix(Session s, MsgGardenSlot slot)
		{
			MsgGardenSlot other = slot.MixToSlot > 0 ? Slot(s, slot.MixToSlot) : null;
			if (other != null) other.MixToSlot = -1;
			slot.MixToSlot = -1;
		}

		// each spray takes one health from the pest; none left, the pest is gone
		static void PlantSprayPest(Session s, RequestPlantSprayPest q, ResponsePlantSprayPest a)
		{
			MsgGardenPlant p = PlantIn(s, q.SlotId);
			if (p == null || p.PestHealth <= 0) {
				a.Result = ResponseCode.ERROR_PEST_INVALID;
				return;
			}
			p.PestHealth--;
			p.PestSprayCount++;
			p.PestTimeLastSpray = Now();
			if (p.PestHealth == 0) p.PestId = 0;
		}

		// the ladybug on a ripe plant goes to the storage (item 14/1)
		static void PlantCollectBug(Session s, RequestPlantCollectBug q, ResponsePlantCollectBug a)
		{
			MsgGardenPlant p = PlantIn(s, q.SlotId);
			if (p == null || p.BugId <= 0) {
				a.Result = ResponseCode.ERROR_GARDEN_PLANT_OUT_OF_LADY_BUG;
				return;
			}
			p.BugId = 0;
			a.CollectedBugs.Add(new MsgItem { Category = 14, Type = 1, Amount = 1 });
			s.Player.Add(a.CollectedBugs);
		}

		// two growing plants without pests, neither mixed yet, tied with a rope (item 13 of MixItem)
		static void PlantMix(Session s, RequestPlantMix q, ResponsePlantMix a)
		{
			MsgGardenSlot from = Slot(s, q.SlotFromId), to = Slot(s, q.SlotToId);
			Func<MsgGardenSlot, bool> growing = x => x?.Plant != null && x.Plant.Id > 0 && x.Plant.PestHealth == 0
				&& StatusNow(x.Plant) >= PlantStatus.STATUS_GROWING_SMALL && StatusNow(x.Plant) < PlantStatus.STATUS_RIPEN;
			if (!growing(from) || !growing(to) || from == to) {
				a.Result = ResponseCode.ERROR_GARDEN_PLANT_CANT_MIX;
			} else if (from.MixToSlot > 0 || to.MixToSlot > 0) {
				a.Result = ResponseCode.ERROR_GARDEN_PLANT_ALREADY_MIX;
			} else if (!s.Player.Add(13, q.MixItem, -1)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				from.MixToSlot = to.Pos;
				to.MixToSlot = from.Pos;
				from.MixItem = to.MixItem = q.MixItem;
				a.MixSuccess = true;
			}
		}

		static MsgPotConst PotConst(int id)
		{
			return Data.Const(ConstantType.CONSTANT_POT)?.Pot?.Items.Find(p => p.Id == id);
		}

		// a pot from the barn (or bought) into a slot, the pot there back to the barn; or two slots swapped, pot and plant
		static void PotMove(Session s, RequestPotMove q, ResponsePotMove a)
		{
			MsgGardenSlot to = Slot(s, q.SlotIdTo), from = q.SlotIdFrom > 0 ? Slot(s, q.SlotIdFrom) : null;
			a.SlotTo = to;
			a.PotCombo = s.Player.Garden.PotCombo;
			if (to == null || (q.SlotIdFrom > 0 && from == null)) {
				a.Result = ResponseCode.ERROR_GARDEN_SLOT_INVALID;
			} else if (from != null) {
				from.Pos = q.SlotIdTo;
				to.Pos = q.SlotIdFrom;
				if (from.MixToSlot > 0 || to.MixToSlot > 0) {
					Unmix(s, from);
					Unmix(s, to);
				}
				a.SlotTo = from;
				a.SlotFrom = to;
				from.Pot = from.Pot ?? new MsgGardenPot();
				to.Pot = to.Pot ?? new MsgGardenPot();
				a.PotAmountFromAfter = s.Player.Count(5, from.Pot.Id);
				a.PotAmountToAfter = s.Player.Count(5, to.Pot.Id);
			} else if (to.Plant != null && to.Plant.Id > 0) {
				a.Result = ResponseCode.ERROR_POT_HAS_PLANT;
			} else if (to.Pot != null && to.Pot.Id == q.PotId) {
				a.Result = ResponseCode.ERROR_POT_SAME_ID;
			} else {
				MsgShopItem item = q.BuyPot ? Data.Const(ConstantType.CONSTANT_SHOP)?.Shop?.Items.Find(i => i.SellItem.Category == 5 && i.SellItem.Type == q.PotId) : null;
				MsgItem cost = item == null ? null : Price(item, q.BuyType, 1);
				if (q.BuyPot && cost == null) {
					a.Result = ResponseCode.ERROR_INVALID_MONEY;
				} else if (q.BuyPot ? !s.Player.Add(cost.Category, cost.Type, -cost.Amount) : !s.Player.Add(5, q.PotId, -1)) {
					a.Result = q.BuyPot ? Short(cost) : ResponseCode.ERROR_POT_NOT_ENOUGH;
				} else {
					if (to.Pot != null && to.Pot.Id > 0) s.Player.Add(5, to.Pot.Id, 1);
					to.Pot = new MsgGardenPot { Id = q.PotId };
					a.PotAmountFromAfter = s.Player.Count(5, q.PotId);
				}
			}
		}

		// the upgrade way the client chose: its costs taken, success by chance (clovers raise it); a failure costs CostFail
		// unless the papers (item 13/16) insure it
		static void PotUpgrade(Session s, RequestPotUpgrade q, ResponsePotUpgrade a)
		{
			MsgGardenSlot slot = Slot(s, q.SlotId);
			MsgPotConst pc = PotConst(q.PotId);
			MsgUpgradePotInfo info = pc == null ? null : q.UpgradeDiamondOneClick ? pc.UpgradeDiamondOneClick : q.UpgradeExtra ? pc.UpgradeCostExtra
				: q.MoneyType == MoneyType.USE_DIAMOND ? pc.UpgradeCostDiamond : pc.UpgradeCostGold;
			a.PotCombo = s.Player.Garden.PotCombo;
			bool insured = info != null && info.LuckyCharmNeed > 0 && q.UseLuckyCharm >= info.LuckyCharmNeed;
			List<MsgItem> extra = new List<MsgItem>();
			if (q.UseClover > 0) extra.Add(new MsgItem { Category = 13, Type = 15, Amount = q.UseClover });
			if (insured) extra.Add(new MsgItem { Category = 13, Type = 16, Amount = info.LuckyCharmNeed });
			if (slot?.Pot == null || slot.Pot.Id != q.PotId || info == null || info.UpgradeToPot <= 0) {
				a.Result = ResponseCode.ERROR_POT_NOT_UPGRADEABLE;
				return;
			}
			if (s.Player.Indexer.Level < info.RequireLevel) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_LEVEL;
				return;
			}
			if (q.UseClover > info.MaxCloverAllow) {
				a.Result = ResponseCode.ERROR_POT_TOO_MANY_CLOVER;
				return;
			}
			int rate = info.SuccessBasispoint + q.UseClover * info.SuccessBasispointIncreasePerClover;
			bool success = rate >= 10000 || Random.Shared.Next(10000) < rate;
			List<MsgItem> cost = new List<MsgItem>(extra);
			if (success || !insured) cost.AddRange(success ? info.CostSuccess : info.CostFail);
			foreach (MsgItem i in cost) {
				if (s.Player.Count(i.Category, i.Type) < i.Amount) {
					a.Result = i.Category == 2 ? ResponseCode.ERROR_NOT_ENOUGH_GOLD : i.Category == 3 ? ResponseCode.ERROR_NOT_ENOUGH_DIAMOND : ResponseCode.ERROR_NOT_ENOUGH_ITEM;
					return;
				}
			}
			foreach (MsgItem i in cost) s.Player.Add(i.Category, i.Type, -i.Amount);
			a.ConsumeItems.AddRange(cost);
			a.UpgradeResult = success ? UpgradePotResult.UPGRADE_SUCCESS : UpgradePotResult.UPGRADE_FAIL;
			if (success) slot.Pot.Id = info.UpgradeToPot;
		}

		// the combo chosen is active while the garden holds the pots it asks for
		static void PotUpdateCombo(Session s, RequestPotUpdateCombo q, ResponsePotUpdateCombo a)
		{
			MsgUserGarden g = s.Player.Garden;
			ResponseGetConst c = Data.Const(ConstantType.CONSTANT_POT);
			MsgPotComboRequirement need = c?.PotComboRequirement?.Items.Find(r => r.ComboId == q.ComboId);
			if (c?.PotCombo?.Items.Find(x => x.Id == q.ComboId) == null || need == null) {
				a.Result = ResponseCode.ERROR_INVALID_PARAM;
			} else if (need.PotRequire.Exists(r => g.Slots.FindAll(x => x.Pot != null && x.Pot.Id == r.Key).Count < r.Value)) {
				a.Result = ResponseCode.ERROR_POT_NOT_ENOUGH;
			} else {
				g.PotCombo = new MsgUserPotCombo { ActivePotCombo = q.ComboId };
			}
			a.PotCombo = g.PotCombo;
		}

		static MsgUserGarden GardenOf(Session s, int id)
		{
			return s.Player.Garden.GardenId == id ? s.Player.Garden : s.Player.Gardens.TryGetValue(id, out MsgUserGarden g) ? g : null;
		}

		// the boosts on each garden the player has
		static void GetGardenInfo(Session s, RequestGetGardenInfo q, ResponseGetGardenInfo a)
		{
			a.Boosts.Add(new MsgGardenBoostOnGarden { GardenId = s.Player.Garden.GardenId, GardenBoost = s.Player.Garden.Boosts });
			foreach (MsgUserGarden g in s.Player.Gardens.Values) a.Boosts.Add(new MsgGardenBoostOnGarden { GardenId = g.GardenId, GardenBoost = g.Boosts });
		}

		// a boost item (category 26) put on the garden's one boost place
		static void GardenBoostUse(Session s, RequestGardenBoostUse q, ResponseGardenBoostUse a)
		{
			MsgUserGarden g = GardenOf(s, q.GardenId);
			if (g == null || Data.Const(ConstantType.CONSTANT_GARDEN_BOOST)?.GardenBoostConstList?.Items.Find(b => b.Id == q.BoostId) == null) {
				a.Result = ResponseCode.ERROR_INVALID_PARAM;
			} else if (g.Boosts.Count > 0) {
				a.Result = ResponseCode.ERROR_GARDEN_BOOST_SLOT_NOT_EMPTY;
			} else if (!s.Player.Add(26, q.BoostId, -1)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				g.Boosts.Add(new MsgGardenBoost { BoostId = q.BoostId });
			}
			if (g != null) a.GardenBoost = g.Boosts;
		}

		static void GardenBoostUpdate(Session s, RequestGardenBoostUpdate q, ResponseGardenBoostUpdate a)
		{
			// kept in the storage, which the client reads it from (UserData.readStorage) with each reply that carries one
			if (q.UpdateConfig) s.Player.Storage.AutoUseGardenBoost = q.AutoUseGardenBoost;
			a.AutoUseGardenBoost = s.Player.Storage.AutoUseGardenBoost;
		}

		// to garden 2 or 3: the next one opens at its level, with the slots its garden slot constants give free
		static void SelectGarden(Session s, RequestSelectGarden q, ResponseSelectGarden a)
		{
			UserIndexerMsg ix = s.Player.Indexer;
			MsgGardenUnlockConst c = Data.Const(ConstantType.CONSTANT_GARDEN_UNLOCK)?.GardenUnlock?.Items.Find(x => x.Id == q.GardenId);
			if (c == null || q.GardenId > ix.CurrentGardenUnlocked + 1) {
				a.Result = ResponseCode.ERROR_INVALID_PARAM;
				return;
			}
			if (ix.Level < c.RequiredLevel) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_LEVEL;
				return;
			}
			MsgUserGarden g = GardenOf(s, q.GardenId);
			if (g == null) {
				g = new MsgUserGarden { GardenId = q.GardenId, Background = 1, UnlockedPlants = s.Player.Garden.UnlockedPlants };
				foreach (MsgGardenSlotConst free in Data.Const(ConstantType.CONSTANT_GARDEN_SLOT).GardenSlot.Items.FindAll(x => x.RequiredLevel == 0)) {
					g.Slots.Add(new MsgGardenSlot { Pos = (q.GardenId - 1) * 16 + free.Id, MixToSlot = -1, Pot = new MsgGardenPot { Id = 1 } });
				}
			}
			s.Player.Gardens[s.Player.Garden.GardenId] = s.Player.Garden;
			s.Player.Gardens.Remove(q.GardenId);
			s.Player.State[typeof(MsgUserGarden)] = g;
			ix.CurrentGardenId = q.GardenId;
			ix.CurrentGardenUnlocked = Math.Max(ix.CurrentGardenUnlocked, q.GardenId);
			while (ix.BackgroundUsing.Count < q.GardenId) ix.BackgroundUsing.Add(1);
		}

		// a background the player has (item 10) into the garden; or the temporary bonus background, once
		static void ChangeBackground(Session s, RequestChangeBackground q, ResponseChangeBackground a)
		{
			UserIndexerMsg ix = s.Player.Indexer;
			int id = q.IsBonus ? BonusBackground : q.BackGroundId;
			if (q.IsBonus ? ix.HasBonusBg : id != 1 && s.Player.Count(10, id) <= 0) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
				return;
			}
			if (q.IsBonus) {
				ix.HasBonusBg = true;
				s.Player.Add(10, id, 1);
				a.EndDateSec = Now() + BonusBackgroundSec;
			}
			int garden = q.GardenId > 0 ? q.GardenId : ix.CurrentGardenId;
			while (ix.BackgroundUsing.Count < garden) ix.BackgroundUsing.Add(1);
			ix.BackgroundUsing[garden - 1] = id;
			if (garden == ix.CurrentGardenId) ix.Background = id;
			// a background with a decor constant of its id brings that pet auto into its garden
			a.Petautos = new MsgPetAutoList();
			for (int i = 0; i < ix.BackgroundUsing.Count; i++) {
				int bg = ix.BackgroundUsing[i];
				if (Data.Const(ConstantType.CONSTANT_DECOAUTO)?.Decoautos?.Items.Exists(d => d.MId == bg) == true) a.Petautos.Pets.Add(new MsgPetAuto { Id = bg, Garden = i + 1 });
			}
			a.CurPetauto = a.Petautos.Pets.Find(p => p.Garden == ix.CurrentGardenId);
		}
	}
}
