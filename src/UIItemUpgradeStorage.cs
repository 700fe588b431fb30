/*
 * Shows one item needed for a storage upgrade: its icon, how many the user holds against the
 * required count, and either a check mark or buy and ask-help buttons. When the user is short,
 * init looks up the first shop entry that sells the item and takes its diamond price and shop ID.
 * onClickBuy sends the purchase with those two values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine;

public class UIItemUpgradeStorage : MonoBehaviour
{
	private CommonItem loginCallbackParam;

	public Image imgIconItem;
	public Text TextAmount;
	public Text priceDiamond;
	public GameObject go_btn;
	public GameObject go_iconCheck;
	public GameObject go_btnAskHelp;
	
	private int type;
	private Farm.MsgItem info;

	public ItemHintController hint;
	public ItemHintController hintInfo;

	int requiredAmount = 10;
	long userHave = 1;
	int diamond = 1;

	/// <summary>
	/// Fixed category used for the held-count lookup, the shop search and ask requests. The icon
	/// and hints use the message's own category instead.
	/// </summary>
	int cat = 7;

	/// <summary>
	/// These stay -1 until init finds a matching shop entry, and are not set at all when the user
	/// already has enough.
	/// </summary>
	int price = -1;
	int shopID = -1;

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void init (Farm.MsgItem info_)
	{		
		info = info_;
		type = info.Type;
		
		userHave = UserData.instance.getItemCount(cat,type);
		requiredAmount = (int)info.Amount;

		ResourceManager.getSprite (info.Category, info.Type, ref imgIconItem);
			
		// For example, holding 12 of a required 10 shows the check mark and 12/10 with the count
		// in green. Holding 3 shows the buttons and 3/10 with the count in red.
		if(userHave >= requiredAmount)
		{
			go_btn.SetActive(false);
			go_iconCheck.SetActive(true);
			go_btnAskHelp.SetActive(false);
			
			TextAmount.color = Color.black;
			TextAmount.text = (" <color=#0AD100ff>" + userHave.ToString() + "</color>/" + requiredAmount);
		}
		else
		{
			go_btn.SetActive(true);
			go_iconCheck.SetActive(false);
			go_btnAskHelp.SetActive(true);
			TextAmount.color = Color.red;
			TextAmount.text = (" <color=#ff0000ff>" + userHave.ToString() + "</color>/" + requiredAmount);

			List<Farm.MsgShopItem> itemsShoplist = UserData.instance.constItemShopList;
			foreach(Farm.MsgShopItem itemShop in itemsShoplist)
			{
				if(itemShop.SellItem.Category == cat && itemShop.SellItem.Type == type)
				{
					price = itemShop.PriceDiamond;
					shopID = itemShop.Id;

					priceDiamond.text = itemShop.PriceDiamond.ToString();
					break;
				}
			}
		}

		hint.cat = hintInfo.cat = info.Category;
		hint.type = hintInfo.type = info.Type;
	}

	public void onClickAskFriend ()
	{
		Utils.debug ("onClickAskFriend");
		Global.sound.play_click_open ();

		onClickAsk (new CommonItem (cat, type, 0));
	}

	public void onClickInfo ()
	{
		Utils.debug ("onClickInfo");
		Global.sound.play_click_open ();
	}

	public void onClickBuy ()
	{	
		Utils.debug ("onClickBuy");

		// The purchase request and the fly-out of -price diamonds happen only when
		// isEnoughDiamond, called with true, reports enough.
		if(UserData.instance.isEnoughDiamond(price, true))
		{
			UserData.instance.send_ShopBuy(shopID, 1, Farm.MoneyType.USE_DIAMOND);
			Global.SpamItem.SpamResource(Farm.MoneyType.USE_DIAMOND, -price, go_btn.transform.position);
		}
	}

	void onClickAsk (CommonItem cItem)
	{
	}

	void onLoginCallback ()
	{
	}
}
