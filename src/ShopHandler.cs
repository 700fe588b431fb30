/*
 * Runs a tabbed shop popup with six tabs: sale, pot, support, seed, decoration and stamp. Each tab
 * has its own container of UIItemShop cards, built from UserData.instance.constItemShopList plus
 * active event sales from EventCollectController. A tab click sets curShopType and calls show(),
 * which clears isLoadShop; Update then starts loadShopGrid once the open tweens have stopped.
 * loadShopGrid fills a container only while its isLoad flag is false, sizes it to 510 units per
 * card and hands it to the scroll view. hide() reverses the tweens and schedules deactive, which
 * destroys every card and clears the flags, so the next open rebuilds from current data.
 */
using System;
using UnityEngine;
using Farm;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// One instance registers itself as Global.shopControl in Start. Callers change tabs through the
/// onClick_ handlers, open the popup through show() and close it through hide().
/// </summary>
public class ShopHandler : MonoBehaviour {
	/// <summary>
	/// Tab ids from 1 to 6, held in curShopType, choose the container, the button and the category
	/// list that loadShopGrid uses.
	/// </summary>
	public const int SHOP_SEED = 1;
	public const int SHOP_POT = 2;
	public const int SHOP_SUPPORT = 3;
	public const int SHOP_DECORD = 4;
	public const int SHOP_SALE = 5;
	public const int SHOP_STAMP = 6;
	/// <summary>
	/// init allocates this many rows in m_aShopItemsLists.
	/// </summary>
	public const int SHOP_COUNT = 6;
	public const int SHOP_QUICKEVENT = 7;

	public const int MAX_SHOP_TYPE_ITEMS = 100;

	/// <summary>
	/// UpdateHotTags reads this list. A tab's hot tag lights when any category in the list appears
	/// in that tab's tag_ array.
	/// </summary>
	public static List<int> s_lHotCategories = new List<int>();
	/// <summary>
	/// Drives the sale hot tag directly instead of going through the category lists.
	/// </summary>
	public static bool s_bIsSaleHot = false;

	[HideInInspector]
	public		int			curShopType						= 			5;
	/// <summary>
	/// Written by both loaders with the tab being built.
	/// </summary>
	private		int			lastShowShopType				=			-1;

	/* GameObjects */
	public 		GameObject 	container;
	public 		Button 		btnSeed, btnPot, btnSupport, btnDecord, btnSale, btnStamp, btnClose;
	public 		GameObject 	buttonAlbum;
	public 		GameObject 	tagHotSeed, tagHotPot, tagHotSupport, tagHotDecord, tagHotSale, tagHotStamp;

	/* Language */
	private		Languages.Lang 	currentLang;

	/* Animate  */
	private		float					delayPlayShow				= 0.0f;
	/// <summary>
	/// deactive is invoked after durationPlayShow + delayPlayShow, which is 0.5 + 0.0 = 0.5 s, so
	/// teardown waits until the reverse tween finishes.
	/// </summary>
	private		float 					durationPlayShow			= 0.5f;
	public 		GameObject 				content, bgBlack;
	public 		TweenScale 				tweenscale;
	public 		TweenAlpha 				tweenalpha;
	public 		TweenAlpha 				tweenalphablackbg;
	public 		TweenAlpha 				tweenalphabgImage;

    /* Scroll View */
	public 		ScrollViewController 	scrollViewControl;
	public 		RectTransform 			scrollViewControlRect;

	/* Prefabs */
	private 	GameObject[][] 			m_aShopItemsLists; // shoptype
	/// <summary>
	/// Instantiated only when the scroll view's pool returns null from GetDestroyedObjNoKey.
	/// </summary>
	public 		GameObject 				m_prefabShopItem;

	/* Containers */
	public 		GameObject 				containerSale, containerPot, containerSupport, containerSeed, containerDecor, containerStamp;

	/* Stamp token value */
	private		long 					currentStampValue;
	public 		GameObject 				oStampHint;
	public 		Text 					tAmountStamp;
	public		RectTransform			oHintPos;

	/* Heart value */
	private		long 					currentHeartValue;
	public 		GameObject 				oHeartHint;
	public 		Text 					tAmountHeart;
	public		RectTransform			oHeartHintPos;

	/* my Status */
	public		int			scrollToItemId				=			-1;
	/// <summary>
	/// Anchored x targets computed as -((count * 510) - 1020 + 250). For count 5 this is -(2550 -
	/// 1020 + 250) = -1780.
	/// </summary>
	private		float		seedTo, supportTo;
	/// <summary>
	/// Set when the support loader finds scrollToItemId. It is consumed and cleared when the
	/// support container is sized.
	/// </summary>
	private		bool 		supportHarscroll			=			false;
	/// <summary>
	/// These flags become true once the matching container is filled. While true, loadShopGrid
	/// reuses the existing children. deactive sets them back to false.
	/// </summary>
	public 		bool 		isLoadSale					=			false;
	public 		bool 		isLoadPot					=			false;
	public 		bool 		isLoadSupport				=			false;
	public 		bool 		isLoadSeed					=			false;
	public 		bool 		isLoadDecor					=			false;
	public 		bool 		isLoadStamp					=			false;

	/// <summary>
	/// Pause between card additions in loadShop. For example, 20 cards take about 20 × 0.05 = 1 s.
	/// </summary>
	private		float		waitTime					=			0.05f;
	/// <summary>
	/// Start and end values for the iTween scroll in loadShop, fed to updateScrollView.
	/// </summary>
	private		float		from						= 			0.0f;
	private		float		to							= 			0.0f;

	/// <summary>
	/// False means Update should start loadShopGrid for curShopType. show() clears it and Update
	/// sets it after starting the load.
	/// </summary>
	public 		bool 		isLoadShop					= 			false;
	/// <summary>
	/// Category ids per tab. Cards are added in the order of this array, then in constItemShopList
	/// order, so reordering an array reorders the tab. The sale list is the union of the other
	/// lists.
	/// </summary>
	private		int[]	 	tag_SHOP_SEED				=			{9};
	private		int[]		tag_SHOP_POT				=			{5};
	private		int[]		tag_SHOP_SUPPORT			=			{13, 14, 7, 19, 17};
	private		int[]		tag_SHOP_DECORD				=			{10};
	private		int[]		tag_SHOP_SALE				=			{5, 9, 13, 14, 7, 10, 19, 17};
	private		int[]		tag_SHOP_STAMP				=			{7};

	/// <summary>
	/// True while the popup is in its shown state. show() uses it to play the open animation and
	/// sound only once.
	/// </summary>
	public static bool 		isShow						= 			false;

