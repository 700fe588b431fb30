/*
 * Builds and sends the game server's requests for backgrounds, level bonuses, account switching,
 * daily gifts, penguin fish orders, pet care, pet skills, the pet diary and auto pets, and applies
 * each reply to the state this class holds. Each send method fills a request object and passes it
 * to sendRequest with a CommandId. The matching handle method deserializes the reply from a
 * MemoryStream, usually checks Result, then updates fields such as Pets, diamond, gold, item
 * amounts, curPetAuto and userListPenguinOrder before telling scene singletons to refresh. Send
 * and handle halves share nothing but the command and fields set between them, such as stored
 * callbacks and the fish-order busy flag. Pet data is split three ways: Pets.Pets holds the dogs
 * (pet type 0), PetCollection[0] the cats and PetCollection[1] the penguins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using Farm;

public partial class UserData : MonoBehaviour
{
    #region BACKGROUND_COW
    public void send_changeBackGround(int type)
    {
        // IsBuy is set to false, so this request only switches to BackGroundId; the reply comes
        // back through handle_changeBackGround.
        RequestChangeBackground requestChangeBackGround = new RequestChangeBackground();
        requestChangeBackGround.BackGroundId = type;
        requestChangeBackGround.IsBuy = false;
        requestChangeBackGround.UserId = userGameID;
        requestChangeBackGround.GardenId = CurrentGardenId;
        this.sendRequest<RequestChangeBackground>(CommandId.CHANGE_BACKGROUND, requestChangeBackGround);
    }

    void handle_changeBackGround(MemoryStream data)
    {
        Utils.debug("handle_changeBackGround: ");
        ResponseChangeBackground response = ResponseChangeBackground.Deserialize(data);
        // A failed change leaves every field untouched; there is no error branch.
        if (response.Result == ResponseCode.SUCCESS)
        {
            Utils.debug("handle_changeBackGround to " + response.Indexer.Background);
            // The reply carries the auto-pet state as well, so the current auto pet and the list
            // are replaced together here, the same way handlePetAutoChange does.
            lstBackgroundUsing = response.Indexer.BackgroundUsing;

            curPetAuto = response.CurPetauto;
            listPetAuto = response.Petautos;
            // A null CurPetauto means no auto pet is set for this garden, so its behaviour is
            // turned off; any non-null value turns it back on.
            if (curPetAuto == null)
            {
                AutoBehavior._instance.DisablePet();
            }
            else
            {
                AutoBehavior._instance.EnablePet();
            }

            // The background in use is read back from lstBackgroundUsing for the current garden,
            // after the list has been replaced above, so the new value is seen.
            curBackGround = GetBackgroundGardenUse(CurrentGardenId);
            // An EndDateSec of zero or below means the reply gives no end time, and the stored end
            // time is left as it was.
            if (response.EndDateSec > 0)
            {
                updateBackgroundTimeEnd(curBackGround, response.EndDateSec);
            }
            Global.weather.whatTimeIsIt();
            // After the switch, item type 10 with the new background id is given a count of 1 if
            // the count is zero, so the background in use also shows as owned.
            if (getItemCount(10, curBackGround) == 0)
            {
                setItemAmount(10, curBackGround, 1);
            }
        }
    }

    public void SendRequestBonusBackground()
    { // the temporary background given to a new player: the reply comes as a background change
        RequestChangeBackground requestChangeBackGround = new RequestChangeBackground();
        // No BackGroundId is set; the bonus flag alone tells the server which background to grant.
        requestChangeBackGround.IsBonus = true;
        requestChangeBackGround.UserId = userGameID;
        requestChangeBackGround.GardenId = CurrentGardenId;
        this.sendRequest<RequestChangeBackground>(CommandId.CHANGE_BACKGROUND, requestChangeBackGround);
    }
    #endregion

    #region LEVEL_UP
    public MsgLevelConst getLevelInfo()
    { // lay ra level_info tiep theo cua level hien tai
        MsgLevelConst res = null;
        // The wanted entry is the level after the last one whose bonus was received: with
        // levelReceive 14 the loop looks for level 15.
        int levelInfo = levelReceive + 1;

        if (levelConsts != null)
        {
            foreach (MsgLevelConst lvl in levelConsts.Items)
            {
                // res keeps the highest level seen so far, used only when the wanted level is
                // missing from the list.
                if (res == null || res.Level < lvl.Level)
                {
                    res = lvl;
                }
                if (lvl.Level == levelInfo)
                {
                    return lvl;
                }
            }
        }

        // When the wanted level lies above every loaded entry, the highest entry stands in for it.
        // Example: entries for levels 14 to 34 and levelReceive 40 give target 41, which is above
        // 34, so the level 34 entry is returned. If the target is below the lowest entry or falls
        // in a gap, the result is null.
        if (res != null && levelInfo > res.Level)
        {
            return res;
        }
        return null;
    }

    /// <summary>
    /// Same lookup as the method above but for a given level: an exact match is returned, a level
    /// above all loaded entries gets the highest entry, and any other miss, or no levelConsts
    /// loaded, gives null.
    /// </summary>
    public MsgLevelConst getLevelInfo(int lvl)
    { // lay ra info cua level can tim
        MsgLevelConst res = null;
        if (levelConsts != null)
        {
            foreach (MsgLevelConst mlvl in levelConsts.Items)
            {
                if (res == null || res.Level < mlvl.Level)
                {
                    res = mlvl;
                }
                if (mlvl.Level == lvl)
                {
                    return mlvl;
                }
            }
        }

        if (res != null && lvl > res.Level)
        {
            return res;
        }
        return null;
    }

    /// <summary>
    /// Counts the loaded level entries from the one equal to levelReceive to the end of the list.
    /// Example: 21 entries for levels 10 to 30 and levelReceive 15 stop the loop at index 5 and
    /// return 16. If no entry matches, index ends equal to Count and the result is 0.
    /// </summary>
    public int checkNumberInfoLevelLeft()
    {
        if (levelConsts != null && levelConsts.Items != null)
        {
            int index = 0;
            foreach (Farm.MsgLevelConst ll in levelConsts.Items)
            {
                if (ll.Level == levelReceive) break;
                index++;
            }

            return levelConsts.Items.Count - index;
        }
        return 0;
    }

    public void send_getLevelInfo()
    { // danh sach info seed dc mo khoa theo level
        RequestGetConst requestGetInfoLevel = new RequestGetConst();
        requestGetInfoLevel.Types = new List<ConstantType>();
        requestGetInfoLevel.Types.Add(ConstantType.CONSTANT_LEVEL);

        // The request asks for a window of about 20 levels. In the tutorial the window starts at
        // level 1 and runs to levelReceive + 20.
        if (TutorialManager.IsInTutorial())
        {
            requestGetInfoLevel.FromId = 1;
            requestGetInfoLevel.ToId = levelReceive + 20;
        }
        else
        {
            // Near the cap the window is moved down so it ends at CURRENT_MAX_USER_LEVEL. Example
            // with a cap of 100: levelReceive 90 gives 110, which is over the cap, so levels 80 to
            // 100 are asked for; levelReceive 50 gives 50 to 70.
            if (levelReceive + 20 > CURRENT_MAX_USER_LEVEL)
            {
                requestGetInfoLevel.FromId = CURRENT_MAX_USER_LEVEL - 20;
                requestGetInfoLevel.ToId = CURRENT_MAX_USER_LEVEL;
            }
            else
            {
                requestGetInfoLevel.FromId = levelReceive;
                requestGetInfoLevel.ToId = levelReceive + 20;
            }
        }

        this.sendRequest<RequestGetConst>(CommandId.GET_CONST, requestGetInfoLevel);
    }

    public void send_getLevelBonus()
    { // nhan qua level bang cach ket hop exp
        RequestGetLevelBonus requestGetLevelBonus = new RequestGetLevelBonus();
        // The request carries no fields; the server decides the bonus, and handle_getLevelBonus
        // takes the new level and experience from the reply.
        this.sendRequest<RequestGetLevelBonus>(CommandId.GET_LEVEL_BONUS, requestGetLevelBonus);
    }

    void handle_getLevelBonus(MemoryStream data)
    { // server cap nhat lai exp level
        Utils.debug("handle_getLevelBonus: ");
        ResponseGetLevelBonus response = ResponseGetLevelBonus.Deserialize(data);

        if (response.Result == ResponseCode.SUCCESS)
        {
            // On success, level, levelReceive, exp and expNext are all taken from the reply's
            // indexer, so getLevelInfo and ShowLevelUp then work from the new levelReceive.
            this.level = response.Indexer.Level;
            this.levelReceive = response.Indexer.LevelBonusReceived;
            this.exp = response.Indexer.Exp;
            this.expNext = response.Indexer.ExpNextLevel;
        }
        else
        {
            Utils.debugError("###################handle_getLevelBonus fail");
        }
        // The experience bar tween runs whether the reply succeeded or not.
        Global.hudProperties.tweenOnUpdateCallBack_Exp(0);
    }


    public void handle_Reward(MemoryStream data)
    {
        Utils.debug("handle_Reward");
        ResponseReward response = ResponseReward.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            // Two actions are handled here; a successful reward with any other action only writes
            // the debug lines.
            if (response.Action == ActionType.REDUCE_GOLD)
            {
                // For REDUCE_GOLD the thief popup is shown, then the items are spawned on screen
                // and added to storage with updateItemAmount(..., true), and the HUD is refreshed.
                // Nothing happens if the item list is null or empty.
                if (response.RewardedItem != null && response.RewardedItem.Count > 0)
                {
                    PopUpThiefHandler.instance.Show(response.RewardedItem, null, true);
                    Global.SpamItem.SpamResource(response.RewardedItem, Vector3.zero);
                    updateItemAmount(response.RewardedItem, true);  // update item
                    refreshHUD();
                }
            }
            else if (response.Action == ActionType.LOGIN_ZALO)
            {
                // The Zalo login bonus is shown only when the reply is for this user and has
                // items. onAcceptZaloItem is passed for both callbacks the dialog takes, so the
                // items are credited through the same method either way the dialog calls back.
                if (response.UserId == userGameID && response.RewardedItem != null && response.RewardedItem.Count > 0)
                {
                    InteractiveDialogHandler.ShowOkDialogWithResourceAndSpawn(ResourceManager.getText("notice", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("zalo_connected_bonus", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("ok", Languages.Package.INGAME, Languages.Lang.NONE), response.RewardedItem, onAcceptZaloItem, onAcceptZaloItem);
                }
            }
        }
        Utils.debug("DONE handle_Reward");
    }

    /// <summary>
    /// Credits a list of items: spawn effect, then add to storage, then HUD refresh. Does nothing
    /// for a null or empty list.
    /// </summary>
    public void onAcceptZaloItem(List<MsgItem> items)
    {
        if (items != null && items.Count > 0)
        {
            Global.SpamItem.SpamResource(items, Vector3.zero);
            updateItemAmount(items, true);
            refreshHUD();
        }
    }
    #endregion

    #region COMMON_HANDLE
    public void send_cheat(string code, long value = 0)
    {
        RequestCheat requestcheat = new RequestCheat();
        requestcheat.Code = code;
        // Value is set only when non-zero, so a zero value leaves the field unset in the request
        // rather than sending 0.
        if (value != 0)
        {
            requestcheat.Value = value;
        }
        this.sendRequest<RequestCheat>(CommandId.CHEAT, requestcheat);
    }

    /// <summary>
    /// Sends three separate cheat requests with the code "reset_sns_map", one each for the Zalo,
    /// Facebook and Zing Me ids held in memory. Each reply goes to handle_cheat.
    /// </summary>
    public void clearSnSMapping()
    {
        RequestCheat requestcheat = new RequestCheat();
        requestcheat.Code = "reset_sns_map";
        requestcheat.SnsType = AccountType.ZALO;
        requestcheat.SnsId = userZaloID;
        this.sendRequest<RequestCheat>(CommandId.CHEAT, requestcheat);

        requestcheat = new RequestCheat();
        requestcheat.Code = "reset_sns_map";
        requestcheat.SnsType = AccountType.FACEBOOK;
        requestcheat.SnsId = userFacebookID;
        this.sendRequest<RequestCheat>(CommandId.CHEAT, requestcheat);

        requestcheat = new RequestCheat();
        requestcheat.Code = "reset_sns_map";
        requestcheat.SnsType = AccountType.ZING_ME;
        requestcheat.SnsId = userZingID;
        this.sendRequest<RequestCheat>(CommandId.CHEAT, requestcheat);
    }

    void handle_cheat(MemoryStream data)
    {
        Utils.debug("handle_cheat");
        // Result is not checked: the indexer and storage in the reply are read as they come.
        ResponseCheat response = ResponseCheat.Deserialize(data);
        readIndexer(response.Indexer);
        readStorage(response.Storage);
        // The pet house is replaced only when the reply includes one, so a cheat that does not
        // touch pets keeps the current Pets.
        if (response.Pets != null)
        {
            this.Pets = response.Pets;
        }
        refreshHUD();
        Global.hudProperties.UpdateLevelonCheat();
    }

    void handle_NotifyQuest(MemoryStream data)
    {
        Utils.debug("handle_NotifyQuest");
        ResponseQuestUpdateNotify response = ResponseQuestUpdateNotify.Deserialize(data);
        // The reply is deserialized before this check, so the stream is consumed even when the
        // update is dropped. Updates that arrive before loading is done are dropped, not queued.
        if (!Global.isLoadingDone)
        {
            return;
        }
        // Each progress entry is handled on its own, so a reply with two finished achievements
        // shows two slider messages and plays the sound twice.
        for (int i = 0; i < response.UpdatedProgress.Count; i++)
        {
            MsgQuestProgress quesProgress = response.UpdatedProgress[i];
            switch (quesProgress.Type)
            {
                case QuestType.QUEST_ACHIEVEMENT:
                    // Every achievement in listAchievement with a matching id gets the new actions
                    // and status; the list is not left early after a match.
                    foreach (MsgQuestProgressAchievement questProgAchievement in listAchievement)
                    {
                        if (questProgAchievement.Id == quesProgress.Id)
                        {
                            questProgAchievement.Actions = quesProgress.Actions;
                            questProgAchievement.Status = quesProgress.Status;
                        }
                    }
                    UITrophyControl.checkHaveRewardNotify();
                    SliderBarControl.instance.show(ResourceManager.getTextWithPara("complete_achievement", ResourceManager.getText("achievement_" + quesProgress.Id, Languages.Package.INGAME, Languages.Lang.NONE), Languages.Package.INGAME), null);
                    Global.sound.play(enumSound.SFX_Achievement);
                    break;
                // Daily quest progress is passed to DailyQuestManager; other quest types in the
                // reply are ignored.
                case QuestType.QUEST_DAILY:
                    DailyQuestManager.ReloadQuestStatic(quesProgress);
                    break;
            }
        }
    }
    #endregion

    #region ACCOUNT
    public void requestChangeAccount(AccountType snsType, ActionType action)
    { // ACCEPT_PREVIOUS_ACCOUNT: play the account the SNS id belongs to; REJECT_PREVIOUS_ACCOUNT: keep this one
        RequestLoadPreviousAccount request = new RequestLoadPreviousAccount();
        request.SnsType = snsType;
        request.Action = action;
        this.sendRequest<RequestLoadPreviousAccount>(CommandId.LOAD_PREVIOUS_ACCOUNT, request);
    }

    void handleChangeAccount(MemoryStream data)
    {
        Utils.debug("handleChangeAccount");
        ResponseLoadPreviousAccount response = ResponseLoadPreviousAccount.Deserialize(data);
        // On success the credentials of the account to play are written to PlayerPrefs and saved
        // before the relogin, so the next login reads them from storage.
        if (response.Result == ResponseCode.SUCCESS)
        {
            PlayerPrefs.SetString(KEY_USER_ID, response.UserId);
            PlayerPrefs.SetString(KEY_USER_PASS, response.LoginPass);
            PlayerPrefs.SetInt(KEY_USER_ACC_TYPE, (int)response.AccountType);
            PlayerPrefs.Save();
            // With the change-account screen open it runs the relogin itself; without it the
            // connection is dropped instead.
            if (ChangeAccountHandler.instance != null)
            {
                ChangeAccountHandler.instance.Relogin();
            }
            else
            {
                DisconnectFromServer();
            }
        }
        else if (ChangeAccountHandler.instance != null)
        {
            ChangeAccountHandler.instance.EnableChooseButtons(true);
        }
    }

    public void OnPlayNewGame()
    { // a new guest account instead of the saved one
        // Both in-memory credentials are emptied before the restart, so RestartGame starts with no
        // user id or password set.
        userGameID = string.Empty;
        userGamePassword = string.Empty;
        RestartGame();
    }

    public void UpdateRegisterDownloadSource()
    { // the install source in the conversion data goes with the login as ThirdpartySource
        if (string.IsNullOrEmpty(conversionData))
        {
            return;
        }
        // The conversion data is parsed as a JSON object with MiniJSON. If it does not parse to a
        // dictionary, or has no non-null "media_source" key, MTOref keeps its value; otherwise it
        // gets that value as a string.
        Dictionary<string, object> conversion = Facebook.MiniJSON.Json.Deserialize(conversionData) as Dictionary<string, object>;
        object mediaSource;
        if (conversion != null && conversion.TryGetValue("media_source", out mediaSource) && mediaSource != null)
        {
            MTOref = mediaSource.ToString();
        }
    }

    public void SendInitNotify()
    { // in the play scene: the mail box, then MAIL_NOTIFY keeps it up to date; the saving event's state (the HUD's bonus button)
        send_MailBoxInfo();
        // The argument -1 is passed as it stands to sendRequestGetDiamonBonus.
        sendRequestGetDiamonBonus(-1);
    }

    public void SavePlayTime()
    {
        RequestSetInfo request = new RequestSetInfo();
        // Sends the playtime left for today from TimeLimitHandler; the request has no other field
        // set.
        request.PlayTime = TimeLimitHandler.sTodayPlaytimeRemain;
        this.sendRequest<RequestSetInfo>(CommandId.SET_INFO, request);
    }

    void handleSaveTutorialStep(MemoryStream data)
    {
        ResponseSaveTutorialStep response = ResponseSaveTutorialStep.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            // Only a successful reply moves the saved tutorial step; a failed save leaves
            // s_iServerSaveStep as it was.
            TutorialManager.s_iServerSaveStep = response.Step;
        }
    }

    void handleGiftCode(MemoryStream data)
    {
        ResponseRedeemGiftCode response = ResponseRedeemGiftCode.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            // The redeemed items are spawned, added to storage and shown in the HUD; on failure
            // only the result code is logged.
            Global.SpamItem.SpamResource(response.Items, Vector3.zero);
            updateItemAmount(response.Items, true);
            refreshHUD();
        }
        else
        {
            Utils.debugError("handleGiftCode fail " + response.Result);
        }
    }

    void HandleBroadcastMessage(MemoryStream data)
    {
        ResponseBroadcastMessage response = ResponseBroadcastMessage.Deserialize(data);
        // Each broadcast message is pushed to the notify system with its end time cast to int and
        // zeros in the other numeric slots.
        foreach (MsgBroadcastMessage message in response.Messages)
        {
            NotifySystemScript.GetInstance().pushMessage(message.Content, 0, 0, (int)message.TimeEnd, 0);
        }
    }

    void HandleAppendBroadcastMessage(MemoryStream data)
    {
        // An appended broadcast has the same reply layout, so it goes through the same handler and
        // its messages are pushed the same way.
        HandleBroadcastMessage(data);
    }
    #endregion

    #region LOGIN_DAILY_GIFT
    public void send_getDailyGift(int day, int diamond = 0, bool GetFinalBonus = false, CallbackParamMsgItems cb = null)
    { // thuong coi
        RequestDailyGiftGet requestDailyGiftGet = new RequestDailyGiftGet();
        requestDailyGiftGet.Day = day;

        // DiamondPay is set only for a positive amount; PayType is set to USE_DIAMOND in every
        // case.
        if (diamond > 0)
        {
            requestDailyGiftGet.DiamondPay = diamond;
        }
        requestDailyGiftGet.PayType = MoneyType.USE_DIAMOND;
        requestDailyGiftGet.GetFinalBonus = GetFinalBonus;
        // The callback is kept in one shared field, so a second call before the first reply
        // replaces the first callback.
        cbGetDailyGift = cb;
        this.sendRequest<RequestDailyGiftGet>(CommandId.DAILY_GIFT_GET, requestDailyGiftGet);
    }

    void handle_getDailyGift(MemoryStream data)
    {
        Utils.debug("handle_getDailyGift");
        ResponseDailyGiftGet response = ResponseDailyGiftGet.Deserialize(data);

        if (response.Result == ResponseCode.SUCCESS)
        {
            // Only the DailyGift part of the stored gift box is replaced before the gift boxes in
            // the scene are reloaded.
            usergiftbox.DailyGift = response.Giftbox.DailyGift;
            BGObjectsHandler.instance.LoadGiftboxes(usergiftbox);
            // The stored callback receives the bonus items from the reply. It is not cleared
            // afterwards, and it is not called on a failed reply.
            if (cbGetDailyGift != null)
            {
                cbGetDailyGift(response.ReceivedBonus);
            }
        }
    }
    #endregion

    #region PENGUIN
    public void requestFishOrder(CallbackNonParam cb = null)
    {
        // Only one order refresh is in flight at a time: while isSendingFishOrder is set, further
        // calls are dropped together with their callback.
        if(!isSendingFishOrder)
        {
            callbackFishOrder = cb;

            isSendingFishOrder = true;
            RequestPenguinUpdateOrder rq = new RequestPenguinUpdateOrder();
            this.sendRequest<RequestPenguinUpdateOrder>(CommandId.PET_PENGUIN_UPDATE_ORDER, rq);
        }
    }

    void responseFishOrder(MemoryStream data)
    {
        ResponsePenguinUpdateOrder response = ResponsePenguinUpdateOrder.Deserialize(data);
        // The order list is replaced whether or not the reply reports success.
        userListPenguinOrder = response.PenguinOrder;

        // The busy flag is cleared before the callback runs, so the callback can ask for another
        // refresh. The callback is cleared after it runs so it fires once.
        isSendingFishOrder = false;
        if (callbackFishOrder != null)
        {
            callbackFishOrder();
            callbackFishOrder = null;                
        }
    }


    public void requestFishExchangeOrder(int id)
    {
        RequestPenguinExchangeOrder rq = new RequestPenguinExchangeOrder();
        rq.OrderId = id;
        this.sendRequest<RequestPenguinExchangeOrder>(CommandId.PET_PENGUIN_EXCHANGE_ORDER, rq);
    }

    void responseFishExchangeOrder(MemoryStream data)
    {
        ResponsePenguinExchangeOrder response = ResponsePenguinExchangeOrder.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            userListPenguinOrder = response.PenguinOrder;
            // The item received is wrapped in a one-item list and added, then the source items the
            // order consumed are subtracted with updateItemAmount(..., false).
            List<MsgItem> special = new List<MsgItem>();
            special.Add(response.ItemDes);
            updateItemAmount(special, true);
            updateItemAmount(response.ItemSource, false);

            // The reward effect is given the same one-item list that was credited above.
            OrderManager.instance.SpawnOrderFishRewards(response.OrderId, special);
        }
    }


    public void requestFishCancelOrder(int id)
    {
        RequestPenguinCancelOrder rq = new RequestPenguinCancelOrder();
        rq.OrderId = id;
        this.sendRequest<RequestPenguinCancelOrder>(CommandId.PET_PENGUIN_CANCEL_ORDER, rq);
    }

    void responseFishCancelOrder(MemoryStream data)
    {
        ResponsePenguinCancelOrder response = ResponsePenguinCancelOrder.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            userListPenguinOrder = response.PenguinOrder;

            // The order list is replaced first, so OrderManager reads the new list when it updates
            // the cancelled order.
            OrderManager.instance.UpdateOrderFish(response.OrderId);
        }
    }

    public void sendRequestQuickWake(int petType, int petID, int petIndex, MoneyType mtype)
    {
        RequestPetWakeUp rq = new RequestPetWakeUp();
        rq.PetType = petType;
        rq.PetId = petID;
        rq.PetIndex = petIndex;
        rq.MoneyType = mtype;
        this.sendRequest<RequestPetWakeUp>(CommandId.PET_WAKE_UP, rq);
    }

    void responseQuickWake(MemoryStream data)
    {
        ResponsePetWakeUp rq = ResponsePetWakeUp.Deserialize(data);
        if (rq.Result == ResponseCode.SUCCESS)
        { 
            // The cost is taken locally from the currency named in the reply: diamonds or gold by
            // Cost, or bonus stamps (the FILL_STAMP_DOG item) by Cost items.
            if (rq.MoneyType == MoneyType.USE_DIAMOND)
            {
                diamond = diamond - (int)rq.Cost;                    
            }
            else if (rq.MoneyType == MoneyType.USE_GOLD)
            {
                gold -= rq.Cost;
            }
            else if (rq.MoneyType == MoneyType.USE_BONUS_STAMP)
            {
                 updateItemAmount((int)ItemTypeId.ITEM_BONIUS_STAMP, (int)ItemIdStamp.FILL_STAMP_DOG, (int)rq.Cost, false);
            }
            refreshHUD();
                                          
            
            // A cat reply updates PetCollection[0]; any other pet type is treated as a penguin and
            // updates PetCollection[1].
            if (rq.PetType == (int)PetType.CAT)
            {
                // The woken pet replaces the stored one only when the collection and list exist
                // and PetIndex is inside the list; the wake-up and status hide run either way.
                if (Pets.PetCollection != null && Pets.PetCollection[0] != null && Pets.PetCollection[0].Pets != null && Pets.PetCollection[0].Pets.Count > rq.PetIndex)
                {
                    Pets.PetCollection[0].Pets[rq.PetIndex] = rq.Pet;
                }
                // The check flag is set before PetWakeUp so the controller rereads the cat data.
                PetController.needCheckCatData = true;
                PetController.instance.PetWakeUp((int)PetType.CAT);
                BGObjectsHandler.instance.catStatus.hide();
            }
            else
            {
                if (Pets.PetCollection != null && Pets.PetCollection[1] != null && Pets.PetCollection[1].Pets != null && Pets.PetCollection[1].Pets.Count > rq.PetIndex)
                {
                    Pets.PetCollection[1].Pets[rq.PetIndex] = rq.Pet;
                }
                PetController.needCheckPenguinData = true;
                PetController.instance.PetWakeUp((int)PetType.PENGUIN);
                BGObjectsHandler.instance.penguinStatus.hide();
            }
        }
    }
    #endregion
    #region PET

    public void send_CollectedExp(int petType)
    {
        int addExp = 0;
        // Pet type 0 walks the dog list, and cat walks PetCollection[0]; any other type sends
        // nothing.
        if (petType == 0)
        {
            for (int i = 0; i < Pets.Pets.Count; i++)
            {
                // One PET_COLLECT_EXP request is sent per pet with dropped experience above zero,
                // each with its own list index and id. Local pet data is not changed here.
                if (Pets.Pets[i].DropExpCurrent > 0)
                {
                    var request = new RequestPetCollectExp();
                    request.PetIndex = i;
                    request.PetId = Pets.Pets[i].Id;
                    request.PetType = Pets.Pets[i].Type;
                    this.sendRequest<RequestPetCollectExp>(CommandId.PET_COLLECT_EXP, request);

                    addExp += (int)Pets.Pets[i].DropExpCurrent;

                }
            }
        }
        else if (petType == (int)PetType.CAT && Pets.PetCollection != null && Pets.PetCollection[0] != null)
        {
            for (int i = 0; i < Pets.PetCollection[0].Pets.Count; i++)
            {
                MsgPet pet = Pets.PetCollection[0].Pets[i];
                if (pet.DropExpCurrent > 0)
                {
                    var request = new RequestPetCollectExp();
                    request.PetIndex = i;
                    request.PetId = pet.Id;
                    request.PetType = pet.Type;
                    this.sendRequest<RequestPetCollectExp>(CommandId.PET_COLLECT_EXP, request);

                    addExp += (int)pet.DropExpCurrent;
                }
            }
        }
    }

    public void send_ChangePet(int petType, int index)
    {
        RequestPetSelect requestPetSelect = new RequestPetSelect();
        requestPetSelect.PetIndex = index;
        requestPetSelect.PetType = petType;
        requestPetSelect.GardenId = CurrentGardenId;
        this.sendRequest<RequestPetSelect>(CommandId.PET_SELECT, requestPetSelect);
    }
    public void send_ChangeHouse(int id,int gardenID=0)
    {
        RequestPetChangeHouse requestPetSelect = new RequestPetChangeHouse();
        requestPetSelect.HouseId = id;
        // A gardenID of 0 or below means the current garden.
        if (gardenID > 0)
        {
            requestPetSelect.GardenId = gardenID;
        }
        else
        {
            requestPetSelect.GardenId = CurrentGardenId;
        }
        this.sendRequest<RequestPetChangeHouse>(CommandId.PET_HOUSE_CHANGE, requestPetSelect);
    }

    public void send_getInfoRescuePet(int id, bool isRescue = false)
    {
        RequestRescuePet requestRescuePet = new RequestRescuePet();
        requestRescuePet.PetId = id;
        requestRescuePet.CheckActivated = isRescue;
        this.sendRequest<RequestRescuePet>(CommandId.PET_RESCUE, requestRescuePet);
        // After sending, a rescue is applied locally at once. The friend-list test reads
        // DogTutorial.rescueInfo, set by an earlier handle_getInfoRescuePet reply, not by the
        // reply to this request.
        if (isRescue)
        {
            if(requestRescuePet.LetItGo || (isRescue && DogTutorial.rescueInfo != null && DogTutorial.rescueInfo.FriendList != null && DogTutorial.rescueInfo.FriendList.Count >= 4))
            {
                // The first dog is made active with a TimeFull of server time plus 43200, and its
                // status display is refreshed.
                Pets.Activated = true;
                Pets.ActivePetIndex = 0;
                Pets.Pets[0].TimeFull= getServerTimeLong() + 43200L;
                BGObjectsHandler.instance.refreshDogStatus(0,false);
            }
        }
    }

    void handle_getInfoRescuePet(MemoryStream data)
    {
        Utils.debug("handle_getInfoRescuePet");
        ResponseRescuePet response = ResponseRescuePet.Deserialize(data);
        Utils.debug("response.Result : "+response.Result);
        if (response.Result == ResponseCode.SUCCESS)
        {
            // A player at level 8 or above also asks for the invite items on each successful
            // rescue reply.
            if(level >= 8)
            {
                sendRequestItemInvite ();
            }
            DogTutorial.rescueInfo = response;
            // The whole pet house is replaced only when the reply carries one.
            if (response.PetHouse != null)
            {
                this.Pets = response.PetHouse;
                BGObjectsHandler.instance.refreshDogStatus(0, false);
            }
        }
        else if (response.Result == ResponseCode.ERROR_INVALID_PARAM)
        {
            DogTutorial.rescueInfo = new ResponseRescuePet();
            DogTutorial.rescueInfo.FriendList = new List<MsgFriend>();
        }
    }

    public void send_buyRescuer(int id)
    {
        RequestAddPetRescuer requestAddPetRescuer = new RequestAddPetRescuer();
        requestAddPetRescuer.PetId = id;
        this.sendRequest<RequestAddPetRescuer>(CommandId.ADD_PET_RESCUER, requestAddPetRescuer);
    }

    void handle_buyRescuer(MemoryStream data)
    {
        Utils.debug("handle_buyRescuer");
        ResponseAddPetRescuer response = ResponseAddPetRescuer.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            // On success, 10 is taken from diamond locally; no amount is read from the reply.
            diamond -= 10;
            refreshHUD();
        }
    }

    public void send_FeedPet(MsgPet pet, int idBone, MoneyType mType)
    {//mType MoneyType.USE_DIAMOND hoặc MoneyType.USE_GOLD
        RequestPetFeed requestFeedPet = new RequestPetFeed();
        requestFeedPet.PetType = pet.Type;
        requestFeedPet.FoodId = idBone;
        requestFeedPet.PetId = pet.Id;
        // The pet's list index is looked up from its type and id when the request is built, with
        // true as the third argument, where bath, reset and play pass false.
        requestFeedPet.PetIndex = getIndexOfPet(pet.Type, pet.Id, true);
        requestFeedPet.BuyType = mType;
        requestFeedPet.GardenId = CurrentGardenId;
        this.sendRequest<RequestPetFeed>(CommandId.PET_FEED, requestFeedPet);
    }

    void handle_FeedPet(MemoryStream data)
    {
        Utils.debug("handle_FeedPet");
        ResponsePetFeed responseFeedPet = ResponsePetFeed.Deserialize(data);
        if (responseFeedPet.Result == ResponseCode.SUCCESS)
        {
            // The charge shown and applied depends on the reply's BuyType: negative diamond or
            // gold with a spend effect, or one food item of type ITEM_FEED_DOMESTIC_BIRD with the
            // reply's FoodId.
            if (responseFeedPet.BuyType == Farm.MoneyType.USE_DIAMOND)
            {
                Global.SpamItem.SpamResource(ItemTypeId.ITEM_INGAME_CURRENCY2, 0, -(int)responseFeedPet.SpentMoney, Vector3.zero);
                UpdateDiamond((int)-responseFeedPet.SpentMoney);
            }
            else if (responseFeedPet.BuyType == Farm.MoneyType.USE_GOLD)
            {
                Global.SpamItem.SpamResource(ItemTypeId.ITEM_INGAME_CURRENCY1, 0, -(int)responseFeedPet.SpentMoney, Vector3.zero);
                UpdateGold((int)-responseFeedPet.SpentMoney);
            }
            else if (responseFeedPet.BuyType == Farm.MoneyType.USE_ITEM)
            {
                updateItemAmount((int)ItemTypeId.ITEM_FEED_DOMESTIC_BIRD, responseFeedPet.FoodId, -1);
            }


            if (responseFeedPet.PetType == 0)
            {
                // Only the dog foods 1, 2 and 4 are logged with FBManager; the dog sound plays for
                // any food.
                if(responseFeedPet.FoodId == 1 || responseFeedPet.FoodId == 4 || responseFeedPet.FoodId == 2)
                {
                    FBManager.LogFeedDog(responseFeedPet.FoodId);
                }
                Global.sound.play(enumSound.SFX_Dog);
                // The stored pet is replaced only if the id at that index still matches the
                // reply's pet id, so a list that changed while the request was pending is not
                // overwritten at the wrong slot.
                if (Pets.Pets[responseFeedPet.PetIndex].Id == responseFeedPet.PetId)
                {
                    // The level-up popup lock is set before the pet is replaced; the popup here is
                    // shown only when the new level is higher. Example: level 3 before and 4 in
                    // the reply shows it, 4 and 4 does not.
                    PetInfo.lockLevelUpPopUp = true;
                    MsgPet currentPet = Pets.Pets[responseFeedPet.PetIndex];
                    int level = currentPet.Level;
                    int newLevel = responseFeedPet.TargetPet.Level;
                    Pets.Pets[responseFeedPet.PetIndex] = responseFeedPet.TargetPet;
                    if (level < newLevel)
                    {
                        InteractiveDialogHandler.ShowPopUpLevelUp(responseFeedPet.PetType, responseFeedPet.PetId, newLevel);
                    }
                }
            }
            else
            {
                // Cat foods 302 to 304 are logged and play the cat sound; penguin foods 402 to 404
                // are logged with no sound.
                if(responseFeedPet.FoodId == 302 || responseFeedPet.FoodId == 303 || responseFeedPet.FoodId == 304)
                {
                    FBManager.LogFeedCat(responseFeedPet.FoodId);
                    Global.sound.play(enumSound.SFX_Cat);
                }else if(responseFeedPet.FoodId == 402 || responseFeedPet.FoodId == 403 || responseFeedPet.FoodId == 404)
                {
                    FBManager.LogFeedPenguin(responseFeedPet.FoodId);
                }
                // Cats map to PetCollection[0] and penguins to PetCollection[1]; any other non-dog
                // type falls back to index 0. The matching check flag tells PetController to
                // reread that pet's data.
                int petIndex = 0;
                if (responseFeedPet.PetType == (int)PetType.CAT)
                {
                    petIndex = 0;
                    PetController.needCheckCatData = true;
                }
                else if (responseFeedPet.PetType == (int)PetType.PENGUIN)
                {
                    petIndex = 1;
                    PetController.needCheckPenguinData = true;
                }

                List<MsgPet> pets = Pets.PetCollection[petIndex].Pets;
                if (pets[responseFeedPet.PetIndex].Id == responseFeedPet.PetId)
                {
                    PetInfo.lockLevelUpPopUp = true;
                    MsgPet currentPet = pets[responseFeedPet.PetIndex];
                    int level = currentPet.Level;
                    int newLevel = responseFeedPet.TargetPet.Level;
                    pets[responseFeedPet.PetIndex] = responseFeedPet.TargetPet;
                    if (level < newLevel)
                    {
                        InteractiveDialogHandler.ShowPopUpLevelUp(responseFeedPet.PetType, responseFeedPet.PetId, newLevel);
                    }
                }
            }

            // Open pet screens are told of the result after local data is updated, so they read
            // the new pet.
            if (DogPlayHouseHandler.instance != null)
            {
                DogPlayHouseHandler.instance.OnResponseFeedPet(responseFeedPet);
            }

            if (PetRoomController.instance != null)
            {
                PetRoomController.instance.OnSelectPet(responseFeedPet.PetType, responseFeedPet.PetId);
            }
            // The daily count of food bought with gold is updated from the reply for that food id.
            UpdateNumFoodbuy(responseFeedPet.FoodId, responseFeedPet.BuyGoldToday);
            refreshHUD();
        }
        else
        {
            Utils.debugError("handle_FeedPet fail");
        }
    }

    public void send_BathPet(MsgPet pet, int idItem, MoneyType bType)
    {//bType MoneyType.USE_DIAMOND hoặc MoneyType.USE_GOLD
        RequestPetTakeBath requestFeedPet = new RequestPetTakeBath();
        requestFeedPet.ItemId = idItem;
        requestFeedPet.PetId = pet.Id;
        requestFeedPet.PetType = pet.Type;
        // The list index sent is looked up when the request is built, with false as the third
        // argument of getIndexOfPet.
        requestFeedPet.PetIndex = getIndexOfPet(pet.Type, pet.Id, false);
        requestFeedPet.BuyType = bType;
        this.sendRequest<RequestPetTakeBath>(CommandId.PET_TAKE_BATH, requestFeedPet);
    }

    void handle_BathPet(MemoryStream data)
    {
        Utils.debug("handle_BathPet");
        ResponsePetTakeBath responseBathPet = ResponsePetTakeBath.Deserialize(data);
        if (responseBathPet.Result == ResponseCode.SUCCESS)
        {
            // The charge follows the same three branches as feeding: diamond, gold, or one item of
            // type ITEM_FEED_DOMESTIC_BIRD with the reply's ItemId.
            if (responseBathPet.BuyType == Farm.MoneyType.USE_DIAMOND)
            {
                Global.SpamItem.SpamResource(ItemTypeId.ITEM_INGAME_CURRENCY2, 0, -(int)responseBathPet.SpendMoney, Vector3.zero);
                UpdateDiamond((int)-responseBathPet.SpendMoney);
            }
            else if (responseBathPet.BuyType == Farm.MoneyType.USE_GOLD)
            {
                Global.SpamItem.SpamResource(ItemTypeId.ITEM_INGAME_CURRENCY1, 0, -(int)responseBathPet.SpendMoney, Vector3.zero);
                UpdateGold((int)-responseBathPet.SpendMoney);
            }
            else if (responseBathPet.BuyType == Farm.MoneyType.USE_ITEM)
            {
                updateItemAmount((int)ItemTypeId.ITEM_FEED_DOMESTIC_BIRD, responseBathPet.ItemId, -1);
            }

            if (responseBathPet.PetType == 0)
            {
                Global.sound.play(enumSound.SFX_Dog);
                if (Pets.Pets[responseBathPet.PetIndex].Id == responseBathPet.PetId)
                {
                    PetInfo.lockLevelUpPopUp = true;
                    MsgPet currentPet = Pets.Pets[responseBathPet.PetIndex];
                    int level = currentPet.Level;
                    int newLevel = responseBathPet.TargetPet.Level;
                    Pets.Pets[responseBathPet.PetIndex] = responseBathPet.TargetPet;
                    if (level < newLevel)
                    {                            
                        InteractiveDialogHandler.ShowPopUpLevelUp(responseBathPet.PetType, responseBathPet.PetId, newLevel);
                    }
                }
            }
            else
            {
                // The cat sound plays for any non-dog pet here; penguins map to PetCollection[1]
                // and every other non-dog type to PetCollection[0].
                Global.sound.play(enumSound.SFX_Cat);
                List<MsgPet> pets = Pets.PetCollection[responseBathPet.PetType == (int)PetType.PENGUIN ? 1 : 0].Pets;
                if (pets[responseBathPet.PetIndex].Id == responseBathPet.PetId)
                {
                    PetInfo.lockLevelUpPopUp = true;
                    MsgPet currentPet = pets[responseBathPet.PetIndex];
                    int level = currentPet.Level;
                    int newLevel = responseBathPet.TargetPet.Level;
                    pets[responseBathPet.PetIndex] = responseBathPet.TargetPet;
                    if (level < newLevel)
                    {
                        InteractiveDialogHandler.ShowPopUpLevelUp(responseBathPet.PetType, responseBathPet.PetId, newLevel);
                          
                    }
                }
            }

            if (DogPlayHouseHandler.instance != null)
            {
                DogPlayHouseHandler.instance.OnResponseBathDog(responseBathPet);
            }

            if (PetRoomController.instance != null)
            {
                PetRoomController.instance.OnSelectPet(responseBathPet.PetType, responseBathPet.PetId);
            }

            // Event chips granted with the bath are spawned slightly below the centre and added to
            // storage.
            if (responseBathPet.EventGetChip != null)
            {
                Global.SpamItem.SpamResource(responseBathPet.EventGetChip,new Vector3(0,-1,0));
                updateItemAmount(responseBathPet.EventGetChip, true);
            }

            refreshHUD();
        }
        else
        {
            Utils.debugError("handle_BathPet fail");
        }
    }
    #endregion

    #region RESET
    /// <summary>
    /// The payment type defaults to diamonds.
    /// </summary>
    public void send_ResetBath(MsgPet pet, MoneyType mType = MoneyType.USE_DIAMOND)
    {//bType MoneyType.USE_DIAMOND hoặc MoneyType.USE_GOLD
        RequestPetResetBath requestResetBath = new RequestPetResetBath();
        requestResetBath.BuyType = mType;
        requestResetBath.PetType = pet.Type;
        requestResetBath.PetId = pet.Id;
        requestResetBath.PetIndex = getIndexOfPet(pet.Type, pet.Id, false);
        this.sendRequest<RequestPetResetBath>(CommandId.PET_RESET_BATH, requestResetBath);
    }

    void handleResetBath(MemoryStream data)
    {
        ResponsePetResetBath response = ResponsePetResetBath.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            // Only a diamond payment is deducted here; other BuyType values change no currency
            // locally. The reply's BuyType is passed to the spend effect.
            if (response.BuyType == MoneyType.USE_DIAMOND)
            {
                UpdateDiamond(-(int)response.SpentMoney, true);
                Global.SpamItem.SpamResource(response.BuyType, -(int)response.SpentMoney, Vector3.zero);
            }

            // Pet replacement and the level-up popup follow the same id-checked rules as feeding
            // and bathing.
            if (response.PetType == 0)
            {
                Global.sound.play(enumSound.SFX_Dog);
                if (Pets.Pets[response.PetIndex].Id == response.PetId)
                {
                    PetInfo.lockLevelUpPopUp = true;
                    MsgPet currentPet = Pets.Pets[response.PetIndex];
                    int level = currentPet.Level;
                    int newLevel = response.TargetPet.Level;
                    Pets.Pets[response.PetIndex] = response.TargetPet;
                    if (level < newLevel)
                    {
                        InteractiveDialogHandler.ShowPopUpLevelUp(response.PetType, response.PetId, newLevel);
                    }
                }
            }
            else
            {
                Global.sound.play(enumSound.SFX_Cat);
                List<MsgPet> pets = Pets.PetCollection[response.PetType == (int)PetType.PENGUIN ? 1 : 0].Pets;
                if (pets[response.PetIndex].Id == response.PetId)
                {
                    PetInfo.lockLevelUpPopUp = true;
                    MsgPet currentPet = pets[response.PetIndex];
                    int level = currentPet.Level;
                    int newLevel = response.TargetPet.Level;
                    pets[response.PetIndex] = response.TargetPet;
                    if (level < newLevel)
                    {
                        InteractiveDialogHandler.ShowPopUpLevelUp(response.PetType, response.PetId, newLevel);
                    }
                }
            }

            if (DogPlayHouseHandler.instance != null)
            {
                DogPlayHouseHandler.instance.OnResponseResetBath(response);
            }

            if (PetRoomController.instance != null)
            {
                PetRoomController.instance.OnSelectPet(response.PetType, response.PetId);
            }
        }
    }

    public void send_ResetPlay(MsgPet pet, MoneyType mType = MoneyType.USE_DIAMOND)
    {//bType MoneyType.USE_DIAMOND hoặc MoneyType.USE_GOLD
        RequestPetResetPlay requestResetPlay = new RequestPetResetPlay();
        requestResetPlay.BuyType = mType;
        requestResetPlay.PetId = pet.Id;
        requestResetPlay.PetType = pet.Type;
        requestResetPlay.PetIndex = getIndexOfPet(pet.Type, pet.Id, false);
        this.sendRequest<RequestPetResetPlay>(CommandId.PET_RESET_PLAY, requestResetPlay);
    }

    void handleResetPlay(MemoryStream data)
    {
        ResponsePetResetPlay response = ResponsePetResetPlay.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            if (response.BuyType == MoneyType.USE_DIAMOND)
            {
                UpdateDiamond(-(int)response.SpentMoney, true);
                Global.SpamItem.SpamResource(response.BuyType, -(int)response.SpentMoney, Vector3.zero);
            }
            // Dogs use Pets.Pets; other types pick PetCollection[1] for penguins and
            // PetCollection[0] otherwise.
            List<MsgPet> resetPets = response.PetType == 0 ? Pets.Pets : Pets.PetCollection[response.PetType == (int)PetType.PENGUIN ? 1 : 0].Pets;
            // The pet is replaced only when the id at that index matches; this reset shows no
            // level-up popup and does not set lockLevelUpPopUp.
            if (resetPets[response.PetIndex].Id == response.PetId)
            {
                resetPets[response.PetIndex] = response.TargetPet;
            }

            if (DogPlayHouseHandler.instance != null)
            {
                DogPlayHouseHandler.instance.OnResponseResetPlay(response);
            }

            if (PetRoomController.instance != null)
            {
                PetRoomController.instance.OnSelectPet(response.PetType, response.PetId);
            }
        }
    }

    public void send_PlayPet(MsgPet pet, int idItem, MoneyType bType)
    {//bType MoneyType.USE_DIAMOND hoặc MoneyType.USE_GOLD
        RequestPetPlay requestPlayPet = new RequestPetPlay();
        requestPlayPet.ItemId = idItem;
        requestPlayPet.PetId = pet.Id;
        requestPlayPet.PetType = pet.Type;
        // The list index sent is looked up when the request is built, with false as the third
        // argument of getIndexOfPet.
        requestPlayPet.PetIndex = getIndexOfPet(pet.Type, pet.Id, false);
        requestPlayPet.BuyType = bType;
        this.sendRequest<RequestPetPlay>(CommandId.PET_PLAY, requestPlayPet);
    }

    void handle_PlayPet(MemoryStream data)
    {
        Utils.debug("handle_PlayPet");
        ResponsePetPlay responsePlayPet = ResponsePetPlay.Deserialize(data);
        if (responsePlayPet.Result == ResponseCode.SUCCESS)
        {
            if (responsePlayPet.BuyType == Farm.MoneyType.USE_DIAMOND)
            {
                Global.SpamItem.SpamResource(ItemTypeId.ITEM_INGAME_CURRENCY2, 0, -(int)responsePlayPet.SpentMoney, Vector3.zero);
                UpdateDiamond((int)-responsePlayPet.SpentMoney);
            }
            else if (responsePlayPet.BuyType == Farm.MoneyType.USE_GOLD)
            {
                Global.SpamItem.SpamResource(ItemTypeId.ITEM_INGAME_CURRENCY1, 0, -(int)responsePlayPet.SpentMoney, Vector3.zero);
                UpdateGold((int)-responsePlayPet.SpentMoney);
            }
            else if (responsePlayPet.BuyType == Farm.MoneyType.USE_ITEM)
            {
                updateItemAmount((int)ItemTypeId.ITEM_FEED_DOMESTIC_BIRD, responsePlayPet.ItemId, -1);
            }

            // Dogs get the dog sound and list; every other type plays the cat sound and uses
            // PetCollection[1] for penguins or PetCollection[0] otherwise.
            List<MsgPet> pets;
            if (responsePlayPet.PetType == 0)
            {
                Global.sound.play(enumSound.SFX_Dog);
                pets = Pets.Pets;
            }
            else
            {
                Global.sound.play(enumSound.SFX_Cat);
                pets = Pets.PetCollection[responsePlayPet.PetType == (int)PetType.PENGUIN ? 1 : 0].Pets;
            }
            // Here the index is also checked against the list size before the id match, so an
            // index past the end skips the update instead of reading out of range.
            if (responsePlayPet.PetIndex < pets.Count && pets[responsePlayPet.PetIndex].Id == responsePlayPet.PetId)
            {
                PetInfo.lockLevelUpPopUp = true;
                int level = pets[responsePlayPet.PetIndex].Level;
                int newLevel = responsePlayPet.TargetPet.Level;
                pets[responsePlayPet.PetIndex] = responsePlayPet.TargetPet;
                if (level < newLevel)
                {
                    InteractiveDialogHandler.ShowPopUpLevelUp(responsePlayPet.PetType, responsePlayPet.PetId, newLevel);
                }
            }

            if (DogPlayHouseHandler.instance != null)
            {
                DogPlayHouseHandler.instance.OnResponsePlayDog(responsePlayPet);
            }

            if (PetRoomController.instance != null)
            {
                PetRoomController.instance.OnSelectPet(responsePlayPet.PetType, responsePlayPet.PetId);
            }
            refreshHUD();
        }
        else
        {
            Utils.debugError("handle_PlayPet fail");
        }
    }
    #endregion

    #region PET_SKILL
    public void send_PetSniff(PetSniffType sniffType)
    { // the dog looks for friends with gold, bugs, worms or a hungry pet
        RequestPetSniff requestPetSniff = new RequestPetSniff();
        requestPetSniff.PetSniffType = (int)sniffType;
        // The sniff is always sent for the active dog's index.
        requestPetSniff.PetIndex = Pets.ActivePetIndex;
        this.sendRequest<RequestPetSniff>(CommandId.PET_SNIFF, requestPetSniff);
    }

    void handle_PetSniff(MemoryStream data)
    {
        ResponsePetSniff response = ResponsePetSniff.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            // On success the reply goes to the scene to show what was found; on failure the dog's
            // status bubble is hidden.
            BGObjectsHandler.instance.callbackDogSniff(response);
        }
        else
        {
            BGObjectsHandler.instance.dogStatus.hide();
        }
    }

    public void send_PetStrangerSniff(PetSniffType sniffType)
    {
        RequestPetSniffStranger requestPetSniff = new RequestPetSniffStranger();
        requestPetSniff.PetSniffType = (int)sniffType;
        requestPetSniff.PetIndex = Pets.ActivePetIndex;
        this.sendRequest<RequestPetSniffStranger>(CommandId.PET_SNIFF_SRANGER, requestPetSniff);
    }

    void handle_PetStrangerSniff(MemoryStream data)
    {
        ResponsePetSniffStranger response = ResponsePetSniffStranger.Deserialize(data);
        // The status bubble is hidden first on any result; only a successful reply opens the
        // stranger list.
        BGObjectsHandler.instance.dogStatus.hide();
        if (response.Result == ResponseCode.SUCCESS)
        {
            FriendStrangerListPanel.instance.showWithOrder(response);
        }
    }

    public void send_PetChangeSkin(int skinID)
    { // the skin of the dog in use; its own id takes it back to its own look
        RequestPetChangeSkin requestChangeSkin = new RequestPetChangeSkin();
        requestChangeSkin.PetIndex = Pets.ActivePetIndex;
        requestChangeSkin.SkinId = skinID;
        this.sendRequest<RequestPetChangeSkin>(CommandId.PET_CHANGE_SKIN, requestChangeSkin);
    }

    void handle_PetChangeSkin(MemoryStream data)
    {
        ResponsePetChangeSkin response = ResponsePetChangeSkin.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            // The returned pet is stored only if its index is inside the dog list; the dog skin is
            // refreshed either way.
            if (response.PetIndex < Pets.Pets.Count)
            {
                Pets.Pets[response.PetIndex] = response.TargetPet;
            }
            BGObjectsHandler.instance.refreshDogSkin();
        }
    }
    #endregion

    #region PET_DIARY
    public void send_collectGoldPet()
    { // what the pets kept from thieves (gold, ladybugs)
        // Collecting sends no entry ids; the server replies with what was collected.
        send_updateDiary(DiaryAction.DIARY_ACTION_COLLECT_GOLD, new List<string>());
    }

    public void send_countEntry(List<string> entryIDs)
    {
        send_updateDiary(DiaryAction.DIARY_ACTION_COUNT, entryIDs);
    }

    public void send_readLog(string entryID)
    {
        send_updateDiary(DiaryAction.DIARY_ACTION_READ, new List<string> { entryID });
    }

    public void send_deleteEntry(string entryID)
    {
        send_updateDiary(DiaryAction.DIARY_ACTION_DELETE, new List<string> { entryID });
    }

    public void send_feedLog(string entryID)
    {
        send_updateDiary(DiaryAction.DIARY_ACTION_FEED, new List<string> { entryID });
    }

    /// <summary>
    /// All diary actions share this request and DIARY_UPDATE; the list of entry ids is sent as
    /// given.
    /// </summary>
    void send_updateDiary(DiaryAction action, List<string> entryIDs)
    {
        RequestDiaryUpdate requestDiaryUpdate = new RequestDiaryUpdate();
        requestDiaryUpdate.Action = action;
        requestDiaryUpdate.EntryIds = entryIDs;
        this.sendRequest<RequestDiaryUpdate>(CommandId.DIARY_UPDATE, requestDiaryUpdate);
    }

    void handle_daiary_update(MemoryStream data)
    {
        ResponseDiaryUpdate response = ResponseDiaryUpdate.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            // Collected items are credited only for the collect action and only when the list has
            // entries.
            if (response.Action == DiaryAction.DIARY_ACTION_COLLECT_GOLD && response.CollectedItems.Count > 0)
            {
                Global.SpamItem.SpamResource(response.CollectedItems, Vector3.zero);
                updateItemAmount(response.CollectedItems, true);
                refreshHUD();
            }
            // The stored diary and the bowl display are updated whenever the reply carries a
            // diary, for any action.
            if (response.Diary != null)
            {
                petDiary = response.Diary;
                BGObjectsHandler.instance.UpdateBowl();
            }
            // After a delete the mail panel reloads the log so the removed entry disappears.
            if (response.Action == DiaryAction.DIARY_ACTION_DELETE)
            {
                MailPanelHandler.StaticLoadLog();
            }
        }
    }
    #endregion

    #region PET_AUTO
    public void sendRequestFeedAutoPet(int petAutoID, int petIndex, int foodID)
    {
        RequestPetAutoFeed request = new RequestPetAutoFeed();
        request.PetId = petAutoID;
        request.PetIndex = petIndex;
        request.FoodId = foodID;
        this.sendRequest<RequestPetAutoFeed>(CommandId.PET_AUTO_FEED, request);
    }

    void handlePetAutoFeed(MemoryStream data)
    {
        ResponsePetAutoFeed response = ResponsePetAutoFeed.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            // One food item of the fed FoodId is subtracted locally on success.
            updateItemAmount((int)ItemTypeId.ITEM_FEED_DOMESTIC_BIRD, response.FoodId, -1);
            // The auto pet is found by id in listPetAuto; an index below 0 means it is not in the
            // list and only curPetAuto is checked.
            int index = PetIndex(response.PetAuto.Id);
            if (index >= 0)
            {
                listPetAuto.Pets[index] = response.PetAuto;
            }
            // The current auto pet is replaced only when it is the one that was fed.
            if (curPetAuto != null && curPetAuto.Id == response.PetAuto.Id)
            {
                curPetAuto = response.PetAuto;
            }
            refreshHUD();
        }
    }

    public void sendRequestChangeAutoPet(int petAutoID, int petIndex)
    {
        RequestPetAutoChange request = new RequestPetAutoChange();
        request.PetId = petAutoID;
        request.PetIndex = petIndex;
        request.GardenId = CurrentGardenId;
        this.sendRequest<RequestPetAutoChange>(CommandId.PET_AUTO_CHANGE, request);
    }

    void handlePetAutoChange(MemoryStream data)
    {
        ResponsePetAutoChange response = ResponsePetAutoChange.Deserialize(data);
        if (response.Result == ResponseCode.SUCCESS)
        {
            // The reply carries the current auto pet and the full list; a null current pet turns
            // the auto behaviour off, any other value turns it on.
            curPetAuto = response.CurPetauto;
            listPetAuto = response.Petautos;
            if (curPetAuto == null)
            {
                AutoBehavior._instance.DisablePet();
            }
            else
            {
                AutoBehavior._instance.EnablePet();
            }
        }
    }
    #endregion

	public void ShowLevelUp()
	{
		// The level-up panel opens when the player's level is above the last level whose bonus was
		// received, the panel is not already shown, and the UI manager and its level-up panel
		// exist. Example: level 12 with levelReceive 11 opens it, level 12 with levelReceive 12
		// does not.
		if (level > levelReceive && !LevelUpControl.isShow && Global.UImanager != null && Global.UImanager.levelup != null)
		{
			Global.UImanager.levelup.show();
		}
	}
}
