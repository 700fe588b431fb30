/*
 * Shows one daily-quest action row and handles its buttons. LoadAction stores the action and its
 * parent quest progress. ReloadUI then builds everything shown from those two fields: the progress
 * text, either the done check or the diamond quick-complete button, a localized description with
 * its placeholders filled, and an icon plus an optional guide or share button chosen by the action
 * type in Params[0]. OnQuickComplete spends diamonds, marks the action complete locally and asks
 * DailyQuestManager to reload, while OnGuideBtn hides that manager and opens a related screen.
 * getPreQuestDone reports whether the quest whose Id is one lower is DONE, which is the condition
 * ReloadUI's last flag uses to hide the guide button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Prime31;
using Farm;

public class QuestActionHandler : MonoBehaviour
{
	#region /* Variable */

	public Image questTypeIcon;
	public Text questProgress;
	public Text questDesc;
	public GameObject doneCheckObj;
    public GameObject shareBtnObj;
    public GameObject guideBtnObj;
    public Text guideBtnText;
    public Button quickCompleteBtn;
    public Text quickCompletePrice;

	/// <summary>
	/// These two fields are set only by LoadAction. OnQuickComplete, OnGuideBtn and getPreQuestDone
	/// dereference them with no null check, so LoadAction must run before any of those.
	/// </summary>
	private MsgQuestAction actionData;
    private MsgQuestProgress progressData;

	#endregion

	#region /* Method */
	/// <summary>
	/// The ref parameters are only read and copied into the fields. prequestdone is forwarded as
	/// ReloadUI's requestdone flag.
	/// </summary>
	public void LoadAction(ref MsgQuestProgress progress, ref MsgQuestAction action, bool lockQuickBuy, bool prequestdone)
	{
		actionData = action;
        progressData = progress;
        ReloadUI(lockQuickBuy, prequestdone);
	}

    public void ReloadUI(bool lockQuickBuy, bool requestdone)
    {
        // Without loaded action data the row is left untouched.
        if (actionData != null)
        {
            // Params[0] holds the action type, which picks both the description key and the switch
            // case. Some cases also read Params[1] as an item id.
            int actionType = actionData.Requirement.Params[0];
            // A finished action is clamped so the progress never reads above its target: Complete
            // 5 against Value 3 is stored and shown as 3/3.
            if (actionData.Complete >= actionData.Requirement.Value)
            {
                actionData.Complete = actionData.Requirement.Value;
                questProgress.text = actionData.Complete + "/" + actionData.Requirement.Value;
                doneCheckObj.SetActive(true);
                quickCompleteBtn.gameObject.SetActive(false);
            }
            else
            {
                // Unfinished progress is wrapped in a rich-text white tag, so 1/3 becomes
                // <color=white>1/3</color>. The quick-complete button shows the diamond price but
                // cannot be pressed while lockQuickBuy is true.
                questProgress.text = "<color=white>" + actionData.Complete + "/" + actionData.Requirement.Value + "</color>";
                doneCheckObj.SetActive(false);
                quickCompleteBtn.gameObject.SetActive(true);
                quickCompleteBtn.interactable = !lockQuickBuy;
                quickCompletePrice.text = progressData.PriceDiamondCompleteAnAction.ToString();
                
            }
            // The text key is built from the type, so type 4 reads qa_desc_4. Its <number>
            // placeholder is then filled with the target value, and some cases later fill
            // <seed_name> or <pot_name>.
            string desc = ResourceManager.getText("qa_desc_" + actionType, Languages.Package.INGAME, Languages.Lang.NONE);
            questDesc.text = desc.Replace("<number>", actionData.Requirement.Value.ToString());

            // Both optional buttons are reset here so each case turns on only what it needs. A
            // type with no case shows neither button and keeps whatever sprite the icon already
            // had.
            shareBtnObj.SetActive(false);
            guideBtnObj.SetActive(false);
            switch (actionType)
            {
                case (int)EnumQuestType.QUEST_SHOP:
                    questTypeIcon.sprite = ResourceManager.getSprite("farm_hud_ipad_41");
                    break;
                case (int)EnumQuestType.QUEST_LEVEL:
                    questTypeIcon.sprite = ResourceManager.getSprite("farm_hud_ipad_97");
                    break;
                case (int)EnumQuestType.QUEST_FERTILIZED:
                    questTypeIcon.sprite = ResourceManager.getSprite("item_support_1");
                    guideBtnObj.SetActive(true);
                    guideBtnText.text = ResourceManager.getText("quest_guide_2", Languages.Package.INGAME, Languages.Lang.NONE);
                    break;
                case (int)EnumQuestType.QUEST_SEED:
                    // A Params[1] of 0 means any plant, so the text uses the any_plant string and
                    // a generic icon. Any other value uses that seed's item name and sprite. The
                    // other seed-based cases repeat this pattern.
                    int seed = actionData.Requirement.Params[1];
                    if (seed == 0)
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getText("any_plant", Languages.Package.INGAME, Languages.Lang.NONE));
                        questTypeIcon.sprite = ResourceManager.getSprite("farm_hud_ipad_73");
                    }
                    else
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getName((int)EnumItemCat.CAT_SEED, seed, Languages.Lang.NONE));
                        ResourceManager.getSprite((int)EnumItemCat.CAT_SEED, seed, ref questTypeIcon);
                    }

                    guideBtnObj.SetActive(true);
                    guideBtnText.text = ResourceManager.getText("quest_guide_1", Languages.Package.INGAME, Languages.Lang.NONE);

                    break;
                case (int)EnumQuestType.QUEST_PLANT_STATE:
                    seed = actionData.Requirement.Params[1];
                    if (seed == 0)
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getText("any_plant", Languages.Package.INGAME, Languages.Lang.NONE));
                        questTypeIcon.sprite = ResourceManager.getSprite("farm_hud_ipad_73");
                    }
                    else
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getName((int)EnumItemCat.CAT_SEED, seed, Languages.Lang.NONE));
                        ResourceManager.getSprite((int)EnumItemCat.CAT_SEED, seed, ref questTypeIcon);
                    }
                    guideBtnObj.SetActive(true);
                    guideBtnText.text = ResourceManager.getText("quest_guide_1", Languages.Package.INGAME, Languages.Lang.NONE);
                    break;
                case (int)EnumQuestType.QUEST_FISH_BREED:
                    ResourceManager.getSprite("item_boost_3", ref questTypeIcon);
                    break;
                case (int)EnumQuestType.QUEST_FISH_EATTING:
                    ResourceManager.getSprite("item_boost_4", ref questTypeIcon);
                    break;
                case (int)EnumQuestType.QUEST_FISH_EMPLOY:
                    ResourceManager.getSprite((int)EnumItemCat.CAT_SUPPORT, 1, ref questTypeIcon);
                    guideBtnObj.SetActive(true);
                    guideBtnText.text = ResourceManager.getText("quest_guide_3", Languages.Package.INGAME, Languages.Lang.NONE);
                    break;
                case (int)EnumQuestType.QUEST_PEST_REMOVE:
                    ResourceManager.getSprite("icon_pest", ref questTypeIcon);
                    break;
                case (int)EnumQuestType.QUEST_FISH_HARVEST:
                    ResourceManager.getSprite("item_boost_3", ref questTypeIcon);
                    break;
                case (int)EnumQuestType.QUEST_FISH_GIVE:
                    ResourceManager.getSprite("item_boost_4", ref questTypeIcon);
                    break;
                case (int)EnumQuestType.QUEST_FARM_EXP:
                    ResourceManager.getSprite(2, 0, ref questTypeIcon);
                    break;
                case (int)EnumQuestType.QUEST_PET_EVOLVE:
                    ResourceManager.getSprite("farm_hud_ipad3_4", ref questTypeIcon);
                    break;
                case (int)EnumQuestType.QUEST_PLANT_BUY:
                    // This case uses the same zero-means-any rule for pots, but fills <pot_name>
                    // instead of <seed_name>.
                    int potType = actionData.Requirement.Params[1];
                    if (potType == 0)
                    {
                        questDesc.text = questDesc.text.Replace("<pot_name>", ResourceManager.getText("any_pot", Languages.Package.INGAME, Languages.Lang.NONE));
                        ResourceManager.getSprite("farm_hud_ipad_74", ref questTypeIcon);
                    }
                    else
                    {
                        questDesc.text = questDesc.text.Replace("<pot_name>", ResourceManager.getName((int)EnumItemCat.CAT_POT, potType, Languages.Lang.NONE));
                        ResourceManager.getSprite((int)EnumItemCat.CAT_POT, potType, ref questTypeIcon);
                    }
                    break;
                case (int)EnumQuestType.QUEST_PLANT_HARVEST:
                    seed = actionData.Requirement.Params[1];
                    if (seed == 0)
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getText("any_plant", Languages.Package.INGAME, Languages.Lang.NONE));
                        ResourceManager.getSprite("farm_hud_ipad_73", ref questTypeIcon);
                    }
                    else
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getName((int)EnumItemCat.CAT_SEED, seed, Languages.Lang.NONE));
                        ResourceManager.getSprite((int)EnumItemCat.CAT_SEED, seed, ref questTypeIcon);
                    }
                    guideBtnObj.SetActive(true);
                    guideBtnText.text = ResourceManager.getText("quest_guide_1", Languages.Package.INGAME, Languages.Lang.NONE);
                    break;
                case (int)EnumQuestType.QUEST_FRIEND_VISIT:
                    ResourceManager.getSprite("farm_hud_ipad_97", ref questTypeIcon);
                    break;
                case (int)EnumQuestType.QUEST_FRIEND_INVITE:
                    ResourceManager.getSprite("farm_hud_ipad_97", ref questTypeIcon);
                    break;
                case (int)EnumQuestType.QUEST_PET_FEED:
                    ResourceManager.getSprite("pet_item_2", ref questTypeIcon);
                    break;
                // The seed-based cases differ only in their guide text. PLANT_GIVE and
                // PLANT_HAVEST show no guide button at all.
                case (int)EnumQuestType.QUEST_PLANT_GIVE:
                    seed = actionData.Requirement.Params[1];
                    if (seed == 0)
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getText("any_plant", Languages.Package.INGAME, Languages.Lang.NONE));
                        ResourceManager.getSprite("farm_hud_ipad_73", ref questTypeIcon);
                    }
                    else
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getName((int)EnumItemCat.CAT_SEED, seed, Languages.Lang.NONE));
                        ResourceManager.getSprite((int)EnumItemCat.CAT_SEED, seed, ref questTypeIcon);
                    }
                    break;
                case (int)EnumQuestType.QUEST_GAIN_EXP:
                    ResourceManager.getSprite(2, 0, ref questTypeIcon);
                    guideBtnObj.SetActive(true);
                    guideBtnText.text = ResourceManager.getText("quest_guide_5", Languages.Package.INGAME, Languages.Lang.NONE);
                    break;
                case (int)EnumQuestType.QUEST_PLANT_EAT:
                    seed = actionData.Requirement.Params[1];
                    if (seed == 0)
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getText("any_plant", Languages.Package.INGAME, Languages.Lang.NONE));
                        ResourceManager.getSprite("farm_hud_ipad_73", ref questTypeIcon);
                    }
                    else
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getName((int)EnumItemCat.CAT_SEED, seed, Languages.Lang.NONE));
                        ResourceManager.getSprite((int)EnumItemCat.CAT_SEED, seed, ref questTypeIcon);
                    }
                    guideBtnObj.SetActive(true);
                    guideBtnText.text = ResourceManager.getText("quest_guide_4", Languages.Package.INGAME, Languages.Lang.NONE);
                    break;
                case (int)EnumQuestType.QUEST_FRIEND_GIVE:
                    ResourceManager.getSprite("farm_hud_ipad_97", ref questTypeIcon);
                    guideBtnObj.SetActive(true);
                    guideBtnText.text = ResourceManager.getText("quest_guide_6", Languages.Package.INGAME, Languages.Lang.NONE);
                    break;

                case (int)EnumQuestType.QUEST_FRIEND_HELP:
                    ResourceManager.getSprite("farm_hud_ipad_97", ref questTypeIcon);
                    break;

                case (int)EnumQuestType.QUEST_POST_FEED:
                    ResourceManager.getSprite("farm_hud_ipad_97", ref questTypeIcon);
                    // This is the only case that shows the share button.
                    shareBtnObj.SetActive(true);
                    break;

                case (int)EnumQuestType.QUEST_PLANT_HAVEST:
                    seed = actionData.Requirement.Params[1];
                    if (seed == 0)
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getText("any_plant", Languages.Package.INGAME, Languages.Lang.NONE));
                        ResourceManager.getSprite("farm_hud_ipad_73", ref questTypeIcon);
                    }
                    else
                    {
                        questDesc.text = questDesc.text.Replace("<seed_name>", ResourceManager.getName((int)EnumItemCat.CAT_SEED, seed, Languages.Lang.NONE));
                        ResourceManager.getSprite((int)EnumItemCat.CAT_SEED, seed, ref questTypeIcon);
                    }
                    break;

                case (int)EnumQuestType.QUEST_COMPLETE_QUEST_GROUP:
                    questTypeIcon.sprite = ResourceManager.getSprite("farm_hud_ipad_97");
                    guideBtnObj.SetActive(true);
                    guideBtnText.text = ResourceManager.getText("quest_guide_7", Languages.Package.INGAME, Languages.Lang.NONE);
                    break;

                case (int)EnumQuestType.QUEST_ADD_FRIEND:
                    questTypeIcon.sprite = ResourceManager.getSprite("icon_add_friend");
                    guideBtnObj.SetActive(true);
                    guideBtnText.text = ResourceManager.getText("quest_guide_8", Languages.Package.INGAME, Languages.Lang.NONE);
                    break;

            }
            
            // This check runs after the switch so it can override any guide button a case turned
            // on. The guide is hidden once the action is done, or when the quest is not the first
            // (Id above 1) and requestdone is false.
            if (actionData.Complete >= actionData.Requirement.Value || (progressData.Id > 1 && !requestdone))
            {
                guideBtnObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Posts the shared invite_common text to the feed matching the account type. Accounts that are
    /// neither Zalo nor Facebook post nothing.
    /// </summary>
    public void OnShare()
    {
        if (UserData.instance.userAccountType == AccountType.ZALO)
            UserData.instance.requestFeedZalo(ResourceManager.getText("invite_common", Languages.Package.INGAME, Languages.Lang.NONE), ActionType.ACTION_DEFAULT, string.Empty);
        else if (UserData.instance.userAccountType == AccountType.FACEBOOK)
            UserData.instance.requestFeedFacebook(ResourceManager.getText("invite_common", Languages.Package.INGAME, Languages.Lang.NONE), ActionType.ACTION_DEFAULT, string.Empty);
    }

    /// <summary>
    /// actionIndex is used only in the log line and the server request. The price comes from the
    /// quest progress, not from the action.
    /// </summary>
    public void OnQuickComplete(int actionIndex)
    {
        if (UserData.instance.isEnoughDiamond(progressData.PriceDiamondCompleteAnAction, true))
        {
            Utils.debug("Quick complete action " + actionIndex + " of quest " + "unknown", false);

            // After the request, the cost is applied on the client. A price of 5 spawns a -5
            // diamond effect at the button and lowers the stored diamond amount by 5 before the
            // HUD is refreshed.
            UserData.instance.requestBuyQuestAction(QuestType.QUEST_DAILY, progressData.Id, actionIndex, MoneyType.USE_DIAMOND);
            Global.sound.play(enumSound.SFX_coin);
            Global.SpamItem.SpamResource(MoneyType.USE_DIAMOND, -progressData.PriceDiamondCompleteAnAction, quickCompleteBtn.transform.position);
            UserData.instance.updateItemAmount((int)EnumItemCat.CAT_CURRENCY, (int)MoneyType.USE_DIAMOND, -progressData.PriceDiamondCompleteAnAction); UserData.instance.refreshHUD();
            // Setting Complete equal to Value makes ReloadUI treat the action as finished, showing
            // the check and hiding both the quick-complete and guide buttons.
            actionData.Complete = actionData.Requirement.Value;
            DailyQuestManager.instance.ReloadQuest();
        }
    }

    public void OnGuideBtn()
    {
        // The quest panel is hidden for every type. Only these four types then open another
        // screen, so the guide button for any other type just closes the panel.
        DailyQuestManager.instance.Hide();
        int actionType = actionData.Requirement.Params[0];
        switch (actionType)
        {
            case (int)EnumQuestType.QUEST_PLANT_EAT:
                Global.shopControl.onClick_Seed();
                break;
            case (int)EnumQuestType.QUEST_FRIEND_GIVE:
                FriendListPanel.instance.VisitAnyFriend();
                break;
            case (int)EnumQuestType.QUEST_ADD_FRIEND:
                FriendListPanel.instance.onClickAddFriend();
                break;
            case (int)EnumQuestType.QUEST_COMPLETE_QUEST_GROUP:
                FriendListPanel.instance.onTakeScreenShot();
                break;
        }
    }

    public bool getPreQuestDone()
    {
        bool result = false;
        // Returns false for the first quest (Id 1 or lower) or when no quest with Id minus one is
        // in the manager's list. For example, quest 3 checks whether quest 2's Status equals DONE.
        int preQuestNum = progressData.Id - 1;
        if (progressData.Id > 1)
        {
            foreach (MsgQuestProgress questProgress in DailyQuestManager.instance.listDataQuests)
            {
                if (questProgress.Id == preQuestNum)
                {
                    result = (questProgress.Status == (int)EnumQuestState.DONE);
                    break;
                }
            }
        }
        return result;
    }
    #endregion
}
