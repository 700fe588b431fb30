/*
 * Shows one shop entry with its icon, amount and gold and diamond price buttons. Through init2 it
 * can instead show a chip icon with a button that sends the player to orders or the dog house.
 * init copies the MsgShopItem fields that the buy handlers need. The buy handlers check the
 * balance through UserData and request one unit. callBackFromBuy then plays the coin sound and
 * spawns the spent currency and the received items at their screen spots.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;

public class UIChipItemShop : MonoBehaviour {
	public const int TYPE_SHOP = 1;
	public const int TYPE_ORDER = 2;
	public const int TYPE_DOGHOUSE = 3;
	public TweenAlpha twAlpha;
	public Image imageIcon;
	public Text txtAmount;
	public Text txtName;
	public Text txtDesc;

	public GameObject btnPriceGold;
	public GameObject btnPriceDiamond;
	public GameObject btnGotoOrder;
	public GameObject btnGotoDogHouse;

	public Text txtPriceGold;
	public Text txtPriceDiamond;

	public int shopID;
	private int cat;
	private int type;
	private int amount;

	private MsgShopItem shopinfo;
	private int shopType;
	private int chipType;

	private int displayPriceGold;
	private int displayPricedDiamond;
	private int PriceGold;
	private int PriceDiamond;

	void Awake ()
	{
        
    }

	// Use this for initialization
	void Start ()
	{
		

	}
	
	// Update is called once per frame
	void Update ()
	{
		

	}

	public void init(MsgShopItem info_,int sType = TYPE_SHOP)
	{
		shopinfo = info_;
		shopType = sType;
		shopID = shopinfo.Id;
		cat = shopinfo.SellItem.Category;
		type = shopinfo.SellItem.Type;
		amount = (int)shopinfo.SellItem.Amount;
		ResourceManager.getSprite (cat, type, ref imageIcon);

		displayPriceGold = (int)shopinfo.DisplayPriceGold;
		displayPricedDiamond = (int)shopinfo.DisplayPriceDiamond;
		PriceGold = (int)shopinfo.PriceGold;
		PriceDiamond = (int)shopinfo.PriceDiamond;
        // An amount of 1 or less shows the bare number; larger amounts get an x prefix, so 5 reads
        // x5.
        if (amount <= 1)
        {
            txtAmount.text = amount.ToString();
        }
        else
        {
            txtAmount.text = "x" + amount.ToString();
        }

		// A negative price hides its button, while 0 still shows it. Shown prices get thousands
		// separators from Utils.
		if (PriceGold < 0) {
			btnPriceGold.SetActive (false);
		} else {
			btnPriceGold.SetActive (true);
			txtPriceGold.text = Utils.convertNumberToStringWithCommas (PriceGold);
		}

		if (PriceDiamond < 0) {
			btnPriceDiamond.SetActive (false);
		} else {
			btnPriceDiamond.SetActive (true);
			txtPriceDiamond.text = Utils.convertNumberToStringWithCommas (PriceDiamond);
		}
	}

	public void init2(int _chipType, int sType){
		shopType = sType;
		chipType = _chipType;
		cat = (int)ItemMapping.Category.CHIP;
		type = _chipType;
		ResourceManager.getSprite (cat, type, ref imageIcon);
		// Only TYPE_ORDER and TYPE_DOGHOUSE activate a button; any other type, TYPE_SHOP included,
		// leaves both buttons as they were.
		switch (shopType) {
		case TYPE_ORDER:
			btnGotoOrder.SetActive (true);
			break;
		case TYPE_DOGHOUSE:
			btnGotoDogHouse.SetActive (true);
			break;
		}
	}

	public void onGotoOrder(){
		UIEventCollectManager.instance.CallBackGotoOrder ();
	}

	public void onGotoDoghouse(){
		UIEventCollectManager.instance.CallBackGotoDoghouse ();
	}

	public void onBuyDiamond(){
		if (UserData.instance.isEnoughDiamond (PriceDiamond)) {
			UserData.instance.send_ShopBuy (shopinfo.Id, 1, MoneyType.USE_DIAMOND);
		}
	}

	public void onBuyGold(){
		if (UserData.instance.isEnoughGold (PriceGold)) {
			UserData.instance.send_ShopBuy (shopinfo.Id, 1, MoneyType.USE_GOLD);
		}
	}

	public void callBackFromBuy(int buyAmount, MoneyType moneyType){	
		Global.sound.play_coin();
		if (moneyType == MoneyType.USE_DIAMOND) {
			// Spent currency is spawned as a negative amount: buying 2 at 15 diamonds spawns -30
			// at the diamond button. The item amount spawned is buyAmount times the stack size.
			Global.SpamItem.SpamResource(moneyType, -buyAmount * PriceDiamond, btnPriceDiamond.transform.position);
		} else {
			Global.SpamItem.SpamResource (moneyType, -buyAmount * PriceGold, btnPriceGold.transform.position);
		}
		Global.SpamItem.SpamResource (cat, type, buyAmount * shopinfo.SellItem.Amount, imageIcon.transform.position);
	}
}
