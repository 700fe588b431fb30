/*
 * Shows one mystery-chest quest row and lets the player claim its reward. Init stores the quest
 * id, completion flag and required level, fills the progress bar and reward from the first reward
 * item, then SetUI picks a display state. SetUI checks the player's level first: below it, only
 * the not-enough-level text shows. Otherwise a completed quest shows the done text, and an
 * incomplete one shows either the progress bar or, once the bar is full, the get button. Clicking
 * get hides the button and asks SMysteryChestManager to claim, passing OnCallBackGetGlove and
 * ShowButtonGet as the two callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Item for quest of mystery chest
/// </summary>
public class MysteryChestQuestItem : MonoBehaviour 
{
    #region Variables
    public ProgressBarHandler ProgressBar;
    public GameObject         ButtonGet;
    public MysteryQuestReward RewardHandler;
    public Text txtDescription;
    public Text txtDone;
    public Text txtNotEnoughLevel;
    public Image imgBackground;

    /// <summary>
    /// Written by Init, UpdateProgress and the claim callback; SetUI reads it only after the level
    /// check passes.
    /// </summary>
    bool m_IsCompleted = false; // mission is completed
    int  m_QuestID = -1;        // quest id
    /// <summary>
    /// SetUI compares this against UserData.instance.level each time it runs, so a level-up shows
    /// only on the next SetUI call.
    /// </summary>
    int  m_LevelRequire = 0;    // level to play this quest
    #endregion

    #region Properties
    public int QuestID { get { return m_QuestID; } }
    #endregion

    #region Func
    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// init value
    /// </summary>
    /// <param name="info"></param>
    /// <param name="progress"></param>
    /// <param name="isCompleted"></param>
    public void Init(Farm.MsgMysteryChestMissionConst info, int progress, bool isCompleted, int levelRequire)
    {
        m_QuestID = info.Id;
        m_IsCompleted = isCompleted;
        m_LevelRequire = levelRequire;

        // The bar's max comes from info.Condition; UpdateText later reads it back as the number in
        // the description, so this must run first.
        ProgressBar.InitValue(info.Condition, ProgressBarHandler.TypeText.SLASH, progress);
        // Only the first reward item is shown, and Items must hold at least one entry or this
        // index throws.
        RewardHandler.SetRewardImage(info.Items[0]);
        RewardHandler.SetNumberReward((int)info.Items[0].Amount);
        SetUI();
        UpdateText();
    }

    /// <summary>
    /// update with progress
    /// </summary>
    /// <param name="progress"></param>
    public void UpdateProgress(int progress, bool isCompleted = false)
    {
        m_IsCompleted = isCompleted;
        ProgressBar.SetCurrentValue(progress);
        SetUI();
    }

    void UpdateText()
    {
        // set description text
        txtDescription.text = ResourceManager.getText("mystery_chest_mission_des_" + QuestID.ToString())
            .Replace("<number>", ProgressBar.GetMaxValue().ToString());
    }

    /// <summary>
    /// set ui
    /// </summary>
    public void SetUI()
    {
        // check level
        if (!CheckCanDoQuest())
        {
            txtDone.gameObject.SetActive(false);
            ButtonGet.SetActive(false);
            ProgressBar.gameObject.SetActive(false);
            imgBackground.sprite = ResourceManager.getSprite("farm_hud_ipad_57");
            // The "<number>" placeholder is replaced with the required level, e.g. level 10 gives
            // the text with "10" in it.
            txtNotEnoughLevel.text = ResourceManager.getText("mystery_chest_mission_not_enough_level")
                .Replace("<number>", m_LevelRequire.ToString());
            txtNotEnoughLevel.gameObject.SetActive(true);
            return;
        }

        if (m_IsCompleted)
        {
            txtDone.gameObject.SetActive(true);
            ButtonGet.SetActive(false);
            ProgressBar.gameObject.SetActive(false);
            txtNotEnoughLevel.gameObject.SetActive(false);
            imgBackground.sprite = ResourceManager.getSprite("1");
        }
        else
        {
            txtDone.gameObject.SetActive(false);
            // The button and the bar are exclusive: a full bar shows the button and hides the bar.
            ButtonGet.SetActive(ProgressBar.isFull()); // show if progress is full
            ProgressBar.gameObject.SetActive(!ProgressBar.isFull());
            txtNotEnoughLevel.gameObject.SetActive(false);
            imgBackground.sprite = ResourceManager.getSprite("farm_hud_ipad_57");
        }
    }

    #region button callback
    /// <summary>
    /// on click get glove
    /// </summary>
    public void OnClickButtonGet()
    {
        Global.sound.play_click_open();
        // Hidden at once so it can't be clicked again while the claim is pending; ShowButtonGet is
        // passed as the other callback to bring it back.
        ButtonGet.SetActive(false);
        SMysteryChestManager.Instance.OnClickGetGlove(QuestID, OnCallBackGetGlove, ShowButtonGet);
    }

    /// <summary>
    /// on call back click get glove
    /// </summary>
    public void OnCallBackGetGlove(MysteryQuestProgressHandler progress, Farm.MsgUserMysteryChest msgInfo)
    {
        // The fly effect starts before the new state is read from the message.
        RewardHandler.GetGloveItem(progress);
        
        // check if mission reset
        if (msgInfo.ListMissionComplete[QuestID] == 1)
        {
            m_IsCompleted = true;
        }
        else
        {
            m_IsCompleted = false;
            ProgressBar.SetCurrentValue(msgInfo.ListMissionCount[QuestID]);
        }

        SetUI();
    }

    public void ShowButtonGet()
    {
        ButtonGet.SetActive(true);
    }
    #endregion

    #region "Tool Func"
    bool CheckCanDoQuest()
    {
        return (UserData.instance.level >= m_LevelRequire);
    }
    #endregion
    #endregion
}
