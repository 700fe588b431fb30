/*
 * Drives the panel that upgrades one mix-plant slot by a level, paid with gold or diamonds. Show
 * looks up the level constants matching the slot's level, and InitUI fills the level, cost,
 * success-rate and ladybug texts from them. An upgrade click checks resources and the required
 * player level, then sends the request through SFusionSeedManager with the chosen clover count.
 * Further clicks are blocked until OnUpgradeResult arrives. The result animation's callback then
 * moves to the next level's constants on success, or redraws the panel on failure while keeping
 * the clover choice. The ladybug section prices any shortfall, using an active promotion when one
 * is found.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Farm;

public class FS_UpgradeSlotHandler : MonoBehaviour {

	public FS_UpgradeResultHandler refUpgradeResult ;
	public FS_CloverSelectHandler cloverSection;

	public Text txtSuccessRate 	;
	public Text txtOldLevel 	;
	public Text txtNewLevel 	;
	public Text txtGoldValue ;
	public Text txtDiamondValue ;
	public Text txtNumBugLost 	;
	public Text txtNumBugNeed 	;
	public Text txtPriceLadyBug ;
	public Text txtPriceSaleLadyOld ;
	public Text txtPriceSaleLadyDisplay ;

	public Button btnBuyLadyBug 	;
	public Button btnBuyLadyBugSale ;

	/// <summary>
	/// Constants for the slot's current level; set by Show and advanced one level after a
	/// successful upgrade.
	/// </summary>
	private MsgMixPlantSlotLevelConst theConst ;
	private int priceLady ;
	private int crAmountLady ;
	/// <summary>
	/// Ladybugs the diamond upgrade needs, set by InitIngredientSection and compared by
	/// InitLadyBugSection against the owned count.
	/// </summary>
	private int ladyNeed;
	private int amountNeedMore;
	private int promotionLadyID;
	private MsgPromotionShopItemConst promotionLadyItem;

	private MsgMixPlantSlotInfo crSlotInfo;

	/// <summary>
	/// True from sending an upgrade request until OnUpgradeResult, so repeated clicks send nothing.
	/// </summary>
	private bool isWaitingResponse = false;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnClickUpdateClover(int amount){
		cloverSection.UpdateAmount(amount,this);
		UpdateSuccessText();
	}


	public void Show(MsgMixPlantSlotInfo info)
	{
		crSlotInfo=info;

		// Linear search by level; when no entry matches, theConst keeps whatever it held before.
		foreach(MsgMixPlantSlotLevelConst level in SFusionSeedManager.s_ListSlotLevelConst)
		{
			if (level.Level==info.Level)
			{
				theConst=level;
				break;
			}
		}
		
		gameObject.SetActive(true);

		InitUI();
		Global.sound.play_PanelOpen();

		Global.popupList.AddPopup(60);

	}

	public void ShowAfterCloseQuickGetItem()
	{
		gameObject.SetActive(true);
		SFusionSeedManager.Instance.ShowAllSlotsAnim();
		// Passes the current clover value back in so the choice survives the quick-get-item
		// detour.
		cloverSection.Reset(theConst.UpgradeDiamond.MaxCloverAllow,cloverSection.GetCrValue());
		UpdateSuccessText();
		Global.sound.play_PanelOpen();

		Global.popupList.AddPopup(60);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		Global.popupList.RemovePopup(60);
		Global.sound.play_popup_close();
	}

	public void HideByBackKey(){
		// The back key does nothing while the upgrade result view is showing.
		if(refUpgradeResult.isActiveAndEnabled){return;}
			
		this.Hide();
	}

	public void OnClickBtnGoldUpgrade()
	{
		if (isWaitingResponse == false)
		{
			// Resources are checked before the level requirement; a failed resource check sends
			// nothing and shows no notice here, while the click sound still plays.
			if (CheckResource(theConst.UpgradeGold))
			{
				if (theConst.UpgradeGold.RequireLevel>UserData.instance.level)
				{
					NotifyController.print(ResourceManager.getText("level_require",Languages.Package.INGAME,Languages.Lang.NONE).Replace("{0}",theConst.UpgradeGold.RequireLevel.ToString()));
				}
				else
				{
					SFusionSeedManager.Instance.SendRequestUpgradeMixPlantSlot(crSlotInfo.Id, MoneyType.USE_GOLD,cloverSection.GetCrValue(),OnUpgradeResult);
					isWaitingResponse = true;
				}
			}
		}
		Global.sound.play_click_open2();
	}

	public void OnClickBtnDiamondUpgrade()
	{
		if (isWaitingResponse == false)
		{
			if (CheckResource(theConst.UpgradeDiamond))
			{
				if (theConst.UpgradeDiamond.RequireLevel>UserData.instance.level)
				{
					NotifyController.print(ResourceManager.getText("level_require",Languages.Package.INGAME,Languages.Lang.NONE).Replace("{0}",theConst.UpgradeDiamond.RequireLevel.ToString()));
				}
				else
				{
					SFusionSeedManager.Instance.SendRequestUpgradeMixPlantSlot(crSlotInfo.Id, MoneyType.USE_DIAMOND,cloverSection.GetCrValue(),OnUpgradeResult);
					isWaitingResponse = true;
				}
			}
		}
		Global.sound.play_click_open();
	}

	/// <summary>
	/// Reached through the callback handed to SendRequestUpgradeMixPlantSlot; its result animation
	/// ends in OnEndAnimResultCallback.
	/// </summary>
	public void OnUpgradeResult(bool result, MsgMixPlantSlotInfo info)
	{
		crSlotInfo=info;

		refUpgradeResult.Show(result,crSlotInfo.Level,OnEndAnimResultCallback);

		isWaitingResponse = false;

	}

	void OnEndAnimResultCallback(bool result)
	{
		if (result)
		{
			foreach(MsgMixPlantSlotLevelConst level in SFusionSeedManager.s_ListSlotLevelConst)
			{
				// Picks the constants one level up, for example 3 to 4; if none exist, theConst
				// stays unchanged.
				if (level.Level==theConst.Level+1)
				{
					theConst=level;
					break;

				}
			}

			InitUI();

		}
		else
		{
			// InitUI resets the clovers to zero, so the chosen count is saved and put back after a
			// failed attempt.
			int crValue=cloverSection.GetCrValue();
			InitUI();
			cloverSection.SetValue(crValue);
			UpdateSuccessText();
		}

	}

	private void InitUI()
	{
		txtOldLevel.text= ResourceManager.getText ("nursery_seed_slot_level",Languages.Package.INGAME,Languages.Lang.NONE).Replace("<number>",theConst.Level.ToString());
		txtNewLevel.text= ResourceManager.getText ("nursery_seed_slot_level",Languages.Package.INGAME,Languages.Lang.NONE).Replace("<number>",(theConst.Level+1).ToString());
		cloverSection.Reset(theConst.UpgradeDiamond.MaxCloverAllow,0);

		UpdateSuccessText();
		// BUG ITEM SECTION //
		InitIngredientSection();
		InitLadyBugSection();

		// A slot at or above the number of level entries counts as maxed: with 5 entries, level 5
		// hides the panel.
		if (crSlotInfo.Level>=SFusionSeedManager.s_ListSlotLevelConst.Count)
		{
			Hide();
			NotifyController.printID("max_pot_level");
		}
	}

	private string textSuccessRate;
	private void UpdateSuccessText()
	{
		// Basis points become whole percents by integer division: 2550 gives 25, and 3 clovers at
		// 150 each give 450, shown as +4%.
		int t1= (theConst.UpgradeDiamond.SuccessBasispoint/100);
		int t2=(theConst.UpgradeDiamond.SuccessBasispointIncreasePerClover*cloverSection.GetCrValue())/100;
		// The green bonus part appears only when clovers add at least one whole percent.
		if (t2>0)
		textSuccessRate=t1.ToString()+"% <color=#00D111FF>+"+t2.ToString()+"%</color>";
		else
			textSuccessRate=t1.ToString()+"%";
		txtSuccessRate.text= ResourceManager.getText ("nursery_seed_upgrade_container_sucess_rate",Languages.Package.INGAME,Languages.Lang.NONE).Replace("<rate>",textSuccessRate);
	}

	public void OnClickBtnBuyLadyBug()
	{
		// priceLady is the shortfall cost worked out in InitLadyBugSection; nothing is bought when
		// it is zero or the diamonds do not cover it.
		if (priceLady>0 && UserData.instance.isEnoughDiamond(priceLady))
		{
			Farm.MsgShopItem item = UserData.instance.getShopItem(14, 1, MoneyType.USE_DIAMOND);

			if(item != null)
			{
				// Buys exactly the shortfall, passing the promotion found during the last scan.
				UserData.instance.send_ShopBuy(item.Id, amountNeedMore, MoneyType.USE_DIAMOND,0,promotionLadyID,promotionLadyItem);
			}
		}

	}

	private void InitLadyBugSection()
	{
		Farm.MsgShopItem item = UserData.instance.getShopItem(14, 1, MoneyType.USE_DIAMOND);
		crAmountLady=(int)UserData.instance.getItemCount(14, 1);
		if (crAmountLady < ladyNeed )
		{
			int price=0;
			int displayPrice=0;
			//FIND PROMOTION
			txtNumBugNeed.text="<color=#FF0000>"+crAmountLady+"</color> / "+ladyNeed;
			// Only promotions whose window strictly contains the server time count, and when
			// several list the item, the last one scanned wins.
			foreach (var promotionsInfo in UserData.instance.PromoShop)
			{
				if (promotionsInfo.TimeStart<UserData.getServerTimeLong() && UserData.getServerTimeLong()<promotionsInfo.TimeEnd)
				{
					foreach (var prices in promotionsInfo.PromoItems)
					{
						if (prices.ShopId==item.Id && prices.MoneyType==MoneyType.USE_DIAMOND)
						{
							price=(int)prices.Price;
							displayPrice=(int)prices.DisplayPrice;
							promotionLadyID=promotionsInfo.PromoId;
							promotionLadyItem=prices;

						}
					}
				}
			}
			// Shortfall to buy: needing 5 and owning 2 gives 3.
			amountNeedMore=ladyNeed-crAmountLady;

			// A display price marks a sale: with price 8, display price 10 and shortfall 3, the
			// struck price shows 30 and the charge is 24.
			if (displayPrice>0)
			{
				btnBuyLadyBug.gameObject.SetActive(false);
				btnBuyLadyBugSale.gameObject.SetActive(true);

				txtPriceSaleLadyOld.text=(displayPrice*amountNeedMore).ToString();
				txtPriceSaleLadyDisplay.text=(price*amountNeedMore).ToString();
				priceLady=price*amountNeedMore;
			}
			else
			{
				btnBuyLadyBug.gameObject.SetActive(true);
				txtPriceLadyBug.text=(item.PriceDiamond*amountNeedMore).ToString();
				priceLady=item.PriceDiamond*amountNeedMore;
				btnBuyLadyBugSale.gameObject.SetActive(false);
			}

			
		}
		else
		{			
			txtNumBugNeed.text="<color=#00FF00>"+crAmountLady+"</color> / "+ladyNeed;
			btnBuyLadyBug.gameObject.SetActive(false);
			btnBuyLadyBugSale.gameObject.SetActive(false);
		}


	}

	private void InitIngredientSection()
	{
		// Diamond cost and ladybug need come from the diamond upgrade's success cost, gold cost
		// from the gold upgrade's, and ladybugs lost from the diamond upgrade's failure cost.
		foreach(MsgItem item in theConst.UpgradeDiamond.CostSuccess)
		{
			if (item.Category==(int)ItemCategory.DIAMOND)
			{
				txtDiamondValue.text=Utils.convertNumberToStringWithCommas(item.Amount);
			}
			if (item.Category==(int)ItemCategory.LADYBOSS){
				txtNumBugNeed.text=item.Amount.ToString();
				ladyNeed=(int)item.Amount;
			}
		}

		foreach(MsgItem item in theConst.UpgradeGold.CostSuccess)
		{
			if (item.Category==(int)ItemCategory.GOLD)
			{
				txtGoldValue.text=Utils.convertNumberToStringWithCommas(item.Amount);
			}
		}
		
		foreach(MsgItem item in theConst.UpgradeDiamond.CostFail)
		{
			if (item.Category==(int)ItemCategory.LADYBOSS)
			{
				txtNumBugLost.text=item.Amount.ToString();
			}
		}
	}

	public void CallbackFromShop(ResponseShopBuy response)
	{
		long cloverTmp=cloverSection.GetCrValue();
		if (response.Result == ResponseCode.SUCCESS)
		{
			Farm.MoneyType type = response.MoneyType;
			int amount = response.BuyAmount;
			Farm.MsgShopItem item = UserData.instance.getShopItem(response.ShopItemId);

			Farm.MsgItem itemBuy;
			List<MsgItem> listItemBuy = new List<MsgItem>();
			itemBuy=new MsgItem();
			itemBuy.Category=item.SellItem.Category;
			itemBuy.Type=item.SellItem.Type;
			itemBuy.Amount=item.SellItem.Amount*amount;
			listItemBuy.Add(itemBuy);

			Vector3 posSpam=Vector3.zero;
			
			// Ladybug purchases spawn from the buy button; anything else spawns from the world
			// origin.
			if(item.SellItem.Category == (int)Farm.ItemCategory.LADYBOSS)
				posSpam=btnBuyLadyBug.transform.position;
			else if(item.SellItem.Category == (int)Farm.ItemCategory.TREASURE_BOX && item.SellItem.Type == (int)Farm.TreasureBoxCategory.TREASURE_BOX_SEED)
				posSpam=Vector3.zero;
			

			itemBuy=new MsgItem();
			if (type==MoneyType.USE_DIAMOND)
			{
				itemBuy.Category=3;
			}
			else if (type==MoneyType.USE_GOLD)
			{
				itemBuy.Category=2;
			}
			else if (type==MoneyType.USE_BONUS_STAMP){
				itemBuy.Category=7;
				itemBuy.Type=7;
			}
			// The spent currency goes in as a negative entry so the spawn shows what was paid.
			itemBuy.Amount=-response.SpendMoney;
			listItemBuy.Add(itemBuy);
			
			Global.SpamItem.SpamResource(listItemBuy,posSpam,0);
			
			
			// Reprices the ladybug shortfall after the purchase and resets the clovers to zero.
			InitLadyBugSection();
			cloverSection.Reset(theConst.UpgradeDiamond.MaxCloverAllow,0);
		}
	}

	/// <summary>
	/// Returns true for a null info or an empty cost list; otherwise stops at the first cost the
	/// player cannot cover, checking gold, diamonds or other items.
	/// </summary>
	private bool CheckResource(MsgUpgradeInfo slotInfo)
	{
		bool isEnough = true;
		if(slotInfo!=null)
		{
			foreach(Farm.MsgItem item in slotInfo.CostSuccess)
			{
				if(item.Category == (int)Farm.ItemCategory.GOLD)
				{
					if(!UserData.instance.isEnoughGold((int)item.Amount))
					{
						isEnough = false;
						break;
					}
				}
				else if(item.Category == (int)Farm.ItemCategory.DIAMOND)
				{
					if(!UserData.instance.isEnoughDiamond((int)item.Amount))
					{
						isEnough = false;
						break;
					}
				}
				else
				{
					if(!UserData.instance.isEnoughItem(item))
					{
						isEnough = false;
						break;
					}
				}
			}
		}

		return isEnough;
	}

	public Farm.MsgMixPlantSlotLevelConst GetTheConst()
	{
		return theConst;
	}

	public bool IsShow()
	{
		return gameObject.activeInHierarchy;
	}

}