	public 		static bool s_isCloseLocked				=			false;
	public		static bool	s_isChangeTabLocked			=			false;
	public 		static bool	s_isBuyItemLocked			=			false;

    void Awake () {
	}

	/// <summary>
	/// init runs before registration so the arrays exist before other code can reach this instance.
	/// </summary>
	void Start () {
		init();
		Global.shopControl = this;
		scrollViewControl.callback = ScrollViewCallBack;
	}

	/// <summary>
	/// Lazy and idempotent. Start, show and loadShopGrid all call it, so whichever runs first
	/// allocates the arrays.
	/// </summary>
	void init(){
		if(m_aShopItemsLists == null) {
			m_aShopItemsLists = new GameObject[SHOP_COUNT][];
			for(int i = 0; i < SHOP_COUNT; i ++) {
				m_aShopItemsLists[i] = new GameObject[MAX_SHOP_TYPE_ITEMS];
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Waits until the scale, alpha and black-background tweens are disabled, which means the
		// open animation has ended, before building the grid. Setting isLoadShop right after
		// prevents a second start in later frames.
		if(!isLoadShop && !tweenscale.enabled && !tweenalpha.enabled && !tweenalphablackbg.enabled) {
			StartCoroutine(loadShopGrid(curShopType));
			isLoadShop = true;
		}

		// Polls the same (7, 7) item pair that the stamp hint shows, and reformats the label only
		// on change.
		long value = UserData.instance.getItemCount(7, 7);
		if( value != currentStampValue) {
			currentStampValue = value;
			tAmountStamp.text = Utils.convertNumberToStringWithCommas(currentStampValue);
		}

		// Same change-only refresh for the pet heart count.
		long valueHeart = UserData.instance.getPetHeartCount();
		if( valueHeart != currentHeartValue) {
			currentHeartValue = valueHeart;
			tAmountHeart.text = Utils.convertNumberToStringWithCommas(currentHeartValue);
		}
	}

	public void OnOverStampHint()
	{
		// Positions the hint at oHintPos for the item pair that the stamp label counts.
		Global.hintboard.show(7, 7, oHintPos.position, 1);
	}

	public void OnExitStampHint()
	{
		Global.hintboard.hide();
	}

	public void OnOverHeartHint()
	{
	}

	public void OnExitHeartHint()
	{
	}

	/// <summary>
	/// Hands control to the pot album and hides only content. The popup object stays active, and
	/// hide() while content is inactive closes just the album.
	/// </summary>
	public void OnClickAlbum(){
		PotAlbumManager.instance.onClick_Pot();
		Global.sound.play_popup_close();
		Global.hintboard.hide();
		content.SetActive(false);
	}

	/// <summary>
	/// Restores the shop panel that OnClickAlbum hid.
	/// </summary>
	public void BackFromAlbum(){
		content.SetActive(true);
	}

	public void ScrollViewCallBack(GameObject item){
	}


	/// <summary>
	/// Builds or re-shows one tab in a single frame. It first hides all containers, then adds event
	/// cards, then catalogue cards filtered per tab, then tab-specific event cards, and finally
	/// sizes the container. Every new card comes from the scroll view pool or the prefab, is
	/// initialised while inactive, parented, registered with the scroll optimizer and reactivated.
	/// </summary>
	IEnumerator loadShopGrid(int shopType) {
		bool stampShop = false;

		init();
		// Re-enables every tab button, after which the switch disables the selected one.
		resetAllBtn();
		int[] tagList = null;

		// Hides all six containers so only the one enabled in the switch remains visible.
		containerSale.SetActive(false);
		containerPot.SetActive(false);
		containerSupport.SetActive(false);
		containerSeed.SetActive(false);
		containerDecor.SetActive(false);
		containerStamp.SetActive(false);

		// Empties the optimizer list. Each branch refills it, either from existing children when
		// already loaded or card by card as new ones are added.
		scrollViewControl.ClearOptimizeRectTranform();

		switch (shopType) {
		case SHOP_SALE:
			setDeActiveBtn(btnSale);
			tagList = tag_SHOP_SALE;
			containerSale.SetActive(true);
			// On an already loaded tab, the optimizer list is rebuilt from each child's twAlpha
			// RectTransform. This expects every child to carry UIItemShop.
			if(isLoadSale){
				List<RectTransform> rs = new List<RectTransform>();
				for(int i=0; i < containerSale.transform.childCount; i++){
					rs.Add(containerSale.transform.GetChild(i).gameObject.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());
				}
				scrollViewControl.SetOptimizeRectTranformList(rs);
			}
			break;
		case SHOP_POT:
			setDeActiveBtn(btnPot);
			tagList = tag_SHOP_POT;
			containerPot.SetActive(true);
			if(isLoadPot){
				List<RectTransform> rs = new List<RectTransform>();
				for(int i=0; i < containerPot.transform.childCount; i++){
					rs.Add(containerPot.transform.GetChild(i).gameObject.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());
				}
				scrollViewControl.SetOptimizeRectTranformList(rs);
			}
			break;
		case SHOP_SUPPORT:
			setDeActiveBtn(btnSupport);
			tagList = tag_SHOP_SUPPORT;
			containerSupport.SetActive(true);
			if(isLoadSupport){
				List<RectTransform> rs = new List<RectTransform>();
				for(int i=0; i < containerSupport.transform.childCount; i++){
					rs.Add(containerSupport.transform.GetChild(i).gameObject.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());
				}
				scrollViewControl.SetOptimizeRectTranformList(rs);
			}
			break;
		case SHOP_SEED:
			setDeActiveBtn(btnSeed);
			tagList = tag_SHOP_SEED;
			containerSeed.SetActive(true);
			if(isLoadSeed){
				List<RectTransform> rs = new List<RectTransform>();
				for(int i=0; i < containerSeed.transform.childCount; i++){
					rs.Add(containerSeed.transform.GetChild(i).gameObject.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());
				}
				scrollViewControl.SetOptimizeRectTranformList(rs);
			}
			break;
		case SHOP_DECORD:
			setDeActiveBtn(btnDecord);
			tagList = tag_SHOP_DECORD;
			containerDecor.SetActive(true);
			if(isLoadDecor){
				List<RectTransform> rs = new List<RectTransform>();
				for(int i=0; i < containerDecor.transform.childCount; i++){
					rs.Add(containerDecor.transform.GetChild(i).gameObject.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());
				}
				scrollViewControl.SetOptimizeRectTranformList(rs);
			}
			break;
		case SHOP_STAMP:
			stampShop = true;
			setDeActiveBtn(btnStamp);
			tagList = tag_SHOP_STAMP;
			containerStamp.SetActive(true);
			if(isLoadStamp){
				List<RectTransform> rs = new List<RectTransform>();
				for(int i=0; i < containerStamp.transform.childCount; i++){
					rs.Add(containerStamp.transform.GetChild(i).gameObject.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());
				}
				scrollViewControl.SetOptimizeRectTranformList(rs);
			}
			break;
		// tagList stays null here. The category loop below runs only for ids 1 to 6, so it never
		// iterates null.
		default:
			break;
		}

		// The shared catalogue list that every tab filters.
		List<MsgShopItem> constItemShopList = UserData.instance.constItemShopList;

		lastShowShopType = curShopType;

		int count = 0;


		// event display shop item
		List<MsgShopItem> shopevents = new List<MsgShopItem>();
		// Holds the last event id assigned and stays empty when no event matched, in which case
		// SetEventid is skipped.
		string eventID = string.Empty;

		// Event entries are added first on a fresh sale tab. Only events with Amount > 1 that are
		// showing qualify.
		if( shopType == SHOP_SALE && !isLoadSale){		//sale
			List<MsgEventItemSale> shopInfos = EventCollectController.instance.GetActiveEventShopInfo();
			foreach(MsgEventItemSale shops in shopInfos){
				if(shops.EventItem.Amount > 1 && shops.IsShowing){

					// An event can yield two cards with the same ShopId, one gold-only and one
					// diamond-only, with the other price set to -1. For example, GoldValue 100 and
					// DiamondValue 5 give two cards.
					if(shops.GoldValue > 0)
					{
						MsgShopItem itemGold = new MsgShopItem();
						itemGold.Id = shops.ShopId;
						itemGold.DisplayPriceGold = shops.GoldValue;
						itemGold.DisplayPriceDiamond = -1;
						itemGold.SellItem = shops.EventItem;
						itemGold.PriceGold = shops.GoldValue;
						itemGold.PriceDiamond = -1;

						eventID = shops.EventId;
						shopevents.Add(itemGold);
					}

					if(shops.DiamondValue > 0)
					{
						MsgShopItem itemDiamond = new MsgShopItem();
						itemDiamond.Id = shops.ShopId;
						itemDiamond.DisplayPriceGold = -1;
						itemDiamond.DisplayPriceDiamond = shops.DiamondValue;
						itemDiamond.SellItem = shops.EventItem;
						itemDiamond.PriceGold = -1;
						itemDiamond.PriceDiamond = shops.DiamondValue;

						eventID = shops.EventId;
						shopevents.Add(itemDiamond);
					}
				}
			}

			foreach(MsgShopItem itemevent in shopevents)
			{
				// Reuses a pooled object from the scroll view when one is available, otherwise
				// instantiates the prefab.
				GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
				if(UIitem == null){
					UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
				}

				// Kept inactive while it is initialised and parented, then shown at the end.
				UIitem.SetActive(false);
				UIitem.GetComponent<UIItemShop>().init(itemevent, shopType, true, 0);

				// Finds the event whose ShopId and SellItem (compared with object.Equals) match
				// this card. If none matches, eventID keeps the value it already had.
				foreach(MsgEventItemSale shops in shopInfos) if(shops.ShopId == itemevent.Id && Equals(shops.EventItem, itemevent.SellItem)) eventID = shops.EventId;
				if(eventID.Length > 0) UIitem.GetComponent<UIItemShop>().SetEventid(eventID);

				// The false argument keeps local layout values instead of world position when
				// reparenting into the container.
				UIitem.transform.SetParent(containerSale.transform, false);
				scrollViewControl.AddOptimizeRectTranform(UIitem.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());

				UIitem.SetActive(true);
			}

			// time limit items come first in the sale list
			foreach(MsgShopItem item in constItemShopList){
				// A card counts as discounted or flagged when any display price exceeds the real
				// price, or when it is New or Hot. For example, DisplayPriceGold 120 against
				// PriceGold 100 qualifies.
				if( item.DisplayPriceDiamond > item.PriceDiamond || item.DisplayPriceGold > item.PriceGold
				   || item.DisplayPriceBonusStamp > item.PriceBonusStamp || item.DisplayPriceGoldLevel > item.PriceGoldLevel
				   || item.StatusNew || item.StatusHot) {
					// Only category 7 cards of type 9 or 10 are added here, so they sit right
					// after the events. The main loop skips the same pair to avoid adding them
					// twice.
					if(!isLoadSale && item.SellItem.Category == 7){
						if(item.SellItem.Type == 10 || item.SellItem.Type == 9){
							GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
							if(UIitem == null){
								UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
							}

							UIitem.SetActive(false);
							UIitem.GetComponent<UIItemShop>().init(item, shopType, true, 0);
							UIitem.transform.SetParent(containerSale.transform, false);
							scrollViewControl.AddOptimizeRectTranform(UIitem.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());

							UIitem.SetActive(true);
						}
					}
				}
			}
		}

		//data no change -> no load
		if(shopType == SHOP_SALE && !isLoadSale || shopType == SHOP_POT && !isLoadPot ||
		   shopType == SHOP_SUPPORT && !isLoadSupport || shopType == SHOP_SEED && !isLoadSeed ||
		   shopType == SHOP_DECORD && !isLoadDecor || shopType == SHOP_STAMP && !isLoadStamp){
			// The outer loop runs over the tab's categories and the inner loop over the whole
			// catalogue. The stamp branch ignores cat, so it relies on tag_SHOP_STAMP having a
			// single entry, otherwise cards would repeat.
			foreach (int cat in tagList) {
				foreach(MsgShopItem item in constItemShopList){
					// Stamp tab cards are chosen by price alone: any stamp or pet heart price,
					// regardless of category or hidden status.
					if(shopType == SHOP_STAMP) {
						if(!isLoadStamp){
							// Only buy by bonus stamp
							if(item.PriceBonusStamp > 0 || item.PricePetHeart > 0)
							{
								GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
								if(UIitem == null){
									UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
								}

								UIitem.SetActive(false);
								UIitem.GetComponent<UIItemShop>().init(item, shopType, true, 0);
								UIitem.transform.SetParent(containerStamp.transform, false);
								scrollViewControl.AddOptimizeRectTranform(UIitem.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());

								UIitem.SetActive(true);

								count++;
							}
						}
					}else if( item.SellItem.Category == cat && !item.StatusHidden){
						if(shopType == SHOP_SALE){
							if( ( item.DisplayPriceDiamond > item.PriceDiamond  || item.DisplayPriceGold > item.PriceGold 
							     || item.DisplayPriceBonusStamp > item.PriceBonusStamp || item.DisplayPriceGoldLevel > item.PriceGoldLevel
							     || item.StatusNew || item.StatusHot)) {
								if(!isLoadSale){
									// Category 9 types 203 and 204 never appear on the sale tab.
									// Category 7 types 9 and 10 were already placed by the loop
									// above.
									if(item.SellItem.Category == 9 && (item.SellItem.Type == 204 || item.SellItem.Type == 203)){
									}
									else if(item.SellItem.Category == 7 && (item.SellItem.Type == 10 || item.SellItem.Type == 9)){
										//Time limit
									}
									else{
										GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
										if(UIitem == null){
											UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
										}

										UIitem.SetActive(false);
										UIitem.GetComponent<UIItemShop>().init(item, shopType, true, 0);
										UIitem.transform.SetParent(containerSale.transform, false);
										scrollViewControl.AddOptimizeRectTranform(UIitem.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());

										UIitem.SetActive(true);

										count++;
									}
								}
							}
						}else if(shopType == SHOP_POT){
							// A pot needs a positive gold, gold-level or diamond price and an open
							// sale window. SellTimeStart 0 means always open. Otherwise the start
							// must be before server time and SellTimeEnd must be 0 or later than
							// server time. For example, start 1000, end 0 and now 1500 is shown.
							if( item.PriceGold > 0 || item.PriceGoldLevel > 0 || item.PriceDiamond > 0){
								if( item.SellTimeStart == 0 || (item.SellTimeStart < UserData.getServerTime()
								                               	&& (item.SellTimeEnd == 0 || item.SellTimeEnd > UserData.getServerTime()))) { //add time limit

									if(!isLoadPot){
										GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
										if(UIitem == null){
											UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
										}

										UIitem.SetActive(false);
										UIitem.GetComponent<UIItemShop>().init(item, shopType, true, 0);
										UIitem.transform.SetParent(containerPot.transform, false);
										scrollViewControl.AddOptimizeRectTranform(UIitem.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());

										UIitem.SetActive(true);

										count++;
									}
								}
							}
						}else if(shopType == SHOP_SUPPORT){
							if(!isLoadSupport){
								// Category 17 cards appear only with type 3. Other support cards
								// need SellItem.Amount ≤ 2.
								if (item.SellItem.Category == 17 && item.SellItem.Type != 3){ // Not show old support
									continue;
								}else if(item.SellItem.Amount <= 2){	//not show other shop event
									GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
									if(UIitem == null){
										UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
									}

									UIitem.SetActive(false);
									UIitem.GetComponent<UIItemShop>().init(item, shopType, true, 0);
									UIitem.transform.SetParent(containerSupport.transform, false);
									scrollViewControl.AddOptimizeRectTranform(UIitem.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());

									UIitem.SetActive(true);
									// Here count is this card's index among the cards added so
									// far. For index 4 the target is -(2040 - 1020 + 250) = -1270.
									if(count > 3 && scrollToItemId == item.Id){
										scrollToItemId = -1;
										supportHarscroll = true;
										supportTo = -((count * 510) - 1020 + 250);
									}

									count++;
								}
							}
						}else if(shopType == SHOP_SEED){
							if(!isLoadSeed) {
								GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
								if(UIitem == null){
									UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
								}

								UIitem.SetActive(false);
								UIitem.GetComponent<UIItemShop>().init(item, shopType, true, 0);

								UIitem.transform.SetParent(containerSeed.transform, false);
								scrollViewControl.AddOptimizeRectTranform(UIitem.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());

								UIitem.SetActive(true);
								// seedTo is overwritten for each qualifying card, so the scroll
								// ends at the last seed past index 3 that is not type 203/204 and
								// whose RequireLevel the player meets.
								if(count > 3 && item.SellItem.Type != 203 && item.SellItem.Type != 204 && UserData.instance.level >= item.RequireLevel){
									seedTo = -((count * 510) - 1020 + 250);
								}

								count++;
							}
						}else if(shopType == SHOP_DECORD){
							if(!isLoadDecor) {
								GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
								if(UIitem == null){
									UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
								}

								UIitem.SetActive(false);
								UIitem.GetComponent<UIItemShop>().init(item, shopType, true, 0);
								UIitem.transform.SetParent(containerDecor.transform, false);
								scrollViewControl.AddOptimizeRectTranform(UIitem.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());

								UIitem.SetActive(true);

								count++;
							}
						}
					}
				}
			}
		}

		// support stamp handle all
		oStampHint.SetActive(stampShop);
		oHeartHint.SetActive(stampShop);

		// event display shop item
		if(shopType == SHOP_SUPPORT && !isLoadSupport){
			List<MsgEventItemSale> shopInfos = EventCollectController.instance.GetActiveEventShopInfo();
			foreach(MsgEventItemSale shops in shopInfos){
				if(shops.EventItem.Amount == 1 && shops.IsShowing){		// only support (item count = 1) has store in support

					if(shops.GoldValue > 0)
					{
						MsgShopItem itemGold = new MsgShopItem();
						itemGold.Id = shops.ShopId;
						itemGold.DisplayPriceGold = shops.GoldValue;
						itemGold.DisplayPriceDiamond = -1;
						itemGold.SellItem = shops.EventItem;
						itemGold.PriceGold = shops.GoldValue;
						itemGold.PriceDiamond = -1;

						eventID = shops.EventId;
						shopevents.Add(itemGold);
					}

					if(shops.DiamondValue > 0)
					{
						MsgShopItem itemDiamond = new MsgShopItem();
						itemDiamond.Id = shops.ShopId;
						itemDiamond.DisplayPriceGold = -1;
						itemDiamond.DisplayPriceDiamond = shops.DiamondValue;
						itemDiamond.SellItem = shops.EventItem;
						itemDiamond.PriceGold = -1;
						itemDiamond.PriceDiamond = shops.DiamondValue;

						eventID = shops.EventId;
						shopevents.Add(itemDiamond);
					}
				}
			}

			foreach(MsgShopItem itemevent in shopevents)
			{
				GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
				if(UIitem == null){
					UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
				}

				UIitem.SetActive(false);
				UIitem.GetComponent<UIItemShop>().init(itemevent, shopType, true, 0);

				foreach(MsgEventItemSale shops in shopInfos) if(shops.ShopId == itemevent.Id && Equals(shops.EventItem, itemevent.SellItem)) eventID = shops.EventId;
				if(eventID.Length > 0) UIitem.GetComponent<UIItemShop>().SetEventid(eventID);

				UIitem.transform.SetParent(containerSupport.transform, false);
				scrollViewControl.AddOptimizeRectTranform(UIitem.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());

				UIitem.SetActive(true);
			}
		}

		//load stamp event. merge with shop bonus stamp
		else if(shopType == SHOP_STAMP && !isLoadStamp){
			List<MsgEventItemSale> shopInfos = EventCollectController.instance.GetActiveEventShopInfo();
			foreach(MsgEventItemSale stamp in shopInfos){
				if(stamp.EventItem.Amount > 0 && stamp.IsShowing && stamp.StampValue > 0){

					MsgShopItem itemStamp = new MsgShopItem();
					itemStamp.Id = stamp.ShopId;
					itemStamp.DisplayPriceGold = -1;
					itemStamp.DisplayPriceDiamond = -1;
					itemStamp.DisplayPriceBonusStamp = stamp.StampValue;
					itemStamp.SellItem = stamp.EventItem;
					itemStamp.PriceGold = -1;
					itemStamp.PriceDiamond = -1;
					itemStamp.PriceBonusStamp = stamp.StampValue;

					eventID = stamp.EventId;
					shopevents.Add(itemStamp);
				}
			}

			foreach(MsgShopItem itemevent in shopevents)
			{
				GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
				if(UIitem == null){
					UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
				}

				UIitem.SetActive(false);
				UIitem.GetComponent<UIItemShop>().init(itemevent, shopType, true, 0);

				foreach(MsgEventItemSale stamp in shopInfos) if(stamp.ShopId == itemevent.Id && Equals(stamp.EventItem, itemevent.SellItem)) eventID = stamp.EventId;
				if(eventID.Length > 0) UIitem.GetComponent<UIItemShop>().SetEventid(eventID);

				UIitem.transform.SetParent(containerStamp.transform, false);
				scrollViewControl.AddOptimizeRectTranform(UIitem.GetComponent<UIItemShop>().twAlpha.gameObject.GetComponent<RectTransform>());

				UIitem.SetActive(true);
			}
		}


		// Card slot width and container height. The container width is childCount × 510, so 7
		// cards give 3570.
		float xx = 510.0f;
		float yy = 876.0f;
		if(shopType == SHOP_SALE){
			isLoadSale = true;
			// Marks the tab loaded so later visits only rebuild the optimizer list, and points the
			// ScrollRect at this container.
			containerSale.GetComponent<RectTransform>().sizeDelta = new Vector2(containerSale.transform.childCount * xx, yy);
			scrollViewControl.scrollRect.content = containerSale.GetComponent<RectTransform>();
		}else if(shopType == SHOP_POT){
			isLoadPot = true;
			containerPot.GetComponent<RectTransform>().sizeDelta = new Vector2(containerPot.transform.childCount * xx, yy);
			scrollViewControl.scrollRect.content = containerPot.GetComponent<RectTransform>();
		}else if(shopType == SHOP_SUPPORT){
			isLoadSupport = true;
			containerSupport.GetComponent<RectTransform>().sizeDelta = new Vector2(containerSupport.transform.childCount * xx, yy);
			scrollViewControl.scrollRect.content = containerSupport.GetComponent<RectTransform>();

			// Applies the support jump once, after sizing, so the offset falls within the new
			// width.
			if(supportHarscroll){
				containerSupport.GetComponent<RectTransform>().anchoredPosition = new Vector2(supportTo, containerSupport.GetComponent<RectTransform>().anchoredPosition.y);
				supportHarscroll = false;
			}
		}else if(shopType == SHOP_SEED) {
			isLoadSeed = true;
			containerSeed.GetComponent<RectTransform>().sizeDelta = new Vector2(containerSeed.transform.childCount * xx, yy);
			scrollViewControl.scrollRect.content = containerSeed.GetComponent<RectTransform>();
			// The seed tab is always moved to seedTo, which starts at 0 before any seed load sets
			// it.
			containerSeed.GetComponent<RectTransform>().anchoredPosition = new Vector2(seedTo, containerSeed.GetComponent<RectTransform>().anchoredPosition.y);
		}else if(shopType == SHOP_DECORD) {
			isLoadDecor = true;
			containerDecor.GetComponent<RectTransform>().sizeDelta = new Vector2(containerDecor.transform.childCount * xx, yy);
			scrollViewControl.scrollRect.content = containerDecor.GetComponent<RectTransform>();
		}else if(shopType == SHOP_STAMP) {
			isLoadStamp = true;
			containerStamp.GetComponent<RectTransform>().sizeDelta = new Vector2(containerStamp.transform.childCount * xx, yy);
			scrollViewControl.scrollRect.content = containerStamp.GetComponent<RectTransform>();
		}

		// Runs optimize after a 0.2 s delay so layout settles first. deactive cancels a pending
		// call.
		Invoke("Reorganize", 0.2f);
		yield return 0;
	}

	/// <summary>
	/// Invoked by name from loadShopGrid and cancelled by name in deactive, so the method name must
	/// stay in step with those strings.
	/// </summary>
	public void Reorganize(){
		scrollViewControl.optimize(true);
	}

	//old method, not used
	IEnumerator loadShop(int shopType) {
		// Adds cards through scrollViewControl.addChild one at a time, waiting waitTime after each
		// and resizing the scroll rect after each wait. Seed and support jumps are animated with
		// iTween through updateScrollView.
		init();
		resetAllBtn();
		int[] tagList = null;

		switch (shopType) {
		case SHOP_SALE:
			setDeActiveBtn(btnSale);
			tagList = tag_SHOP_SALE;
			break;
		case SHOP_POT:
			setDeActiveBtn(btnPot);
			tagList = tag_SHOP_POT;
			break;
		case SHOP_SUPPORT:
			setDeActiveBtn(btnSupport);
			tagList = tag_SHOP_SUPPORT;
			break;
		case SHOP_SEED:
			setDeActiveBtn(btnSeed);
			tagList = tag_SHOP_SEED;
			break;
		case SHOP_DECORD:
			setDeActiveBtn(btnDecord);
			tagList = tag_SHOP_DECORD;
			break;
		case SHOP_STAMP:
			setDeActiveBtn(btnStamp);
			tagList = tag_SHOP_STAMP;
			break;
		default:
			break;
		}



		List<MsgShopItem> constItemShopList = UserData.instance.constItemShopList;

		// Resets the scroll view's pooled, unkeyed children before new cards are added.
		scrollViewControl.ResetAddSaveNokey(true);

		lastShowShopType = curShopType;

		int count = 0;

		// Stops every running iTween tween before any scroll animation starts.
		iTween.Stop();

			foreach (int cat in tagList) {
				foreach(MsgShopItem item in constItemShopList){
					if(shopType == SHOP_STAMP) {
						// Only buy by bonus stamp
						if(item.PriceBonusStamp > 0 || item.PricePetHeart > 0)
						{
							GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
							if(UIitem == null){
								UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
							}

							UIitem.SetActive(false);
							UIitem.GetComponent<UIItemShop>().init(item, shopType, true, 0);
							scrollViewControl.addChild(UIitem, false);

							yield return new WaitForSeconds(waitTime);

							scrollViewControl.updateSizeOfScrollRectDependOnChildCount(false);
						}
					}else if( item.SellItem.Category == cat && !item.StatusHidden){
						if(shopType == SHOP_SALE){
							if( ( item.DisplayPriceDiamond > item.PriceDiamond	 || item.DisplayPriceGold > item.PriceGold 
							     || item.DisplayPriceBonusStamp > item.PriceBonusStamp || item.DisplayPriceGoldLevel > item.PriceGoldLevel
							     || item.StatusNew || item.StatusHot)) {

								GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
								if(UIitem == null){
									UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
								}

								UIitem.SetActive(false);
								UIitem.GetComponent<UIItemShop>().init(item, shopType, true, 0);
								scrollViewControl.addChild(UIitem, false);

								yield return new WaitForSeconds(waitTime);

								scrollViewControl.updateSizeOfScrollRectDependOnChildCount(false);
							}
						}else if(shopType == SHOP_POT){
							if( item.PriceGold > 0 || item.PriceGoldLevel > 0 || item.PriceDiamond > 0){
								if( item.SellTimeStart == 0 || (item.SellTimeStart < UserData.getServerTime()
								                               	&& (item.SellTimeEnd == 0 || item.SellTimeEnd > UserData.getServerTime()))) { //add time limit

									GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
									if(UIitem == null){
										UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
									}

									UIitem.SetActive(false);
									UIitem.GetComponent<UIItemShop>().init(item, shopType, true, 0);
									scrollViewControl.addChild(UIitem, false);

									yield return new WaitForSeconds(waitTime);

									scrollViewControl.updateSizeOfScrollRectDependOnChildCount(false);
								}
							}
						}else{
							GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
							if(UIitem == null){
								UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
							}

							UIitem.SetActive(false);
							UIitem.GetComponent<UIItemShop>().init(item, shopType, true, 0);
							scrollViewControl.addChild(UIitem, false);
							if(shopType == SHOP_SEED && count > 3 && UserData.instance.level >= item.RequireLevel){
								iTween.Stop();
								from = scrollViewControlRect.anchoredPosition.x;
								// Scrolls so the card sits 1000 units from the left. A card at x
								// 3000 gives a target of -2000.
								to = -(UIitem.GetComponent<RectTransform>().anchoredPosition.x - 1000);
								iTween.ValueTo(this.gameObject, iTween.Hash(
									"from", from,
									"to", to,
									"time", 0.5f,
									"onupdatetarget", this.gameObject,
									"onupdate", "updateScrollView",
									"easetype", iTween.EaseType.easeOutQuad)
								          );
							}

							if(shopType == SHOP_SUPPORT && count > 3 && scrollToItemId == item.Id){
								scrollToItemId = -1;
								iTween.Stop();
								from = scrollViewControlRect.anchoredPosition.x;
								to = -(UIitem.GetComponent<RectTransform>().anchoredPosition.x - 1000);
								iTween.ValueTo(this.gameObject, iTween.Hash(
									"from", from,
									"to", to,
									"time", 0.5f,
									"onupdatetarget", this.gameObject,
									"onupdate", "updateScrollView",
									"easetype", iTween.EaseType.easeOutQuad)
								          );
							}

							yield return new WaitForSeconds(waitTime);

							scrollViewControl.updateSizeOfScrollRectDependOnChildCount(false);
							count++;
						}
					}
				}
			}

		// event display shop item
		List<MsgShopItem> shopevents = new List<MsgShopItem>();
		string eventID = string.Empty;

		if(shopType == SHOP_SUPPORT){
			List<MsgEventItemSale> shopInfos = EventCollectController.instance.GetActiveEventShopInfo();
			foreach(MsgEventItemSale shops in shopInfos){
				if(shops.EventItem.Amount == 1){		// only support (item count = 1) has store in support

					if(shops.GoldValue > 0)
					{
						MsgShopItem itemGold = new MsgShopItem();
						itemGold.Id = shops.ShopId;
						itemGold.DisplayPriceGold = shops.GoldValue;
						itemGold.DisplayPriceDiamond = -1;
						itemGold.SellItem = shops.EventItem;
						itemGold.PriceGold = shops.GoldValue;
						itemGold.PriceDiamond = -1;

						eventID = shops.EventId;
						shopevents.Add(itemGold);
					}

					if(shops.DiamondValue > 0)
					{
						MsgShopItem itemDiamond = new MsgShopItem();
						itemDiamond.Id = shops.ShopId;
						itemDiamond.DisplayPriceGold = -1;
						itemDiamond.DisplayPriceDiamond = shops.DiamondValue;
						itemDiamond.SellItem = shops.EventItem;
						itemDiamond.PriceGold = -1;
						itemDiamond.PriceDiamond = shops.DiamondValue;

						eventID = shops.EventId;
						shopevents.Add(itemDiamond);
					}
				}
			}
		}
		else if(shopType == SHOP_SALE){		//sale
			List<MsgEventItemSale> shopInfos = EventCollectController.instance.GetActiveEventShopInfo();
			foreach(MsgEventItemSale shops in shopInfos){
				if(shops.EventItem.Amount > 1){

					if(shops.GoldValue > 0)
					{
						MsgShopItem itemGold = new MsgShopItem();
						itemGold.Id = shops.ShopId;
						itemGold.DisplayPriceGold = shops.GoldValue;
						itemGold.DisplayPriceDiamond = -1;
						itemGold.SellItem = shops.EventItem;
						itemGold.PriceGold = shops.GoldValue;
						itemGold.PriceDiamond = -1;

						eventID = shops.EventId;
						shopevents.Add(itemGold);
					}

					if(shops.DiamondValue > 0)
					{
						MsgShopItem itemDiamond = new MsgShopItem();
						itemDiamond.Id = shops.ShopId;
						itemDiamond.DisplayPriceGold = -1;
						itemDiamond.DisplayPriceDiamond = shops.DiamondValue;
						itemDiamond.SellItem = shops.EventItem;
						itemDiamond.PriceGold = -1;
						itemDiamond.PriceDiamond = shops.DiamondValue;

						eventID = shops.EventId;
						shopevents.Add(itemDiamond);
					}
				}
			}
		}

		foreach(MsgShopItem itemevent in shopevents)
		{
			GameObject UIitem = scrollViewControl.GetDestroyedObjNoKey();
			if(UIitem == null){
				UIitem = (GameObject) GameObject.Instantiate(m_prefabShopItem);
			}
			
			UIitem.SetActive(false);
			UIitem.GetComponent<UIItemShop>().init(itemevent, shopType, true, 0);

			// Every event card here receives the last eventID assigned in the loops above, instead
			// of a per-card lookup.
			if(eventID.Length > 0) UIitem.GetComponent<UIItemShop>().SetEventid(eventID);

			scrollViewControl.addChild(UIitem, false);
			
			yield return new WaitForSeconds(waitTime);
			
			scrollViewControl.updateSizeOfScrollRectDependOnChildCount(false);
		}
	}

	/// <summary>
	/// iTween's onupdate target. It moves only x and keeps the current y.
	/// </summary>
	public void updateScrollView(float newValue){
		this.scrollViewControlRect.anchoredPosition = new Vector2(newValue, scrollViewControlRect.anchoredPosition.y);
	}

	/// <summary>
	/// Marks a tab hot when any hot category appears in its list. For s_lHotCategories {13}, only
	/// support lights. The sale tag ignores its list and follows s_bIsSaleHot.
	/// </summary>
	private void UpdateHotTags() {
		bool shopSeed		= false;
		bool shopPot 		= false;
		bool shopSupport	= false;
		bool shopDecoration = false;

		bool shopStamp 		= false;

		foreach (int cat in s_lHotCategories) {
			foreach (int seedcaf in tag_SHOP_SEED) {
				if(seedcaf == cat){
					shopSeed = true;
					break;
				}
			}

			foreach (int potcat in tag_SHOP_POT) {
				if(potcat == cat){
					shopPot = true;
					break;
				}
			}

			foreach (int suppotcat in tag_SHOP_SUPPORT) {
				if(suppotcat == cat){
					shopSupport = true;
					break;
				}
			}

			foreach (int decocat in tag_SHOP_DECORD) {
				if(decocat == cat){
					shopDecoration = true;
					break;
				}
			}

			foreach (int stampcat in tag_SHOP_STAMP) {
				if(stampcat == cat){
					shopStamp = true;
					break;
				}
			}
		}

		tagHotSeed.SetActive		(shopSeed);
		tagHotPot.SetActive			(shopPot);
		tagHotSupport.SetActive		(shopSupport);
		tagHotDecord.SetActive		(shopDecoration);
		tagHotSale.SetActive		(s_bIsSaleHot);
		tagHotStamp.SetActive		(shopStamp);
	}

#region Show/hide
	//display
	public void show() {
		// Refreshes hot tags on every call, including tab switches, and registers a popup only
		// when the object was inactive.
		init();
		//show Hot tags status
		UpdateHotTags();

		if(!gameObject.activeSelf){
			InterfaceHandler.ShowAPopup();
			gameObject.SetActive(true);	
		}


		// Stops a load that may be in progress and clears isLoadShop, so Update rebuilds the
		// current tab. This is how tab switches reload while the popup is shown.
		StopAllCoroutines();
		isLoadShop = false;
		// Plays the open animation only on the first show. It also cancels any pending deactive,
		// so reopening during a close does not destroy the cards.
		if(!isShow) {
			isShow = true;
			if(IsInvoking("deactive")) CancelInvoke("deactive");

			tweenscale.delay = delayPlayShow;
			tweenalpha.delay = delayPlayShow;

			tweenscale.PlayForward();
			tweenalpha.PlayForward();
			tweenalphablackbg.PlayForward();
			tweenalphabgImage.PlayForward();

			Global.sound.play_popup_open();

			if(IsInvoking("HideBehind"))
				CancelInvoke("HideBehind");
			// Swaps the back layer for the shop background once the background fade has had time
			// to finish.
			Invoke("HideBehind", tweenalphabgImage.duration);

			UIManager.instance.setEnableGround(false);
			// Paired with RemovePopup(1) in deactive.
			Global.popupList.AddPopup(1);
		}
	}
	void	HideBehind(){
		CameraManager.ShowBackLayerCamera(false);
		Global.interfaceHandler.showShopBg();
	}

	/// <summary>
	/// Event sales produce two cards with the same ShopId. This method therefore picks the card
	/// whose price matches the currency used: a gold purchase updates the card with a gold price
	/// above 0. It updates only the first match.
	/// </summary>
	public	void	refeshBuyEventItem(Farm.ResponseBuyEventItem respon){
		UIItemShop[] items = container.GetComponentsInChildren<UIItemShop>();
		if(curShopType == SHOP_SALE) items = containerSale.GetComponentsInChildren<UIItemShop>(); //sale
		if(curShopType == SHOP_SUPPORT) items = containerSupport.GetComponentsInChildren<UIItemShop>(); //support event for shop support

		foreach(UIItemShop item in items){
			if(respon.CurrentBuyItem != null && respon.ShopItem != null && respon.ShopItem.ShopId == item.shopID) {
				if((respon.UseGold && item.GetGoldPrice() > 0) || (!respon.UseGold && item.GetDiamondPrice() > 0) ){
					item.EventItemcallBackFromBuy(respon);
					item.refesh();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Searches the current tab's container and updates the first card whose shopID matches.
	/// </summary>
	public	void	refesh(int shopID, int buyAmount, MoneyType moneyType){
		UIItemShop[] items = container.GetComponentsInChildren<UIItemShop>();
		if(curShopType == SHOP_SALE) items = containerSale.GetComponentsInChildren<UIItemShop>(); //sale
		if(curShopType == SHOP_POT) items = containerPot.GetComponentsInChildren<UIItemShop>();
		if(curShopType == SHOP_SUPPORT) items = containerSupport.GetComponentsInChildren<UIItemShop>();
		if(curShopType == SHOP_SEED) items = containerSeed.GetComponentsInChildren<UIItemShop>();
		if(curShopType == SHOP_DECORD) items = containerDecor.GetComponentsInChildren<UIItemShop>();
		if(curShopType == SHOP_STAMP) items = containerStamp.GetComponentsInChildren<UIItemShop>();

		foreach(UIItemShop item in items){
			if(shopID == item.shopID) {
				item.callBackFromBuy(buyAmount, moneyType);
				item.refesh();
				break;
			}
		}
	}

	/// <summary>
	/// Teardown that runs after the reverse tween. It destroys every card in all six containers and
	/// clears the load flags, so the next open builds from fresh data.
	/// </summary>
	public void deactive() {
		if (IsInvoking("Reorganize")) {
			CancelInvoke("Reorganize");
		}

		if(gameObject.activeSelf){
			InterfaceHandler.HideAPopup();
		}

		// Resets the scroll view before the object and its children go away.
		scrollViewControl.reset();
		gameObject.SetActive(false);

		isLoadSale = false;
		// DestroyObject defers destruction to the end of the frame, so iterating the transform
		// while destroying its children does not skip any.
		foreach(Transform trans in containerSale.transform){
			DestroyObject(trans.gameObject);
		}

		isLoadPot = false;
		foreach(Transform trans in containerPot.transform){
			DestroyObject(trans.gameObject);
		}

		isLoadSupport = false;
		foreach(Transform trans in containerSupport.transform){
			DestroyObject(trans.gameObject);
		}

		isLoadSeed = false;
		foreach(Transform trans in containerSeed.transform){
			DestroyObject(trans.gameObject);
		}

		isLoadDecor = false;
		foreach(Transform trans in containerDecor.transform){
			DestroyObject(trans.gameObject);
		}

		isLoadStamp = false;
		foreach(Transform trans in containerStamp.transform){
			DestroyObject(trans.gameObject);
		}

		Global.popupList.RemovePopup(1);
	}

	/// <summary>
	/// Same close as hide() without the sound or close lock. It also hides the album and the shop
	/// background, and still schedules deactive.
	/// </summary>
	public void HideNodeleteNoSound(){
		if(isShow){
			tweenscale.delay = 0;
			tweenalpha.delay = 0;

			tweenscale.PlayReverse();
			tweenalpha.PlayReverse();
			tweenalphablackbg.PlayReverse();
			tweenalphabgImage.PlayReverse();

			if(IsInvoking("HideBehind"))
				CancelInvoke("HideBehind");
			CameraManager.ShowBackLayerCamera(true);
			CameraManager.ShowHud(true);

			Invoke("deactive", durationPlayShow + delayPlayShow);
			UIManager.instance.setEnableGround(true);

			isShow = false;

			PotAlbumManager.instance.Hide ();
			Global.interfaceHandler.hideShopBg();
		}
	}

	/// <summary>
	/// Returns early when s_isCloseLocked is set. With noDeleteItem true, deactive is not
	/// scheduled, so the cards, the load flags and the active object remain. When content is
	/// inactive because the album is showing, only the album is hidden.
	/// </summary>
	public void hide(bool noDeleteItem = false) {
		if(s_isCloseLocked) return;

		if(content.activeSelf){
			tweenscale.delay = 0;
			tweenalpha.delay = 0;

			tweenscale.PlayReverse();
			tweenalpha.PlayReverse();
			tweenalphabgImage.PlayReverse();
			tweenalphablackbg.PlayReverse();

			if(IsInvoking("HideBehind"))
				CancelInvoke("HideBehind");
			CameraManager.ShowBackLayerCamera(true);
			CameraManager.ShowHud(true);

			if(! noDeleteItem)
				Invoke("deactive", durationPlayShow + delayPlayShow);

			Global.sound.play_popup_close();

			isShow = false;
			Global.hintboard.hide ();

			UIManager.instance.setEnableGround(true);
			Global.interfaceHandler.hideShopBg();
		}else{
			PotAlbumManager.instance.Hide ();
		}
	}
#endregion

	void SetTutorialSeed() {

	}

	/// <summary>
	/// Replays the open animation and sound without reloading, since the load flags and cards are
	/// still in place.
	/// </summary>
	public void backFromPreView(){
		isShow = true;
		//show shop pop
		tweenscale.delay = delayPlayShow;
		tweenalpha.delay = delayPlayShow;
		
		tweenscale.PlayForward();
		tweenalpha.PlayForward();
		tweenalphabgImage.PlayForward();
		tweenalphablackbg.PlayForward();
		
		Global.sound.play_popup_open();
	}

	#region Click
	/// <summary>
	/// Expects a child named "ImageDisable" and at least one Text child. Only the first Text,
	/// inactive ones included, is toggled.
	/// </summary>
	private void setActiveBtn(Button btn){
		btn.enabled = true;
		btn.image.enabled = true;
		btn.transform.FindChild("ImageDisable").gameObject.SetActive(false);
		btn.GetComponentsInChildren<Text>(true)[0].gameObject.SetActive(false);
	}

	private void setDeActiveBtn(Button btn){
		btn.enabled = false;
		btn.image.enabled = false;
		btn.transform.FindChild("ImageDisable").gameObject.SetActive(true);
		btn.GetComponentsInChildren<Text>(true)[0].gameObject.SetActive(true);
	}

	/// <summary>
	/// Restores all six tab buttons to the clickable state.
	/// </summary>
	private void resetAllBtn(){
		setActiveBtn(btnSale);
		setActiveBtn(btnPot);
		setActiveBtn(btnSupport);
		setActiveBtn(btnSeed);
		setActiveBtn(btnDecord);
		setActiveBtn(btnStamp);
	}

    /// <summary>
    /// Every tab handler follows this pattern. The album button shows only on the pot tab, and
    /// show() triggers the reload through isLoadShop.
    /// </summary>
    public void onClick_Sale() {
		if(s_isChangeTabLocked) return;

		buttonAlbum.SetActive(false);
		resetAllBtn();
		setDeActiveBtn(btnSale);

		Global.sound.play_click_open();
		
		curShopType = SHOP_SALE;
        show();

    }

	public void onClick_Pot() {
		if(s_isChangeTabLocked) return;

		buttonAlbum.SetActive(true);
		resetAllBtn();
		setDeActiveBtn(btnPot);

		Global.sound.play_click_open();
		
		curShopType = SHOP_POT;
		show();

	}

	public void onClick_Support() {
		if(s_isChangeTabLocked) return;

		buttonAlbum.SetActive(false);
		resetAllBtn();
		setDeActiveBtn(btnSupport);

		Global.sound.play_click_open();
		
		curShopType = SHOP_SUPPORT;
		show();

	}

	public void onClick_Seed() {
		if(s_isChangeTabLocked) return;

		buttonAlbum.SetActive(false);
		resetAllBtn();
		setDeActiveBtn(btnSeed);

		Global.sound.play_click_open();
		
		curShopType = SHOP_SEED;
		show();
	}

	/// <summary>
	/// Selects the decoration tab, SHOP_DECORD.
	/// </summary>
	public void onClick_Background() {
		if(s_isChangeTabLocked) return;

		buttonAlbum.SetActive(false);
		resetAllBtn();
		setDeActiveBtn(btnDecord);

		Global.sound.play_click_open();
		
		curShopType = SHOP_DECORD;
		show();
	}

	public void onClick_Stamp() {
		if(s_isChangeTabLocked) return;

		buttonAlbum.SetActive(false);
		resetAllBtn();
		setDeActiveBtn(btnStamp);

		Global.sound.play_click_open();
		
		curShopType = SHOP_STAMP;
		show();
	}
	#endregion
}
