/*
 * Runs two popups, the collect event and the lucky roulette. Show fills the event from the
 * server's data: gift ids come from the gift box buttons' names, the point goes to the label and
 * the accumulated-points panel, and the collected items drive the icons and the notify mark.
 * Clicking a box either opens the event shop for a missing item or asks UserData for the exchange.
 * The roulette side only sends requests through UserData, and its Lucky_Handle methods redraw the
 * chip counts and, after a draw, release the gifts once the spin time has passed.
 */
using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;

// the event screens: the collect event (items collected, gift boxes to exchange, accumulated points) and the lucky roulette
public class UIEventCollectManager : MonoBehaviour
{
	public const int POPUP_EVENT = 45;
	public const int POPUP_LUCKY = 46;
	/// <summary>
	/// Chip counts are shown for this many consecutive ids starting at YELLOW_CHIP.
	/// </summary>
	public const int CHIP_TYPES = 2;

	public static UIEventCollectManager instance;

	[Header("Collect event")]
	public GameObject eventPanel;
	public GameObject btnMainEventNotify;
	public Text txtEventName;
	public Text txtTotalPoint;
	public Image[] collectedIcons;
	public Text[] collectedAmounts;
	// the gift box buttons, each named by its gift id
	public Button[] giftBoxButtons;
	public RectTransform addGiftPos;
	public UIEventTichluy tichluy;

	[Header("Lucky roulette")]
	public GameObject luckyPanel;
	public GameObject rankPanel;
	public Text[] txtRankNames;
	public Text[] txtRankScores;
	public Text[] txtChips;
	public Transform wheel;
	public float spinTime = 3f;

	public bool isEventCollectShow;
	public bool isShowLucky;

	/// <summary>
	/// Set by Show; before that, GetEventId gives an empty string and the notify mark stays off.
	/// </summary>
	MsgEventCollectItem eventInfo;
	List<MsgEventGift> giftInfos = new List<MsgEventGift>();
	List<MsgItem> collectedItems = new List<MsgItem>();
	int totalPoint;
	List<MsgItem> luckySpecialGifts = new List<MsgItem>();
	/// <summary>
	/// Gifts of the last successful draw, held until OnWheelStop spreads them; null when none are
	/// waiting.
	/// </summary>
	List<MsgItem> drawGifts;

	void Awake()
	{
		instance = this;
	}

	#region collect event
	public void Show(MsgEventCollectItem info)
	{
		if (info == null)
		{
			return;
		}
		eventInfo = info;
		giftInfos = info.GiftInfo;
		isEventCollectShow = true;
		eventPanel.SetActive(true);
		txtEventName.text = ResourceManager.getText(info.EventId.ToLower() + "_event_name", Languages.Package.INGAME, Languages.Lang.NONE);
		foreach (Button button in giftBoxButtons)
		{
			// The button's name is the gift id, so renaming a button in the scene changes the gift
			// it requests.
			string giftId = button.name;
			// Listeners are cleared first so that repeated Show calls do not stack several
			// exchange requests on one button.
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(delegate() { OnClickGiftBox(giftId); });
		}
		totalPoint = info.TotalGiftPoint;
		tichluy.Init(info.SavingGifts, totalPoint);
		UpdateEventTotalPoint(totalPoint);
		UpdateCurrentItemCollection(info.CollectedItems);
		InterfaceHandler.ShowAPopup();
		Global.sound.play_popup_open();
		Global.popupList.AddPopup(POPUP_EVENT);
	}

	public void Hide()
	{
		if (!isEventCollectShow)
		{
			return;
		}
		isEventCollectShow = false;
		eventPanel.SetActive(false);
		InterfaceHandler.HideAPopup();
		Global.sound.play_popup_close();
		Global.popupList.RemovePopup(POPUP_EVENT);
	}

