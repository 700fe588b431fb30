// Stand-in for the game's server and its CDN: one table of the game's commands (request type, the reply type its handler reads, the server's part).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Farm;

namespace GameServer
{
	static partial class Commands
	{
		class Row
		{
			public Type Req, Res;
			public Action<Session, object, object> Logic;
		}

		static Row R<TReq, TRes>(Action<Session, TReq, TRes> logic = null)
		{
			return new Row { Req = typeof(TReq), Res = typeof(TRes), Logic = logic == null ? null : (s, q, a) => logic(s, (TReq)q, (TRes)a) };
		}

		// a request whose reply the client reads no body of (or whose types are not known yet): an empty reply
		static Row Empty<TReq>(Action<Session, TReq> logic = null)
		{
			return new Row { Req = typeof(TReq), Logic = logic == null ? null : (s, q, a) => logic(s, (TReq)q) };
		}

		// payments: refused, whatever is asked
		static Row Refused<TReq, TRes>()
		{
			return R<TReq, TRes>((s, q, a) => Set(a, "Result", ResponseCode.ERROR_PAYING_FAIL));
		}

		// send id (the CommandId the client sends) -> request type, the type its handler deserializes, the server's part
		static readonly Dictionary<CommandId, Row> table = new Dictionary<CommandId, Row> {
			[CommandId.LOGIN] = R<LoginRequest, LoginResponse>(Login),
			[CommandId.SYNC_DATA] = R<RequestSyncData, ResponseSyncData>(SyncData),
			[CommandId.GET_CONST] = R<RequestGetConst, ResponseGetConst>(GetConst),
			[CommandId.SHOP_BUY] = R<RequestShopBuy, ResponseShopBuy>(ShopBuy),
			[CommandId.SHOP_BUY_MULTI] = R<RequestShopBuyMulti, ResponseShopBuyMulti>(ShopBuyMulti),
			[CommandId.CHEAT] = R<RequestCheat, ResponseCheat>(Cheat),
			// payments
			[CommandId.ZALO_TRANS] = Refused<RequestZaloTrans, ResponseZaloTrans>(),
			[CommandId.ZALO_TRANS_2] = Refused<RequestZaloTrans, ResponseZaloTrans>(),
			[CommandId.CONFIRM_APPLE_IAP] = Refused<RequestConfirmAppleIAP, ResponseConfirmAppleIAP>(),
			[CommandId.LIST_DMS] = R<RequestDMSConst, ResponseDMSConst>((s, q, a) => { Data.Merge(dmsPacks, a); DiamondRush(s, a); }),
			[CommandId.GET_SAVING_DMS_INFO] = R<RequestSavingPayInfo, ResponseSavingPayInfo>(SavingPay),
			// garden
			[CommandId.PLANT_START] = R<RequestPlantStart, ResponsePlantStart>(PlantStart),
			[CommandId.PLANT_WATER] = R<RequestPlantWater, ResponsePlantWater>(PlantWater),
			[CommandId.PLANT_COLLECT_BUG] = R<RequestPlantCollectBug, ResponsePlantCollectBug>(PlantCollectBug),
			[CommandId.PLANT_SPRAY_PEST] = R<RequestPlantSprayPest, ResponsePlantSprayPest>(PlantSprayPest),
			[CommandId.PLANT_COLLECT_GOLD] = R<RequestPlantCollectGold, ResponsePlantCollectGold>(PlantCollectGold),
			[CommandId.PLANT_COLLECT_GOLD_MULTI_SLOT] = R<RequestPlantCollectGoldsMultiSlots, ResponsePlantCollectGoldsMultiSlots>(PlantCollectGoldsMultiSlots),
			[CommandId.PLANT_FERTILIZE] = R<RequestPlantFertilize, ResponsePlantFertilize>(PlantFertilize),
			[CommandId.PLANT_CANCEL] = R<RequestPlantCancel, ResponsePlantCancel>(PlantCancel),
			[CommandId.PLANT_HARVEST] = R<RequestPlantHarvest, ResponsePlantHarvest>(PlantHarvest),
			[CommandId.PLANT_MIX] = R<RequestPlantMix, ResponsePlantMix>(PlantMix),
			[CommandId.UNLOCK_GARDEN_SLOT] = R<RequestUnlockGardenSlot, ResponseUnlockGardenSlot>(UnlockGardenSlot),
			[CommandId.LOAD_GARDEN_SLOT] = R<RequestLoadGardenSlot, ResponseLoadGardenSlot>((s, q, a) => a.Slots.AddRange(s.Player.Garden.Slots.FindAll(x => q.SlotIds.Contains(x.Pos)))),
			[CommandId.POT_MOVE] = R<RequestPotMove, ResponsePotMove>(PotMove),
			[CommandId.POT_UPGRADE] = R<RequestPotUpgrade, ResponsePotUpgrade>(PotUpgrade),
			[CommandId.POT_UPDATE_COMBO] = R<RequestPotUpdateCombo, ResponsePotUpdateCombo>(PotUpdateCombo),
			[CommandId.SELECT_GARDEN] = R<RequestSelectGarden, ResponseSelectGarden>(SelectGarden),
			[CommandId.CHANGE_BACKGROUND] = R<RequestChangeBackground, ResponseChangeBackground>(ChangeBackground),
			[CommandId.GET_GARDEN_INFO] = R<RequestGetGardenInfo, ResponseGetGardenInfo>(GetGardenInfo),
			[CommandId.GARDEN_BOOST_USE] = R<RequestGardenBoostUse, ResponseGardenBoostUse>(GardenBoostUse),
			[CommandId.GARDEN_BOOST_UPDATE] = R<RequestGardenBoostUpdate, ResponseGardenBoostUpdate>(GardenBoostUpdate),
			[CommandId.LEVELUP_SHOW_POT] = R<RequestLevelUpShowPot, ResponseLevelUpShowPot>(LevelUpShowPot),
			[CommandId.LEVELUP_CHANGE_POT] = R<RequestLevelUpChangePot, ResponseLevelUpChangePot>(LevelUpChangePot),
			// storage, rewards, quests
			[CommandId.STORAGE_UPGRADE] = R<RequestStorageUpgrade, ResponseStorageUpgrade>(StorageUpgrade),
			[CommandId.EXCHANGE_ITEM] = R<RequestExchangeItem, ResponseExchangeItem>(ExchangeItem),
			[CommandId.GET_LEVEL_BONUS] = R<RequestGetLevelBonus, ResponseGetLevelBonus>(GetLevelBonus),
			[CommandId.DAILY_GIFT_GET] = R<RequestDailyGiftGet, ResponseDailyGiftGet>(DailyGift),
			[CommandId.GET_TROPHY_BONUS] = R<RequestTrophyBonus, ResponseTrophyBonus>(TrophyBonus),
			[CommandId.REWARD] = R<RequestReward, ResponseReward>(),
			[CommandId.CHECK_ITEM_INVITE] = R<RequestCheckItemInvite, ResponseItemInvite>(ItemInviteCheck),
			[CommandId.GET_ITEM_INVITE] = R<RequestGetItemInvite, ResponseGetItemInvite>(ItemInviteGet),
			[CommandId.QUEST_LOAD] = R<RequestQuestLoad, ResponseQuestLoad>(QuestLoad),
			[CommandId.QUEST_GET_BONUS] = R<RequestQuestGetBonus, ResponseQuestGetBonus>(QuestGetBonus),
			[CommandId.QUEST_CANCEL] = R<RequestQuestCancel, ResponseQuestCancel>(QuestCancel),
			[CommandId.QUEST_PASS_WAITING] = R<RequestQuestPassWaiting, ResponseQuestPassWaiting>(QuestPassWaiting),
			[CommandId.QUEST_COMPLETE_ACTION] = R<RequestQuestCompleteAction, ResponseQuestCompleteAction>(QuestCompleteAction),
			[CommandId.QUEST_UNLOCK] = R<RequestQuestUnlock, ResponseQuestUnlock>(QuestUnlock),
			[CommandId.QUEST_ORDER_VIP_GENERATE] = R<RequestQuestOrderVipGenerate, ResponseQuestOrderVipGenerate>(VipOrderGenerate),
			[CommandId.QUICK_BUY_LIST] = R<SendInvitationMail, ResponseQuickBuyConst>(QuickBuyList),
			// friends, mail, SNS
			[CommandId.FRIEND_VISIT] = R<RequestFriendVisit, ResponseFriendVisit>(FriendVisit),
			[CommandId.FRIEND_VISIT_GET_BONUS] = R<RequestFriendGetBonus, ResponseFriendGetBonus>(),
			[CommandId.GET_FRIEND_INFO] = R<RequestGetFriendInfo, ResponseGetFriendInfo>(FriendsInfo),
			[CommandId.LIST_GIFT] = R<RequestListGift, ResponseListGift>(ListGift),
			[CommandId.GIFT_FRIEND] = R<RequestGiftFriend, ResponseGiftFriend>(GiftFriend),
			[CommandId.FRIEND_HELP_SPRAY] = R<RequestFriendSprayPest, ResponseFriendSprayPest>(FriendSpray),
			[CommandId.FRIEND_COLLECT_GOLD] = R<RequestFriendCollectGold, ResponseFriendCollectGold>(FriendCollectGold),
			[CommandId.FRIEND_CATCH_BUG] = R<RequestFriendCatchBug, ResponseFriendCatchBug>(FriendCatchBug),
			[CommandId.FRIEND_PUT_WORM] = R<RequestFriendPutWorm, ResponseFriendPutWorm>(FriendPutWorm),
			[CommandId.FRIEND_WATER_PLANT] = R<RequestFriendWaterPlant, ResponseFriendWaterPlant>(FriendWater),
			[CommandId.ACCEPT_GIFT_CHEST] = R<RequestAcceptGiftChest, ResponseAcceptGiftChest>(AcceptChest),
			[CommandId.GIFT_BOX] = R<RequestGiftBox, ResponseGiftBox>(GiftBoxInfo),
			[CommandId.ACCEPT_GIFT] = R<RequestAcceptGift, ResponseAcceptGift>(AcceptGift),
			[CommandId.HIRE_GIFT_BOX] = R<RequestHireGiftBox, ResponseHireGiftBox>(HireGiftBox),
			[CommandId.REJECT_GIFT] = R<RequestRejectGift, ResponseRejectGift>(RejectGift),
			[CommandId.MAIL_BOX] = R<RequestUserMailBox, ResponseUserMailBox>(MailBox),
			[CommandId.MAIL_READ] = R<RequestUserMail, ResponseUserMail>(MailRead),
			[CommandId.MAIL_SEND] = R<RequestUserMail, ResponseUserMail>(MailSend),
			[CommandId.MAIL_ACCEPT] = R<RequestUserMail, ResponseUserMail>(MailAccept),
			[CommandId.ASK_HELP] = R<RequestHelpFromFriend, RequestHelpFromFriend>(AskHelp),
			[CommandId.MAIL_INVITE_GAME] = R<SendInvitationMail, SendInvitationMail>(InvitationMail),
			[CommandId.ZALO_INVITE_FRIEND] = R<RequestInviteFriend, ResponseInviteFriend>(InviteFriend),
			[CommandId.REWARD_FACEBOOK_INVITE] = R<RequestRewardFaceBookInvite, ResponseRewardFaceBookInvite>(),
			[CommandId.ZALO_PUSH_FEED] = R<RequestZaloPushFeed, ResponseZaloPushFeed>(PushFeed),
			[CommandId.FACEBOOK_FEED] = R<RequestFaceBookPushFeed, ResponseFaceBookPushFeed>(FacebookFeed),
			[CommandId.UPDATE_FEED_ACTION] = R<RequestUpdateFeedAction, ResponseUpdateFeedAction>(),
			[CommandId.SNS_MAP_ACCOUNT] = R<RequestSnsMapAccount, ResponseSnsMapAccount>(SnsMap),
			[CommandId.GET_SNS_INFO] = R<RequestGetSnsInfo, ResponseGetSnsInfo>(SnsInfo),
			[CommandId.LOAD_PREVIOUS_ACCOUNT] = R<RequestLoadPreviousAccount, ResponseLoadPreviousAccount>(ChangeAccount),
			[CommandId.SAVE_TUTORIAL_STEP] = R<RequestSaveTutorialStep, ResponseSaveTutorialStep>((s, q, a) => s.Player.Indexer.TutorialStep = q.Step),
			[CommandId.SET_INFO] = new Row { Req = typeof(RequestSetInfo), Logic = (s, q, a) => s.Player.Indexer.PlayTime = Math.Max(0, ((RequestSetInfo)q).PlayTime) },
			[CommandId.SNS_UPDATE] = new Row { Res = typeof(ResponseSnsUpdate) },
			[CommandId.GET_STRANGER_FRIEND] = R<RequestGetStrangerFriend, ResponseGetStrangerFriend>(SearchStranger),
			[CommandId.NOTIFY_FRIEND] = Empty<RequestNotifyFriend>(),
			[CommandId.ZALO_FEED_USER_PHOTO] = R<RequestZaloFeedUserPhoto, ResponseZaloFeedUserPhoto>(),
			[CommandId.ZALO_COUNT_FEED_PHOTO] = R<RequestZaloCountFeedPhoto, ResponseZaloCountFeedPhoto>(CountFeedPhoto),
			// pets
			[CommandId.PET_FEED] = R<RequestPetFeed, ResponsePetFeed>(PetFeed),
			[CommandId.PET_TAKE_BATH] = R<RequestPetTakeBath, ResponsePetTakeBath>(PetBath),
			[CommandId.PET_PLAY] = R<RequestPetPlay, ResponsePetPlay>(PetPlay),
			[CommandId.PET_RESET_BATH] = R<RequestPetResetBath, ResponsePetResetBath>(PetResetBath),
			[CommandId.PET_RESET_PLAY] = R<RequestPetResetPlay, ResponsePetResetPlay>(PetResetPlay),
			[CommandId.PET_WAKE_UP] = R<RequestPetWakeUp, ResponsePetWakeUp>(PetWakeUp),
			[CommandId.PET_CHANGE_WEAR] = R<RequestPetChangeWear, ResponsePetChangeWear>(PetChangeWear),
			[CommandId.PET_BUY_WEAR] = R<RequestPetBuyWear, ResponsePetBuyWear>(PetBuyWear),
			[CommandId.PET_CHANGE_SKIN] = R<RequestPetChangeSkin, ResponsePetChangeSkin>(PetChangeSkin),
			[CommandId.PET_SNIFF] = R<RequestPetSniff, ResponsePetSniff>(PetSniff),
			[CommandId.PET_SNIFF_SRANGER] = R<RequestPetSniffStranger, ResponsePetSniffStranger>(PetSniffStranger),
			[CommandId.PET_RESCUE] = R<RequestRescuePet, ResponseRescuePet>(PetRescue),
			[CommandId.ADD_PET_RESCUER] = R<RequestAddPetRescuer, ResponseAddPetRescuer>(AddPetRescuer),
			[CommandId.PET_COLLECT_EXP] = Empty<RequestPetCollectExp>(PetCollectExp),
			[CommandId.PET_SELECT] = Empty<RequestPetSelect>(PetSelect),
			[CommandId.PET_HOUSE_CHANGE] = Empty<RequestPetChangeHouse>(PetChangeHouse),
			[CommandId.DIARY_UPDATE] = R<RequestDiaryUpdate, ResponseDiaryUpdate>(DiaryUpdate),
			[CommandId.PET_AUTO_FEED] = R<RequestPetAutoFeed, ResponsePetAutoFeed>(PetAutoFeed),
			[CommandId.PET_AUTO_CHANGE] = R<RequestPetAutoChange, ResponsePetAutoChange>(PetAutoChange),
			[CommandId.PET_PENGUIN_UPDATE_ORDER] = R<RequestPenguinUpdateOrder, ResponsePenguinUpdateOrder>((s, q, a) => a.PenguinOrder.AddRange(FishOrders(s))),
			[CommandId.PET_PENGUIN_EXCHANGE_ORDER] = R<RequestPenguinExchangeOrder, ResponsePenguinExchangeOrder>(FishExchangeOrder),
			[CommandId.PET_PENGUIN_CANCEL_ORDER] = R<RequestPenguinCancelOrder, ResponsePenguinCancelOrder>(FishCancelOrder),
			[CommandId.PET_PENGUIN_SKIP_TIME_CANCEL_ORDER] = R<RequestPenguinSkipTimeCancelOrder, ResponsePenguinSkipTimeCancelOrder>(FishSkipWait),
			[CommandId.PET_PENGUIN_PLAY_FISHING] = R<RequestPlayFishing, ResponsePlayFishing>(PlayFishing),
			[CommandId.GET_BIRD_NEST_INFO] = R<RequestGetBirdNestInfo, ResponseGetBirdNestInfo>(BirdNestInfo),
			[CommandId.EXCHANGE_BIRD_EGG] = R<RequestExchangeBirdEgg, ResponseExchangeBirdEgg>(ExchangeBirdEgg),
			// mystery chest, nursery mix, events
			[CommandId.MYSTERY_CHEST_LIST_MISSION_COMPLETE] = R<RequestListMissionComplete, ResponseListMissionComplete>(),
			[CommandId.MYSTERY_CHEST_GET_GLOVES] = R<RequestGetGloves, ResponseGetGloves>(GetGloves),
			[CommandId.MYSTERY_CHEST_UPDATE_STATUS] = R<RequestMysteryChestUpdateStatus, ResponseMysteryChestUpdateStatus>(),
			[CommandId.MYSTERY_CHEST_OPEN_CHEST] = R<RequestOpenMysteryChest, ResponseOpenMysteryChest>(OpenMysteryChest),
			[CommandId.MYSTERY_CHEST_UPGRADE_CHEST] = R<RequestUpgradeMysteryChest, ResponseUpgradeMysteryChest>(UpgradeMysteryChest),
			[CommandId.MYSTERY_CHEST_CANCEL_UPGRADE_CHEST] = R<RequestCancelUpgradeMysteryChest, ResponseCancelUpgradeMysteryChest>(),
			[CommandId.MIX_PLANT_SLOT_UNLOCK] = R<RequestMixPlantSlotUnlock, ResponseMixPlantSlotUnlock>(MixPlantSlotUnlock),
			[CommandId.MIX_PLANT_SLOT_UPGRADE] = R<RequestUpgradeMixPlantSlot, ResponseUpgradeMixPlantSlot>(UpgradeMixPlantSlot),
			[CommandId.MIX_PLANT_START] = R<RequestMixPlantStart, ResponseMixPlantStart>(MixPlantStart),
			[CommandId.MIX_PLANT_COLLECT] = R<RequestMixPlantCollect, ResponseMixPlantCollect>(MixPlantCollect),
			[CommandId.MIX_PLANT_CANCEL] = R<RequestMixPlantCancel, ResponseMixPlantCancel>(),
			[CommandId.MIX_PLANT_SKIP_TIME] = R<RequestMixPlantSkipTime, ResponseMixPlantSkipTime>(MixPlantSkipTime),
			[CommandId.GET_EVENT_INFO] = R<RequestGetEventInfo, ResponseGetEventInfo>(EventInfo),
			[CommandId.GET_EVENT_SHOP_INFO] = R<RequestEventShop, ResponseEventShop>(EventShop),
			[CommandId.BUY_EVENT_ITEM] = R<RequestBuyEventItem, ResponseBuyEventItem>(BuyEventItem),
			[CommandId.GET_EVENT_GIFT_EXCHANGE] = R<RequestEventGiftExchange, ResponseEventGiftExchange>(EventGiftExchange),
			[CommandId.GET_EVENT_POINT_EXCHANGE] = R<RequestEventPointExchange, ResponseEventPointExchange>(EventPointExchange),
			[CommandId.GET_EVENT_LUCKY_DRAW_INFO] = R<RequestEventLuckyDrawInfo, ResponseEventLuckyDrawInfo>(LuckyMoneyInfo),
			[CommandId.DO_EVENT_LUCKY_DRAW] = R<RequestEventLuckyDraw, ResponseEventLuckyDraw>(OpenLuckyMoney),
			[CommandId.GET_EVENT_SPECIAL_DAY_INFO] = R<RequestSpecialDayInfo, ResponseSpecialDayInfo>(SpecialDayInfo),
			[CommandId.GET_EVENT_SPECIAL_DAY_GIFT] = R<RequestSpecialDayGift, ResponseSpecialDayGift>(SpecialDayGift),
			[CommandId.CHECK_DMS_BONUS] = R<RequestCheckDMSBonus, ResponseCheckDMSBonus>(CheckDmsBonus),
			[CommandId.LUCKY_ROULETTE_GET_INFO] = R<RequestLuckyRouletteInfo, ResponseLuckyRouletteInfo>(LuckyRouletteInfo),
			[CommandId.LUCKY_ROULETTE_GET_FREE_CHIP] = R<RequestLuckyRouletteFreeChip, ResponseLuckyRouletteFreeChip>(LuckyFreeChip),
			[CommandId.LUCKY_ROULETTE_PLAY] = R<RequestLuckyRoulettePlay, ResponseLuckyRoulettePlay>(LuckyDraw),
			[CommandId.LUCKY_ROULETTE_OPEN_SPECIAL_GIFT] = R<RequestLuckyRouletteOpenSpecialGift, ResponseLuckyRouletteOpenSpecialGift>(LuckySpecialGift),
			[CommandId.GET_RANKING] = R<RequestGetRanking, ResponseGetRanking>(LuckyRanking),
			[CommandId.LUCKY_ROULETTE_GET_BONUS] = R<RequestLuckyRouletteGetBonus, ResponseLuckyRouletteGetBonus>(LuckyBonus),
		};

