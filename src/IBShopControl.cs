/*
 * Shows the promotion whose time window holds the current server time, builds one UIItemShop per
 * promotion item found in the shop, and opens as a registered popup. While shown, Update counts
 * down to the promotion's end and closes the shop when it runs out. Purchases refresh every item
 * in place.
 */
using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;

// the promotion shop: the items of the promotion running now, at their promotion prices (UIItemShop), until it ends
public class IBShopControl : MonoBehaviour
{
	public const int POPUP_ID = 18;

	public GameObject content;
	public Transform itemContainer;
	public GameObject pf_item;
	public Text txtTime;

	public bool isShow;

	MsgUserPromotionShop promotion;
	List<UIItemShop> items = new List<UIItemShop>();

	public void init()
	{
		isShow = false;
		content.SetActive(false);
	}

	void Update()
	{
		if (isShow && promotion != null)
		{
			// Clamped to zero for display; at zero or below the shop closes on this frame.
			long remain = promotion.TimeEnd - UserData.getServerTimeLong();
			txtTime.text = Utils.ConvertLongSecondToString(remain > 0 ? remain : 0, TIME_FORMAT.DAY_THEN_MORE_DETAILS);
			if (remain <= 0)
			{
				hide();
			}
		}
	}

	MsgUserPromotionShop GetRunningPromotion()
	{
		long now = UserData.getServerTimeLong();
		// The start is inclusive and the end exclusive; the first match wins.
		return UserData.instance.PromoShop.Find(p => p.TimeStart <= now && now < p.TimeEnd);
	}

	public void showPromotion()
	{
		promotion = GetRunningPromotion();
		// With no running promotion the popup does not open and earlier items stay.
		if (promotion == null)
		{
			return;
		}
		foreach (UIItemShop item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		foreach (MsgPromotionShopItemConst promoItem in promotion.PromoItems)
		{
			MsgShopItem shopItem = UserData.instance.getShopItem(promoItem.ShopId);
			// Promotion items with no matching shop entry are skipped.
			if (shopItem == null)
			{
				continue;
			}
			GameObject go = Instantiate(pf_item, itemContainer, false);
			go.SetActive(true);
			UIItemShop item = go.GetComponent<UIItemShop>();
			item.init(shopItem, 0, true, 0);
			items.Add(item);
		}
		// A second call while shown only rebuilds the list, so the popup is registered once.
		if (!isShow)
		{
			isShow = true;
			content.SetActive(true);
			InterfaceHandler.ShowAPopup();
			Global.popupList.AddPopup(POPUP_ID);
			Global.sound.play_popup_open();
		}
	}

	// a purchase changes what is left to buy today and what the player owns
	public void CallBackFromBuy()
	{
		if (!isShow)
		{
			return;
		}
		Global.sound.play_coin();
		foreach (UIItemShop item in items)
		{
			item.refesh();
		}
	}

	public void CallBackFromBuyPet()
	{
		CallBackFromBuy();
	}

	public void hide()
	{
		if (isShow)
		{
			// The close sound plays only when the shop was actually open.
			HideSilence();
			Global.sound.play_popup_close();
		}
	}

	public void HideSilence()
	{
		if (isShow)
		{
			isShow = false;
			content.SetActive(false);
			InterfaceHandler.HideAPopup();
			Global.popupList.RemovePopup(POPUP_ID);
		}
	}
}
