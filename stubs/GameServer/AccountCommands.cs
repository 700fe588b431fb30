// Stand-in for the game's server: the account's part of the command table (social accounts and the choice of account on a conflict,
// social names, tutorial step, play time, the store's diamond packs, the cheat codes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Farm;

namespace GameServer
{
	partial class Session
	{
		// the social account this game asked to map while another game account held it: the player's choice is about it
		public RequestSnsMapAccount SnsConflict;
	}

	static partial class Commands
	{
		// the diamond packs the store lists (data/dms.json); buying them is refused all the same
		static readonly ResponseDMSConst dmsPacks = JsonSerializer.Deserialize<ResponseDMSConst>(File.ReadAllText(Path.Combine(Data.Dir, "dms.json")),
			new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });

		static string SnsId(Player p, AccountType type)
		{
			UserIndexerMsg ix = p.Indexer;
			return type == AccountType.ZALO ? ix.SnsIdZalo : type == AccountType.FACEBOOK ? ix.SnsIdFacebook : type == AccountType.ZING_ME ? ix.SnsIdZingme : null;
		}

		// the social account's id, name and picture on the player's indexer (an empty id unmaps it)
		static void MapSns(Player p, AccountType type, string id, string name, string avatar)
		{
			UserIndexerMsg ix = p.Indexer;
			if (type == AccountType.ZALO) {
				ix.SnsIdZalo = id;
				ix.SnsDisplayName = name ?? string.Empty;
				ix.SnsAvatar = avatar ?? string.Empty;
			} else if (type == AccountType.FACEBOOK) {
				ix.SnsIdFacebook = id;
				ix.SnsFacebookDisplayName = name ?? string.Empty;
				ix.SnsFacebookAvatar = avatar ?? string.Empty;
			} else if (type == AccountType.ZING_ME) {
				ix.SnsIdZingme = id;
			}
		}

		static Player SnsOwner(Session s, AccountType type, string id)
		{
			lock (s.Host.players) return string.IsNullOrEmpty(id) ? null : new List<Player>(s.Host.players.Values).Find(p => SnsId(p, type) == id);
		}

		// a social account belongs to one game account: held by another, the game is shown that one (PreviousIndexer) to choose
		static void SnsMap(Session s, RequestSnsMapAccount q, ResponseSnsMapAccount a)
		{
			Player owner = SnsOwner(s, q.AccountType, q.SnsId);
			string mine = SnsId(s.Player, q.AccountType);
			a.PreviousIndexer = null;
			if (mine == null || string.IsNullOrEmpty(q.SnsId) || (mine.Length > 0 && mine != q.SnsId)) {
				a.Result = ResponseCode.ERROR_INVALID_PARAM;
			} else if (owner != null && owner != s.Player) {
				a.Result = ResponseCode.ERROR_SNS_ID_MAPPED;
				a.PreviousIndexer = owner.Indexer;
				s.SnsConflict = q;
			} else {
				MapSns(s.Player, q.AccountType, q.SnsId, q.DisplayName, q.Avatar);
			}
		}

		// the choice on a conflict: ACCEPT plays the account that holds the social account, REJECT moves the social account to this one
		static void ChangeAccount(Session s, RequestLoadPreviousAccount q, ResponseLoadPreviousAccount a)
		{
			RequestSnsMapAccount m = s.SnsConflict;
			Player owner = m == null || m.AccountType != q.SnsType ? null : SnsOwner(s, m.AccountType, m.SnsId);
			if (owner == null || (q.Action != ActionType.ACCEPT_PREVIOUS_ACCOUNT && q.Action != ActionType.REJECT_PREVIOUS_ACCOUNT)) {
				a.Result = ResponseCode.ERROR_INVALID_PARAM;
				return;
			}
			Player kept = owner;
			if (q.Action == ActionType.REJECT_PREVIOUS_ACCOUNT) {
				MapSns(owner, m.AccountType, string.Empty, null, null);
				MapSns(kept = s.Player, m.AccountType, m.SnsId, m.DisplayName, m.Avatar);
			}
			s.SnsConflict = null;
			a.UserId = kept.Id;
			a.LoginPass = kept.Pass;
			a.AccountType = q.SnsType;
		}

		// the names and pictures of the player's mapped social accounts, as friends see them
		static void SnsInfo(Session s, RequestGetSnsInfo q, ResponseGetSnsInfo a)
		{
			UserIndexerMsg ix = s.Player.Indexer;
			if (ix.SnsIdZalo.Length > 0 && !string.IsNullOrEmpty(q.ZaloDisplayname)) MapSns(s.Player, AccountType.ZALO, ix.SnsIdZalo, q.ZaloDisplayname, q.ZaloAvatar);
			if (ix.SnsIdFacebook.Length > 0 && !string.IsNullOrEmpty(q.FacebookDisplayname)) MapSns(s.Player, AccountType.FACEBOOK, ix.SnsIdFacebook, q.FacebookDisplayname, q.FacebookAvatar);
		}

		// cheat codes beyond money and level: stock from the constants, the day's counters back to zero, a dog added or raised a level,
		// and the promotion of that id made the one offered
		static void CheatStock(Session s, string code, long value)
		{
			ResponseGetConst shop = Data.Const(ConstantType.CONSTANT_SHOP), pots = Data.Const(ConstantType.CONSTANT_POT), plants = Data.Const(ConstantType.CONSTANT_PLANT);
			long n = value > 0 ? value : 10;
			switch (code) {
				case "+tem": s.Player.Add(7, 7, value > 0 ? value : 100); break;
				case "+item": foreach (MsgShopItem i in shop.Shop.Items) if (Array.IndexOf(UserData.tagItemCountInStorage_Other, i.SellItem.Category) >= 0) s.Player.Add(i.SellItem.Category, i.SellItem.Type, n); break;
				case "+pot": foreach (MsgPotConst p in pots.Pot.Items) s.Player.Add(5, p.Id, 1); break;
				case "add_plant_product": foreach (MsgPlantConst p in plants.Plant.Items) s.Player.Add(20, p.Id, n); break;
				case "pet_hungry": foreach (MsgPet p in s.Player.PetHouse.Pets) p.TimeFull = 0; break;
				case "addPet":
					MsgPetConst dog = Data.Const(ConstantType.CONSTANT_PET_ONLY).Pet.Items.Find(x => !s.Player.PetHouse.Pets.Exists(p => p.Id == x.Id));
					if (dog != null) s.Player.Add(11, dog.Id, 1);
					break;
				case "pet_gain_level":
					MsgPet active = ActiveDog(s.Player.PetHouse);
					if (active != null && Data.Const(ConstantType.CONSTANT_PET_LEVEL).PetLevel.Items.Exists(x => x.Level == active.Level + 1)) active.Level++;
					break;
				case string promotion when promotion.StartsWith("promotion_shop "):
					Events e = Ev(s);
					MsgUserPromotionShop offer = e?.Promotions.Find(x => x.PromoId == int.Parse(promotion.Substring(15)));
					if (offer != null) s.Player.State[typeof(MsgUserPromotionShop)] = e.Promotion = offer;
					break;
				case "resetdaily":
					s.Player.Storage.ShopBuyCounters.Clear();
					foreach (MsgPet p in s.Player.PetHouse.Pets) p.PlayToday = p.BathToday = p.VipCustomerInviteToday = 0;
					break;
			}
		}
	}
}
