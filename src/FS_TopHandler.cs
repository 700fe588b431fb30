/*
 * Drives the top bar's gold, diamond, level and experience display from UserData.
 * onChangeProperties runs on start, on enable and on each UserData change event, copying current
 * values and refreshing each counter. Gold and diamond tween from the drawn value to the new one,
 * while experience redraws the level bar at once. A syncing refresh schedules a re-read from
 * UserData a second later, and the experience callback can advance the level.
 */
using Farm;
using UnityEngine;
using UnityEngine.UI;
using DecorationSpace;
using SmartLocalization;
using PAH.DMS;

public class FS_TopHandler : MonoBehaviour {
    public GameObject prefab_propertyChange;
    public GameObject goGold;
    public GameObject goDiamond;
    public GameObject goExp;
    public Text txtGold;
    public Text txtDiamond;
    public Text txtLevel;
    public Image levelBar;
    public GameObject container;

    /// <summary>
    /// cur* hold the value drawn now, target* the value the last refresh aimed at, and the
    /// capitalised fields the newest value from UserData or callers.
    /// </summary>
    long curGold = 0;
    long curDiamond = 0;
    long curExp = 0;
    long targetGold = 0;
    long targetDiamond = 0;
    long targetExp = 0;
    long Gold;
    long Diamond;
    long Exp;
    long ExpNext;

    void Start() {
        UserData.instance.onChangeProperties += onChangeProperties;
        onChangeProperties(false);
        tweenOnUpdateCallBack_Exp(UserData.instance.exp);
    }

    void Update() {
    }

    /// <summary>
    /// Outside a friend's garden both branches show and reload the bar; inside one, the bar is
    /// hidden.
    /// </summary>
    public void Reload(bool isInFriendGarden, bool isInDogFeed = false) {
        if (!isInFriendGarden) {
            if (isInDogFeed) {
                container.SetActive(true);
                onChangeProperties(false);
                return;
            }
            container.SetActive(true);
            onChangeProperties(false);
        }
        else {
            container.SetActive(false);
        }
    }

    #region gold
    public void setDisplayGold(long value) {
        Gold = value;
        resfeshGold();
    }

    /// <summary>
    /// Adds a delta instead of replacing the value; the one-second sync then restores the UserData
    /// gold.
    /// </summary>
    public void updateDisplayGold(long value) {
        Gold += value;
        resfeshGold();
    }

