using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Farm;
using System.IO;
using System;
using MiniJSON;
using Farm_ZaloSDKPackage;

public partial class UserData : MonoBehaviour {
	public void HandleResponse(short commandID, MemoryStream data) {
		Utils.debug("handleResponse: commandID " + commandID);
		switch ((CommandId)(int)commandID) {
			case CommandId.LOGIN: {
				handle_loginResponse (data);
				break;
			}
			case CommandId.EXIT: {
				handle_exit (data);
				break;
			}
			case CommandId.MAIL_BOX_INFO: {
				handle_MailBoxInfo (data);
				break;
			}
			case CommandId.MAIL_BOX_ACCEPT: {
				handle_MailBoxAccept (data);
				break;
			}
            case CommandId.MAIL_BOX_ASK:
            {
                handle_MailBoxAsk(data);
                break;
            }
			case CommandId.MAIL_BOX_SEND: {
				handle_MailBoxSend (data);
				break;
			}
			case CommandId.MAIL_BOX_READ: {
				handle_MailBoxRead (data);
				break;
			}
			case CommandId.MAIL_NOTIFY: {
				handle_MailBoxNotify (data);
				break;
			}
			case CommandId.QUEST_INFO: {
				handleQuestInfo (data);
				break;
			}
			case CommandId.QUEST_ACTION_RECEIVE_REWARD: {
				handleQuestReward(data);
				break;
			}
			case CommandId.QUEST_UPDATE_NOTIFY: {
				handle_NotifyQuest (data);
				break;
			}
			case CommandId.QUEST_BUY_ACTION: {
				responseBuyQuestAction(data);
				break;
			}
			case CommandId.QUEST_UNLOCK: {
				handlerUnlockQuest (data);
				break;
			}
			// Sync garden
			case CommandId.SYNC_DATA: {
				handle_SyncData (data);
				break;
			}
			case CommandId.PLANT_GET_INFO: {
				HandleGardenInfo (data);
				break;
			}
			case CommandId.PLANT_PLANT: 
			case CommandId.PLANT_COLLECT_GOLD: 
			case CommandId.PLANT_COLLECT_GOLD_NOFITY: 
			case CommandId.PLANT_FEED_NOFITY: 
			case CommandId.PLANT_SCARECROW_ADD_NOFITY: 
			case CommandId.PLANT_PEST_SPRAY_NOFITY: 
			case CommandId.PLANT_TRAP_LAY_NOFITY: 
			case CommandId.PLANT_TRAP_PEST_NOFITY:
			case CommandId.PLANT_MASK: {
				handleGardening (commandID, data);
				break;
			}

			case CommandId.GIFTBOX_GET_LIST: {
				handleUserGiftboxesInfo(data);
				break;
			}
			case CommandId.GIFTBOX_ACCEPT_BY_FRIEND: {
				handleAcceptGiftbox(data);
				break;
			}
			case CommandId.GIFTBOX_HIRE_FRIEND: {
				handleHireGiftbox(data);
				break;
			}
			case CommandId.GIFTBOX_REJECT_BY_FRIEND: {
				handleRejectGiftbox(data);
				break;
			}
			case CommandId.STORAGE_CHANGE: {
				handleChangePot(data);
				break;
			}
			case CommandId.STORAGE_UPGRADE: {
				handleUpgradePot(data);
				break;
			}
			case CommandId.FRIEND_GET_LIST: {
				handle_RequestFriendsInfo(data);
				break;
			}
			case CommandId.FRIEND_GARDEN_INFO: {
				responseGardenSlotInfo(data);
				break;
			}
			case CommandId.FRIEND_GARDEN_UPDATE_BY_FRIEND_NOTIFY: {
				handleNotifyGarden(data);
				break;
			}
			case CommandId.FRIEND_INVITE: {
				responseInviteFriends(data);
				break;
			}
			case CommandId.FRIEND_INVITE_ZALO_WALL:{
				responsePushWallZalo(data);
				break;
			}

			case CommandId.FRIEND_CONST_REQUEST: {
				handleConstFriendsRequest(data);
				break;
			}
			case CommandId.CONST_GET_SNS_PRODUCTS_LIST: {
				handle_RequestConst(data);
				break;
			}
			case CommandId.SHOP_BUY_ITEM: {
				handle_ShopBuy(data);
				break;
			}
			case CommandId.SHOP_BUY_MULTI_ITEM: {
				handleShopBuyMultiItem(data);
				break;
			}
			case CommandId.FRIENDS_SNS_MAP: {
				HandleSnsMap(data);
				break;
			}
			case CommandId.CLEAR_SNS_INFO:{
				handleClearSnsInfo(data);
				break;
			}
			case CommandId.FRIENDS_NOTIFY_SNS_PLAY_GAME: {
				HandleNofityToFriends(data);
				break;
			}
			case CommandId.STORAGE_CHANGE_CAPACITY: {
				handle_UpgrageStorage(data);
				break;
			}
			case CommandId.FRIEND_VISIT: {
				handle_visitFriend(data);
				break;
			}
			case CommandId.FRIEND_FINISH_VISIT: {
				handle_visitFriendGetBonus(data);
				break;
			}

			case CommandId.FRIEND_GET_GIFT_REQUEST: {
				handleRequestListGift(data);
				break;
			}
			case CommandId.FRIEND_GIVE_GIFTS:{
				handleRequestGiftToFriend(data);
				break;
			}

			case CommandId.FRIEND_ACTION_SPRAY:{
				handleRequestFriendSpray(data);
				break;
			}
			case CommandId.FRIEND_ACTION_GOLD: {
				handleRequestFriendGold(data);
				break;
			}	
			case CommandId.FRIEND_ACTION_TRAP: {
				handleRequestLayPest(data);
				break;
			}
			case CommandId.FRIEND_ACTION_TRAP_GET_REWARD: {
				handleFriendGetLadyBug(data);
				break;
			}
			case CommandId.FRIEND_ACTION_WATERING: {
				handleWateringFriend(data);
				break;
			}

			case CommandId.REWARD_REQUEST_CHEST: {
				handleRequestChest(data); 
				break;
			}
			
			case CommandId.CHEAT: {
				handle_cheat (data);
				break;
			}
			case CommandId.REWARD: {
				handle_Reward (data);
				break;
			}
			case CommandId.REWARD_TAKE_TROPHY: {
				handle_getTrophyBonus(data);
				break;
			}
			case CommandId.REWARD_TAKE_LEVELUP: {
				handle_getLevelBonus(data);
				break;
			}
			case CommandId.REWARD_TAKE_DAILLY_GIFT: {
				handle_getDailyGift(data);
				break;
			}
			case CommandId.PET_GET_INFO: {
				handle_getInfoRescuePet(data);
				break;
			}
			case CommandId.PET_FEED: {
				handle_FeedPet(data);
				break;
			}
			case CommandId.PET_BATH: {
				handle_BathPet(data);
				break;
			}
			case CommandId.PET_PLAY: {
				handle_PlayPet(data);
				break;
			}
			case CommandId.PET_RESET_BATH: {
				handleResetBath(data);
				break;
			}
			case CommandId.PET_RESET_PLAY: {
				handleResetPlay(data);
				break;
			}
			case CommandId.PAYMENT_LOCK_REQUEST: {
				handle_ZaloTrans(data);
				break;
			}
			case CommandId.PAYMENT_FINISH_REQUEST: {
				handleConfirmDMS(data);
				break;
			}
			case CommandId.CONST_GET_PAYMENT: {
				responseDMSConst(data);
				break;
			}
			case CommandId.USER_CHANGE_SNS_ACCOUNT: {
				handleChangeAccount(data);
				break;
			}
			case CommandId.SAVE_TUTORIAL_STEP:{
				handleSaveTutorialStep(data);
				break;
			}
			case CommandId.FRIENDS_UPDATE_USER_SNS_INFO: {
				HandleUpdateSNS(data);
				break;
			}
			case CommandId.REWARD_TAKE_QUEST_NOTIFICATION: {
				handle_daiary_update(data);
				break;
			}
			case CommandId.PET_SNIFF:{
				handle_PetSniff(data);
				break;
			}
			//no respond data for these commands
			case CommandId.PLANT_TOUCH_NOFITY:
			case CommandId.EQUIPMENT_UPGRADE: 
			case CommandId.PLANT_PLANT_FERTILIZE: 
			case CommandId.INIT_GARDEN: 
			case CommandId.FRIENDS_REQUEST_INVITE: 
			case CommandId.QUEST_EVENT: 
			case CommandId.GARDEN_CHANGE_BACKGROUND:
			case CommandId.PLANT_COLLECT_SILO:
			case CommandId.CONST_DMS:
            case CommandId.GIFTCODE_REWARD_REQUEST:
            case CommandId.PLANT_REQUEST_MIX_GIFT:
            case CommandId.STRANGER_FRIEND_REQUEST:
            case CommandId.FRIEND_ACTION_FAKE_PLANT_START:
            case CommandId.FRIEND_ACTION_FAKE_PLANT_TOUCH:
            case CommandId.FRIEND_ACTION_FERTILIZE:
            case CommandId.TRADING_SNS_ADD_ORDER: {
				break;
			}
			case CommandId.QUEST_FRIEND_CHAT: {
				responseSendMails(data);
				break;
			}
			case CommandId.EMERGENCY_TEAM_BUY: {
				handle_buyRescuer(data);
				break;
			}
			case CommandId.UPDATE_BACKGROUND: {
				handle_changeBackGround(data);
				break;
			}
            case CommandId.BROWSING_FEED: {
				responseFeedFacebook(data);
				break;
			}
			case CommandId.GIFTCODE_REWARD_REQUEST_RETURN: {
                handleGiftCode(data);
				break;
			}
			case CommandId.PLANT_REQUEST_MIX_GIFT_RETURN: {
				handleRequestPlantMix(data);
				break;
			}
            case CommandId.STRANGER_FRIEND_REQUEST_RETURN: {
                handleRequestSearchStranger(data);
                break;
            }
            case CommandId.FRIEND_INVITE_FACEBOOK_REWARD: {
                handleRewardFacebookInvite(data);
                break;
            }
            case CommandId.QUEST_ACTION_COMPLETE_UPDATE_NOTIFY: {
                responseCompleteAchievement(data);
                break;
            }
            case CommandId.EQUIPMENT_PET_AUTO_CHANGE: {
                handlePetAutoChange(data);
                break;
            }
            case CommandId.PET_AUTO_FEED: {
                handlePetAutoFeed(data);
                break;
            }
            case CommandId.STORAGE_CHANGE_SHOW: {
                handleLevelupChangePotShow(data);
                break;
            }
            case CommandId.STORAGE_CHANGE_LEVELUP: {
                handleLevelupChangePot(data);
                break;
            }
            case CommandId.EQUIPMENT_PET_CHANGE_WEAR: {
                handle_PetChangeSkin(data);
                break;
            }
            case CommandId.STRANGER_FRIEND_VISIT: {
                handle_PetStrangerSniff(data);
                break;
            }
            case CommandId.FRIENDS_UPDATE_SNS_INFO_FROM_FRIEND: {
                handleUpdateSNSInfo(data);
                break;
            }
			case CommandId.QUEST_TAKE_TRADING_PRODUCT: {
				handleQuickBuyOrder(data);
				break;
			}
			case CommandId.QUEST_DENY_TRADING_PRODUCT: {
				handleCancelOrder(data);
				break;
			}
			case CommandId.IAP_MARKET_CONFIRM_APPLE_RECEIPT: {
				handleRequestConfirmAppleIPA(data);
				break;
			}
			case CommandId.CONST_DMS_EVALUATED: {
				handleResponseCheckDMSBonus(data);
				break;
			}
			case CommandId.QUEST_TAKE_FRIEND_ALARM_WAKE: {
				responseQuickWake(data);
				break;
			}
			case CommandId.EVENT_CONST_INFO: {
				handle_ConstEventInfo(data);
				break;
			}
            case CommandId.EVENT_GET_SHOP_INFO: {
				handle_ConstShopEvent(data);
				break;
			}
            case CommandId.EVENT_SHOP_BUY_ITEM: {
                Event_handleBuyShopItem(data);
                break;
            }
            case CommandId.EVENT_RICE_EXCHANGE: {
                Event_handleExchangeGift(data);
                break;
            }
			case CommandId.EVENT_RICE_EXCHANGE_MULTI_ITEM: {
				Event_handleExchangePointGift(data);
				break;
			}

			//no respond data for these commands
			case CommandId.GIFTBOX_ASK_BY_FRIEND: 
			case CommandId.FRIENDS_BUY_GOODS:
			case CommandId.QUEST_CONFIRM_TRADING_PRODUCT:
            case CommandId.NGAY_HOI_VI_TRAI_CHECK_INVITE:
            case CommandId.NGAY_HOI_VI_TRAI_HIT_LIXI_WALL:
            case CommandId.NGAY_HOI_VI_TRAI_REQUEST_LIXI:
            case CommandId.NGAY_HOI_VI_TRAI_OPEN_LIXI:
			case CommandId.PLANT_CHANGE_BACKGROUND_REWARD:{
				break;
			}
            case CommandId.ITEM_CHANGE_BACKGROUND:
			{
				break;
			}
			case CommandId.NGAY_HOI_VI_TRAI_LUCKY_MONEY: {
				ResponseTetLuckyGifts(data);
				break;
			}
            case CommandId.NGAY_HOI_VI_TRAI_OPEN_LIXI_RETURN: {
                ResponseLixi(data);
				break;
			}
			//no respond data for these commands
			case CommandId.ITEM_ACTIVE_GIFT_REQUEST: {
				break;
			}
			case CommandId.ITEM_ACTIVE_GIFT_REQUEST_RETURN:{
                HandleRequestItemInvite(data);
                break;
            }
            case CommandId.ITEM_ACTIVE_GIFT_REQUEST_SENT_BACK: {
                sendHandleGetItemInvite(data);
				break;
			}
			case CommandId.PET_CHANGE_SKIN: {
				Pet_handleChangeWear(data);
				break;
			}
			case CommandId.PET_BUY_SKIN: {
				Pet_handleBuyWear(data);
				break;
			}
            //daily gift
            case CommandId.EVENT_DAILY_BONUS_INFO: {
                handleRequestSpecialDayInfo(data);
                break;
            }
            case CommandId.EVENT_DAILY_BONUS_GIFT: { 
                handleRequestSpecialDayGift(data);
                break;
            }
            case CommandId.EVENT_DAILY_BONUS_POINT: {
                handleRequestGetDiamonBonus(data);
                break;
            }
			case CommandId.FEED_RECEIVE_BONUS: {
				ScreenShot_handleInfo(data);
				break;
			}
			case CommandId.FEED_COUNT: {
				ScreenShot_handleCountFeed(data);
				break;
			}
			case CommandId.QUEST_UPDATE_COMBO: {
				ComboPot_UpdateHandle(data);
				break;
			}
            case CommandId.GARDEN_SELECT: { 
                handleSelectGarden(data);
                break;
            }
            case CommandId.BROADCAST_MESSAGE: {
                HandleBroadcastMessage(data);
                break;
            }
            case CommandId.BROADCAST_ADD_MESSAGE: {
                HandleAppendBroadcastMessage(data);
                break;
            }
            case CommandId.PLANT_COLLECT_GOLD_MULTI_SLOTS: {
                HandleResponsePlantCollectGoldsMultiSlots(data);
                break;
            }
            case CommandId.NGUTRUYEN_QUEST_ORDER_VIP_GENERATE: { 
                HandleResponseQuestOrderVipGenerate(data);
                break;
            }
            case CommandId.BIRD_GET_INFO: {
                Bird_HandleUserBirdNestInfo(data);
                break;
            }
            case CommandId.BIRD_EXCHANGE_EGG: {
                Bird_HandleExchangeEgg(data);
                break;
            }
            case CommandId.FRIEND_ACTION_BIRD_THROW: {
				break;
			}
			case CommandId.ITEM_CHANGE: {
				handleResponseItemChange(data);
				break;
			}
			case CommandId.FISHING_PASS_ORDER: {
				handleSkipFishOrder(data);
				break;
			}
			case CommandId.FISHING_FISHING: {
				handleResponseFishing(data);
				break;
			}
			case CommandId.FISHING_GET_INFO: {
				responseFishOrder(data);
				break;
			}
			case CommandId.FISHING_CHECK_ORDER: {
				responseFishExchangeOrder(data);
				break;
			}
			case CommandId.FISHING_CANCEL_ORDER: {
				responseFishCancelOrder(data);
				break;
			}
			case CommandId.MARKETING_FACEBOOK_LIKE: {
				break;
			}
			case CommandId.EVENT_AUTO_TEST_GET_GLOVE: {
				HandleResponseGetUpdateStatus(data);
				break;
			}
			case CommandId.EVENT_AUTO_TEST_GET: {
				HandleResponseGetGlove(data);
				break;
			}
			case CommandId.EVENT_AUTO_TEST_OPEN_CHEST: {
				HandleResponseOpenChest(data);
				break;
			}
			case CommandId.EVENT_AUTO_TEST_UPGRADE_CHEST: {
				HandleResponseUpgradeMysteryChest(data);
				break;
			}
			case CommandId.EVENT_AUTO_TEST_CANCEL_UPGRADE_CHEST: {
				HandleResponseCancelUpgradeMysteryChest(data);
				break;
			}
			case CommandId.EVENT_BUTTERFLY_COMPLETE_LIST: {
				HandleResponseListMissionComplete(data);
				break;
			}
			case CommandId.GARDEN_BOOST_INFO: {
				ResponseGardenBoost(data);
				break;
			}		
			case CommandId.GARDEN_BOOST_USE: {
				HandleResponseGardenBoostUse(data);
				break;
			}	
			case CommandId.GARDEN_BOOST_LIST: {
				HandleResponseGardenBoostUpdate(data);
				break;
			}
				
			case CommandId.LUCKY_EVENT_GET_INFO: {
				LuckyDraw_handleEventInfo(data);
				break;
			}
			
			case CommandId.LUCKY_TAKE_INVITE_REWARD: {
				LuckyDraw_handleGetFreeChip(data);
				break;
			}
			
			case CommandId.LUCKY_TURN_DRAW_LUCKY_BOARD: {
				LuckyDraw_handleDrawLuckyChip(data);
				break;
			}
			
			case CommandId.LUCKY_OPEN_CHEST: {
				LuckyDraw_handleLuckyOpenChest(data);
				break;
			}
			
			case CommandId.LUCKY_GET_RANK_INFO: {
				LuckyDraw_handleRankInfo(data);
				break;
			}
			
			case CommandId.EVENT_ACCUMULATE_GIFT: {
				LuckyDraw_handleTichLuyGift(data);
				break;
			}
			
			case CommandId.MIX_PLANT_UNLOCK_SLOT: {
				HandleResponseUnlockMixPlantSlot(data);
				break;
			}
			
			case CommandId.MIX_PLANT_UPGRADE_SLOT: {
				HandleResponseUpgradeMixPlantSlot(data);
				break;
			}
			
			case CommandId.MIX_PLANT_START_MIX: {
				HandleResponseStartMixPlant(data);
				break;
			}
			
			case CommandId.MIX_PLANT_SKIP_TIME: {
				HandleResponseSkipTimeMixPlant(data);
				break;
			}
			
			case CommandId.MIX_PLANT_COLLECT: {
				HandleResponseCollectMixPlant(data);
				break;
			}
			
			case CommandId.MIX_PLANT_CANCEL_MIX: {
				HandleResponseCancelMixPlant(data);
				break;
			}
				
			
		}
	}
	public void handleResponse(short commandID, MemoryStream data) {
		lastQueueRequestSentTime = 0f;
		if (handleMessageList == null) {
			handleMessageList = new Queue<CommandMemoryStream>();
		}
		handleMessageList.Enqueue (new CommandMemoryStream (commandID, data));
		DequeueRequest (commandID);
	}
	