		// one frame in, the reply's message bytes out (null: close the connection)
		public static byte[] Handle(Session s, short id, byte[] body)
		{
			CommandId cmd = (CommandId)id;
			if (cmd == CommandId.EXIT) return null;
			table.TryGetValue(cmd, out Row row);
			object req = null, res = null;
			try {
				req = row?.Req?.GetMethod("Deserialize", new[] { typeof(Stream) }).Invoke(null, new object[] { new MemoryStream(body) });
				res = row?.Res == null ? null : Activator.CreateInstance(row.Res);
				if (res != null) Fill(s, req, res);
				if (s.Player == null && cmd != CommandId.LOGIN) Set(res, "Result", ResponseCode.ERROR_LOGIN_NO_INFO);
				else row?.Logic?.Invoke(s, req, res);
				if (res != null && Equals(Get(res, "Result"), ResponseCode.SUCCESS)) QuestProgress(s, cmd);
				GameServerHost.Log?.WriteLine("cmd " + id + " " + (row == null ? "(not in the table)" : req?.GetType().Name) + " -> " + (res == null ? "empty" : res.GetType().Name + " " + Get(res, "Result")));
				if (res == null) return new byte[0];
				MemoryStream m = new MemoryStream();
				row.Res.GetMethod("Serialize", new[] { typeof(Stream), row.Res }).Invoke(null, new object[] { m, res });
				return m.ToArray();
			} catch (Exception e) {
				// a request the stand-in cannot serve gets an empty reply, which the client reads as not SUCCESS
				GameServerHost.Log?.WriteLine("cmd " + id + " failed: " + (e.InnerException ?? e).Message);
				return new byte[0];
			}
		}

