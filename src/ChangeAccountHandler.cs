/*
 * Compares the game progress on this device with a previous account record for the same Zalo or
 * Facebook login, and lets the player keep one. Show stores the account type and fills both panels
 * through LoadInfo. Picking the current account opens a confirmation panel, while picking the
 * previous one sends the change request at once. After Relogin disconnects, Update polls UserData
 * every frame, first for login and then for full data sync. It then re-requests game data, resets
 * popup-shown preferences by level, refreshes the scene and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;

public class ChangeAccountHandler : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static ChangeAccountHandler instance;

    public GameObject mainContainer;
    public Button chooseDeviceBtn;
    public Button chooseSystemBtn;
    
    public Text currentLevel;
    public Text currentName;
    public Image avatar;
    public RectTransform currentExpPercent;

    public Text previousAccTextDesc;
    public Text previousAccLevel;
    public Text previousAccName;
    public Image previousAccAvatar;
    public RectTransform previousAccExpPercent;

    public Text selectedAccLevel;
    public Text selectedAccName;
    public Image selectedAccAvatar;
    public RectTransform selectedAccExpPercent;

    public GameObject confirmPanel;

    public TweenScale tweenscale;
    public TweenAlpha tweenalpha;
    public TweenAlpha tweenalphablackbg;

    /// <summary>
    /// Set true by Show and false by Hide, so a repeated Show does not replay the open tweens or
    /// reload the info.
    /// </summary>
    public bool isShow;
    private Farm.UserIndexerMsg previousAcc;

    public bool waitLogin;
    public bool waitSyncData;
    /// <summary>
    /// Set by Show; it picks the Zalo or Facebook fields in LoadInfo and is passed to every
    /// requestChangeAccount call.
    /// </summary>
    private AccountType mappingAccountType;
    /// <summary>
    /// Read by OnConfirmYes to choose between accepting and rejecting the previous account;
    /// ChooseCurrentAcc sets it false.
    /// </summary>
    private bool isLoadPreviousAcc;

    // Use this for initialization
    void Start () 
    {
        instance = this;
    }
	
	public void Hide(bool haveSound = true)
	{
		tweenscale.PlayReverse();
        tweenalpha.PlayReverse();
        tweenalphablackbg.PlayReverse();
		// The 0.25 second delay lets the reverse tweens play before the container is switched off;
		// Show cancels this call if the popup reopens first.
		Invoke("deactive",0.25f);
		if (haveSound) Global.sound.play_popup_close();
		isShow =false;
	}
	
	public void deactive()
	{
		// ShowAPopup in Show runs only when the container was inactive, so this check keeps one
		// HideAPopup for each ShowAPopup.
		if(mainContainer.activeSelf)
        {
			InterfaceHandler.HideAPopup();
		}
		mainContainer.SetActive(false);
	}

    public void Relogin()
    {
        waitLogin = true;
        
        // Update waits for isLogin to become true after this disconnect.
        UserData.instance.DisconnectFromServer();

        Utils.debug("WAIT LOGIN",false);
    }

    void Update()
    {
        // The sync check sits in the else branch, so it only runs once the login stage has cleared
        // waitLogin.
        if (waitLogin)
        {
            if (UserData.instance.isLogin)
            {
                Utils.debug("LOGINED", false);
                waitLogin = false;
                waitSyncData = true;
                Utils.debug("WAIT SYNC DATA", false);
            }
        }
        else
        {
            if (waitSyncData)
            {
                if (UserData.instance.isAllDataSynced)
                {
                    Utils.debug("SYNCED", false);
                    waitSyncData = false;
                    UserData.instance.send_getListRecievedTrophy();
                    UserData.instance.requestOrderQuestData();
                    UserData.instance.Bird_GetUserBirdNestInfo();

                    if (DailyQuestManager.instance != null)
                    {
                        DailyQuestManager.instance.ClearQuest();
                        DailyQuestManager.instance.updateTextDayOnBtn();
                    }
                    UserData.instance.requestDailyQuestData();

                    // Strictly greater: with an unlock level of 10, level 10 stores 0 and level 11
                    // stores 1.
                    if (UserData.instance.level > UserData.instance.GetLevelUnlockBirdsBank())
                    {
                        PlayerPrefs.SetInt("DATA_OPEN_POP_UP", 1);
                        BirdsBankHandler.isPopUpShowed = true;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("DATA_OPEN_POP_UP", 0);
                        BirdsBankHandler.isPopUpShowed = false;
                    }

                    if (UserData.instance.level > UserData.instance.GetGardenUnlockinfo(2).RequiredLevel)
                    {
                        PlayerPrefs.SetInt("POPUP_GARDEN_2_SHOWED", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("POPUP_GARDEN_2_SHOWED", 0);
                    }

                    if (UserData.instance.level > UserData.instance.GetGardenUnlockinfo(3).RequiredLevel)
                    {
                        PlayerPrefs.SetInt("POPUP_GARDEN_3_SHOWED", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("POPUP_GARDEN_3_SHOWED", 0);
                    }

                    // Writes the three preference keys to disk before the welcome popup checks
                    // run.
                    PlayerPrefs.Save();

                    WelcomePopupManager.Instance.CheckCanShow();

                    BGObjectsHandler.instance.refreshDogStatus(0, false);
                    Global.weather.changeToBackGround(UserData.instance.curBackGround, false, false, false);
                    // Turns the choose buttons back on, since the choice methods disable them
                    // while a request is pending.
                    EnableChooseButtons(true);
                    Hide(true);
                }
            }
        }
        
    }

	public void Show(Farm.AccountType accType, Farm.UserIndexerMsg preAcc)
	{
		mappingAccountType = accType;

		// Only the first opening activates the container and registers the popup.
		if(!mainContainer.activeSelf)
        {
			InterfaceHandler.ShowAPopup();
			mainContainer.SetActive(true);
        }
        EnableChooseButtons(true);
		if(!isShow)
        {
		    isShow = true;
			// Without this, a Hide still in progress would switch the container off 0.25 seconds
			// after it reopened.
			if (IsInvoking("deactive"))
            {
			    CancelInvoke("deactive");
			}
			tweenscale.PlayForward();
			tweenalpha.PlayForward();
            tweenalphablackbg.PlayForward();
			Global.sound.play_popup_open();
			// Info loads only on a fresh open; a Show while already open only updates the account
			// type and the buttons.
			LoadInfo(preAcc);
		}
	}

    public void LoadInfo(Farm.UserIndexerMsg preAcc)
    {
        previousAcc = preAcc;

        currentLevel.text = UserData.instance.level.ToString();
        string currentName_Str = string.Empty;
        string currentUID = string.Empty;
        string currentAvatarUrl = string.Empty;
        int currentAcctType = 0;

        int currentExp = 0;
        int currentExpNext = 0;

        //Just for Facebook and Zalo
        int previousAcctType = 0;//default: Zalo
        string previousUID = string.Empty;
        string previousAvatarUrl = string.Empty;
        if (mappingAccountType == AccountType.ZALO)
        {
            currentName_Str = Zalo.s_UserDisplayName;
            currentUID = Zalo.s_UserID;
            currentAvatarUrl = Zalo.s_UserAvatarURL;
            // 0 means Zalo and 1 means Facebook in the LoadPicture calls; for any other account
            // type the name, ID and avatar stay empty and the type stays 0.
            currentAcctType = 0;
        }
        else if (mappingAccountType == AccountType.FACEBOOK)
        {
            currentName_Str = FBManager.s_UserDisplayName;
            currentUID = FBManager.s_UserID;
            currentAvatarUrl = FBManager.s_UserAvatarURL;
            currentAcctType = 1;
        }
        currentName.text = currentName_Str;

        currentExp = (int)UserData.instance.exp;
        currentExpNext = (int)UserData.instance.expNext;

        // Clamped to 0..1 for the bar: exp 150 with expNext 100 gives 1.5, which becomes 1.
        float percent = (float)currentExp / (float)currentExpNext;
        if (percent > 1f)
        {
            percent = 1f;
        }
        if (percent < 0f)
        {
            percent = 0f;
        }
        // The bar fills by scaling its width on the x axis.
        currentExpPercent.localScale = new Vector3(percent, 1f);

        SocialManagerHandler.LoadPicture(currentAcctType, currentUID, currentAvatarUrl, ref avatar, 128, 128);

        // MSecLastLogin is in milliseconds, so dividing by 1000 gives seconds; the elapsed time
        // then replaces the <time> placeholder.
        previousAccTextDesc.text = ResourceManager.getText("last_played", Languages.Package.INGAME).Replace("<time>", Utils.ConvertSecondToString(UserData.getElapseTime((int)(previousAcc.MSecLastLogin / 1000)), TIME_FORMAT.IF_SHORT_THEN_MORE_DETAILS));
        previousAccLevel.text = previousAcc.Level.ToString();
        if (mappingAccountType == AccountType.ZALO)
        {
            // A previous account with no Zalo ID is shown under the guest label instead of its
            // stored name.
            if (previousAcc.SnsIdZalo != null && previousAcc.SnsIdZalo != string.Empty)
            {
                previousAccName.text = previousAcc.SnsDisplayName;
            }
            else
            {
                previousAccName.text = ResourceManager.getText("guest", Languages.Package.INGAME);
            }
        }
        else if (mappingAccountType == AccountType.FACEBOOK)
        {
            if (previousAcc.SnsIdFacebook != null && previousAcc.SnsIdFacebook != string.Empty)
            {
                previousAccName.text = previousAcc.SnsFacebookDisplayName;
            }
            else
            {
                previousAccName.text = ResourceManager.getText("guest", Languages.Package.INGAME);
            }
        }

        currentExp = (int)previousAcc.Exp;
        currentExpNext = (int)previousAcc.ExpNextLevel;

        percent = (float)currentExp / (float)currentExpNext;
        Utils.debug("previousAcc.SnsIdZalo:" + previousAcc.SnsIdZalo);
        Utils.debug("previousAcc.SnsAvatar:" + previousAcc.SnsAvatar);
        if (percent > 1f)
        {
            percent = 1f;
        }
        if (percent < 0f)
        {
            percent = 0f;
        }
        previousAccExpPercent.localScale = new Vector3(percent, 1f);
        // The previous account's own avatar loads only if it has an ID on the same network as the
        // current login; otherwise type 0 with an empty ID and URL is passed.
        if ((currentAcctType == 0 && previousAcc.SnsIdZalo != null && previousAcc.SnsIdZalo != string.Empty)
            || (currentAcctType == 1 && previousAcc.SnsIdFacebook != null && previousAcc.SnsIdFacebook != string.Empty))
        {
            previousAcctType = currentAcctType;
            if (previousAcctType == 0)
            {
                previousUID = previousAcc.SnsIdZalo;
                previousAvatarUrl = previousAcc.SnsAvatar;
            }
            else if (previousAcctType == 1)
            {
                previousUID = previousAcc.SnsIdFacebook;
                previousAvatarUrl = previousAcc.SnsFacebookAvatar;
            }
        } 
        SocialManagerHandler.LoadPicture(previousAcctType, previousUID, previousAvatarUrl, ref previousAccAvatar, 128, 128);
    }

    public void ChooseCurrentAcc()
    {
        EnableChooseButtons(false);

        selectedAccLevel.text = currentLevel.text;
        selectedAccName.text = currentName.text;
        // Copies the current account's panel into the confirmation panel, so it shows what the
        // player is about to keep.
        selectedAccAvatar.sprite = avatar.sprite;
        int currentExp = (int)UserData.instance.exp;
        int currentExpNext = (int)UserData.instance.expNext;

        float percent = (float)currentExp / (float)currentExpNext;
        if (percent > 1f)
        {
            percent = 1f;
        }
        if (percent < 0f)
        {
            percent = 0f;
        }
        selectedAccExpPercent.localScale = new Vector3(percent, 1f);

        // Makes OnConfirmYes send REJECT_PREVIOUS_ACCOUNT, keeping the device's progress.
        isLoadPreviousAcc = false;
        confirmPanel.SetActive(true);
    }

    public void ChoosePreviousAcc()
    {
        EnableChooseButtons(false);

        // The previous account is accepted with no confirmation step; the buttons stay disabled
        // until Update re-enables them after sync.
        UserData.instance.requestChangeAccount(mappingAccountType, ActionType.ACCEPT_PREVIOUS_ACCOUNT);
    }

    public void OnConfirmYes()
    {
        if (isLoadPreviousAcc)
        {
            UserData.instance.requestChangeAccount(mappingAccountType, ActionType.ACCEPT_PREVIOUS_ACCOUNT);
        }
        else
        {
            // Rejecting the previous account keeps the current device progress for this login.
            UserData.instance.requestChangeAccount(mappingAccountType, ActionType.REJECT_PREVIOUS_ACCOUNT);
        }

        confirmPanel.SetActive(false);
    }

    public void OnConfirmNo()
    {
        // Cancelling only closes the confirmation, so the player can choose again.
        EnableChooseButtons(true);
        confirmPanel.SetActive(false);
    }

    public void EnableChooseButtons(bool value)
    {
        chooseDeviceBtn.interactable = value;
        chooseSystemBtn.interactable = value;
    }	
}
