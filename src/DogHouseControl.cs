/*
 * show chooses the tab: the pet tab and its button exist only in the dog's room, and elsewhere the
 * house tab is forced. LoadTab rebuilds the list for a category from the shop's visible items plus
 * what the player owns, each type once and in ascending order. Buy callbacks from outside refresh
 * the items and fly the price and goods out of the shop. isShow is static, so HideSilence can
 * close the shop from anywhere with no sound.
 */
using System.Collections.Generic;
using Farm;
using UnityEngine;

// the pet house shop: the dogs (in the dog's room) and the pet houses, to buy or to choose
public class DogHouseControl : MonoBehaviour
{
	public const int POPUP_ID = 16;
	public const int TAB_PET = (int)CategoryEntity.MULTI_HOUSE_OBJECT;
	public const int TAB_HOUSE = (int)CategoryEntity.PETHOUSE;

	public static bool isShow;
	static DogHouseControl instance;

	public GameObject content;
	public Transform itemContainer;
	public GameObject pf_item;
	public GameObject btnTabPet;

	/// <summary>
	/// The last tab shown, which show opens again; outside the dog's room it becomes TAB_HOUSE and
	/// stays so.
	/// </summary>
	int curTab = TAB_PET;
	List<DogHouseItem> items = new List<DogHouseItem>();

	void Awake()
	{
		instance = this;
		Global.doghouseControl = this;
	}

	public void show()
	{
		bool dogRoom = PetRoomController.s_currentRoomType == global::PetType.PET_DOG;
		btnTabPet.SetActive(dogRoom);
		if (!dogRoom)
		{
			curTab = TAB_HOUSE;
		}
		// The popup count and the sound change only when the shop was closed, so show while open
		// only reloads the tab.
		if (!isShow)
		{
			isShow = true;
			content.SetActive(true);
			InterfaceHandler.ShowAPopup();
			Global.popupList.AddPopup(POPUP_ID);
			Global.sound.play_popup_open();
		}
		LoadTab(curTab);
	}

	public void OnClickTabPet()
	{
		LoadTab(TAB_PET);
	}

	public void OnClickTabHouse()
	{
		LoadTab(TAB_HOUSE);
	}

	// what the shop sells of the category, and what the player has of it
	void LoadTab(int cat)
	{
		curTab = cat;
		foreach (DogHouseItem item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		List<int> types = new List<int>();
		Dictionary<string, MsgShopItem> shopItems;
		if (UserData.instance.dictCategoryItemShop.TryGetValue(cat, out shopItems))
		{
			foreach (MsgShopItem shopItem in shopItems.Values)
			{
				// Hidden shop items are skipped, and a type sold by several shop items is listed
				// once.
				if (!shopItem.StatusHidden && !types.Contains(shopItem.SellItem.Type))
				{
					types.Add(shopItem.SellItem.Type);
				}
			}
		}
		if (cat == TAB_HOUSE)
		{
			// Owned houses are listed even when the shop no longer sells them; on the pet tab the
			// player's dogs are added by pet id.
			foreach (int house in UserData.instance.Pets.HouseStore)
			{
				if (!types.Contains(house))
				{
					types.Add(house);
				}
			}
		}
		else
		{
			foreach (MsgPet pet in UserData.instance.Pets.Pets)
			{
				if (pet.Type == global::PetType.PET_DOG && !types.Contains(pet.Id))
				{
					types.Add(pet.Id);
				}
			}
		}
		// Shop types 5 and 2 with owned 3 give the order 2, 3, 5.
		types.Sort();
		foreach (int type in types)
		{
			GameObject go = Instantiate(pf_item, itemContainer, false);
			go.SetActive(true);
			DogHouseItem item = go.GetComponent<DogHouseItem>();
			item.init(cat, type);
			items.Add(item);
		}
	}

	public void UpdatePetHouse()
	{
		foreach (DogHouseItem item in items)
		{
			item.updateData();
		}
	}

	public void callBackFromBuy(int shopID, int spendMoney, MoneyType moneyType, bool isNewPet)
	{
		// The bought item is found by either of the two shop ids it holds; every item is then
		// refreshed whether or not one matched.
		DogHouseItem bought = items.Find(i => i.shopID == shopID || i.shopGoldID == shopID);
		if (bought != null)
		{
			bought.callBackFromBuy(shopID, spendMoney, moneyType);
		}
		UpdatePetHouse();
		if (isNewPet)
		{
			UserData.instance.refreshHUD();
		}
	}

	public void callBackFromBuyDogItem(int shopID, int buyAmount, MoneyType moneyType)
	{
		ShowBought(shopID, buyAmount, moneyType);
	}

	public void callBackFromBuyGardenBoostItem(int shopID, int buyAmount, MoneyType moneyType)
	{
		ShowBought(shopID, buyAmount, moneyType);
	}

	// the price paid and the items gained fly out of the shop
	void ShowBought(int shopID, int buyAmount, MoneyType moneyType)
	{
		MsgShopItem shopItem = UserData.instance.getShopItem(shopID);
		if (shopItem == null)
		{
			return;
		}
		// Diamond and pet heart have their own price and any other money type pays gold: a gold
		// price of 100 with 3 bought shows -300 gold and three times the amount sold.
		long price = moneyType == MoneyType.USE_DIAMOND ? shopItem.PriceDiamond : moneyType == MoneyType.USE_PET_HEART ? shopItem.PricePetHeart : shopItem.PriceGold;
		Vector3 position = content.transform.position;
		Global.SpamItem.SpamResource(moneyType, -price * buyAmount, position);
		Global.SpamItem.SpamResource(shopItem.SellItem.Category, shopItem.SellItem.Type, shopItem.SellItem.Amount * buyAmount, position);
		Global.sound.play_coin();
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
		// Closes only when an instance exists and the shop is shown, and plays no close sound.
		if (instance != null && isShow)
		{
			instance.Close();
		}
	}
}
