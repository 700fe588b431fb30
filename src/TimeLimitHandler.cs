/*
 * Counts down a daily playtime allowance on a clock display and forces the game to quit when it
 * runs out. sTodayPlaytimeRemain is reduced on focus loss and on quit by the time elapsed since
 * startCountingTime, and that start point is then reset. Update shows the allowance minus the time
 * elapsed since that point. The clock is hidden for users at or above the required age, and a hint
 * panel can show the remaining time.
 */
using UnityEngine;

public class TimeLimitHandler : MonoBehaviour
{
	const int REQUIRE_AGE = 18;
	public static int userAge = 0;

    /// <summary>
    /// Measured in seconds, so 10800 is three hours.
    /// </summary>
    public static int sTodayPlaytimeRemain = 10800;
    public UnityEngine.UI.Text timeText;

    public UnityEngine.GameObject clockLimit;
    public UnityEngine.GameObject imageHintLimit;
    public UnityEngine.GameObject limitObject;

    public UnityEngine.GameObject hintObject;
    public UnityEngine.UI.Text hintText;

    public static float startCountingTime;
    bool isInited = false;

    bool showPopUp = false;
    int lastRemainTime;

    // Use this for initialization
    void Start()
    {
        limitObject.SetActive(Zalo.b_ZingLoginEnable);
        isInited = true;
        startCountingTime = Time.time;
    }

    void OnApplicationQuit()
    {

        float duration = Time.time - startCountingTime;
        sTodayPlaytimeRemain -= (int)duration;
        UserData.instance.SavePlayTime();
    }
    void OnApplicationFocus(bool focusStatus)
    {
        if (isInited == true)
        {
            if (focusStatus == false)
            {
                float duration = Time.time - startCountingTime;
                sTodayPlaytimeRemain -= (int)duration;
                UserData.instance.SavePlayTime();
            }
            // The start point is reset on every focus change, whether focus is gained or lost, so
            // time spent away is not charged; only the span up to the loss was deducted.
            startCountingTime = Time.time;

            
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (userAge >= REQUIRE_AGE)
            clockLimit.SetActive(false);

        if (clockLimit.activeSelf == true)
        {
            float duration = Time.time - startCountingTime;
            // The remaining time is the stored allowance minus the elapsed time not yet deducted,
            // clamped to 0; for example, 600 stored with 45.7 seconds elapsed shows 555.
            int remain = sTodayPlaytimeRemain - (int)duration;
            if (remain <= 0)
            {
                remain = 0;
                // The popup flag makes the forced dialog open only once, and its OK button quits
                // the application.
                if (!showPopUp)
                {
                    showPopUp = true;
                    InteractiveDialogHandler.ShowForceOkDialog(
                        ResourceManager.getText("notice", Languages.Package.INGAME, Languages.Lang.NONE)
                        , ResourceManager.getText("overtime", Languages.Package.INGAME, Languages.Lang.NONE)
                        , ResourceManager.getText("ok", Languages.Package.INGAME, Languages.Lang.NONE)
                        , QuitGame
                    );
                }
            }

            // The text is rebuilt only when the whole-second value changes.
            if (lastRemainTime != remain)
            {
                this.timeText.text = Utils.ConvertSecondToString(remain, TIME_FORMAT.FULL);
                lastRemainTime = remain;
            }


            if (hintObject.activeSelf == true)
            {
                hintText.text = ResourceManager.getText("remain_playtime", Languages.Package.INGAME, Languages.Lang.NONE) + "\n" + this.timeText.text;
            }
        }
    }

    void QuitGame()
    {
        Application.Quit();
    }
    public void OnShowHintLimitTime()
    {
        hintObject.SetActive(true);
    }

    public void OnHideHintLimitTime()
    {
        hintObject.SetActive(false);
    }
}
