// Stand-in for the game's server: what players do to one another (friends, visits, actions in a friend's garden, gift boxes, chests, mail, sharing) and the pushes that tell them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Farm;

namespace GameServer
{
	partial class Player
	{
		public Session Session;
		public int StrangerSearches;
		public bool FreeChestUsed;
		// the day (server days since 1970) of the last shared photo and of the last feed on each network's wall
		public long PhotoDay = -1, ZaloFeedDay = -1, FacebookFeedDay = -1;
		public readonly HashSet<string> ChestsOpened = new HashSet<string>();
		public readonly List<MsgMail> Mails = new List<MsgMail>();
	}

	partial class Session
	{
		public BinaryWriter Writer;
	}

	// the server's own tables for friends (data/friend.json)
	class FriendData
	{
		public int GiftBoxCount { get; set; }
		public List<MsgHireGiftConst> HirePrices { get; set; }
		public List<MsgGiftVisitConst> Gifts { get; set; }
		public List<MsgItem> ChestRewards { get; set; }
		public int ChestPriceGold { get; set; }
		public int ChestPriceDiamond { get; set; }
		public List<MsgItem> PhotoBonus { get; set; }
		public List<MsgItem> FeedBonus { get; set; }
	}

	static partial class Commands
	{
		const string Npc = "KimChi";

		static readonly FriendData friends = JsonSerializer.Deserialize<FriendData>(File.ReadAllText(Path.Combine(Data.Dir, "friend.json")),
			new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });

		// another player of this server; the neighbour KimChi that every player has is made the first time someone asks for her
		static Player Other(Session s, string id)
		{
			Dictionary<string, Player> players = s.Host.players;
			lock (players) {
				if (id == Npc && !players.ContainsKey(id)) players[id] = new Player { Id = id, Pass = Guid.NewGuid().ToString("N") };
				return id != null && players.TryGetValue(id, out Player p) ? p : null;
			}
		}

		static MsgUserAvatar Avatar(Player p)
		{
			UserIndexerMsg ix = p.Indexer;
			return new MsgUserAvatar { UserId = p.Id, SnsId = ix.SnsIdZalo, DisplayName = ix.SnsDisplayName, Avatar = ix.SnsAvatar, Level = ix.Level, Exp = ix.Exp, Gold = ix.Gold };
		}

		// a message the server sends by itself to a player who is online, under the push's own command id
		static void Push(Player to, CommandId id, object message)
		{
			BinaryWriter w = to?.Session?.Writer;
			if (w == null) return;
			MemoryStream m = new MemoryStream();
			message.GetType().GetMethod("Serialize", new[] { typeof(Stream), message.GetType() }).Invoke(null, new object[] { m, message });
			try { GameServerHost.Send(w, (short)id, m.ToArray()); } catch (Exception) { }
		}

		// the game accounts behind the friends the client names by game id or by social id (those who do not play are left out)
		static void FriendsInfo(Session s, RequestGetFriendInfo q, ResponseGetFriendInfo a)
		{
			a.Friends = new List<MsgUserAvatar>();
			foreach (MsgUserAvatar f in q.Friends) {
				Player p = Other(s, f.UserId);
				if (p == null && !string.IsNullOrEmpty(f.SnsId)) {
					lock (s.Host.players) p = new List<Player>(s.Host.players.Values).Find(x => x.Indexer.SnsIdZalo == f.SnsId || x.Indexer.SnsIdFacebook == f.SnsId);
				}
				if (p == null) continue;
				MsgUserAvatar found = Avatar(p);
				found.AccountType = f.AccountType;
				found.SnsId = string.IsNullOrEmpty(f.SnsId) ? found.SnsId : f.SnsId;
				a.Friends.Add(found);
			}
		}

