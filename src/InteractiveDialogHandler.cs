/*
 * Drives the game's shared modal layers from one scene object that static wrappers reach through
 * the instance field: a loading frame, a network-lost panel, a social share panel, a general OK or
 * Yes/No dialog, a pet level-up popup and a fish-caught popup. Each layer fades in with forward
 * tweens and fades out with reversed tweens, and the object is switched off 0.3 s later by an
 * Invoke call. Each show and hide is paired with InterfaceHandler.ShowAPopup/HideAPopup, and the
 * general dialog and the share panel are also registered in Global.popupList. The general dialog
 * keeps the callbacks of whatever was shown last in fields, and its button handlers read them.
 * Update runs the deferred pet popup, the fish popup's Escape handling and the countdown text of a
 * timed OK dialog.
 */
using Farm;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using UnityEngine.UI;

public class InteractiveDialogHandler : MonoBehaviour
{
    public Image imageBiten;
    public Image imageStolen;
    public Image imageEnginneer;

    public GameObject containerItem;
    public RewardItem resource;
    public Button okBtn;
    public Button yesBtn;
    public Button noBtn;
    public Text okBtnText;
    public Text yesBtnText;
    public Text noBtnText;
    public Text yesBtnTextSale;
    public Text noBtnTextSale;
    public Text titleText;
    public Text contentText;
    public Text contentTextWithItem;
    public Image goldImage;
    public Image diamondImage;
    public Image OKdiamondImage;
    public Image OKGoldImage;
    public Image YESdiamondImage;
    public RectTransform boxSize;
    /// <summary>
    /// OK callbacks that take the dialog's item or item list back as an argument; the spawn
    /// variants set them, and onOkAndSpawnParamClick and onOkAndSpawnParamClickMulti consume them.
    /// </summary>
    private CallbackParamMsgItem okCallbackParamMsgItem = null;
    private CallbackParamMsgItems okCallbackParamMsgItems = null;
    /// <summary>
    /// Callback the plain OK button runs; Update swaps it for okCallbackWhenTimeUp when a timed
    /// dialog reaches zero.
    /// </summary>
    private CallbackNonParam okCallback = null;
    private CallbackNonParam okCallbackWhenTimeUp = null;
    private CallbackNonParam yesCallback = null;
    private CallbackNonParam noCallback = null;
    /// <summary>
    /// Close handlers. onCloseClick runs only the first non-null one, checking closeCallback, then
    /// closeCallbackMsgItem, then closeCallbackMsgItems, so each show method sets one of them and
    /// nulls the other two.
    /// </summary>
    private CallbackNonParam closeCallback = null;
    private CallbackParamMsgItem closeCallbackMsgItem = null;
    private CallbackParamMsgItems closeCallbackMsgItems = null;
    /// <summary>
    /// Item or list handed back to the OK and close callbacks of the spawn dialogs; they are kept
    /// until the next spawn dialog replaces them.
    /// </summary>
    private MsgItem oMsgItem;
    private List<MsgItem> oMsgItems;
    /// <summary>
    /// Prefab instances spawned into boxSize by the list spawn dialog; clearObjects destroys them
    /// when the dialog is disabled or re-spawned.
    /// </summary>
    private List<GameObject> oListGameObjects;
    /// <summary>
    /// Countdown state for SetUpdateOverTime. intervalTextUpdateTime only acts as an on/off switch:
    /// Update refreshes whenever it is above zero, which means every frame.
    /// </summary>
    private string titleUpdate = string.Empty;
    private string contentUpdate = string.Empty;
    private string okTextUpdate = string.Empty;
    private string okTextUpdateWhenTimeup = string.Empty;
    private float intervalTextUpdateTime = 0f;
    private int endTextUpdateTime;
    /// <summary>
    /// Allows onQuickCloseClick to act. It starts false, hide sets it true and lockQuickCloseBtn
    /// sets it false.
    /// </summary>
    private bool isQuickClose = false;

    public GameObject container;
    public TweenScale twScale;
    public TweenAlpha twAlpha;
    public TweenAlpha twAlphaBG;
    /// <summary>
    /// Set true by show for 0.5 s so a close click during the opening animation is ignored.
    /// </summary>
    private bool lockCloseBtn = false;

    /// <summary>
    /// Set in Start. Every static wrapper silently does nothing while it is null.
    /// </summary>
    public static InteractiveDialogHandler instance = null;

    public GameObject containerShare;
    public TweenScale twScaleShare;
    public TweenAlpha twAlphaShare;
    public TweenAlpha twAlphaBGShare;
    public Text rewardDesc;
    public Text shareDesc;
    public Image feedIcon;
    /// <summary>
    /// Feed message, action type and icon ID kept from InstanceShowFeed for the three send
    /// handlers.
    /// </summary>
    private string strFeedMsg;
    private ActionType oActionType;
    private string strIconID;

    public GameObject prefabItem;

    // for network connection lost
    public GameObject networkLayer;
    public TweenScale twScaleNetwork;
    public TweenAlpha twAlphaNetwork;
    public TweenAlpha twAlphaBGNetwork;
    public Text networkTitleText;
    public Text networkDescText;
    public Button retryBtn;
    public GameObject loadingFrameObj;
    public ProgressBarController loadingProgressBar;

    private Callback cbFeedSend;
    private Callback cbFeedClose;
    public GameObject containerPopUpDogLevelUp;
    public Text popupDogLevelUpTitle;
    public SkeletonAnimation popupDogLevelUpTextAnimation;
    public Image dogImage;
    public Text dogLevel;
    public Text nextUnlockDescription;
    public Text curLevelSkill;
    public RectTransform btnPetLevelUpOk;
    public RectTransform btnPetLevelUpShare;

    /// <summary>
    /// Pet level-up request stored by the static ShowPopUpLevelUp and read when Update later shows
    /// the popup.
    /// </summary>
    private int petLevelUpType;
    private int petLevelUpID;
    private int petLevelUp;
    /// <summary>
    /// Pending flag for the pet popup. Only one request is held, so a second request before display
    /// overwrites the first.
    /// </summary>
    public bool havePopUp = false;
    /// <summary>
    /// Level and name of the pet last shown in the level-up popup, used to fill the share text.
    /// </summary>
    private string currentDogLevel = string.Empty;
    private string currentDogName = string.Empty;

    //fish caught popup
    public GameObject fishPopUpContainer;
    public TweenRotation weightIndicator;
    public Text fishWeight;
    public Image fishImage;
    public Text fishName;
    public Image[] waterDropImages;
    public TweenPosition[] waterDropTweensPos; 
    public TweenAlpha[] waterDropTweensAlpha;
    /// <summary>
    /// Static so Update can test it without an instance lookup; ShowFishCaught sets it and
    /// hideFishCaught clears it.
    /// </summary>
    public static bool isFishPopupShowed = false;
    private CallbackNonParam onCloseFishDialogCallback = null;
    public GameObject fishHintContainer;

