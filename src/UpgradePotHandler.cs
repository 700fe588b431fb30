/*
 * Drives the pot-upgrade popup, which has a normal panel (one target pot, paid with gold or
 * diamonds) and a split panel (a choice between the gold-path target and an extra target). show
 * reads the pot's upgrade costs, picks a path, fills the active panel and cross-fades the two
 * containers with tweens, while the clover, paper and ladybug helpers keep the odds, insurance and
 * purchase prices in sync with the item counts in UserData. The upgrade buttons send
 * requestUpgradePot, and StartEffect later takes the ResponsePotUpgrade. It then runs a timed
 * chain through PlayPotAlpha, DonePotAlpha and onAnimActFinish to a fail or success callback,
 * which reopens the panel for the resulting pot. blockHide holds the panel open during that chain,
 * and the static s_isLockAllBtnsExceptUpgradeGold puts the panel into a scripted mode where most
 * buttons do nothing and the gold upgrade plays a locally built result.
 */
using UnityEngine;
using System.Collections.Generic;
using Farm;

public class UpgradePotHandler : MonoBehaviour {
	
	/// <summary>
	/// Root objects of the two panels; show and hide treat "either container active" as the popup
	/// being open, so their activeSelf state is the main visibility state of the handler.
	/// </summary>
	public GameObject splitUpgradeContainer;
	public GameObject normalUpgradeContainer;
	
	/// <summary>
	/// Scale, alpha and background-alpha tweens for the split panel; the background tween's
	/// finished callback is swapped between open, hide and fade-out handlers before every play, so
	/// it decides what happens when a transition ends.
	/// </summary>
	public TweenAlpha splitUpgradeTweenAlphaBG;
	public TweenAlpha splitUpgradeTweenAlpha;
	public TweenScale splitUpgradeTweenScale;
	
	public TweenAlpha normalUpgradeTweenAlphaBG;
	public TweenAlpha normalUpgradeTweenAlpha;
	public TweenScale normalUpgradeTweenScale;
	
	//normal UI
	public UnityEngine.UI.Image normalUpgradePotSourceImage;
	public SkeletonAnimation normalUpgradePotSourceAnim;
	public UnityEngine.UI.Text	normalUpgradePotSourceName;
	public UnityEngine.UI.Image normalUpgradePotDestImage;
	public SkeletonAnimation normalUpgradePotDestAnim;
	public UnityEngine.UI.Text	normalUpgradePotDestName;
	public UnityEngine.UI.Text	normalUpgradeSuccessRate;
	
	public UnityEngine.UI.Text	cloverLeafAmount;
	public UnityEngine.UI.Button increaseLeaf;
	public UnityEngine.UI.Button decreaseLeaf;
	
	public GameObject insureCheckBox;
	public UnityEngine.UI.Text	ladybugAmount;
	
	public UnityEngine.UI.Button buyLadybugBtn;
	public UnityEngine.UI.Text	buyLadybugPrice;
	
	public UnityEngine.UI.Button buyLadybugBtnSale;
	public UnityEngine.UI.Text	buyLadybugPriceSale;
	public UnityEngine.UI.Text	buyLadybugPriceSaleDisplay;
	
	public UnityEngine.UI.Image goldLostImage;
	public UnityEngine.UI.Text	goldLostText;
	public UnityEngine.UI.Image ladybugLostImage;
	public UnityEngine.UI.Text	ladybugLostText;
	public RectTransform		lostItemBGRect;
	
	public GameObject buyInsurePaper;
	public UnityEngine.UI.Text	priceInsurePaper;
	public GameObject buyInsurePaperSale;
	public UnityEngine.UI.Text	priceInsurePaperSale;
	public UnityEngine.UI.Text	priceInsurePaperSaleDysplay;
	
	public UnityEngine.UI.Text	insurePaperAmount;
	
	public GameObject	buyWithGoldBtn;
	public GameObject	buyWithDiamondBtn;
	public GameObject	buyWithDiamondSpecialBtn;
	public UnityEngine.UI.Text 	upgradeGoldHintText;
	public UnityEngine.UI.Text 	goldPrice;
	public UnityEngine.UI.Text	diamondPrice;
	public UnityEngine.UI.Text	diamondPriceSpecial;
	
	//split UI
	public UnityEngine.UI.Image 	 splitUpgradePotSourceImage;
	public SkeletonAnimation 		 splitUpgradePotSourceAnim;
	public UnityEngine.UI.Text		 splitUpgradePotSourceName;
	
	public UnityEngine.UI.Image 	 splitUpgradePotOption1Image;
	public SkeletonAnimation 		 splitUpgradePotOption1Anim;
	public UnityEngine.UI.Text		 splitUpgradePotOption1tName;
	public UnityEngine.UI.Image 	 splitUpgradePotOption2Image;
	public SkeletonAnimation 		 splitUpgradePotOption2Anim;
	public UnityEngine.UI.Text		 splitUpgradePotOption2tName;
	
	public GameObject			 closeBtn;
	public GameObject			 timeBoostOption1;
	public GameObject			 coinBoostOption1;
	public GameObject			 expBoostOption1;
	public UnityEngine.UI.Text	 timeBoostOptionText1;
	public UnityEngine.UI.Text	 coinBoostOptionText1;
	public UnityEngine.UI.Text	 expBoostOptionText1;
	
	public GameObject			 timeBoostOption2;
	public GameObject			 coinBoostOption2;
	public GameObject			 expBoostOption2;
	public UnityEngine.UI.Text	 timeBoostOptionText2;
	public UnityEngine.UI.Text	 coinBoostOptionText2;
	public UnityEngine.UI.Text	 expBoostOptionText2;
	
	public UnityEngine.UI.Text		 requireGoldOption1;
	public UnityEngine.UI.Text		 requireLadybugTextOption1;
	public UnityEngine.UI.Text		 requireGoldOption2;
	public UnityEngine.UI.Text		 requireLadybugTextOption2;
	
	public GameObject			 diamondDropOption2;
	public UnityEngine.UI.Text		diamondDropTextOption2;
	
	//result UI
	public SkeletonAnimation effectStart;
	public SkeletonAnimation effectFail;
	public SkeletonAnimation effectSuccess;
	public SkeletonAnimation potAnim;
	public UnityEngine.UI.Image potImageEffect;
	public GameObject resultEffect;
	public TweenAlpha potAlpha;
	public TweenScale potScale;
	public TweenPosition potPosition;
	public ItemHintController potOld;
	public ItemHintController potNew;
	public ItemHintController potOldExtra;
	public ItemHintController potNewExtra;
	public ItemHintController potExtra;
	
	/// <summary>
	/// Success-rate text last built by UpdateSuccessRate, without any decor boost; Update appends
	/// the boost to it every frame.
	/// </summary>
	private string		baseStringRate = string.Empty;
	
	/// <summary>
	/// Position and scale of the result pot captured by onFeedCallback before the pot is tweened
	/// away, so LoadPot can put it back for the next result effect.
	/// </summary>
	private Vector3 potShowPosition;
	private Vector3 potShowScale;
	private bool isPotShowLoaded;
	
	/// <summary>
	/// True from a successful show until onFinishFadeOut; while set, Update rewrites the
	/// success-rate text every frame.
	/// </summary>
	[HideInInspector]
	public bool isShow;
	[HideInInspector]
	public bool isSubPanel;
	/// <summary>
	/// Slot and pot of the panel currently shown; every button handler and showFromCallBack reuse
	/// them instead of taking parameters.
	/// </summary>
	private int slotID;
	private int potID;
	
	//upgrade infomation
	private long currentCloverLeaves;
	/// <summary>
	/// Number of insurance papers that the next upgrade request will spend: equal to the paper
	/// requirement when the insure box is ticked, otherwise 0 (set by UpdateEnsureBox).
	/// </summary>
	private long currentPapers;
	
	/// <summary>
	/// Whether the insure box is ticked; UpdateEnsureBox forces it back to false whenever the
	/// player owns fewer papers than required.
	/// </summary>
	private bool isUseEnsurePaper;
	
	/// <summary>
	/// Server (or scripted) upgrade result kept by StartEffect and read by the whole
	/// result-animation chain and the reload that follows it.
	/// </summary>
	private Farm.ResponsePotUpgrade currentResponseData;
	
	/// <summary>
	/// Set while the result effect plays so hide returns early; cleared only in onAnimFinish and
	/// onAnimSuccessFinish.
	/// </summary>
	private bool blockHide = false;
	/// <summary>
	/// Set when the player picks the gold option on the split panel; it makes show open the normal
	/// panel and makes hide go back to the split panel instead of closing.
	/// </summary>
	private bool isSplitPath = false;
	
	/// <summary>
	/// Set after the share feed is shown on success; Update polls it and fires onFeedCallback once
	/// the friend list and share dialog are both closed.
	/// </summary>
	private bool checkShareAnndFriendlistPanel = false;
	
	/// <summary>
	/// Total diamond cost of the missing ladybugs or papers, computed when their buy buttons are
	/// set up and checked again by BuyLadybugs and BuyPapers before sending.
	/// </summary>
	long priceLady = 0;
	long pricePaper = 0;
	
	/// <summary>
	/// Quantity to buy: the requirement minus the owned count at the time show or ShowBuyPaper ran.
	/// </summary>
	long amongLady = 0;
	long amongPaper = 0;
	
	/// <summary>
	/// Shop item ids found for the two purchases; they stay -1 until a matching diamond shop item
	/// exists.
	/// </summary>
	int shopLadyID = -1;
	int shopPaperID = -1;
	
	/// <summary>
	/// Active promotion and promo item for each purchase, passed along with send_ShopBuy; filled
	/// only when a running promotion matches the shop item.
	/// </summary>
	int promotionLadyID = 0;
	MsgPromotionShopItemConst promotionLadyItem;
	int promotionPaperID = 0;
	MsgPromotionShopItemConst promotionPaperItem;
	
