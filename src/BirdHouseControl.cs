/*
 * Drives the bird shop popup, which has two tabs: birds bought with diamonds, and egg-shell
 * exchanges. Show fills both scroll views through init, switches to the last chosen tab and, if
 * the popup was closed, plays the opening tweens. Hide reverses the tweens and uses Invoke to run
 * deactive by name after the tween time; deactive resets the bird list and turns the container
 * off. Purchase results reach the matching bird row by shop ID through callBackFromBuy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class BirdHouseControl : MonoBehaviour {
	/// <summary>
	/// Assigned in Start rather than Awake, so it stays null until this component's first Start has
	/// run.
	/// </summary>
	public static BirdHouseControl instance =null;
    public enum Tab
    {
        Bird,
        Egg,
    }
    /// <summary>
    /// LoadBirdHouse turns only shop items whose sell item has this category into rows.
    /// </summary>
    private const int BIRD_CATEGORY = 25;
    public GameObject container;
    /// <summary>
    /// Seconds each show tween runs. Hide adds delayPlayShow to it to get the delay before
    /// deactive, so the container turns off only after the reverse tween ends; with the defaults
    /// that is 0.3 + 0 = 0.3 seconds.
    /// </summary>
    private float durationPlayShow=0.3f;
    private float waitTime=0.05f;

	public ScrollViewController scrollViewControl;
    public ScrollViewController scrollViewEggShopControl;

    public TweenScale tweenscale;
    public TweenAlpha tweenalpha;
    public TweenAlpha tweenalphablackbg;

    public GameObject pf_item;
    public GameObject pf_iEggPotItem;
    
    public GameObject infoReward;
    public GameObject eggshells;
    public Text textEggShellNumber;
    public Button tabBird;
    public Button tabEgg;

    /// <summary>
    /// Starts as Tab.Bird, the first enum value, so the first Show opens the bird tab; later Shows
    /// reopen whichever tab was picked last.
    /// </summary>
    private Tab           currentTab;

	/// <summary>
	/// Static, so every instance shares it; it gates the opening animation in Show and is cleared
	/// in deactive.
	/// </summary>
	public static bool isShow;
    private float    delayPlayShow=0;


    /// <summary>
    /// Makes LoadEggExChange build its rows only on its first call for the life of this component.
    /// </summary>
    private bool isEggExchangeInited = false;
    

    /// <summary>
    /// While a tab is showing, its own button is made non-interactable, so only the other tab can
    /// be clicked; the info panel and egg-shell counter follow the same switch.
    /// </summary>
    public void ShowTab( Tab tabID)
    {
        currentTab = tabID;

        bool showBird = false;
        bool showEgg  = false;

        if (currentTab == Tab.Bird)
        {
            showBird = true;
            showEgg = false;
            
        }
        else if(currentTab == Tab.Egg)
        {
            showBird = false;
            showEgg = true;
            // The egg-shell count is read again every time the egg tab opens, so it shows the
            // current amount.
            long number = UserData.instance.getItemCount((int)Farm.ItemCategory.BIRD_SHOP, (int)Farm.BIRD_SHOP_TYPE.EGG_SHELL);
            textEggShellNumber.text = Utils.convertNumberToStringWithCommas(number);
        }

        scrollViewControl.gameObject.SetActive(showBird);
        scrollViewEggShopControl.gameObject.SetActive(showEgg);

        infoReward.SetActive(showBird);
        eggshells.SetActive(showEgg);

        tabBird.interactable = showEgg;
        tabEgg.interactable = showBird;




    }

    public void ShowTabBird( )
    {
        ShowTab( Tab.Bird);
    }
    public void ShowTabEgg()
    {
        ShowTab(Tab.Egg);
    }


    // Use this for initialization
    void Start () {
        instance = this;   

    }
    
	// Update is called once per frame
	void Update () {
	
	}
    
    public void Show(){
		container.SetActive(true);       
        StopAllCoroutines();     
        

        init();
        ShowTab(currentTab );
        // Calling Show while the popup is already shown only reloads and reapplies the tab; the
        // tweens, the sound and disabling the ground run only when it opens from hidden.
        if (!isShow)
        {
            isShow = true;
            // A deactive still pending from an earlier Hide would otherwise turn the container off
            // just after it was shown again.
            if (IsInvoking("deactive"))
            {
                CancelInvoke("deactive");
            }
            tweenscale.delay = delayPlayShow;
            tweenalpha.delay = delayPlayShow;
            tweenscale.duration = durationPlayShow;
            tweenalpha.duration = durationPlayShow;
            tweenscale.PlayForward();
            tweenalpha.PlayForward();
            tweenalphablackbg.PlayForward();
            Global.sound.play_popup_open();

            UIManager.instance.setEnableGround(false);
        }

        
        
        



	}

    public void init()
    {
        LoadBirdHouse();
        LoadEggExChange();
    }
    public void Hide()
    {
        
        tweenscale.delay = 0;
        tweenalpha.delay = 0;
        tweenscale.PlayReverse();
        tweenalpha.PlayReverse();
        tweenalphablackbg.PlayReverse();
        // deactive is called by name, so renaming that method breaks closing; the delay matches
        // the tween time so the fade finishes first.
        Invoke("deactive", durationPlayShow + delayPlayShow);
        Global.sound.play_popup_close();
        

        Global.popupList.RemovePopup((int)Popups.BIRDHARM_SHOP);


    }
    /// <summary>
    /// For every item of BIRD_CATEGORY it reuses a pooled row from the scroll view or instantiates
    /// pf_item, then initialises the row with the item's type and appends it. The content size is
    /// recomputed, using 120, after each append.
    /// </summary>
    public void LoadBirdHouse()
    {
        List <Farm.MsgShopItem> itemlist = UserData.instance.constItemShopList;

        foreach (Farm.MsgShopItem item in itemlist)
        {
            if (item.SellItem.Category != BIRD_CATEGORY)
            {
                continue;
            }
            GameObject itemGO = scrollViewControl.GetDestroyedObjNoKey();
            if (itemGO == null)
            {
                itemGO =Instantiate( pf_item);
            }
            BirdHouseShopItem control = itemGO.GetComponent<BirdHouseShopItem>();
            control.init(25, item.SellItem.Type);
            scrollViewControl.addChild(itemGO,false);
            scrollViewControl.updateSizeOfScrollRectDependOnChildCount(false,120);
            scrollViewControl.onchangeValueOfScrollBar();

        }

    }

    /// <summary>
    /// Each exchange is searched for an egg-shell source item. The first match creates one row from
    /// the exchange ID, the first destination's type and the egg-shell amount, then the inner loop
    /// breaks. An exchange with no egg-shell source gets no row.
    /// </summary>
    public void LoadEggExChange()
    {
        if (isEggExchangeInited == false)
        {
            isEggExchangeInited = true;


            List<Farm.MsgExchangeConst> cs_eggs = UserData.instance.exchangeConstList.ExchangeConst;
            foreach (Farm.MsgExchangeConst item in cs_eggs)
            {

                foreach (Farm.MsgItem giveItem in item.ItemsSource)
                {
                    if (giveItem.Category == (int)Farm.ItemCategory.BIRD_SHOP && giveItem.Type == (int)Farm.BIRD_SHOP_TYPE.EGG_SHELL)
                    {
                        GameObject itemGO = scrollViewEggShopControl.GetDestroyedObjNoKey();
                        if (itemGO == null)
                        {
                            itemGO =Instantiate (pf_iEggPotItem);
                        }
                        EggShopItemHandler control = itemGO.GetComponent<EggShopItemHandler>();
                        // ItemsDest[0] requires every matching exchange to have at least one
                        // destination item.
                        control.Init(item.Id, item.ItemsDest[0].Type, giveItem.Amount);
                        scrollViewEggShopControl.addChild(itemGO,false);
                        break;
                    }
                }


            }

            scrollViewEggShopControl.updateSizeOfScrollRectDependOnChildCount(false, 0);
            scrollViewEggShopControl.onchangeValueOfScrollBar();

        }
    }

    /// <summary>
    /// Only bird rows are searched; the search stops at the first row whose shopID matches, and if
    /// no row matches nothing happens.
    /// </summary>
    public void callBackFromBuy(int shopID, int spendMoney, Farm.MoneyType moneyType)
    {
        List<RectTransform> listchild = scrollViewControl.getAllChild();
        foreach (RectTransform item in listchild)
        {
            BirdHouseShopItem shopitem = item.gameObject.GetComponent<BirdHouseShopItem>();
            if (shopitem.shopID == shopID)
            {
                shopitem.callBackFromBuy(shopID, spendMoney, moneyType);
                return;
            }
         }
    }

    /// <summary>
    /// Every child of the bird scroll view must carry a BirdHouseShopItem, since Refresh is called
    /// on each result without a null check.
    /// </summary>
    public void callRefreshShopFromBuy()
    {
        List<RectTransform> listchild = scrollViewControl.getAllChild();
        foreach (RectTransform item in listchild)
        {
            BirdHouseShopItem shopitem = item.gameObject.GetComponent<BirdHouseShopItem>();

            shopitem.Refresh();

        }
    }
    
    /// <summary>
    /// Runs through Invoke from Hide. It hides both hint boards and, if the container is still
    /// active, calls InterfaceHandler.HideAPopup before resetting the bird list and turning the
    /// container off.
    /// </summary>
    public void deactive()
    {
		Global.hintboard.hide ();
        BirdHouseHintBoard.instance.hideAllHint();
		if (container.activeSelf) {
			InterfaceHandler.HideAPopup ();
		}
        isShow = false;
        scrollViewControl.reset(true);

		container.SetActive(false);
        isShow = false;
        Global.popupList.AddPopup((int)Popups.BIRDHARM_SHOP);



    }


}
