/*
 * Runs a mailbox popup with two tabs and an animated mailbox icon. The message tab lists rows
 * built from the mail manager's grouped mails. The log tab lists rows built from the user's pet
 * diary entries. Start records the singleton, idles the icon and asks the mail manager to load;
 * Update then polls for the loaded flag to rebuild the list, runs any log reload queued through
 * the static entry point, and applies a queued icon state once no one-shot animation is playing.
 * Row buttons collect mail ids and hand them to UserData, Show and Hide tween the popup and
 * register it in the popup list under id 23, and AutoHide is an unrelated component that
 * deactivates its object a fixed time after Init.
 */
using System.Collections.Generic;
using UnityEngine;
using Farm;
using System;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine.Events;

public class MailPanelHandler : MonoBehaviour
{
    /// <summary>
    /// Selects which container ShowTab makes visible. MESSAGE_TAB is the starting value of
    /// currentTabID.
    /// </summary>
    public enum TAB_ID
    {
        MESSAGE_TAB = 0,
        LOG_TAB,
    };

    /// <summary>
    /// Icon states read by UpdateMailBoxAnim. NONE is never animated; it is the initial value and
    /// marks "nothing queued" in nextMailBoxState.
    /// </summary>
    public const int MAIL_STATE_NONE = -1;
    public const int MAIL_STATE_IDLE = 0;
    public const int MAIL_STATE_HAVING_MAILS = 1;
    public const int MAIL_STATE_NEW_MAILS_COME = 2;
    public const int MAIL_STATE_ALL_MAILS_READ = 3;

    /// <summary>
    /// Assigned in Start. HideSilence and StaticLoadLog test it for null before using it, so they
    /// may be called before this component starts.
    /// </summary>
    public static MailPanelHandler instance = null;

    public GameObject systemMailItem;
    public GameObject friendMailItem;
    /// <summary>
    /// Rows added to viewContainer in the current load: connect rows first when shown, then one row
    /// per mail group. Cleared at the start of every loadMails.
    /// </summary>
    private List<GameObject> displayMailItemList;
    public ScrollViewController viewContainer;
    public ScrollViewController viewContainerLog;
    public GameObject connectZaloItem;
    public GameObject connectFacebookItem;
    /// <summary>
    /// Instances of the connect prefabs. When non-null they are reactivated rather than
    /// instantiated again, which also keeps their click listeners from being added twice.
    /// </summary>
    private GameObject createdConnectZaloItem = null;
    private GameObject createdConnectFacebookItem = null;
    public ConnectSocialPanel cPanel;
    public GameObject container;
    public TweenAlpha tweenAlphaBlackBG;
    public TweenAlpha tweenAlpha;
    public TweenScale tweenScale;
    public SkeletonAnimation mailAnim;
    public GameObject textNoMail;
    public GameObject messageContainer;
    public GameObject logContainer;
    public UnityEngine.UI.Image messageBtnImage;
    public UnityEngine.UI.Image logBtnImage;
    public UnityEngine.UI.Button messageBtn;
    public UnityEngine.UI.Button logBtn;
    public GameObject noLogText;
    public GameObject notifyTabMessage;
    public GameObject notifyTabLog;

    public GameObject logItemPrefab;

    /// <summary>
    /// Kept across hides, so reopening the popup shows the last tab used. ShowLog sets it before
    /// calling Show.
    /// </summary>
    MailPanelHandler.TAB_ID currentTabID = MailPanelHandler.TAB_ID.MESSAGE_TAB;
    /// <summary>
    /// True from Show until Hide or HideSilence. It stops a second Show from replaying the open
    /// tweens or adding the popup again.
    /// </summary>
    bool isShow = false;

    /// <summary>
    /// currentMailBoxState drives the animation. nextMailBoxState holds a requested change that
    /// only Update applies, and only while isPlayingAnim is false, so a one-shot animation is never
    /// cut off.
    /// </summary>
    private int currentMailBoxState = MAIL_STATE_NONE;
    private int nextMailBoxState = MAIL_STATE_NONE;

    /// <summary>
    /// Whether each connect row currently sits in viewContainer. AuthCallback and loadMails use
    /// these flags to remove the row at index 0 exactly once.
    /// </summary>
    bool isZaloBtnAdded = false, isFacebookBtnAdded = false;

    /// <summary>
    /// Set when a non-looping animation starts (NEW_MAILS_COME or ALL_MAILS_READ) and cleared by
    /// its completion callback. While it is set, queued states wait.
    /// </summary>
    private bool isPlayingAnim = false;

    /// <summary>
    /// Static, so the unread-log flag survives without an instance. loadMails checks it to hold
    /// back the all-read animation while logs are unread.
    /// </summary>
    public static bool haveUnreadLogs = false;
    /// <summary>
    /// Set by StaticLoadLog when no instance exists yet. Update consumes it once and rebuilds the
    /// log list.
    /// </summary>
    private static bool updateLogOnLoad = false;

    /// <summary>
    /// The singleton is assigned before anything else so static calls reach this object. Mails
    /// loaded by loadNewMails are not handled here; Update picks them up through the isLoaded flag.
    /// </summary>
    void Start()
    {
        instance = this;
        SetMailboxState(MAIL_STATE_IDLE);
        UpdateMailBoxAnim();
        UserData.s_mailManager.loadNewMails();
    }

