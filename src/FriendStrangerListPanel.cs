/*
 * Drives a slide-out panel that lists stranger neighbours as avatar buttons in a scroll view.
 * Every frame, Update calls updateNeighborsList, which creates items for entries of
 * SNSFriendInfo.instance.NeighborStrangerList not yet shown. It tracks progress in the shared
 * static SNSFriendInfo.LastAddedStrangerIndexFLPanel, and setting that index to -1 requests a full
 * rebuild after a two-second wait. showWithOrder reorders the list so users matched by a pet sniff
 * response come first and carry a marker icon; resetFriendOrder and hide drop that ordering.
 * Clicking an item sends a visit request and records the item in static fields, and the player's
 * own avatar is added once per rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FriendStrangerListPanel : MonoBehaviour {
    /// <summary>
    /// Set in Start to the last instance that started. HideSilence reads it and does nothing while
    /// it is null.
    /// </summary>
    public static FriendStrangerListPanel instance;
	private string loginTest_ID = string.Empty;
    private string loginTest_PASS = string.Empty;
    private int loginTest_FRIENDCODE;

    public bool isShow = false;
    
    private int visibleSize = 8;

    public delegate void AuthCallbackDelegate();
    private AuthCallbackDelegate resultCallback = null;
	
    public Button greyAreaButton;
    public GameObject friendListBtn;
    public ScrollViewController scrollViewNeighbors;
    /// <summary>
    /// Avatar objects created for neighbour entries. The player's own avatar is not stored here.
    /// Its Count, compared with the source list Count, decides how many new items
    /// updateNeighborsList tries to add.
    /// </summary>
    private List<GameObject> m_aNeighborItemLists;

    private List<SNSFriendInfo> m_selectedListNeighbors;
    public GameObject friendAvatarObj;
    public GameObject mainContainer;
    int startY;
    public Image bgBtnImage;
    public BoxCollider2D bgBtnCollider;
    public RectTransform AddFriendButton;
    public TweenScale tweenScaleAddFriendButton;
    public RectTransform innerBG;
    public RectTransform scrollRect;
    public RectTransform container;
	
	public bool isDoneAnim;
    public bool lockBtnAddFriend;
    public bool lockHidePanel;
    public RectTransform rootCanvas;
    /// <summary>
    /// Neighbour list reordered by showWithOrder: sniff matches first, then the rest, each group in
    /// source order.
    /// </summary>
    List<SNSFriendInfoDetail> listSortHave;
    /// <summary>
    /// Sniff type from the last response, 0 when no sniff ordering is active. The values 6, 7, 8
    /// and 12 choose both the avatar list in showWithOrder and the marker image in
    /// updateNeighborsList.
    /// </summary>
    int currentSbiffType = 0;
    /// <summary>
    /// Number of matched users at the front of listSortHave. Only items at an index below it get
    /// the marker icon.
    /// </summary>
    int currentSbiffTypeindex = 0;
    /// <summary>
    /// Rebuild timer. A -1 index sets lastUpdateTime and needCheckUpdate, and needUpdate turns true
    /// once more than two seconds have passed. On the next frame the view is cleared and adding
    /// restarts from index 0.
    /// </summary>
    float lastUpdateTime = 0;
    bool needUpdate = false;
    bool needCheckUpdate = false;
    /// <summary>
    /// True once the player's own avatar is in the current scroll view contents. Each rebuild sets
    /// it back to false.
    /// </summary>
    bool isAddMine = false;
	/// <summary>
	/// Static, so the selected item outlives any single panel instance. onClickFriend replaces it
	/// and UpdateFriendInfo redraws it.
	/// </summary>
	public static GameObject currentVisitFriendObj;
    public static SNSFriendInfoDetail currentVisitFriendInfo;
    // Use this for initialization
    void Start () {
        instance = this;
        startY = 0;
        m_aNeighborItemLists = new List<GameObject>();
        scrollViewNeighbors.reset(false);
        // Sizes the inner background to the root canvas height less 130 units; for example, a
        // canvas 1080 high gives 950.
        innerBG.sizeDelta = new Vector2(innerBG.sizeDelta.x, rootCanvas.sizeDelta.y - 130f);
    }
	// Update is called once per frame
	void Update () {
        updateNeighborsList();
        if (Input.GetKeyDown(KeyCode.Escape) && isShow)
        {
            hide();
        }
	}
    
    public void btnClickShow() {
        show();
    }
    /// <summary>
    /// Always activates the container and hides the open button. The open sound, the Add Friend
    /// button and cancelling a pending deactive Invoke run only when the panel goes from hidden to
    /// shown.
    /// </summary>
    public void show(bool resetOrder = true) {
    	isDoneAnim = false;
		
        if (!mainContainer.activeSelf) {
            mainContainer.SetActive(true);
        }
        friendListBtn.SetActive(false);
        if (!isShow) {
            isShow = true;    
            AddFriendButton.gameObject.SetActive(true);
            if (IsInvoking("deactive"))
            {
                CancelInvoke("deactive");
            }
            // Zero while opening; onCompleteTweening raises it to 0.2 once the tween ends.
            scrollViewNeighbors.fOptimizeMinTime = 0;
            Global.sound.play_popup_open();
        }
    }
    public void EnableBGClick(bool value) {
        bgBtnImage.enabled = value;
        bgBtnCollider.enabled = value;
    }
    public void deactive()
    {
        mainContainer.SetActive(false);
        friendListBtn.SetActive(true);
    }
    /// <summary>
    /// Closes the panel with no sound, leaving the sniff ordering and the stranger list untouched,
    /// unlike hide. Does nothing when no instance exists or the panel is already hidden.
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
    /// With lockHidePanel set the panel stays visible, but the rest still runs: order reset,
    /// stranger list clear and Add Friend button hide. resetFriendOrder sets the index to -1, so
    /// the next Update schedules a rebuild.
    /// </summary>
    public void hide() {
        if (!lockHidePanel) {
            isDoneAnim = false;
            deactive();
            Global.sound.play_popup_close();
            isShow = false;
        }
        resetFriendOrder();
        if (SNSFriendInfo.instance.NeighborStrangerList != null)
        {
            SNSFriendInfo.instance.NeighborStrangerList.Clear();
        }
        AddFriendButton.gameObject.SetActive(false);
    }
	
    public void onCompleteTweening() {
        scrollViewNeighbors.fOptimizeMinTime = 0.2f;
        isDoneAnim = true;
    }
    /// <summary>
    /// Picks the avatar list for the sniff type; any other type leaves the list null and so gives
    /// no matches. It collects their user IDs and builds listSortHave with matching neighbours
    /// first. For example, neighbours A, B, C with match C give C, A, B and an index of 1. A null
    /// neighbour list changes nothing.
    /// </summary>
    public void showWithOrder(Farm.ResponsePetSniffStranger response)
    {
        currentSbiffType = response.PetSniffType;
        List<string> listGameIds = null;
        List<Farm.MsgUserAvatar> avatarList = null;
        if (response.PetSniffType == 6)
        {
            avatarList = response.StrangerfriendHasGold;
        }
        else if (response.PetSniffType == 7)
        {
            avatarList = response.StrangerfriendHasBug;
        }
        else if (response.PetSniffType == 8)
        {
            avatarList = response.StrangerfriendHasWorm;
        }
        else if (response.PetSniffType == 12)
        {
            avatarList = response.StrangerfriendHasHungryPet;
        }
        listGameIds = new List<string>();
        if (avatarList != null)
        {
            foreach (Farm.MsgUserAvatar avatarItem in avatarList)
            {
                listGameIds.Add(avatarItem.UserId);
            }
        }
        
        List<SNSFriendInfoDetail> neighborList = SNSFriendInfo.instance.NeighborStrangerList;
        if (listGameIds.Count <= 0)
        {
            // With no matches the panel is left as it is; only a notification whose ID includes
            // the sniff type is shown.
            NotifyController.printID(string.Format("Skill_{0}_shit", currentSbiffType));
        }
        else
        {
            if (neighborList != null)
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
                foreach (SNSFriendInfoDetail anInfo in neighborList)
                {
                    foreach (string gameId in listGameIds)
                    {
                        if (gameId == anInfo.userGameInfo.UserId)
                        {
                            Utils.debug("wwww " + anInfo.userGameInfo.DisplayName);
                            listSortHave.Add(anInfo);
                            currentSbiffTypeindex++;
                            break;
                        }
                    }
                }
                foreach (SNSFriendInfoDetail anInfo in neighborList)
                {
                    bool isInsert = false;
                    foreach (string gameId in listGameIds)
                    {
                        if (gameId == anInfo.userGameInfo.UserId)
                        {
                            isInsert = true;
                            break;
                        }
                    }
                    if (!isInsert)
                    {
                        listSortHave.Add(anInfo);
                    }
                }
                // Requests a rebuild so the scroll view is filled again in the new order.
                SNSFriendInfo.LastAddedStrangerIndexFLPanel = -1;
                show(false);
            }
        }
    }
    /// <summary>
    /// Runs every frame. It first handles a pending rebuild request, then adds items for neighbours
    /// not yet shown. Finally it adds the player's avatar once if it is still missing.
    /// </summary>
    void updateNeighborsList() {
            // A negative index is the rebuild request: reset it to 0 and start the two-second
            // wait.
            if (SNSFriendInfo.LastAddedStrangerIndexFLPanel < 0)
            {
                SNSFriendInfo.LastAddedStrangerIndexFLPanel = 0;
                lastUpdateTime = Time.time;
                needCheckUpdate = true;
            }
            if (needCheckUpdate)
            {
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
                    // Returns early on every frame of the wait. Once more than two seconds have
                    // passed needUpdate is set, and the clear happens on the following frame.
                    if (Time.time - lastUpdateTime > 2)
                    {
                        needUpdate = true;
                    }
                    return;
                }
            }
            if (SNSFriendInfo.instance.NeighborStrangerList != null)
            {
                int currentNeighborItemCount = m_aNeighborItemLists.Count;
                int fullListCount = SNSFriendInfo.instance.NeighborStrangerList.Count;
                // Items still to add is the gap between the source list and the created items; for
                // example, 10 neighbours and 4 items give 6. The counts come from
                // NeighborStrangerList even when listSortHave is the list being walked.
                int numItems = fullListCount - currentNeighborItemCount;
                if (numItems > 0)
                {
                    List<SNSFriendInfoDetail> tFL = null;
                    // Sniff ordering is used only while a sniff type is set and the sorted list
                    // has entries.
                    if (currentSbiffType > 0
                        && listSortHave != null
                        && listSortHave.Count > 0)// kiểm tra skiff (mặc định là 0)
                    {
                        tFL = listSortHave;
                    }
                    else
                    {
                        tFL = SNSFriendInfo.instance.NeighborStrangerList;
                    }
                    bool isAddNew = false;
                    int added = 0;
                    List<SNSFriendInfoDetail> listRemove = new List<SNSFriendInfoDetail>();
                    // Starts at the shared index and covers numItems entries. numItems is lowered
                    // inside the loop for each skipped entry, which shortens the range. Indexes
                    // past the end of tFL are ignored.
                    for (int i = SNSFriendInfo.LastAddedStrangerIndexFLPanel; i < SNSFriendInfo.LastAddedStrangerIndexFLPanel + numItems; i++)
                    {
                        if (tFL.Count > i)
                        {
                            SNSFriendInfoDetail info = tFL[i];
                            
                            if (info != null)
                            {
                                List<SNSFriendInfoDetail> tempList = SNSFriendInfo.instance.GetSnsDetailListByGameID(info.userGameInfo.UserId);
                                Utils.debug("FRIENDLIST PANEL gameID: " + info.userGameInfo.UserId);
                                // An entry of SNS type 0 whose game ID also has an entry of type 1
                                // is skipped. No item is created for it, and it is queued for
                                // removal after the loop.
                                if (info.m_iSnsType == 0)
                                {
                                    if (tempList != null)
                                    {
                                        bool isHaveFB = false;
                                        foreach (SNSFriendInfoDetail tI in tempList)
                                        {
                                            Utils.debug("FRIENDLIST PANEL ZL have sns: anInfo.m_iSnsType " + tI.m_iSnsType + " anInfo.m_sName:" + tI.m_sName);
                                            if (tI.m_iSnsType == 1)
                                            {
                                                isHaveFB = true;
                                                break;
                                            }
                                        }
                                        if (isHaveFB)
                                        {
                                            listRemove.Add(info);
                                            numItems--;
                                            continue;
                                        }
                                    }
                                }
                                else if (info.m_iSnsType == 1)
                                {
                                    if (tempList != null)
                                    {
                                        foreach (SNSFriendInfoDetail tI in tempList)
                                        {
                                            Utils.debug("FRIENDLIST PANEL FB have sns: anInfo.m_iSnsType " + tI.m_iSnsType + " anInfo.m_sName:" + tI.m_sName);
                                        }
                                    }
                                }
                                Utils.debug(string.Format("updateNeighborsList numItems {0}", numItems));
                                GameObject tempGameObj = Instantiate(friendAvatarObj) as GameObject;

                                // Only the first currentSbiffTypeindex positions of the sorted
                                // list are sniff matches, so only they show the marker for the
                                // current type.
                                if (currentSbiffType > 0 && i < currentSbiffTypeindex)
                                {
                                    if (currentSbiffType == 7)
                                    {
                                        tempGameObj.transform.Find("ImageBug").gameObject.SetActive(true);
                                    }
                                    else if (currentSbiffType == 6)
                                    {
                                        tempGameObj.transform.Find("ImageGold").gameObject.SetActive(true);
                                    }
                                    else if (currentSbiffType == 8)
                                    {
                                        tempGameObj.transform.Find("ImageWorm").gameObject.SetActive(true);
                                    }
                                    else if (currentSbiffType == 12)
                                    {
                                        tempGameObj.transform.Find("ImageDog").gameObject.SetActive(true);
                                    }
                                }
                                tempGameObj.name = info.userGameInfo.UserId;
                                Button tempButton = tempGameObj.GetComponent<Button>();
                                // The lambda captures these per-iteration locals, so each button
                                // reports its own object and info.
                                SNSFriendInfoDetail tempInfo = info;
                                tempButton.onClick.AddListener(() =>
                                {
                                    onClickFriend(tempGameObj, tempInfo);
                                });
                                m_aNeighborItemLists.Add(tempGameObj);
                                loadFriendItem(ref tempGameObj, tempInfo);
                                Utils.debug("updateNeighborsList PRE ");
                                // In sniff mode items are appended in list order. Otherwise they
                                // are added with level and experience as sort values. The player's
                                // avatar is added before the first neighbour whose level is below
                                // the player's.
                                if (currentSbiffType > 0)
                                {
                                    scrollViewNeighbors.addChild(tempGameObj, false);
                                }
                                else
                                {
                                    if (UserData.instance.level > tempInfo.userGameInfo.Level
                                    && !isAddMine)
                                    {
                                        isAddMine = true;
                                        GameObject g = Instantiate(friendAvatarObj) as GameObject;
                                        loadIAm(ref g);
                                        g.name = UserData.instance.userGameID;
                                        Button tButton = g.GetComponent<Button>();
                                        tButton.onClick.AddListener(() =>
                                        {
                                            onClickMe();
                                        });
                                        scrollViewNeighbors.AddChildSortValue(g, (int)UserData.instance.level, (int)UserData.instance.exp);
                                    }
                                    scrollViewNeighbors.AddChildSortValue(tempGameObj, (int)tempInfo.userGameInfo.Level, (int)tempInfo.userGameInfo.Exp);
                                }
                                Utils.debug("updateNeighborsList POST");
                                isAddNew = true;
                                added++;
                            }
                        }
                    }
                    // Removal is done after the loop so the list is not changed while it is being
                    // indexed. It removes from whichever list was walked.
                    if (listRemove.Count > 0)
                    {
                        foreach (SNSFriendInfoDetail i in listRemove)
                        {
                            tFL.Remove(i);
                        }
                    }
                    // Moves the shared index forward only by the items actually created, not by
                    // skipped entries.
                    SNSFriendInfo.LastAddedStrangerIndexFLPanel += added;
                    if (isAddNew)
                    {
                        scrollViewNeighbors.updateSizeOfScrollRectDependOnChildCount(false);
                    }
                }
                // If the player's avatar was not added during insertion, it is added here. This
                // happens, for example, in sniff mode or when no neighbour has a lower level, and
                // only once a valid Zalo or Facebook profile is loaded.
                if (!isAddMine)
                {
                    if ((UserData.instance.userAccountType == Farm.AccountType.ZALO
                        && Zalo.IsZaloUserValid() && Zalo.IsProfileLoaded())
                        || (UserData.instance.userAccountType == Farm.AccountType.FACEBOOK
                        && FBManager.IsFacebookUserValid() && FBManager.IsProfileLoaded()))
                    {
                        isAddMine = true;
                        GameObject gMe = Instantiate(friendAvatarObj) as GameObject;
                        loadIAm(ref gMe);
                        gMe.name = UserData.instance.userGameID;
                        Button tButton = gMe.GetComponent<Button>();
                        tButton.onClick.AddListener(() =>
                        {
                            onClickMe();
                        });
                        scrollViewNeighbors.AddChildSortValue(gMe, (int)UserData.instance.level, (int)UserData.instance.exp);
                        scrollViewNeighbors.updateSizeOfScrollRectDependOnChildCount(false);
                    }
                }
            }
    }

    /// <summary>
    /// Redraws the currently visited item with the selected frame and the given info. Does nothing
    /// while no item is being visited.
    /// </summary>
    public void UpdateFriendInfo(SNSFriendInfoDetail tempInfo)
    {
        if (currentVisitFriendObj != null)
        {
            loadFriendItem(ref currentVisitFriendObj, tempInfo, true);
        }
    }

	/// <summary>
	/// Writes the level into the first direct child named LevelText, then stops looking.
	/// </summary>
	private void loadFriendItemLevel(ref GameObject gameObj, int level) {
		bool found = false;
        foreach(Transform child in gameObj.transform) {
            switch(child.name) {
				
                case "LevelText":
                    Text temp = child.GetComponent<Text>();
                    temp.text = level.ToString();
                    found = true;
                    break;
            }
			
			if (found) {
            	break;
			}
        }
    }
	
    /// <summary>
    /// Fills an item through its direct children, matched by name. The Image child is renamed to
    /// the SNS type number, the frame is chosen, and the name and level texts are set. The selected
    /// frame takes precedence over the SNS frame, and SNS types other than 0 and 1 keep the prefab
    /// frame.
    /// </summary>
    private void loadFriendItem(ref GameObject gameObj, SNSFriendInfoDetail info, bool selected = false) {
        foreach(Transform child in gameObj.transform) {
            switch(child.name) {
                case "Image":
                    child.gameObject.name = info.m_iSnsType.ToString();
                    break;
                case "FrameAvatar":
                    if (selected) {
                        Image gameImg = child.GetComponent<Image>();
                        gameImg.sprite = ResourceManager.getSprite("avatarFrameSelected");
                    } else {
                        Image gameImg = child.GetComponent<Image>();
                        if (info.m_iSnsType == 0)
                        {
                            gameImg.sprite = ResourceManager.getSprite("avatarFrameZalo");
                        } else if (info.m_iSnsType == 1)
                        {
                            gameImg.sprite = ResourceManager.getSprite("avatarFrameFacebook");
                        }
                    }
                    break;
                case "FriendName":
                    Text temp = child.GetComponent<Text>();
                    temp.text = info.m_sName;

                    break;
				case "LevelText":
                    Text temp2 = child.GetComponent<Text>();
                    temp2.text = info.userGameInfo.Level.ToString();
                    break;
            }
        }
		
		// For every user ID except this one, the avatar picture is loaded at 128 by 128 into the
		// item's own Image.
		if (info.userGameInfo.UserId != "KimChi") {
	        Image tempImage = gameObj.GetComponent<Image>();
	        SocialManagerHandler.LoadPicture(info.m_iSnsType, info.m_sSnsID, info.m_sUrl, ref tempImage, 128, 128);
		}
    }

    /// <summary>
    /// Same child layout as loadFriendItem but filled from the player's own data. The frame and
    /// picture are set only for Zalo and Facebook accounts.
    /// </summary>
    private void loadIAm(ref GameObject gameObj) {
        foreach (Transform child in gameObj.transform)
        {
            switch (child.name)
            {
                case "FrameAvatar":
                    Image frameImg = child.GetComponent<Image>();
                    if (UserData.instance.userAccountType == Farm.AccountType.ZALO)
                    {
                        frameImg.sprite = ResourceManager.getSprite("avatarFrameZalo");
                    }
                    else if (UserData.instance.userAccountType == Farm.AccountType.FACEBOOK)
                    {
                        frameImg.sprite = ResourceManager.getSprite("avatarFrameFacebook");
                    }
                    break;
                case "FriendName":
                    Text temp = child.GetComponent<Text>();
                    temp.text = UserData.instance.GetUserName();

                    break;
                case "LevelText":
                    Text temp2 = child.GetComponent<Text>();
                    temp2.text = UserData.instance.level.ToString();
                    break;
            }
        }
        Image tempImage = gameObj.GetComponent<Image>();
        if (UserData.instance.userAccountType == Farm.AccountType.ZALO)
        {
            SocialManagerHandler.LoadPicture(0, UserData.instance.userZaloID, Zalo.s_UserAvatarURL, ref tempImage, 128, 128);
        }
        else if (UserData.instance.userAccountType == Farm.AccountType.FACEBOOK)
        {
            SocialManagerHandler.LoadPicture(1, UserData.instance.userFacebookID, FBManager.s_UserAvatarURL, ref tempImage, 128, 128);
        }
    }
    
    /// <summary>
    /// Clicking the friend already being visited does nothing. Otherwise the previous item is
    /// redrawn without the selected frame, the clicked one becomes current, and a visit request is
    /// sent. The clicked item keeps its look until UpdateFriendInfo is called.
    /// </summary>
    void onClickFriend(GameObject gameObj, SNSFriendInfoDetail info)
    {
        Utils.debug("Click " + info.userGameInfo.UserId);
        if (info.userGameInfo.UserId != UserData.instance.currentFriendGameID)
        {
            if (currentVisitFriendObj != null && currentVisitFriendInfo != null)
            {
                loadFriendItem(ref currentVisitFriendObj, currentVisitFriendInfo);
            }
            currentVisitFriendObj = gameObj;
            currentVisitFriendInfo = info;
            UserData.instance.send_visitFriend(info.userGameInfo.UserId, info.userGameInfo.FriendCode, true);
        }
    }
    void onClickMe()
    {
        UserData.instance.returnHome();
    }
    /// <summary>
    /// Drops the sniff ordering and requests a rebuild through the -1 index, so the next update
    /// lists neighbours in source order.
    /// </summary>
    public void resetFriendOrder()
    {
        if (listSortHave != null)
        {
            listSortHave.Clear();
        }
        SNSFriendInfo.LastAddedStrangerIndexFLPanel = -1;
        currentSbiffTypeindex = 0;
        currentSbiffType = 0;
    }
}
