/*
 * Drives the HUD displays for gold, diamonds, experience and pet happiness. It subscribes to
 * UserData.onChangeProperties and copies the latest values into Gold, Diamond, Exp and Happy. Each
 * resfesh method diffs against the last target, animates or redraws the display, and schedules a
 * by-name resync one second later that rereads UserData once. Three values are kept per stat: the
 * latest value, the target last drawn toward and the value shown. The experience callback also
 * applies level-ups to UserData and opens the level-up popup.
 */
using UnityEngine;
using Facebook.MiniJSON;
using Farm;
using UnityEngine.UI;

public class PropertyController : MonoBehaviour
{
    public GameObject prefab_propertyChange;
    public GameObject goGold;
    public GameObject goDiamond;
    public GameObject goExp;
    public GameObject goHappyExp;
	
	public GameObject comboIcon;
    public Text txtGold;
    public Text txtDiamond;
    public Text txtLevel;
    public Text txtHappy;
    public Image levelBar;
    public Image happyBar;
	
	public GameObject container;
    /// <summary>
    /// Values currently on screen: the tween callbacks write curGold and curDiamond, and resfeshExp
    /// writes curExp.
    /// </summary>
    private long curGold;
    private long curDiamond;
    private long curExp;

    /// <summary>
    /// The last value each display was sent toward; the next refresh diffs against it.
    /// </summary>
    private long targetGold;
    private long targetDiamond;
    private long targetExp;
    private long targetHappy;

    /// <summary>
    /// Latest values, taken from UserData or adjusted by the set and update methods; Exp and Happy
    /// have the outside pet amounts subtracted.
    /// </summary>
    private long Gold;
    private long Diamond;
    private long Exp;
    private long ExpNext;
    private long Happy;
    private long HappyConst;
    
    /// <summary>
    /// Registers itself in Global, subscribes to property changes and refreshes everything once.
    /// The explicit Exp and Happy calls draw both bars at startup regardless of the diffs.
    /// </summary>
    void Start ()
    {
        Global.hudGameObj = this.gameObject;
        Global.hudProperties = this;
        goHappyExp.SetActive (false);

        UserData.instance.onChangeProperties += onChangeProperties;
        onChangeProperties ();
        this.tweenOnUpdateCallBack_Exp (UserData.instance.exp);

        MsgUserPetHouse petHouse = UserData.instance.GetPetHouse ();
        this.tweenOnUpdateCallBack_Happy (petHouse.Heart);
    }

    void Update() {
    }