    /// <summary>
    /// Polls once per frame. Each flag is reset after its work runs, so every load or queued log
    /// request rebuilds its list only once.
    /// </summary>
    void Update()
    {
        if (UserData.s_mailManager.isLoaded)
        {
            loadMails();
            UserData.s_mailManager.isLoaded = false;
        }

        if (updateLogOnLoad)
        {
            LoadLog();
            updateLogOnLoad = false;
        }

        // Example: loadMails queues NEW_MAILS_COME while the icon is idle. The next frame applies
        // it and plays "act_mail" once, and its callback then switches to the looping HAVING_MAILS
        // animation.
        if (!isPlayingAnim && nextMailBoxState != MAIL_STATE_NONE)
        {
            SetMailboxState(nextMailBoxState);
            UpdateMailBoxAnim();
            nextMailBoxState = MAIL_STATE_NONE;
        }
    }

    /// <summary>
    /// Only records the request. Update applies it when no one-shot animation is running, and a
    /// later call before then overwrites an earlier one.
    /// </summary>
    public void SetNextMailboxState(int stateID)
    {
        nextMailBoxState = stateID;
    }

    /// <summary>
    /// Sets the state without playing anything; callers follow it with UpdateMailBoxAnim.
    /// </summary>
    public void SetMailboxState(int stateID)
    {
        currentMailBoxState = stateID;
    }

    /// <summary>
    /// Stores the argument as haveUnreadLogs and shows the log-tab badge when it is true. Passing
    /// false also calls AllLogRead, which may queue the all-read animation.
    /// </summary>
    public void HaveReadAllLog(bool readAll)
    {
        haveUnreadLogs = readAll;
        notifyTabLog.SetActive(readAll);

        if (!haveUnreadLogs) AllLogRead();
    }

    /// <summary>
    /// Each case first resets the skeleton to its setup pose so bones keyed by the previous
    /// animation do not keep their last values. The idle and having-mails cases loop on track 0.
    /// The other two play once with a completion callback and set isPlayingAnim. NONE and unknown
    /// values leave the animation unchanged.
    /// </summary>
    public void UpdateMailBoxAnim()
    {
        switch (currentMailBoxState)
        {
            case MAIL_STATE_IDLE:
                mailAnim.skeleton.SetToSetupPose();
                mailAnim.state.SetAnimation(0, "act_idle2", true);
                break;

            case MAIL_STATE_HAVING_MAILS:
                mailAnim.skeleton.SetToSetupPose();
                mailAnim.state.SetAnimation(0, "act_mailread", true);
                break;

            case MAIL_STATE_NEW_MAILS_COME:
                mailAnim.skeleton.SetToSetupPose();
                isPlayingAnim = true;
                // The bird sound plays together with the one-shot arrival animation.
                mailAnim.state.SetAnimation(0, "act_mail", false, OnNewMailComAnimComplete, 0f);
                Global.sound.play(enumSound.SFX_Bird);
                break;

            case MAIL_STATE_ALL_MAILS_READ:
                mailAnim.skeleton.SetToSetupPose();
                isPlayingAnim = true;
                mailAnim.state.SetAnimation(0, "act_mailunread", false, OnMailMailReadAnimComplete, 0f);
                break;
        }
    }

    /// <summary>
    /// Ends the arrival animation, unblocks queued states, and moves to the looping having-mails
    /// state.
    /// </summary>
    void OnNewMailComAnimComplete()
    {
        isPlayingAnim = false;
        SetMailboxState(MAIL_STATE_HAVING_MAILS);
        UpdateMailBoxAnim();
    }

    /// <summary>
    /// Ends the all-read animation, unblocks queued states, and returns the icon to idle.
    /// </summary>
    void OnMailMailReadAnimComplete()
    {
        isPlayingAnim = false;
        SetMailboxState(MAIL_STATE_IDLE);
        UpdateMailBoxAnim();
    }

    /// <summary>
    /// Does nothing while in a friend's garden or the pet house. ShowAPopup is called only when the
    /// container was inactive, which pairs with Deactive calling HideAPopup only when it is active.
    /// </summary>
    public void Show()
    {
        if (!UserData.s_isInFriendGarden && !UserData.s_isInPetHouse)
        {
            Global.UImanager.hideAllThings();

            if (!container.activeSelf)
                InterfaceHandler.ShowAPopup();

            container.SetActive(true);
            if (!isShow)
            {
                isShow = true;
                // A recent Hide leaves Deactive scheduled 0.25 s out. Cancelling it stops that
                // call from closing the popup that is being reopened.
                if (IsInvoking("Deactive"))
                {
                    CancelInvoke("Deactive");
                }

                tweenAlphaBlackBG.PlayForward();
                tweenAlpha.PlayForward();
                tweenScale.PlayForward();
                Global.sound.play_popup_open();

                // Reopens the last tab. For the message tab this also reports unread mails as
                // read.
                ShowTab(currentTabID);

                UIManager.instance.setEnableGround(false);
                Global.popupList.AddPopup(23);
            }
        }
    }