		// the generic answer: SUCCESS, the request's members of the same name and type, the player's state messages by type,
		// and the player's garden slot where the reply carries a slot and the request names one
		static void Fill(Session s, object req, object res)
		{
			Set(res, "Result", ResponseCode.SUCCESS);
			object slotId = req == null ? null : Get(req, "SlotId");
			foreach (PropertyInfo p in res.GetType().GetProperties()) {
				if (!p.CanWrite || p.GetIndexParameters().Length > 0) continue;
				PropertyInfo q = req?.GetType().GetProperty(p.Name);
				if (q != null && q.PropertyType == p.PropertyType && q.GetIndexParameters().Length == 0) {
					p.SetValue(res, q.GetValue(req));
				} else if (s.Player != null && p.GetValue(res) == null) {
					if (s.Player.State.TryGetValue(p.PropertyType, out object v)) p.SetValue(res, v);
					else if (p.PropertyType == typeof(MsgGardenSlot) && slotId is int pos) p.SetValue(res, s.Player.Get<MsgUserGarden>()?.Slots.Find(x => x.Pos == pos));
				}
			}
		}

		static object Get(object o, string name)
		{
			return o?.GetType().GetProperty(name)?.GetValue(o);
		}

		static void Set(object o, string name, object value)
		{
			PropertyInfo p = o?.GetType().GetProperty(name);
			if (p != null && p.PropertyType == value.GetType()) p.SetValue(o, value);
		}

