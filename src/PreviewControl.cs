/*
 * Previews a shop item. show swaps in the item's pet and background, hides the shop and HUD, fades
 * this panel in and applies any promotion active at server time to the item's gold and diamond
 * prices. The promotion found for each currency is stored so that a purchase from onClick_Gold or
 * onClick_Diamond sends the matching promotion to send_ShopBuy. hide and buyItem both fade the
 * panel out and deactivate it half a second later, which also removes popup 37 added by show.
 */
using System;
using Farm;
using UnityEngine;
using UnityEngine.UI;

public class PreviewControl : MonoBehaviour {

	public TweenAlpha twAlpha;
	public RectTransform btnGold, btnDiamond;
	public Text txtGold, txtDiamond, txtSaleGold, txtSaleDiamond;
    /// <summary>
    /// Promotion ID and item for each currency, reset on every show so an earlier preview's
    /// promotion is not reused. The pair for the chosen currency is copied into promotionID and
    /// promotionItem on click.
    /// </summary>
    int promotionGoldID = 0; MsgPromotionShopItemConst promotionGoldItem = null;
    int promotionDiamonID = 0; MsgPromotionShopItemConst promotionDiamonItem = null;
    int promotionID = 0; MsgPromotionShopItemConst promotionItem = null;
    MsgShopItem info;

    public PetGardenBehavior petReview;

    public void show(MsgShopItem info_)
    {
        // The auto pet is disabled while previewing, and hide or buyItem enables it again.
        if (UserData.instance.HasPetAuto())
        {
            AutoBehavior._instance.DisablePet();
        }
        int type = info_.SellItem.Type;
        MsgDecorautoConst pet = UserData.instance.dicDecoautoList[type];
        // The preview pet is switched only when the item's type maps to a pet with a nonzero MId.
        if (pet != null && pet.MId != 0)
        {
            petReview.gameObject.SetActive(true);
            petReview.SwitchPet(pet.MId);
        }

        Global.shopControl.hide(true);
		Global.UImanager.hideHUD();
		gameObject.SetActive(true);
		twAlpha.PlayForward();
		Global.UImanager.preventUserTouchOn();

        promotionGoldID = 0; promotionGoldItem = null;
        promotionDiamonID = 0; promotionDiamonItem = null;
        promotionID = 0; promotionItem = null;

        info = info_;
        // Only promotions with TimeStart < server time < TimeEnd apply, with both bounds
        // exclusive. A matching item overwrites that currency's price and display price on info,
        // so when several active promotions list the same shop ID, the last one in PromoShop wins.
        foreach (var promoshop in UserData.instance.PromoShop)
        {
            if (promoshop.TimeStart < UserData.getServerTimeLong() &&
                UserData.getServerTimeLong() < promoshop.TimeEnd)
            {
                foreach (var item in promoshop.PromoItems)
                {
                    if (item.ShopId == info.Id)
                    {
                        if (item.MoneyType == MoneyType.USE_DIAMOND)
                        {
                            info.PriceDiamond = (int)item.Price;
                            info.DisplayPriceDiamond = (int)item.DisplayPrice;
                            promotionDiamonID = promoshop.PromoId;
                            promotionDiamonItem = item;
                        }
                        if (item.MoneyType == MoneyType.USE_GOLD)
                        {
                            info.PriceGold = (int)item.Price;
                            info.DisplayPriceGold = (int)item.DisplayPrice;
                            promotionGoldID = promoshop.PromoId;
                            promotionGoldItem = item;
                        }
                    }
                }
            }
        }

        if(info.PriceDiamond < 0) {
            btnDiamond.gameObject.SetActive(false);
        } else {
            btnDiamond.gameObject.SetActive(true);
            txtDiamond.text = ResourceManager.getTextWithPara("quickbuy2", Utils.convertNumberToStringWithCommas(info.PriceDiamond), Languages.Package.INGAME);
            // The display price shows only for a positive price that differs from it. For example,
            // price 80 with display price 100 shows both, while a free or unchanged price hides
            // it.
            if (info.PriceDiamond > 0 && info.PriceDiamond != info.DisplayPriceDiamond)
            {
                txtSaleDiamond.gameObject.SetActive(true);
                txtSaleDiamond.text = Utils.convertNumberToStringWithCommas(info.DisplayPriceDiamond);
            }
            else
            {
                txtSaleDiamond.gameObject.SetActive(false);
            }
        }

        if (info.PriceGold < 0)
        {
            btnGold.gameObject.SetActive(false);
        }
        else
        {
            btnGold.gameObject.SetActive(true);
            txtGold.text = ResourceManager.getTextWithPara("quickbuy2", Utils.convertNumberToStringWithCommas(info.PriceGold), Languages.Package.INGAME);
            if (info.PriceGold > 0 && info.PriceGold != info.DisplayPriceGold)
            {
                txtSaleGold.gameObject.SetActive(true);
                txtSaleGold.text = Utils.convertNumberToStringWithCommas(info.DisplayPriceGold);
            }
            else
            {
                txtSaleGold.gameObject.SetActive(false);
            }
        }

        Global.weather.changeToBackGround (info.SellItem.Type);
        Global.popupList.AddPopup(37);
    }
    public void hide() {
		Global.shopControl.backFromPreView();
		Global.UImanager.showHUD();
		twAlpha.PlayReverse();
		// Deactivation waits 0.5 s so the reverse fade can play first.
		Invoke("deactive", 0.5f);
		Global.UImanager.preventUserTouchOff();

		Global.weather.changeToBackGround(UserData.instance.curBackGround, false);
        if (UserData.instance.HasPetAuto())
        {
            AutoBehavior._instance.EnablePet();
        }
    }
	public void deactive() { gameObject.SetActive(false); Global.popupList.RemovePopup(37); }

	public void onClick_Close() {
		hide ();
	}

	public void onClick_Diamond() {
		// If the player can't afford it, only a close sound plays and the panel stays open.
		if (UserData.instance.isEnoughDiamond (info.PriceDiamond)) {
            // Takes the diamond promotion found in show, or 0 and null if there was none.
            promotionID = promotionDiamonID;
            promotionItem = promotionDiamonItem;
            buyItem (MoneyType.USE_DIAMOND);
		}
		else{Global.sound.play_popup_close();}
	}
	public void onClick_Gold() {
        if (UserData.instance.isEnoughGold((int)info.PriceGold)) {
            promotionID = promotionGoldID;
            promotionItem = promotionGoldItem;
            buyItem(MoneyType.USE_GOLD); }
		else{Global.sound.play_popup_close();}
	}

	void buyItem(MoneyType moneytype) {
        if (UserData.instance.HasPetAuto())
        {
            AutoBehavior._instance.EnablePet();
        }
        UserData.instance.send_ShopBuy(info.Id, 1, moneytype, 0, promotionID, promotionItem);
        Global.sound.play_coin();
		// Spawns the price as a negative amount at the clicked button, so a price of 50 diamonds
		// shows -50.
		if (moneytype == MoneyType.USE_DIAMOND) { Global.SpamItem.SpamResource (moneytype, -info.PriceDiamond*1, btnDiamond.transform.position  ); }
		else{ Global.SpamItem.SpamResource (moneytype, (int)-info.PriceGold*1, btnGold.transform.position ); }

		// Unlike hide, this keeps the purchased item's background rather than restoring
		// curBackGround.
		Global.weather.changeToBackGround(info.SellItem.Type, false);
		Global.shopControl.deactive ();
		Global.UImanager.showHUD();
		twAlpha.PlayReverse();
		Invoke("deactive", 0.5f);
		Global.UImanager.preventUserTouchOff();
	}
}