    public void ShowLog()
    {
        currentTabID = MailPanelHandler.TAB_ID.LOG_TAB;
        Show();
    }

    /// <summary>
    /// Selecting the message tab sends the currently unread mail ids to the server on every
    /// selection. The selected tab's button gets sprite "farm_hud_ipad_56" and becomes
    /// non-interactable, and the other tab's button gets "farm_hud_ipad_79" and stays clickable.
    /// </summary>
    public void ShowTab(MailPanelHandler.TAB_ID id)
    {
        if (id == MailPanelHandler.TAB_ID.MESSAGE_TAB)
        {
            //Đặt các email chưa xem thành đã xem và gửi lên server
            List<string> mailIds = UserData.s_mailManager.GetUnreadMailIds();
            UserData.instance.send_MailBoxRead(mailIds);

            messageContainer.SetActive(true);
            logContainer.SetActive(false);

            ResourceManager.getSprite("farm_hud_ipad_56", ref messageBtnImage, false);

            ResourceManager.getSprite("farm_hud_ipad_79", ref logBtnImage, false);

            messageBtn.interactable = false;
            logBtn.interactable = true;
        }
        else
        {
            messageContainer.SetActive(false);
            logContainer.SetActive(true);

            ResourceManager.getSprite("farm_hud_ipad_79", ref messageBtnImage, false);
            ResourceManager.getSprite("farm_hud_ipad_56", ref logBtnImage, false);

            messageBtn.interactable = true;
            logBtn.interactable = false;

            // The log list is rebuilt each time the log tab is selected, so it reflects the
            // current diary.
            LoadLog();
        }

        currentTabID = id;
    }

    /// <summary>
    /// Resets the log scroll view, then fills one row per diary entry. It reuses objects returned
    /// by GetDestroyedObjNoKey and instantiates the prefab only when that returns null. A null
    /// diary or an empty entry list leaves the view empty and shows noLogText.
    /// </summary>
    public void LoadLog()
    {
        Debug.Log("LoadLog");
        viewContainerLog.ResetAddSaveNokey(false);

        Farm.MsgUserDiary dianry = UserData.instance.petDiary;
        bool hasLog = false;
        if (dianry != null)
        {
            foreach (var i in dianry.Entries)
            {
                GameObject obj = viewContainerLog.GetDestroyedObjNoKey();
                if (obj == null)
                {
                    obj = Instantiate(logItemPrefab);
                }
                DogLogItem dogLogItem = obj.GetComponent<DogLogItem>();
                // The row is deactivated before init and addChild receive it.
                obj.SetActive(false);
                dogLogItem.init(i);
                viewContainerLog.addChild(obj, false);
                hasLog = true;
            }
        }

        noLogText.SetActive(!hasLog);
        viewContainerLog.updateSizeOfScrollRectDependOnChildCount(false);
    }

    /// <summary>
    /// Queues the arrival animation only from idle, so an icon already showing mail is left alone.
    /// The unread-logs flag is set in every case.
    /// </summary>
    public void NotifyLog()
    {
        if (currentMailBoxState == MAIL_STATE_IDLE)
            SetNextMailboxState(MAIL_STATE_NEW_MAILS_COME);

        haveUnreadLogs = true;
    }

    /// <summary>
    /// Queues the all-read animation only when no mail groups remain and the icon is in the
    /// having-mails state.
    /// </summary>
    public void AllLogRead()
    {
        if (UserData.s_mailManager.displayMailList.Count == 0 && currentMailBoxState == MAIL_STATE_HAVING_MAILS)
            SetNextMailboxState(MAIL_STATE_ALL_MAILS_READ);
    }

    /// <summary>
    /// Entry point for code that holds no instance. With no instance, the request is remembered and
    /// Update runs LoadLog after Start has assigned instance.
    /// </summary>
    public static void StaticLoadLog()
    {
        if (instance == null)
        {
            updateLogOnLoad = true;
            return;
        }

        instance.LoadLog();
    }

    public void OnClickLogBtn()
    {
        ShowTab(MailPanelHandler.TAB_ID.LOG_TAB);
    }

    public void OnClickMessageBtn()
    {
        ShowTab(MailPanelHandler.TAB_ID.MESSAGE_TAB);
    }

    /// <summary>
    /// Scheduled 0.25 s after a hide so the reverse tweens can finish first. The activeSelf check
    /// keeps HideAPopup to one call per ShowAPopup even if Deactive runs twice.
    /// </summary>
    public void Deactive()
    {
        if (container.activeSelf)
            InterfaceHandler.HideAPopup();

        container.SetActive(false);
    }

    /// <summary>
    /// Same reverse tweens and delayed Deactive as Hide, but it plays no close sound and leaves id
    /// 23 in popupList. It acts only when an instance exists and is showing.
    /// </summary>
    public static void HideSilence()
    {
        if (instance != null && instance.isShow)
        {
            instance.tweenAlphaBlackBG.PlayReverse();
            instance.tweenAlpha.PlayReverse();
            instance.tweenScale.PlayReverse();
            instance.Invoke("Deactive", .25f);
            instance.isShow = false;
            UIManager.instance.setEnableGround(true);
        }
    }