		// the friend's garden, gift boxes and pets as the friend has them
		static void FriendVisit(Session s, RequestFriendVisit q, ResponseFriendVisit a)
		{
			Player f = Other(s, q.FriendId);
			if (f == null || f == s.Player) {
				a.Result = ResponseCode.ERROR_INVALID_FRIEND_CODE;
				return;
			}
			a.Indexer = f.Indexer;
			a.Garden = f.Garden;
			a.GiftBox = f.Get<MsgUserGiftBox>();
			a.Pets = f.PetHouse;
			a.PetHouse = f.PetHouse.HouseStore.Count > 0 ? f.PetHouse.HouseStore[0] : 0;
			a.Pet = f.PetHouse.Pets.Count > 0 ? f.PetHouse.Pets[0] : null;
			a.HasDog = a.Pet != null;
		}

		// other players to visit; past 30 searches a day a search costs the level in gold, past 40 twice that, past 50 a diamond
		static void SearchStranger(Session s, RequestGetStrangerFriend q, ResponseGetStrangerFriend a)
		{
			UserIndexerMsg ix = s.Player.Indexer;
			int n = s.Player.StrangerSearches;
			long price = n < 30 ? 0 : n < 40 ? ix.Level : n < 50 ? 2 * ix.Level : 1;
			if (price > 0 && !s.Player.Add(n < 50 ? 2 : 3, 0, -price)) {
				a.Result = n < 50 ? ResponseCode.ERROR_NOT_ENOUGH_GOLD : ResponseCode.ERROR_NOT_ENOUGH_DIAMOND;
				return;
			}
			lock (s.Host.players) foreach (Player p in s.Host.players.Values) if (p != s.Player && p.Id != Npc) a.Strangers.Add(Avatar(p));
			a.VisitStrangerfriend = s.Player.StrangerSearches = n + 1;
		}

		// the owner's planted slot that a visitor acts on; the owner, if online, is told the slot changed
		static MsgGardenSlot FriendSlot(Session s, string owner, int pos, out Player p)
		{
			p = Other(s, owner);
			MsgGardenSlot slot = p == null || p == s.Player ? null : p.Garden.Slots.Find(x => x.Pos == pos);
			return slot?.Plant != null && slot.Plant.Id > 0 ? slot : null;
		}

		static void GardenChanged(Player owner, int pos)
		{
			ResponseGardenSlotUpdatedNotify n = new ResponseGardenSlotUpdatedNotify();
			n.UpdateSlotIds.Add(pos);
			Push(owner, CommandId.GARDEN_UPDATE_BY_FRIEND_NOTIFY, n);
		}

		// coins lying under a friend's plant: a visitor may pick up to the share GoldCanBeCollectedByFriendBasispoint of all it drops
		static void FriendCollectGold(Session s, RequestFriendCollectGold q, ResponseFriendCollectGold a)
		{
			MsgGardenSlot slot = FriendSlot(s, q.OwnerId, q.OwnerSlotId, out Player owner);
			if (slot == null) {
				a.Result = ResponseCode.ERROR_GARDEN_SLOT_INVALID_STATUS;
				return;
			}
			MsgGardenPlant p = slot.Plant;
			int share = GrowConst().GoldCanBeCollectedByFriendBasispoint;
			p.GoldDropCurrent = CoinsDropped(p);
			long cap = share > 0 ? Math.Min(p.GoldDropCurrent, share * p.GoldDropTotal / 10000) : p.GoldDropCurrent;
			long coins = Math.Min(q.CollectAmount, Math.Min(cap - p.GoldDropStolen, p.GoldDropCurrent - p.GoldDropCollected - p.GoldDropStolen));
			a.OwnerSlot = slot;
			if (coins <= 0) {
				a.ActionResult = FriendActionResult.FRIEND_ACTION_RESULT_FAILED;
				return;
			}
			p.GoldDropStolen += coins;
			a.CollectedGold = coins * p.DropCoinValue;
			s.Player.Add(2, 0, a.CollectedGold);
			a.ActionResult = FriendActionResult.FRIEND_ACTION_RESULT_SUCCESS;
			GardenChanged(owner, slot.Pos);
		}

