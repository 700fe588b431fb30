/*
 * Controls one row of the bird shop. init loads the bird's animation, its price, egg sprites, grow
 * and egg times and reward range for one bird type. Refresh picks one of three states: a level
 * requirement, a buy button, or a status panel counting down until the owned bird expires. While
 * the status panel is visible, Update rewrites the countdown each frame and calls Refresh once it
 * reaches zero, which brings the buy button back.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;
using Spine;

public class BirdHouseShopItem : MonoBehaviour
{
    public GameObject btnBuy;

    public Text txtPrice;


    public SkeletonAnimation anim;

    public Text txtTimeGrow;
    public Text txtTimeEgg;
    public Text txtEggReward;
    public Image imgEgg1;
    public Image imgEgg2;

    public GameObject status;
    public Text txtStatus;
    public Text txtRemaining;
    public Text txtLevelRequired;

    public BirdHouseHintControl btnHint;

    private int cat;
    private int type;

    /// <summary>
    /// Stays -1 until init finds a diamond shop entry for the type; BirdHouseControl matches
    /// purchase callbacks against it.
    /// </summary>
    [HideInInspector]
    public int shopID = -1;

    private bool isInit;
    /// <summary>
    /// Seconds left before the owned bird expires; 0 when the user has no bird of this type.
    /// </summary>
    private int timeRemain;
    private int curDay;
    MsgBird birdinfo;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (status.activeInHierarchy == true && birdinfo!=null)
        {

            timeRemain = UserData.getRemainTime((int)birdinfo.ExpireTime);
            if (timeRemain > 0)
            {
                txtRemaining.text = ResourceManager.getTextWithPara("birdshop_info_remain", Utils.ConvertSecondToString(timeRemain, TIME_FORMAT.DAY_HOUR_THEN_MORE_DETAILS), Languages.Package.INGAME);
            }
            else
            {
                Refresh();
            }

        }
    }

    /// <summary>
    /// If there is no diamond shop entry for the type, the buy button is hidden and Refresh is not
    /// called, so the level and status views keep their earlier state.
    /// </summary>
    public void init(int cat_, int type_)
    {
        cat = cat_;
        type = type_;
        anim.gameObject.SetActive(true);
        ResourceManager.getAnim("bird_" + type, anim);
        anim.state.SetAnimation(0, "1_idle", true);
        MsgShopItem itemShop = UserData.instance.getShopItem (cat, type, Farm.MoneyType.USE_DIAMOND, 1);
        if (itemShop != null)
        {
            txtPrice.text = itemShop.PriceDiamond + "";
            btnBuy.SetActive(true);
            shopID = itemShop.Id;
            Refresh();

        }
        else
        {
            btnBuy.SetActive(false);

        }
        // Both egg images use the same sprite key.
        ResourceManager.getSprite("egg_" + type.ToString().ToLower(), ref imgEgg1,false,1,true);
        ResourceManager.getSprite("egg_" + type.ToString().ToLower(), ref imgEgg2, false, 1, true);
       // birdconst and btn are used without null checks, so the type must have both a bird
       // constant and a gift constant.
       MsgBirdsConst birdconst= UserData.instance.GetBirdConst(type);
        MsgBirdGift btn =UserData.instance.GetBirdgiftConst(type);
        txtTimeGrow.text = ResourceManager.getTextWithPara("birdshop_info_grow", "" + Utils.Bird_ConvertSecondToString((int)birdconst.LifeTime), Languages.Package.INGAME);
        txtTimeEgg.text = ResourceManager.getTextWithPara("birdshop_info_egg", "" + Utils.Bird_ConvertSecondToString(birdconst.SpawningTime), Languages.Package.INGAME);
        txtEggReward.text =ResourceManager.getTextWithPara("birdshop_info_reward","" +btn.DiamondMin+"-"+btn.DiamondMax, Languages.Package.INGAME);
     

        btnHint.initBirdGift(btn);
        
    }

    public void onClickBuy()
    {
        MsgShopItem itemShop = UserData.instance.getShopItem(cat, type, Farm.MoneyType.USE_DIAMOND, 1);
        int spendMoney = 0;

        spendMoney = itemShop.PriceDiamond;
        // Only the diamond balance is checked here; when it is too low, a close sound plays and no
        // request is sent.
        if (UserData.instance.isEnoughDiamond(spendMoney))
        {
            UserData.instance.send_ShopBuy(itemShop.Id, 1, Farm.MoneyType.USE_DIAMOND, 0, 0);
        }
        else
        {
            Global.sound.play_popup_close();
        }

    }

    /// <summary>
    /// The level check comes first: below RequireLevel, both buy and status are hidden and the
    /// required level is shown. Otherwise an owned bird with time left shows status instead of buy;
    /// for example, 3600 seconds left shows the status panel, while 0 or less shows the buy button.
    /// </summary>
    public void Refresh()
    {
        MsgShopItem item = UserData.instance.getShopItem(cat, type, Farm.MoneyType.USE_DIAMOND, 1);
        if (UserData.instance.level < item.RequireLevel)
        {
            btnBuy.SetActive(false);
            status.SetActive(false);

            txtLevelRequired.gameObject.SetActive(true);
            txtLevelRequired.text = ResourceManager.getTextWithPara("required_level", item.RequireLevel.ToString(), Languages.Package.INGAME);

        }
        else
        {
            txtLevelRequired.gameObject.SetActive(false);
            timeRemain = 0;
            birdinfo = UserData.instance.GetUserBird(type);
            if (birdinfo != null)
            {
                timeRemain = UserData.getRemainTime((int)birdinfo.ExpireTime);
            }
            if (timeRemain > 0)
            {
                btnBuy.SetActive(false);
                status.SetActive(true);
            }
            else
            {
                btnBuy.SetActive(true);
                status.SetActive(false);
            }
            txtRemaining.text = ResourceManager.getTextWithPara("birdshop_info_remain", Utils.ConvertSecondToString(timeRemain, TIME_FORMAT.DAY_HOUR_THEN_MORE_DETAILS),  Languages.Package.INGAME);
        }
    }

    /// <summary>
    /// Passes the spent amount negated, so 50 diamonds are passed as -50, together with the buy
    /// button's position.
    /// </summary>
    public void callBackFromBuy(int shopID, int spendMoney, MoneyType moneyType)
    {
        MsgShopItem item = UserData.instance.getShopItem(shopID);
        Global.SpamItem.SpamResource(moneyType, -spendMoney, btnBuy.transform.position);
    }
}