    /// <summary>
    /// Hides the HUD in a friend's garden. In dog-feed mode, the happiness widget shows only when
    /// s_currentGarden is 1.
    /// </summary>
    public void Reload(bool isInFriendGarden, bool isInDogFeed = false) {
        if (isInFriendGarden == false) {
            if (isInDogFeed == true) {
                container.SetActive(true);
                if (BGObjectsHandler.s_currentGarden == 1) {
                    goHappyExp.SetActive(true);
                } else {
                    goHappyExp.SetActive(false);
                }
                onChangeProperties (false);
            } else {
				goHappyExp.SetActive(false);
				container.SetActive(true);
				onChangeProperties (false);
            }
            
        } else {
            container.SetActive(false);
        }
    }
    public void setDisplayGold (long value)
    {
        Gold = value;
        
        resfeshGold ();
    }
    public void updateDisplayGold (long value)
    {
        Gold += value;
        resfeshGold ();
    }
    /// <summary>
    /// Diffs against the previous target. For example, Gold moving from 100 to 150 tweens the text
    /// from the shown value to 150 over 1 s, while a change of exactly 1 jumps at once. iTween
    /// calls the callback by its string name, so renaming the method breaks the update.
    /// </summary>
    private void resfeshGold (bool isSync = true)
    {	
        long deltaTemp = Gold - targetGold;
        targetGold = Gold;
        if (deltaTemp != 0) {
            iTween.ValueTo (this.gameObject, iTween.Hash (
				"from", (float)curGold, 
                "to", (float)targetGold,
                "time", (deltaTemp == 1) ? 0f : 1f,
                "onupdatetarget", this.gameObject,
                "onupdate", "tweenOnUpdateCallBack_Gold",
				"easetype", iTween.EaseType.easeOutQuad));

            goGold.GetComponent<Animation> ().Play ();
        }
        // CancelInvoke before Invoke collapses a burst of changes into one resync 1 s after the
        // last one. The resync passes false, so it does not reschedule itself.
        if (isSync) {
            CancelInvoke ("refeshGold");
            Invoke ("refeshGold", 1f);
        }
    }
    public void setDisplayDiamond (long value)
    {
        Diamond = value;
        
        resfeshDiamond ();

    }
    public void updateDisplayDiamond (long value)
    {
        Diamond += value;
        resfeshDiamond ();
    }
    private void resfeshDiamond (bool isSync = true)
    {
        long deltaTemp = Diamond - targetDiamond;
        targetDiamond = Diamond;
        if (deltaTemp != 0) {
            
            
            iTween.ValueTo (this.gameObject, iTween.Hash (
				"from", (float)curDiamond, 
                "to", (float)targetDiamond,
                "time", (deltaTemp == 1) ? 0f : 1f,
                "onupdatetarget", this.gameObject,
                "onupdate", "tweenOnUpdateCallBack_Diamond",
				"easetype", iTween.EaseType.easeOutQuad));
            goDiamond.GetComponent<Animation> ().Play ();
            
            // Spending shows a floating label with the signed change, for example -30.
            if (deltaTemp < 0) {
                GameObject goTemp = Instantiate (prefab_propertyChange) as GameObject;
                goTemp.transform.SetParent (goDiamond.transform.parent, false);
                goTemp.transform.position = goDiamond.transform.position;
                goTemp.transform.localScale = Vector3.one;
                
                Text txtTemp = goTemp.GetComponentInChildren<Text>();
                if (txtTemp != null) {
                    txtTemp.text = deltaTemp.ToString();
                }
            }
        }
        if (isSync) {
            CancelInvoke ("refreshDiamond");
            Invoke ("refreshDiamond", 1f);
        }
    }
    public void setDisplayExp (int value)
    {
        Exp = value;
        resfeshExp ();
    }
    public void updateDisplayExp (long value)
    {
        Exp += value;
        resfeshExp ();
    }
    /// <summary>
    /// Rewinds targetExp to the shown value so the diff is taken against the screen, then forces
    /// Exp to the UserData value minus the outside pet experience.
    /// </summary>
    public void refreshExp ()
    {
        targetExp = curExp;
        resfeshExp(true, UserData.instance.exp - PetInfo.s_userExpOutSide);
    }
    private void resfeshExp (bool isSync = true, long value = -1)
    {
        // Only a positive value overrides Exp, so a computed value of 0 or less keeps the current
        // Exp.
        if (value > 0) {
            Exp = value;
        }
        long deltaTemp = Exp - targetExp;
        targetExp = Exp;
        if (deltaTemp != 0) {
            // Experience is not tweened: the shown value jumps to the target and the bar is
            // redrawn at once.
            curExp = targetExp;
            tweenOnUpdateCallBack_Exp(curExp);
            goExp.GetComponent<Animation> ().Play ();
            if (deltaTemp < 0) {
                GameObject goTemp = Instantiate (prefab_propertyChange) as GameObject;
                goTemp.transform.SetParent (goExp.transform.parent, false);
                goTemp.transform.position = goExp.transform.position;
                goTemp.transform.localScale = Vector3.one;
            }
        }
        if (isSync) {
            CancelInvoke ("refeshExp");
            Invoke ("refeshExp", 1f);
        }
    }
    public void updateDisplayHappy ()
    {
        targetHappy = Happy;
        MsgUserPetHouse petHouse = UserData.instance.GetPetHouse ();
        resfeshHappy(true, petHouse.Heart - PetInfo.s_heartOutSide);
    }

    private void resfeshHappy (bool isSync = true, int value = -1)
    {
        // Unlike experience, 0 is accepted here, so happiness can be set to empty.
        if (value >= 0) {
            Happy = value;
        }
        long deltaTemp = Happy - targetHappy;
        targetHappy = Happy;
        if (deltaTemp != 0) {
            this.tweenOnUpdateCallBack_Happy (Happy);
            goHappyExp.GetComponent<Animation> ().Play ();
            if (deltaTemp < 0) {
                GameObject goTemp = Instantiate (prefab_propertyChange) as GameObject;
                goTemp.transform.SetParent (goHappyExp.transform.parent, false);
                goTemp.transform.position = goHappyExp.transform.position;
                goTemp.transform.localScale = Vector3.one;
            }
        }
        if (isSync) {
            CancelInvoke ("refeshHappy");
            Invoke ("refeshHappy", 1f);
        }
    }