    /// <summary>
    /// Unlike HideSilence, runs even when the popup is not showing, and removes id 23 from
    /// popupList.
    /// </summary>
    public void Hide()
    {
        tweenAlphaBlackBG.PlayReverse();
        tweenAlpha.PlayReverse();
        tweenScale.PlayReverse();
        Invoke("Deactive", .25f);
        Global.sound.play_popup_close();
        isShow = false;
        UIManager.instance.setEnableGround(true);
        Global.popupList.RemovePopup(23);
    }




    /// <summary>
    /// Opens the connect panel for one network. Both networks share AuthCallback.
    /// </summary>
    void initFacebook()
    {
        cPanel.show(ConnectSocialPanel.PANEL_TYPE.FACEBOOK, AuthCallback);

    }

    void initZalo()
    {
        cPanel.show(ConnectSocialPanel.PANEL_TYPE.ZALO, AuthCallback);
    }

    /// <summary>
    /// On a successful login, each connect row still in the list is removed with removeChildAt(0).
    /// This relies on connect rows being added before any mail row; with both rows present, two
    /// removals take index 0 in turn. A failed login is only logged.
    /// </summary>
    void AuthCallback(bool isLogined)
    {
        if (isLogined)
        {
            if (isZaloBtnAdded && createdConnectZaloItem != null)
            {
                viewContainer.removeChildAt(0);

                viewContainer.updateSizeOfScrollRectDependOnChildCount(false);
                createdConnectZaloItem.SetActive(false);
                isZaloBtnAdded = false;
            }
            if (isFacebookBtnAdded && createdConnectFacebookItem != null)
            {
                viewContainer.removeChildAt(0);
                viewContainer.updateSizeOfScrollRectDependOnChildCount(false);
                createdConnectFacebookItem.SetActive(false);
                isFacebookBtnAdded = false;
            }
        }
        else
        {
            Utils.debug("FB Login failed");
        }
    }

    /// <summary>
    /// Rebuilds the message list from displayMailList. It clears the tracking list and scroll view,
    /// adds connect rows when neither network is logged in, appends one row per mail group, and
    /// then sets the empty text and queues an icon state.
    /// </summary>
    void loadMails()
    {
        if (displayMailItemList == null)
        {
            displayMailItemList = new List<GameObject>();
        }
        else
        {
            displayMailItemList.Clear();
        }
        viewContainer.reset(false);
        GameObject obj;

        createdConnectZaloItem = null;

        // With either account valid, any connect rows still recorded as added are removed and
        // hidden.
        if (Zalo.IsZaloUserValid() || FBManager.IsFacebookUserValid())
        {
            Utils.debug(" ZALO LOGGED IN: " + Zalo.IsZaloUserValid());
            Utils.debug(" FACEBOOK LOGGED IN: " + FBManager.IsFacebookUserValid());
            if (isZaloBtnAdded && createdConnectZaloItem != null)
            {
                viewContainer.removeChildAt(0);
                viewContainer.updateSizeOfScrollRectDependOnChildCount(false);
                createdConnectZaloItem.SetActive(false);
                isZaloBtnAdded = false;
            }
            if (isFacebookBtnAdded && createdConnectFacebookItem != null)
            {
                viewContainer.removeChildAt(0);
                viewContainer.updateSizeOfScrollRectDependOnChildCount(false);
                createdConnectFacebookItem.SetActive(false);
                isFacebookBtnAdded = false;
            }
        }
        else
        {
            Utils.debug(" SNS NOT LOGGED IN");
            // The connect prefab is instantiated, and its button wired to initZalo, only when no
            // instance exists. Otherwise the existing instance is just reactivated.
            if (createdConnectZaloItem == null)
            {
                createdConnectZaloItem = Instantiate(connectZaloItem) as GameObject;
                Button btnConnectZalo = createdConnectZaloItem.GetComponentInChildren<Button>();
                btnConnectZalo.onClick.AddListener(() =>
                {
                    initZalo();
                });
            }
            else
            {
                createdConnectZaloItem.SetActive(true);
            }
            // The flag stops the same row from being added to the view twice across repeated
            // loads.
            if (!isZaloBtnAdded)
            {
                isZaloBtnAdded = true;
                displayMailItemList.Add(createdConnectZaloItem);
                viewContainer.addChild(createdConnectZaloItem);
            }



            // Facebook counterpart of the block above, added after the Zalo row, so both occupy
            // the first positions of the list.
            if (createdConnectFacebookItem == null)
            {
                createdConnectFacebookItem = Instantiate(connectFacebookItem) as GameObject;
                Button btnConnectFacebook = createdConnectFacebookItem.GetComponentInChildren<Button>();
                btnConnectFacebook.onClick.AddListener(() =>
                {
                    initFacebook();
                });
            }
            else
            {
                createdConnectFacebookItem.SetActive(true);
            }
            if (!isFacebookBtnAdded)
            {
                isFacebookBtnAdded = true;
                displayMailItemList.Add(createdConnectFacebookItem);
                viewContainer.addChild(createdConnectFacebookItem);
            }
        }


        // Groups whose isSystemGifts returns true use the system row prefab; all other groups use
        // the friend row prefab.
        foreach (DisplayMailItem dispMailItem in UserData.s_mailManager.displayMailList)
        {
            if (dispMailItem.isSystemGifts())
            {
                loadSystemMail(out obj, dispMailItem);
                viewContainer.addChild(obj);
                displayMailItemList.Add(obj);
            }
            else
            {
                loadFriendMail(out obj, dispMailItem);
                viewContainer.addChild(obj);
                displayMailItemList.Add(obj);
            }
        }

        // The empty text appears only when a network is logged in, because otherwise the connect
        // rows fill the list. With no mail, the all-read animation is queued only from
        // having-mails and only when no logs are unread.
        if (UserData.s_mailManager.displayMailList.Count == 0)
        {
            if (Zalo.IsZaloUserValid() || FBManager.IsFacebookUserValid())
            {
                textNoMail.SetActive(true);
            }
            else
            {
                textNoMail.SetActive(false);
            }

            if (currentMailBoxState == MAIL_STATE_HAVING_MAILS && !haveUnreadLogs)
                SetNextMailboxState(MAIL_STATE_ALL_MAILS_READ);
        }
        else
        {
            textNoMail.SetActive(false);

            // Arriving mail triggers the arrival animation only when the icon is idle.
            if (currentMailBoxState == MAIL_STATE_IDLE)
                SetNextMailboxState(MAIL_STATE_NEW_MAILS_COME);
        }

        viewContainer.updateSizeOfScrollRectDependOnChildCount(false);
    }