	public void sendRequest<T>(CommandId commandID, T request){
		EnqueueRequest (commandID, request, typeof(T));
		if (!isOnline) {
			Utils.debugWarning(ResourceManager.getText("notify_cannot_connect_server", Languages.Package.INGAME, Languages.Lang.NONE) + " commandID:" + commandID.ToString());
			return;
		}
		BinaryWriter writerMsg = s_sock.GetWriter ((int)commandID);
		typeof(T).GetMethod("Serialize").Invoke(null, new object[] {writerMsg.BaseStream, request});
		s_sock.SendWriter (writerMsg);
	}

	void EnqueueRequest(CommandId commandID, object obj, Type objType) {
		if (commandID == CommandId.LOGIN || commandID == CommandId.EXIT || commandID == CommandId.FRIEND_VISIT || isPumpingStuckRequest)
			return;

		if (requestMessageListID == null) {
			requestMessageListID = new Queue<CommandId>();
		}
		if (requestMessageListContent == null) {
			requestMessageListContent = new Queue<object>();
		}
		if (requestMessageListContentType == null) {
			requestMessageListContentType = new Queue<Type>();
		}
		if (requestMessageListTimeStamp == null) {
			requestMessageListTimeStamp = new Queue<float>();
		}
		requestMessageListID.Enqueue (commandID);
		requestMessageListContent.Enqueue (obj);
		requestMessageListContentType.Enqueue (objType);
		requestMessageListTimeStamp.Enqueue (Time.realtimeSinceStartup);
		Utils.debug("EnqueueRequest " + commandID + " remain:" + requestMessageListID.Count);
		if (commandID != CommandId.LOGIN && commandID != CommandId.EXIT && commandID != CommandId.GET_TIME && commandID != CommandId.MAIL_NOTIFY && commandID != CommandId.QUEST_UPDATE_NOTIFY && commandID != CommandId.GARDEN_UPDATE_BY_FRIEND_NOTIFY && commandID != CommandId.QUEST_ACTION_COMPLETE_UPDATE_NOTIFY)
			lastQueueRequestSentTime = Time.realtimeSinceStartup;
	}

