/*
 * Builds the protocol requests for garden slots, pots and pot combos, garden selection,
 * achievements, trophies, daily quests, orders and constants. Each request goes out through
 * sendRequest with a CommandId. A matching handler deserializes the reply MemoryStream and applies
 * it to local item counts, the HUD and the garden or UI singletons. Garden requests carry
 * CurrentGardenId at send time, and most failed single-slot actions re-request that slot so the
 * client view matches the server again. Some fields link a send to its handler:
 * deliveringOrderIndex for order rewards, isWaitingUpgradeRequestResponse for pot upgrades, and
 * infoChangePot for the level-up pot change.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Farm;

public partial class UserData : MonoBehaviour 
{
	/// <summary>
	/// Sends one invitation message that covers every friend id in snsIDs, tagged with the given
	/// action and optional item list; the per-friend results come back in responseSendMails.
	/// </summary>
	public void requestSendMails(List<AccountType> snsTypes, List<string> snsIDs, string message,string oathCode, ActionType action, List<MsgItem> listItems = null)
	{
		SendInvitationMail invitation = new SendInvitationMail();
		invitation.AccountType = snsTypes;
		invitation.FriendSnsId = snsIDs;
		invitation.UserId = this.userGameID;
		Utils.debug("requestSendMails");
		Utils.debug("action:"+action);
		Utils.debug("UserId:"+this.userGameID);
		foreach (var i in snsTypes){
			Utils.debug("t : "+i);
		}
		foreach (var i in snsIDs){
			Utils.debug("id : " + i);
		}
		// The sender's own SNS id depends only on the first entry of snsTypes: ZALO takes
		// Zalo.s_UserID, FACEBOOK takes FBManager.s_UserID, and any other type leaves UserSnsId
		// unset, even if later entries differ.
		if (snsTypes != null && snsTypes.Count > 0)
		{
			if (snsTypes[0] == AccountType.ZALO)
			{
				invitation.UserSnsId = Zalo.s_UserID;
			}
			else if (snsTypes[0] == AccountType.FACEBOOK)
			{
				invitation.UserSnsId = FBManager.s_UserID;
			}
		}
		invitation.Action = action;
		invitation.ItemList = listItems;
		sendRequest<SendInvitationMail>(CommandId.MAIL_INVITE_GAME, invitation);
	}
	
	/// <summary>
	/// Pairs Result[i] with FriendSnsId[i] up to the shorter list. For example, 3 results and 2 ids
	/// check only indices 0 and 1. A failed invite is only written to the debug log with the
	/// localized "cannot_invite" text; the player is not shown anything.
	/// </summary>
	private void responseSendMails(MemoryStream data)
	{
		SendInvitationMail response = SendInvitationMail.Deserialize(data);
		Utils.debug("response.Result "+response.Result);
		Utils.debug("response.FriendSnsId "+response.FriendSnsId);
		for (int i = 0; i < Mathf.Min(response.Result.Count, response.FriendSnsId.Count); ++i)
		{
			if (response.Result[i] != ResponseCode.SUCCESS)
			{
				Utils.debug(ResourceManager.getText("cannot_invite", Languages.Package.INGAME).Replace("<name>", response.FriendSnsId[i]));
			}
		}
	}
	
	/// <summary>
	/// Records the request time and clears the loaded flag; handleConstFriendsRequest resets the
	/// time to 0 and sets the flag, so a non-zero time means a reply is still pending. An empty
	/// SendInvitationMail is sent under QUICK_BUY_LIST.
	/// </summary>
	public void requestConstFriendsRequest()
	{
		lastRequestConstFriendRequestTime = Time.time;
		s_isConstFriendRequestLoaded = false;
		SendInvitationMail request = new SendInvitationMail();
		sendRequest<SendInvitationMail>(CommandId.QUICK_BUY_LIST, request);
	}

	/// <summary>
	/// The reply is read as ResponseQuickBuyConst, and its PriceList replaces the quick-buy prices
	/// on SNSFriendInfo.instance.
	/// </summary>
	private void handleConstFriendsRequest(MemoryStream data)
	{
		lastRequestConstFriendRequestTime = 0f;
		s_isConstFriendRequestLoaded = true;
		ResponseQuickBuyConst response = ResponseQuickBuyConst.Deserialize(data);
		SNSFriendInfo.instance.quickBuyInfo = response.PriceList;
	}
	
	/// <summary>
	/// Server push that some garden slots changed. While the player is in the pet house or the
	/// birds bank panel is shown, nothing is loaded; only isRequestUpdateLog is set, for
	/// GohomeRequestUpdateLog to pick up.
	/// </summary>
	private void handleNotifyGarden(MemoryStream data)
	{
		ResponseGardenSlotUpdatedNotify response = ResponseGardenSlotUpdatedNotify.Deserialize(data);
		if(response.UpdateSlotIds != null && response.UpdateSlotIds.Count > 0)
        {
            if (s_isInPetHouse || (BirdsBankHandler.instance != null && BirdsBankHandler.instance.isShow))
            {
                isRequestUpdateLog = true;
            }
            else
            {
                // Cancelling before Invoke makes the diary sync a debounce: a burst of
                // notifications leads to a single sync 5 s after the last one.
                requestGardenSlotInfo(response.UpdateSlotIds);
                if (IsInvoking("send_UpdateLogNew"))
                {
                    CancelInvoke("send_UpdateLogNew");
                }
                Invoke("send_UpdateLogNew", 5);
            }
        }
	}
    /// <summary>
    /// Drops a pending diary sync scheduled by handleNotifyGarden or GohomeRequestUpdateLog; slot
    /// reloads already sent are not affected.
    /// </summary>
    public void StopRequestUpdatePotNotify()
    {
        if (IsInvoking("send_UpdateLogNew")) CancelInvoke("send_UpdateLogNew");
    }
    /// <summary>
    /// When a notification was deferred, schedules the diary sync 1 s later. Only a bool was kept,
    /// so the deferred slot ids are not reloaded here. The flag is cleared in every case.
    /// </summary>
    public void GohomeRequestUpdateLog()
    {
        if (isRequestUpdateLog)
        {
            if (IsInvoking("send_UpdateLogNew"))
            {
                CancelInvoke("send_UpdateLogNew");
            }
            Invoke("send_UpdateLogNew", 1);
        }
        isRequestUpdateLog = false;
    }
	/// <summary>
	/// Called only by name through Invoke, IsInvoking and CancelInvoke, so renaming it silently
	/// breaks those string calls.
	/// </summary>
	void send_UpdateLogNew()
	{
		send_SyncDataOne(Farm.DataType.DATA_TYPE_DIARY);
	}
	/// <summary>
	/// Wraps one slot index in a one-element list so that all slot reloads go through the list
	/// overload.
	/// </summary>
	private void requestGardenSlotInfo(int slotIndex)
	{
		List<int> listIDs = new List<int>();
		listIDs.Add(slotIndex);
		requestGardenSlotInfo(listIDs);
	}
	
	private void requestGardenSlotInfo(List<int> listIDs)
	{
		RequestLoadGardenSlot request = new RequestLoadGardenSlot();
		request.SlotIds = listIDs;
        request.GardenId = this.CurrentGardenId;
		sendRequest<RequestLoadGardenSlot>(CommandId.LOAD_GARDEN_SLOT, request);
	}
	
	/// <summary>
	/// The reply's slots are handed as a whole to GardenManager.LoadSlots, which is the path every
	/// requestGardenSlotInfo resync ends in.
	/// </summary>
	private void responseGardenSlotInfo(MemoryStream data)
	{
		ResponseLoadGardenSlot response = ResponseLoadGardenSlot.Deserialize(data);
		GardenManager.instance.LoadSlots(response.Slots);
	} 

	public void GetGardenInfo(int gardenID)
	{
		RequestLoadDataGarden request = new RequestLoadDataGarden();
		request.GardenId = gardenID;
		sendRequest<RequestLoadDataGarden>(CommandId.LOAD_DATA_GARDEN, request);
	}

	/// <summary>
	/// Slots are applied one by one, and only when the result is SUCCESS, Garden is present and a
	/// GardenManager instance exists; otherwise the reply is dropped without notice.
	/// </summary>
	private void HandleGardenInfo(MemoryStream data)
	{
		ResponseLoadDataGarden response = ResponseLoadDataGarden.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS && response.Garden != null && GardenManager.instance != null)
		{
			foreach (MsgGardenSlot slot in response.Garden.Slots)
			{
				GardenManager.instance.SetSlotData(slot);
			}
		}
	}
	
	public bool isGetThisAchievement(int AchievementID)
	{
		return false;
	}
	/// <summary>
	/// Loads only the achievement quest type. The reply uses the same QUEST_LOAD command as every
	/// other quest load and reaches handle_getListRecievedAchievement through handleQuestInfo.
	/// </summary>
	public void send_getListRecievedAchievement()
	{
		RequestQuestLoad request = new RequestQuestLoad();
		List<QuestType> questTypes = new List<QuestType>();
		questTypes.Add(QuestType.QUEST_ACHIEVEMENT);
		request.QuestTypes = questTypes; 
		sendRequest<RequestQuestLoad>(CommandId.QUEST_LOAD, request);
	}
	/// <summary>
	/// Replaces the cached achievement list, refreshes the trophy reward badge, and rebuilds the
	/// achievement panel only if it is open.
	/// </summary>
	public void handle_getListRecievedAchievement(Farm.ResponseQuestLoad response)
	{
		this.isLoadedAchievementQuest = true;
		listAchievement = response.Quest.Achievements;
		
		UITrophyControl.checkHaveRewardNotify();
		if (Global.UImanager.achievement.isShow)
		{
			Global.UImanager.achievement.init();
		}
	}
	public void send_getAchievementBonus(int id)
	{
		RequestQuestGetBonus teacher = new RequestQuestGetBonus();
		 
		teacher.Type = QuestType.QUEST_ACHIEVEMENT;
		teacher.Index = id;
		sendRequest<RequestQuestGetBonus>(CommandId.QUEST_GET_BONUS, teacher);
	}
	/// <summary>
	/// On success the bonus is added to inventory. When the server sends ProgressNext, only that
	/// achievement is refreshed in the open panel; without it, the full achievement list is
	/// reloaded. A failed result changes nothing.
	/// </summary>
	void handle_getAchievementBonus(ResponseQuestGetBonus response)
	{
		Utils.debug("handle_getAchievementBonus");
		if(response.Result == ResponseCode.SUCCESS)
		{
			updateItemAmount(response.Bonus, true);
			refreshHUD();
			if(response.ProgressNext != null)
			{
                Global.UImanager.achievement.refresh(response.ProgressNext);
                UITrophyControl.checkHaveRewardNotify();
			}
			else
			{
				send_getListRecievedAchievement();
				return;
			}
		}
		else
		{
			return;
		}
	}
	/// <summary>
	/// Received trophy ids are stored with an offset of 7000, the same offset send_getTrophyBonus
	/// adds. For example, trophyID 3 checks for 7003. It returns false until the trophy list has
	/// been loaded.
	/// </summary>
	public bool isGetThisTrophy(int trophyID)
	{
		return listReceivedTrophy != null && listReceivedTrophy.Contains(7000 + trophyID);
	}
	public void send_getListRecievedTrophy()
	{
		RequestQuestLoad request = new RequestQuestLoad();
		List<QuestType> questTypes = new List<QuestType>();
		questTypes.Add(QuestType.QUEST_TROPHY_LEVEL);
		request.QuestTypes = questTypes;
		sendRequest<RequestQuestLoad>(CommandId.QUEST_LOAD, request);
	}
	public void handle_getListRecievedTrophy(Farm.ResponseQuestLoad response)
	{
		this.isLoadedTrophyQuest = true;
		// Copies TrophyReceived into a new list, so later changes to the response do not touch the
		// cache.
		listReceivedTrophy = new List<int>(response.Quest.TrophyReceived);
		UITrophyControl.checkHaveRewardNotify();
	}
	public void send_getTrophyBonus(int trophyID)
	{
		RequestTrophyBonus request = new RequestTrophyBonus();
		request.TrophyId = 7000 + trophyID;
		sendRequest<RequestTrophyBonus>(CommandId.GET_TROPHY_BONUS, request);
	}
	/// <summary>
	/// On success the leaderboard panel applies the reward; on failure a "fail" notice is shown and
	/// the trophy list is reloaded to resync.
	/// </summary>
	void handle_getTrophyBonus(MemoryStream data)
	{
		ResponseTrophyBonus response = ResponseTrophyBonus.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			Global.UImanager.leaderboard.callBackFarmGetTrophy(response);
		}
		else
		{
			NotifyController.print(ResourceManager.getText("fail", Languages.Package.INGAME));
			send_getListRecievedTrophy();
		}
	}
	/// <summary>
	/// Plants plantID in slotID and pays with moneyType; the reply is handled in handleGardening
	/// under PLANT_START.
	/// </summary>
	public void gardeningSeeding(int slotID, int plantID, MoneyType moneyType)
	{
		RequestPlantStart request = new RequestPlantStart();
		request.SlotId = slotID;
		request.PlantId = plantID;
		request.MoneyType = moneyType;
        request.GardenId = this.CurrentGardenId;

		sendRequest<RequestPlantStart>(CommandId.PLANT_START, request);
	}
	
	public void gardeningWatering(int slotID)
	{
		RequestPlantWater request = new RequestPlantWater();
		request.SlotId = slotID;
        request.GardenId = this.CurrentGardenId;

		sendRequest<RequestPlantWater>(CommandId.PLANT_WATER, request);
	}
	
	public void gardeningPickLadybug(int slotID)
	{
		RequestPlantCollectBug request = new RequestPlantCollectBug();
		request.SlotId = slotID;
        request.GardenId = this.CurrentGardenId;

		sendRequest<RequestPlantCollectBug>(CommandId.PLANT_COLLECT_BUG, request);
	}
	
	/// <summary>
	/// sType is sent as the request's SpayType field.
	/// </summary>
	public void gardeningPickWorm(int slotID, int sType)
	{
		RequestPlantSprayPest request = new RequestPlantSprayPest();
		request.SlotId = slotID;
		request.SpayType = sType;
        request.GardenId = this.CurrentGardenId;

		sendRequest<RequestPlantSprayPest>(CommandId.PLANT_SPRAY_PEST, request);
	}
	
	/// <summary>
	/// amount defaults to 1 and is sent as DropCoinAmount.
	/// </summary>
	public void gardeningPickCoin(int slotID, int amount = 1)
	{
		RequestPlantCollectGold request = new RequestPlantCollectGold();
		request.SlotId = slotID;
		request.DropCoinAmount = amount;
        request.GardenId = this.CurrentGardenId;

		sendRequest<RequestPlantCollectGold>(CommandId.PLANT_COLLECT_GOLD, request);
	}
	
	public void gardeningFertilizing(int slotID, int fType)
	{
		RequestPlantFertilize request = new RequestPlantFertilize();
		request.SlotId = slotID;
		request.FertilizeType = fType;
        request.GardenId = this.CurrentGardenId;

		sendRequest<RequestPlantFertilize>(CommandId.PLANT_FERTILIZE, request);
	}
	
	/// <summary>
	/// Removes the plant from the slot; mType defaults to MoneyType.FREE.
	/// </summary>
	public void gardeningRemove(int slotID, MoneyType mType = MoneyType.FREE)
	{
		RequestPlantCancel request = new RequestPlantCancel();
		request.SlotId = slotID;
		request.MoneyType = mType;
        request.GardenId = this.CurrentGardenId;
		
		sendRequest<RequestPlantCancel>(CommandId.PLANT_CANCEL, request);
	}
	
	public void gardeningHarvest(int slotID)
	{
		RequestPlantHarvest request = new RequestPlantHarvest();
		request.SlotId = slotID;
        request.GardenId = this.CurrentGardenId;

		sendRequest<RequestPlantHarvest>(CommandId.PLANT_HARVEST, request);
	}
	
	/// <summary>
	/// Unlocks a garden slot, paid with mType. The cost is deducted only when the reply arrives, in
	/// the UNLOCK_GARDEN_SLOT case.
	/// </summary>
	public void gardeningOpenSlot(int slotID, MoneyType mType)
	{		
		RequestUnlockGardenSlot request = new RequestUnlockGardenSlot();
		request.SlotId = slotID;
		request.MoneyType = mType;
        request.GardenId = this.CurrentGardenId;
		
		sendRequest<RequestUnlockGardenSlot>(CommandId.UNLOCK_GARDEN_SLOT, request);	
	}
	
	/// <summary>
	/// Handles the replies to all single-slot garden actions, switching on the command id; ids not
	/// listed are ignored. On failure, unlock shows a "fail" notice and every other case reloads
	/// response.SlotId from the server.
	/// </summary>
	private void handleGardening(int commandID, MemoryStream data)
	{
        Utils.debug("handleGardening " + commandID);
		switch((CommandId)commandID)
		{
		case CommandId.UNLOCK_GARDEN_SLOT:
		{
			ResponseUnlockGardenSlot response = ResponseUnlockGardenSlot.Deserialize(data);
			if (response.Result == ResponseCode.SUCCESS)
			{
				// Calc & update Diamond
				if(response.MoneyType==MoneyType.USE_DIAMOND){
					// PaidAmount is subtracted from category 3 for diamond payments and from
					// category 2 for gold; any other money type deducts nothing.
					updateItemAmount(3, 0, -(int)response.PaidAmount,true);
				}else if(response.MoneyType==MoneyType.USE_GOLD){
					updateItemAmount(2, 0, -(int)response.PaidAmount,true);
				}
				refreshHUD();
				GardenManager.instance.IncreaseUnlockSlot();
				GardenManager.LoadSlot(response.UnlockedSlot);
                // After the unlocked slot is loaded, the slot at the next position is reloaded
                // too. For example, unlocking Pos 4 also reloads 5.
                GardenManager.ReloadSlot(response.UnlockedSlot.Pos + 1);
			}
            else
            {
                NotifyController.print(ResourceManager.getText("fail", Languages.Package.INGAME));
            }
            break;
		}
		case CommandId.PLANT_START:
		{
			// Uses the Deserialize overload that fills an instance created beforehand; the
			// following cases do the same.
			ResponsePlantStart response = new ResponsePlantStart();
			ResponsePlantStart.Deserialize(data, response);
			if (response.Result == ResponseCode.SUCCESS) // Planting successful
			{
				GardenManager.LoadSlot(response.UpdateSlot);
            }
            else
            {
                requestGardenSlotInfo(response.SlotId);
            }
            break;
		}
		case CommandId.PLANT_WATER:
		{
			ResponsePlantWater response = new ResponsePlantWater();
			ResponsePlantWater.Deserialize(data, response);
			if (response.Result == ResponseCode.SUCCESS) // Watering successful
			{
				// The slot is updated first, then the bonus is spawned at the slot's screen
				// position and added to inventory.
				GardenManager.Water(response.UpdateSlot);
                Vector3 imageLocation = GardenManager.GetSlotPosition(response.SlotId);
				Global.SpamItem.SpamResource(response.Bonus, imageLocation);
				updateItemAmount(response.Bonus, true);
				refreshHUD();
            }
            else
            {
                requestGardenSlotInfo(response.SlotId);
            }
            break;
		}
		case CommandId.PLANT_COLLECT_BUG:
		{
			ResponsePlantCollectBug response = new ResponsePlantCollectBug();
			ResponsePlantCollectBug.Deserialize(data, response);
			if (response.Result == ResponseCode.SUCCESS)
			{
				GardenManager.CollectBug(response.SlotId);
                Vector3 imageLocation = GardenManager.GetSlotPosition(response.SlotId);
				Global.SpamItem.SpamResource(response.CollectedBugs, imageLocation);
				updateItemAmount(response.CollectedBugs, true);
				refreshHUD();
            }
            else
            {
                requestGardenSlotInfo(response.SlotId);
            }
            break;
		}
		case CommandId.PLANT_SPRAY_PEST:
		{
			ResponsePlantSprayPest response = new ResponsePlantSprayPest();
			ResponsePlantSprayPest.Deserialize(data, response);
			if (response.Result == ResponseCode.SUCCESS)
			{
				Vector3 imageLocation = GardenManager.GetSlotPosition(response.SlotId);
				Global.SpamItem.SpamResource(response.Bonus, imageLocation);
				updateItemAmount(response.Bonus, true);
				refreshHUD();
				GardenManager.SprayPest(response.SlotId, response.Slot);
				if(response.EventItem != null)
				{
					// Event items are spawned after the normal bonus animation. For example, 3
					// bonus items give 3 * 0.5 + 0.2 = 1.7 s; with no bonus items the delay is 0.
					float eventDelay = 0f;
					if (response.Bonus != null && response.Bonus.Count > 0)
					{
						eventDelay = response.Bonus.Count * 0.5f + 0.2f;
					}
					Global.SpamItem.SpamResource(response.EventItem, imageLocation, eventDelay);
					foreach(Farm.MsgItem item in response.EventItem)
					{
						// Event items are counted through EventCollectController and are not
						// passed to updateItemAmount.
						EventCollectController.instance.IncreaseEventItem(item.Type, (int)item.Amount);
					}
				
				}
            }
            else
            {
                requestGardenSlotInfo(response.SlotId);
            }
            break;
		}
		case CommandId.PLANT_FERTILIZE:
		{
			ResponsePlantFertilize response = new ResponsePlantFertilize();
			ResponsePlantFertilize.Deserialize(data, response);
			if (response.Result == ResponseCode.SUCCESS)
            {
                Vector3 imageLocation = GardenManager.GetSlotPosition(response.SlotId);
				Global.SpamItem.SpamResource(response.Bonus, imageLocation);
				updateItemAmount(response.Bonus, true);
				refreshHUD();
				GardenManager.Fert(response.SlotId, response.Slot);
            }
            else
            {
                requestGardenSlotInfo(response.SlotId);
            }
            break;
		}
		case CommandId.PLANT_HARVEST:
		{
			ResponsePlantHarvest response = new ResponsePlantHarvest();
			ResponsePlantHarvest.Deserialize(data, response);
			if (response.Result == ResponseCode.SUCCESS)
			{
				Vector3 imageLocation = GardenManager.GetSlotPosition(response.SlotId);
				// GainItems is added to inventory before MixSeed is appended to it. The appended
				// list is used only for the spawn animation, and MixSeed is added on its own, so
				// each seed is counted once.
				updateItemAmount(response.GainItems, true);
                response.GainItems.AddRange(response.MixSeed);
				Global.SpamItem.SpamResource(response.GainItems, imageLocation);
				updateItemAmount(response.MixSeed, true);
				refreshHUD();
				if(response.EventItem != null)
				{
					float eventDelay = 0f;
					if (response.GainItems != null && response.GainItems.Count > 0)
					{
						// Counts GainItems after the mix seeds were appended. For example, 2
						// gained items and 1 mix seed give 1.7 s.
						eventDelay = response.GainItems.Count * 0.5f + 0.2f;
					}
					Global.SpamItem.SpamResource(response.EventItem, imageLocation, eventDelay);
					foreach(Farm.MsgItem item in response.EventItem)
					{
						EventCollectController.instance.IncreaseEventItem(item.Type, (int)item.Amount);
					}
				
				}
            }
            else
            {
                requestGardenSlotInfo(response.SlotId);
            }
            break;
		}
		case CommandId.PLANT_CANCEL:
		{
			ResponsePlantCancel response = new ResponsePlantCancel();
			ResponsePlantCancel.Deserialize(data, response);
			if (response.Result == ResponseCode.SUCCESS)
			{
				GardenManager.LoadSlot(response.Slot);
            }
            else
            {
                requestGardenSlotInfo(response.SlotId);
            }
            break;
		}
		case CommandId.PLANT_COLLECT_GOLD:
		{
			ResponsePlantCollectGold response = new ResponsePlantCollectGold();
			ResponsePlantCollectGold.Deserialize(data, response);
			if (response.Result == ResponseCode.SUCCESS)
			{
				// Collected gold is added to category 2 before the slot's coin stack is redrawn
				// from response.Slot.
				updateItemAmount(2, 0, (int)response.CollectedGold, true);
				refreshHUD();
				GardenManager.LoadCoinStack(response.Slot);
            }
            else
            {
                requestGardenSlotInfo(response.SlotId);
            }
            break;
		}
		}
	}

	public void SendRequestPlantCollectGoldsMultiSlots(RequestPlantCollectGoldsMultiSlots request)
	{
		sendRequest<RequestPlantCollectGoldsMultiSlots>(CommandId.PLANT_COLLECT_GOLD_MULTI_SLOT, request);
	}

	/// <summary>
	/// The drag-collect handler gets the reply only if it exists. Every slot listed in
	/// response.Slots is then reloaded in one request, whatever the result.
	/// </summary>
	private void HandleResponsePlantCollectGoldsMultiSlots(MemoryStream data)
	{
		ResponsePlantCollectGoldsMultiSlots response = ResponsePlantCollectGoldsMultiSlots.Deserialize(data);
		if (DragCollectingGoldHandler.GetInstance() != null)
		{
			DragCollectingGoldHandler.GetInstance().HandleResponse(response);
		}
		if (response.Slots.Count > 0)
		{
			requestGardenSlotInfo(response.Slots);
		}
	}

	public void sendRequestPlantMix(int slotFromID, int slotToID, int mixItem)
	{
		RequestPlantMix request = new RequestPlantMix();
		request.SlotFromId = slotFromID;
		request.SlotToId = slotToID;
		request.MixItem = mixItem;
		request.GardenId = this.CurrentGardenId;

		sendRequest<RequestPlantMix>(CommandId.PLANT_MIX, request);
	}

	/// <summary>
	/// On success one item of MixItem in category 13 is consumed. The target slot's handler
	/// receives the reply in either case, so it can react to a failed mix as well.
	/// </summary>
	private void handleRequestPlantMix(MemoryStream data)
	{
		ResponsePlantMix response = ResponsePlantMix.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			updateItemAmount(13, response.MixItem, -1, true);
			refreshHUD();
		}
		SlotHandler slot = GardenManager.instance.GetSlotHandler(response.SlotToId);
		if (slot != null)
		{
			slot.mixRespone(response);
		}
	}

	/// <summary>
	/// Moves or buys a pot between slots. requestChangePot uses the same POT_MOVE command but
	/// leaves BuyPot and BuyType at their message defaults.
	/// </summary>
	public void requestBuyPot(int from, int to, int potID, bool buyPot, MoneyType mType)
	{
		RequestPotMove request = new RequestPotMove();
		request.SlotIdFrom = from;
		request.SlotIdTo = to;
		request.PotId = potID;
		request.BuyPot = buyPot;
		request.BuyType = mType;
        request.GardenId = this.CurrentGardenId;

		sendRequest<RequestPotMove>(CommandId.POT_MOVE, request);
	}
	
	public void requestChangePot(int from, int to, int potIDFrom)
	{
		RequestPotMove request = new RequestPotMove();
		request.SlotIdFrom = from;
		request.SlotIdTo = to;
		request.PotId = potIDFrom;
        request.GardenId = this.CurrentGardenId;

		sendRequest<RequestPotMove>(CommandId.POT_MOVE, request);
	}
		
	/// <summary>
	/// Pot counts are set to absolute values from the server, not adjusted. The pot now in SlotTo
	/// gets PotAmountFromAfter. When SlotFrom is present, its pot gets PotAmountToAfter and that
	/// slot is reloaded as well.
	/// </summary>
	private void handleChangePot(MemoryStream data)
	{
		ResponsePotMove response = new ResponsePotMove();
		ResponsePotMove.Deserialize(data, response);
		if (response.Result == ResponseCode.SUCCESS)
		{
			setItemAmount(5, 
				response.SlotTo.Pot.Id, 
				response.PotAmountFromAfter,
				false);
			
			GardenManager.LoadSlot(response.SlotTo);
			if (response.SlotFrom != null)
			{
				setItemAmount(5, 
					response.SlotFrom.Pot.Id, 
					response.PotAmountToAfter,
					false);

				GardenManager.LoadSlot(response.SlotFrom);
			}
			// The pot combo is updated and its effect checked after both slots have been loaded.
			userGarden.PotCombo = response.PotCombo;
		    GardenManager.instance.CheckPotComboEffect();
        }
	}

	/// <summary>
	/// Release the lock to can send upgrading request again
	/// shal faster than wating for response from server 
	/// </summary>
	private void releaseUpgradePotLock()
	{
		// Also run by name 5 s after requestUpgradePot, so a reply that never arrives cannot keep
		// upgrades blocked.
		isWaitingUpgradeRequestResponse = false;
	}
	/// <summary>
	/// Must wait for response to call this api again 
	/// </summary>
	/// <param name="slotID"></param>
	/// <param name="potID"></param>
	/// <param name="mType"></param>
	/// <param name="upgradeExtra"></param>
	public void requestUpgradePot(int slotID, int potID, int userClover, int userPaper, MoneyType mType = MoneyType.USE_GOLD, bool upgradeExtra = false, bool buyThePot = false)
	{
		// A call made while an earlier upgrade is pending is dropped silently, not queued. The
		// lock ends when handleUpgradePot runs or the 5 s timer fires, whichever comes first.
		if (!isWaitingUpgradeRequestResponse)
		{
			isWaitingUpgradeRequestResponse = true;
			Invoke("releaseUpgradePotLock", 5);
			RequestPotUpgrade request = new RequestPotUpgrade();
			request.SlotId = slotID;
			request.PotId = potID;
			request.MoneyType = mType;
			request.UpgradeExtra = upgradeExtra;
			// userClover is sent as UseClover, userPaper as UseLuckyCharm, and buyThePot as
			// UpgradeDiamondOneClick.
			request.UseClover = userClover;
			request.UseLuckyCharm = userPaper;
            request.GardenId = this.CurrentGardenId;
			request.UpgradeDiamondOneClick = buyThePot;
			sendRequest<RequestPotUpgrade>(CommandId.POT_UPGRADE, request);
		}
	}
	
	private void handleUpgradePot(MemoryStream data)
	{
		ResponsePotUpgrade response = new ResponsePotUpgrade();
		ResponsePotUpgrade.Deserialize(data, response);
		if (response.Result == ResponseCode.SUCCESS)
		{
            userGarden.PotCombo = response.PotCombo;
            GardenManager.instance.CheckPotComboEffect();
            UpdateBasisPointNextUpgrade(response.Storage.BonusSuccessBasispointNextUpgrade);
            Global.upgradePotPanelHandler.StartEffect(response);
		}
		// The lock is released and the timer cancelled for any result, so a failed upgrade can be
		// retried right away.
		isWaitingUpgradeRequestResponse = false;
		if (IsInvoking("releaseUpgradePotLock"))
		{
			CancelInvoke("releaseUpgradePotLock");
		}
		
	}
	
	public void ComboPot_UpdateSend(int comboID)
	{
		RequestPotUpdateCombo request = new RequestPotUpdateCombo();
		request.ComboId = comboID;
		request.GardenId = this.CurrentGardenId;

		sendRequest<RequestPotUpdateCombo>(CommandId.POT_UPDATE_COMBO, request);
	}

	/// <summary>
	/// On success the combo state and effect are refreshed, and the hint panel rechecks its status
	/// if it exists; on failure only a "fail" notice is shown.
	/// </summary>
	private void ComboPot_UpdateHandle(MemoryStream data)
	{
		ResponsePotUpdateCombo response = ResponsePotUpdateCombo.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			userGarden.PotCombo = response.PotCombo;
			GardenManager.instance.CheckPotComboEffect();
			if (ComboHintControl.instance != null)
			{
				ComboHintControl.instance.UpdateStatusCheck();
			}
		}
		else
		{
			NotifyController.print(ResourceManager.getText("fail", Languages.Package.INGAME));
		}
	}

	/// <summary>
	/// Returns every requirement entry whose ComboId matches. The list is empty when the
	/// requirement table is not loaded or nothing matches.
	/// </summary>
	public List<MsgPotComboRequirement> Combo_GetComboRequireMent(int comboID)
	{
		List<MsgPotComboRequirement> list = new List<MsgPotComboRequirement>();
		if (potComboRequirement != null)
		{
			foreach (MsgPotComboRequirement requirement in potComboRequirement.Items)
			{
				if (requirement.ComboId == comboID)
				{
					list.Add(requirement);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the Effect of the first combo constant with a matching Id, or 0 when the table is
	/// missing or has no such combo.
	/// </summary>
	public int Combo_GetcurEffect(int comboID)
	{
		if (potCombo != null)
		{
			foreach (MsgPotComboConst combo in potCombo.Items)
			{
				if (combo.Id == comboID)
				{
					return combo.Effect;
				}
			}
		}
		return 0;
	}

	public bool ComboPot_hasEffect(int comboID)
	{
		return ComboPot_IsEffectReady(comboID, false);
	}

	public bool ComboPot_FriendhasEffect(int comboID)
	{
		return ComboPot_IsEffectReady(comboID, true);
	}

	// the effect needs EffectRequire: Key = pot id, Value = pots of that id in the garden
	bool ComboPot_IsEffectReady(int comboID, bool friendGarden)
	{
		// A combo with no positive effect is never active. With a positive effect and no
		// requirement entries, it is active.
		if (Combo_GetcurEffect(comboID) <= 0)
		{
			return false;
		}
		foreach (MsgPotComboRequirement requirement in Combo_GetComboRequireMent(comboID))
		{
			foreach (MsgIntMapEntry entry in requirement.EffectRequire)
			{
				int potCount = friendGarden ? GardenManager.instance.GetNumPotinFriendGarden(entry.Key) : GardenManager.instance.GetNumPotinGarden(entry.Key);
				// Every entry must be met. For example, an entry with Key 12 and Value 3 fails
				// when the garden holds 2 pots of id 12.
				if (potCount < entry.Value)
				{
					return false;
				}
			}
		}
		return true;
	}

	//////////////// Level up: change pot ////////////////
	public void sendRequestLevelUpChangePotShow()
	{
		RequestLevelUpShowPot request = new RequestLevelUpShowPot();
		sendRequest<RequestLevelUpShowPot>(CommandId.LEVELUP_SHOW_POT, request);
	}

	/// <summary>
	/// Caches the offered pot change in infoChangePot. The offer appears on the level-up panel when
	/// that panel is open, otherwise as a countdown on the interface. A failed reply, or one
	/// without NewPot, clears the cache and hides the change-pot panel.
	/// </summary>
	private void handleLevelupChangePotShow(MemoryStream data)
	{
		ResponseLevelUpShowPot response = ResponseLevelUpShowPot.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS && response.NewPot != null)
		{
			infoChangePot = response;
			if (LevelUpControl.isShow)
			{
				Global.UImanager.levelup.showChangePot(response);
			}
			else if (Global.interfaceHandler != null)
			{
				Global.interfaceHandler.ShowChangePotClock(response.RemainTime);
			}
			if (Global.UImanager.ChangePotControl.isShow)
			{
				Global.UImanager.ChangePotControl.init();
			}
		}
		else
		{
			infoChangePot = null;
			if (Global.UImanager.ChangePotControl.isShow)
			{
				Global.UImanager.ChangePotControl.hide();
			}
		}
	}

	public void sendRequestLevelUpChangePot(bool fromGarden, int slotID)
	{
		RequestLevelUpChangePot request = new RequestLevelUpChangePot();
		request.FromGarden = fromGarden;
		request.SlotId = slotID;
		request.GardenId = this.CurrentGardenId;

		sendRequest<RequestLevelUpChangePot>(CommandId.LEVELUP_CHANGE_POT, request);
	}

	/// <summary>
	/// On success the change is applied to the cached offer in infoChangePot, so that cache must
	/// still hold the offer from handleLevelupChangePotShow.
	/// </summary>
	private void handleLevelupChangePot(MemoryStream data)
	{
		ResponseLevelUpChangePot response = ResponseLevelUpChangePot.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			if (response.Slot != null)
			{
				// When the reply has a Slot, the pot was changed in the garden: the slot is
				// reloaded and the cached count of slot pots drops by one.
				GardenManager.LoadSlot(response.Slot);
				if (infoChangePot != null && infoChangePot.SlotPot != null)
				{
					infoChangePot.SlotPot.Amount -= 1;
				}
			}
			else if (infoChangePot != null)
			{
				// When Slot is null, one pot of the required type turns into one of the new type
				// in category 5, and the cached storage count drops by one.
				updateItemAmount(5, infoChangePot.RequiredPot.Type, -1, true);
				updateItemAmount(5, infoChangePot.NewPot.Type, 1, true);
				if (infoChangePot.StoragePot != null)
				{
					infoChangePot.StoragePot.Amount -= 1;
				}
			}
			Global.UImanager.ChangePotControl.callBack(response);
		}
		else
		{
			NotifyController.print(ResourceManager.getText("fail", Languages.Package.INGAME));
			Global.UImanager.ChangePotControl.init();
		}
	}

	//////////////// Garden location ////////////////
	public void SelectGardenLocation(int location)
	{
		// The loading overlay is shown and a HideLoading call is scheduled 5 s later;
		// handleSelectGarden hides the overlay as soon as the reply arrives.
		InteractiveDialogHandler.ShowLoading(true);
		Invoke("HideLoading", 5f);
		RequestSelectGarden request = new RequestSelectGarden();
		request.GardenId = location;

		sendRequest<RequestSelectGarden>(CommandId.SELECT_GARDEN, request);
	}

	/// <summary>
	/// On failure only a "fail" notice is shown and nothing else changes. On success the indexer is
	/// read first, because CurrentGardenId, which picks the background, is read after it.
	/// </summary>
	private void handleSelectGarden(MemoryStream data)
	{
		ResponseSelectGarden response = ResponseSelectGarden.Deserialize(data);
		InteractiveDialogHandler.HideLoading();
		if (response.Result != ResponseCode.SUCCESS)
		{
			NotifyController.print(ResourceManager.getText("fail", Languages.Package.INGAME));
			return;
		}
		readIndexer(response.Indexer);
		curBackGround = GetBackgroundGardenUse(CurrentGardenId);
		refreshHUD();
		// With the minimap open, the player leaves the pet house if inside it and returns to the
		// home garden. onChooseLocation runs only when the minimap did not start the move itself.
		if (UIMinimapController.instance != null && UIMinimapController.instance.isShow)
		{
			if (s_isInPetHouse)
			{
				SetInPetHouse(false);
				PetRoomController.instance.CloseDogfeed();
			}
			returnHomeGarden();
			if (!UIMinimapController.instance.requestGotoGarden)
			{
				UIMinimapController.instance.onChooseLocation(CurrentGardenId, UIMinimapController.PET_HOUSE);
			}
		}
		else if (s_isInPetHouse)
		{
			// Inside the pet house the view is not switched; only the garden and gift box data are
			// synced.
			List<Farm.DataType> typeList = new List<Farm.DataType>();
			typeList.Add(Farm.DataType.DATA_TYPE_GARDEN);
			typeList.Add(Farm.DataType.DATA_TYPE_GIFTBOX);
			send_SyncDataList(typeList);
		}
		else
		{
			returnHomeGarden();
		}
		Global.interfaceHandler.LoadInterface();
	}

	/// <summary>
	/// Returns null for a location that has no unlock entry.
	/// </summary>
	public MsgGardenUnlockConst GetGardenUnlockinfo(int location)
	{
		if (dicMsgGardenUnlockList.ContainsKey(location))
		{
			return dicMsgGardenUnlockList[location];
		}
		return null;
	}

	/// <summary>
	/// location is 1-based. For example, location 1 reads index 0. Location 0, a location past the
	/// list end, or a missing list gives 0.
	/// </summary>
	public int GetFirstDecorForLocation(int location)
	{
		if (lstBackgroundUsing != null && location > 0 && location <= lstBackgroundUsing.Count)
		{
			return lstBackgroundUsing[location - 1];
		}
		return 0;
	}
	
	//////////////// Quests ////////////////
	public void requestDailyQuestData()
	{
		List<QuestType> listQuest = new List<QuestType>();
		listQuest.Add(QuestType.QUEST_DAILY);
		requestQuestInfo(listQuest);
	}

	/// <summary>
	/// Request quest info
	/// </summary>
	/// <param name="listQuest"> List of Quest Type will be loaded </param> 
	public void requestQuestInfo(List<QuestType> listQuest)
	{
		RequestQuestLoad request = new RequestQuestLoad();
		request.QuestTypes = listQuest;
		
		sendRequest<RequestQuestLoad>(CommandId.QUEST_LOAD, request);
	}
	
	/// <summary>
	/// One reply can list several quest types, and each listed type passes the same response to its
	/// own handler. Types not in the switch are ignored.
	/// </summary>
	private void handleQuestInfo(MemoryStream data)
	{
		ResponseQuestLoad response = ResponseQuestLoad.Deserialize(data);
		foreach (QuestType questType in response.QuestTypes)
		{
			switch(questType)
			{
			case QuestType.QUEST_DAILY:
				DailyQuestManager.instance.LoadUserQuest(response.Quest);
				break;
			case QuestType.QUEST_TROPHY_LEVEL:
				handle_getListRecievedTrophy(response);
				break;
			case QuestType.QUEST_ACHIEVEMENT:
				handle_getListRecievedAchievement(response);
				break;
			case QuestType.QUEST_ORDER:
				handleRequestOrderInfo(response);
				break;
			default:
				break;
			}
		}
	}

	public void requestQuestReward(QuestType qType, int questID)
	{
		RequestQuestGetBonus request = new RequestQuestGetBonus();
		request.Type = qType;
		request.Index = questID;
		sendRequest<RequestQuestGetBonus>(CommandId.QUEST_GET_BONUS, request);
	}
	
	/// <summary>
	/// Routes a quest reward reply by response.Type; only daily quest rewards are handled inline,
	/// and other types are ignored.
	/// </summary>
	private void handleQuestReward(MemoryStream data)
	{
		ResponseQuestGetBonus response = ResponseQuestGetBonus.Deserialize(data);
		switch (response.Type)
		{
		case QuestType.QUEST_ORDER:
			handleGetOrderReward(response);
			break;
		case QuestType.QUEST_ACHIEVEMENT:
			handle_getAchievementBonus(response);
			break;
		case QuestType.QUEST_DAILY:
			if (response.Result == ResponseCode.SUCCESS)
			{
				List<MsgItem> ListNormalMsgItem = new List<MsgItem>();
				List<MsgItem> ListEventMsgItem = new List<MsgItem>();
                List<MsgItem> NormalMsgItem = new List<MsgItem>();
				foreach (MsgItem item in response.Bonus)
				{
					// Category 19 items are counted as event items and kept out of the inventory
					// update, but every item, event or not, goes into NormalMsgItem for the reward
					// animation.
					if (item.Category == 19)
					{
						ListEventMsgItem.Add(item);
						EventCollectController.instance.IncreaseEventItem(item.Type, (int)item.Amount);
					}
					else
					{
						ListNormalMsgItem.Add(item);
					}
                    NormalMsgItem.Add(item);
				}
				Global.SpamItem3.SpamResource(NormalMsgItem, DailyQuestManager.instance.getQuestRewardBtn.transform.position);
				updateItemAmount(ListNormalMsgItem, true);
				refreshHUD();
				
				DailyQuestManager.instance.UpdateUnlockNextDailyQuest(response.TimeUnlockNextDailyQuest);
				DailyQuestManager.instance.ReloadQuest(response.Progress);
				// A lucky bonus opens a congratulation dialog whose share action calls
				// feedDailyQuestLucky with the bonus items. Without one, the completion feed is
				// offered only once all daily quests are done.
				if (response.LuckyBonus != null && response.LuckyBonus.Count > 0)
				{
					InteractiveDialogHandler.ShowOkDialogWithResourceAndSpawn(ResourceManager.getText("congrat", Languages.Package.INGAME), 
					                                                          ResourceManager.getText("lucky_gift_get", Languages.Package.INGAME), 
					                                                          ResourceManager.getText("share", Languages.Package.INGAME), response.LuckyBonus, 
					                                                          feedDailyQuestLucky);
					Global.SpamItem.SpamObject(response.LuckyBonus, DailyQuestManager.instance.getQuestRewardBtn.transform.position);
				}
				else
				{
					if (DailyQuestManager.instance.IsAllQuestDone())
					{
						string des = ResourceManager.getText("feed_dailyquest_shooter", Languages.Package.INGAME);
						des = des.Replace("<user_name>", GetUserName());
						InteractiveDialogHandler.ShowFeed(des, ActionType.ZALO_FEED_QUEST_DONE, "feed_questcompleted");
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Only the first item is named in the feed, and category 5 names are prefixed with the
	/// localized "pot" text. A null or empty list posts nothing.
	/// </summary>
	public void feedDailyQuestLucky(List<MsgItem> items)
	{
		if ((items != null) && (items.Count > 0))
		{
			string itemName = ResourceManager.getName(items[0].Category, items[0].Type);
			if (items[0].Category == 5)
			{
				itemName = ResourceManager.getText("pot", Languages.Package.INGAME) + " " + itemName;
			}
			string des = ResourceManager.getText("lucky_gift_get_message", Languages.Package.INGAME);
			des = des.Replace("<user_name>", GetUserName());
			des = des.Replace("<item_name>", itemName);
			InteractiveDialogHandler.ShowFeed(des, ActionType.ZALO_FEED_LUCKY_GIFT, "feed_luckygift");
		}
	}
	
	/// <summary>
	/// Returns the SNS display name when the account type matches and that SDK reports a valid
	/// user; otherwise the numeric game id as a string.
	/// </summary>
	public string GetUserName()
	{
		if (userAccountType == AccountType.ZALO && Zalo.IsZaloUserValid())
		{
			return Zalo.s_UserDisplayName;
		}
		else if (userAccountType == AccountType.FACEBOOK && FBManager.IsFacebookUserValid())
		{
			return FBManager.s_UserDisplayName;
		}
		return userGameID.ToString();
	}

	// VIP is not open yet (DailyQuestManager.GetVip shows "comming_soon"): every player is at VIP level 0
	public int GetVipLevel()
	{
		return 0;
	}

	/// <summary>
	/// CompleteAll is false, so only the action at actionIndex is bought.
	/// </summary>
	public void requestBuyQuestAction(QuestType qType, int questID, int actionIndex, MoneyType mType)
	{
		RequestQuestCompleteAction request = new RequestQuestCompleteAction();
		request.ActionIndex = actionIndex;
		request.BuyType = mType;
		request.Index = questID;
		request.CompleteAll = false;
		request.Type = qType;
		
		sendRequest<RequestQuestCompleteAction>(CommandId.QUEST_COMPLETE_ACTION, request);
	}
	
	/// <summary>
	/// On success the returned progress always goes to DailyQuestManager, whatever qType was sent;
	/// a failed reply changes nothing.
	/// </summary>
	public void responseBuyQuestAction(MemoryStream data)
	{
		ResponseQuestCompleteAction response = ResponseQuestCompleteAction.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			DailyQuestManager.instance.ReloadQuest(response.Progress);
		}
	}
	
	public void requestUnlockQuest(int questID, QuestType qType, MoneyType mType )
	{
		RequestQuestUnlock request = new RequestQuestUnlock();
		request.Type = qType;
		request.MoneyType = mType;
		request.Index = questID;
		sendRequest<RequestQuestUnlock>(CommandId.QUEST_UNLOCK, request);
	}
	
	/// <summary>
	/// On success FBManager.BuyDailyQuest is called, then the unlock timer and quest progress are
	/// refreshed.
	/// </summary>
	private void handlerUnlockQuest(MemoryStream data)
	{
		ResponseQuestUnlock response = ResponseQuestUnlock.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			FBManager.BuyDailyQuest();
			DailyQuestManager.instance.UpdateUnlockNextDailyQuest(response.TimeUnlockNextDailyQuest);
			DailyQuestManager.instance.ReloadQuest(response.Progress);
		}
	}

	//////////////// Orders ////////////////
	public void requestOrderQuestData()
	{
		// Uses Time.realtimeSinceStartup, which timeScale does not affect; handleRequestOrderInfo
		// sets it back to 0 when the data arrives.
		lastRequestOrderDataTime = Time.realtimeSinceStartup;
		List<QuestType> listQuest = new List<QuestType>();
		listQuest.Add(QuestType.QUEST_ORDER);
		requestQuestInfo(listQuest);
	}

	private void handleRequestOrderInfo(ResponseQuestLoad response)
	{
		userOrderQuestData = response.Quest;
		s_isOrderDataLoaded = true;
		lastRequestOrderDataTime = 0f;
		if (OrderManager.instance != null)
		{
			OrderManager.instance.UpdateOrderBag();
		}
	}

	// useDiamond is not sent: the missing items are bought before (sendShopBuyMultiItem)
	public void requestDelivery(int orderIndex, bool useDiamond)
	{
		// Stored before sending because handleGetOrderReward reads it. Only one delivery is
		// tracked, so the handler applies whichever index was set last.
		deliveringOrderIndex = orderIndex;
		requestQuestReward(QuestType.QUEST_ORDER, orderIndex);
	}
	int deliveringOrderIndex;

	/// <summary>
	/// On failure the order data is reloaded. On success the order's required items are deducted
	/// and the order is marked redeemed before the bonus is added.
	/// </summary>
	private void handleGetOrderReward(ResponseQuestGetBonus response)
	{
		if (response.Result != ResponseCode.SUCCESS)
		{
			requestOrderQuestData();
			return;
		}
		MsgQuestProgress order = GetOrderQuest(deliveringOrderIndex);
		if (order != null)
		{
			foreach (MsgQuestAction action in order.Actions)
			{
				int category = GetOrderItemCategory(action.Requirement.Params[0]);
				if (category > 0)
				{
					// Params[0] picks the category, Params[1] the item type, and Value the amount.
					// For example, EGG_COLLECTION with type 4 and Value 10 calls
					// updateItemAmount(CATEGORY_EGG, 4, -10). Actions with an unmapped function
					// deduct nothing.
					updateItemAmount(category, action.Requirement.Params[1], -(int)action.Requirement.Value, true);
				}
			}
			order.Status = MsgQuestProgress.STATUS_REDEEMED;
		}
		List<MsgItem> normalItems = new List<MsgItem>();
		foreach (MsgItem item in response.Bonus)
		{
			if (item.Category == (int)ItemCategory.EVENT_ITEM)
			{
				EventCollectController.instance.IncreaseEventItem(item.Type, (int)item.Amount);
			}
			else
			{
				normalItems.Add(item);
			}
		}
		updateItemAmount(normalItems, true);
		refreshHUD();
		if (deliveringOrderIndex == CAT_VIP_ORDER_INDEX)
		{
			CatSkillOrderManager.GetInstance().HandleResponseGetReward(response);
		}
		else if (OrderManager.instance != null)
		{
			foreach (ClientOrderHandler handler in OrderManager.instance.orderHandlers)
			{
				// Order ids are 1-based and client handler ids 0-based. For example, order 3
				// matches clientID 2. The handler receives the full Bonus, event items included.
				if (handler.clientID == deliveringOrderIndex - 1)
				{
					handler.SpawnReward(response.Bonus);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Order index that routes the reward to CatSkillOrderManager instead of the order handlers.
	/// </summary>
	const int CAT_VIP_ORDER_INDEX = 201;

	// item category of an order action (Params[0]); cat VIP orders use 34/35/36
	int GetOrderItemCategory(int function)
	{
		// Returns 0 for any function not mapped here, and the caller skips a category of 0.
		if (function == (int)FunctionType.PLANTBAG_COLLECTION) return ResourceManager.CATEGORY_FLOWER;
		if (function == (int)FunctionType.EGG_COLLECTION) return ResourceManager.CATEGORY_EGG;
		if (function == (int)FunctionType.SEEDBAG_COLLECTION) return ResourceManager.CATEGORY_SEED;
		if (function == 34) return ResourceManager.CATEGORY_FLOWER;
		if (function == 35) return (int)ItemCategory.LADYBOSS;
		if (function == 36) return (int)ItemCategory.SPECIAL_POT;
		return 0;
	}

	/// <summary>
	/// Linear search by Id; returns null when order data is not loaded or no order matches.
	/// </summary>
	MsgQuestProgress GetOrderQuest(int orderIndex)
	{
		if (userOrderQuestData != null && userOrderQuestData.Quest != null)
		{
			foreach (MsgQuestProgress order in userOrderQuestData.Quest.DailyOrders)
			{
				if (order.Id == orderIndex)
				{
					return order;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Replaces the cached order with the same Id, or appends it when none matches. Does nothing
	/// when progress or the cached order data is missing.
	/// </summary>
	void ReplaceOrderQuest(MsgQuestProgress progress)
	{
		if (progress == null || userOrderQuestData == null || userOrderQuestData.Quest == null)
		{
			return;
		}
		List<MsgQuestProgress> orders = userOrderQuestData.Quest.DailyOrders;
		for (int i = 0; i < orders.Count; i++)
		{
			if (orders[i].Id == progress.Id)
			{
				orders[i] = progress;
				return;
			}
		}
		orders.Add(progress);
	}

	public void cancelOrder(QuestType qType, int orderIndex)
	{
		RequestQuestCancel request = new RequestQuestCancel();
		request.Type = qType;
		request.Index = orderIndex;
		sendRequest<RequestQuestCancel>(CommandId.QUEST_CANCEL, request);
	}

	/// <summary>
	/// On success only the returned order is replaced in the cache. A failure or a missing Progress
	/// triggers a full reload of the order data.
	/// </summary>
	private void handleCancelOrder(MemoryStream data)
	{
		ResponseQuestCancel response = ResponseQuestCancel.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS && response.Progress != null)
		{
			ReplaceOrderQuest(response.Progress);
			if (OrderManager.instance != null)
			{
				OrderManager.instance.UpdateOrderBag();
			}
		}
		else
		{
			requestOrderQuestData();
		}
	}

	// skip the wait of a cancelled order with diamonds (OrderTopManager.quickBuyImgs)
	public void requestCancelWaitTimeOrder(int orderIndex)
	{
		RequestQuestPassWaiting request = new RequestQuestPassWaiting();
		request.Type = QuestType.QUEST_ORDER;
		request.Index = orderIndex;
		request.MoneyType = MoneyType.USE_DIAMOND;
		sendRequest<RequestQuestPassWaiting>(CommandId.QUEST_PASS_WAITING, request);
	}

	/// <summary>
	/// Takes PriceDiamond from diamonds and replaces the order. The diamond animation starts at
	/// quickBuyImgs[Progress.Id - 1]; for example, order 2 uses image 1. A failed reply changes
	/// nothing.
	/// </summary>
	private void handleQuickBuyOrder(MemoryStream data)
	{
		ResponseQuestPassWaiting response = ResponseQuestPassWaiting.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS && response.Progress != null)
		{
			UpdateDiamond(-response.PriceDiamond, true);
			refreshHUD();
			ReplaceOrderQuest(response.Progress);
			if (OrderManager.instance != null && OrderTopManager.instance != null)
			{
				Global.SpamItem.SpamResource(3, 0, -response.PriceDiamond, OrderTopManager.instance.quickBuyImgs[response.Progress.Id - 1].gameObject.transform.position);
				OrderManager.instance.UpdateOrderBag();
			}
		}
	}

	public void SendRequestQuestOrderVipGenerate(RequestQuestOrderVipGenerate request)
	{
		sendRequest<RequestQuestOrderVipGenerate>(CommandId.QUEST_ORDER_VIP_GENERATE, request);
	}

	/// <summary>
	/// A success replaces or adds the new order. CatSkillOrderManager receives every reply,
	/// failures included.
	/// </summary>
	private void HandleResponseQuestOrderVipGenerate(MemoryStream data)
	{
		ResponseQuestOrderVipGenerate response = ResponseQuestOrderVipGenerate.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			ReplaceOrderQuest(response.NewOrder);
		}
		if (CatSkillOrderManager.GetInstance() != null)
		{
			CatSkillOrderManager.GetInstance().HandleResponseGenerateQuestOrderVip(response);
		}
	}

	/// <summary>
	/// Resets the loading state and starts at the first entry of LIST_CONST; the constants are
	/// requested one type at a time, in list order.
	/// </summary>
	public void send_RequestConsts()
	{
		isConstantsLoaded = false;
		petLevelStartIdx = 1;
		countStateConst = 0;
		loadConstRatio = 0;
		currentConstIndex = 0;
		
		SendRequestConst();
	}
	
	/// <summary>
	/// Sends the type at currentConstIndex, which this method does not advance. The ratio uses the
	/// index before the reply. For example, index 3 of 12 gives 0.25, and index 0 gives 0.
	/// </summary>
	public void SendRequestConst()
	{
		ConstantType constType = LIST_CONST[currentConstIndex];
		getConstOne(constType);
		
		loadConstRatio = ((float)currentConstIndex)/LIST_CONST.Length;
	}
	
	void getConstOne(ConstantType type)
	{
		RequestGetConst request = new RequestGetConst();
		request.Types = new List<ConstantType>();
		request.Types.Add(type);
		// Pet levels are fetched in windows starting at petLevelStartIdx. For example, a start of
		// 1 asks for ids 1 to 51.
		if (type == ConstantType.CONSTANT_PET_LEVEL)
		{
			request.FromId = petLevelStartIdx;
			request.ToId = petLevelStartIdx + 50;
		}
		else if (type == ConstantType.CONSTANT_LEVEL)
		{
			// In the tutorial, levels 1 to levelReceive + 20 are fetched. When levelReceive + 20
			// passes CURRENT_MAX_USER_LEVEL, the range is 980 to the max. Otherwise levelReceive
			// to levelReceive + 20; for example, 100 gives 100 to 120.
			if (TutorialManager.IsInTutorial())
			{
				request.FromId = 1;
				request.ToId = this.levelReceive + 20;
			}
			else if (this.levelReceive + 20 > CURRENT_MAX_USER_LEVEL)
			{
				request.FromId = 980;
				request.ToId = CURRENT_MAX_USER_LEVEL;
			}
			else
			{
				request.FromId = this.levelReceive;
				request.ToId = this.levelReceive + 20;
			}
		}
		
		// The send time is recorded right before every constant request; other constant types are
		// sent with no id range.
		lastConstLoadTime = Time.realtimeSinceStartup;
		sendRequest<RequestGetConst>(CommandId.GET_CONST, request);
	}
}
