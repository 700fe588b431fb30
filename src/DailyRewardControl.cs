/*
 * Shows the daily login gift popup. show opens it once and registers it with the popup list.
 * Refresh then reads today's gift from UserData's gift box to set the image, the amount, the
 * receive button, the received label and the HUD badge. onClickReceive sends the claim, and its
 * reply, OnReceived, spawns the items, adds them to the user's items and refreshes. hide and the
 * static HideSilence both go through Close, but HideSilence plays no close sound.
 */
using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;

// the daily login gift: today's gift box and the button that takes it
public class DailyRewardControl : MonoBehaviour
{
	public const int POPUP_ID = 11;

	static DailyRewardControl instance;

	public GameObject content;
	public Image imgGift;
	public Text txtAmount;
	public GameObject btnReceive;
	public GameObject txtReceived;

	bool isShow;
	/// <summary>
	/// Set from the claim request until its reply; it blocks a second request and hides the receive
	/// button.
	/// </summary>
	bool isWaitingResponse;

	void Awake()
	{
		instance = this;
		Global.dailyReward = this;
	}

	public void show()
	{
		isWaitingResponse = false;
		if (!isShow)
		{
			isShow = true;
			content.SetActive(true);
			InterfaceHandler.ShowAPopup();
			Global.popupList.AddPopup(POPUP_ID);
			Global.sound.play_popup_open();
		}
		Refresh();
	}

	// the gift of the day is there until it is taken
	void Refresh()
	{
		MsgGift gift = UserData.instance.usergiftbox != null ? UserData.instance.usergiftbox.DailyGift : null;
		// A gift with Amount 0 counts as taken, so the received label shows and the HUD badge goes
		// off.
		bool hasGift = gift != null && gift.MGift != null && gift.MGift.Amount > 0;
		imgGift.gameObject.SetActive(hasGift);
		txtAmount.gameObject.SetActive(hasGift);
		btnReceive.SetActive(hasGift && !isWaitingResponse);
		txtReceived.SetActive(!hasGift);
		UIManager.instance.notifyBtnDailyReward.SetActive(hasGift);
		if (hasGift)
		{
			ResourceManager.getSprite(gift.MGift, ref imgGift);
			txtAmount.text = "x" + Utils.convertNumberToStringWithCommas(gift.MGift.Amount);
		}
	}

	public void onClickReceive()
	{
		MsgGift gift = UserData.instance.usergiftbox.DailyGift;
		if (!isWaitingResponse && gift != null)
		{
			isWaitingResponse = true;
			UserData.instance.send_getDailyGift(gift.GiftId, 0, false, OnReceived);
			Global.sound.play_click_open();
		}
	}

	void OnReceived(List<MsgItem> items)
	{
		isWaitingResponse = false;
		Global.SpamItem.SpamResource(items, btnReceive.transform.position);
		UserData.instance.updateItemAmount(items, true);
		UserData.instance.refreshHUD();
		Refresh();
	}

	public void hide()
	{
		Close();
		Global.sound.play_popup_close();
	}

	void Close()
	{
		isShow = false;
		content.SetActive(false);
		InterfaceHandler.HideAPopup();
		Global.popupList.RemovePopup(POPUP_ID);
	}

	public static void HideSilence()
	{
		if (instance != null && instance.isShow)
		{
			instance.Close();
		}
	}
}