	void DequeueRequest(short commandID) {
		if (commandID == (short)CommandId.LOGIN || commandID == (short)CommandId.EXIT || commandID == (short)CommandId.FRIEND_GARDEN_UPDATE_BY_FRIEND_NOTIFY || commandID == (short)CommandId.MAIL_NOTIFY || commandID == (short)CommandId.QUEST_UPDATE_NOTIFY || isPumpingStuckRequest) {
			return;
		}

		if (requestMessageListID != null && requestMessageListID.Count > 0) {
			requestMessageListID.Dequeue();
		}
		if (requestMessageListContent != null && requestMessageListContent.Count > 0) {
			requestMessageListContent.Dequeue();
		}
		if (requestMessageListContentType != null && requestMessageListContentType.Count > 0) {
			requestMessageListContentType.Dequeue();
		}
		if (requestMessageListTimeStamp != null && requestMessageListTimeStamp.Count > 0) {
			requestMessageListTimeStamp.Dequeue();
		}
		Utils.debug("DequeueRequest " + commandID + " remain:" + (requestMessageListID != null ? requestMessageListID.Count : 0));
	}

	void readIndexer(UserIndexerMsg indexer_) {
		currentUserIndexer = indexer_;
		gold = (int)indexer_.Gold;
		diamond = indexer_.Diamond;
		level = indexer_.Level;
		levelReceive = indexer_.LevelBonusReceived;
		exp = indexer_.Exp;
		expNext = indexer_.ExpNextLevel;
		userFacebookID = indexer_.SnsIdFacebook;
		userZaloID = indexer_.SnsIdZalo;
		userZingID = indexer_.SnsIdZingme;
		userFacebookDisplayName = indexer_.SnsFacebookDisplayName;
		userZaloDisplayName = indexer_.SnsDisplayName;
		TimeLimitHandler.sTodayPlaytimeRemain = indexer_.PlayTime;
		Utils.debug("----- PlayTime " + indexer_.PlayTime);
		Utils.debug("----- readIndexer userFacebookID " + userFacebookID);
		Utils.debug("----- readIndexer userZaloID " + userZaloID);
		Utils.debug("----- readIndexer userZingID " + userZingID);

		PlayerPrefs.SetString (KEY_USER_FBID, userFacebookID);
		PlayerPrefs.SetString (KEY_USER_ZALOID, userZaloID);
		PlayerPrefs.SetString (KEY_USER_ZINGID, userZingID);
		PlayerPrefs.Save ();
		
		clover = indexer_.Clover;
		transactionTimes = indexer_.TransNumber;

		if (Global.isLoadingDone && level > levelReceive) {
			ShowLevelUp ();
		}

		if (checkNumberInfoLevelLeft() < 5 && currentConstIndex >= LIST_CONST.Length) {
			send_getLevelInfo ();
		}

		CurrentGardenId = indexer_.CurrentGardenId;
		CurrentGardenUnlocked = indexer_.CurrentGardenUnlocked;
		this.lstBackgroundUsing = indexer_.BackgroundUsing;
	}

	
	void readStorage(MsgUserStorage storage) {
		capacityPlantLevel = storage.SiloLevel;
		capacityWareHouseLevel = storage.WarehouseLevel;
		capacityBarnLevel = storage.BarnLevel;
		readPotList(storage.Barn);
		readSiloList(storage.Silo);
		readWareHouseList(storage.Warehouse);
		UpdateShopBuyCounters (storage);

		UpdateBasisPointNextUpgrade (storage.BonusSuccessBasispointNextUpgrade);
		DecorManager.SetAuto (storage.AutoUseGardenBoost);
		SFusionSeedManager.s_ListUnlockSeeds = storage.UnlockSeeds;
	}

