using UnityEngine;
using UnityEngine.UI;
using Farm;

// The chest in a friend's garden and its popup: the visitor opens it free (when a garden buff gives free openings)
// or pays gold or diamonds; the reply opens the chest (BGObjectsHandler.StartOpenChest).
public class PopUpUnlockChestHandler : MonoBehaviour
{
	// false when a new friend is visited: the popup then opens by itself once
	public static bool lockChest = true;

	public GameObject container;
	public Text goldPriceText;
	public Text diamondPriceText;
	// prices of opening a chest, as the scene sets them (the server checks them)
	public int priceGold;
	public int priceDiamond;

	private bool isShow;

	void Awake()
	{
		Global.unlockChestHandler = this;
		container.SetActive(false);
	}

	public void LoadChest(ResponseFriendVisit response)
	{
		bool hasChest = response.Result == ResponseCode.SUCCESS && response.FriendId != UserData.instance.userGameID;
		BGObjectsHandler.instance.chestBtn.SetActive(hasChest);
		if (!hasChest)
		{
			return;
		}
		BGObjectsHandler.instance.ShowIdleChest();
		if (!lockChest)
		{
			lockChest = true;
			Show();
		}
	}

	// the chest is touched
	public void Show()
	{
		goldPriceText.text = Utils.convertNumberToStringWithCommas(priceGold);
		diamondPriceText.text = Utils.convertNumberToStringWithCommas(priceDiamond);
		if (!isShow)
		{
			InterfaceHandler.ShowAPopup();
			Global.sound.play_popup_open();
		}
		container.SetActive(true);
		isShow = true;
	}

	public void Hide()
	{
		if (Close())
		{
			Global.sound.play_popup_close();
		}
	}

	public static void HideSilence()
	{
		if (Global.unlockChestHandler != null)
		{
			Global.unlockChestHandler.Close();
		}
	}

	public void OnClickFree()
	{
		UserData.instance.requestFreeChest();
	}

	public void OnClickGold()
	{
		if (UserData.instance.isEnoughGold(priceGold, true))
		{
			UserData.instance.requestPayChest(priceGold, (int)ItemCategory.GOLD);
		}
	}

	public void OnClickDiamond()
	{
		if (UserData.instance.isEnoughDiamond(priceDiamond, true))
		{
			UserData.instance.requestPayChest(priceDiamond, (int)ItemCategory.DIAMOND);
		}
	}

	bool Close()
	{
		if (!isShow)
		{
			return false;
		}
		container.SetActive(false);
		isShow = false;
		InterfaceHandler.HideAPopup();
		return true;
	}
}