		// a worm of the visitor's (item 15/1) put on a friend's growing plant that has none
		static void FriendPutWorm(Session s, RequestFriendPutWorm q, ResponseFriendPutWorm a)
		{
			MsgGardenSlot slot = FriendSlot(s, q.FriendId, q.SlotId, out Player owner);
			a.OwnerSlot = slot;
			PlantStatus status = slot == null ? PlantStatus.STATUS_INVALID : StatusNow(slot.Plant);
			if (status <= PlantStatus.STATUS_GROWING_BUD || status >= PlantStatus.STATUS_RIPEN || slot.Plant.PestHealth > 0) {
				a.Result = ResponseCode.ERROR_GARDEN_PLANT_INVALID_STATUS;
			} else if (!s.Player.Add(15, 1, -1)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				slot.Plant.PestId = 1;
				slot.Plant.PestHealth = 1;
				slot.Plant.PetSprayUser.Clear();
				a.ListItem.Add(new MsgItem { Category = 15, Type = 1, Amount = 1 });
				a.ActionResult = FriendActionResult.FRIEND_ACTION_RESULT_SUCCESS;
				GardenChanged(owner, slot.Pos);
			}
		}

		// a visitor waters a friend's seed that needs water: it starts growing
		static void FriendWater(Session s, RequestFriendWaterPlant q, ResponseFriendWaterPlant a)
		{
			MsgGardenSlot slot = FriendSlot(s, q.FriendId, q.SlotId, out Player owner);
			a.OwnerSlot = slot;
			if (slot == null || slot.Plant.Status != PlantStatus.STATUS_SEED) {
				a.Result = ResponseCode.ERROR_GARDEN_PLANT_INVALID_STATUS;
				return;
			}
			slot.Plant.TimeWater = Now();
			slot.Plant.Status = PlantStatus.STATUS_GROWING_BUD;
			GardenChanged(owner, slot.Pos);
		}

		// a visitor sprays the pest on a friend's plant, once each; the pest dies when its health is spent
		static void FriendSpray(Session s, RequestFriendSprayPest q, ResponseFriendSprayPest a)
		{
			MsgGardenSlot slot = FriendSlot(s, q.OwnerId, q.OwnerSlotId, out Player owner);
			a.OwnerSlot = slot;
			if (slot == null || slot.Plant.PestHealth <= 0) {
				a.Result = ResponseCode.ERROR_GARDEN_PLANT_INVALID_STATUS;
			} else if (slot.Plant.PetSprayUser.Contains(s.Player.Id)) {
				a.Result = ResponseCode.ERROR_GARDEN_PLANT_USER_ALREADY_SPRAY_WORM;
			} else {
				slot.Plant.PetSprayUser.Add(s.Player.Id);
				slot.Plant.PestSprayCount++;
				if (--slot.Plant.PestHealth == 0) slot.Plant.PestId = 0;
				GardenChanged(owner, slot.Pos);
			}
		}

		// the ladybug on a friend's plant caught by the visitor (item 14/1)
		static void FriendCatchBug(Session s, RequestFriendCatchBug q, ResponseFriendCatchBug a)
		{
			MsgGardenSlot slot = FriendSlot(s, q.FriendId, q.SlotId, out Player owner);
			a.OwnerSlot = slot;
			if (slot == null || slot.Plant.BugId <= 0) {
				a.ActionResult = FriendActionResult.FRIEND_ACTION_RESULT_FAILED;
				return;
			}
			a.ListItem.Add(new MsgItem { Category = (int)ItemCategory.LADYBOSS, Type = 1, Amount = 1 });
			s.Player.Add(a.ListItem);
			slot.Plant.BugId = 0;
			a.ActionResult = FriendActionResult.FRIEND_ACTION_RESULT_SUCCESS;
			GardenChanged(owner, slot.Pos);
		}

