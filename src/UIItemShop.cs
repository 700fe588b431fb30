/*
 * Shows one shop offer and sends its purchase. init copies the category, type and amount from the
 * MsgShopItem, along with a purchase multiplier. refesh then works out the unit prices, using a
 * running promotion in the normal shop, and shows the price buttons, struck display prices, level
 * lock and daily counter. Every buy click goes through buy, which checks the global lock, the
 * level, the daily gold limit and the player's funds before sending an event purchase or a shop
 * purchase through UserData. The two callbacks then fly the spent currency from its button and the
 * gained item from the icon. init must run first, since refesh and buy read shopinfo.
 */
using Farm;
using UnityEngine;
using UnityEngine.UI;

// one item of the shop (ShopHandler) or of the event item shop (UIEventBuyitem)
public class UIItemShop : MonoBehaviour
{
	public TweenAlpha twAlpha;
	public Image imageIcon;
	public Image hintIcon2;
	public Text txtName;
	public Text txtAmount;
	public Text txtLimit;
	public GameObject lockLevel;
	public Text txtLockLevel;

	public GameObject btnPriceGold;
	public GameObject btnPriceDiamond;
	public GameObject btnPriceStamp;
	public Text txtPriceGold;
	public Text txtPriceDiamond;
	public Text txtPriceStamp;
	public Text txtSaleGold;
	public Text txtSaleDiamond;

	public int shopID;

	MsgShopItem shopinfo;
	int cat;
	int type;
	long amount;
	/// <summary>
	/// Multiplies every shown and checked price and is sent with the purchase; init turns a
	/// needAmount of 0 or less into 1.
	/// </summary>
	int buyAmount = 1;
	/// <summary>
	/// Empty means the normal shop; any id turns off promotions and the decoration preview and
	/// routes buy to the event request.
	/// </summary>
	string eventID = string.Empty;
	/// <summary>
	/// Unit prices after any promotion, written by refesh; buy and callBackFromBuy multiply them.
	/// </summary>
	int priceGold;
	int priceDiamond;
	int priceStamp;

	public void init(MsgShopItem info, int sType, bool showHint, int needAmount)
	{
		shopinfo = info;
		shopID = info.Id;
		cat = info.SellItem.Category;
		type = info.SellItem.Type;
		amount = info.SellItem.Amount;
		buyAmount = needAmount > 0 ? needAmount : 1;
		// Clears an event id left from earlier use, so a reused item counts as a normal shop item
		// until SetEventid is called again.
		eventID = string.Empty;

		ResourceManager.getSprite(cat, type, ref imageIcon, true);
		txtName.text = ResourceManager.getName(cat, type, Languages.Lang.NONE);
		// An amount of 1 or less is shown bare and more gets an x, so 1 gives "1" and 5 gives
		// "x5".
		txtAmount.text = amount <= 1 ? amount.ToString() : "x" + amount;
		hintIcon2.gameObject.SetActive(showHint);
		refesh();
	}

	public void SetEventid(string id)
	{
		eventID = id;
		refesh();
	}

	// prices (with the promotion on sale), the level lock and the daily limit, as they are now
	public void refesh()
	{
		priceGold = shopinfo.PriceGold;
		priceDiamond = shopinfo.PriceDiamond;
		priceStamp = shopinfo.PriceBonusStamp;
		int displayGold = shopinfo.DisplayPriceGold;
		int displayDiamond = shopinfo.DisplayPriceDiamond;
		MsgPromotionShopItemConst promoItem;
		MsgUserPromotionShop promo;
		// A promotion counts only in the normal shop, only when both promotion dictionaries hold
		// this shop id, and only while the server time is strictly inside its window. It replaces
		// just the price of its own currency: a gold promo at price 80, display 100 and buyAmount
		// 2 shows a button of 160 with 200 struck.
		if (eventID.Length == 0 && UserData.instance.PromoShopDict.TryGetValue(shopID, out promoItem)
			&& UserData.instance.PromoIDDict.TryGetValue(shopID, out promo)
			&& promo.TimeStart < UserData.getServerTimeLong() && UserData.getServerTimeLong() < promo.TimeEnd)
		{
			if (promoItem.MoneyType == MoneyType.USE_GOLD)
			{
				priceGold = (int)promoItem.Price;
				displayGold = (int)promoItem.DisplayPrice;
			}
			else if (promoItem.MoneyType == MoneyType.USE_DIAMOND)
			{
				priceDiamond = (int)promoItem.Price;
				displayDiamond = (int)promoItem.DisplayPrice;
			}
		}
		ShowPrice(btnPriceGold, txtPriceGold, txtSaleGold, priceGold * buyAmount, displayGold * buyAmount);
		ShowPrice(btnPriceDiamond, txtPriceDiamond, txtSaleDiamond, priceDiamond * buyAmount, displayDiamond * buyAmount);
		// Stamps have no sale text, and the null skips that part.
		ShowPrice(btnPriceStamp, txtPriceStamp, null, priceStamp * buyAmount, priceStamp * buyAmount);

		bool isLocked = shopinfo.RequireLevel > UserData.instance.level;
		lockLevel.SetActive(isLocked);
		txtLockLevel.text = ResourceManager.getTextWithPara("require_level", shopinfo.RequireLevel.ToString(), Languages.Package.INGAME);

		// A limit of 0 hides the counter; otherwise it reads bought/limit, e.g. "3/5".
		txtLimit.gameObject.SetActive(shopinfo.LimitBuyByGoldAmountDaily > 0);
		txtLimit.text = UserData.instance.getCountBuyItemShop(shopID) + "/" + shopinfo.LimitBuyByGoldAmountDaily;
	}