		static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		// without a user id: a new guest, or signed in with a social account the player that holds it (none: ERROR_ZALO_ID_NOT_EXISTED);
		// with one: that player (a new one under that id if this process has none)
		static void Login(Session s, LoginRequest q, LoginResponse a)
		{
			Dictionary<string, Player> players = s.Host.players;
			lock (players) {
				string id = q.Userid;
				bool sns = string.IsNullOrEmpty(id) && q.AccountType != AccountType.GUEST;
				if (sns) {
					Player owner = SnsOwner(s, q.AccountType, q.Snsuserid);
					if (owner == null) {
						a.Result = ResponseCode.ERROR_ZALO_ID_NOT_EXISTED;
						return;
					}
					id = owner.Id;
				}
				bool known = !string.IsNullOrEmpty(id) && players.ContainsKey(id);
				if (known && !sns && players[id].Pass != q.Pass) {
					a.Result = ResponseCode.ERROR_LOGIN_WRONG_PASS;
					return;
				}
				if (!known) {
					if (string.IsNullOrEmpty(id)) {
						do { id = Random.Shared.Next(100000000, 999999999).ToString(); } while (players.ContainsKey(id));
					}
					players[id] = new Player { Id = id, Pass = string.IsNullOrEmpty(q.Pass) ? Guid.NewGuid().ToString("N").Substring(0, 12) : q.Pass };
				}
				s.Player = players[id];
				s.Player.Session = s;
				a.NewRegister = !known;
			}
			Fill(s, q, a);
			a.UserId = s.Player.Id;
			a.LoginPass = s.Player.Pass;
			a.Servertime = Now();
			s.Player.Indexer.MSecLastLogin = a.Servertime * 1000L;
			a.ControlFlags = new MsgClientControlFlags { CLIENTFEATURECOLECTGOLDMULTISLOTS = true };
			a.DmsOn = GameServerHost.DmsOn;
			a.DmsGoogleOn = GameServerHost.DmsGoogleOn;
			a.DmsZaloOn = GameServerHost.DmsZaloOn;
			a.HasCheat = GameServerHost.HasCheat;
			a.ClientDataVersion = 13;
			a.CdnLink = "http://static.gamecdn.example/";
		}