		// each friend's chest opens once: the first of the day free, the others for the chest's price in gold or diamonds
		static void AcceptChest(Session s, RequestAcceptGiftChest q, ResponseAcceptGiftChest a)
		{
			Player f = Other(s, q.FriendId);
			int price = q.CurrencyCat == 2 ? friends.ChestPriceGold : q.CurrencyCat == 3 ? friends.ChestPriceDiamond : 0;
			if (f == null || f == s.Player || s.Player.ChestsOpened.Contains(f.Id)) {
				a.Result = ResponseCode.ERROR_ACTION_DENIED;
			} else if (q.CurrencyCat == 0 ? s.Player.FreeChestUsed : price == 0 || q.CurrencyAmount != price) {
				a.Result = ResponseCode.ERROR_NOT_ALLOW_MONEY;
			} else if (price > 0 && !s.Player.Add(q.CurrencyCat, 0, -price)) {
				a.Result = q.CurrencyCat == 2 ? ResponseCode.ERROR_NOT_ENOUGH_GOLD : ResponseCode.ERROR_NOT_ENOUGH_DIAMOND;
			} else {
				s.Player.FreeChestUsed |= price == 0;
				s.Player.ChestsOpened.Add(f.Id);
				a.CurrencyCat = price > 0 ? q.CurrencyCat : 0;
				a.CurrencyAmount = price;
				a.RewardItems.AddRange(friends.ChestRewards);
				s.Player.Add(a.RewardItems);
			}
		}

		static MsgGift Box(Player p, int id)
		{
			return p.Get<MsgUserGiftBox>().GBox.Find(b => b.GiftId == id);
		}

		static void GiftBoxInfo(Session s, RequestGiftBox q, ResponseGiftBox a)
		{
			a.HirePriceList.AddRange(friends.HirePrices);
			a.GiftBox = s.Player.Get<MsgUserGiftBox>();
		}

		// a gift box of the garden hired for one of the hire prices; friends who visit may put a gift in it
		static void HireGiftBox(Session s, RequestHireGiftBox q, ResponseHireGiftBox a)
		{
			MsgItem c = q.HirePrice?.Currency;
			MsgHireGiftConst price = c == null ? null : friends.HirePrices.Find(h => h.TimeSec == q.HirePrice.TimeSec && h.Currency.Category == c.Category && h.Currency.Type == c.Type && h.Currency.Amount == c.Amount);
			if (q.GiftId < 1 || q.GiftId > friends.GiftBoxCount || Box(s.Player, q.GiftId) != null) {
				a.Result = ResponseCode.ERROR_ACTION_DENIED;
			} else if (price == null) {
				a.Result = ResponseCode.ERROR_NOT_ALLOW_MONEY;
			} else if (!s.Player.Add(c.Category, c.Type, -c.Amount)) {
				a.Result = c.Category == 2 ? ResponseCode.ERROR_NOT_ENOUGH_GOLD : c.Category == 3 ? ResponseCode.ERROR_NOT_ENOUGH_DIAMOND : ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				s.Player.Get<MsgUserGiftBox>().GBox.Add(new MsgGift { GiftId = q.GiftId });
				a.Indexer = s.Player.Indexer;
				a.GiftBox = s.Player.Get<MsgUserGiftBox>();
			}
		}

		// the gift in a box taken into the storage (accept) or thrown away (reject)
		static void TakeGift(Session s, int id, bool keep, out MsgGift taken)
		{
			MsgGift box = Box(s.Player, id);
			taken = box?.MGift != null && box.MGift.Amount > 0 ? new MsgGift { GiftId = id, MGift = box.MGift, SenderAvatar = box.SenderAvatar } : null;
			if (taken == null) return;
			if (keep) s.Player.Add(taken.MGift.Category, taken.MGift.Type, taken.MGift.Amount);
			box.MGift = null;
			box.SenderAvatar = null;
		}

		static void AcceptGift(Session s, RequestAcceptGift q, ResponseAcceptGift a)
		{
			TakeGift(s, q.GiftId, true, out MsgGift taken);
			a.Gift = taken;
			a.GiftBox = s.Player.Get<MsgUserGiftBox>();
			if (taken == null) a.Result = ResponseCode.ERROR_ACTION_DENIED;
		}