	// a box takes one of each item collected: without one, the event shop offers the item missing
	public void OnClickGiftBox(string giftId)
	{
		Global.sound.play_click_open();
		// The first item in list order with an amount below 1 blocks the exchange, and 1 - Amount
		// is the number to buy: an amount of 0 asks for 1. An empty item list blocks nothing.
		MsgItem lack = collectedItems.Find(i => i.Amount < 1);
		if (lack != null)
		{
			UIEventBuyitem.instance.show(lack, 1 - lack.Amount);
			return;
		}
		UserData.instance.Event_sendExchangeGift(GetEventId(), giftId);
	}

	public MsgEventCollectItem GetEventInfo()
	{
		return eventInfo;
	}

	public string GetEventId()
	{
		return eventInfo != null ? eventInfo.EventId : string.Empty;
	}

	public int GetTichLuyPoint()
	{
		return totalPoint;
	}

	/// <summary>
	/// A linear search by id that returns null when no gift matches.
	/// </summary>
	public MsgEventGift GetGiftboxInfo(string giftId)
	{
		foreach (MsgEventGift gift in giftInfos)
		{
			if (gift.GiftId == giftId)
			{
				return gift;
			}
		}
		return null;
	}

	/// <summary>
	/// Falls back to addGiftPos when no button has that name, so the caller always gets a position.
	/// </summary>
	public Vector3 GetgiftboxPos(string giftId)
	{
		foreach (Button button in giftBoxButtons)
		{
			if (button.name == giftId)
			{
				return button.transform.position;
			}
		}
		return GetAddGiftPos();
	}

	public Vector3 GetAddGiftPos()
	{
		return addGiftPos.position;
	}

	public void UpdateCurrentGiftBoxInfo(List<MsgEventGift> gifts)
	{
		giftInfos = gifts;
	}

	/// <summary>
	/// Slot i shows item i, and slots past the list's count are hidden; collectedIcons is indexed
	/// alongside collectedAmounts and must be at least as long.
	/// </summary>
	public void UpdateCurrentItemCollection(List<MsgItem> items)
	{
		collectedItems = items;
		for (int i = 0; i < collectedAmounts.Length; i++)
		{
			bool has = i < collectedItems.Count;
			collectedAmounts[i].gameObject.SetActive(has);
			collectedIcons[i].gameObject.SetActive(has);
			if (has)
			{
				collectedAmounts[i].text = Utils.convertNumberToStringWithCommas(collectedItems[i].Amount);
				ResourceManager.getSprite(collectedItems[i], ref collectedIcons[i]);
			}
		}
		// The notify mark is checked again, since new amounts can make a box exchangeable or not.
		UpdateBtnExchangeGift(null);
	}

	public void UpdateEventTotalPoint(int point)
	{
		// Keeps totalPoint, the label and the tichluy panel on one value; GetTichLuyPoint returns
		// the stored value.
		totalPoint = point;
		txtTotalPoint.text = Utils.convertNumberToStringWithCommas(point);
		tichluy.UpdatePoint(point);
	}

	// after an exchange (or a change of the items collected): the notify mark shows while the items suffice for a box
	public void UpdateBtnExchangeGift(string giftId)
	{
		// giftId is not read; the mark depends only on EventCollectController's check for the
		// shown event.
		bool canExchange = eventInfo != null && EventCollectController.instance.EnoughItemToExchange(eventInfo.EventId);
		btnMainEventNotify.SetActive(canExchange);
	}
	#endregion

	#region lucky roulette
	public void ShowLucky()
	{
		isShowLucky = true;
		luckyPanel.SetActive(true);
		// The rank panel starts hidden each time, and Lucky_HandleRank opens it.
		rankPanel.SetActive(false);
		RefreshChips();
		InterfaceHandler.ShowAPopup();
		Global.sound.play_popup_open();
		Global.popupList.AddPopup(POPUP_LUCKY);
	}

	public void HideLucky()
	{
		if (!isShowLucky)
		{
			return;
		}
		isShowLucky = false;
		luckyPanel.SetActive(false);
		InterfaceHandler.HideAPopup();
		Global.sound.play_popup_close();
		Global.popupList.RemovePopup(POPUP_LUCKY);
	}

	// the lucky screen's buttons (a chip type: Defines.CollectionItem.YELLOW_CHIP or PURPLE_CHIP)
	public void OnClickFreeChip()
	{
		UserData.instance.LuckyDraw_sendGetFreeChip();
	}

