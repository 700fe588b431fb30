/*
 * Shows one shop entry for a pet: category 11 shows an animated Spine pet, and category 18 shows a
 * house sprite. init takes the category and type, sets the visuals and price texts, and picks
 * which controls to show from what UserData says is owned, in use or for sale: the choosing label,
 * the choose button, the diamond buy button or the gold buy button. updateData repeats that choice
 * later without reloading the visuals. The buy handlers work out the price to check, counting an
 * active promotion, and send a purchase request. callBackFromBuy then plays an effect and swaps
 * the buy buttons for the choose button. Every method reads the cat and type fields that init
 * stores, so init must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Farm;
using Spine.Unity;
using Spine;

public class DogHouseItem : MonoBehaviour {

    /// <summary>
    /// Prefab that playEffect copies under containerEffectBuy each time a purchase completes.
    /// </summary>
    public GameObject effectbuy;
    public GameObject containerEffectBuy;
    /// <summary>
    /// btnBuy pays with diamonds and btnBuyGold with gold; init moves them up or down depending on
    /// whether one or both are shown.
    /// </summary>
    public GameObject btnBuy, btnBuyGold;
    /// <summary>
    /// During a promotion txtPrice and txtPriceGold show DisplayPrice in red, and the Sale texts
    /// show the promotion Price; otherwise only the plain price text is used.
    /// </summary>
    public Text txtPrice, txtPriceSale, txtPriceGold, txtPriceGoldSale;
    /// <summary>
    /// Shown only while a promotion applies; the coroutine resizes it to the width of the matching
    /// price text.
    /// </summary>
    public RectTransform transformPrice, transformPriceGold;
    public GameObject choosing;
    public Image icon;
    public SkeletonAnimation anim;
    public Button btnChoose;
    public ItemHintController hint;

    /// <summary>
    /// Only the values 11 and 18 have branches in init, updateData and onClickChange; any other
    /// value leaves every control hidden.
    /// </summary>
    private int cat;
    private int type;

    /// <summary>
    /// The attribute hides only shopID from the Inspector, not shopGoldID; both stay -1 until init
    /// finds a shop item for that currency.
    /// </summary>
    [HideInInspector]
    public int shopID = -1;
    public int shopGoldID = -1;
    /// <summary>
    /// Set to true by the parameterless init the first time it runs with a positive cat.
    /// </summary>
    private bool isInit = false;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Stores the category and type, then builds the entry. It can be called again on the same item
    /// because it starts by hiding every state control.
    /// </summary>
    public void init(int cat_, int type_) {
        cat = cat_;
        type = type_;

        this.hint.init(this.cat, this.type, 1, true);

        // Hiding all four controls first lets each branch below switch on only what applies, so
        // nothing from an earlier call or from the prefab stays visible.
        this.choosing.SetActive(false);
        this.btnChoose.gameObject.SetActive(false);
        this.btnBuy.SetActive(false);
        this.btnBuyGold.SetActive(false);
        switch(this.cat) {
            case 11://pet skins:
                this.icon.gameObject.SetActive(false);
                this.anim.gameObject.SetActive(true);
                ResourceManager.getAnimDog(this.type, this.anim);
                if (this.anim != null) {
                    // Skin 0 is used unless UserData has a pet of this type with a Wear entry;
                    // then that entry's Id picks the skin.
                    int idSkin = 0;
                    Farm.MsgPet pet = UserData.instance.GetInfoPet(0, this.type);
                    if (pet != null && pet.Wear != null) {
                        idSkin = pet.Wear.Id;
                    }

                    string skin = PetInfo.getStringSkin (0, idSkin, this.type);
                    this.anim.initialSkinName = skin;
                    // Reset rebuilds the skeleton so that the new initialSkinName takes effect;
                    // playIdle comes after it because it drives the rebuilt state.
                    this.anim.Reset ();
                    playIdle ();

                    // A speed between 0.8 and 1.2 and a random start point in the current clip
                    // keep many entries on screen from moving in step. The integer Random.Range(0,
                    // 2) returns 0 or 1, so each pet faces left or right with even odds.
                    this.anim.state.TimeScale = Random.Range(0.8f, 1.2f);
                    this.anim.state.GetCurrent(0).Time = Random.Range(0, this.anim.state.GetCurrent(0).EndTime);
                    if (Random.Range(0, 2) == 0) {
                        this.anim.transform.localScale = new Vector3(100, 100, 100);
                    } else {
                        this.anim.transform.localScale = new Vector3(-100, 100, 100);
                    }
                }

                // An owned pet shows either the choosing label (it is the pet in use) or the
                // choose button; the buy buttons stay hidden.
                if (UserData.instance.isGotDog(this.type)) {
                    if (UserData.instance.isUseThisDog(this.type)) {
                        this.choosing.transform.Find("Text").GetComponent<Text>().text = ResourceManager.getText("choosing", Languages.Package.INGAME);
                        this.choosing.SetActive(true);
                    }
                    else {
                        btnChoose.gameObject.SetActive(true);
                    }
                }
                else {
                    // Not owned: the diamond offer and the gold offer are each looked up
                    // separately, and each may be missing.
                    MsgShopItem shopItem = UserData.instance.getShopItem(11, this.type, MoneyType.USE_DIAMOND, 1);
                    if (shopItem == null) {
                        this.btnBuy.SetActive(false);
                    }
                    else {
                        this.shopID = shopItem.Id;

                        //check sale hay ko
                        MsgPromotionShopItemConst place1 = null;
                        MsgUserPromotionShop promoShop1 = null;
                        UserData.instance.PromoShopDict.TryGetValue(this.shopID, out place1);
                        UserData.instance.PromoIDDict.TryGetValue(this.shopID, out promoShop1);
                        RectTransform rt2 = this.txtPrice.GetComponent<RectTransform>();

                        // A sale shows only if a promotion constant exists for this shop id in the
                        // same currency and the user's promotion window is open, with both ends
                        // excluded. For example, TimeStart 100 and TimeEnd 200 give a sale at
                        // server time 150, but not at 100 or 200.
                        if (place1 != null
                            && place1.MoneyType == MoneyType.USE_DIAMOND
                            && promoShop1 != null && promoShop1.TimeStart < UserData.getServerTimeLong() && UserData.getServerTimeLong() < promoShop1.TimeEnd) {
                            this.txtPrice.color = Color.red;
                            // Moves the red DisplayPrice 100 units to the left so it sits beside
                            // the sale price.
                            rt2.anchoredPosition = new Vector2(-100, 0);
                            this.txtPriceSale.gameObject.SetActive(true);
                            this.transformPrice.gameObject.SetActive(true);
                            txtPrice.text = Utils.convertNumberToStringWithCommas(place1.DisplayPrice);
                            txtPriceSale.text = Utils.convertNumberToStringWithCommas((place1.Price));
                            // The strike width is set after a short delay so that the Text's
                            // preferredWidth reflects the value just assigned.
                            StartCoroutine(cheatUpdateStikeSizeContent(transformPrice, txtPrice));
                        }
                        else {
                            this.txtPrice.color = Color.white;
                            rt2.anchoredPosition = new Vector2(0, 0);
                            this.txtPriceSale.gameObject.SetActive(false);
                            this.transformPrice.gameObject.SetActive(false);
                            txtPrice.text = Utils.convertNumberToStringWithCommas(shopItem.PriceDiamond);
                        }

                        // A locked item keeps its price text, but its buy button is hidden.
                        if (shopItem.StatusLock) {
                            this.btnBuy.SetActive(false);
                        }
                        else {
                            this.btnBuy.SetActive(true);
                        }

                        RectTransform rt = this.btnBuy.GetComponent<RectTransform>();
                        // -275 is the slot used when only one buy button shows; the gold branch
                        // below moves it if both end up visible.
                        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -275);
                    }

                    shopItem = UserData.instance.getShopItem(11, this.type, MoneyType.USE_GOLD, 1);
                    if (shopItem == null) {
                        this.btnBuyGold.SetActive(false);
                    }
                    else {
                        this.shopGoldID = shopItem.Id;

                        //check sale hay ko
                        MsgPromotionShopItemConst place1 = null;
                        MsgUserPromotionShop promoShop1 = null;
                        UserData.instance.PromoShopDict.TryGetValue(this.shopGoldID, out place1);
                        UserData.instance.PromoIDDict.TryGetValue(this.shopGoldID, out promoShop1);
                        RectTransform rt2 = this.txtPriceGold.GetComponent<RectTransform>();

                        if (place1 != null
                            && place1.MoneyType == MoneyType.USE_GOLD
                            && promoShop1 != null && promoShop1.TimeStart < UserData.getServerTimeLong() && UserData.getServerTimeLong() < promoShop1.TimeEnd) {
                            this.txtPriceGold.color = Color.red;
                            rt2.anchoredPosition = new Vector2(-100, 0);
                            this.txtPriceGoldSale.gameObject.SetActive(true);
                            this.transformPriceGold.gameObject.SetActive(true);
                            txtPriceGold.text = Utils.convertNumberToStringWithCommas(place1.DisplayPrice);
                            txtPriceGoldSale.text = Utils.convertNumberToStringWithCommas((place1.Price));
                            StartCoroutine(cheatUpdateStikeSizeContent(transformPriceGold, txtPriceGold));
                        }
                        else {
                            this.txtPriceGold.color = Color.white;
                            rt2.anchoredPosition = new Vector2(0, 0);
                            this.txtPriceGoldSale.gameObject.SetActive(false);
                            this.transformPriceGold.gameObject.SetActive(false);
                            txtPriceGold.text = Utils.convertNumberToStringWithCommas(shopItem.PriceGold);
                        }

                        if (shopItem.StatusLock) {
                            this.btnBuyGold.SetActive(false);
                        }
                        else {
                            this.btnBuyGold.SetActive(true);
                        }

                        RectTransform rt;
                        // With both buttons visible they sit 52 units either side of the
                        // single-button slot: diamond at -327 and gold at -223. With only gold
                        // visible, gold takes -275.
                        if(this.btnBuy.activeSelf) {
                            rt = this.btnBuy.GetComponent<RectTransform>();
                            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -327);

                            rt = this.btnBuyGold.GetComponent<RectTransform>();
                            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -223);
                        } else {
                            rt = this.btnBuyGold.GetComponent<RectTransform>();
                            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -275);
                        }
                    }
                }

                break;
            case 18://pet house:
                this.icon.gameObject.SetActive(true);
                this.anim.gameObject.SetActive(false);
                // Houses use a static sprite, so the Spine object is hidden and the sale widgets
                // are switched off; houses show no promotion price.
                ResourceManager.getSprite(18, this.type, ref this.icon);
                this.txtPriceSale.gameObject.SetActive(false);
                this.txtPriceGoldSale.gameObject.SetActive(false);
                this.transformPriceGold.gameObject.SetActive(false);
                this.transformPrice.gameObject.SetActive(false);

                // An owned house can fill one of three slots, checked in order 0, 1, 2; the first
                // slot holding this type shows its number (1 to 3) in the label. An owned house in
                // no slot gets the choose button instead.
                if (UserData.instance.isGotHouse(this.type)) {
                    if (UserData.instance.GetPetHouseID(0) == this.type) {
                        this.choosing.SetActive(true);
                        this.choosing.transform.Find("Text").GetComponent<Text>().text = ResourceManager.getTextWithPara("pethousechoose", "" + 1, Languages.Package.INGAME);
                    }
                    else if (UserData.instance.GetPetHouseID(1) == this.type) {
                        this.choosing.SetActive(true);
                        this.choosing.transform.Find("Text").GetComponent<Text>().text = ResourceManager.getTextWithPara("pethousechoose", "" + 2, Languages.Package.INGAME);
                    }
                    else if (UserData.instance.GetPetHouseID(2) == this.type) {
                        this.choosing.SetActive(true);
                        this.choosing.transform.Find("Text").GetComponent<Text>().text = ResourceManager.getTextWithPara("pethousechoose", "" + 3, Languages.Package.INGAME);
                    } else

                        this.btnChoose.gameObject.SetActive(true);
                }
                else {
                    // For houses the diamond buy button is shown with no StatusLock check, and
                    // only the diamond price is used.
                    this.btnBuy.SetActive(true);
                    MsgShopItem shopItem = UserData.instance.getShopItem(18, this.type, MoneyType.USE_DIAMOND, 1);
                    txtPrice.text = Utils.convertNumberToStringWithCommas(shopItem.PriceDiamond);
                    this.shopID = shopItem.Id;

                    RectTransform rt = this.btnBuy.GetComponent<RectTransform>();
                    rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -275);
                }
                break;
        }
    }

    /// <summary>
    /// Redraws only the owned, in-use and buy-button state after data changes. For category 11 it
    /// leaves the animation, price texts and button positions as init set them; for category 18 it
    /// also rewrites the diamond price and shopID.
    /// </summary>
    public void updateData() {
        this.hint.init(this.cat, this.type, 1, true);

        this.choosing.SetActive(false);
        this.btnChoose.gameObject.SetActive(false);
        this.btnBuy.SetActive(false);
        this.btnBuyGold.SetActive(false);
        switch (this.cat) {
            case 11://pet skins:
                if (UserData.instance.isGotDog(this.type)) {
                    if (UserData.instance.isUseThisDog(this.type)) {
                        this.choosing.SetActive(true);
                        this.choosing.transform.Find("Text").GetComponent<Text>().text = ResourceManager.getText("choosing", Languages.Package.INGAME);
                    }
                    else {
                        btnChoose.gameObject.SetActive(true);
                    }
                }
                else {
                    MsgShopItem shopItem = UserData.instance.getShopItem(11, this.type, MoneyType.USE_DIAMOND, 1);
                    if (shopItem == null) {
                        this.btnBuy.SetActive(false);
                    }
                    else {
                        if (shopItem.StatusLock) {
                            this.btnBuy.SetActive(false);
                        }
                        else {
                            this.btnBuy.SetActive(true);
                        }
                    }

                    shopItem = UserData.instance.getShopItem(11, this.type, MoneyType.USE_GOLD, 1);
                    if (shopItem == null) {
                        this.btnBuyGold.SetActive(false);
                    }
                    else {
                        if (shopItem.StatusLock) {
                            this.btnBuyGold.SetActive(false);
                        }
                        else {
                            this.btnBuyGold.SetActive(true);
                        }
                    }
                }

                break;
            case 18://pet house:
                this.txtPriceSale.gameObject.SetActive(false);
                this.txtPriceGoldSale.gameObject.SetActive(false);
                this.transformPriceGold.gameObject.SetActive(false);
                this.transformPrice.gameObject.SetActive(false);

                if (UserData.instance.isGotHouse(this.type)) {
                    if (UserData.instance.GetPetHouseID(0) == this.type) {
                        this.choosing.SetActive(true);
                        this.choosing.transform.Find("Text").GetComponent<Text>().text = ResourceManager.getTextWithPara("pethousechoose", "" + 1, Languages.Package.INGAME);
                    }
                    else if (UserData.instance.GetPetHouseID(1) == this.type) {
                        this.choosing.SetActive(true);
                        this.choosing.transform.Find("Text").GetComponent<Text>().text = ResourceManager.getTextWithPara("pethousechoose", "" + 2, Languages.Package.INGAME);
                    }
                    else if (UserData.instance.GetPetHouseID(2) == this.type) {
                        this.choosing.SetActive(true);
                        this.choosing.transform.Find("Text").GetComponent<Text>().text = ResourceManager.getTextWithPara("pethousechoose", "" + 3, Languages.Package.INGAME);
                    } else
                        this.btnChoose.gameObject.SetActive(true);
                }
                else {
                    this.btnBuy.SetActive(true);
                    MsgShopItem shopItem = UserData.instance.getShopItem(18, this.type, MoneyType.USE_DIAMOND, 1);
                    txtPrice.text = Utils.convertNumberToStringWithCommas(shopItem.PriceDiamond);
                    this.shopID = shopItem.Id;
                }
                break;
        }
    }

    /// <summary>
    /// Waits 0.1 seconds, then sets a to the text's preferred width plus 40, with a height of 16.
    /// </summary>
    private IEnumerator cheatUpdateStikeSizeContent(RectTransform a, Text b) {
        yield return new WaitForSeconds(0.1f);
        a.sizeDelta = new Vector2(b.preferredWidth + 40, 16);
    }

    void OnEnable() {

    }
    /// <summary>
    /// Sets the flag only when a category has been stored; later calls change nothing.
    /// </summary>
    void init() {
        if (cat > 0 && !isInit) {
            isInit = true;
        }
    }
    /// <summary>
    /// Starts one of two idle clips at random with looping off, and passes itself as the callback.
    /// Each time the callback runs, another randomly chosen idle starts, so the idle keeps going.
    /// </summary>
    void playIdle() {
        if (Random.Range(0, 2) == 0) {
            anim.state.SetAnimation(0, "act_idle", false, new Callback(playIdle));
        }
        else {
            anim.state.SetAnimation(0, "act_idle2", false, new Callback(playIdle));
        }
    }
    /// <summary>
    /// What this does depends on the current room type. In room 0 both pets and houses can be
    /// applied; in rooms 1 and 2 only houses are handled, each with its own BGObjectsHandler
    /// method. Any other room type does nothing. After a change, the choose button is hidden and
    /// the pet house view is asked to refresh.
    /// </summary>
    public void onClickChange() {
        if (PetRoomController.s_currentRoomType == 0) {
            if (this.cat == 11) { //pet skin
                Debug.Log("CCCCCCCCCCCCCC");
                BGObjectsHandler.instance.refreshDogStatus(this.type);
                this.btnChoose.gameObject.SetActive(false);
                Global.doghouseControl.UpdatePetHouse();
                Global.sound.play(enumSound.SFX_Dog);
            }
            else if (this.cat == 18) { //pet house
                BGObjectsHandler.instance.changeHouse(this.type);
                this.btnChoose.gameObject.SetActive(false);
                Global.doghouseControl.UpdatePetHouse();
            }
        }
        else if (PetRoomController.s_currentRoomType == 1) {
            if (this.cat == 18) { //pet house
                BGObjectsHandler.instance.changeCatHouse(this.type);
                this.btnChoose.gameObject.SetActive(false);
                Global.doghouseControl.UpdatePetHouse();
            }
        }
        else if (PetRoomController.s_currentRoomType == 2) {
            if (this.cat == 18) { //pet house
                BGObjectsHandler.instance.changePenguinHouse(this.type);
                this.btnChoose.gameObject.SetActive(false);
                Global.doghouseControl.UpdatePetHouse();
            }
        }
    }

    /// <summary>
    /// Looks up the diamond shop item again from cat and type rather than using shopID. If the same
    /// promotion test as init passes, the promotion Price (cast to int) is the amount checked. For
    /// example, PriceDiamond 50 with an active promotion Price of 30 checks for 30 diamonds.
    /// Without enough diamonds only a sound plays and no request is sent.
    /// </summary>
    public void onClickBuy() {
        Farm.MsgShopItem item = UserData.instance.getShopItem(this.cat, this.type, MoneyType.USE_DIAMOND, 1);
        Farm.MsgPromotionShopItemConst place1 = null;
        Farm.MsgUserPromotionShop promoShop1 = null;
        UserData.instance.PromoShopDict.TryGetValue(item.Id, out place1);
        UserData.instance.PromoIDDict.TryGetValue(item.Id, out promoShop1);
        int priceE = 0;
        if (place1 != null
            && place1.MoneyType == MoneyType.USE_DIAMOND
            && promoShop1 != null && promoShop1.TimeStart < UserData.getServerTimeLong() && UserData.getServerTimeLong() < promoShop1.TimeEnd) {
            priceE = (int)place1.Price;
        }
        else {
            priceE = item.PriceDiamond;
        }

        if (UserData.instance.isEnoughDiamond(priceE)) {
            UserData.instance.send_ShopBuy(item.Id, 1, MoneyType.USE_DIAMOND);
        } else {
            Global.sound.play_popup_close();
        }
    }
    /// <summary>
    /// The gold version of onClickBuy: it uses the gold shop item and a USE_GOLD promotion, and
    /// falls back to PriceGold cast to int.
    /// </summary>
    public void onClickBuyGold() {
        Farm.MsgShopItem item = UserData.instance.getShopItem(this.cat, this.type, MoneyType.USE_GOLD, 1);
        Farm.MsgPromotionShopItemConst place1 = null;
        Farm.MsgUserPromotionShop promoShop1 = null;
        UserData.instance.PromoShopDict.TryGetValue(item.Id, out place1);
        UserData.instance.PromoIDDict.TryGetValue(item.Id, out promoShop1);
        int priceE = 0;
        if (place1 != null
            && place1.MoneyType == MoneyType.USE_GOLD
            && promoShop1 != null && promoShop1.TimeStart < UserData.getServerTimeLong() && UserData.getServerTimeLong() < promoShop1.TimeEnd) {
            priceE = (int)place1.Price;
        }
        else {
            priceE = (int)item.PriceGold;
        }

        if (UserData.instance.isEnoughGold(priceE)) {
            UserData.instance.send_ShopBuy(item.Id, 1, MoneyType.USE_GOLD);
        }
        else {
            Global.sound.play_popup_close();
        }
    }

    /// <summary>
    /// Runs once a purchase has been confirmed. It shows a negative spending amount of the paid
    /// currency, starting from the button for that currency, then switches the entry to its owned
    /// state by showing choose and hiding both buy buttons.
    /// </summary>
    public void callBackFromBuy(int shopID, int spendMoney, MoneyType moneyType) {
        playEffect();
        Global.sound.play(enumSound.SFX_levelup);
        MsgShopItem shopItem = UserData.instance.getShopItem(shopID);
        Global.SpamItem.SpamResource(moneyType, (moneyType == MoneyType.USE_DIAMOND)? -spendMoney : -spendMoney, (moneyType == MoneyType.USE_DIAMOND) ? this.btnBuy.transform.position : this.btnBuyGold.transform.position);
        this.btnChoose.gameObject.SetActive(true);
        this.btnBuy.gameObject.SetActive(false);
        this.btnBuyGold.SetActive(false);
    }

    /// <summary>
    /// Parenting with worldPositionStays false and then zeroing localPosition places the effect at
    /// the container's origin, in the container's space.
    /// </summary>
    public void playEffect() {
        GameObject effect = Instantiate(this.effectbuy, this.containerEffectBuy.transform.position, this.containerEffectBuy.transform.rotation) as GameObject;
        effect.transform.SetParent(this.containerEffectBuy.transform, false);
        effect.transform.localPosition = Vector3.zero;
    }
}