	public void UpdateBasisPointNextUpgrade(System.Collections.Generic.List<MsgIntMapEntry> data) {
		if (userBasisPointNextUpgrade == null) {
			userBasisPointNextUpgrade = new Dictionary<int, int>();
		} else {
			userBasisPointNextUpgrade.Clear();
		}
		foreach(MsgIntMapEntry item in data) {
			userBasisPointNextUpgrade.Add(item.Key, item.Value);
		}
	}

	public void UpdateShopBuyCounters(MsgUserStorage storage) {
		if(storage.ShopBuyCounters != null)
		{
			if(ShopBuyCounters == null)
				ShopBuyCounters = new Dictionary<int, int>();
			foreach(MsgShopBuyCounter item in storage.ShopBuyCounters){
				if(ShopBuyCounters.ContainsKey(item.ShopId))
					ShopBuyCounters[item.ShopId] = item.BuyByGoldCount;
				else{
					ShopBuyCounters.Add(item.ShopId, item.BuyByGoldCount);
				}
			}
			if(storage.ShopBuyCounters.Count == 0)
				ShopBuyCounters = new Dictionary<int, int>();
		}

	}
	public void UpdateShopBuyCounters(int shopID, int amount)
	{
		if(ShopBuyCounters == null)
			ShopBuyCounters = new Dictionary<int, int>();
		if(ShopBuyCounters.ContainsKey(shopID))
			ShopBuyCounters[shopID] += amount;
		else{
			ShopBuyCounters.Add(shopID, amount);
		}
	}
	public int getCountBuyItemShop(int shopid)
	{
		if(ShopBuyCounters.ContainsKey(shopid))
			return ShopBuyCounters[shopid];
		else
			return 0;
	}
	void clearACatInventory(int cat) {
		Dictionary <int, long> catList = getCategogy(cat, true);
		if (catList != null) {
			foreach(KeyValuePair<int, long> item in catList) {
				saveItemToData(cat, item.Key, 0);
			}
		}
		if (inventory.ContainsKey(cat)) {
			inventory[cat] = new Dictionary <int, long>();
		} else {
			inventory.Add(cat, new Dictionary <int, long>());
		}
	}
	