    /// <summary>
    /// Publishes this component as the singleton; calls to the static methods made before Start
    /// runs are dropped.
    /// </summary>
    private void Start()
    {
        instance = this;

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            InstanceShowDiamondBuyDialogWithResource("1", "2", "3", "4", null, null, 1, 0, 1);
        }
        // The level-up popup waits while the level-up screen is showing, while
        // PetInfo.s_expOutSide is non-zero or while PetInfo.lockLevelUpPopUp is set, and it is
        // shown once the last of these clears.
        if (havePopUp == true && !LevelUpControl.isShow && PetInfo.s_expOutSide == 0 && !PetInfo.lockLevelUpPopUp)
        {
            ShowPopUpLevelUp();
            havePopUp = false;
        }
        if (InteractiveDialogHandler.isFishPopupShowed && Input.GetKeyDown(KeyCode.Escape))
        {
            HideFishCaught();
        }
        // Countdown of a timed OK dialog. The remaining seconds are clamped at 0 and placed into
        // the content text's "<time_remain>" tag.
        if (intervalTextUpdateTime > 0)
        {
            int leftTime = UserData.getRemainTime(endTextUpdateTime);

            if (leftTime < 0) leftTime = 0;
            string leftTimeText = Utils.ConvertSecondToString(leftTime, TIME_FORMAT.IF_SHORT_THEN_MORE_DETAILS);

            // While time remains, the title, content and OK label are rewritten from the stored
            // templates on every frame.
            if (leftTime > 0)
            {
                titleText.text = titleUpdate;
                contentText.text = contentUpdate.Replace("<time_remain>", leftTimeText);
                okBtnText.text = okTextUpdate;
            }
            else
            {
                // At zero the content is written once more with the zero time, the OK button gets
                // its time-up callback and label, and the countdown is switched off. The OK
                // listener calls onOkClick, which reads okCallback at click time, so the swap
                // needs no listener change.
                contentText.text = contentUpdate.Replace("<time_remain>", leftTimeText);
                okCallback = okCallbackWhenTimeUp;
                okBtnText.text = okTextUpdateWhenTimeup;
                intervalTextUpdateTime = 0f;
            }
        }
    }

    #region Loading
    public static void ShowLoading(bool loadingBar = false)
    {
        if (instance != null)
        {
            instance.InstanceShowLoading(loadingBar);
        }
    }

    /// <summary>
    /// The popup counter goes up only when the frame was hidden, so repeated calls while it is
    /// visible count once, matching InstanceHideLoading.
    /// </summary>
    public void InstanceShowLoading(bool loadingBar = false)
    {
        if (!loadingFrameObj.activeSelf)
        {
            InterfaceHandler.ShowAPopup();
        }
        loadingFrameObj.SetActive(true);
        if (loadingBar)
        {
            loadingProgressBar.gameObject.SetActive(true);
            // The optional progress bar always starts at 0. InstanceUpdateLoadingProgress moves it
            // later.
            loadingProgressBar.setRatio(0, true);
        }
    }

    public static void HideLoading()
    {
        if (instance != null)
        {
            instance.InstanceHideLoading();
        }
    }

    /// <summary>
    /// Hides the progress bar as well, so the next plain ShowLoading shows no bar.
    /// </summary>
    public void InstanceHideLoading()
    {
        if (loadingFrameObj.activeSelf)
        {
            InterfaceHandler.HideAPopup();
        }
        loadingFrameObj.SetActive(false);
        loadingProgressBar.gameObject.SetActive(false);
    }

    public void InstanceUpdateLoadingProgress(float ratio)
    {
        loadingProgressBar.setRatio(ratio, true);
    }
    #endregion

    #region Network connection
    public static void ShowDisconnect()
    {
        if (instance != null)
        {
            instance.InstanceShowDisconnect();
        }
    }

    /// <summary>
    /// The retry button is re-enabled on every call, but the fade-in, popup count and title are
    /// applied only when the layer was hidden. A repeat call only resets the description.
    /// </summary>
    public void InstanceShowDisconnect()
    {
        retryBtn.interactable = true;
        if (!networkLayer.activeSelf)
        {
            InterfaceHandler.ShowAPopup();
            networkLayer.SetActive(true);
            twAlphaNetwork.PlayForward();
            twScaleNetwork.PlayForward();
            twAlphaBGNetwork.PlayForward();
            networkTitleText.text = ResourceManager.getText("network_error_title");
        }
        networkDescText.text = ResourceManager.getText("network_error");
    }

    private void disableNetwork()
    {
        if (networkLayer.activeSelf)
        {
            InterfaceHandler.HideAPopup();
        }
        networkLayer.SetActive(false);
    }

    /// <summary>
    /// Locks the retry button and shows the reconnect text until the next ShowDisconnect re-enables
    /// it; the reconnect itself is left to UserData after the retry count is reset.
    /// </summary>
    public void OnRetryConnect()
    {
        retryBtn.interactable = false;
        networkDescText.text = ResourceManager.getText("network_reconnect");
        UserData.instance.ResetRetryTimes();
    }

    /// <summary>
    /// Deactivation is deferred 0.3 s so the reversed tweens run while the layer is still active;
    /// disableNetwork lowers the popup count only if the layer is still active then.
    /// </summary>
    public void InstanceHideNetwork()
    {
        if (networkLayer.activeSelf)
        {
            twAlphaNetwork.PlayReverse();
            twScaleNetwork.PlayReverse();
            twAlphaBGNetwork.PlayReverse();
            Invoke("disableNetwork", 0.3f);
        }
    }

    public static void HideDisconnect()
    {
        if (instance != null)
        {
            instance.InstanceHideNetwork();
        }
    }
    #endregion

    #region Feed
    public static void ShowFeed(string message, ActionType aType, string iconID, int bonusGold = 0, Callback cb = null, Callback closecb = null)
    {
        if (instance != null)
        {
            instance.InstanceShowFeed(message, aType,  iconID,  bonusGold,  cb, closecb);
        }
    }
    /// <summary>
    /// Opening the share panel hides the three currency icons of the general dialog and registers
    /// popup ID 21, which InstanceHideFeed removes.
    /// </summary>
    public void InstanceShowFeed(string message, ActionType aType, string iconID, int bonusGold, Callback cb = null, Callback closecb = null)
    {
        if (!containerShare.activeSelf)
        {
            InterfaceHandler.ShowAPopup();
        }
        OKdiamondImage.gameObject.SetActive(false);
        OKGoldImage.gameObject.SetActive(false);
        YESdiamondImage.gameObject.SetActive(false);
        containerShare.SetActive(true);
        twAlphaShare.PlayForward();
        twScaleShare.PlayForward();
        twAlphaBGShare.PlayForward();
        strFeedMsg = message;
        strIconID = iconID;

        shareDesc.text = message;
        rewardDesc.text = ResourceManager.getText("share_to_get");

        // The reward line is the "share_to_get" text with the bonus appended; with a bonus of 0 or
        // less the line is hidden.
        if (bonusGold > 0)
        {
            rewardDesc.gameObject.SetActive(true);
            rewardDesc.text += Utils.convertNumberToStringWithCommas(bonusGold);
        }
        else
        {
            rewardDesc.gameObject.SetActive(false);
        }



        oActionType = aType;

        string name = iconID;
        // Achievement feeds use a prefixed sprite name, so iconID "x" loads "feed_achievement_x".
        // Other action types use iconID as the name.
        if(aType == ActionType.ZALO_FEED_ACHIEVEMENT)
        {
            name = "feed_achievement_" + iconID;
        }
        ResourceManager.getSprite(name, ref feedIcon, false, 1f, true);
        // Both callbacks are kept until a send handler or InstanceHideFeed runs them once and
        // nulls them.
        cbFeedSend = cb;
        cbFeedClose = closecb;
        Global.popupList.AddPopup(21);
    }

    private void disableShare()
    {
        if (containerShare.activeSelf)
        {
            InterfaceHandler.HideAPopup();
        }
        containerShare.SetActive(false);
    }

    public static void HideFeed()
    {
        if (instance != null)
        {
            instance.InstanceHideFeed();
        }
    }

    /// <summary>
    /// The close callback runs and popup 21 is removed even when the panel is already hidden, so
    /// calling this twice is harmless only because the callback is cleared after it first runs.
    /// </summary>
    public void InstanceHideFeed()
    {
        if (containerShare.activeSelf)
        {
            twAlphaShare.PlayReverse();
            twScaleShare.PlayReverse();
            twAlphaBGShare.PlayReverse();
            Invoke("disableShare", 0.3f);
        }
        if (cbFeedClose != null)
        {
            cbFeedClose();
            cbFeedClose = null;
        }
        Global.popupList.RemovePopup(21);
    }

    /// <summary>
    /// With a valid Zalo or Facebook user, the friend picker gets InstanceHideFeed as its
    /// completion callback, so the panel stays open until the picker finishes; without one, the
    /// social connect flow opens and no callback runs.
    /// </summary>
    public void OnSendZaloFriendsMessage()
    {
        if (Zalo.IsZaloUserValid() || FBManager.IsFacebookUserValid())
        {
            FriendListHandler.instance.showGetListToFeed(2, strFeedMsg, oActionType, strIconID, InstanceHideFeed);
            if (cbFeedSend != null)
            {
                cbFeedSend();
                cbFeedSend = null;
            }
        }
        else
        {
            ConnectSocialPanel.instance.ChooseSNS();
        }
        
    }
    public void OnPostOnWallZalo()
    {
        if (Zalo.IsZaloUserValid())
        {
            UserData.instance.requestFeedZalo(strFeedMsg, oActionType, strIconID);
            // The panel is hidden before cbFeedSend runs, so on this path cbFeedClose fires first
            // and cbFeedSend second.
            InstanceHideFeed();
            if (cbFeedSend != null)
            {
                cbFeedSend();
                cbFeedSend = null;
            }
        }
        else
        {
            ConnectSocialPanel.instance.showZalo();
        }
        
    }
    public void OnPostOnWallFacebook()
    {
        if (FBManager.IsFacebookUserValid())
        {
            UserData.instance.requestFeedFacebook(strFeedMsg, oActionType, strIconID);
            InstanceHideFeed();
            if (cbFeedSend != null)
            {
                cbFeedSend();
                cbFeedSend = null;
            }
        }
        else
        {
            ConnectSocialPanel.instance.showFacebook();
        }
    }
    #endregion

    #region Dialog (not silence)
    /// <summary>
    /// Returns every button, the single resource item and the sale labels to a hidden default, and
    /// moves the Yes/No labels back to centre after a sale offset. Callers turn on what they need
    /// after this call.
    /// </summary>
    public void ResetBtns()
    {
        okBtn.gameObject.SetActive(false);
        yesBtn.gameObject.SetActive(false);
        noBtn.gameObject.SetActive(false);
        resource.gameObject.SetActive(false);
        yesBtnTextSale.gameObject.SetActive(false);
        noBtnTextSale.gameObject.SetActive(false);
        yesBtnText.transform.localPosition = new Vector3(0, 0, 0);
        noBtnText.transform.localPosition = new Vector3(0, 0, 0);
    }

    //update text;
    public static void SetUpdateOverTime(string title, string content, string okBtnText, string okBtnTextTimeUp, CallbackNonParam cb, CallbackNonParam cbWhenTimeUp, int targetTime, int interval = 1)
    {
        // The templates and both callbacks are stored before the dialog opens. Update then takes
        // over the text each frame until the target time, and hide ends the countdown early.
        if (instance != null)
        {
            instance.titleUpdate = title;
            instance.contentUpdate = content;
            instance.okTextUpdate = okBtnText;
            instance.okTextUpdateWhenTimeup = okBtnTextTimeUp;
            instance.okCallback = cb;
            instance.okCallbackWhenTimeUp = cbWhenTimeUp;
            instance.intervalTextUpdateTime = interval;
            instance.endTextUpdateTime = targetTime;
            // The forced variant also makes closing run cb, so closing a timed dialog behaves like
            // pressing OK.
            ShowForceOkDialog(title, content, okBtnText, cb);
        }
    }

    public static void ShowForceOkDialog(string title, string content, string okBtnText, CallbackNonParam cb)
    {
        if (instance != null)
        {
            instance.InstanceShowOkDialog(title, content, okBtnText, cb, null);
            // Set after InstanceShowOkDialog, which has just cleared closeCallback, so closing the
            // dialog runs the same callback as OK.
            instance.closeCallback = cb;
        }
    }

    public static void ShowOkDialog(string title, string content, string okBtnText, CallbackNonParam cb, CallbackNonParam closeCB = null)
    {
        if (instance != null)
        {
            instance.InstanceShowOkDialog(title, content, okBtnText, cb, closeCB);
        }
    }

    /// <summary>
    /// Same as InstanceShowOkDialogWithResource but labels the amount with "x" and shows the
    /// diamond icon on OK.
    /// </summary>
    public void ShowOkDiamondDialogWithResource(string title, string content, string okBtnText, CallbackNonParam cb, int cat, int type, int amount)
    {
        InstanceShowOkDialog(title, content, okBtnText, cb, null);
        contentText.gameObject.SetActive(false);
        contentTextWithItem.gameObject.SetActive(true);
        contentTextWithItem.text = content;
        resource.gameObject.SetActive(true);
        resource.init(cat, type, amount, "x", false,true);
        OKdiamondImage.gameObject.SetActive(true);
    }

    public static void ShowOkDialogWithResource(string title, string content, string okBtnText, int cat, int type, int amount, CallbackNonParam cb, CallbackNonParam closeCb = null)
    {
        if (instance != null)
        {
            instance.InstanceShowOkDialogWithResource(title, content, okBtnText, cat, type, amount, cb, closeCb);
        }
    }

    public static void ShowOkDialogWithResources(string title, string content, string okBtnText, List<CommonItem> list, CallbackNonParam cb, CallbackNonParam closeCb = null)
    {
        if (instance != null)
        {
            instance.InstanceShowOkDialogWithResources(title, content, okBtnText, list, cb, closeCb);
        }
    }

    public static void ShowOkDialogWithResourceWithMsgItemList(string title, string content, string okBtnText, List<MsgItem> list,  CallbackNonParam cb,CallbackNonParam closecb = null)
    {
        if (instance != null)
        {
            instance.InstanceShowOkDialogWithResource(title, content, okBtnText,list, cb, closecb);
        }
    }

    public static void ShowOkDiamondDialogWithResources(string title, string content, string okBtnText, List<CommonItem> list, CallbackNonParam cb, CallbackNonParam cbClose = null)
    {
        if (instance != null)
        {

            instance.InstanceShowOkDialogWithResource(title, content, okBtnText, list, cb, cbClose);
            instance.OKdiamondImage.gameObject.SetActive(true);
        }
    }

    public static void ShowOkDiamondDialogWithResources(string title, string content, string okBtnText, List<MsgItem> list, CallbackNonParam cb, CallbackNonParam cbClose = null)
    {
        if (instance != null)
        {
            instance.InstanceShowOkDialogWithResource(title, content, okBtnText, list, cb, cbClose);
            instance.OKdiamondImage.gameObject.SetActive(true);
        }
    }

    public static void ShowOkDialogWithResourceAndSpawn(string title, string content, string okBtnText, int cat, int type, int amount, MsgItem item, CallbackParamMsgItem cb, CallbackParamMsgItem closeCB = null)
    {
        if (instance != null)
        {
            instance.InstanceShowOkDialogWithResourceAndSpawn(title, content, okBtnText, cat, type, amount, item, cb, closeCB);
        }
    }
    public static void ShowOkDialogWithResourceAndSpawn(string title, string content, string okBtnText,  List<MsgItem>items, CallbackParamMsgItems cb, CallbackParamMsgItems closeCB = null)
    {
        if (instance != null)
        {
            instance.InstanceShowOkDialogWithResourceAndSpawn(title, content, okBtnText, items, cb, closeCB);
        }
    }

    /// <summary>
    /// Base of every OK dialog. It hides the currency icons, installs closeCB as the only close
    /// handler, resets the buttons and binds OK to onOkClick before opening the container.
    /// </summary>
    public void InstanceShowOkDialog(string title, string content, string okText, CallbackNonParam cb, CallbackNonParam closeCB = null)
    {
        diamondImage.gameObject.SetActive(false);
        OKdiamondImage.gameObject.SetActive(false);
        OKGoldImage.gameObject.SetActive(false);
        YESdiamondImage.gameObject.SetActive(false);
        closeCallback = closeCB;
        closeCallbackMsgItem = null;
        closeCallbackMsgItems = null;
        titleText.text = title;
        contentText.gameObject.SetActive(true);
        contentTextWithItem.gameObject.SetActive(false);
        contentText.text = content;
        okBtnText.text = okText;
        okCallback = cb;
        ResetBtns();
        okBtn.gameObject.SetActive(true);
        // Listeners are cleared first because the same Button is reused for every dialog, so each
        // OK press triggers just one handler.
        okBtn.onClick.RemoveAllListeners();
        okBtn.onClick.AddListener(() =>
        {
            onOkClick();
        });
        // show resets the item row and side images, so variants that add resources must call this
        // method first and change the layout afterwards.
        show();
    }

    /// <summary>
    /// Spawns one locked prefab per item in a row centred on the box. With 3 items firstPosx is
    /// -200*(3-1)/2 = -200, giving x = -200, 0, 200 at y = -60.
    /// </summary>
    public void InstanceShowOkDialogAndSpawn(string title, string content, string okText, List<MsgItem> items, CallbackParamMsgItems cb, CallbackParamMsgItems closeCB = null)
    {
        OKdiamondImage.gameObject.SetActive(false);
        OKGoldImage.gameObject.SetActive(false);
        YESdiamondImage.gameObject.SetActive(false);
        float distance = 200f;
        float firstPosx = -distance * (items.Count - 1) / 2;
        int j = 0;
        // Objects from an earlier spawn dialog are destroyed before new ones are added, which
        // matters when it is reopened before disable has run.
        if (oListGameObjects == null)
        {
            oListGameObjects = new List<GameObject>();
        }
        else
        {
            clearObjects();
        }
        foreach (MsgItem item in items)
        {
            GameObject obj = Instantiate(prefabItem, new Vector3(), Quaternion.identity);
            obj.transform.SetParent(boxSize, false);
            RectTransform rectObj = obj.GetComponent<RectTransform>();
            rectObj.anchorMax = new Vector2(0.5f, 0.5f);
            rectObj.anchorMin = new Vector2(0.5f, 0.5f);
            rectObj.anchoredPosition = new Vector2(firstPosx + j * distance, -60f);
            ItemHandler objHandler = obj.GetComponent<ItemHandler>();
            // Lock(true) before Set(item, true) on each spawned ItemHandler; the shown code does
            // not show what these calls do.
            objHandler.Lock(true);
            objHandler.Set(item, true);
            j++;
            oListGameObjects.Add(obj);
        }

        closeCallback = null;
        closeCallbackMsgItem = null;
        closeCallbackMsgItems = closeCB;
        titleText.text = title;
        contentText.gameObject.SetActive(false);
        contentTextWithItem.gameObject.SetActive(true);
        contentTextWithItem.text = content;
        okBtnText.text = okText;
        okCallbackParamMsgItems = cb;
        oMsgItems = items;
        ResetBtns();
        okBtn.gameObject.SetActive(true);
        okBtn.onClick.RemoveAllListeners();
        okBtn.onClick.AddListener(() =>
        {
            onOkAndSpawnParamClickMulti();
        });
        show();
    }

    /// <summary>
    /// Destroys the tracked spawn objects and clears the list. If no spawn dialog has been opened
    /// the list is null and nothing happens.
    /// </summary>
    public void clearObjects()
    {
        if (oListGameObjects != null)
        {
            foreach (GameObject obj in oListGameObjects)
            {
                GameObject.Destroy(obj);
            }
            oListGameObjects.Clear();
        }
    }

    /// <summary>
    /// Single-item spawn dialog. Unlike the list version it spawns nothing and leaves the currency
    /// icons as they were; the item is only passed back to the callbacks.
    /// </summary>
    public void InstanceShowOkDialogAndSpawn(string title, string content, string okText, MsgItem item, CallbackParamMsgItem cb, CallbackParamMsgItem closeCB = null)
    {
        closeCallback = null;
        closeCallbackMsgItem = closeCB;
        closeCallbackMsgItems = null;
        titleText.text = title;
        contentText.gameObject.SetActive(false);
        contentTextWithItem.gameObject.SetActive(true);
        contentTextWithItem.text = content;
        okBtnText.text = okText;
        okCallbackParamMsgItem = cb;
        oMsgItem = item;
        ResetBtns();
        okBtn.gameObject.SetActive(true);
        okBtn.onClick.RemoveAllListeners();
        okBtn.onClick.AddListener(() =>
        {
            onOkAndSpawnParamClick();
        });
        show();
    }

    /// <summary>
    /// Adds one resource widget under the text. It must come after InstanceShowOkDialog because
    /// ResetBtns inside it hides the widget.
    /// </summary>
    public void InstanceShowOkDialogWithResource(string title, string content, string okText, int cat, int type, int amount, CallbackNonParam cb, CallbackNonParam closeCb = null)
    {
        InstanceShowOkDialog(title, content, okText, cb, closeCb);
        contentText.gameObject.SetActive(false);
        contentTextWithItem.gameObject.SetActive(true);
        contentTextWithItem.text = content;
        resource.gameObject.SetActive(true);
        resource.init(cat, type, amount, string.Empty, false, true);
    }

    public void InstanceShowOkDialogWithResources(string title, string content, string okText, List<CommonItem> list, CallbackNonParam cb, CallbackNonParam closeCb = null)
    {
        InstanceShowOkDialog(title, content, okText, cb, closeCb);
        contentText.gameObject.SetActive(false);
        contentTextWithItem.gameObject.SetActive(true);
        contentTextWithItem.text = content;
        showItem(list);
    }

    public void InstanceShowOkDialogWithResource(string title, string content, string okText,List<MsgItem> list, CallbackNonParam cb, CallbackNonParam closeCb = null)
    {
        InstanceShowOkDialog(title, content, okText, cb, closeCb);
        contentText.gameObject.SetActive(false);
        contentTextWithItem.gameObject.SetActive(true);
        contentTextWithItem.text = content;
        showItem(list);
    }

    public void InstanceShowOkDialogWithResource(string title, string content, string okText, List<CommonItem> list, CallbackNonParam cb, CallbackNonParam cbClose = null)
    {
        InstanceShowOkDialog(title, content, okText, cb, cbClose);
        contentText.gameObject.SetActive(false);
        contentTextWithItem.gameObject.SetActive(true);
        contentTextWithItem.text = content;
        showItem(list);
    }

    public void showImageSteal()
    {
        imageStolen.gameObject.SetActive(true);
    }

    public void showImageEnginneer()
    {
        imageEnginneer.gameObject.SetActive(true);
    }

    public void showImageBiten()
    {
        imageBiten.gameObject.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the reward row: every RewardItem under containerItem, hidden ones included, is
    /// destroyed, then one clone of the resource template is made per entry.
    /// </summary>
    private void showItem(List<MsgItem> list)
    {
        containerItem.SetActive(true);
        RewardItem[] rwarditem = containerItem.GetComponentsInChildren<RewardItem>(true);
        foreach (RewardItem item in rwarditem)
        {
            GameObject.Destroy(item.gameObject);
        }
        int numberValid = list.Count;
        float distance = 250f;
        // Centres the row 250 units apart: 3 entries give firstPosX = 250*(1-3)/2 = -250 and x =
        // -250, 0, 250, and 2 entries give -125 and 125. An empty list leaves the row empty.
        float firstPosX = distance * (1 - numberValid) / 2;
        int j = 0;

        foreach (MsgItem item in list)
        {
            // Clones the resource template, so the row's look follows it; the clone keeps the
            // template's y and only its x is changed.
            GameObject objItem = Instantiate(resource.gameObject, resource.transform.position, Quaternion.identity) as GameObject;
            objItem.SetActive(true);
            objItem.GetComponent<RewardItem>().init(item.Category, item.Type, item.Amount, "x", false, true);
            objItem.transform.SetParent(containerItem.transform, false);
            RectTransform rectObj = objItem.GetComponent<RectTransform>();
            Vector2 pos = rectObj.anchoredPosition;
            pos.x = firstPosX + j * distance;
            rectObj.anchoredPosition = pos;
            j++;
        }
    }

    /// <summary>
    /// Same layout as the MsgItem overload, reading cat, type and amount from CommonItem.
    /// </summary>
    private void showItem(List<CommonItem> list)
    {
        containerItem.SetActive(true);
        RewardItem[] rwarditem = containerItem.GetComponentsInChildren<RewardItem>(true);
        foreach (RewardItem item in rwarditem)
        {
            GameObject.Destroy(item.gameObject);
        }
        int numberValid = list.Count;
        float distance = 250f;
        float firstPosX = distance * (1 - numberValid) / 2;
        int j = 0;
        
        foreach (CommonItem item in list)
        {
            GameObject objItem = Instantiate(resource.gameObject, resource.transform.position, Quaternion.identity) as GameObject;
            objItem.SetActive(true);
            objItem.GetComponent<RewardItem>().init(item.cat, item.type, item.amount, "x", false, true);
            objItem.transform.SetParent(containerItem.transform, false);
            RectTransform rectObj = objItem.GetComponent<RectTransform>();
            Vector2 pos = rectObj.anchoredPosition;
            pos.x = firstPosX + j * distance;
            rectObj.anchoredPosition = pos;
            j++;
        }
    }

    /// <summary>
    /// The resource widget is set after the spawn call because that call resets the buttons, which
    /// hides the widget.
    /// </summary>
    public void InstanceShowOkDialogWithResourceAndSpawn(string title, string content, string okText, int cat, int type, int amount, MsgItem item, CallbackParamMsgItem cb, CallbackParamMsgItem closeCB = null)
    {
        InstanceShowOkDialogAndSpawn(title, content, okText, item, cb, closeCB);
        resource.gameObject.SetActive(true);
        resource.init(cat, type, amount, string.Empty, false, true);
    }

    public void InstanceShowOkDialogWithResourceAndSpawn(string title, string content, string okText, List<MsgItem> items, CallbackParamMsgItems cb, CallbackParamMsgItems closeCB = null)
    {
        InstanceShowOkDialogAndSpawn(title, content, okText, items, cb, closeCB);        
    }

    /// <summary>
    /// A non-null OK callback is run once and then cleared, along with every close callback. Yes/No
    /// dialogs do not reset the close callbacks, so a leftover one could otherwise fire on a later
    /// close. With no OK callback the close callbacks stay.
    /// </summary>
    public void onOkClick()
    {
        if (okCallback != null)
        {
            okCallback();
            okCallback = null;
            closeCallback = null;
            closeCallbackMsgItem = null;
            closeCallbackMsgItems = null;
        }
        hide();
    }

    /// <summary>
    /// Passes back the item stored by the single-item spawn dialog, then clears the callbacks as
    /// onOkClick does.
    /// </summary>
    public void onOkAndSpawnParamClick()
    {
        if (okCallbackParamMsgItem != null)
        {
            okCallbackParamMsgItem(oMsgItem);
            okCallbackParamMsgItem = null;
            closeCallback = null;
            closeCallbackMsgItem = null;
            closeCallbackMsgItems = null;
        }
        hide();
    }

    /// <summary>
    /// Passes back the list stored by the list spawn dialog, whose spawned objects are destroyed by
    /// disable after the fade.
    /// </summary>
    public void onOkAndSpawnParamClickMulti()
    {
        if (okCallbackParamMsgItems != null)
        {
            okCallbackParamMsgItems(oMsgItems);
            okCallbackParamMsgItems = null;
            closeCallback = null;
            closeCallbackMsgItem = null;
            closeCallbackMsgItems = null;
        }
        hide();
    }
    #endregion

    #region Dialog silence
    public static void ShowYesNoDialog(string title, string content, string yesText, string noText, CallbackNonParam yesCb, CallbackNonParam noCb)
    {
        if (instance != null)
        {
            instance.InstanceShowYesNoDialog(title, content, yesText, noText, yesCb, noCb);
        }
    }

    public static void ShowGoldDiamondBuyDialog(string title, string content, CallbackNonParam yesCb, CallbackNonParam noCb, string yesText, string noText, string yesTextSale = "", string noTextSale = "")
    {
        if (instance != null)
        {
            instance.InstanceShowGoldDiamondBuyDialog(title, content, yesCb, noCb, yesText, noText, yesTextSale, noTextSale);
        }
    }

    /// <summary>
    /// Gold and diamond icons are turned on after InstanceShowYesNoDialog returns, because that
    /// method switches both off at its end.
    /// </summary>
    public void InstanceShowGoldDiamondBuyDialog(string title, string content, CallbackNonParam yesCb, CallbackNonParam noCb, string yesText, string noText, string yesTextSale, string noTextSale)
    {
        InstanceShowYesNoDialog(title, content, yesText, noText, yesCb, noCb, yesTextSale, noTextSale);
        goldImage.gameObject.SetActive(true);
        diamondImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Adds a resource widget and the diamond icon to a Yes/No dialog, after the base call that
    /// would hide them.
    /// </summary>
    public void InstanceShowDiamondBuyDialogWithResource(string title, string content, string yesText, string noText, CallbackNonParam yesCb, CallbackNonParam noCb, int cat, int type, int amount)
    {
        InstanceShowYesNoDialog(title, content, yesText, noText, yesCb, noCb);
        resource.gameObject.SetActive(true);
        resource.init(cat, type, amount, string.Empty, false, true);
        diamondImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Yes/No dialog. It sets title, text and both callbacks, rebinds both buttons, and leaves the
    /// close callbacks as the previous dialog left them.
    /// </summary>
    public void InstanceShowYesNoDialog(string title, string content, string yesText, string noText, CallbackNonParam yesCb, CallbackNonParam noCb = null, string yesTextSale = "", string noTextSale = "")
    {
        titleText.text = title;
        contentText.gameObject.SetActive(true);
        contentTextWithItem.gameObject.SetActive(false);
        contentText.text = content;
        yesBtnText.text = yesText;
        noBtnText.text = noText;
        yesCallback = yesCb;
        noCallback = noCb;
        ResetBtns();
        yesBtn.gameObject.SetActive(true);
        yesBtn.onClick.RemoveAllListeners();
        yesBtn.onClick.AddListener(() =>
        {
            onYesClick();
        });
        noBtn.gameObject.SetActive(true);
        noBtn.onClick.RemoveAllListeners();
        noBtn.onClick.AddListener(() =>
        {
            onNoClick();
        });
        // A non-empty sale text turns on the sale label and moves the main label to x = 60;
        // ResetBtns moves it back on the next dialog.
        if (yesTextSale != string.Empty)
        {
            yesBtnTextSale.text = yesTextSale;
            yesBtnTextSale.gameObject.SetActive(true);
            yesBtnText.transform.localPosition = new Vector3(60, 0, 0);
        }
        if (noTextSale != string.Empty)
        {
            noBtnTextSale.text = noTextSale;
            noBtnTextSale.gameObject.SetActive(true);
            noBtnText.transform.localPosition = new Vector3(60, 0, 0);
        }
        show();
        // Both currency icons are forced off after show, so callers that want them must enable
        // them after this method returns.
        goldImage.gameObject.SetActive(false);
        diamondImage.gameObject.SetActive(false);
        Global.sound.play(enumSound.SFX_popup_open);
    }

    public void onYesClick()
    {
        if (yesCallback != null)
        {
            yesCallback();
            yesCallback = null;
            closeCallback = null;
            closeCallbackMsgItem = null;
            closeCallbackMsgItems = null;
        }
        hide();
    }

    public void onNoClick()
    {
        if (noCallback != null)
        {
            noCallback();
            noCallback = null;
            closeCallback = null;
            closeCallbackMsgItem = null;
            closeCallbackMsgItems = null;
        }
        hide();
    }
    #endregion

    #region Other
    /// <summary>
    /// Ignored during the 0.5 s open lock. Otherwise only the first non-null close handler runs and
    /// is cleared, and the dialog hides even when none is set.
    /// </summary>
    public void onCloseClick()
    {
        if (lockCloseBtn == false)
        {
            if (closeCallback != null)
            {
                closeCallback();
                closeCallback = null;
            }
            else if (closeCallbackMsgItem != null)
            {
                closeCallbackMsgItem(oMsgItem);
                closeCallbackMsgItem = null;
            }
            else if (closeCallbackMsgItems != null)
            {
                closeCallbackMsgItems(oMsgItems);
                closeCallbackMsgItems = null;
            }
            hide();
        }

    }

    /// <summary>
    /// Same as onCloseClick but also needs isQuickClose, which is false until the first hide and
    /// after lockQuickCloseBtn.
    /// </summary>
    public void onQuickCloseClick()
    {
        if (lockCloseBtn == false && isQuickClose)
        {
            if (closeCallback != null)
            {
                closeCallback();
                closeCallback = null;
            }
            else if (closeCallbackMsgItem != null)
            {
                closeCallbackMsgItem(oMsgItem);
                closeCallbackMsgItem = null;
            }
            else if (closeCallbackMsgItems != null)
            {
                closeCallbackMsgItems(oMsgItems);
                closeCallbackMsgItems = null;
            }
            hide();
        }

    }

    /// <summary>
    /// Hides the general dialog without running any OK, Yes/No or close callback.
    /// </summary>
    public static void HideSilence()
    {
        if (instance != null)
        {
            instance.hide();
        }
    }

    /// <summary>
    /// The popup counter goes up only when the container was inactive; disable lowers it only when
    /// it is still active, keeping the two balanced.
    /// </summary>
    private void show()
    {
        if (!container.activeSelf)
        {
            InterfaceHandler.ShowAPopup();
        }
        // Clears the reward row, the three situation images and the box size on each open, so
        // these must be set after show.
        containerItem.SetActive(false);
        imageStolen.gameObject.SetActive(false);
        imageBiten.gameObject.SetActive(false);
        imageEnginneer.gameObject.SetActive(false);
        boxSize.sizeDelta = new Vector2(1200, 600);
        container.SetActive(true);
        twAlpha.PlayForward();
        twScale.PlayForward();
        twAlphaBG.PlayForward();
        // The close lock is released by UnlockCloseBtn 0.5 s later.
        lockCloseBtn = true;
        Invoke("UnlockCloseBtn", 0.5f);
        // Registers the general dialog as popup ID 8; hide removes it.
        Global.popupList.AddPopup(8);
    }

    private void UnlockCloseBtn()
    {
        lockCloseBtn = false;
    }

    /// <summary>
    /// Turns quick close off until the next hide sets it back on.
    /// </summary>
    public static void lockQuickCloseBtn()
    {
        instance.isQuickClose = false;
    }

    /// <summary>
    /// False while no instance exists; otherwise true while the general dialog container is active,
    /// including its 0.3 s fade-out.
    /// </summary>
    public static bool IsShow()
    {
        return instance != null && instance.IsInstanceShow();
    }

    public bool IsInstanceShow()
    {
        return container.activeSelf;
    }

    public bool IsShareShow()
    {
        return containerShare.activeSelf;
    }

    /// <summary>
    /// Starts the fade-out and re-allows quick close. Setting the interval to zero stops any
    /// countdown so Update no longer rewrites the texts.
    /// </summary>
    private void hide()
    {
        isQuickClose = true;
        intervalTextUpdateTime = 0f;
        twAlpha.PlayReverse();
        twScale.PlayReverse();
        twAlphaBG.PlayReverse();
        // Popup 8 is removed at once, while the container only switches off 0.3 s later in
        // disable.
        Invoke("disable", 0.3f);
        Global.popupList.RemovePopup(8);
    }

    /// <summary>
    /// Final step of hiding. It lowers the popup counter only if the container is still active,
    /// hides the currency icons and destroys spawned items.
    /// </summary>
    private void disable()
    {
        if (container.activeSelf)
        {
            InterfaceHandler.HideAPopup();
        }
        OKdiamondImage.gameObject.SetActive(false);
        OKGoldImage.gameObject.SetActive(false);
        YESdiamondImage.gameObject.SetActive(false);
        container.SetActive(false);
        clearObjects();
    }

    public static void showDiamondDiamond()
    {
        if (instance != null)
        {
            instance.OKdiamondImage.gameObject.SetActive(true);
        }
    }

    public static void showIconGold()
    {
        if (instance != null)
        {
            instance.OKGoldImage.gameObject.SetActive(true);
        }
    }

    public static void showYESDiamond()
    {
        if (instance != null)
        {
            instance.YESdiamondImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only stores the request; Update shows it when its conditions allow, and the later call shows
    /// one pet at a time.
    /// </summary>
    public static void ShowPopUpLevelUp(int petType, int petID, int levelUp)
    {
        if (instance != null)
        {
            instance.petLevelUpType = petType;
            instance.petLevelUpID = petID;
            instance.petLevelUp = levelUp;
            instance.havePopUp = true;
        }
    }

    /// <summary>
    /// Fills the level-up popup from the stored type, ID and level. Type 0 is the dog, 1 the cat
    /// and 2 the penguin data set, and any other type leaves the title and image from the last
    /// popup.
    /// </summary>
    public void ShowPopUpLevelUp()
    {
        int levelUp = petLevelUp;
        MsgPetConst pConstPet = UserData.instance.GetConstPet(petLevelUpType, petLevelUpID);
        MsgPetLevelConst levelConstPet = UserData.instance.GetLevelConstPet(petLevelUpType, levelUp);

        // In a tutorial the share button is hidden and OK moves to the centre (x = 0); otherwise
        // OK sits at x = -300 beside Share.
        if(TutorialManager.IsInTutorial())
        {
            btnPetLevelUpOk.anchoredPosition = new Vector2(0, 80);
            btnPetLevelUpShare.gameObject.SetActive(false);
        }
        else
        {
            btnPetLevelUpOk.anchoredPosition = new Vector2(-300, 80);
            btnPetLevelUpShare.gameObject.SetActive(true);
        }

        // With no pet constants the popup is not opened, but the pet-house sync at the end still
        // runs.
        if (pConstPet != null)
        {
            containerPopUpDogLevelUp.SetActive(true);
            dogLevel.text = levelUp.ToString();

            if(petLevelUpType == 1)
            {
                popupDogLevelUpTitle.text = ResourceManager.getText("congrate_dog").Replace("<dog_name>",
                ResourceManager.getName((int)UserDataType.CAT_DATA, petLevelUpID));
                ResourceManager.getSprite((int)UserDataType.CAT_DATA, petLevelUpID, ref dogImage, true, 1.0f);
                currentDogName = ResourceManager.getName((int)UserDataType.CAT_DATA, petLevelUpID);
            }
            else if(petLevelUpType == 2)
            {
                popupDogLevelUpTitle.text = ResourceManager.getText("congrate_dog").Replace("<dog_name>",
                ResourceManager.getName((int)UserDataType.PENGUIN_DATA, petLevelUpID));
                ResourceManager.getSprite((int)UserDataType.PENGUIN_DATA, petLevelUpID, ref dogImage, true, 1.0f);
                currentDogName = ResourceManager.getName((int)UserDataType.PENGUIN_DATA, petLevelUpID);
            }
            else if(petLevelUpType == 0)
            {
                popupDogLevelUpTitle.text = ResourceManager.getText("congrate_dog").Replace("<dog_name>",
                ResourceManager.getName((int)UserDataType.DOG_DATA, petLevelUpID));
                ResourceManager.getSprite((int)UserDataType.DOG_DATA, petLevelUpID, ref dogImage, true, 1.0f);
                currentDogName = ResourceManager.getName((int)UserDataType.DOG_DATA, petLevelUpID);

            }


            // The level-up text animation is reset to its setup pose, then looped in the clip for
            // the current language: VN uses "act_levelup_idle" and any other language
            // "act_levelup_idle_en".
            ResourceManager.getAnim("levelup", popupDogLevelUpTextAnimation);
            popupDogLevelUpTextAnimation.skeleton.SetToSetupPose();

            if (Languages.s_currentLang == Languages.Lang.VN)
            {
                popupDogLevelUpTextAnimation.state.SetAnimation(0, "act_levelup_idle", true);
            }
            else
            {
                popupDogLevelUpTextAnimation.state.SetAnimation(0, "act_levelup_idle_en", true);
            }


            currentDogLevel = levelUp.ToString();
            MsgPetLevelSkill mPetLevelSkill = UserData.instance.GetPetLevelSkill(levelUp, petLevelUpType, petLevelUpID);
            int numSkill = 0;
            string skillText = ResourceManager.getText("pethint_skill");
            // Bite rate in basis points is the base protect rate plus the level bonus (0 without a
            // level skill record). The text shows it divided by 100 with integer division, so 1250
            // shows as 12.
            int biteRate = (pConstPet.ProtectRateBasispoint + (mPetLevelSkill != null ? mPetLevelSkill.BiteRateBasispoint : 0));
            if (biteRate > 0)
            {
                if (petLevelUpType == 1)
                {
                    // Cats also list their daily VIP customer invites, 0 when there is no level
                    // skill record.
                    skillText += ResourceManager.getTextWithPara("pethint_catbite", ((biteRate) / 100)+"");
                    string pethintCatInvite = ResourceManager.getText("pethint_cat_invite").Replace("<num>", (mPetLevelSkill != null ? mPetLevelSkill.VipCustomerInviteDaily : 0).ToString());
                    skillText += pethintCatInvite;
                    numSkill++;
                }
                else if (petLevelUpType == 2)
                {
                    skillText += ResourceManager.getTextWithPara("pethint_penguinbite", ((biteRate) / 100) + "");
                    numSkill++;
                }
                else if(petLevelUpType == 0)
                {
                    skillText += ResourceManager.getTextWithPara("pethint_dogbite", ((biteRate) / 100) + "");
                    numSkill++;
                }
            }

            // Dogs append the extra skill lines built by DogfeedPethintManager.
            if (petLevelUpType == 0)
            {
                PetSkillText textSkill =  DogfeedPethintManager.getTextSkillDog(pConstPet, mPetLevelSkill);
                skillText += textSkill.text;
                numSkill += textSkill.count;
            }

            curLevelSkill.text = skillText;

            // The next-unlock hint needs the current level constants plus the pet type's whole
            // level table to find the next level that changes something.
            if (levelConstPet != null)
            {
                Dictionary<int, MsgPetLevelConst> listPetLevelSkill = UserData.instance.GetLevelConstPet(petLevelUpType);
                PetNextSkillInfo petNextSkill = DogfeedPethintManager.getPetNextSkillInfo(levelConstPet, petLevelUpID, listPetLevelSkill);
                // The hint is written only when the next unlock has a positive value.
                if (petNextSkill.value > 0)
                {
                    // Type 1 means a bite rate increase; the text shows that level, the current
                    // rate and the new rate, both divided by 100.
                    if (petNextSkill.type == 1)
                    {
                        if(petLevelUpType == 1)
                        {
                            nextUnlockDescription.text = ResourceManager.getTextWithParas("pethint_nextcatbite", Languages.Package.INGAME,
                            new string[] { petNextSkill.level + "", (biteRate) / 100 + "",
                                petNextSkill.value / 100 + "" });
                        }

                        else if(petLevelUpType == 2)
                        {
                            nextUnlockDescription.text = ResourceManager.getTextWithParas("pethint_nextpenguinbite", Languages.Package.INGAME,
                            new string[] { petNextSkill.level + "", (biteRate) / 100 + "",
                                petNextSkill.value / 100 + "" });
                        }

                        else
                        {
                            nextUnlockDescription.text = ResourceManager.getTextWithParas("pethint_nextdogbite", Languages.Package.INGAME,
                            new string[] { petNextSkill.level + "", (biteRate) / 100 + "",
                                petNextSkill.value / 100 + "" });
                        }
                    }
                    else
                    {
                        // Other types name a skill, looked up as the text key "Skill_" plus the
                        // value.
                        nextUnlockDescription.text = ResourceManager.getTextWithParas("pethint_nextdogskill", Languages.Package.INGAME,
                            new string[] {petNextSkill.level+"", ResourceManager.getText("Skill_"+petNextSkill.value), });
                    }
                }
            }
        }
        // Asks CatSkillOrderManager to sync pet-house data whenever its instance exists, whether
        // or not the popup opened.
        if(CatSkillOrderManager.GetInstance())
        {
            CatSkillOrderManager.GetInstance().SendSyncDataPetHouse();
        }
    }

    public void OnClickPopUpDogLevelUpOk()
    {
        containerPopUpDogLevelUp.SetActive(false);
    }

    /// <summary>
    /// Closes the popup and opens the share panel with the stored pet name and level put into the
    /// feed template, with no gold bonus, so the reward line stays hidden.
    /// </summary>
    public void OnClickSharePopUpDogLevelUp()
    {
        containerPopUpDogLevelUp.SetActive(false);
        string feedContent = ResourceManager.getText("feed_level_up_dog");
        feedContent = feedContent.Replace("<dog_name>", currentDogName);
        feedContent = feedContent.Replace("<level>", currentDogLevel);
        ShowFeed(feedContent, ActionType.ZALO_FEED_DOG_LEVEL, "feed_doglevel", 0);
    }
    #endregion

    //FishCaught
    public static void ShowFishCaught(string imgFish, int weight,string fishName,CallbackNonParam cb = null)
    {
        // Opens the fish popup and stores cb for hideFishCaught. The weight needle turns from 0 to
        // -30 degrees per kg on z, so 4 kg ends at -120.
        if (InteractiveDialogHandler.instance != null)
        {
            InteractiveDialogHandler.instance.fishPopUpContainer.SetActive(true);
            InteractiveDialogHandler.instance.fishWeight.text = weight + " kg";
            ResourceManager.getSprite(imgFish, ref InteractiveDialogHandler.instance.fishImage);
            InteractiveDialogHandler.instance.fishName.text = fishName;
            InteractiveDialogHandler.isFishPopupShowed = true;
            InteractiveDialogHandler.instance.weightIndicator.ResetToBeginning();
            InteractiveDialogHandler.instance.weightIndicator.from = new Vector3(0, 0, 0);
            InteractiveDialogHandler.instance.weightIndicator.to = new Vector3(0, 0, -(30 * weight));
            InteractiveDialogHandler.instance.weightIndicator.PlayForward();
            InteractiveDialogHandler.instance.onCloseFishDialogCallback = cb;
            Image image;
            TweenPosition dropTween;
            TweenAlpha dropTween2;
            Vector2 sizeDelta = Vector2.zero;
            float posX, posY, scale;
            float offsetXY = 400f; // so bo mat gioi han
            float offsetY = 600f; // do dai giot nuoc

            // waterDropImages, waterDropTweensPos and waterDropTweensAlpha are parallel arrays
            // indexed by i, so both tween arrays must be at least as long as the image array.
            for(int i = 0; i < InteractiveDialogHandler.instance.waterDropImages.Length;i++)
            {
                image = InteractiveDialogHandler.instance.waterDropImages[i];
                if(i == 0)
                {
                    // All drops share one area: the size of the first drop's parent is read once
                    // and used for every drop.
                    sizeDelta = InteractiveDialogHandler.instance.waterDropImages[i].transform.parent.gameObject.GetComponent<RectTransform>().sizeDelta;
                }
                // Start points keep 400 units from the edges, with y allowed 600 more: in a
                // 1920x1080 parent x falls in 400..1520 and y in 400..1280.
                posX = UnityEngine.Random.Range(offsetXY, sizeDelta.x - offsetXY);
                posY = UnityEngine.Random.Range(offsetXY, sizeDelta.y - offsetXY + 600); //+600 de no bat dau thap hon 1 chut
                // Each drop gets a random uniform scale from 0.8 to 3.
                scale = UnityEngine.Random.Range(0.8f, 3f);
                image.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1f);
                // The integer Random.Range excludes its upper bound, so the sprite is one of
                // "drop_1", "drop_2" or "drop_3".
                ResourceManager.getSprite("drop_" + UnityEngine.Random.Range(1, 4), ref image);
                dropTween = InteractiveDialogHandler.instance.waterDropTweensPos[i];
                dropTween.from = new Vector3(posX, posY, 0);
                // Each drop falls straight down by offsetY (600) from its start while its alpha
                // tween restarts alongside.
                dropTween.to = new Vector3(posX, posY - offsetY, 0);
                dropTween.ResetToBeginning();
                dropTween.PlayForward();
                dropTween2 = InteractiveDialogHandler.instance.waterDropTweensAlpha[i];
                dropTween2.ResetToBeginning();
                dropTween2.PlayForward();
            }
        }
    }

    /// <summary>
    /// Clears the shown flag before hiding, then runs the close callback once and nulls it, so a
    /// second hide does not repeat it.
    /// </summary>
    public void hideFishCaught()
    {
        isFishPopupShowed = false;
        fishPopUpContainer.SetActive(false);
        if(onCloseFishDialogCallback != null)
        {
            onCloseFishDialogCallback();
            onCloseFishDialogCallback = null;
        }
    }

    /// <summary>
    /// Static entry used by Update's Escape handling; it does nothing without an instance.
    /// </summary>
    public static void HideFishCaught()
    {
        if(InteractiveDialogHandler.instance != null)
        {
            InteractiveDialogHandler.instance.hideFishCaught();
        }
    }

    /// <summary>
    /// Shows or hides the fish hint layer on its own, apart from the fish popup state.
    /// </summary>
    public void ShowFishHint(bool value)
    {
        fishHintContainer.SetActive(value);
    }
}