	/// <summary>
	/// Set when the open tween's background alpha finishes and cleared at the start of hide, so it
	/// is true only while the panel is fully faded in.
	/// </summary>
	public static bool s_isTotallyOpened = false;
	/// <summary>
	/// Scripted mode flag: when true, buy, insure and diamond buttons return at once, the gold
	/// upgrade plays a locally built result, and success skips the share feed.
	/// </summary>
	public static bool s_isLockAllBtnsExceptUpgradeGold = false;
		
	/// <summary>
	/// Remembered so showFromCallBack can reopen the panel on the same path after a purchase.
	/// </summary>
	private bool currentForceGoldPath = false;
	// Use this for initialization
	void Start() {
		// Registers the instance globally; the static HideSilence reaches the panel only through
		// this reference.
		Global.upgradePotPanelHandler = this;
	}
	
	/// <summary>
	/// Per frame: fires the post-share reload once both dialogs are closed, and while the panel is
	/// shown keeps the success-rate text in step with the decor boost, which can change while the
	/// popup is open.
	/// </summary>
	void Update() {
		// onFeedCallback clears the flag at once, so this branch runs only one time for each
		// success.
		if(checkShareAnndFriendlistPanel && FriendListHandler.instance != null && !FriendListHandler.instance.container.activeInHierarchy
			&& InteractiveDialogHandler.instance != null && !InteractiveDialogHandler.instance.containerShare.activeInHierarchy) {
			onFeedCallback();
		}
		if(isShow)
		{
			// Example: a base text ending in ": 40% + 6%" with a boost of 5 is shown with " + 5%"
			// appended in green; when the boost drops to 0, the plain base text comes back.
			if(ActiveDecorBuffDialogHandler.sUpgradePotBoost > 0)
			{
				normalUpgradeSuccessRate.text = baseStringRate+" <color=#00FF00>+ " + ActiveDecorBuffDialogHandler.sUpgradePotBoost + "%</color>";
			}
			else
			{
				normalUpgradeSuccessRate.text = baseStringRate;
			}
		}
	}
	            
#region panel handle
	/// <summary>
	/// Finished callback of a closing fade: it deactivates whichever container is open, split
	/// first.
	/// </summary>
	private void onFinishFadeOut()
	{
		if(splitUpgradeContainer.activeSelf)
			splitUpgradeContainer.SetActive(false);
		else if(normalUpgradeContainer.activeSelf)
			normalUpgradeContainer.SetActive(false);
		
		// The popup counter is released only when neither container is left active, so closing one
		// panel while the other stays up does not call HideAPopup.
		if(!splitUpgradeContainer.activeSelf && !normalUpgradeContainer.activeSelf)
		{
			InterfaceHandler.HideAPopup();
		}
		isShow = false;
	}
	
	/// <summary>
	/// Empty finished callback, installed so a re-opening tween does not run an earlier close or
	/// open handler.
	/// </summary>
	private void onFinishNone()
	{
		
	}
	
	/// <summary>
	/// Finished callback of an opening fade.
	/// </summary>
	private void onFinishOpenPopUp()
	{
		UpgradePotHandler.s_isTotallyOpened = true;
	}
	
	/// <summary>
	/// Finished callbacks used when one panel fades out while the other fades in; they only
	/// deactivate the container and leave the popup count alone.
	/// </summary>
	private void onFinishHideNormalPanel()
	{
		normalUpgradeContainer.SetActive(false);
	}
	private void onFinishHideSplitPanel()
	{
		splitUpgradeContainer.SetActive(false);
	}
#endregion
	
#region Normal Upgrade Pot Region
	/// <summary>
	/// Buys the missing ladybugs with diamonds, using the quantity, shop id and promotion stored
	/// when show set up the buy button.
	/// </summary>
	public void BuyLadybugs()
	{
		if (s_isLockAllBtnsExceptUpgradeGold) return;
		// priceLady is 0 when nothing is missing or no shop item was found, so the request is sent
		// only after show priced a real shortfall.
		if(priceLady > 0 && UserData.instance.isEnoughDiamond(priceLady)) {
			MsgShopItem si = UserData.instance.getShopItem(14,1,Farm.MoneyType.USE_DIAMOND,1);
			if(si != null)
			{
				UserData.instance.send_ShopBuy(shopLadyID,amongLady,Farm.MoneyType.USE_DIAMOND,0,promotionLadyID,promotionLadyItem);
			}
		}
	}
	
	/// <summary>
	/// Clover cap for the current pot, taken from the gold cost if that path exists, else from the
	/// diamond cost; 0 when the pot is unknown or neither path exists, which leaves the increase
	/// button disabled.
	/// </summary>
	int GetMaxAmountClover()
	{
		MsgPotConst pc = GardenManager.instance.getPotConst(potID);
		if(pc != null)
		{
			// The gold cost is checked first, so when both paths exist the gold path's cap is
			// used.
			if(pc.UpgradeCostGold != null && pc.UpgradeCostGold.UpgradeToPot > 0)
			{
				return pc.UpgradeCostGold.MaxCloverAllow;
			}
			else if(pc.UpgradeCostDiamond != null && pc.UpgradeCostDiamond.UpgradeToPot > 0)
			{
				return pc.UpgradeCostDiamond.MaxCloverAllow;
			}
			return 0;
		}
		else
			return 0;
	}
	