		static void RejectGift(Session s, RequestRejectGift q, ResponseRejectGift a)
		{
			TakeGift(s, q.GiftId, false, out MsgGift taken);
			a.GiftBox = s.Player.Get<MsgUserGiftBox>();
			if (taken == null) a.Result = ResponseCode.ERROR_ACTION_DENIED;
		}

		// the gifts a visitor may give (at most their Amount each)
		static void ListGift(Session s, RequestListGift q, ResponseListGift a)
		{
			a.GiftsList.AddRange(friends.Gifts);
		}

		// gifts from the giver's storage put in the friend's hired, empty boxes; the friend, if online, is told
		static void GiftFriend(Session s, RequestGiftFriend q, ResponseGiftFriend a)
		{
			Player f = Other(s, q.FriendId);
			foreach (MsgGiftVisitConst g in q.GiftsList) {
				MsgGift box = f == null || f == s.Player ? null : Box(f, (int)g.GiftId);
				MsgGiftVisitConst allowed = g.Gift == null ? null : friends.Gifts.Find(x => x.Gift.Category == g.Gift.Category && x.Gift.Type == g.Gift.Type);
				if (box == null || (box.MGift != null && box.MGift.Amount > 0) || allowed == null || g.Gift.Amount <= 0 || g.Gift.Amount > allowed.Gift.Amount) {
					a.Result = ResponseCode.ERROR_ACTION_DENIED;
				} else if (!s.Player.Add(g.Gift.Category, g.Gift.Type, -g.Gift.Amount)) {
					a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
				} else {
					box.MGift = g.Gift;
					box.SenderAvatar = q.UserAvar;
					continue;
				}
				return;
			}
			Push(f, CommandId.MAIL_NOTIFY, new ResponseMailNotify { NotifyType = Defines.Notify.NOTIFY_GIFT_BOX_NEW });
		}

		static List<MsgMail> Mails(Session s, List<string> ids, int type)
		{
			return s.Player.Mails.FindAll(m => ids.Contains(m.MailId) && (type == 0 || m.Type == type));
		}

		static void Deliver(Player to, MsgMail mail, int notify)
		{
			mail.MailId = Guid.NewGuid().ToString("N");
			mail.Status = Defines.Mail.MAIL_STATUS_NEW;
			mail.ReceiverId = to.Id;
			lock (to.Mails) to.Mails.Add(mail);
			Push(to, CommandId.MAIL_NOTIFY, new ResponseMailNotify { NotifyType = notify });
		}

		static MsgMail MailFrom(Player p, int type, List<MsgItem> items, string text)
		{
			UserIndexerMsg ix = p.Indexer;
			MsgMail m = new MsgMail { Type = type, SenderId = p.Id, SenderSnsId = ix.SnsIdZalo, UserName = ix.SnsDisplayName, UserAvatar = ix.SnsAvatar, MailText = text, SentTime = (int)Now() };
			m.MList.AddRange(items);
			return m;
		}

		static void MailBox(Session s, RequestUserMailBox q, ResponseUserMailBox a)
		{
			lock (s.Player.Mails) a.Mail.AddRange(s.Player.Mails);
		}

		static void MailRead(Session s, RequestUserMail q, ResponseUserMail a)
		{
			foreach (MsgMail m in Mails(s, q.ListMailId, 0)) m.Status = Defines.Mail.MAIL_STATUS_READ;
			a.Status = Defines.Mail.MAIL_SEND_SUCCESS;
		}

		// the gifts of gift mails taken into the storage
		static void MailAccept(Session s, RequestUserMail q, ResponseUserMail a)
		{
			foreach (MsgMail m in Mails(s, q.ListMailId, Defines.Mail.MAIL_TYPE_GIFT)) {
				s.Player.Add(m.MList);
				a.ListItem.AddRange(m.MList);
				s.Player.Mails.Remove(m);
			}
			a.Status = a.ListItem.Count > 0 ? Defines.Mail.MAIL_SEND_SUCCESS : Defines.Mail.MAIL_SEND_FAIL;
		}

