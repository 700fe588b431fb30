/*
 * Init2 stores the event list and wires the button, and ShowIconIfAvaiable picks the first event
 * that has not ended and whose required level the player has reached, hiding the icon when none
 * qualifies. Update redraws the remaining time each frame and, once the chosen event runs out,
 * picks again, which can move to a later event in the list or hide the icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// the HUD icon of the running event, with the time it has left
public class UIEventIcon : MonoBehaviour
{
	public Button buttonMain;
	public Image icon;
	public Text txtTime;

	List<EventInfo> events = new List<EventInfo>();
	EventInfo current;

	public void Init2(List<EventInfo> lstEventInfo)
	{
		// A null list becomes an empty one, so the icon simply hides.
		events = lstEventInfo ?? new List<EventInfo>();
		buttonMain.onClick.RemoveAllListeners();
		buttonMain.onClick.AddListener(OnClickIcon);
		ShowIconIfAvaiable();
	}

	// the first event still running that the player's level opens
	public void ShowIconIfAvaiable()
	{
		current = null;
		foreach (EventInfo info in events)
		{
			if (info.endTime > UserData.getServerTimeLong() && UserData.instance.level >= info.requireLevel)
			{
				current = info;
				break;
			}
		}
		gameObject.SetActive(current != null);
		if (current != null)
		{
			ResourceManager.getSprite(current.eventname.ToLower() + "_icon", ref icon);
			ShowTime();
		}
	}

	public void HideIcon()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		// current is null while no event is chosen, so ShowTime never runs without one.
		if (current != null && !ShowTime())
		{
			ShowIconIfAvaiable();
		}
	}

	bool ShowTime()
	{
		long remain = current.endTime - UserData.getServerTimeLong();
		txtTime.text = Utils.ConvertLongSecondToString(remain, TIME_FORMAT.DAY_THEN_MORE_DETAILS);
		// The text is drawn even at zero or below, and false tells Update to choose again.
		return remain > 0;
	}

	public void OnClickIcon()
	{
		if (current == null)
		{
			return;
		}
		Global.sound.play_click_open();
		UserData.instance.requestOpenEventDialog(EventCollectController.instance.GetEventInfoConstFromEventid(current.eventname));
	}

	// the event's lucky roulette
	public void OnClickLucky()
	{
		Global.sound.play_click_open();
		UserData.instance.LuckyDraw_getEventInfo();
	}
}
