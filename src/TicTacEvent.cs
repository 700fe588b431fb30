/*
 * setValue starts a countdown in seconds, and Update subtracts the frame time, redraws the text
 * and runs the callback once when it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

// the countdown on an event button; the callback runs when it reaches zero
public class TicTacEvent : MonoBehaviour
{
	public Text txtTime;

	float remainTime;
	Callback onEnd;
	TIME_FORMAT format;
	bool isRunning;

	public void setValue(long remain, Callback callback, TIME_FORMAT timeFormat)
	{
		remainTime = remain;
		onEnd = callback;
		format = timeFormat;
		isRunning = true;
		ShowTime();
	}

	void Update()
	{
		if (!isRunning)
		{
			return;
		}
		remainTime -= Time.deltaTime;
		ShowTime();
		if (remainTime <= 0)
		{
			isRunning = false;
			if (onEnd != null)
			{
				onEnd();
			}
		}
	}

	void ShowTime()
	{
		// The value is rounded up and clamped at zero, so 2.3 seconds left shows as 3 and an
		// overshoot shows 0.
		txtTime.text = Utils.ConvertSecondToString(Mathf.CeilToInt(Mathf.Max(0, remainTime)), format);
	}
}