    /// <summary>
    /// Each stat is reread from UserData and diffed against its own target; unchanged stats only
    /// reschedule their one-second resync.
    /// </summary>
    public void onChangeProperties (bool change = false)
    {
        this.Gold = UserData.instance.gold;
        this.Exp = UserData.instance.exp - PetInfo.s_userExpOutSide;
        this.ExpNext = UserData.instance.expNext;
        this.Diamond = UserData.instance.diamond;
        MsgUserPetHouse petHouse = UserData.instance.GetPetHouse ();
        this.Happy = petHouse.Heart - PetInfo.s_heartOutSide;
        this.HappyConst = UserData.instance.constPetGeneral.HeartPerGame;

        resfeshGold ();
        resfeshDiamond ();
        resfeshExp ();
        this.updateDisplayHappy ();
    }
    public void refeshGold ()
    {
        this.Gold = UserData.instance.gold;
        this.resfeshGold (false);
    }
    public void refeshExp ()
    {
        this.Exp = UserData.instance.exp - PetInfo.s_userExpOutSide;
        this.resfeshExp (false);
    }
    public void refreshDiamond ()
    {
        this.Diamond = UserData.instance.diamond;
        this.resfeshDiamond (false);
    }
    public void refeshHappy ()
    {
        MsgUserPetHouse petHouse = UserData.instance.GetPetHouse();
        this.Happy = petHouse.Heart - PetInfo.s_heartOutSide;
        this.resfeshHappy (false);
    }
    private void tweenOnUpdateCallBack_Gold (float newValue)
    {
        curGold = (long)newValue;		
		txtGold.text = Utils.convertNumberINHUDToStringWithCommas(curGold);
    }
    private void tweenOnUpdateCallBack_Diamond (float newValue)
    {
        curDiamond = (int)newValue;
        txtDiamond.text = Utils.convertNumberINHUDToStringWithCommas(curDiamond);
    }
    /// <summary>
    /// The bar fill is curExp / ExpNext, clamped to 0..1 and full when ExpNext is 0. For example,
    /// 30 of 120 fills a quarter.
    /// </summary>
    public void tweenOnUpdateCallBack_Exp (long newValue)
    {
        txtLevel.text = UserData.instance.levelReceive.ToString();
        float scale = 0;
        if (this.ExpNext == 0) {
            scale = 1;
        } else {
            scale = (float)this.curExp / this.ExpNext;
        }
        if (scale > 1) {
            scale = 1;
        }
        if (scale < 0) {
            scale = 0f;
        }

        // While the received level lags behind the real level, the bar stays full and the level-up
        // popup is requested, unless it is already open or the tutorial locks it.
        if (UserData.instance.level > UserData.instance.levelReceive) {
            scale = 1;
            if (LevelUpControl.isShow == false && !TutorialManager.s_isLockLevelUp) {
                UserData.instance.ShowLevelUp ();
            }
        } else {
            if (scale >= 1f) {
                // Applies pending level-ups to UserData directly. For example, exp 250 with
                // expNext 100 and a next-level need of 200 becomes one level up with exp 150 and
                // expNext 200. A zero expNext stops the loop.
                while (UserData.instance.exp >= UserData.instance.expNext && UserData.instance.expNext > 0) {
                    UserData.instance.level = UserData.instance.level + 1;
                    MsgLevelConst levelInfo = UserData.instance.getLevelInfo (UserData.instance.level);
                    UserData.instance.exp = UserData.instance.exp - UserData.instance.expNext;
                    UserData.instance.expNext = levelInfo.ExpNextLevel;
                    this.ExpNext = levelInfo.ExpNextLevel;
                }
                if (!TutorialManager.s_isLockLevelUp && ExpNext > 0) {
                    UserData.instance.ShowLevelUp ();
                }
            }
        }

        levelBar.transform.localScale = new Vector3 (scale, 1f, 1f);
    }

    /// <summary>
    /// The label shows whole units and the bar shows the remainder. For example, Happy 25 with
    /// HappyConst 10 shows 2 and a half-full bar; a negative remainder is clamped to empty.
    /// </summary>
    public void tweenOnUpdateCallBack_Happy(long newValue) {
        txtHappy.text = "" + Happy / HappyConst;
        float scale = Happy % HappyConst;
        scale /= HappyConst;
        if (scale > 1) {
            scale = 1;
        }
        if (scale < 0) {
            scale = 0f;
        }

        happyBar.transform.localScale = new Vector3 (scale, 1f, 1f);
    }

    /// <summary>
    /// Shows levelReceive while it lags behind level. The bar is forced empty last, so whatever
    /// onChangeProperties drew does not remain.
    /// </summary>
    public void levelUp ()
    {
        if (UserData.instance.level > UserData.instance.levelReceive) {
            txtLevel.text = UserData.instance.levelReceive.ToString();
        } else {
            txtLevel.text = UserData.instance.level.ToString ();
        }
        
        curExp = 0;
        onChangeProperties ();
        levelBar.transform.localScale = new Vector3 (0f, 1f, 1f);
    }

    public void HideDiamond ()
    {
        goDiamond.SetActive (false);
    }

    public void ShowDiamond ()
    {
        goDiamond.SetActive (true);
    }
	
	public void onComboPotHint() {
		ComboHintControl.instance.Show();
	}
	
    public void onBuyGoldBtn ()
    {
        if (TutorialManager.IsInTutorial ()) {
            return;
        }
        if (UIEventCollectManager.instance.isEventCollectShow || UIEventCollectManager.instance.isShowLucky) {
            return;
        }
    }
    /// <summary>
    /// Blocked during the tutorial and while an event-collect or lucky overlay is open.
    /// </summary>
    public void onBuyDiamondBtn ()
    {
        if (TutorialManager.IsInTutorial ()) {
            return;
        }
        if (UIEventCollectManager.instance.isEventCollectShow || UIEventCollectManager.instance.isShowLucky) {
            return;
        }
        DMSManager.instance.Show ();
    }

    public void UpdateLevelonCheat ()
    {
        txtLevel.text = UserData.instance.levelReceive.ToString();
    }
}
