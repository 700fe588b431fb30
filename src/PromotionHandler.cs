/*
 * Drives a timed diamond bonus promotion with a HUD icon and a popup. Each frame, Update retries
 * LoadData until DMSManager supplies the bonus and start/end times. It shows the icon only inside
 * that window and outside friend gardens, and it refreshes the countdown while the popup is open.
 * The icon click opens the popup with tweens. hide, HideSilence and onBuyNowClick close it, with
 * deactive scheduled by name after the tweens.
 */
using UnityEngine;
using Farm;
using UnityEngine.UI;

public class PromotionHandler : MonoBehaviour
{
    public static PromotionHandler instance;
    public Text titlePercent;
    public Text titlePercent1;
    public Text titlePercent2;
	public Text titlePercent3;
    public Text percent;
    public Text percent1;
    public Text percent2;
	public Text percent3;
    private Image NPC;
    public Text expireTimeText;
    private bool isShow = false;
    
    public TweenScale tweenscale;
    public TweenAlpha tweenalpha;
    public TweenAlpha tweenalphablackbg;

    public GameObject diamondRushContainer;
    public GameObject diamondRushButton;
    public SkeletonAnimation diamondRushSke;

    private int percentBonus;
    private int startTime;
    private int endTime;

    private bool isDataLoaded;

    private Languages.Lang curLang = Languages.Lang.NONE;

    void Start ()
    {
        instance = this;
    }

    /// <summary>
    /// Retried until the DMS constants arrive with both times set; after that, isDataLoaded stops
    /// further reads.
    /// </summary>
    public void LoadData() {
        if (isDataLoaded == false) {
            DMSManager dmsmanager = DMSManager.instance;
            if (dmsmanager != null) {
                ResponseDMSConst dms = dmsmanager.getDMSConst ();
                if (dms != null && dms.StartTime != null && dms.EndTime != null) {
                    percentBonus = dms.AddBonus;
                    // The times are parsed as integers and compared directly with
                    // UserData.getServerTime in Update.
                    startTime = int.Parse (dms.StartTime);
                    endTime = int.Parse (dms.EndTime);
                    Utils.debug ("Event start time: " + startTime, false);
                    Utils.debug ("Event end time: " + endTime, false);
                    isDataLoaded = true;
                    ResourceManager.getSprite("PNC_kimchi_11", ref NPC);
                }
            }
        }
    }

	public void OnClickIconDiamondRush() {
        LoadData ();
		show ();
	}
	
	void Update () {
        LoadData();

        // The window is inclusive. Until LoadData succeeds, both bounds are 0, so the icon shows
        // only at a server time of 0.
        if (UserData.getServerTime() >= startTime && UserData.getServerTime() <= endTime) {
            if (UserData.s_isInFriendGarden) {
                diamondRushButton.SetActive(false);
            } else {
                diamondRushButton.SetActive(true);
            }
        } else {
            diamondRushButton.SetActive(false);
        }

        if(diamondRushButton.activeSelf) {
		    // curLang starts as NONE, so the first visible frame picks an animation. The check
		    // runs only while the icon is visible, so a language change made while it is hidden
		    // applies when it returns.
		    if(curLang != Languages.s_currentLang) {
			    curLang = Languages.s_currentLang;
			    if(curLang == Languages.Lang.VN) {
                    diamondRushSke.Reset();
                    diamondRushSke.state.SetAnimation(0, "icon_uudai", true);
			    } else {
                    diamondRushSke.Reset();
                    diamondRushSke.state.SetAnimation(0, "icon_bonus", true);
			    }
		    }
        }
		
		// The countdown to endTime is redrawn every frame while the popup is open.
		if(isShow)	{
			int remainSeconds = UserData.getRemainTime(endTime);
			expireTimeText.text = Utils.ConvertSecondToString(remainSeconds, TIME_FORMAT.FULL);
		}
	}
	
	/// <summary>
	/// With a bonus of 20, the four percent labels read +20%, and each title is the buy_get_more
	/// text with &lt;percent&gt; replaced by 20.
	/// </summary>
	public void UpdateData () {
        string percent = percentBonus.ToString();
        this.percent.text = "+" + percent + "%";
		this.percent1.text = this.percent.text;
        this.percent2.text = this.percent.text;
		this.percent3.text = this.percent.text;
        titlePercent.text = ResourceManager.getText("buy_get_more", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<percent>", percent);
		titlePercent1.text = this.titlePercent.text;
        titlePercent2.text = this.titlePercent.text;
		titlePercent3.text = this.titlePercent.text;
    }

    public void show ()
    {
        if (diamondRushContainer.activeSelf == false) {
            diamondRushContainer.SetActive (true);
            InterfaceHandler.ShowAPopup ();
        }
        UpdateData ();
        if (isShow == false) {
            isShow = true;
            // Reopening during the close tweens cancels the pending deactive, so the container is
            // not hidden under the reopened popup.
            if (IsInvoking ("deactive")) {
                CancelInvoke ("deactive");
            }

            tweenscale.PlayForward ();
            tweenalpha.PlayForward ();
            tweenalphablackbg.PlayForward ();
            Global.sound.play_popup_open ();

        }
    }

    public void deactive ()
    {
        if(diamondRushContainer.activeSelf) {
            InterfaceHandler.HideAPopup ();
        }
        diamondRushContainer.SetActive (false);
    }

    /// <summary>
    /// A static close without the sound; it does nothing unless the popup is open.
    /// </summary>
    public static void HideSilence ()
    {
        if (PromotionHandler.instance != null && PromotionHandler.instance.isShow == true) {
            PromotionHandler.instance.tweenscale.PlayReverse ();
            PromotionHandler.instance.tweenalpha.PlayReverse ();
            PromotionHandler.instance.tweenalphablackbg.PlayReverse ();
            PromotionHandler.instance.Invoke ("deactive", 0.25f);
            PromotionHandler.instance.isShow = false;
        }
    }

    /// <summary>
    /// Unlike HideSilence, it does not check isShow. The 0.25 s delay lets the reverse tweens play
    /// before deactive runs.
    /// </summary>
    public void hide ()
    {
        tweenscale.PlayReverse ();
        tweenalpha.PlayReverse ();
        tweenalphablackbg.PlayReverse ();
        Invoke ("deactive", 0.25f);
        
        Global.sound.play_popup_close ();
        isShow = false;
    }

    public void onBuyNowClick() {
        DMSManager.instance.Show ();
        hide ();
    }
}