	/// <summary>
	/// Re-enables the animated pot previews after the quick-get dialog closes; in simple-graphics
	/// mode the static images are used and nothing is toggled.
	/// </summary>
	void ShowPots()
	{
		if (UserData.s_isSimpleGraphicsMode == false)
		{
			normalUpgradePotSourceAnim.gameObject.SetActive(true);
			normalUpgradePotDestAnim.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Hides the animated pot previews while the quick-get dialog is open; ShowPots is passed to
	/// that dialog as its close callback to undo it.
	/// </summary>
	void HidePots()
	{
		if (UserData.s_isSimpleGraphicsMode == false)
		{
			normalUpgradePotSourceAnim.gameObject.SetActive(false);
			normalUpgradePotDestAnim.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Steps the clover selection by amount (positive or negative) and refreshes the odds; a step
	/// is applied only if the matching button is currently interactable.
	/// </summary>
	public void UpdateCloverLeaves(int amount)
	{
		int maxAmountClover = GetMaxAmountClover();
		if(amount > 0 && increaseLeaf.interactable == true) {
			long currentLeaf = UserData.instance.getItemCount(13,15);
			// Example: cap 5, selected 4, step +3, owned 10 gives 7, which is clamped to 5; with
			// only 6 owned, 7 > 6 so the selection stays at 4 and the quick-get dialog opens
			// instead.
			if(currentCloverLeaves+amount <= currentLeaf) {
				long maxClover = currentCloverLeaves+amount;
				if(maxClover >= maxAmountClover)
				{
					maxClover = maxAmountClover;
				}
				currentCloverLeaves = maxClover;
				UpdateSuccessRate();
			}
			else
			{
				// The quick-get dialog is opened for item (13,15), the same item whose count
				// limits the selection.
				HidePots();
				QuickGetItemHandler.instance.Show(13, 15, Farm.MoneyType.USE_DIAMOND, ShowPots);
			}
		}
		else if(amount < 0 && decreaseLeaf.interactable == true) {
			currentCloverLeaves += amount;
			if(currentCloverLeaves < 0) {
				currentCloverLeaves = 0;
			}
			UpdateSuccessRate();
		}
		
		// Both buttons are recomputed after every call, even when nothing changed, so they always
		// match the current selection and cap.
		increaseLeaf.interactable = currentCloverLeaves < maxAmountClover;
		decreaseLeaf.interactable = currentCloverLeaves > 0;
	}
	
	/// <summary>
	/// Sets the selection directly, clamping first to the owned count and then to the cap; show
	/// calls it with 0, and the reload paths call it to restore an earlier selection.
	/// </summary>
	void SetCloverLeaves(long amount)
	{
		currentCloverLeaves = amount;
		int maxAmountClover = GetMaxAmountClover();
		long currentLeaf = UserData.instance.getItemCount(13,15);
		if(amount > currentLeaf)
		{
			amount = currentLeaf;
		}
		// Example: amount 8, owned 3, cap 5 gives 3; amount 8, owned 10, cap 5 gives 5.
		currentCloverLeaves = amount > maxAmountClover ? maxAmountClover : amount;
		increaseLeaf.interactable = currentCloverLeaves < maxAmountClover;
		decreaseLeaf.interactable = currentCloverLeaves > 0;
		UpdateSuccessRate();
	}
	
	/// <summary>
	/// Rebuilds the success-rate text from the pot's base odds, any per-pot bonus from
	/// userBasisPointNextUpgrade and the selected clovers, and stores it as the base text that
	/// Update decorates.
	/// </summary>
	void UpdateSuccessRate()
	{
		cloverLeafAmount.text = currentCloverLeaves.ToString();
		MsgPotConst pc = GardenManager.instance.getPotConst(potID);
		if(pc != null)
		{
			int successBasispoint = 0;
			int successBasispointIncreasePerClover = 0;
			string stringRate = string.Empty;
			
			int bonusBP = 0;
			// TryGetValue leaves bonusBP at 0 when the pot has no bonus entry.
			UserData.instance.userBasisPointNextUpgrade.TryGetValue(pc.Id,out bonusBP);
			
			// Unlike the cost lookups elsewhere, this one checks gold, then the extra path, then
			// diamond.
			if(pc.UpgradeCostGold != null && pc.UpgradeCostGold.UpgradeToPot > 0)
			{
				// Basis points become whole percent with integer division: (3500 + 500) * 100 /
				// 10000 gives 40, and a per-clover value of 150 gives 15000 / 10000 = 1, since the
				// fraction is dropped before FloorToInt.
				successBasispoint = Mathf.FloorToInt((pc.UpgradeCostGold.SuccessBasispoint + bonusBP)*100/10000);
				successBasispointIncreasePerClover = Mathf.FloorToInt(pc.UpgradeCostGold.SuccessBasispointIncreasePerClover*100/10000);
			}
			else if(pc.UpgradeCostExtra != null && pc.UpgradeCostExtra.UpgradeToPot > 0)
			{
				successBasispoint = Mathf.FloorToInt((pc.UpgradeCostExtra.SuccessBasispoint + bonusBP)*100/10000);
				successBasispointIncreasePerClover = Mathf.FloorToInt(pc.UpgradeCostExtra.SuccessBasispointIncreasePerClover*100/10000);
			}
			else if(pc.UpgradeCostDiamond != null && pc.UpgradeCostDiamond.UpgradeToPot > 0)
			{
				successBasispoint = Mathf.FloorToInt((pc.UpgradeCostDiamond.SuccessBasispoint + bonusBP)*100/10000);
				successBasispointIncreasePerClover = Mathf.FloorToInt(pc.UpgradeCostDiamond.SuccessBasispointIncreasePerClover*100/10000);
			}
			
			stringRate = ResourceManager.getText("success",Languages.Package.INGAME,Languages.Lang.NONE)+": "+successBasispoint+"%";
			
			// The clover bonus is shown as a separate "+ N%" term (clovers times per-clover
			// percent) rather than added to the base figure; e.g. 3 clovers at 2% gives ": 40% +
			// 6%".
			if(currentCloverLeaves > 0 && successBasispointIncreasePerClover > 0)
			{
				stringRate = stringRate+" + "+currentCloverLeaves*successBasispointIncreasePerClover + "%";
			}
			normalUpgradeSuccessRate.text = stringRate;
			baseStringRate = stringRate;
		}
	}
	
	/// <summary>
	/// Refreshes the insurance row: the owned/required paper count, the tick box, the paper count
	/// to send, and which losses (gold, ladybugs) a failure would cost, laid out in one row whose
	/// background width follows the text.
	/// </summary>
	public void UpdateEnsureBox()
	{
		// This local shadows the field of the same name; the field is written only near the end,
		// from the requirement and the tick state.
		long currentPapers = UserData.instance.getItemCount(13,16);
		MsgPotConst pc = GardenManager.instance.getPotConst(potID);
		int goldLost = -1;
		int ladyLost = -1;
		int papersNeed = 0;
		if(pc != null)
		{
			if(pc.UpgradeCostGold != null && pc.UpgradeCostGold.UpgradeToPot > 0)
			{
				papersNeed = pc.UpgradeCostGold.LuckyCharmNeed;
				// Unticks the box when papers run short, so a stale tick can't send more papers
				// than the player has.
				if(papersNeed > currentPapers)
				{
					isUseEnsurePaper = false;
				}
				// A value of -1 means "no such loss" and hides that icon; a ticked box turns a
				// listed loss into 0, which is still shown.
				foreach(MsgItem item in pc.UpgradeCostGold.CostFail)
				{
					if(item.Amount > 0)
					{
						// Category 2 is the same category CheckResource checks with isEnoughGold,
						// and (14,1) is the item counted in ladybugAmount.
						if(item.Category == 2)
						{
							if(isUseEnsurePaper)
							{
								goldLost = 0;
							}
							else
								goldLost = (int)item.Amount;
						}
						else if(item.Category == 14 && item.Type == 1)
						{
							if(isUseEnsurePaper)
							{
								ladyLost = 0;
							}
							else
								ladyLost = (int)item.Amount;
						}
					}
				}
			}
			else if(pc.UpgradeCostDiamond != null && pc.UpgradeCostDiamond.UpgradeToPot > 0)
			{
				papersNeed = pc.UpgradeCostDiamond.LuckyCharmNeed;
				if(papersNeed > currentPapers)
				{
					isUseEnsurePaper = false;
				}
				foreach(MsgItem item in pc.UpgradeCostDiamond.CostFail)
				{
					if(item.Amount > 0)
					{
						if(item.Category == 2)
						{
							if(isUseEnsurePaper)
							{
								goldLost = 0;
							}
							else
								goldLost = (int)item.Amount;
						}
						else if(item.Category == 14 && item.Type == 1)
						{
							if(isUseEnsurePaper)
							{
								ladyLost = 0;
							}
							else
								ladyLost = (int)item.Amount;
						}
					}
				}
			}
		}
		// Red when short of the requirement, green otherwise; with a requirement of 0 the row
		// always shows green.
		if(currentPapers < papersNeed)
			insurePaperAmount.text = "<color=#FF0000>"+currentPapers+"</color>/"+papersNeed;
		else
			insurePaperAmount.text = "<color=#00FF00>"+currentPapers+"</color>/"+papersNeed;
		
		// This is the paper count passed to every requestUpgradePot call, so unticking sends 0.
		if(isUseEnsurePaper)
		{
			this.currentPapers = papersNeed;
		}
		else
		{
			this.currentPapers = 0;
		}
		insureCheckBox.SetActive(isUseEnsurePaper);
		
		//set text lost and hide unuse lost item
		float lostTextFirstX = 301;
		// Layout constants: the first lost item's icon and text sit at x 301 and 427, each later
		// item is shifted right by the width used so far, and the background gets 400 of padding
		// on top.
		float lostTextX = 427;
		float padding = 400.0f;
		
		float totalTextSize = 0;
		
		// Example: a gold text 60 wide adds 140 + 60 = 200, so the ladybug icon moves to x 501 and
		// its text to 627; a ladybug text 40 wide adds 70 + 40, giving 310 in total and a
		// background 710 wide.
		if(goldLost>= 0)
		{
			goldLostImage.gameObject.SetActive(true);
			goldLostText.gameObject.SetActive(true);
			goldLostText.text = Utils.convertNumberToStringWithCommas(goldLost);
			totalTextSize += 140 + goldLostText.preferredWidth;
		}
		else
		{
			goldLostImage.gameObject.SetActive(false);
			goldLostText.gameObject.SetActive(false);
		}
		
		if(ladyLost>= 0)
		{
			// When gold is hidden, the total is still 0, so the ladybug entry takes the first slot
			// at 301/427; the gold entry itself is never moved.
			ladybugLostImage.rectTransform.anchoredPosition = new Vector2(lostTextFirstX + totalTextSize,ladybugLostImage.rectTransform.anchoredPosition.y);
			ladybugLostText.rectTransform.anchoredPosition = new Vector2(lostTextX + totalTextSize,ladybugLostText.rectTransform.anchoredPosition.y);
			
			ladybugLostImage.gameObject.SetActive(true);
			ladybugLostText.gameObject.SetActive(true);
			ladybugLostText.text = Utils.convertNumberToStringWithCommas(ladyLost);
			totalTextSize += 70 + ladybugLostText.preferredWidth;
		}
		else
		{
			ladybugLostImage.gameObject.SetActive(false);
			ladybugLostText.gameObject.SetActive(false);
		}
		
		// Only the width changes; the background keeps its height.
		lostItemBGRect.sizeDelta = new Vector2(padding+totalTextSize,lostItemBGRect.sizeDelta.y);
	}
	
	/// <summary>
	/// Toggles insurance: ticking needs a nonzero paper requirement and enough papers; unticking
	/// always works and refreshes the row.
	/// </summary>
	public void OnClickEnsureBox()
	{
		if (s_isLockAllBtnsExceptUpgradeGold) return;
		if(!isUseEnsurePaper)
		{
			MsgPotConst pc = GardenManager.instance.getPotConst(potID);
			int papersNeed = 0;
			if(pc != null)
			{
				if(pc.UpgradeCostGold != null && pc.UpgradeCostGold.UpgradeToPot > 0)
				{
					papersNeed = pc.UpgradeCostGold.LuckyCharmNeed;
				}
				else if(pc.UpgradeCostDiamond != null && pc.UpgradeCostDiamond.UpgradeToPot > 0)
				{
					papersNeed = pc.UpgradeCostDiamond.LuckyCharmNeed;
				}
			}
			// With a requirement of 0 the click does nothing, so pots whose upgrade needs no
			// papers can't be ticked.
			if(papersNeed > 0)
			{
				// When short, a hint is shown and the paper buy buttons are priced and revealed
				// instead of ticking.
				if(UserData.instance.getItemCount(13,16) >= papersNeed)
				{
					isUseEnsurePaper = true;
					UpdateEnsureBox();
				}
				else
				{
					NotifyController.printID("buy_ensure_paper_hint");
					ShowBuyPaper();
				}
			}
		}
		else
		{
			isUseEnsurePaper = false;
			UpdateEnsureBox();
		}
	}
	
	/// <summary>
	/// Hides both paper buy buttons; BuyPapers calls it after sending, and ShowBuyPaper calls it
	/// when no shop item is found.
	/// </summary>
	public void HideBuyPaper()
	{
		buyInsurePaper.gameObject.SetActive(false);
		buyInsurePaperSale.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Prices the missing papers in diamonds and shows either the normal or the sale buy button,
	/// storing the quantity, shop id, promotion and total for BuyPapers.
	/// </summary>
	public void ShowBuyPaper()
	{
		
		if (s_isLockAllBtnsExceptUpgradeGold) return;
		long currentPaper = UserData.instance.getItemCount(13,16);
		long amountLuckyCharmNeeded = 0;
		MsgPotConst pc = GardenManager.instance.getPotConst(potID);
		if(pc != null)
		{
			if(pc.UpgradeCostGold != null && pc.UpgradeCostGold.UpgradeToPot > 0)
			{
				amountLuckyCharmNeeded = pc.UpgradeCostGold.LuckyCharmNeed;
			}
			else if(pc.UpgradeCostDiamond != null && pc.UpgradeCostDiamond.UpgradeToPot > 0)
			{
				amountLuckyCharmNeeded = pc.UpgradeCostDiamond.LuckyCharmNeed;
			}
		}
		
		// Quantity to buy is the requirement minus what is owned, e.g. need 5 and own 2 gives 3.
		amongPaper = amountLuckyCharmNeeded - currentPaper;
		
		MsgShopItem si = UserData.instance.getShopItem(13,16,Farm.MoneyType.USE_DIAMOND,1);
		if(si != null)
		{
			shopPaperID = si.Id;
			
			int priceSale = 0;
			int displayPriceSale = 0;
			
			// Every promotion active at the current server time is scanned, and a later matching
			// entry overwrites an earlier one, so the last match in PromoShop order wins.
			foreach(MsgUserPromotionShop userPromoShop in UserData.instance.PromoShop)
			{
				if (userPromoShop.TimeStart < UserData.getServerTimeLong() && UserData.getServerTimeLong() < userPromoShop.TimeEnd)
				{
					foreach(MsgPromotionShopItemConst psi in userPromoShop.PromoItems)
					{
						if (psi.ShopId == si.Id && psi.MoneyType == Farm.MoneyType.USE_DIAMOND)
						{
							priceSale = (int)psi.Price;
							displayPriceSale = (int)psi.DisplayPrice;
							promotionPaperID = userPromoShop.PromoId;
							promotionPaperItem = psi;
						}
					}
				}
			}
			// Example on sale: sale price 5 and quantity 3 give a total of 15, which is both shown
			// and stored as pricePaper.
			if(priceSale > 0)
			{
				buyInsurePaper.gameObject.SetActive(false);
				buyInsurePaperSale.gameObject.SetActive(true);
				
				// The Price goes into the text named with "Dysplay" and the DisplayPrice into
				// priceInsurePaperSale, the same crossing used for the ladybug sale texts.
				priceInsurePaperSaleDysplay.text = "" + priceSale*amongPaper;
				priceInsurePaperSale.text = "" + displayPriceSale*amongPaper;
				pricePaper = priceSale*amongPaper;
			}
			else
			{
				buyInsurePaper.gameObject.SetActive(true);
				buyInsurePaperSale.gameObject.SetActive(false);
				priceInsurePaper.text = "" + si.PriceDiamond*amongPaper;
				pricePaper = si.PriceDiamond*amongPaper;
			}
		}
		else
		{
			HideBuyPaper();
		}
	}
	
	/// <summary>
	/// Sends the paper purchase priced by ShowBuyPaper; the quantity is whatever amongPaper held at
	/// that time, not a fresh count.
	/// </summary>
	public void BuyPapers()
	{
		// Sends nothing unless ShowBuyPaper produced a positive total and the diamonds cover it.
		if(pricePaper > 0 && UserData.instance.isEnoughDiamond(pricePaper))
		{
			MsgShopItem si = UserData.instance.getShopItem(13,16,Farm.MoneyType.USE_DIAMOND,1);
			if(si != null)
			{
				UserData.instance.send_ShopBuy(shopPaperID,amongPaper,Farm.MoneyType.USE_DIAMOND,0,promotionPaperID,promotionPaperItem);
				HideBuyPaper();
			}
		}
	}
	
	/// <summary>
	/// Opens or refreshes the panel for a pot in a slot: it chooses the upgrade path, fills the
	/// split or normal panel, resets clovers and insurance on the normal panel, prices missing
	/// ladybugs, arranges the upgrade buttons and cross-fades to the right container. It is also
	/// the reload path after results and purchases.
	/// </summary>
	public void show(int slot, int pot, bool forceGoldPath = false)
	{
		currentForceGoldPath = forceGoldPath;
		
		slotID = slot;
		potID = pot;
		bool success = false;
		
		// Both the pot's shop entry and its constants must exist; if either is missing, the panel
		// is not filled and the failure notice at the end closes it.
		MsgShopItem shopItem = UserData.instance.getShopItem((int)Farm.ItemCategory.SPECIAL_POT, potID);
		MsgPotConst pc = GardenManager.instance.getPotConst(potID);
		if(shopItem != null && pc != null)
		{
			// A path exists when its cost block is present and points to a positive target pot.
			bool allowUpgradeSplitPath = pc.UpgradeCostExtra != null && pc.UpgradeCostExtra.UpgradeToPot > 0;
			bool allowUpgradeGold = pc.UpgradeCostGold != null && pc.UpgradeCostGold.UpgradeToPot > 0;
			bool allowUpgradeDiamond = pc.UpgradeCostDiamond != null && pc.UpgradeCostDiamond.UpgradeToPot > 0;
			
			// Forcing the gold path only removes the split choice; if there is no gold cost, the
			// diamond cost can still be picked below.
			if(forceGoldPath)
			{
				allowUpgradeSplitPath = false;
			}
			
			// Priority is split, then gold, then diamond; potInfo drives the target pot and, on
			// the normal panel, the gold amount and required level.
			Farm.MsgUpgradePotInfo potInfo = null;
			if(allowUpgradeSplitPath)
			{
				potInfo = pc.UpgradeCostExtra;
			}
			else if(allowUpgradeGold)
			{
				potInfo = pc.UpgradeCostGold;
			}
			else if(allowUpgradeDiamond)
			{
				potInfo = pc.UpgradeCostDiamond;
			}
			
			// No path at all means the pot is at its maximum level, so the notice is shown and the
			// panel closed.
			if(potInfo == null)
			{
				NotifyController.print(ResourceManager.getText("pot_max_level_reach", Languages.Package.INGAME, Languages.Lang.NONE));
				hide();
				return;
			}
			
			int UpgradeToPot = potInfo.UpgradeToPot;
			
			// A target pot whose constants are missing or disabled is treated as maximum level
			// too.
			if(UpgradeToPot > 0)
			{
				MsgPotConst potConst = GardenManager.instance.getPotConst(UpgradeToPot);
				if(potConst == null || !potConst.Enable)
				{
					NotifyController.print(ResourceManager.getText("pot_max_level_reach", Languages.Package.INGAME, Languages.Lang.NONE));
					hide();
					return;
				}
			}
			
			
			// Both conditions were already checked above, so from here on this branch is always
			// taken.
			if(potInfo != null && potInfo.UpgradeToPot > 0)
			{
				success = true;
				// The split panel shows three pots: the current one, option 1 (the gold path's
				// target) and option 2 (the extra path's target), so this branch also reads
				// pc.UpgradeCostGold.
				if(allowUpgradeSplitPath)
				{
					//set panel info
					if (UserData.s_isSimpleGraphicsMode)
					{
						ResourceManager.getSprite((int)Farm.ItemCategory.SPECIAL_POT, potID, ref splitUpgradePotSourceImage, true);
						splitUpgradePotSourceImage.gameObject.SetActive(true);
						splitUpgradePotSourceAnim.gameObject.SetActive(false);
					}
					else
					{
						splitUpgradePotSourceImage.gameObject.SetActive(false);
						splitUpgradePotSourceAnim.gameObject.SetActive(true);
						ResourceManager.getAnim("pot_"+potID, splitUpgradePotSourceAnim);
						if(splitUpgradePotSourceAnim.skeletonDataAsset != null)
						{
							splitUpgradePotSourceAnim.gameObject.SetActive(true);
							splitUpgradePotSourceAnim.Reset();
							splitUpgradePotSourceAnim.skeleton.SetToSetupPose();
							splitUpgradePotSourceAnim.state.SetAnimation(0, "animation2", true);
						}
					}
					splitUpgradePotSourceName.text = ResourceManager.getName((int)Farm.ItemCategory.SPECIAL_POT, potID, Languages.Lang.NONE);
					potOldExtra.init((int)Farm.ItemCategory.SPECIAL_POT, potID, 1, true);
					
					// Each preview is a static sprite in simple-graphics mode, or else a skeleton
					// animation reset to its setup pose and looping "animation2".
					if (UserData.s_isSimpleGraphicsMode)
					{
						ResourceManager.getSprite((int)Farm.ItemCategory.SPECIAL_POT, pc.UpgradeCostGold.UpgradeToPot, ref splitUpgradePotOption1Image, true);
						splitUpgradePotOption1Image.gameObject.SetActive(true);
						splitUpgradePotOption1Anim.gameObject.SetActive(false);
					}
					else
					{
						splitUpgradePotOption1Image.gameObject.SetActive(false);
						splitUpgradePotOption1Anim.gameObject.SetActive(true);
						ResourceManager.getAnim("pot_"+pc.UpgradeCostGold.UpgradeToPot, splitUpgradePotOption1Anim);
						if(splitUpgradePotOption1Anim.skeletonDataAsset != null)
						{
							splitUpgradePotOption1Anim.gameObject.SetActive(true);
							splitUpgradePotOption1Anim.Reset();
							splitUpgradePotOption1Anim.skeleton.SetToSetupPose();
							splitUpgradePotOption1Anim.state.SetAnimation(0, "animation2", true);
						}
					}
					splitUpgradePotOption1tName.text = ResourceManager.getName((int)Farm.ItemCategory.SPECIAL_POT, pc.UpgradeCostGold.UpgradeToPot, Languages.Lang.NONE);
					potNewExtra.init((int)Farm.ItemCategory.SPECIAL_POT, pc.UpgradeCostGold.UpgradeToPot, 1, true);
					
					if (UserData.s_isSimpleGraphicsMode)
					{
						ResourceManager.getSprite((int)Farm.ItemCategory.SPECIAL_POT, pc.UpgradeCostExtra.UpgradeToPot, ref splitUpgradePotOption2Image, true);
						splitUpgradePotOption2Image.gameObject.SetActive(true);
						splitUpgradePotOption2Anim.gameObject.SetActive(false);
					}
					else
					{
						splitUpgradePotOption2Image.gameObject.SetActive(false);
						splitUpgradePotOption2Anim.gameObject.SetActive(true);
						ResourceManager.getAnim("pot_"+pc.UpgradeCostExtra.UpgradeToPot, splitUpgradePotOption2Anim);
						if(splitUpgradePotOption2Anim.skeletonDataAsset != null)
						{
							splitUpgradePotOption2Anim.gameObject.SetActive(true);
							splitUpgradePotOption2Anim.Reset();
							splitUpgradePotOption2Anim.skeleton.SetToSetupPose();
							splitUpgradePotOption2Anim.state.SetAnimation(0, "animation2", true);
						}
					}
					
					splitUpgradePotOption2tName.text = ResourceManager.getName((int)Farm.ItemCategory.SPECIAL_POT, pc.UpgradeCostExtra.UpgradeToPot, Languages.Lang.NONE);
					potExtra.init((int)Farm.ItemCategory.SPECIAL_POT, pc.UpgradeCostExtra.UpgradeToPot, 1, true);
					
					int timeBoost,goldBoost,expBoost;
					// Option 1 lists the bonuses of the gold target: a time bonus shows with "-",
					// coin and exp with "+", and any value of 0 or below hides its row.
					MsgPotConst middlePc = GardenManager.instance.getPotConst(pc.UpgradeCostGold.UpgradeToPot);
					if(middlePc != null)
					{
						timeBoost = middlePc.BonusGrowTimeDecreasePercent;
						goldBoost = middlePc.BonusGainGoldPercent;
						expBoost = middlePc.BonusGainExpPercent;
						
						// Example: a BonusGrowTimeDecreasePercent of 10 shows "-10%"; a
						// BonusGainGoldPercent of 0 hides the coin row.
						if(timeBoost > 0)
						{
							timeBoostOption1.SetActive(true);
							timeBoostOptionText1.text = "-"+timeBoost.ToString()+"%";
						}
						else
						{
							timeBoostOption1.SetActive(false);
						}
						
						if(goldBoost > 0)
						{
							coinBoostOption1.SetActive(true);
							coinBoostOptionText1.text = "+"+goldBoost.ToString()+"%";
						}
						else
						{
							coinBoostOption1.SetActive(false);
						}
						
						if(expBoost > 0)
						{
							expBoostOption1.SetActive(true);
							expBoostOptionText1.text = "+"+expBoost.ToString()+"%";
						}
						else
						{
							expBoostOption1.SetActive(false);
						}
					}
					
					MsgPotConst bigPc = GardenManager.instance.getPotConst(pc.UpgradeCostExtra.UpgradeToPot);
					if(bigPc != null)
					{
						timeBoost = bigPc.BonusGrowTimeDecreasePercent;
						goldBoost = bigPc.BonusGainGoldPercent;
						expBoost = bigPc.BonusGainExpPercent;
						
						if(timeBoost > 0)
						{
							timeBoostOption2.SetActive(true);
							timeBoostOptionText2.text = "-"+timeBoost.ToString()+"%";
						}
						else
						{
							timeBoostOption2.SetActive(false);
						}
						
						if(goldBoost > 0)
						{
							coinBoostOption2.SetActive(true);
							coinBoostOptionText2.text = "+"+goldBoost.ToString()+"%";
						}
						else
						{
							coinBoostOption2.SetActive(false);
						}
						
						if(expBoost > 0)
						{
							expBoostOption2.SetActive(true);
							expBoostOptionText2.text = "+"+expBoost.ToString()+"%";
						}
						else
						{
							expBoostOption2.SetActive(false);
						}
						
						if (bigPc.BonusDropDiamond > 0) {
							diamondDropOption2.SetActive(true);
							diamondDropTextOption2.text = "+"+bigPc.BonusDropDiamond;
						}
						else {
							diamondDropOption2.SetActive(false);
						}
					}
					
					// Reads the gold path's success cost for option 1's labels; only the gold and
					// ladybug amounts are displayed.
					int requireLacydug = 0;
					int requireGold = 0;
					int requireDiamond = 0;
					foreach(Farm.MsgItem mi in pc.UpgradeCostGold.CostSuccess)
					{
						if(mi.Category == 14 && mi.Type == 1)
						{
							requireLacydug = (int)mi.Amount;
						}
						else if (mi.Category == 2)
						{
							requireGold = (int)mi.Amount;
						}
						else if (mi.Category == 3)
						{
							requireDiamond = (int)mi.Amount;
						}
					}
					
					requireGoldOption1.text = requireGold.ToString();
					requireLadybugTextOption1.text = requireLacydug.ToString();
					
					// requireGold is not reset here, but option 2 does not display it.
					requireLacydug = 0;
					requireDiamond = 0;
					foreach(Farm.MsgItem mi in pc.UpgradeCostExtra.CostSuccess)
					{
						if(mi.Category == 14 && mi.Type == 1)
						{
							requireLacydug = (int)mi.Amount;
						}
						else if (mi.Category == 2)
						{
							requireGold = (int)mi.Amount;
						}
						else if (mi.Category == 3)
						{
							requireDiamond = (int)mi.Amount;
						}
					}
					
					// Option 2's diamond amount goes into requireGoldOption2 and its ladybug
					// amount into requireLadybugTextOption2; OnClickDiamondPath parses these two
					// texts back as its prices.
					requireGoldOption2.text = requireDiamond.ToString();
					requireLadybugTextOption2.text = requireLacydug.ToString();
				}
				else
				{
					//set panel info
					Farm.MsgShopItem shopItemNext = UserData.instance.getShopItem((int)Farm.ItemCategory.SPECIAL_POT, potInfo.UpgradeToPot, Farm.MoneyType.FREE);
					// Constants of the target pot; the normal panel then renders the source and
					// the target the same way the split panel does.
					Farm.MsgPotConst nextPc = GardenManager.instance.getPotConst(potInfo.UpgradeToPot);
					
					if (UserData.s_isSimpleGraphicsMode)
					{
						ResourceManager.getSprite((int)Farm.ItemCategory.SPECIAL_POT, potID, ref normalUpgradePotSourceImage, true);
						normalUpgradePotSourceImage.gameObject.SetActive(true);
						normalUpgradePotSourceAnim.gameObject.SetActive(false);
					}
					else
					{
						normalUpgradePotSourceImage.gameObject.SetActive(false);
						normalUpgradePotSourceAnim.gameObject.SetActive(true);
						ResourceManager.getAnim("pot_"+potID, normalUpgradePotSourceAnim);
						if(normalUpgradePotSourceAnim.skeletonDataAsset != null)
						{
							normalUpgradePotSourceAnim.Reset();
							normalUpgradePotSourceAnim.skeleton.SetToSetupPose();
							normalUpgradePotSourceAnim.state.SetAnimation(0, "animation2", true);
						}
					}
					normalUpgradePotSourceName.text = ResourceManager.getName((int)Farm.ItemCategory.SPECIAL_POT, potID, Languages.Lang.NONE);
					potOld.init((int)Farm.ItemCategory.SPECIAL_POT, potID, 1, true);
					
					if (UserData.s_isSimpleGraphicsMode)
					{
						ResourceManager.getSprite((int)Farm.ItemCategory.SPECIAL_POT, potInfo.UpgradeToPot, ref normalUpgradePotDestImage, true);
						normalUpgradePotDestImage.gameObject.SetActive(true);
						normalUpgradePotDestAnim.gameObject.SetActive(false);
					}
					else
					{
						normalUpgradePotDestImage.gameObject.SetActive(false);
						normalUpgradePotDestAnim.gameObject.SetActive(true);
						ResourceManager.getAnim("pot_"+potInfo.UpgradeToPot, normalUpgradePotDestAnim);
						if(normalUpgradePotDestAnim.skeletonDataAsset != null)
						{
							normalUpgradePotDestAnim.Reset();
							normalUpgradePotDestAnim.skeleton.SetToSetupPose();
							normalUpgradePotDestAnim.state.SetAnimation(0, "animation2", true);
						}
					}
					
					normalUpgradePotDestName.text = ResourceManager.getName((int)Farm.ItemCategory.SPECIAL_POT, potInfo.UpgradeToPot, Languages.Lang.NONE);
					potNew.init((int)Farm.ItemCategory.SPECIAL_POT, potInfo.UpgradeToPot, 1, true);
					
					// Each open of the normal panel starts with no clovers and refreshes the
					// insurance row; callers that want to keep a selection restore it afterward.
					SetCloverLeaves(0);
					UpdateEnsureBox();
					
					// The owned ladybug count is compared with the chosen path's success cost; if
					// the same item appears more than once in the cost list, the last entry wins.
					long ladyConsume = UserData.instance.getItemCount(14,1);
					long amountLady = 0;
					long amountGold = 0;
					long amountDiamond = 0;
					
					foreach(Farm.MsgItem mi in potInfo.CostSuccess)
					{
						if(mi.Category == 14 && mi.Type == 1)
						{
							amountLady = (int)mi.Amount;
						}
						else if (mi.Category == 2)
						{
							amountGold = (int)mi.Amount;
						}
					}
					
					// Quantity to buy, e.g. need 4 and own 1 gives 3; when enough are owned it is
					// 0 or negative and the buy buttons are hidden below.
					amongLady = amountLady-ladyConsume;
					
					// Only a shortfall shows a buy button, priced with the same
					// last-matching-promotion scan as ShowBuyPaper.
					if(ladyConsume < amountLady)
					{
						ladybugAmount.text = "<color=#FF0000>"+ladyConsume+"</color>/"+amountLady;
						
						MsgShopItem si = UserData.instance.getShopItem(14,1,Farm.MoneyType.USE_DIAMOND,1);
						if(si != null)
						{
							shopLadyID = si.Id;
							
							int priceSale = 0;
							int displayPriceSale = 0;
							
							foreach(MsgUserPromotionShop userPromoShop in UserData.instance.PromoShop)
							{
								if (userPromoShop.TimeStart < UserData.getServerTimeLong() && UserData.getServerTimeLong() < userPromoShop.TimeEnd)
								{
									foreach(MsgPromotionShopItemConst psi in userPromoShop.PromoItems)
									{
										if (psi.ShopId == si.Id && psi.MoneyType == Farm.MoneyType.USE_DIAMOND)
										{
											priceSale = (int)psi.Price;
											displayPriceSale = (int)psi.DisplayPrice;
											promotionLadyID = userPromoShop.PromoId;
											promotionLadyItem = psi;
										}
									}
								}
							}
							
							// Example: a sale price of 10 for 3 missing ladybugs gives priceLady
							// 30, which BuyLadybugs checks against the diamonds owned.
							if(priceSale > 0)
							{
								buyLadybugBtn.gameObject.SetActive(false);
								buyLadybugBtnSale.gameObject.SetActive(true);
								buyLadybugPriceSaleDisplay.text = ""+priceSale*amongLady;
								buyLadybugPriceSale.text = ""+displayPriceSale*amongLady;
								priceLady = priceSale*amongLady;
							}
							else
							{
								buyLadybugBtn.gameObject.SetActive(true);
								buyLadybugBtnSale.gameObject.SetActive(false);
								buyLadybugPrice.text = ""+si.PriceDiamond*amongLady;
								priceLady = si.PriceDiamond*amongLady;
							}
						}
						else
						{
							buyLadybugBtn.gameObject.SetActive(false);
							buyLadybugBtnSale.gameObject.SetActive(false);
						}
					}
					else
					{
						ladybugAmount.text = "<color=#00FF00>"+ladyConsume+"</color>/"+amountLady;
						buyLadybugBtn.gameObject.SetActive(false);
						buyLadybugBtnSale.gameObject.SetActive(false);
					}
					
					// The gold amount comes from potInfo, which is the gold cost here, because the
					// split branch was not taken and gold has priority over diamond.
					if(allowUpgradeGold) {
						buyWithGoldBtn.SetActive(true);
						goldPrice.text = Utils.convertNumberToStringWithCommas(amountGold);
						if(allowUpgradeDiamond)
						{
							// With both paths the buttons sit at x -400 and +400; a single button
							// is centred at 0.
							buyWithGoldBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-400,buyWithGoldBtn.GetComponent<RectTransform>().anchoredPosition.y);
						}
						else
						{
							buyWithGoldBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,buyWithGoldBtn.GetComponent<RectTransform>().anchoredPosition.y);
						}
						// The hint shows the level requirement when the player is below it, and
						// otherwise the text for losing items on failure.
						if(potInfo.RequireLevel > UserData.instance.level) {
							upgradeGoldHintText.text = ResourceManager.getText("require_level",Languages.Package.INGAME,Languages.Lang.NONE).Replace("<level>",potInfo.RequireLevel.ToString());
						}
						else {
							upgradeGoldHintText.text = ResourceManager.getText("upgrade_fail_lost_item",Languages.Package.INGAME,Languages.Lang.NONE);
						}
					}
					else {
						buyWithGoldBtn.SetActive(false);
					}
					
					// The diamond path rereads its own success cost, and the one-click cost comes
					// from UpgradeDiamondOneClick, which this branch therefore also reads.
					if(allowUpgradeDiamond)
					{
						amountLady = 0;
						amountDiamond = 0;
						
						foreach(Farm.MsgItem mi in pc.UpgradeCostDiamond.CostSuccess)
						{
							if(mi.Category == 14 && mi.Type == 1)
							{
								amountLady = (int)mi.Amount;
							}
							else if (mi.Category == 3)
							{
								amountDiamond = (int)mi.Amount;
							}
						}
						// Only the last category-3 entry counts, the same rule
						// onClickUpgradeDiamondSpecial uses to compute the price it charges.
						long buyAllDiamondPrice = 0;
						foreach(Farm.MsgItem mi in pc.UpgradeDiamondOneClick.CostSuccess)
						{
							if (mi.Category == 3)
							{
								buyAllDiamondPrice = mi.Amount;
							}
						}
						
						buyWithDiamondBtn.SetActive(true);
						diamondPrice.text = Utils.convertNumberToStringWithCommas(amountDiamond);
						diamondPriceSpecial.text = Utils.convertNumberToStringWithCommas(buyAllDiamondPrice);
						// The one-click button is offered only when there is no gold path and its
						// price is positive; it then shares the row with the diamond button moved
						// to +400.
						if(!allowUpgradeGold)
						{
							if(buyAllDiamondPrice > 0) {
								buyWithDiamondSpecialBtn.SetActive(true);
								buyWithDiamondBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(400,buyWithDiamondBtn.GetComponent<RectTransform>().anchoredPosition.y);
							}
							else {
								buyWithDiamondSpecialBtn.SetActive(false);
								buyWithDiamondBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,buyWithDiamondBtn.GetComponent<RectTransform>().anchoredPosition.y);
							}
						}
						else
						{
							buyWithDiamondSpecialBtn.SetActive(false);
							buyWithDiamondBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(400,buyWithDiamondBtn.GetComponent<RectTransform>().anchoredPosition.y);
						}
					}
					else
					{
						buyWithDiamondBtn.SetActive(false);
						buyWithDiamondSpecialBtn.SetActive(false);
					}
				}
				
				// The popup is registered only if neither container was already open, so
				// refreshing an open panel does not count it twice.
				isShow = true;
				if (!splitUpgradeContainer.activeSelf && !normalUpgradeContainer.activeSelf)
				{
					InterfaceHandler.ShowAPopup();
				}
				// isSplitPath turns a split-capable pot onto the normal panel after the player
				// chose the gold option; otherwise split-capable pots always show the split panel.
				if(allowUpgradeSplitPath && !isSplitPath) {
					if(!splitUpgradeContainer.activeSelf) {
						splitUpgradeContainer.SetActive(true);
						splitUpgradeTweenAlphaBG.SetOnFinished(onFinishOpenPopUp);
						splitUpgradeTweenScale.PlayForward();
						splitUpgradeTweenAlpha.PlayForward();
						splitUpgradeTweenAlphaBG.PlayForward();
					}
					// If the other panel is still up, it fades out with a finish handler that only
					// deactivates it.
					if(normalUpgradeContainer.activeSelf) {
						normalUpgradeTweenAlphaBG.SetOnFinished(onFinishHideNormalPanel);
						normalUpgradeTweenScale.PlayReverse();
						normalUpgradeTweenAlpha.PlayReverse();
						normalUpgradeTweenAlphaBG.PlayReverse();
					}
				}
				else {
					if(!normalUpgradeContainer.activeSelf) {
						normalUpgradeContainer.SetActive(true);
						normalUpgradeTweenAlphaBG.SetOnFinished(onFinishOpenPopUp);
						normalUpgradeTweenScale.PlayForward();
						normalUpgradeTweenAlpha.PlayForward();
						normalUpgradeTweenAlphaBG.PlayForward();
					}
					if(splitUpgradeContainer.activeSelf) {
						splitUpgradeTweenAlphaBG.SetOnFinished(onFinishHideSplitPanel);
						splitUpgradeTweenScale.PlayReverse();
						splitUpgradeTweenAlpha.PlayReverse();
						splitUpgradeTweenAlphaBG.PlayReverse();
					}
				}
				Global.sound.play_popup_open();
			}
			else {
				success=false;
			}
		}
		// AddPopup runs on every call, including failures, and the failure branch's hide then
		// removes the entry again.
		Global.popupList.AddPopup((int)PopupList.UPGRADE);

		if(!success) {
			NotifyController.print(ResourceManager.getText("pot_max_level_reach", Languages.Package.INGAME, Languages.Lang.NONE));
			hide();
		}
	}
	
	/// <summary>
	/// Runs after the pot fade of the result effect: it deducts the consumed items locally,
	/// refreshes the HUD and slot, then plays the success or fail animation, whose end callback
	/// continues the chain.
	/// </summary>
	public void onAnimActFinish()
	{
		// Amounts are negated, so the local inventory drops by what the response says was spent.
		foreach(MsgItem mi in currentResponseData.ConsumeItems)
		{
			UserData.instance.updateItemAmount(mi.Category,mi.Type,(int)-mi.Amount);
		}
		UserData.instance.refreshHUD();
		
		GardenManager.LoadSlot(currentResponseData.Slot);
		effectStart.gameObject.SetActive(false);
		// Both success results show the new pot and clear isSplitPath, so the reload after success
		// starts again from the split choice if the new pot has one.
		if(currentResponseData.UpgradeResult == UpgradePotResult.UPGRADE_SUCCESS || currentResponseData.UpgradeResult == UpgradePotResult.UPGRADE_SUCCESS_GAIN_LEVEL) {
			effectSuccess.gameObject.SetActive(true);
			effectSuccess.state.SetAnimation(0, "upgrade_success", false, onAnimSuccessFinish);
			effectSuccess.skeleton.SetToSetupPose();
			LoadPot(currentResponseData.Slot.Pot.Id);
			isSplitPath = false;
			
		}
		else if(currentResponseData.UpgradeResult == UpgradePotResult.UPGRADE_FAIL_DECREASE_LEVEL) {
			// A level drop also reloads the pot image, since the slot now holds a lower pot; a
			// plain failure keeps the current image.
			effectFail.gameObject.SetActive(true);
			effectFail.state.SetAnimation(0, "upgrade_fail", false, onAnimFinish);
			effectFail.skeleton.SetToSetupPose();
			LoadPot(currentResponseData.Slot.Pot.Id);
		}
		else if(currentResponseData.UpgradeResult == UpgradePotResult.UPGRADE_FAIL) {
			effectFail.gameObject.SetActive(true);
			effectFail.state.SetAnimation(0, "upgrade_fail", false, onAnimFinish);
			effectFail.skeleton.SetToSetupPose();
		}
	}

	/// <summary>
	/// End of the fail animation: it releases blockHide, shows the failure notice and any refund
	/// dialog, and reopens the panel for the pot now in the slot.
	/// </summary>
	public void onAnimFinish() {
		// show resets clovers to 0, so the selection is saved first and restored at the end,
		// clamped by SetCloverLeaves to what is still owned.
		long tempCurrLeaf = currentCloverLeaves; 
		blockHide = false;
		effectFail.gameObject.SetActive(false);
		NotifyController.print(ResourceManager.getText("upgrade_fail",Languages.Package.INGAME,Languages.Lang.NONE));
		
		// The refund dialog uses OnGetRefundItems for both of its callbacks.
		if(currentResponseData.RefundItems != null && currentResponseData.RefundItems.Count > 0)
		{
			InteractiveDialogHandler.ShowOkDialogWithResourceWithMsgItemList(ResourceManager.getText("encourage_gift_title",Languages.Package.INGAME,Languages.Lang.NONE),
				ResourceManager.getText("encourage_gift_content",Languages.Package.INGAME,Languages.Lang.NONE),
				ResourceManager.getText("get",Languages.Package.INGAME,Languages.Lang.NONE),currentResponseData.RefundItems,OnGetRefundItems, OnGetRefundItems);
		}
		// For pot 6 the panel reopens forced onto the gold path, so the split choice is not
		// offered after a failure on it.
		if(currentResponseData.Slot.Pot.Id == 6) {
			show(currentResponseData.Slot.Pos, currentResponseData.Slot.Pot.Id, true);
		}
		else {
			show(currentResponseData.Slot.Pos, currentResponseData.Slot.Pot.Id);
		}
		resultEffect.gameObject.SetActive(false);
		SetCloverLeaves(tempCurrLeaf);
	}

	/// <summary>
	/// Shows the refunded items flying in and closes the result overlay.
	/// </summary>
	private void OnGetRefundItems()
	{
		if(currentResponseData != null && currentResponseData.RefundItems != null && currentResponseData.RefundItems.Count>0)
		{
			Global.SpamItem.SpamObject(currentResponseData.RefundItems, Vector3.zero);
		}

		resultEffect.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// End of the success animation: it releases blockHide and then either continues straight to
	/// the pot fly-back (scripted mode) or shows the share feed and lets Update wait for it to
	/// close.
	/// </summary>
	public void onAnimSuccessFinish() {
		effectSuccess.gameObject.SetActive(false);
		blockHide = false;

		// Scripted mode skips the share dialog entirely.
		if (s_isLockAllBtnsExceptUpgradeGold)
		{
			onFeedCallback();
		}
		else
		{
			string stringFeed = ResourceManager.getText("feed_upgrade_pot",Languages.Package.INGAME,Languages.Lang.NONE);
			stringFeed = stringFeed.Replace("<user_name>",UserData.instance.GetUserName());
			stringFeed = stringFeed.Replace("<pre_pot>",ResourceManager.getName((int)Farm.ItemCategory.SPECIAL_POT,currentResponseData.PotId,Languages.Lang.NONE));
			stringFeed = stringFeed.Replace("<post_pot>",ResourceManager.getName((int)Farm.ItemCategory.SPECIAL_POT,currentResponseData.Slot.Pot.Id,Languages.Lang.NONE));
			InteractiveDialogHandler.ShowFeed(stringFeed, ActionType.ZALO_FEED_UPGRADE_POT, "feed_upgradepot", 0);
			// Update watches this flag and calls onFeedCallback once the friend list and share
			// containers are both inactive.
			checkShareAnndFriendlistPanel = true;
		}

		// Reports tutorial sub-step (1, 46) as done on every success, scripted or not.
		TutorialManager.CompleteSubStep(1, 46);	
	}
	
	/// <summary>
	/// Flies the new pot from the result overlay back to the source preview on the panel, then
	/// reloads the panel once the scale tween has had time to finish.
	/// </summary>
	public void onFeedCallback()
	{
		checkShareAnndFriendlistPanel = false;
			
		// Records the overlay pot's current placement before it is tweened, so LoadPot can restore
		// it for the next result.
		potShowPosition = new Vector3(potAlpha.transform.position.x, potAlpha.transform.position.y, potAlpha.transform.position.z);
		potShowScale = new Vector3(potAlpha.transform.localScale.x, potAlpha.transform.localScale.y, potAlpha.transform.localScale.z);
		isPotShowLoaded = true;
		// Each z value is 1 less than the value it is based on, so the moving pot stays in front
		// while it travels.
		potPosition.from = new Vector3(potPosition.transform.position.x, potPosition.transform.position.y, potPosition.transform.position.z - 1.0f);
		potPosition.to = new Vector3(normalUpgradePotSourceAnim.transform.position.x, normalUpgradePotSourceAnim.transform.position.y, potPosition.from.z - 1.0f);
		potPosition.ResetToBeginning();
		potScale.ResetToBeginning();
		potPosition.PlayForward();
		potScale.PlayForward();
		
		// Called by method name, so renaming ReloadUpgradePanel would silently stop the reload;
		// the extra 0.2 s lets the tween finish first.
		Invoke("ReloadUpgradePanel", potScale.duration + 0.2f);
	}
	
	/// <summary>
	/// Closes the result overlay and reopens the panel for the slot's new pot, without forcing the
	/// gold path.
	/// </summary>
	private void ReloadUpgradePanel()
	{
		resultEffect.gameObject.SetActive(false);
		show(currentResponseData.Slot.Pos, currentResponseData.Slot.Pot.Id);
	}
	
	/// <summary>
	/// Checks that the player can pay every success cost of a path, gold and diamonds by amount and
	/// other items through isEnoughItem; it stops at the first shortfall and returns true for a
	/// null path.
	/// </summary>
	bool CheckResource(Farm.MsgUpgradePotInfo potInfo)
	{
		bool allow = true;
		if(potInfo != null) {
			foreach (Farm.MsgItem mi in potInfo.CostSuccess) {
				if(mi.Category == 2) {
					if(UserData.instance.isEnoughGold((int)mi.Amount) == false) {
						allow = false;
						break;
					}
				}
				else if(mi.Category == 3) {
					if(UserData.instance.isEnoughDiamond((int)mi.Amount) == false) {
						allow = false;
						break;
					}
				}
				else {
					if(UserData.instance.isEnoughItem(mi) == false) {
						allow = false;
						break;
					}
				}
			}
		}
		return allow;
	}
	
	/// <summary>
	/// Gold upgrade button. Checks resources and level, then sends the upgrade request with the
	/// selected clovers and paper count; in scripted mode it plays a fixed successful result
	/// instead.
	/// </summary>
	public void onClickUpgradeGold()
	{
		MsgPotConst pc = GardenManager.instance.getPotConst(potID);
		if(pc != null) 
		{
			// In scripted mode no request is sent: a response is built locally and fed straight
			// into StartEffect, so the result chain runs exactly as for a server reply.
			if (s_isLockAllBtnsExceptUpgradeGold) 
			{
				TutorialManager.instance.HideLight();
				TutorialManager.instance.HidePointArrow();
				// The scripted result turns slot 1's pot into pot 2 and consumes 100 of category 2
				// and 4 of item (14,1); the slot data is changed in place before the effect
				// starts.
				Farm.ResponsePotUpgrade response = new ResponsePotUpgrade();
				
				response.PotId = 2;
				
				response.ConsumeItems = new List<Farm.MsgItem>();
				Farm.MsgItem item = new Farm.MsgItem();
				item.Category = 2;
				item.Type = 0;
				item.Amount = 100;
				response.ConsumeItems.Add(item);
				
				item = new Farm.MsgItem();
				item.Category = 14;
				item.Type = 1;
				item.Amount = 4;
				response.ConsumeItems.Add(item);
				
				SlotHandler slot = GardenManager.instance.GetSlotHandler(1);
				if(slot != null)
				{
					slot.slotData.Pot.Id = 2;
					response.Slot = slot.slotData;
				}
				
				response.UpgradeResult = UpgradePotResult.UPGRADE_SUCCESS;
				
				StartEffect(response);
				return;
			}
			
			// A missing resource just does nothing here; only the level check shows a message, and
			// it uses the "{0}" placeholder, unlike the "<level>" form used by the diamond checks.
			if(CheckResource(pc.UpgradeCostGold)) {
				if(pc.UpgradeCostGold.RequireLevel > UserData.instance.level) {
					NotifyController.print(ResourceManager.getText("level_require", Languages.Package.INGAME, Languages.Lang.NONE).Replace("{0}",pc.UpgradeCostGold.RequireLevel.ToString()));
				}
				else {
					// The paper count is the one fixed by UpdateEnsureBox, so it is 0 unless the
					// insure box is ticked; the last two flags are false/false here, true/false
					// for the split diamond path and false/true for the one-click upgrade.
					UserData.instance.requestUpgradePot(slotID, potID, (int)currentCloverLeaves, (int)currentPapers, MoneyType.USE_GOLD, false, false);
				}
			}
		}
	}
	
	/// <summary>
	/// Diamond upgrade button, checked the same way as gold but against the diamond cost block.
	/// </summary>
	public void onClickUpgradeDiamond()
	{
		if (s_isLockAllBtnsExceptUpgradeGold) return;
		MsgPotConst pc = GardenManager.instance.getPotConst(potID);
		if(pc != null) 
		{
			if(CheckResource(pc.UpgradeCostDiamond)) {
				if(pc.UpgradeCostDiamond.RequireLevel <= UserData.instance.level) {
					UserData.instance.requestUpgradePot(slotID, potID, (int)currentCloverLeaves, (int)currentPapers, MoneyType.USE_DIAMOND, false, false);
				}
				else {
					NotifyController.print(ResourceManager.getText("require_level", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<level>",pc.UpgradeCostDiamond.RequireLevel.ToString()));
				}
			}
		}
	}
	
	/// <summary>
	/// One-click diamond upgrade: it pays the single diamond price from UpgradeDiamondOneClick and
	/// sends the request with the one-click flag.
	/// </summary>
	public void onClickUpgradeDiamondSpecial()
	{
		if (s_isLockAllBtnsExceptUpgradeGold) return;
		MsgPotConst pc = GardenManager.instance.getPotConst(potID);
		if(pc != null) 
		{
			//Calculate price
			long price = 0;
			// As in show, only the last category-3 entry sets the price.
			foreach(Farm.MsgItem mi in pc.UpgradeDiamondOneClick.CostSuccess)
			{
				if (mi.Category == 3)
				{
					price = mi.Amount;
				}
			}
			
			if(UserData.instance.isEnoughDiamond(price))
			{
				UserData.instance.requestUpgradePot(slotID, potID, (int)currentCloverLeaves, (int)currentPapers, MoneyType.USE_DIAMOND, false, true);
			}
		}
	}
#endregion
	
#region Hide/Show
	/// <summary>
	/// Static close used from outside: it closes the overlay and fades out the open panel unless a
	/// result effect is playing.
	/// </summary>
	public static void HideSilence()
	{
		// Unlike hide, it plays no sound, leaves s_isTotallyOpened and isSplitPath unchanged and
		// does not remove the popup-list entry.
		if(Global.upgradePotPanelHandler!=null && Global.upgradePotPanelHandler.blockHide == false)
		{
			if(Global.upgradePotPanelHandler.resultEffect.gameObject.activeSelf) {
				Global.upgradePotPanelHandler.resultEffect.gameObject.SetActive(false);
			}
			if(Global.upgradePotPanelHandler.splitUpgradeContainer.activeSelf) {
				Global.upgradePotPanelHandler.splitUpgradeTweenAlphaBG.SetOnFinished(Global.upgradePotPanelHandler.onFinishFadeOut);
				Global.upgradePotPanelHandler.splitUpgradeTweenScale.PlayReverse();
				Global.upgradePotPanelHandler.splitUpgradeTweenAlpha.PlayReverse();
				Global.upgradePotPanelHandler.splitUpgradeTweenAlphaBG.PlayReverse();
			}
			else if(Global.upgradePotPanelHandler.normalUpgradeContainer.activeSelf) {
				Global.upgradePotPanelHandler.normalUpgradeTweenAlphaBG.SetOnFinished(Global.upgradePotPanelHandler.onFinishFadeOut);
				Global.upgradePotPanelHandler.normalUpgradeTweenScale.PlayReverse();
				Global.upgradePotPanelHandler.normalUpgradeTweenAlpha.PlayReverse();
				Global.upgradePotPanelHandler.normalUpgradeTweenAlphaBG.PlayReverse();
			}
		}
	}
	
	/// <summary>
	/// Closes the panel, or, after the gold option was taken on the split panel, steps back from
	/// the normal panel to the split panel.
	/// </summary>
	public void hide(bool noDeleteItem = false) {
		// Ignored while a result effect plays, so the result chain can always reach its reload.
		if(blockHide)
			return;
		// Back navigation: the normal panel fades out and the split panel fades in again.
		if(isSplitPath && normalUpgradeContainer.activeSelf) {
			normalUpgradeTweenAlphaBG.SetOnFinished(onFinishHideNormalPanel);
			normalUpgradeTweenScale.PlayReverse();
			normalUpgradeTweenAlpha.PlayReverse();
			normalUpgradeTweenAlphaBG.PlayReverse();
			
			splitUpgradeContainer.SetActive(true);
			// The split panel's last finish handler may be a hide or fade-out handler, so it is
			// replaced with the empty one before the forward play.
			splitUpgradeTweenAlphaBG.SetOnFinished(onFinishNone);
			splitUpgradeTweenScale.PlayForward();
			splitUpgradeTweenAlpha.PlayForward();
			splitUpgradeTweenAlphaBG.PlayForward();
		}
		else {
			// Full close: the finish handler of the fade-out deactivates the container and
			// releases the popup count once none is left.
			if(resultEffect.gameObject.activeSelf) {
				resultEffect.gameObject.SetActive(false);
			}
			if(splitUpgradeContainer.activeSelf) {
				splitUpgradeTweenAlphaBG.SetOnFinished(onFinishFadeOut);
				splitUpgradeTweenScale.PlayReverse();
				splitUpgradeTweenAlpha.PlayReverse();
				splitUpgradeTweenAlphaBG.PlayReverse();
			}
			else if(normalUpgradeContainer.activeSelf) {
				normalUpgradeTweenAlphaBG.SetOnFinished(onFinishFadeOut);
				normalUpgradeTweenScale.PlayReverse();
				normalUpgradeTweenAlpha.PlayReverse();
				normalUpgradeTweenAlphaBG.PlayReverse();
			}		
		}
		// These resets run in both branches, so even the back step clears isSplitPath and counts
		// as a close for the popup list and sound.
		UpgradePotHandler.s_isTotallyOpened = false;
		isSplitPath = false;
		Global.sound.play_popup_close();
		Global.popupList.RemovePopup((int)PopupList.UPGRADE);
}
#endregion
	
	/// <summary>
	/// Handles a shop purchase made from this panel: it reopens the panel to refresh counts and
	/// prices, keeps the clover selection, and on success flies the bought item in and the spent
	/// money out.
	/// </summary>
	public void showFromCallBack(Farm.ResponseShopBuy response)
	{	
		// show resets clovers to 0, so the selection is saved and restored, clamped to what is now
		// owned.
		long tempCurrLeaf = currentCloverLeaves; 
		// The panel is not rebuilt while the quick-get dialog is still open; the clover restore
		// still runs.
		if(!QuickGetItemHandler.instance.IsShow()) {
			show(slotID, potID, currentForceGoldPath);
		}
		SetCloverLeaves(tempCurrLeaf);
		// The response fields are read without checks, so on success the shop item must be
		// findable by ShopItemId.
		if(response.Result == ResponseCode.SUCCESS)
		{
			MoneyType moneyType = response.MoneyType;
			int amount = response.BuyAmount;
			MsgShopItem shopItem = UserData.instance.getShopItem(response.ShopItemId);
			
			MsgItem item;
			List<MsgItem> list = new List<MsgItem>();
			
			item = new MsgItem();
			item.Category = shopItem.SellItem.Category;
			item.Type = shopItem.SellItem.Type;
			// Example: a shop item selling 5 per unit bought 3 times flies 15 in.
			item.Amount= shopItem.SellItem.Amount * amount;
			list.Add(item);
			
			Vector3 flyFrom;
			// The fly start point depends on what was bought: the ladybug button for category 14,
			// the origin for the clover item (13,15), and the paper button for anything else.
			if(shopItem.SellItem.Category == 14) {
				flyFrom = buyLadybugBtn.transform.position;
			}
			else if(shopItem.SellItem.Category == 13 && shopItem.SellItem.Type == 15) {
				flyFrom = new Vector3(0.0f,0.0f,0.0f);
			}
			else {
				flyFrom = buyInsurePaper.transform.position;
			}
			
			item = new MsgItem();
			if(moneyType == MoneyType.USE_DIAMOND) {
				item.Category = 3;
			}
			else if(moneyType == MoneyType.USE_GOLD) {
				item.Category = 2;
			}
			else if(moneyType == MoneyType.USE_BONUS_STAMP) {
				item.Category = 7;
				item.Type = 7;
			}
			// The money entry is negative so the resource animation shows it leaving; its category
			// follows the currency used (3 for diamonds, 2 for gold).
			item.Amount = -response.SpendMoney;
			list.Add(item);
			
			// The fly animation is only visual; the counts shown come from the show call above.
			Global.SpamItem.SpamResource(list, flyFrom);
		}
	}
	
	/// <summary>
	/// Starts the result effect for an upgrade response: it locks hide, stores the response, plays
	/// the start animation over the old pot and schedules the timed chain that ends in
	/// onAnimActFinish.
	/// </summary>
	public void StartEffect(Farm.ResponsePotUpgrade response)
	{	
		// blockHide stays set until the fail or success animation's end callback.
		blockHide = true;
		currentResponseData = response;
		if(!resultEffect.gameObject.activeSelf) {
			resultEffect.gameObject.SetActive(true);
		}
		effectStart.gameObject.SetActive(true);
		effectStart.state.SetAnimation(0, "act", false);
		effectStart.skeleton.SetToSetupPose();
		Global.sound.play(enumSound.SFX_Pot_upgrade);
		LoadPot(currentResponseData.PotId);
		potAlpha.ResetToBeginning();
		
		// The pot fade begins 1.2 s after the start animation; PlayPotAlpha is called by name, so
		// renaming it breaks the chain.
		Invoke("PlayPotAlpha", 1.2f);
	}
	
	/// <summary>
	/// Fades the old pot and schedules DonePotAlpha after the fade's duration.
	/// </summary>
	private void PlayPotAlpha()
	{
		potAlpha.PlayForward();
		Invoke("DonePotAlpha", potAlpha.duration);
	}
	
	/// <summary>
	/// Step of the timed chain started by StartEffect; it only forwards to onAnimActFinish.
	/// </summary>
	private void DonePotAlpha()
	{
		onAnimActFinish();
	}
	
	/// <summary>
	/// Shows the given pot in the result overlay, as a sprite in simple-graphics mode or as a
	/// looping skeleton animation otherwise.
	/// </summary>
	private void LoadPot(int potID)
	{
		// After the first success fly-back, the overlay pot is moved back to where onFeedCallback
		// found it, undoing the tween.
		if(isPotShowLoaded)
		{
			potAlpha.transform.position = potShowPosition;
			potAlpha.transform.localScale = potShowScale;
		}
	    if (UserData.s_isSimpleGraphicsMode)
		{
	        ResourceManager.getSprite((int)ItemCategory.SPECIAL_POT, potID, ref potImageEffect, true);
			potImageEffect.gameObject.SetActive(true);
			potAnim.gameObject.SetActive(false);
		}
		else
		{
			potImageEffect.gameObject.SetActive(false);
			potAnim.gameObject.SetActive(true);
			ResourceManager.getAnim("pot_"+potID, potAnim);
			if(potAnim.skeletonDataAsset != null)
			{
				potAnim.gameObject.SetActive(true);
				potAnim.Reset();
				potAnim.skeleton.SetToSetupPose();
				potAnim.state.SetAnimation(0, "animation2", true);
			}
		}
	}
	
	/// <summary>
	/// Gold option on the split panel: it marks the split path as taken and reopens forced onto
	/// gold, so the normal panel slides in and hide later returns to the split panel.
	/// </summary>
	public void OnClickGoldPath()
	{
		isSplitPath = true;
		show(slotID, potID, true);
	}
	
	/// <summary>
	/// Extra option on the split panel: it reads its prices back from the option-2 labels filled by
	/// show and sends the split-path diamond request.
	/// </summary>
	public void OnClickDiamondPath()
	{
		int price1 = 0;
		// Unparseable texts leave the values at 0, and a first value of 0 skips the request.
		int.TryParse(requireGoldOption2.text, out price1);
		int price2 = 0;
		int.TryParse(requireLadybugTextOption2.text, out price2);
		// Both parsed values are checked with isEnoughDiamond before the request is sent.
		if(price1 > 0) {
			if(UserData.instance.isEnoughDiamond(price1) && UserData.instance.isEnoughDiamond(price2))
			{
				MsgPotConst pc = GardenManager.instance.getPotConst(potID);
				if(pc != null) 
				{
					if(pc.UpgradeCostExtra.RequireLevel <= UserData.instance.level) {
						UserData.instance.requestUpgradePot(slotID, potID, (int)currentCloverLeaves, (int)currentPapers, MoneyType.USE_DIAMOND, true, false);
					}
					else {
						NotifyController.print(ResourceManager.getText("require_level", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<level>",pc.UpgradeCostExtra.RequireLevel.ToString()));
					}
				}
			}
		}
		// The split container is switched off at once, without a tween, whether or not a request
		// was sent.
		splitUpgradeContainer.SetActive(false);
	}
}
