/*
 * Handles visiting another player's garden and the actions a visitor can take there, all as
 * request/reply pairs. Each send or request method fills a message and passes it to sendRequest
 * with a command ID. A matching handle method deserializes the reply from a MemoryStream and
 * updates inventory, HUD and scene objects. LoadingFriendGardenAsync sets currentFriendGameID,
 * CurrentFriendGardenId and s_isInFriendGarden, and the friend actions (spray, gold, bug, worm,
 * water) read these fields together with FriendListPanel.currentVisitFriendInfo. returnHome and
 * returnHomeGarden undo a visit, resync the player's own garden and clear the record of friends
 * whose pets bit the player.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Farm;

public partial class UserData : MonoBehaviour
{
	//visit friFend
	public void send_visitFriend(string friendID, int friendCode = 0, bool isStranger_ = false)
	{
		// A click is ignored while an interface tween is still running, so a visit cannot start in
		// the middle of a transition.
		if(InterfaceHandler.IsTweenStop() == false){
			return;
		}

		// Kept until the reply arrives: LoadingFriendGardenAsync reads it to build a placeholder
		// friend entry and then clears it.
		isStranger = isStranger_;
		// Gold gathered during the previous visit is reported in one feed before the counter
		// resets. For example, 30 gold summed by handleRequestFriendGold gives one feed with <num>
		// = 30, and the counter then returns to 0.
		if (lastFriendStealGold > 0)
			InteractiveDialogHandler.ShowFeed(ResourceManager.getText("feed_thief", Languages.Package.INGAME).Replace("<user_name>", GetUserName()).Replace("<num>", lastFriendStealGold.ToString()).Replace("<friend_name>", lastFriendName),
			                                  	Farm.ActionType.ZALO_FEED_GET_GOLD, "feed_getgold");
		lastFriendStealGold = 0;
		// Passing the player's own ID goes home instead of sending a request. Passing the friend
		// already shown sends nothing, and only the click sound plays.
		if (friendID == userGameID) //visit my garden
		{
			returnHome();
		}
		else if (friendID != currentFriendGameID)
		{
			if(DogPlayHouseHandler.instance != null)
			{
				DogPlayHouseHandler.instance.Hide();
			}
			PopUpUnlockChestHandler.lockChest = false; //show popup unlock chest

			RequestFriendVisit request = new RequestFriendVisit();
			request.FriendId = friendID;
			request.FriendCode = friendCode;
			request.FriendGardenID = CurrentGardenId;
			sendRequest<RequestFriendVisit>(CommandId.FRIEND_VISIT, request);
			Utils.debug("send_visitFriend " + request.FriendId);
			InteractiveDialogHandler.ShowLoading(true);
			// This timer hides the loading indicator after 5 seconds even if no reply arrives.
			// handle_visitFriend hides it sooner only for success or an invalid friend code, so
			// other error results fall back on this timer.
			Invoke("HideLoading", 5); //max wait time = 5s
		}
		Global.sound.play(enumSound.SFX_click_open);
	}

	public void returnHome()
	{
		// With fewer than 2 gardens unlocked, the focus goes back to garden 1.
		if(CurrentGardenUnlocked < 2)
		{
			BGObjectsHandler.s_currentGarden = 1; //reset garden focus = left side
		}
		// There are two cases. Leaving a friend's place restores currentFriendGameID to the
		// player's own ID and reloads either the pet room or the home garden. Leaving the player's
		// own pet house closes it, reloads the garden and then calls GohomeRequestUpdateLog.
		if (s_isInFriendGarden)
		{
			s_isInFriendGarden = false;
			this.currentFriendGameID = userGameID;
			if (s_isInPetHouse)
			{
				// When the visit ended inside the friend's pet house, the player stays in
				// pet-house mode, and the room is shown again for the current room type.
				Global.hudProperties.Reload(false, true);//hide diamond and gold
				Global.friendHudProperties.Reload(null); //re-create itself
				PetRoomController.instance.ShowPetRoom(PetRoomController.s_currentRoomType);
			}
			else
			{
				returnHomeGarden();
			}
			// Removes popup 52, which LoadingFriendGardenAsync adds when it opens a friend's
			// garden.
			Global.popupList.RemovePopup(52);  //friend dialog
		}
		else
		{
			if(s_isInPetHouse)
			{
				SetInPetHouse(false);
				PetRoomController.instance.CloseDogfeed();
				returnHomeGarden();
			}
			else
			{

			}
			GohomeRequestUpdateLog();
		}
		Global.interfaceHandler.LoadInterface();

		// These flags are set on every return, so PetController checks cat and penguin data again
		// once the player is back home.
		PetController.needCheckCatData = true;
		PetController.needCheckPenguinData = true;
	}

	public void returnHomeGarden()
	{
		// Uses the same 5-second fallback as send_visitFriend, through HideLoading.
		InteractiveDialogHandler.ShowLoading(true);
		Invoke("HideLoading", 5f);
		Global.interfaceHandler.tutoArrowChestBtn.SetActive(false);

		s_isInFriendGarden = false;
		SetInPetHouse(false);

		// The scene was showing the friend's garden, so the player's own garden and gift box data
		// are requested again before the garden is redrawn.
		List<Farm.DataType> typeList = new List<Farm.DataType>();
		typeList.Add(Farm.DataType.DATA_TYPE_GARDEN);
		typeList.Add(Farm.DataType.DATA_TYPE_GIFTBOX);
		send_SyncDataList(typeList);

		BGObjectsHandler.instance.refreshDogStatus(); //return current user play  status

		FriendListPanel.instance.resetFriendOrder();

		Global.weather.changeToBackGround(curBackGround, false, false, false);
		//popup reward zalo
		if (IsInvoking("PopUpQuestZaloReward"))
			CancelInvoke("PopUpQuestZaloReward");
		Invoke("PopUpQuestZaloReward", 1);

		FriendListPanel.instance.EnableBGClick(true);
		FriendStrangerListPanel.instance.EnableBGClick(true);
		// Clearing here means isGetBittenByDogFriend reports only bites since the last return
		// home.
		resetBittenList();
		refreshHUD();
		BGObjectsHandler.instance.checkNotifyLog();
	}

	/// <summary>
	/// These three wrappers each pass a fixed room type to goToPetHome.
	/// </summary>
	public void goToDogHome()
	{
		goToPetHome(0);
	}
	public void goToCatHome()
	{
		goToPetHome(1);
	}
	public void goToPenguinHome()
	{
		goToPetHome(2);
	}

	/// <summary>
	/// SetInPetHouse runs first so that the decor base is hidden before the pet room opens. The
	/// s_isInPetHouse flag it sets later makes LoadingFriendGardenAsync open the friend's pet room
	/// instead of the garden.
	/// </summary>
	public void goToPetHome(int rType)
	{
		SetInPetHouse(true);

		if(Global.upBtnHandler.isShow)
		{
			Global.upBtnHandler.hideUpgradeBtn();
		}
		Global.focus.hide();
		Global.interfaceHandler.LoadInterfaceDogFeed();
		PetRoomController.instance.ShowPetRoom(rType);
		FriendListPanel.instance.resetFriendOrder();
		StopRequestUpdatePotNotify();
	}

	void PopUpQuestZaloReward()
	{
		// While the player is in a friend's garden, this method reschedules itself every second,
		// so the prompt waits until the player is home.
		if (s_isInFriendGarden)
		{
			Invoke("PopUpQuestZaloReward", 1);
			return;
		}
		// Two PlayerPrefs keys are used, and each is set to 1 once; a missing key reads as 0. With
		// a connected account, the reward is requested only while REWARD_IF_CONNECT_SNS is still
		// 0. Without one, the connect dialog appears only while POP_UP_REWARD_IF_CONNECT_SNS is 0.
		// The reward key is separate, so a player who dismissed the dialog still gets the reward
		// on a later run after connecting.
		if (Zalo.IsZaloUserValid() || FBManager.IsFacebookUserValid())
		{
			if (PlayerPrefs.GetInt("POP_UP_REWARD_IF_CONNECT_SNS") == 0)
			{
				PlayerPrefs.SetInt("POP_UP_REWARD_IF_CONNECT_SNS", 1);
				PlayerPrefs.Save();
			}

			if (PlayerPrefs.GetInt("REWARD_IF_CONNECT_SNS") == 0)
			{
				instance.requestSingleReward(ActionType.LOGIN_ZALO);
				PlayerPrefs.SetInt("REWARD_IF_CONNECT_SNS", 1);
				PlayerPrefs.Save();
			}
		}
		else
		{
			if (PlayerPrefs.GetInt("POP_UP_REWARD_IF_CONNECT_SNS") == 0)
			{
				InteractiveDialogHandler.ShowOkDialogWithResource(ResourceManager.getText("tutorial_title_zaloadd", Languages.Package.INGAME),
				                                                    ResourceManager.getText("tutorial_desc_zaloadd", Languages.Package.INGAME),
				                                                    ResourceManager.getText("connect", Languages.Package.INGAME),
				                                                    3,
				                                                    0,
				                                                    10, 
				                                                    CallBackQuestConnectSNS, CancelQuestConnectSNS);
				PlayerPrefs.SetInt("POP_UP_REWARD_IF_CONNECT_SNS", 1);
				PlayerPrefs.Save();
			}
		}
	}
	void CancelQuestConnectSNS()
	{

	}
	void CallBackQuestConnectSNS()
	{
		// The dialog's confirm button opens the social network choice panel.
		ConnectSocialPanel.instance.ChooseSNS();
	}
	void TutorialGiftBox(bool result)
	{
	}

	/// <summary>
	/// On success, slots are sorted by Pos in ascending order before loading; for example, Pos 3,
	/// 1, 2 becomes 1, 2, 3. isLoadingFriend stays true until the coroutine finishes. Result codes
	/// other than the two handled here leave the loading indicator to the 5-second timer.
	/// </summary>
	void handle_visitFriend(MemoryStream data)
	{
		ResponseFriendVisit response = ResponseFriendVisit.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			if(response.Garden != null && response.Garden.Slots != null)
			{
				response.Garden.Slots.Sort(delegate (MsgGardenSlot slot1, MsgGardenSlot slot2) {
					return slot1.Pos.CompareTo(slot2.Pos);
				});
			}
			isLoadingFriend = true;
			StartCoroutine(LoadingFriendGardenAsync(response));
		}
		else if (response.Result == ResponseCode.ERROR_INVALID_FRIEND_CODE)
		{
			InteractiveDialogHandler.HideLoading();
		}
	}

	/// <summary>
	/// Every switch into or out of the pet house goes through this method, which keeps the decor
	/// base hidden exactly while s_isInPetHouse is true.
	/// </summary>
	public void SetInPetHouse(bool value)
	{
		s_isInPetHouse = value;
		if(s_isInPetHouse)
		{
			DecorManager.instance.HideBase();
		}
		else
		{
			DecorManager.instance.ShowBase();
		}
	}
	/// <summary>
	/// The load is spread over frames with yield return null. loadingFriendStep advances 0, 2, 6,
	/// 8, 10, 11 and then 12, and isLoadingFriend is cleared only at the end. The method reads
	/// response.Garden.GardenId and response.Indexer before the pet-room check, so both paths need
	/// them.
	/// </summary>
	IEnumerator LoadingFriendGardenAsync(ResponseFriendVisit response)
	{
		CurrentFriendGardenId = response.Garden.GardenId;
		CurrentFriendLevel = response.Indexer.Level;

		loadingFriendStep = 0;
		yield return null;

		if(isStranger) //used for stranger
		{
			// A stranger has no friend-list entry, so a placeholder entry is built with FriendCode
			// 0. The friend actions send this FriendCode.
			FriendListPanel.currentVisitFriendInfo = new SNSFriendInfoDetail(0, response.FriendId, response.Indexer.SnsDisplayName, response.Indexer.SnsAvatar, true);

		    FriendListPanel.currentVisitFriendInfo.userGameInfo = new MsgUserAvatar();
			FriendListPanel.currentVisitFriendInfo.userGameInfo.FriendCode = 0;
		}
		isStranger = false;
		FriendListPanel.instance.EnableBGClick(false);
		FriendStrangerListPanel.instance.EnableBGClick(false);
		// The previous friend's ID is kept in lastFriendGameID before the new one replaces it.
		lastFriendGameID = currentFriendGameID;
		currentFriendGameID = response.FriendId;

		// From the player's own pet house, the visit opens the friend's pet room unless
		// forceGradenFriend is set. Otherwise the pet house is left and the friend's garden is
		// loaded, and forceGradenFriend is reset so it applies to one visit only.
		if (s_isInPetHouse && forceGradenFriend == false)
		{
			PetsFriend = response.Pets;			
			PetRoomController.instance.VisitFriend(response);
		}
		else
		{
			s_isInFriendGarden = true;
			if(s_isInPetHouse)
			{
				SetInPetHouse(false);
				PetRoomController.instance.CloseDogfeed();
			}
			forceGradenFriend = false;

			// The names run bg1_day to bg10_day. Garden.Background is 1-based, so Background 3
			// gives index 2 and the name "bg3_day". Values outside 1 to 10 fall outside the array.
			string[] spritebgDaysname = new string[10];
			string[] spritebgNightsname = new string[10];
			for(int i=0;i<10;i++)
			{
				spritebgDaysname[i] = "bg"+ (i+1).ToString() +"_day";
				spritebgNightsname[i] = "bg"+ (i+1).ToString() +"_night";
			}
			int id = response.Garden.Background - 1;
			ResourceManager.PreloadSprite(spritebgDaysname[id]);
			loadingFriendStep = 2;
			yield return null;
			
			loadingFriendStep = 6;
			yield return null;
			// The pet house sprites are preloaded only when the friend has a pet house (PetHouse >
			// 0).
			if(response.PetHouse > 0)
			{
				ResourceManager.PreloadSprite(ResourceManager.getSpriteName(18, response.PetHouse));
				ResourceManager.PreloadSprite("foodbowl_"+response.PetHouse);
			}
			loadingFriendStep = 8;
			yield return null;
			loadingFriendStep = 10;
			yield return null;
			// Background object locations are loaded before the garden, pets, gift boxes, weather
			// and chest are filled in from the same response.
			BGObjectsHandler.instance.LoadBgObjectLocation(response.Garden.GardenId);
			//LOAD FRIEND GARDEN
			GardenManager.instance.LoadFriendGarden(response.Garden);
			//=================
			GardenManager.instance.LoadFriendPetAuto(response);
			//load giftboxes
			BGObjectsHandler.instance.LoadGiftboxes(response.GiftBox);
			BGObjectsHandler.instance.loadPetOfFriend(response);
			//update weather
			Global.weather.changeToBackGroundFriend(response.Garden.Background);
			//=====================
			//load unlock chest
			Global.unlockChestHandler.LoadChest(response);
			PetsFriend = response.Pets;
			loadingFriendStep = 11;
			PetController.instance.UpdateCatState();
			PetController.instance.UpdatePenguinState();
			yield return null;

			// Popup 52 is added only on the garden path, and returnHome removes it.
			Global.popupList.AddPopup(52);  //friend dialog
		}
		// The interface is built from the response on both the pet-room path and the garden path.
		Global.interfaceHandler.LoadInterface(response);
		InteractiveDialogHandler.HideLoading();
		loadingFriendStep = 12;
		isLoadingFriend = false;
		yield return null;
	}
	void HideLoading()
	{
		InteractiveDialogHandler.HideLoading();
	}

	public void sendRequestSearchStranger()
	{
		RequestGetStrangerFriend request = new RequestGetStrangerFriend();
		request.UserId = userGameID;
		sendRequest<RequestGetStrangerFriend>(CommandId.GET_STRANGER_FRIEND, request);
		InteractiveDialogHandler.ShowLoading(true);
		Invoke("HideLoading", 5);
	}

	void handleRequestSearchStranger(MemoryStream data)
	{
		// The loading indicator is hidden as soon as any reply arrives, whatever its result.
		InteractiveDialogHandler.HideLoading();
		ResponseGetStrangerFriend response = ResponseGetStrangerFriend.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			readIndexer(response.Indexer);
			refreshHUD();
			// On success, the indexer and the remaining stranger-search count are refreshed even
			// when no strangers come back.
			remainFindStranger = response.VisitStrangerfriend;
		}
		// A failure, or a success with an empty list, shows the cant_find_stranger notice instead
		// of the panel.
		if (response.Result == ResponseCode.SUCCESS && response.Strangers.Count > 0)
		{
			List<SNSFriendInfoDetail> strangers = new List<SNSFriendInfoDetail>();
			foreach (MsgUserAvatar avatar in response.Strangers)
			{
				SNSFriendInfoDetail info = new SNSFriendInfoDetail(0, avatar.UserId, avatar.DisplayName, avatar.Avatar, true);
				info.updateGameInfo(avatar);
				strangers.Add(info);
			}
			SNSFriendInfo.instance.NeighborStrangerList = strangers;
			FriendStrangerListPanel.instance.show();
		}
		else
		{
			NotifyController.printID("cant_find_stranger");
		}
	}
	//end visit friend

	//begin send gift 
	public void send_visitFriendGetBonus(string friendID = null, MoneyType mType = MoneyType.FREE)
	{
		RequestFriendGetBonus request = new RequestFriendGetBonus();
		// A null friendID is replaced with a fixed ID. BonusIndex and FriendCode are always sent
		// as 0.
		if (friendID == null)
			friendID = "KimChi";
		request.FriendId = friendID;
		request.BonusIndex = 0;
		request.MoneyType = mType;
		request.FriendCode = 0;
		sendRequest<RequestFriendGetBonus>(CommandId.FRIEND_VISIT_GET_BONUS, request);
	}

	void handle_visitFriendGetBonus(MemoryStream data)
	{
		Utils.debug("handle_visitFriendGetBonus");
		ResponseFriendGetBonus response = ResponseFriendGetBonus.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
		}
	}

	//end send gift

	public void sendRequestListGift()
	{
		RequestListGift request = new RequestListGift();
		request.UserId = userGameID;
		sendRequest<RequestListGift>(CommandId.LIST_GIFT, request);
	}


	void handleRequestListGift(MemoryStream data)
	{
		Utils.debug("handleRequestListGift");
		ResponseListGift response = ResponseListGift.Deserialize(data);
		// The gift list is passed on without checking Result.
		FriendGiftboxesHandler.instance.LoadListGift(response.GiftsList);
	}

	//send and accept gift from friend
	public void sendRequestGiftToFriend(List<MsgGiftVisitConst> list)
	{
		RequestGiftFriend request = new RequestGiftFriend();
		request.FriendId = currentFriendGameID;
		request.UserId = userGameID;
		// The sender's name, avatar and ID come from whichever social account type the player
		// uses. Any other account type leaves these fields unset.
		if (userAccountType == AccountType.ZALO)
		{
			request.UserName = Zalo.s_UserDisplayName;
			request.UserAvar = Zalo.s_UserAvatarURL;
			request.FriendSnsType = AccountType.ZALO;
			request.UserSnsId = Zalo.s_UserID;
		}
		else if (userAccountType == AccountType.FACEBOOK)
		{
			request.UserName = FBManager.s_UserDisplayName;
			request.UserAvar = FBManager.s_UserAvatarURL;
			request.FriendSnsType = AccountType.FACEBOOK;
			request.UserSnsId = FBManager.s_UserID;
		}
		request.GiftsList = list;
		Utils.debug("sendRequestGiftToFriend " + request);
		Utils.debug("request.UserName " + request.UserName);
		Utils.debug("request.UserAvar " + request.UserAvar);
		sendRequest<RequestGiftFriend>(CommandId.GIFT_FRIEND, request);
	}

	void handleRequestGiftToFriend(MemoryStream data)
	{
		Utils.debug("handleRequestListGift");
		ResponseGiftFriend response = ResponseGiftFriend.Deserialize(data);
		// onServerResponse receives every reply before Result is checked. On success, event items
		// are also subtracted through EventCollectController, and then the whole list goes to
		// updateItemAmount.
		FriendGiftboxesHandler.instance.onServerResponse(response);
		if (response.Result == ResponseCode.SUCCESS)
		{
			foreach (MsgGiftVisitConst giftCons in response.GiftsList)
			{
				if (giftCons.Gift.Category == (int)ItemCategory.EVENT_ITEM)
				{
					EventCollectController.instance.DescreaseEventItem(giftCons.Gift.Type, (int)giftCons.Gift.Amount);
				}
			}
			updateItemAmount(response.GiftsList);
			// On success, the gift box animation plays in a loop from the setup pose.
			BGObjectsHandler.instance.giftBoxSke.state.SetAnimation(0, "act_getgift", true);
			BGObjectsHandler.instance.giftBoxSke.skeleton.SetToSetupPose();
		}
	}
	//end
	public void requestFriendSpray(int slotID, int sType)
	{
		// The friend actions send nothing when no visited friend entry exists. FriendCode comes
		// from that entry, which is 0 for a stranger.
		if (FriendListPanel.currentVisitFriendInfo != null)
		{
			RequestFriendSprayPest request = new RequestFriendSprayPest();
			request.HelperId = userGameID;
			request.HelperSpayType = sType;
			request.OwnerId = currentFriendGameID;
			request.OwnerSlotId = slotID;
			request.FriendGardenID = CurrentFriendGardenId;
			request.FriendCode = FriendListPanel.currentVisitFriendInfo.userGameInfo.FriendCode;
			sendRequest<RequestFriendSprayPest>(CommandId.FRIEND_HELP_SPRAY, request);
		}
	}

	void handleRequestFriendSpray(MemoryStream data)
	{
		Utils.debug("handleRequestFriendSpray");
		ResponseFriendSprayPest response = ResponseFriendSprayPest.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			// Rewards fly out from the sprayed slot's position before inventory and HUD are
			// updated.
			Global.SpamItem.SpamResource(response.ListItem, GardenManager.GetSlotPosition(response.OwnerSlotId), 0);

			updateItemAmount(response.ListItem);
			refreshHUD();
			GardenManager.SprayPest(response.OwnerSlotId, response.OwnerSlot, true);
			if (response.EventItem != null)
			{
				// Event items start after the regular items. With 3 items in ListItem, the delay
				// is 3 * 0.5 + 0.2 = 1.7 seconds; with no items it is 0.
				float delay = 0;
				if (response.ListItem != null && response.ListItem.Count > 0)
				{
					delay = response.ListItem.Count * 0.5f + 0.2f; //5 frames before flied
				}
				Vector3 slotPosition = GardenManager.GetSlotPosition(response.OwnerSlotId);
				Global.SpamItem.SpamResource(response.EventItem, slotPosition, delay);
				//add to eventdata
				foreach (MsgItem item in response.EventItem)
				{
					EventCollectController.instance.IncreaseEventItem(item.Type, (int)item.Amount);
				}
			}
		}
		else if (response.Result == ResponseCode.ERROR_GARDEN_PLANT_USER_ALREADY_SPRAY_WORM)
		{
			NotifyController.printID("already_spray_this_plant");
		}
		else if (response.Result == ResponseCode.ERROR_INVALID_FRIEND_CODE)
		{
			NotifyController.printID("invalid_friendcode");
		}
	}

	public void requestFriendGold(int slotID, int amount = 1)
	{
		// The debug lines below run even when nothing was sent.
		if (FriendListPanel.currentVisitFriendInfo != null)
		{
			RequestFriendCollectGold request = new RequestFriendCollectGold();
			request.OwnerId = currentFriendGameID;
			request.OwnerSlotId = slotID;
			request.CollectAmount = amount;
			request.FriendGardenID = CurrentFriendGardenId;
			request.FriendCode = FriendListPanel.currentVisitFriendInfo.userGameInfo.FriendCode;
			sendRequest<RequestFriendCollectGold>(CommandId.FRIEND_COLLECT_GOLD, request);
			Utils.debug("SEND REQUEST GOLD");
		}
		Utils.debug("slotID " + slotID);
		Utils.debug("OwnerSlotId " + currentFriendGameID);
		Utils.debug("CollectAmount " + amount);
	}

	void handleRequestFriendGold(MemoryStream data)
	{
		Utils.debug("handleRequestFriendGold ");
		ResponseFriendCollectGold response = ResponseFriendCollectGold.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			Utils.debug("handleRequestFriendGold response.ActionResult " + response.ActionResult);
			if (response.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_SUCCESS)
			{
				// This sum grows across collections in the visit, and send_visitFriend reports it
				// on the next visit or return.
				lastFriendStealGold += (int)response.CollectedGold;
				Global.SpamItem.SpamResource(MoneyType.USE_GOLD, (int)response.CollectedGold, GardenManager.GetSlotPosition(response.OwnerSlotId));
				
				updateItemAmount(2, 0, (int)response.CollectedGold);
				refreshHUD();
				GardenManager.LoadCoinStack(response.OwnerSlot, true);
				// Getting less than the plant's DropCoinValue means the stack ran out. For
				// example, with DropCoinValue 10 and 4 collected, the gold is still credited and
				// the notice is shown.
				if(response.CollectedGold < response.OwnerSlot.Plant.DropCoinValue)
				{
					NotifyController.print(ResourceManager.getText("all_coins_gone", Languages.Package.INGAME));
				}
			}
			else if (response.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_FAILED)
			{
				NotifyController.print(ResourceManager.getText("all_coins_gone", Languages.Package.INGAME));
			}
			else if (response.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_BITEN_BY_DOG)
			{
				Utils.debug("FRIEND_ACTION_RESULT_BITEN_BY_DOG");
				// Which pet bit the player is worked out from the slot's garden block.
				int pType = GetPetTypeFromSlotId(response.OwnerSlotId);
				petBite(pType, (int)response.LostGold, (int)response.LostLadyBug, response.OwnerSlotId, response.OwnerSlot);
			}
		}
		else if (response.Result == ResponseCode.ERROR_INVALID_FRIEND_CODE)
		{
			NotifyController.printID("invalid_friendcode");
		}
		else
		{
			// Any other error result shows the same "all coins gone" notice.
			NotifyController.print(ResourceManager.getText("all_coins_gone", Languages.Package.INGAME));
		}
	}

	//get lady bug
	public void sendRequestFriendGetLadyBug(int slotID)
	{
		Utils.debug("sendRequestFriendGetLadyBug");
		if (FriendListPanel.currentVisitFriendInfo != null)
		{
			RequestFriendCatchBug request = new RequestFriendCatchBug();
			request.FriendId = currentFriendGameID;
			request.SlotId = slotID;
			request.FriendGardenID = CurrentFriendGardenId;
			request.FriendCode = FriendListPanel.currentVisitFriendInfo.userGameInfo.FriendCode;
			sendRequest<RequestFriendCatchBug>(CommandId.FRIEND_CATCH_BUG, request);
			Utils.debug("send REQUEST");
		}
		Utils.debug("sendRequestFriendGetLadyBug currentFriendID " + currentFriendGameID);
		Utils.debug("sendRequestFriendGetLadyBug slotID " + slotID);
	}

	public void handleFriendGetLadyBug(MemoryStream data)
	{
		Utils.debug("handleFriendGetLadyBug");
		ResponseFriendCatchBug response = ResponseFriendCatchBug.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			if (response.Result == ResponseCode.SUCCESS)
			{
				// Action results other than success or a dog bite change nothing locally.
				if (response.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_SUCCESS)
				{
					GardenManager.CollectBug(response.SlotId, true);

					Global.SpamItem.SpamResource(response.ListItem, GardenManager.GetSlotPosition(response.SlotId), 0);
					updateItemAmount(response.ListItem);
					refreshHUD();
					GardenManager.LoadSlot(response.OwnerSlot, true);
				}
				else if (response.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_BITEN_BY_DOG)
				{
					int pType = GetPetTypeFromSlotId(response.SlotId);
					petBite(pType, (int)response.LostGold, (int)response.LostLadyBug, response.SlotId, response.OwnerSlot);
				}
			}
		}
		else if (response.Result == ResponseCode.ERROR_INVALID_FRIEND_CODE)
		{
			NotifyController.printID("invalid_friendcode");
		}
	}
	public void sendRequestLayPest(int slotID)
	{
		if (FriendListPanel.currentVisitFriendInfo != null)
		{
			RequestFriendPutWorm request = new RequestFriendPutWorm();
			request.UserId = userGameID;
			request.FriendId = currentFriendGameID;
			request.SlotId = slotID;
			request.FriendGardenID = CurrentFriendGardenId;
			request.FriendCode = FriendListPanel.currentVisitFriendInfo.userGameInfo.FriendCode;
			sendRequest<RequestFriendPutWorm>(CommandId.FRIEND_PUT_WORM, request);
			// The worm item (category 15, type 1) is taken from inventory before the reply
			// arrives. Every non-success path in handleRequestLayPest gives this one back.
			updateItemAmount(15, 1, -1);
		}
	}

	void handleRequestLayPest(MemoryStream data)
	{
		Utils.debug("handleRequestLayPest");
		ResponseFriendPutWorm response = ResponseFriendPutWorm.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			if (response.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_SUCCESS)
			{
				int wormCount = 0;

				// Every amount in ListItem is negated, and wormCount takes back the server's
				// original worm amount. For example, a server amount of 1 becomes -1 in the list,
				// and wormCount becomes 1.
				foreach (MsgItem item in response.ListItem)
				{
					item.Amount = -item.Amount;
					if (item.Category == 15 && item.Type == 1)
					{
						wormCount = -(int)item.Amount;
					}
				}
				Global.SpamItem.SpamResource(response.ListItem, GardenManager.GetSlotPosition(response.SlotId), 0);
				updateItemAmount(response.ListItem);
				updateItemAmount(15, 1, wormCount); //update local item list
				refreshHUD();
				GardenManager.LoadSlot(response.OwnerSlot, true);
			}
			else if (response.ActionResult == FriendActionResult.FRIEND_ACTION_RESULT_BITEN_BY_DOG)
			{
				int pType = GetPetTypeFromSlotId(response.SlotId);
				petBite(pType, (int)response.LostGold, (int)response.LostLadyBug, response.SlotId, response.OwnerSlot);
				GardenManager.LoadSlot(response.OwnerSlot, true);
				updateItemAmount(15, 1, 1);
			}
			else
			{
				updateItemAmount(15, 1, 1);
			}
		}
		else
		{
			if (response.Result == ResponseCode.ERROR_INVALID_FRIEND_CODE)
				NotifyController.printID("invalid_friendcode");
			updateItemAmount(15, 1, 1);
		}
	}
	//pet of friend bites
	int GetPetTypeFromSlotId(int slotID)
	{
		// Slot IDs are 1-based. Slots 1 to POT_PER_GARDEN give 0, the next POT_PER_GARDEN slots
		// give 1, and so on. petBite compares the result with PetType values and treats every
		// other value as the dog.
		return (slotID - 1) / GardenManager.POT_PER_GARDEN;
	}

	void petBite(int petType, int lostGold, int lostLadyBug, int slotID, MsgGardenSlot ownerSlot)
	{
		// Each friend ID is recorded at most once per stay away from home.
		if (!bittenFriendIDs.Contains(currentFriendGameID))
		{
			bittenFriendIDs.Add(currentFriendGameID);
		}
		if (petType == global::PetType.PET_CAT)
		{
			BGObjectsHandler.instance.playCatAngry();
		}
		else if (petType == global::PetType.PET_PENGUIN)
		{
			BGObjectsHandler.instance.playPenguinAngry();
		}
		else
		{
			BGObjectsHandler.instance.playDogAngry();
		}
		Vector3 slotPosition = GardenManager.GetSlotPosition(slotID);
		// Losses are passed as negative amounts to both the animation and the inventory update. A
		// loss of zero is skipped.
		if (lostGold > 0)
		{
			Global.SpamItem.SpamResource(2, 0, -lostGold, slotPosition);
			updateItemAmount(2, 0, -lostGold);
		}
		if (lostLadyBug > 0)
		{
			Global.SpamItem.SpamResource((int)ItemCategory.LADYBOSS, 1, -lostLadyBug, slotPosition);
			updateItemAmount((int)ItemCategory.LADYBOSS, 1, -lostLadyBug);
		}
		refreshHUD();
		if (ownerSlot != null)
		{
			// The friend's coin stack is redrawn only when the reply includes the slot.
			GardenManager.LoadCoinStack(ownerSlot, true);
		}
	}

	public bool isGetBittenByDogFriend(string friendID)
	{
		return bittenFriendIDs.Contains(friendID);
	}

	void resetBittenList()
	{
		bittenFriendIDs.Clear();
	}
	/// <summary>
	/// Holds the IDs of friends whose pets bit the player since the last returnHomeGarden, which
	/// clears it.
	/// </summary>
	List<string> bittenFriendIDs = new List<string>();

	//WATERING
	public void sendWateringFriend(int slotID)
	{
		// Watering is sent only while a visited friend entry exists. The reply's OwnerSlot then
		// redraws the slot through Water and LoadSlot.
		if (FriendListPanel.currentVisitFriendInfo != null)
		{
			RequestFriendWaterPlant request = new RequestFriendWaterPlant();
			request.UserId = userGameID;
			request.FriendId = currentFriendGameID;
			request.FriendGardenID = CurrentFriendGardenId;
			request.SlotId = slotID;
			request.FriendCode = FriendListPanel.currentVisitFriendInfo.userGameInfo.FriendCode;
			sendRequest<RequestFriendWaterPlant>(CommandId.FRIEND_WATER_PLANT, request);
		}
	}
	void handleWateringFriend(MemoryStream data)
	{
		Utils.debug("handleWateringFriend");
		ResponseFriendWaterPlant response = ResponseFriendWaterPlant.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			GardenManager.Water(response.OwnerSlot, true);
			Global.SpamItem.SpamResource(response.ListItem, GardenManager.GetSlotPosition(response.SlotId), 0);

			updateItemAmount(response.ListItem);
			refreshHUD();
			GardenManager.LoadSlot(response.OwnerSlot, true);
		}
		else if (response.Result == ResponseCode.ERROR_INVALID_FRIEND_CODE)
		{
			NotifyController.printID("invalid_friendcode");
		}
	}
	//============================ end water friend garden

	//unlock chest
	public void requestFreeChest()
	{
		// The free chest leaves the currency fields unset, while requestPayChest fills in category
		// and amount.
		RequestAcceptGiftChest request = new RequestAcceptGiftChest();
		request.FriendId = currentFriendGameID;
		request.UserId = userGameID;
		sendRequest<RequestAcceptGiftChest>(CommandId.ACCEPT_GIFT_CHEST, request);
	}
	public void requestPayChest(int amount, int category)
	{
		RequestAcceptGiftChest request = new RequestAcceptGiftChest();
		request.FriendId = currentFriendGameID;
		request.UserId = userGameID;
		request.CurrencyCat = category;
		request.CurrencyAmount = amount;
		sendRequest<RequestAcceptGiftChest>(CommandId.ACCEPT_GIFT_CHEST, request);
	}
	void handleRequestChest(MemoryStream data)
	{
		ResponseAcceptGiftChest response = ResponseAcceptGiftChest.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			// Category 3 is charged through UpdateDiamond and category 2 through UpdateGold. Any
			// other category charges nothing locally.
			if (response.CurrencyCat == 3)
			{
				UpdateDiamond(-response.CurrencyAmount);
				refreshHUD();
			}
			else if (response.CurrencyCat == 2)
			{
				UpdateGold(-response.CurrencyAmount);
				refreshHUD();
			}
			List<MsgItem> lsItems = new List<MsgItem>();
			// Bonus items are merged into RewardItems. A matching category and type adds the
			// amounts, and anything else is appended. For example, a reward of (2, 0, 100) plus a
			// bonus of (2, 0, 20) gives one entry of 120.
			foreach (MsgItem itemBonus in response.BonusIems)
			{
				bool foundItem = false;
				foreach (MsgItem item in response.RewardItems)
				{
					if (itemBonus.Category == item.Category && itemBonus.Type == item.Type)
					{
						item.Amount += itemBonus.Amount;
						foundItem = true;
					}
				}
				if (foundItem == false)
				{
					response.RewardItems.Add(itemBonus);
				}
			}
			Global.unlockChestHandler.Hide();
			BGObjectsHandler.instance.StartOpenChest(response.RewardItems);
			if (response.EventItem != null)
			{
				// Event items are handed to the chest animation and also added to the event
				// collection counts.
				BGObjectsHandler.instance.SetOpenChetEventItem(response.EventItem);
				foreach (MsgItem item in response.EventItem)
				{
					EventCollectController.instance.IncreaseEventItem(item.Type, (int)item.Amount);
				}
			}
		}
	}
	//giftbox
	public void requestUserGiftboxesInfo()
	{
		RequestGiftBox request = new RequestGiftBox();
		request.UserId = userGameID;
		sendRequest<RequestGiftBox>(CommandId.GIFT_BOX, request);
	}
	void handleUserGiftboxesInfo(MemoryStream data)
	{
		ResponseGiftBox response = ResponseGiftBox.Deserialize(data);
		BGObjectsHandler.instance.LoadGiftBoxReponseData(response);
	}

	//============accept gift ===
	public void requestAcceptGiftbox(int giftID)
	{
		RequestAcceptGift request = new RequestAcceptGift();
		request.GiftId = giftID;
		request.UserId = userGameID;
		sendRequest<RequestAcceptGift>(CommandId.ACCEPT_GIFT, request);
	}
	void handleAcceptGiftbox(MemoryStream data)
	{
		ResponseAcceptGift response = ResponseAcceptGift.Deserialize(data);
		Utils.debug("handleAcceptGiftbox ");
		if (response.Result == ResponseCode.SUCCESS)
		{
			Utils.debug("have gift ");
			BGObjectsHandler.instance.LoadGiftboxes(response.GiftBox);
			FriendGiftboxesHandler.instance.UpdateGifts();
			Vector3 initPosition;
			initPosition = new Vector3();
			// GiftId i maps to friendGiftBoxes[i - 1]. An ID outside 1 to Length leaves
			// initPosition at all zeros, z included.
			for (int i = 1; i <= FriendGiftboxesHandler.instance.friendGiftBoxes.Length; i++)
			{
				if (response.Gift.GiftId == i)
				{
					initPosition.x = FriendGiftboxesHandler.instance.friendGiftBoxes[i - 1].transform.position.x;
					initPosition.y = FriendGiftboxesHandler.instance.friendGiftBoxes[i - 1].transform.position.y;
					initPosition.z = -15;
					break;
				}
			}
			// Event items are counted by EventCollectController and animated with SpamResource.
			// Other gifts use SpamObject and go into the inventory.
			if (response.Gift.MGift.Category == (int)ItemCategory.EVENT_ITEM)
			{
				EventCollectController.instance.IncreaseEventItem(response.Gift.MGift.Type, (int)(response.Gift.MGift.Amount));
				Global.SpamItem.SpamResource(response.Gift.MGift.Category, response.Gift.MGift.Type, (int)response.Gift.MGift.Amount, initPosition);
			}
			else
			{
				Global.SpamItem.SpamObject(response.Gift.MGift.Category, response.Gift.MGift.Type, (int)(response.Gift.MGift.Amount), initPosition);
				updateItemAmount(response.Gift.MGift);
			}
		}
	}

	//====== hire gift ==========
	public void requestHireGiftbox(int giftID, MsgHireGiftConst cons)
	{
		RequestHireGiftBox request = new RequestHireGiftBox();
		request.GiftId = giftID;
		request.UserId = userGameID;

		request.HirePrice = cons;
		sendRequest<RequestHireGiftBox>(CommandId.HIRE_GIFT_BOX, request);
	}
	void handleHireGiftbox(MemoryStream data)
	{
		ResponseHireGiftBox response = ResponseHireGiftBox.Deserialize(data);
		if (response.Result == ResponseCode.SUCCESS)
		{
			// On success, the indexer is re-read so currencies on the HUD refresh, then the gift
			// boxes reload and the hire popup closes.
			readIndexer(response.Indexer);
			refreshHUD();
			BGObjectsHandler.instance.LoadGiftboxes(response.GiftBox);
			FriendGiftboxesHandler.instance.UpdateGifts();
			FriendGiftboxesHandler.instance.OnClosePopUpHire();
		}
	}
    //====== hire gift ==========
    public void requestRejectGiftbox(int giftID)
	{
		RequestRejectGift request = new RequestRejectGift();
		request.GiftId = giftID;
		request.UserId = userGameID;
		sendRequest<RequestRejectGift>(CommandId.REJECT_GIFT, request);
	}
	void handleRejectGiftbox(MemoryStream data)
	{
		ResponseRejectGift response = ResponseRejectGift.Deserialize(data);
		Utils.debug("handleRejectGiftbox response.Result:" + response.Result);
		// On a successful reject, the gift boxes and gift display reload, the same as after
		// accepting or hiring.
		if (response.Result == ResponseCode.SUCCESS)
		{
			BGObjectsHandler.instance.LoadGiftboxes(response.GiftBox);
			FriendGiftboxesHandler.instance.UpdateGifts();
		}
	}
	public void send_MailBoxInfo()
	{
		// Asks for the player's mail box by the player's own game ID.
		RequestUserMailBox request = new RequestUserMailBox();
		request.UserId = userGameID;
		sendRequest<RequestUserMailBox>(CommandId.MAIL_BOX, request);
	}
}
