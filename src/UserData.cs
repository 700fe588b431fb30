/*
 * Keeps the player's session with the game server and the client-side copy of the player's data. A
 * socket reader thread hands each reply frame to OnSocketResponse. Update then takes the frames
 * under a lock, handleResponse records each reply against the pending-request queues, and
 * HandleResponse routes it by command id to a handler that writes the fields in the state region.
 * Outgoing messages go through sendRequest, which logs them in four parallel queues so that after
 * a relogin PumpStuckRequests can send again whatever got no reply. Update also drives
 * reconnection and automatic login, and a successful login asks for a full data sync whose reply
 * fills the inventory, storage, garden and other state read by the getters below.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Farm;
using System.IO;
using System;
using MiniJSON;
using Farm_ZaloSDKPackage;

public partial class UserData : MonoBehaviour {
	/// <summary>
	/// Runs on the main thread from HandleReceivedMessages, once per queued reply. It is called
	/// inside a try/catch there, so one handler that throws does not stop the replies behind it.
	/// Each handler gets the still-unread MemoryStream and deserializes its own reply type from it.
	/// </summary>
	public void HandleResponse(short commandID, MemoryStream data) {
		Utils.debug("handleResponse: commandID " + commandID);
		// The short id is widened to int before the enum cast. An id with no case below, including
		// one the enum has no member for, matches nothing, and the frame is dropped without any
		// handler running.
		switch ((CommandId)(int)commandID) {
			case CommandId.LOGIN: {
				// handle_loginResponse ignores this reply when a login has already succeeded, so a
				// duplicate reply does not reset the session.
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
				// Sync replies are paired with the type list of the oldest send_SyncDataList call,
				// which is kept in syncRequestTypes.
				handle_SyncData (data);
				break;
			}
			case CommandId.PLANT_GET_INFO: {
				HandleGardenInfo (data);
				break;
			}
			case CommandId.PLANT_PLANT: 
			case CommandId.PLANT_WATER:
			case CommandId.PLANT_HARVEST:
			case CommandId.PLANT_FERTILIZE:
			case CommandId.PLANT_CANCEL:
			case CommandId.PLANT_SPRAY_PEST:
			case CommandId.PLANT_COLLECT_BUG:
			case CommandId.UNLOCK_GARDEN_SLOT:
			case CommandId.PLANT_COLLECT_GOLD: 
			case CommandId.PLANT_COLLECT_GOLD_NOFITY: 
			case CommandId.PLANT_FEED_NOFITY: 
			case CommandId.PLANT_SCARECROW_ADD_NOFITY: 
			case CommandId.PLANT_PEST_SPRAY_NOFITY: 
			case CommandId.PLANT_TRAP_LAY_NOFITY: 
			case CommandId.PLANT_TRAP_PEST_NOFITY:
			case CommandId.PLANT_MASK: {
				// All of these garden actions and garden notifications share one handler, which
				// receives the command id to tell them apart.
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
			case CommandId.POT_UPGRADE: {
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
				// The frame is still dropped here, but it has already passed through
				// handleResponse. There it cleared the no-reply timer and popped the oldest
				// pending request, like any other reply.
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
            case CommandId.UPDATE_FEED_ACTION: {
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
			case CommandId.PET_CHANGE_WEAR: {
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
	/// <summary>
	/// Called once for every frame received, before the frame is handled.
	/// </summary>
	public void handleResponse(short commandID, MemoryStream data) {
		// Any reply at all sets the timer back to 0. This switches off the no-reply check in
		// PumpStuckRequests until the next tracked send starts it again.
		lastQueueRequestSentTime = 0f;
		if (handleMessageList == null) {
			handleMessageList = new Queue<CommandMemoryStream>();
		}
		handleMessageList.Enqueue (new CommandMemoryStream (commandID, data));
		// DequeueRequest pops the oldest pending request, not the one with this id. The
		// bookkeeping therefore assumes replies come back in the order the requests went out.
		// HandleReceivedMessages drains handleMessageList later in the same Update.
		DequeueRequest (commandID);
	}
	
	/// <summary>
	/// The request is logged for resending before the online check, so a request made while offline
	/// is not lost. It stays queued, and because the queue is non-empty at the next successful
	/// login, PumpStuckRequests sends it then.
	/// </summary>
	public void sendRequest<T>(CommandId commandID, T request){
		EnqueueRequest (commandID, request, typeof(T));
		// While offline only a warning is logged; nothing is written to the socket.
		if (!isOnline) {
			Utils.debugWarning(ResourceManager.getText("notify_cannot_connect_server", Languages.Package.INGAME, Languages.Lang.NONE) + " commandID:" + commandID.ToString());
			return;
		}
		BinaryWriter writerMsg = s_sock.GetWriter ((int)commandID);
		// T must have a public static method named Serialize that takes the stream and the
		// request. It is found by reflection on every send, and PumpStuckRequests uses the same
		// route with the stored Type.
		typeof(T).GetMethod("Serialize").Invoke(null, new object[] {writerMsg.BaseStream, request});
		s_sock.SendWriter (writerMsg);
	}

	/// <summary>
	/// Four parallel queues hold, position by position, the command id, the request object, its
	/// Type and the time it was sent. Every enqueue and dequeue touches all four, so one index
	/// always describes one request. LOGIN, EXIT and FRIEND_VISIT are never logged. Nothing is
	/// logged while isPumpingStuckRequest is set, so sends made during a resend pass are not
	/// tracked.
	/// </summary>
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
		// The four enqueues stay together; adding to one queue without the others would shift
		// every later request out of step.
		requestMessageListID.Enqueue (commandID);
		requestMessageListContent.Enqueue (obj);
		requestMessageListContentType.Enqueue (objType);
		requestMessageListTimeStamp.Enqueue (Time.realtimeSinceStartup);
		Utils.debug("EnqueueRequest " + commandID + " remain:" + requestMessageListID.Count);
		// Starts the no-reply timer that PumpStuckRequests checks. The timer is reset on every
		// tracked send, so it measures from the newest send, not from the oldest request still
		// waiting. The time and notify ids listed here do not start it.
		if (commandID != CommandId.LOGIN && commandID != CommandId.EXIT && commandID != CommandId.GET_TIME && commandID != CommandId.MAIL_NOTIFY && commandID != CommandId.QUEST_UPDATE_NOTIFY && commandID != CommandId.GARDEN_UPDATE_BY_FRIEND_NOTIFY && commandID != CommandId.QUEST_ACTION_COMPLETE_UPDATE_NOTIFY)
			lastQueueRequestSentTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Replies with these ids leave the queues untouched, and so does any reply that arrives during
	/// a resend pass.
	/// </summary>
	void DequeueRequest(short commandID) {
		if (commandID == (short)CommandId.LOGIN || commandID == (short)CommandId.EXIT || commandID == (short)CommandId.FRIEND_GARDEN_UPDATE_BY_FRIEND_NOTIFY || commandID == (short)CommandId.MAIL_NOTIFY || commandID == (short)CommandId.QUEST_UPDATE_NOTIFY || isPumpingStuckRequest) {
			return;
		}

		// Each queue is checked for null and emptiness on its own, so a reply with nothing pending
		// pops nothing and does not throw.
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

	/// <summary>
	/// Copies the player indexer into the session fields and keeps the whole message in
	/// currentUserIndexer. Both the login reply and the indexer part of a sync reply come through
	/// here.
	/// </summary>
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

		// The SNS ids are saved on the device so the next login() can use them before any SNS
		// login has run.
		PlayerPrefs.SetString (KEY_USER_FBID, userFacebookID);
		PlayerPrefs.SetString (KEY_USER_ZALOID, userZaloID);
		PlayerPrefs.SetString (KEY_USER_ZINGID, userZingID);
		PlayerPrefs.Save ();
		
		clover = indexer_.Clover;
		transactionTimes = indexer_.TransNumber;

		// During loading the level-up display waits. Once loading is done, it appears when the
		// level is above the last level whose bonus was received.
		if (Global.isLoadingDone && level > levelReceive) {
			ShowLevelUp ();
		}

		// More level data is requested only after every entry in LIST_CONST has loaded and fewer
		// than 5 levels of info remain. For example, with currentConstIndex equal to
		// LIST_CONST.Length and 3 levels left, a request is sent.
		if (checkNumberInfoLevelLeft() < 5 && currentConstIndex >= LIST_CONST.Length) {
			send_getLevelInfo ();
		}

		CurrentGardenId = indexer_.CurrentGardenId;
		CurrentGardenUnlocked = indexer_.CurrentGardenUnlocked;
		this.lstBackgroundUsing = indexer_.BackgroundUsing;
	}

	
	/// <summary>
	/// Replaces the three storages from a sync reply. Levels are set first, then each of the barn
	/// (5), silo (9) and warehouse (7) categories is cleared and refilled from its message, and
	/// then the counters, upgrade basis points, auto-boost flag and unlocked seeds are taken over.
	/// </summary>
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

	/// <summary>
	/// Rebuilt from scratch on each call. Dictionary.Add throws ArgumentException if the message
	/// repeats a key.
	/// </summary>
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

	/// <summary>
	/// A null list leaves the counters as they are. A non-empty list is merged: each shop id in the
	/// message gets that count, and ids missing from the message keep their old count.
	/// </summary>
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
			// An empty list clears every counter, which the merge above could never do.
			if(storage.ShopBuyCounters.Count == 0)
				ShopBuyCounters = new Dictionary<int, int>();
		}

	}
	/// <summary>
	/// Adds to the count kept for shopID and starts a new id from 0. For example, adding 2 and then
	/// 3 on a new id leaves 5.
	/// </summary>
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
	/// <summary>
	/// A shop id with no entry counts as 0 purchases.
	/// </summary>
	public int getCountBuyItemShop(int shopid)
	{
		if(ShopBuyCounters.ContainsKey(shopid))
			return ShopBuyCounters[shopid];
		else
			return 0;
	}
	/// <summary>
	/// Empties one inventory category before it is refilled from a message.
	/// </summary>
	void clearACatInventory(int cat) {
		Dictionary <int, long> catList = getCategogy(cat, true);
		if (catList != null) {
			// The old dictionary is copied first because saveItemToData writes back into it during
			// the loop. Each item is set to 0 in the old dictionary before the category is given a
			// fresh one, so anything still holding the old dictionary sees zeros instead of stale
			// counts.
			foreach(KeyValuePair<int, long> item in new List<KeyValuePair<int, long>>(catList)) {
				saveItemToData(cat, item.Key, 0);
			}
		}
		if (inventory.ContainsKey(cat)) {
			inventory[cat] = new Dictionary <int, long>();
		} else {
			inventory.Add(cat, new Dictionary <int, long>());
		}
	}
	
	/// <summary>
	/// Writes every category present in the message, not only the one the caller cleared, so other
	/// categories are overwritten item by item. Refresh is off here, and handle_SyncData refreshes
	/// the HUD once when it finishes.
	/// </summary>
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

	/// <summary>
	/// Builds the login from what PlayerPrefs saved. It is reached from UpdateConnection's
	/// auto-login, the ban dialog's play button and the SNS login callbacks.
	/// </summary>
	public void login() {
		isLogin = false;
		OrderManager.needReleaseLock = true;
		userGameID = PlayerPrefs.GetString (KEY_USER_ID);
		userGamePassword = PlayerPrefs.GetString (KEY_USER_PASS);
		// An empty saved game id means no account has been saved on this device yet, and that case
		// is reported as a NewLogin tracking event.
		if (userGameID.Length == 0) {
			AppsFlyer.trackEvent("NewLogin", serverIP + ":" + serverPort);
		}
		userFacebookID = PlayerPrefs.GetString (KEY_USER_FBID);
		userZaloID = PlayerPrefs.GetString (KEY_USER_ZALOID);
		userZingID = PlayerPrefs.GetString (KEY_USER_ZINGID);
		// A missing account type key reads as 0 and is cast to the AccountType with that value.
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
		// For each SNS account type, the id saved on the device is used first, and the SNS SDK's
		// current id is used only when nothing was saved. The code or token always comes from the
		// SDK. Any other account type keeps the literal id above and an empty code.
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

	/// <summary>
	/// Builds and sends one LOGIN message and starts the login timeout.
	/// </summary>
	public void send_loginRequest(string _user_id, string _pass, string _sns_id, string _sns_code, AccountType accountType_){
		LoginRequest login_req = new LoginRequest ();
		login_req.Userid = _user_id;
		// Spaces are trimmed from both ends of the password before it is sent.
		login_req.Pass = _pass.Trim (new char[] {' '});
		login_req.Snsuserid = _sns_id;
		// The one SNS code fills all three token fields, whatever the account type.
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
		// int.Parse throws FormatException if CLIENT_VERSION is not a plain integer string, and in
		// that case no login is sent.
		login_req.ClientMainVersion = int.Parse ( BuildInfo.CLIENT_VERSION );
		login_req.ClientSubVersion = 0;
		// A non-empty test id set on the component replaces the id and password built above.
		if (loginTest_ID != string.Empty) {
			login_req.Userid = loginTest_ID;
			login_req.Pass = loginTest_PASS;
		}
		// currentLoginInfo keeps the last login sent. LOGIN is not logged in the resend queues, so
		// a lost login is sent again by UpdateConnection once LOGIN_TIMEOUT passes, not by
		// PumpStuckRequests.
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
	
	/// <summary>
	/// Acts on the server's answer to LOGIN. On SUCCESS it sets up the session, the server clock
	/// and the next-day timer, loads the indexer and tutorial step, stops on an active ban, and
	/// otherwise marks the player logged in and asks for a full sync. Other result codes lead to a
	/// guest retry, an SNS login, a wait, a server switch, a maintenance notice or an account
	/// reset.
	/// </summary>
	public void handle_loginResponse(MemoryStream data) {
		// Once a login has succeeded, any further login reply is ignored until CloseConnection
		// clears isLogin.
		if (isLogin) {
			Debug.Log ("DUPLICATE LOGIN");
			return;
		}
		Utils.debug("handle_loginResponse");
		LoginResponse response = new LoginResponse ();
		LoginResponse.Deserialize (data, response);
		Utils.debug("response.Result:" + response.Result);
		// While loading, the result code is shown as a number on the loading screen. The text is
		// hidden again further down on success.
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
			// s_fStartTime pairs the server time with the local realtime clock. getServerTime and
			// getServerTimeLong add the realtime elapsed since then.
			s_iServerTime = (int)response.Servertime;
			s_iServerTimeLong = response.Servertime;
			s_fStartTime = Time.realtimeSinceStartup;
			s_bDmsOn = response.DmsOn;
			s_bDmsGoogleOn = response.DmsGoogleOn;
			s_bDmsZaloOn = response.DmsZaloOn;
			// Works out the next local midnight plus one second after the server time. For
			// example, at 14:30:20 local time, adding a day, taking away 14 h and 30 min, and
			// taking away 20 s before adding 1 gives 00:00:01 the next day.
			s_lastLogDateTime = DateTimeFromUnixTimestamp(s_iServerTime);
			s_nextDateTime = s_lastLogDateTime.AddDays(1);
			s_nextDateTime = s_nextDateTime.AddHours(-s_nextDateTime.Hour);
			s_nextDateTime = s_nextDateTime.AddMinutes(-s_nextDateTime.Minute);
			s_nextDateTime = s_nextDateTime.AddSeconds(-s_nextDateTime.Second + 1);
			// In that example nextNewday is 34181 s. Update reloads once the realtime since login
			// passes that count.
			nextNewday = (float)((s_nextDateTime - s_lastLogDateTime).TotalSeconds);

			bool needCheckTuTorialStep = false;
			// While the tutorial main step is 1 or 2, this login neither reads the indexer nor
			// sends the full sync, so the running tutorial flow keeps its own state.
			if (TutorialManager.currentMainStep > 0 && TutorialManager.currentMainStep < 3) {
				needCheckTuTorialStep = true;
			}
			if (!needCheckTuTorialStep) {
                readIndexer(response.UserIndexer);
                TutorialManager.s_iServerSaveStep = response.UserIndexer.TutorialStep;
                // The main step is the server step divided by CURRENT_MAX_USER_LEVEL, using
                // integer division before the float cast. For example, 2045 gives main step 2 and
                // client save step 2000.
                int mapSaveStep = Mathf.FloorToInt((float)(TutorialManager.s_iServerSaveStep / CURRENT_MAX_USER_LEVEL));
                TutorialManager.s_iClientSaveStep = mapSaveStep * CURRENT_MAX_USER_LEVEL;
                // Only server steps 1042 to 1053 resume at sub step 42; for example, 1045 gives
                // main step 1, sub step 42. Every other value restarts its main step at sub step
                // 0.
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
			// An active ban ends the login here, before isLogin is set. The dialog's exit button
			// quits the game and its play button calls login() again. The loading-screen version
			// takes two callbacks for each button.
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
				// Keeps UpdateConnection from logging in again on its own while the ban dialog is
				// up.
				pauseAutoLogin = true;
				return;
			}

			// Setting isLogin lets Update start resending and the new-day check. Clearing
			// isCallLogin ends the login in flight.
			isLogin = true;
			isCallLogin = false;
			s_bHaveCheat = response.HasCheat;
			// Requests still in the queues got no reply before this relogin. Setting the flag
			// makes the next Update send them all again, and it stops logging and popping until
			// that pass ends. Because of this, the sync sent a few lines below is not logged.
			if (requestMessageListID != null && requestMessageListID.Count > 0) {
				isPumpingStuckRequest = true;
			}
			s_iServerVersion = response.ClientVersion;
			s_iServerSubVersion = response.ClientSubVersion;
			remainFindStranger = response.VisitStrangerfriend;
            ClientDataFromServer = response.ClientDataVersion;
            // A ClientDataVersion below 13 is raised to 13. For example, 10 gives a CDN path that
            // ends in 13/.
            if(ClientDataFromServer < 13)
            {
                ClientDataFromServer = 13;
            }
			// Asset downloads read this base URL, which combines the server's CDN link with the
			// client data version.
			ResourceManager.urlCDN = response.CdnLink + ClientDataFromServer + "/";

			if (!Global.isLoadingDone) {
				errorText.gameObject.SetActive(false);
			}
			
			// The server may return a new id, password or account type. Saving them lets the next
			// login() send them.
			PlayerPrefs.SetString (KEY_USER_ID, userGameID);
			PlayerPrefs.SetString (KEY_USER_PASS, userGamePassword);
			PlayerPrefs.SetInt (KEY_USER_ACC_TYPE, (int)userAccountType);


			PlayerPrefs.Save ();
			// Skipped in the same tutorial case that skipped reading the indexer.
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
			// The server does not know the SNS id: log in again as a guest with the saved game id
			// and password.
			userGameID = PlayerPrefs.GetString (KEY_USER_ID);
			userGamePassword = PlayerPrefs.GetString (KEY_USER_PASS);
			send_loginRequest(userGameID, userGamePassword, string.Empty, string.Empty, AccountType.GUEST);
		} else if (response.Result == ResponseCode.ERROR_INVALID_ZALO_VERIFIER_CODE
		           || response.Result == ResponseCode.ERROR_NO_ZALO_LOGIN_INFO
				   || response.Result == ResponseCode.ERROR_LOGIN_NO_INFO) {
			// The SNS login data is bad or missing: run the SNS login for the account type the
			// server returned, and its callback logs in again. Other account types get no retry
			// here.
			if (response.AccountType == AccountType.ZALO) {
				Zalo.getInstance().Login(new CallbackBooleanParam(OnLoginZaloCallback));
			} else if(response.AccountType == AccountType.FACEBOOK) {
				FBManager.getInstance().Login(new CallbackBooleanParam(OnLoginFacebookCallback));
			}
		} else if (response.Result == ResponseCode.ERROR_LOGIN_DELAY) {
			// The server asks the client to wait. Auto-login stays off until ResetRetryTimes runs
			// after DelaySec seconds and opens it again.
			pauseAutoLogin = true;
			Invoke ("ResetRetryTimes", (float)response.DelaySec);
		} else if (response.Result == ResponseCode.ERROR_SERVER_OVERLOAD) {
			// The new host and port take effect at once. DisconnectFromServer resets the retry
			// count and the connect timer, so the next Update connects to the suggested server.
			serverIP = response.SuggestServerHost;
			serverPort = response.SuggestServerPort;
			DisconnectFromServer();
		} else if (response.Result == ResponseCode.ERROR_SERVER_IS_MAINTAINING) {
			pauseAutoLogin = true;
			// getRemainTime turns the MaintainTo server timestamp into seconds left, which are
			// formatted into the <time> slot of the text. Auto-login is paused, so the client
			// waits on the notice.
			string descp = ResourceManager.getText("maintainance_desc_time", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<time>", Utils.ConvertSecondToString(getRemainTime((int)response.MaintainTo), TIME_FORMAT.FULL));
			if (Global.isLoadingDone) {
				
				InteractiveDialogHandler.ShowForceOkDialog(ResourceManager.getText("maintainance", Languages.Package.INGAME, Languages.Lang.NONE), descp, ResourceManager.getText("exit_game", Languages.Package.INGAME, Languages.Lang.NONE), 
				                                           new CallbackNonParam(ExitGame));
			} else {
				errorText.text = descp;
			}
		} else if (response.Result == ResponseCode.ERROR_LOGIN_NO_INDEXER) {
			// The server has no player data for this account. RestartGame wipes the saved account,
			// so the game reconnects and logs in as a new player.
			errorText.text = "ERROR:" + ((int)response.Result).ToString();
			RestartGame ();
		}
		// The feature flag is applied for every result code except a ban, because the ban branch
		// returns before reaching this point.
		if (response.ControlFlags != null) {
			DragCollectingGoldHandler.SetFeatureFlag (response.ControlFlags.CLIENTFEATURECOLECTGOLDMULTISLOTS);
		}
	}

	/// <summary>
	/// Swaps the relog dialog for the SNS type chooser. OnCloseChooseSnsTypeDialog swaps them back.
	/// </summary>
	public void OnRelogSNS() {
		chooseSnsTypeDialog.SetActive(true);
		relogDialog.SetActive(false);
	}
	public void OnCloseChooseSnsTypeDialog() {
		chooseSnsTypeDialog.SetActive(false);
		relogDialog.SetActive(true);
	}

	#region state
	/// <summary>
	/// Set in Awake. A second UserData destroys itself, so this points to the first one until that
	/// one is destroyed.
	/// </summary>
	public static UserData instance;
	/// <summary>
	/// Also the divisor that splits the server's tutorial step into a main step in
	/// handle_loginResponse.
	/// </summary>
	public const int CURRENT_MAX_USER_LEVEL = 1000;
	public const int PET_CAT_INDEX = 1;
	public const int PET_PENGUIN_INDEX = 2;
	public const string KEY_USER_ID = "USER_ID";
	public const string KEY_USER_PASS = "USER_SESSION";
	public const string KEY_USER_FBID = "USER_FBID";
	public const string KEY_USER_ZALOID = "USER_ZALOID";
	public const string KEY_USER_ZINGID = "USER_ZINGID";
	public const string KEY_USER_ACC_TYPE = "USER_ACC_TYPE";
	/// <summary>
	/// Seconds between connect attempts. It is also subtracted from lastConnectingTime so the next
	/// Update may connect at once.
	/// </summary>
	const float CONNECT_RETRY_TIME = 3f;
	/// <summary>
	/// Number of failed connects, each without ever reaching the connected state, before the
	/// connection error is shown and attempts stop.
	/// </summary>
	const int MAX_CONNECT_RETRY = 3;
	/// <summary>
	/// Seconds after a login request before UpdateConnection may send another one.
	/// </summary>
	const float LOGIN_TIMEOUT = 10f;
	/// <summary>
	/// Seconds without any reply after a tracked send before the connection is dropped and opened
	/// again.
	/// </summary>
	const float STUCK_REQUEST_TIME = 10f;
	const float SECONDS_PER_DAY = 86400f;

	public enum Gender {
		MALE = 1,
		FEMALE = 2
	}

	// the constants asked one type at a time while loading (handle_RequestConst moves to the next one)
	public static readonly ConstantType[] LIST_CONST = {
		ConstantType.CONSTANT_POT, ConstantType.CONSTANT_PLANT, ConstantType.CONSTANT_SHOP, ConstantType.CONSTANT_GARDEN_SLOT,
		ConstantType.CONSTANT_QUEST, ConstantType.CONSTANT_STORAGE, ConstantType.CONSTANT_TROPHY, ConstantType.CONSTANT_LEVEL,
		ConstantType.CONSTANT_DECOAUTO, ConstantType.CONSTANT_PET_ONLY, ConstantType.CONSTANT_PET_ITEM, ConstantType.CONSTANT_PET_WEAR,
		ConstantType.CONSTANT_PET_GENERAL, ConstantType.CONSTANT_PET_LEVEL, ConstantType.CONSTANT_GARDEN_UNLOCK,
		ConstantType.CONSTANT_PET_CAT_ONLY, ConstantType.CONSTANT_PET_CAT_ITEM, ConstantType.CONSTANT_PET_CAT_WEAR, ConstantType.CONSTANT_PET_CAT_LEVEL,
		ConstantType.CONSTANT_PET_BIRD, ConstantType.CONSTANT_PET_BIRD_GIFT, ConstantType.CONSTANT_EXCHANGE_ITEMS, ConstantType.CONSTANT_MYSTERY_CHEST,
		ConstantType.CONSTANT_GARDEN_BOOST, ConstantType.CONSTANT_LUCKY_ROULETTE, ConstantType.CONSTANT_PET_PENGUIN_ONLY,
		ConstantType.CONSTANT_PET_PENGUIN_ITEM, ConstantType.CONSTANT_PET_PENGUIN_WEAR, ConstantType.CONSTANT_PET_PENGUIN_LEVEL,
		ConstantType.CONSTANT_MIX_PLANT
	};
	// item categories kept in the warehouse (the silo keeps 9 and 20, the barn 5)
	public static readonly int[] tagItemCountInStorage_Other = { Defines.Category.CATEGORY_COLLECTION_ITEM, Defines.Category.CATEGORY_BOOST, Defines.Category.CATEGORY_BUG, Defines.Category.CATEGORY_WORM, Defines.Category.CATEGORY_PET_ITEM };

	public static string serverIP = string.Empty;
	public static int serverPort;
	public static List<string> serverIPList = new List<string>();
	public static List<int> serverPortList = new List<int>();
	public static int serverListIndex;
	public static SocketClient s_sock;
	/// <summary>
	/// Starts as true, so no automatic login happens until it is cleared. Within this code only
	/// ResetRetryTimes clears it.
	/// </summary>
	public static bool pauseAutoLogin = true;
	public static bool isBlockCallLogin;
	public static bool sUseGoogleAnalysis;
	public static string conversionData = string.Empty;
	public static string MTOref = string.Empty;
	public static string sAndroidID = string.Empty;
	public static string sImeiID = string.Empty;
	public static string s_sConnectionType = string.Empty;
	public static AssetBundles.LoadedAssetBundle bundle;
	public static MailManager s_mailManager = new MailManager();
	public static int s_iServerVersion;
	public static int s_iServerSubVersion;
	public static int s_iServerTime;
	public static long s_iServerTimeLong;
	public static float s_fStartTime;
	public static DateTime s_lastLogDateTime;
	public static DateTime s_nextDateTime;
	public static bool s_bDmsOn;
	public static bool s_bDmsGoogleOn;
	public static bool s_bDmsZaloOn;
	public static bool s_bHaveCheat;
	public static bool s_bCanSendFacebookInvite;
	public static bool s_isInFriendGarden;
	public static bool s_isInPetHouse;
	public static bool s_isGettingFriendsInfo;
	public static bool isJennyInfoLoaded;
	public static bool s_isConstFriendRequestLoaded;
	public static bool s_isOrderDataLoaded;
	public static bool s_isBirdNestInfoLoaded;
	public static string sCurrentStrangerID = string.Empty;
	public static float lastSyncRequestTime;
	public static float lastConstLoadTime;
	public static float lastEventConstRequestTime;
	public static float lastEventConstShopRequestTime;
	public static float lastRequestJennyTime;
	public static float lastRequestConstFriendRequestTime;
	public static float lastRequestOrderDataTime;
	public static float lastRequestBirdNestTime;

	public static bool s_isSDMode {
		get { return Global.is_BUILDSD; }
	}
	public static bool s_isSimpleGraphicsMode {
		get { return Global.is_BUILDSD; }
	}

	public UnityEngine.UI.Text errorText;
	public GameObject chooseSnsTypeDialog;
	public GameObject relogDialog;
	public GoogleAnalyticsV3 googleAnalytics;
	public WebViewHandler webView;

	public bool isConnectServer;
	public int connectServerRetryTimes;
	/// <summary>
	/// Starts one retry interval in the past so the first Update may connect at once.
	/// </summary>
	public float lastConnectingTime = -CONNECT_RETRY_TIME;
	public bool isLogin;
	public bool isCallLogin;
	public float lastLoginTime;
	public bool isAllDataSynced;
	public bool needCheckAutoMapSNS;
	public LoginRequest currentLoginInfo;
	public string loginTest_ID = string.Empty;
	public string loginTest_PASS = string.Empty;
	public int ClientDataFromServer;
	public float nextNewday;
	bool isShowingDisconnect;
	/// <summary>
	/// Guards receivedMessageList, which the socket reader thread fills and the main thread swaps
	/// out.
	/// </summary>
	readonly object receivedMessageLock = new object();
	List<CommandMemoryStream> receivedMessageList = new List<CommandMemoryStream>();
	public Queue<CommandMemoryStream> handleMessageList = new Queue<CommandMemoryStream>();
	public Queue<CommandId> requestMessageListID = new Queue<CommandId>();
	public Queue<object> requestMessageListContent = new Queue<object>();
	public Queue<System.Type> requestMessageListContentType = new Queue<System.Type>();
	public Queue<float> requestMessageListTimeStamp = new Queue<float>();
	/// <summary>
	/// True from a relogin that found pending requests until the next PumpStuckRequests pass sends
	/// them.
	/// </summary>
	public bool isPumpingStuckRequest;
	/// <summary>
	/// 0 means the no-reply timer is off.
	/// </summary>
	public float lastQueueRequestSentTime;
	/// <summary>
	/// One type list for each sync request still waiting, in send order.
	/// </summary>
	readonly Queue<List<DataType>> syncRequestTypes = new Queue<List<DataType>>();

	public string userGameID = string.Empty;
	public string userGamePassword = string.Empty;
	public AccountType userAccountType;
	public string userFacebookID = string.Empty;
	public string userZaloID = string.Empty;
	public string userZingID = string.Empty;
	public string userFacebookDisplayName = string.Empty;
	public string userZaloDisplayName = string.Empty;
	public UserIndexerMsg currentUserIndexer;
	public long gold;
	public long goldMax;
	public long diamond;
	public long exp;
	public long expNext;
	public int level;
	public int levelReceive;
	public int clover;
	public int transactionTimes;
	public int remainFindStranger;
	public int CurrentGardenId = 1;
	public int CurrentGardenUnlocked = 1;
	public List<int> lstBackgroundUsing = new List<int>();
	public int curBackGround = 1;
	public bool useDailyBonus;
	public MsgDailyAllBonusInfo bonusInfo;
	public event Action<bool> onChangeProperties;

	public Dictionary<int, Dictionary<int, long>> inventory = new Dictionary<int, Dictionary<int, long>>();
	public int capacityPlantLevel;
	public int capacityWareHouseLevel;
	public int capacityBarnLevel;
	public Dictionary<int, int> userBasisPointNextUpgrade = new Dictionary<int, int>();
	public Dictionary<int, int> ShopBuyCounters = new Dictionary<int, int>();
	/// <summary>
	/// Cleared on each new day by NewDayReload.
	/// </summary>
	readonly Dictionary<int, int> foodBuyGoldToday = new Dictionary<int, int>();

	public MsgUserGarden userGarden;
	public MsgUserGiftBox usergiftbox;
	public MsgUserPlantNursery plantNursery;
	public MsgUserPetHouse Pets = new MsgUserPetHouse();
	public MsgUserPetHouse PetsFriend;
	public MsgPetAuto curPetAuto;
	public MsgPetAutoList listPetAuto = new MsgPetAutoList();
	public MsgUserDiary petDiary;
	public Dictionary<int, long> backgroundEndInfo = new Dictionary<int, long>();
	public List<int> needremovefrombglist = new List<int>();
	public MsgUserBirdNest userNest;
	public List<MsgBird> userBirds = new List<MsgBird>();
	public List<MsgPenguinOrder> userListPenguinOrder = new List<MsgPenguinOrder>();
	public MsgUserQuest userOrderQuestData;
	public bool isSendingFishOrder;
	public bool needOpenBirdGarden;

	public string currentFriendGameID = string.Empty;
	public string lastFriendGameID = string.Empty;
	public string lastFriendName = string.Empty;
	public int CurrentFriendGardenId;
	public int CurrentFriendLevel;
	public bool isStranger;
	public bool forceGradenFriend;
	public bool isLoadingFriend;
	public int loadingFriendStep;
	public int lastFriendStealGold;

	public bool isConstantsLoaded;
	public float loadConstRatio;
	/// <summary>
	/// Position in LIST_CONST of the next constant to load. readIndexer treats a value at or beyond
	/// the array length as all constants loaded.
	/// </summary>
	public int currentConstIndex;
	public int petLevelStartIdx = 1;
	public int countStateConst;
	public List<MsgShopItem> constItemShopList = new List<MsgShopItem>();
	public Dictionary<int, MsgShopItem> dictItemShop = new Dictionary<int, MsgShopItem>();
	public Dictionary<int, Dictionary<string, MsgShopItem>> dictCategoryItemShop = new Dictionary<int, Dictionary<string, MsgShopItem>>();
	public List<MsgStorageConst> constStorageSiloUpgrade = new List<MsgStorageConst>();
	public List<MsgStorageConst> constStorageWareHouseUpgrade = new List<MsgStorageConst>();
	public List<MsgStorageConst> constStorageBarnUpgrade = new List<MsgStorageConst>();
	public MsgPotConstList potConst;
	public MsgPotComboConstList potCombo;
	public MsgPotComboRequirementList potComboRequirement;
	public MsgPlantConstList plantConst;
	public MsgGardenSlotConstList slotConst;
	public MsgLevelConstList levelConsts;
	public MsgQuestConfigConst questConst;
	public MsgGardenBoostConstList boostConstList;
	public MsgExchangeConstList exchangeConstList;
	public MsgPetGeneralConst constPetGeneral;
	public List<MsgPetHouseConst> listConstPetHouse = new List<MsgPetHouseConst>();
	public Dictionary<int, Dictionary<int, MsgPetConst>> dictPetsConst = new Dictionary<int, Dictionary<int, MsgPetConst>>();
	public Dictionary<int, List<MsgPetWearConst>> dictPetsWearConst = new Dictionary<int, List<MsgPetWearConst>>();
	public Dictionary<int, List<MsgPetItemConst>> dictPetsItemConst = new Dictionary<int, List<MsgPetItemConst>>();
	public Dictionary<int, Dictionary<int, MsgPetLevelConst>> dictPetsLevelConst = new Dictionary<int, Dictionary<int, MsgPetLevelConst>>();
	public Dictionary<int, MsgDecorautoConst> dicDecoautoList = new Dictionary<int, MsgDecorautoConst>();
	public Dictionary<int, MsgGardenUnlockConst> dicMsgGardenUnlockList = new Dictionary<int, MsgGardenUnlockConst>();
	public Dictionary<int, MsgBirdsConst> dicBirdsConst = new Dictionary<int, MsgBirdsConst>();
	public Dictionary<int, MsgBirdGift> dicBirdsGiftConst = new Dictionary<int, MsgBirdGift>();
	public List<MsgConstantDefine> lstBirdDefine = new List<MsgConstantDefine>();
	public List<MsgTrophyConst> GoldTrophyConst = new List<MsgTrophyConst>();
	public List<MsgTrophyConst> TrophyConst = new List<MsgTrophyConst>();
	public Dictionary<int, MsgTrophyConst> dicTrophyConst = new Dictionary<int, MsgTrophyConst>();
	public List<MsgLuckyRouletteConst> constLuckyRoulette = new List<MsgLuckyRouletteConst>();
	public List<MsgLuckyRouletteFreeChipConst> constLuckyRouletteFreeChip = new List<MsgLuckyRouletteFreeChipConst>();
	public List<MsgLuckyRouletteShopConst> constLuckyRouletteShop = new List<MsgLuckyRouletteShopConst>();
	public List<MsgLuckyRouletteBonusConst> constLuckyRouletteBonusConstLst = new List<MsgLuckyRouletteBonusConst>();
	public int constYellowMaxSpin;
	public int constPuprleMaxSpin;
	public int constYellowChipScore;
	public int constPurpleChipScore;

	public bool isLoadedAchievementQuest;
	public bool isLoadedTrophyQuest;
	public List<MsgQuestProgressAchievement> listAchievement = new List<MsgQuestProgressAchievement>();
	public List<int> listReceivedTrophy = new List<int>();
	public bool isRequestUpdateLog;
	public bool isWaitingUpgradeRequestResponse;
	public bool isResponseGetEventConstInfo;
	public bool isResponseGetEventConstShopInfo;
	public bool isResponseGetEventLuckyConstInfo;
	public bool isLoadEventInLoading = true;
	public bool isLoadEventLuckyInLoading = true;
	public bool isEventLuckyDrawGetInfoOnly;
	public bool isGetEventConst;
	public MsgEventCollectItem eventLuckyDrawInfo;
	public List<MsgItem> eventDailyBonusItem;
	public bool eventHasDailyBonus;
	public string eventfeedid = string.Empty;
	public bool haveFeedPopup;
	public bool haveToShowPopUp;
	public List<MsgUserPromotionShop> PromoShop = new List<MsgUserPromotionShop>();
	public Dictionary<int, MsgPromotionShopItemConst> PromoShopDict = new Dictionary<int, MsgPromotionShopItemConst>();
	public Dictionary<int, MsgUserPromotionShop> PromoIDDict = new Dictionary<int, MsgUserPromotionShop>();
	public ResponseSavingPayInfo savingPayInfo;
	public ResponseItemInvite ItemInviteList;
	public ResponseLevelUpShowPot infoChangePot;
	public List<string> feedMessages = new List<string>();
	public List<ActionType> feedActionTypes = new List<ActionType>();
	public List<string> feedImageNames = new List<string>();
	public Vector3 acceptMailItemPos;
	public Vector3 spawnItemsPosition;
	public CallbackBuyMultiItems o_callbackBuyMultiItems;
	public CallbackParamMsgItems cbGetDailyGift;
	public CallbackNonParam callbackFishOrder;
	public CallbackParamResponsePlayFishing responseFishingCallback;
	public CallbackParamResponseExchangeItem responseItemChangeCallback;

	public MsgDailyAllBonusInfo BonusInfo {
		get { return bonusInfo; }
	}

	/// <summary>
	/// True only while a socket exists and reports connected. sendRequest and resending both check
	/// it.
	/// </summary>
	public bool isOnline {
		get { return s_sock != null && s_sock.connected; }
	}
	#endregion

	#region run
	/// <summary>
	/// Keeps one UserData alive across scene loads and resets the global loading flags when it
	/// starts.
	/// </summary>
	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		Global.isLoadingDone = false;
		Global.isInPlayScene = false;
	}

	/// <summary>
	/// Only the live instance closes the connection, so a duplicate destroyed in Awake leaves the
	/// socket alone.
	/// </summary>
	void OnDestroy() {
		if (instance == this) {
			instance = null;
			CloseConnection();
		}
	}

	/// <summary>
	/// Connection upkeep and message handling run every frame even before login, because the login
	/// reply itself arrives through them.
	/// </summary>
	void Update() {
		UpdateConnection();
		HandleReceivedMessages();
		// Resending and the new-day check wait for a successful login.
		if (!isLogin) {
			return;
		}
		PumpStuckRequests();
		// After the reload the timer moves forward by exactly one day of seconds and stays
		// measured from the same login start time.
		if (nextNewday > 0f && Time.realtimeSinceStartup - s_fStartTime > nextNewday) {
			nextNewday += SECONDS_PER_DAY;
			NewDayReload();
		}
	}

	// keeps the connection up and logs in once connected, as far as pauseAutoLogin and isBlockCallLogin allow
	void UpdateConnection() {
		// Step by step: wait while a connect is in progress; while connected, log in if allowed;
		// on a closed socket, count the failure and clean up; with no socket, open a new one when
		// the guards allow.
		if (s_sock != null) {
			if (s_sock.connecting) {
				return;
			}
			if (s_sock.connected) {
				// Reaching the connected state resets the failure count.
				if (!isConnectServer) {
					isConnectServer = true;
					connectServerRetryTimes = 0;
					Utils.debug("Connected to " + serverIP + ":" + serverPort);
				}
				// Logs in only when not logged in, not paused, not blocked, and either no login is
				// in flight or LOGIN_TIMEOUT seconds have passed since the last one.
				if (!isLogin && !pauseAutoLogin && !isBlockCallLogin && (!isCallLogin || Time.realtimeSinceStartup - lastLoginTime > LOGIN_TIMEOUT)) {
					isCallLogin = true;
					login();
				}
				// The disconnect dialog shown after repeated failures stays up until a login
				// succeeds, not just until the socket connects.
				if (isLogin && isShowingDisconnect) {
					isShowingDisconnect = false;
					InteractiveDialogHandler.HideDisconnect();
				}
				return;
			}
			Utils.debugWarning("Connection to " + serverIP + ":" + serverPort + " closed: " + s_sock.error);
			// Only a socket that never connected counts as a failed attempt. Losing a connection
			// that was up reconnects without counting.
			if (!isConnectServer) {
				connectServerRetryTimes++;
			}
			CloseConnection();
			// After MAX_CONNECT_RETRY failures the error is shown, and the guard below stops
			// further attempts until DisconnectFromServer or ResetRetryTimes sets the count back
			// to 0.
			if (connectServerRetryTimes >= MAX_CONNECT_RETRY) {
				ShowConnectionError();
			}
		}
		// No attempt is made without a server address, past the retry limit, or within
		// CONNECT_RETRY_TIME seconds of the last attempt.
		if (string.IsNullOrEmpty(serverIP) || connectServerRetryTimes >= MAX_CONNECT_RETRY || Time.realtimeSinceStartup - lastConnectingTime < CONNECT_RETRY_TIME) {
			return;
		}
		lastConnectingTime = Time.realtimeSinceStartup;
		Utils.debug("Connecting to " + serverIP + ":" + serverPort);
		s_sock = new SocketClient(OnSocketResponse);
		s_sock.Connect(serverIP, serverPort);
	}

	/// <summary>
	/// Dropping the socket also drops the login and the synced state, so the next connection logs
	/// in and syncs again.
	/// </summary>
	void CloseConnection() {
		if (s_sock != null) {
			s_sock.Close();
			s_sock = null;
		}
		isConnectServer = false;
		isLogin = false;
		isCallLogin = false;
		isAllDataSynced = false;
	}

	/// <summary>
	/// Before loading is done the loading scene's error window is used; after that the in-game
	/// disconnect dialog is used, and UpdateConnection hides it again once logged in.
	/// </summary>
	void ShowConnectionError() {
		if (!Global.isLoadingDone) {
			if (LoadingSceneController.instance != null) {
				LoadingSceneController.instance.errorWindow.SetActive(true);
			}
		} else {
			isShowingDisconnect = true;
			InteractiveDialogHandler.ShowDisconnect();
		}
	}

	// reader thread: keep the frame for the main thread
	void OnSocketResponse(short commandID, MemoryStream data) {
		// The reader thread only appends under the lock. All handling waits for the main thread.
		lock (receivedMessageLock) {
			receivedMessageList.Add(new CommandMemoryStream(commandID, data));
		}
	}

	/// <summary>
	/// Moves frames from the reader thread into the handlers on the main thread.
	/// </summary>
	void HandleReceivedMessages() {
		List<CommandMemoryStream> received = null;
		// The list is swapped under the lock and handled outside it, so the reader thread never
		// waits on a handler.
		lock (receivedMessageLock) {
			if (receivedMessageList.Count > 0) {
				received = receivedMessageList;
				receivedMessageList = new List<CommandMemoryStream>();
			}
		}
		// Each frame passes through handleResponse first, which does the request bookkeeping and
		// queues it.
		if (received != null) {
			foreach (CommandMemoryStream message in received) {
				handleResponse(message.commandID, message.data);
			}
		}
		// Replies are handled in arrival order. A handler that throws is logged, and the rest
		// still run.
		while (handleMessageList != null && handleMessageList.Count > 0) {
			CommandMemoryStream message = handleMessageList.Dequeue();
			try {
				HandleResponse(message.commandID, message.data);
			} catch (Exception e) {
				Debug.LogError("HandleResponse " + message.commandID + ": " + e);
			}
		}
	}

	// after a relogin, sends again what got no reply; with no reply for a long time, reconnects
	void PumpStuckRequests() {
		// An empty queue also ends any resend pass.
		if (requestMessageListID == null || requestMessageListID.Count == 0) {
			isPumpingStuckRequest = false;
			return;
		}
		if (isPumpingStuckRequest) {
			// Arrays are copied because the queues keep their entries. Entries are popped only
			// when replies come back through DequeueRequest.
			CommandId[] ids = requestMessageListID.ToArray();
			object[] contents = requestMessageListContent.ToArray();
			System.Type[] types = requestMessageListContentType.ToArray();
			// If the connection drops mid-pass the loop stops, the flag is still cleared, and the
			// unsent requests stay queued for the next relogin.
			for (int i = 0; i < ids.Length && isOnline; i++) {
				Utils.debug("Resend " + ids[i]);
				BinaryWriter writerMsg = s_sock.GetWriter((int)ids[i]);
				types[i].GetMethod("Serialize").Invoke(null, new object[] {writerMsg.BaseStream, contents[i]});
				s_sock.SendWriter(writerMsg);
			}
			// Clearing the flag lets the queues log and pop again. The timer then runs from the
			// end of the pass.
			isPumpingStuckRequest = false;
			lastQueueRequestSentTime = Time.realtimeSinceStartup;
		} else if (lastQueueRequestSentTime > 0f && Time.realtimeSinceStartup - lastQueueRequestSentTime > STUCK_REQUEST_TIME) {
			Utils.debugWarning("No reply to " + requestMessageListID.Peek() + ": reconnecting");
			lastQueueRequestSentTime = 0f;
			DisconnectFromServer();
		}
	}

	/// <summary>
	/// Unlike a connection that is lost on its own, this resets the failure count.
	/// </summary>
	public void DisconnectFromServer() {
		CloseConnection();
		connectServerRetryTimes = 0;
		// Backdates the last attempt so the next Update connects at once. Whether it then logs in
		// still depends on pauseAutoLogin.
		lastConnectingTime = Time.realtimeSinceStartup - CONNECT_RETRY_TIME;
	}

	/// <summary>
	/// Called by name through Invoke after a login delay. It opens auto-login again, clears a login
	/// in flight and allows an immediate connect, without closing a socket that is still up.
	/// </summary>
	public void ResetRetryTimes() {
		connectServerRetryTimes = 0;
		pauseAutoLogin = false;
		isCallLogin = false;
		lastConnectingTime = Time.realtimeSinceStartup - CONNECT_RETRY_TIME;
	}

	// forgets the saved account and starts again from a new connection and login
	public void RestartGame() {
		// Forgets the saved account on this device.
		PlayerPrefs.DeleteKey(KEY_USER_ID);
		PlayerPrefs.DeleteKey(KEY_USER_PASS);
		PlayerPrefs.DeleteKey(KEY_USER_FBID);
		PlayerPrefs.DeleteKey(KEY_USER_ZALOID);
		PlayerPrefs.DeleteKey(KEY_USER_ZINGID);
		PlayerPrefs.DeleteKey(KEY_USER_ACC_TYPE);
		PlayerPrefs.Save();
		// With the id gone, the next login() sends an empty id, which is the case it tracks as a
		// new login.
		DisconnectFromServer();
	}

	/// <summary>
	/// Pausing auto-login first keeps UpdateConnection from logging in again before the application
	/// quits.
	/// </summary>
	public void ExitGame() {
		pauseAutoLogin = true;
		DisconnectFromServer();
		Application.Quit();
	}

	/// <summary>
	/// Handles the server ending the session.
	/// </summary>
	void handle_exit(MemoryStream data) {
		ResponseExitGame response = ResponseExitGame.Deserialize(data);
		Utils.debugWarning("handle_exit " + response.Reason);
		// Auto-login is paused before the disconnect, so the game does not log straight back in.
		pauseAutoLogin = true;
		DisconnectFromServer();
		// The text is looked up by the reason's number, under the key exit_reason_ followed by
		// that number.
		string content = ResourceManager.getText("exit_reason_" + (int)response.Reason, Languages.Package.INGAME, Languages.Lang.NONE);
		if (Global.isLoadingDone) {
			InteractiveDialogHandler.ShowForceOkDialog(ResourceManager.getText("notice", Languages.Package.INGAME, Languages.Lang.NONE), content,
			                                           ResourceManager.getText("exit_game", Languages.Package.INGAME, Languages.Lang.NONE), new CallbackNonParam(ExitGame));
		} else {
			errorText.gameObject.SetActive(true);
			errorText.text = content;
		}
	}

	/// <summary>
	/// Clears the per-day gold purchase counts and asks for every data type again.
	/// </summary>
	public void NewDayReload() {
		foodBuyGoldToday.Clear();
		sendSyncDataAll();
	}

	/// <summary>
	/// Both SNS callbacks read the SDK's user id only when the callback runs, after that SDK's
	/// login has finished.
	/// </summary>
	public void OnLoginZaloCallback(bool result) {
		OnLoginSNSCallback(result, AccountType.ZALO, KEY_USER_ZALOID, Zalo.s_UserID);
	}

	public void OnLoginFacebookCallback(bool result) {
		OnLoginSNSCallback(result, AccountType.FACEBOOK, KEY_USER_FBID, FBManager.s_UserID);
	}

	// after the SNS login that the login reply asked for: log in again as that account
	void OnLoginSNSCallback(bool result, AccountType accountType, string key, string snsID) {
		// Called after the SNS login that the login reply asked for, to log in again as that
		// account.
		Utils.debug("OnLoginSNSCallback " + accountType + " " + result);
		// A late callback after some other login succeeded changes nothing.
		if (isLogin) {
			return;
		}
		// A failed SNS login shows the relog dialog and leaves the saved account as it was.
		if (!result) {
			relogDialog.SetActive(true);
			return;
		}
		// The account type and SNS id are saved where login() reads them.
		PlayerPrefs.SetInt(KEY_USER_ACC_TYPE, (int)accountType);
		PlayerPrefs.SetString(key, snsID);
		PlayerPrefs.Save();
		relogDialog.SetActive(false);
		// isCallLogin is set so UpdateConnection does not send a second login while this one is in
		// flight.
		isCallLogin = true;
		login();
	}
	#endregion

	#region sync
	/// <summary>
	/// Builds the full list of data types for one sync request.
	/// </summary>
	public void sendSyncDataAll() {
		List<DataType> types = new List<DataType>();
		// Lists every DataType value, so the reply to this request is what sets isAllDataSynced
		// again in handle_SyncData.
		foreach (DataType type in Enum.GetValues(typeof(DataType))) {
			types.Add(type);
		}
		// The flag stays false from now until a reply covering every type arrives.
		isAllDataSynced = false;
		send_SyncDataList(types);
	}

	/// <summary>
	/// Same as sendSyncDataAll.
	/// </summary>
	public void SendSyncData() {
		sendSyncDataAll();
	}

	public void send_SyncDataOne(DataType type) {
		List<DataType> types = new List<DataType>();
		types.Add(type);
		send_SyncDataList(types);
	}

	/// <summary>
	/// Asks the server to load the given data types.
	/// </summary>
	public void send_SyncDataList(List<DataType> types) {
		RequestSyncData request = new RequestSyncData();
		request.Action = SyncDataAction.LOAD;
		request.Types = types;
		// The type list is queued before sending so handle_SyncData can pair it with the reply.
		// SYNC_DATA is also logged by sendRequest for resending, but a resend adds no entry here.
		syncRequestTypes.Enqueue(types);
		lastSyncRequestTime = Time.realtimeSinceStartup;
		sendRequest<RequestSyncData>(CommandId.SYNC_DATA, request);
	}

	// the reply tells what it holds; replies come in the order of the requests, so the oldest request tells it too
	void handle_SyncData(MemoryStream data) {
		// Applies a sync reply to the client's copies of the player's data.
		ResponseSyncData response = ResponseSyncData.Deserialize(data);
		// An empty queue gives an empty list.
		List<DataType> types = syncRequestTypes.Count > 0 ? syncRequestTypes.Dequeue() : new List<DataType>();
		// A reply that names its own types overrides the queued list, though the queued entry is
		// still used up.
		if (response.Types.Count > 0) {
			types = response.Types;
		}
		// Any sync reply, even a failed one, clears the sync request time.
		lastSyncRequestTime = 0f;
		Utils.debug("handle_SyncData " + response.Result + " types:" + types.Count);
		// A failed reply changes nothing beyond that time and the queue entry already taken.
		if (response.Result != ResponseCode.SUCCESS) {
			return;
		}
		// Garden and gift box views are rebuilt only in the player's own garden after loading. The
		// data fields are updated in either case.
		bool showGarden = Global.isLoadingDone && !s_isInFriendGarden;
		if (types.Contains(DataType.DATA_TYPE_INDEXER) && response.Indexer != null) {
			readIndexer(response.Indexer);
			curBackGround = GetBackgroundGardenUse(CurrentGardenId);
		}
		if (types.Contains(DataType.DATA_TYPE_STORAGE) && response.Storage != null) {
			readStorage(response.Storage);
		}
		if (types.Contains(DataType.DATA_TYPE_PET_HOUSE) && response.PetHouse != null) {
			SetPetHouse(response.PetHouse);
			if (Global.isLoadingDone && CatSkillOrderManager.GetInstance() != null) {
				CatSkillOrderManager.GetInstance().HandleSyncDataPetHouse();
			}
		}
		if (types.Contains(DataType.DATA_TYPE_GARDEN) && response.Garden != null) {
			userGarden = response.Garden;
			if (showGarden && GardenManager.instance != null) {
				GardenManager.instance.LoadGarden(userGarden);
			}
		}
		if (types.Contains(DataType.DATA_TYPE_GIFTBOX) && response.GiftBox != null) {
			usergiftbox = response.GiftBox;
			if (showGarden && BGObjectsHandler.instance != null) {
				BGObjectsHandler.instance.LoadGiftboxes(usergiftbox);
			}
		}
		// The diary, daily bonus and promotion are copied even when null, so a missing part clears
		// what was held.
		if (types.Contains(DataType.DATA_TYPE_DIARY)) {
			petDiary = response.Diary;
		}
		if (types.Contains(DataType.DATA_TYPE_QUEST) && response.Quest != null) {
			userOrderQuestData = response.Quest;
			if (Global.isLoadingDone && DailyQuestManager.instance != null) {
				DailyQuestManager.instance.LoadUserQuest(response.Quest);
			}
		}
		// Same rule as the diary: a null bonus info clears bonusInfo, and HasBonus then reports no
		// bonus.
		if (types.Contains(DataType.DATA_TYPE_DAILYALLBONUS)) {
			bonusInfo = response.DailyAllBonusInfo;
		}
		if (types.Contains(DataType.DATA_TYPE_PROMOTION)) {
			LoadPromotionShop(response.Promotion);
		}
		if (types.Contains(DataType.DATA_TYPE_BACK_GROUND)) {
			// Background end times are replaced as a whole. A later duplicate key in the list
			// overwrites an earlier one.
			backgroundEndInfo.Clear();
			foreach (MsgLongMapEntry entry in response.Backgrounds) {
				backgroundEndInfo[entry.Key] = entry.Value;
			}
		}
		if (types.Contains(DataType.DATA_TYPE_PLANT_NURSERY) && response.PlantNursery != null) {
			plantNursery = response.PlantNursery;
		}
		// Only a reply covering at least as many types as the enum has, such as the reply to
		// sendSyncDataAll, marks all data as synced.
		if (types.Count >= Enum.GetValues(typeof(DataType)).Length) {
			isAllDataSynced = true;
		}
		// One HUD refresh covers every item written above with refresh off.
		refreshHUD();
	}

	// the all-day bonus (double gold, exp...) is on between its start and end
	public bool HasBonus() {
		// Off when the feature is disabled or no bonus info has arrived.
		if (!useDailyBonus || bonusInfo == null) {
			return false;
		}
		long now = getServerTimeLong();
		// The window is half-open: a bonus with TimeStart 1000 and TimeEnd 2000 is on at 1000 and
		// off at 2000.
		return bonusInfo.TimeStart <= now && now < bonusInfo.TimeEnd;
	}

	// the promotion on sale: what each shop item costs in it (PromoShopDict) and the promotion itself (PromoIDDict), by shop item id
	void LoadPromotionShop(MsgUserPromotionShop promotion) {
		// Called on every sync that includes the promotion type. It clears all three views before
		// loading.
		PromoShop.Clear();
		PromoShopDict.Clear();
		PromoIDDict.Clear();
		// A null promotion leaves all three views empty.
		if (promotion == null) {
			return;
		}
		// Only one promotion is kept. A shop id repeated in its items keeps the last entry.
		PromoShop.Add(promotion);
		foreach (MsgPromotionShopItemConst item in promotion.PromoItems) {
			PromoShopDict[item.ShopId] = item;
			PromoIDDict[item.ShopId] = promotion;
		}
	}
	#endregion

	#region inventory
	public Dictionary<int, Dictionary<int, long>> GetInventory() {
		return inventory;
	}

	/// <summary>
	/// With create set to false, a missing category returns null, and callers check for that.
	/// </summary>
	public Dictionary<int, long> getCategogy(int category, bool create) {
		Dictionary<int, long> items;
		// A category is added to the inventory only when create is set to true.
		if (!inventory.TryGetValue(category, out items) && create) {
			items = new Dictionary<int, long>();
			inventory.Add(category, items);
		}
		return items;
	}

	public long getItemCount(int category, int type) {
		// Gold and diamond live in their own fields, not in the inventory. A missing category or
		// type counts as 0.
		if (category == (int)ItemCategory.GOLD) {
			return gold;
		}
		if (category == (int)ItemCategory.DIAMOND) {
			return diamond;
		}
		Dictionary<int, long> items = getCategogy(category, false);
		long amount;
		if (items != null && items.TryGetValue(type, out amount)) {
			return amount;
		}
		return 0;
	}

	public long getItemCount(MsgItem item) {
		return getItemCount(item.Category, item.Type);
	}

	/// <summary>
	/// Overwrites the count with an absolute value and creates the category if needed.
	/// </summary>
	public void saveItemToData(int category, int type, long amount) {
		getCategogy(category, true)[type] = amount;
	}

	/// <summary>
	/// Sets the amount rather than adding to it. refresh also tells HUD listeners about the change.
	/// </summary>
	public void setItemAmount(int category, int type, long amount, bool refresh = false) {
		if (category == (int)ItemCategory.GOLD) {
			gold = amount;
		} else if (category == (int)ItemCategory.DIAMOND) {
			diamond = amount;
		} else {
			saveItemToData(category, type, amount);
		}
		if (refresh) {
			refreshHUD();
		}
	}

	// isAdd false takes the amount away (a price paid in items); money may also come as CAT_CURRENCY with the MoneyType as its type
	public void updateItemAmount(int category, int type, long amount, bool isAdd = true) {
		// Taking away is done by negating the amount, so the same branches below serve both
		// directions.
		if (!isAdd) {
			amount = -amount;
		}
		// USE_DIAMOND maps to diamond, and any other money type maps to gold.
		if (category == (int)EnumItemCat.CAT_CURRENCY) {
			category = type == (int)MoneyType.USE_DIAMOND ? (int)ItemCategory.DIAMOND : (int)ItemCategory.GOLD;
		}
		if (category == (int)ItemCategory.GOLD) {
			UpdateGold(amount);
		} else if (category == (int)ItemCategory.DIAMOND) {
			UpdateDiamond(amount);
		} else if (category == (int)ItemCategory.USER_EXP) {
			updateExp(amount);
		} else {
			// Item counts stop at 0: holding 3 and removing 5 leaves 0. Gold, diamond and exp have
			// no such floor.
			long count = getItemCount(category, type) + amount;
			saveItemToData(category, type, count < 0 ? 0 : count);
		}
	}

	public void updateItemAmount(MsgItem item, bool isAdd = true) {
		if (item != null) {
			updateItemAmount(item.Category, item.Type, item.Amount, isAdd);
		}
	}

	public void updateItemAmount(List<MsgItem> items, bool isAdd = true) {
		if (items != null) {
			foreach (MsgItem item in items) {
				updateItemAmount(item, isAdd);
			}
		}
	}

	// gifts put in a friend's gift box leave the inventory (event items are counted by EventCollectController)
	public void updateItemAmount(List<MsgGiftVisitConst> gifts) {
		// A gift with no item is skipped.
		foreach (MsgGiftVisitConst gift in gifts) {
			if (gift.Gift != null && gift.Gift.Category != (int)ItemCategory.EVENT_ITEM) {
				updateItemAmount(gift.Gift, false);
			}
		}
	}

	/// <summary>
	/// goldMax follows the highest gold seen, and refreshHUD keeps the same rule.
	/// </summary>
	public void UpdateGold(long amount, bool refresh = false) {
		gold += amount;
		if (gold > goldMax) {
			goldMax = gold;
		}
		if (refresh) {
			refreshHUD();
		}
	}

	public void UpdateDiamond(long amount, bool refresh = false) {
		diamond += amount;
		if (refresh) {
			refreshHUD();
		}
	}

	public void updateExp(long amount, bool refresh = false) {
		exp += amount;
		if (refresh) {
			refreshHUD();
		}
	}

	/// <summary>
	/// Every onChangeProperties listener receives true.
	/// </summary>
	public void refreshHUD() {
		if (gold > goldMax) {
			goldMax = gold;
		}
		if (onChangeProperties != null) {
			onChangeProperties(true);
		}
	}

	/// <summary>
	/// showNotify prints the not-enough-gold notice only on failure.
	/// </summary>
	public bool isEnoughGold(long amount, bool showNotify = false) {
		if (gold >= amount) {
			return true;
		}
		if (showNotify) {
			NotifyController.printID("not_enough_gold");
		}
		return false;
	}

	public bool isEnoughDiamond(long amount, bool showNotify = false) {
		if (diamond >= amount) {
			return true;
		}
		if (showNotify) {
			NotifyController.printID("not_enough_diamond");
		}
		return false;
	}

	// showQuickBuy offers the item for sale when there is not enough of it
	public bool isEnoughItem(int category, int type, long amount, bool showQuickBuy = false) {
		// For gold and diamond, showQuickBuy only prints the not-enough notice.
		if (category == (int)ItemCategory.GOLD) {
			return isEnoughGold(amount, showQuickBuy);
		}
		if (category == (int)ItemCategory.DIAMOND) {
			return isEnoughDiamond(amount, showQuickBuy);
		}
		if (getItemCount(category, type) >= amount) {
			return true;
		}
		// The quick-buy offer shows only when its handler exists in the scene.
		if (showQuickBuy && QuickGetItemHandler.instance != null) {
			QuickGetItemHandler.instance.Show(category, type);
		}
		return false;
	}

	/// <summary>
	/// A null item counts as enough.
	/// </summary>
	public bool isEnoughItem(MsgItem item) {
		return item == null || isEnoughItem(item.Category, item.Type, item.Amount);
	}

	/// <summary>
	/// Same as isEnoughItem without the quick-buy offer.
	/// </summary>
	public bool isEnoughItemL(int category, int type, long amount) {
		return isEnoughItem(category, type, amount);
	}

	public bool isEnoughtAmount(int category, int type, long amount, bool showQuickBuy) {
		return isEnoughItem(category, type, amount, showQuickBuy);
	}

	// what a storage holds (StorageController.SILO, GENERAL, POT or DECORD); the fishing counters of 17 are not items
	public long getCountStorage(int storageType) {
		// Adds up the item counts of the categories that belong to the chosen storage.
		int[] categories;
		if (storageType == StorageController.SILO) {
			categories = new int[] { Defines.Category.CATEGORY_SEED, Defines.Category.CATEGORY_PLANT_PRODUCT };
		} else if (storageType == StorageController.GENERAL) {
			categories = tagItemCountInStorage_Other;
		} else if (storageType == StorageController.POT) {
			categories = new int[] { Defines.Category.CATEGORY_POT };
		} else {
			// Any storage type other than the three named above falls back to decorations.
			categories = new int[] { Defines.Category.CATEGORY_DECORATION };
		}
		long count = 0;
		foreach (int category in categories) {
			Dictionary<int, long> items = getCategogy(category, false);
			if (items == null) {
				continue;
			}
			foreach (KeyValuePair<int, long> item in items) {
				// Pet items from PET_ITEM_PENGUIN_FISH1 to PET_ITEM_PENGUIN_FISH3 are skipped.
				// Every other item in the chosen categories adds its count. For example, a general
				// storage holding 4 of one item and 2 of PET_ITEM_PENGUIN_FISH2 counts 4.
				if (category != Defines.Category.CATEGORY_PET_ITEM || item.Key < Defines.PetItem.PET_ITEM_PENGUIN_FISH1 || item.Key > Defines.PetItem.PET_ITEM_PENGUIN_FISH3) {
					count += item.Value;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// The capacity tables come from constants, so these return 0 until those constants have
	/// loaded.
	/// </summary>
	public int getCapacitySilo() {
		return GetStorageCapacity(constStorageSiloUpgrade, capacityPlantLevel);
	}

	public int getCapacityWareHouse() {
		return GetStorageCapacity(constStorageWareHouseUpgrade, capacityWareHouseLevel);
	}

	public int getCapacityBarn() {
		return GetStorageCapacity(constStorageBarnUpgrade, capacityBarnLevel);
	}

	// levels start at 1: entry level-1 is the current level, entry level the next upgrade
	int GetStorageCapacity(List<MsgStorageConst> levels, int storageLevel) {
		// No table, or an empty one, gives a capacity of 0.
		if (levels == null || levels.Count == 0) {
			return 0;
		}
		// The level is clamped into the table. With 5 entries, level 3 reads entry 2, level 0
		// reads entry 0, and level 9 reads entry 4.
		return levels[Mathf.Clamp(storageLevel - 1, 0, levels.Count - 1)].Capacity;
	}
	#endregion

	#region time
	/// <summary>
	/// Server time at login plus the whole seconds of realtime since then. For example, 1000 at
	/// login with realtime 50 then and 80 now gives 1030; the cast drops the fraction.
	/// </summary>
	public static int getServerTime() {
		return s_iServerTime + (int)(Time.realtimeSinceStartup - s_fStartTime);
	}

	/// <summary>
	/// Same as getServerTime, but starting from the 64-bit server time kept at login.
	/// </summary>
	public static long getServerTimeLong() {
		return s_iServerTimeLong + (long)(Time.realtimeSinceStartup - s_fStartTime);
	}

	/// <summary>
	/// Negative once the given time has passed.
	/// </summary>
	public static int getRemainTime(int time) {
		return time - getServerTime();
	}

	public static int getElapseTime(int time) {
		return getServerTime() - time;
	}

	public static DateTime getTimeNow() {
		return DateTimeFromUnixTimestamp(getServerTimeLong());
	}

	/// <summary>
	/// The result is in the device's local time zone, which is also what handle_loginResponse uses
	/// to find midnight.
	/// </summary>
	public static DateTime DateTimeFromUnixTimestamp(long timestamp) {
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp).ToLocalTime();
	}
	#endregion
}
