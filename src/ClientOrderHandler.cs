/*
 * Runs one customer slot on an order board, in one of two modes chosen by OrderManager.s_ShowMode.
 * Bag mode shows a quest order with up to two required items and up to four rewards, and Fish mode
 * shows a penguin exchange order. LoadOrder fills the UI from server data, and UpdateClient or
 * UpdateFishOrder is polled to show either a wait clock with a diamond skip price or the visible
 * customer. FadeIn and FadeOut animate the customer, and Invoke-timed DoneFadeIn and DoneFadeOut
 * finish them; isFadingIn and isFadingOut keep button changes off in between. Delivery, fast
 * delivery and cancel go through UserData, and the buttons, boxes and clocks live in
 * OrderTopManager arrays indexed by clientID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Farm;

public class ClientOrderHandler : MonoBehaviour
{
	/// <summary>
	/// Character IDs (1 to 5) that any slot is showing, shared by all handlers so FadeIn can prefer
	/// a character no other slot uses; only the keys matter, since every value added is true.
	/// </summary>
	public static Dictionary<int, bool> s_lUsedCharID = new Dictionary<int, bool>();
	/// <summary>
	/// Index into OrderTopManager's per-slot arrays and OrderManager.orderHandlers. It is -1 until
	/// a LoadOrder call, and ShowDelivery and ShowCancelBtn do nothing while it is negative. Bag
	/// orders derive it as quest Id minus one, so server calls add the one back.
	/// </summary>
	public int clientID = -1;
	public TweenAlpha			clientTweenAlpha;
	public TweenPosition		clientTweenPostition;
	public SkeletonAnimation	characterAnim;
	public GameObject			bubbleDialog;
	public GameObject			plantBagDialog;
	public GameObject			fishDialog;
	public Text					dialogText;
	public ItemHintController[] itemHint;

	public GameObject[]	orderItems; 
	public Image[] 		imgOrderItems;
	public Image[] 		imgOrderBaseItems;
	public Text[] 		txtAmountOrderItems;
	public GameObject[] checkMarks;

	public Image[] 		imgRewardItems;
	public Text[] 		txtAmountRewardItems;

	public RectTransform rewardRect;
	public RectTransform orderList;

	public GameObject checkDonePlantBag;

	public GameObject checkDoneFish;
	public Text 	fishPrice;
	public Image 	rewardFishIsPlantBag;
	public Image 	rewardFish;
	public Text 	rewardFishAmount;
	public ItemHintController rewardFishItemHintController;

	private int totalOrders;
	private int totalRewards;
	private long waitTime;
	/// <summary>
	/// Fish order id sent with exchange and cancel requests; only the fish LoadOrder sets it.
	/// </summary>
	public int orderID;

	/// <summary>
	/// False from SpawnReward until DoneFadeOut, so the update loops don't call Show while the
	/// served customer is still leaving.
	/// </summary>
	private bool checkShow			= true;
	[HideInInspector]
	public bool isShow				= false;

	[HideInInspector]
	public MsgQuestProgress 		currentQuestData;
	[HideInInspector]
	public MsgPenguinOrder 			currentFishOrder;
	/// <summary>
	/// calc diamond pass wait bag 
	/// </summary>
	public int passWaitDiamond; 
	/// <summary>
	/// Diamonds to skip the fish wait, set in UpdateFishOrder; for example 125 seconds left at 60
	/// seconds per diamond gives ceil(2.08) = 3.
	/// </summary>
	public int passWaitFishDiamond;

	/// <summary>
	/// Set after a delivery or purchase request. While set, ShowDelivery and ShowCancelBtn hide the
	/// button whatever they are asked. ReleaseLock clears it after 5 seconds, and DoneFadeIn clears
	/// it too.
	/// </summary>
	private bool lockShowDelivery	= false;
	private bool lockShowCancel		= false;

	/// <summary>
	/// Index 0 is the delivery celebration and 1 or 2 the idle chosen at random (Random.Range(1, 3)
	/// never returns 3). 3 and 4 play during FadeOut, without and with goods.
	/// </summary>
	private readonly string[] charAnimNames = new string[] {"act_complete", "act_idle", "act_idle2", "act_idle", "act_idle"};

	/// <summary>
	/// The order list sits at the normal Y with one reward row and moves to the high Y when rewards
	/// take two rows.
	/// </summary>
	private float orderListNormalY 	= 392f;
	private float orderListHighY 	= 343f;

	/// <summary>
	/// Positions used by RearrangeObj: left and right X for two order items, and left/right X with
	/// top/bottom Y for the 2x2 reward grid.
	/// </summary>
	private float orderItemLeftX	= -235f;
	private float orderItemRightX	= 125f;

	private float rewardItemLeftX	= -230f;
	private float rewardItemRightX	= 60f;
	private float rewardItemTopY 	= -46f;
	private float rewardItemBottomY	= 44f;

	/// <summary>
	/// Despite the W suffix, RearrangeObj writes these to the reward rect's sizeDelta.y, its
	/// height.
	/// </summary>
	private float rewardRectNormalW = 100f;
	private float rewardRectExpandW = 200f;

	/// <summary>
	/// Rewards passed to SpawnReward and held until the box animation ends; CompleteAnimDeliver
	/// spends and clears them so the fly-out runs once.
	/// </summary>
	private List<MsgItem> 			curRewards;
    public static float[] spawnsTime  = new float[4];
	
	private bool isFadingIn			= false;
	private bool isFadingOut		= false;

	private int currentCharAnimID	= 0;
	private int currentDialogID		= 0;

	/// <summary>
	/// Shop ids and amounts for the missing items, plus their total diamond price. Delivery fills
	/// them and OnConfirmFastDelivery spends them; the two lists stay index-aligned because each is
	/// added to in the same step.
	/// </summary>
	private List<int> currentShopIDList;
	private List<int> currentShopAmountList;
	private int currentCheckPriceDiamond;

	/// <summary>
	/// lấy danh sách item mà hiện tại bi thiếu 
	/// </summary>
	/// <returns></returns>
	public List<MsgItem> getMissingOrderItems()
	{
		// Returns each shortfall of a bag order. Each action of a known collection type yields the
		// required Value minus the player's count, so needing 10 while holding 4 gives Amount 6.
		// Actions of other types and requirements already met are left out, so an empty list means
		// nothing is missing.
		List<MsgItem> missed = new List<MsgItem>();
		int category;
		foreach (MsgQuestAction action in this.currentQuestData.Actions)
		{
			// Params[0] holds the function type and Params[1] the item type within the mapped
			// category.
			if (action.Requirement.Params[0] == (int)FunctionType.PLANTBAG_COLLECTION)
			{
				category = ResourceManager.CATEGORY_FLOWER;
			}
			else if (action.Requirement.Params[0] == (int)FunctionType.EGG_COLLECTION)
			{
				category = ResourceManager.CATEGORY_EGG;
			}
			else if (action.Requirement.Params[0] == (int)FunctionType.SEEDBAG_COLLECTION)
			{
				category = ResourceManager.CATEGORY_SEED;
			}
			else
			{
				continue;
			}
			MsgItem item = new MsgItem();
			item.Category = category;
			item.Type = action.Requirement.Params[1];
			long amount = UserData.instance.getItemCount(category, action.Requirement.Params[1]);
			item.Amount = action.Requirement.Value - amount;
			if (item.Amount  > 0) // trừ khoảng thiếu 
			{
				missed.Add(item);
			}
		}
		return missed;
	}

	/// <summary>
	/// Closes the speech bubble and asks both buttons to hide, though ShowDelivery keeps the
	/// delivery button when the order is already complete.
	/// </summary>
	public void HideDetail()
	{
		this.bubbleDialog.SetActive(false);
		this.ShowDelivery(false);
		this.ShowCancelBtn(false);
	}

	public void ShowDetail()
	{
		// Opens the bubble and buttons only when no fade runs. In Fish mode they open only once
		// the cancel cooldown is over (CancelTime 0 or already past); in Bag mode only for a
		// loaded quest not yet redeemed.
		if (!isFadingIn && !isFadingOut)
		{
			if (OrderManager.s_ShowMode == OrderManager.Mode.Fish)
			{
				// Seconds of cooldown left, from CancelTime minus server time.
				int count = (int)(this.currentFishOrder.CancelTime - UserData.getServerTimeLong());
				if (this.currentFishOrder.CancelTime == 0 || count <= 0)
				{
					this.bubbleDialog.SetActive(true);
					this.ShowDelivery(true);
					this.ShowCancelBtn(true);
				}
			}
			else if (OrderManager.s_ShowMode == OrderManager.Mode.Bag)
			{
				if (this.currentQuestData != null && this.currentQuestData.Status != MsgQuestProgress.STATUS_REDEEMED)
				{
					this.bubbleDialog.SetActive(true);
					this.ShowDelivery(true);
					this.ShowCancelBtn(true);
				}
			}
		}
	}

	public void ShowDelivery(bool show, bool force = false)
	{
		if (this.clientID >= 0)
		{
			// Unless forced, a hide request is turned into show when the order can be delivered,
			// so a completed order keeps its delivery button. Fades and wait phases pass
			// force=true to really hide it.
			if (!force && !show && this.IsOrderCompleted())
			{
				show = true;
			}
			// The lock is checked last, so it overrides show=true and completion alike.
			if (this.lockShowDelivery)
			{
				show = false;
			}
			OrderTopManager.instance.deliveryBtns[this.clientID].SetActive(show);
		}
	}

	public void ShowCancelBtn (bool show)
	{
		if (this.clientID >= 0)
		{
			if (this.lockShowCancel)
			{
				show = false;
			}
			OrderTopManager.instance.cancelBtns[this.clientID].SetActive(show);
		}
	}

	public bool IsOrderCompleted()
	{
		// Starts true: a Bag order with an empty Actions list counts as complete, and a mode other
		// than Bag or Fish returns true. Bag needs every action's count owned; Fish needs enough
		// of the Source item.
		bool canShow = true;
		if (OrderManager.s_ShowMode == OrderManager.Mode.Bag)
		{
			if (this.currentQuestData == null || this.currentQuestData.Actions == null)
			{
				canShow = false;
			}
			else
			{
				long numPlantBag = 0;
				int category = 0;
				foreach (MsgQuestAction action in this.currentQuestData.Actions)
				{
					if (action.Requirement.Params[0] == (int)FunctionType.PLANTBAG_COLLECTION)
					{
						category = ResourceManager.CATEGORY_FLOWER;
					}
					else if (action.Requirement.Params[0] == (int)FunctionType.EGG_COLLECTION)
					{
						category = ResourceManager.CATEGORY_EGG;
					}
					else if (action.Requirement.Params[0] == (int)FunctionType.SEEDBAG_COLLECTION)
					{
						category = ResourceManager.CATEGORY_SEED;
					}
					numPlantBag = UserData.instance.getItemCount(category, action.Requirement.Params[1]);
					if (numPlantBag < action.Requirement.Value)
					{
						canShow = false;
						break;
					}
				}
			}
		}
		else if (OrderManager.s_ShowMode == OrderManager.Mode.Fish)
		{
			if (this.currentFishOrder != null)
			{
				canShow = UserData.instance.isEnoughItemL(this.currentFishOrder.Source.Category,
				                                          this.currentFishOrder.Source.Type, 
				                                          this.currentFishOrder.Source.Amount);
			}
			else
			{
				canShow = false;
			}
		}
		return canShow;
	}

	
	/// <summary>
	/// có phần thương do quest thì hiện lên chuyện này chỉ xảy ra ở tab bag 
	/// </summary>
	/// <param name="items"></param>
	public void SpawnReward(List<MsgItem> items) // gửi phần thưởng 
	{
		// Starts the delivered sequence: hides the bubble and buttons, shows this slot's box and
		// plays its packing animation.
		this.curRewards = items;
		
		
		this.isShow 	= false;
		this.checkShow 	= false;
		// Setting isFadingIn makes the update loops keep the buttons hidden while the box
		// animates; Hide later clears it.
		this.isFadingIn = true;
		this.ShowDelivery(false);
		this.ShowCancelBtn(false);
		this.bubbleDialog.SetActive(false);

		OrderTopManager.instance.boxes[this.clientID].gameObject.SetActive(true);
		
		OrderTopManager.instance.boxes[this.clientID].skeleton.SetToSetupPose();
		// The box animation's completion callback runs CompleteAnimDeliver, the next step of the
		// sequence.
		OrderTopManager.instance.boxes[this.clientID].state.SetAnimation(0, "animation", false, CompleteAnimDeliver);

		Global.sound.play(enumSound.SFX_Packing);

	}

	public void CompleteAnimDeliver()
	{
		OrderTopManager.instance.boxes[this.clientID].skeleton.SetToSetupPose();
		OrderTopManager.instance.boxes[this.clientID].state.SetAnimation(0, "animation_stand", true);

		if (this.curRewards != null)
		{
			// Rewards fly out from the second reward icon's position.
			Global.SpamItem.SpamResource(curRewards, this.imgRewardItems[1].gameObject.transform.position);


			this.curRewards = null;
			this.characterAnim.skeleton.SetToSetupPose();
			// The celebration's callback OnFinishComplete calls Hide(true), so the customer fades
			// out carrying the goods.
			this.characterAnim.state.SetAnimation(0, this.charAnimNames[0], false, this.OnFinishComplete);
		}
	}

	/// <summary>
	/// load thông tin nhận prefab 
	/// </summary>
	public void LoadOrder(int clientID, MsgPenguinOrder data)
	{

		// Fish mode shows the required kilograms, a check when the player already holds enough,
		// and the reward's icon and amount, then switches to the fish dialog.
		this.currentFishOrder    = data;
		this.clientID 			 = clientID;
		this.orderID			 = this.currentFishOrder.OrderId;
		
		long currentAmount    	 = UserData.instance.getItemCount(this.currentFishOrder.Source);
		this.fishPrice.text      = this.currentFishOrder.Source.Amount + " kg";

		if(currentAmount >= this.currentFishOrder.Source.Amount)
		{
			this.checkDoneFish.SetActive(true);
		}
		else
		{
			this.checkDoneFish.SetActive(false);
		}
		
		// The reward sprite goes into rewardFishIsPlantBag while rewardFish stays disabled.
		this.rewardFish.enabled = false;
		this.rewardFishItemHintController.init(this.currentFishOrder.Dest.Category, this.currentFishOrder.Dest.Type);
		ResourceManager.getSprite(this.currentFishOrder.Dest, ref rewardFishIsPlantBag);
		this.rewardFishAmount.text = "x" + Utils.convertNumberToStringWithCommas(this.currentFishOrder.Dest.Amount);
		this.fishDialog.SetActive(true);
		this.plantBagDialog.SetActive(false);
	}

	/// <summary>
	///  nhận prefab 
	/// </summary>
	/// <param name="data"></param>
	public void LoadOrder(MsgQuestProgress data, bool updateUI)
	{
		// nhận data và hiển thị lên 
		this.currentQuestData = data;
		// Quest Id 1 maps to slot 0.
		this.clientID 		 = data.Id - 1;
		
        // bắt đầu tạo xao bản new MsgItem từ Action 
		List<MsgItem> items = new List<MsgItem>();
		// Each action becomes a MsgItem; an action of another type keeps MsgItem's default
		// Category.
		foreach (MsgQuestAction action in data.Actions)
		{
			MsgItem item = new MsgItem();
			if (action.Requirement.Params[0] == (int)FunctionType.PLANTBAG_COLLECTION)
			{
				item.Category = ResourceManager.CATEGORY_FLOWER;
			}
			else if (action.Requirement.Params[0] == (int)FunctionType.EGG_COLLECTION)
			{
				item.Category = ResourceManager.CATEGORY_EGG;
			}
			else if (action.Requirement.Params[0] == (int)FunctionType.SEEDBAG_COLLECTION)
			{
				item.Category = ResourceManager.CATEGORY_SEED;
			}
			item.Type = action.Requirement.Params[1];
			item.Amount = action.Requirement.Value;
			items.Add(item);
		}
		int length = items.Count;
		this.totalOrders = 0;
		MsgItem item1;
		if (items != null && length > 0)
		{
			this.totalOrders = length;
			// Only two order-item slots exist, so at most the first two items are drawn; unused
			// slots are hidden.
			for (int i = 0; i < 2; i++)
			{
				if (length > i)
				{
					item1 = items[i];
					this.orderItems[i].gameObject.SetActive(true);
					this.itemHint[i].init(item1.Category, item1.Type);

					if (item1.Category == ResourceManager.CATEGORY_FLOWER)
					{
						ResourceManager.getSprite("order_bag", ref this.imgOrderBaseItems[i]);
						this.imgOrderItems[i].enabled = true;
						ResourceManager.getSprite(item1, ref this.imgOrderItems[i]);
						
					}
					else
					{

						ResourceManager.getSprite(item1, ref this.imgOrderBaseItems[i]);
						this.imgOrderItems[i].enabled = false;
					}
					
					long numOrder               = UserData.instance.getItemCount(item1.Category, item1.Type);

					// Rich text colours the owned count green when enough and red otherwise, e.g.
					// "3/5" with 3 in red, and the check mark follows.
					if (numOrder >= item1.Amount)
					{
						this.txtAmountOrderItems[i].text = "<color=#00FF00>" + numOrder + "</color>/" + item1.Amount;
						this.checkMarks[i].SetActive(true);
					}
					else
					{
						this.txtAmountOrderItems[i].text = "<color=#FF0000>" + numOrder + "</color>/" + item1.Amount;
						this.checkMarks[i].SetActive(false);
					}

				}
				else
				{
					this.orderItems[i].gameObject.SetActive(false);
				}
			}

		}

		// Up to four rewards are drawn and spare icons hidden. With no bonus the loop is skipped,
		// the icons keep their previous state and totalRewards stays 0.
		length = data.Bonus.Count;
		this.totalRewards = 0;
		if (length > 0)
		{
			this.totalRewards = length;
			for (int j = 0; j < 4; j++)
			{
				if (length > j) // số lượng phần thuowsng tồn tại 
				{
					item1 = data.Bonus[j];
					this.imgRewardItems[j].gameObject.SetActive(true);
					
					ResourceManager.getSprite(item1, ref this.imgRewardItems[j]);
					
					this.txtAmountRewardItems[j].text = (Utils.convertNumberToStringWithCommas((long)item1.Amount));
				}
				else // số lượng phần thưởng không tồn tại tắt obj
				{
					this.imgRewardItems[j].gameObject.SetActive(false);
				}
			}
		}
		
		// Expire becomes the time the customer may appear; UpdateClient counts down to it.
		LoadWaitTime(data.Expire);
		OrderTopManager.instance.quickBuyImgs[this.clientID].gameObject.SetActive(true);
		ResourceManager.getSprite(ItemType.QuickBuy.Category, ItemType.QuickBuy.Type, ref OrderTopManager.instance.quickBuyImgs[this.clientID], true);
		// The layout depends on the totalOrders and totalRewards set above.
		this.RearrangeObj();
		
		if (updateUI)
		{
			fishDialog.SetActive(false);
			plantBagDialog.SetActive(true);
		}
	}

	
	/// <summary>
	/// cập nhật UI bên tab Sale
	/// </summary>
	public void UpdateFishOrder(bool isShow) 
	{
		// Polled for the fish tab; returns early for Bag mode, a missing order, a hidden board or
		// an unloaded slot.
		if(this.currentFishOrder == null || isShow == false || OrderManager.s_ShowMode == OrderManager.Mode.Bag || this.clientID < 0)
		{
			return;
		}

		int count = (int)(this.currentFishOrder.CancelTime - UserData.getServerTimeLong());
		// CancelTime above 0 means a wait after a cancel: while time is left the clock and skip
		// price show, and once it runs out the fish order is requested again. CancelTime 0 means
		// the customer is present.
		if(this.currentFishOrder.CancelTime > 0)
		{
			if(count > 0) // chua quá thời gian 
			{
				if(!OrderTopManager.instance.waitClock[this.clientID].activeSelf)
				{
					OrderTopManager.instance.waitClock[this.clientID].SetActive(true);
				}
				
				if(isShow) // cập nhật thời gian 
				{
					this.Hide(false);
					this.ShowDelivery(false, true);
					this.ShowCancelBtn(false);
					this.bubbleDialog.SetActive(false);
					
					OrderTopManager.instance.waitClockText[this.clientID].text = Utils.ConvertSecondToString(count, TIME_FORMAT.FULL);
					
					// Seconds left divided by seconds per diamond, rounded up.
					passWaitFishDiamond = Mathf.CeilToInt((float)count / (float)this.currentFishOrder.SkipTime1Diamond); // tinh so tiền 
					
					OrderTopManager.instance.quickBuyTexts[this.clientID].text = ResourceManager.getText("quick_buy_order").Replace("<num>", passWaitFishDiamond.ToString());
				}

			}
			else // quá thời gian thì request lại 
			{
				UserData.instance.requestFishOrder();
				
			}
		}
		else
		{
			if(OrderTopManager.instance.waitClock[this.clientID].activeSelf) // nếu đồng hồ quá score
			{
				OrderTopManager.instance.waitClock[this.clientID].SetActive(false);
			}
			
			if(isShow && this.checkShow) // if is showed but still hide -> show 
			{
				this.Show();
			}
			
			// With no fade running, the delivery button follows completion. The done marker shows
			// only on slots other than the selected one, which shows its own bubble. An incomplete
			// order hides the delivery button only when its slot is not selected.
			if (!this.isFadingIn && !this.isFadingOut)
			{
				if (this.IsOrderCompleted()) 
				{
					this.ShowDelivery(true);
					if (OrderManager.instance.currentSelectedClientID != this.clientID)
					{
						if (!this.checkDonePlantBag.activeSelf)
						{
							this.checkDonePlantBag.SetActive(true);
						}
					}
					else
					{
						if (this.checkDonePlantBag.activeSelf)
						{
							this.checkDonePlantBag.SetActive(false);
						}
					}
				} 
				else 
				{
					if (OrderManager.instance.currentSelectedClientID != this.clientID)
					{
						this.ShowDelivery(false);
					}
					if (this.checkDonePlantBag.activeSelf)
					{
						this.checkDonePlantBag.SetActive(false);
					}
				}
			}
			else
			{
				// During a fade the buttons and done marker are forced hidden.
				this.ShowCancelBtn(false);
				this.ShowDelivery(false, true);
				if (this.checkDonePlantBag.activeSelf)
				{
					this.checkDonePlantBag.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// hiện UI thông tin mua hàng bên tab túi 
	/// </summary>
	/// <param name="isShow"></param>
	public void UpdateClient(bool isShow)
	{ 
		// Bag-mode counterpart of UpdateFishOrder. It returns early only when asked to show in
		// Fish mode, so calls with isShow false still run the clock logic in either mode.
		if (isShow && OrderManager.s_ShowMode == OrderManager.Mode.Fish)
		{
			return;
		}

        if (clientID >= 0 && OrderManager.instance != null && OrderTopManager.instance != null)
		{
			int count = (int)(this.waitTime - UserData.getServerTimeLong());
          
			if (count > 0) // chua quá thời gian 
			{

				// Quest data is requested when the clock first turns on in a wait; the clock then
				// stays active, so the request is made once per wait.
				if (!OrderTopManager.instance.waitClock[this.clientID].activeSelf)
				{
					OrderTopManager.instance.waitClock[this.clientID].SetActive(true);

					UserData.instance.requestOrderQuestData();
				}

				if (isShow) 
				{
					this.Hide(false);
					this.ShowDelivery(false, true);
					this.ShowCancelBtn(false);
					this.bubbleDialog.SetActive(false);

					OrderTopManager.instance.waitClockText[this.clientID].text = Utils.ConvertSecondToString(count, TIME_FORMAT.FULL);
					
					// Diamonds per minute times minutes left, rounded up, with a floor. With 2 per
					// minute and 90 s left, 2*90/60 = 3; with a minimum of 5 the price becomes 5.
					passWaitDiamond = Mathf.CeilToInt(UserData.instance.questConst.NormalOrderPassWaitingDiamondPerMinute * count / 60f);
					if (passWaitDiamond < UserData.instance.questConst.NormalOrderPassWaitingDiamondMin) 
					{
						passWaitDiamond = (int)UserData.instance.questConst.NormalOrderPassWaitingDiamondMin;
					}
					
					OrderTopManager.instance.quickBuyTexts[this.clientID].text = ResourceManager.getText("quick_buy_order").Replace("<num>", passWaitDiamond.ToString());

					
				}
				
			}
			else
			{
				// After the wait only a quest in created status brings the customer back; other
				// statuses leave the slot as it is.
				if (this.currentQuestData.Status == MsgQuestProgress.STATUS_CREATED)
				{
					if (OrderTopManager.instance.waitClock[this.clientID].activeSelf) // nếu đồng hồ quá score
					{
						OrderTopManager.instance.waitClock[this.clientID].SetActive(false);
					}
                    
					if (isShow && this.checkShow)
					{
						this.Show();
					}

					if (!this.isFadingIn && !this.isFadingOut)
					{
						if (this.IsOrderCompleted()) 
						{
							this.ShowDelivery(true);
							if (OrderManager.instance.currentSelectedClientID != this.clientID)
							{
								if (!this.checkDonePlantBag.activeSelf)
								{
									this.checkDonePlantBag.SetActive(true);
								}
							}
							else
							{
								if (this.checkDonePlantBag.activeSelf)
								{
									this.checkDonePlantBag.SetActive(false);
								}
							}
						} 
						else 
						{
							if (OrderManager.instance.currentSelectedClientID != this.clientID)
							{
								this.ShowDelivery(false);
							}
							if (this.checkDonePlantBag.activeSelf)
							{
								this.checkDonePlantBag.SetActive(false);
							}
						}
					}
					else
                    {
                        this.ShowCancelBtn(false);
                        this.ShowDelivery(false, true);

						
						this.checkDonePlantBag.SetActive(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// load waitTime tới prefab
	/// </summary>
	public void LoadWaitTime(long time)
	{
		this.waitTime = time;
	}

    /// <summary>
    /// sắp xếp obj thuộc orderItems
    /// </summary>
    public void RearrangeObj()
	{
		// One order item is centred and two go left and right; other counts leave the positions
		// untouched.
		if (this.totalOrders == 1)
		{
			orderItems[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		}
		else if (this.totalOrders == 2)
		{
			orderItems[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(this.orderItemLeftX, 0);
			orderItems[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(this.orderItemRightX, 0);
		}
		
		// Under three rewards: one row at Y 0, rect height 100, order list at 392. Otherwise a 2x2
		// grid, height 200, order list at 343.
		if (this.totalRewards < 3)
		{
			this.rewardRect.sizeDelta           = new Vector2(this.rewardRect.sizeDelta.x, this.rewardRectNormalW);
			
			imgRewardItems[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(this.rewardItemLeftX, 0);        
			imgRewardItems[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(this.rewardItemRightX, 0);

            orderList.anchoredPosition          = new Vector2(0, this.orderListNormalY);
		}
		else
		{
			this.rewardRect.sizeDelta = new Vector2(this.rewardRect.sizeDelta.x, this.rewardRectExpandW);
			imgRewardItems[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(this.rewardItemLeftX, this.rewardItemTopY);                                                                                                       
			imgRewardItems[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(this.rewardItemRightX, this.rewardItemTopY);
			
			imgRewardItems[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(this.rewardItemLeftX, this.rewardItemBottomY);
			imgRewardItems[3].GetComponent<RectTransform>().anchoredPosition = new Vector2(this.rewardItemRightX, this.rewardItemBottomY);
			orderList.anchoredPosition = new Vector2(0, this.orderListHighY);
		}
	}

    /// <summary>
    /// hiện dialog
    /// </summary>
    public void Show()
	{
		// Fades in only when the object is inactive and no fade-in runs. The text key is built
		// from the character and dialog IDs, e.g. "npc_3_dialog_order_2".
		if (!this.isShow)
		{
			this.isShow = true;
		}
		if (!this.isFadingIn && !this.gameObject.activeSelf)
		{
			this.FadeIn();
		}
		
		this.dialogText.text = ResourceManager.getText("npc_" + this.currentCharAnimID + "_dialog_order_" + this.currentDialogID);
	}

	public void Hide(bool haveGift)
	{
		// Clearing isFadingIn here also ends SpawnReward's hold; the fade-out runs only when the
		// object is active and not already fading out.
		this.isFadingIn = false;
		if (this.isShow)
		{
			this.isShow = false;
		}
		if (!this.isFadingOut && this.gameObject.activeSelf)
		{
			this.FadeOut(haveGift);
		}
	}
	
	/// <summary>
	/// Finishes any pending fade at once by cancelling the scheduled DoneFadeIn or DoneFadeOut and
	/// running it now, so the slot ends settled.
	/// </summary>
	public void CheckInvoking()
	{
		if (IsInvoking("DoneFadeIn"))
		{
			CancelInvoke("DoneFadeIn");
			this.DoneFadeIn();
		}
		
		if (IsInvoking("DoneFadeOut"))
		{
			CancelInvoke("DoneFadeOut");
			DoneFadeOut();
		}
	}

	/// <summary>
	/// sau khi đồng hồ quá giờ cho nó hiện lên 
	/// </summary>
	private void FadeIn()
	{
        // Candidates are IDs 1 to 5 not held by any slot. They are gathered before this slot frees
        // its previous ID, so it won't repeat the same character unless all five are taken.
        List<int> lUnUsedCharID = new List<int>();

		for (int i = 1; i <= 5; i++)
		{
			if (!s_lUsedCharID.ContainsKey(i))
			{
				lUnUsedCharID.Add(i);
			}
		}

		if (s_lUsedCharID.ContainsKey(this.currentCharAnimID))
		{
			s_lUsedCharID.Remove(this.currentCharAnimID);
		}

		if (lUnUsedCharID.Count > 0)
		{
			this.currentCharAnimID = lUnUsedCharID[UnityEngine.Random.Range(0, lUnUsedCharID.Count)];
		}
		else
		{
			// Integer Random.Range excludes the maximum, giving 1 to 5.
			this.currentCharAnimID = UnityEngine.Random.Range(1, 6);
		}
		
		this.gameObject.SetActive(true);
		
		ResourceManager.getAnim("character_" + this.currentCharAnimID, this.characterAnim);
		this.characterAnim.Reset();
		
		this.characterAnim.skeleton.SetToSetupPose();

		this.characterAnim.state.SetAnimation(0, this.charAnimNames[UnityEngine.Random.Range(1, 3)], false, this.OnFinishIdle);
		
		// Character 2 uses scale 80 and sits lower (Y -500); the others use scale 90 at Y -450.
		if (this.currentCharAnimID == 2)
		{
			this.characterAnim.gameObject.transform.localScale = new Vector3(80,80);
			this.clientTweenPostition.from = new Vector3(this.clientTweenPostition.from.x, -500, -9);
            this.clientTweenPostition.to = new Vector3(this.clientTweenPostition.to.x, -500, -9);
		}
		else
		{
			this.clientTweenPostition.from = new Vector3(clientTweenPostition.from.x, -450, -9);
            this.clientTweenPostition.to = new Vector3(clientTweenPostition.to.x, -450, -9);
			this.characterAnim.gameObject.transform.localScale = new Vector3(90,90,1);
		}
		// Registers the chosen ID so other slots avoid it.
		s_lUsedCharID.Add(this.currentCharAnimID, true);

		this.currentDialogID = UnityEngine.Random.Range(1, 4);
		
		this.isFadingIn = true;
		// A position tween of zero duration snaps straight to its start. The visible fade comes
		// from the alpha tween, whose duration schedules DoneFadeIn.
		this.clientTweenPostition.duration = 0f;
        this.clientTweenPostition.PlayReverse();
        this.clientTweenAlpha.PlayForward();
		
		this.Invoke("DoneFadeIn", this.clientTweenAlpha.duration);
		
		this.bubbleDialog.SetActive(false);
		
		// Forced, so a completed order's delivery button still hides during the fade.
		this.ShowDelivery(false, true);

		this.ShowCancelBtn(false);
	}
	
	private void StartFadeIn()
	{
        this.clientTweenPostition.PlayReverse();
		this.Invoke("DoneFadeIn", this.clientTweenPostition.duration);
	}

	private void FadeOut(bool haveGoods)
    {
		this.isFadingOut = true;
		
		this.characterAnim.Reset();
		this.characterAnim.skeleton.SetToSetupPose();

		// With goods the delivery box is hidden too; otherwise the scale is restored for the
		// character.
		if (haveGoods)
		{
			this.characterAnim.state.SetAnimation(0, this.charAnimNames[4], true);
			
			OrderTopManager.instance.boxes[this.clientID].gameObject.SetActive(false);
		}
		else
		{
			this.characterAnim.state.SetAnimation(0, this.charAnimNames[3], true);
			
			if (this.currentCharAnimID == 2)
			{
				this.characterAnim.gameObject.transform.localScale = new Vector3(80,80);
			}
			else
			{
				this.characterAnim.gameObject.transform.localScale = new Vector3(90,90,1);
			}
		}
		
		this.clientTweenAlpha.PlayReverse();

		// DoneFadeOut fires when the alpha tween ends.
		this.Invoke("DoneFadeOut", this.clientTweenAlpha.duration);
	}

	private void DoneFadeIn()
	{
		if (this.currentCharAnimID == 2)
		{
			this.characterAnim.gameObject.transform.localScale = new Vector3(80,80);
		}
		else
		{
			this.characterAnim.gameObject.transform.localScale = new Vector3(90,90,1);
		}

		// Z -10 keeps the character at a fixed depth after the tween.
		this.characterAnim.gameObject.transform.localPosition = new Vector3(this.characterAnim.gameObject.transform.localPosition.x, this.characterAnim.gameObject.transform.localPosition.y, -10);
		this.isFadingIn = false;
		
		// A finished fade-in clears the delivery locks; if this slot is selected, its bubble and
		// buttons reopen.
		this.lockShowDelivery 	= false;
		this.lockShowCancel 	= false;

		if (OrderManager.instance.currentSelectedClientID == this.clientID)
		{
			
			this.ShowDelivery(true);
			this.ShowCancelBtn(true);
			
			this.bubbleDialog.SetActive(true);

		}

	}
	
	private void DoneFadeOut()
	{
		// Re-enables Show, deactivates the slot, and requests fresh data for the current mode. If
		// the slot should still be open (fish cooldown over, or quest not redeemed), OrderManager
		// is told through ClickOnFinishedOrder.
		this.checkShow 			= true;
		this.isFadingOut 		= false;
		this.gameObject.SetActive(false);

		if (OrderManager.s_ShowMode == OrderManager.Mode.Fish)
		{ 
			UserData.instance.requestFishOrder();
			int count = (int)(this.currentFishOrder.CancelTime - UserData.getServerTimeLong());
			if (this.currentFishOrder.CancelTime == 0 || count <= 0)
			{
				OrderManager.instance.ClickOnFinishedOrder(this.clientID);
			}
		}
		else if (OrderManager.s_ShowMode == OrderManager.Mode.Bag)
		{ 
			UserData.instance.requestOrderQuestData();

            if (this.currentQuestData != null && this.currentQuestData.Status != MsgQuestProgress.STATUS_REDEEMED)
            {
                OrderManager.instance.ClickOnFinishedOrder(this.clientID);
            }
		}
	}
	
	public void OnFinishComplete()
	{
		this.Hide(true);
	}
	
	public void OnFinishIdle()
	{
		// Each idle animation's callback starts another random idle, so idling loops until an
		// animation without this callback replaces it.
		this.characterAnim.Reset();
		this.characterAnim.skeleton.SetToSetupPose();
		this.characterAnim.state.SetAnimation(0, this.charAnimNames[UnityEngine.Random.Range(1, 3)], false, this.OnFinishIdle);
	}

	public void OnClickClient()
	{
		OrderManager.instance.OnClickClient(this.clientID);
	}

	public bool IsFading()
	{
		return this.isFadingIn || this.isFadingOut;
	}
	
	public void ReleaseLock()
	{
		// The locks are still set during these two calls, so both buttons end up hidden; the next
		// update or fade-in shows them again.
		this.ShowDelivery(true);
		this.ShowCancelBtn(true);
		this.lockShowDelivery = false;
		this.lockShowCancel = false;
	}
	
	public void Delivery()
	{
		// A complete order sends delivery (Bag uses slot+1 as quest id, Fish uses orderID), then
		// hides and locks the buttons. The 5 s release timer restarts if one is already pending.
		if (this.IsOrderCompleted())
		{
			if (OrderManager.s_ShowMode == OrderManager.Mode.Bag)
			{
				UserData.instance.requestDelivery(this.clientID + 1, false);
				
			}
			else if (OrderManager.s_ShowMode == OrderManager.Mode.Fish)
			{
				UserData.instance.requestFishExchangeOrder(this.orderID);
			}
			
			this.ShowDelivery(false, true);
			this.ShowCancelBtn(false);
			
			this.lockShowDelivery = true;
			this.lockShowCancel = true;
			
			Global.sound.play(enumSound.SFX_Order_Complete);
			
			if (IsInvoking("ReleaseLock"))
			{
				CancelInvoke("ReleaseLock");
			}
			Invoke("ReleaseLock", 5f);
			
		} 
		else 
		{
			if (OrderManager.s_ShowMode == OrderManager.Mode.Bag)
			{
				if (UserData.instance.isEnoughDiamond(this.currentQuestData.PriceDiamondCompleteAllAction, true))
				{
					string message      = ResourceManager.getText("quick_delivery");
					currentShopIDList = new List<int>();
					currentShopAmountList = new List<int>();
					// Goes through OrderManager's handler for this slot index.
					List<MsgItem> itemMissings = OrderManager.instance.orderHandlers[this.clientID].getMissingOrderItems();
					int checkPriceDiamond = 0;
					foreach(MsgItem item in itemMissings)
					{
						// Items with no diamond shop entry are left out of both lists and the
						// price but still listed in the dialog.
						MsgShopItem shopItem = UserData.instance.getShopItem(item.Category, item.Type, MoneyType.USE_DIAMOND, 1);
						if(shopItem != null)
						{ 
							currentShopIDList.Add(shopItem.Id);
							currentShopAmountList.Add((int)item.Amount);
							// kiểm tra món hàng có trong khuyến mãi hay ko 
							bool hasPromo = false;
							// Looks for a promotion whose window strictly contains the server time
							// and lists this shop item. The first entry matching the item ends
							// that promotion's scan; a non-diamond match lets the search go on to
							// other promotions. For example, promo price 3 times 4 missing adds
							// 12.
							foreach(MsgUserPromotionShop promo in UserData.instance.PromoShop)
							{
								if(promo.TimeStart < UserData.getServerTimeLong() && UserData.getServerTimeLong() < promo.TimeEnd)
								{
									foreach(MsgPromotionShopItemConst it in promo.PromoItems)
									{
										if(it.ShopId == shopItem.Id)
										{
											if(it.MoneyType == MoneyType.USE_DIAMOND)
											{
												hasPromo = true;
												
												checkPriceDiamond += (int)it.Price * (int)item.Amount;
											} 
											break;
										}
									}
									if(hasPromo) break;
								}
							}
							
							if(!hasPromo)
							{
								// Without a promotion the regular diamond price is used per
								// missing unit.
								checkPriceDiamond += shopItem.PriceDiamond * (int)item.Amount;
							}
						}
					}
					
					currentCheckPriceDiamond = checkPriceDiamond;
					
					// Confirming the dialog runs OnConfirmFastDelivery with the lists and price
					// prepared above.
					InteractiveDialogHandler.ShowOkDiamondDialogWithResources(ResourceManager.getText("notice"), message, checkPriceDiamond.ToString(), itemMissings, this.OnConfirmFastDelivery, null);
				}
			} 
			else if (OrderManager.s_ShowMode == OrderManager.Mode.Fish)
			{
				InteractiveDialogHandler.ShowOkDialog(ResourceManager.getText("notice"), ResourceManager.getText("not_enough_fish"), ResourceManager.getText("agree"), this.GotoFishing);
			}
		}
	}
	
	private void GotoFishing()
	{
		OrderManager.instance.Hide();
		PetRoomController.instance.EventFishing();
	}
	
	private void OnConfirmFastDelivery()
	{
		// Rechecks the prepared purchase: positive price, non-empty aligned lists and enough
		// diamonds. All items are then bought in one request, and the price is zeroed so a second
		// confirmation does nothing.
		if (currentCheckPriceDiamond > 0 && 
		    currentShopIDList != null && currentShopIDList.Count > 0 && 
		    currentShopAmountList != null && currentShopAmountList.Count > 0 && 
		    currentShopIDList.Count == currentShopAmountList.Count && 
		    UserData.instance.isEnoughDiamond(currentCheckPriceDiamond, true))
		{
			UserData.instance.sendShopBuyMultiItem(currentShopIDList, currentShopAmountList, MoneyType.USE_DIAMOND, Vector3.zero, this.ShopCallBack);
			currentCheckPriceDiamond = 0;
			
			this.ShowDelivery(false, true);
			this.ShowCancelBtn(false);
			
			this.lockShowDelivery = true;
			this.lockShowCancel = true;
			
			if (IsInvoking("ReleaseLock"))
			{
				CancelInvoke("ReleaseLock");
			}
			Invoke("ReleaseLock", 5f);
		}
	}
	
	private void ShopCallBack(ResponseShopBuyMulti response)
	{
		// Delivery is requested only after a successful purchase that spent money.
		if (response.Result == ResponseCode.SUCCESS && response.SpendMoney > 0)
		{
			Global.sound.play(enumSound.SFX_Order_Complete);
			UserData.instance.requestDelivery(this.clientID + 1, false);
		}
	}
	
	public void Cancel()
	{
		// Confirming runs OnConfirmCancel, which cancels by quest id (slot+1) or by fish order id.
		InteractiveDialogHandler.ShowOkDialog(ResourceManager.getText("notice"), ResourceManager.getText("deny_order_confirm"), ResourceManager.getText("agree"), this.OnConfirmCancel);
	}
	
	private void OnConfirmCancel()
	{
		if (OrderManager.s_ShowMode == OrderManager.Mode.Bag)
		{
			UserData.instance.cancelOrder(QuestType.QUEST_ORDER, this.clientID + 1);
		}
		else if (OrderManager.s_ShowMode == OrderManager.Mode.Fish)
		{
			UserData.instance.requestFishCancelOrder(this.orderID);
		}
	}
	public void ReleaseAnim()
	{
		// Clearing the skeleton data before Reset leaves the character with no animation loaded;
		// FadeIn loads one again.
		this.characterAnim.skeletonDataAsset = null;
		this.characterAnim.Reset();
	}
	public void RestartGame()
	{
		// Replacing the shared dictionary frees every character ID for all slots.
		if (ClientOrderHandler.s_lUsedCharID != null)
		{
			ClientOrderHandler.s_lUsedCharID = new Dictionary<int, bool>();
		}
	}
}
