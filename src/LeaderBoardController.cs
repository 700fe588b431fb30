/*
 * Draws a leaderboard as a vertical tree. Each threshold in goldList or LevelList gets one trunk
 * segment and one trophy, and the player and social-network friends are placed on the tree by
 * their gold or level. show builds the tree once through init, which calls buildTree or
 * buildTreeLevel; each builder ends by starting the showList coroutine, and later show calls only
 * rerun showList. tree, AllObjects, userUIList and trophyDic are shared by the builders, the
 * positioning helpers and the scroll culling in OnScrollMove. UpdateTopLevels awards rank frames
 * to the three best entries, and LeaderBoardHintItem shows a trophy hint while a pointer is held
 * on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LeaderBoardController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static LeaderBoardController instance;
    public GameObject content;
    public LeaderBoardBgControl bgControl;
    public RectTransform scrollView;
    public RectTransform scrollContainer;
    public GameObject prefab_UserItemLeft;
    public GameObject prefab_UserItemRight;
    public GameObject pf_TrophyItem;
    public GameObject container_user;
    public GameObject container_Tree;
    public GameObject treeRoot;
    public GameObject pf_treeRoot;
    public GameObject pf_treeBody;
    public GameObject pf_treeTop;
    /// <summary>
    /// Keyed by "mainUser" for the player and by UserId for each friend; showList uses the key to
    /// decide between repositioning an existing avatar and creating a new one.
    /// </summary>
    Dictionary<string, GameObject> userUIList;
    /// <summary>
    /// init adds treeRoot and the builder adds it again, so tree[0] and tree[1] both hold the root.
    /// body_i sits at index i+1 and the top piece is last, which is why positions look up the body
    /// at level+2.
    /// </summary>
    List<RectTransform> tree;
    /// <summary>
    /// Every RectTransform that OnScrollMove shows or hides: the root, bodies, trophies, the top
    /// piece and the user avatars.
    /// </summary>
    List<RectTransform> AllObjects;
    List<LeaderBoardTrophyItem> trophyList;
    /// <summary>
    /// Keys are "trophy_" plus the threshold index; showList finds the trophies to refresh through
    /// this dictionary.
    /// </summary>
    Dictionary<string, LeaderBoardTrophyItem> trophyDic;
    /// <summary>
    /// Set at the end of a build. It stops show from building again and lets OnScrollMove run.
    /// </summary>
    bool isInit = false;
    bool isShowUser = false;
    /// <summary>
    /// Written by show; every mode branch in the building and positioning code reads it.
    /// </summary>
    public static int curMode = 0; //0 coin, 1 level

    //gold
    public static long[] goldList = { 0, 1000, 5000, 10000, 50000, 100000, 300000, 500000, 1000000, 3000000, 5000000, 10000000, 30000000, 50000000, 100000000, 300000000, 500000000, 1000000000, 3000000000, 5000000000, 10000000000 };
    //end gold
    //level
    public static long[] LevelList = { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200, 1210 };
    //end level

    private Vector3 userPos = Vector3.zero;
    /// <summary>
    /// callBackFarmGetTrophy reads this, so it must hold the trophy being claimed before that
    /// callback runs.
    /// </summary>
    [HideInInspector]
    public LeaderBoardTrophyItem cur_TrophySendGet;

    /// <summary>
    /// Vertical offset of each trophy above the anchored y of its body.
    /// </summary>
    private float gap_y = 220f;
    /// <summary>
    /// body_i is placed at y = bodybegin_y + (i-1)*bodygap_y; for example, body_3 lands at 611 +
    /// 2*429 = 1469.
    /// </summary>
    private float bodybegin_x = 395.4f;
    private float bodybegin_y = 611f;
    private float bodygap_y = 429f;
    // Use this for initialization
    void Start()
    {
        instance = this;
        // Allocates the rank arrays that UpdateTopLevels indexes, so Start must run before any
        // showList pass.
        ResetTopLevels();
    }

    /// <summary>
    /// Creates fresh collections and puts treeRoot into tree before a builder adds it a second
    /// time.
    /// </summary>
    void init()
    {
        AllObjects = new List<RectTransform>();
        tree = new List<RectTransform>();
        trophyList = new List<LeaderBoardTrophyItem>();
        tree.Add(treeRoot.GetComponent<RectTransform>());
        userUIList = new Dictionary<string, GameObject>();
        trophyDic = new Dictionary<string, LeaderBoardTrophyItem>();
        // The layout is built once for the mode current at the first show. Later show calls with
        // another mode reuse this tree and only reposition users and refresh trophies.
        if (curMode == 0)
        {
            buildTree();

        }
        else
        {
            buildTreeLevel();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Destroys every tracked object, treeRoot included, and resets the user dictionary; tree and
    /// trophyDic are left as they are.
    /// </summary>
    void cleanAll()
    {
        if (AllObjects != null)
        {
            foreach (RectTransform rect in AllObjects)
            {
                Destroy(rect.gameObject);
            }

            AllObjects.RemoveRange(0, AllObjects.Count);
            userUIList = new Dictionary<string, GameObject>();
        }
    }

    /// <summary>
    /// Builds the gold-mode tree from bottom to top, one body and one trophy per inner goldList
    /// entry, then the top piece, and finally starts placing users.
    /// </summary>
    void buildTree()
    {
        // Trophy unlocking uses goldMax, while avatar placement in showList uses the current gold.
        int currentGoldLevel = getGoldLevel(UserData.instance.goldMax);
        float constrx = -550;

        AllObjects = new List<RectTransform>();
        RectTransform root = treeRoot.GetComponent<RectTransform>();
        // trophy_0 is registered in trophyDic but not in AllObjects, so scroll culling never
        // activates it.
        root.name = "body_0";
        GameObject trophyroot = Instantiate(pf_TrophyItem);
        trophyroot.name = "trophy_0";
        trophyroot.transform.SetParent(container_Tree.transform, false);
        trophyroot.SetActive(false);
        RectTransform rect = trophyroot.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(constrx, root.anchoredPosition.y + gap_y);
        LeaderBoardTrophyItem control = trophyroot.GetComponent<LeaderBoardTrophyItem>();
        tree.Add(root);
        trophyDic.Add(trophyroot.name, control);
        AllObjects.Add(root);
        int goldListLen = goldList.Length;

        // For the 21-entry goldList this runs i = 1..19, creating 19 bodies and 19 trophies.
        for (int i = 1; i < goldListLen - 1; i++)
        {
            //create tree body
            GameObject body = Instantiate(pf_treeBody);
            body.transform.SetParent(container_Tree.transform, false);
            RectTransform bodyrect = body.GetComponent<RectTransform>();
            bodyrect.anchoredPosition = new Vector2(bodybegin_x, bodybegin_y + (i - 1) * (bodygap_y));
            tree.Add(bodyrect);
            AllObjects.Add(bodyrect);

            body.name = "body_" + i;

            //create trophy
            GameObject trophyitemi = Instantiate(pf_TrophyItem);
            trophyitemi.SetActive(false);
            trophyitemi.transform.SetParent(container_Tree.transform, false);
            RectTransform trophyitemirect = trophyitemi.GetComponent<RectTransform>();
            trophyitemirect.anchoredPosition = new Vector2(constrx, bodyrect.anchoredPosition.y + gap_y);
            LeaderBoardTrophyItem controli = trophyitemi.GetComponent<LeaderBoardTrophyItem>();
            if (currentGoldLevel < i)
            {
                controli.goBtnCollect.SetActive(false);
            }
            if (UserData.instance.isGetThisTrophy(i))
            {
                controli.goBtnCollect.SetActive(false);
            }
            controli.init(i, goldList[i], 1);

            AllObjects.Add(trophyitemirect);
            trophyitemi.name = "trophy_" + i;

            trophyDic.Add(trophyitemi.name, controli);
        }

        //build top
        int len = goldListLen - 1;
        GameObject treetop = Instantiate(pf_treeTop);
        treetop.transform.SetParent(container_Tree.transform, false);
        RectTransform treetoprect = treetop.GetComponent<RectTransform>();
        // The top piece takes the slot after the last body; with len = 20 its y is 611 + 19*429 +
        // 9 = 8771.
        treetoprect.anchoredPosition = new Vector2(bodybegin_x + 18, bodybegin_y + (len - 1) * (bodygap_y) + 9);
        tree.Add(treetoprect);
        AllObjects.Add(treetoprect);

        // isInit is set before showList starts, so OnScrollMove can cull objects while avatars are
        // still being added.
        isInit = true;

        showUser();
    }

    /// <summary>
    /// Level-mode version of buildTree. It also sizes the scroll content, creates bodies and the
    /// top piece inactive until culling reveals them, and starts the fade on locked trophies.
    /// </summary>
    void buildTreeLevel()
    {
        int currentLevel = getLvlLevel(UserData.instance.level);
        float constrx = -550;

        AllObjects = new List<RectTransform>();

        RectTransform root = treeRoot.GetComponent<RectTransform>();
        root.name = "body_0";
        GameObject trophyroot = Instantiate(pf_TrophyItem);
        trophyroot.name = "trophy_0";
        trophyroot.transform.SetParent(container_Tree.transform, false);
        trophyroot.SetActive(false);
        RectTransform rect = trophyroot.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(constrx, root.anchoredPosition.y + gap_y);
        LeaderBoardTrophyItem control = trophyroot.GetComponent<LeaderBoardTrophyItem>();
        tree.Add(root);
        trophyDic.Add(trophyroot.name, control);
        AllObjects.Add(root);
        int goldListLen = LevelList.Length;
        // Content height is one body gap per threshold: 22 * 429 = 9438.
        scrollContainer.sizeDelta = new Vector2(scrollContainer.sizeDelta.x, goldListLen * bodygap_y);
        for (int i = 1; i < goldListLen - 1; i++)
        {
            //create tree body
            GameObject body = Instantiate(pf_treeBody);
            body.SetActive(false);
            body.transform.SetParent(container_Tree.transform, false);
            RectTransform bodyrect = body.GetComponent<RectTransform>();
            bodyrect.anchoredPosition = new Vector2(bodybegin_x, bodybegin_y + (i - 1) * (bodygap_y));
            tree.Add(bodyrect);
            AllObjects.Add(bodyrect);

            body.name = "body_" + i;

            //create trophy
            GameObject trophyitemi = Instantiate(pf_TrophyItem);
            trophyitemi.SetActive(false);
            trophyitemi.transform.SetParent(container_Tree.transform, false);
            RectTransform trophyitemirect = trophyitemi.GetComponent<RectTransform>();
            trophyitemirect.anchoredPosition = new Vector2(constrx, bodyrect.anchoredPosition.y + gap_y);
            LeaderBoardTrophyItem controli = trophyitemi.GetComponent<LeaderBoardTrophyItem>();
            if (currentLevel < i)
            {
                controli.goBtnCollect.SetActive(false);
                // Plays the fade for trophies above the player's level band.
                controli.twAlpha.PlayForward();
            }
            if (UserData.instance.isGetThisTrophy(i))
            {
                controli.goBtnCollect.SetActive(false);
            }
            controli.init(i, LevelList[i], 1);

            AllObjects.Add(trophyitemirect);
            trophyitemi.name = "trophy_" + i;

            trophyDic.Add(trophyitemi.name, controli);
        }

        //build top
        int len = goldListLen - 1;
        GameObject treetop = Instantiate(pf_treeTop);
        treetop.SetActive(false);
        treetop.transform.SetParent(container_Tree.transform, false);
        RectTransform treetoprect = treetop.GetComponent<RectTransform>();
        // With len = 21 the top piece sits at y = 611 + 20*429 = 9191, shifted 40.6 to the right.
        treetoprect.anchoredPosition = new Vector2(bodybegin_x + 40.6f, bodybegin_y + (len - 1) * (bodygap_y));
        tree.Add(treetoprect);
        AllObjects.Add(treetoprect);

        isInit = true;

        showUser();
    }

    void getLeaderBoardUserList()
    {
    }

    void responseLeaderBoardUserList()
    {
    }

    void initList()
    {
        if (Zalo.IsZaloUserValid())
        {
            List<SNSFriendInfoDetail> neighborList = SNSFriendInfo.instance.NeighborList;
            if (neighborList != null)
            {
            }
        }
    }

    void sortListByGold()
    {
    }

    /// <summary>
    /// Removes each avatar from AllObjects before destroying it, so later culling passes do not
    /// reach destroyed objects.
    /// </summary>
    void cleanUser()
    {
        if (userUIList != null)
        {
            foreach (KeyValuePair<string, GameObject> item in userUIList)
            {
                AllObjects.Remove(item.Value.GetComponent<RectTransform>());
                Destroy(item.Value);
            }

            userUIList = new Dictionary<string, GameObject>();
        }
    }

    /// <summary>
    /// Only deactivates the panel; the built tree and avatars stay for the next show.
    /// </summary>
    public void hide()
    {
        content.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns without storing the mode when trophy quest data is not loaded yet.
    /// </summary>
    public void show(int mode)
    {
        if (!UserData.instance.isLoadedTrophyQuest)
        {
            return;
        }
        curMode = mode;
        content.gameObject.SetActive(true);
        if (!isInit)
        {
            init();
        }
        else
        {
            showUser();
        }
    }

    /// <summary>
    /// showList is a coroutine, so avatars appear over several frames rather than in one call.
    /// </summary>
    void showUser()
    {
        StartCoroutine(showList());
    }

    /// <summary>
    /// iTween calls this by name as its onupdate callback in goToMainUser, so renaming it stops the
    /// scroll animation.
    /// </summary>
    void updateScrollView(float newValue)
    {
        scrollContainer.anchoredPosition = new Vector2(scrollContainer.anchoredPosition.x, newValue);
    }

    /// <summary>
    /// Walks rank slots 0..2 and picks the first slot that is empty (level 0) or that this entry
    /// beats. An entry beats a slot with a higher level, or with an equal level and more exp. For
    /// example, with ranks [30, 20, empty], level 25 takes slot 1: slot 2's frame is reset, slot
    /// 1's frame moves down as "friend_top_3", and the new frame gets "friend_top_2".
    /// </summary>
    void UpdateTopLevels(GameObject gameObj, int level, long exp)
    {
        LeaderBoardUserItem item = gameObj.GetComponent<LeaderBoardUserItem>();
        int newPos = -1;
        for (int i = 0; i < 3; ++i)
        {
            if (topLevels[i] > 0)
            {
                if (level >= topLevels[i])
                {
                    // An avatar that already holds this slot's frame leaves the ranking unchanged.
                    if (item.imgFrame == frameTops[i])
                    {
                        return;
                    }
                    if (level > topLevels[i] || exp > topLevelEXP[i])
                    {
                        newPos = i;
                        break;
                    }
                }
            }
            else
            {
                newPos = i;
                break;
            }
        }
        // Frames and values shift down from the lowest slot upward, so nothing is overwritten
        // before it is copied.
        if (newPos >= 0 && item != null)
        {
            if (newPos == 0)
            {
                if (frameTops[2] != null)
                {
                    unloadTop(ref frameTops[2]);
                }
                if (frameTops[1] != null)
                {
                    loadTop(ref frameTops[1], 3);
                    frameTops[2] = frameTops[1];
                }
                if (frameTops[0] != null)
                {
                    loadTop(ref frameTops[0], 2);
                    frameTops[1] = frameTops[0];
                }
            }
            else if (newPos == 1)
            {
                if (frameTops[2] != null)
                {
                    unloadTop(ref frameTops[2]);
                }
                if (frameTops[1] != null)
                {
                    loadTop(ref frameTops[1], 3);
                    frameTops[2] = frameTops[1];
                }
            }
            else if (newPos == 2)
            {
                if (frameTops[2] != null)
                {
                    unloadTop(ref frameTops[2]);
                }
            }
            frameTops[newPos] = item.imgFrame;
            loadTop(ref frameTops[newPos], newPos + 1);
            if (newPos == 0)
            {
                topLevels[2] = topLevels[1];
                topLevelEXP[2] = topLevelEXP[1];
                topLevels[1] = topLevels[0];
                topLevelEXP[1] = topLevelEXP[0];
                topLevels[0] = level;
                topLevelEXP[0] = exp;
            }
            else if (newPos == 1)
            {
                topLevels[2] = topLevels[1];
                topLevelEXP[2] = topLevelEXP[1];
                topLevels[1] = level;
                topLevelEXP[1] = exp;
            }
            else if (newPos == 2)
            {
                topLevels[2] = level;
                topLevelEXP[2] = exp;
            }
        }
    }

    /// <summary>
    /// Rank frame images by slot, index 0 being first place; a null entry means the slot is empty.
    /// </summary>
    UnityEngine.UI.Image[] frameTops;

    void unloadTop(ref UnityEngine.UI.Image img)
    {
        if (img != null)
        {
            // Puts back the plain selected frame on an avatar that has dropped out of the top
            // three.
            img.sprite = ResourceManager.getSprite("avatarFrameSelected");
            img.type = UnityEngine.UI.Image.Type.Simple;
            img.SetNativeSize();
        }
    }

    void loadTop(ref UnityEngine.UI.Image img, int position)
    {
        if (img != null)
        {
            // position is 1 to 3 and selects the sprite "friend_top_1" to "friend_top_3".
            img.sprite = ResourceManager.getSprite("friend_top_" + position);
            img.type = UnityEngine.UI.Image.Type.Simple;
            img.SetNativeSize();
        }
    }

    /// <summary>
    /// A level of 0 marks an empty slot. These values are reset only in Start, so rankings carry
    /// over between showList passes.
    /// </summary>
    int[] topLevels;
    long[] topLevelEXP;

    void ResetTopLevels()
    {
        frameTops = new UnityEngine.UI.Image[3];
        topLevels = new int[3];
        topLevelEXP = new long[3];
    }

    /// <summary>
    /// Places or repositions the player, scrolls to the player, adds or moves each friend with a
    /// short wait per friend, then refreshes trophy button and fade states for the current mode.
    /// </summary>
    IEnumerator showList()
    {
        Vector3 pos = Vector3.zero;
        // On later passes the existing player avatar is only moved and its avatar refreshed.
        if (userUIList.ContainsKey("mainUser"))
        {
            if (curMode == 0)
            {
                pos = getPositionIntree(UserData.instance.gold);
            }
            else
            {
                pos = getPositionIntreeLevel(UserData.instance.level, UserData.instance.exp);
            }
            userUIList["mainUser"].transform.position = pos;
            goToMainUser();
            LeaderBoardUserItem control = userUIList["mainUser"].GetComponent<LeaderBoardUserItem>();

            control.refeshAvatar(true);
        }
        else
        {
            GameObject item = null;
            // Each new avatar randomly uses the left- or right-facing prefab.
            if (Random.Range(0, 2) == 1)
            {
                item = Instantiate(prefab_UserItemRight);
            }
            else
            {
                item = Instantiate(prefab_UserItemLeft);
            }
            // New avatars start inactive and show up once an OnScrollMove pass finds them inside
            // the view.
            item.SetActive(false);
            item.name = "mainUser";
            item.transform.SetParent(container_user.transform, false);
            if (curMode == 0)
            {
                pos = (userPos = getPositionIntree(UserData.instance.gold));
            }
            else
            {
                pos = getPositionIntreeLevel(UserData.instance.level, UserData.instance.exp);
            }
            item.transform.position = (userPos = pos);
            LeaderBoardUserItem control = item.GetComponent<LeaderBoardUserItem>();

            control.refeshAvatar(true);
            userUIList.Add(item.name, item);
            AllObjects.Add(item.GetComponent<RectTransform>());

            goToMainUser();
        }

        // Ranks the player on every pass; the early return in UpdateTopLevels stops a frame the
        // player already holds from being awarded twice.
        UpdateTopLevels(userUIList["mainUser"], UserData.instance.level, UserData.instance.exp);

        if (Zalo.IsZaloUserValid() || FBManager.IsFacebookUserValid())
        {
            List<SNSFriendInfoDetail> neighborList = SNSFriendInfo.instance.NeighborList;
            if (neighborList != null)
            {
                foreach (SNSFriendInfoDetail item in neighborList)
                {
                    if (item.userGameInfo != null)
                    {
                        // A friend who already has an avatar is only repositioned and is not
                        // ranked again.
                        if (userUIList.ContainsKey(item.userGameInfo.UserId))
                        {
                            if (curMode == 0)
                            {
                                pos = getPositionIntree(item.userGameInfo.Gold);
                            }
                            else
                            {
                                pos = getPositionIntreeLevel(item.userGameInfo.Level, item.userGameInfo.Exp);
                            }
                            userUIList[item.userGameInfo.UserId].transform.position = pos;
                        }
                        else
                        {
                            GameObject itemFriend = null;
                            if (Random.Range(0, 2) == 1)
                            {
                                itemFriend = Instantiate(prefab_UserItemRight);
                            }
                            else
                            {
                                itemFriend = Instantiate(prefab_UserItemLeft);
                            }
                            itemFriend.SetActive(false);
                            itemFriend.transform.SetParent(container_user.transform, false);
                            if (curMode == 0)
                            {
                                pos = getPositionIntree(item.userGameInfo.Gold);
                            }
                            else
                            {
                                pos = getPositionIntreeLevel(item.userGameInfo.Level, item.userGameInfo.Exp);
                            }
                            itemFriend.transform.position = pos;
                            itemFriend.name = item.userGameInfo.UserId;

                            LeaderBoardUserItem control = itemFriend.GetComponent<LeaderBoardUserItem>();
                            control.init(item, false);
                            userUIList.Add(item.userGameInfo.UserId, itemFriend);
                            UpdateTopLevels(itemFriend, item.userGameInfo.Level, item.userGameInfo.Exp);
                            AllObjects.Add(itemFriend.GetComponent<RectTransform>());
                        }
                        // Waits 0.05 s after each friend with game info, so 20 friends take about
                        // one second to appear.
                        yield return new WaitForSeconds(0.05f);
                    }
                }
            }
        }
        if (userUIList.ContainsKey(("mainUser")))
        {
            // A large index moves the player avatar to the last sibling, so it draws above the
            // friends.
            userUIList["mainUser"].transform.SetSiblingIndex(9999);
        }
        isShowUser = true;
        // Reached trophies get their collect button and reverse the fade, unreached ones fade, and
        // claimed ones lose the button.
        if (curMode == 0)
        {
            int level = getGoldLevel(UserData.instance.goldMax);

            int len = goldList.Length;
            for (int i = 1; i < len - 1; i++)
            {
                // Looks up every key from trophy_1 to trophy_(Length-2) directly, so each of those
                // trophies must exist in trophyDic.
                LeaderBoardTrophyItem item = trophyDic["trophy_" + i].gameObject.GetComponent<LeaderBoardTrophyItem>();
                if (level >= i)
                {
                    if (trophyDic.ContainsKey("trophy_" + i))
                    {
                        item.goBtnCollect.SetActive(true);
                        item.twAlpha.PlayReverse();
                    }
                }
                else
                {
                    item.twAlpha.PlayForward();
                }
                if (UserData.instance.isGetThisTrophy(i))
                {
                    item.goBtnCollect.SetActive(false);
                }
            }
        }
        else
        {
            int level = getLvlLevel(UserData.instance.level);

            int len = LevelList.Length;
            for (int i = 1; i < len - 1; i++)
            {
                // Skips indices with no trophy, for example trophy_20 when the tree was built in
                // gold mode with only 19 trophies.
                if (!trophyDic.ContainsKey("trophy_" + i))
                {
                    continue;
                }
                LeaderBoardTrophyItem item = trophyDic["trophy_" + i].gameObject.GetComponent<LeaderBoardTrophyItem>();
                if (level >= i)
                {
                    if (trophyDic.ContainsKey("trophy_" + i))
                    {
                        item.goBtnCollect.SetActive(true);
                        item.twAlpha.PlayReverse();
                    }
                }
                else
                {
                    // Rewinds the tween first so the fade plays again on every refresh.
                    item.twAlpha.ResetToBeginning();
                    item.twAlpha.PlayForward();
                }
                if (UserData.instance.isGetThisTrophy(i))
                {
                    item.goBtnCollect.SetActive(false);
                }
            }
        }

        yield return new WaitForSeconds(0.05f);
    }

    /// <summary>
    /// Shows an object only when at least one of its world corners falls inside the scroll view's
    /// world rectangle. All results are gathered in a first pass and applied in a second.
    /// </summary>
    public void OnScrollMove()
    {
        if (isInit)
        {
            Vector3[] corners = new Vector3[4];
            scrollView.GetWorldCorners(corners);
            // GetWorldCorners fills the bottom-left corner at index 0 and the top-right at index
            // 2.
            Rect containerWC = new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
            List<bool> sizeList = new List<bool>();
            RectTransform rect = null;
            for (int i = 0; i < AllObjects.Count; i++)
            {
                rect = AllObjects[i];
                rect.GetWorldCorners(corners);
                bool isIn = false;
                foreach (Vector3 pos in corners)
                {
                    Vector2 pos2d = new Vector2(pos.x, pos.y);
                    if (containerWC.Contains(pos2d))
                    {
                        isIn = true;
                        break;
                    }
                }
                sizeList.Add(isIn);
            }
            for (int i = 0; i < AllObjects.Count; i++)
            {
                rect = AllObjects[i];
                rect.gameObject.SetActive(sizeList[i]);
            }
        }
    }

    /// <summary>
    /// Converts gold into a world point: it finds the threshold band, takes the fraction of the way
    /// through that band, and places the point along the TreeBot to TreeMid to TreeTop path of that
    /// band's body.
    /// </summary>
    Vector3 getPositionIntree(long gold)
    {
        int level = getGoldLevel(gold);
        float backupPercent = 0f;
        long from, to, gap;
        if (level == 0)
        {
            // Below the first real threshold the band is 100..1000, so a gold of 550 gives a
            // fraction of 0.5.
            from = 100;
            to = goldList[1];
            gap = to - from;
            backupPercent = (float)(gold - from) / gap;
        }
        else
        {
            // Example: gold 7500 is level 2, band 5000..10000, fraction 0.5, body index 4, which
            // is body_3.
            from = goldList[level];

            if (level + 1 < goldList.Length)
            {
                to = goldList[level + 1];
            }
            else
            {
                to = goldList[level];
            }
            gap = to - from;
            backupPercent = (float)(gold - from) / gap;
        }
        // Level+2 skips the two root entries in tree; past the last body the lookup clamps to the
        // top piece.
        RectTransform body = getBodyByGoldLevel(level + 2);
        // Every body prefab, and the top prefab, needs children named TreeBot, TreeMid and
        // TreeTop, or these lookups fail.
        Transform bot = body.transform.FindChild("TreeBot").transform, mid = body.transform.FindChild("TreeMid").transform, top = body.transform.FindChild("TreeTop").transform;
        float disMid = Vector3.Distance(bot.position, mid.position), disTop = Vector3.Distance(top.position, mid.position), finalDis = disTop + disMid;
        float percent = backupPercent * finalDis;
        // When the scaled distance is still within the lower segment, the point is the fraction
        // applied to the bot-to-mid vector.
        if (percent <= disMid)
        {
            return (bot.position + (((mid.position - bot.position) * (backupPercent))));
        }
        else
        {
            percent -= disMid;
            backupPercent = (percent) / finalDis;
            return (mid.position + (((top.position - mid.position) * (backupPercent))));
        }
    }

    /// <summary>
    /// Level-mode version of getPositionIntree. Example: level 45 is band 4 (40..50) with fraction
    /// 0.5, so body index 6, which is body_5.
    /// </summary>
    Vector3 getPositionIntreeLevel(int level, long exp)
    {
        int level2 = getLvlLevel(level);
        float backupPercent = 0f;
        long from, to, gap;
        if (level2 == 0)
        {
            from = 0;
            to = LevelList[1];
            gap = to - from;
            backupPercent = (float)(level - from) / gap;
        }
        else
        {
            from = LevelList[level2];

            if (level2 + 1 < LevelList.Length)
            {
                to = LevelList[level2 + 1];
            }
            else
            {
                to = LevelList[level2];
            }
            gap = to - from;
            backupPercent = (float)(level - from) / gap;
        }
        RectTransform body = getBodyByLvlLevel(level2 + 2);
        Transform bot = body.transform.FindChild("TreeBot").transform, mid = body.transform.FindChild("TreeMid").transform, top = body.transform.FindChild("TreeTop").transform;
        float disMid = Vector3.Distance(bot.position, mid.position), disTop = Vector3.Distance(top.position, mid.position), finalDis = disTop + disMid;
        float percent = backupPercent * finalDis;
        if (percent <= disMid)
        {
            return (bot.position + (((mid.position - bot.position) * (backupPercent))));
        }
        else
        {
            percent -= disMid;
            backupPercent = (percent) / finalDis;
            return (mid.position + (((top.position - mid.position) * (backupPercent))));
        }
    }

    /// <summary>
    /// Returns the index of the last goldList entry not above gold. Values below the first entry
    /// give 0, and values at or above the last entry give Length-1. Example: 7500 gives 2, and 1000
    /// gives 1.
    /// </summary>
    int getGoldLevel(long gold)
    {
        for (int i = 0; i < goldList.Length; i++)
        {
            long b = goldList[i];

            if (i == 0 && gold < b)
            {
                return 0;
            }
            if (gold < b)
            {
                return i - 1;
            }
        }
        return goldList.Length - 1;
    }

    /// <summary>
    /// Out-of-range indices fall back to the last tree entry, which is the top piece.
    /// </summary>
    RectTransform getBodyByGoldLevel(int goldLevel)
    {
        if (goldLevel < tree.Count)
            return tree[goldLevel];
        return tree[tree.Count - 1];
    }
    //level

    public static int getLvlLevel(int level)
    {
        for (int i = 0; i < LevelList.Length; i++)
        {
            long b = LevelList[i];

            if (i == 0 && level < b)
            {
                return 0;
            }
            if (level < b)
            {
                return i - 1;
            }
        }
        return LevelList.Length - 1;
    }

    /// <summary>
    /// Clamps the same way as getBodyByGoldLevel.
    /// </summary>
    RectTransform getBodyByLvlLevel(int lvlLevel)
    {
        if (lvlLevel < tree.Count)
            return tree[lvlLevel];
        return tree[tree.Count - 1];
    }



    /// <summary>
    /// Start and end of the scroll tween in goToMainUser.
    /// </summary>
    float from = 0;
    float to = 0;
    void goToMainUser()
    {
        from = scrollContainer.anchoredPosition.y;
        // Scrolls so the player's anchored y ends half a view height up. For example, an avatar at
        // y 2000 in a view 1000 tall gives -1500.
        to = -(userUIList["mainUser"].GetComponent<RectTransform>().anchoredPosition.y - scrollView.rect.height / 2f);
        // A positive target, such as an avatar at y 300 with a view 1000 tall, is clamped to 0.
        if (to > 0)
        {
            to = 0;
        }
        // One-second easeOutQuad tween that moves the content through updateScrollView each frame.
        iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", to, "time", 1, "onupdatetarget", gameObject, "onupdate", "updateScrollView", "easetype", iTween.EaseType.easeOutQuad));
    }

    /// <summary>
    /// Spawns the received bonus items at the claimed trophy's image, then hides its collect
    /// button.
    /// </summary>
    public void callBackFarmGetTrophy(Farm.ResponseTrophyBonus response)
    {
        List<Farm.MsgItem> received = response.ReceivedBonus;
        Global.SpamItem.SpamObject(received, cur_TrophySendGet.imgTrophy.transform.position, null);
        cur_TrophySendGet.goBtnCollect.SetActive(false);
    }
}

/// <summary>
/// Shows a trophy hint while the pointer is down on this item; only OnPointerExit clears isDown and
/// hides the hint.
/// </summary>
public class LeaderBoardHintItem : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IEventSystemHandler, UnityEngine.EventSystems.IPointerExitHandler
{
    public LeaderBoardTrophyItem trophyItem;
    private bool isDown = false;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isDown)
        {
            // Calls show again every frame while held, so the hint follows the item's current
            // position.
            Global.leaderboardHintControl.show(trophyItem.trophyID, this.transform.position);
        }
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData dataName)
    {
        isDown = true;
        Global.leaderboardHintControl.show(trophyItem.trophyID, this.transform.position);
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData dataName)
    {
        isDown = false;
        Global.leaderboardHintControl.hide();
    }
}
