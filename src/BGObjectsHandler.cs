/*
 * Drives the farm background scene: the gift box, the mailbox, the reward chest and one pet area
 * per garden location (dog, cat or penguin), switching between the player's own garden and a
 * visited friend's. Server data enters through public entry points such as LoadGiftBoxReponseData,
 * loadPetOfFriend, callback_CollectGoldPet and callbackDogSniff, which turn it into Spine
 * animations, sprites and notification objects. Update polls the active dog (pet slot 0) against
 * server time so hunger and skin expiry redraw the dog without a server push. Shared state lives
 * in the static instance set in Awake and in s_currentGarden, which LoadBgObjectLocation writes
 * and SupportClickFoodBowl reads. Timed steps (diary check, chest spawn, sniff request) run
 * through Invoke by method name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Farm;
using UnityEngine;
using Spine;

/// <summary>
/// Single scene component; other classes reach it through the static instance field rather than by
/// reference.
/// </summary>
public class BGObjectsHandler : MonoBehaviour {

    #region VARIABLE DECLARATIONS

    #region Giftboxes
    public GameObject giftBoxObject;
    public GameObject mailBoxObject;
    #endregion

    #region dog
    public GameObject dogContainer;
    public PetStatus dogStatus;
    public SpriteRenderer foolbowl;
    public SpriteRenderer petHouse;
    public SkeletonAnimation dogSkinEffect;
    public SkeletonAnimation dogSke;
    public SkeletonAnimation boneSke;
    public PetBehaviour dogBehaviour;
    public GameObject notifyFoodBowl;
    public GameObject dogNotify;
    public GameObject stealGold;
    public GameObject stealBug;
    /// <summary>
    /// Time left until the active dog's TimeFull, in server-time units; only checkRemainTimeDog
    /// writes it, and only while that time is still in the future.
    /// </summary>
    float remainTimeDog;
    /// <summary>
    /// Acts as the gate for skin polling in Update: while it is positive, Update recomputes it
    /// every frame, and once it reaches zero or below refreshDogSkin runs once and polling stops
    /// until checkRemainTimeSkinDog seeds a positive value again.
    /// </summary>
    float remainTimeSkinDog;
    #endregion

    #region cat

    public GameObject catContainer;
    public PetStatus catStatus;
    public SpriteRenderer catFoodBowl;
    public SpriteRenderer catHouse;
    public SkeletonAnimation catSkinEffect;
    public SkeletonAnimation catSke;
    public SkeletonAnimation catFoodSke;
    public PetBehaviour catBehaviour;
    public GameObject notifyCatFoodBowl;
    public GameObject catNotify;
    public GameObject catStealGold;
    public GameObject catStealBug;
    public BoxCollider2D catBtnCollider2D;

    #endregion

    #region penguin

    public GameObject penguinContainer;
    public PetStatus penguinStatus;
    public SpriteRenderer penguinFoodBowl;
    public SpriteRenderer penguinHouse;
    public SkeletonAnimation penguinSkinEffect;
    public SkeletonAnimation penguinSke;
    public SkeletonAnimation penguinFoodSke;
    public PetBehaviour penguinBehaviour;
    public GameObject notifypenguinFoodBowl;
    public GameObject penguinNotify;
    public GameObject penguinStealGold;
    public GameObject penguinStealBug;
    public BoxCollider2D penguinBtnCollider2D;
    #endregion

    /// <summary>
    /// Written only by LoadBgObjectLocation; SupportClickFoodBowl compares it against 2 and 3, the
    /// same values as GDN_CAT and GDN_PENGUIN.
    /// </summary>
    public static int s_currentGarden;
    public const int GDN_DOG = 1, GDN_CAT = 2, GDN_PENGUIN = 3;

    #region Gift
    public SkeletonAnimation giftBoxSke;
    public MeshRenderer mailBoxMeshRenderer;
    public MeshRenderer giftBoxMeshRenderer;
    #endregion

    #region bi?ng qu? ru?ng

    public SkeletonAnimation chestSke;
    public GameObject chestBtn;

    #endregion

    /// <summary>
    /// Filled from the server response in LoadGiftBoxReponseData.
    /// </summary>
    public List<Farm.MsgHireGiftConst> userHireGiftInfo;
    /// <summary>
    /// LoadGiftboxes stores into this field in the player's own garden and into friendGiftboxInfo
    /// while visiting, so a visit never overwrites the data ReloadUserGiftboxes replays.
    /// </summary>
    public Farm.MsgUserGiftBox userGiftboxInfo;
    public Farm.MsgUserGiftBox friendGiftboxInfo;
    

    #region data
    public SkeletonDataAsset boneData;
    public SkeletonDataAsset boneCookieData;
    public static BGObjectsHandler instance = null;
    #endregion


    public GameObject notifyHouse;
    public GameObject notifyRescue2;

    public SpriteRenderer catFoolbowl;
    public SpriteRenderer catPetHouse;

    /// <summary>
    /// Set by loadPetOfFriend only when the visited friend has a valid dog; stays null otherwise,
    /// which changeOriginalDogSkinofFriend checks before touching the skeleton.
    /// </summary>
    public Farm.MsgPet friendDog;
    /// <summary>
    /// True only while the friend's dog is drawn with an unexpired skin; the revert coroutine
    /// clears it, so the revert runs at most once per visit.
    /// </summary>
    public bool friendDogHasSkin;
    #endregion


    /// <summary>
    /// Update consumes this flag: it forces refreshDogStatus even when the dog has not just become
    /// hungry, then resets it to false.
    /// </summary>
    public static bool a_NeedRefreshDogStatus = false;// khi dùng quick use, cần cập nhật status lại

    #region INIT

    void Awake()
    {
        // Awake runs before any Start, so other components can use instance from their own Start.
        instance = this;
    }

    #endregion

    #region OPEN CHEST
    List<Farm.MsgItem> currentChestContent;
    List<Farm.MsgItem> currentChestEventItem;

    #endregion

    /// <summary>
    /// Draws the gift box from the cached UserData copy right away, then asks UserData for fresh
    /// giftbox info.
    /// </summary>
    void Start()
    {
        // Thuc cho vao ngay
        if (instance != null)
        {
            UserData.s_isInFriendGarden = false;
            instance.LoadGiftboxes(UserData.instance.usergiftbox);
            // Since s_isInFriendGarden was just cleared, the previous LoadGiftboxes call stored
            // its argument in userGiftboxInfo, so this replays that same data.
            instance.ReloadUserGiftboxes();
        }
        UserData.instance.requestUserGiftboxesInfo();

        // checkNotifyLog is called by name after three seconds; renaming the method would break
        // this call without a compile error.
        Invoke("checkNotifyLog", 3f);

        // A world-space rectangle is built once here: size comes straight from the collider, while
        // the centre is the offset transformed to world space. Example: size (2,1) with a world
        // centre (5,3) gives x 4..6 and y 2.5..3.5. Moving the bowl later does not update it.
        Vector2 sizeCollider = foodBowlCollider.size;
        Vector3 centerCollider = foodBowlCollider.transform.TransformPoint(foodBowlCollider.offset);

        rectColliderFoodBowl = new Rect(0, 0, sizeCollider.x, sizeCollider.y);
        rectColliderFoodBowl.center = new Vector2(centerCollider.x, centerCollider.y);
    }

    #region QUICK WAKE
    public void OnClickQuickWakeCat()
    {
        // Pet index 1 is the cat and 2 the penguin, matching the HavePet and GetMsgPet calls in
        // the food bowl handlers.
        PetController.instance.QuickWake(1);
    }

    public void OnClickQuickWakePenguin()
    {
        PetController.instance.QuickWake(2);
    }

    #endregion QUICK WAKE

    #region BUTTON SUPPORT CLICK ON FoodBowl
    Rect rectColliderFoodBowl;
    public BoxCollider2D foodBowlCollider;
    public Transform spawnPoint;

    /// <summary>
    /// Converts the pointer through the first camera in Camera.allCameras, drops z, and tests the
    /// point against the rectangle cached in Start instead of relying on physics hit detection.
    /// </summary>
    public void SupportClickFoodBowl()
    {
        var worldPoint = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);
        Vector2 clickTouch = new Vector2(worldPoint.x, worldPoint.y);
        bool isClicked = rectColliderFoodBowl.Contains(clickTouch);
        if (isClicked)
        {
            // Garden 2 goes to the cat handler and 3 to the penguin handler; any other value,
            // including 1 and the default 0, goes to the dog handler.
            if (s_currentGarden == 2)
                onClickCatFoodBowl();
            else if (s_currentGarden == 3)
                onClickPenguinFoodBowl();
            else
                onClick_foodBowl();
        }
    }

    public Transform targetPoint;
    #endregion

    #region MAIL

    /// <summary>
    /// Kiem tra thư từ , nếu di con trộm nào hack , thì phải báo
    /// </summary>
    public void checkNotifyLog()
    {
        bool noti = false;
        // Runs only when a diary exists, the dog house is shown and there is at least one entry;
        // otherwise noti stays false for the HaveReadAllLog call below.
        if (UserData.instance.petDiary != null && petHouse.enabled && UserData.instance.petDiary.Entries.Count > 0)
        {
            // Kiem hoac mat cái gì đó
            List<Farm.MsgItem> losts = new List<MsgItem>();
            // One accumulator per stolen resource kind; amounts start at zero and only ever
            // decrease, so a loss shows as a negative amount.
            Farm.MsgItem bugLost = new Farm.MsgItem();
            bugLost.Category = 14;
            bugLost.Type = 1;

            Farm.MsgItem goldLost = new Farm.MsgItem();
            goldLost.Category = 2;

            goldLost.Amount = bugLost.Amount = 0;

            List<string> idList = new List<string>();

            foreach (var entry in UserData.instance.petDiary.Entries)
            {
                // Any unread entry is enough to raise the mail notification.
                if (!entry.Read)
                {
                    noti = true;
                }
                // Only entries whose Count flag is false are tallied, and each tallied id is
                // reported through send_countEntry. Example: two uncounted gold steals of 30 and
                // 20 give goldLost.Amount of -50 and two ids.
                if (!entry.Count)
                {
                    if (entry.Action == Farm.FriendAction.FRIEND_ACTION_COLLECT_BUG)
                    {
                        bugLost.Amount -= entry.FriendStealAmount;
                        idList.Add(entry.Id);
                    }
                    else if (entry.Action == Farm.FriendAction.FRIEND_ACTION_COLLECT_GOLD)
                    {
                        goldLost.Amount -= entry.FriendStealAmount;
                        idList.Add(entry.Id);
                    }
                }
            }
            if (idList.Count > 0)
            {
                UserData.instance.send_countEntry(idList);
            }
            // A resource enters the dialog list only when its total is nonzero, so a steal of only
            // bugs shows just the bug item.
            if (bugLost.Amount != 0 || goldLost.Amount != 0)
            {
                if (bugLost.Amount != 0)
                {
                    losts.Add(bugLost);
                }
                if (goldLost.Amount != 0)
                {
                    losts.Add(goldLost);
                }
                if (losts.Count > 0)
                    StartCoroutine(showDialogLostThief(losts));
            }
            // Only a true value has an effect; false leaves the mail notification as it is.
            setNotifyLog(noti);
        }
        // Runs whether or not the diary guard passed.
        MailPanelHandler.instance.HaveReadAllLog(noti);
    }

    /// <summary>
    /// Yielding a plain value waits one frame, so the loop polls each frame until no popup is open,
    /// keeping the loss dialog from stacking on another popup. Its button opens the mail log.
    /// </summary>
    IEnumerator showDialogLostThief(List<Farm.MsgItem> losts)
    {
        while (InterfaceHandler.IsShowingAnyPopUp())
        {
            yield return false;
        }

        InteractiveDialogHandler.ShowOkDialogWithResourceWithMsgItemList(ResourceManager.getText("lost_thief", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("just_lost", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("Diary", Languages.Package.INGAME, Languages.Lang.NONE), losts, MailPanelHandler.instance.ShowLog, null);

        InteractiveDialogHandler.instance.showImageSteal();
    }



    public void OnClickMailBox()
    {
        // Each on-click handler here except the two quick-wake ones returns early while
        // InterfaceHandler.s_isStateLock is set.
        if (InterfaceHandler.s_isStateLock) return;

        MailPanelHandler.instance.Show();
    }

    public void OnClickGiftBox()
    {
        if (InterfaceHandler.s_isStateLock) return;
        FriendGiftboxesHandler.instance.Show();
    }

    public void setNotifyLog(bool newEntry)
    {
        if (newEntry)
        {
            MailPanelHandler.instance.NotifyLog();
        }
    }

    #endregion Email

    #region update
    void Update()
    {
        // Polling covers only the player's own garden and only the dog in pet slot 0; the cat and
        // penguin are not polled here.
        if (!UserData.s_isInFriendGarden)
        {
            Farm.MsgPet activePet = UserData.instance.GetActivePet(0);
            if (activePet != null)
            {
                // The GetStatus check keeps this from refreshing every frame once the behaviour
                // already reports HUNGRY; the flag forces one refresh regardless.
                if ((activePet.TimeFull < UserData.getServerTimeLong() && dogBehaviour.GetStatus() != PetBehaviour.HUNGRY) || a_NeedRefreshDogStatus)
                {
                    refreshDogStatus();
                    if (a_NeedRefreshDogStatus)
                    {
                        a_NeedRefreshDogStatus = false;
                    }
                }
                // Example: TimeSkin 100 ahead of server time keeps this branch running; once the
                // difference hits zero or below, the skin is reverted through refreshDogSkin.
                if (remainTimeSkinDog > 0)
                {
                    remainTimeSkinDog = activePet.TimeSkin - UserData.getServerTimeLong();
                    if (remainTimeSkinDog <= 0)
                    {
                        refreshDogSkin();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaves remainTimeDog unchanged when there is no pet or the dog is already hungry.
    /// </summary>
    void checkRemainTimeDog()
    {
        Farm.MsgPet activePet = UserData.instance.GetActivePet(0);

        if ((activePet != null) && (activePet.TimeFull > UserData.getServerTimeLong()))
        {
            remainTimeDog = activePet.TimeFull - UserData.getServerTimeLong();
        }
    }
    /// <summary>
    /// Leaves remainTimeSkinDog unchanged when there is no pet or the skin has expired.
    /// </summary>
    void checkRemainTimeSkinDog()
    {
        Farm.MsgPet activePet = UserData.instance.GetActivePet(0);

        if ((activePet != null) && (activePet.TimeSkin > UserData.getServerTimeLong()))
        {
            remainTimeSkinDog = activePet.TimeSkin - UserData.getServerTimeLong();
        }
    }

    #endregion


    #region notify

    void onDogAnimComplete()
    {
    }
    #endregion notify

    #region gift


    public void ReloadUserGiftboxes()
    {
        LoadGiftboxes(userGiftboxInfo);
    }

    /// <summary>
    /// The response carries both the box contents and the hire price list; the contents are drawn
    /// before the price list is stored.
    /// </summary>
    public void LoadGiftBoxReponseData(Farm.ResponseGiftBox response)
    {
        LoadGiftboxes(response.GiftBox);
        userHireGiftInfo = response.HirePriceList; // Danh sách hộp quà này có thể hiển thị và mở hoặc chờ xem nhận quà
    }

    /// <summary>
    /// Activates and resets the box skeleton, then loops "act_getgift" when any gift has a non-null
    /// MGift with Amount above zero, or "act_idle_open" otherwise, including when GBox is empty.
    /// The two branches differ only in which field stores the data.
    /// </summary>
    public void LoadGiftboxes(Farm.MsgUserGiftBox usergiftbox)
    {
        giftBoxObject.SetActive(true);
        giftBoxSke.Reset();
        bool haveGift = false;

        if (UserData.s_isInFriendGarden)
        {
            string giftAnimState = "act_idle_open";
            friendGiftboxInfo = usergiftbox;
            foreach (Farm.MsgGift giftItem in friendGiftboxInfo.GBox)
            {
                if ((giftItem.MGift != null) && (giftItem.MGift.Amount > 0))
                {
                    giftAnimState = "act_getgift";
                    break;
                }
            }
            giftBoxSke.state.SetAnimation(0, giftAnimState, true);
        }
        else {
            userGiftboxInfo = usergiftbox;
            foreach (Farm.MsgGift giftItem in userGiftboxInfo.GBox)
            {
                if ((giftItem.MGift != null) && (giftItem.MGift.Amount > 0))
                {
                    haveGift = true;
                    break;
                }
            }

            if (haveGift)
                giftBoxSke.state.SetAnimation(0, "act_getgift", true);
            else
                giftBoxSke.state.SetAnimation(0, "act_idle_open", true);
        }
    }

    #endregion

    #region Friend Data

    // Pet of Friend
    public void loadPetOfFriend(Farm.ResponseFriendVisit respon)
    {
        // Clears every steal marker, notification and the rescue hint first so nothing from the
        // player's own garden carries over into the friend's view.
        friendDog = null;
        friendDogHasSkin = false;
        hideNotifyRescueDog();
        stealGold.SetActive(false);
        stealBug.SetActive(false);

        catStealGold.SetActive(false);
        catStealBug.SetActive(false);

        penguinStealGold.SetActive(false);
        penguinStealBug.SetActive(false);


        dogNotify.SetActive(false);
        catNotify.SetActive(false);
        notifyFoodBowl.SetActive(false);
        notifyHouse.SetActive(false);
        // House and bowl are enabled here and may be disabled again below when the friend has no
        // pet house.
        petHouse.enabled = true;
        foolbowl.enabled = true;
        petHouse.gameObject.SetActive(true);
        Farm.MsgPet p = respon.Pet;
        //show Pet Status
        if ((p != null) && (p.Id > 0) && (respon.HasDog))
        {
            friendDog = p;
            dogSke.gameObject.SetActive(true);
            // An unexpired skin takes priority; otherwise the base animation is loaded by pet Id
            // and the skin name is set before Reset so Reset applies it.
            if ((p.CurSkin > 0) && (p.TimeSkin > UserData.getServerTimeLong()))
            {
                ResourceManager.getAnimDog(p.CurSkin, dogSke);
                friendDogHasSkin = true;
            }
            else
            {
                ResourceManager.getAnim(dogSke, 11, p.Id);

                String skinName = PetInfo.GetStringSkinFromPet(0, friendDog);
                dogSke.initialSkinName = skinName;
            }
            dogSke.Reset();

            // A fed dog idles at a random spot unless the player was already bitten by this
            // friend's dog, in which case it plays the bite; the bark sound plays in both cases. A
            // hungry dog only plays the hungry animation.
            if (p.TimeFull > UserData.getServerTimeLong())
            {
                if (!UserData.instance.isGetBittenByDogFriend(UserData.instance.currentFriendGameID))
                {
                    dogBehaviour.randomPosition();
                    dogBehaviour.playIdle();
                }
                else
                    dogBehaviour.playBite();
                Global.sound.play(enumSound.SFX_Dog);
            }
            else
            {
                dogBehaviour.playHungry();
            }
            dogStatus.gameObject.SetActive(false);
        }
        else
        {
            dogSke.gameObject.SetActive(false);
        }

        //pet house
        if (respon.PetHouse == 0)
        {
            petHouse.enabled = false;
            foolbowl.enabled = false;
        }
        else
        {
            petHouse.enabled = true;
            foolbowl.enabled = true;
            ResourceManager.getSprite(18, respon.PetHouse, ref petHouse);
            ResourceManager.getSprite("foodbowl_" + respon.PetHouse, ref foolbowl, true);
        }
    }
    public void startChangeDogSkinofFriend()
    {
        StartCoroutine(changeOriginalDogSkinofFriendWithEffect(true));
    }
    /// <summary>
    /// Does nothing when the friend's dog has no skin. The smoke effect shows first and is hidden
    /// by onFriendSkinEffectAnimComplete when its animation ends; the 0.3 second wait lets the
    /// smoke cover the switch.
    /// </summary>
    IEnumerator changeOriginalDogSkinofFriendWithEffect(bool needEffect = true)
    {
        if (friendDogHasSkin)
        {
            if (needEffect)
            {
                dogSkinEffect.gameObject.SetActive(true);
                ResourceManager.getAnim("effect_smoke", dogSkinEffect);
                dogSkinEffect.Reset();
                dogSkinEffect.state.SetAnimation(0, string.Empty, false, onFriendSkinEffectAnimComplete);
            }
            yield return new WaitForSeconds(0.3f);
            changeOriginalDogSkinofFriend();
            friendDogHasSkin = false;
        }
    }
    public void onFriendSkinEffectAnimComplete()
    {
        dogSkinEffect.gameObject.SetActive(false);
    }
    /// <summary>
    /// Reloads the base animation by pet Id and reapplies idle or hungry from TimeFull, mirroring
    /// loadPetOfFriend without the random position or bite.
    /// </summary>
    public void changeOriginalDogSkinofFriend()
    {
        if (friendDog != null)
        {
            ResourceManager.getAnim(dogSke, 11, friendDog.Id);
            dogSke.Reset();

            if (friendDog.TimeFull > UserData.getServerTimeLong())
            {
                dogBehaviour.playIdle();
            }
            else
            {
                dogBehaviour.playHungry();
            }
            dogStatus.showOriginalSkin();
        }
    }
    #endregion friend

    #region dog


    /// <summary>
    /// Rebuilds the dog from pet slot 0. A positive type is used as the new pet id and sent to the
    /// server; type 0 redraws the pet's own Id without a send. Example: refreshDogStatus(3) calls
    /// changeDogAnim(pet, 3) with sendServer true.
    /// </summary>
    public void refreshDogStatus(int type = 0, bool randomPos = false)
    {
        hideNotifyRescueDog();
        Farm.MsgPet activePet = UserData.instance.GetActivePet(0);
        if (activePet != null)
        {
            // Inside the pet house these scene objects are left as they are.
            if (!UserData.s_isInPetHouse)
            {
                petHouse.enabled = true;
                foolbowl.enabled = true;
                petHouse.gameObject.SetActive(true);
                dogSke.gameObject.SetActive(true);
            }
            if (type > 0)
            {
                changeDogAnim(activePet, type);
            }
            else
            {
                changeDogAnim(activePet, activePet.Id, false);// Lan dau Enter Game , Thay Pet , ko Send Server
            }
            // An unexpired skin overrides the animation just loaded and seeds remainTimeSkinDog,
            // which is what lets Update notice the skin expiring.
            if ((activePet.CurSkin > 0) && (activePet.TimeSkin > UserData.getServerTimeLong()))
            {
                checkRemainTimeSkinDog();
                excuteChangeDogSkin(activePet.CurSkin);
            }
            // A fed dog seeds remainTimeDog and hides the bowl hint; a hungry one shows it.
            if (activePet.TimeFull > UserData.getServerTimeLong())
            {
                playDogIdle();
                notifyFoodBowl.SetActive(false);
                checkRemainTimeDog();
            }
            else
            {
                dogBehaviour.playHungry();
                notifyFoodBowl.SetActive(true);
            }
            changeHouse(UserData.instance.GetPetHouseID(0), false);  //Thay PetHouse theo Pet
            if (randomPos)
            {
                dogBehaviour.randomPosition();
            }
        }
        else
        {
            stealGold.SetActive(false);
            stealBug.SetActive(false);
            dogSke.gameObject.SetActive(false);

            // keo cho di...
            changeHouse(1, false);
        }

        // Runs in both branches, so the markers reflect the diary even with no dog, and can show
        // the markers this branch just hid.
        UpdateBowl();
    }

    /// <summary>
    /// The gold and bug markers of all three gardens follow the diary's CollectedGold and
    /// CollectLadyBug counts together, each shown only when its count is above zero.
    /// </summary>
    public void UpdateBowl()
    {
        if (UserData.instance.petDiary.CollectedGold > 0)
        {
            stealGold.SetActive(true);
            catStealGold.SetActive(true);
            penguinStealGold.SetActive(true);
        }
        else
        {
            stealGold.SetActive(false);
            catStealGold.SetActive(false);
            penguinStealGold.SetActive(false);
        }
        if (UserData.instance.petDiary.CollectLadyBug > 0)
        {
            stealBug.SetActive(true);
            catStealBug.SetActive(true);
            penguinStealBug.SetActive(true);
        }
        else
        {
            stealBug.SetActive(false);
            catStealBug.SetActive(false);
            penguinStealBug.SetActive(false);
        }
    }

    public void playDogIdle()
    {
        dogBehaviour.playIdle();
    }
    public void playDogAngry()
    {
        dogBehaviour.playBite();
    }

    public void playCatIdle()
    {
        catBehaviour.playIdle();
    }
    public void playCatAngry()
    {
        catBehaviour.playBite();
    }

    public void playPenguinIdle()
    {
        penguinBehaviour.playIdle();
    }
    public void playPenguinAngry()
    {
        penguinBehaviour.playBite();
    }


    /// <summary>
    /// Cho Dog
    /// </summary>
    /// <param name="pet"></param>
    public void changeDogAnim(Farm.MsgPet pet, int petID, bool sendServer = true)
    {
        dogStatus.hide();

        String skinName = PetInfo.GetStringSkinFromPet(0, pet);
        dogSke.initialSkinName = skinName;

        ResourceManager.getAnimDog(petID, dogSke);
        dogSke.Reset();
        playDogIdle();


        int useType = UserData.instance.SetUseThisDog(petID);
        if (sendServer)
        {

            UserData.instance.send_ChangePet(pet.Type, useType);

        }
        dogNotify.SetActive(false);
        // The skill hint appears only once per pet id on this device: the PlayerPrefs key is 0
        // until first shown, then 1. Example: petID 3 shows it once and stores notifySkillDog_3 =
        // 1. Pet id 1 never shows it.
        if ((petID > 1) && PlayerPrefs.GetInt("notifySkillDog_" + petID) == 0)
        {
            PlayerPrefs.SetInt("notifySkillDog_" + petID, 1);
            dogNotify.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike changeCatHouse and changePenguinHouse, this has no friend-garden check and always
    /// stores the id. It stores slot 0 and sends 0, while the cat stores 1 and sends 2 and the
    /// penguin stores 2 and sends 3; keep each pair matched when editing.
    /// </summary>
    public void changeHouse(int type, bool sendServer = true)
    {

        ResourceManager.getSprite(18, type, ref petHouse);
        ResourceManager.getSprite("foodbowl_" + type, ref foolbowl, true);
        UserData.instance.SetPetHouseID(0, type);// Set PetHouseId
        if (sendServer)
        {
            UserData.instance.send_ChangeHouse(type, 0);
        }


    }

    /// <summary>
    /// Reverts to the base pet Id when the skin has expired, or applies CurSkin when it is still
    /// valid; both go through the smoke effect.
    /// </summary>
    public void refreshDogSkin(int skinID = 0)
    {
        Farm.MsgPet activePet = UserData.instance.GetActivePet(0);
        if (activePet != null)
        {
            checkRemainTimeSkinDog();
            if (activePet.TimeSkin > UserData.getServerTimeLong())
            {
                StartCoroutine(ChangeDogSkinWitheffect(activePet.CurSkin));
            }
            else
            {
                StartCoroutine(ChangeDogSkinWitheffect(activePet.Id));
            }
        }
    }

    /// <summary>
    /// The smoke effect is hidden again by onSkinEffectAnimComplete; the 0.3 second wait times the
    /// swap under the smoke.
    /// </summary>
    IEnumerator ChangeDogSkinWitheffect(int skinID, bool needEffect = true)
    {
        if (needEffect)
        {
            dogSkinEffect.gameObject.SetActive(true);
            ResourceManager.getAnim("effect_smoke", dogSkinEffect);
            dogSkinEffect.Reset();
            dogSkinEffect.state.SetAnimation(0, string.Empty, false, onSkinEffectAnimComplete);
        }
        yield return new WaitForSeconds(0.3f);
        excuteChangeDogSkin(skinID);
    }
    public void onSkinEffectAnimComplete()
    {
        dogSkinEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// getAnimDog takes either a skin id or a pet id here, depending on the caller.
    /// </summary>
    public void excuteChangeDogSkin(int dogType)
    {
        ResourceManager.getAnimDog(dogType, dogSke);
        dogSke.Reset();
        playDogIdle();
    }
    public void callbackSkinEffect(int skindID)
    {
    }

    #endregion dog


    #region Gift Update

    public void UpdateGiftboxAnim()
    {
    }

    #endregion gift Update

    #region chest

    /// <summary>
    /// SpawnGifts runs 1.3 seconds after the start regardless of the open animation's length, while
    /// HideChest is scheduled 2 seconds after that animation ends. HideChest cancels any pending
    /// SpawnGifts, so if it fires first no items spawn and no amounts are added.
    /// </summary>
    public void StartOpenChest(List<Farm.MsgItem> items)
    {
        currentChestContent = items;


        chestSke.state.SetAnimation(0, "act_open", false, OnStartAnimComplete);
        Invoke("SpawnGifts", 1.3f);


    }

    /// <summary>
    /// Event items are used only if stored before SpawnGifts runs; SpawnGifts clears them
    /// afterwards, while the main content list stays set.
    /// </summary>
    public void SetOpenChetEventItem(List<Farm.MsgItem> items)
    {
        currentChestEventItem = items;
    }

    public void ShowIdleChest()
    {
        chestSke.skeleton.SetToSetupPose();
        chestSke.state.SetAnimation(0, "act_idle", true);
    }

    public void OnStartAnimComplete()
    {
        chestSke.state.SetAnimation(0, "act_openidle", true);
        Invoke("HideChest", 2f);
    }

    /// <summary>
    /// Main items fly out at once and are added to the player's amounts with a HUD refresh; event
    /// items only fly out, delayed by count × 0.5 + 0.2 seconds. Example: 3 main items delay event
    /// items by 1.7 seconds; an empty list keeps the delay at 0.
    /// </summary>
    public void SpawnGifts()
    {
        float flyItemDelay = 0;
        if (currentChestContent != null)
        {
            Global.SpamItem.SpamResource(currentChestContent, spawnPoint.position, flyItemDelay);
            UserData.instance.updateItemAmount(currentChestContent, true);
            UserData.instance.refreshHUD();
            if (currentChestContent.Count > 0)
            {
                flyItemDelay = currentChestContent.Count * 0.5f + 0.2f;
            }
        }

        if (currentChestEventItem != null)
        {
            Global.SpamItem.SpamResource(currentChestEventItem, spawnPoint.position, flyItemDelay);
            currentChestEventItem = null;
        }

    }

    /// <summary>
    /// Cancels both pending invokes so a manual call does not leave a late spawn or a second hide
    /// queued.
    /// </summary>
    public void HideChest()
    {
        if (IsInvoking("SpawnGifts"))
            CancelInvoke("SpawnGifts");
        if (IsInvoking("HideChest"))
            CancelInvoke("HideChest");
        chestBtn.SetActive(false);
    }

    #endregion chest

    #region bone&food

    /// <summary>
    /// Tutorial chain: after the fall the bone plays "act_eat", then feedBoneCookieRescueDog3 hides
    /// it, without the dog's eat animation.
    /// </summary>
    void feedBoneCookieRescueDog2()
    {
        boneSke.state.SetAnimation(0, "act_eat", false, feedBoneCookieRescueDog3);
    }

    void feedBoneCookieRescueDog3()
    {
        boneSke.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ids 1, 2 and 4 pick the bone animation; any other id keeps whatever animation the bone
    /// skeleton last loaded. Outside the tutorial the dog eats after the fall, the hungry hint is
    /// hidden and a marker with the bone id and amount -1 floats from the bowl.
    /// </summary>
    public void feedBone(int boneID, bool tutorial = false)
    {
        boneSke.gameObject.SetActive(true);
        if (boneID == 1)
        {
            ResourceManager.getAnim("bone cookie", boneSke);
        }
        else
            if (boneID == 2)
        {
            ResourceManager.getAnim("bone", boneSke);
        }
        else
            if (boneID == 4)//boneweek
        {
            ResourceManager.getAnim("boneweek", boneSke);
        }
        boneSke.Reset();
        boneSke.state.SetAnimation(0, "act_fall", false, playDogEat);
        if (tutorial)
        {
            boneSke.state.SetAnimation(0, "act_fall", false, feedBoneCookieRescueDog2);
        }
        else
        {
            boneSke.state.SetAnimation(0, "act_fall", false, playDogEat);
            notifyFoodBowl.SetActive(false);
            Global.SpamItem.SpamResource(17, boneID, -1, foolbowl.transform.position);
        }
    }



    /// <summary>
    /// The bone keeps looping "act_standby" and stays visible until hideBone is called.
    /// </summary>
    public void playDogEat()
    {
        boneSke.state.SetAnimation(0, "act_standby", true);
        dogBehaviour.playEat();
    }

    public void hideBone()
    {
        boneSke.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only in the player's own garden; the dog house object is activated so the hint has its house
    /// to show on.
    /// </summary>
    public void showNotifyRescueDog()
    {
        if (!UserData.s_isInFriendGarden)
        {
            notifyRescue2.SetActive(true);
            petHouse.gameObject.SetActive(true);
        }
    }
    public void hideNotifyRescueDog()
    {
        if (notifyRescue2 != null)
        {
            notifyRescue2.SetActive(false);
        }
    }

    #endregion bone&food

    #region Click Objs

    public void turnOnCollisionFoodbowl()
    {
        foolbowl.GetComponent<Collider2D>().enabled = true;
    }
    public void turnOFFCollisionFoodbowl()
    {
        foolbowl.GetComponent<Collider2D>().enabled = false;
    }

    /// <summary>
    /// Pending stolen gold or bugs are collected first, and the reply lands in
    /// callback_CollectGoldPet. Only with nothing to collect does the click open the pet room and
    /// feed a hungry dog, or show the status of a fed one.
    /// </summary>
    public void onClick_foodBowl()
    {
        if (UserData.s_isInFriendGarden) return;
        if (InterfaceHandler.s_isStateLock) return;
        if ((UserData.instance.petDiary.CollectedGold > 0) || UserData.instance.petDiary.CollectLadyBug > 0)
        {
            UserData.instance.send_collectGoldPet();
        }
        else
        {
            Farm.MsgPet activePet = UserData.instance.GetActivePet(0);
            if (activePet != null)
            {

                if (activePet.TimeFull < UserData.getServerTimeLong())
                {
                    onClickDogHouse();
                    PetRoomController.instance.OnSelectPet(activePet.Type, activePet.Id);
                    PetRoomController.instance.EventFeed();
                }
                else
                    dogStatus.show();
            }
        }
    }

    public void onClickCatFoodBowl()
    {
        if (UserData.s_isInFriendGarden) return;
        if (InterfaceHandler.s_isStateLock) return;

        if ((UserData.instance.petDiary.CollectedGold > 0) || UserData.instance.petDiary.CollectLadyBug > 0)
        {
            UserData.instance.send_collectGoldPet();
        }
        else
        {
            // HavePet is checked before GetMsgPet, so a player without a cat gets no response from
            // the click.
            if (PetController.instance.HavePet(1))
            {
                Farm.MsgPet activePet = PetController.instance.GetMsgPet(1);
                if (activePet.TimeFull < UserData.getServerTimeLong())
                {
                    onClickCatHouse();
                    PetRoomController.instance.OnSelectPet(activePet.Type, activePet.Id);
                    PetRoomController.instance.EventFeed();
                }
                else
                    catStatus.show();
            }
        }
    }

    public void onClickPenguinFoodBowl()
    {
        if (UserData.s_isInFriendGarden) return;
        if (InterfaceHandler.s_isStateLock) return;

        if ((UserData.instance.petDiary.CollectedGold > 0) || UserData.instance.petDiary.CollectLadyBug > 0)
        {
            UserData.instance.send_collectGoldPet();
        }
        else
        {
            if (PetController.instance.HavePet(2))
            {
                Farm.MsgPet activePet = PetController.instance.GetMsgPet(2);
                if (activePet.TimeFull < UserData.getServerTimeLong())
                {
                    onClickPenguinHouse();
                    PetRoomController.instance.OnSelectPet(activePet.Type, activePet.Id);
                    PetRoomController.instance.EventFeed();
                }
                else
                    penguinStatus.show();
            }
        }
    }

    /// <summary>
    /// The returned items fly out from the dog garden's gold marker position whichever garden is
    /// showing.
    /// </summary>
    public void callback_CollectGoldPet(List<Farm.MsgItem> list)
    {
        stealGold.SetActive(false);
        stealBug.SetActive(false);



        Global.SpamItem.SpamObject(list, stealGold.transform.position);

        catStealGold.SetActive(false);
        catStealBug.SetActive(false);
    }

    public void onClickCatHouse()
    {
        if (InterfaceHandler.s_isStateLock) return;
        if (UserData.s_isInFriendGarden) return;
        if (!UserData.instance.IsUserHaveAPet(1)) return;
        // The house counts as clickable only while its SpriteRenderer is enabled. After switching
        // to the cat home, the shop button is re-anchored to the bottom-left corner at a fixed
        // offset.
        SpriteRenderer renderert = catHouse.gameObject.GetComponent<SpriteRenderer>();

        if (renderert.enabled)
        {
            UserData.instance.goToCatHome();
            RectTransform shopCon = Global.interfaceHandler.BtnShop.GetComponent<RectTransform>();
            shopCon.anchorMin = Vector2.zero;
            shopCon.anchorMax = Vector2.zero;
            shopCon.anchoredPosition = new Vector2(127, 366);
        }
    }

    public void onClickDogHouse()
    {
        if (InterfaceHandler.s_isStateLock) return;
        // In a friend's garden the ownership check is skipped, but the inner branch then only
        // hides notifyHouse; navigation to the dog home happens only in the player's own garden.
        if (UserData.s_isInFriendGarden || UserData.instance.IsUserHaveAPet(0))
        {
            SpriteRenderer renderert = petHouse.gameObject.GetComponent<SpriteRenderer>();
            if (renderert.enabled)  //Check kiem tra
            {
                notifyHouse.SetActive(false);
                if (!UserData.s_isInFriendGarden)
                {
                    UserData.instance.goToDogHome();
                    RectTransform shopCon = Global.interfaceHandler.BtnShop.GetComponent<RectTransform>();
                    shopCon.anchorMin = Vector2.zero;
                    shopCon.anchorMax = Vector2.zero;
                    shopCon.anchoredPosition = new Vector2(127, 366);
                }

            }

        }
    }

    public void onClickPenguinHouse()
    {
        if (InterfaceHandler.s_isStateLock) return;
        if (UserData.s_isInFriendGarden) return;
        if (!UserData.instance.IsUserHaveAPet(2)) return;
        SpriteRenderer renderert = penguinHouse.gameObject.GetComponent<SpriteRenderer>();

        if (renderert.enabled)
        {
            UserData.instance.goToPenguinHome();
            RectTransform shopCon = Global.interfaceHandler.BtnShop.GetComponent<RectTransform>();
            shopCon.anchorMin = Vector2.zero;
            shopCon.anchorMax = Vector2.zero;
            shopCon.anchoredPosition = new Vector2(127, 366);
        }
    }

    public void onClickDogRescue()
    {
        if (InterfaceHandler.s_isStateLock) return;
        Global.dogTutorial.show();
    }

    public void onClickDog()
    {
        if (InterfaceHandler.s_isStateLock) return;
        // Clears the skill hint that changeDogAnim raises once per dog id.
        dogNotify.SetActive(false);
        DogSkillControl.instance.show();
    }

    public void onClickCat()
    {
        if (InterfaceHandler.s_isStateLock) return;
        PetController.instance.ClickCat();
    }

    public void onclickPenguin()
    {
        if (InterfaceHandler.s_isStateLock) return;
        PetController.instance.ClickPenguin();
    }

    #endregion Click Objs

    #region EVENT

    public void showDogWorking()
    {
        dogStatus.showWorking();

        // The sniff plays once and returns to idle through playDogIdle as its completion callback.
        dogSke.state.SetAnimation(0, "act_sniff", false, playDogIdle);
    }

    public void hideDogWorking()
    {
        dogStatus.hide();
    }

    Farm.PetSniffType curPetSniffType;

    /// <summary>
    /// Stores the sniff type and sends the request two seconds later by method name; the status
    /// stays on "working" until callbackDogSniff hides it.
    /// </summary>
    public void dogSniff(Farm.PetSniffType SniffType)
    {
        showDogWorking();
        curPetSniffType = SniffType;
        Invoke("calldogSniff", 2);
    }

    public void calldogSniff()
    {
        // Friend sniff types go to send_PetSniff and stranger types to send_PetStrangerSniff; any
        // other type sends nothing and leaves the working status visible.
        if (curPetSniffType == Farm.PetSniffType.PET_SNIFF_FRIEND_HAS_BUG
            || curPetSniffType == Farm.PetSniffType.PET_SNIFF_FRIEND_HAS_GOLD
            || curPetSniffType == Farm.PetSniffType.PET_SNIFF_FRIEND_HAS_WORM
            || curPetSniffType == Farm.PetSniffType.PET_SNIFF_FRIEND_HAS_HUNGRY_PET)
        {
            UserData.instance.send_PetSniff(curPetSniffType);
            Debug.Log("send_PetSniff");
        }
        else if (curPetSniffType == Farm.PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_BUG
            || curPetSniffType == Farm.PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_GOLD
                 || curPetSniffType == Farm.PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_WORM
                      || curPetSniffType == Farm.PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_HUNGRY_PET)
        {
            UserData.instance.send_PetStrangerSniff(curPetSniffType);
        }
    }

    public void callbackDogSniff(Farm.ResponsePetSniff response)
    {
        dogStatus.hide();

        FriendListPanel.instance.showWithOrder(response);
    }

    #endregion EVENT

    #region load changetheme

    /// <summary>
    /// All three containers are hidden first, so only one pet area is ever active; a value outside
    /// 1 to 3 still lands in s_currentGarden but leaves every container hidden.
    /// </summary>
    public void LoadBgObjectLocation(int location)
    {
        dogContainer.SetActive(false);
        catContainer.SetActive(false);
        penguinContainer.SetActive(false);
        s_currentGarden = location;

        if (location == 1)
        {
            dogContainer.SetActive(true);
        }
        else
            if (location == 2)
        {
            catContainer.SetActive(true);
        }
        else
            if (location == 3)
        {
            penguinContainer.SetActive(true);
        }
    }

    #endregion

    /// <summary>
    /// Sprites update in any garden, but the house id is stored and sent only in the player's own
    /// garden, so a friend's cat house can be shown without changing the player's data.
    /// </summary>
    public void changeCatHouse(int type, bool sendServer = true)
    {
        ResourceManager.getSprite(18, type, ref catPetHouse);
        ResourceManager.getSprite("foodbowl_" + type, ref catFoolbowl, true);

        if (!UserData.s_isInFriendGarden)
        {
            UserData.instance.SetPetHouseID(1, type);// Set CatHouse
            if (sendServer)
            {
                UserData.instance.send_ChangeHouse(type, 2);
            }
        }
    }

    /// <summary>
    /// Same flow as changeCatHouse, storing under slot 2 and sending 3 to the server.
    /// </summary>
    public void changePenguinHouse(int type, bool sendServer = true)
    {
        ResourceManager.getSprite(18, type, ref penguinHouse);
        ResourceManager.getSprite("foodbowl_" + type, ref penguinFoodBowl, true);

        if (!UserData.s_isInFriendGarden)
        {
            UserData.instance.SetPetHouseID(2, type);
            if (sendServer)
            {
                UserData.instance.send_ChangeHouse(type, 3);
            }
        }
    }
}
