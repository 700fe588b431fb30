/*
 * Shows a popup that offers four ways to get a missing item: ask friends, invite friends, buy one
 * unit, or buy a pack with diamonds. Show resets the sale and promotion state, fills it from the
 * quick-buy info or from a single shop lookup, applies any running diamond promotion and switches
 * the buttons on or off. It then calls UpdateUI to draw the sprites and prices and spread the
 * active buttons evenly. Hide plays the tweens in reverse and calls Deactive 0.25 seconds later,
 * which closes the container, runs the close callback once and removes popup 40. The buy clicks
 * set isSingle, which the shop-buy callback reads later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Farm;

public class QuickGetItemHandler : MonoBehaviour {
	/// <summary>
	/// Set in Start, so it stays null until this component has started, and HideSilence does
	/// nothing before then.
	/// </summary>
	public static QuickGetItemHandler instance;
    public GameObject container;
    public TweenAlpha tweenAlphaBlackBG;
    public TweenAlpha tweenAlpha;
    public TweenScale tweenScale;
    public Text textPriceSingle;
    public Text textPricePack;
    public Text textSaleSingle;
    public Text textSalePack;

    public Text askFriendNum;
    public Text inviteFriendNum;
    public Text buySingleNum;
    public Text buyPackNum;
    public Text askText;
    public GameObject descText;
    public GameObject askFriendObj;
    public GameObject inviteFriendObj;
    public GameObject buySingleObj;
    public GameObject buyPackObj;

    public Image[] itemSpriteList;

    /// <summary>
    /// True from the opening tweens in Show until Hide or HideSilence; Show checks it so the open
    /// tweens, sound and popup-list entry are not repeated while the popup is already open.
    /// </summary>
    private bool isShow = false;

    private int iItemCat;
    private int iItemType;

    private int iNumAsk = 0;
    private int iNumInvite = 0;
    
    private int iNumSingle = 0;
    private int iNumPack = 0;

    private int iPriceSingle = 0;
    private int iShopItemIDSingle = 0;
    private int iPricePack = 0;
    private int iShopItemIDPack = 0;

    /// <summary>
    /// Display prices: a sale label is shown only when its value is positive and differs from the
    /// matching price.
    /// </summary>
    private int iSaleSingle = 0;
    private int iSalePack = 0;

    /// <summary>
    /// Promotion data for the pack and single offers, filled by GetPromotionItem and passed on to
    /// send_ShopBuy; Show clears it on every call.
    /// </summary>
    private int promotionPackID = 0;
    private MsgPromotionShopItemConst promotionPackItem = null;

    private int promotionID = 0;
    private MsgPromotionShopItemConst promotionItem = null;

    /// <summary>
    /// Records which buy button was pressed last, for UpgradeCallBackFromShopBuy.
    /// </summary>
    bool isSingle = false;

    /// <summary>
    /// Called at most once by Deactive and then cleared.
    /// </summary>
    private CallbackNonParam closeCBFunc;

    void Start() {
        instance = this;
    }

    void Update() {
        
    }
	//-------------------------------------
	void UpdateUI() {
        // Every non-null image slot gets the sprite for the current category and type.
        for (int i = 0; i < itemSpriteList.Length; i++)
        {
            if (itemSpriteList[i]!=null)
            {
                ResourceManager.getSprite(iItemCat, iItemType, ref itemSpriteList[i]);
            }
        }
        buySingleNum.text = "x" + iNumSingle;
        buyPackNum.text = "x" + iNumPack;

        textPriceSingle.text = iPriceSingle.ToString();
        textPricePack.text = iPricePack.ToString();
        textSalePack.text = iSalePack.ToString();
        textSaleSingle.text = iSaleSingle.ToString();

        // Counts the active buttons so the row can be centred on x = 0.
        int total = 0;
        if (askFriendObj.activeSelf) total++;
        if (inviteFriendObj.activeSelf) total++;
        if (buySingleObj.activeSelf) total++;
        if (buyPackObj.activeSelf) total++;

        int gap = 510;

        // Example with gap 510: three active buttons give baseIX = -(2)*510/2 = -510, placing them
        // at -510, 0 and 510; four give -765, -255, 255 and 765. The order is always ask, invite,
        // single, pack.
        int baseIX = -(total - 1) * gap / 2;
        int ix = 0;
        if (askFriendObj.activeSelf)
        {
            askFriendObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(baseIX + gap * ix, 0);
            ix++;
        }
        if (inviteFriendObj.activeSelf)
        {
            inviteFriendObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(baseIX + gap * ix, 0);
            ix++;
        }
        if (buySingleObj.activeSelf)
        {
            buySingleObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(baseIX + gap * ix, 0);
            ix++;
        }
        if (buyPackObj.activeSelf)
        {
            buyPackObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(baseIX + gap * ix, 0);
            ix++;
        }
	}

    /// <summary>
    /// Without quick-buy info it falls back to a single-unit shop item, and it returns early
    /// without opening when no such item exists.
    /// </summary>
    public void Show(int cat, int type, MoneyType mType = MoneyType.USE_DIAMOND, CallbackNonParam closeCB = null)
    {
        // Sale prices and promotions are reset so that values from the item shown before do not
        // carry over.
        iSaleSingle = 0;
        iSalePack = 0;

        promotionID = 0;
        promotionItem = null;

        promotionPackID = 0;
        promotionPackItem = null;

        iItemCat = cat;
        iItemType = type;
        closeCBFunc = closeCB;

        List<MsgShopItem> listShopItem = new List<MsgShopItem>();

        MsgPriceQuickBuy msgQB = SNSFriendInfo.instance.GetQuickBuyInfo(cat, type);

        if (msgQB != null)
        {
            MsgShopItem singleItem = null;
            MsgShopItem packItem = null;
            // A shop item with amount 1 counts as the single offer, and any amount above 1 counts
            // as the pack; a later match replaces an earlier one, and items with amount 0 are
            // ignored.
            foreach (string id in msgQB.ItemShop)
            {
                MsgShopItem item = UserData.instance.getShopItem(int.Parse(id));
                if (item != null)
                {
                    // PACK
                    if (item.SellItem.Amount == 1)
                        singleItem = item;
                    else if (item.SellItem.Amount > 1)
                        packItem = item;
                }
            }

            // The description shows only when at least one friend option has a non-zero amount.
            if (msgQB.AmountAsk == 0 && msgQB.AmountInvite == 0)
            {
                descText.SetActive(false);
            }
            else
            {
                descText.GetComponent<Text>().text = ResourceManager.getText("out_of_st_desc", Languages.Package.INGAME, Languages.Lang.NONE);
                descText.SetActive(true);
            }

            // button
            if (msgQB.AmountAsk == 0 || msgQB.AmountInvite == 0)
            {
                // The single buy button is allowed only when the ask or invite amount is zero; the
                // single block below is entered only when this button is still active, so with
                // both friend options there is no single offer.
                buySingleObj.SetActive(true);
            }
            else
            {
                buySingleObj.SetActive(false);
            }

            // hỏi bạn bè
            if (msgQB.AmountAsk == 0)
            {
                askFriendObj.SetActive(false);
            }
            else
            {
                iNumAsk = msgQB.AmountAsk;
                askFriendNum.text = "x" + msgQB.AmountAsk;
                askFriendObj.SetActive(true);
            }

            // mời bạn bè
            if (msgQB.AmountInvite == 0)
            {
                inviteFriendObj.SetActive(false);
            }
            else
            {
                iNumInvite = msgQB.AmountInvite;
                inviteFriendNum.text = "x" + msgQB.AmountInvite;
                inviteFriendObj.SetActive(true);
            }

            // set thông tin pack
            if (packItem != null)
            {
               
                // The pack is offered only at a positive diamond price; otherwise its button stays
                // hidden.
                if (packItem.PriceDiamond > 0)
                {
                    iNumPack = (int)packItem.SellItem.Amount;
                    iSalePack = packItem.DisplayPriceDiamond;
                    iPricePack = packItem.PriceDiamond;
                    iShopItemIDPack = packItem.Id;
                    buyPackObj.SetActive(true);

                    // If an active diamond promotion matches, it overwrites the price and display
                    // price; otherwise the shop values set above remain.
                    GetPromotionItem(packItem.Id, ref iPricePack, ref iSalePack, ref promotionPackID, ref promotionPackItem);

                    if (iSalePack > 0 && iSalePack != iPricePack)
                    {
                        textSalePack.gameObject.SetActive(true);
                    }
                    else
                    {
                        textSalePack.gameObject.SetActive(false);
                    }
                }
                else
                {
                    buyPackObj.SetActive(false);
                }
            }
            else
            {
                buyPackObj.SetActive(false);
            }

            // set thông tin single
            if (singleItem != null && buySingleObj.activeSelf)
            {
                
                if (singleItem.PriceDiamond > 0)
                {
                    iNumSingle = (int)singleItem.SellItem.Amount;
                    iSaleSingle = singleItem.DisplayPriceDiamond;
                    iPriceSingle = singleItem.PriceDiamond;
                    iShopItemIDSingle = singleItem.Id;
                    buySingleObj.SetActive(true);

                    // Same promotion rule as the pack: a match replaces iPriceSingle and
                    // iSaleSingle, and promotionID and promotionItem keep their reset values when
                    // there is none.
                    GetPromotionItem(singleItem.Id, ref iPriceSingle, ref iSaleSingle, ref promotionID, ref promotionItem);

                    if (iSaleSingle > 0 && iPriceSingle != iSaleSingle)
                    {
                        textSaleSingle.gameObject.SetActive(true);
                    }
                    else
                    {
                        textSaleSingle.gameObject.SetActive(false);
                    }
                }
                else
                {
                    buySingleObj.SetActive(false);
                }
            }
            else
            {
                buySingleObj.SetActive(false);
            }
        }
        else
        {
            // ko có mặc định mua lẻ 1
            askFriendObj.SetActive(false);
            // Without quick-buy info only the single buy button can be offered, so every option is
            // hidden first.
            inviteFriendObj.SetActive(false);
            buyPackObj.SetActive(false);
            buySingleObj.SetActive(false);
            
            // Looked up by category, type and the money type given to Show, not by a shop id list.
            MsgShopItem singleItem = UserData.instance.getShopItem(iItemCat, iItemType, mType, 1);
            if (singleItem != null)
            {
                // The clover item is the only case here that shows a description.
                if (iItemCat == (int)EnumItemCat.CAT_SUPPORT && iItemType == (int)EnumSupportItemType.Item_Clover)
                {
                    descText.GetComponent<Text>().text = ResourceManager.getText("clover_buy_desc", Languages.Package.INGAME, Languages.Lang.NONE);
                    descText.SetActive(true);
                }
                else
                {
                    descText.SetActive(false);
                }

                iNumSingle = (int)singleItem.SellItem.Amount;
                iPriceSingle = singleItem.PriceDiamond;
                iShopItemIDSingle = singleItem.Id;
                buySingleObj.SetActive(true);

                // iSaleSingle is not taken from the shop item on this path, so it stays 0 unless a
                // promotion sets it, and the sale label shows only under a promotion.
                GetPromotionItem(singleItem.Id, ref iPriceSingle, ref iSaleSingle, ref promotionID, ref promotionItem);

                if (iSaleSingle > 0 && iPriceSingle != iSaleSingle)
                {
                    textSaleSingle.gameObject.SetActive(true);
                }
                else
                {
                    textSaleSingle.gameObject.SetActive(false);
                }
            }
            else
            {
                // Returns before the container and tweens are touched; the close callback has been
                // stored but is not called.
                return;
            }
        }

        // ShowAPopup is called only when the container was hidden, matching Deactive, which calls
        // HideAPopup only when it was visible, so repeated Show calls keep the two in balance.
        if (!container.activeSelf)
            InterfaceHandler.ShowAPopup();
        container.SetActive(true);

        UpdateUI();

        if (!isShow)
        {
            isShow = true;
            // A Hide made less than 0.25 seconds earlier still has Deactive pending, and
            // cancelling it keeps the popup from closing just after it reopens.
            if (IsInvoking("Deactive"))
                CancelInvoke("Deactive");
            tweenAlphaBlackBG.PlayForward();
            tweenAlpha.PlayForward();
            tweenScale.PlayForward();
            Global.sound.play_popup_open();
            Global.popupList.AddPopup(40);
        }
    }

    /// <summary>
    /// Looks only at promotion shops whose start and end bracket the server time strictly. The
    /// first diamond promotion item with a matching shop id writes all four ref values and returns
    /// true; when none matches, the refs are left unchanged and it returns false.
    /// </summary>
    public bool GetPromotionItem(int _shopID, ref int _price, ref int _priceDisplay, ref int _promoId, ref MsgPromotionShopItemConst _promotionItem)
    {
        foreach (MsgUserPromotionShop item in UserData.instance.PromoShop)
        {
            if (item.TimeStart < UserData.getServerTimeLong() && UserData.getServerTimeLong() < item.TimeEnd)
            {
                foreach (MsgPromotionShopItemConst promoItem in item.PromoItems)
                {
                    if (promoItem.ShopId == _shopID)
                    {
                        if (promoItem.MoneyType == MoneyType.USE_DIAMOND)
                        {
                            _price = (int)promoItem.Price;
                            _priceDisplay = (int)promoItem.DisplayPrice;
                            _promoId = item.PromoId;
                            _promotionItem = promoItem;
                            return true;
                        }
                    }
                }
            }
        }

        return false; 
    }

    public void Deactive()
    {
        // The activeSelf check pairs with the one in Show, so HideAPopup runs once per opening.
        if (container.activeSelf)
            InterfaceHandler.HideAPopup();
        container.SetActive(false);
        if (closeCBFunc != null)
        {
            closeCBFunc();
            closeCBFunc = null;
        }
        Global.popupList.RemovePopup(40);
    }

    /// <summary>
    /// Plays the close sound and clears isShow at once, while the container itself is turned off by
    /// the delayed Deactive.
    /// </summary>
    public void Hide()
    {
        tweenAlphaBlackBG.PlayReverse();
        tweenAlpha.PlayReverse();
        tweenScale.PlayReverse();
        Invoke("Deactive", 0.25f);
        Global.sound.play_popup_close();
        isShow = false;
    }
    
    public bool IsShow()
    {
        return isShow;
    }

    /// <summary>
    /// Works like Hide without the close sound, and only when an instance exists and is showing.
    /// </summary>
    public static void HideSilence()
    {
        if (instance != null && instance.isShow)
        {
            instance.tweenAlphaBlackBG.PlayReverse();
            instance.tweenAlpha.PlayReverse();
            instance.tweenScale.PlayReverse();
            instance.Invoke("Deactive", 0.25f);
            instance.isShow = false;
        }
    }

    //--------------------------------
    public void OnClickAskFriend()
    {
        // With a valid Zalo or Facebook session it opens the friend list with REQUEST and the ask
        // amount. Otherwise account type 0 lets the player choose a network, while Zalo and
        // Facebook accounts open the connect panel with 0 or 1. The login callback calls this
        // method again.
        if (Zalo.IsZaloUserValid() || FBManager.IsFacebookUserValid())
        {
            FriendListHandler.instance.show(iItemCat, iItemType, iNumAsk, (int)EnumSubQuestAction.REQUEST);
        }
        else if ((int)UserData.instance.userAccountType == 0)
        {
            ConnectSocialPanel.instance.ChooseSNS(LoginCallbackAskFriend);
        }
        else if (UserData.instance.userAccountType == AccountType.ZALO)
        {
            ConnectSocialPanel.instance.show(0, LoginCallbackAskFriend);
        }
        else if (UserData.instance.userAccountType == AccountType.FACEBOOK)
        {
            ConnectSocialPanel.instance.show(1, LoginCallbackAskFriend);
        }
    }

    public void OnClickInviteFriend()
    {
        // Same routing as asking, but with the GIVE action and the invite amount.
        if (Zalo.IsZaloUserValid() || FBManager.IsFacebookUserValid())
        {
            FriendListHandler.instance.show(iItemCat, iItemType, iNumInvite, (int)EnumSubQuestAction.GIVE);
        }
        else if ((int)UserData.instance.userAccountType == 0)
        {
            ConnectSocialPanel.instance.ChooseSNS(LoginCallbackInviteFriend);
        }
        else if (UserData.instance.userAccountType == AccountType.ZALO)
        {
            ConnectSocialPanel.instance.show(0, LoginCallbackInviteFriend);
        }
        else if (UserData.instance.userAccountType == AccountType.FACEBOOK)
        {
            ConnectSocialPanel.instance.show(1, LoginCallbackInviteFriend);
        }
    }

    /// <summary>
    /// Retries only after a successful login; a failed login leaves the popup unchanged.
    /// </summary>
    public void LoginCallbackAskFriend(bool result)
    {
        if (result)
        {
            OnClickAskFriend();
        }
    }

    public void LoginCallbackInviteFriend(bool result)
    {
        if (result)
        {
            OnClickInviteFriend();
        }
    }

    public void OnClickBuySingle()
    {
        isSingle = true;
        // && binds tighter than ||, so the purchase goes ahead when a positive promotion price is
        // affordable or a positive base price is affordable. After GetPromotionItem, iPriceSingle
        // already holds the promotion price when one matched.
        if (promotionItem != null && promotionItem.Price > 0 && UserData.instance.isEnoughDiamond((int)promotionItem.Price, true) 
            || iPriceSingle > 0 && UserData.instance.isEnoughDiamond(iPriceSingle, true))
            UserData.instance.send_ShopBuy(iShopItemIDSingle, 1, MoneyType.USE_DIAMOND, 0, promotionID, promotionItem);
    }

    public void OnClickBuyPack()
    {
        isSingle = false;
        // Same check as the single purchase, using the pack's price, promotion and shop id.
        if (promotionPackItem != null && promotionPackItem.Price > 0 && UserData.instance.isEnoughDiamond((int)promotionPackItem.Price, true)
            || iPricePack > 0 && UserData.instance.isEnoughDiamond(iPricePack, true))
            UserData.instance.send_ShopBuy(iShopItemIDPack, 1, MoneyType.USE_DIAMOND, 0, promotionPackID, promotionPackItem);
    }

    /// <summary>
    /// isSingle chooses which price is shown as spent; for example, after a pack bought at 50
    /// diamonds, -50 diamonds fly from the pack price label and iNumPack items are spawned.
    /// </summary>
    public void UpgradeCallBackFromShopBuy(int shopID, int buyAmount, MoneyType moneyType)
    {
        if (moneyType == MoneyType.USE_DIAMOND)
        {
            int spamAmount = 0;
            if (isSingle)
            {
                spamAmount = iPriceSingle;
            }
            else
            {
                spamAmount = iPricePack;
            }
            Global.SpamItem.SpamResource(MoneyType.USE_DIAMOND, -spamAmount, isSingle ? textPriceSingle.transform.position : textPricePack.transform.position);
            Global.SpamItem.SpamObject(iItemCat, iItemType, isSingle ? iNumSingle : iNumPack, (spamAmount == iPriceSingle ? buySingleObj.transform.position : buyPackObj.transform.position));
        }
    }
}