	void readMsgItemSet(MsgItemSet data) {
		System.Collections.Generic.List<MsgItemSetCategory> data2 = data.Categories;
		foreach(MsgItemSetCategory data3 in data2) {
			foreach(MsgItemSetValue data4 in data3.Items) {
				setItemAmount(data3.Category, data4.Type, data4.Amount, false);
			}
		}
	}
	
	void readPotList(MsgItemSet data) {
		clearACatInventory(5);
		readMsgItemSet(data);
	}
	
	void readSiloList(MsgItemSet data) {
		clearACatInventory(9);
		readMsgItemSet(data);
	}
	
	void readWareHouseList(MsgItemSet data) {
		clearACatInventory(7);
		readMsgItemSet(data);
	}

	public void login() {
		isLogin = false;
		OrderManager.needReleaseLock = true;
		userGameID = PlayerPrefs.GetString (KEY_USER_ID);
		userGamePassword = PlayerPrefs.GetString (KEY_USER_PASS);
		if (userGameID.Length == 0) {
			AppsFlyer.trackEvent("NewLogin", serverIP + ":" + serverPort);
		}
		userFacebookID = PlayerPrefs.GetString (KEY_USER_FBID);
		userZaloID = PlayerPrefs.GetString (KEY_USER_ZALOID);
		userZingID = PlayerPrefs.GetString (KEY_USER_ZINGID);
		userAccountType = (AccountType)PlayerPrefs.GetInt (KEY_USER_ACC_TYPE);
		string SNS_ID = "101";
		string SNS_CODE = string.Empty;
		Utils.debug("userAccountType " + userAccountType);
		Utils.debug("Zalo.s_UserID " + Zalo.s_UserID);
		Utils.debug("zaloID " + userZaloID);
		Utils.debug("facebookID " + userFacebookID);
		Utils.debug("facebookID " + FBManager.s_UserID);
		Utils.debug("zingid device: " + userZingID);
		Utils.debug("zing id now: " + Zalo.s_ZingID);
		Zalo.getInstance().CallZalo("ZaloIsAuthenticate");
		if (userAccountType == AccountType.ZALO) {
			SNS_ID = userZaloID != string.Empty ? userZaloID : Zalo.s_UserID;
			SNS_CODE = Zalo.s_UserOathCode;
		} else if (userAccountType == AccountType.FACEBOOK) {
			SNS_ID = userFacebookID != string.Empty ? userFacebookID : FBManager.s_UserID;
			SNS_CODE = FBManager.s_UserOathCode;
		} else if (userAccountType == AccountType.ZING_ME) {
			ZingAPI.instance.CheckLogin();
			SNS_ID = userZingID != string.Empty ? userZingID : Zalo.s_ZingID;
			SNS_CODE = Zalo.s_ZingAccessToken;
		}
		send_loginRequest (userGameID, userGamePassword, SNS_ID, SNS_CODE, userAccountType);
	}