		static readonly Dictionary<DataType, string> syncMembers = new Dictionary<DataType, string> {
			[DataType.DATA_TYPE_INDEXER] = "Indexer", [DataType.DATA_TYPE_GARDEN] = "Garden", [DataType.DATA_TYPE_STORAGE] = "Storage",
			[DataType.DATA_TYPE_GIFTBOX] = "GiftBox", [DataType.DATA_TYPE_DIARY] = "Diary", [DataType.DATA_TYPE_PET_HOUSE] = "PetHouse",
			[DataType.DATA_TYPE_QUEST] = "Quest", [DataType.DATA_TYPE_DAILYALLBONUS] = "DailyAllBonusInfo", [DataType.DATA_TYPE_PROMOTION] = "Promotion",
			[DataType.DATA_TYPE_PLANT_NURSERY] = "PlantNursery"
		};

		// the player's data of each asked type (all of it when none is named)
		static void SyncData(Session s, RequestSyncData q, ResponseSyncData a)
		{
			foreach (KeyValuePair<DataType, string> m in syncMembers) {
				if (q.Types.Count > 0 && !q.Types.Contains(m.Key)) a.GetType().GetProperty(m.Value).SetValue(a, null);
			}
			if (q.Types.Count == 0) a.Types.AddRange(Enum.GetValues<DataType>());
			if (a.PlantNursery != null) MixesDone(s);
		}