    /// <summary>
    /// Walks only the direct children of the new row and fills them by name. Item1 to Item5 show
    /// gifts 0 to 4 of the group's first mail; a slot is hidden when that mail is null or its gift
    /// is null. Example: a first mail with two gifts fills Item1 and Item2 and hides Item3 to
    /// Item5.
    /// </summary>
    void loadSystemMail(out GameObject gameObj, DisplayMailItem disMailItem)
    {
        gameObj = Instantiate(systemMailItem) as GameObject;
        Transform[] parts = gameObj.GetComponentsInChildren<Transform>();

        foreach (Transform t in gameObj.transform)
        {
            switch (t.name)
            {
                case "DescText":
                    {
                        Text txt = t.GetComponent<Text>();
                        txt.text = disMailItem.getSystemDesc();
                    }
                    break;
                case "Item1":
                    {
                        MailItem mailItem = disMailItem.getMailAt(0);
                        if (mailItem != null)
                        {
                            CommonItem comBonus = mailItem.getGiftAt(0);
                            foreach (Transform t1 in t)
                            {
                                switch (t1.name)
                                {
                                    case "Item1Amount":
                                        if (comBonus != null)
                                        {
                                            // The gift icon goes on the slot object itself, and
                                            // the amount text on its ItemNAmount child.
                                            UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
                                            ResourceManager.getSprite(comBonus, ref image);
                                            Text txt1 = t1.GetComponent<Text>();
                                            txt1.text = Utils.convertNumberToStringWithCommas(comBonus.amount);
                                        }
                                        else
                                        {
                                            t.gameObject.SetActive(false);
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                    break;
                case "Item2":
                    {
                        MailItem mailItem = disMailItem.getMailAt(0);
                        if (mailItem != null)
                        {
                            CommonItem comBonus = mailItem.getGiftAt(1);
                            foreach (Transform t1 in t)
                            {
                                switch (t1.name)
                                {
                                    case "Item2Amount":
                                        if (comBonus != null)
                                        {
                                            UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
                                            ResourceManager.getSprite(comBonus, ref image);
                                            Text txt1 = t1.GetComponent<Text>();
                                            txt1.text = Utils.convertNumberToStringWithCommas(comBonus.amount);
                                        }
                                        else
                                        {
                                            t.gameObject.SetActive(false);
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                    break;
                case "Item3":
                    {
                        MailItem mailItem = disMailItem.getMailAt(0);
                        if (mailItem != null)
                        {
                            CommonItem comBonus = mailItem.getGiftAt(2);
                            foreach (Transform t1 in t)
                            {
                                switch (t1.name)
                                {
                                    case "Item3Amount":
                                        if (comBonus != null)
                                        {
                                            UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
                                            ResourceManager.getSprite(comBonus, ref image);
                                            Text txt1 = t1.GetComponent<Text>();
                                            txt1.text = Utils.convertNumberToStringWithCommas(comBonus.amount);
                                        }
                                        else
                                        {
                                            t.gameObject.SetActive(false);
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                    break;
                case "Item4":
                    {
                        MailItem mailItem = disMailItem.getMailAt(0);
                        if (mailItem != null)
                        {
                            CommonItem comBonus = mailItem.getGiftAt(3);
                            foreach (Transform t1 in t)
                            {
                                switch (t1.name)
                                {
                                    case "Item4Amount":
                                        if (comBonus != null)
                                        {
                                            UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
                                            ResourceManager.getSprite(comBonus, ref image);
                                            Text txt1 = t1.GetComponent<Text>();
                                            txt1.text = Utils.convertNumberToStringWithCommas(comBonus.amount);
                                        }
                                        else
                                        {
                                            t.gameObject.SetActive(false);
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                    break;
                case "Item5":
                    {
                        MailItem mailItem = disMailItem.getMailAt(0);
                        if (mailItem != null)
                        {
                            CommonItem comBonus = mailItem.getGiftAt(4);
                            foreach (Transform t1 in t)
                            {
                                switch (t1.name)
                                {
                                    case "Item5Amount":
                                        if (comBonus != null)
                                        {
                                            UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
                                            ResourceManager.getSprite(comBonus, ref image);
                                            Text txt1 = t1.GetComponent<Text>();
                                            txt1.text = Utils.convertNumberToStringWithCommas(comBonus.amount);
                                        }
                                        else
                                        {
                                            t.gameObject.SetActive(false);
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                    break;
                // The accept button receives the group and the row's "ImageItem" child, or the row
                // root when there is no such child. Copying them into locals gives each row's
                // lambda its own values.
                case "Button":
                    {
                        Button btnAccept = t.GetComponent<Button>();
                        DisplayMailItem thisItem = disMailItem;
                        GameObject obj = gameObj;
                        foreach (Transform t2 in gameObj.transform)
                        {
                            if (t2.name == "ImageItem")
                            {
                                obj = t2.gameObject;
                                break;
                            }
                        }
                        btnAccept.onClick.AddListener(() =>
                        {
                            onClickAccept(thisItem, obj);
                        });
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Fills a friend mail row by child name. The description comes from a text template, Friend1
    /// to Friend5 show the avatars of mails 0 to 4, and the group type picks which action button is
    /// visible.
    /// </summary>
    void loadFriendMail(out GameObject gameObj, DisplayMailItem disMailItem)
    {
        gameObj = Instantiate(friendMailItem) as GameObject;
        Transform[] parts = gameObj.GetComponentsInChildren<Transform>();
        string avatar1;
        string snsId;
        AccountType snsType;
        int snsAcountType;

        foreach (Transform t in gameObj.transform)
        {
            switch (t.name)
            {
                case "ImageItem":
                    {
                        CommonItem comItem = disMailItem.getGroupItem();
                        UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
                        if (comItem != null)
                        {
                            ResourceManager.getSprite(comItem, ref image);
                        }
                    }
                    break;
                case "DescText":
                    {
                        Text txt = t.GetComponent<Text>();
                        string mess;
                        // Type 2 uses the "_template_1" texts and every other type uses
                        // "_template_2". A count of exactly 1 picks the singular "friend_" key;
                        // any other count picks the plural "friends_" key.
                        if (disMailItem.getType() == 2)
                        {
                            if (disMailItem.count() == 1)
                            {
                                mess = ResourceManager.getText("friend_mail_message_template_1");
                            }
                            else
                            {
                                mess = ResourceManager.getText("friends_mail_message_template_1");
                            }
                        }
                        else
                        {
                            if (disMailItem.count() == 1)
                            {
                                mess = ResourceManager.getText("friend_mail_message_template_2");
                            }
                            else
                            {
                                mess = ResourceManager.getText("friends_mail_message_template_2");
                            }
                        }

                        snsId = disMailItem.getFirstSenderSNSID();
                        snsType = disMailItem.getFirstSenderSNSType();
                        // ZALO and ZALO_OFFLINE both map to ZALO_OFFLINE for the friend-info
                        // lookup. Every other sender type maps to FACEBOOK_OFFLINE.
                        if (snsType == AccountType.ZALO || snsType == AccountType.ZALO_OFFLINE)
                        {
                            snsAcountType = (int)AccountType.ZALO_OFFLINE;
                        }
                        else
                        {
                            snsAcountType = (int)AccountType.FACEBOOK_OFFLINE;
                        }
                        // The shown name is what getName returns, replaced by the cached social
                        // name when a lookup on the first sender's id finds one.
                        string username = ResourceManager.getText("a_friend");
                        username = disMailItem.getName();
                        if (snsId != null)
                        {
                            SNSFriendInfoDetail SNSFriendInfoDetail = SNSFriendInfo.instance.GetSnsDetail(snsAcountType, snsId);
                            if (SNSFriendInfoDetail != null)
                            {
                                username = SNSFriendInfoDetail.m_sName;
                            }
                        }

                        // <num> is the number of senders after the first. For example, a group of
                        // 3 gives "2". The text is set only when the group has an item.
                        string comNum = string.Empty + (disMailItem.count() - 1);
                        CommonItem comItem = disMailItem.getGroupItem();
                        if (comItem != null)
                        {
                            string comName = ResourceManager.getName(comItem);
                            txt.text = mess.Replace("<name>", username).Replace("<num>", comNum).Replace("<item_name>", comName);
                        }

                    }
                    break;
                case "Friend1":
                    {
                        MailItem mail1 = disMailItem.getMailAt(0);
                        if (mail1 != null)
                        {
                            UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
                            avatar1 = mail1.getSenderAvatar();
                            snsId = mail1.getSenderSnsID();
                            snsType = mail1.getSenderSnsType();
                            if (snsType == AccountType.ZALO || snsType == AccountType.ZALO_OFFLINE)
                            {
                                snsAcountType = (int)AccountType.ZALO_OFFLINE;
                            }
                            else
                            {
                                snsAcountType = (int)AccountType.FACEBOOK_OFFLINE;
                            }
                            if (snsId != null)
                            {
                                // The avatar URL falls back to the cached social detail only when
                                // the mail has no avatar and an sns id exists. LoadPicture is
                                // still called when the id is null.
                                if (avatar1 == null || avatar1 == string.Empty)
                                {
                                    SNSFriendInfoDetail SNSFriendInfoDetail = SNSFriendInfo.instance.GetSnsDetail(snsAcountType, snsId);
                                    if (SNSFriendInfoDetail != null)
                                    {
                                        avatar1 = SNSFriendInfoDetail.m_sUrl;
                                    }
                                }
                            }

                            SocialManagerHandler.LoadPicture(snsAcountType, snsId, avatar1, ref image);
                        }
                        else
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                    break;
                case "Friend2":
                    {
                        MailItem mail2 = disMailItem.getMailAt(1);
                        if (mail2 != null)
                        {
                            UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
                            avatar1 = mail2.getSenderAvatar();
                            snsId = mail2.getSenderSnsID();
                            snsType = mail2.getSenderSnsType();
                            if (snsType == AccountType.ZALO || snsType == AccountType.ZALO_OFFLINE)
                            {
                                snsAcountType = (int)AccountType.ZALO_OFFLINE;
                            }
                            else
                            {
                                snsAcountType = (int)AccountType.FACEBOOK_OFFLINE;
                            }
                            if (snsId != null)
                            {
                                if (avatar1 == null || avatar1 == string.Empty)
                                {
                                    SNSFriendInfoDetail SNSFriendInfoDetail = SNSFriendInfo.instance.GetSnsDetail(snsAcountType, snsId);
                                    if (SNSFriendInfoDetail != null)
                                    {
                                        avatar1 = SNSFriendInfoDetail.m_sUrl;
                                    }
                                }
                            }
                            SocialManagerHandler.LoadPicture(snsAcountType, snsId, avatar1, ref image);
                        }
                        else
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                    break;
                case "Friend3":
                    {
                        MailItem mail3 = disMailItem.getMailAt(2);
                        if (mail3 != null)
                        {
                            UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
                            avatar1 = mail3.getSenderAvatar();
                            snsId = mail3.getSenderSnsID();
                            snsType = mail3.getSenderSnsType();
                            if (snsType == AccountType.ZALO || snsType == AccountType.ZALO_OFFLINE)
                            {
                                snsAcountType = (int)AccountType.ZALO_OFFLINE;
                            }
                            else
                            {
                                snsAcountType = (int)AccountType.FACEBOOK_OFFLINE;
                            }
                            if (snsId != null)
                            {
                                if (avatar1 == null || avatar1 == string.Empty)
                                {
                                    SNSFriendInfoDetail SNSFriendInfoDetail = SNSFriendInfo.instance.GetSnsDetail(snsAcountType, snsId);
                                    if (SNSFriendInfoDetail != null)
                                    {
                                        avatar1 = SNSFriendInfoDetail.m_sUrl;
                                    }
                                }
                            }
                            SocialManagerHandler.LoadPicture(snsAcountType, snsId, avatar1, ref image);
                        }
                        else
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                    break;
                case "Friend4":
                    {
                        MailItem mail4 = disMailItem.getMailAt(3);
                        if (mail4 != null)
                        {
                            UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
                            avatar1 = mail4.getSenderAvatar();
                            snsId = mail4.getSenderSnsID();
                            snsType = mail4.getSenderSnsType();
                            if (snsType == AccountType.ZALO || snsType == AccountType.ZALO_OFFLINE)
                            {
                                snsAcountType = (int)AccountType.ZALO_OFFLINE;
                            }
                            else
                            {
                                snsAcountType = (int)AccountType.FACEBOOK_OFFLINE;
                            }
                            if (snsId != null)
                            {
                                if (avatar1 == null || avatar1 == string.Empty)
                                {
                                    SNSFriendInfoDetail SNSFriendInfoDetail = SNSFriendInfo.instance.GetSnsDetail(snsAcountType, snsId);
                                    if (SNSFriendInfoDetail != null)
                                    {
                                        avatar1 = SNSFriendInfoDetail.m_sUrl;
                                    }
                                }
                            }
                            SocialManagerHandler.LoadPicture(snsAcountType, snsId, avatar1, ref image);
                        }
                        else
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                    break;
                case "Friend5":
                    {
                        MailItem mail5 = disMailItem.getMailAt(4);
                        if (mail5 != null)
                        {
                            UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
                            avatar1 = mail5.getSenderAvatar();
                            snsId = mail5.getSenderSnsID();
                            snsType = mail5.getSenderSnsType();
                            if (snsType == AccountType.ZALO || snsType == AccountType.ZALO_OFFLINE)
                            {
                                snsAcountType = (int)AccountType.ZALO_OFFLINE;
                            }
                            else
                            {
                                snsAcountType = (int)AccountType.FACEBOOK_OFFLINE;
                            }
                            if (snsId != null)
                            {
                                if (avatar1 == null || avatar1 == string.Empty)
                                {
                                    SNSFriendInfoDetail SNSFriendInfoDetail = SNSFriendInfo.instance.GetSnsDetail(snsAcountType, snsId);
                                    if (SNSFriendInfoDetail != null)
                                    {
                                        avatar1 = SNSFriendInfoDetail.m_sUrl;
                                    }
                                }
                            }
                            SocialManagerHandler.LoadPicture(snsAcountType, snsId, avatar1, ref image);
                        }
                        else
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                    break;
                // Shown only for type 2 groups. Its click passes the group and the "ImageItem"
                // child, or the row root, to onClickAccept.
                case "AcceptButton":
                    {
                        if (disMailItem.getType() == 2)
                        {
                            t.gameObject.SetActive(true);
                        }
                        else
                        {
                            t.gameObject.SetActive(false);
                        }
                        Button btnAccept = t.GetComponent<Button>();
                        DisplayMailItem thisItem = disMailItem;
                        GameObject obj = gameObj;
                        foreach (Transform t2 in gameObj.transform)
                        {
                            if (t2.name == "ImageItem")
                            {
                                obj = t2.gameObject;
                                break;
                            }
                        }
                        btnAccept.onClick.AddListener(() =>
                        {
                            onClickAccept(thisItem, obj);
                        });
                    }
                    break;
                // Shown for every type except 2. Its click sends the group's mail ids through
                // onClickSend.
                case "SendButton":
                    {
                        if (disMailItem.getType() == 2)
                        {
                            t.gameObject.SetActive(false);
                        }
                        else
                        {
                            t.gameObject.SetActive(true);
                        }
                        Button btnAccept = t.GetComponent<Button>();
                        DisplayMailItem thisItem = disMailItem;
                        btnAccept.onClick.AddListener(() =>
                        {
                            onClickSend(thisItem);
                        });
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Collects the id of every mail in the group and sends them with the given object. For friend
    /// groups it also matches each sender against NeighborList by user id. The first match has its
    /// spray or fertilizer counter incremented when the group item is that foot-bath type. Any
    /// increment resets LastAddedNeighborIndexAskPanel to -1.
    /// </summary>
    void onClickAccept(DisplayMailItem mail, GameObject obj)
    {
        List<string> mailIds = new List<string>();
        if (mail.isSystemGifts())
        {
            foreach (MailItem mailItem in mail.mailInGroups)
            {
                mailIds.Add(mailItem.getMailID());
            }
        }
        else
        {
            List<SNSFriendInfoDetail> snsList = SNSFriendInfo.instance.NeighborList;
            foreach (MailItem mailItem in mail.mailInGroups)
            {
                bool isRefresh = false;
                mailIds.Add(mailItem.getMailID());
                if (snsList != null)
                {
                    for (int i = 0; i < snsList.Count; i++)
                    {
                        if (mailItem.getSenderID() == snsList[i].userGameInfo.UserId)
                        {
                            // Example: a group of three spray mails from one listed neighbour
                            // raises that neighbour's m_iSendSpray by 3, one per mail.
                            if (mail.getGroupItem().cat == (int)CommonItem.CATEGORY.FOOT_BATH_ITEM
                               && mail.getGroupItem().type == (int)CommonItem.FOOT_BATH_ITEM_TYPE.SPRAY)
                            {
                                snsList[i].m_iSendSpray++;
                                isRefresh = true;
                            }
                            else if (mail.getGroupItem().cat == (int)CommonItem.CATEGORY.FOOT_BATH_ITEM
                                  && mail.getGroupItem().type == (int)CommonItem.FOOT_BATH_ITEM_TYPE.FERT)
                            {
                                snsList[i].m_iSendFert++;
                                isRefresh = true;
                            }
                            // Stops at the first neighbour with a matching id, so a sender counts
                            // only once per mail.
                            break;
                        }
                    }
                }
                if (isRefresh)
                {
                    SNSFriendInfo.LastAddedNeighborIndexAskPanel = -1;
                }
            }
        }
        UserData.instance.send_MailBoxAccept(mailIds, obj);

    }

    /// <summary>
    /// Sends the ids of all mails in the group, in the group's order.
    /// </summary>
    void onClickSend(DisplayMailItem mail)
    {
        List<string> mailIds = new List<string>();
        foreach (MailItem mailItem in mail.mailInGroups)
        {
            mailIds.Add(mailItem.getMailID());
        }
        UserData.instance.send_MailBoxSend(mailIds);
    }
}

/// <summary>
/// Deactivates its own GameObject and plays the popup close sound TIME_TO_HIDE seconds after Init.
/// </summary>
public class AutoHide : MonoBehaviour
{
    /// <summary>
    /// Fixed delay of 5 seconds used by Init.
    /// </summary>
    [SerializeField]
    public const float TIME_TO_HIDE = 5.0f;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Cancels any pending Hide first, so calling Init again restarts the full 5-second countdown.
    /// </summary>
    public void Init()
    {
        CancelInvoke();
        Invoke("Hide", TIME_TO_HIDE);
    }

    void Hide()
    {
        gameObject.SetActive(false);
        Global.sound.play_popup_close();
    }
    /// <summary>
    /// Clears any pending Hide whenever the component is disabled, so a later Init always starts a
    /// fresh timer.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
        gameObject.SetActive(false);
    }
}