	public void send_loginRequest(string _user_id, string _pass, string _sns_id, string _sns_code, AccountType accountType_){
		LoginRequest login_req = new LoginRequest ();
		login_req.Userid = _user_id;
		login_req.Pass = _pass.Trim (new char[] {' '});
		login_req.Snsuserid = _sns_id;
		login_req.ZaloVerifierCode = _sns_code;
		login_req.FacebookToken = _sns_code;
		login_req.AccountType = accountType_;
		login_req.DeviceUniqueIdentifier = string.Empty;
		login_req.DeviceName = SystemInfo.deviceType + "|" + SystemInfo.deviceModel;
		login_req.OsPlatform = SystemInfo.operatingSystem;
		login_req.OsVersion = SystemInfo.operatingSystem;
		login_req.ClientVersion = BuildInfo.CLIENT_VERSION;
		login_req.ConnectionType = s_sConnectionType;
		login_req.ZingmeTokenExpire = Zalo.l_ZingAccessTokenExpire;
		login_req.ZingmeAccessToken = _sns_code;

		login_req.DownloadSource = BuildInfo.DOWNLOAD_SOURCE;
		login_req.ThirdpartyAppsFlyerSource = conversionData;
		login_req.ThirdpartySource = MTOref;

		login_req.DirectAndroidId = sAndroidID;
		login_req.DirectImei = sImeiID;
		login_req.BuildTime = BuildInfo.BUILD_TIME;
		login_req.ClientMainVersion = int.Parse ( BuildInfo.CLIENT_VERSION );
		login_req.ClientSubVersion = 0;
		if (loginTest_ID != string.Empty) {
			login_req.Userid = loginTest_ID;
			login_req.Pass = loginTest_PASS;
		}
		currentLoginInfo = login_req;
		sendRequest<LoginRequest> (CommandId.LOGIN, login_req);
		Utils.debug(string.Concat("Login info: Userid:", login_req.Userid, " Pass:", "***", " DeviceName:", login_req.DeviceName,
							" OsPlatform:", login_req.OsPlatform, " OsVersion:", login_req.OsVersion, " ClientVersion:", login_req.ClientVersion,
							" ConnectionType:", login_req.ConnectionType, " DownloadSource:", login_req.DownloadSource,
							" ThirdpartySource:", login_req.ThirdpartySource, " BuildTime:", login_req.BuildTime,
							" Snsuserid:",  login_req.Snsuserid, " login_req.ZaloVerifierCode:", "***",
							" AccountType:", login_req.AccountType, " DeviceUniqueIdentifier:", login_req.DeviceUniqueIdentifier), true);
		lastLoginTime = Time.realtimeSinceStartup;
	}
	
