/*
 * Drives the trophy popup, which switches between a level leaderboard tab and an achievement tab.
 * showLeaderBoard or showAchievement sets the shared static curState, then show activates the
 * object and marks the chosen tab. On first opening it also plays the intro tweens and schedules
 * HideBehind. hide and HideSilence reverse the tweens, restore cameras and HUD, and schedule
 * deactive, which disables the popup. checkHaveRewardNotify sets the trophy badges from pending
 * leaderboard and achievement rewards.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITrophyControl : MonoBehaviour
{

    public const int TROPHY_LEADERBOARD_GOLD = 0;
    public const int TROPHY_LEADERBOARD_LEVEL = 1;
    public const int TROPHY_ACHIEVEMENT = 2;

    public static UITrophyControl instance;
    /// <summary>
    /// Static, so the last chosen tab survives between openings; show reads it to decide which
    /// panel to display.
    /// </summary>
    public static int curState = TROPHY_ACHIEVEMENT;
    public GameObject notify;

    public Sprite ImgbtnActive, ImgbtnInactive;
    public Image imgBtnLeaderboard, imgBtnAchievement;
    public static bool isShow;
    public TweenScale tweenscale;
    public TweenAlpha tweenalpha;
    public TweenAlpha tweenalphablackbg, tweenalphabgImage;

    /// <summary>
    /// delayPlayShow is not assigned in this class, so it stays 0 and deactive runs 0.5 seconds
    /// after a hide starts.
    /// </summary>
    float durationPlayShow = 0.5f, delayPlayShow;

    public LeaderBoardController leaderboard;
    public AchievementControl achivement;

    public void showLeaderBoard()
    {
        curState = TROPHY_LEADERBOARD_LEVEL;
        show();
    }

    public void showAchievement()
    {
        curState = TROPHY_ACHIEVEMENT;
        show();
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void show()
    {
        if (instance == null)
        {
            instance = this;
        }
        // ShowAPopup runs only when the object goes from inactive to active, matching the guarded
        // HideAPopup in deactive.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            InterfaceHandler.ShowAPopup();
        }
        StopAllCoroutines();
        if (curState == TROPHY_LEADERBOARD_LEVEL)
        {
            achivement.hide();
            leaderboard.show(curState);
            // The current tab gets the active sprite and a disabled button, so pressing it again
            // does nothing.
            imgBtnLeaderboard.sprite = ImgbtnActive;
            imgBtnAchievement.sprite = ImgbtnInactive;
            imgBtnLeaderboard.GetComponent<Button>().interactable = false;
            imgBtnAchievement.GetComponent<Button>().interactable = true;
        }
        else
        {
            leaderboard.hide();
            achivement.show();
            imgBtnLeaderboard.sprite = ImgbtnInactive;
            imgBtnAchievement.sprite = ImgbtnActive;
            imgBtnLeaderboard.GetComponent<Button>().interactable = true;
            imgBtnAchievement.GetComponent<Button>().interactable = false;
        }

        // isShow keeps tab switches on an open popup from replaying the intro, the sound and the
        // popup registration.
        if (!isShow)
        {
            isShow = true;

            // Cancels a deactive still pending from a recent hide, so reopening during the close
            // animation is not disabled afterwards.
            if (IsInvoking("deactive")) CancelInvoke("deactive");
            tweenscale.delay = delayPlayShow;
            tweenalpha.delay = delayPlayShow;

            tweenscale.PlayForward();
            tweenalpha.PlayForward();
            tweenalphablackbg.PlayForward();
            tweenalphabgImage.PlayForward();

            // After the background fade finishes, HideBehind turns off the back camera and HUD
            // that the popup now covers.
            Invoke("HideBehind", tweenalphabgImage.duration);

            Global.sound.play_popup_open();
            UIManager.instance.setEnableGround(false);
            // Registers popup id 5, which deactive removes again.
            Global.popupList.AddPopup(5);
        }
    }

    void HideBehind()
    {
        CameraManager.ShowBackLayerCamera(false);
        CameraManager.ShowHud(false);
    }

    public static void checkHaveRewardNotify()
    {
        if (UserData.instance != null && instance != null)
        {
            bool haveLeaderReward = CheckHaveLeaderReward();
            bool haveAchievementReward = instance.achivement.CheckHaveNotify();

            if (haveAchievementReward || haveLeaderReward)
            {
                Global.UImanager.notifyBtnTrophy.SetActive(true);
            }
            else
            {
                Global.UImanager.notifyBtnTrophy.SetActive(false);
            }
            instance.achivement.notifyBtn2.SetActive(haveAchievementReward);
            instance.notify.SetActive(haveLeaderReward);
        }
    }

    static bool CheckHaveLeaderReward()
    {
        int currentLevel = LeaderBoardController.getLvlLevel(UserData.instance.level);
        int len = LeaderBoardController.LevelList.Length;
        // Checks trophy indices 1 through len-2. With LevelList length 6 and a current tier of 3,
        // trophies 1 to 3 are tested, and the first unclaimed one returns true.
        for (int i = 1; i < len - 1; i++)
        {
            if (currentLevel >= i && UserData.instance.isGetThisTrophy(i) == false)
            {
                return true;
            }
        }
        return false;
    }

    public void initLeaderBoard()
    {
        leaderboard.show(curState);
    }

    public static void HideSilence()
    {
        // Same reversal as hide, but it plays no close sound and leaves the child panels as they
        // are.
        if (instance != null && isShow)
        {
            instance.tweenscale.delay = 0;
            instance.tweenalpha.delay = 0;

            instance.tweenscale.PlayReverse();
            instance.tweenalpha.PlayReverse();
            instance.tweenalphablackbg.PlayReverse();
            instance.tweenalphabgImage.PlayReverse();
            // Stops a pending HideBehind so it cannot hide the camera and HUD after they are
            // restored here.
            if (instance.IsInvoking("HideBehind")) instance.CancelInvoke("HideBehind");
            CameraManager.ShowBackLayerCamera(true);
            CameraManager.ShowHud(true);
            instance.Invoke("deactive", instance.durationPlayShow + instance.delayPlayShow);

            isShow = false;
            UIManager.instance.setEnableGround(true);
        }
    }

    public void hide()
    {
        tweenscale.delay = 0;
        tweenalpha.delay = 0;

        tweenscale.PlayReverse();
        tweenalpha.PlayReverse();
        tweenalphablackbg.PlayReverse();
        instance.tweenalphabgImage.PlayReverse();

        if (this.IsInvoking("HideBehind")) CancelInvoke("HideBehind");

        CameraManager.ShowBackLayerCamera(true);
        CameraManager.ShowHud(true);
        Invoke("deactive", durationPlayShow + delayPlayShow);

        Global.sound.play_popup_close();
        isShow = false;
        UIManager.instance.setEnableGround(true);

        achivement.hide();
        leaderboard.hide();
    }

    public void init()
    {
        instance = this;
    }

    public void deactive()
    {
        Global.hintboard.hide();
        // Checked so HideAPopup is not called when the object is already inactive.
        if (gameObject.activeSelf)
        {
            InterfaceHandler.HideAPopup();
        }
        gameObject.SetActive(false);
        Global.popupList.RemovePopup(5);
    }
}