		// the constants of each asked type, from const.json
		static void GetConst(Session s, RequestGetConst q, ResponseGetConst a)
		{
			foreach (ConstantType t in q.Types) {
				ResponseGetConst c = Data.Const(t);
				if (c != null) Data.Merge(c, a);
			}
		}

		static MsgShopItem ShopItem(int id)
		{
			return Data.Const(ConstantType.CONSTANT_SHOP)?.Shop?.Items.Find(i => i.Id == id);
		}

		// what a shop item costs in the chosen money, as the item of the player's stock it is paid with (null: not sold for that money)
		static MsgItem Price(MsgShopItem item, MoneyType money, long amount)
		{
			long price = money == MoneyType.USE_GOLD ? item.PriceGold : money == MoneyType.USE_DIAMOND ? item.PriceDiamond
				: money == MoneyType.USE_BONUS_STAMP ? item.PriceBonusStamp : money == MoneyType.USE_PET_HEART ? item.PricePetHeart : 0;
			int cat = money == MoneyType.USE_GOLD ? 2 : money == MoneyType.USE_DIAMOND ? 3 : money == MoneyType.USE_BONUS_STAMP ? 7 : 22;
			return price <= 0 ? null : new MsgItem { Category = cat, Type = cat == 7 ? 7 : 0, Amount = price * amount };
		}

