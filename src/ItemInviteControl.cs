/*
 * Shows the item-invite popup only while an invite in UserData's list is running, counts down to
 * its end each frame, and sends the request that takes its gifts. show and hide keep the popup
 * counter, the popup list and the sounds paired through content's active state.
 */
using Farm;
using UnityEngine;
using UnityEngine.UI;

// the item-invite event: while it runs the player takes its gifts (GET_ITEM_INVITE)
public class ItemInviteControl : MonoBehaviour
{
	public const int POPUP_ID = 20;

	public GameObject content;
	public Text txtTime;
	public GameObject btnGet;

	MsgItemInvite running;

	void Awake()
	{
		Global.itemInviteControl = this;
	}

	void Update()
	{
		if (content.activeSelf && running != null)
		{
			// Seconds left. Once the end passes, the clock stays at zero and the take button goes
			// away.
			long remain = running.EndTime - UserData.getServerTimeLong();
			txtTime.text = Utils.ConvertLongSecondToString(remain > 0 ? remain : 0, TIME_FORMAT.DAY_THEN_MORE_DETAILS);
			btnGet.SetActive(remain > 0);
		}
	}

	public void show()
	{
		running = null;
		long now = UserData.getServerTimeLong();
		if (UserData.instance.ItemInviteList != null)
		{
			// This picks the first invite whose start and end times strictly enclose the server
			// time; at either edge no invite runs.
			running = UserData.instance.ItemInviteList.ItemInvite.Find(i => i.StartTime < now && now < i.EndTime);
		}
		if (running == null)
		{
			return;
		}
		btnGet.SetActive(true);
		// A repeated show only refreshes the button and does not count the popup twice.
		if (!content.activeSelf)
		{
			content.SetActive(true);
			InterfaceHandler.ShowAPopup();
			Global.popupList.AddPopup(POPUP_ID);
			Global.sound.play_popup_open();
		}
	}

	// the reply (UserData.sendHandleGetItemInvite) adds the gifts and shows them
	public void onClickGet()
	{
		Global.sound.play_click_open();
		UserData.instance.sendRequest(CommandId.GET_ITEM_INVITE, new RequestGetItemInvite());
		btnGet.SetActive(false);
		hide();
	}

	public void hide()
	{
		if (content.activeSelf)
		{
			content.SetActive(false);
			InterfaceHandler.HideAPopup();
			Global.popupList.RemovePopup(POPUP_ID);
			Global.sound.play_popup_close();
		}
	}
}