	public void OnClickDraw(int chipType)
	{
		UserData.instance.LuckyDraw_sendDrawLuckyChip(chipType);
	}

	public void OnClickSpecialGift(int chipType)
	{
		UserData.instance.LuckyDraw_sendLuckyOpenChest(chipType);
	}

	public void OnClickRank()
	{
		UserData.instance.LuckyDraw_sendRankInfo();
	}

	public void OnClickTichLuyGift(int score)
	{
		UserData.instance.LuckyDraw_sendTichLuyGift(score);
	}

	void RefreshChips()
	{
		// Slot 0 shows YELLOW_CHIP and slot 1 the id after it; the loop stops at the smaller of
		// the label count and CHIP_TYPES.
		for (int i = 0; i < txtChips.Length && i < CHIP_TYPES; i++)
		{
			txtChips[i].text = Utils.convertNumberToStringWithCommas(UserData.instance.getItemCount((int)ItemMapping.Category.CHIP, Defines.CollectionItem.YELLOW_CHIP + i));
		}
	}

	public void Lucky_UpdateEventInfo(ResponseLuckyRouletteInfo resp)
	{
		luckySpecialGifts = resp.SpecialGifts;
		RefreshChips();
	}

	public List<MsgItem> Lucky_getListSpecialGift()
	{
		return luckySpecialGifts;
	}

	public void Lucky_HandleFreeChip(ResponseLuckyRouletteFreeChip resp)
	{
		RefreshChips();
	}

	// the wheel turns; its gifts fly out when it stops
	public void Lucky_HandleDraw(ResponseLuckyRoulettePlay resp)
	{
		RefreshChips();
		// The chips are redrawn whatever the result; only a success starts the spin.
		if (resp.Result != ResponseCode.SUCCESS)
		{
			return;
		}
		drawGifts = resp.Gifts;
		// A draw during a spin restarts the timer and replaces the waiting gifts, so only the
		// latest draw's gifts fly out.
		CancelInvoke("OnWheelStop");
		Invoke("OnWheelStop", spinTime);
	}

	void OnWheelStop()
	{
		if (drawGifts != null)
		{
			Global.SpamItem.SpamResource(drawGifts, wheel.position, 0f);
			// Cleared after use so the same gifts are never spread twice.
			drawGifts = null;
		}
	}

	public void Lucky_HandleOpenChest(ResponseLuckyRouletteOpenSpecialGift resp)
	{
		RefreshChips();
	}

	public void Lucky_HandleRank(ResponseGetRanking resp)
	{
		rankPanel.SetActive(resp.Result == ResponseCode.SUCCESS);
		for (int i = 0; i < txtRankNames.Length; i++)
		{
			// Rows past the ranking's count are blanked; txtRankScores must be at least as long as
			// txtRankNames.
			bool has = i < resp.Ranking.Count;
			txtRankNames[i].text = has ? resp.Ranking[i].User.DisplayName : string.Empty;
			txtRankScores[i].text = has ? Utils.convertNumberToStringWithCommas(resp.Ranking[i].Score) : string.Empty;
		}
	}

	public void Lucky_HandleTichLuyGift(ResponseLuckyRouletteGetBonus resp)
	{
		RefreshChips();
	}

	public void CallBackFromBuyItemChip(int shopID, int amount, MoneyType moneyType)
	{
		foreach (UIChipItemShop item in luckyPanel.GetComponentsInChildren<UIChipItemShop>())
		{
			// Only the first shop entry with that id gets the result; the chip labels are redrawn
			// either way.
			if (item.shopID == shopID)
			{
				item.callBackFromBuy(amount, moneyType);
				break;
			}
		}
		RefreshChips();
	}

	// chips are earned with orders and in the dog house
	public void CallBackGotoOrder()
	{
		// The roulette and its popup entry are closed before the order screen opens.
		HideLucky();
		Global.interfaceHandler.OnClickOrder();
	}

	public void CallBackGotoDoghouse()
	{
		HideLucky();
		Global.doghouseControl.show();
	}
	#endregion
}
