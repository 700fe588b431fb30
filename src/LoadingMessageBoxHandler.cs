/*
 * The loading scene's single message box, kept in instance. SetUpdateOverTime fills and opens it,
 * Update rewrites the countdown every interval seconds of real time, and OK or close shuts it and
 * runs whichever callback is in force at that moment. Reaching the time swaps the button text and
 * both callbacks once and stops the updates.
 */
using UnityEngine;
using UnityEngine.UI;

// The message box of the loading scene (the play scene uses InteractiveDialogHandler). With SetUpdateOverTime the text
// counts down to a time: "<time_remain>" shows what is left, and once it is reached the button and callbacks change.
public class LoadingMessageBoxHandler : MonoBehaviour
{
	public static LoadingMessageBoxHandler instance;

	public GameObject container;
	public Text titleText;
	public Text contentText;
	public Text okBtnText;

	private string content = string.Empty;
	private string okTextWhenTimeUp = string.Empty;
	private CallbackNonParam okCallback;
	private CallbackNonParam closeCallback;
	private CallbackNonParam okCallbackWhenTimeUp;
	private CallbackNonParam closeCallbackWhenTimeUp;
	private int endTime;
	private float interval;
	private float nextUpdateTime;

	void Awake()
	{
		instance = this;
		container.SetActive(false);
	}

	void Update()
	{
		// An interval of 0 means no countdown is running. Real time keeps the countdown going even
		// when the time scale is 0.
		if (interval <= 0f || Time.realtimeSinceStartup < nextUpdateTime)
		{
			return;
		}
		nextUpdateTime = Time.realtimeSinceStartup + interval;
		int leftTime = UserData.getRemainTime(endTime);
		// The swap happens once: interval 0 stops later ticks, so the time-up callbacks stay in
		// place.
		if (leftTime <= 0)
		{
			leftTime = 0;
			okBtnText.text = okTextWhenTimeUp;
			okCallback = okCallbackWhenTimeUp;
			closeCallback = closeCallbackWhenTimeUp;
			interval = 0f;
		}
		contentText.text = content.Replace("<time_remain>", Utils.ConvertSecondToString(leftTime, TIME_FORMAT.IF_SHORT_THEN_MORE_DETAILS));
	}

	public void SetUpdateOverTime(string title, string content, string okText, string okTextTimeUp,
		CallbackNonParam okCb, CallbackNonParam closeCb, CallbackNonParam okCbWhenTimeUp, CallbackNonParam closeCbWhenTimeUp,
		int targetTime, int interval)
	{
		this.content = content;
		okTextWhenTimeUp = okTextTimeUp;
		okCallback = okCb;
		closeCallback = closeCb;
		okCallbackWhenTimeUp = okCbWhenTimeUp;
		closeCallbackWhenTimeUp = closeCbWhenTimeUp;
		endTime = targetTime;
		// An interval of zero or less becomes one second; 5, for example, rewrites the text every
		// 5 seconds.
		this.interval = interval > 0 ? interval : 1;
		// Zero lets the first Update rewrite the text at once.
		nextUpdateTime = 0f;
		titleText.text = title;
		okBtnText.text = okText;
		// The first text shows before Update runs. A past target shows zero here, but the time-up
		// swap waits for the first Update.
		contentText.text = content.Replace("<time_remain>", Utils.ConvertSecondToString(Mathf.Max(0, UserData.getRemainTime(targetTime)), TIME_FORMAT.IF_SHORT_THEN_MORE_DETAILS));
		container.SetActive(true);
	}

	public void OnClickOK()
	{
		Close(okCallback);
	}

	public void OnClickClose()
	{
		Close(closeCallback);
	}

	void Close(CallbackNonParam cb)
	{
		container.SetActive(false);
		// The countdown stops before the callback runs, so a closed box never swaps its callbacks
		// later.
		interval = 0f;
		if (cb != null)
		{
			cb();
		}
	}
}
