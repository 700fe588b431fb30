/*
 * Drives the farm scene's on-screen HUD. It shows, hides and moves the main buttons depending on
 * whether the player is in their own garden, a friend's garden or the pet house, and sends button
 * clicks to the panels they open. Each frame, Update keeps the level-gated buttons, the pot-change
 * countdown, the promotion and lucky-draw timers and the side menu's height in step with UserData,
 * while the TweenPosition fields slide button groups in and out. A separate fly-back sequence
 * (MoveBtnFromCenter, then StartMoveBtnToOriginPos, then DoneMoveBtnToOriginPos) animates one
 * button from the screen centre to the position captured in Start, and click handlers ignore input
 * while it runs. Static members count open popups and record the lock state set by
 * SetButtonsInteract.
 */
using System;
using UnityEngine;
using Farm;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class InterfaceHandler : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key where 1 means the fanpage button was clicked; Start, LoadInterface and
    /// onClickFanpage read or write it to decide whether btnFanpage stays hidden.
    /// </summary>
    public const string FANPAGE_CLICK_KEY = "fanpage_click";
    /// <summary>
    /// PlayerPrefs key holding the day-of-month that fixButtonBonusDiamon last stored; a later call
    /// that finds the same day adds the bonus-diamond button to the HUD menu list.
    /// </summary>
    public const string SHOW_BONUSDIAMON = "show_bonus_diamon";
    /// <summary>
    /// Name given to the instantiated event icon in AddEventIcon; CanBeOutSide compares icon names
    /// against this same string, so the two uses must stay equal.
    /// </summary>
    private const string EVENT_ICON_GAMEOBJECT_NAME = "EventIcon";

    public Text TextClockPromotion;
    public Text TextChangePotClock;
    public Text TextOnBtnDailyReward;
    public Text TextClockShop;

    public GameObject SellOffShop;
    public GameObject BtnHome;
    public GameObject BtnStock;
    public GameObject BtnShop;
    public Image imageBtnShop;
    public GameObject BtnSetting;
    public GameObject BtnHelpNew;
    public GameObject BtnFriend;
    public GameObject BtnTrophy;
    public GameObject BtnQuest;
    public GridLayoutGroup scriptLayout;
    public GameObject BtnDailyReward;
    public GameObject btnNotifyQuestNewQuest;
    public GameObject btnNotifyQuestComplete;
    public GameObject btnEffect;
    public GameObject btnSearchFriend;
    public GameObject btnChangePot;
    public GameObject btnEventCollect;
    public GameObject btnBonusHandler;
    public GameObject btnPromotion;
    public GameObject btnEventHaiLoc;
    public GameObject btnEventHaiLocOutside;

    public GameObject btnItemInvite;
    public GameObject btnItemInviteOutside;
    public GameObject btnOrder;
    public GameObject btnOrderComplete;
    public GameObject btnHudMenu;
    public GameObject HudMenu;
    public GameObject btnFanpage;
    public GameObject btnEffectHudMenu;// hud menu effect
    public GameObject btnGiftBox;
    public GameObject btnMailBox;
    public GameObject btnBonusDiamon;
    public GameObject btnBonusDiamondOutside;
    public GameObject btnMinimap;
    public GameObject btnMinimapNotify;
    public GameObject objShelf;

	public GameObject tutoArrowShopBtn;
	public GameObject tutoArrowOrderBtn;
	public GameObject tutoArrowQuestBtn;
	public GameObject tutoArrowStrangerFriendBtn;
	public GameObject tutoArrowFriendBtn;
	public GameObject tutoArrowMenuBtn;
	public GameObject tutoArrowTrophyBtn;
	public GameObject tutoArrowChestBtn;
	public Text tutoArrowMenuTxt;

    public GameObject eventDailyBonusBtn;
    public SkeletonAnimation eventBonusAnim;
    public SkeletonAnimation eventBonusGiftAnim;

    /// <summary>
    /// Event icons instantiated by AddEventIcon; each call destroys and rebuilds them, so entries
    /// are only valid until the next AddEventIcon call.
    /// </summary>
    public List<GameObject> lstIconEvent = new List<GameObject>();
    /// <summary>
    /// Buttons of the event icons, kept so SetButtonsInteract can lock or unlock them together with
    /// interfaceButtons.
    /// </summary>
    public List<UnityEngine.UI.Button> lstButtonEvent = new List<UnityEngine.UI.Button>();

    /// <summary>
    /// Buttons grouped under the HUD menu; Start replaces any inspector value with a new list, and
    /// InitHudmenu fills it in a fixed order that fixButtonBonusDiamon's Insert at index 5 relies
    /// on.
    /// </summary>
    public List<GameObject> lstBtnHudMenu;
	public RectTransform leftGridContainer;

    public TweenPosition tShop;
    public TweenPosition tFriend;
    public TweenPosition tQuest;
    public TweenPosition tBtnEffect;
    public TweenPosition tShelf;
    public TweenPosition tGiftBox;
    public TweenPosition tDogHouse;
    public TweenPosition tMailBox;
    public TweenPosition tEventCollect;
    public TweenPosition tPromotion;
    public TweenPosition tBonusHandler;
    public TweenPosition tOrderHandler;
    public TweenPosition tpHudMenu;
    public TweenPosition tpArrowHudMenu;

    public RectTransform containerMenuItem;

    public ItemHintController gardenPotHintController;
    /// <summary>
    /// Number of active children of containerMenuItem at the last resize; Update resizes the
    /// container only when the current count differs from it.
    /// </summary>
    int lastChildCount = 0;
    /// <summary>
    /// Used only as a counter of open popups: ShowAPopup adds an entry, HideAPopup removes one, and
    /// IsShowingAnyPopUp checks for a non-zero count; the bool values themselves are never read.
    /// </summary>
    public static Queue<bool> s_havePopUp = new Queue<bool>();
    /// <summary>
    /// When true, LoadInterface keeps the daily quest button hidden, even in the player's own
    /// garden.
    /// </summary>
    public static bool s_isCompleteAllDailyQuest = false;

    /// <summary>
    /// Static and shared by every instance; false from MoveBtnFromCenter until
    /// DoneMoveBtnToOriginPos finishes, and read through IsTweenStop.
    /// </summary>
    private static bool isMoveCenterAnimDone = true;

    /// <summary>
    /// Time.realtimeSinceStartup value at which the pot-change countdown ends; 0 when no countdown
    /// has been started.
    /// </summary>
    float TimeEndChangePot = 0.0f;
    /// <summary>
    /// Holds the last sampled Time.realtimeSinceStartup, not a remaining time; a value of 0 keeps
    /// Update's countdown branch from running.
    /// </summary>
    float curTimeLeftChangePot = 0.0f;
    /// <summary>
    /// Whole-second part of the last sample, so the clock text is rebuilt once per second instead
    /// of every frame.
    /// </summary>
    int curTimeLeftChangePot_int = 0;

    /// <summary>
    /// Seconds left on the pot-change countdown as last written to TextChangePotClock; public so
    /// other code can read it.
    /// </summary>
    [HideInInspector]
    public int remainTimeChangePot;

    /// <summary>
    /// True while SetButtonsInteract has made the HUD buttons non-interactable.
    /// </summary>
    public static bool s_isStateLock = false;

    /// <summary>
    /// World positions of the HUD buttons, recorded once in Start; the fly-back animation and the
    /// Get...BtnPos methods use them as targets.
    /// </summary>
    Vector3 tStockOriginPos;
    Vector3 tShopOriginPos;
    Vector3 tSettingOriginPos;
    Vector3 tHelpNewOriginPos;
    Vector3 tFriendOriginPos;
    Vector3 tTrophyOriginPos;
    Vector3 tQuestOriginPos;
    Vector3 tShelfOriginPos;
    Vector3 tDailyRewardOriginPos;
    Vector3 tSearchFriendOriginPos;
    Vector3 tDogHouseOriginPos;
    Vector3 tGiftBoxOriginPos;
    Vector3 tMailBoxOriginPos;
    Vector3 tEventCollectPos;
    Vector3 tPromotionPos;
    Vector3 tItemInvitePos;
    Vector3 tBonusHandlerPos;
    Vector3 tOrderHandlerPos;
    Vector3 tHudMenuPos;

    public Transform transDogHouseOriginPos;
    public Transform transGiftBoxOriginPos;
    public Transform transMailBoxOriginPos;
    public GameObject pfEventIcon;
    public Image ImagePromotion;
    public Image ImageItemInvite;
    private Vector2 baseTrophyPosFrom;
    private Vector2 baseTrophyPosTo;
    private Vector2 baseDailyQuestPos;
    /// <summary>
    /// When true, checkVisiblePromotionShop keeps the sale badge off whatever the timer says;
    /// changeImageShop sets it for the dog shop image and clears it for the flower one.
    /// </summary>
    private bool hideSaleOff;

    public GameObject shopBGImage;
    public Text currentGarden;
    public ShopHandler shopScript;
    public BonusDiamonController eventBonusDiamonScript;
    public StorageController stockScript;
    public UITrophyControl trophyScript;
    public SettingHandler setttingScript;
    public DailyQuestManager questScript;
    public FriendListPanel friendListScript;
    public DailyRewardControl dailyRewardScript;
    public HelpNewControler helpNewScript;
    /// <summary>
    /// Tween used by the fly-back in progress; its from/to are overwritten during the animation and
    /// restored from backupFromPos and backupToPos.
    /// </summary>
    TweenPosition currentTween = null;
    /// <summary>
    /// Callback for the fly-back in progress; DoneMoveBtnToOriginPos calls it once and then clears
    /// it.
    /// </summary>
    CallbackNonParam moveBtnToOriginCallback;
    Vector3 backupFromPos;
    Vector3 backupToPos;
    public GameObject hideShelfBtn;

    /// <summary>
    /// End of the promotion as server time, 0 meaning no promotion; curTimePromotion holds the last
    /// remaining time written to TextClockPromotion.
    /// </summary>
    private long timeEndPromotion = 0;
    private long curTimePromotion = 0;
    private int curPromotion = 0;

    /// <summary>
    /// Category and type whose promotion icon was last loaded; the starting value of -1 makes the
    /// first loadPromotionIcon call always load a sprite.
    /// </summary>
    private int curPromotionItemCat = -1;
    private int curPromotionItemType = -1;
    /// <summary>
    /// End of the shop sale as server time, 0 meaning none; curTimeShop holds the last remaining
    /// time written to TextClockShop.
    /// </summary>
    private long timeEndShop = 0;
    private long curTimeShop = 0;

    /// <summary>
    /// Set by ActiveEventDailyBonusIcon, so LoadInterface and LoadInterfaceDogFeed know to restore
    /// or hide eventDailyBonusBtn when the layout changes.
    /// </summary>
    public bool isEventDailyBonusShow = false;
    public bool isHudMenuShow = false;
    private Vector3 pmenuBtnPos1;
    private Vector3 pmenuBtnPos2;
    private Vector3 pmenuBtnPos3;
    /// <summary>
    /// Record which of the Shop, Friend and Fanpage buttons HideButtonWhenshowHudmenu hid, so that
    /// HideHudMenu reactivates only those.
    /// </summary>
    private bool needbtnShop = false;
    private bool needbtnFriend = false;
    private bool needbtnFanpage = false;

    /// <summary>
    /// Ordered to match the Buttons enum: element 0 belongs to Buttons.Shop (value 1), element 1 to
    /// Friend, and so on; Buttons.None has no element.
    /// </summary>
    public Button[] interfaceButtons;

    /// <summary>
    /// Registers this handler in Global during Awake, before any Start method runs, and initialises
    /// the trophy panel before it can be shown.
    /// </summary>
    void Awake()
    {
        Global.interfaceHandler = this;
        trophyScript.init();
    }

    // Use this for initialization
    void Start()
    {
        baseDailyQuestPos = this.tQuest.from;

        lstBtnHudMenu = new List<GameObject>();

        btnBonusDiamon.SetActive(false);
        btnBonusDiamondOutside.SetActive(false);

        // Positions are copied while every tween still sits at its start, so
        // StartMoveBtnToOriginPos later flies each button back to where it was laid out in the
        // scene.
        tStockOriginPos = new Vector3(BtnStock.transform.position.x, BtnStock.transform.position.y, BtnStock.transform.position.z);
        tShopOriginPos = new Vector3(BtnShop.transform.position.x, BtnShop.transform.position.y, BtnShop.transform.position.z);
        tSettingOriginPos = new Vector3(BtnSetting.transform.position.x, BtnSetting.transform.position.y, BtnSetting.transform.position.z);
        tFriendOriginPos = new Vector3(BtnFriend.transform.position.x, BtnFriend.transform.position.y, BtnFriend.transform.position.z);
        tTrophyOriginPos = new Vector3(BtnTrophy.transform.position.x, BtnTrophy.transform.position.y, BtnTrophy.transform.position.z);
        tQuestOriginPos = new Vector3(BtnQuest.transform.position.x, BtnQuest.transform.position.y, BtnQuest.transform.position.z);
        tShelfOriginPos = new Vector3(tShelf.transform.position.x, tShelf.transform.position.y, tShelf.transform.position.z);
        tDailyRewardOriginPos = new Vector3(BtnDailyReward.transform.position.x, BtnDailyReward.transform.position.y, BtnDailyReward.transform.position.z);
        tSearchFriendOriginPos = new Vector3(btnSearchFriend.transform.position.x, btnSearchFriend.transform.position.y, btnSearchFriend.transform.position.z);

        // The dog house, gift box and mail box targets come from separate marker transforms rather
        // than from the tweened objects themselves.
        tDogHouseOriginPos = new Vector3(transDogHouseOriginPos.position.x, transDogHouseOriginPos.position.y, transDogHouseOriginPos.position.z);
        tGiftBoxOriginPos = new Vector3(transGiftBoxOriginPos.position.x, transGiftBoxOriginPos.position.y, transGiftBoxOriginPos.position.z);
        tMailBoxOriginPos = new Vector3(transMailBoxOriginPos.position.x, transMailBoxOriginPos.position.y, transMailBoxOriginPos.position.z);

        tPromotionPos = new Vector3(btnPromotion.transform.position.x, btnPromotion.transform.position.y, btnPromotion.transform.position.z);
        tItemInvitePos = new Vector3(btnPromotion.transform.position.x, btnPromotion.transform.position.y, btnPromotion.transform.position.z);
        tBonusHandlerPos = new Vector3(btnBonusHandler.transform.position.x, btnBonusHandler.transform.position.y, btnBonusHandler.transform.position.z);
        tOrderHandlerPos = new Vector3(btnOrder.transform.position.x, btnOrder.transform.position.y, btnOrder.transform.position.z);
        // AddEventIcon also records the event-collect button's position and builds the event icon
        // under leftGridContainer, where CanBeOutSide later counts active children.
        AddEventIcon();

        // InitHudmenu must run after lstBtnHudMenu is recreated above, so its six entries sit at
        // indices 0 to 5.
        InitHudmenu();

        tutoArrowShopBtn.SetActive(false);
        tutoArrowOrderBtn.SetActive(false);
        tutoArrowQuestBtn.SetActive(false);
        tutoArrowStrangerFriendBtn.SetActive(false);
        tutoArrowFriendBtn.SetActive(false);
        tutoArrowMenuBtn.SetActive(false);
        tutoArrowTrophyBtn.SetActive(false);
        if (PlayerPrefs.GetInt(FANPAGE_CLICK_KEY) == 1)
        {
            btnFanpage.SetActive(false);
        }
        else
        {
            btnFanpage.SetActive(true);
        }
        if (UserData.instance.level >= 8 && UserData.instance.level <= 30)
        {
            Global.interfaceHandler.BtnHelpNew.SetActive(true);
        }
        BtnStock.SetActive(true);
        BtnShop.SetActive(true);
        BtnSetting.SetActive(true);
        BtnHelpNew.SetActive(true);
        BtnFriend.SetActive(true);
        BtnTrophy.SetActive(true);
        BtnQuest.SetActive(true);
        BtnDailyReward.SetActive(true);
        this.btnSearchFriend.SetActive(true); 
        btnOrder.SetActive(true);
        btnHudMenu.SetActive(true);
        btnGiftBox.SetActive(true);
        btnMailBox.SetActive(true);
        btnBonusHandler.SetActive(true);
        // Re-enables the MeshRenderer on the mail box and gift box tween objects when one is
        // present; objects without one are left unchanged.
        MeshRenderer rendererMailBox = tMailBox.gameObject.GetComponent<MeshRenderer>();
        if (rendererMailBox != null)
        {
            rendererMailBox.enabled = true;
        }
        rendererMailBox = tGiftBox.gameObject.GetComponent<MeshRenderer>();
        if (rendererMailBox != null)
        {
            rendererMailBox.enabled = true;
        }
		// Duration 0 snaps the tool shelf to its reverse (moved-in) position at once; outside the
		// pet house this also activates objShelf.
		MoveToolShelf(0f, true);

        // Writes the clicked flag and hides the button, so later LoadInterface calls read 1 and
        // also keep btnFanpage hidden.
        PlayerPrefs.SetInt(FANPAGE_CLICK_KEY, 1);
        btnFanpage.SetActive(false);
		BGObjectsHandler.instance.petHouse.enabled = true;
		BGObjectsHandler.instance.foolbowl.enabled = true;
		// MoveAllIn(0) snaps the shop, friend, quest, shelf and order tweens to their start
		// positions without animating.
		MoveAllIn(0f);
        Global.interfaceHandler.hideShelfBtn.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {
        // Marks the play scene as active for other code; the check avoids rewriting a flag that is
        // already true.
        if (!Global.isInPlayScene)
        {
            Global.isInPlayScene = true;
        }

        // The help button is shown only at levels 8 to 30 inclusive; the activeSelf checks avoid
        // calling SetActive every frame when nothing changed.
        if (UserData.instance.level >= 8 && UserData.instance.level <= 30)
        {
            if (!BtnHelpNew.activeSelf)
            {
                BtnHelpNew.SetActive(true);
            }
        }
        else
        {
            if (BtnHelpNew.activeSelf)
            {
                BtnHelpNew.SetActive(false);
            }
        }


        // The minimap notify dot shows while the user's nest list has at least one entry; a null
        // userNest or Nest counts as empty.
        if (UserData.instance.userNest != null && UserData.instance.userNest.Nest != null && UserData.instance.userNest.Nest.Count > 0)
        {
            if (!btnMinimapNotify.activeSelf)
            {
                btnMinimapNotify.SetActive(true);
            }

        }
        else
        {
            if (btnMinimapNotify.activeSelf)
            {
                btnMinimapNotify.SetActive(false);
            }
        }


        // The countdown runs while the stored sample is positive and below the end time. Example:
        // ShowChangePotClock(60) at realtime 100.4 sets the end to 160.4; at realtime 130.7 the
        // whole second becomes 130, so remainTimeChangePot = 160 - 130 = 30 and the label is
        // rebuilt.
        if (curTimeLeftChangePot > 0.0f && curTimeLeftChangePot < TimeEndChangePot)
        {
            curTimeLeftChangePot = Time.realtimeSinceStartup;
            if (curTimeLeftChangePot_int != (int)curTimeLeftChangePot)
            {
                curTimeLeftChangePot_int = (int)curTimeLeftChangePot;
                remainTimeChangePot = (int)TimeEndChangePot - curTimeLeftChangePot_int;
                TextChangePotClock.text = Utils.ConvertSecondToString(remainTimeChangePot, TIME_FORMAT.FULL);
            }


            // When the sample passes the end, the button is hidden and the sample reset to 0,
            // which stops this branch until ShowChangePotClock starts a new countdown.
            if (curTimeLeftChangePot > TimeEndChangePot)
            {
                if (btnChangePot.activeSelf)
                {
                    btnChangePot.SetActive(false);
                }

                curTimeLeftChangePot = 0.0f;
                
                UpdateHudmenu();
            }
            else
            {
                // While the countdown runs this reactivates the button every frame, so ShowHudMenu
                // hiding it lasts only until the next Update; UpdateHudmenu also replays an open
                // menu's tween each of these frames.
                if (!btnChangePot.activeSelf)
                {
                    btnChangePot.SetActive(true);
                }
                
                UpdateHudmenu();

            }

        }
        // These checks run every frame, so countdown labels and button visibility follow server
        // time without timers of their own.
        checkVisiblePromotion();
        checkVisiblePromotionShop();
        checkVisibleHaiLoc();
        // The menu button's glow is updated only while that button is shown, its tween is idle and
        // the menu is closed. The glow turns on when the pot-change button or the daily reward,
        // diamond bonus or trophy notify dot is active.
        if (btnHudMenu.activeInHierarchy && tpHudMenu.enabled==false && !this.isHudMenuShow)
        {

            if (btnChangePot.activeInHierarchy || UIManager.instance.notifyBtnDailyReward.activeInHierarchy || UIManager.instance.notifyBtnDiamonBonus.activeInHierarchy || Global.UImanager.notifyBtnTrophy.activeInHierarchy)
            {
                if (!btnEffectHudMenu.activeInHierarchy)
                {
                    btnEffectHudMenu.SetActive(true);
                }
            }
            else if (btnEffectHudMenu.activeInHierarchy)
            {

                btnEffectHudMenu.SetActive(false);

            }

        }

		// Counts the active menu items and remembers the first one. Example: 4 active children
		// with a cell height of 150 make the container 600 high.
		int childActiveCount = 0;
		GameObject lastActiveChild = null;
        foreach (RectTransform child in containerMenuItem.transform)
        {
            if (child.gameObject.activeSelf)
            {
                childActiveCount++;
				if (lastActiveChild == null)
				{
					lastActiveChild = child.gameObject;
				}
            }
        }
        if (childActiveCount != lastChildCount)
        {
            containerMenuItem.sizeDelta = new Vector2(containerMenuItem.sizeDelta.x, childActiveCount * containerMenuItem.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize.y);
			// The first active child is switched off and on again right after the height change,
			// which runs its disable and enable callbacks against the new size.
			if (lastActiveChild != null)
			{
				lastActiveChild.SetActive(false);
				lastActiveChild.SetActive(true);
			}
            // Storing the count keeps the resize from repeating until the number of active items
            // changes again.
            lastChildCount = childActiveCount;
        }
    }

    /// <summary>
    /// An extra HideAPopup when nothing is counted does nothing instead of throwing; each
    /// ShowAPopup still needs one matching HideAPopup, or the count stays above zero.
    /// </summary>
    public static void HideAPopup()
    {
        if (InterfaceHandler.s_havePopUp.Count > 0)
        {
            InterfaceHandler.s_havePopUp.Dequeue();
        }
    }

    public static void ShowAPopup()
    {
        InterfaceHandler.s_havePopUp.Enqueue(true);
    }

    /// <summary>
    /// Reports busy when any popup is counted or when the dialog handler's network layer or loading
    /// frame is active; if the handler or either of those objects is null, only the counter
    /// decides.
    /// </summary>
    public static bool IsShowingAnyPopUp()
    {
        if (InteractiveDialogHandler.instance == null || InteractiveDialogHandler.instance.networkLayer == null || InteractiveDialogHandler.instance.loadingFrameObj == null)
        {
            return InterfaceHandler.s_havePopUp.Count > 0;
        }

        return InterfaceHandler.s_havePopUp.Count > 0 || InteractiveDialogHandler.instance.networkLayer.activeSelf || InteractiveDialogHandler.instance.loadingFrameObj.activeSelf;
    }

    /// <summary>
    /// Shows the bonus-diamond button during the savings window (start &lt; server time &lt; end)
    /// for players at or above the required level, activating the outside copy or the in-menu copy
    /// as CanBeOutSide decides. The first call on a given day-of-month only stores that day. A
    /// later call that finds the same stored day inserts the button into the HUD menu list at index
    /// 5, sizes both copies to 200×200 and raises the diamond notify dot. Insert(5) needs at least
    /// five entries, which InitHudmenu provides.
    /// </summary>
    public void fixButtonBonusDiamon()
    {
        int curr = PlayerPrefs.GetInt(SHOW_BONUSDIAMON);
        int now = UserData.getTimeNow().Day;

        if (UserData.instance.savingPayInfo != null && UserData.instance.savingPayInfo.StartDate < UserData.getServerTimeLong() && UserData.getServerTimeLong() < UserData.instance.savingPayInfo.EndDate && UserData.instance.level >= UserData.instance.savingPayInfo.RequiredLevel)
        {
            if (CanBeOutSide(btnBonusDiamon.name))
            {
                if (!btnBonusDiamondOutside.activeSelf)
                {
                    btnBonusDiamondOutside.SetActive(true);
                }
            }
            else if (!btnBonusDiamon.activeSelf)
            {
                btnBonusDiamon.SetActive(true);
            }

            if (curr == now)
            {
                // The Contains check keeps repeated calls on the same day from inserting the
                // button twice.
                if (!lstBtnHudMenu.Contains(btnBonusDiamon))
                {
                    lstBtnHudMenu.Insert(5, btnBonusDiamon);
                    btnBonusDiamon.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
                    btnBonusDiamondOutside.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
                    Global.UImanager.setNotifyBtnDiamonBonus(true);
                }
            }
            else
            {
                PlayerPrefs.SetInt(SHOW_BONUSDIAMON, now);
            }
        }
    }

    /// <summary>
    /// Same window and level test as fixButtonBonusDiamon, but it only activates one copy of the
    /// button, without the day bookkeeping or the menu-list insert.
    /// </summary>
    public void showButtonBonusDiamon()
    {
        if (UserData.instance.savingPayInfo != null && UserData.instance.savingPayInfo.StartDate < UserData.getServerTimeLong() && UserData.getServerTimeLong() < UserData.instance.savingPayInfo.EndDate && UserData.instance.level >= UserData.instance.savingPayInfo.RequiredLevel)
        {
            if (CanBeOutSide(btnBonusDiamon.name))
            {
                if (!btnBonusDiamondOutside.activeSelf)
                {
                    btnBonusDiamondOutside.SetActive(true);
                }
            }
            else if (!btnBonusDiamon.activeSelf)
            {
                btnBonusDiamon.SetActive(true);
            }
        }
    }

    /* Load Interface and original positions */
    public void LoadInterface(ResponseFriendVisit response = null)
    {
        bool isFriend = UserData.s_isInFriendGarden;

        if (!UserData.s_isInPetHouse)
        {
            BtnHome.GetComponent<RectTransform>().localScale = Vector3.one;
            BtnHome.SetActive(isFriend);

            BtnShop.SetActive(!isFriend);
            BtnStock.SetActive(!isFriend);
            BtnSetting.SetActive(!isFriend);

            BtnTrophy.SetActive(!isFriend);

            // The quest button is put back at its captured position and its tween is disabled, so
            // a tween left running cannot move the button afterwards.
            BtnQuest.transform.position = tQuestOriginPos;
            BtnQuest.SetActive(!s_isCompleteAllDailyQuest && !isFriend);
            this.tQuest.enabled = false;
            BtnQuest.transform.position = tQuestOriginPos;
            BtnQuest.SetActive(!s_isCompleteAllDailyQuest && !isFriend);

            btnOrder.SetActive(!isFriend);
            BtnDailyReward.SetActive(!isFriend);

            Global.friendHudProperties.Reload(response);

            Global.hudProperties.Reload(isFriend);

            Global.shelfToolHandler.LoadItemPos();
            if (isFriend)
            {
                btnEventHaiLoc.SetActive(false);
                btnEventHaiLocOutside.SetActive(false);
                btnPromotion.SetActive(false);
                HideEventcollectIcon();
                btnItemInvite.SetActive(false);
                btnItemInviteOutside.SetActive(false);
            }
            else
            {
                checkVisiblePromotion();
                checkVisiblePromotionShop();
                UpdateShowEventIcon();
                checkInviteItemEvent();
            }

            // In a friend's garden the HUD menu is closed with force, so it snaps shut without the
            // 0.3 s animation.
            if (isFriend)
            {
                btnHudMenu.SetActive(false);
                HideHudMenu(true);
                HideAllTutorialArrow();
            }
            else
            {
                btnHudMenu.SetActive(true);
                UpdateHudmenu();
            }
			BGObjectsHandler.instance.petHouse.enabled = true;
			if (PlayerPrefs.GetInt(FANPAGE_CLICK_KEY) == 1)
			{
				btnFanpage.SetActive(false);
			}
			else
			{
				btnFanpage.SetActive(true);
			}

            // Only changes the event daily bonus button once ActiveEventDailyBonusIcon has run;
            // otherwise the button keeps its current state.
            if (isEventDailyBonusShow)
            {
                eventDailyBonusBtn.SetActive(!isFriend);
            }

            // fixButtonBonusDiamon may activate a bonus-diamond button; in a friend's garden both
            // copies are hidden again right after.
            fixButtonBonusDiamon();
            if (isFriend)
            {
                btnBonusDiamon.SetActive(false);
                btnBonusDiamondOutside.SetActive(false);
            }
        }



        // The minimap is hidden in a friend's garden and shown at home from level 4, with its
        // label refreshed; below level 4 its state is left as it was.
        if (isFriend)
        {
            btnMinimap.SetActive(false);
        }
        else
        {
            if (UserData.instance.level >= 4)
            {
                btnMinimap.SetActive(true);
                UpdateTextMinimap();
            }
        }
    }

    /// <summary>
    /// Switches the HUD to the pet-house layout. The home and friend buttons are shown. The
    /// garden-only buttons, event icons, tutorial arrows, HUD menu and tool shelf are hidden. The
    /// shop button gets the dog image, which also keeps the sale badge off through hideSaleOff.
    /// </summary>
    public void LoadInterfaceDogFeed()
    {
        this.btnFanpage.SetActive(false);
		visibleButtonDogFeed (true);
        BtnTrophy.SetActive(false);
        BtnQuest.SetActive(false);
        btnOrder.SetActive(false);
        BtnDailyReward.SetActive(false);
        btnPromotion.SetActive(false);
        btnEventHaiLocOutside.SetActive(false);
        btnEventHaiLoc.SetActive(false);
        btnItemInvite.SetActive(false);
        btnItemInviteOutside.SetActive(false);
        btnBonusDiamon.SetActive(false);
        btnBonusDiamondOutside.SetActive(false);
        changeImageShop(false);
        HideEventcollectIcon();
        HideAllTutorialArrow();
        Global.hudProperties.Reload(false, true);
        
        Global.shelfToolHandler.hide();

        btnHudMenu.SetActive(false);
        HideHudMenu(true);

        if (isEventDailyBonusShow)
        {
            eventDailyBonusBtn.SetActive(false);

        }

    }

    /// <summary>
    /// Loads the shop sprite into imageBtnShop by reference and sets hideSaleOff, so the sale badge
    /// can only appear with the flower image.
    /// </summary>
    public void changeImageShop(bool isFlower)
    {
        if(isFlower)
        {
            ResourceManager.getSprite("farm_hud_ipad3_shopflower", ref imageBtnShop, false, 1f, true);
            hideSaleOff = false;
        }
        else
        {
            ResourceManager.getSprite("farm_hud_ipad3_shopdog", ref imageBtnShop, false, 1f, true);
            hideSaleOff = true;
        }
    }
    /// <summary>
    /// Closes the friend list panel first, then shows or hides the home and friend buttons
    /// together.
    /// </summary>
    public void visibleButtonDogFeed(bool _b)
    {
		friendListScript.hide ();
        BtnHome.SetActive(_b);
        BtnFriend.SetActive(_b);
	}

    /* Move all interfaces in and out of the center screen */

    public void MoveAllOut(float duration = 0.3f)
    {
        // The duration is set before playing because it applies to the play that follows.
        // MoveAllOut plays the shop, friend, quest, shelf and order tweens forward, and MoveAllIn
        // plays the same five in reverse.
        tShop.duration = duration;
        tFriend.duration = duration;
        tQuest.duration = duration;
        tShelf.duration = duration;
        tOrderHandler.duration = duration;

        tShop.PlayForward();
        tFriend.PlayForward();
        tQuest.PlayForward();
        tShelf.PlayForward();
        tOrderHandler.PlayForward();

    }

    public void MoveAllIn(float duration = 0.3f)
    {
        tShop.duration = duration;
        tFriend.duration = duration;
        tQuest.duration = duration;
        tShelf.duration = duration;
        tOrderHandler.duration = duration;

        tShop.PlayReverse();
        tFriend.PlayReverse();
        tQuest.PlayReverse();
        tShelf.PlayReverse();
        tOrderHandler.PlayReverse();
    }

    // Single button call
    public void OnClickDailyReward()
    {
        // Each click handler returns early while the fly-back effect object is active, so no panel
        // opens during that animation. Most then close the HUD menu, the upgrade button and the
        // focus overlay before opening their own panel.
        if (this.tBtnEffect.gameObject.activeSelf)
        {
            return;
        }
        Global.interfaceHandler.HideHudMenu();
		if (Global.upBtnHandler.isShow)
		{
			Global.upBtnHandler.hideUpgradeBtn();
		}

		if (Global.focus.isShow)
		{
			Global.focus.hide();
		}

        dailyRewardScript.show();
    }

	public void OnClickOrder()
    {
        if (this.tBtnEffect.gameObject.activeSelf)
        {
            return;
        }
        if (Global.interfaceHandler != null)
        {
            Global.interfaceHandler.HideHudMenu();
        }
        if (Global.upBtnHandler.isShow)
        {
            Global.upBtnHandler.hideUpgradeBtn();
        }
        if (Global.focus.isShow)
        {
            Global.focus.hide();
        }

		// The tutorial arrow is cleared as soon as the player taps the button it points at.
		tutoArrowOrderBtn.SetActive(false);

		OrderManager.ShowStatic();
    }

    public void OnClickFriendList()
    {
		if (this.tBtnEffect.gameObject.activeSelf)
		{
			return;
		}



		if (Global.upBtnHandler.isShow)
		{
			Global.upBtnHandler.hideUpgradeBtn();
		}

		if (Global.focus.isShow)
		{
			Global.focus.hide();
		}
        if (Global.interfaceHandler != null)
        {
            Global.interfaceHandler.HideHudMenu();
        }

		tutoArrowFriendBtn.SetActive(false);

        // The friend list opens only when no fly-back animation is pending; IsTweenStop reads the
        // shared static flag.
        if (IsTweenStop())
        {
			friendListScript.show(true);
        }
    }

    public void OnClickQuest()
    {
        if (this.tBtnEffect.gameObject.activeSelf)
        {
            return;
        }


		if (Global.upBtnHandler.isShow)
		{
			Global.upBtnHandler.hideUpgradeBtn();
		}

		if (Global.focus.isShow)
		{
			Global.focus.hide();
		}
        if (Global.interfaceHandler != null)
        {
            Global.interfaceHandler.HideHudMenu();
        }
		tutoArrowQuestBtn.SetActive(false);
        questScript.Show();
    }

    public void OnClickSetting()
    {
		if (this.tBtnEffect.gameObject.activeSelf)
		{
			return;
		}


		if (Global.upBtnHandler.isShow)
		{
			Global.upBtnHandler.hideUpgradeBtn();
		}

		if (Global.focus.isShow)
		{
			Global.focus.hide();
		}
        Global.interfaceHandler.HideHudMenu();
        setttingScript.show();
    }

    public void OnClickBonusDiamon()
    {
        if (this.tBtnEffect.gameObject.activeSelf)
        {
            return;
        }

        if (Global.upBtnHandler.isShow)
        {
            Global.upBtnHandler.hideUpgradeBtn();
        }

        if (Global.focus.isShow)
        {
            Global.focus.hide();
        }

        Global.interfaceHandler.HideHudMenu();
        eventBonusDiamonScript.show();
    }

    public void OnClickBtnHaiLoc()
    {
        if (this.tBtnEffect.gameObject.activeSelf)
        {
            return;
        }
        
		if (Global.upBtnHandler.isShow)
		{
			Global.upBtnHandler.hideUpgradeBtn();
		}

		if (Global.focus.isShow)
		{
			Global.focus.hide();
		}
        if (Global.interfaceHandler != null)
        {
            Global.interfaceHandler.HideHudMenu();
        }
        HaiLocHandler.instance.Show();
    }

    public void OnClickTrophy()
    {
		if (this.tBtnEffect.gameObject.activeSelf)
		{
			return;
		}


		if (Global.upBtnHandler.isShow)
		{
			Global.upBtnHandler.hideUpgradeBtn();
		}

		if (Global.focus.isShow)
		{
			Global.focus.hide();
		}
        if (Global.interfaceHandler != null)
        {
            Global.interfaceHandler.HideHudMenu();
        }
        // The trophy panel is shown only if UITrophyControl's static flag says it is not already
        // open.
        if (!UITrophyControl.isShow)
        {
            trophyScript.show();
        }
		tutoArrowTrophyBtn.SetActive(false);
    }

    public void OnClickShop()
    {
		if (this.tBtnEffect.gameObject.activeSelf)
		{
			return;
		}


		if (Global.upBtnHandler.isShow)
		{
			Global.upBtnHandler.hideUpgradeBtn();
		}

		if (Global.focus.isShow)
		{
			Global.focus.hide();
		}
        if (Global.interfaceHandler != null)
        {
            Global.interfaceHandler.HideHudMenu();
        }
		// The same button opens the dog house panel in the pet house and the normal shop
		// everywhere else.
		if (UserData.s_isInPetHouse)
		{
			Global.doghouseControl.show();
		}
		else
		{
			Global.interfaceHandler.tutoArrowShopBtn.SetActive(false);
			shopScript.show();
		}
    }

    public void OnClickHelpNew()
    {
        if (this.tBtnEffect.gameObject.activeSelf)
        {
            return;
        }


        if (Global.upBtnHandler.isShow)
        {
            Global.upBtnHandler.hideUpgradeBtn();
        }

        if (Global.focus.isShow)
        {
            Global.focus.hide();
        }
        Global.interfaceHandler.HideHudMenu();
        helpNewScript.show();
    }

    public void OnClickStock()
    {
		if (this.tBtnEffect.gameObject.activeSelf)
		{
			return;
		}


		if (Global.upBtnHandler.isShow)
		{
			Global.upBtnHandler.hideUpgradeBtn();
		}

		if (Global.focus.isShow)
		{
			Global.focus.hide();
		}
        Global.interfaceHandler.HideHudMenu();
        stockScript.show();
    }

    /* Move buttons from Center And Back*/

    public static bool IsTweenStop()
    {
        return isMoveCenterAnimDone;
    }

    /// <summary>
    /// Starts the fly-back. The object is made visible through its SpriteRenderer, else its
    /// MeshRenderer, else by activating it. It and the effect object are then placed at the world
    /// origin, and StartMoveBtnToOriginPos runs one second later. If an earlier fly-back's tween is
    /// still stored, its saved from/to are restored first so it is not left with the temporary
    /// path.
    /// </summary>
    public void MoveBtnFromCenter( TweenPosition aTweenPos, CallbackNonParam cb = null)
    {
        // Cleared here and set again only in DoneMoveBtnToOriginPos, about 3.1 s later (1 s delay
        // + 2 s tween + 0.1 s margin).
        isMoveCenterAnimDone = false;

        SpriteRenderer rendererInventory = aTweenPos.gameObject.GetComponent<SpriteRenderer>();
        if (rendererInventory != null)
        {
            rendererInventory.enabled = true;
        }
        else
        {
            MeshRenderer meshRenderer = aTweenPos.gameObject.GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                meshRenderer.enabled = true;
            }
            else
            {
                aTweenPos.gameObject.SetActive(true);
            }
        }

        aTweenPos.gameObject.transform.position = Vector3.zero;
        this.tBtnEffect.gameObject.transform.position = Vector3.zero;
        this.tBtnEffect.gameObject.SetActive(true);

        if (currentTween != null)
        {
            currentTween.from = this.backupFromPos;
            currentTween.to = this.backupToPos;
        }

        currentTween = aTweenPos;

        moveBtnToOriginCallback = cb;

        // Invoke finds the method by its name string, so renaming StartMoveBtnToOriginPos would
        // leave this call without a target.
        Invoke("StartMoveBtnToOriginPos", 1.0f);

    }

    /// <summary>
    /// Saves the tween's normal from/to, then replays it in world space over 2 s from the origin to
    /// the captured position chosen by the object's name. A name not in the list keeps the tween's
    /// current to value. The effect object copies the same path and duration so it travels with the
    /// button, and DoneMoveBtnToOriginPos is scheduled 0.1 s after the tween should end.
    /// </summary>
    void StartMoveBtnToOriginPos()
    {
        backupFromPos = currentTween.from;
        backupToPos = currentTween.to;

        currentTween.duration = 2f;
        currentTween.from = Vector3.zero;
        currentTween.isRectTransfrom = false;
        currentTween.worldSpace = true;
        currentTween.ResetToBeginning();

        // Names must match the scene objects exactly; for example, an object named "ButtonShop"
        // flies to tShopOriginPos captured in Start.
        if ((this.currentTween).gameObject.name == "ButtonShop")
        {
            currentTween.to = tShopOriginPos;
        }
        else if ((this.currentTween).gameObject.name == "ButtonInventory")
        {
            currentTween.to = tStockOriginPos;
        }
        else if ((this.currentTween).gameObject.name == "ButtonSetting")
        {
            currentTween.to = tSettingOriginPos;
        }
        else if ((this.currentTween).gameObject.name == "ButtonFriend")
        {
            currentTween.to = tFriendOriginPos;
        }

        else if (this.currentTween.gameObject.name == "ButtonQuest")
        {
            currentTween.to = tQuestOriginPos;
        }

        else if ((this.currentTween).gameObject.name == "ButtonTrophy")
        {
            currentTween.to = tTrophyOriginPos;
        }
        else if ((this.currentTween).gameObject.name == "ButtonDailyReward")
        {
            currentTween.to = tDailyRewardOriginPos;
        }
        else if (this.currentTween.gameObject.name == "ButtonSearchFriend")
        {
            currentTween.to = tSearchFriendOriginPos;
        }
        else if (this.currentTween.gameObject.name == "ToolsShelf")
        {
            currentTween.to = tShelfOriginPos;
        }
        else if (this.currentTween.gameObject.name == "DogHouse")
        {

            currentTween.to = tDogHouseOriginPos;

        }
        else if (this.currentTween.gameObject.name == "MailBoxAnim")
        {

            currentTween.to = tMailBoxOriginPos;

        }
        else if (this.currentTween.gameObject.name == "GiftBoxAnim")
        {
            currentTween.to = tGiftBoxOriginPos;
        }
        else if (this.currentTween.gameObject.name == "ButtonPromotion")
        {
            currentTween.to = tPromotionPos;
        }
        else if (this.currentTween.gameObject.name == "ButtonItemInvite")
        {
            currentTween.to = tItemInvitePos;
        }
        else if (currentTween.gameObject.name == "ButtonOrder")
        {
            currentTween.to = tOrderHandlerPos;
        }

        currentTween.PlayForward();

        tBtnEffect.duration = currentTween.duration;
        tBtnEffect.from = currentTween.from;
        tBtnEffect.to = currentTween.to;

        tBtnEffect.ResetToBeginning();
        tBtnEffect.isRectTransfrom = false;
        tBtnEffect.worldSpace = true;
        tBtnEffect.PlayForward();

        Invoke("DoneMoveBtnToOriginPos", currentTween.duration + 0.1f);
    }

    /// <summary>
    /// Puts the tween back in rect-transform, non-world mode with its saved from/to, so later
    /// MoveAllIn and MoveAllOut plays follow the normal path. It then hides the effect, runs the
    /// callback once and only then reports the animation as done.
    /// </summary>
    void DoneMoveBtnToOriginPos()
    {
        if (currentTween != null)
        {
            currentTween.isRectTransfrom = true;
            currentTween.worldSpace = false;
            currentTween.from = this.backupFromPos;
            currentTween.to = this.backupToPos;

            currentTween = null;
        }

        tBtnEffect.gameObject.SetActive(false);

        if (moveBtnToOriginCallback != null)
        {
            moveBtnToOriginCallback();
            moveBtnToOriginCallback = null;
        }

        isMoveCenterAnimDone = true;
    }

    /* Tools shelf move */
    public void MoveToolShelf(float duration = 0.3f, bool moveIn = true, EventDelegate.Callback onfinish = null)
    {
        // Does nothing in the pet house. Otherwise it activates the shelf, sets onfinish as the
        // tween's finished hook and plays the tween: moveIn plays it in reverse, matching
        // MoveAllIn, and moveIn false plays it forward.
        if (!UserData.s_isInPetHouse)
        {
            objShelf.SetActive(true);
            tShelf.duration = duration;
            tShelf.SetOnFinished(onfinish);
            if (moveIn)
            {
                tShelf.PlayReverse();
            }
            else
            {
                tShelf.PlayForward();
            }
        }
    }

    /* Hide all popPups */
    public void HideAllPopUp()
    {

        // Closes every listed panel through its HideSilence (or HideNodeleteNoSound) call; only
        // the storage and shop controllers are null-checked, and the rest are static calls.
        if (Global.storageControl != null)
        {
            Global.storageControl.HideSilence();
        }

        if (Global.shopControl != null)
        {
            Global.shopControl.HideNodeleteNoSound();
        }

        UITrophyControl.HideSilence();
        MailPanelHandler.HideSilence();

        SettingHandler.HideSilence();
        DailyQuestManager.HideSilence();

        UpgradePotHandler.HideSilence();
        PopUpUnlockChestHandler.HideSilence();

        FriendGiftboxesHandler.HideSilence();
        QuickGetItemHandler.HideSilence();
        PopUpThiefHandler.HideSilence();
        FriendListPanel.HideSilence();

        DailyRewardControl.HideSilence();

        DogHouseControl.HideSilence();

        InteractiveDialogHandler.HideSilence();
        DMSManager.HideSilence();

        Global.UImanager.IBShop.HideSilence();
    }

    public void setEnableToolsShelf(bool b)
    {

        // In the pet house the shelf object is left as it is.
        if (!UserData.s_isInPetHouse)
        {
            objShelf.SetActive(b);

        }
    }

    /// <summary>
    /// Starts a realtime countdown. Example: seconds 90 at realtime 12.0 stores a sample of 12.0
    /// and an end of 102.0, and Update then shows the time left until 102.0. Zero or negative
    /// seconds clear both values and hide the button.
    /// </summary>
    public void ShowChangePotClock(long seconds)
    {
        if (seconds > 0)
        {
            if (!btnChangePot.activeSelf)
            {
                btnChangePot.SetActive(true);
            }
            curTimeLeftChangePot = Time.realtimeSinceStartup;
            this.TimeEndChangePot = Time.realtimeSinceStartup + seconds;
        }
        else
        {
            curTimeLeftChangePot = 0f;
            this.TimeEndChangePot = 0f;
            if (btnChangePot.activeSelf)
            {
                btnChangePot.SetActive(false);
            }
        }
        UpdateHudmenu();
    }

    public void disableChangePotBtn()
    {
        // Zeroing only the sample is enough to stop Update's countdown branch; TimeEndChangePot
        // keeps its old value until the next ShowChangePotClock.
        this.curTimeLeftChangePot = 0.0f;
        if (btnChangePot.activeSelf)
        {
            btnChangePot.SetActive(false);
        }
        UpdateHudmenu();
    }

    public void onClickSearchOther()
    {
        if (this.tBtnEffect.gameObject.activeSelf)
        {
            return;
        }
        if (this.tBtnEffect.gameObject.activeSelf)
        {
            return;
        }

		if (Global.upBtnHandler.isShow)
		{
			Global.upBtnHandler.hideUpgradeBtn();
		}

		if (Global.focus.isShow)
		{
			Global.focus.hide();
		}
        if (Global.interfaceHandler != null)
        {
            Global.interfaceHandler.HideHudMenu();
        }
		tutoArrowStrangerFriendBtn.SetActive(false);


        // The price depends on remainFindStranger. Below 30 the search request is sent at once.
        // From 30 to 39, with enough gold, a confirm dialog offers level × 1 gold. Below 50 it
        // offers level × 2 gold. From 50 up it shows 1 with the diamond icon. Example: at level
        // 20, a count of 35 offers 20 and a count of 45 offers 40. Each dialog's OK button sends
        // the same search request.
        if (UserData.instance.remainFindStranger < 30)
        {
            UserData.instance.sendRequestSearchStranger();
        }
        else if (UserData.instance.remainFindStranger < 40 && UserData.instance.isEnoughGold(1 * UserData.instance.level, true))
        {
            InteractiveDialogHandler.ShowOkDialog("Thăm vườn người lạ", "Bạn có muốn thuê Củ Cải tìm giúp nha người lạ không?", Utils.convertNumberToStringWithCommas((1 * UserData.instance.level)), new CallbackNonParam(UserData.instance.sendRequestSearchStranger));
            InteractiveDialogHandler.instance.showImageSteal();
            InteractiveDialogHandler.showIconGold();
        }
        else if (UserData.instance.remainFindStranger < 50)
        {
            InteractiveDialogHandler.ShowOkDialog("Thăm vườn người lạ", "Bạn có muốn thuê Củ Cải tìm giúp nha người lạ không?", Utils.convertNumberToStringWithCommas((2 * UserData.instance.level)), new CallbackNonParam(UserData.instance.sendRequestSearchStranger));
            InteractiveDialogHandler.instance.showImageSteal();
            InteractiveDialogHandler.showIconGold();
        }
        else if (UserData.instance.remainFindStranger >= 50)
        {
            InteractiveDialogHandler.ShowOkDialog("Thăm vườn người lạ", "Bạn có muốn thuê Củ Cải tìm giúp nha người lạ không?", "1", new CallbackNonParam(UserData.instance.sendRequestSearchStranger));
            InteractiveDialogHandler.showDiamondDiamond();
        }
    }

    public void setClockShop(long timeEnd, int Promotion)
    {
        // Stores the sale end as server time and refreshes the badge at once; after that, Update
        // keeps calling checkVisiblePromotionShop every frame.
        timeEndShop = timeEnd;
        checkVisiblePromotionShop();
    }

    public void checkVisiblePromotionShop()
    {
        // The badge is visible only while an end time is set, the player is in their own garden
        // and at level 5 or more. The clock text is rewritten only when the remaining seconds
        // change. At or past the end, the end time is cleared, the IBShop panel is hidden and the
        // promotion button is turned off, so this expiry step runs only once.
        bool isVisible = false;
        if (timeEndShop > 0)
        {
            long remain_time = (timeEndShop - UserData.getServerTimeLong());
            if (!UserData.s_isInFriendGarden && UserData.instance.level >= 5)
            {
                if (remain_time != curTimeShop)
                {
                    curTimeShop = remain_time;
                    TextClockShop.text = Utils.ConvertSecondToString((int)curTimeShop, TIME_FORMAT.DAY_THEN_MORE_DETAILS);
                }
                isVisible = true;
            }

            if (remain_time <= 0)
            {
                timeEndShop = 0;
                Global.UImanager.IBShop.hide();
                isVisible = false;
                btnPromotion.SetActive(false);
            }
        }
        // hideSaleOff overrides the timer result and keeps the badge off; otherwise SetActive is
        // called only when the state actually changes.
        if (hideSaleOff)
        {
            SellOffShop.SetActive(false);
        }
        else if (SellOffShop.activeSelf != isVisible)
            SellOffShop.SetActive(isVisible);
    }

    public void setClockPromotion(long timeEnd, int Promotion, int cat, int type)
    {
        // Stores the promotion's end and number, loads its icon (reloading only when the category
        // or type changed) and applies visibility at once.
        timeEndPromotion = timeEnd;
        curPromotion = Promotion;
        loadPromotionIcon(cat, type);
        checkVisiblePromotion();
    }

    public void checkVisiblePromotion()
    {
        // Same pattern as checkVisiblePromotionShop, except that the pet house also hides the
        // button. SetActive is called only when the state differs, so running this every frame
        // costs little.
        bool isVisible = false;
        if (this.timeEndPromotion > 0)
        {
            long remain_time = (this.timeEndPromotion - UserData.getServerTimeLong());
            if (!UserData.s_isInFriendGarden && UserData.instance.level >= 5 && !UserData.s_isInPetHouse)
            {
                if (remain_time != curTimePromotion)
                {
                    curTimePromotion = remain_time;
                    TextClockPromotion.text = Utils.ConvertSecondToString((int)curTimePromotion, TIME_FORMAT.DAY_THEN_MORE_DETAILS);
                }
                isVisible = true;
            }

            if (remain_time <= 0)
            {
                this.timeEndPromotion = 0;
                Global.UImanager.IBShop.hide();
                isVisible = false;
                btnPromotion.SetActive(false);
            }
        }

        if (btnPromotion.activeSelf != isVisible)
        {
            btnPromotion.SetActive(isVisible);
        }


    }

    public void checkVisibleHaiLoc()
    {
        bool isVisible = false;
        // The lucky-draw button is visible when the event info exists with a positive EndDate, the
        // player meets its required level, is not in the pet house or a friend's garden, and
        // getRemainTime for the end is positive.
        if (UserData.instance != null && UserData.instance.eventLuckyDrawInfo != null && UserData.instance.eventLuckyDrawInfo.EndDate > 0 && UserData.instance.level >= UserData.instance.eventLuckyDrawInfo.RequiredLevel && !UserData.s_isInPetHouse)
        {
            int remainTime = UserData.getRemainTime((int)UserData.instance.eventLuckyDrawInfo.EndDate);
            isVisible = (remainTime > 0 && !UserData.s_isInFriendGarden);
        }

        // When visible, one copy is chosen by CanBeOutSide; when not visible, both copies are
        // turned off.
        if (isVisible)
        {
            if (CanBeOutSide(btnEventHaiLoc.name))
            {
                btnEventHaiLocOutside.SetActive(true);
            }
            else
            {
                btnEventHaiLoc.SetActive(true);
            }
        }
        else
        {
            btnEventHaiLocOutside.SetActive(false);
            btnEventHaiLoc.SetActive(false);
        }
    }

    /// <summary>
    /// Decides from leftGridContainer's active children whether an icon goes to the outside slot.
    /// For the invite, lucky-draw and bonus-diamond names, the method returns at the first active
    /// child, where the counter is 1, so the result is true whenever any child is active and false
    /// when none is. For every other name it counts all active children and needs at least three;
    /// for example, four active children with "EventIcon" return true.
    /// </summary>
    public bool CanBeOutSide(string iconName)
    {
        int position = 0;
        int activeicon = 0;
        int iconoutsidecount = 0;
        foreach (RectTransform child in leftGridContainer.transform)
        {
            if (child.gameObject.activeSelf)
            {
                // For the event icon and quest names the counter rises but the loop carries on,
                // and activeicon is counted too.
                if(iconName == EVENT_ICON_GAMEOBJECT_NAME || iconName == BtnQuest.name)
                {
                    iconoutsidecount += 1;
                }
                else if(iconName == btnItemInvite.name)
                {
                    iconoutsidecount += 1;
                    return iconoutsidecount <= 3;
                }
                else if (iconName == btnEventHaiLoc.name)
                {
                    iconoutsidecount += 1;
                    return iconoutsidecount <= 3;
                }
                else if (iconName == btnBonusDiamon.name)
                {
                    iconoutsidecount += 1;
                    return iconoutsidecount <= 3;
                }
                activeicon += 1;
            }
            position += 1;
        }
        return (activeicon >= 3);
    }

    public void setClockItemInvite(long timeEnd)
    {
        // An expired end time hides both copies. Otherwise, in the player's own garden, one copy
        // is shown and its TicTacEvent countdown is set to the remaining server-time seconds, with
        // checkInviteItemEvent passed as its callback.
        if (timeEnd > 0)
        {
            long remain_time = (timeEnd - UserData.getServerTimeLong());
            if (remain_time <= 0)
            {
                btnItemInvite.gameObject.SetActive(false);
                btnItemInviteOutside.gameObject.SetActive(false);
            }
            else
            {
                if (!UserData.s_isInFriendGarden && !UserData.s_isInPetHouse)
                {
                    if (CanBeOutSide(btnItemInvite.name))
                    {
                        btnItemInviteOutside.SetActive(true);
                        btnItemInviteOutside.GetComponent<TicTacEvent>().setValue(remain_time, checkInviteItemEvent, TIME_FORMAT.DAY_THEN_MORE_DETAILS);
                    }
                    else
                    {
                        btnItemInvite.SetActive(true);
                        btnItemInvite.GetComponent<TicTacEvent>().setValue(remain_time, checkInviteItemEvent, TIME_FORMAT.DAY_THEN_MORE_DETAILS);
                    }
                }
            }
        }
    }

    public void checkInviteItemEvent()
    {
        // Hides both copies first, then looks for the first invite entry with StartTime < server
        // time < EndTime for players at level 5 or more. It shows one copy and passes that entry's
        // EndTime to setClockItemInvite; entries after the first match are ignored. With no list
        // or no matching entry, both copies stay hidden.
        btnItemInvite.gameObject.SetActive(false);
        btnItemInviteOutside.gameObject.SetActive(false);
        if (UserData.instance.ItemInviteList != null && UserData.instance.ItemInviteList.ItemInvite!=null)
        {
            foreach(MsgItemInvite item in UserData.instance.ItemInviteList.ItemInvite)
            {
                if(item.StartTime < UserData.getServerTimeLong() && UserData.getServerTimeLong() < item.EndTime && UserData.instance.level >= 5)
                {
                    if (CanBeOutSide(btnItemInvite.name))
                    {

                        btnItemInviteOutside.gameObject.SetActive(true);
                    }
                    else
                    {

                        btnItemInvite.gameObject.SetActive(true);
                    }
                    setClockItemInvite(item.EndTime);
                    break;
                }
            }
        }
    }

    private void loadPromotionIcon(int cat, int type)
    {
        // Skips reloading when the category and type match the last call. In category 0, types 6
        // and 5 get their own storage icons and other types a default HUD sprite; other categories
        // use the item sprite for that category and type.
        if (curPromotionItemCat != cat || curPromotionItemType != type)
        {
            curPromotionItemCat = cat;
            curPromotionItemType = type;
            if (cat == 0)
            {
                ImagePromotion.gameObject.SetActive(true);
                if (type == 6)
                {
                    ImagePromotion.sprite = ResourceManager.getSprite("storage_icon_other_1");
                }
                else if (type == 5)
                {
                    ImagePromotion.sprite = ResourceManager.getSprite("storage_icon_plant_1");
                }
                else
                {
                    ImagePromotion.sprite = ResourceManager.getSprite("farm_hud_ipad3_3");
                }
            }
            else
            {
                ImagePromotion.gameObject.SetActive(true);
                ResourceManager.getSprite(cat, type, ref ImagePromotion, false, 1f);
            }
        }
    }

    public void onClickBtnPromotion()
    {
        if (this.tBtnEffect.gameObject.activeSelf)
        {
            return;
        }

		// Closes the HUD menu before opening the promotion view of the IBShop panel.
		if (Global.interfaceHandler != null)
		{
			Global.interfaceHandler.HideHudMenu();
		}
        Global.UImanager.IBShop.showPromotion();
    }

    public void onClickBtnItemInvite()
    {
        if (this.tBtnEffect.gameObject.activeSelf)
        {
            return;
        }

        if (Global.upBtnHandler.isShow)
        {
            Global.upBtnHandler.hideUpgradeBtn();
        }

        if (Global.focus.isShow)
        {
            Global.focus.hide();
        }
        if (Global.interfaceHandler != null)
        {
            Global.interfaceHandler.HideHudMenu();
        }
        Global.itemInviteControl.show();
    }

    public void onClickFanpage()
    {
        if (this.tBtnEffect.gameObject.activeSelf)
        {
            return;
        }
        // Opens the web view with the localized "tutorial_fanpage" text, then stores the clicked
        // flag, so the button stays hidden in later sessions too.
        UserData.instance.webView.OpenUniWeb(ResourceManager.getText("tutorial_fanpage", Languages.Package.INGAME, Languages.Lang.NONE)) ;


		PlayerPrefs.SetInt(FANPAGE_CLICK_KEY, 1);
		btnFanpage.SetActive(false);
    }

    public void AddEventIcon()
    {
        // Re-reads the event-collect button position at the start of each call, so the downward
        // shift below does not accumulate across calls.
        tEventCollectPos = new Vector3(btnEventCollect.transform.position.x, btnEventCollect.transform.position.y, btnEventCollect.transform.position.z);

        // Old icons are deactivated, detached and destroyed, and both lists are cleared before any
        // new icon is built.
        for (int i = 0; i < lstIconEvent.Count; i++)
        {
            lstIconEvent[i].SetActive(false);
            lstIconEvent[i].transform.SetParent(null, false);
            Destroy(lstIconEvent[i]);
        }
        lstIconEvent.Clear();

        for (int i = 0; i < lstButtonEvent.Count; i++)
        {
            Destroy(lstButtonEvent[i]);
        }
        lstButtonEvent.Clear();

        if (EventCollectController.instance.HasEventActive())
        {
            List<EventInfo> lstEventInfo = EventCollectController.instance.GetListEventInfo();
            // When an event is active, one icon is instantiated for the whole list of event infos
            // and named so CanBeOutSide can recognise it.
            GameObject goIcon = Instantiate(pfEventIcon) as GameObject;
            
            goIcon.name = EVENT_ICON_GAMEOBJECT_NAME;
            goIcon.SetActive(true);
            goIcon.GetComponent<UIEventIcon>().Init2(lstEventInfo);
            goIcon.transform.SetParent(leftGridContainer, false);
            // Sibling index 1 places the icon second in the left grid.
            goIcon.transform.SetSiblingIndex(1);
            goIcon.GetComponent<RectTransform>().position = tEventCollectPos;
            tEventCollectPos.y += -2.1f;
            lstIconEvent.Add(goIcon);
            // Registering the icon's main button lets SetButtonsInteract lock it together with the
            // HUD buttons.
            lstButtonEvent.Add(goIcon.GetComponent<UIEventIcon>().buttonMain);

            // The event notify dot is on only when the player has enough items to make an exchange
            // for the current event.
            string eventCollectName = EventCollectController.instance.GetEventCollectName();
            if (EventCollectController.instance.EnoughItemToExchange(eventCollectName))
                UIEventCollectManager.instance.btnMainEventNotify.SetActive(true);
            else
                UIEventCollectManager.instance.btnMainEventNotify.SetActive(false);
        }
    }

    public void UpdateShowEventIcon()
    {
        // Only in the player's own garden does each icon get asked to show itself if its event is
        // available.
        if (!UserData.s_isInFriendGarden && !UserData.s_isInPetHouse)
        {
            for (int i = 0; i < lstIconEvent.Count; i++)
            {
                UIEventIcon ui = lstIconEvent[i].GetComponent<UIEventIcon>();
                if (ui != null)
                {
                    ui.ShowIconIfAvaiable();
                }
            }
        }
    }

    public void HideEventcollectIcon()
    {
        for (int i = 0; i < lstIconEvent.Count; i++)
        {
            UIEventIcon ui = lstIconEvent[i].GetComponent<UIEventIcon>();
            if (ui != null)
            {
                ui.HideIcon();
            }
        }
        // Also hides both item-invite copies, so leaving the own garden clears those buttons as
        // well.
        btnItemInvite.SetActive(false);
        btnItemInviteOutside.SetActive(false);
    }

    public void ActiveEventDailyBonusIcon()
    {
        // The button appears only in the player's own garden, but the flag is set everywhere, so
        // LoadInterface can show the button later.
        if(!UserData.s_isInPetHouse && !UserData.s_isInFriendGarden)
        {
            eventDailyBonusBtn.SetActive(true);
        }
        isEventDailyBonusShow = true;
        eventBonusAnim.gameObject.SetActive(true);
        // Both skeletons load the animation named after the first event id in lower case plus
        // "_dailybonus" and loop on track 0; the gift skeleton is prepared and then hidden until
        // ActiveEventDailyGetBonusIcon reveals it.
        ResourceManager.getAnim(EventCollectController.instance.GetEventIdformIndex(0).ToLower() + "_dailybonus", eventBonusAnim);

        eventBonusAnim.Reset();
        eventBonusAnim.state.SetAnimation(0, "act_santa1", true);
        eventBonusGiftAnim.gameObject.SetActive(true);
        ResourceManager.getAnim(EventCollectController.instance.GetEventIdformIndex(0).ToLower() + "_dailybonus", eventBonusGiftAnim);

        eventBonusGiftAnim.Reset();
        eventBonusGiftAnim.state.SetAnimation(0, "act_santa3", true);
        eventBonusGiftAnim.gameObject.SetActive(false);
    }

    public void HideEventDailyBonusIcon()
    {
        eventDailyBonusBtn.SetActive(false);
        eventBonusAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reveals the gift animation that ActiveEventDailyBonusIcon loaded and hid; that call must
    /// come first for the gift skeleton to have its animation set.
    /// </summary>
    public void ActiveEventDailyGetBonusIcon()
    {
        if (!UserData.s_isInPetHouse && !UserData.s_isInFriendGarden)
        {
            eventDailyBonusBtn.SetActive(true);
        }
        eventBonusGiftAnim.gameObject.SetActive(true);
    }

    public void onEventdailybonusclick()
    {
        // With no state, the click opens the bonus panel. In the gift-box state it collects the
        // reward: items fly out from the button's position, amounts are added and the HUD is
        // refreshed.
        if (UIEventDailyBonusManager.instance.state == UIEventDailyBonusManager.STATE.NONE)
        {
            UIEventDailyBonusManager.instance.Show();
        }
        else if (UIEventDailyBonusManager.instance.state == UIEventDailyBonusManager.STATE.GIFT_BOX)
        {
            if (UserData.instance.eventDailyBonusItem != null)
            {
                Vector3 buttonpos = new Vector3(eventDailyBonusBtn.transform.position.x,
                    eventDailyBonusBtn.transform.position.y,
                    eventDailyBonusBtn.transform.position.z);

                Global.SpamItem.SpamResource(UserData.instance.eventDailyBonusItem, buttonpos);
                UserData.instance.updateItemAmount(UserData.instance.eventDailyBonusItem, true);
                UserData.instance.refreshHUD();
                foreach (MsgItem Item in UserData.instance.eventDailyBonusItem)
                {
                    // Items of category 19 are also passed to the lucky-draw handler when one
                    // exists, and added to the event item count.
                    if (Item.Category == 19)
                    {
                        if (HaiLocHandler.instance != null)
                        {
                            HaiLocHandler.instance.HandleShopBuy(Item);
                        }
                        EventCollectController.instance.IncreaseEventItem(Item.Type, (int)Item.Amount);
                    }
                }
            }
            // Whether or not items were present, the reward is cleared, the button hidden and the
            // panel's state reset to NONE before its resources are released.
            UserData.instance.eventDailyBonusItem = null;
            UserData.instance.eventHasDailyBonus = false;
            isEventDailyBonusShow = false;
            eventDailyBonusBtn.SetActive(false);
            UIEventDailyBonusManager.instance.state = UIEventDailyBonusManager.STATE.NONE;
            UIEventDailyBonusManager.instance.ReleaseResource();
        }
    }

    public void InitHudmenu()
    {
        // The order fixes the indices: 0 daily reward, 1 stock, 2 setting, 3 change pot, 4 bonus
        // handler, 5 help. A bonus-diamond button inserted at 5 therefore lands just before help.
        lstBtnHudMenu.Add(BtnDailyReward);
        lstBtnHudMenu.Add(BtnStock);
        lstBtnHudMenu.Add(BtnSetting);
        lstBtnHudMenu.Add(btnChangePot);
        lstBtnHudMenu.Add(btnBonusHandler);
        lstBtnHudMenu.Add(BtnHelpNew);
    }

    public void UpdateHudmenu()
    {
        // Replaying the forward tween while the menu is open keeps it at its open position after
        // other buttons change state.
        if (isHudMenuShow)
        {
            tpHudMenu.PlayForward();
        }
    }

    public void onHudMenuClick()
    {
        // Clicks are ignored while the decor selection dialog is open; force stays false, so both
        // directions animate.
        if(DecorManager.instance.selectionDialog.activeSelf)
        {
            return;
        }
        bool force = false;
        if (Global.upBtnHandler.isShow)
        {
            Global.upBtnHandler.hideUpgradeBtn();
        }

        if (Global.focus.isShow)
        {
            Global.focus.hide();
        }
        if (isHudMenuShow)
        {
            HideHudMenu(force);
        }
        else
        {
            ShowHudMenu(force);
        }
    }

    public void ShowHudMenu(bool force = false)
    {
        // force snaps the menu open; otherwise it takes 0.3 s. The Shop, Fanpage and Friend
        // buttons are hidden only after that delay, once the menu is fully open.
        if (!isHudMenuShow)
        {
            if(force)
            {
                tpHudMenu.duration = 0;
            }
            else
            {
                tpHudMenu.duration = 0.3f;
            }
            Invoke("HideButtonWhenshowHudmenu", tpHudMenu.duration);
            tpHudMenu.PlayForward();
            this.isHudMenuShow = true;
        }
        // These run even when the menu is already open: the menu glow and the pot-change button
        // are turned off each time.
        this.btnEffectHudMenu.SetActive(false);
        btnChangePot.SetActive(false);
    }
    public void HideButtonWhenshowHudmenu()
    {
        // Each button hidden here gets its flag set, so HideHudMenu reactivates only the buttons
        // that were visible before the menu opened.
        if (this.BtnShop.activeInHierarchy)
        {
            this.needbtnShop = true;
            BtnShop.SetActive(false);
        }

        if (this.btnFanpage.activeInHierarchy)
        {
            this.needbtnFanpage = true;
            btnFanpage.SetActive(false);
        }

        if (this.BtnFriend.activeInHierarchy)
        {
            this.needbtnFriend = true;
            BtnFriend.SetActive(false);
        }
        
    }

    public void HideHudMenu(bool force=false)
    {
        // Restores the buttons hidden while the menu was open, clears their flags, then plays the
        // tween in reverse (instantly with force, otherwise over 0.3 s); does nothing when the
        // menu is already closed.
        if (isHudMenuShow)
        {
            if (this.needbtnFanpage)
            {
                btnFanpage.SetActive(true);
            }
            if (this.needbtnShop)
            {
                BtnShop.SetActive(true);
            }

            if (this.needbtnFriend)
            {
                BtnFriend.SetActive(true);
            }
            needbtnFanpage = false;
            needbtnShop = false;
            needbtnFriend = false;

            if(force)
            {
                tpHudMenu.duration = 0;
            }
            else
            {
                tpHudMenu.duration = 0.3f;
            }
            tpHudMenu.PlayReverse();
            this.isHudMenuShow = false;
        }
    }

    public void SetArrowHudMenu(GameObject objBtn)
    {

        // Points the menu tutorial arrow at the given button: it moves from 4 to 2.8 units left of
        // the button at the same height. Example: a button at x = 10 gives a path from x = 6 to x
        // = 7.2.
        float x = objBtn.transform.position.x;
        float y = objBtn.transform.position.y;
        this.tpArrowHudMenu.from.x = x - 4.0f;
        this.tpArrowHudMenu.from.y = y;
        this.tpArrowHudMenu.to.x = x - 2.8f;
        this.tpArrowHudMenu.to.y = y;

        this.tutoArrowMenuBtn.SetActive(true);
    }

    public void HideAllTutorialArrow()
    {
        tutoArrowShopBtn.SetActive(false);
        tutoArrowOrderBtn.SetActive(false);
        tutoArrowQuestBtn.SetActive(false);
        tutoArrowStrangerFriendBtn.SetActive(false);
        tutoArrowFriendBtn.SetActive(false);
        tutoArrowMenuBtn.SetActive(false);
        tutoArrowTrophyBtn.SetActive(false);
    }

    public Vector3 GetShopBtnPos()
    {
        // The position getters return the positions captured in Start, not live ones, so a button
        // moved later still reports its layout position.
        return tShopOriginPos;
    }

    public Vector3 GetOrderBtnPos()
    {
        return tOrderHandlerPos;
    }

    public Vector3 GetFriendVisitBtnPos()
    {
        return tFriendOriginPos;
    }

    public Vector3 GetStrangerBtnPos()
    {
        return tSearchFriendOriginPos;
    }

    public Vector3 GetDailyQuestBtnPos()
    {
        return tQuestOriginPos;
    }

    public Vector3 GetTrophyBtnPos()
    {
        return tTrophyOriginPos;
    }

    public Vector3 GetGiftBoxBtnPos()
    {
        return tGiftBoxOriginPos;
    }

    public Vector3 GetMailBoxBtnPos()
    {
        return tMailBoxOriginPos;
    }

    public void onClickMinimap()
    {
        UIMinimapController.instance.show();
    }

    public void UpdateTextMinimap()
    {
        // The label is the localized "current_garden" text followed by a space and the current
        // garden id.
        currentGarden.text = ResourceManager.getText("current_garden", Languages.Package.INGAME, Languages.Lang.NONE) + " " + UserData.instance.CurrentGardenId;
    }

    /* LOCK UNLOCK SCREEN */

    public enum Buttons
    {
        /// <summary>
        /// None is 0 and selects no button; each later value n refers to interfaceButtons[n - 1].
        /// </summary>
        None,
        Shop,
        Friend,
        Order,
        DailyQuest,
        Combo,
        PlusGold,
        PlusCash,
        HudMenu,
		HaiLoc,
        Invite,
        BonusDiamond
    }

    public void ResetAllButtonsPos()
    {
        // Snaps the HUD menu shut and every sliding group back to its start, without animation.
        HideHudMenu(true);
        MoveAllIn(0);
    }

    public void SetButtonInteract(Buttons button, bool interactable)
    {
        // The counter goes up before the comparison, so the enum value is a 1-based position.
        // Example: Buttons.Order (3) changes interfaceButtons[2]; Buttons.None (0) matches
        // nothing, so no button changes.
        int i = 0;
        int index = (int)button;
        foreach (Button btn in this.interfaceButtons)
        {
            i += 1;
            if (i == index)
            {
                btn.interactable = interactable;
                break;
            }
        }
    }

    public void SetButtonsInteract(bool interactable, Buttons exceptBtn = 0)
    {

        // Records the lock state and resets every button group to its start position before any
        // interactable flag changes.
        s_isStateLock = !interactable;
        ResetAllButtonsPos();

        // With None, every interface button is set; otherwise every button except the one at
        // position exceptBtn (1-based, as in SetButtonInteract) is set. The event icon buttons
        // always follow the new state, whatever the exception.
        if ((int)exceptBtn == 0)
        {
            foreach (Button btn in this.interfaceButtons)
            {
                btn.interactable = interactable;
            }
        }

        else
        {
            int i = 0;
            int index = (int)exceptBtn;
            foreach (Button btn in this.interfaceButtons)
            {
                i += 1;
                if (i != index)
                {
                    btn.interactable = interactable;
                }
            }
        }

        foreach (Button btn in this.lstButtonEvent)
        {
            btn.interactable = interactable;
        }
    }

    /// <summary>
    /// Deactivating this handler's GameObject also stops its Update until hideShopBg activates it
    /// again.
    /// </summary>
    public void showShopBg()
    {
        shopBGImage.SetActive(true);
        gameObject.SetActive(false); 
    }

    public void hideShopBg()
    {
        shopBGImage.SetActive(false);
        gameObject.SetActive(true);
    }
    
    public void LoadInterfaceBirdbank()
    {
        // Closes the HUD menu and hides its button before deactivating the whole handler, so
        // Update stops until UnloadInterfaceBirdbank runs.
        HideHudMenu();
        btnHudMenu.SetActive(false);
        gameObject.SetActive(false);
    }
    
    public void UnloadInterfaceBirdbank()
    { 
		// The HUD menu button comes back only outside the pet house; the rest of the HUD returns
		// when the GameObject is activated again.
		if (!UserData.s_isInPetHouse)
		{
			btnHudMenu.SetActive(true); 
		}

        gameObject.SetActive(true);
    }
}
