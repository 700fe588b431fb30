/*
 * Drives a popup that lists social contacts in two tabs, friends who are not yet in the game and
 * in-game neighbors, and sends invites, help requests or share feeds to the ones the player
 * selects. One of the show overloads resets state and opens the panel; Update then adds rows to
 * the active tab's scroll view a few at a time, using static cursors on SNSFriendInfo that a value
 * of -1 tells to rebuild. Row clicks and select-all fill per-tab dictionaries keyed by SNS ID.
 * sendRequests turns those selections into batched game-server requests for type-0 contacts and a
 * Facebook app request for type-1 contacts, whose callback updates the send counters. closePanel
 * hides the popup and re-enables the ground.
 */
using System;
using System.Collections.Generic;
using Farm;
using Facebook.MiniJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Facebook.Unity;
using I2.Loc;

public class FriendListHandler : MonoBehaviour
{
	/// <summary>
	/// Tab indexes; currentTab holds one of these, and they are also passed to onClickItem as the
	/// listID.
	/// </summary>
	const int TAB_FRIENDS = 0;
	const int TAB_NEIGHBORS = 1;

	/// <summary>
	/// Values for show's mode argument: neighbors-only shows just the neighbor tab, friends-only
	/// just the friend tab, and any other value shows both tab titles side by side.
	/// </summary>
	public const int MODE_FRIENDS_ONLY = 0;
	public const int MODE_NEIGHBORS_ONLY = 1;
	public const int MODE_BOTH = 2;

	/// <summary>
	/// Values for curAction, chosen by the caller of show; they pick the mail text, icon and
	/// ActionType in sendRequests and the neighbor eligibility filter.
	/// </summary>
	public const int ACTION_NORMAL = 0;
	public const int ACTION_RESCUE = 1;
	public const int ACTION_HELP_SPRAY = 2;
	public const int ACTION_SHARE = 3;
	public const int ACTION_ASK_FERT = 4;
	public const int ACTION_ASK_SPRAY = 5;
	public const int ACTION_SEND_DOG = 6;
	public const int ACTION_SEND_BG = 7;
	public const int ACTION_INVITE_FOR_NOTHING = 8;
    public const int ACTION_INVITE_GET_ITEM = 9;

    public const int ACTION_ASK_FERT_VIP = 10;

	/// <summary>
	/// Largest number of type-0 recipients sent in one requestInviteFriends call; sendRequests
	/// flushes a batch whenever this count is reached.
	/// </summary>
	const int MAX_REQUESTS = 20;

	/// <summary>
	/// Set in Start, so it stays null until this component has started.
	/// </summary>
	public static FriendListHandler instance = null;

	public Text TextOutOfInvite;

	public GameObject friendObject;
	public ScrollViewController scrollViewFriends;
	public ScrollViewController scrollViewNeighbors;
	public Button friendsBtn;
	public Button neighborsBtn;
	public Image btnSelectAllImage;
	public Text textTitle;
	public GameObject friendsTitle;
	public GameObject neighborsTitle;
	public GameObject container;
	public GameObject sendBtn;
	public GameObject sendBtnWithBonusItem;
	public Text sendBtnWithBonusItemText;
	public Image sendBtnWithBonusItemImage;
	/// <summary>
	/// Row GameObjects built so far for each tab, in the order they were added; select-all walks
	/// these lists and compares their counts with the selection counts.
	/// </summary>
	List<GameObject> m_aFriendItemLists;
	List<GameObject> m_aNeighborItemLists;

	/// <summary>
	/// Current selections per tab, keyed by m_sSnsID so that a contact is held at most once;
	/// sendRequests reads only the dictionary of the current tab.
	/// </summary>
	Dictionary<string, SNSFriendInfoDetail> m_selectedListFriends;
	Dictionary<string, SNSFriendInfoDetail> m_selectedListNeighbors;
	/// <summary>
	/// Whether each tab is in the select-all state; new rows built while this is true start out
	/// checked.
	/// </summary>
	private bool tabFriendsSelectAll = false;
	private bool tabNeighborsSelectAll = false;

	int showMode = 0;
	int curAction = 0;
	/// <summary>
	/// Number of extra rows, beyond the scrolled distance, that the lazy loaders keep built below
	/// the view.
	/// </summary>
	int visibleSize = 4;

	float startY = 0;
	int currentTab = TAB_FRIENDS;
    /// <summary>
    /// State of the last Facebook app request, kept here so that the asynchronous callbacks can use
    /// it after sendRequests has returned.
    /// </summary>
    List<SNSFriendInfoDetail> currentFBIDs = null;
	List<AccountType> currentAccountTypes = null;
	ActionType currentFBType;
	String currentFBMailText;
	List<MsgMail> currentFBMails;

	/// <summary>
	/// Item attached to outgoing mails when it is not null; set by show.
	/// </summary>
	CommonItem requestItem = null;
	/// <summary>
	/// Bonus item shown on the send button; set only by the cat/type/amount overload of show and
	/// cleared in closePanel.
	/// </summary>
	MsgItem bonusSnsItem = null;
	string shareMessage = null;
	ActionType shareActionType;
	string shareIconID;

	/// <summary>
	/// Called once after a share is sent, then cleared.
	/// </summary>
	CallbackNonParam feedCallbackFunc = null;
	ActionType curActionEvent;

	void Start ()
	{
		// Exposes this component as the shared instance that other code reaches through
		// FriendListHandler.instance.
		instance = this;

		scrollViewFriends.reset (false);
		scrollViewNeighbors.reset (false);

		startY = 0;
		m_aFriendItemLists = new List<GameObject> ();
		m_aNeighborItemLists = new List<GameObject> ();

		m_selectedListFriends = new Dictionary<string, SNSFriendInfoDetail> ();
		m_selectedListNeighbors = new Dictionary<string, SNSFriendInfoDetail> ();
	}

	/// <summary>
	/// Each frame, only the visible tab's list is topped up, so the hidden tab builds no rows until
	/// it is selected.
	/// </summary>
	void Update ()
	{
		if (currentTab == TAB_FRIENDS)
			updateFriendsList ();
		else
			updateNeighborsList ();

		if (Input.GetKeyDown (KeyCode.Escape)) {
			closePanel ();
		}
	}

	public void closePanel ()
	{
		// ShowAPopup is called in show only when the container was hidden, so hiding is likewise
		// done only when it is active; this keeps the two calls paired when closePanel runs more
		// than once.
		if(container.activeSelf)
		{
			InterfaceHandler.HideAPopup();
		}
		container.SetActive (false);

		UIManager.instance.setEnableGround(true);
		// Clearing the bonus item makes the next show without one use the plain send button.
		bonusSnsItem = null;
    }