	public void handle_loginResponse(MemoryStream data) {
		if (isLogin) {
			Debug.Log ("DUPLICATE LOGIN");
			return;
		}
		Utils.debug("handle_loginResponse");
		LoginResponse response = new LoginResponse ();
		LoginResponse.Deserialize (data, response);
		Utils.debug("response.Result:" + response.Result);
		if (!Global.isLoadingDone) {
			errorText.text = "E:" + ((int)response.Result).ToString();
		}
		if (response.Result == ResponseCode.SUCCESS) {
			Utils.debug("##########id: " + response.UserId);
			Utils.debug("########pass: ***");
			Utils.debug("Level: " + response.UserIndexer.Level);
			Utils.debug("Exp: " + response.UserIndexer.Exp);
			Utils.debug("Diamond: " + response.UserIndexer.Diamond);
			Utils.debug("ID: " + response.UserId);
			Utils.debug("LoginPass: ***");
			Utils.debug("Servertime: " + response.Servertime);
			Utils.debug("DmsOn: " + response.DmsOn);
			userGameID = response.UserId;
			userGamePassword = response.LoginPass;
			userAccountType = response.AccountType;
			Zalo.getInstance().ZaloSetGameId(userAccountType.ToString());
			s_iServerTime = (int)response.Servertime;
			s_iServerTimeLong = response.Servertime;
			s_fStartTime = Time.realtimeSinceStartup;
			s_bDmsOn = response.DmsOn;
			s_bDmsGoogleOn = response.DmsGoogleOn;
			s_bDmsZaloOn = response.DmsZaloOn;
			s_lastLogDateTime = DateTimeFromUnixTimestamp(s_iServerTime);
			s_nextDateTime = s_lastLogDateTime.AddDays(1);
			s_nextDateTime = s_nextDateTime.AddHours(-s_nextDateTime.Hour);
			s_nextDateTime = s_nextDateTime.AddMinutes(-s_nextDateTime.Minute);
			s_nextDateTime = s_nextDateTime.AddSeconds(-s_nextDateTime.Second + 1);
			nextNewday = (float)((s_nextDateTime - s_lastLogDateTime).TotalSeconds);

			bool needCheckTuTorialStep = false;
			if (TutorialManager.currentMainStep > 0 && TutorialManager.currentMainStep < 3) {
				needCheckTuTorialStep = true;
			}
			if (!needCheckTuTorialStep) {
                readIndexer(response.UserIndexer);
                TutorialManager.s_iServerSaveStep = response.UserIndexer.TutorialStep;
                int mapSaveStep = Mathf.FloorToInt((float)(TutorialManager.s_iServerSaveStep / CURRENT_MAX_USER_LEVEL));
                TutorialManager.s_iClientSaveStep = mapSaveStep * CURRENT_MAX_USER_LEVEL;
                if (TutorialManager.s_iServerSaveStep >= 1042 && TutorialManager.s_iServerSaveStep <= 1053) {
                    TutorialManager.SetMainStep(mapSaveStep, 42);
                } else {
                    TutorialManager.SetMainStep(mapSaveStep, 0);
                }
            }

			s_bCanSendFacebookInvite = response.FacebookInvite;

			if (Global.isLoadingDone) {
				Global.weather.changeToBackGround(curBackGround);
			}
			if (response.UserIndexer.TimeBanTo > getServerTime()) {
				if (Global.isLoadingDone) {
					InteractiveDialogHandler.SetUpdateOverTime(ResourceManager.getText("notice", Languages.Package.INGAME, Languages.Lang.NONE), 
					                                           response.UserIndexer.BanReason+"\n<time_remain>",
					                                           ResourceManager.getText("exit", Languages.Package.INGAME, Languages.Lang.NONE),
					                                           ResourceManager.getText("play", Languages.Package.INGAME, Languages.Lang.NONE),
					                                           new CallbackNonParam(Application.Quit),
					                                           new CallbackNonParam(login),
					                                           response.UserIndexer.TimeBanTo,
					                                           1);

				} else {
					LoadingMessageBoxHandler.instance.SetUpdateOverTime(ResourceManager.getText("notice", Languages.Package.INGAME, Languages.Lang.NONE), 
					                                           response.UserIndexer.BanReason+"\n<time_remain>",
					                                           ResourceManager.getText("exit", Languages.Package.INGAME, Languages.Lang.NONE),
					                                           ResourceManager.getText("play", Languages.Package.INGAME, Languages.Lang.NONE),
					                                           new CallbackNonParam(Application.Quit),
															   new CallbackNonParam(Application.Quit),
					                                           new CallbackNonParam(login),
					                                           new CallbackNonParam(login),
					                                           response.UserIndexer.TimeBanTo,
					                                           1);
				}
				pauseAutoLogin = true;
				return;
			}

			isLogin = true;
			isCallLogin = false;
			s_bHaveCheat = response.HasCheat;
			if (requestMessageListID != null && requestMessageListID.Count > 0) {
				isPumpingStuckRequest = true;
			}
			s_iServerVersion = response.ClientVersion;
			s_iServerSubVersion = response.ClientSubVersion;
			remainFindStranger = response.VisitStrangerfriend;
            ClientDataFromServer = response.ClientDataVersion;
            if(ClientDataFromServer < 13)
            {
                ClientDataFromServer = 13;
            }
			ResourceManager.urlCDN = response.CdnLink + ClientDataFromServer + "/";

			if (!Global.isLoadingDone) {
				errorText.gameObject.SetActive(false);
			}
			
			PlayerPrefs.SetString (KEY_USER_ID, userGameID);
			PlayerPrefs.SetString (KEY_USER_PASS, userGamePassword);
			PlayerPrefs.SetInt (KEY_USER_ACC_TYPE, (int)userAccountType);


			PlayerPrefs.Save ();
			if (!needCheckTuTorialStep) {
			sendSyncDataAll ();
			}
			
			useDailyBonus = response.DailyAllBonusOn;
			bonusInfo = response.DailyAllBonusInfo;

			curPetAuto = response.CurPetauto;
			listPetAuto = response.Petautos;

            if (response.NewRegister) {
                AppsFlyer.trackEvent("NewRegister", serverIP + ":" + serverPort);
            } 
			needCheckAutoMapSNS = true;
		} else if (response.Result == ResponseCode.ERROR_ZALO_ID_NOT_EXISTED) {
			userGameID = PlayerPrefs.GetString (KEY_USER_ID);
			userGamePassword = PlayerPrefs.GetString (KEY_USER_PASS);
			send_loginRequest(userGameID, userGamePassword, string.Empty, string.Empty, AccountType.GUEST);
		} else if (response.Result == ResponseCode.ERROR_INVALID_ZALO_VERIFIER_CODE
		           || response.Result == ResponseCode.ERROR_NO_ZALO_LOGIN_INFO
				   || response.Result == ResponseCode.ERROR_LOGIN_NO_INFO) {
			if (response.AccountType == AccountType.ZALO) {
				Zalo.getInstance().Login(new CallbackBooleanParam(OnLoginZaloCallback));
			} else if(response.AccountType == AccountType.FACEBOOK) {
				FBManager.getInstance().Login(new CallbackBooleanParam(OnLoginFacebookCallback));
			}
		} else if (response.Result == ResponseCode.ERROR_LOGIN_DELAY) {
			pauseAutoLogin = true;
			Invoke ("ResetRetryTimes", (float)response.DelaySec);
		} else if (response.Result == ResponseCode.ERROR_SERVER_OVERLOAD) {
			serverIP = response.SuggestServerHost;
			serverPort = response.SuggestServerPort;
			DisconnectFromServer();
		} else if (response.Result == ResponseCode.ERROR_SERVER_IS_MAINTAINING) {
			pauseAutoLogin = true;
			string descp = ResourceManager.getText("maintainance_desc_time", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<time>", Utils.ConvertSecondToString(getRemainTime((int)response.MaintainTo), TIME_FORMAT.FULL));
			if (Global.isLoadingDone) {
				
				InteractiveDialogHandler.ShowForceOkDialog(ResourceManager.getText("maintainance", Languages.Package.INGAME, Languages.Lang.NONE), descp, ResourceManager.getText("exit_game", Languages.Package.INGAME, Languages.Lang.NONE), 
				                                           new CallbackNonParam(ExitGame));
			} else {
				errorText.text = descp;
			}
		} else if (response.Result == ResponseCode.ERROR_LOGIN_NO_INDEXER) {
			errorText.text = "ERROR:" + ((int)response.Result).ToString();
			RestartGame ();
		}
		if (response.ControlFlags != null) {
			DragCollectingGoldHandler.SetFeatureFlag (response.ControlFlags.CLIENTFEATURECOLECTGOLDMULTISLOTS);
		}
	}

	public void OnRelogSNS() {
		chooseSnsTypeDialog.SetActive(true);
		relogDialog.SetActive(false);
	}
	public void OnCloseChooseSnsTypeDialog() {
		chooseSnsTypeDialog.SetActive(false);
		relogDialog.SetActive(true);
	}
}