	void ShowPrice(GameObject button, Text txtPrice, Text txtSale, int price, int displayPrice)
	{
		// A price of 0 hides the button, so a currency the item is not sold for disappears. The
		// sale text shows only when the display price is above the price.
		button.SetActive(price > 0);
		txtPrice.text = Utils.convertNumberToStringWithCommas(price);
		if (txtSale != null)
		{
			txtSale.gameObject.SetActive(price > 0 && displayPrice > price);
			txtSale.text = Utils.convertNumberToStringWithCommas(displayPrice);
		}
	}

	#region buy
	public void onClickGold()
	{
		buy(MoneyType.USE_GOLD);
	}

	public void onClickDiamond()
	{
		buy(MoneyType.USE_DIAMOND);
	}

	public void onClickStamp()
	{
		buy(MoneyType.USE_BONUS_STAMP);
	}

	// a background is seen in the garden before it is bought
	public void onClickPreview()
	{
		// Decorations in the normal shop open the background preview; everything else, event
		// decorations included, shows the hint board at this item.
		if (cat == Defines.Category.CATEGORY_DECORATION && eventID.Length == 0)
		{
			Global.UImanager.previewBg.show(shopinfo);
		}
		else
		{
			Global.hintboard.show(cat, type, transform.position, amount);
		}
	}

	void buy(MoneyType moneyType)
	{
		// Returns without a message when buying is locked or the player's level is too low.
		if (ShopHandler.s_isBuyItemLocked || shopinfo.RequireLevel > UserData.instance.level)
		{
			return;
		}
		// A decoration bought with gold or diamonds in the normal shop only opens the preview;
		// paying with stamps buys it at once.
		if (cat == Defines.Category.CATEGORY_DECORATION && eventID.Length == 0 && moneyType != MoneyType.USE_BONUS_STAMP)
		{
			onClickPreview();
			return;
		}
		if (moneyType == MoneyType.USE_GOLD)
		{
			// The daily limit counts only gold purchases.
			if (shopinfo.LimitBuyByGoldAmountDaily > 0 && UserData.instance.getCountBuyItemShop(shopID) >= shopinfo.LimitBuyByGoldAmountDaily)
			{
				NotifyController.printID("too_much_buy_gold");
				return;
			}
			if (!UserData.instance.isEnoughGold(priceGold * buyAmount, true))
			{
				return;
			}
		}
		else if (moneyType == MoneyType.USE_DIAMOND)
		{
			if (!UserData.instance.isEnoughDiamond(priceDiamond * buyAmount, true))
			{
				return;
			}
		}
		else if (UserData.instance.getItemCount(Defines.Category.CATEGORY_COLLECTION_ITEM, 7) < priceStamp * buyAmount)
		{
			NotifyController.printID("not_enough_stamp");
			return;
		}

		if (eventID.Length > 0)
		{
			// The event request has only gold and stamp flags, so both false means diamonds.
			UserData.instance.Event_sendBuyShopItem(shopID, moneyType == MoneyType.USE_GOLD, moneyType == MoneyType.USE_BONUS_STAMP, buyAmount);
		}
		else
		{
			UserData.instance.send_ShopBuy(shopID, buyAmount, moneyType);
		}
	}

	/// <summary>
	/// bought is the purchased count. Buying 2 at priceGold 80 flies -160 from the gold button and
	/// 2 × amount of the item from the icon; a stamp purchase flies no currency.
	/// </summary>
	public void callBackFromBuy(int bought, MoneyType moneyType)
	{
		Global.sound.play_coin();
		if (moneyType == MoneyType.USE_DIAMOND)
		{
			Global.SpamItem.SpamResource(moneyType, -bought * priceDiamond, btnPriceDiamond.transform.position);
		}
		else if (moneyType == MoneyType.USE_GOLD)
		{
			Global.SpamItem.SpamResource(moneyType, -bought * priceGold, btnPriceGold.transform.position);
		}
		Global.SpamItem.SpamResource(cat, type, bought * amount, imageIcon.transform.position);
	}

	public void EventItemcallBackFromBuy(ResponseBuyEventItem resp)
	{
		Global.sound.play_coin();
		if (resp.Currency != null)
		{
			GameObject button = resp.UseGold ? btnPriceGold : btnPriceDiamond;
			// The spent amount comes from the response, not from the local price.
			Global.SpamItem.SpamResource(resp.UseGold ? MoneyType.USE_GOLD : MoneyType.USE_DIAMOND, -resp.Currency.Amount, button.transform.position);
		}
		if (resp.CurrentBuyItem != null)
		{
			Global.SpamItem.SpamResource(resp.CurrentBuyItem.Category, resp.CurrentBuyItem.Type, resp.CurrentBuyItem.Amount, imageIcon.transform.position);
		}
	}
	#endregion

	public int GetCat()
	{
		return cat;
	}

	/// <summary>
	/// new hides object.GetType only for calls through a UIItemShop reference, which get the item
	/// type; calls through object or Component still get the System.Type.
	/// </summary>
	public new int GetType()
	{
		return type;
	}

	public long GetAmount()
	{
		return amount;
	}

	public int GetGoldPrice()
	{
		return priceGold;
	}

	public int GetDiamondPrice()
	{
		return priceDiamond;
	}
}