	/// <summary>
	/// A forceValue of 0 toggles the row's check and updates the selection dictionary from the
	/// check's state before the toggle. A value of 2 forces the check on and any other value forces
	/// it off, without touching the dictionaries, which selectAll fills on its own.
	/// </summary>
	public void onClickItem (int listID, GameObject gameObj, SNSFriendInfoDetail info, int forceValue=0)
	{
		Utils.debug ("ON CLICK "+listID+" forceValue:"+forceValue+" name:"+gameObj.name);
		foreach (Transform child in gameObj.transform)
		{
			switch (child.name)
			{
			case "IconCheck":
				break;
			case "IconCheckSelected":
				// On a user click, the check that is currently off means this click selects the
				// contact; one that is on means it deselects it.
				if(forceValue==0)
				{
					if (!child.gameObject.activeSelf)
					{
						if(listID==TAB_FRIENDS){
							if (!m_selectedListFriends.ContainsKey (info.m_sSnsID)) {
								m_selectedListFriends.Add (info.m_sSnsID, info);
							}
						} else {
							if (!m_selectedListNeighbors.ContainsKey (info.m_sSnsID)) {
								m_selectedListNeighbors.Add (info.m_sSnsID, info);
							}
						}
					} 
					else 
					{
						if(listID==TAB_FRIENDS){
							if (m_selectedListFriends.ContainsKey (info.m_sSnsID)) {
								m_selectedListFriends.Remove (info.m_sSnsID);
							}
						} else {
							if (m_selectedListNeighbors.ContainsKey (info.m_sSnsID)) {
								m_selectedListNeighbors.Remove (info.m_sSnsID);
							}
						}
					}
					// Select-all turns on only when every built row is selected; for example 5
					// selected out of 5 rows lights the button, and 4 out of 5 turns it off.
					if(listID==TAB_FRIENDS){
						if(m_selectedListFriends.Count==m_aFriendItemLists.Count)
						{
							tabFriendsSelectAll = true;
						}else{
							tabFriendsSelectAll = false;
						}
					}else{
						if(m_selectedListNeighbors.Count==m_aNeighborItemLists.Count)
						{
							tabNeighborsSelectAll = true;
						}else{
							tabNeighborsSelectAll = false;
						}
					}

					updateSelectAllBtn();
					// The check is toggled only after the dictionary update, because that update
					// reads its state from before the click.
					child.gameObject.SetActive (!child.gameObject.activeSelf);
					Utils.debug ("CLICK RESULT "+child.gameObject.activeSelf);
				}else{
					if(forceValue==2)
						child.gameObject.SetActive (true);
					else
						child.gameObject.SetActive (false);
				}
				break;
			}
		}
		Utils.debug ("END");
	}
	
	/// <summary>
	/// Shows the select-all button sprite for the current tab's flag, so it must run again after
	/// any change of tab or flag.
	/// </summary>
	void updateSelectAllBtn(){
		if (currentTab == TAB_FRIENDS) {
			if(tabFriendsSelectAll){
				btnSelectAllImage.sprite = ResourceManager.getSprite("farm_hud_ipad_27");
			}else{
				btnSelectAllImage.sprite = ResourceManager.getSprite("farm_hud_ipad_78");
			}
		}else{
			if(tabNeighborsSelectAll){
				btnSelectAllImage.sprite = ResourceManager.getSprite("farm_hud_ipad_27");
			}else{
				btnSelectAllImage.sprite = ResourceManager.getSprite("farm_hud_ipad_78");
			}
		}
	}

	/// <summary>
	/// Switching tabs also clears that tab's selection through selectAll(1), so a send never
	/// carries choices the player can no longer see.
	/// </summary>
	public void changeTabFriend ()
	{
		currentTab = TAB_FRIENDS;

		friendsBtn.GetComponent<Image> ().sprite = ResourceManager.getSprite ("farm_hud_ipad_56");
		neighborsBtn.GetComponent<Image> ().sprite = ResourceManager.getSprite ("farm_hud_ipad_79");

		friendsBtn.interactable = false;
		neighborsBtn.interactable = true;

		scrollViewFriends.gameObject.SetActive (true);
		scrollViewNeighbors.gameObject.SetActive (false);
		updateSelectAllBtn();
		selectAll(1);
	}

	public void changeTabNeighbor ()
	{
		currentTab = TAB_NEIGHBORS;

		friendsBtn.GetComponent<Image> ().sprite = ResourceManager.getSprite ("farm_hud_ipad_79");
		neighborsBtn.GetComponent<Image> ().sprite = ResourceManager.getSprite ("farm_hud_ipad_56");

		friendsBtn.interactable = true;
		neighborsBtn.interactable = false;

		scrollViewFriends.gameObject.SetActive (false);
		scrollViewNeighbors.gameObject.SetActive (true);
		updateSelectAllBtn();
		selectAll(1);
	}

	/// <summary>
	/// Looks up the row's contact by the row name, which the loader sets to the SNS ID; rows with
	/// no match are left as they are.
	/// </summary>
	private void selectBtnNonFriends(GameObject gameObj, bool value)
	{
		SNSFriendInfoDetail info = null;

		if (SNSFriendInfo.instance.NotIngameFriendDict.TryGetValue (gameObj.name, out info)) {
			int forceValue = value?2:1;
			onClickItem (currentTab, gameObj, info, forceValue);
		}
	}
	private void selectBtnNeighbors(GameObject gameObj, bool value){
		SNSFriendInfoDetail info = null;
		
		if (SNSFriendInfo.instance.NeighborDict.TryGetValue (gameObj.name, out info)) {
			int forceValue = value?2:1;
			onClickItem (currentTab, gameObj, info, forceValue);
		}
	}

	/// <summary>
	/// A mode of 0 toggles the current tab's flag, 1 forces it off and any other value forces it
	/// on. The dictionary is rebuilt from the full source list, not just from built rows, so it can
	/// hold contacts whose rows are not loaded yet.
	/// </summary>
	public void selectAll(int mode=0){
		if (currentTab == TAB_FRIENDS) {
			if(mode==0){
				tabFriendsSelectAll = !tabFriendsSelectAll;
			}else{
				tabFriendsSelectAll = (mode==1)?false:true;
			}
			m_selectedListFriends.Clear();
			if(tabFriendsSelectAll){
				foreach(SNSFriendInfoDetail nfInfo in SNSFriendInfo.instance.NotIngameFriendList){
					// Only friends with no invite sent yet (m_iSendInvite of 0) are selected,
					// which matches the rows the loader builds for actions other than share.
					if(nfInfo.m_iSendInvite==0){
						m_selectedListFriends.Add (nfInfo.m_sSnsID, nfInfo);
					}
				}
			}
			foreach (GameObject gameObj in m_aFriendItemLists) {
				selectBtnNonFriends (gameObj, tabFriendsSelectAll);
				SNSFriendInfoDetail info = gameObj.GetComponent<FriendSnsInfo> ().snsInfo;
			}
		} else {
			if(mode==0){
				tabNeighborsSelectAll = !tabNeighborsSelectAll;
			}else{
				tabNeighborsSelectAll = (mode==1)?false:true;
			}

			m_selectedListNeighbors.Clear();
			if(tabNeighborsSelectAll){
				foreach(SNSFriendInfoDetail nbInfo in SNSFriendInfo.instance.NeighborList){
					// For ask-fertilizer, a neighbor qualifies with fewer than 3 asks and an ask
					// count equal to m_iSendFert; for example asks 1 and fert 1 qualifies, while
					// asks 2 and fert 1 does not. Ask-spray uses the spray counters the same way,
					// and every other action accepts all neighbors.
					if(
						(nbInfo.m_iSendAskFert<3&&nbInfo.m_iSendAskFert==nbInfo.m_iSendFert&&curAction==ACTION_ASK_FERT)
						||(nbInfo.m_iSendAskSpray<3&&nbInfo.m_iSendAskSpray==nbInfo.m_iSendSpray&&curAction==ACTION_ASK_SPRAY)
						||(curAction!=ACTION_ASK_FERT&&curAction!=ACTION_ASK_SPRAY)
					){
						m_selectedListNeighbors.Add (nbInfo.m_sSnsID, nbInfo);
					}
				}
			}
			foreach (GameObject gameObj in m_aNeighborItemLists) {
				selectBtnNeighbors (gameObj, tabNeighborsSelectAll);
				SNSFriendInfoDetail info = gameObj.GetComponent<FriendSnsInfo> ().snsInfo;
			}
		}
		updateSelectAllBtn();
	}

