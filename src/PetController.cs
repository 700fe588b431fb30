/*
 * Shows and drives the cat and penguin pets in the garden background, and runs the dialogs for
 * buying one. It reads pet records from UserData and turns each into NotHave, Waiting or Have,
 * then sets animation, house, click collider and food-bowl notice on BGObjectsHandler. Timed work
 * uses MonoBehaviour.Invoke by method name: GetPetState schedules the wake-up, PetWakeUp blocks
 * refreshes for two seconds, and CheckHungry schedules its own re-check for when the pet gets
 * hungry. Update consumes the static needCheck flags only once BGObjectsHandler exists and the
 * matching garden (2 for cat, 3 for penguin) is current.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using System;
using GameCore;

public class PetController : MonoBehaviour
{

    public const int CAT_COL_INDEX = 0;
    public const int PENGUIN_COL_INDEX = 1;

    /// <summary>
    /// Shop item ids passed to UserData.getShopItem for both the price display and the buy request.
    /// Female and male cats are separate items, while the penguin has a single item.
    /// </summary>
    private const int CAT_MALE_STORE_ID = 24001;
    private const int CAT_FEMALE_STORE_ID = 24002;
    private const int PENGUIN_STORE_ID = 27001;

    /// <summary>
    /// The two selection dialogs. Close picks which one to hide from currentDialogType.
    /// </summary>
    public GameObject selectCatDialog;
    public GameObject selectPenguinDialog;

    /// <summary>
    /// Cat choice widgets. LoadResource swaps the two backgrounds, selected markers and choose
    /// buttons whenever the chosen gender changes.
    /// </summary>
    public Image femaleCatBG;
    public Image maleCatBG;
    public Text femaleCatName;
    public Text maleCatName;
    public Button femaleChooseBtn;
    public Button maleChooseBtn;

    public GameObject selectedFemaleGO;
    public GameObject selectedMaleGO;

    public Text selectCatDesc;
    public Image femaleCat;
    public Image maleCat;
    /// <summary>
    /// Each price has three texts. The plain one is shown when there is no discount; the Display
    /// and Real pair is shown instead when the real price is below the display price.
    /// </summary>
    public Text diamondPrice;
    public Text diamondPriceDisplay;
    public Text diamondPriceReal;
    public Text goldPrice;
    public Text goldPriceDisplay;
    public Text goldPriceReal;
    public Text goldPriceDesc;

    public Text penguinName;
    public Image imgPenguin;
    public Text diamondPricePenguin;
    public Text diamondPriceDisplayPenguin;
    public Text diamondPriceRealPenguin;
    public Text goldPricePenguin;
    public Text goldPriceDisplayPenguin;
    public Text goldPriceRealPenguin;
    public Text goldPriceDescPenguin;

    /// <summary>
    /// Cached pet states, refreshed by UpdateCatState/UpdatePenguinState and after a purchase.
    /// ClickCat and ClickPenguin branch on them without asking UserData again.
    /// </summary>
    [HideInInspector]
    public PetState curCatState;
    [HideInInspector]
    public PetState curPenguinState;

    /// <summary>
    /// Records which selection dialog was last opened, so Close knows which one to hide.
    /// </summary>
    private int currentDialogType;
    /// <summary>
    /// Starts at female, so the first time the cat dialog opens it shows the female item's prices
    /// and marks female as selected.
    /// </summary>
    private int currentSelectedCat = (int)Farm.Gender.FEMALE;
    /// <summary>
    /// Requests for a visual refresh. Update runs the matching refresh once and clears the flag,
    /// but only while the matching garden is shown; until then the flag stays set.
    /// </summary>
    public static bool needCheckCatData;
    public static bool needCheckPenguinData;
    /// <summary>
    /// True from the moment a selection dialog is opened until Close runs.
    /// </summary>
    public static bool isShow;
    /// <summary>
    /// Set by PetWakeUp and cleared two seconds later by DoneCatWakeUp/DonePenguinWakeUp. While
    /// set, a refresh in the own garden is skipped so it does not replace the get-out animation
    /// with a sleep or idle one.
    /// </summary>
    private bool isCatWakingUp = false;
    private bool isPenguinWakingUp = false;

    /// <summary>
    /// Names, sprites and the wake-up description only need loading once per controller; prices are
    /// reloaded on every LoadResource call.
    /// </summary>
    private bool isCatResourceLoaded = false;
    private bool isPenguinResourceLoaded = false;

    /// <summary>
    /// Set in Start, so it is null until then; ShowChooseCatStatic does nothing while it is null.
    /// </summary>
    public static PetController instance = null;
    // Use this for initialization
    void Start()
    {
        // Both pets start as NotHave until the first refresh reads the real data.
        instance = this;
        curCatState = PetState.NotHave;
        curPenguinState = PetState.NotHave;
    }

    // Update is called once per frame
    void Update()
    {
        // Every refresh writes into BGObjectsHandler, so nothing runs until it exists.
        if (BGObjectsHandler.instance != null)
        {
            // The garden number ties each refresh to the scene holding that pet. A flag raised
            // while another garden is shown waits here until the right garden is current.
            if (needCheckCatData && BGObjectsHandler.s_currentGarden == 2)
            {
                UpdateCatState();
                needCheckCatData = false;
            }
            if (needCheckPenguinData && BGObjectsHandler.s_currentGarden == 3)
            {
                UpdatePenguinState();
                needCheckPenguinData = false;
            }
        }
            
    }

    /// <summary>
    /// Asks the server to wake the active pet early, paying with diamonds. The pet's list position
    /// comes from getIndexOfPet. Does nothing when the pet type has no active record.
    /// </summary>
    public void QuickWake(int pType)
    {
        Farm.MsgPet mPet = GetMsgPet(pType);
        if (mPet != null)
        {
            UserData.instance.sendRequestQuickWake(mPet.Type, mPet.Id, UserData.instance.getIndexOfPet(mPet.Type, mPet.Id), Farm.MoneyType.USE_DIAMOND);
        }
    }

    /// <summary>
    /// Rebuilds the penguin's look from UserData: state, position, house, skeleton, collider, then
    /// an animation. Friend-garden data is used when UserData.s_isInFriendGarden is set.
    /// </summary>
    public void UpdatePenguinState()
    {
        // During a wake-up in the own garden the refresh is skipped; in a friend's garden it
        // always runs.
        if (!isPenguinWakingUp || UserData.s_isInFriendGarden)
        {
            // Every branch below ends with the same animation name.
            string animdb = "penguins";
            if (HavePet(UserData.PET_PENGUIN_INDEX, UserData.s_isInFriendGarden))
            {
                curPenguinState = GetPetState(UserData.PET_PENGUIN_INDEX, UserData.s_isInFriendGarden);
                Farm.MsgPet penguin = GetMsgPet(UserData.PET_PENGUIN_INDEX, UserData.s_isInFriendGarden);
                if (penguin != null)
                {
                    if (penguin.Id == 1)
                    {
                        animdb = "penguins";
                    }

                    BGObjectsHandler.instance.penguinBehaviour.randomPosition();
                }
                else
                {
                    animdb = "penguins";
                }
                BGObjectsHandler.instance.penguinBehaviour.resetPosition();
                // A house id above zero is used as stored; zero or negative falls back to house 1.
                int penguinPlaceId = UserData.instance.GetPetHouseID(UserData.PET_PENGUIN_INDEX, UserData.s_isInFriendGarden);
                if (penguinPlaceId > 0)
                {
                    BGObjectsHandler.instance.changePenguinHouse(penguinPlaceId);
                }
                else
                {
                    BGObjectsHandler.instance.changePenguinHouse(1);
                }
            }
            else
            {
                animdb = "penguins";
                curPenguinState = PetState.NotHave;
                BGObjectsHandler.instance.penguinBehaviour.resetPosition();
                BGObjectsHandler.instance.changePenguinHouse(1);
            }

            // The animation data is loaded first and the skeleton is reset after, so the reset
            // rebuilds it with the new data.
            ResourceManager.getAnim(animdb, BGObjectsHandler.instance.penguinBehaviour.petSke);
            BGObjectsHandler.instance.penguinBehaviour.petSke.Reset();
            BGObjectsHandler.instance.penguinBehaviour.gameObject.SetActive(true);


            // NotHave and Waiting both show the sleeping penguin. Have hands off to CheckHungry,
            // which picks idle or hungry and may schedule a re-check. The collider is the same in
            // all three cases.
            if (curPenguinState == PetState.NotHave)
            {
                BGObjectsHandler.instance.penguinBtnCollider2D.offset = new Vector2(0, 1);
                BGObjectsHandler.instance.penguinBtnCollider2D.size = new Vector2(2.8f, 3.2f);
                BGObjectsHandler.instance.penguinBehaviour.PenguinPlaySleep();
                BGObjectsHandler.instance.penguinFoodBowl.enabled = true;
                BGObjectsHandler.instance.penguinHouse.enabled = true;
            }
            else if (curPenguinState == PetState.Waiting)
            {
                BGObjectsHandler.instance.penguinBtnCollider2D.offset = new Vector2(0, 1);
                BGObjectsHandler.instance.penguinBtnCollider2D.size = new Vector2(2.8f, 3.2f);
                BGObjectsHandler.instance.penguinBehaviour.PenguinPlaySleep();
                BGObjectsHandler.instance.penguinFoodBowl.enabled = true;
                BGObjectsHandler.instance.penguinHouse.enabled = true;
            }
            else
            {
                BGObjectsHandler.instance.penguinBtnCollider2D.offset = new Vector2(0, 1);
                BGObjectsHandler.instance.penguinBtnCollider2D.size = new Vector2(2.8f, 3.2f);
                CheckHungry(UserData.PET_PENGUIN_INDEX, UserData.s_isInFriendGarden);
                BGObjectsHandler.instance.penguinFoodBowl.enabled = true;
                BGObjectsHandler.instance.penguinHouse.enabled = true;
            }
        }
    }

    /// <summary>
    /// Same flow as UpdatePenguinState for the cat, with two extras: the skeleton asset depends on
    /// the pet id, and a skin is applied from the pet record.
    /// </summary>
    public void UpdateCatState()
    {
        if (!isCatWakingUp || UserData.s_isInFriendGarden)
        {
            string animdb;
            if (HavePet(UserData.PET_CAT_INDEX, UserData.s_isInFriendGarden))
            {
                curCatState = GetPetState(UserData.PET_CAT_INDEX, UserData.s_isInFriendGarden);
                Farm.MsgPet cat = GetMsgPet(UserData.PET_CAT_INDEX, UserData.s_isInFriendGarden);
                if (cat != null)
                {
                    // Id 1 loads "cat_man", any other id loads "cat_girl", and a missing record
                    // also gets "cat_girl".
                    if (cat.Id == 1)
                    {
                        animdb = "cat_man";
                    }
                    else
                    {
                        animdb = "cat_girl";
                    }
                    BGObjectsHandler.instance.catBehaviour.randomPosition();
                }
                else
                {
                    animdb = "cat_girl";
                }
                BGObjectsHandler.instance.catBehaviour.resetPosition();
                // A house id above zero is used as stored; otherwise house 1 is shown.
                int catPlaceId = UserData.instance.GetPetHouseID(UserData.PET_CAT_INDEX, UserData.s_isInFriendGarden);
                if (catPlaceId > 0)
                {
                    BGObjectsHandler.instance.changeCatHouse(catPlaceId);
                }
                else
                {
                    BGObjectsHandler.instance.changeCatHouse(1);
                }
                
            }
            else
            {
                animdb = "cat_girl";
                curCatState = PetState.NotHave;
                BGObjectsHandler.instance.catBehaviour.resetPosition();                
                BGObjectsHandler.instance.changeCatHouse(1);
            }

            ResourceManager.getAnim(animdb, BGObjectsHandler.instance.catBehaviour.petSke);
            // The skin name has to be set before Reset, since the reset rebuilds the skeleton with
            // initialSkinName. It is computed from the active cat record, which may be null when
            // there is no cat.
            BGObjectsHandler.instance.catBehaviour.petSke.initialSkinName = PetInfo.GetStringSkinFromPet((int)Farm.PetType.CAT, GetMsgPet(UserData.PET_CAT_INDEX, UserData.s_isInFriendGarden));
            BGObjectsHandler.instance.catBehaviour.petSke.Reset();
            BGObjectsHandler.instance.catBehaviour.gameObject.SetActive(true);

            // While sleeping or not owned, the click area is offset (2, 2) with size 5 x 4.5. An
            // owned, awake cat moves it to (-0.2, 2) with size 5 x 4.4.
            if (curCatState == PetState.NotHave)
            {
                BGObjectsHandler.instance.catBtnCollider2D.offset = new Vector2(2, 2);
                BGObjectsHandler.instance.catBtnCollider2D.size = new Vector2(5, 4.5f);
                BGObjectsHandler.instance.catBehaviour.CatPlaySleep();
                BGObjectsHandler.instance.catFoodBowl.enabled = true;
                BGObjectsHandler.instance.catHouse.enabled = true;
            }
            else if (curCatState == PetState.Waiting)
            {
                BGObjectsHandler.instance.catBtnCollider2D.offset = new Vector2(2, 2);
                BGObjectsHandler.instance.catBtnCollider2D.size = new Vector2(5, 4.5f);
                BGObjectsHandler.instance.catBehaviour.CatPlaySleep();
                BGObjectsHandler.instance.catFoodBowl.enabled = true;
                BGObjectsHandler.instance.catHouse.enabled = true;
            }
            else
            {
                BGObjectsHandler.instance.catBtnCollider2D.offset = new Vector2(-0.2f, 2);
                BGObjectsHandler.instance.catBtnCollider2D.size = new Vector2(5, 4.4f);
                CheckHungry(UserData.PET_CAT_INDEX, UserData.s_isInFriendGarden);
                BGObjectsHandler.instance.catFoodBowl.enabled = true;
                BGObjectsHandler.instance.catHouse.enabled = true;
            }

        }
       
    }

    /// <summary>
    /// Plays the get-out animation and marks the pet as waking. Two seconds later DoneCatWakeUp or
    /// DonePenguinWakeUp clears the mark and runs CheckHungry. Only the cat plays a sound. Any
    /// other pType does nothing.
    /// </summary>
    public void PetWakeUp(int pType)
    {
        if (pType == UserData.PET_CAT_INDEX)
        {
            Global.sound.play(enumSound.SFX_Cat);
            BGObjectsHandler.instance.catFoodBowl.enabled = true;
            BGObjectsHandler.instance.catHouse.enabled= true;
            BGObjectsHandler.instance.catBehaviour.CatPlayGetOut();
            isCatWakingUp = true;
            Invoke("DoneCatWakeUp", 2f);
        }
        else if (pType == UserData.PET_PENGUIN_INDEX)
        {
            BGObjectsHandler.instance.penguinFoodBowl.enabled = true;
            BGObjectsHandler.instance.penguinHouse.enabled = true;
            BGObjectsHandler.instance.penguinBehaviour.PenguinPlayGetOut();
            isPenguinWakingUp = true;
            Invoke("DonePenguinWakeUp", 2f);
        }
    }

    /// <summary>
    /// Parameterless wrapper so Invoke, which calls methods by name without arguments, can trigger
    /// the wake-up that GetPetState schedules.
    /// </summary>
    void PenguinWakeUp()
    {
        PetWakeUp(UserData.PET_PENGUIN_INDEX);
    }

    /// <summary>
    /// Invoke target that GetPetState schedules for the cat's wake-up.
    /// </summary>
    void CatWakeUp()
    {
        PetWakeUp(UserData.PET_CAT_INDEX);
    }

    /// <summary>
    /// This and the next three methods are Invoke targets that CheckHungry schedules. The Friend
    /// variants pass true so the re-check reads friend-garden data.
    /// </summary>
    public void RecheckIsCatHungry()
    {
        CheckHungry(UserData.PET_CAT_INDEX);
    }

    public void RecheckIsFriendCatHungry()
    {
        CheckHungry(UserData.PET_CAT_INDEX, true);
    }

    public void RecheckIsPenguinHungry()
    {
        CheckHungry(UserData.PET_PENGUIN_INDEX);
    }

    public void RecheckIsFriendPenguinHungry()
    {
        CheckHungry(UserData.PET_PENGUIN_INDEX, true);
    }


    /// <summary>
    /// Shows idle or hungry for an owned pet, depending on whether its full-until time is still
    /// ahead of server time. When not hungry, it schedules its own re-check for the moment the pet
    /// becomes hungry. Does nothing when the pet is not owned.
    /// </summary>
    public void CheckHungry(int petType, bool isFriendPet = false)
    {
        if (HavePet(petType, isFriendPet))
        {
            Farm.MsgPet myPet = GetMsgPet(petType, isFriendPet);
            // A TimeFull equal to the current server time falls into the hungry branch.
            if (myPet.TimeFull > UserData.getServerTimeLong())
            {
                //no hungry
                long remainingTime = myPet.TimeFull - UserData.getServerTimeLong();
                // Invoke takes seconds, and remainingTime is in the same unit as server time. For
                // example, TimeFull 1000 and server time 940 give a re-check 60 later, which then
                // lands in the hungry branch.
                if (petType == UserData.PET_CAT_INDEX)
                {
                    BGObjectsHandler.instance.playCatIdle();
                    BGObjectsHandler.instance.notifyCatFoodBowl.SetActive(false);
                    if (isFriendPet)
                    {
                        Invoke("RecheckIsFriendCatHungry", remainingTime);
                    }
                    else
                    {
                        Invoke("RecheckIsCatHungry", remainingTime);
                    }
                }
                else if (petType == UserData.PET_PENGUIN_INDEX)
                {
                    BGObjectsHandler.instance.playPenguinIdle();
                    BGObjectsHandler.instance.notifypenguinFoodBowl.SetActive(false);
                    if (isFriendPet)
                    {
                        Invoke("RecheckIsFriendPenguinHungry", remainingTime);
                    }
                    else
                    {
                        Invoke("RecheckIsPenguinHungry", remainingTime);
                    }
                }
            }
            else
            {
                //hungry
                if (petType == UserData.PET_CAT_INDEX)
                {
                    BGObjectsHandler.instance.catBehaviour.playHungry();
                    if (!isFriendPet)
                    {
                        BGObjectsHandler.instance.notifyCatFoodBowl.SetActive(true);
                    }
                    else
                    {
                        BGObjectsHandler.instance.notifyCatFoodBowl.SetActive(false);
                    }
                }
                else
                {
                    //penguin hungry
                    BGObjectsHandler.instance.penguinBehaviour.playHungry();
                    if (!isFriendPet)
                    {
                        BGObjectsHandler.instance.notifypenguinFoodBowl.SetActive(true);
                    }
                    else
                    {
                        BGObjectsHandler.instance.notifypenguinFoodBowl.SetActive(false);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Invoked two seconds after PetWakeUp. Clearing the flag lets refreshes run again, and
    /// CheckHungry picks the animation that follows the get-out one.
    /// </summary>
    void DonePenguinWakeUp()
    {
        isPenguinWakingUp = false;
        CheckHungry(UserData.PET_PENGUIN_INDEX);
    }

    /// <summary>
    /// Cat counterpart of DonePenguinWakeUp, again for the own garden only.
    /// </summary>
    void DoneCatWakeUp()
    {
        isCatWakingUp = false;
        CheckHungry(UserData.PET_CAT_INDEX);
    }


    /// <summary>
    /// Ignored in a friend's garden. In the own garden: an owned penguin opens its status panel
    /// only while hungry, a sleeping one always opens it, and an unowned one opens the buy dialog.
    /// </summary>
    public void ClickPenguin()   // click on the Penguin
    {
        if (UserData.s_isInFriendGarden)
        {
            return;
        }
        if (curPenguinState == PetState.Have)
        {
            if (!UserData.s_isInFriendGarden && IsPetHungry(UserData.PET_PENGUIN_INDEX))
            {
                BGObjectsHandler.instance.penguinStatus.show();
            }
        }
        else if (curPenguinState == PetState.NotHave)
        {
            ShowChoosePengiun();
        }
        else if (curPenguinState == PetState.Waiting)
        {
            BGObjectsHandler.instance.penguinStatus.show();
        }
    }

    /// <summary>
    /// Ignored in a friend's garden. An owned cat opens the skill order dialog when fed and its
    /// status panel when hungry. A sleeping cat shows its status panel, and an unowned one opens
    /// the buy dialog.
    /// </summary>
    public void ClickCat()   //click on the Cat
    {
        if (UserData.s_isInFriendGarden)
        {
            return;
        }
        if (curCatState == PetState.Have)
        {
            if (!UserData.s_isInFriendGarden)
            {
                if (!IsPetHungry(UserData.PET_CAT_INDEX))
                {
                    ShowDialogSkill();
                }
                else
                {
                    BGObjectsHandler.instance.catStatus.show();
                }
            }
        }
        else if (curCatState == PetState.NotHave)
        {
            ShowChooseCat();
        }
        else if (curCatState == PetState.Waiting)
        {
            BGObjectsHandler.instance.catStatus.show();
        }
    }

    void ShowDialogSkill()
    {
        CatSkillOrderManager.GetInstance().Show();
    }


    /// <summary>
    /// A sleeping (Waiting) pet counts as owned. Because this goes through GetPetState, calling it
    /// can also schedule a wake-up.
    /// </summary>
    public bool HavePet(int petType, bool isFriendPet = false)
    {
        return GetPetState(petType, isFriendPet) != PetState.NotHave;
    }

    public Farm.MsgPet GetMsgPet(int petType, bool isFriendPet = false)
    {
        return UserData.instance.GetActivePet(petType, isFriendPet);
    }

    /// <summary>
    /// Only the first pet in the collection is inspected. Status 10 means Have; status 3 means
    /// sleeping, and it stays Waiting until SecSleep seconds after TimeLastGrow. A null collection,
    /// an empty one, any other status or a missing constant record gives NotHave.
    /// </summary>
    public PetState GetPetState(int pType, bool isFriendPet = false)
    {
        PetState state = PetState.NotHave;
        Farm.MsgPetCollection myPet = UserData.instance.GetPetCollection(pType, isFriendPet);
        if (myPet != null)
        {
            if (myPet.Pets.Count == 0)
            {
                state = PetState.NotHave;
            }
            else if (myPet.Pets[0].Status == 10)
            {
                state = PetState.Have;
            }
            else if (myPet.Pets[0].Status == 3) // pet is sleeping
            {
                state = PetState.Waiting;
                Farm.MsgPetConst constPet = UserData.instance.GetConstPet(pType, myPet.Pets[0].Id); // Constants of this pet type
                if (constPet != null)
                {
                    // Remaining sleep in seconds. For example, SecSleep 3600, TimeLastGrow 1000
                    // and server time 2800 give 3600 - 1800 = 1800, so the pet stays Waiting and a
                    // wake-up is scheduled 1800 seconds out.
                    long deltaTime = constPet.SecSleep - (UserData.getServerTimeLong() - myPet.Pets[0].TimeLastGrow); // seconds
                    if (deltaTime > 0)
                    {
                        state = PetState.Waiting;
                        if (pType == UserData.PET_CAT_INDEX)
                        {
                            // The IsInvoking check keeps repeated state queries from stacking
                            // several wake-ups for the same pet.
                            if (!IsInvoking("CatWakeUp"))
                            {
                                Invoke("CatWakeUp", deltaTime);
                            }
                        }
                        else if (pType == UserData.PET_PENGUIN_INDEX)
                        {
                            if (!IsInvoking("PenguinWakeUp"))
                            {
                                Invoke("PenguinWakeUp", deltaTime);
                            }
                        }
                    }
                    else
                    {
                        // Once the sleep time has passed, the pet is treated as Have even though
                        // its stored status is still 3.
                        state = PetState.Have;
                    }
                }
                else
                {
                    state = PetState.NotHave;
                }
            }
            else
            {
                state = PetState.NotHave;
            }
        }
        return state;
    }
    //static 
    public static void ShowChooseCatStatic()
    {
        if (instance != null)
        {
            instance.ShowChooseCat();
        }
    }
    /// <summary>
    /// Handles a shop purchase result; anything other than SUCCESS is ignored. On success it stores
    /// the returned pets, closes the dialog, shows the spent currency as a negative amount and adds
    /// the pet to the room. It then loads the animation and plays wake-up or sleep to match the new
    /// pet's status, and finally recomputes the cached state, which may schedule the wake-up.
    /// </summary>
    public void CallBackBuyNewPet(Farm.ResponseShopBuy response)
    {
        if (response.Result == Farm.ResponseCode.SUCCESS)
        {
            if (response.BuyItem.Category == ShopManager.CAT_TYPE)
            {
                UserData.instance.SetPetHouse(response.Pets);
                Close();
                Global.SpamItem.SpamResource(response.MoneyType, -((int)response.SpendMoney), Vector3.zero);
                PetRoomController.instance.mainRoomControl.AddPet((int)Farm.PetType.CAT, (int)response.BuyItem.Type);
                // The bought item's Type is compared with the gender values: male loads "cat_man",
                // anything else "cat_girl".
                if ((int)response.BuyItem.Type == (int)Farm.Gender.MALE)
                {
                    ResourceManager.getAnim("cat_man", BGObjectsHandler.instance.catBehaviour.petSke);
                }
                else
                {
                    ResourceManager.getAnim("cat_girl", BGObjectsHandler.instance.catBehaviour.petSke);
                }

                Farm.MsgPet catPet = GetMsgPet((int)Farm.PetType.CAT);
                // Status 10 means already awake, so the get-out animation plays at once. Status 3
                // means sleeping, so the sleep animation plays and the status panel opens.
                if (catPet.Status == 10)
                {
                    PetWakeUp(UserData.PET_CAT_INDEX);
                }
                else if (catPet.Status == 3)
                {
                    BGObjectsHandler.instance.catBehaviour.CatPlaySleep();
                    BGObjectsHandler.instance.catStatus.show();
                }
             
                curCatState = GetPetState((int)Farm.PetType.CAT);
                
            }
            else if (response.BuyItem.Category == ShopManager.PENGUIN_TYPE)
            {
                UserData.instance.SetPetHouse(response.Pets);
                Close();
                Global.SpamItem.SpamResource(response.MoneyType, -((int)response.SpendMoney), Vector3.zero);
                PetRoomController.instance.mainRoomControl.AddPet((int)Farm.PetType.PENGUIN, (int)response.BuyItem.Type);
                // The penguin animation is loaded only when the bought Type equals the male gender
                // value.
                if ((int)response.BuyItem.Type == (int)Farm.Gender.MALE)
                {
                    ResourceManager.getAnim("penguins", BGObjectsHandler.instance.penguinBehaviour.petSke);
                }

                Farm.MsgPet penguinPet = GetMsgPet((int)Farm.PetType.PENGUIN);
                if (penguinPet.Status == 10)
                {
                    PetWakeUp(UserData.PET_PENGUIN_INDEX);
                }
                else if (penguinPet.Status == 3)
                {
                    BGObjectsHandler.instance.penguinBehaviour.PenguinPlaySleep();
                    BGObjectsHandler.instance.penguinStatus.show();
                }
                curPenguinState = GetPetState((int)Farm.PetType.PENGUIN);
               
                // Only a penguin purchase asks UserData for a fish order as well.
                UserData.instance.requestFishOrder();

            }
        }
    }

    /// <summary>
    /// Opens the penguin buy dialog. Popup id 35 is registered here and removed again in Close; the
    /// cat dialog uses the same id.
    /// </summary>
    public void ShowChoosePengiun()
    {
        currentDialogType = UserData.PET_PENGUIN_INDEX;

        LoadResource(UserData.PET_PENGUIN_INDEX);
        selectPenguinDialog.SetActive(true);
        isShow = true;

        Global.popupList.AddPopup(35);
    }

    /// <summary>
    /// Opens the cat buy dialog for whichever gender is currently selected, starting with female.
    /// </summary>
    public void ShowChooseCat()
    {
        currentDialogType = UserData.PET_CAT_INDEX;
        LoadResource(UserData.PET_CAT_INDEX);
        selectCatDialog.SetActive(true);
        isShow = true;

        Global.popupList.AddPopup(35);
    }

    /// <summary>
    /// Fills a buy dialog. One-time parts (wake-up wait text, names, sprites) load once per
    /// controller. Prices and the gender selection are redone on every call, so choosing another
    /// cat gender only needs this call again. If the shop item is missing, the price texts keep
    /// whatever they showed before.
    /// </summary>
    public void LoadResource(int pType)
    {
        if (pType == UserData.PET_CAT_INDEX)
        {
            if (!isCatResourceLoaded)
            {
                // The wait text comes from the constants for pet id 1 and is used for both
                // genders.
                Farm.MsgPetConst petConst = UserData.instance.GetConstPet(UserData.PET_CAT_INDEX, 1); 
                if (petConst != null)
                {
                    //(cat)No matter cat is male or female then can be wake up after timeWakeUp
                    goldPriceDesc.text = ResourceManager.getText("cat_wake_up_later").Replace("<time>", Utils.ConvertLongSecondToString(petConst.SecSleep, TIME_FORMAT.HOURS));
                }
                femaleCatName.text = ResourceManager.getName(ShopManager.CAT_TYPE, (int)Farm.Gender.FEMALE);
                maleCatName.text = ResourceManager.getName(ShopManager.CAT_TYPE, (int)Farm.Gender.MALE);
                ResourceManager.getSprite(ShopManager.CAT_TYPE, (int)Farm.Gender.FEMALE, ref femaleCat, true);
                ResourceManager.getSprite(ShopManager.CAT_TYPE, (int)Farm.Gender.MALE, ref maleCat, true);
                isCatResourceLoaded = true;
            }

            string catName;

            if (currentSelectedCat == (int)Farm.Gender.FEMALE)
            {
                Farm.MsgShopItem item = UserData.instance.getShopItem(CAT_FEMALE_STORE_ID);
                if (item != null)
                {
                    // A discount is shown when the real price is below the display price. For
                    // example, PriceDiamond 80 with DisplayPriceDiamond 100 shows "100" and "80"
                    // and hides the plain text; 100 against 100 shows only the plain "100".
                    if (item.PriceDiamond < item.DisplayPriceDiamond)
                    {
                        diamondPrice.gameObject.SetActive(false);
                        diamondPriceDisplay.gameObject.SetActive(true);
                        diamondPriceReal.gameObject.SetActive(true);
                        diamondPriceDisplay.text = Utils.convertNumberToStringWithCommas(item.DisplayPriceDiamond);
                        diamondPriceReal.text = Utils.convertNumberToStringWithCommas(item.PriceDiamond);
                    }
                    else
                    {
                        diamondPrice.gameObject.SetActive(true);
                        diamondPriceDisplay.gameObject.SetActive(false);
                        diamondPriceReal.gameObject.SetActive(false);
                        diamondPrice.text = Utils.convertNumberToStringWithCommas(item.PriceDiamond);
                    }

                    if (item.PriceGold < item.DisplayPriceGold)
                    {
                        goldPrice.gameObject.SetActive(false);
                        goldPriceDisplay.gameObject.SetActive(true);
                        goldPriceReal.gameObject.SetActive(true);
                        goldPriceDisplay.text = Utils.convertNumberToStringWithCommas(item.DisplayPriceGold);
                        goldPriceReal.text = Utils.convertNumberToStringWithCommas(item.PriceGold);
                    }
                    else
                    {
                        goldPrice.gameObject.SetActive(true);
                        goldPriceDisplay.gameObject.SetActive(false);
                        goldPriceReal.gameObject.SetActive(false);
                        goldPrice.text = Utils.convertNumberToStringWithCommas(item.PriceGold);
                    }
                }

                catName = femaleCatName.text;
                // The two background sprites trade places with the gender, and the selected
                // gender's choose button is hidden so only the other one can be picked.
                ResourceManager.getSprite("farm_hud_ipad_57", ref femaleCatBG, false, 1, true);
                ResourceManager.getSprite("farm_hud_ipad_32", ref maleCatBG, false, 1, true);
                selectedFemaleGO.SetActive(true);
                selectedMaleGO.SetActive(false);
                femaleChooseBtn.gameObject.SetActive(false);
                maleChooseBtn.gameObject.SetActive(true);
            }
            else
            {
                Farm.MsgShopItem item = UserData.instance.getShopItem(CAT_MALE_STORE_ID);
                if (item != null)
                {
                    if (item.PriceDiamond < item.DisplayPriceDiamond)
                    {
                        diamondPrice.gameObject.SetActive(false);
                        diamondPriceDisplay.gameObject.SetActive(true);
                        diamondPriceReal.gameObject.SetActive(true);
                        diamondPriceDisplay.text = Utils.convertNumberToStringWithCommas(item.DisplayPriceDiamond);
                        diamondPriceReal.text = Utils.convertNumberToStringWithCommas(item.PriceDiamond);
                    }
                    else
                    {
                        diamondPrice.gameObject.SetActive(true);
                        diamondPriceDisplay.gameObject.SetActive(false);
                        diamondPriceReal.gameObject.SetActive(false);
                        diamondPrice.text = Utils.convertNumberToStringWithCommas(item.PriceDiamond);
                    }


                    if (item.PriceGold < item.DisplayPriceGold)
                    {
                        goldPrice.gameObject.SetActive(false);
                        goldPriceDisplay.gameObject.SetActive(true);
                        goldPriceReal.gameObject.SetActive(true);
                        goldPriceDisplay.text = Utils.convertNumberToStringWithCommas(item.DisplayPriceGold);
                        goldPriceReal.text = Utils.convertNumberToStringWithCommas(item.PriceGold);
                    }
                    else
                    {
                        goldPrice.gameObject.SetActive(true);
                        goldPriceDisplay.gameObject.SetActive(false);
                        goldPriceReal.gameObject.SetActive(false);
                        goldPrice.text = Utils.convertNumberToStringWithCommas(item.PriceGold);
                    }
                }

                catName = maleCatName.text;
                ResourceManager.getSprite("farm_hud_ipad_32", ref femaleCatBG, false, 1, true);
                ResourceManager.getSprite("farm_hud_ipad_57", ref maleCatBG, false, 1, true);
                selectedFemaleGO.SetActive(false);
                selectedMaleGO.SetActive(true);
                femaleChooseBtn.gameObject.SetActive(true);
                maleChooseBtn.gameObject.SetActive(false);
            }
            // The description embeds the chosen cat's name, which was loaded into the name texts
            // on the first call.
            selectCatDesc.text = ResourceManager.getText("choose_cat_desc").Replace("<cat_name>", catName);
        }
        else if (pType == UserData.PET_PENGUIN_INDEX)
        {
            if (!isPenguinResourceLoaded)
            {
                Farm.MsgPetConst petConst = UserData.instance.GetConstPet(UserData.PET_PENGUIN_INDEX, 1); 
                if (petConst != null)
                {
                    //(penguin)No matter penguin is male or female then can be wake up after timeWakeUp
                    goldPriceDescPenguin.text = ResourceManager.getText("penguinselect_wait").Replace("<time>", Utils.ConvertLongSecondToString(petConst.SecSleep, TIME_FORMAT.HOURS));
                }
                ResourceManager.getSprite(ShopManager.PENGUIN_TYPE, (int)Farm.Gender.MALE, ref imgPenguin, true);
                isPenguinResourceLoaded = true;
            }

            // The penguin has one shop item, so its prices follow the same discount rule without
            // any gender choice.
            Farm.MsgShopItem item = UserData.instance.getShopItem(PENGUIN_STORE_ID);
            if (item != null)
            {
                if (item.PriceDiamond < item.DisplayPriceDiamond)
                {
                    diamondPricePenguin.gameObject.SetActive(false);
                    diamondPriceDisplayPenguin.gameObject.SetActive(true);
                    diamondPriceRealPenguin.gameObject.SetActive(true);
                    diamondPriceDisplayPenguin.text = Utils.convertNumberToStringWithCommas(item.DisplayPriceDiamond);
                    diamondPriceRealPenguin.text = Utils.convertNumberToStringWithCommas(item.PriceDiamond);
                }
                else
                {
                    diamondPricePenguin.gameObject.SetActive(true);
                    diamondPriceDisplayPenguin.gameObject.SetActive(false);
                    diamondPriceRealPenguin.gameObject.SetActive(false);
                    diamondPricePenguin.text = Utils.convertNumberToStringWithCommas(item.PriceDiamond);
                }


                if (item.PriceGold < item.DisplayPriceGold)
                {
                    goldPricePenguin.gameObject.SetActive(false);
                    goldPriceDisplayPenguin.gameObject.SetActive(true);
                    goldPriceRealPenguin.gameObject.SetActive(true);
                    goldPriceDisplayPenguin.text = Utils.convertNumberToStringWithCommas(item.DisplayPriceGold);
                    goldPriceRealPenguin.text = Utils.convertNumberToStringWithCommas(item.PriceGold);
                }
                else
                {
                    goldPricePenguin.gameObject.SetActive(true);
                    goldPriceDisplayPenguin.gameObject.SetActive(false);
                    goldPriceRealPenguin.gameObject.SetActive(false);
                    goldPricePenguin.text = Utils.convertNumberToStringWithCommas(item.PriceGold);
                }

            }
        }
    }

    /// <summary>
    /// Stores the gender, then refreshes prices and selection by calling LoadResource with the
    /// literal 1.
    /// </summary>
    public void ChoosePetFemale()
    {
        currentSelectedCat = (int)Farm.Gender.FEMALE;
        LoadResource(1);
    }

    /// <summary>
    /// Same as ChoosePetFemale but for the male cat.
    /// </summary>
    public void ChoosePetMale()
    {
        currentSelectedCat = (int)Farm.Gender.MALE;
        LoadResource(1);
    }

    /// <summary>
    /// Hides the dialog matching currentDialogType, which is compared with the literals 1 and 2.
    /// isShow and popup 35 are always reset.
    /// </summary>
    public void Close()
    {
        if (currentDialogType == 1)
        {
            selectCatDialog.SetActive(false);
        }
        else if (currentDialogType == 2)
        {
            selectPenguinDialog.SetActive(false);
        }
        isShow = false;

        Global.popupList.RemovePopup(35);
    }
    //-----------------

    public void OnClickBuyCatWithDiamond()
    {
        // Buys the currently selected cat gender with diamonds. The request is sent only when
        // UserData reports enough diamonds for the real price. Nothing changes locally here.
        Farm.MsgShopItem item;
        if (currentSelectedCat == (int)Farm.Gender.FEMALE)
        {
            item = UserData.instance.getShopItem(CAT_FEMALE_STORE_ID);
        }
        else
        {
            item = UserData.instance.getShopItem(CAT_MALE_STORE_ID);
        }
        if (UserData.instance.isEnoughDiamond(item.PriceDiamond))
        {
            UserData.instance.send_ShopBuy(item.Id, 1, Farm.MoneyType.USE_DIAMOND);
        }
    }
    /// <summary>
    /// Gold counterpart of the diamond cat purchase, checked against the item's real gold price.
    /// </summary>
    public void OnClickBuyCatWithGold()
    {
        Farm.MsgShopItem item;
        if (currentSelectedCat == (int)Farm.Gender.FEMALE)
        {
            item = UserData.instance.getShopItem(CAT_FEMALE_STORE_ID);
        }
        else
        {
            item = UserData.instance.getShopItem(CAT_MALE_STORE_ID);
        }
        if (UserData.instance.isEnoughGold(item.PriceGold))
        {
            UserData.instance.send_ShopBuy(item.Id, 1, Farm.MoneyType.USE_GOLD);
        }
    }
	// ------------------------------------------------

    public void OnClickBuyPenguinWithDiamond()
    {
        // Buys the single penguin item with diamonds, one unit, only when UserData reports enough
        // diamonds.
        Farm.MsgShopItem item = UserData.instance.getShopItem(PENGUIN_STORE_ID);
        if (UserData.instance.isEnoughDiamond(item.PriceDiamond))
        {
            UserData.instance.send_ShopBuy(item.Id, 1, Farm.MoneyType.USE_DIAMOND);
        }
    }

    public void OnClickBuyPenguinWithGold()
    {
        // Gold counterpart of the diamond penguin purchase.
        Farm.MsgShopItem item = UserData.instance.getShopItem(PENGUIN_STORE_ID);
        if (UserData.instance.isEnoughGold(item.PriceGold))
        {
            UserData.instance.send_ShopBuy(item.Id, 1, Farm.MoneyType.USE_GOLD);
        }
    }

    /// <summary>
    /// Checks only the player's own pet. No active record counts as not hungry. TimeFull strictly
    /// before server time is hungry, and equal returns false.
    /// </summary>
    public bool IsPetHungry(int petType)
    {
        Farm.MsgPet myPet = GetMsgPet(petType);
        if (myPet == null)
        {
            return false;
        }
        if (myPet.TimeFull < UserData.getServerTimeLong())
        {
            return true;
        }
        return false;
    }

    #region Enum

    /// <summary>
    /// Waiting is a pet that has been bought but is still sleeping before its wake-up time; Have is
    /// an awake pet.
    /// </summary>
    public enum PetState
    {
        NotHave = 0,
        Waiting = 1,
        Have = 2
    };

    #endregion

}