		// friends' requests answered: each asker gets the asked items as a gift mail
		static void MailSend(Session s, RequestUserMail q, ResponseUserMail a)
		{
			a.Status = Defines.Mail.MAIL_SEND_FAIL;
			foreach (MsgMail m in Mails(s, q.ListMailId, Defines.Mail.MAIL_TYPE_REQUEST)) {
				s.Player.Mails.Remove(m);
				Player asker = Other(s, m.SenderId);
				if (asker == null) continue;
				Deliver(asker, MailFrom(s.Player, Defines.Mail.MAIL_TYPE_GIFT, m.MList, m.MailText), Defines.Notify.NOTIFY_MAIL_FRIEND_GIFT);
				a.Status = Defines.Mail.MAIL_SEND_SUCCESS;
			}
		}

		// requests for items to the friends named by game id, each a request mail in the friend's box
		static void AskHelp(Session s, RequestHelpFromFriend q, RequestHelpFromFriend a)
		{
			a.Status = Defines.Mail.MAIL_SEND_FAIL;
			foreach (MsgMail m in q.Mail) {
				Player to = Other(s, m.ReceiverId);
				if (to == null || to == s.Player) continue;
				Deliver(to, MailFrom(s.Player, Defines.Mail.MAIL_TYPE_REQUEST, m.MList, m.MailText), Defines.Notify.NOTIFY_MAIL_HELP_REQUEST);
				a.Status = Defines.Mail.MAIL_SEND_SUCCESS;
			}
		}

		// invitations and feeds go out through the social network, as the player signed in to it; each friend named is answered
		static List<ResponseCode> Sent(string snsUser, int count)
		{
			return new List<ResponseCode>(new ResponseCode[count]).ConvertAll(r => string.IsNullOrEmpty(snsUser) ? ResponseCode.ERROR_ACTION_DENIED : ResponseCode.SUCCESS);
		}

		static void InviteFriend(Session s, RequestInviteFriend q, ResponseInviteFriend a)
		{
			a.Result.AddRange(Sent(q.UserZaloId, q.FriendZaloId.Count));
		}

		static void InvitationMail(Session s, SendInvitationMail q, SendInvitationMail a)
		{
			a.Result = Sent(q.UserSnsId, q.FriendSnsId.Count);
		}

		// a post on the player's own wall: the first of the day on each network gives the feed bonus
		static void PushFeed(Session s, RequestZaloPushFeed q, ResponseZaloPushFeed a)
		{
			a.Result.AddRange(Sent(q.UserZaloId, q.FriendZaloId.Count));
			if (q.FriendZaloId.Count == 1 && q.FriendZaloId[0] == q.UserZaloId && a.Result[0] == ResponseCode.SUCCESS) FeedBonus(s, ref s.Player.ZaloFeedDay, a.ListItem);
		}

		static void FacebookFeed(Session s, RequestFaceBookPushFeed q, ResponseFaceBookPushFeed a)
		{
			if (!string.IsNullOrEmpty(q.FacebookId) && !string.IsNullOrEmpty(q.AccessToken)) FeedBonus(s, ref s.Player.FacebookFeedDay, a.ListItem);
		}

		static void FeedBonus(Session s, ref long day, List<MsgItem> bonus)
		{
			if (day == Now() / 86400) return;
			day = Now() / 86400;
			bonus.AddRange(friends.FeedBonus);
			s.Player.Add(bonus);
		}

		// a shared photo is counted; the first of the day gives its bonus, the next ones are refused
		static void CountFeedPhoto(Session s, RequestZaloCountFeedPhoto q, ResponseZaloCountFeedPhoto a)
		{
			if (s.Player.PhotoDay == Now() / 86400) {
				a.Result = ResponseCode.ERROR_ACTION_ALREADY_PERFORMED;
				return;
			}
			s.Player.PhotoDay = Now() / 86400;
			a.Bonus.AddRange(friends.PhotoBonus);
			s.Player.Add(a.Bonus);
		}
	}
}
