/*
 * Drives the lucky-money popup. Show asks UserData for the event's gifts, shows the content once
 * and registers POPUP_ID, and while shown Update ticks the remaining event time every frame.
 * HandleShopBuy and HandleLixi set needRefresh, and the next Update of a shown popup redraws the
 * envelope count and the open button. isWaitingLixi blocks a second open request until HandleLixi
 * clears it.
 */
using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;

// the Tet "hai loc" event: lucky money envelopes (event item LUCKY_MONEY) bought in the event shop are opened for one of its gifts
public class HaiLocHandler : MonoBehaviour
{
	public const int POPUP_ID = 26;
	public const int LIXI_TYPE = Defines.EventItem.LUCKY_MONEY;

	public static HaiLocHandler instance;

	public GameObject content;
	public Text txtTime;
	public Text txtLixiCount;
	public GameObject btnOpen;
	public Image[] giftIcons;
	public Text[] giftAmounts;

	public bool isShowed;

	bool isWaitingLixi;
	bool needRefresh;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (!isShowed)
		{
			return;
		}
		MsgEventCollectItem info = UserData.instance.eventLuckyDrawInfo;
		// missing event info or a passed EndDate clamps to 0, so the timer never shows a negative
		// time; EndDate 1000 with server time 1200 gives -200, shown as 0.
		long remain = info != null ? info.EndDate - UserData.getServerTimeLong() : 0;
		txtTime.text = Utils.ConvertLongSecondToString(remain > 0 ? remain : 0, TIME_FORMAT.DAY_THEN_MORE_DETAILS);
		// the refresh is deferred to Update, so one requested while hidden waits until the popup
		// is shown, and Show also refreshes directly.
		if (needRefresh)
		{
			needRefresh = false;
			RefreshLixi();
		}
	}

	public void Show()
	{
		UserData.instance.RequestTetLuckyGifts();
		isWaitingLixi = false;
		if (!isShowed)
		{
			isShowed = true;
			content.SetActive(true);
			InterfaceHandler.ShowAPopup();
			Global.popupList.AddPopup(POPUP_ID);
			Global.sound.play_popup_open();
		}
		RefreshLixi();
	}

	public void Hide()
	{
		if (isShowed)
		{
			isShowed = false;
			content.SetActive(false);
			InterfaceHandler.HideAPopup();
			Global.popupList.RemovePopup(POPUP_ID);
			Global.sound.play_popup_close();
		}
	}

	void RefreshLixi()
	{
		// a controller not yet created counts as zero envelopes, which hides the open button.
		long count = EventCollectController.instance != null ? EventCollectController.instance.GetEvenItemCount(LIXI_TYPE) : 0;
		txtLixiCount.text = Utils.convertNumberToStringWithCommas(count);
		btnOpen.SetActive(count > 0 && !isWaitingLixi);
	}

	// the gifts an envelope may hold
	public void LoadGifts(List<MsgItem> gifts)
	{
		for (int i = 0; i < giftIcons.Length; i++)
		{
			bool has = gifts != null && i < gifts.Count;
			giftIcons[i].gameObject.SetActive(has);
			giftAmounts[i].gameObject.SetActive(has);
			if (has)
			{
				ResourceManager.getSprite(gifts[i], ref giftIcons[i]);
				giftAmounts[i].text = "x" + Utils.convertNumberToStringWithCommas(gifts[i].Amount);
			}
		}
	}

	// an event item gained somewhere else (the event daily bonus): counted by EventCollectController
	public void HandleShopBuy(MsgItem item)
	{
		needRefresh = true;
		if (isShowed && item.Type == LIXI_TYPE)
		{
			Global.SpamItem.SpamResource(item, txtLixiCount.transform.position);
		}
	}

	// an event shop purchase; while this screen is shown it takes the purchase in (UserData leaves it)
	public void HandleShopBuy(ResponseBuyEventItem resp, bool showed)
	{
		needRefresh = true;
		// a failed purchase, or one made while this screen was hidden, only marks the refresh;
		// otherwise this method applies the collected count and the currency change itself.
		if (!showed || resp.Result != ResponseCode.SUCCESS)
		{
			return;
		}
		EventCollectController.instance.UpdateEventCollectionItem(resp.ShopItem.EventId, resp.CurrentCollectedItem);
		if (resp.Currency != null)
		{
			UserData.instance.updateItemAmount(resp.Currency, false);
			// the amount is negated so the flying resource shows the currency being spent.
			Global.SpamItem.SpamResource(resp.Currency.Category, resp.Currency.Type, -resp.Currency.Amount, btnOpen.transform.position);
		}
		if (resp.CurrentBuyItem != null)
		{
			Global.SpamItem.SpamResource(resp.CurrentBuyItem, txtLixiCount.transform.position);
		}
		UserData.instance.refreshHUD();
	}

	public void OnClickOpenLixi()
	{
		// a second tap while a draw is pending, or a tap with no envelope, sends nothing.
		if (isWaitingLixi || EventCollectController.instance.GetEvenItemCount(LIXI_TYPE) <= 0)
		{
			return;
		}
		isWaitingLixi = true;
		btnOpen.SetActive(false);
		Global.sound.play_click_open();
		UserData.instance.sendRequest(CommandId.DO_EVENT_LUCKY_DRAW, new RequestEventLuckyDraw());
	}

	// the envelope's gifts (UserData.ResponseLixi has added them and taken the envelope)
	public void HandleLixi(ResponseEventLuckyDraw resp)
	{
		// cleared on every result, failures included, so the button can return on the next
		// refresh.
		isWaitingLixi = false;
		if (resp.Result == ResponseCode.SUCCESS && isShowed)
		{
			Global.SpamItem.SpamObject(resp.Items, btnOpen.transform.position);
		}
		needRefresh = true;
	}
}