    void resfeshGold(bool isSync = true) {
        // Change is measured against the last target while the tween starts from curGold. A change
        // of exactly 1 gets zero duration, so +1 appears at once, while +250 eases over one
        // second. Because targetGold starts at 0, the first refresh counts up from zero.
        long change = Gold - targetGold;
        targetGold = Gold;
        if (change != 0) {
            iTween.ValueTo(gameObject, iTween.Hash("from", (float)curGold, "to", (float)targetGold, "time", change == 1?0f: 1f, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack_Gold", "easetype", iTween.EaseType.easeOutQuad));

            goGold.GetComponent<Animation>().Play();
        }
        // Restarting the Invoke means only the last of several quick refreshes re-reads UserData;
        // refeshGold passes false, so its re-read schedules nothing further.
        if (isSync) {
            CancelInvoke("refeshGold");
            Invoke("refeshGold", 1f);
        }
    }
    #endregion

    #region diamond
    public void setDisplayDiamond(long value) {
        Diamond = value;
        resfeshDiamond();
    }

    public void updateDisplayDiamond(long value) {
        Diamond += value;
        resfeshDiamond();
    }

    void resfeshDiamond(bool isSync = true) {
        long change = Diamond - targetDiamond;
        targetDiamond = Diamond;
        if (change != 0) {
            iTween.ValueTo(gameObject, iTween.Hash("from", (float)curDiamond, "to", (float)targetDiamond, "time", (change == 1) ? 0f : 1f, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack_Diamond", "easetype", iTween.EaseType.easeOutQuad));

            goDiamond.GetComponent<Animation>().Play();

            // A drop, for example from 500 to 450, spawns the change popup at the diamond icon
            // with the text -50.
            if (change < 0) {
                GameObject obj = Instantiate(prefab_propertyChange) as GameObject;
                obj.transform.SetParent(goDiamond.transform.parent, false);
                obj.transform.position = goDiamond.transform.position;
                obj.transform.localScale = Vector3.one;
                Text text = obj.GetComponentInChildren<Text>();
                if (text != null) {
                    text.text = change.ToString();
                }
            }
        }
        if (isSync) {
            CancelInvoke("refreshDiamond");
            Invoke("refreshDiamond", 1f);
        }
    }
    #endregion

    #region exp
    public void setDisplayExp(int value) {
        Exp = value;
        resfeshExp();
    }

    public void updateDisplayExp(long value) {
        Exp += value;
        resfeshExp();      
    }

    /// <summary>
    /// targetExp is reset to the drawn value so the change is measured from what is shown; a
    /// positive value replaces Exp, while zero or below keeps it.
    /// </summary>
    public void refreshExp() {
        targetExp = curExp;
        resfeshExp(true, UserData.instance.exp - PetInfo.s_userExpOutSide);
    }

    void resfeshExp(bool isSync = true, long value = -1) {
        if (value > 0) {
            Exp = value;
        }
        long change = Exp - targetExp;
        targetExp = Exp;
        if (change != 0) {
            // Experience is not tweened: the drawn value jumps to the target and the bar is
            // redrawn straight away.
            curExp = targetExp;
            tweenOnUpdateCallBack_Exp(curExp);
            goExp.GetComponent<Animation>().Play();

            if (change < 0) {
                GameObject obj = Instantiate(prefab_propertyChange) as GameObject;
                obj.transform.SetParent(goExp.transform.parent, false);
                obj.transform.position = goExp.transform.position;
                obj.transform.localScale = Vector3.one;
            }
        }
        if (isSync) {
            CancelInvoke("refeshExp");
            Invoke("refeshExp", 1f);
        }
    }
    #endregion

    public void onChangeProperties(bool change = false) {
        // Inactive objects skip the refresh; OnEnable calls this again so values catch up when the
        // bar reappears.
        if (!gameObject.activeInHierarchy)
            return;

        Gold = UserData.instance.gold;
        // Shown experience is the user's experience minus PetInfo.s_userExpOutSide, as in the sync
        // methods below.
        Exp = UserData.instance.exp - PetInfo.s_userExpOutSide;
        ExpNext = UserData.instance.expNext;
        Diamond = UserData.instance.diamond;
        resfeshGold();
        resfeshDiamond();
        resfeshExp();
    }

    public void refeshGold() {
        Gold = UserData.instance.gold;
        resfeshGold(false);
    }

    public void refeshExp() {
        Exp = UserData.instance.exp - PetInfo.s_userExpOutSide;
        resfeshExp(false);
    }

    public void refreshDiamond() {
        Diamond = UserData.instance.diamond;
        resfeshDiamond(false);
    }

    #region tween callBacks
    void tweenOnUpdateCallBack_Gold(float newValue) {
        curGold = (long)newValue;
        txtGold.text = Utils.convertNumberINHUDToStringWithCommas(curGold);
    }
    void tweenOnUpdateCallBack_Diamond(float newValue) {
        curDiamond = (long)newValue;
        txtDiamond.text = Utils.convertNumberINHUDToStringWithCommas(curDiamond);
    }

    public void tweenOnUpdateCallBack_Exp(long newValue) {
        txtLevel.text = UserData.instance.levelReceive.ToString();

        // The bar fraction is curExp over ExpNext clamped to 0..1; for example 30 of 120 gives a
        // scale of 0.25.
        float newBarValue = (float)curExp / ExpNext;
        if (newBarValue > 1) {
            newBarValue = 1;
        }
        if (newBarValue < 0) {
            newBarValue = 0;
        }
        // While level is ahead of levelReceive the bar stays full, and level-up is shown unless
        // already open or locked by the tutorial.
        if (UserData.instance.level > UserData.instance.levelReceive) {
            newBarValue = 1;
            if (!LevelUpControl.isShow && !TutorialManager.s_isLockLevelUp) {
                UserData.instance.ShowLevelUp();
            }
        }
        else if (newBarValue >= 1) {
            // Otherwise a full bar consumes the requirement level by level: with exp 130 and
            // expNext 100, level rises by one, exp becomes 30 and expNext takes the new level's
            // ExpNextLevel, repeating while exp still covers it.
            while (UserData.instance.exp >= UserData.instance.expNext) {
                UserData.instance.level += 1;
                Farm.MsgLevelConst levelInfo = UserData.instance.getLevelInfo(UserData.instance.level);
                UserData.instance.exp = UserData.instance.exp - UserData.instance.expNext;
                UserData.instance.expNext = levelInfo.ExpNextLevel;
                ExpNext = levelInfo.ExpNextLevel;
            }
            if (!TutorialManager.s_isLockLevelUp) {
                UserData.instance.ShowLevelUp();
            }
        }

        levelBar.transform.localScale = new Vector3(newBarValue, 1.0f, 1.0f);
    }
    #endregion

    public void levelUp() {
        // The label shows levelReceive while a level is still pending, otherwise the actual level.
        if (UserData.instance.level > UserData.instance.levelReceive) {
            txtLevel.text = UserData.instance.levelReceive.ToString();
        }
        else {
            txtLevel.text = UserData.instance.level.ToString();
        }

        curExp = 0;
        this.onChangeProperties(false);
        // Set after the reload so the bar ends empty even if the reload redrew it.
        levelBar.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
    }

    public void HideDiamond() {
        goDiamond.SetActive(false);
    }

    public void ShowDiamond() {
        goDiamond.SetActive(true);
    }

    public void onComboPotHint() {
        ComboHintControl.instance.Show();
    }

    public void onBuyGoldBtn() {
        // Buy buttons do nothing during a tutorial or while the event-collect or lucky panel is
        // showing.
        if (TutorialManager.IsInTutorial()) {
            return;
        }
        if (UIEventCollectManager.instance.isEventCollectShow) {
            return;
        }
        if (UIEventCollectManager.instance.isShowLucky) {
            return;
        }
        
    }

    public void onBuyDiamondBtn() {
        if (TutorialManager.IsInTutorial()) {
            return;
        }
        if (UIEventCollectManager.instance.isEventCollectShow) {
            return;
        }
        if (UIEventCollectManager.instance.isShowLucky) {
            return;
        }

        DMSManager.instance.Show();
    }

    void OnEnable() {
        onChangeProperties(false);
    }
}
