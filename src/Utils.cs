/*
 * Static helpers: logging behind a debug switch, comma-grouped numbers with K/M shortening for the
 * HUD, seconds turned into text in several TIME_FORMAT styles, two harvest-gain formulas, and
 * scaling a sprite to the camera's view.
 */
using System;
using System.Globalization;
using UnityEngine;

public class Utils
{
	/// <summary>
	/// Gates debug, debugWarning and debugYellow; debugError ignores it and logs whenever show is
	/// true.
	/// </summary>
	public static bool s_isDebug = true;

	#region log
	public static void debug(object message, bool show = true)
	{
		if (s_isDebug && show)
		{
			Debug.Log(message);
		}
	}

	public static void debugWarning(object message, bool show = true)
	{
		if (s_isDebug && show)
		{
			Debug.LogWarning(message);
		}
	}

	public static void debugError(object message, bool show = true)
	{
		if (show)
		{
			Debug.LogError(message);
		}
	}

	public static void debugYellow(object message, bool show = true)
	{
		debug("<color=yellow>" + message + "</color>", show);
	}
	#endregion

	#region number
	public static string convertNumberToStringWithCommas(long number)
	{
		// The invariant culture keeps commas whatever the device locale: 1234567 gives
		// "1,234,567", -1500 gives "-1,500" and 0 gives "0".
		return number.ToString("#,##0", CultureInfo.InvariantCulture);
	}

	// the HUD has room for 9 characters: bigger amounts are shown in K / M
	public static string convertNumberINHUDToStringWithCommas(long number)
	{
		long abs = Math.Abs(number);
		// Up to 9,999,999 is shown in full, 12,345,678 gives "12,345K" and 12,345,678,901 gives
		// "12,345M". Division truncates toward zero, so negatives keep their sign.
		if (abs < 10000000L)
		{
			return convertNumberToStringWithCommas(number);
		}
		if (abs < 10000000000L)
		{
			return convertNumberToStringWithCommas(number / 1000) + "K";
		}
		return convertNumberToStringWithCommas(number / 1000000) + "M";
	}
	#endregion