		static ResponseCode Short(MsgItem cost)
		{
			return cost.Category == 2 ? ResponseCode.ERROR_NOT_ENOUGH_GOLD : cost.Category == 3 ? ResponseCode.ERROR_NOT_ENOUGH_DIAMOND
				: cost.Category == 7 ? ResponseCode.ERROR_NOT_ENOUGH_BONUS_STAMP : ResponseCode.ERROR_NOT_ENOUGH_PET_HEART;
		}

		// price x amount taken in the chosen money, the item (and its bonus items) added
		static void ShopBuy(Session s, RequestShopBuy q, ResponseShopBuy a)
		{
			MsgShopItem item = ShopItem(q.ShopItemId);
			MsgItem cost = item == null || q.BuyAmount <= 0 ? null : PromoPrice(s, q, item) ?? Price(item, q.MoneyType, q.BuyAmount);
			if (cost == null) {
				a.Result = item == null ? ResponseCode.ERROR_SHOP_BUY_INVALID_SHOP_ITEM : q.BuyAmount <= 0 ? ResponseCode.ERROR_SHOP_BUY_INVALID_AMOUNT : ResponseCode.ERROR_NOT_ALLOW_MONEY;
				return;
			}
			if (item.SellItem.Category == 25 && s.Player.Birds.Exists(b => b.BirdId == item.SellItem.Type && b.ExpireTime > Now())) {
				a.Result = ResponseCode.ERROR_SHOP_ALREADY_HAS_BIRD;
				return;
			}
			if (!s.Player.Add(cost.Category, cost.Type, -cost.Amount)) {
				a.Result = Short(cost);
				return;
			}
			s.Player.Add(item.SellItem.Category, item.SellItem.Type, item.SellItem.Amount * q.BuyAmount);
			s.Player.Add(item.BonusItems, q.BuyAmount);
			if (cost.Category == 2) {
				MsgShopBuyCounter counter = s.Player.Storage.ShopBuyCounters.Find(c => c.ShopId == item.Id);
				if (counter == null) s.Player.Storage.ShopBuyCounters.Add(counter = new MsgShopBuyCounter { ShopId = item.Id });
				counter.BuyByGoldCount += q.BuyAmount;
			}
			a.SpendMoney = (int)cost.Amount;
			a.BuyItem = item.SellItem;
			a.BonusItems.AddRange(item.BonusItems);
		}

		static void ShopBuyMulti(Session s, RequestShopBuyMulti q, ResponseShopBuyMulti a)
		{
			List<(MsgShopItem item, MsgItem cost, int amount)> buys = new List<(MsgShopItem, MsgItem, int)>();
			for (int i = 0; i < q.ShopItemId.Count; i++) {
				MsgShopItem item = ShopItem(q.ShopItemId[i]);
				int amount = i < q.BuyAmount.Count ? q.BuyAmount[i] : 1;
				MsgItem cost = item == null || amount <= 0 ? null : Price(item, q.MoneyType, amount);
				if (cost == null) {
					a.Result = ResponseCode.ERROR_SHOP_BUY_INVALID_SHOP_ITEM;
					return;
				}
				buys.Add((item, cost, amount));
			}
			long total = 0;
			foreach (var b in buys) total += b.cost.Amount;
			if (buys.Count > 0 && !s.Player.Add(buys[0].cost.Category, buys[0].cost.Type, -total)) {
				a.Result = Short(buys[0].cost);
				return;
			}
			foreach (var b in buys) {
				MsgItem got = new MsgItem { Category = b.item.SellItem.Category, Type = b.item.SellItem.Type, Amount = b.item.SellItem.Amount * b.amount };
				s.Player.Add(got.Category, got.Type, got.Amount);
				a.ReceivedItems.Add(got);
			}
			a.SpendMoney = (int)total;
		}

		static MsgGardenSlot Slot(Session s, int pos)
		{
			return s.Player.Garden.Slots.Find(x => x.Pos == pos);
		}

		static MsgPlantConst PlantConst(int id)
		{
			return Data.Const(ConstantType.CONSTANT_PLANT)?.Plant?.Items.Find(p => p.Id == id);
		}