	/// <summary>
	/// Builds friend rows lazily: it works out how many rows the scroll position needs, then adds
	/// the shortfall starting at the shared cursor LastAddedNotIngameIndexFLPanel.
	/// </summary>
	void updateFriendsList ()
	{
		if (SNSFriendInfo.instance.NotIngameFriendList != null) {
			// A negative cursor means a rebuild was asked for, from show or after a send: the
			// built rows are dropped and loading starts again at index 0.
			if (SNSFriendInfo.LastAddedNotIngameIndexFLPanel < 0) {
				m_aFriendItemLists.Clear();
				scrollViewFriends.ResetNotDestroyObj(true);
				SNSFriendInfo.LastAddedNotIngameIndexFLPanel = 0;
			}

			float addedChildY = startY;

			float scrollY = scrollViewFriends.container_rectTRansform.anchoredPosition.y;

			float height = (addedChildY)-scrollY;
			int childrenCount = m_aFriendItemLists.Count;
			// Example: with a height of 250, gap_item_y of 100, col_item of 3 and visibleSize of
			// 4, ceil(2.5) is 3, so 3*3 + 3*4 = 21 rows are expected; with 15 built, 6 more are
			// added this frame. A negative height lowers the count.
			int expectedChildrentCount = (int)Mathf.Ceil (height / scrollViewFriends.gap_item_y) * scrollViewFriends.col_item + (scrollViewFriends.col_item * visibleSize);

			int needAddMoreChildCount = expectedChildrentCount-childrenCount;

			if (needAddMoreChildCount > 0) {
				List<SNSFriendInfoDetail> listNonFriends = SNSFriendInfo.instance.NotIngameFriendList;
				bool hasAdded = false;
				int addedCount = 0;
				for (int i = SNSFriendInfo.LastAddedNotIngameIndexFLPanel; i < SNSFriendInfo.LastAddedNotIngameIndexFLPanel + needAddMoreChildCount; i++) {
					if (listNonFriends.Count > i) {
						SNSFriendInfoDetail info = listNonFriends [i];	
						if (info != null) {
							string id = info.m_sSnsID;
							
							// An object the scroll view kept for this ID is reused before a new
							// one is instantiated from the prefab.
							GameObject gameObj = scrollViewFriends.GetDestroyedObj (id);
							
							if (gameObj == null) {
								gameObj = GameObject.Instantiate (friendObject) as GameObject;
							}
							
							gameObj.name = id;
							Button button = gameObj.GetComponent<Button> ();
							// These are copied into locals so that each row's click listener
							// captures its own tab and contact.
							int tabIndex = TAB_FRIENDS;
							SNSFriendInfoDetail snsInfo = info;
							// Removing the listeners first stops a reused object from firing the
							// click handler for its old contact as well.
							button.onClick.RemoveAllListeners ();
							button.onClick.AddListener (delegate() {
								onClickItem (tabIndex, gameObj, snsInfo);
							});

							if (tabFriendsSelectAll && (info.m_iSendInvite==0 || curAction==ACTION_SHARE)) {
								foreach (Transform child in gameObj.transform) {
									switch (child.name) {
									case "IconCheckSelected":
										child.gameObject.SetActive (true);
										if (!m_selectedListFriends.ContainsKey (id))
											m_selectedListFriends.Add (id, snsInfo);
										break;
									}
								}
							}
							// Friends already invited are skipped unless the action is share, yet
							// they still count toward addedCount, so the cursor moves past them.
							if(info.m_iSendInvite==0 || curAction==ACTION_SHARE){
								gameObj.GetComponent<FriendSnsInfo> ().LoadSnsInfo (snsInfo);
								m_aFriendItemLists.Add (gameObj);
								loadFriendItem(ref gameObj, snsInfo);
								scrollViewFriends.addChild (gameObj, false);
								hasAdded = true;
							}
							addedCount++;

						}
					}
				}
				SNSFriendInfo.LastAddedNotIngameIndexFLPanel += addedCount;
				if (hasAdded) {
					scrollViewFriends.updateSizeOfScrollRectDependOnChildCount (false);
				}
			}
			// The out-of-invites text shows when the friend scroll view has no rows.
			if (scrollViewFriends.Allchilds.Count > 0) {
				TextOutOfInvite.gameObject.SetActive (false);
			} else {
				TextOutOfInvite.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Same lazy loading as updateFriendsList, for neighbors, driven by
	/// LastAddedNeighborIndexAskPanel, with an extra filter for contacts of SNS type 0.
	/// </summary>
	void updateNeighborsList ()
	{
		TextOutOfInvite.gameObject.SetActive (false);
		if (SNSFriendInfo.instance.NeighborList != null) {

			if (SNSFriendInfo.LastAddedNeighborIndexAskPanel < 0) {
				m_aNeighborItemLists.Clear();
				scrollViewNeighbors.ResetNotDestroyObj(true);
				SNSFriendInfo.LastAddedNeighborIndexAskPanel = 0;
			}
			
			float addedChildY = startY;

			float scrollY = scrollViewNeighbors.container_rectTRansform.anchoredPosition.y;
			
			float height = addedChildY -scrollY;
			int childrenCount = m_aNeighborItemLists.Count;
			int expectedChildrentCount = (int)Mathf.Ceil (height / scrollViewNeighbors.gap_item_y) * scrollViewNeighbors.col_item + (scrollViewNeighbors.col_item * visibleSize);

			int needAddMoreChildCount = expectedChildrentCount - childrenCount;
			if (needAddMoreChildCount>0) {
				List<SNSFriendInfoDetail> listNeighbors = SNSFriendInfo.instance.NeighborList;
				bool hasAdded = false;
				int addedCount=0;
				for (int i = SNSFriendInfo.LastAddedNeighborIndexAskPanel; i < SNSFriendInfo.LastAddedNeighborIndexAskPanel + needAddMoreChildCount; i++) {
					if (listNeighbors.Count > i) {
						SNSFriendInfoDetail info = listNeighbors [i];
						if (info != null) {
							// A type-0 neighbor whose game user also has a type-1 detail is
							// skipped here, so that game user is not listed as its type-0 entry as
							// well.
							if(info.m_iSnsType == 0){
								List<SNSFriendInfoDetail> aDetails = SNSFriendInfo.instance.GetSnsDetailListByGameID(info.userGameInfo.UserId);
								if(aDetails!=null){
									bool hasFriendInZalo=false;
									foreach(SNSFriendInfoDetail aInfo in aDetails){
										Utils.debug("gameid have name:"+aInfo.m_sName);
										if(aInfo.m_iSnsType == 1){
											hasFriendInZalo = true;
											break;
										}
									}
									if(hasFriendInZalo){
										continue;
									}
								}
							}

							string id = info.m_sSnsID;
							
							GameObject gameObj = scrollViewFriends.GetDestroyedObj (id);
							
							if (gameObj == null) {
								gameObj = GameObject.Instantiate (friendObject) as GameObject;
							}
							
							gameObj.name = id;
							Button button = gameObj.GetComponent<Button> ();
							int tabIndex = TAB_NEIGHBORS;
							SNSFriendInfoDetail snsInfo = info;
							button.onClick.RemoveAllListeners ();
							button.onClick.AddListener (delegate() {
								onClickItem (tabIndex, gameObj, snsInfo);
							});

							// Same eligibility test as in selectAll; rows that pass start checked
							// while select-all is on.
							if (tabNeighborsSelectAll && (
								(info.m_iSendAskFert<3&&info.m_iSendAskFert==info.m_iSendFert&&curAction==ACTION_ASK_FERT)
								||(info.m_iSendAskSpray<3&&info.m_iSendAskSpray==info.m_iSendSpray&&curAction==ACTION_ASK_SPRAY)
								||(curAction!=ACTION_ASK_FERT&&curAction!=ACTION_ASK_SPRAY)
							)) {
								foreach (Transform child in gameObj.transform) {
									switch (child.name) {
									case "IconCheckSelected":
										child.gameObject.SetActive (true);
										if (!m_selectedListNeighbors.ContainsKey (id))
											m_selectedListNeighbors.Add (id, snsInfo);
										break;
									}
								}
							}			
							

							// Only eligible neighbors get a row, so for the ask actions the player
							// cannot pick neighbors that fail the counter test.
							if(
								(info.m_iSendAskFert<3&&info.m_iSendAskFert==info.m_iSendFert&&curAction==ACTION_ASK_FERT) 
								||(info.m_iSendAskSpray<3&&info.m_iSendAskSpray==info.m_iSendSpray&&curAction==ACTION_ASK_SPRAY)
								||(curAction!=ACTION_ASK_FERT&&curAction!=ACTION_ASK_SPRAY)
							){
								gameObj.GetComponent<FriendSnsInfo> ().LoadSnsInfo (snsInfo);
								m_aNeighborItemLists.Add (gameObj);
								loadFriendItem(ref gameObj, snsInfo);
								scrollViewNeighbors.addChild (gameObj, false);
								hasAdded = true;
							}
							addedCount++;
						}
					}
				}
				SNSFriendInfo.LastAddedNeighborIndexAskPanel += addedCount;
				if (hasAdded) {
					scrollViewNeighbors.updateSizeOfScrollRectDependOnChildCount (false);
				}
			}
		}
	}

	/// <summary>
	/// Fills a row by child name: the name text, the avatar picture loaded at 128x128, and a frame
	/// sprite that depends on SNS type 0 or 1; any other type keeps the prefab's frame.
	/// </summary>
	void loadFriendItem (ref GameObject gameObj, SNSFriendInfoDetail info)
	{
		Transform[] children = gameObj.GetComponentsInChildren<Transform> ();

		foreach (Transform child in gameObj.transform) {
			switch (child.name) {
			case "FriendName":
				Text childText = child.GetComponent<Text> ();
				childText.text = info.m_sName;
			break;
			case "Avatar":
				Image image = child.GetComponent<Image> ();
				SocialManagerHandler.LoadPicture (info.m_iSnsType, info.m_sSnsID, info.m_sUrl, ref image, 128, 128, "NewFriends");
			break;
			case "AvatarFrame":
				Image imageBorder = child.GetComponent<Image> ();
				if(info.m_iSnsType==0){
					imageBorder.sprite = ResourceManager.getSprite("avatarFrameZalo");
				}else if(info.m_iSnsType==1){
					imageBorder.sprite = ResourceManager.getSprite("avatarFrameFacebook");
				}
				break;
			}
		}
	}

	/// <summary>
	/// Works out the text, icon and ActionType from curAction, then sends to the current tab's
	/// selections. Type-0 contacts go through UserData in batches of up to MAX_REQUESTS; type-1
	/// contacts go in one Facebook app request whose callback does the follow-up.
	/// </summary>
	public void sendRequests ()
	{
		// Invite actions report the invite achievement before anything is sent, even when nothing
		// is selected.
		if (curAction == ACTION_INVITE_GET_ITEM || curAction == ACTION_INVITE_FOR_NOTHING) { 
			UserData.instance.requestCompleteAchievement (ActionType.ZALO_INIVTE, AccountType.GUEST);
		}
		string icon = string.Empty;
		string mailText = string.Empty;
		ActionType actionType = ActionType.ACTION_DEFAULT;
		if (curAction == ACTION_NORMAL || curAction == ACTION_INVITE_FOR_NOTHING) {
			mailText = ResourceManager.getText ("sns_feed_invite_message", Languages.Package.INGAME, Languages.Lang.NONE).Replace ("<user_name>", Zalo.s_UserDisplayName);
			if(curAction == ACTION_INVITE_FOR_NOTHING){
				actionType = ActionType.ZALO_INIVTE;
			}
		} else if (curAction == ACTION_RESCUE) {
			mailText = ResourceManager.getText ("sns_feed_invite_rescue_message", Languages.Package.INGAME, Languages.Lang.NONE).Replace ("<user_name>", Zalo.s_UserDisplayName);
			icon = "feed_rescuedog";
			actionType = ActionType.ZALO_INVITE_RESCUE_DOG;
		} else if (curAction == ACTION_ASK_FERT) {
			mailText = ResourceManager.getText ("feed_ask_fert", Languages.Package.INGAME, Languages.Lang.NONE);
			icon = "feed_fertilizer";
			actionType = ActionType.ZALO_INVITE_FERTILIZER;
		} else if (curAction == ACTION_ASK_FERT_VIP) {
			mailText = ResourceManager.getText ("feed_ask_fert_vip", Languages.Package.INGAME, Languages.Lang.NONE);
			icon = "feed_superfertilizer";
			actionType = ActionType.ZALO_INVITE_FERTILIZER_VIP;
		} else if (curAction == ACTION_ASK_SPRAY) {
			mailText = ResourceManager.getText ("feed_ask_spray", Languages.Package.INGAME, Languages.Lang.NONE);
			icon = "feed_spray";
			actionType = ActionType.ZALO_INVITE_SPAY;
		} else if (curAction == ACTION_HELP_SPRAY) {
			mailText = ResourceManager.getText ("feed_help_spray", Languages.Package.INGAME, Languages.Lang.NONE);
			icon = "feed_wormking";
			actionType = ActionType.ZALO_INVITE_WORM_KING;		
		} else if (curAction == ACTION_SHARE) {
			mailText = ResourceManager.getText ("feed_help_spray", Languages.Package.INGAME, Languages.Lang.NONE);
			icon = "feed_wormking";
			actionType = shareActionType;
			if (actionType == ActionType.ZALO_FEED_EVENT_RARE_ITEM) {
				mailText = ResourceManager.getText (UserData.instance.eventfeedid + "_feedrandomgift", Languages.Package.INGAME, Languages.Lang.NONE);
				icon = "feed_eventrareitem";
			} else if (actionType == ActionType.ZALO_FEED_EVENT_ITEM) {
				mailText = ResourceManager.getText (UserData.instance.eventfeedid + "_feedeventgift", Languages.Package.INGAME, Languages.Lang.NONE);
				icon = "feed_event" + UserData.instance.eventfeedid;
			} else if (actionType == ActionType.ZALO_FEED_MONKEY) {
				mailText = shareMessage;
				icon = "feed_money";
			} else if (actionType == ActionType.ZALO_FEED_VALENTINE) {
				mailText = shareMessage;
				icon = "feed_valentine";
			} else if (actionType == ActionType.ZALO_FEED_CHERRY_BLOSSOM) {
				mailText = shareMessage;
				icon = "feed_mai";
			}
		} else if (curAction == ACTION_INVITE_GET_ITEM) {
            // Uses requestItem, which the invite-get-item action expects show to have set.
            mailText = ResourceManager.getTextWithPara("feed_help_event_item", ResourceManager.getName(requestItem.cat, requestItem.type, Languages.Lang.NONE), Languages.Package.INGAME);
            icon = "feed_invite";
            actionType = ActionType.EVENT_INVITE_GET_ITEM;
        }

		List<AccountType> accTypes = new List<AccountType> ();
        List<SNSFriendInfoDetail> fbIDs = new List<SNSFriendInfoDetail> ();
        List<SNSFriendInfoDetail> zlIDs = new List<SNSFriendInfoDetail> ();
		
		if (currentTab == TAB_FRIENDS) {
			Utils.debug ("SNS TAB_FRIENDS curAction " + curAction);
			Utils.debug ("mailText " + mailText);
			
			List<string> snsIDs = new List<string> ();
			List<MsgMail> mails = new List<MsgMail> ();
			foreach (SNSFriendInfoDetail info in m_selectedListFriends.Values) {
				// Only SNS types 0 and 1 are sent to; contacts of any other type are ignored.
				if(info.m_iSnsType==0){
					zlIDs.Add(info);
				}else if(info.m_iSnsType==1){
					fbIDs.Add(info);
				}
			}
			
			// The per-action achievement is reported once per send, only when at least one contact
			// of type 0 or 1 is selected.
			if(fbIDs.Count>0 || zlIDs.Count>0){
				UserData.instance.requestCompleteAchievement (actionType  , AccountType.GUEST);
			}

			int snsCounter=0;
			int requestsCounter = 0;
			
			Utils.debug ("ZALO TYPES:"+zlIDs.Count);

			foreach (SNSFriendInfoDetail info in zlIDs) {
				Utils.debug ("info.m_sSnsID " + info.m_sSnsID);
				Utils.debug ("info.m_sName " + info.m_sName);
				// Mails carrying a possible item and a mail action are built only for
				// request-style actions; help-spray, share, invite-for-nothing and normal send the
				// ID list and text alone.
				if (curAction != ACTION_HELP_SPRAY && curAction != ACTION_SHARE && curAction != ACTION_INVITE_FOR_NOTHING && curAction != ACTION_NORMAL) {
					MsgMail mail = new MsgMail ();
					mail.SnsType = AccountType.ZALO;
                    mail.SenderSnsId = Zalo.s_UserID;
					mail.SnsId = info.m_sSnsID;
					mail.MailText = mailText;
					mail.MList = new List<MsgItem> ();
					if (requestItem != null) {
						MsgItem mailItem = new MsgItem ();
						mailItem.Category = requestItem.cat;
						mailItem.Type = requestItem.type;
						mailItem.Amount = requestItem.amount;
						mail.MList.Add (mailItem);
					}
					if (curAction == ACTION_RESCUE) {
						mail.Action = ActionType.INVITE_FRIEND_RESCUE_PET;
					}
                    if (curAction == ACTION_INVITE_GET_ITEM) {
                        mail.Action = ActionType.EVENT_INVITE_GET_ITEM;
                    }
					mails.Add (mail);
                }
                accTypes.Add(AccountType.ZALO);

                snsIDs.Add(info.m_sSnsID);

                snsCounter++;
				requestsCounter++;
                // Example: 45 type-0 selections flush after the 20th and the 40th, and then the
                // 45th flushes because snsCounter reaches the total, giving three calls.
                if(requestsCounter >= MAX_REQUESTS || snsCounter >= zlIDs.Count ){
					List<SNSFriendInfoDetail> listNonFriends = SNSFriendInfo.instance.NotIngameFriendList;
					// Before each flush, the invite counter of every contact in the batch goes up,
					// so those friends drop out of the invite list after the rebuild.
					foreach(string tempSnsID in snsIDs){
						for(int j=0;j<listNonFriends.Count;j++){
							if(tempSnsID == listNonFriends[j].m_sSnsID){
								
								listNonFriends[j].m_iSendInvite++;
								
								break;
							}
						}
					}
                    UserData.instance.requestInviteFriends(mails, snsIDs, mailText, actionType, icon, false);
					
					requestsCounter=0;
					mails = new List<MsgMail>();
					accTypes = new List<AccountType>();
					snsIDs = new List<string>();
				}

            }

            Utils.debug("FACEBOOK TYPES:" + fbIDs.Count);
            if (UserData.s_bCanSendFacebookInvite && fbIDs.Count > 0) {

				// Friend-tab Facebook recipients are addressed by m_sFacebookFriendAccessToken,
				// not by SNS ID.
				string[] tos = new string[fbIDs.Count];
				accTypes = new List<AccountType>();
				mails = new List<MsgMail>();
                int k = 0;
				foreach (SNSFriendInfoDetail info in fbIDs) {
					Utils.debug ("send request : info name:" + info.m_sName);
					Utils.debug ("send request : info m_sFacebookFriendAccessToken:" + info.m_sFacebookFriendAccessToken);
					tos [k++] = info.m_sFacebookFriendAccessToken;
					accTypes.Add (AccountType.FACEBOOK);
				}
				
				currentFBIDs = fbIDs;
				currentAccountTypes = accTypes;
				// The rescue action is stored under INVITE_FRIEND_RESCUE_PET so that the callback
				// can pick the rescue success message.
				if (actionType == ActionType.ZALO_INVITE_RESCUE_DOG) {
					currentFBType = ActionType.INVITE_FRIEND_RESCUE_PET;
				} else {
					currentFBType = actionType;
				}
				currentFBMailText = mailText;
				currentFBMails = mails;
				// The result comes back in onFBInviteCallback; the current* fields set above must
				// stay in place until then.
				FB.AppRequest (mailText, tos, null, null, null, string.Empty, ResourceManager.getText("game_tittle", Languages.Package.INGAME, Languages.Lang.NONE), onFBInviteCallback);
			}
        } else if (currentTab == TAB_NEIGHBORS) {
            Utils.debug("SNS TAB_NEIGHBORS curAction " + curAction);
            List<string> snsIDs = new List<string>();
            List<MsgMail> mails = new List<MsgMail>();
            int snsCounter = 0;
            int requestsCounter = 0;
            foreach (SNSFriendInfoDetail info in m_selectedListNeighbors.Values) {
                if (info.m_iSnsType == 0) {
                    zlIDs.Add(info);
                } else if (info.m_iSnsType == 1) {
                    fbIDs.Add(info);
                }
            }

            if (fbIDs.Count > 0 || zlIDs.Count > 0) {
                UserData.instance.requestCompleteAchievement(actionType, AccountType.GUEST);
            }

            Utils.debug("ZALO TYPES:" + zlIDs.Count);
            foreach (SNSFriendInfoDetail info in zlIDs) {
				if (curAction != ACTION_HELP_SPRAY && curAction != ACTION_SHARE && curAction != ACTION_INVITE_FOR_NOTHING && curAction != ACTION_NORMAL) {
					MsgMail mail = new MsgMail();
					mail.SnsType = AccountType.ZALO;
					// Neighbor mails carry full sender and receiver data from userGameInfo, unlike
					// friend mails, and use the account's SNS ID as recipient.
					mail.SnsId = info.userGameInfo.SnsId;
					mail.SenderSnsId = Zalo.s_UserID;
					mail.SenderSnsType = AccountType.ZALO;
					mail.SenderId = UserData.instance.userGameID;
					mail.ReceiverId = info.userGameInfo.UserId;
					mail.ReceiverSnsType = AccountType.ZALO;
					mail.UserName = Zalo.s_UserDisplayName;
					mail.UserAvatar = Zalo.s_UserAvatarURL;
					mail.MailText = mailText;
					mail.MList = new List<MsgItem>();
					mail.Action = actionType;
					if (requestItem != null) {
						MsgItem mailItem = new MsgItem();
						mailItem.Category = requestItem.cat;
						mailItem.Type = requestItem.type;
						mailItem.Amount = requestItem.amount;
						mail.MList.Add(mailItem);
					}
					mails.Add(mail);
				}
                snsIDs.Add(info.userGameInfo.SnsId);

                snsCounter++;
                requestsCounter++;
                if(requestsCounter >= MAX_REQUESTS || snsCounter >= zlIDs.Count ){
					List<SNSFriendInfoDetail> listNeighbors = SNSFriendInfo.instance.NeighborList;
					
					// Only the ask actions bump the neighbor ask counters, which feed the
					// eligibility test on the next rebuild.
					if(curAction == ACTION_ASK_FERT || curAction == ACTION_ASK_SPRAY){
						foreach(string tempSnsID in snsIDs){
							for(int j=0;j<listNeighbors.Count;j++){
								if(tempSnsID == listNeighbors[j].m_sSnsID){
									if(curAction == ACTION_ASK_FERT){
										listNeighbors[j].m_iSendAskFert++;
									}else if(curAction == ACTION_ASK_SPRAY){
										listNeighbors[j].m_iSendAskSpray++;
									}
									break;
								}
							}
						}
					}
                    // The final true argument marks these as neighbor requests, against false for
                    // the friend tab.
                    UserData.instance.requestInviteFriends(mails, snsIDs, mailText, actionType, icon, true);
					
					requestsCounter=0;
					mails = new List<MsgMail>();
					snsIDs = new List<string>();
				}
            }

            Utils.debug("FACEBOOK TYPES:" + fbIDs.Count);
            if (UserData.s_bCanSendFacebookInvite && fbIDs.Count > 0) {

				string[] tos = new string[fbIDs.Count];
				accTypes = new List<AccountType>();
				mails = new List<MsgMail> ();
				int k = 0;
				foreach (SNSFriendInfoDetail info in fbIDs) {
					if (curAction != ACTION_HELP_SPRAY && curAction != ACTION_SHARE && curAction != ACTION_INVITE_FOR_NOTHING && curAction != ACTION_NORMAL) {
						MsgMail mail = new MsgMail ();
						mail.SnsType = AccountType.FACEBOOK;
						mail.SnsId = info.userGameInfo.SnsId;
						mail.SenderSnsId = FBManager.s_UserID;
						mail.SenderSnsType = AccountType.FACEBOOK;
						mail.SenderId = UserData.instance.userGameID;
						mail.ReceiverId = info.userGameInfo.UserId;
						mail.ReceiverSnsType = AccountType.FACEBOOK;
						mail.UserName = FBManager.s_UserDisplayName;
						mail.UserAvatar = FBManager.s_UserAvatarURL;
						mail.MailText = mailText;
						mail.MList = new List<MsgItem> ();
						mail.Action = actionType;
						if (requestItem != null) {
							MsgItem mailItem = new MsgItem ();
							mailItem.Category = requestItem.cat;
							mailItem.Type = requestItem.type;
							mailItem.Amount = requestItem.amount;
							mail.MList.Add (mailItem);
						}
						mails.Add (mail);
					}
					// Neighbor-tab Facebook recipients are addressed by SNS ID; the mails built
					// above are sent from onFBAskHelpCallback once the dialog returns.
					tos [k++] = info.m_sSnsID;
					accTypes.Add (AccountType.FACEBOOK);
				}
				
				
				currentFBIDs = fbIDs;
				currentAccountTypes = accTypes;
				currentFBType = actionType;
				currentFBMailText = mailText;
				currentFBMails = mails;
				FB.AppRequest (mailText, tos, null, null, null, string.Empty, ResourceManager.getText("game_tittle", Languages.Package.INGAME, Languages.Lang.NONE), onFBAskHelpCallback);
			}
		}

        // Saves the counters changed above; the Facebook callbacks change more counters later.
        SNSFriendInfo.instance.SaveFriendsInteractData ();
        // After a share, the friend list is set to rebuild and the feed callback runs once, then
        // is cleared so it cannot run again.
        if (curAction == ACTION_SHARE) {
            SNSFriendInfo.LastAddedNotIngameIndexFLPanel = -1;
            if (feedCallbackFunc != null) {
                feedCallbackFunc();
                feedCallbackFunc = null;
            }
        }
    }

	/// <summary>
	/// A cancelled dialog does nothing; a result with recipients raises invite counters, shows a
	/// success message, sets the friend list to rebuild and closes the panel. A result whose
	/// dictionary is missing shows the failure message.
	/// </summary>
	void onFBInviteCallback (IAppRequestResult result)
	{
        Utils.debug("onFBInviteCallback "+result.Error);
		var dict = result.ResultDictionary as Dictionary<string, object>;
		if (dict != null) {
			// Reads the cancelled value as text through bool.Parse, which accepts "true" or
			// "false" in any letter case.
			if (dict.ContainsKey ("cancelled") && bool.Parse(dict ["cancelled"].ToString ())) {

			} else if (dict.ContainsKey ("recipients") || dict.ContainsKey("to")) {

				foreach (SNSFriendInfoDetail info in currentFBIDs) {
					Utils.debug ("send request : info name:" + info.m_sName);
					Utils.debug ("send request : info m_sFacebookFriendAccessToken:" + info.m_sFacebookFriendAccessToken);
					
					List<SNSFriendInfoDetail> listNonFriends = SNSFriendInfo.instance.NotIngameFriendList;
					for(int j=0;j<listNonFriends.Count;j++){
						Utils.debug("snsID " + info.m_sSnsID);
						Utils.debug("listNonFriends[j].m_sName " + listNonFriends[j].m_sName);
						if(listNonFriends[j].m_iSnsType == 1 && info.m_sSnsID == listNonFriends[j].m_sName){
							Utils.debug("INVITE CHOOSE snsID " + info.m_sSnsID);
							
							listNonFriends[j].m_iSendInvite++;
							
							break;
						}
					}
				}

				
				if (currentFBType == ActionType.INVITE_FRIEND_RESCUE_PET) {
					NotifyController.print (ResourceManager.getText ("invite_friend_rescue_dog_success", Languages.Package.INGAME, Languages.Lang.NONE));
				} else {
					NotifyController.print (ResourceManager.getText ("send_request_success", Languages.Package.INGAME, Languages.Lang.NONE));
				}
                SNSFriendInfo.LastAddedNotIngameIndexFLPanel = -1;
                instance.closePanel ();
            }
		} else {
			NotifyController.print (ResourceManager.getText ("send_request_fail", Languages.Package.INGAME, Languages.Lang.NONE));
		}
	}
    /// <summary>
    /// Reads the recipient list from "to" or else "recipients", adds Facebook mails for
    /// request-style actions, raises invite counters, and sends everything through
    /// requestInviteFriendsFacebook; when there is no usable list it shows the failure message.
    /// </summary>
    void old_onFBInviteCallback(IAppRequestResult result) {
        Utils.debug("onFBInviteCallback " + result.Error);
        var dict = result.ResultDictionary as Dictionary<string, object>;
        if (dict != null) {
            if (dict.ContainsKey("recipients") || dict.ContainsKey("to")) {
                List<object> listFriendsData;
                if(dict.ContainsKey("to"))
				{
                    listFriendsData = dict["to"] as List<object>;
                }else{
					listFriendsData = dict["recipients"] as List<object>;
				}
                Utils.debug("listFriendsData " + listFriendsData);
                if (listFriendsData == null) {
                    NotifyController.print (ResourceManager.getText ("send_request_fail", Languages.Package.INGAME, Languages.Lang.NONE));
                    return;
                }
                List<string> listFriendIDs = new List<string>();
                List<SNSFriendInfoDetail> listNonFriends = SNSFriendInfo.instance.NotIngameFriendList;

                int listFriendsCount = 0;
                Utils.debug("currentFBIDs: " + currentFBIDs.Count);
                Utils.debug("listFriendsData: " + listFriendsData.Count);
                for (int i = 0; i < currentFBIDs.Count; i++) {
                    SNSFriendInfoDetail info = currentFBIDs[i];
                    Utils.debug("info name : " + info.m_sName);
                    if (i < listFriendsData.Count) {
                        string tempSnsID = listFriendsData[listFriendsCount] as string;
                        Utils.debug("INVITED FRIEND : " + tempSnsID);
                        if (curAction != ACTION_HELP_SPRAY && curAction != ACTION_SHARE && curAction != ACTION_INVITE_FOR_NOTHING && curAction != ACTION_NORMAL) {
                            MsgMail mail = new MsgMail();
                            mail.SnsType = AccountType.FACEBOOK;
                            mail.SenderSnsId = FBManager.s_UserID;
                            mail.SnsId = tempSnsID;
                            mail.MailText = currentFBMailText;
                            mail.MList = new List<MsgItem>();
                            if (requestItem != null) {
                                MsgItem mailItem = new MsgItem();
                                mailItem.Category = requestItem.cat;
                                mailItem.Type = requestItem.type;
                                mailItem.Amount = requestItem.amount;
                                mail.MList.Add(mailItem);
                            }
                            if (curAction == ACTION_RESCUE) {
                                mail.Action = ActionType.INVITE_FRIEND_RESCUE_PET;
                            }
                            currentFBMails.Add(mail);
                        }
                        for (int j = 0; j < listNonFriends.Count; j++) {
                            Utils.debug("snsID " + info.m_sSnsID);
                            Utils.debug("listNonFriends[j].m_sName " + listNonFriends[j].m_sName);
                            if (listNonFriends[j].m_iSnsType == 1 && info.m_sSnsID == listNonFriends[j].m_sName) {
                                Utils.debug("INVITE CHOOSE snsID " + info.m_sSnsID);
                                listNonFriends[j].m_iSendInvite++;
                                break;
                            }
                        }
                    }
                }


                foreach (object item in listFriendsData) {
                    listFriendIDs.Add(item as string);
                    Utils.debug("INVITE LIST snsID " + item);
                }

                UserData.instance.requestInviteFriendsFacebook(currentFBMails, currentAccountTypes, listFriendIDs, currentFBMailText, currentFBType);
                SNSFriendInfo.LastAddedNotIngameIndexFLPanel = -1;

                return;
            }
        }
        NotifyController.print(ResourceManager.getText("send_request_fail", Languages.Package.INGAME, Languages.Lang.NONE));
    }

	/// <summary>
	/// Parses the raw JSON result with MiniJSON. Recipients come from a comma-separated "to"
	/// string, or else a "recipients" list, which is treated as empty if it is not a
	/// List&lt;string&gt;.
	/// </summary>
	void onFBAskHelpCallback (IAppRequestResult result)
	{
		Utils.debug ("onFBAskHelpCallback " + result);
		var dict = Json.Deserialize (result.RawResult) as Dictionary<string, object>;
		Utils.debug ("RawResult " + result.RawResult);
        if (dict != null) {
			
			if (dict.ContainsKey ("cancelled") && dict ["cancelled"].ToString () == "true") {
				
			} else if (dict.ContainsKey ("recipients") || dict.ContainsKey("to")) {

				string[] selectedFriends = null;
				if(dict.ContainsKey("to")){
					selectedFriends = dict["to"].ToString().Split(',');
				}else{
					Debug.Log(dict["recipients"].ToString());
					List<string> tempList = dict["recipients"] as List<string>;
					if(tempList !=null){
						selectedFriends = new string[tempList.Count];
						int j =0;
						foreach(string selectedItem in tempList){
							selectedFriends[j]=selectedItem;
							j++;
						}
					}else{
						selectedFriends = new string[0];
					}
				}
				
				List<string> listFriendIDs = new List<string>();
				Utils.debug ("curAction " + curAction);
				List<SNSFriendInfoDetail> listNeighbors = SNSFriendInfo.instance.NeighborList;
				// For the ask actions, each recipient that matches a neighbor by SNS ID gets its
				// ask counter raised before the saved mails are sent; other actions send the mails
				// without counter changes.
				if( curAction == ACTION_ASK_FERT || curAction == ACTION_ASK_SPRAY ) {
					foreach (string selectedItem in selectedFriends) {
						listFriendIDs.Add (selectedItem);
						Utils.debug ("snsID " + selectedItem);
						for (int j=0;j<listNeighbors.Count;j++) {
							if(selectedItem == listNeighbors[j].m_sSnsID){
								if(curAction == ACTION_ASK_FERT){
									listNeighbors[j].m_iSendAskFert++;
								}else if(curAction == ACTION_ASK_SPRAY){
									listNeighbors[j].m_iSendAskSpray++;
								}
								break;
							}
						}
					}
					UserData.instance.requestAskHelpFacebook (currentFBMails, true);
				} else {
					UserData.instance.requestAskHelpFacebook (currentFBMails, false);
				}

				// Sets the neighbor list to rebuild so that the new counters apply to the
				// eligibility filter.
				SNSFriendInfo.LastAddedNeighborIndexAskPanel = -1;
			}
		}
	}

	/// <summary>
	/// Maps the item to an action: category 13 with type 1, 3 or 2 gives ask-fertilizer, ask-spray
	/// or VIP ask-fertilizer, and anything else gives normal. The item is also stored as the bonus
	/// shown on the send button.
	/// </summary>
	internal void show (int cat, int type, int amount, int mode)
	{
		int action;
		
		if (cat == 13) {
			if (type == 1) {
				action = ACTION_ASK_FERT;
			} else if  (type == 3) {
				action = ACTION_ASK_SPRAY;
			} else if  (type == 2) {
				action = ACTION_ASK_FERT_VIP;
			} else {
				action = ACTION_NORMAL;
			}
		} else {
			action = ACTION_NORMAL;
		}

		// Set before calling the main show overload, which reads it to choose the bonus send
		// button.
		bonusSnsItem = new Farm.MsgItem ();
		bonusSnsItem.Category = cat;
		bonusSnsItem.Type = type;
		bonusSnsItem.Amount = amount;

		show (new CommonItem (cat, type, amount, 0, 0), mode, action);
	}

	public void showinviteDog(){
		
	}

    /// <summary>
    /// Stores the share text, type, icon and the callback that sendRequests uses for ACTION_SHARE,
    /// then opens the panel with no request item.
    /// </summary>
    internal void showGetListToFeed(int mode,string message,ActionType aType, string iconID,CallbackNonParam cb) {
        feedCallbackFunc = cb;
        shareMessage = message;
        shareActionType = aType;
        shareIconID = iconID;
        show(null, mode, ACTION_SHARE);
    }

	/// <summary>
	/// Resets both list cursors to -1 so that Update rebuilds each tab from scratch for the new
	/// action, since eligibility depends on curAction.
	/// </summary>
	internal void show (CommonItem item, int mode, int action = ACTION_NORMAL, ActionType actionEvent=0)
	{
        curActionEvent = actionEvent;
		curAction = action;
		SNSFriendInfo.LastAddedNotIngameIndexFLPanel = -1;
		SNSFriendInfo.LastAddedNeighborIndexAskPanel = -1;
		showMode = mode;
		requestItem = item;
		if(!container.activeSelf)
		{
       		InterfaceHandler.ShowAPopup();
		}
		container.SetActive (true);
		
		// The bonus button text adds the item amount, for example "+5"; it reads item.amount, so
		// this overload expects an item whenever bonusSnsItem is set.
		if (bonusSnsItem == null) {
			sendBtn.SetActive (true);
			sendBtnWithBonusItem.SetActive (false);
			sendBtnWithBonusItemText.text=ResourceManager.getText("invite_friend", Languages.Package.INGAME, Languages.Lang.NONE);
		} else {
			sendBtn.SetActive (false);
			sendBtnWithBonusItem.SetActive (true);
			ResourceManager.getSprite (bonusSnsItem.Category, bonusSnsItem.Type, ref sendBtnWithBonusItemImage);
			if(showMode == MODE_NEIGHBORS_ONLY){
				sendBtnWithBonusItemText.text=ResourceManager.getText("ask_for_help", Languages.Package.INGAME, Languages.Lang.NONE) +" +"+item.amount;
			}else{
				sendBtnWithBonusItemText.text=ResourceManager.getText("invite_for_help", Languages.Package.INGAME, Languages.Lang.NONE) +" +"+item.amount;
			}
		}

        // A request item sets the title from the ask-for text with the item name in upper case;
        // otherwise the title follows curAction, and any other action keeps the previous title.
        if (item != null) {
			string ask_friends_for=ResourceManager.getText ("ask_friends_for", Languages.Package.INGAME, Languages.Lang.NONE);
			textTitle.text=ask_friends_for.Replace("<item_name>",ResourceManager.getName (item).ToUpper());
        } else if (curAction == ACTION_NORMAL || curAction == ACTION_INVITE_FOR_NOTHING) {
			string add_friend = ResourceManager.getText ("add_friend", Languages.Package.INGAME, Languages.Lang.NONE);
			textTitle.text = add_friend.ToUpper ();
		} else if (curAction == ACTION_HELP_SPRAY) {
			textTitle.text = ResourceManager.getText ("need_help_spray_pest_title", Languages.Package.INGAME, Languages.Lang.NONE);
		} else if (curAction == ACTION_RESCUE ) {
			textTitle.text = ResourceManager.getText ("invite_friend_rescue_dog", Languages.Package.INGAME, Languages.Lang.NONE);
		} else if (curAction == ACTION_SHARE ) {
			textTitle.text = ResourceManager.getText ("share", Languages.Package.INGAME, Languages.Lang.NONE);
		}
		
		// In both-tab mode the two titles are placed 320 units left and right of center;
		// single-tab modes center the one visible title.
		if (showMode == MODE_NEIGHBORS_ONLY) {
			changeTabNeighbor ();
			friendsTitle.SetActive (false);
			neighborsTitle.SetActive (true);
			neighborsTitle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, neighborsTitle.GetComponent<RectTransform> ().anchoredPosition.y);
		} else {
            friendsTitle.SetActive(true);
			if (showMode == MODE_FRIENDS_ONLY) {
				neighborsTitle.SetActive (false);
				friendsTitle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, friendsTitle.GetComponent<RectTransform> ().anchoredPosition.y);
			} else {
				neighborsTitle.SetActive (true);
				friendsTitle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-320f, friendsTitle.GetComponent<RectTransform> ().anchoredPosition.y);
				neighborsTitle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (320f, neighborsTitle.GetComponent<RectTransform> ().anchoredPosition.y);
			}
			changeTabFriend ();
		}

		// Clears the current tab's selection again after the tab switch, then turns off ground
		// input while the panel is open; closePanel turns it back on.
		selectAll(1);
		UIManager.instance.setEnableGround(false);
	}
}
