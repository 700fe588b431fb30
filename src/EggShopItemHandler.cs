/*
 * Shows one pot in an egg-shell shop and trades for it. Init fills the animation, price, name and
 * hint for a pot type. OnExchangePot checks that the player holds enough of item 17/501 and sends
 * an exchange request. CallBackItemExchange then applies the matching exchange's source and
 * destination items locally, plays the reward animation and refreshes the shell count on
 * BirdHouseControl.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using static Languages;
using Farm;

public class EggShopItemHandler : MonoBehaviour
{
	public SkeletonAnimation potAnim;

	public Text potName;
	public Text potPrice;
	public ItemHintController hintController;

	private int potType;

	private long price;
	private int constID;

	public void Init (int id, int type, long priceEggShell)
	{
		// Init is ignored when type equals the stored potType, which includes the field's initial
		// value of 0.
		if (type != this.potType) {
			this.constID = id;
			this.potType = type;
			this.price = priceEggShell;
			ResourceManager.getAnim ("pot_" + type, this.potAnim);
			this.potAnim.Reset ();
			this.potAnim.state.SetAnimation (0, "animation2", true);

			
			this.potPrice.text = Utils.convertNumberToStringWithCommas (priceEggShell);
			
			this.potName.text = ResourceManager.getName(5, this.potType, Lang.NONE);
			
			this.hintController.init (5, this.potType, 1);
		}
	}
	
	public void OnExchangePot ()
	{
		Debug.Log ("OnExchangePot " + potType );

		// The request is sent only when item 17/501 covers the stored price. Otherwise nothing
		// happens.
		if (UserData.instance.isEnoughItemL (17, 501, this.price)) {
			UserData.instance.sendRequestItemChange (this.constID, new CallbackParamResponseExchangeItem (this.CallBackItemExchange));
		}
	}

	// call back
	public void CallBackItemExchange (ResponseExchangeItem response)
	{
		if (response.Result == ResponseCode.SUCCESS) {
			List<MsgExchangeConst> list = UserData.instance.exchangeConstList.ExchangeConst;

			List<MsgItem> listBonus = new List<MsgItem>();
			foreach(MsgExchangeConst exchangeconst in list) {
				// The response Id picks the exchange entry. Source items are shown with negated
				// amounts and destination items as they are, while the same items update local
				// inventory.
				if(exchangeconst.Id == response.Id) {//tim diem doi dc
					foreach(MsgItem item_old in exchangeconst.ItemsSource) {//xoa di do da bi tru
						MsgItem item = new MsgItem();
						item.Category = item_old.Category;
						item.Type = item_old.Type;
						item.Amount = -item_old.Amount;
						UserData.instance.updateItemAmount(item_old,false);
						listBonus.Add(item);
					}
					foreach(MsgItem item in exchangeconst.ItemsDest) {//cong ban ghi moi`
						listBonus.Add(item);
						UserData.instance.updateItemAmount(item,true);
					}
					break;
				}
			}
			// This runs even if no entry matched, with an empty list.
			Global.SpamItem.SpamResource(listBonus,this.potPrice.transform.position,0);

			long amount = UserData.instance.getItemCount(17, 501);
			BirdHouseControl.instance.textEggShellNumber.text = Utils.convertNumberToStringWithCommas (amount);
		}
	}
}