	#region time
	public static string ConvertSecondToString(int seconds, TIME_FORMAT format = TIME_FORMAT.FULL)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		// hours is the total and is not wrapped at 24, so FULL shows 90000 s as "25:00:00".
		// dayHours is what is left after whole days, for the formats that show days.
		int days = seconds / 86400;
		int hours = seconds / 3600;
		int dayHours = hours % 24;
		int minutes = seconds / 60 % 60;
		int secs = seconds % 60;
		switch (format)
		{
		case TIME_FORMAT.FULL:
			return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, secs);
		case TIME_FORMAT.FULL_WITH_STRING:
			return string.Format("{0}h {1:00}m {2:00}s", hours, minutes, secs);
		case TIME_FORMAT.SHORT:
			// SHORT counts total minutes, so 3725 s gives "62:05".
			return string.Format("{0:00}:{1:00}", seconds / 60, secs);
		case TIME_FORMAT.SHORT_WITH_STRING:
			return string.Format("{0}m {1:00}s", seconds / 60, secs);
		case TIME_FORMAT.SHORT_WITH_FULL_STRING:
			return JoinParts(days, dayHours, minutes, secs);
		case TIME_FORMAT.HOURS:
			// Seconds are dropped: 3725 s gives "1h02m" and 7200 s gives "2h".
			return minutes > 0 ? string.Format("{0}h{1:00}m", hours, minutes) : hours + "h";
		case TIME_FORMAT.DAY:
			return days.ToString();
		case TIME_FORMAT.IF_SHORT_THEN_MORE_DETAILS:
			// Under an hour this shows minutes and seconds, under a day hours and minutes, and
			// otherwise whole days only, so 90000 s gives "1d".
			if (hours == 0) return string.Format("{0}m {1:00}s", minutes, secs);
			if (days == 0) return string.Format("{0}h {1:00}m", hours, minutes);
			return days + "d";
		case TIME_FORMAT.DAY_THEN_MORE_DETAILS:
			// 90000 s gives "1d 1h"; anything under a day falls back to the FULL layout.
			if (days > 0) return string.Format("{0}d {1}h", days, dayHours);
			return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, secs);
		case TIME_FORMAT.DAY_HOUR_THEN_MORE_DETAILS:
			if (days > 0) return string.Format("{0}d {1}h", days, dayHours);
			if (hours > 0) return string.Format("{0}h {1:00}m", hours, minutes);
			return string.Format("{0}m {1:00}s", minutes, secs);
		case TIME_FORMAT.DAY_AND_FULL:
			// 90061 s gives "1d 01:01:01".
			string full = string.Format("{0:00}:{1:00}:{2:00}", dayHours, minutes, secs);
			return days > 0 ? days + "d " + full : full;
		default:
			return seconds.ToString();
		}
	}

	public static string ConvertLongSecondToString(long seconds, TIME_FORMAT format = TIME_FORMAT.FULL)
	{
		// Values above int.MaxValue are capped, so the cast keeps them positive.
		return ConvertSecondToString((int)Math.Min(seconds, int.MaxValue), format);
	}

	// "1d 2h 3m 4s" without the parts that are zero
	public static string ConvertSecondToStringFull(long seconds)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		// 93784 s gives "1d 2h 3m 4s".
		return JoinParts((int)(seconds / 86400), (int)(seconds / 3600 % 24), (int)(seconds / 60 % 60), (int)(seconds % 60));
	}

	// the lives of birds are counted in days and hours
	public static string Bird_ConvertSecondToString(long seconds)
	{
		return ConvertLongSecondToString(seconds, TIME_FORMAT.DAY_HOUR_THEN_MORE_DETAILS);
	}

	static string JoinParts(int days, int hours, int minutes, int secs)
	{
		string text = string.Empty;
		if (days > 0) text += days + "d ";
		if (hours > 0) text += hours + "h ";
		if (minutes > 0) text += minutes + "m ";
		// Seconds are kept when non-zero or when nothing else was written, so 0 gives "0s" and
		// 3600 gives "1h". TrimEnd drops the space after the last part.
		if (secs > 0 || text.Length == 0) text += secs + "s";
		return text.TrimEnd();
	}
	#endregion

	#region plant formula 1: the harvest grows with the grow time and the player's level
	public static long GetHarvestGainGold(int level, long growSec)
	{
		// Under a minute counts as one minute. With integer division, 30 minutes at level 5 gives
		// 30 × 15 / 10 = 45 gold.
		long minutes = Math.Max(1, growSec / 60);
		return minutes * (10 + level) / 10;
	}

	public static long GetHarvestGainExp(int level, long growSec)
	{
		// One exp per two minutes of grow time, at least 1, so 600 s gives 5.
		return Math.Max(1, growSec / 120);
	}
	#endregion

	// scales a sprite renderer so that its sprite covers what the camera sees
	public static void ResizeSpriteToScreen(SpriteRenderer renderer, Camera camera, float scaleX, float scaleY)
	{
		if (renderer == null || renderer.sprite == null || camera == null)
		{
			return;
		}
		Vector3 size = renderer.sprite.bounds.size;
		// A zero-sized sprite would divide by zero, so it is left unchanged.
		if (size.x <= 0 || size.y <= 0)
		{
			return;
		}
		// orthographicSize is half the view's height in world units, and the width follows the
		// screen ratio. At size 5 and 1280×720 the view is 10 high by about 17.8 wide, so a 2×1
		// sprite gets a scale of about 8.9 by 10, times scaleX and scaleY.
		float height = camera.orthographicSize * 2f;
		float width = height * Screen.width / Screen.height;
		renderer.transform.localScale = new Vector3(width / size.x * scaleX, height / size.y * scaleY, 1f);
	}
}
