/*
 * Sends requests to the game server and handles its replies for mystery chests, mix plants, garden
 * boosts, item exchange, birds, fishing, events, lucky draws, promotions, payments and screenshot
 * sharing, and also offers local lookups over background end times, pet wear and item constants,
 * pet houses and pet autos. Each send method fills a request message and hands it with its
 * CommandId to sendRequest, and its paired handler deserializes the reply from a MemoryStream.
 * Most handlers act only when Result is SUCCESS, then update UserData fields such as userBirds,
 * Pets or savingPayInfo and pass the reply on to a manager or UI singleton. Some pairs share state
 * across the round trip: one-shot callback fields set by the sender and cleared by the handler,
 * and pending flags and timestamps set on send and reset when any reply arrives. The background
 * end time dictionary feeds the expiry pass, which removes an expired background from the
 * inventory and drops any pet auto it brought.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Farm;
using System.Net.Mime;
using System;
using ICSharpCode.SharpZipLib.GZip;
using System.Security.Cryptography;

using Cheat.Event;

public partial class UserData : MonoBehaviour {
	#region response member
	#region Mystery Chest
	/// <summary>
	/// Every mystery chest request below passes straight through: the caller fills the message and
	/// this region only tags it with its CommandId, and the paired Handle method sends the reply on
	/// to SMysteryChestManager.
	/// </summary>
	public void SendRequestListMissionComplete(RequestListMissionComplete request)
	{
		sendRequest<RequestListMissionComplete>(CommandId.MYSTERY_CHEST_LIST_MISSION_COMPLETE, request);
	}
	
	public void HandleResponseListMissionComplete(MemoryStream data)
	{
		// Handlers in this region never check Result, so SMysteryChestManager gets failure replies
		// as well and must deal with them itself.
		ResponseListMissionComplete response = ResponseListMissionComplete.Deserialize(data);
		// The manager-side name differs from this handler's, so trace this reply through
		// HandleResponseNotifyStatus.
		SMysteryChestManager.Instance.HandleResponseNotifyStatus(response);
	}
	
	// Get Glove
	public void SendRequestGetGlove(RequestGetGloves request)
	{
		sendRequest<RequestGetGloves>(CommandId.MYSTERY_CHEST_GET_GLOVES, request);
	}
	
	public void HandleResponseGetGlove(MemoryStream data)
	{
		ResponseGetGloves response = ResponseGetGloves.Deserialize(data);
		// The glove reply goes to the manager whole; nothing is stored on UserData.
		SMysteryChestManager.Instance.HandleResponseGetGlove(response);
	}
	
	// Update Status
	public void SendRequestGetUpdateStatus(RequestMysteryChestUpdateStatus request)
	{
		sendRequest<RequestMysteryChestUpdateStatus>(CommandId.MYSTERY_CHEST_UPDATE_STATUS, request);
	}
	
	public void HandleResponseGetUpdateStatus(MemoryStream data)
	{
		ResponseMysteryChestUpdateStatus response = ResponseMysteryChestUpdateStatus.Deserialize(data);
		// On the manager side the status reply is handled as progress, in
		// HandleResponseGetProgress.
		SMysteryChestManager.Instance.HandleResponseGetProgress(response);
	}
	
	
	// Open Chest
	public void SendRequestOpenChest(RequestOpenMysteryChest request)
	{
		sendRequest<RequestOpenMysteryChest>(CommandId.MYSTERY_CHEST_OPEN_CHEST, request);
	}
	
	public void HandleResponseOpenChest(MemoryStream data)
	{
		ResponseOpenMysteryChest response = ResponseOpenMysteryChest.Deserialize(data);
		SMysteryChestManager.Instance.HandleResponseOpenChest(response);
	}
	
	// Upgrade Mystery Chest
	public void SendRequestUpgradeMysteryChest(RequestUpgradeMysteryChest request)
	{
		sendRequest<RequestUpgradeMysteryChest>(CommandId.MYSTERY_CHEST_UPGRADE_CHEST, request);
	}
	
	public void HandleResponseUpgradeMysteryChest(MemoryStream data)
	{
		ResponseUpgradeMysteryChest response = ResponseUpgradeMysteryChest.Deserialize(data);
		// Upgrade replies reach the manager's trade handler and cancel replies its cancel-trade
		// handler, so look for Trade rather than Upgrade when following them.
		SMysteryChestManager.Instance.HandleResponseTradeChest(response);
	}
	
	// Cancel Upgrade Mystery Chest
	public void SendRequestCancelUpgradeMysteryChest(RequestCancelUpgradeMysteryChest request)
	{
		sendRequest<RequestCancelUpgradeMysteryChest>(CommandId.MYSTERY_CHEST_CANCEL_UPGRADE_CHEST, request);
	}
	
	public void HandleResponseCancelUpgradeMysteryChest(MemoryStream data)
	{
		ResponseCancelUpgradeMysteryChest response = ResponseCancelUpgradeMysteryChest.Deserialize(data);
		SMysteryChestManager.Instance.HandleResponseCancelTradeChest(response);
	}
	#endregion

	#region Mix Plant
	// Unlock MixPlant Slot
	public void SendRequestUnlockMixPlantSlot(RequestMixPlantSlotUnlock request)
	{
		// Mix plant follows the same pattern as the chests, but the replies go to
		// SFusionSeedManager, whose method names say MixPlant or FusionSeed rather than the names
		// of these handlers.
		sendRequest<RequestMixPlantSlotUnlock>(CommandId.MIX_PLANT_SLOT_UNLOCK, request);
	}
	
	public void HandleResponseUnlockMixPlantSlot(MemoryStream data)
	{
		ResponseMixPlantSlotUnlock response = ResponseMixPlantSlotUnlock.Deserialize(data);
		// No Result check here either; SFusionSeedManager receives failures as well as successes.
		SFusionSeedManager.Instance.HandleResponseUnlockMixPlantSlot(response);
	}
	
	// Upgrade MixPlant Slot
	public void SendRequestUpgradeMixPlantSlot(RequestUpgradeMixPlantSlot request)
	{
		sendRequest<RequestUpgradeMixPlantSlot>(CommandId.MIX_PLANT_SLOT_UPGRADE, request);
	}
	
	public void HandleResponseUpgradeMixPlantSlot(MemoryStream data)
	{
		ResponseUpgradeMixPlantSlot response = ResponseUpgradeMixPlantSlot.Deserialize(data);
		SFusionSeedManager.Instance.HandleResponseUpgradeMixPlantSlot(response);
	}
	
	// Skip Time MixPlant
	public void SendRequestSkipTimeMixPlant(RequestMixPlantSkipTime request)
	{
		sendRequest<RequestMixPlantSkipTime>(CommandId.MIX_PLANT_SKIP_TIME, request);
	}
	
	public void HandleResponseSkipTimeMixPlant(MemoryStream data)
	{
		ResponseMixPlantSkipTime response = ResponseMixPlantSkipTime.Deserialize(data);
		// The manager method is HandleResponseSkipTime, without the MixPlant part of this
		// handler's name.
		SFusionSeedManager.Instance.HandleResponseSkipTime(response);
	}
	
	// Cancel MixPlant
	public void SendRequestCancelMixPlant(RequestMixPlantCancel request)
	{
		sendRequest<RequestMixPlantCancel>(CommandId.MIX_PLANT_CANCEL, request);
	}
	
	public void HandleResponseCancelMixPlant(MemoryStream data)
	{
		ResponseMixPlantCancel response = ResponseMixPlantCancel.Deserialize(data);
		SFusionSeedManager.Instance.HandleResponseCancelMixPlant(response);
	}
	
	// Start MixPlant
	public void SendRequestStartMixPlant(RequestMixPlantStart request)
	{
		sendRequest<RequestMixPlantStart>(CommandId.MIX_PLANT_START, request);
	}
	
	public void HandleResponseStartMixPlant(MemoryStream data)
	{
		ResponseMixPlantStart response = ResponseMixPlantStart.Deserialize(data);
		SFusionSeedManager.Instance.HandleResponseStartMixPlant(response);
	}
	
	// Collect MixPlant
	public void SendRequestCollectMixPlant(RequestMixPlantCollect request)
	{
		sendRequest<RequestMixPlantCollect>(CommandId.MIX_PLANT_COLLECT, request);
	}
	
	public void HandleResponseCollectMixPlant(MemoryStream data)
	{
		ResponseMixPlantCollect response = ResponseMixPlantCollect.Deserialize(data);
		// Collect replies go to HandleResponseMixPlantCollect, the last of the six mix plant
		// routes.
		SFusionSeedManager.Instance.HandleResponseMixPlantCollect(response);
	}
	#endregion

	private void HandleOnPlayModeChanged()
	{

	}
	public void RequestGardenGetAllBoost()
	{
		// An empty request fetches the garden info; of the reply, only Boosts is used.
		RequestGetGardenInfo request = new RequestGetGardenInfo();
		sendRequest(CommandId.GET_GARDEN_INFO, request);
	}
	void ResponseGardenBoost(MemoryStream data) {
		ResponseGetGardenInfo response = ResponseGetGardenInfo.Deserialize(data);
		// A reply without Boosts leaves GardenManager with whatever boosts it already held.
		if (response.Boosts != null) {
			GardenManager.instance.LoadUserBoost (response.Boosts);
		}
	}

	public void RequestGardenBoostUse(int itemID, int gardenID)
	{
		RequestGardenBoostUse request = new RequestGardenBoostUse();
		request.BoostId = itemID;
		request.GardenId = gardenID;
		// The boost slot is always sent as 1, whichever garden or boost is asked for.
		request.BoostSlotId = 1;
		sendRequest<RequestGardenBoostUse>(CommandId.GARDEN_BOOST_USE, request);

	}
	void HandleResponseGardenBoostUse(MemoryStream data) {
		ResponseGardenBoostUse response = ResponseGardenBoostUse.Deserialize(data);
		// On success the boost is stored for the garden the server names, the activate dialog
		// shows, and the decor is reloaded in that order.
		if (response.Result == ResponseCode.SUCCESS) {
			GardenManager.instance.LoadUserBoost (response.GardenId, response.GardenBoost);
			ActiveDecorBuffDialogHandler.instance.ShowActivateDialog ();
			DecorManager.instance.Reload ();
		}
		// Cleared on every reply, success or not, so the flag never stays set once an answer has
		// arrived.
		DecorManager.sIsSendingAutoActivate = false;
	}

	public void RequestGardenBoostUpdate(bool auto)
	{
		RequestGardenBoostUpdate request = new RequestGardenBoostUpdate();
		request.AutoUseGardenBoost = auto;
		request.UpdateConfig = true;
		sendRequest<RequestGardenBoostUpdate>(CommandId.GARDEN_BOOST_UPDATE, request);
	}
	void HandleResponseGardenBoostUpdate(MemoryStream data) {
		ResponseGardenBoostUpdate response = ResponseGardenBoostUpdate.Deserialize (data);
		if (response.Result == ResponseCode.SUCCESS) {
			// The local auto setting follows the value the server echoes back, not the one sent,
			// and changes only on success.
			DecorManager.SetAuto(response.AutoUseGardenBoost);
		}
	}
	
	#region change item
	public void sendRequestItemChange(int id, CallbackParamResponseExchangeItem cb = null)
	{
		// Only one callback is held: a second call before the first reply overwrites it, and the
		// first reply then goes to the second caller's callback.
		responseItemChangeCallback = cb;
		RequestExchangeItem msg = new RequestExchangeItem();
		msg.Id = id;
		sendRequest<RequestExchangeItem> (CommandId.EXCHANGE_ITEM, msg);
	}
	void handleResponseItemChange(MemoryStream data)
	{
		ResponseExchangeItem resp = ResponseExchangeItem.Deserialize(data);
		// The callback is cleared after its single call, so a reply that arrives with no callback
		// pending is deserialized and dropped.
		if (responseItemChangeCallback != null) {
			responseItemChangeCallback(resp);
			responseItemChangeCallback = null;
		}
	}
	#endregion
	
	#region bird
	public void Bird_GetUserBirdNestInfo()
	{
		// A non-zero stamp means a nest request is still unanswered; Bird_HandleUserBirdNestInfo
		// puts it back to 0.
		lastRequestBirdNestTime = Time.realtimeSinceStartup;
		RequestGetBirdNestInfo request = new RequestGetBirdNestInfo();
		sendRequest(CommandId.GET_BIRD_NEST_INFO, request);
	}

	// from the minimap: the bird garden opens once its birds and eggs are known
	public void Bird_GetUserBirdNestInfo2()
	{
		// Set before sending so the handler can see it; the handler clears it after any reply.
		needOpenBirdGarden = true;
		Bird_GetUserBirdNestInfo();
	}

	void Bird_HandleUserBirdNestInfo(MemoryStream data)
	{
		lastRequestBirdNestTime = 0;
		// Marked loaded even when Result is a failure, so code waiting on this flag goes on with
		// the birds and nest it already had.
		s_isBirdNestInfoLoaded = true;
		ResponseGetBirdNestInfo resp = ResponseGetBirdNestInfo.Deserialize(data);
		if (resp.Result == ResponseCode.SUCCESS) {
			// The bird list is replaced whole, but the nest only when the reply carries one, so a
			// reply without a nest keeps the previous eggs.
			userBirds = resp.Birds;
			if (resp.Nest != null) {
				userNest = resp.Nest;
			}
		}
		// An open bird bank reloads its birds and eggs in place; a closed one is opened at the
		// bird zone only when Bird_GetUserBirdNestInfo2 asked for it.
		if (BirdsBankHandler.instance != null) {
			if (BirdsBankHandler.instance.isShow) {
				BirdsBankHandler.instance.LoadBirds();
				BirdsBankHandler.instance.LoadEggs();
			} else if (needOpenBirdGarden) {
				BirdsBankHandler.instance.ShowBirdZone();
			}
		}
		// An open bird house shop is refreshed too, on any Result.
		if (BirdHouseControl.isShow) {
			BirdHouseControl.instance.callRefreshShopFromBuy();
		}
		needOpenBirdGarden = false;
	}

	public void Bird_SendExchangeEgg(string nestKey)
	{
		RequestExchangeBirdEgg request = new RequestExchangeBirdEgg();
		request.NestKey = nestKey;
		sendRequest(CommandId.EXCHANGE_BIRD_EGG, request);
	}

	void Bird_HandleExchangeEgg(MemoryStream data)
	{
		ResponseExchangeBirdEgg resp = ResponseExchangeBirdEgg.Deserialize(data);
		// A failed exchange changes nothing: no egg is removed, no gift is added and no window is
		// told.
		if (resp.Result != ResponseCode.SUCCESS) {
			return;
		}
		// the nest key of an egg is "<bird id>_<spawning time>" (BirdNestEggItem.init)
		userNest.Nest.RemoveAll(egg => egg.BirdId + "_" + egg.SpawningTime == resp.NestKey);
		// the nest's egg breaks and gives its gifts (BirdNestEggItem.CallBackOpenEgg)
		if (BirdNestEggControl.isShow) {
			// With the egg dialog open it gets the whole response and this method adds no gifts
			// itself; with no dialog open the gifts go straight into the inventory and the HUD is
			// redrawn.
			BirdNestEggControl.instance.BirdNestExchangeCallback(resp);
		} else {
			updateItemAmount(resp.Gifts, true);
			refreshHUD();
		}
		// The egg list of an open bird bank is reloaded after the nest has lost the exchanged egg.
		if (BirdsBankHandler.instance != null && BirdsBankHandler.instance.isShow) {
			BirdsBankHandler.instance.LoadEggs();
		}
	}

	// the level that opens the bird garden, from the bird constants
	public int GetLevelUnlockBirdsBank()
	{
		// A linear scan of the bird constants by name; the first matching entry wins.
		foreach (MsgConstantDefine define in lstBirdDefine) {
			if (define.Name == "LEVEL_UNLOCK_BIRDS_BANK") {
				return define.Value;
			}
		}
		// No such constant, or an empty list, yields CURRENT_MAX_USER_LEVEL rather than a zero
		// level.
		return CURRENT_MAX_USER_LEVEL;
	}
	#endregion
	
	#region fishing
	public void sendRequestFishing(int id, MoneyType mType, CallbackParamResponsePlayFishing cb)
	{
		// The same single-callback rule as the item exchange: a second call before the reply
		// replaces the first callback.
		responseFishingCallback = cb;
		RequestPlayFishing msg = new RequestPlayFishing();
		msg.IdExchange = id;
		msg.MoneyType = mType;
		// Fishing goes out under the pet penguin command, with the exchange id and the money type
		// chosen by the caller.
		sendRequest<RequestPlayFishing> (CommandId.PET_PENGUIN_PLAY_FISHING, msg);
	}
	void handleResponseFishing(MemoryStream data)
	{
		ResponsePlayFishing resp = ResponsePlayFishing.Deserialize(data);
		if (responseFishingCallback != null) {
			responseFishingCallback(resp);
			// Cleared after one call, so only the first reply after a send reaches the callback.
			responseFishingCallback = null;
		}
	}
	public void requestCancelWaitTimeFishOrder(int id)
	{
		RequestPenguinSkipTimeCancelOrder msg = new RequestPenguinSkipTimeCancelOrder();
		msg.OrderId = id;
		sendRequest<RequestPenguinSkipTimeCancelOrder> (CommandId.PET_PENGUIN_SKIP_TIME_CANCEL_ORDER, msg);
	}
	void handleSkipFishOrder(MemoryStream data)
	{
		ResponsePenguinSkipTimeCancelOrder resp = ResponsePenguinSkipTimeCancelOrder.Deserialize (data);
		// On success the order's diamond price is taken off, the HUD redrawn, a fly effect played
		// at the order's quick-buy image, and the penguin order list replaced before OrderManager
		// refreshes that order.
		if (resp.Result == ResponseCode.SUCCESS) {
			UpdateDiamond (-resp.PriceDiamond.Amount, true);
			refreshHUD();
			// Finds the client order with this id to place the effect; its clientID indexes
			// quickBuyImgs. If no handler matches, no effect plays but the rest of the update
			// still runs.
			foreach (ClientOrderHandler i in OrderManager.instance.orderHandlers)
			{
				if (i.orderID == resp.OrderId)
				{
					Global.SpamItem.SpamResource(3, 0, -resp.PriceDiamond.Amount,  OrderTopManager.instance.quickBuyImgs[i.clientID].gameObject.transform.position);
					break;
				}
			}
			
			// The whole penguin order list is taken from the reply before UpdateOrderFish runs, so
			// that call sees the new orders.
			userListPenguinOrder = resp.PenguinOrder;
			OrderManager.instance.UpdateOrderFish(resp.OrderId);
		}
	}
	#endregion

	#region event
	public void InitEvent()
	{
		// A new EventCollectController is built and initialised; the event handlers below call
		// EventCollectController.instance without a null check.
		EventCollectController eventctrl = new EventCollectController ();
		eventctrl.Init ();
	}
	public void requestOpenEventDialog(MsgEventCollectItem info)
	{
		// Uses the same command as Event_getConstEventInfo but with the event's id set; that
		// method leaves EventId unset.
		RequestGetEventInfo request = new RequestGetEventInfo ();
		request.EventId = info.EventId;
		sendRequest(CommandId.GET_EVENT_INFO, request);
	}
	public void Event_getConstEventInfo()
	{
		// Flag and time mark a request in flight; handle_ConstEventInfo sets the flag back to true
		// and the time to 0 on any reply.
		isResponseGetEventConstInfo = false;
		lastEventConstRequestTime = Time.realtimeSinceStartup;
		RequestGetEventInfo request = new RequestGetEventInfo ();
		sendRequest(CommandId.GET_EVENT_INFO, request);
	}
	
	public void Event_getConstShopInfo()
	{
		// The same pending pair for the shop: handle_ConstShopEvent resets both.
		isResponseGetEventConstShopInfo = false;
		lastEventConstShopRequestTime = Time.realtimeSinceStartup;
		RequestEventShop request = new RequestEventShop();
		sendRequest(CommandId.GET_EVENT_SHOP_INFO, request);
	}


	public void handle_ConstEventInfo(MemoryStream data)
	{
		// Marked answered before the reply is read, so a failure Result also ends the wait.
		isResponseGetEventConstInfo = true;
		lastEventConstRequestTime = 0;

		ResponseGetEventInfo resp = new ResponseGetEventInfo ();
		// Event handlers here deserialize into a new instance they create, rather than taking one
		// returned by Deserialize.
		ResponseGetEventInfo.Deserialize (data, resp);
		if (resp.Result == ResponseCode.SUCCESS) {
			// The whole event list goes to the controller; only the first event is also recorded
			// as an EventInfo with name, end date and required level.
			EventCollectController.instance.UpdateEventInfo(resp.Event);
			
			EventInfo eventInfo = new EventInfo();
			if (resp.Event != null && resp.Event.Count > 0)
			{
				eventInfo.eventname = resp.Event[0].EventId;
				eventInfo.endTime = resp.Event[0].EndDate;
				eventInfo.requireLevel = resp.Event[0].RequiredLevel;
				EventCollectController.instance.AddEventInfoTolist(eventInfo);
			}
			
			// The two conditions are exact complements: outside loading and a const-only fetch the
			// collect dialog is shown for the first event's constants, and in either of those
			// cases the lucky gift info is requested instead.
			if(!isLoadEventInLoading && !isGetEventConst)
			{
				string eventid = resp.Event[0].EventId;
				MsgEventCollectItem info = EventCollectController.instance.GetEventInfoConstFromEventid(eventid);
				UIEventCollectManager.instance.Show(info);
			}
			if(isGetEventConst || isLoadEventInLoading)
			{
				instance.RequestTetLuckyGifts();
			}
		}
		// Reset on every reply, so setting isGetEventConst covers only the next response.
		isGetEventConst = false;
	}
	
	public void handle_ConstShopEvent(MemoryStream data)
	{
		// Marked answered before the reply is read, whatever its Result.
		isResponseGetEventConstShopInfo = true;
		lastEventConstShopRequestTime = 0;

		ResponseEventShop resp = new ResponseEventShop ();
		ResponseEventShop.Deserialize (data, resp);
		if (resp.Result == ResponseCode.SUCCESS) {
			// Shop items are replaced only when the reply carries them; otherwise the controller
			// keeps the old list.
			if (resp.ShopItem != null)
			{
				EventCollectController.instance.UpdateEventShopInfo(resp.ShopItem);
			}
		}
	}
	
	public void Event_sendBuyShopItem(int shopID, bool useGold, bool useStamp, int amount = 1)
	{
		RequestBuyEventItem request = new RequestBuyEventItem ();
		request.ShopId = shopID;
		request.UseGold = useGold;
		// The request field is named UserStamp and takes the useStamp argument.
		request.UserStamp = useStamp;
		request.Amount = amount;
		sendRequest(CommandId.BUY_EVENT_ITEM, request);
	}
	
	public void Event_handleBuyShopItem(MemoryStream data)
	{
		ResponseBuyEventItem resp = new ResponseBuyEventItem ();
		ResponseBuyEventItem.Deserialize (data, resp);

        // Only a successful buy whose Currency has category 3 is logged, with that currency's
        // amount.
        if (resp.Result == ResponseCode.SUCCESS && resp.Currency.Category == 3)
        {
            FBManager.LogBuyEventItem(resp.Currency.Amount);
        }
		// Runs on any Result: for a bought item of category 19, the first shop entry with a daily
		// cap, category 19 and the same Type gets its count for today raised by the bought Amount.
		// E.g. cap 5, count 2, Amount 1 gives count 3.
		if (resp.CurrentBuyItem.Category == 19)
		{
			var allShopItems = EventCollectController.instance.GetEventShopInfo();
			MsgEventItemSale msgShopItem;
			for (var i = 0; i < allShopItems.Count; i++)
			{
				msgShopItem = allShopItems[i];
				if (msgShopItem.MaxBuyPerDay <= 0
				    || msgShopItem.EventItem.Category != 19
				    || msgShopItem.EventItem.Type != resp.CurrentBuyItem.Type) continue;
				msgShopItem.CurrentBuyPerDay += (int)resp.CurrentBuyItem.Amount;
				break;
			}
		}
		// With HaiLocHandler shown it gets the reply with true and nothing more happens here;
		// otherwise it gets it with false, and on success the collection, user totals, HUD and the
		// shop or buy dialog are updated.
		if (HaiLocHandler.instance != null && HaiLocHandler.instance.isShowed == true)
		{
			HaiLocHandler.instance.HandleShopBuy(resp, true);
		}
		else
		{
			if (HaiLocHandler.instance!=null)
			{
				HaiLocHandler.instance.HandleShopBuy(resp, false);
			}
			if (resp.Result == ResponseCode.SUCCESS)
			{
				EventCollectController.instance.UpdateEventCollectionItem (resp.ShopItem.EventId, resp.CurrentCollectedItem);
				UIEventCollectManager.instance.UpdateCurrentItemCollection (resp.CurrentCollectedItem);
				
				// The user totals in the reply are applied before the HUD is redrawn.
				readIndexer (resp.UserIndexer);
				refreshHUD ();

                // The open shop refreshes its own view; with no shop open, UIEventBuyitem finishes
                // the buy.
                if (ShopHandler.isShow == true)
                {
                    Global.shopControl.refeshBuyEventItem(resp);
                }
                else
                {
                    UIEventBuyitem.instance.DoneBuyItem(resp);
                }
            }
		}
	}
	
	
	public void Event_sendExchangeGift(string EventID, string GiftID)
	{
		RequestEventGiftExchange request = new RequestEventGiftExchange ();
		request.EventId = EventID;
		request.GiftId = GiftID;
		sendRequest(CommandId.GET_EVENT_GIFT_EXCHANGE, request);
	}
	
	public void Event_handleExchangeGift(MemoryStream data)
	{
		ResponseEventGiftExchange resp = new ResponseEventGiftExchange ();
		ResponseEventGiftExchange.Deserialize (data, resp);
		if (resp.Result == ResponseCode.SUCCESS) {
			// The controller's stored gifts, collection and points are updated first, then the
			// open window shows the same three values.
			EventCollectController.instance.UpdateEventGiftInfos (resp.EventId, resp.GiftInfo);
			EventCollectController.instance.UpdateEventCollectionItem (resp.EventId, resp.CollectedItems);
			EventCollectController.instance.UpdateEventCurPoint (resp.EventId, resp.TotalGiftPoint);
			
			UIEventCollectManager.instance.UpdateCurrentGiftBoxInfo(resp.GiftInfo);
			UIEventCollectManager.instance.UpdateCurrentItemCollection (resp.CollectedItems);
			UIEventCollectManager.instance.UpdateEventTotalPoint (resp.TotalGiftPoint);
			Vector3 pos = UIEventCollectManager.instance.GetgiftboxPos (resp.GiftId);
			List<MsgItem> coins = new List<MsgItem> ();
			List<MsgItem> petCrystal = new List<MsgItem> ();
			List<MsgItem> normalitem = new List<MsgItem> ();
			if (resp.GiftItem != null) {
				// Category 4 items go to one list and all others to another, but every gift and
				// bonus item also goes to normalitem, which alone drives the fly effect and the
				// inventory update.
				foreach (MsgItem item in resp.GiftItem) {
					if (item.Category == 4) {
						petCrystal.Add (item);
					} else {
						coins.Add (item);
					}
					normalitem.Add (item);
				}
			}
			
			if (resp.GiftBonusItem != null) {
				foreach (MsgItem item in resp.GiftBonusItem) {
					if (item.Category == 4) {
						petCrystal.Add (item);
					} else {
						coins.Add (item);
					}
					normalitem.Add (item);
				}
			}
			// The fly effect starts at the window's add-gift position with no delay; the inventory
			// then rises by each item and the HUD is redrawn.
			Global.SpamItem.SpamResource (normalitem, UIEventCollectManager.instance.GetAddGiftPos (), 0f);
			updateItemAmount (normalitem, true);
			refreshHUD ();
			
			bool isPopFeedBonusItem = false;
			// Sets isPopFeedBonusItem when any bonus item matches a rare item of the exchanged
			// gift by Category and Type. The inner break leaves only the RareItem loop; the outer
			// loops go on but can never clear the flag.
			foreach (MsgItem itemBonus in resp.GiftBonusItem)
			{
				for(int i = 0; i < resp.GiftInfo.Count;i++)
				{
					if(resp.GiftInfo[i].GiftId == resp.GiftId)
					{
						for(int j = 0; j< resp.GiftInfo[i].RareItem.Count ;j++)
						{
							if(resp.GiftInfo[i].RareItem[j].Category == itemBonus.Category && resp.GiftInfo[i].RareItem[j].Type == itemBonus.Type)
							{
								isPopFeedBonusItem = true;
								break;
							}
						}
					}
				}
				
			}
			
			// Stored in lower case, as the same id is lowered for each text key and PlayerPrefs
			// key below.
			eventfeedid = resp.EventId.ToLower();
			// A rare bonus shows the rare feed prompt and also sets the normal-gift key, so the
			// normal prompt is not shown later for this event; otherwise the normal prompt shows
			// only while that key reads 0, the PlayerPrefs.GetInt default for a missing key.
			if(isPopFeedBonusItem)
			{
				haveFeedPopup = true;
				string content = ResourceManager.getText(resp.EventId.ToLower()+"_feedrandomgift", Languages.Package.INGAME);
				InteractiveDialogHandler.ShowFeed(content,ActionType.ZALO_FEED_EVENT_RARE_ITEM, "feed_eventrareitem");
				PlayerPrefs.SetInt(resp.EventId.ToLower()+"_feednormalgift", 1);
			}
			else if(PlayerPrefs.GetInt(resp.EventId.ToLower()+"_feednormalgift") == 0)
			{
				haveFeedPopup = true;
				string content = ResourceManager.getText(resp.EventId.ToLower()+"_feedeventgift", Languages.Package.INGAME);
				InteractiveDialogHandler.ShowFeed(content,ActionType.ZALO_FEED_EVENT_ITEM, "feed_event"+resp.EventId.ToLower());
				PlayerPrefs.SetInt(resp.EventId.ToLower()+"_feednormalgift", 1);
			}

			// The exchange button is updated for this gift after the feed prompts are decided.
			UIEventCollectManager.instance.UpdateBtnExchangeGift(resp.GiftId);
			// The pet house is replaced only when the reply carries one.
			if (resp.PetHouse != null)
				Pets = resp.PetHouse;
		}
	}
	
	
	public void Event_sendExchangePointGift(string EventID, int PointMark)
	{
		RequestEventPointExchange request = new RequestEventPointExchange ();
		request.EventId = EventID;
		request.PointMark = PointMark;
		sendRequest(CommandId.GET_EVENT_POINT_EXCHANGE, request);
	}
	
	public void Event_handleExchangePointGift(MemoryStream data)
	{
		ResponseEventPointExchange resp = new ResponseEventPointExchange ();
		ResponseEventPointExchange.Deserialize (data, resp);
		if (resp.Result == ResponseCode.SUCCESS) {
			
			// Same flow as the gift exchange, but for a point mark and without bonus items or feed
			// prompts.
			Vector3 pos = UIEventTichluy.instance.GetPosOfPointMark(resp.PointMark);
			List<MsgItem> coins = new List<MsgItem> ();
			List<MsgItem> petCrystal = new List<MsgItem> ();
			List<MsgItem> normalitem = new List<MsgItem> ();
			if (resp.ListItem != null) {
				foreach (MsgItem item in resp.ListItem) {
					// Category 4 items go to one list and all others to another; every item also
					// goes to normalitem, the only list used below.
					if (item.Category == 4) {
						petCrystal.Add (item);
					} else {
						coins.Add (item);
					}
					normalitem.Add (item);
				}
			}
			
			// The effect origin is taken from UIEventCollectManager, and UIEventTichluy is told
			// last, after the inventory and HUD are updated.
			Global.SpamItem.SpamResource (normalitem, UIEventCollectManager.instance.GetAddGiftPos (), 0f);
			updateItemAmount (normalitem, true);
			refreshHUD ();
			
			
			UIEventTichluy.instance.updateCallbackwhenExchangeGift(resp);
			
		}
	}
	
	#region Tet lucky money
	public void RequestTetLuckyGifts()
	{
		RequestEventLuckyDrawInfo request = new RequestEventLuckyDrawInfo();
		// Sent from handle_ConstEventInfo when the event constants were fetched during loading or
		// as a const-only fetch.
		sendRequest(CommandId.GET_EVENT_LUCKY_DRAW_INFO, request);
	}

	void ResponseTetLuckyGifts(MemoryStream data)
	{
		ResponseEventLuckyDrawInfo resp = ResponseEventLuckyDrawInfo.Deserialize(data);
		if (resp.Result == ResponseCode.SUCCESS) {
			// The lucky draw event is kept on UserData; gifts go to HaiLocHandler only when it
			// exists, and the HUD rechecks whether to show it.
			eventLuckyDrawInfo = resp.Event;
			if (HaiLocHandler.instance != null) {
				HaiLocHandler.instance.LoadGifts(resp.Gifts);
			}
			if (Global.interfaceHandler != null) {
				Global.interfaceHandler.checkVisibleHaiLoc();
			}
		}
	}

	// a lucky money envelope opened: its gifts, for the event item it cost
	void ResponseLixi(MemoryStream data)
	{
		ResponseEventLuckyDraw resp = ResponseEventLuckyDraw.Deserialize(data);
		if (resp.Result == ResponseCode.SUCCESS) {
			// The cost is taken off first: an event item through EventCollectController by its
			// Amount, anything else through the inventory. E.g. a used event item of Type 7 and
			// Amount 1 gives IncreaseEventItem(7, -1).
			if (resp.UsedItem != null) {
				if (resp.UsedItem.Category == (int)ItemCategory.EVENT_ITEM) {
					EventCollectController.instance.IncreaseEventItem(resp.UsedItem.Type, -(int)resp.UsedItem.Amount);
				} else {
					updateItemAmount(resp.UsedItem, false);
				}
			}
			// Then the won items are added and the HUD redrawn.
			updateItemAmount(resp.Items, true);
			refreshHUD();
		}
		// HaiLocHandler gets every reply, failures included, so it can end its own animation state
		// either way.
		if (HaiLocHandler.instance != null) {
			HaiLocHandler.instance.HandleLixi(resp);
		}
	}
	#endregion

	#region lucky draw (roulette)
	public void LuckyDraw_getEventInfo()
	{
		isResponseGetEventLuckyConstInfo = false;
		// This shares lastEventConstRequestTime with Event_getConstEventInfo; the reply of either
		// request sets it back to 0.
		lastEventConstRequestTime = Time.realtimeSinceStartup;
		RequestLuckyRouletteInfo request = new RequestLuckyRouletteInfo();
		sendRequest(CommandId.LUCKY_ROULETTE_GET_INFO, request);
	}

	public void LuckyDraw_handleEventInfo(MemoryStream data)
	{
		isResponseGetEventLuckyConstInfo = true;
		lastEventConstRequestTime = 0;
		ResponseLuckyRouletteInfo resp = ResponseLuckyRouletteInfo.Deserialize(data);
		// Without UIEventCollectManager the roulette info is dropped, not stored anywhere on
		// UserData.
		if (resp.Result == ResponseCode.SUCCESS && UIEventCollectManager.instance != null) {
			UIEventCollectManager.instance.Lucky_UpdateEventInfo(resp);
			// The roulette window opens only when this is neither a loading fetch nor an info-only
			// fetch.
			if (!isLoadEventLuckyInLoading && !isEventLuckyDrawGetInfoOnly) {
				UIEventCollectManager.instance.ShowLucky();
			}
		}
		// Reset on every reply, so an info-only request covers a single response.
		isEventLuckyDrawGetInfoOnly = false;
	}

	public void LuckyDraw_sendGetFreeChip()
	{
		RequestLuckyRouletteFreeChip request = new RequestLuckyRouletteFreeChip();
		sendRequest(CommandId.LUCKY_ROULETTE_GET_FREE_CHIP, request);
	}

	public void LuckyDraw_handleGetFreeChip(MemoryStream data)
	{
		ResponseLuckyRouletteFreeChip resp = ResponseLuckyRouletteFreeChip.Deserialize(data);
		if (resp.Result == ResponseCode.SUCCESS) {
			// Chips fly in from Vector3.zero and are added on success; the window gets the reply
			// whatever its Result.
			Global.SpamItem.SpamResource(resp.Chips, Vector3.zero);
			updateItemAmount(resp.Chips, true);
			refreshHUD();
		}
		if (UIEventCollectManager.instance != null) {
			UIEventCollectManager.instance.Lucky_HandleFreeChip(resp);
		}
	}

	public void LuckyDraw_sendDrawLuckyChip(int chipType)
	{
		RequestLuckyRoulettePlay request = new RequestLuckyRoulettePlay();
		request.ChipType = chipType;
		sendRequest(CommandId.LUCKY_ROULETTE_PLAY, request);
	}

	// the wheel turns for a chip; its gifts fly out when it stops
	public void LuckyDraw_handleDrawLuckyChip(MemoryStream data)
	{
		ResponseLuckyRoulettePlay resp = ResponseLuckyRoulettePlay.Deserialize(data);
		if (resp.Result == ResponseCode.SUCCESS) {
			// The spent chip is removed and the gifts are added together on success, before the
			// window gets the reply; failures reach the window too.
			updateItemAmount(resp.UsedChip, false);
			updateItemAmount(resp.Gifts, true);
			refreshHUD();
		}
		if (UIEventCollectManager.instance != null) {
			UIEventCollectManager.instance.Lucky_HandleDraw(resp);
		}
	}

	public void LuckyDraw_sendLuckyOpenChest(int chipType)
	{
		RequestLuckyRouletteOpenSpecialGift request = new RequestLuckyRouletteOpenSpecialGift();
		request.ChipType = chipType;
		sendRequest(CommandId.LUCKY_ROULETTE_OPEN_SPECIAL_GIFT, request);
	}

	public void LuckyDraw_handleLuckyOpenChest(MemoryStream data)
	{
		ResponseLuckyRouletteOpenSpecialGift resp = ResponseLuckyRouletteOpenSpecialGift.Deserialize(data);
		// Special gift from the roulette: gifts fly from Vector3.zero and are added on success;
		// the window is told on any Result.
		if (resp.Result == ResponseCode.SUCCESS) {
			Global.SpamItem.SpamResource(resp.Gifts, Vector3.zero);
			updateItemAmount(resp.Gifts, true);
			refreshHUD();
		}
		if (UIEventCollectManager.instance != null) {
			UIEventCollectManager.instance.Lucky_HandleOpenChest(resp);
		}
	}

	public void LuckyDraw_sendRankInfo()
	{
		RequestGetRanking request = new RequestGetRanking();
		sendRequest(CommandId.GET_RANKING, request);
	}

	public void LuckyDraw_handleRankInfo(MemoryStream data)
	{
		// The ranking reply is passed on without a Result check and nothing is kept on UserData.
		ResponseGetRanking resp = ResponseGetRanking.Deserialize(data);
		if (UIEventCollectManager.instance != null) {
			UIEventCollectManager.instance.Lucky_HandleRank(resp);
		}
	}

	public void LuckyDraw_sendTichLuyGift(int score)
	{
		RequestLuckyRouletteGetBonus request = new RequestLuckyRouletteGetBonus();
		request.Score = score;
		sendRequest(CommandId.LUCKY_ROULETTE_GET_BONUS, request);
	}

	// the gift of a reached score (tich luy)
	public void LuckyDraw_handleTichLuyGift(MemoryStream data)
	{
		ResponseLuckyRouletteGetBonus resp = ResponseLuckyRouletteGetBonus.Deserialize(data);
		// The score's gifts fly and are added on success; the window gets every reply.
		if (resp.Result == ResponseCode.SUCCESS) {
			Global.SpamItem.SpamResource(resp.Gifts, Vector3.zero);
			updateItemAmount(resp.Gifts, true);
			refreshHUD();
		}
		if (UIEventCollectManager.instance != null) {
			UIEventCollectManager.instance.Lucky_HandleTichLuyGift(resp);
		}
	}
	#endregion

	#region special day, diamond bonus, item invite, promotion
	public void sendRequestGetSpecialDayInfo()
	{
		RequestSpecialDayInfo request = new RequestSpecialDayInfo();
		sendRequest(CommandId.GET_EVENT_SPECIAL_DAY_INFO, request);
	}

	void handleRequestSpecialDayInfo(MemoryStream data)
	{
		ResponseSpecialDayInfo resp = ResponseSpecialDayInfo.Deserialize(data);
		if (resp.Result == ResponseCode.SUCCESS) {
			// A false HasBonus only leaves the flag false; it does not hide an icon that is
			// already shown.
			eventHasDailyBonus = resp.HasBonus;
			if (eventHasDailyBonus) {
				Global.interfaceHandler.ActiveEventDailyBonusIcon();
			}
		}
	}

	// the day's gift waits in the gift box icon until the player takes it (InterfaceHandler.onEventdailybonusclick)
	void handleRequestSpecialDayGift(MemoryStream data)
	{
		ResponseSpecialDayGift resp = ResponseSpecialDayGift.Deserialize(data);
		if (resp.Result == ResponseCode.SUCCESS) {
			// The items are only kept here; the state switch to GIFT_BOX and the gift icon let the
			// player collect them later.
			eventDailyBonusItem = resp.Items;
			UIEventDailyBonusManager.instance.state = UIEventDailyBonusManager.STATE.GIFT_BOX;
			Global.interfaceHandler.ActiveEventDailyGetBonusIcon();
		}
	}

	// diamondMark -1: the saving event's state only; a mark: its reward too
	public void sendRequestGetDiamonBonus(int diamondMark)
	{
		RequestSavingPayInfo request = new RequestSavingPayInfo();
		request.DiamondMark = diamondMark;
		sendRequest(CommandId.GET_SAVING_DMS_INFO, request);
	}

	void handleRequestGetDiamonBonus(MemoryStream data)
	{
		ResponseSavingPayInfo resp = ResponseSavingPayInfo.Deserialize(data);
		if (resp.Result != ResponseCode.SUCCESS) {
			return;
		}
		// The whole reply replaces savingPayInfo, whether or not a mark was claimed.
		savingPayInfo = resp;
		// For a claimed mark, the list entry with the same DiamondMark gives its rewards, first
		// match only. E.g. DiamondMark 100 with marks 50, 100 and 200 adds the rewards of mark
		// 100.
		if (resp.DiamondMark > 0) {
			foreach (MsgSavingPayItem mark in resp.ListMark) {
				if (mark.DiamondMark == resp.DiamondMark) {
					updateItemAmount(mark.ListReward, true);
					refreshHUD();
					break;
				}
			}
		}
		// An open bonus dialog is refreshed, and told of the claimed mark only when one was
		// claimed.
		if (BonusDiamonController.instance != null && BonusDiamonController.instance.isShow) {
			BonusDiamonController.instance.ReposeUpdate();
			if (resp.DiamondMark > 0) {
				BonusDiamonController.instance.ReposeGetDiamonBonus(resp.DiamondMark);
			}
		}
		// Runs on every successful reply, dialog open or not, and needs Global.interfaceHandler to
		// be set.
		Global.interfaceHandler.showButtonBonusDiamon();
	}

	public void sendRequestItemInvite()
	{
		RequestCheckItemInvite request = new RequestCheckItemInvite();
		sendRequest(CommandId.CHECK_ITEM_INVITE, request);
	}

	void HandleRequestItemInvite(MemoryStream data)
	{
		ResponseItemInvite resp = ResponseItemInvite.Deserialize(data);
		if (resp.Result == ResponseCode.SUCCESS) {
			// The whole reply is kept as ItemInviteList before the HUD checks the invite event.
			ItemInviteList = resp;
			if (Global.interfaceHandler != null) {
				Global.interfaceHandler.checkInviteItemEvent();
			}
		}
	}

	// the gifts of the item invite event
	void sendHandleGetItemInvite(MemoryStream data)
	{
		ResponseGetItemInvite resp = ResponseGetItemInvite.Deserialize(data);
		// Invite gifts fly from Vector3.zero and are added on success; failures are ignored.
		if (resp.Result == ResponseCode.SUCCESS) {
			Global.SpamItem.SpamResource(resp.Items, Vector3.zero);
			updateItemAmount(resp.Items, true);
			refreshHUD();
		}
	}

	// after a level up: the server may open a promotion (the promotion button of the HUD)
	public void sendRequestCheckDMSBonus()
	{
		RequestCheckDMSBonus request = new RequestCheckDMSBonus();
		sendRequest(CommandId.CHECK_DMS_BONUS, request);
	}

	void handleResponseCheckDMSBonus(MemoryStream data)
	{
		ResponseCheckDMSBonus resp = ResponseCheckDMSBonus.Deserialize(data);
		// Needs success, a promotion and at least one promo item; the first promo item's shop
		// entry gives the category and type shown with the clock.
		if (resp.Result == ResponseCode.SUCCESS && resp.Promotion != null && resp.Promotion.PromoItems.Count > 0) {
			LoadPromotionShop(resp.Promotion);
			MsgShopItem shopItem = getShopItem(resp.Promotion.PromoItems[0].ShopId);
			// With no matching shop item no clock is set, although the promotion shop has already
			// been loaded.
			if (shopItem != null) {
				Global.interfaceHandler.setClockPromotion(resp.Promotion.TimeEnd, resp.Promotion.PromoId, shopItem.SellItem.Category, shopItem.SellItem.Type);
			}
		}
	}
	#endregion

	#region payment
	public void requestDMSConst()
	{
		RequestDMSConst request = new RequestDMSConst();
		sendRequest(CommandId.LIST_DMS, request);
	}

	void responseDMSConst(MemoryStream data)
	{
		ResponseDMSConst resp = ResponseDMSConst.Deserialize(data);
		// The payment constants go to DMSManager only on success and only when it exists.
		if (resp.Result == ResponseCode.SUCCESS && DMSManager.instance != null) {
			DMSManager.instance.UpdateConst(resp);
		}
	}

	// amount and product as DMSManager gives them for the channel (GOOGLE_WALLET, SMS, TELCO_*, ZING_CARD, ATM)
	public void requestConfirmDMS(string amount, string channel, string productID)
	{
		RequestZaloTrans request = new RequestZaloTrans();
		request.Amount = amount;
		request.Channel = channel;
		request.ProductId = productID;
		// The three strings go out as given; the reply is read by handleConfirmDMS.
		sendRequest(CommandId.ZALO_TRANS_2, request);
	}

	void handleConfirmDMS(MemoryStream data)
	{
		ResponseZaloTrans resp = ResponseZaloTrans.Deserialize(data);
		// On success the user totals are applied only when the reply carries an Indexer; any
		// failure shows the payment_not_available notice.
		if (resp.Result == ResponseCode.SUCCESS) {
			if (resp.Indexer != null) {
				readIndexer(resp.Indexer);
				refreshHUD();
			}
		} else {
			NotifyController.printID("payment_not_available");
		}
	}

	// the first step of the same transaction answers in the same form
	void handle_ZaloTrans(MemoryStream data)
	{
		// Both steps share the same handling, so the totals and failure notice behave alike for
		// each.
		handleConfirmDMS(data);
	}

	public void sendRequestConfirmAppleIPA(string productID, string transactionID, string receipt)
	{
		RequestConfirmAppleIAP request = new RequestConfirmAppleIAP();
		request.ProductId = productID;
		request.TransactionId = transactionID;
		request.Receipt = receipt;
		// The receipt string is sent as received, with its product and transaction ids.
		sendRequest(CommandId.CONFIRM_APPLE_IAP, request);
	}

	// a confirmed receipt is not retried any more (DMSManager keeps the others)
	void handleRequestConfirmAppleIPA(MemoryStream data)
	{
		ResponseConfirmAppleIAP resp = ResponseConfirmAppleIAP.Deserialize(data);
		// On success the totals are applied and DMSManager is told the confirmed transaction id; a
		// failure only shows the notice, so DMSManager is not told.
		if (resp.Result == ResponseCode.SUCCESS) {
			if (resp.Indexer != null) {
				readIndexer(resp.Indexer);
				refreshHUD();
			}
			if (DMSManager.instance != null) {
				DMSManager.instance.HandleconfirmAppleIAP(resp.TransactionId);
			}
		} else {
			NotifyController.printID("payment_not_available");
		}
	}
	#endregion

	#region screenshot share
	public void ScreenShot_getInfo()
	{
		RequestZaloFeedUserPhoto request = new RequestZaloFeedUserPhoto();
		sendRequest(CommandId.ZALO_FEED_USER_PHOTO, request);
	}

	void ScreenShot_handleInfo(MemoryStream data)
	{
		ResponseZaloFeedUserPhoto resp = ResponseZaloFeedUserPhoto.Deserialize(data);
		if (resp.Result == ResponseCode.SUCCESS) {
			// The photo reply goes to the screenshot view only on success.
			Global.UImanager.takeScreenshot.Show(resp);
		}
	}

	// a shared photo counted: its bonus
	void ScreenShot_handleCountFeed(MemoryStream data)
	{
		ResponseZaloCountFeedPhoto resp = ResponseZaloCountFeedPhoto.Deserialize(data);
		// A success with an empty Bonus list does nothing; a non-empty one flies, is added and
		// redraws the HUD.
		if (resp.Result == ResponseCode.SUCCESS && resp.Bonus.Count > 0) {
			Global.SpamItem.SpamResource(resp.Bonus, Vector3.zero);
			updateItemAmount(resp.Bonus, true);
			refreshHUD();
		}
	}
	#endregion
	#endregion
	
	#region background time end
	
	public long GetBackgroundTimeEnd(int bgId)
	{
		// Returns -1 for a background with no recorded end time.
		if (backgroundEndInfo.ContainsKey(bgId)) {
			return backgroundEndInfo[bgId];
		}
		return -1;
	}
	
	public long GetBackgroundTimeEnd()
	{
		// Looks up the background in use, curBackGround.
		return GetBackgroundTimeEnd(curBackGround);
	}
	
	public void updateBackgroundTimeEnd(int bgId, long timeEnd)
	{
		// Inserts or overwrites, so calling again for a background moves its end time.
		if (backgroundEndInfo.ContainsKey(bgId)) {
			backgroundEndInfo[bgId] = timeEnd;
		} else {
			backgroundEndInfo.Add(bgId, timeEnd);
		}
	}
	
	public void RemoveEndtimeBackground(int bgId)
	{
		// Lowers by 1 the inventory entry keyed by 10 and this background id; false subtracts, as
		// with the used items elsewhere in this file.
		updateItemAmount(10, bgId, 1, false);
		// If the expired background was in use, the display falls back to background 1, the same
		// default GetBackgroundGardenUse returns.
		if(curBackGround == bgId)
		{
			curBackGround = 1;
			Global.weather.changeToBackGround(curBackGround, false, false);
		}
		// A background listed in dicDecoautoList brought a pet auto; that pet auto's MId is
		// removed along with it.
		if(dicDecoautoList.ContainsKey(bgId))
		{
			MsgDecorautoConst decorInfo = dicDecoautoList[bgId];
			if(decorInfo != null)
			{
				RemovePetautoId(decorInfo.MId);
			}
		}
	}
	
	public void updateAllBackgroundEndTime()
	{
		// Expired keys are gathered during the walk and removed afterwards, because changing a
		// Dictionary while its enumerator is moving throws.
		Dictionary<int, long>.Enumerator denum = backgroundEndInfo.GetEnumerator();
		while(denum.MoveNext())
		{
			long timeEnd = denum.Current.Value;
			int keyBg = denum.Current.Key;
			// An end time of 0 or less means no expiry, so such entries are skipped.
			if (timeEnd > 0) {
				// The end time is cast to int for getRemainTime; a negative remainder means the
				// time has passed.
				int remainEvent = getRemainTime((int)timeEnd);
				if (remainEvent < 0) {
					RemoveEndtimeBackground(keyBg);
					needremovefrombglist.Add(keyBg);
				}
			}
		}
		
		// needremovefrombglist is a shared field, cleared after use so the next pass starts empty.
		if(needremovefrombglist.Count > 0)
		{
			for(int i=0;i < needremovefrombglist.Count;i++)
			{
				backgroundEndInfo.Remove(needremovefrombglist[i]);
			}
			needremovefrombglist.Clear();
		}
	}
	
	
	#endregion
	
	#region Pet
	public int Const_GetWearRequirePetID(int petType, int wearid)
	{
		// Searches the wear constants of the pet type for the wear id; -1 means no such wear or no
		// constants for that type.
		List<MsgPetWearConst> listwear = GetPetWearConstList (petType);
		if (listwear != null) {
			for (int i = 0; i < listwear.Count; i++) {
				if (listwear [i].Id == wearid) {
					return listwear [i].RequirePetId;
				}
			}
		}
		return -1;
	}
	
	public List<int> Const_GetListWearIdofPet(int petType, int petId)
	{
		List<MsgPetWearConst> listwear = GetPetWearConstList (petType);
		// Always returns a list, empty when the type has no constants or no wear requires petId.
		List<int> list = new List<int> ();
		if (listwear != null) {
			for (int i = 0; i < listwear.Count; i++) {
				if (listwear [i].RequirePetId == petId) {
					list.Add (listwear [i].Id);
				}
			}
		}
		return list;
	}
	
	public bool Pethouse_OwnerWearitem (int wearId) {
		// False when the pet house or its owned wear list is missing.
		if (Pets != null && Pets.OwnWear != null)
		{
			for (int i = 0; i < Pets.OwnWear.Count; i++)
			{
				if (Pets.OwnWear[i] == wearId)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public List<int> Pethouse_GetListWearItem () {
		if (Pets != null && Pets.OwnWear != null)
		{
			// Returns the live OwnWear list itself, so changes by the caller change the pet house;
			// null when there is none.
			return Pets.OwnWear;
		}
		return null;
	}
	
	public List<MsgPetWearItem> Const_GetListWearitemOfPet(int petType, int petId)
	{
		List<MsgPetWearConst> listwear = GetPetWearConstList (petType);
		// New MsgPetWearItem objects are built carrying only Id, one per wear that requires petId.
		List<MsgPetWearItem> list = new List<MsgPetWearItem> ();
		if (listwear != null) {
			for (int i = 0; i < listwear.Count; i++) {
				if (listwear [i].RequirePetId == petId) {
					MsgPetWearItem item = new MsgPetWearItem ();
					item.Id = listwear [i].Id;
					list.Add (item);
				}
			}
		}
		return list;
	}
	
	public MsgPetWearConst Const_GetPetWearInfo(int petType, int wearID )
	{
		// First wear constant with this id, or null.
		List<MsgPetWearConst> listwear = GetPetWearConstList (petType);
		if (listwear != null) {
			for (int i = 0; i < listwear.Count; i++) {
				if (listwear [i].Id == wearID) {
					return listwear [i];
				}
			}
		}
		return null;
	}
	
	public int PetHouse_GetWearnumInStore(int wearID)
	{
		// Returns 1 when the wear is in the store and 0 otherwise, not a count of copies.
		if (Pets != null && Pets.WearStore != null) {
			for (int i = 0; i < Pets.WearStore.Count; i++) {
				if (Pets.WearStore [i].Id == wearID) {
					return 1;
				}
			}
		}
		return 0;
	}
	
	public MsgPetWearInfo PetHouse_GetWearinforInStore(int wearID)
	{
		// The stored entry itself is returned, or null.
		if (Pets != null && Pets.WearStore != null) {
			for (int i = 0; i < Pets.WearStore.Count; i++) {
				if (Pets.WearStore [i].Id == wearID) {
					return Pets.WearStore [i];
				}
			}
		}
		return null;
	}
	
	public MsgPetWearInfo Pet_GetActivepetWearinfo()
	{
		// Pet type 0 is passed, as the other dog helpers in this file do.
		MsgPet pet = GetActivePet (0, false);
		
		if (pet != null) {
			return pet.Wear;
		}
		return null;
	}
	
	public MsgPetWearInfo Pet_GetPetWearinfo(int petId)
	{
		// Looks the pet up by id among the pets of type 0; null when not found.
		MsgPet pet = GetInfoPet(0, petId);
		
		if (pet != null) {
			return pet.Wear;
		}
		return null;
	}
	
	public MsgPetItemConst Const_GetListPetItem(int petType, int itemID)
	{
		// First item constant with this id, or null when none matches or the type has no
		// constants.
		List<MsgPetItemConst> listitem = GetPetItemConstList (petType);
		MsgPetItemConst item = null;
		if (listitem != null) {
			for (int i = 0; i < listitem.Count; i++) {
				if (listitem [i].Id == itemID) {
					item = listitem [i];
					break;
				}
			}
		}
		
		
		return item;
	}
	
	public List<MsgPetItemConst> Const_GetListPetItemFood(int petType)
	{
		List<MsgPetItemConst> listitem = GetPetItemConstList (petType);
		List<MsgPetItemConst> list = new List<MsgPetItemConst> ();
		if (listitem != null) {
			for (int i = 0; i < listitem.Count; i++) {
				MsgPetItemConst item = listitem [i];
				
				// Food is an item with SecPetFull above 0 whose SupportPetType lists the asked
				// type; the break stops the type scan once matched.
				if (item.SecPetFull > 0)
				{
					foreach (int type in item.SupportPetType)
					{
						if (type == petType)
						{
							list.Add (item);
							break;
						}
					}
				}
			}
		}
		
		return list;
	}
	
	public List<MsgPetItemConst> Const_GetListPetItemBath(int petType)
	{
		List<MsgPetItemConst> listitem = GetPetItemConstList (petType);
		List<MsgPetItemConst> list = new List<MsgPetItemConst> ();
		if (listitem != null) {
			for (int i = 0; i < listitem.Count; i++) {
				MsgPetItemConst item = listitem [i];
				
				// Bath items need only TidyGain above 0, with no SupportPetType check, unlike
				// food.
				if (item.TidyGain > 0)
				{
					list.Add (item);
				}
			}
		}
		
		return list;
	}
	
	public List<MsgPetItemConst> Const_GetListPetItemHappy(int petType)
	{
		List<MsgPetItemConst> listitem = GetPetItemConstList (petType);
		List<MsgPetItemConst> list = new List<MsgPetItemConst> ();
		if (listitem != null) {
			for (int i = 0; i < listitem.Count; i++) {
				MsgPetItemConst item = listitem [i];
				
				// Happy items need only HappyGain above 0, also without a SupportPetType check.
				if (item.HappyGain > 0)
				{
					list.Add (item);
				}
			}
		}
		
		return list;
	}
	
	public int WearStore_GetWearIndex(int Wearid)
	{
		// Position of the wear in the store, or -1 when absent.
		if (Pets != null && Pets.WearStore != null) {
			for (int i = 0; i < Pets.WearStore.Count; i++) {
				if (Pets.WearStore [i].Id == Wearid) {
					return i;
				}
			}
		}
		return -1;
	}
	
	public bool Const_IsPetItemSupport(int petType, int petItemId)
	{
		// Logs every call with both ids.
		Debug.Log ("petType:" + petType + " petItemId:" + petItemId);
		List<MsgPetItemConst> listitem = GetPetItemConstList (petType);
		List<MsgPetItemConst> list = new List<MsgPetItemConst> ();
		if (listitem != null) {
			for (int i = 0; i < listitem.Count; i++) {
				MsgPetItemConst item = listitem [i];
				
				// True only when an item with this id lists petType among its supported types.
				if (item.Id == petItemId)
				{
					foreach (int type in item.SupportPetType)
					{
						if (type == petType)
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	#endregion
	#region request send Pet wear
	public void Pet_sendRequestChangeWear(int petIndex, int petId, int wearIndex, int petType)
	{
		RequestPetChangeWear request = new RequestPetChangeWear ();
		request.PetIndex = petIndex;
		request.PetId = petId;
		request.WearIndex = wearIndex;
		request.PetType = petType;
		// The reply is read by Pet_handleChangeWear.
		sendRequest(CommandId.PET_CHANGE_WEAR, request);
	}

	void Pet_handleChangeWear(MemoryStream data)
	{
		ResponsePetChangeWear resp = ResponsePetChangeWear.Deserialize(data);
		// On success the pet house is replaced when present, and the play house handler is told;
		// failures are dropped.
		if (resp.Result == ResponseCode.SUCCESS) {
			if (resp.PetHouse != null) {
				Pets = resp.PetHouse;
			}
			if (DogPlayHouseHandler.instance != null) {
				DogPlayHouseHandler.instance.Wear_changeWearCallBack(resp);
			}
		}
	}

	public void Pet_sendRequestBuyWear(int wearID, MoneyType moneyType, int petIndex, int petId, int petType)
	{
		RequestPetBuyWear request = new RequestPetBuyWear();
		request.WearId = wearID;
		request.MoneyType = moneyType;
		request.PetIndex = petIndex;
		request.PetId = petId;
		request.PetType = petType;
		sendRequest(CommandId.PET_BUY_WEAR, request);
	}

	// a bought wear is put on at once (DogPlayHouseHandler.Wear_buyWearCallBack)
	void Pet_handleBuyWear(MemoryStream data)
	{
		ResponsePetBuyWear resp = ResponsePetBuyWear.Deserialize(data);
		if (resp.Result == ResponseCode.SUCCESS) {
			// The spend is taken off by money type with a fly effect; any other MoneyType leaves
			// both currencies unchanged.
			if (resp.MoneyType == MoneyType.USE_DIAMOND) {
				Global.SpamItem.SpamResource(resp.MoneyType, -(int)resp.SpendMoney, Vector3.zero);
				UpdateDiamond(-resp.SpendMoney, true);
			} else if (resp.MoneyType == MoneyType.USE_GOLD) {
				Global.SpamItem.SpamResource(resp.MoneyType, -(int)resp.SpendMoney, Vector3.zero);
				UpdateGold(-resp.SpendMoney, true);
			}
			// The pet house is replaced when the reply carries one, before the play house handler
			// gets the reply.
			if (resp.PetHouse != null) {
				Pets = resp.PetHouse;
			}
			if (DogPlayHouseHandler.instance != null) {
				DogPlayHouseHandler.instance.Wear_buyWearCallBack(resp);
			}
		}
	}
	#endregion
	#endregion

	#region pet getters
	public MsgUserPetHouse GetPetHouse(bool isFriend = false)
	{
		// The friend's pet house when isFriend, otherwise the user's own.
		return isFriend ? PetsFriend : Pets;
	}

	public void SetPetHouse(MsgUserPetHouse petHouse)
	{
		// A null house is ignored and the current one kept.
		if (petHouse != null)
		{
			Pets = petHouse;
		}
	}

	// the cats are PetCollection[0], the penguins PetCollection[1]
	public MsgPetCollection GetPetCollection(int petType, bool isFriend = false)
	{
		MsgUserPetHouse house = GetPetHouse(isFriend);
		// petType minus 1 indexes PetCollection; a petType of 0 or less, or one past the list,
		// gives null.
		int index = petType - 1;
		if (house == null || index < 0 || index >= house.PetCollection.Count)
		{
			return null;
		}
		return house.PetCollection[index];
	}

	List<MsgPet> GetPetList(int petType, bool isFriend)
	{
		// Dogs come from the house's own Pets list; other types from their collection.
		if (petType == PetType.PET_DOG)
		{
			MsgUserPetHouse house = GetPetHouse(isFriend);
			return house != null ? house.Pets : null;
		}
		MsgPetCollection collection = GetPetCollection(petType, isFriend);
		return collection != null ? collection.Pets : null;
	}

	public MsgPet GetPetWithIndex(int petType, bool isFriend = false, int index = 0)
	{
		List<MsgPet> pets = GetPetList(petType, isFriend);
		// Null for a missing list or an index outside it.
		if (pets == null || index < 0 || index >= pets.Count)
		{
			return null;
		}
		return pets[index];
	}

	// the dog in use is Pets[ActivePetIndex]; a cat or a penguin is the first of its collection
	public MsgPet GetActivePet(int petType, bool isFriend = false)
	{
		if (petType == PetType.PET_DOG)
		{
			MsgUserPetHouse house = GetPetHouse(isFriend);
			if (house == null || house.Pets.Count == 0)
			{
				return null;
			}
			// ActivePetIndex is clamped into range, e.g. 5 with 3 dogs gives index 2 and -1 gives
			// 0.
			return house.Pets[Mathf.Clamp(house.ActivePetIndex, 0, house.Pets.Count - 1)];
		}
		return GetPetWithIndex(petType, isFriend, 0);
	}

	public MsgPet GetInfoPet(int petType, int petID, bool isFriend = false)
	{
		List<MsgPet> pets = GetPetList(petType, isFriend);
		if (pets != null)
		{
			foreach (MsgPet pet in pets)
			{
				if (pet.Id == petID)
				{
					return pet;
				}
			}
		}
		return null;
	}

	// orActive: a pet that is not found stands for the pet in use (feeding always has one)
	public int getIndexOfPet(int petType, int petID, bool orActive = false)
	{
		// Always searches the user's own pets, never a friend's.
		List<MsgPet> pets = GetPetList(petType, false);
		if (pets != null)
		{
			for (int i = 0; i < pets.Count; i++)
			{
				if (pets[i].Id == petID)
				{
					return i;
				}
			}
		}
		if (orActive)
		{
			// For a dog this is Pets.ActivePetIndex as stored, without the clamp GetActivePet
			// applies.
			return petType == PetType.PET_DOG ? Pets.ActivePetIndex : 0;
		}
		return -1;
	}

	public bool IsUserHaveAPet(int petType, bool isFriend = false)
	{
		List<MsgPet> pets = GetPetList(petType, isFriend);
		if (pets == null || pets.Count == 0)
		{
			return false;
		}
		// A dog also needs its house Activated; other types need only a non-empty list.
		return petType != PetType.PET_DOG || GetPetHouse(isFriend).Activated;
	}

	public bool isGotDog(int dogID)
	{
		return GetInfoPet(0, dogID) != null;
	}

	public bool isUseThisDog(int dogID)
	{
		MsgPet dog = GetActivePet(0);
		return dog != null && dog.Id == dogID;
	}

	// makes the dog the one in use; returns its index
	public int SetUseThisDog(int dogID)
	{
		// An unknown dog leaves ActivePetIndex as it was, and that old index is returned.
		int index = getIndexOfPet(0, dogID);
		if (index >= 0)
		{
			Pets.ActivePetIndex = index;
		}
		return Pets.ActivePetIndex;
	}

	public bool isGotHouse(int houseID)
	{
		// True when the house id is in the user's HouseStore.
		return Pets.HouseStore.Contains(houseID);
	}

	// house in use for each pet type (dog, cat, penguin); 0 when none is set
	public int GetPetHouseID(int petType, bool isFriend = false)
	{
		MsgUserPetHouse house = GetPetHouse(isFriend);
		// HouseUsing is indexed by petType directly, unlike PetCollection, which is offset by one.
		if (house == null || petType < 0 || petType >= house.HouseUsing.Count)
		{
			return 0;
		}
		return house.HouseUsing[petType];
	}

	public void SetPetHouseID(int petType, int houseID)
	{
		// Pads HouseUsing with zeros up to petType, e.g. count 1 and petType 2 adds two zeros,
		// then index 2 is set.
		while (Pets.HouseUsing.Count <= petType)
		{
			Pets.HouseUsing.Add(0);
		}
		Pets.HouseUsing[petType] = houseID;
	}

	public long getPetHeartCount()
	{
		return Pets.Heart;
	}

	public void UpdateNumFoodbuy(int foodID, int buyGoldToday)
	{
		// Overwrites today's gold buy count for the food, adding the entry if missing.
		foodBuyGoldToday[foodID] = buyGoldToday;
	}

	public bool CanBuyFoodGold(int foodID)
	{
		MsgPetItemConst food = GetPetItemConst(foodID);
		int bought;
		// A food never recorded reads as 0 bought; an unknown food or a cap of 0 or less means no
		// limit. E.g. cap 3 with 3 bought gives false.
		foodBuyGoldToday.TryGetValue(foodID, out bought);
		return food == null || food.BuyGoldMaxDaily <= 0 || bought < food.BuyGoldMaxDaily;
	}

	public MsgBird GetUserBird(int birdID)
	{
		// First bird of the user with this id, or null.
		foreach (MsgBird bird in userBirds)
		{
			if (bird.BirdId == birdID)
			{
				return bird;
			}
		}
		return null;
	}
	#endregion

	#region pet auto
	public bool HasPetAuto()
	{
		return curPetAuto != null;
	}

	public MsgDecorautoConst GetAutoPet(int petAutoID)
	{
		MsgDecorautoConst decor;
		// Null when the id has no pet auto constant.
		dicDecoautoList.TryGetValue(petAutoID, out decor);
		return decor;
	}

	public int PetIndex(int petAutoID)
	{
		if (listPetAuto != null)
		{
			for (int i = 0; i < listPetAuto.Pets.Count; i++)
			{
				if (listPetAuto.Pets[i].Id == petAutoID)
				{
					return i;
				}
			}
		}
		return -1;
	}

	public bool PetIsHungry(int petAutoID)
	{
		int index = PetIndex(petAutoID);
		// Hungry when TimeFull is at or before server time; an unknown id is never hungry.
		return index >= 0 && listPetAuto.Pets[index].TimeFull <= getServerTimeLong();
	}

	// the background that brought this pet auto is gone: the pet auto goes with it
	void RemovePetautoId(int petAutoID)
	{
		int index = PetIndex(petAutoID);
		if (index >= 0)
		{
			// Removed from the list first, so the replacement below cannot pick the removed pet.
			listPetAuto.Pets.RemoveAt(index);
		}
		if (curPetAuto != null && curPetAuto.Id == petAutoID)
		{
			// If the removed one was current, the first remaining pet auto takes over; with none
			// left, AutoBehavior disables the pet.
			curPetAuto = listPetAuto != null && listPetAuto.Pets.Count > 0 ? listPetAuto.Pets[0] : null;
			if (curPetAuto == null && AutoBehavior._instance != null)
			{
				AutoBehavior._instance.DisablePet();
			}
		}
	}
	#endregion

	#region backgrounds
	// the background in use in each garden (gardens count from 1)
	public int GetBackgroundGardenUse(int gardenID)
	{
		// Garden ids count from 1 into a 0-based list; an out-of-range garden or a stored value of
		// 0 or less gives background 1. E.g. list [3, 0] and garden 2 gives 1.
		if (gardenID >= 1 && gardenID <= lstBackgroundUsing.Count && lstBackgroundUsing[gardenID - 1] > 0)
		{
			return lstBackgroundUsing[gardenID - 1];
		}
		return 1;
	}

	public Dictionary<int, long> GetListBackgroundEndTimeInfo()
	{
		// The live dictionary is returned, so a caller's changes affect the expiry pass.
		return backgroundEndInfo;
	}
	#endregion
}
