/*
 * Drives a Unity friend panel whose scroll view is filled a few rows at a time from
 * SNSFriendInfo's shared neighbor list. Update runs updateNeighborsList each frame. A negative
 * SNSFriendInfo.LastAddedNeighborIndexFLPanel, set by resetFriendOrder or showWithOrder, triggers
 * a delayed rebuild, after which avatars are instantiated until the scroll offset is covered.
 * showWithOrder puts neighbors named in a pet sniff response first and marks them with an icon,
 * while show with its default argument drops that order. Clicking an avatar stores it in the
 * static visit fields and asks UserData to visit; add-friend and login buttons send users without
 * a Zalo or Facebook session to ConnectSocialPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Farm;

public class FriendListPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Start to the panel that started last; HideSilence reads it and does nothing while it
    /// is null.
    /// </summary>
    public static FriendListPanel instance;
    private int loginTest_FRIENDCODE;
    public bool isShow;
    private AuthCallbackDelegate resultCallback;
    public Button greyAreaButton;
    public ScrollViewController scrollViewNeighbors;
    /// <summary>
    /// Avatar objects built for neighbors, in the order they were instantiated; VisitAnyFriend
    /// searches it by object name, which is set to the friend's UserId.
    /// </summary>
    private List<GameObject> m_aNeighborItemLists;
    private List<SNSFriendInfo> m_selectedListNeighbors;
    public GameObject friendAvatarObj;
    public GameObject mainContainer;
    /// <summary>
    /// Baseline for the scroll offset, subtracted from the container's anchored y; it is set to 0
    /// in Start and not changed elsewhere in this class.
    /// </summary>
    private int startY;
    public GameObject JennyAvatar;
    public GameObject zaloConnect;
    public GameObject facebookConnect;
    private GameObject createdJennyAvatar;
    private GameObject createdZaloConnect;
    private GameObject createdFacebookConnect;
    private bool JennyAvatarAdded;
    private bool zaloConnectAdded;
    private bool facebookConnectAdded;
    public ConnectSocialPanel cPanelFB;
    public Image bgBtnImage;
    public BoxCollider2D bgBtnCollider;
    public RectTransform innerBG;
    public RectTransform scrollRect;
    public RectTransform container;
    public bool isDoneAnim;
    public bool lockBtnAddFriend;
    public bool lockHidePanel;
    public bool lockVisitJenny;
    public RectTransform rootCanvas;
    /// <summary>
    /// Neighbors reordered by showWithOrder: those named in the sniff response first, then the
    /// rest, both in NeighborList order. Avatars come from it only while currentSbiffType is
    /// positive and the list is non-empty.
    /// </summary>
    private List<SNSFriendInfoDetail> listSortHave;
    /// <summary>
    /// Sniff type from the last showWithOrder response; 1, 2, 3 and 11 select an ID list, and 0
    /// means normal order.
    /// </summary>
    private int currentSbiffType;
    /// <summary>
    /// Count of leading listSortHave entries that matched the response; avatars at indices below it
    /// get the sniff icon.
    /// </summary>
    private int currentSbiffTypeindex;
    private float lastUpdateTime;
    /// <summary>
    /// needCheckUpdate marks a pending rebuild, and needUpdate turns true once more than two
    /// seconds have passed; the rebuild itself runs on the next frame that sees needUpdate.
    /// </summary>
    private bool needUpdate;
    private bool needCheckUpdate;
    /// <summary>
    /// True once the player's own avatar is in the scroll view; a rebuild resets it so the avatar
    /// is inserted again.
    /// </summary>
    private bool isAddMine;
    /// <summary>
    /// Avatar and info of the friend being visited, shared statically; code that changes them first
    /// redraws the old avatar unselected through loadFriendItem.
    /// </summary>
    public static GameObject currentVisitFriendObj;
    public static SNSFriendInfoDetail currentVisitFriendInfo;
    private string loginTest_ID = string.Empty;
    private string loginTest_PASS = string.Empty;
    /// <summary>
    /// Rows kept loaded beyond the scrolled offset; multiplied by col_item in the wanted-count
    /// formula.
    /// </summary>
    private int visibleSize = 8;

    public delegate void AuthCallbackDelegate();

    private void Start()
    {
        instance = this;
        startY = 0;
        m_aNeighborItemLists = new List<GameObject>();
        scrollViewNeighbors.reset(false);
        // The inner background height follows the root canvas and keeps its width, e.g. a canvas
        // 1080 units tall gives 950.
        innerBG.sizeDelta = new Vector2(innerBG.sizeDelta.x, rootCanvas.sizeDelta.y - 130f);
    }

    private void Update()
    {
        // Runs each frame, so rebuilds, loading on scroll and connect-item swaps happen without
        // explicit calls.
        updateNeighborsList();
        // Escape closes only an open panel, and hide still honors lockHidePanel.
        if (Input.GetKeyDown(KeyCode.Escape) && isShow)
        {
            hide();
        }
    }

    /// <summary>
    /// Builds listSortHave from a sniff response and opens the panel without resetting that order.
    /// Example: neighbors A, B, C, D and matching IDs C, A give the order A, C, B, D and
    /// currentSbiffTypeindex 2, so A and C show the icon.
    /// </summary>
    public void showWithOrder(ResponsePetSniff response)
    {
        currentSbiffType = response.PetSniffType;
        List<string> foundUserIds = null;
        // Types 1, 2, 3 and 11 pick FriendHasGold, FriendHasBug, FriendHasWorm and
        // FriendHasHungryPet; any other type leaves the list null.
        if (response.PetSniffType == 1)
        {
            foundUserIds = response.FriendHasGold;
        }
        else if (response.PetSniffType == 2)
        {
            foundUserIds = response.FriendHasBug;
        }
        else if (response.PetSniffType == 3)
        {
            foundUserIds = response.FriendHasWorm;
        }
        else if (response.PetSniffType == 11)
        {
            foundUserIds = response.FriendHasHungryPet;
        }

        List<SNSFriendInfoDetail> neighbors = SNSFriendInfo.instance.NeighborList;
        // With no matches, only a notification keyed by the type is shown and the panel stays
        // closed, though currentSbiffType keeps the new type.
        if (foundUserIds == null || foundUserIds.Count <= 0)
        {
            NotifyController.printID(string.Format("Skill_{0}_shit", currentSbiffType));
        }
        else if (neighbors != null)
        {
            if (listSortHave == null)
            {
                listSortHave = new List<SNSFriendInfoDetail>();
            }
            else
            {
                listSortHave.Clear();
            }
            currentSbiffTypeindex = 0;

            // First pass adds matched neighbors in NeighborList order; the break stops a neighbor
            // from being added twice if its ID occurs more than once in the response.
            foreach (SNSFriendInfoDetail neighbor in neighbors)
            {
                foreach (string userId in foundUserIds)
                {
                    if (userId == neighbor.userGameInfo.UserId)
                    {
                        Utils.debug("wwww " + neighbor.userGameInfo.DisplayName, false);
                        listSortHave.Add(neighbor);
                        currentSbiffTypeindex++;
                        break;
                    }
                }
            }

            // Second pass appends every neighbor that did not match, so each NeighborList entry is
            // added by exactly one of the two passes.
            foreach (SNSFriendInfoDetail neighbor in neighbors)
            {
                bool found = false;
                foreach (string userId in foundUserIds)
                {
                    if (userId == neighbor.userGameInfo.UserId)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    listSortHave.Add(neighbor);
                }
            }

            // A negative index makes updateNeighborsList rebuild the scroll view from this order,
            // and show(false) keeps the order from being cleared.
            SNSFriendInfo.LastAddedNeighborIndexFLPanel = -1;
            show(false);
        }
    }

    /// <summary>
    /// Button entry point; opening this way clears any sniff order, so neighbors appear in the
    /// normal order.
    /// </summary>
    public void btnClickShow()
    {
        show(true);
    }

    /// <summary>
    /// Each call hides the interface's friend button and marks the animation unfinished; the Invoke
    /// cancel, scroll setting and sound run only when the panel was hidden.
    /// </summary>
    public void show(bool resetOrder = true)
    {
        isDoneAnim = false;
        if (!mainContainer.activeSelf)
        {
            mainContainer.SetActive(true);
        }
        Global.interfaceHandler.BtnFriend.SetActive(false);
        if (resetOrder)
        {
            resetFriendOrder();
        }
        if (!isShow)
        {
            isShow = true;
            // A pending delayed deactive would close the panel that was just reopened, so it is
            // cancelled.
            if (IsInvoking("deactive"))
            {
                CancelInvoke("deactive");
            }
            // fOptimizeMinTime stays 0 while opening and becomes 0.2 in onCompleteTweening.
            scrollViewNeighbors.fOptimizeMinTime = 0f;
            Global.sound.play_popup_open();
        }
    }

    /// <summary>
    /// Switches the grey backdrop's image and collider together, so it is either visible and
    /// clickable or neither.
    /// </summary>
    public void EnableBGClick(bool value)
    {
        bgBtnImage.enabled = value;
        bgBtnCollider.enabled = value;
    }

    private void onClickBack()
    {
        hide();
    }

    /// <summary>
    /// Turns the content off and brings back the interface's friend button; isShow is left to the
    /// caller.
    /// </summary>
    public void deactive()
    {
        mainContainer.SetActive(false);
        Global.interfaceHandler.BtnFriend.SetActive(true);
    }

    /// <summary>
    /// Static close for other code; unlike hide it ignores lockHidePanel and plays no close sound.
    /// </summary>
    public static void HideSilence()
    {
        if (instance != null && instance.isShow)
        {
            instance.isDoneAnim = false;
            instance.deactive();
            instance.isShow = false;
        }
    }

    /// <summary>
    /// Normal close; lockHidePanel blocks it completely, including the sound.
    /// </summary>
    public void hide()
    {
        if (!lockHidePanel)
        {
            isDoneAnim = false;
            deactive();
            Global.sound.play_popup_close();
            isShow = false;
        }
    }

    public void onClickAddFriend()
    {
        onClickAddFriend(null, ActionType.ACTION_DEFAULT);
    }

    /// <summary>
    /// With a valid Zalo or Facebook session this opens FriendListHandler at once: plain when item
    /// is null, otherwise with the item wrapped as a CommonItem and the given action. Without a
    /// session the user is asked to connect, and a successful login then opens only the plain list.
    /// </summary>
    public void onClickAddFriend(MsgItem item = null, ActionType action = ActionType.ACTION_DEFAULT)
    {
        if (lockBtnAddFriend)
        {
            return;
        }
        Utils.debug("Zalo: onClickAddFriend " + Zalo.IsZaloUserValid(), false);
        if (Zalo.IsZaloUserValid() || FBManager.IsFacebookUserValid())
        {
            if (item == null)
            {
                FriendListHandler.instance.show(null, 0, 8, ActionType.ACTION_DEFAULT);
            }
            else
            {
                CommonItem commonItem = new CommonItem(item, 0, 0);
                FriendListHandler.instance.show(commonItem, 0, 9, action);
            }
        }
        else if (UserData.instance.userAccountType == AccountType.GUEST)
        {
            cPanelFB.ChooseSNS(loginCallBackAndOpenFriendListToInvite, null);
        }
        else if (UserData.instance.userAccountType == AccountType.ZALO)
        {
            cPanelFB.show(0, loginCallBackAndOpenFriendListToInvite);
        }
        else if (UserData.instance.userAccountType == AccountType.FACEBOOK)
        {
            cPanelFB.show(1, loginCallBackAndOpenFriendListToInvite);
        }
    }

    /// <summary>
    /// Same routing as onClickAddFriend, but the target is FriendListHandler.showinviteDog and the
    /// post-login callback is loginCallbackAndOpenListFriend.
    /// </summary>
    public void onClickAddFriendRescuePet()
    {
        if (lockBtnAddFriend)
        {
            return;
        }
        Utils.debug("xSNSx: onClickAddFriendRescuePet zalo " + Zalo.IsZaloUserValid(), false);
        Utils.debug("xSNSx: onClickAddFriendRescuePet facebook " + FBManager.IsFacebookUserValid(), false);
        if (Zalo.IsZaloUserValid() || FBManager.IsFacebookUserValid())
        {
            FriendListHandler.instance.showinviteDog();
        }
        else if (UserData.instance.userAccountType == AccountType.GUEST)
        {
            cPanelFB.ChooseSNS(loginCallbackAndOpenListFriend, null);
        }
        else if (UserData.instance.userAccountType == AccountType.ZALO)
        {
            cPanelFB.show(0, loginCallbackAndOpenListFriend);
        }
        else if (UserData.instance.userAccountType == AccountType.FACEBOOK)
        {
            cPanelFB.show(1, loginCallbackAndOpenListFriend);
        }
    }

    /// <summary>
    /// Called when the opening tween finishes; isDoneAnim stays false until then and is cleared
    /// again by show, hide and HideSilence.
    /// </summary>
    public void onCompleteTweening()
    {
        scrollViewNeighbors.fOptimizeMinTime = 0.2f;
        isDoneAnim = true;
    }

    /// <summary>
    /// Used by the Facebook connect item built in updateNeighborsList; the result is only logged,
    /// and the item leaves the view on a later frame once a session is valid.
    /// </summary>
    public void loginFacebook()
    {
        if (!lockBtnAddFriend)
        {
            cPanelFB.show(1, loginCallback);
        }
    }

    public void loginZalo()
    {
        if (!lockBtnAddFriend)
        {
            cPanelFB.show(0, loginCallback);
        }
    }

    /// <summary>
    /// A failed login does nothing; a successful one opens the plain invite list.
    /// </summary>
    public void loginCallBackAndOpenFriendListToInvite(bool result)
    {
        if (result)
        {
            FriendListHandler.instance.show(null, 0, 8, ActionType.ACTION_DEFAULT);
        }
    }

    public void loginCallback(bool result)
    {
        Utils.debug("FRIEND PANEL loginCallback result:" + result, false);
        if (!result)
        {
            Utils.debug("Login failed", false);
        }
    }

    /// <summary>
    /// Logs the result, then opens the invite list only if a Zalo session is valid after a
    /// successful login; a Facebook-only session goes no further.
    /// </summary>
    public void loginCallbackAndOpenListFriend(bool result)
    {
        loginCallback(result);
        if (result && Zalo.IsZaloUserValid())
        {
            FriendListHandler.instance.showinviteDog();
        }
    }

    /// <summary>
    /// Per-frame state machine that fills the scroll view. It handles a pending reset, keeps the
    /// NPC entry and connect items in step with login state, then instantiates avatars from
    /// LastAddedNeighborIndexFLPanel onward until the scroll offset is covered.
    /// </summary>
    private void updateNeighborsList()
    {
        // The index is set to 0 at once, so each reset request is seen a single time, and
        // lastUpdateTime starts the two-second wait.
        if (SNSFriendInfo.LastAddedNeighborIndexFLPanel < 0)
        {
            SNSFriendInfo.LastAddedNeighborIndexFLPanel = 0;
            lastUpdateTime = Time.time;
            needCheckUpdate = true;
        }

        if (needCheckUpdate)
        {
            // needUpdate is set on one frame and acted on by a later one, so the rebuild comes
            // more than two seconds after the request; every frame in between returns early and
            // builds nothing.
            if (needUpdate)
            {
                m_aNeighborItemLists.Clear();
                scrollViewNeighbors.reset(false);
                isAddMine = false;
                needCheckUpdate = false;
                needUpdate = false;
            }
            else
            {
                if (Time.time - lastUpdateTime > 2f)
                {
                    needUpdate = true;
                }
                return;
            }
        }

        // The NPC avatar is created once and reused across rebuilds; its button visits through
        // visitJenny.
        if (createdJennyAvatar == null)
        {
            createdJennyAvatar = Instantiate<GameObject>(JennyAvatar);
            Button jennyButton = createdJennyAvatar.GetComponent<Button>();
            jennyButton.onClick.AddListener(() => visitJenny());
            loadFriendItem(ref createdJennyAvatar, SNSFriendInfo.s_virtualNpcDetailInfo, false);
            JennyAvatarAdded = false;
        }

        // In sniff mode with matches, the NPC entry and connect items are not added, so only
        // neighbors are appended.
        bool showExtraItems = true;
        if (currentSbiffType > 0 && listSortHave != null && listSortHave.Count > 0)
        {
            showExtraItems = false;
        }

        if (showExtraItems && !JennyAvatarAdded)
        {
            scrollViewNeighbors.AddChildSortValue(createdJennyAvatar, SNSFriendInfo.s_virtualNpcDetailInfo.userGameInfo.Level, (int)SNSFriendInfo.s_virtualNpcDetailInfo.userGameInfo.Exp, true, false);
            JennyAvatarAdded = true;
            scrollViewNeighbors.updateSizeOfScrollRectDependOnChildCount(false, 0);
        }

        // With any valid session the connect items are taken out of the view and deactivated, and
        // the objects are kept so the else branch can reactivate them.
        if (Zalo.IsZaloUserValid() || FBManager.IsFacebookUserValid())
        {
            if (zaloConnectAdded && createdZaloConnect != null)
            {
                scrollViewNeighbors.removeChildAt(1);
                scrollViewNeighbors.updateSizeOfScrollRectDependOnChildCount(false, 0);
                createdZaloConnect.SetActive(false);
                zaloConnectAdded = false;
            }
            if (facebookConnectAdded && createdFacebookConnect != null)
            {
                scrollViewNeighbors.removeChildAt(1);
                scrollViewNeighbors.updateSizeOfScrollRectDependOnChildCount(false, 0);
                createdFacebookConnect.SetActive(false);
                facebookConnectAdded = false;
            }
        }
        else if (showExtraItems)
        {
            // Without a session, each connect item is created once, reactivated on later passes,
            // and added to the view only when its flag says it is absent.
            if (createdZaloConnect == null)
            {
                createdZaloConnect = Instantiate<GameObject>(zaloConnect);
                Button zaloButton = createdZaloConnect.GetComponent<Button>();
                zaloButton.onClick.AddListener(() => loginZalo());
                zaloConnectAdded = false;
            }
            else
            {
                createdZaloConnect.SetActive(true);
            }
            if (!zaloConnectAdded)
            {
                scrollViewNeighbors.addChild(createdZaloConnect, true);
                zaloConnectAdded = true;
            }

            if (createdFacebookConnect == null)
            {
                createdFacebookConnect = Instantiate<GameObject>(facebookConnect);
                Button facebookButton = createdFacebookConnect.GetComponent<Button>();
                facebookButton.onClick.AddListener(() => loginFacebook());
                facebookConnectAdded = false;
            }
            else
            {
                createdFacebookConnect.SetActive(true);
            }
            if (!facebookConnectAdded)
            {
                scrollViewNeighbors.addChild(createdFacebookConnect, true);
                facebookConnectAdded = true;
            }
        }

        // Nothing more is loaded until SNSFriendInfo has a neighbor list.
        if (SNSFriendInfo.instance.NeighborList == null)
        {
            return;
        }

        float scrolledY = startY - scrollViewNeighbors.container_rectTRansform.anchoredPosition.y;
        int currentCount = m_aNeighborItemLists.Count;
        // The target count covers the rows scrolled past plus visibleSize more rows. Example:
        // anchored y -250, gap_item_y 100, col_item 1 gives scrolledY 250, ceil 3, so 3 + 8 = 11
        // items; with 6 built, 5 more are made.
        int wantedCount = (int)Mathf.Ceil(scrolledY / scrollViewNeighbors.gap_item_y) * scrollViewNeighbors.col_item + scrollViewNeighbors.col_item * visibleSize;
        int numItems = wantedCount - currentCount;

        if (numItems > 0)
        {
            List<SNSFriendInfoDetail> sourceList;
            // Sniff order is used only while it holds entries; otherwise avatars come straight
            // from the shared NeighborList.
            if (currentSbiffType > 0 && listSortHave != null && listSortHave.Count > 0)
            {
                sourceList = listSortHave;
            }
            else
            {
                sourceList = SNSFriendInfo.instance.NeighborList;
            }

            bool anyAdded = false;
            int addedCount = 0;
            List<SNSFriendInfoDetail> duplicateList = new List<SNSFriendInfoDetail>();

            // The upper bound is read again on each iteration, so decrementing numItems for a
            // skipped entry also shortens this pass.
            for (int index = SNSFriendInfo.LastAddedNeighborIndexFLPanel; index < SNSFriendInfo.LastAddedNeighborIndexFLPanel + numItems; index++)
            {
                // Indices past the end and null entries are skipped and are not counted in
                // addedCount.
                if (sourceList.Count <= index)
                {
                    continue;
                }
                SNSFriendInfoDetail friend = sourceList[index];
                if (friend == null)
                {
                    continue;
                }

                List<SNSFriendInfoDetail> snsDetails = SNSFriendInfo.instance.GetSnsDetailListByGameID(friend.userGameInfo.UserId);
                Utils.debug("FRIENDLIST PANEL gameID: " + friend.userGameInfo.UserId, false);

                // An entry with m_iSnsType 0 whose game ID also has an SNS detail of type 1 counts
                // as a duplicate: no avatar is built, and it is removed from the source list after
                // the loop.
                if (friend.m_iSnsType == 0)
                {
                    if (snsDetails != null)
                    {
                        bool hasFacebook = false;
                        foreach (SNSFriendInfoDetail anInfo in snsDetails)
                        {
                            Utils.debug("FRIENDLIST PANEL ZL have sns: anInfo.m_iSnsType " + anInfo.m_iSnsType + " anInfo.m_sName:" + anInfo.m_sName, false);
                            if (anInfo.m_iSnsType == 1)
                            {
                                hasFacebook = true;
                                break;
                            }
                        }
                        if (hasFacebook)
                        {
                            duplicateList.Add(friend);
                            numItems--;
                            continue;
                        }
                    }
                }
                else if (friend.m_iSnsType == 1 && snsDetails != null)
                {
                    // For type 1 entries the SNS details are only logged, and the entry is always
                    // shown.
                    foreach (SNSFriendInfoDetail anInfo in snsDetails)
                    {
                        Utils.debug("FRIENDLIST PANEL FB have sns: anInfo.m_iSnsType " + anInfo.m_iSnsType + " anInfo.m_sName:" + anInfo.m_sName, false);
                    }
                }

                Utils.debug("updateNeighborsList numItems " + numItems, false);
                GameObject tempGameObj = Instantiate<GameObject>(friendAvatarObj);
                // Only the first currentSbiffTypeindex positions hold matched neighbors, so only
                // those get the icon child for the sniff type enabled.
                if (currentSbiffType > 0 && index < currentSbiffTypeindex)
                {
                    if (currentSbiffType == 2)
                    {
                        tempGameObj.transform.Find("ImageBug").gameObject.SetActive(true);
                    }
                    else if (currentSbiffType == 1)
                    {
                        tempGameObj.transform.Find("ImageGold").gameObject.SetActive(true);
                    }
                    else if (currentSbiffType == 3)
                    {
                        tempGameObj.transform.Find("ImageWorm").gameObject.SetActive(true);
                    }
                    else if (currentSbiffType == 11)
                    {
                        tempGameObj.transform.Find("ImageDog").gameObject.SetActive(true);
                    }
                }
                // Naming the object by UserId lets VisitAnyFriend find it in m_aNeighborItemLists.
                tempGameObj.name = friend.userGameInfo.UserId;
                Button friendButton = tempGameObj.GetComponent<Button>();
                // Each listener captures this iteration's object and info, so each button visits
                // its own friend.
                SNSFriendInfoDetail info = friend;
                friendButton.onClick.AddListener(() => onClickFriend(tempGameObj, info));
                m_aNeighborItemLists.Add(tempGameObj);
                loadFriendItem(ref tempGameObj, info, false);
                Utils.debug("updateNeighborsList PRE ", false);

                // In sniff mode avatars are appended in list order. Otherwise each is added with
                // its level and exp as sort values, and the player's avatar is added once, when
                // the first neighbor with a level below the player's is reached.
                if (currentSbiffType > 0)
                {
                    scrollViewNeighbors.addChild(tempGameObj, false);
                }
                else
                {
                    if (UserData.instance.level > info.userGameInfo.Level && !isAddMine)
                    {
                        isAddMine = true;
                        GameObject myAvatar = Instantiate<GameObject>(friendAvatarObj);
                        loadIAm(ref myAvatar);
                        myAvatar.name = UserData.instance.userGameID;
                        Button myButton = myAvatar.GetComponent<Button>();
                        myButton.onClick.AddListener(() => onClickMe());
                        scrollViewNeighbors.AddChildSortValue(myAvatar, UserData.instance.level, (int)UserData.instance.exp, true, true);
                    }
                    scrollViewNeighbors.AddChildSortValue(tempGameObj, info.userGameInfo.Level, (int)info.userGameInfo.Exp, true, true);
                }
                Utils.debug("updateNeighborsList POST", false);
                anyAdded = true;
                addedCount++;
            }

            // Removal waits until after the loop so indices stay stable during it, and it changes
            // the shared NeighborList when that is the source. The removed entries lay inside the
            // range just walked, so advancing by addedCount lands on the first entry not yet
            // shown.
            if (duplicateList.Count > 0)
            {
                foreach (SNSFriendInfoDetail duplicate in duplicateList)
                {
                    sourceList.Remove(duplicate);
                }
            }

            SNSFriendInfo.LastAddedNeighborIndexFLPanel += addedCount;
            if (anyAdded)
            {
                scrollViewNeighbors.updateSizeOfScrollRectDependOnChildCount(false, 0);
            }
        }

        // If no lower-level neighbor triggered the insert, the player's avatar is still added once
        // the account's own network session is valid and its profile has loaded.
        if (!isAddMine)
        {
            if ((UserData.instance.userAccountType == AccountType.ZALO && Zalo.IsZaloUserValid() && Zalo.IsProfileLoaded())
                || (UserData.instance.userAccountType == AccountType.FACEBOOK && FBManager.IsFacebookUserValid() && FBManager.IsProfileLoaded()))
            {
                isAddMine = true;
                GameObject myAvatar = Instantiate<GameObject>(friendAvatarObj);
                loadIAm(ref myAvatar);
                myAvatar.name = UserData.instance.userGameID;
                Button myButton = myAvatar.GetComponent<Button>();
                myButton.onClick.AddListener(() => onClickMe());
                scrollViewNeighbors.AddChildSortValue(myAvatar, UserData.instance.level, (int)UserData.instance.exp, true, true);
                scrollViewNeighbors.updateSizeOfScrollRectDependOnChildCount(false, 0);
            }
        }
    }

    /// <summary>
    /// Redraws the visited friend's avatar with the selected frame and the given info; nothing
    /// happens when no avatar is being visited.
    /// </summary>
    public void UpdateFriendInfo(SNSFriendInfoDetail tempInfo)
    {
        if (currentVisitFriendObj != null)
        {
            loadFriendItem(ref currentVisitFriendObj, tempInfo, true);
        }
    }

    /// <summary>
    /// Visits the NPC farm unless lockVisitJenny is set, first redrawing any previously visited
    /// avatar with its normal frame.
    /// </summary>
    private void visitJenny()
    {
        if (lockVisitJenny)
        {
            return;
        }
        if (currentVisitFriendObj != null && currentVisitFriendInfo != null)
        {
            loadFriendItem(ref currentVisitFriendObj, currentVisitFriendInfo, false);
        }
        // With loginTest_ID empty the NPC becomes the current visit; otherwise loginTest_ID and
        // loginTest_FRIENDCODE are visited and the visit fields stay unchanged.
        if (loginTest_ID == string.Empty)
        {
            currentVisitFriendObj = createdJennyAvatar;
            currentVisitFriendInfo = SNSFriendInfo.s_virtualNpcDetailInfo;
            UserData.instance.send_visitFriend("KimChi", currentVisitFriendInfo.userGameInfo.FriendCode, false);
        }
        else
        {
            UserData.instance.send_visitFriend(loginTest_ID, loginTest_FRIENDCODE, false);
        }
    }

    /// <summary>
    /// Sets only the first direct child named LevelText; deeper descendants are not searched.
    /// </summary>
    private void loadFriendItemLevel(ref GameObject gameObj, int level)
    {
        foreach (Transform child in gameObj.transform)
        {
            if (child.name == "LevelText")
            {
                Text levelText = child.GetComponent<Text>();
                levelText.text = level.ToString();
                break;
            }
        }
    }

    /// <summary>
    /// Fills an avatar from info by matching direct child names. Frame order: selected, then the
    /// scroll view's top 1, 2 and 3 objects, then the Zalo or Facebook frame for type 0 or 1; other
    /// types keep the current sprite.
    /// </summary>
    private void loadFriendItem(ref GameObject gameObj, SNSFriendInfoDetail info, bool selected = false)
    {
        Text text;
        Image image;
        foreach (Transform child in gameObj.transform)
        {
            switch (child.name)
            {
                // Renaming the Image child to the SNS type means later calls on the same object no
                // longer match this case.
                case "Image":
                    child.gameObject.name = info.m_iSnsType.ToString();
                    break;
                case "FrameAvatar":
                    image = child.GetComponent<Image>();
                    if (selected)
                    {
                        image.sprite = ResourceManager.getSprite("avatarFrameSelected");
                    }
                    else if (scrollViewNeighbors.lastTop1 == gameObj)
                    {
                        image.sprite = ResourceManager.getSprite("friend_top_1");
                    }
                    else if (scrollViewNeighbors.lastTop2 == gameObj)
                    {
                        image.sprite = ResourceManager.getSprite("friend_top_2");
                    }
                    else if (scrollViewNeighbors.lastTop3 == gameObj)
                    {
                        image.sprite = ResourceManager.getSprite("friend_top_3");
                    }
                    else if (info.m_iSnsType == 0)
                    {
                        image.sprite = ResourceManager.getSprite("avatarFrameZalo");
                    }
                    else if (info.m_iSnsType == 1)
                    {
                        image.sprite = ResourceManager.getSprite("avatarFrameFacebook");
                    }
                    image.SetNativeSize();
                    break;
                case "FriendName":
                    text = child.GetComponent<Text>();
                    text.text = info.m_sName;
                    break;
                case "LevelText":
                    text = child.GetComponent<Text>();
                    text.text = info.userGameInfo.Level.ToString();
                    break;
            }
        }
        // The NPC entry, whose UserId is the literal visitJenny sends, gets no picture loaded;
        // every other entry gets a 128 by 128 picture in the root Image.
        if (info.userGameInfo.UserId != "KimChi")
        {
            image = gameObj.GetComponent<Image>();
            SocialManagerHandler.LoadPicture(info.m_iSnsType, info.m_sSnsID, info.m_sUrl, ref image, 128, 128, null);
        }
    }

    /// <summary>
    /// Fills the player's avatar from UserData; account types other than Zalo and Facebook get no
    /// frame change and no picture.
    /// </summary>
    private void loadIAm(ref GameObject gameObj)
    {
        Text text;
        Image image;
        foreach (Transform child in gameObj.transform)
        {
            switch (child.name)
            {
                case "FrameAvatar":
                    image = child.GetComponent<Image>();
                    if (UserData.instance.userAccountType == AccountType.ZALO)
                    {
                        image.sprite = ResourceManager.getSprite("avatarFrameZalo");
                    }
                    else if (UserData.instance.userAccountType == AccountType.FACEBOOK)
                    {
                        image.sprite = ResourceManager.getSprite("avatarFrameFacebook");
                    }
                    break;
                case "FriendName":
                    text = child.GetComponent<Text>();
                    text.text = UserData.instance.GetUserName();
                    break;
                case "LevelText":
                    text = child.GetComponent<Text>();
                    text.text = UserData.instance.level.ToString();
                    break;
            }
        }
        image = gameObj.GetComponent<Image>();
        if (UserData.instance.userAccountType == AccountType.ZALO)
        {
            SocialManagerHandler.LoadPicture(0, UserData.instance.userZaloID, Zalo.s_UserAvatarURL, ref image, 128, 128, null);
        }
        else if (UserData.instance.userAccountType == AccountType.FACEBOOK)
        {
            SocialManagerHandler.LoadPicture(1, UserData.instance.userFacebookID, FBManager.s_UserAvatarURL, ref image, 128, 128, null);
        }
    }

    /// <summary>
    /// Clicking the friend already being visited, judged by UserData.currentFriendGameID, does
    /// nothing; otherwise the old selection is redrawn unselected before the new one is recorded
    /// and visited.
    /// </summary>
    private void onClickFriend(GameObject gameObj, SNSFriendInfoDetail info)
    {
        Utils.debug("Click " + info.userGameInfo.UserId, false);
        if (info.userGameInfo.UserId != UserData.instance.currentFriendGameID)
        {
            if (currentVisitFriendObj != null && currentVisitFriendInfo != null)
            {
                loadFriendItem(ref currentVisitFriendObj, currentVisitFriendInfo, false);
            }
            currentVisitFriendObj = gameObj;
            currentVisitFriendInfo = info;
            UserData.instance.send_visitFriend(info.userGameInfo.UserId, info.userGameInfo.FriendCode, false);
        }
    }

    private void onClickMe()
    {
        UserData.instance.returnHome();
    }

    /// <summary>
    /// Clears sniff ordering and requests a rebuild through the negative index; show calls this by
    /// default.
    /// </summary>
    public void resetFriendOrder()
    {
        if (listSortHave != null)
        {
            listSortHave.Clear();
        }
        SNSFriendInfo.LastAddedNeighborIndexFLPanel = -1;
        currentSbiffTypeindex = 0;
        currentSbiffType = 0;
    }

    /// <summary>
    /// Screenshot info is requested only with a valid session; otherwise the add-friend connect
    /// routing runs with no callback, so nothing follows a successful login.
    /// </summary>
    public void onTakeScreenShot()
    {
        if (Zalo.IsZaloUserValid() || FBManager.IsFacebookUserValid())
        {
            UserData.instance.ScreenShot_getInfo();
        }
        else if (UserData.instance.userAccountType == AccountType.GUEST)
        {
            ConnectSocialPanel.instance.ChooseSNS(null, null);
        }
        else if (UserData.instance.userAccountType == AccountType.ZALO)
        {
            ConnectSocialPanel.instance.show(0, null);
        }
        else if (UserData.instance.userAccountType == AccountType.FACEBOOK)
        {
            ConnectSocialPanel.instance.show(1, null);
        }
    }

    /// <summary>
    /// Deactivates the whole panel object, unlike hide, which only turns off mainContainer, and
    /// Update stops running until SS_showPanel reactivates it.
    /// </summary>
    public void SS_hidePanel()
    {
        gameObject.SetActive(false);
    }

    public void SS_showPanel()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Visits a random neighbor, or the NPC when the list is null or empty; Random.Range with ints
    /// excludes the upper bound, so every index is valid.
    /// </summary>
    public void VisitAnyFriend()
    {
        List<SNSFriendInfoDetail> neighbors = SNSFriendInfo.instance.NeighborList;
        if (neighbors != null && neighbors.Count > 0)
        {
            int randomIndex = Random.Range(0, neighbors.Count);
            SNSFriendInfoDetail friend = neighbors[randomIndex];
            if (currentVisitFriendObj != null && currentVisitFriendInfo != null)
            {
                loadFriendItem(ref currentVisitFriendObj, currentVisitFriendInfo, false);
            }
            // Avatars load lazily, so this friend's object may not exist yet; Find then returns
            // null and only the info is recorded.
            currentVisitFriendObj = m_aNeighborItemLists.Find(o => o != null && o.name == friend.userGameInfo.UserId);
            currentVisitFriendInfo = friend;
            UserData.instance.send_visitFriend(friend.userGameInfo.UserId, friend.userGameInfo.FriendCode, false);
        }
        else
        {
            visitJenny();
        }
    }
}
