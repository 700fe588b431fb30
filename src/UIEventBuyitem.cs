/*
 * Opens a panel of shop offers for one event item. show reads every offer from
 * EventCollectController and keeps those matching the item's category and type. It sorts them by
 * event item amount, turns each into a MsgShopItem priced in diamonds or, failing that, in gold,
 * and spawns a UIItemShop view per entry under eventItemLists. The panel is registered with
 * Global.popupList while open, and hide unregisters it and destroys the views. DoneBuyItem hands a
 * purchase response to the matching view and closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

using Farm;
using UnityEngine.UI;
public class UIEventBuyitem : MonoBehaviour {

	public static UIEventBuyitem instance;

	public GameObject mainContainer;
	public Text HintText;
	public GameObject eventItemLists;
	public GameObject m_prefabShopItem;
	public List<GameObject> lstItemShops = new List<GameObject>();
	int shopID;
	long amount;
	MsgEventItemSale shopItem;
	long priceGold;
	long priceDiamond;

	void Start()
	{
		instance = this;
	}

	public void show (MsgItem eventItem,long needamount)
	{
		// Ends up holding the id of the last offer added; it is passed to the views only when it
		// is not empty.
		string EventID = string.Empty;
		amount = needamount;
		List<MsgEventItemSale> totalShopItem = EventCollectController.instance.GetEventShopInfo();
		List<MsgEventItemSale> thisItemShop = new List<MsgEventItemSale>();
		// find total item of this itemshop
		shopID = 0;
		for (int i = 0; i < totalShopItem.Count; i++)
		{
			if (totalShopItem[i].EventItem.Category == eventItem.Category && totalShopItem[i].EventItem.Type == eventItem.Type)
			{
				thisItemShop.Add(totalShopItem[i]);
			}
		}

        //Sort exchage items list
        thisItemShop.Sort((a, b) => { return a.EventItem.Amount.CompareTo(b.EventItem.Amount); });

		// With no matching offers nothing is shown and no popup is registered.
		if (thisItemShop.Count > 0)
		{
			string itemName = ResourceManager.getName(eventItem.Category, eventItem.Type);
			HintText.text = string.Format(ResourceManager.getText("event_bd_hint"), itemName);

			List<MsgShopItem> shopDisplayItem = new List<MsgShopItem>();
			foreach(MsgEventItemSale item in thisItemShop)
            {
                // An offer with a positive diamond value yields only a diamond entry. The gold
                // entry is used only when the diamond value is 0 or less, and an offer with
                // neither value positive yields nothing.
                bool didWeAddDiamondItem = false;
                if(item.DiamondValue > 0)
                {
                    MsgShopItem shopItem_b2 = new MsgShopItem();
                    shopItem_b2.Id = item.ShopId;
                    shopItem_b2.DisplayPriceGold = -1;
                    shopItem_b2.DisplayPriceDiamond = item.DiamondValue;
                    shopItem_b2.SellItem = item.EventItem;
                    shopItem_b2.PriceGold = -1;
                    shopItem_b2.PriceDiamond = item.DiamondValue;
					EventID = item.EventId;
					shopDisplayItem.Add(shopItem_b2);
                    didWeAddDiamondItem = true;
                }

				if(item.GoldValue > 0 && !didWeAddDiamondItem)
                {
                    MsgShopItem shopItem_b = new MsgShopItem();
                    shopItem_b.Id = item.ShopId;
                    shopItem_b.DisplayPriceGold = item.GoldValue;
                    shopItem_b.DisplayPriceDiamond = -1;
                    shopItem_b.SellItem = item.EventItem;
                    shopItem_b.PriceGold = item.GoldValue;
                    shopItem_b.PriceDiamond = -1;
					EventID = item.EventId;
					shopDisplayItem.Add(shopItem_b);
                }
			}
			
			int count = 0;
			foreach (MsgShopItem item in shopDisplayItem)
			{
				GameObject go = GameObject.Instantiate(m_prefabShopItem);
				go.SetActive(false);
				// Only the first view, the one with the smallest event item amount after sorting,
				// receives the needed amount; every later view gets 0.
				if(count == 0){
					go.GetComponent<UIItemShop>().init(item,(int)ItemMapping.Category.ITEM,true,(int)amount);
				}
				else{
					go.GetComponent<UIItemShop>().init(item,(int)ItemMapping.Category.ITEM,true,0);
				}			
				
				go.GetComponent<UIItemShop>().hintIcon2.gameObject.SetActive(false);
				if(EventID.Length > 0){
					go.GetComponent<UIItemShop>().SetEventid(EventID);
				}
				
				go.transform.SetParent(eventItemLists.transform, false);
				go.SetActive(true);
				lstItemShops.Add(go);
				count++;
			}
			
			mainContainer.SetActive(true);
			Global.popupList.AddPopup(CmdButtonAction.BUY_EVENT_ITEM_PANEL);
		}
	}

	public void hide ()
	{
		mainContainer.SetActive(false);
		Global.popupList.RemovePopup(CmdButtonAction.BUY_EVENT_ITEM_PANEL);
		deactive ();
	}

	public void deactive(){
		//Reset List
		for (int i = 0; i < lstItemShops.Count; i++)
		{
			// Deactivating before Destroy hides the view at once, because Unity destroys the
			// object only at the end of the frame.
			lstItemShops[i].SetActive(false);
			Destroy(lstItemShops[i]);
		}
		lstItemShops.Clear();
	}

	public void closePanel ()
	{

	}

	public void onButtonGold ()
	{

		if (UserData.instance.isEnoughGold((int)priceGold))
		{
			// send cmd
			UserData.instance.Event_sendBuyShopItem(shopID, true, false , (int)amount);
		}
	}

	public void onButtonDiamond ()
	{
		if (UserData.instance.isEnoughDiamond((int)priceDiamond))
		{
			// send cmd
			UserData.instance.Event_sendBuyShopItem(shopID, false, false , (int)amount);
		}
	}

	public void DoneBuyItem(ResponseBuyEventItem respon)
	{
		UIItemShop[] Items = eventItemLists.GetComponentsInChildren<UIItemShop> ();
		foreach(UIItemShop tempItem in Items)
		{
			// A view matches when its category, type and amount equal the bought item and it has a
			// positive price in the currency used. Only the first match is updated, and the panel
			// closes whether or not one was found.
			if (respon.CurrentBuyItem != null && respon.ShopItem != null && 
				respon.CurrentBuyItem.Category == tempItem.GetCat () &&
				respon.CurrentBuyItem.Type == tempItem.GetType () &&
				respon.CurrentBuyItem.Amount == tempItem.GetAmount ())
			{
				if ((respon.UseGold && tempItem.GetGoldPrice() > 0) 
					|| (!respon.UseGold && tempItem.GetDiamondPrice() > 0))
				{
					tempItem.EventItemcallBackFromBuy(respon);
					tempItem.refesh();
					break;
				}
			}
		}

		hide ();
	}
}
