/*
 * Drives the VIP customer order screen for the pet at index 1. It tracks today's remaining
 * invites, the current order quest and the items selected in CatDialog. Show rereads the invite
 * count and, when no order is held, resumes a daily order with id 201 that is in progress. Finding
 * a customer sends a generate request whose response fills the order and reward lists. Selling
 * either delivers at once when the inventory covers every requirement, or prices the missing items
 * in diamonds, buys them and then delivers; the reward response spends an invite and clears the
 * quest.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;
using System.Collections.Generic;
using Spine;

public class CatSkillOrderManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so GetInstance returns null before then, and the last instance to wake
    /// replaces any earlier one.
    /// </summary>
    private static CatSkillOrderManager m_Instance;
	public GameObject container;
	public GameObject customer;
	public GameObject catDialog;
	public GameObject orderListItem;
	public GameObject rewardListItem;

	/// <summary>
	/// The active order; null means no customer. Set by a generate response or by Init resuming a
	/// daily order, and cleared by the reward response and RejectCustomer.
	/// </summary>
	private MsgQuestProgress m_CrQuestData;

	public void SendRequestSell()
	{
		UserData.instance.requestDelivery (201,false);

	}

	/// <summary>
	/// Expects an active quest. When it came from the daily order list, setting Status to 3 on that
	/// same object makes Init skip it later, since Init ignores status 3.
	/// </summary>
	public void HandleResponseGetReward(ResponseQuestGetBonus response)
	{
		SpawRewards (response.Bonus);
		m_InviteRemain -= 1;
		m_CrQuestData.Status = 3;
		m_CrQuestData = null;

		UserData.instance.refreshHUD ();

		SendSyncDataPetHouse ();
	}

	public void SendSyncDataPetHouse()
	{
		UserData.instance.send_SyncDataOne (DataType.DATA_TYPE_PET_HOUSE);
	}

	/// <summary>
	/// Does nothing while the screen is hidden; otherwise Show reruns Init so the invite count and
	/// order come from the latest data.
	/// </summary>
	public void HandleSyncDataPetHouse()
	{
		if (IsShow ()) {
			Show ();
		}
	}

	/// <summary>
	/// Sends the selected items when any exist. Otherwise, only when the dialog lists no category
	/// 20 item, one random listed item is sent; if it lists one, or lists nothing, ItemToSell goes
	/// out empty.
	/// </summary>
	void SendRequestGenerateQuestOrderVip()
	{
		
		RequestQuestOrderVipGenerate request = new RequestQuestOrderVipGenerate ();
		request.OrderId = 201;
		request.ItemToSell = new List<MsgItem> ();

		if (m_SelectedItems.Count > 0) {
			foreach (CatSkillDialogItemHandler item in m_SelectedItems) {
				request.ItemToSell.Add(item.GetComponent<CatSkillDialogItemHandler>().GetMsgItem());
			}
		} else {
			CatDialog catDlgScript = catDialog.GetComponent<CatDialog> ();
			if (!catDlgScript.IsHaveProduct()) {
				GameObject obj = catDlgScript.GetRandomPotToSell ();
				if (obj) {
					request.ItemToSell.Add (obj.GetComponent<CatSkillDialogItemHandler> ().GetMsgItem ());
				}
			}
		}

		UserData.instance.SendRequestQuestOrderVipGenerate (request);
	}

	public void HandleResponseGenerateQuestOrderVip(ResponseQuestOrderVipGenerate response)
	{
		// On success the lists and stored quest are updated first, so InitButtonFind sees the new
		// quest and disables the button for any status but 0.
		if (response.Result == ResponseCode.SUCCESS) {
			orderListItem.GetComponent<CatSkillOrderListItemManager> ().Init (response.NewOrder.Actions);
			rewardListItem.GetComponent<CatSkillRewardItemListManager> ().Init (response.NewOrder.Bonus);
			
			m_CrQuestData = response.NewOrder;
			catDialog.GetComponent<CatDialog> ().InitButtonFind ();
		
		} else {
			// Undoes what OnClickBtnFindCustomer showed before the request; result codes not
			// matched below show no dialog.
			this.customer.GetComponent<CatSkillCustomerHandler>().Hide();
			CatSkillOrderTopManager.GetInstance ().HideButtonCancel ();
			CatSkillOrderTopManager.GetInstance ().HideButtonSell ();

			string title;
			string content;
			string ok = string.Empty;
			if (response.Result == ResponseCode.ERROR_PET_TOO_MANY_ACTION_TODAY) {
				title = ResourceManager.getText ("notice",Languages.Package.INGAME,Languages.Lang.NONE);
				content = ResourceManager.getText ("cat_skill_error_too_many_action" ,Languages.Package.INGAME,Languages.Lang.NONE);
				ok = ResourceManager.getText ("ok",Languages.Package.INGAME,Languages.Lang.NONE);
				InteractiveDialogHandler.instance.InstanceShowOkDialog (title, content, ok,null,null);

			} else if (response.Result == ResponseCode.ERROR_PET_HUNGRY) {
				title = ResourceManager.getText ("notice",Languages.Package.INGAME,Languages.Lang.NONE);
				content = ResourceManager.getText ("cat_skill_error_hungry" ,Languages.Package.INGAME,Languages.Lang.NONE);
				ok = ResourceManager.getText ("cat_skill_error_hungry_ok",Languages.Package.INGAME,Languages.Lang.NONE);
				InteractiveDialogHandler.instance.InstanceShowOkDialog (title, content, ok, OnClickPetErrorHungryCallBack,null);
			} else if (response.Result == ResponseCode.ERROR_PET_INVALID_STATUS) {
				title = ResourceManager.getText ("notice",Languages.Package.INGAME,Languages.Lang.NONE);
				content = ResourceManager.getText ("cat_skill_error_invalid_status" ,Languages.Package.INGAME,Languages.Lang.NONE);
				ok = ok = ResourceManager.getText ("ok",Languages.Package.INGAME,Languages.Lang.NONE);
				InteractiveDialogHandler.instance.InstanceShowOkDialog (title, content, ok,null,null);

			} else if (response.Result == ResponseCode.ERROR_PET_INVALID) {
				title = ResourceManager.getText ("notice",Languages.Package.INGAME,Languages.Lang.NONE);
				content = ResourceManager.getText ("cat_skill_error_invalid" ,Languages.Package.INGAME,Languages.Lang.NONE);
				ok = ok = ResourceManager.getText ("ok",Languages.Package.INGAME,Languages.Lang.NONE);
				InteractiveDialogHandler.instance.InstanceShowOkDialog (title, content, ok,null,null);
			} else if (response.Result == ResponseCode.ERROR_INVALID_DATA) {
				title = ResourceManager.getText ("notice",Languages.Package.INGAME,Languages.Lang.NONE);
				content = ResourceManager.getText ("cat_skill_error_invalid_data" ,Languages.Package.INGAME,Languages.Lang.NONE);
				ok = ok = ResourceManager.getText ("ok",Languages.Package.INGAME,Languages.Lang.NONE);
				InteractiveDialogHandler.instance.InstanceShowOkDialog (title, content, ok,null,null);
			}
		}
	}

	/// <summary>
	/// Closes this screen before opening the cat house and starting the feed flow.
	/// </summary>
	void OnClickPetErrorHungryCallBack()
	{
		Hide ();
		BGObjectsHandler.instance.onClickCatHouse ();
		PetRoomController.instance.EventFeed();
	}








	/// <summary>
	/// Stays -1 until a pet is read; Init and CatDialog treat zero or less as no invites left.
	/// </summary>
	private int m_InviteRemain = -1;
	private bool m_IsShow = false;
	/// <summary>
	/// Created in Awake; the null checks in AddItemToList and RemoveItemFromList ignore calls made
	/// earlier.
	/// </summary>
	private List<CatSkillDialogItemHandler> m_SelectedItems;


	// Use this for initialization
	void Awake () {
        m_Instance = this;
		m_SelectedItems = new List<CatSkillDialogItemHandler>();
	}

	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Returns early when no invites remain, leaving the lists untouched. With no held quest, the
	/// first daily order 201 whose status is neither 0 nor 3 is resumed along with the customer and
	/// both top buttons. Example: orders [201 status 0, 201 status 2] resume the second. A held
	/// quest only refills the lists.
	/// </summary>
	void Init()
	{
		InitNumberInviteCustomerRemain ();

		if (m_InviteRemain <= 0) {
			return;
		}

		if (m_CrQuestData == null) {
			MsgUserQuest userQuestData = UserData.instance.userOrderQuestData;
			foreach (MsgQuestProgress order in userQuestData.Quest.DailyOrders) {
				if (order.Id == 201 && (order.Status != 0 && order.Status != 3)) {
					m_CrQuestData = order;
					orderListItem.GetComponent<CatSkillOrderListItemManager> ().Init (m_CrQuestData.Actions);
					rewardListItem.GetComponent<CatSkillRewardItemListManager> ().Init (m_CrQuestData.Bonus);

					customer.GetComponent<CatSkillCustomerHandler> ().Show ();
					CatSkillOrderTopManager.GetInstance ().ShowButtonSell ();
					CatSkillOrderTopManager.GetInstance ().ShowButtonCancel ();
					return;
				}
			}
		} else {
			orderListItem.GetComponent<CatSkillOrderListItemManager> ().Init (m_CrQuestData.Actions);
			rewardListItem.GetComponent<CatSkillRewardItemListManager> ().Init (m_CrQuestData.Bonus);
		}
	}

	void InitNumberInviteCustomerRemain()
	{
		// When the pet is missing, the previous count is kept, which starts at -1.
		MsgPet pet = UserData.instance.GetPetWithIndex (1);
		if (pet != null) {
			m_InviteRemain = pet.VipCustomerInviteToday;
		}
	}

	public void Show()
	{
		// Init runs before the dialog's Show so CatDialog's button and text checks see the fresh
		// invite count and quest.
		Init ();
		container.gameObject.SetActive (true);
		catDialog.GetComponent<CatDialog> ().Show ();
		CatSkillOrderTopManager.GetInstance ().Show ();

		m_SelectedItems.Clear ();

		m_IsShow = true;

		Global.sound.play_popup_open ();
	}

	public void Hide()
	{
		container.gameObject.SetActive (false);
		catDialog.GetComponent<CatDialog> ().Hide ();
		CatSkillOrderTopManager.GetInstance ().Hide ();

		m_IsShow = false;

		Global.sound.play_popup_close ();
	}

	/// <summary>
	/// Duplicates are allowed; RemoveItemFromList removes only the first occurrence.
	/// </summary>
	public void AddItemToList(CatSkillDialogItemHandler obj)
	{
		if (m_SelectedItems != null) {
			m_SelectedItems.Add (obj);
		}
	}

	public void RemoveItemFromList(CatSkillDialogItemHandler obj)
	{
		if (m_SelectedItems != null && m_SelectedItems.Count > 0) {
			m_SelectedItems.Remove (obj);
		}
	}

	/// <summary>
	/// Returns the live list, so CatDialog clearing it empties this manager's selection directly.
	/// </summary>
	public List<CatSkillDialogItemHandler> GetListSelectedItems()
	{
		return m_SelectedItems;
	}

    /// <summary>
    /// Shop ids and amounts are parallel lists built by OnClickBtnSell and consumed by
    /// OnConfirmFastDelivery after the player confirms.
    /// </summary>
    private List<int> currentShopIDList = new List<int>();
    private List<int> currentShopAmountList = new List<int>();
    private int currentCheckPriceDiamond = 0;

	/// <summary>
	/// Does nothing when PetController is absent. A fed pet shows the customer and sell button
	/// before sending the request; a hungry pet gets a dialog leading to feeding.
	/// </summary>
	public void OnClickBtnFindCustomer()
	{
		if (PetController.instance)
        {
            if (!PetController.instance.IsPetHungry(1))
            {
                customer.GetComponent<CatSkillCustomerHandler>().Show();
                CatSkillOrderTopManager.GetInstance().ShowButtonSell();
     
                SendRequestGenerateQuestOrderVip();

                Global.sound.play_click_open();
            }
            else
            {
                string title;
                string content;
                string ok = string.Empty;
                title = ResourceManager.getText("notice", Languages.Package.INGAME, Languages.Lang.NONE);
                content = ResourceManager.getText("cat_skill_error_hungry", Languages.Package.INGAME, Languages.Lang.NONE);
                ok = ResourceManager.getText("cat_skill_error_hungry_ok", Languages.Package.INGAME, Languages.Lang.NONE);
                InteractiveDialogHandler.instance.InstanceShowOkDialog(title, content, ok, OnClickPetErrorHungryCallBack,null);
            }
        }
	}

	public void OnClickBtnSell()
	{
       
		if (CheckOrderCompleted()) {
			customer.GetComponent<CatSkillCustomerHandler> ().PlayAnimComplete ();
			CatSkillOrderTopManager.GetInstance ().OnSell ();
			SendRequestSell ();
			Global.sound.play (enumSound.SFX_Order_Complete,false);
		} else if (UserData.instance.isEnoughDiamond (this.m_CrQuestData.PriceDiamondCompleteAllAction, true)) {
			string strMess = ResourceManager.getText ("quick_delivery",Languages.Package.INGAME,Languages.Lang.NONE);

			currentShopIDList = new List<int> ();
            currentShopAmountList = new List<int>();
			List<MsgItem> items = GetMissingOrderItems ();
			int priceSpamond = 0;
			// Missing items without a diamond shop entry are neither priced nor bought. For
			// others, promotions active at server time (strictly between start and end) are
			// scanned; the first entry for this shop id in a promotion decides it, and a diamond
			// entry replaces the regular price. Example: regular 10, promotion 6, amount 3 adds 18
			// instead of 30.
			foreach (MsgItem o in items)
			{
                MsgShopItem shopItem = UserData.instance.getShopItem(o.Category, o.Type, MoneyType.USE_DIAMOND, 1);
                if (shopItem != null)
                {
                    currentShopIDList.Add(shopItem.Id);
                    currentShopAmountList.Add((int)o.Amount);
                    bool check = false;
                    foreach (MsgUserPromotionShop promoShop in UserData.instance.PromoShop)
                    {
                        if (promoShop.TimeStart < UserData.getServerTimeLong() && UserData.getServerTimeLong() < promoShop.TimeEnd)
                        {
                            foreach (MsgPromotionShopItemConst promoItem in promoShop.PromoItems)
                            {
                                if (promoItem.ShopId == shopItem.Id)
                                {
                                    if (promoItem.MoneyType == MoneyType.USE_DIAMOND)
                                    {
                                        check = true;
                                        priceSpamond += (int)promoItem.Price * (int)o.Amount;
                                    }
                                    // A matching shop id with another money type ends this
                                    // promotion's scan without pricing, so later active promotions
                                    // are still checked.
                                    break;
                                }
                            }
                            if (check)
                                break;
                        }
                    }
                    if (!check)
                        priceSpamond += shopItem.PriceDiamond * (int)o.Amount;
                }
			}
			currentCheckPriceDiamond = priceSpamond;

			InteractiveDialogHandler.ShowOkDiamondDialogWithResources (ResourceManager.getText ("notice",Languages.Package.INGAME,Languages.Lang.NONE), strMess, priceSpamond.ToString(), items, OnConfirmFastDelivery,null);
		}
	}

    private void OnConfirmFastDelivery()
    {
        // Requires a positive price and equal, non-empty id and amount lists, and checks diamonds
        // again because the balance may change while the dialog is open.
        if(currentCheckPriceDiamond > 0 && currentShopIDList != null && currentShopIDList.Count > 0 && currentShopAmountList != null && currentShopAmountList.Count > 0 && currentShopIDList.Count == currentShopAmountList.Count)
        {
            if (UserData.instance.isEnoughDiamond(currentCheckPriceDiamond, true))
            {
                UserData.instance.sendShopBuyMultiItem(currentShopIDList, currentShopAmountList, MoneyType.USE_DIAMOND, Vector3.zero, ShopCallBack);
                // Zeroing the price makes a repeated confirm do nothing until OnClickBtnSell
                // recomputes it; delivery itself waits for ShopCallBack.
                currentCheckPriceDiamond = 0;
                customer.GetComponent<CatSkillCustomerHandler>().PlayAnimComplete();
                CatSkillOrderTopManager.GetInstance().OnSell();
            }
        }
    }

    private void ShopCallBack(ResponseShopBuyMulti response)
    {
        // Only a successful purchase that spent money sends the delivery request.
        if(response.Result == ResponseCode.SUCCESS && response.SpendMoney > 0f)
        {
            Global.sound.play(enumSound.SFX_Order_Complete, false);
            SendRequestSell();
        }
    }

	/// <summary>
	/// True only when every action's item count reaches its requirement value; no quest or null
	/// actions gives false, and an empty action list gives true. Example: needing 5 of a type while
	/// holding 4 gives false.
	/// </summary>
	bool CheckOrderCompleted()
	{
		if (m_CrQuestData != null && m_CrQuestData.Actions != null) {
			long itemAmount = 0;
			int category = 0;
			foreach (MsgQuestAction item in m_CrQuestData.Actions) {
				if (item.Requirement.Params [0] == 34) {
					category = 20;
				} else if (item.Requirement.Params [0] == 35) {
					category = 14;
				} else if (item.Requirement.Params [0] == 36) {
					category = 5;
				}
				itemAmount = UserData.instance.getItemCount (category, item.Requirement.Params [1]);
				if (itemAmount < item.Requirement.Value) {
					return false;
				}
			}
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Each amount is the requirement minus the current count, kept only when positive; actions
	/// with other first parameters are skipped. Example: need 5, hold 2, gives 3.
	/// </summary>
	List<MsgItem> GetMissingOrderItems()
	{
		List<MsgItem> returnVal = new List<MsgItem>();
		int category = 0 ;
		MsgItem tmp;
		foreach (MsgQuestAction item in m_CrQuestData.Actions) {
			if (item.Requirement.Params [0] == 34) {
				category = 20;
			} else if (item.Requirement.Params [0] == 35) {
				category = 14;
			} else if (item.Requirement.Params [0] == 36) {
				category = 5;
			} else {
				continue;
			}

			tmp = new MsgItem ();
			tmp.Category = category;
			tmp.Type = item.Requirement.Params [1];
			long itemAmount = UserData.instance.getItemCount (category, item.Requirement.Params [1]);
			
			tmp.Amount = item.Requirement.Value - itemAmount;
			if (tmp.Amount > 0) {
				returnVal.Add (tmp);
			}
		}
		return returnVal;
	}

	/// <summary>
	/// Dropping the quest lets InitButtonFind enable the button again when invites and listed items
	/// remain.
	/// </summary>
	public void RejectCustomer()
	{
		customer.GetComponent<CatSkillCustomerHandler> ().Hide ();

		UserData.instance.cancelOrder (QuestType.QUEST_ORDER, 201);
		m_CrQuestData = null;

		if(catDialog!=null)
		{
            catDialog.GetComponent<CatDialog>().InitButtonFind();
        }
	}

	public int GetInviteRemain()
	{
		return m_InviteRemain;
	}

	public void SpawRewards(List<MsgItem> rewards)
	{
        // Reward visuals start at the reward list's on-screen position.
        Global.SpamItem.SpamResource(rewards, rewardListItem.transform.position, 0);
    }

	public bool IsShow()
	{
		return m_IsShow;
	}

	public MsgQuestProgress GetCurrentQuestProgress()
	{
		return m_CrQuestData;
	}

    public static CatSkillOrderManager GetInstance () {
        return m_Instance;
	}
}