		// a seed of the plant taken from the silo into an empty slot with a pot
		static void PlantStart(Session s, RequestPlantStart q, ResponsePlantStart a)
		{
			MsgGardenSlot slot = Slot(s, q.SlotId);
			MsgPlantConst plant = PlantConst(q.PlantId);
			if (slot == null || slot.Pot == null || (slot.Plant != null && slot.Plant.Id != 0) || plant == null) {
				a.Result = ResponseCode.ERROR_GARDEN_SLOT_INVALID_STATUS;
			} else if (!s.Player.Add(9, q.PlantId, -1)) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_ITEM;
			} else {
				slot.Plant = new MsgGardenPlant { Id = q.PlantId, Status = PlantStatus.STATUS_SEED, SecGrow = plant.GrowSecTotal, DropCoinValue = plant.DropCoinValue, DropCoinInterval = plant.DropCoinInterval };
				slot.Plant.GoldDropTotal = plant.DropCoinInterval > 0 ? (plant.GrowSecTotal - YoungSec(slot.Plant)) / plant.DropCoinInterval : 0;
				s.Player.Planted[slot.Pos] = Now();
				a.UpdateSlot = slot;
			}
		}

		// a ripe plant (or one planted its growing time ago) gives its product, gold and exp, and leaves the slot empty
		static void PlantHarvest(Session s, RequestPlantHarvest q, ResponsePlantHarvest a)
		{
			MsgGardenSlot slot = Slot(s, q.SlotId);
			MsgPlantConst plant = slot?.Plant == null ? null : PlantConst(slot.Plant.Id);
			if (plant == null || StatusNow(slot.Plant) != PlantStatus.STATUS_RIPEN) {
				a.Result = ResponseCode.ERROR_GARDEN_PLANT_INVALID_STATUS;
				return;
			}
			a.GainItems.Add(new MsgItem { Category = 20, Type = plant.Id, Amount = 1 });
			if (plant.HarvestGainGold > 0) a.GainItems.Add(new MsgItem { Category = 2, Amount = plant.HarvestGainGold });
			if (plant.HarvestGainExp > 0) a.GainItems.Add(new MsgItem { Category = 4, Amount = plant.HarvestGainExp });
			s.Player.Add(a.GainItems);
			Unmix(s, slot);
			slot.Plant = null;
			s.Player.Planted.Remove(slot.Pos);
		}

		// a locked slot of the garden opened for its gold or diamond price
		static void UnlockGardenSlot(Session s, RequestUnlockGardenSlot q, ResponseUnlockGardenSlot a)
		{
			MsgGardenSlotConst c = Data.Const(ConstantType.CONSTANT_GARDEN_SLOT)?.GardenSlot?.Items.Find(x => x.Id == q.SlotId);
			int price = c == null ? 0 : q.MoneyType == MoneyType.USE_GOLD ? c.UnlockPriceGold : q.MoneyType == MoneyType.USE_DIAMOND ? c.UnlockPriceDiamond : 0;
			if (c == null || Slot(s, q.SlotId) != null) {
				a.Result = ResponseCode.ERROR_GARDEN_SLOT_INVALID;
			} else if (s.Player.Indexer.Level < c.RequiredLevel) {
				a.Result = ResponseCode.ERROR_NOT_ENOUGH_LEVEL;
			} else if (price <= 0) {
				a.Result = ResponseCode.ERROR_NOT_ALLOW_MONEY;
			} else if (!s.Player.Add(q.MoneyType == MoneyType.USE_GOLD ? 2 : 3, 0, -price)) {
				a.Result = q.MoneyType == MoneyType.USE_GOLD ? ResponseCode.ERROR_NOT_ENOUGH_GOLD : ResponseCode.ERROR_NOT_ENOUGH_DIAMOND;
			} else {
				a.UnlockedSlot = new MsgGardenSlot { Pos = q.SlotId, MixToSlot = -1 };
				s.Player.Garden.Slots.Add(a.UnlockedSlot);
				a.PaidAmount = price;
			}
		}

		// only when the login said so (HasCheat); the codes that change what the reply carries, and a social account's mapping cleared
		static void Cheat(Session s, RequestCheat q, ResponseCheat a)
		{
			if (!GameServerHost.HasCheat) {
				Set(a, "Result", ResponseCode.ERROR_ACTION_DENIED);
				return;
			}
			UserIndexerMsg ix = s.Player.Indexer;
			switch (q.Code) {
				case "+gold": s.Player.Add(2, 0, q.Value > 0 ? q.Value : 1000000); break;
				case "+diamond": s.Player.Add(3, 0, q.Value > 0 ? q.Value : 1000); break;
				case "+level":
					for (long i = Math.Max(1, q.Value), level = 0; i > 0 && ix.Level != level; i--) {
						level = ix.Level;
						s.Player.AddExp(Math.Max(1, ix.ExpNextLevel - ix.Exp));
					}
					break;
				case "pet_heart": s.Player.Add(22, 0, 100); break;
				case "reset_sns_map":
					Player owner = SnsOwner(s, q.SnsType, q.SnsId);
					if (owner != null) MapSns(owner, q.SnsType, string.Empty, null, null);
					break;
				default: CheatStock(s, q.Code, q.Value); break;
				case "instant_ripen": foreach (MsgGardenSlot g in s.Player.Garden.Slots) if (g.Plant != null && g.Plant.Id != 0) g.Plant.Status = PlantStatus.STATUS_RIPEN; break;
			}
		}
	}
}
