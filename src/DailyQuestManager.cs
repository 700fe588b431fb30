/*
 * Runs the daily quest popup. Quest progress messages from UserData go into a list and an id-keyed
 * dictionary, and every quest that is not complete appears as an avatar in a scroll view, ordered
 * by quest id. Each frame, Update does four things: it applies queued quest updates, fills the
 * info panel once the scroll view has rested on an avatar for more than 0.2 seconds, eases several
 * canvas groups toward target alphas, and runs the free-unlock countdown. LoadDailyQuests must run
 * first, because it fills listDataQuests and sets isInited, which Show needs before it does
 * anything. OnGetGift and OnBuyQuest send reward and unlock requests for the selected quest and
 * share currentProgress and lastQuestDataID with the panel code.
 */
using UnityEngine;
using System.Collections.Generic;
using Farm;
using UnityEngine.UI;

public class DailyQuestManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start. While it is null, ReloadQuestStatic does not queue anything and
    /// HideSilence does nothing.
    /// </summary>
    public static DailyQuestManager instance;
    
    /// <summary>
    /// Shown by StartShowDailyQuest and hidden by OnFadeOut. Its activeSelf decides whether
    /// ShowAPopup and HideAPopup are called, which keeps those two calls paired.
    /// </summary>
    public GameObject container;
    public GameObject prefabQuestGiverAvatar;
    public LGScrollViewHandler scrollView;
    public GameObject questInfoContainer;
    public CanvasGroup groupQuestContent;

    /// <summary>
    /// Fade parts 1, 2 and 3 belong to action rows 0, 1 and 2, and FadeActionContent selects them
    /// with the bits 1, 2 and 4.
    /// </summary>
    public CanvasGroup groupQuestFadePart1;
    public CanvasGroup groupQuestFadePart2;
    public CanvasGroup groupQuestFadePart3;

    public CanvasGroup groupDailyQuest;

    public Button getQuestRewardBtn;
    public Button unlockQuestBtn;
    public GameObject freePanel;
    public Text unlockQuestPrice;
    public Image unlockQuestPriceType;
    public GameObject vipFreeQuestObj;
    public Button getVipBtn;
    public Text textVipBonus;
    public Text textOr;

    public Text currentMissionIndex;
    public Text currentMissionDesc;

    /// <summary>
    /// LoadQuestContent indexes this array with 0 to 2 on every load, so it needs at least three
    /// entries.
    /// </summary>
    public GameObject[] actionGameObj;

    /// <summary>
    /// Indexed by the position of each regular bonus, so a quest cannot carry more bonuses than
    /// this array and regularRewardsAmount have slots.
    /// </summary>
    public Image[] regularRewardsImage;
    public Text[] regularRewardsAmount;

    /// <summary>
    /// Slot 0 shows a single lucky reward. Slots 1 and 2 show a pair of choices, with textOr
    /// between them.
    /// </summary>
    public Image[] luckyRewardsImage;
    public Text[] luckyRewardsAmount;

    /// <summary>
    /// Slots 0 to 3 follow the regular bonuses, slot 4 the single lucky reward, and slots 5 and 6
    /// the pair, so at least seven entries are needed.
    /// </summary>
    public ItemHandler[] hintItemHandler;

    public GameObject countDownFree;
    public Text txtCountDown;

    public Text dailyRewardBonus;
    public Text dailyRewardPotBonus;
    public Text dailyRewardPotPercentBonus;

    /// <summary>
    /// Target alphas that Update moves the matching CanvasGroups toward. FadeQuestInfo and
    /// FadeActionContent only change these targets, never an alpha directly.
    /// </summary>
    float fTargetAlphaQuestContent = 0;

    float fTargetAlphaQuestFadePart1;
    float fTargetAlphaQuestFadePart2;
    float fTargetAlphaQuestFadePart3;

    float fTargetAlphaDailyQuest = 0;
    float fTargetAlphaQuestContentStartTime = 0;
    float fTargetAlphaQuestContentTime;

    float fTargetAlphaQuestFadePartStartTime = 0;
    float fTargetAlphaQuestFadePartTime;

    float fTargetAlphaDailyQuestStartTime = 0;
    float fTargetAlphaDailyQuestTime;

    /// <summary>
    /// The list from the most recent LoadDailyQuests call, kept by reference. It is null until
    /// then, so IsAllQuestDone and the panel code depend on a load having happened.
    /// </summary>
    public List<MsgQuestProgress> listDataQuests = null;
    /// <summary>
    /// Lookup from id to message, kept in step with listDataQuests. Entries are added or replaced
    /// but never removed, so ids from earlier loads stay here.
    /// </summary>
    Dictionary<int, MsgQuestProgress> dictDataQuests = new Dictionary<int, MsgQuestProgress>();
    /// <summary>
    /// Ids of the quests that have an avatar. Entry k matches scroll view child k, so every insert
    /// or removal has to happen in both places at the same index.
    /// </summary>
    List<int> listAvatarShow;

    /// <summary>
    /// Stays -1 until LoadQuestContent(int) succeeds. ReloadQuest with no argument only uses this
    /// value when it is greater than 0.
    /// </summary>
    int lastQuestDataID = -1;
    bool isInited;

    /// <summary>
    /// lastSelectedItem and timeSelectedItem together give the 0.2 second settle delay before the
    /// info panel loads.
    /// </summary>
    RectTransform lastSelectedItem;
    float timeSelectedItem;
    bool isQuestInfoShow;
    MsgQuestProgress currentProgress;
    bool isShow = false;

    public GameObject objEventItem;

    /// <summary>
    /// Holds one more than the server value; see UpdateUnlockNextDailyQuest. It is cast to int
    /// every time it is passed to UserData.getRemainTime.
    /// </summary>
    long timeUnlockNextDailyQuest = 0;

    int timeRemain;

    /// <summary>
    /// Static queue filled by ReloadQuestStatic and emptied in Update, so quest updates are applied
    /// inside this component's frame loop in the order they arrived.
    /// </summary>
    static List<MsgQuestProgress> questDatasSave = new List<MsgQuestProgress>();

    // Use this for initialization
    void Start()
    {
        // The singleton is registered before the data request. isInited stays false until
        // LoadDailyQuests finishes, so Show is ignored until then.
        instance = this;
        listAvatarShow = new List<int>();
        isInited = false;
        scrollView.Init(false);
        UserData.instance.requestDailyQuestData();
      
        updateTextDayOnBtn();
        
    }

    public void updateTextDayOnBtn()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
        // Takes updates oldest first and removes each one before applying it, so the queue is
        // empty afterwards even when ReloadQuest returns early.
        if (questDatasSave != null && questDatasSave.Count > 0)
        {
            while (questDatasSave.Count > 0)
            {
                var tmp = questDatasSave[0];
                questDatasSave.RemoveAt(0);
                ReloadQuest(tmp);
            }
        }
        // All of the following work, including the alpha easing and the countdown, runs only while
        // the popup is marked as shown.
        if (isShow)
        {
            // The reward labels are rebuilt every frame from the static boost values, so a buff
            // that changes while the popup is open shows up at once.
            if (ActiveDecorBuffDialogHandler.sDailyQuestRewardBoost > 0)
            {
                dailyRewardBonus.text = ResourceManager.getText("reward", Languages.Package.INGAME, Languages.Lang.NONE) + " <color=#00FF00>x" + ActiveDecorBuffDialogHandler.sDailyQuestRewardBoost + "</color>";
                dailyRewardPotBonus.gameObject.SetActive(true);
                dailyRewardPotBonus.text = "x" + ActiveDecorBuffDialogHandler.sDailyQuestRewardBoost;
            }
            else
            {
                dailyRewardBonus.text = ResourceManager.getText("reward", Languages.Package.INGAME, Languages.Lang.NONE);
                dailyRewardPotBonus.gameObject.SetActive(false);
            }

            if (ActiveDecorBuffDialogHandler.sDailyQuestRewardPotBoost > 0)
            {
                dailyRewardPotPercentBonus.text = "+" + ActiveDecorBuffDialogHandler.sDailyQuestRewardPotBoost + "% " + ResourceManager.getText("lucky_reward", Languages.Package.INGAME, Languages.Lang.NONE);
            }
            else
            {
                dailyRewardPotPercentBonus.text = ResourceManager.getText("lucky_reward", Languages.Package.INGAME, Languages.Lang.NONE);
            }

            RectTransform selectedItem = scrollView.getCurrentSelectedItemQuick();

            // A change of selection restarts the settle timer and fades out the panel for the
            // previous quest.
            if (selectedItem != lastSelectedItem)
            {
                timeSelectedItem = Time.time;

                if (isQuestInfoShow)
                {
                    isQuestInfoShow = false;
                    FadeQuestInfo(false, false);
                }

                lastSelectedItem = selectedItem;
            }

            // For example, if the scroll view lands on an avatar at 10.0 s, the panel fades in and
            // loads on the first frame after 10.2 s. Moving again before then restarts the timer.
            // The quest comes from the avatar's questID.
            if (!isQuestInfoShow && selectedItem != null && Time.time - timeSelectedItem > 0.2f)
            {
                isQuestInfoShow = true;
                FadeQuestInfo(true, false);
                LoadQuestContent(selectedItem.gameObject.GetComponent<CharacterAvatarHandler>().questID);
            }

            // Each frame covers 30% of the remaining gap, or 40% for the content group, and stops
            // within 0.001 of the target. From 0 toward 1 the alpha goes 0.3, then 0.51, then
            // 0.657. The speed depends on frame rate.
            if (Mathf.Abs(groupDailyQuest.alpha - fTargetAlphaDailyQuest) > 0.001f)
            {
                groupDailyQuest.alpha = Mathf.Lerp(groupDailyQuest.alpha, fTargetAlphaDailyQuest, 0.3f);
            }

            if (Mathf.Abs(groupQuestFadePart1.alpha - fTargetAlphaQuestFadePart1) > 0.001f)
            {
                groupQuestFadePart1.alpha = Mathf.Lerp(groupQuestFadePart1.alpha, fTargetAlphaQuestFadePart1, 0.3f);
            }

            if (Mathf.Abs(groupQuestFadePart2.alpha - fTargetAlphaQuestFadePart2) > 0.001f)
            {
                groupQuestFadePart2.alpha = Mathf.Lerp(groupQuestFadePart2.alpha, fTargetAlphaQuestFadePart2, 0.3f);
            }

            if (Mathf.Abs(groupQuestFadePart3.alpha - fTargetAlphaQuestFadePart3) > 0.001f)
            {
                groupQuestFadePart3.alpha = Mathf.Lerp(groupQuestFadePart3.alpha, fTargetAlphaQuestFadePart3, 0.3f);
            }

            if (Mathf.Abs(groupQuestContent.alpha - fTargetAlphaQuestContent) > 0.001f)
            {
                groupQuestContent.alpha = Mathf.Lerp(groupQuestContent.alpha, fTargetAlphaQuestContent, 0.4f);
            }

            // Recomputed every frame while the countdown is visible. Once the remaining time goes
            // below zero, the countdown is hidden, which stops this branch, and one free unlock is
            // requested for currentProgress.
            if (countDownFree.activeInHierarchy)
            {
                timeRemain = UserData.getRemainTime((int)timeUnlockNextDailyQuest);
                if (timeRemain >= 0)
                {
                    txtCountDown.text = ResourceManager.getTextWithPara("quest_wait_unlock", Utils.ConvertSecondToString(timeRemain, TIME_FORMAT.DAY_HOUR_THEN_MORE_DETAILS), Languages.Package.INGAME);

                    // Zero seconds gives a price of 0, which leaves the price label empty instead
                    // of showing "-0".
                    int priceGem = GetPriceUnlock(timeRemain);
                    if (priceGem > 0)//hien thi Price gem
                    {
                        unlockQuestPrice.text = "-" + priceGem;
                    }
                    else
                    {
                        unlockQuestPrice.text = string.Empty;
                    }

                }
                else
                {
                    countDownFree.SetActive(false);
                    UserData.instance.requestUnlockQuest(currentProgress.Id, QuestType.QUEST_DAILY, MoneyType.FREE);
                }
            }
        }
    }

    /// <summary>
    /// load if exist
    /// </summary>
    /// <param name="questID"></param>
    public void LoadQuestContent(int questID)
    {
        // Unknown ids are ignored. lastQuestDataID is updated only on success, so ReloadQuest()
        // keeps reloading the last quest that was actually shown.
        MsgQuestProgress msg;
        if (dictDataQuests.TryGetValue(questID, out msg))
        {
            lastQuestDataID = questID;
            LoadQuestContent(msg);
        }
    }

    /// <summary>
    /// The id list and the scroll view are reset together so their indexes stay aligned.
    /// listDataQuests and dictDataQuests are left unchanged.
    /// </summary>
    public void ClearQuest()
    {
        listAvatarShow = new List<int>();
        scrollView.Init(true);
    }

    /// <summary>
    /// Data is requested again on every open so the list refreshes while the popup is visible.
    /// Popup id 3 added here is removed in OnFadeOut.
    /// </summary>
    public void Show()
    {
        if (isInited)
        {
            isShow = true;
            scrollView.ResetItemsPosition();
            UserData.instance.requestDailyQuestData();
            StartShowDailyQuest();
            UIManager.instance.setEnableGround(false);
            Global.popupList.AddPopup(3);
        }
    }

    /// <summary>
    /// ShowAPopup is called only when the container was inactive, matching the check before
    /// HideAPopup, so calling this twice does not count the popup twice.
    /// </summary>
    public void StartShowDailyQuest()
    {
        Global.interfaceHandler.MoveAllOut(0.3f);

        if (!container.activeSelf)
        {
            InterfaceHandler.ShowAPopup();
        }

        container.SetActive(true);

        fTargetAlphaDailyQuest = 1;
        fTargetAlphaDailyQuestTime = 1f;
        fTargetAlphaDailyQuestStartTime = Time.time;

        // Resetting this lets Update fade the info panel in and load it again once the selection
        // settles.
        isQuestInfoShow = false;
    }

    public void DoNothing() { }

    public void OnFadeIn()
    {

    }

    /// <summary>
    /// Static way to close the popup without the close sound. It does nothing when there is no
    /// instance or the container is already hidden.
    /// </summary>
    static public void HideSilence()
    {
        if (instance != null && instance.container.activeSelf)
        {
            instance.isShow = false;
            instance.fTargetAlphaDailyQuest = 0;
            instance.fTargetAlphaDailyQuestTime = 1f;
            instance.fTargetAlphaDailyQuestStartTime = Time.time;

            // OnFadeOut is invoked by its name as a string, so renaming that method would silently
            // break this call and the one in Hide.
            instance.Invoke("OnFadeOut", 0.2f);
            instance.FadeQuestInfo(false, false);

            Global.interfaceHandler.MoveAllIn(0.3f);

            UIManager.instance.setEnableGround(true);
        }
    }

    /// <summary>
    /// Same steps as HideSilence, plus the close sound, but without checking whether the container
    /// is active.
    /// </summary>
    public void Hide()
    {
        isShow = false;
        fTargetAlphaDailyQuest = 0;
        fTargetAlphaDailyQuestTime = 1f;
        fTargetAlphaDailyQuestStartTime = Time.time;

        FadeQuestInfo(false, false);
        Invoke("OnFadeOut", 0.2f);

        Global.interfaceHandler.MoveAllIn(0.3f);

        Global.sound.play(enumSound.SFX_popup_close);

        UIManager.instance.setEnableGround(true);
    }

    /// <summary>
    /// Ends the close sequence: hides the hint board and releases the popup counter and popup id 3
    /// registered by StartShowDailyQuest and Show.
    /// </summary>
    public void OnFadeOut()
    {
        Global.hintboard.hide();
        if (container.activeSelf)
        {
            InterfaceHandler.HideAPopup();
        }

        container.SetActive(false);

        Global.popupList.RemovePopup(3);
    }

    /// <summary>
    /// Returns true for an empty list and false as soon as one quest is not QUEST_COMPLETE. It
    /// needs listDataQuests to be loaded.
    /// </summary>
    public bool IsAllQuestDone()
    {
        bool ret = true;
        for (int i = 0; i < listDataQuests.Count; i++)
        {
            if (listDataQuests[i].Status != (int)QuestStatus.QUEST_COMPLETE)
            {
                ret = false;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Only queues the update, and Update applies it on a later frame. A null argument is ignored,
    /// and nothing is queued while no instance exists.
    /// </summary>
    public static void ReloadQuestStatic(MsgQuestProgress qData = null)
    {
        if (instance != null)
        {
            if (qData != null)
            {
                questDatasSave.Add(qData);
            }
        }
    }

    /// <summary>
    /// if qData = null => reload content
    /// </summary>
    /// <param name="qData"></param>
	public void ReloadQuest(MsgQuestProgress qData = null)
    {
        int questID;

        // With no message, the quest last shown in the panel is reloaded from the dictionary. If
        // no valid id or entry exists, nothing happens.
        if(qData == null)
        {
            if (lastQuestDataID > 0)
            {
                questID = lastQuestDataID;
                if (dictDataQuests.ContainsKey(questID))
                {
                    qData = dictDataQuests[questID];
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            questID = qData.Id;
        }

        // Only ids that are already known are updated. A new quest id appears only after
        // LoadDailyQuests runs.
        if (dictDataQuests.ContainsKey(questID))
        {
            dictDataQuests[questID] = qData;

            for (int i = 0; i < listDataQuests.Count; i++)
            {
                if (listDataQuests[i].Id == questID)
                {
                    listDataQuests[i] = qData;

                    if (listAvatarShow.Contains(listDataQuests[i].Id))
                    {
                        bool isComplete = true;

                        MsgQuestProgress msgQuesProgress = listDataQuests[i];
                        MsgQuestAction actionData;
                        // Checks up to three actions. Missing actions count as met, so a quest
                        // with no actions counts as complete.
                        for (int j = 0; j < 3; j++)
                        {
                            if (j < msgQuesProgress.Actions.Count) actionData = msgQuesProgress.Actions[j];
                            else actionData = null;

                            if (actionData != null)
                            {
                                if (actionData.Complete < actionData.Requirement.Value)
                                {
                                    isComplete = false;
                                }
                            }
                        }

                        // Status value 2 with every action met is changed locally to
                        // QUEST_READY_TO_COMPLETE on the same object stored in both collections.
                        if (isComplete && msgQuesProgress.Status == 2)
                        {
                            msgQuesProgress.Status = (int)QuestStatus.QUEST_READY_TO_COMPLETE;
                        }
                        // Status value 4 removes the quest's avatar at index j from both the id
                        // list and the scroll view. If that leaves the view empty, the popup and
                        // quest button are hidden and the method returns before the notify buttons
                        // and panel are refreshed.
                        if (msgQuesProgress.Status == 4)
                        {
                            for (int j = 0; j < listAvatarShow.Count; j++)
                            {
                                if (listAvatarShow[j] == msgQuesProgress.Id)
                                {
                                    listAvatarShow.Remove(msgQuesProgress.Id);
                                    scrollView.RemoveChildAt(j, true);
                                    //neu day la nv cuoi cung

                                    if (scrollView.isEmpty())
                                    {
                                        Hide();
                                        Global.interfaceHandler.BtnQuest.SetActive(false);
                                        InterfaceHandler.s_isCompleteAllDailyQuest = true;
                                        return;
                                    }
                                    // Scrolls to the same index, where the next avatar now sits
                                    // after the removal.
                                    scrollView.ScrollToIndex(j);
                                    break;
                                }
                            }
                        }
                    }
                    // Only this quest and the one after it in the list are checked. The complete
                    // notice shows if this quest is ready. Otherwise the new-quest notice shows if
                    // this quest is in progress or the next quest is neither ready nor complete.
                    // LoadDailyQuests, by contrast, scans the whole list.
                    if (listDataQuests[i].Status == (int)QuestStatus.QUEST_READY_TO_COMPLETE)
                    {
                        Global.interfaceHandler.btnNotifyQuestComplete.SetActive(true);
                        Global.interfaceHandler.btnNotifyQuestNewQuest.SetActive(false);
                    }
                    else
                    {
                        Global.interfaceHandler.btnNotifyQuestComplete.SetActive(false);
                        if (listDataQuests[i].Status == (int)QuestStatus.QUEST_PROGRESSING
                            || (i + 1 < listDataQuests.Count && listDataQuests[i + 1].Status != (int)QuestStatus.QUEST_READY_TO_COMPLETE
                            && listDataQuests[i + 1].Status != (int)QuestStatus.QUEST_COMPLETE))
                        {
                            Global.interfaceHandler.btnNotifyQuestNewQuest.SetActive(true);

                        }
                        else
                        {
                            Global.interfaceHandler.btnNotifyQuestNewQuest.SetActive(false);
                        }
                    }
                    break;
                }
            }

            // Reloads the panel for lastQuestDataID, which may be a different quest from the one
            // just updated.
            RectTransform selectedItem = scrollView.getCurrentSelectedItemQuick();

            if (selectedItem != null)
            {
                LoadQuestContent(lastQuestDataID);
            }
        }
    }

    public void UpdateUnlockNextDailyQuest(long ttime)
    {
        // Stores the given time plus one. Every later getRemainTime call reads this adjusted
        // value.
        timeUnlockNextDailyQuest = ttime + 1;
    }

    /// <summary>
    /// Applies the quest list first, so the unlock time it sets afterwards is not yet in place
    /// during that load's free-unlock check.
    /// </summary>
    public void LoadUserQuest(MsgUserQuest userquest)
    {
        LoadDailyQuests(userquest.DailyQuest);
        UpdateUnlockNextDailyQuest(userquest.TimeUnlockNextDailyQuest);
    }

    public void LoadDailyQuests(List<MsgQuestProgress> questList)
    {
        // The caller's list is kept by reference, and its messages are written into the
        // dictionary, adding new ids and replacing existing ones.
        listDataQuests = questList;

        CharacterAvatarHandler charAHTemp;
        GameObject cloneTemp;
        MsgQuestProgress foundMsg;
        bool isHaveReadlyToCompleteQuest = false;
        bool isHaveNewQuest = false;

        foreach (MsgQuestProgress questData in listDataQuests)
        {
            if (dictDataQuests.TryGetValue(questData.Id, out foundMsg))
            {
                dictDataQuests[questData.Id] = questData;
            }
            else
            {
                dictDataQuests.Add(questData.Id, questData);
            }
            // Any quest that is ready lights the complete notice. Any other quest that is not
            // complete lights the new-quest notice.
            if (questData.Status == (int)QuestStatus.QUEST_READY_TO_COMPLETE)
            {
                isHaveReadlyToCompleteQuest = true;
            }
            else if (questData.Status != (int)QuestStatus.QUEST_COMPLETE) //co 1 nv dang lam dở, tức có nv moi || co 1 cai uncomple
            {
                isHaveNewQuest = true;
            }
            #region instatantiate avatars
            //neu nv da duoc tao
            if (listAvatarShow.Contains(questData.Id))
            {
                //hoac complete, remove khoi danh sach nv dang hien thi
                if (questData.Status == (int)QuestStatus.QUEST_COMPLETE)
                {
                    // Removes the completed quest's avatar at its matching index in both the id
                    // list and the scroll view.
                    for (int k = 0; k < listAvatarShow.Count; k++)
                    {
                        if (listAvatarShow[k] == questData.Id)
                        {
                            listAvatarShow.Remove(questData.Id);
                            scrollView.RemoveChildAt(k, true);
                            break;
                        }
                    }
                }
            }
            else//neu nv chua tao 
            {
                //instatiate new character if he is not complete
                if (questData.Status != (int)QuestStatus.QUEST_COMPLETE)
                {
                    // Each avatar's GameObject is named after its quest id and shows the avatar
                    // chosen by that id.
                    cloneTemp = (GameObject)GameObject.Instantiate(prefabQuestGiverAvatar, Vector3.zero, Quaternion.identity);
                    cloneTemp.name = questData.Id.ToString();
                    charAHTemp = cloneTemp.GetComponent<CharacterAvatarHandler>();
                    charAHTemp.ChangeAvatar(questData.Id);

                    bool isInstert = false;
                    //tim phan tu ma nv so sanh >  nv see hien thi
                    //ex: neu 1,2,3 da hien thi ma instant du lieu cho 2. Thi tim 1 g do co nv ma #9 phai xem xet if(9 > 2) tra ve index 1
                    //thi instant nv moi vao index 1
                    for (int k = 0; k < listAvatarShow.Count; k++)
                    {
                        // Inserts before the first larger id so the list stays ascending. For
                        // example, with [1,3,5] shown and id 4 arriving, k=2 is the first value
                        // above 4, giving [1,3,4,5].
                        if (listAvatarShow[k] > questData.Id)
                        {
                            isInstert = true;
                            listAvatarShow.Insert(k, questData.Id);
                            scrollView.AddChildAt(cloneTemp.GetComponent<RectTransform>(), k);
                            break;
                        }
                    }

                    if (!isInstert)//neu la nv cuoi cung id lon nhat thi add vao cuoi
                    {
                        listAvatarShow.Add(questData.Id);
                        scrollView.AddChild(cloneTemp.GetComponent<RectTransform>());
                    }
                }
            }

            // Evaluated on every pass, so the final state shows whether any avatar remains after
            // the last quest is processed.
            if (listAvatarShow.Count == 0)
            {
                Global.interfaceHandler.BtnQuest.SetActive(false);
                InterfaceHandler.s_isCompleteAllDailyQuest = true;
            }
            else
            {
                Global.interfaceHandler.BtnQuest.SetActive(true);
                InterfaceHandler.s_isCompleteAllDailyQuest = false;
            }
            #endregion
        }
        
        // Runs only when nothing is ready. Quests in QUEST_READY_TO_START are checked in list
        // order, and the first one whose actions are all met ends the search. If the countdown has
        // run out (0 or less), a free unlock is requested and the complete notice is lit.
        if (!isHaveReadlyToCompleteQuest)
        {
            foreach (MsgQuestProgress questData in listDataQuests)
            {
                if (questData.Status == (int)QuestStatus.QUEST_READY_TO_START)
                {
                    bool isAllActionDone = true;
                    foreach (MsgQuestAction action in questData.Actions)
                    {
                        if (action.Complete < action.Requirement.Value)
                        {
                            isAllActionDone = false;
                        }
                    }
                    if (isAllActionDone)
                    {
                        // This local timeRemain hides the field of the same name.
                        int timeRemain = UserData.getRemainTime((int)timeUnlockNextDailyQuest);
                        if (timeRemain <= 0)
                        {
                            isHaveReadlyToCompleteQuest = true;
                            UserData.instance.requestUnlockQuest(questData.Id, QuestType.QUEST_DAILY, MoneyType.FREE);
                        }
                        break;
					}
				}
			}
        }
        // The complete notice takes priority: when it is lit, the new-quest notice is always
        // turned off.
        Global.interfaceHandler.btnNotifyQuestComplete.SetActive(isHaveReadlyToCompleteQuest);
        if (isHaveReadlyToCompleteQuest)
        {
            Global.interfaceHandler.btnNotifyQuestNewQuest.SetActive(false);
        }
        else
        {
            Global.interfaceHandler.btnNotifyQuestNewQuest.SetActive(isHaveNewQuest);
        }

        // Positions are laid out once, after every avatar has been added or removed.
        scrollView.InitItemPosition();
        
        // Setting isInited allows Show to run, and clearing isQuestInfoShow makes Update reload
        // the panel for the current selection.
        isInited = true;
        isQuestInfoShow = false;
    }

    /// <summary>
    /// Sets only the target for groupQuestContent; Update moves the alpha toward it at 40% per
    /// frame.
    /// </summary>
    public void FadeQuestInfo(float value)
    {
        fTargetAlphaQuestContent = value;
        fTargetAlphaQuestContentStartTime = Time.time;
        fTargetAlphaQuestContentTime = 0.5f;

    }

    /// <summary>
    /// Maps fadeIn to the target alpha 1 or 0.
    /// </summary>
    public void FadeQuestInfo(bool fadeIn, bool instant = true)
    {
        float targetAlpha;
        
        if (fadeIn) targetAlpha = 1f;
        else targetAlpha = 0f;

        FadeQuestInfo(targetAlpha);
    }

    /// <summary>
    /// Fills the info panel from one quest and stores it as currentProgress for the countdown and
    /// OnBuyQuest.
    /// </summary>
    public void LoadQuestContent(MsgQuestProgress questData)
    {
        currentMissionIndex.text = questData.Id.ToString();

        bool isQuestLockFlag = false;
        // isQuestLockFlag ends up true when the quest may be worked on: it is quest 1, or the
        // quest with id one lower is QUEST_COMPLETE. For quest 3 with quest 2 still in progress,
        // the flag is false and the description reads the unlock text with <num> set to 2. If the
        // previous id is not in the list, the flag stays false.
        if (questData.Id > 1)
        {
            //neu nv truoc do chua hoan thanh
            int previousQuestID = questData.Id - 1;
            foreach (MsgQuestProgress msg in listDataQuests)
            {
                if (msg.Id == previousQuestID)
                {
                    isQuestLockFlag = (msg.Status == (int)QuestStatus.QUEST_COMPLETE);
                    break;
                }
            }

            currentMissionDesc.gameObject.SetActive(!isQuestLockFlag);
            if (!isQuestLockFlag)
            {
                currentMissionDesc.text = ResourceManager.getText("dailyquest_unlock_desc", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", previousQuestID.ToString());
            }
        }
        else//nv dau tien
        {
            isQuestLockFlag = true;
            currentMissionDesc.gameObject.SetActive(false);
        }

        // Changes the status on the message passed in. When that message comes from
        // dictDataQuests, it is the same object held in listDataQuests.
        if (isQuestLockFlag && questData.Status == (int)QuestStatus.QUEST_FINISH_SCREENSHOT)
        {
            questData.Status = (int)QuestStatus.QUEST_PROGRESSING;
        }

        // Update's countdown and OnBuyQuest read this, so it always holds the quest whose content
        // was loaded most recently.
        currentProgress = questData;

        int userVipLevel = UserData.instance.GetVipLevel();

        MsgQuestAction actionData;
        QuestActionHandler qaHandler;
        int toggleFadePart = 0;
        bool isCompleteAllAction = true;
        // Three action slots. Bit 1<<i chooses the fade part: 1, 2 or 4 for rows 0, 1 and 2. A row
        // is at full alpha when its requirement is met or the quest is QUEST_PROGRESSING;
        // otherwise it is at 0.5. Rows without an action are hidden, and their fade targets stay
        // unchanged.
        for (int i = 0; i < 3; i++)
        {
            if (i < questData.Actions.Count) actionData = questData.Actions[i];
            else actionData = null;

            if (actionData != null)
            {
                actionGameObj[i].SetActive(true);

                qaHandler = actionGameObj[i].GetComponent<QuestActionHandler>();
                qaHandler.LoadAction(ref questData, ref actionData, ((questData.Status == (int)QuestStatus.QUEST_READY_TO_START) || !isQuestLockFlag), isQuestLockFlag);

                toggleFadePart = 1 << i;

                if (actionData.Complete >= actionData.Requirement.Value || questData.Status == (int)QuestStatus.QUEST_PROGRESSING)
                {
                    FadeActionContent(toggleFadePart, true);
                }
                else
                {
                    isCompleteAllAction = false;
                    FadeActionContent(toggleFadePart, false);
                }
            }
            else
            {
                actionGameObj[i].SetActive(false);
            }
        }

        // Exactly four regular bonuses turns on the event item object; any other count hides it.
        if (questData.Bonus.Count == 4)
        {
            objEventItem.SetActive(true);
        }
        else
        {
            objEventItem.SetActive(false);
        }


        // Bonus i fills image, amount and hint slot i. Slots beyond the bonus count keep whatever
        // a previous quest wrote there.
        for (int i = 0; i < questData.Bonus.Count; i++)
        {
            MsgItem msgItem = questData.Bonus[i];
            ResourceManager.getSprite(msgItem.Category, msgItem.Type, ref regularRewardsImage[i]);
            regularRewardsAmount[i].text = Utils.convertNumberToStringWithCommas(msgItem.Amount);

            hintItemHandler[i].itemCat = msgItem.Category;
            hintItemHandler[i].itemType = msgItem.Type;
        }

        // One lucky reward uses slot 0. Two use slots 1 and 2 with the "or" label. Any other count
        // hides all lucky slots.
        if (questData.LuckyBonus.Bonus.Count == 1)
        {
            luckyRewardsImage[0].transform.parent.gameObject.SetActive(true);
            luckyRewardsImage[1].transform.parent.gameObject.SetActive(false);
            luckyRewardsImage[2].transform.parent.gameObject.SetActive(false);
            textOr.gameObject.SetActive(false);

            MsgLuckyItem itemBonusMsg = questData.LuckyBonus.Bonus[0];
            ResourceManager.getSprite(itemBonusMsg.Category, itemBonusMsg.Type, ref luckyRewardsImage[0]);
            luckyRewardsAmount[0].text = "x" + itemBonusMsg.Amount;
			
            hintItemHandler[4].itemCat = itemBonusMsg.Category;
            hintItemHandler[4].itemType = itemBonusMsg.Type;
        }
        else if (questData.LuckyBonus.Bonus.Count == 2)
        {
            luckyRewardsImage[0].transform.parent.gameObject.SetActive(false);
            luckyRewardsImage[1].transform.parent.gameObject.SetActive(true);
            luckyRewardsImage[2].transform.parent.gameObject.SetActive(true);
            textOr.gameObject.SetActive(true);
            MsgLuckyItem itemBonusMsg = questData.LuckyBonus.Bonus[0];
            ResourceManager.getSprite(itemBonusMsg.Category, itemBonusMsg.Type, ref luckyRewardsImage[1]);
            luckyRewardsAmount[1].text = "x" + itemBonusMsg.Amount;

            hintItemHandler[5].itemCat = itemBonusMsg.Category;
            hintItemHandler[5].itemType = itemBonusMsg.Type;

            itemBonusMsg = questData.LuckyBonus.Bonus[1];
            ResourceManager.getSprite(itemBonusMsg.Category, itemBonusMsg.Type, ref luckyRewardsImage[2]);
            luckyRewardsAmount[2].text = "x" + itemBonusMsg.Amount;

            hintItemHandler[6].itemCat = itemBonusMsg.Category;
            hintItemHandler[6].itemType = itemBonusMsg.Type;
        }
        else
        {
            for (int i = 0; i < luckyRewardsImage.Length; i++)
            {
                luckyRewardsImage[i].transform.parent.gameObject.SetActive(false);
            }
            textOr.gameObject.SetActive(false);
        }

        // For a quest waiting to start, a set price shows the unlock button, which can be pressed
        // only when isQuestLockFlag is true. The gold price is shown when greater than 0; the
        // diamond price only when gold is 0.
        if (questData.Status == (int)QuestStatus.QUEST_READY_TO_START)
        {
            if (questData.PriceUnlockGold > 0 || questData.PriceUnlockDiamond > 0)
            {
                unlockQuestBtn.gameObject.SetActive(true);
                unlockQuestBtn.interactable = isQuestLockFlag;
                if (questData.PriceUnlockGold > 0)
                {
                    ResourceManager.getSprite(2, 0, ref unlockQuestPriceType);
                    unlockQuestPrice.text = "-" + questData.PriceUnlockGold;
                }
                else if (questData.PriceUnlockDiamond > 0)
                {
                    ResourceManager.getSprite(3, 0, ref unlockQuestPriceType);
                    unlockQuestPrice.text = "-" + questData.PriceUnlockDiamond;
                }
                freePanel.SetActive(false);
            }
            else
            {
                freePanel.SetActive(!isQuestLockFlag);
            }
            FadeQuestContent(false);
        }
        else
        {
            // For other statuses the unlock button is always hidden, and the free panel is shown
            // only when there is no price and the quest is not yet available.
            if (questData.PriceUnlockGold > 0 || questData.PriceUnlockDiamond > 0)
            {
                freePanel.SetActive(false);
            }
            else
            {
                freePanel.SetActive(!isQuestLockFlag);
            }
            unlockQuestBtn.gameObject.SetActive(false);
            FadeQuestContent(isQuestLockFlag);
        }


        // The reward button can be pressed only in QUEST_READY_TO_COMPLETE. When every action is
        // met and the status is QUEST_READY_TO_START or QUEST_DONE, it is shown but disabled.
        if (questData.Status == (int)QuestStatus.QUEST_READY_TO_COMPLETE)
        {
            getQuestRewardBtn.interactable = true;
            getQuestRewardBtn.gameObject.SetActive(true);
        }
        else
        {
            if (isCompleteAllAction && (questData.Status == (int)QuestStatus.QUEST_READY_TO_START || questData.Status == (int)QuestStatus.QUEST_DONE))
            {
                getQuestRewardBtn.gameObject.SetActive(true);
                getQuestRewardBtn.interactable = false;
            }
            else
            {
                getQuestRewardBtn.gameObject.SetActive(false);
            }
        }

        // The countdown is hidden by default. It appears only for an available quest after the
        // first that is QUEST_READY_TO_START. A negative remaining time requests the free unlock
        // right away.
        countDownFree.SetActive(false);

        if (isQuestLockFlag && questData.Id > 1 && questData.Status == (int)QuestStatus.QUEST_READY_TO_START)
        {
            timeRemain = UserData.getRemainTime((int)timeUnlockNextDailyQuest);
            if (timeRemain >= 0)
            {
                countDownFree.SetActive(true);
                txtCountDown.text = ResourceManager.getTextWithPara("quest_wait_unlock", Utils.ConvertSecondToString(timeRemain, TIME_FORMAT.DAY_HOUR_THEN_MORE_DETAILS), Languages.Package.INGAME);
                timeRemain = UserData.getRemainTime((int)timeUnlockNextDailyQuest);
                // Here the price is written even when 0, as "-0". On its next pass, Update
                // replaces a zero price with an empty string while the countdown is visible.
                unlockQuestPrice.text = "-" + GetPriceUnlock(timeRemain);
            }
            else
            {
                UserData.instance.requestUnlockQuest(currentProgress.Id, QuestType.QUEST_DAILY, MoneyType.FREE);
            }
        }
    }

    public void FadeQuestContent(bool fadeIn, bool instant = true)
    {
        float targetAlpha;

        if (fadeIn) targetAlpha = 1f;
        else targetAlpha = 0.5f;

        fTargetAlphaQuestFadePartTime = 0.5f;
        fTargetAlphaQuestFadePartStartTime = Time.time;

    }

    /// <summary>
    /// parts is a bitmask, so parts=5 (1|4) sets fade parts 1 and 3. The target is 1 or 0.5, never
    /// 0, so unmet rows stay half visible.
    /// </summary>
    public void FadeActionContent(int parts, bool fadeIn, bool instant = true)
    {
        float targetAlpha;

        if (fadeIn) targetAlpha = 1f;
        else targetAlpha = 0.5f;

        int TogglePart1 = 1;
        int TogglePart2 = 2;
        int TogglePart3 = 4;

        if ((parts & TogglePart1) != 0) fTargetAlphaQuestFadePart1 = targetAlpha;
        if ((parts & TogglePart2) != 0) fTargetAlphaQuestFadePart2 = targetAlpha;
        if ((parts & TogglePart3) != 0) fTargetAlphaQuestFadePart3 = targetAlpha;
    }

    public void GetVip()
    {
        // Only shows a coming-soon notice; no VIP action is taken.
        NotifyController.print(ResourceManager.getText("comming_soon", Languages.Package.INGAME, Languages.Lang.NONE));
    }

    /// <summary>
    /// The quest is read from the scroll view's current avatar, not from currentProgress, and a
    /// request is sent only when that quest is QUEST_READY_TO_COMPLETE.
    /// </summary>
    public void OnGetGift()
    {
        RectTransform selectedItem = scrollView.getCurrentSelectedItemQuick();
        MsgQuestProgress msg;
        if (selectedItem != null && dictDataQuests.TryGetValue(selectedItem.GetComponent<CharacterAvatarHandler>().questID, out msg) && msg.Status == (int)QuestStatus.QUEST_READY_TO_COMPLETE)
        {
            UserData.instance.requestQuestReward(QuestType.QUEST_DAILY,msg.Id);
        }
    }

    /// <summary>
    /// The status check uses the selected avatar's quest, but the price and the id sent come from
    /// currentProgress.
    /// </summary>
    public void OnBuyQuest()//da tra tien de unlock quest
    {
        RectTransform selectedItem = scrollView.getCurrentSelectedItemQuick();
        MsgQuestProgress msg;
        if (selectedItem != null && dictDataQuests.TryGetValue(selectedItem.GetComponent<CharacterAvatarHandler>().questID, out msg) && msg.Status == (int)QuestStatus.QUEST_READY_TO_START)
        {
            // Gold is tried first. If a gold price exists but the player lacks gold, the code
            // falls through to the diamond price based on remaining time. If neither can be paid,
            // nothing happens.
            if (currentProgress.PriceUnlockGold > 0 && UserData.instance.isEnoughGold((int)currentProgress.PriceUnlockGold))
            {
                // Before any reply, this branch marks the quest in progress, deducts the currency
                // locally, refreshes the HUD and re-renders lastQuestDataID through ReloadQuest().
                msg.Status = (int)QuestStatus.QUEST_PROGRESSING;// bring back to progressing/ pending
                UserData.instance.requestUnlockQuest(currentProgress.Id, QuestType.QUEST_DAILY, MoneyType.USE_GOLD);
                Global.SpamItem.SpamResource(MoneyType.USE_GOLD, -(int)currentProgress.PriceUnlockGold, instance.unlockQuestBtn.transform.position);
                UserData.instance.updateItemAmount((int)Farm.ItemCategory.GOLD, 0, -(int)currentProgress.PriceUnlockGold);
                Global.sound.play(enumSound.SFX_coin);
                UserData.instance.refreshHUD();
                ReloadQuest();
            }
            else
            {
                timeRemain = UserData.getRemainTime((int)timeUnlockNextDailyQuest);
                int priceGem = GetPriceUnlock(timeRemain);
                if (priceGem > 0 && UserData.instance.isEnoughDiamond(priceGem))
                {
                    msg.Status = (int)QuestStatus.QUEST_PROGRESSING;// bring back to progressing/ pending
                    UserData.instance.requestUnlockQuest(currentProgress.Id, QuestType.QUEST_DAILY, MoneyType.USE_DIAMOND);
                    Global.SpamItem.SpamResource(MoneyType.USE_DIAMOND, -priceGem, instance.unlockQuestBtn.transform.position);
                    UserData.instance.updateItemAmount((int)Farm.ItemCategory.DIAMOND, 0, -priceGem);
                    Global.sound.play(enumSound.SFX_coin);
                    UserData.instance.refreshHUD();
                    ReloadQuest();
                }
            }
        }
    }

    /// <summary>
    /// Converts seconds to minutes, multiplies by the per-minute diamond rate and rounds up. For
    /// example, 130 s at a rate of 1 gives about 2.17, so the price is 3; 150 s at a rate of 2
    /// gives exactly 5. Zero or negative time gives at most 0, which Update hides and OnBuyQuest
    /// refuses.
    /// </summary>
    public int GetPriceUnlock(int timeRemain)
    {
        float timeUtint = (float)((float)timeRemain / 60d);
        int priceGem = (int)System.Math.Ceiling(timeUtint * UserData.instance.questConst.DailyQuestQuickUnlockDiamondPerMinute);
        return priceGem;
    }

    /// <summary>
    /// True from Show until Hide or HideSilence. This flag also gates all per-frame work in Update.
    /// </summary>
    public bool IsShow()
    {
        return isShow;
    }
}
