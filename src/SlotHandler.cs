/*
 * Drives one garden slot on screen: the pot in it, the plant growing in that pot, and the pests,
 * ladybugs, coins and mix links attached to it. LoadSlot takes a server slot record, keeps the
 * previous record in lastSlotData, and rebuilds pot, plant, pest, bug and coin stack from it,
 * leaving animations running where the state has not changed. Update then advances the plant's
 * elapsed growth time from the real-time clock, moves it through its stages, spawns coins and runs
 * pot drag and drop. Taps and drags route through OnPress, onClick and onDragItem to watering,
 * planting, harvesting, fertilizing, spading, pot swapping and mixing, which change local data and
 * send requests through UserData. Static fields carry the drag source and target, the hovered slot
 * and the tutorial locks across all slot instances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The GameObject's name must have the form row_column with integer parts, because linkTwoPlant
/// splits it on '_' and parses both pieces to choose a link direction.
/// </summary>
public class SlotHandler : MonoBehaviour
{
    #region Const
    /// <summary>
    /// Shared animation name: it is played on the pot skeleton, on the hold-down progress skeleton
    /// and on the unlock effect skeleton.
    /// </summary>
    public const string POT_ANIM = "animation";
    public const string WATERING_ANIM = "water";
    public const string SEED_ANIM_IDLE = "hat_giong";
    public const string SEED_ANIM_GROW_TILLER = "mam_non_1";
    public const string TILLER_ANIM = "mam_non_2";
    /// <summary>
    /// Plant skeleton animation names. Update loops ANIM_CRY_YOUNG while a pest sits on a small or
    /// mature plant, and the idle chains alternate at random between each STAY pair.
    /// </summary>
    public const string ANIM_GROW_YOUNG = "1";
    public const string ANIM_STAY_YOUNG_1 = "2";
    public const string ANIM_STAY_YOUNG_2 = "3";
    public const string ANIM_CRY_YOUNG = "4";
    public const string ANIM_GROW_ADULT = "5";
    public const string ANIM_STAY_ADULT_1 = "6";
    public const string ANIM_STAY_ADULT_2 = "7";
    public const string ANIM_CRY_ADULT = "8";
    
    /// <summary>
    /// Ladybug and pest idle names; each idle plays once and its completion callback picks one of
    /// the pair at random again, forming a varied endless loop.
    /// </summary>
    public const string BUG_ANIM_1 = "act_idle";
    public const string BUG_ANIM_2 = "act_idle1";
    public const string PEST_ANIM_1 = "act1_idle";
    public const string PEST_ANIM_2 = "act2_idle";
    public const string PEST_ANIM_DIE = "act_die";
    
    private const float SCALE_YOUNG = 0.5f;
    private const float SCALE_ADULT = 1;
    #endregion
    public GameObject upgradeArrow;
    public GameObject mixEffectPrefab;
    public GameObject glowObject;
    public GameObject glowForSelectObjectBlue;
    public GameObject glowForSelectObjectPink;

    public SkeletonAnimation mixAnim;
    
    /// <summary>
    /// fusionAnim marks a slot that takes part in a mix; of the six fusionDir animations,
    /// linkTwoPlant turns on one on the source slot, chosen from the grid positions of the two
    /// slots.
    /// </summary>
    public SkeletonAnimation ropeNormalAnim;
    public SkeletonAnimation ropeVIPlAnim;
    public SkeletonAnimation fusionAnim;
    public SkeletonAnimation fusionDir1Anim;
    public SkeletonAnimation fusionDir2Anim;
    public SkeletonAnimation fusionDir3Anim;
    public SkeletonAnimation fusionDir4Anim;
    public SkeletonAnimation fusionDir5Anim;
    public SkeletonAnimation fusionDir6Anim;
    public SkeletonAnimation AnimMix;
    
    public SpriteRenderer glowFusion;
    public SpriteRenderer glowFusionSelectBlue;
    public SpriteRenderer glowFusionSelectPink;
    public SkeletonAnimation potAnim;
    public SkeletonAnimation plantAnim;
    public SkeletonAnimation pestAnim;
    public SkeletonAnimation ladybugAnim;
    public SkeletonAnimation wateringAnim;
    public SkeletonAnimation unlockSlotAnim;
    public SkeletonAnimation netAnim;
    public SpriteRenderer selectedPotSprite;
    public ParticleSystem harvestEffectAnim;
    public ParticleSystem harvestEffectAnimEND;
    public ParticleSystem fertilizeEffectAnim;
    public ParticleSystem fertilizeEffectBigAnim;
    public SkeletonAnimation removeAnim;
    public SkeletonAnimation fertAnim;
    public SkeletonAnimation superFertAnim;
    public PestHandler pestScript;
    public LadyBugHandler ladybugScript;
    public SkeletonAnimation holdownAnim;
    public GameObject selectedGlow;
    public BoxCollider2D extraTouchZone;

    /// <summary>
    /// Drag state shared by all slots: sourcePot is the slot whose pot is being dragged and destPot
    /// the slot the pointer last hovered over during that drag; both go back to null after a drop
    /// or a swap.
    /// </summary>
    public static SlotHandler sourcePot;
    public static SlotHandler destPot;
    
    public GameObject needWaterAnim;
    public GameObject timePanel, timePanel_pest; 
    public SpriteRenderer potSprite, plantSprite;
    public TextMesh timePanelText, timePanelText_pest;
    public GoldStackHandler goldStack;
    public BoneFollower pestBone, bugBone;
    public SkeletonRenderer plantSkeRen;
    public TweenPosition seedingTween;
    public SpriteRenderer unlockSlotMark, lockSlotMark;
    public TweenPosition potPositionTween;

    /// <summary>
    /// Current server record for this slot and the record it replaced; LoadPlant compares the two
    /// so that an unchanged status and plant keep their running animation instead of restarting it.
    /// </summary>
    public Farm.MsgGardenSlot slotData, lastSlotData;
    /// <summary>
    /// Copied from slotData.Pos on each load and compared with GardenManager.currentUnlockSlots to
    /// decide whether the slot is locked.
    /// </summary>
    public int m_iSlotIndex = 0;
    /// <summary>
    /// Pot id now shown; LoadPot rebuilds the pot visuals only when the incoming id differs from
    /// this value.
    /// </summary>
    private int m_iPotID = 0;
    private int m_iPlantID = 0;
    /// <summary>
    /// Pest id kept after LoadPest's filtering: 0 when no pest should show, 1 for the worm asset
    /// and 2 for the worm_king asset.
    /// </summary>
    private int m_iPestID = 0;
    private int m_iLastPestID = 0;
    private int m_iLadyBugID = 0;
    
    /// <summary>
    /// Cumulative thresholds in seconds since watering: the bud stage ends at m_fYoungTime, the
    /// small stage at m_fAdultTime, and the plant is ripe once curTime reaches
    /// slotData.Plant.SecGrow.
    /// </summary>
    private float m_fYoungTime, m_fAdultTime;
    private bool isShowClock, isShowClockPest, isThirsty;
    /// <summary>
    /// curTime counts seconds since the plant was watered; Update adds the real-time gap since
    /// lastRealTimeUpdate, so growth keeps its pace whatever Time.timeScale is.
    /// </summary>
    private float curTime, lastRealTimeUpdate, deltaRealTime;
    private bool isSlotLocked = false;
    private bool isFriendSlot = false;

    public static bool s_isTutorialSlot = false;
    public static bool s_isTutorialLockWatering = false;
    public static bool s_isTutorialLockHarvesting = false;
    public static bool s_isTutorialLockAllPotExceptFirstPot = false;
    public static bool s_isTutorialLockAllPot = false;

    /// <summary>
    /// Set while the hold-down animation plays or a seed is dropped, and cleared in OnMouseUp;
    /// onDragSelectedPot will not start moving the pot while it is true.
    /// </summary>
    public bool waitTillCanDrag = false;
    private bool isDragging = false;
    /// <summary>
    /// True while any slot's pot is being dragged; onDragSelectedPot sets it and the drop handling
    /// in Update clears it.
    /// </summary>
    public static bool s_bIsAPotBeingDragged = false;
    /// <summary>
    /// Mix request built in onClick and reused for later mixes; performMix sends its from slot, to
    /// slot and type.
    /// </summary>
    private PerformMix currentMix;
    private bool isDelayLayPestAction = false;
    /// <summary>
    /// True from the start of the watering animation until DoneTillering; in simple graphics mode
    /// it keeps the plant skeleton visible instead of swapping to the static sprite.
    /// </summary>
    private bool isWateringAndGrowingBug = false;
    private EventDelegate.Callback cbCurrentMoveTo;
    private bool isDelayAction = false;
    /// <summary>
    /// While true, tapping an empty pot plays the click animation without opening the focus menu;
    /// Harvest sets it and clears it again after one second.
    /// </summary>
    private bool isDelayShowForcus = false;
    private Vector3 potOriginalPosition;
    /// <summary>
    /// World-space copy of this slot's box collider, used to hit-test the pointer while another pot
    /// is dragged; SetOriginPos keeps it in step with potOriginalPosition.
    /// </summary>
    private Rect rectCollider;
    private float upgradeHint_curTime = 0;
    private int currentCoinOut, currentCoinPicked;
    private bool isdataInited = false;
    /// <summary>
    /// Neighbouring slots offered as mix partners while this slot is the mix source; onClickMixFrom
    /// fills it and turnOffAllFusion empties it.
    /// </summary>
    private List<SlotHandler> listFusion;
    /// <summary>
    /// Set on both slots while a mix request awaits its response, so HaveMix reports them as busy
    /// before MixToSlot is written.
    /// </summary>
    [HideInInspector]
    public bool isMixing = false;
    private float _lastPress = -1;

    /// <summary>
    /// Slot index and pot id of the slot whose focus menu was last opened, or -1; Update uses the
    /// index to apply a dragged item once to that slot.
    /// </summary>
    public static int s_iMouseOverSlotIndex = -1;
    public static int s_iPotIDMouseOverSlotIndex = -1;

    //xoa pot khi bi trom, load lai game, nhay cay, seeding, bug, ghep cay
    public void LoadSlot(Farm.MsgGardenSlot slot, bool clearGoldStack = false, bool friendslot = false)
    {
        // InitData runs first so the skeletons it loads, such as the ladybug and unlock effect,
        // exist when LoadBug and PlayUnlockAnim use them; after the first call it does nothing.
        InitData();
        isFriendSlot = friendslot;
        // With clearGoldStack the previous record is dropped, so LoadPlant treats every status as
        // new and restarts its animations, and LoadCoinStack skips the stolen-coin flight;
        // otherwise the old record is kept for comparison.
        if(clearGoldStack)
          lastSlotData = null;
        else 
          lastSlotData = slotData;
        slotData = slot;
        // Only the player's own garden is written back to GardenManager; friend slots keep their
        // record in this handler alone.
        if (!friendslot && GardenManager.instance != null)
        {
            GardenManager.instance.SetSlotData(slotData);
        }
        m_iSlotIndex = slotData.Pos;
        // Locking example: with 6 slots unlocked, slots 7 and 8 are locked while slot 6 is not. An
        // unlocked count of 0 leaves every slot unlocked, and LoadPot clears the lock again when
        // the slot holds a pot.
        if (GardenManager.instance.currentUnlockSlots > 0 && m_iSlotIndex > GardenManager.instance.currentUnlockSlots)
        {
            isSlotLocked = true;
        }else
        {
            isSlotLocked = false;
        }
        // LoadPot comes before LoadPlant; with no pot it already calls LoadPlant(null), which
        // zeroes the plant record, so the following LoadPlant call takes the empty branch again.
        LoadPot(slotData.Pot);
        // A cleared load also empties the coin stack and hides any pest at once, without its death
        // animation.
        if (clearGoldStack)
        {
            goldStack.ResetMark();
            goldStack.clearStack(-1);
            pestScript.ClearAnim();
            pestAnim.gameObject.SetActive(false);
            
        }
        LoadPlant(slotData.Plant);

        // A stored mix link is restored only when the partner slot's record points back to this
        // slot; a one-sided link just shows this slot's fusion marker.
        if (slotData.MixToSlot != -1 && HavePot())
        {
            SlotHandler sh = GardenManager.instance.GetSlotHandler(slotData.MixToSlot);
            if (sh != null && sh.slotData != null && sh.slotData.MixToSlot == slotData.Pos)
            {
                changeRopeAnimData(slotData.MixItem);
                sh.changeRopeAnimData(slotData.MixItem);

                // ModifyData true rewrites MixToSlot on both records and draws the directional
                // link from this slot toward the partner.
                linkTwoPlant(m_iSlotIndex, slotData.MixToSlot, true);
            }
            else
            {
                fusionAnim.gameObject.SetActive(true);
            }
        }

        // The unlock effect plays on the next slot to buy: with 6 unlocked, slot 7 gets it because
        // 6 + 1 >= 7, slot 8 does not. Unlocked and far-off slots hide it through OnEffectEnd.
        if (GardenManager.instance.currentUnlockSlots + 1 >= m_iSlotIndex && isSlotLocked)
        {
            PlayUnlockAnim(true);
        }
        else
        {
            OnEffectEnd();
        }
    }
    
    /// <summary>
    /// Reloads from the current record; lastSlotData becomes that same record, so LoadPlant sees no
    /// change and running animations keep playing.
    /// </summary>
    public void ReloadSlot()
    {
        LoadSlot(slotData);
    }
    /// <summary>
    /// Only moves the coin stack to dest; used after a pot swap, when the slot records have already
    /// been exchanged.
    /// </summary>
    private void ReloadSlotGoldStack(Vector3 dest)
    {
        goldStack.Reload(dest);
    }
    private void ReloadSlot(Vector3 dest)
    {
        LoadSlot(slotData);
        goldStack.Reload(dest);
    }
    private void LoadPot(Farm.MsgGardenPot potData)
    {
        // The upgrade arrow is hidden on every pot load; Update's one-second poll decides again
        // whether to show it.
        upgradeArrow.SetActive(false);

        if (potData != null && potData.Id > 0)
        {
            // Visuals are rebuilt only when the pot id changes, so repeated loads of the same pot
            // keep its animation running.
            if (potData.Id != m_iPotID)
            {
                m_iPotID = potData.Id;
                // Simple graphics mode shows a static sprite picked by pot id; otherwise the pot
                // skeleton is loaded, reset to its setup pose and its idle loop started through
                // SetAnimationRandomTime.
                if (UserData.s_isSimpleGraphicsMode)
                {
                    potAnim.gameObject.SetActive(false);
                    potSprite.gameObject.SetActive(true);
                    ResourceManager.getSprite("icon_pot_" + m_iPotID, ref potSprite);
                }
                else
                {
                    ResourceManager.getAnim("pot_" + m_iPotID, potAnim);
                    potAnim.gameObject.SetActive(true);
                    potAnim.Reset();
                    potAnim.skeleton.SetToSetupPose();
                    potAnim.state.SetAnimationRandomTime(POT_ANIM, true);
                    potSprite.gameObject.SetActive(false);
                }
            }
            // A slot that holds a pot is usable, so the lock flag is cleared and both lock marks
            // are hidden.
            isSlotLocked = false;
            lockSlotMark.gameObject.SetActive(false);
            unlockSlotMark.gameObject.SetActive(false);
        }
        else
        {

            // Empty slot: the marks show its state. A friend's garden shows no mark, and a slot
            // more than one past the unlocked count shows nothing. With 6 unlocked, slot 8 is
            // blank, slot 7 shows the lock mark and slot 5 shows the unlock mark.
            m_iPotID = 0;
            if (UserData.s_isInFriendGarden)
            {
                lockSlotMark.gameObject.SetActive(false);
                unlockSlotMark.gameObject.SetActive(false);
            }
            else
                if (GardenManager.instance.currentUnlockSlots + 1 < m_iSlotIndex)
                {
                    lockSlotMark.gameObject.SetActive(false);
                    unlockSlotMark.gameObject.SetActive(false);
                }
                else
                    if (isSlotLocked)
                    {
                        lockSlotMark.gameObject.SetActive(true);
                        unlockSlotMark.gameObject.SetActive(false);
                    }
                    else
                    {
                        lockSlotMark.gameObject.SetActive(false);
                        unlockSlotMark.gameObject.SetActive(true);
                    }
            potAnim.gameObject.SetActive(false);
            potSprite.gameObject.SetActive(false);
            // Without a pot there can be no plant, so the plant layer is cleared as well.
            LoadPlant(null);
        }
    }
    /// <summary>
    /// Shows the need-water marker while the plant is thirsty, but not while the seeding tween
    /// still runs; hides it otherwise. SetActive is called only when the marker's state must
    /// change.
    /// </summary>
    private void CheckThirsty()
    {
        if (isThirsty == true)
        {
            if (!needWaterAnim.activeSelf && !seedingTween.enabled)
            {
                needWaterAnim.SetActive(true);
            }
        }
        else
        {
            if (needWaterAnim.activeSelf)
            {
                needWaterAnim.SetActive(false);
            }
        }
    }
    private void LoadPlant(Farm.MsgGardenPlant plantData)
    {
        // Particles, bone followers and the water marker are reset first; the branches below turn
        // back on what the new state needs.
        turnOffAllParticle();
        EnableBoneFollowers(false);
        needWaterAnim.SetActive(false);

        // Pest and bug ids start from the server record and are forced to 0 by stages that cannot
        // carry them; LoadPest and LoadBug apply further filters of their own.
        int iDesiredPestID, iDesiredBugID;
	    if (plantData != null && plantData.Id > 0)
	    {
            m_iPlantID = plantData.Id;
            iDesiredPestID = plantData.PestId;
            iDesiredBugID = plantData.BugId;
            // Outside the tutorial the stage is recomputed here from the watering time, overriding
            // the status the server sent.
            if (!s_isTutorialSlot)
            {
                LoadCoinStack(plantData);
                // Elapsed seconds since watering; a timestamp in the future, or a plant never
                // watered (TimeWater 0), counts as 0.
                curTime = UserData.getElapseTime((int)plantData.TimeWater);
                if (curTime < 0 || plantData.TimeWater == 0)
                {
                    curTime = 0;
                }
                // Worked example: SecGrow 1000 with a bud basis of 2000 and a small basis of 3000
                // gives m_fYoungTime 200 and m_fAdultTime 200 + 300 = 500.
                m_fYoungTime = (plantData.SecGrow * GardenManager.s_plantGrowConst.GrowPeriodBudBasispoint / 10000); //trai duong
                m_fAdultTime = m_fYoungTime + (plantData.SecGrow * GardenManager.s_plantGrowConst.GrowPeriodSmallBasispoint / 10000); //nho
                // Stage by elapsed time with the example above: 150 is bud, 350 small, 800 mature
                // and 1200 ripe. At curTime 0 the received status is kept, so an unwatered seed
                // stays a seed.
                if (curTime > 0)
                {
                    if (curTime <= m_fYoungTime)
                    {
                        plantData.Status = Farm.PlantStatus.STATUS_GROWING_BUD;
                    }
                    else
                        if (curTime < m_fAdultTime)
                        {
                            plantData.Status = Farm.PlantStatus.STATUS_GROWING_SMALL;
                        }
                        else
                            if (curTime < plantData.SecGrow)
                            {
                                plantData.Status = Farm.PlantStatus.STATUS_GROWING_MATURE;
                            }
                            else
                            {
                                plantData.Status = Farm.PlantStatus.STATUS_RIPEN;
                            }
                }
            }
           
            // In simple graphics mode the skeleton is shown up to the small stage or while
            // watering, and later stages use the plant sprite; that sprite is loaded only when a
            // different one is shown.
            if (UserData.s_isSimpleGraphicsMode)
            {
                if (plantData.Status <= Farm.PlantStatus.STATUS_GROWING_SMALL || isWateringAndGrowingBug)
                {
                    plantAnim.gameObject.SetActive(true);
                    plantSprite.gameObject.SetActive(false);
                }
                else
                {
                    plantAnim.gameObject.SetActive(false);
                    plantSprite.gameObject.SetActive(true);
                }

                if (plantSprite.sprite == null || plantSprite.sprite.name != "seed_" + m_iPlantID)
                {
                    ResourceManager.getSprite("seed_" + m_iPlantID, ref plantSprite);
                }
            }
            else
            {
                plantAnim.gameObject.SetActive(true);
            }
            
            // Only the seed stage is thirsty; every other stage leaves the flag cleared here.
            isThirsty = false;
            switch (plantData.Status)
	        {
        		// The seed idle restarts only when the previous record was not already a seed, so
        		// a reload keeps it running; seeds carry no pest or bug.
        		case Farm.PlantStatus.STATUS_SEED: 
                    if (lastSlotData == null || lastSlotData.Plant == null || lastSlotData.Plant.Status != Farm.PlantStatus.STATUS_SEED)
                    {
                        ResourceManager.getAnim("seed", plantAnim);
                        plantAnim.Reset();
                        plantAnim.timeScale = UnityEngine.Random.Range(0.8f, 1.2f);
                        plantAnim.skeleton.SetToSetupPose();
                        plantAnim.state.SetAnimationRandomTime(SEED_ANIM_IDLE, true);
                    }
                    isThirsty = true;
                    iDesiredPestID = 0;
                    iDesiredBugID = 0;
                    break;
                // For a bud, the seed skeleton and tiller loop are set up only if something
                // differs from what already plays. A grow-tiller animation in progress is left
                // alone, and its DoneTillering callback then switches to the tiller loop itself.
                case Farm.PlantStatus.STATUS_GROWING_BUD:
                    if (lastSlotData == null || lastSlotData.Plant == null ||
                        lastSlotData.Plant.Status != Farm.PlantStatus.STATUS_GROWING_BUD || 
                        plantAnim.skeletonDataAsset == null || 
                        plantAnim.skeletonDataAsset.name != "seed" || 
                        plantAnim.AnimationName == null || 
                        plantAnim.AnimationName != SEED_ANIM_GROW_TILLER)
                    {
                        if (plantAnim.skeletonDataAsset == null || plantAnim.skeletonDataAsset.name != "seed")
                        {
                            ResourceManager.getAnim("seed", plantAnim);
                            plantAnim.Reset();
                        }

                        if (plantAnim.AnimationName != SEED_ANIM_GROW_TILLER)
                        {
                            plantAnim.timeScale = UnityEngine.Random.Range(0.8f, 1.2f);
                            plantAnim.skeleton.SetToSetupPose();
                            plantAnim.state.SetAnimationRandomTime(TILLER_ANIM, true);
                        }
                    }
                    iDesiredPestID = 0;
                    iDesiredBugID = 0;
                    break;
                // Full graphics only: the plant skeleton is reloaded when the previous record was
                // below the small stage or a different plant, and the young idle restarts whenever
                // the status or plant changed.
                case Farm.PlantStatus.STATUS_GROWING_SMALL:
                    if (!UserData.s_isSimpleGraphicsMode)
                    {
                        if (lastSlotData == null || lastSlotData.Plant == null ||
                            lastSlotData.Plant.Status != Farm.PlantStatus.STATUS_GROWING_SMALL || 
                            lastSlotData.Plant.Id != plantData.Id)
                        {
                            if (lastSlotData == null || lastSlotData.Plant == null ||
                                lastSlotData.Plant.Status < Farm.PlantStatus.STATUS_GROWING_SMALL ||
                                lastSlotData.Plant.Id != plantData.Id)
                            {
                                ResourceManager.getAnim("plant_" + m_iPlantID, plantAnim);
                                plantAnim.Reset();
                                plantAnim.timeScale = UnityEngine.Random.Range(0.8f, 1.2f);
                            }
                            SetAnimIdleYoung();
                        }
                    }
                    break;
                // Mature plants reuse the young idle pair; the adult idle starts only at ripeness.
                case Farm.PlantStatus.STATUS_GROWING_MATURE:
                    if (!UserData.s_isSimpleGraphicsMode)
                    {
                        if (lastSlotData == null || lastSlotData.Plant == null ||
                            lastSlotData.Plant.Status != Farm.PlantStatus.STATUS_GROWING_MATURE || 
                            lastSlotData.Plant.Id != plantData.Id)
                        {
                            if (lastSlotData == null || lastSlotData.Plant == null ||
                                lastSlotData.Plant.Status < Farm.PlantStatus.STATUS_GROWING_SMALL ||
                                lastSlotData.Plant.Id != plantData.Id)
                            {
                                ResourceManager.getAnim("plant_" + m_iPlantID, plantAnim);
                                plantAnim.Reset();
                                plantAnim.timeScale = UnityEngine.Random.Range(0.8f, 1.2f);
                            }
                            SetAnimIdleYoung();
                        }
                    }
                    break;
                // Ripe plants play the adult idle and carry no pest, though a ladybug may still
                // appear on them.
                case Farm.PlantStatus.STATUS_RIPEN:
                    if (!UserData.s_isSimpleGraphicsMode)
                    {
                        if (lastSlotData == null || lastSlotData.Plant == null || 
                            lastSlotData.Plant.Status != Farm.PlantStatus.STATUS_RIPEN || 
                            lastSlotData.Plant.Id != plantData.Id)
                        {
                            if (lastSlotData == null || lastSlotData.Plant == null ||
                                lastSlotData.Plant.Status < Farm.PlantStatus.STATUS_GROWING_SMALL ||
                                lastSlotData.Plant.Id != plantData.Id)
                            {
                                ResourceManager.getAnim("plant_" + m_iPlantID, plantAnim);
                                plantAnim.Reset();
                                plantAnim.timeScale = UnityEngine.Random.Range(0.8f, 1.2f);
                            }
                            SetAnimIdleAdult();
                            Invoke("StopAnimWhenHarvest", 0.2f);
                        }
                    }
                    iDesiredPestID = 0;
                    break;
                
	        }
            // The harvest particles run while the plant is ripe and stop otherwise; the object is
            // activated first because a particle system on an inactive object does not play.
            if (plantData.Status == Farm.PlantStatus.STATUS_RIPEN)
            {
                if (!harvestEffectAnim.gameObject.activeInHierarchy)
                {
                    harvestEffectAnim.gameObject.SetActive(true);
                }
                harvestEffectAnim.Play();
            }
            else
            {
                harvestEffectAnim.Stop();
            }

            // Growing plants anchor the real-time clock here, so Update's first delta after a load
            // does not count time already included in curTime.
            if (plantData.Status > Farm.PlantStatus.STATUS_SEED)
            {
                lastRealTimeUpdate = Time.realtimeSinceStartup;
            }
	    }
        else
        {
            // No plant: the seed skeleton is loaded but stays hidden.
            if (UserData.s_isSimpleGraphicsMode)
            {
                plantSprite.gameObject.SetActive(false);
            }
            else
            {
                ResourceManager.getAnim("seed", plantAnim);
                plantAnim.Reset();
            }
            
            // The plant object is kept and only cleared, so later readers of slotData.Plant, such
            // as onSpadeFinishAnim reading DropCoinValue, still find it.
            if (slotData != null && slotData.Plant != null)
            {
                slotData.Plant.Id = 0;
                slotData.Plant.TimeWater = 0;
                slotData.Plant.Status = Farm.PlantStatus.STATUS_INVALID; //giup cho pot van con
            }
            plantAnim.gameObject.SetActive(false);
            harvestEffectAnim.Stop();
            
            m_iPlantID = 0;
            iDesiredPestID = 0;
            iDesiredBugID = 0;
            curTime = 0;
        }
        // Pest and bug load after the status is final, because both read slotData.Plant.Status.
        timePanel.gameObject.SetActive(false);
        LoadPest(iDesiredPestID, false);
        LoadBug(iDesiredBugID);
        UpdateCoinStack();
    }
   
    public void StopAnimWhenHarvest()
    {
    }
    public void LoadCoinStack(Farm.MsgGardenSlot slotData)
    {
        LoadCoinStack(slotData.Plant);
    }
    /// <summary>
    /// Replaces the stored plant and syncs the stack's picked count, e.g. 3 coins collected plus 2
    /// stolen gives 5.
    /// </summary>
    public void LoadCoinStack(Farm.MsgGardenPlant plantData)
    {
        slotData.Plant = plantData;
        goldStack.setCurrentCoinPicked((int)(plantData.GoldDropCollected + plantData.GoldDropStolen));
        // In a friend's garden, or on a load with no previous plant, coins beyond the drop are
        // cleared once the picked count reaches GoldDropCurrent.
        if (UserData.s_isInFriendGarden)
        {
            if (goldStack.getCurrentCoinPicked() >= plantData.GoldDropCurrent)
            {
                goldStack.clearNonValidGolds();
            }
        }
        else
        {
            // In the own garden a rise in GoldDropStolen since the previous record is turned into
            // flying coins: the difference divided by DropCoinValue, e.g. stolen rising from 20 to
            // 50 at value 10 gives 3. DropCoinValue must be non-zero, since the integer division
            // throws otherwise.
            if (lastSlotData != null && lastSlotData.Plant != null)
            {
                int oldGoldStolen = (int)lastSlotData.Plant.GoldDropStolen;
                int coins2Fly = ((int)plantData.GoldDropStolen - oldGoldStolen) / (int)plantData.DropCoinValue;
                if (coins2Fly > 0)
                {
                    Utils.debug("coin fly:" + coins2Fly, false);
                    List<Farm.MsgItem> list = new List<Farm.MsgItem>();
                    long coinsLeft = (long)(plantData.GoldDropCurrent - plantData.GoldDropCollected - plantData.GoldDropStolen);
                    // Visible coins flown: 10 when more than 10 remain, otherwise 10 minus the
                    // remaining count, e.g. 4 left flies 6.
                    if (coinsLeft > 10)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            goldStack.FlyACoin();
                        }
                    }
                    else
                    {
                        int j = 10 - (int)coinsLeft;
                        for (int i = 0; i < j; i++)
                        {
                            goldStack.FlyACoin();
                        }
                    }
                    Farm.MsgItem coinItem = new Farm.MsgItem();
                    coinItem.Category = 2;
                    coinItem.Type = 0;
                    coinItem.Amount = -coins2Fly;
                    Global.SpamItem2.SpamResource(list, transform.position);
                }
            }
            else
            {
                if (goldStack.getCurrentCoinPicked() >= plantData.GoldDropCurrent)
                {
                    goldStack.clearNonValidGolds();
                }
            }
        }
    }
    /// <summary>
    /// Picks one of the two young idles at random and plays it once; OnIdleYoungEnd chains the
    /// next. In full graphics it does nothing while a pest is present and the cry animation plays,
    /// which Update controls.
    /// </summary>
    private void SetAnimIdleYoung()
    {
        if (UserData.s_isSimpleGraphicsMode || (!HavePest()) || plantAnim.AnimationName != ANIM_CRY_YOUNG)
        {
            if (UserData.s_isSimpleGraphicsMode)
            {
                if (!isWateringAndGrowingBug)
                {
                    plantSprite.gameObject.SetActive(true);
                    plantAnim.gameObject.SetActive(false);
                }
            }
            else
            {
                string anim;
                if (UnityEngine.Random.Range(0,2) == 0)
                    anim = ANIM_STAY_YOUNG_1;
                else
                    anim = ANIM_STAY_YOUNG_2;

                plantAnim.skeleton.SetToSetupPose();
                plantAnim.state.SetAnimation(0, anim, false, OnIdleYoungEnd);
            }
        }
        
    }
    /// <summary>
    /// Completion callback: the idle chain continues only while the plant is still small or mature,
    /// so a growth step or harvest ends it.
    /// </summary>
    private void OnIdleYoungEnd()
    {
        if (slotData.Plant.Status == Farm.PlantStatus.STATUS_GROWING_SMALL || slotData.Plant.Status == Farm.PlantStatus.STATUS_GROWING_MATURE)
        {
            SetAnimIdleYoung();
        }
    }
    /// <summary>
    /// Same scheme for ripe plants; if the skeleton still holds the seed asset, the plant's own
    /// asset is loaded first.
    /// </summary>
    private void SetAnimIdleAdult()
    {
        if (UserData.s_isSimpleGraphicsMode || (!HavePest()) || plantAnim.AnimationName != ANIM_CRY_ADULT)
        {
            if (UserData.s_isSimpleGraphicsMode)
            {
                if (!isWateringAndGrowingBug)
                {
                    plantSprite.gameObject.SetActive(true);
                    plantAnim.gameObject.SetActive(false);
                }
            }
            else
            {
                if (plantAnim.skeletonDataAsset.name == "seed")
                {
                    ResourceManager.getAnim("plant_" + m_iPlantID, plantAnim);
                    plantAnim.Reset();
                }

                plantAnim.skeleton.SetToSetupPose();
                string anim;
                if (UnityEngine.Random.Range(0,2) == 0)
                    anim = ANIM_STAY_ADULT_1;
                else
                    anim = ANIM_STAY_ADULT_2;

                plantAnim.state.SetAnimation(0, anim, false, OnIdleAdultEnd);
            }
        }
        
    }
    /// <summary>
    /// The adult idle chain continues only while the plant is ripe.
    /// </summary>
    private void OnIdleAdultEnd()
    {
        if (slotData.Plant.Status == Farm.PlantStatus.STATUS_RIPEN)
        {
            SetAnimIdleAdult();
        }
    }
    private void EnableBoneFollowers(bool value = true)
    {
        pestBone.enabled = value;
        bugBone.enabled = value;

    }
    /// <summary>
    /// m_iLastPestID keeps the previous id. The requested id is dropped unless HavePest holds,
    /// which needs the id and positive PestHealth, and the plant is small or mature.
    /// </summary>
    private void LoadPest(int pestID, bool animDie = false)
    {
        
        
        m_iLastPestID = m_iPestID;
        m_iPestID = pestID;
        if (!HavePest() || slotData.Plant.Status == Farm.PlantStatus.STATUS_RIPEN || slotData.Plant.Status < Farm.PlantStatus.STATUS_GROWING_SMALL)
        {
            m_iPestID = 0;
        }
        if (m_iPestID > 0)
        {
            // The pest script gets the slot position and health before the skeleton is touched.
            pestScript.SetInfo(slotData.Pos, slotData.Plant.PestHealth);
            bool playAnim = false;
            // A pest that was hidden restarts its animation; a visible one is reloaded only when
            // its asset changes.
            if (!pestAnim.gameObject.activeSelf)
            {
                playAnim = true;
            }
            pestAnim.gameObject.SetActive(true);
            if (m_iPestID == 1)
            {
                if (pestAnim.state == null || pestAnim.skeletonDataAsset.name != "worm" || playAnim)
                {
                    ResourceManager.getAnim("worm", pestAnim);
                    pestAnim.Reset();
                    pestAnim.skeleton.SetToSetupPose();
                    pestAnim.state.SetAnimationRandomTime(UnityEngine.Random.Range(0, 2) == 0 ? PEST_ANIM_1 : PEST_ANIM_2, false, onPestAnimDone);
                }
            }
            else
            if (m_iPestID == 2)
            {
                if (pestAnim.state == null || pestAnim.skeletonDataAsset.name != "worm_king" || playAnim)
                {
                    ResourceManager.getAnim("worm_king", pestAnim);
                    pestAnim.Reset();
                    pestAnim.skeleton.SetToSetupPose();
                    pestAnim.state.SetAnimationRandomTime(UnityEngine.Random.Range(0, 2) == 0 ? PEST_ANIM_1 : PEST_ANIM_2, false, onPestAnimDone);
                }
            }
            
            // The pest follows a random bone sau1 to sau3 on the plant skeleton and keeps its bone
            // across reloads; simple graphics mode skips bone following.
            if (!UserData.s_isSimpleGraphicsMode)
            {
                pestBone.SkeletonRenderer = plantSkeRen;
                if (pestBone.boneName != "sau1" && pestBone.boneName != "sau2" && pestBone.boneName != "sau3")
                {
                    pestBone.boneName = "sau" + UnityEngine.Random.Range(1, 4);
                }
                pestBone.enabled = true;
            }
        }
        else
        {
            // No pest: the list of users who sprayed it is emptied. A pest whose animation is done
            // is hidden at once; a visible one plays its death through pestScript.Die when animDie
            // is set, or is hidden immediately.
            if (slotData != null && slotData.Plant != null && slotData.Plant.PetSprayUser != null)
            {
                slotData.Plant.PetSprayUser.Clear();
            }
            if (pestScript.isAnimDone())
            {
                pestScript.SetInfo(0, 0);
                pestBone.enabled = false;
                pestAnim.gameObject.SetActive(false);
            }else if (pestAnim.gameObject.activeSelf)
            {
                if (animDie)
                {
                    pestScript.Die();
                }
                else
                {
                    pestScript.SetInfo(0, 0);
                    pestBone.enabled = false;
                    pestAnim.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Keeps the pest idle going: each completion picks one of the two idles at random and
    /// registers itself again.
    /// </summary>
    private void onPestAnimDone()
    {
        pestAnim.skeleton.SetToSetupPose();
        pestAnim.state.SetAnimationRandomTime(UnityEngine.Random.Range(0, 2) == 0 ? PEST_ANIM_1 : PEST_ANIM_2, false, onPestAnimDone);
    }
     
    private void LoadBug(int bugID)
    {
        m_iLadyBugID = bugID;
        // A ladybug shows only when there is no pest and the plant is ripe or absent; a growing
        // plant forces the id to 0.
        if ((HavePlant() && slotData.Plant.Status < Farm.PlantStatus.STATUS_RIPEN) || HavePest())
        {
            m_iLadyBugID = 0;
        }
        if (m_iLadyBugID > 0)
        {
            ladybugAnim.gameObject.SetActive(true);
            
            ladybugAnim.state.SetAnimation(0, UnityEngine.Random.Range(0, 2) == 0? BUG_ANIM_1 : BUG_ANIM_2, false, onLadyBugAnimDone);
            if (!UserData.s_isSimpleGraphicsMode)
            {
                bugBone.SkeletonRenderer = plantSkeRen;
                bugBone.boneName = "bo" + UnityEngine.Random.Range(1, 4);
                bugBone.enabled = true;
            }
        }
        else
        {
            // The ladybug is hidden only once its script reports the animation done, so a running
            // animation is left to finish.
            if (ladybugScript.isAnimDone())
            {
                bugBone.enabled = false;
                ladybugAnim.gameObject.SetActive(false);
            }
        }
        
        // SetInfo runs in every case and reads slotData.Pos, so slotData must be set before
        // LoadBug.
        ladybugScript.SetInfo(slotData.Pos);
    }
    private void onLadyBugAnimDone()
    {
        ladybugAnim.skeleton.SetToSetupPose();
        ladybugAnim.state.SetAnimationRandomTime(UnityEngine.Random.Range(0, 2) == 0 ? BUG_ANIM_1 : BUG_ANIM_2, false, onLadyBugAnimDone);
    }
    #region UI event
    #region Touch
    public void OnPress(bool pressed, bool fromExtraZone = false)
    {
        // Presses are ignored while the selected glow is on, that is while the pot is held after a
        // completed long press.
        if (selectedGlow.activeSelf)
        {
            return;
        }
        // A press schedules DoLongPress after 0.3 s. A release while it is still pending counts as
        // a tap, and the extra touch zone taps directly on release without a long-press stage.
        if (pressed)
        {
            if (!fromExtraZone)
            {
                _lastPress = Time.realtimeSinceStartup;
                Invoke("DoLongPress", 0.3f);
            }
        }
        else
            if (IsInvoking("DoLongPress") || fromExtraZone)
            {
                if (!fromExtraZone)
                {
                    onCancelInvokeDoLongPress();
                }
                onClick(fromExtraZone);
            }
            else
                if (holdownAnim.gameObject.activeSelf)
                {
                    holdownAnim.gameObject.SetActive(false);
                }
    }
    private void showLoadingTouchAnim()
    {
        // Hides the focus menu and plays the hold-down animation once; its completion calls
        // onCompleteLoadingTouchMannual. waitTillCanDrag stays true until OnMouseUp clears it.
        Global.focus.hide();
        if (!holdownAnim.gameObject.activeSelf)
        {
            holdownAnim.gameObject.SetActive(true);
            holdownAnim.skeleton.SetToSetupPose();

            waitTillCanDrag = true;

            holdownAnim.state.SetAnimation(0, POT_ANIM, false, onCompleteLoadingTouchMannual);
        }
    }

    public void onDragSelectedPot()
    {
        // Moves the pot only after a completed long press turned on the selected glow and the
        // release cleared waitTillCanDrag; the drag starts only while the focus menu is showing,
        // then the pot follows the pointer at z 0 on each call. Update finishes the drag on mouse
        // up.
        if (!waitTillCanDrag && selectedGlow.activeSelf)
        {
            if (!isDragging && Global.focus.isShow)
            {
                isDragging = true;
                sourcePot = this;
                Utils.debug("Source:" + name, false);
                SlotHandler.s_bIsAPotBeingDragged = true;
            }
            if (isDragging)
            {
                Vector3 vec = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);
                transform.position = new Vector3(vec.x, vec.y, 0);

            }
        }
    }
    public void onCompleteLoadingTouchMannual()
    {
        // Enters plant mode and opens focus; for an empty pot it also turns on the selected glow,
        // which blocks further presses and allows onDragSelectedPot to move the pot.
        FocusController.s_isPlantMode = true;
        s_iMouseOverSlotIndex = m_iSlotIndex;
        s_iPotIDMouseOverSlotIndex = m_iPotID;
        holdownAnim.gameObject.SetActive(false);
        Global.focus.show(this, 5);
        if (!HavePlant())
        {
            Global.focus.setPotGlowObject(selectedGlow);
            selectedGlow.SetActive(true);
        }
        CheckUpgradable();

    }
    public void onCompleteLoadingTouch()
    {
        // Used as the MoveTo callback after a drag ends; unlike the manual version it opens the
        // focus menu only for an empty pot.
        s_iMouseOverSlotIndex = m_iSlotIndex;
        s_iPotIDMouseOverSlotIndex = m_iPotID;
        holdownAnim.gameObject.SetActive(false);
        if (!HavePlant())
        {
            Global.focus.show(this, 5);
            Global.focus.setPotGlowObject(selectedGlow);
            selectedGlow.SetActive(true);
        }
        CheckUpgradable();
    }

    public void CheckUpgradable()
    {
        // Shows the focus menu's upgrade icon when the pot's first upgrade path with a target,
        // checked as gold, then diamond, then extra, leads to an enabled pot. It returns after
        // that first path even when the target is disabled.
        Global.focus.upgradeImageIcon.gameObject.SetActive(false);
        Farm.MsgPotConst potConst = GardenManager.instance.getPotConst(m_iPotID);
        if (potConst != null)
        {
            int newPotId;
            if (potConst.UpgradeCostGold != null &&
            potConst.UpgradeCostGold.UpgradeToPot > 0)
            {
                newPotId = potConst.UpgradeCostGold.UpgradeToPot;
                if (newPotId > 0)
                {
                    Farm.MsgPotConst newPotConst = GardenManager.instance.getPotConst(newPotId);
                    if (newPotConst != null && newPotConst.Enable)
                    {
                        Global.focus.upgradeImageIcon.gameObject.SetActive(true);
                    }
                }
                return;
            }
            if (potConst.UpgradeCostDiamond != null &&
            potConst.UpgradeCostDiamond.UpgradeToPot > 0)
            {
                newPotId = potConst.UpgradeCostDiamond.UpgradeToPot;
                if (newPotId > 0)
                {
                    Farm.MsgPotConst newPotConst = GardenManager.instance.getPotConst(newPotId);
                    if (newPotConst != null && newPotConst.Enable)
                    {
                        Global.focus.upgradeImageIcon.gameObject.SetActive(true);
                    }
                }
                return;
            }
            if (potConst.UpgradeCostExtra != null &&
            potConst.UpgradeCostExtra.UpgradeToPot > 0)
            {
                newPotId = potConst.UpgradeCostExtra.UpgradeToPot;
                if (newPotId > 0)
                {
                    Farm.MsgPotConst newPotConst = GardenManager.instance.getPotConst(newPotId);
                    if (newPotConst != null && newPotConst.Enable)
                    {
                        Global.focus.upgradeImageIcon.gameObject.SetActive(true);
                    }
                }
                return;
            }
        }
    }
    private void OnMouseDown()
    {
        OnPress(true);
    }

    private void OnMouseUp()
    {
        // Release also clears waitTillCanDrag, which lets a selected pot be dragged afterwards.
        if (Global.interfaceHandler != null)
        {
            Global.interfaceHandler.HideHudMenu();
        }
        OnPress(false);
        waitTillCanDrag = false;
    }
    public void onCancelInvokeDoLongPress()
    {
        if (holdownAnim.gameObject.activeSelf)
        {
            holdownAnim.gameObject.SetActive(false);
        }

        if (IsInvoking("DoLongPress"))
        {
            CancelInvoke("DoLongPress");
        }
    }
    private void OnMouseExit()
    {
        // Leaving the pot cancels a pending long press, so moving away within 0.3 s produces
        // neither a long press nor a tap.
        if (IsInvoking("DoLongPress"))
        {
            onCancelInvokeDoLongPress();
        }
        else
            if (holdownAnim.gameObject.activeSelf)
            {
                holdownAnim.gameObject.SetActive(false);
            }
    }
    private void OnHover(bool isOver)
    {
        if (!isOver)
        {
            if (IsInvoking("DoLongPress"))
            {
                onCancelInvokeDoLongPress();
            }
        }
    }
    
    public void DoLongPress()
    {
        // Long press acts only in the player's own garden, on a slot with a pot, outside the
        // tutorial.
        if (!UserData.s_isInFriendGarden && HavePot() && !TutorialManager.IsInTutorial())
        {
            showLoadingTouchAnim();
        }
    }
    public bool HaveBug()
    {
        return slotData != null && slotData.Plant != null && slotData.Plant.Id > 0 && m_iLadyBugID > 0;
    }
    public bool HavePest()
    {
        // Needs a planted record, a non-zero m_iPestID and positive PestHealth; m_iPestID is what
        // LoadPest last kept.
        return (slotData != null && slotData.Plant != null && slotData.Plant.Id > 0 && m_iPestID > 0 && slotData.Plant.PestHealth > 0);
    }
    public void SetSelfSpray()
    {
        
        // Records the current user as a sprayer; PetSprayUser must already exist. IsSelfSpray then
        // reports true for a big pest.
        slotData.Plant.PetSprayUser.Add(UserData.instance.userGameID);
    }
    public bool IsSelfSpray()
    {
        // Checked only for pest id 2; true when the current user's game id appears in
        // PetSprayUser.
        if (slotData != null && slotData.Plant != null && slotData.Plant.Id > 0 && m_iPestID == 2 && slotData.Plant.PetSprayUser.Count > 0)
        {
            foreach (string s in slotData.Plant.PetSprayUser)
            {
                if (s == UserData.instance.userGameID)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool HaveSmallPest()
    {
        return (slotData != null && slotData.Plant != null && slotData.Plant.Id > 0 && m_iPestID == 1 && slotData.Plant.PestHealth > 0);
    }
    public bool HaveBigPest()
    {
        return (slotData != null && slotData.Plant != null && slotData.Plant.Id > 0 && m_iPestID == 2 && slotData.Plant.PestHealth > 0);
    }
    public bool HavePot()
    {
        return slotData != null && slotData.Pot != null && slotData.Pot.Id > 0;
    }
    public bool HavePlant()
    {
        // A plant counts only with a positive id and a status other than STATUS_INVALID, which
        // LoadPlant(null) sets.
        return slotData != null && slotData.Plant != null && slotData.Plant.Id > 0 && slotData.Plant.Status != Farm.PlantStatus.STATUS_INVALID;
    }
    private bool CanShowClock()
    {
        // The countdown is shown only between seed and ripe, exclusive at both ends.
        return slotData != null && slotData.Plant != null && slotData.Plant.Status > Farm.PlantStatus.STATUS_SEED && slotData.Plant.Status < Farm.PlantStatus.STATUS_RIPEN;
    }
    private void OnClickTutorialPot(bool fromExtraZone = false)
    {
        // Tutorial version of onClick, blocked by the tutorial locks, with slot 1 exempt from the
        // all-but-first lock. It follows the own-garden path without mixing, countdown or slot
        // unlocking, and runs CheckUpgradable before opening focus.
        if (s_isTutorialLockAllPot || (s_isTutorialLockAllPotExceptFirstPot && m_iSlotIndex != 1))
        {
            return;
        }
        if (HavePot())
        {
            if (!HavePlant())
            {
                if (Global.uiPetAuto.isShow)
                {
                    Global.uiPetAuto.hide();
                }

                if (Global.upBtnHandler.isShow)
                {
                    Global.upBtnHandler.hideUpgradeBtn();
                }

                if (Global.focus.isShow)
                {
                    Global.focus.hide();
                }
                else
                {
                    if (!isDelayShowForcus)
                    {
                        s_iMouseOverSlotIndex = m_iSlotIndex;
                        s_iPotIDMouseOverSlotIndex = m_iPotID;
                        CheckUpgradable();
                        Global.focus.show(this, 9);
                        
                    }
                    animPlayOnClick();
                   
                    if (Global.shelfToolHandler != null)
                    {
                        Global.shelfToolHandler.UnselecteAll();
                    }
                    Global.interfaceHandler.HideHudMenu();

                }
            }
            else
            {
                if (Global.focus.isShow)
                {
                    Global.focus.hide();
                }
                if (Global.upBtnHandler.isShow)
                {
                    Global.upBtnHandler.hideUpgradeBtn();
                }
                if (Global.uiPetAuto.isShow)
                {
                    Global.uiPetAuto.hide();
                }
                if (slotData.Plant.Status == Farm.PlantStatus.STATUS_SEED)
                {
                    if (!fromExtraZone)
                        Watering();
                }
                else
                    if (slotData.Plant.Status == Farm.PlantStatus.STATUS_RIPEN)
                    {
                        Harvest();
                    }
            }
        }
        else// no pot
        {
            if (Global.shelfToolHandler != null)
            {
                Global.shelfToolHandler.UnselecteAll();
            }
            if (Global.uiPetAuto.isShow)
            {
                Global.uiPetAuto.hide();
            }

            if (Global.upBtnHandler.isShow)
            {
                Global.upBtnHandler.hideUpgradeBtn();
            }
            if (Global.focus.isShow)
            {
                Global.focus.hide();
            }
            else
            {
                if (!fromExtraZone && !isSlotLocked)
                {
                    s_iMouseOverSlotIndex = m_iSlotIndex;
                    s_iPotIDMouseOverSlotIndex = m_iPotID;
                    Global.focus.show(this, 5);
                }
            }
        }
    }
    public void onClick(bool fromExtraZone = false)
    {
        // Tutorial slots divert here. Afterwards, with cursor 0 the gold pick zones are checked
        // first; a friend's garden allows laying a pest or watering a seed, and the own garden
        // handles empty pots, watering, harvesting and mix selection, while empty slots open focus
        // or the unlock dialog.
        if (s_isTutorialSlot)
        {
            OnClickTutorialPot(fromExtraZone);
            return;
        }
        if (ShelfHandler.s_iCursorID == 0)
        {
            GardenManager.instance.CheckGoldPickZone();
        }
        
        if (UserData.s_isInFriendGarden)
        {
            if (HavePot() && HavePlant())
            {
                if (ShelfHandler.s_iCursorID == 6)
                {
                    if (Global.focus.seedFinger == null)
                    {
                        LayingPest(); //Bo Sau
                    }
                }
                else
                    if (ShelfHandler.s_iCursorID == 0)
                    {
                        if (slotData.Plant.Status == Farm.PlantStatus.STATUS_SEED && !fromExtraZone)
                        {
                            Watering(); //Tuoi Cay
                        }
                    }

                if (CanShowClock())
                {
                    // Tapping a growing plant shows its countdown for three seconds.
                    isShowClock = true;
                    timePanel.SetActive(isShowClock);
                    Invoke("setHideClock", 3f);
                }
            }
        }
        else
        {
            if (HavePot())
            {
                BGObjectsHandler.instance.SupportClickFoodBowl();
                if (!HavePlant())
                {
                    if (Global.uiPetAuto.isShow)
                    {
                        Global.uiPetAuto.hide();
                    }
                    if (Global.upBtnHandler.isShow)
                    {
                        Global.upBtnHandler.hideUpgradeBtn();
                    }
                    // The focus menu toggles: a tap while it is open only closes it.
                    if (Global.focus.isShow)
                    {
                        Global.focus.hide();
                    }
                    else
                    {

                        // isDelayShowForcus suppresses reopening focus right after a harvest
                        // emptied this pot.
                        if (!isDelayShowForcus)
                        {
                            s_iMouseOverSlotIndex = m_iSlotIndex;
                            s_iPotIDMouseOverSlotIndex = m_iPotID;
                            Global.focus.show(this, 9);

                        }
                        animPlayOnClick();
                        if (Global.shelfToolHandler != null)
                        {
                            Global.shelfToolHandler.UnselecteAll();
                        }

                        Global.interfaceHandler.HideHudMenu();
                    }
                }
                else
                {
                    if (Global.focus.isShow)
                    {
                        Global.focus.hide();
                    }
                    if (Global.upBtnHandler.isShow)
                    {
                        Global.upBtnHandler.hideUpgradeBtn();
                    }
                    if (Global.uiPetAuto.isShow)
                    {
                        Global.uiPetAuto.hide();
                    }
                    // Seeds need watering first and ripe plants are harvested; the mix cursors
                    // apply only to the stages in between. A seed tapped through the extra zone is
                    // not watered.
                    if (slotData.Plant.Status == Farm.PlantStatus.STATUS_SEED)
                    {
                        if (!fromExtraZone)
                            Watering();
                    }
                    else
                        if (slotData.Plant.Status == Farm.PlantStatus.STATUS_RIPEN)
                        {
                            Harvest();
                        }
                        else if (ShelfHandler.s_iCursorID == 8 || ShelfHandler.s_iCursorID == 9)// Mix Normar or Mix VIP
                        {
                            // Mix conditions: no stored link or pending mix, stage small or
                            // mature, no live pest, and at least one item (13, 5) for cursor 8 or
                            // (13, 6) for cursor 9.
                            if (slotData != null && slotData.Plant != null && !HaveMix())
                            {
                                if (slotData.Plant.Status != Farm.PlantStatus.STATUS_INVALID
                                    && slotData.Plant.Status != Farm.PlantStatus.STATUS_SEED
                                    && slotData.Plant.Status != Farm.PlantStatus.STATUS_GROWING_BUD
                                    && slotData.Plant.Status != Farm.PlantStatus.STATUS_RIPEN)
                                {
                                    if (!HavePest())
                                    {
                                        if ((ShelfHandler.s_iCursorID == 8 && UserData.instance.isEnoughItem(13, 5, 1, true))
                                           || (ShelfHandler.s_iCursorID == 9 && UserData.instance.isEnoughItem(13, 6, 1, true)))
                                        {
                                            // ShelfHandler.s_iCurPotMix holds the source slot of
                                            // an open mix selection, or -1. Tapping the source
                                            // again cancels, tapping another slot tries to pair
                                            // with it, and with none open this slot becomes the
                                            // source.
                                            if (ShelfHandler.s_iCurPotMix == m_iSlotIndex)
                                            {
                                                Global.interfaceHandler.MoveAllIn();
                                                ShelfHandler.s_iCurPotMix = -1;
                                                turnOffAllFusion();
                                            }
                                            else if (ShelfHandler.s_iCurPotMix != -1)
                                            {

                                                if (HavePot() && HavePlant() && !HavePest()
                                                    && !HaveMix()
                                                && slotData.Plant.Status != Farm.PlantStatus.STATUS_INVALID
                                                && slotData.Plant.Status != Farm.PlantStatus.STATUS_SEED
                                                && slotData.Plant.Status != Farm.PlantStatus.STATUS_GROWING_BUD
                                                && slotData.Plant.Status != Farm.PlantStatus.STATUS_RIPEN)
                                                {
                                                    SlotHandler old = GardenManager.instance.GetSlotHandler(ShelfHandler.s_iCurPotMix);

                                                    // Pairing succeeds only for a slot that
                                                    // onClickMixFrom placed in the source's candidate
                                                    // list. Both slots are then marked mixing, the type
                                                    // is 5 for cursor 8 and 6 for cursor 9, and the
                                                    // selection closes before the request goes out.
                                                    if (old.isInListNearAvailable(this))
                                                    {
                                                        old.turnOffAllFusion(false);
                                                        turnOffAllFusion(false);
                                                        linkTwoPlant(old.name, name, false);
                                                        Global.interfaceHandler.MoveAllIn();

                                                        old.isMixing = true;
                                                        isMixing = true;

                                                        // currentMix is created once and reused for later
                                                        // requests.
                                                        if (currentMix == null)
                                                        {
                                                            currentMix = new PerformMix();
                                                        }
                                                        currentMix.from = ShelfHandler.s_iCurPotMix;
                                                        currentMix.to = m_iSlotIndex;
                                                        currentMix.type = ShelfHandler.s_iCursorID == 8 ? 5 : 6;
                                                        ShelfHandler.s_iCurPotMix = -1;

                                                        changeRopeAnimData(currentMix.type);

                                                        performMix();

                                                    }
                                                    else
                                                    {
                                                        // Tapping a slot that is not a candidate moves the
                                                        // mix selection to this slot instead.
                                                        old.turnOffAllFusion(false);
                                                        onClickMixFrom();
                                                        
                                                    }
                                                }
                                            }
                                            else if (ShelfHandler.s_iCurPotMix == -1)
                                            {
                                                onClickMixFrom();
                                            }

                                        }
                                       
                                    }
                                    else
                                    {
                                        NotifyController.printID("notify_cannot_mix_when_pest_alive");  
                                    }
                                }

                            }
                        }
                }
                if (CanShowClock())
                {
                    isShowClock = true;
                    timePanel.SetActive(isShowClock);
                    Invoke("setHideClock", 3f);
                }
            }
            else // no pot
            {
                if (Global.shelfToolHandler != null)
                {
                    Global.shelfToolHandler.UnselecteAll();
                }

                if (Global.uiPetAuto.isShow)
                {
                    Global.uiPetAuto.hide();
                }
                if (Global.upBtnHandler.isShow)
                {
                    Global.upBtnHandler.hideUpgradeBtn();
                }
                if (Global.focus.isShow)
                {
                    Global.focus.hide();
                }
                else
                {
                    if (!fromExtraZone)
                    {
                        // Locked empty slot: only the next slot in order, the unlocked count plus
                        // 1, opens the purchase flow, and not during a side quest.
                        if (isSlotLocked)
                        {
                            if (!TutorialManager.s_isSideQuest)
                            {

                                int unlockSlot = GardenManager.instance.currentUnlockSlots + 1;
                                if (m_iSlotIndex == unlockSlot)
                                {
                                    Farm.MsgGardenSlotConst slotConst = GardenManager.instance.GetSlotConst(unlockSlot);
                                    string title = ResourceManager.getText("unlock_slot_title", Languages.Package.INGAME, Languages.Lang.NONE);
                                    // <num> is replaced by the number of the slot being unlocked.
                                    string message = ResourceManager.getText("unlock_slot_message", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", (GardenManager.instance.currentUnlockSlots + 1).ToString());
                                    // Below the required level only an information dialog with the
                                    // level line in red appears.
                                    if (slotConst.RequiredLevel > UserData.instance.level)
                                    {
                                        message += "\n<color=#FF0000>" + ResourceManager.getText("require_level", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<level>", (slotConst.RequiredLevel).ToString()) + "</color>";
                                        InteractiveDialogHandler.ShowOkDialog(title, message, ResourceManager.getText("close", Languages.Package.INGAME, Languages.Lang.NONE), null, null);
                                    }
                                    else
                                    {

                                        // Buy dialog with gold (OnYes) and diamond (OnNo) choices
                                        // and display prices beside the real ones. When the gold
                                        // price matches its display price, or the display is not
                                        // positive, both display prices are passed; when only the
                                        // diamond price matches, its display is left empty.
                                        if (slotConst.UnlockPriceGold == slotConst.DisplayUnlockPriceGold || slotConst.DisplayUnlockPriceGold <= 0)
                                        {
                                            InteractiveDialogHandler.ShowGoldDiamondBuyDialog(title, message,
                                                OnYes,
                                                OnNo,
                                                Utils.convertNumberToStringWithCommas(slotConst.UnlockPriceGold),
                                                Utils.convertNumberToStringWithCommas(slotConst.UnlockPriceDiamond),
                                                Utils.convertNumberToStringWithCommas(slotConst.DisplayUnlockPriceGold),
                                                Utils.convertNumberToStringWithCommas(slotConst.DisplayUnlockPriceDiamond));
                                        }
                                        else if (slotConst.UnlockPriceDiamond == slotConst.DisplayUnlockPriceDiamond)
                                        {
                                            InteractiveDialogHandler.ShowGoldDiamondBuyDialog(title, message,
                                            OnYes,
                                            OnNo,
                                            Utils.convertNumberToStringWithCommas(slotConst.UnlockPriceGold),
                                            Utils.convertNumberToStringWithCommas(slotConst.UnlockPriceDiamond),
                                            Utils.convertNumberToStringWithCommas(slotConst.DisplayUnlockPriceGold),
                                            string.Empty);
                                        }
                                        else
                                        {
                                            InteractiveDialogHandler.ShowGoldDiamondBuyDialog(title, message,
                                                OnYes,
                                                OnNo,
                                                Utils.convertNumberToStringWithCommas(slotConst.UnlockPriceGold),
                                                Utils.convertNumberToStringWithCommas(slotConst.UnlockPriceDiamond),
                                                Utils.convertNumberToStringWithCommas(slotConst.DisplayUnlockPriceGold),
                                                Utils.convertNumberToStringWithCommas(slotConst.DisplayUnlockPriceDiamond));
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // An unlocked empty slot opens the focus menu on itself.
                            s_iMouseOverSlotIndex = m_iSlotIndex;
                            s_iPotIDMouseOverSlotIndex = m_iPotID;
                            Global.focus.show(this, 5);
                        }
                    }
                    
                }
            }
        }
        _lastPress = -1;
    }

    public void MixAnimON()
    {
        mixAnim.gameObject.SetActive(true);
        mixAnim.state.TimeScale = UnityEngine.Random.Range(0.8f, 0.2f);
        mixAnim.skeleton.SetToSetupPose();
    }

    public void MixAnimOFF()
    {
        mixAnim.gameObject.SetActive(false);
    }

    public void performMix()
    {
        // currentMix must have been filled by onClick; the answer arrives in mixRespone.
        UserData.instance.sendRequestPlantMix(currentMix.from, currentMix.to, currentMix.type);
    }
    public void mixRespone(Farm.ResponsePlantMix res)
    {
        // Clears this slot's pending flag; the result effect appears halfway between the two
        // slots, moved 2 units along negative z.
        isMixing = false;

        Vector3 posA = GardenManager.GetSlotPosition(res.SlotFromId);
        Vector3 posB = GardenManager.GetSlotPosition(res.SlotToId);

        Vector3 center = (posA + posB) * 0.5f;
        center.z -= 2;
        GameObject obj = (GameObject)Instantiate(mixEffectPrefab, center, Quaternion.identity);
        SkeletonAnimation skele = obj.GetComponent<SkeletonAnimation>();

	    // Only a successful call with MixSuccess links the plants for real and writes MixToSlot on
	    // both records; any other outcome plays the fail effect and removes the link visuals after
	    // 3 seconds.
	    if (res.Result == Farm.ResponseCode.SUCCESS)
	    {
            if (res.MixSuccess)
            {
                skele.state.SetAnimation(0, "success_effect", false);
                linkTwoPlant(res.SlotFromId, res.SlotToId, true);
            }
            else
            {
                skele.state.SetAnimation(0, "fail_effect", false);

                StartCoroutine(DelinkTwoPlant(res.SlotFromId, res.SlotToId));
            }
	    }
	    else
	    {
            skele.state.SetAnimation(0, "fail_effect", false);

            StartCoroutine(DelinkTwoPlant(res.SlotFromId, res.SlotToId));
	    }
    }

    private IEnumerator DelinkTwoPlant(int from , int to)
    {
        // The 3-second wait lets the fail effect play before the link visuals are torn down.
        yield return new WaitForSeconds(3);
        delinkTwoPlant(from, to);
    }

    public void onClickMixFrom()
    {
        // Makes this slot the mix source: records it in ShelfHandler, moves the interface out, and
        // offers each nearby slot that passes the same stage, pest and mix checks as onClick by
        // adding it to listFusion and drawing a preview link.
        ShelfHandler.s_iCurPotMix = m_iSlotIndex;
        Global.interfaceHandler.MoveAllOut();

        List<SlotHandler> listNearAvailable = GardenManager.instance.getPlantNearest(m_iSlotIndex, gameObject.name);

        foreach (SlotHandler item in listNearAvailable)
        {
            if (item.HavePot() && item.HavePlant() && !item.HavePest()
                && !item.HaveMix()
                && item.slotData.Plant.Status != Farm.PlantStatus.STATUS_INVALID
                && item.slotData.Plant.Status != Farm.PlantStatus.STATUS_SEED
                && item.slotData.Plant.Status != Farm.PlantStatus.STATUS_GROWING_BUD
                && item.slotData.Plant.Status != Farm.PlantStatus.STATUS_RIPEN)
            {
                if (listFusion == null)
                {
                    listFusion = new List<SlotHandler>();
                }
                listFusion.Add(item);
                
                // Preview link: with isReal false the candidate's glow lights and a direction link
                // is drawn from this slot.
                linkTwoPlant(name, item.name);

            }
        }
        fusionAnim.gameObject.SetActive(true);

        changeRopeAnimData(ShelfHandler.s_iCursorID == 8 ? 5 : 6);
    }
   
    #endregion

    public void OnNo()
    {
        // Diamond purchase of the next slot; level, positive price and diamond balance are checked
        // again at confirmation.
        Farm.MsgGardenSlotConst slotConst = GardenManager.instance.GetSlotConst(GardenManager.instance.currentUnlockSlots + 1);
        if (slotConst.RequiredLevel <= UserData.instance.level)
        {

            if (slotConst.UnlockPriceDiamond > 0 && UserData.instance.isEnoughDiamond(slotConst.UnlockPriceDiamond, true))
            {
                UserData.instance.gardeningOpenSlot(slotConst.Id, Farm.MoneyType.USE_DIAMOND);
            }
        }
        else
        {
            NotifyController.print(ResourceManager.getText("require_level", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<level>", (slotConst.RequiredLevel).ToString()));
        }
    }
    public void OnYes()
    {
        // Gold purchase of the next slot, with the same checks against the gold balance.
        Farm.MsgGardenSlotConst slotConst = GardenManager.instance.GetSlotConst(GardenManager.instance.currentUnlockSlots + 1);
        if (slotConst.RequiredLevel <= UserData.instance.level)
        {

            if (slotConst.UnlockPriceGold > 0 && UserData.instance.isEnoughGold(slotConst.UnlockPriceGold, true))
            {
                UserData.instance.gardeningOpenSlot(slotConst.Id, Farm.MoneyType.USE_GOLD);
            }
        }
        else
        {
            NotifyController.print(ResourceManager.getText("require_level", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<level>", (slotConst.RequiredLevel).ToString()));
        }
    }

    public void showClockPest()
    { 
    }

    private void SetPotStatus(Farm.PlantStatus newStatus, Farm.MoneyType mType = Farm.MoneyType.USE_GOLD)
    {
        // Writes the new status into slotData.Plant when it exists, then runs the side effects of
        // entering that stage: INVALID clears the plant layer, SEED builds the record and requests
        // seeding, SMALL loads the pest and RIPEN the bug.
        if (slotData != null && slotData.Plant != null)
        {
            slotData.Plant.Status = newStatus;
        }
        switch (newStatus)
        {
            case Farm.PlantStatus.STATUS_INVALID:
                EnableBoneFollowers(false);
                LoadPlant(null);
                break;
            case Farm.PlantStatus.STATUS_SEED:

                EnableBoneFollowers(false);
                isThirsty = true;
                // SEED reads m_iPlantID, so callers must set it first, as Planting does; slotData
                // itself must not be null here.
                if (slotData.Plant == null)
                {
                    slotData.Plant = new Farm.MsgGardenPlant();
                }
                slotData.Plant.Id = m_iPlantID;
                curTime = 0;
                slotData.Plant.Status = Farm.PlantStatus.STATUS_SEED;
                slotData.Plant.TimeWater = 0;
                // SecGrow comes from the plant constants, which must exist for m_iPlantID.
                Farm.MsgPlantConst plantConst = GardenManager.instance.getPlantConst(m_iPlantID);
                slotData.Plant.SecGrow = plantConst.GrowSecTotal;

                // The tutorial uses a fixed plant id and reloads locally instead of calling the
                // server.
                if (s_isTutorialSlot)
                {
                    slotData.Plant.Id = 23;
                    slotData.Plant.Status = Farm.PlantStatus.STATUS_SEED;
                    ReloadSlot();
                }
                else
                {
                    UserData.instance.gardeningSeeding(slotData.Pos, m_iPlantID, mType);
                }
                break;
            case Farm.PlantStatus.STATUS_GROWING_BUD:
                EnableBoneFollowers(false);
                break;
            case Farm.PlantStatus.STATUS_GROWING_SMALL:
                LoadPest(slotData.Plant.PestId);
                break;
            case Farm.PlantStatus.STATUS_RIPEN:
                LoadBug(slotData.Plant.BugId);
                break;

        }
    }
    private void Tillering(bool isPlayEffect = true)
    {
        // With the effect, the seed skeleton plays the grow-tiller animation once and
        // DoneTillering then starts the looping tiller animation; without it the loop starts at
        // once. Either way the plant stops being thirsty.
        if (isPlayEffect)
        {
            EnableBoneFollowers(false);
            if (plantAnim.state == null || plantAnim.skeletonDataAsset.name != "seed")
            {
                ResourceManager.getAnim("seed", plantAnim);
                plantAnim.Reset();
            }
            plantAnim.timeScale = UnityEngine.Random.Range(0.8f, 1.2f);
            plantAnim.skeleton.SetToSetupPose();
            plantAnim.state.SetAnimation(0, SEED_ANIM_GROW_TILLER, false, DoneTillering);
        }
        else
        {
            DoneTillering();
        }
        isThirsty = false;
    }
    private void DoneTillering()
    {
        // Ends the watering phase; in full graphics Update waits for TILLER_ANIM before starting
        // the young stage.
        plantAnim.skeleton.SetToSetupPose();
        plantAnim.state.SetAnimation(0, TILLER_ANIM, true);
        isWateringAndGrowingBug = false;
    }
    private void Planting(int seedID, bool isPlayEffect = true, Farm.MoneyType mType = Farm.MoneyType.USE_GOLD)
    {
        // Shows the seed skeleton and starts the seeding tween, which keeps the thirst marker
        // hidden while it runs.
        if (isPlayEffect)
        {
            plantAnim.gameObject.SetActive(true);
            EnableBoneFollowers(false);
            if (plantAnim.state == null || plantAnim.skeletonDataAsset.name != "seed")
            {
                ResourceManager.getAnim("seed", plantAnim);
                plantAnim.Reset();
            }
            else
            {
                plantAnim.skeleton.SetToSetupPose();
            }
           
            plantAnim.timeScale = UnityEngine.Random.Range(0.8f, 1.2f);
            plantAnim.state.SetAnimation(0, SEED_ANIM_IDLE, true);

            seedingTween.ResetToBeginning();
            seedingTween.PlayForward();

            Global.sound.play(enumSound.SFX_click_open2);
        }
        else
        {
            DoneAnimSeeding();
        }

        // m_iPlantID is set before SetPotStatus(SEED) reads it.
        m_iPlantID = seedID;

        SetPotStatus(Farm.PlantStatus.STATUS_SEED, mType);

    }
    private void DoneAnimSeeding()
    {
    }
    private void DoneGrowYoung()
    {
        // In the tutorial growth goes straight on to the adult stage; otherwise the young idle
        // chain begins.
        if (s_isTutorialSlot)
        {
            GrowAdult();
        }
        else
        {
            SetAnimIdleYoung();
        }
    }
    private void DoneGrowAdult()
    {
        // Tutorial: a coin spawns and the plant ripens; otherwise the adult idle begins.
        if (s_isTutorialSlot)
        {
            goldStack.SpawnACoin();
            GrowHarvest();
        }
        else
        {
            SetAnimIdleAdult();
        }
    }
    
    private void GrowYoung()
    {
        // Moving to STATUS_GROWING_SMALL also loads any pest; the growth animation then calls
        // DoneGrowYoung, which simple graphics mode calls directly.
        SetPotStatus(Farm.PlantStatus.STATUS_GROWING_SMALL);
       
        if (UserData.s_isSimpleGraphicsMode)
        {
            if (!isWateringAndGrowingBug)
            {
                plantSprite.gameObject.SetActive(true);
                plantAnim.gameObject.SetActive(false);
            }
            DoneGrowYoung();
        }
        else
        {
            ResourceManager.getAnim("plant_" + m_iPlantID, plantAnim);
            plantAnim.Reset();
            plantAnim.timeScale = UnityEngine.Random.Range(0.8f, 1.2f);
            plantAnim.skeleton.SetToSetupPose();
            plantAnim.state.SetAnimation(0, ANIM_GROW_YOUNG, false, DoneGrowYoung);
            Global.sound.play(enumSound.SFX_PlantGrownUP);
        }
    }
    private void GrowAdult()
    {
        // Setting RIPEN also loads the bug; ANIM_GROW_ADULT then calls DoneGrowAdult, or simple
        // graphics mode calls it directly.
        SetPotStatus(Farm.PlantStatus.STATUS_RIPEN);
        if (UserData.s_isSimpleGraphicsMode)
        {
            if (!isWateringAndGrowingBug)
            {
                plantSprite.gameObject.SetActive(true);
                plantAnim.gameObject.SetActive(false);
            }
            DoneGrowAdult();
        }
        else
        {
            plantAnim.state.SetAnimation(0, ANIM_GROW_ADULT, false, DoneGrowAdult);
        }
    }
    public void GrowHarvest()
    {

        // Ripening sequence: any pest is removed and RIPEN is set. In the tutorial GrowAdult would
        // call DoneGrowAdult, which calls back into GrowHarvest, so the adult idle is started
        // directly instead.
        LoadPest(0);

        SetPotStatus(Farm.PlantStatus.STATUS_RIPEN);
        if (s_isTutorialSlot)
        {
            SetAnimIdleAdult();
        }
        else
        {
            GrowAdult();
        }
        
        Invoke("StopAnimWhenHarvest", 0.2f);
        if (!harvestEffectAnim.gameObject.activeInHierarchy)
        {
            harvestEffectAnim.gameObject.SetActive(true);
        }
        harvestEffectAnim.Play();

        // An open mix selection whose source is this slot is closed, since ripe plants cannot mix.
        if (ShelfHandler.s_iCurPotMix == m_iSlotIndex)
        {
            Global.interfaceHandler.MoveAllIn();
            ShelfHandler.s_iCurPotMix = -1;
            turnOffAllFusion();
        }
    }
    public void Harvest()
    {

        // Blocked by the tutorial lock. A ladybug on the plant must go first: the call goes to the
        // ladybug script, and CollectBug(true) later schedules Harvest again after 0.5 s.
        if (s_isTutorialLockHarvesting)
        {
            return;
        }

        if (!HaveBug())
        {
            // The focus menu stays shut for one second so this tap does not reopen it on the
            // emptied pot.
            isDelayShowForcus = true;
            Invoke("stopDelayShowForcus", 1f);


        harvestEffectAnim.Stop();

        // SetPotStatus(INVALID) runs LoadPlant(null), so HavePlant is false from here on while
        // slotData.Pos stays valid for the request.
        SetPotStatus(Farm.PlantStatus.STATUS_INVALID);
        goldStack.FlyAllCoins();

            if (s_isTutorialSlot)
            {
                // Tutorial reward: one unit each of categories 2 and 4 is shown flying and added
                // to the inventory without a server call.
                List<Farm.MsgItem> list = new List<Farm.MsgItem>();
                Farm.MsgItem item = new Farm.MsgItem();
                item.Category = 2;
                item.Type = 0;
                item.Amount = 1;
                list.Add(item);
                item = new Farm.MsgItem();
                item.Category = 4;
                item.Type = 0;
                item.Amount = 1;
                list.Add(item);
                Global.SpamItem.SpamResource(list, transform.position);
                UserData.instance.updateItemAmount(list, true);
                UserData.instance.refreshHUD();
            }
            else
            {
        UserData.instance.gardeningHarvest(slotData.Pos);
            }
        Global.sound.play_harvest();
    }
        else
        {
            ladybugScript.collectBug(false);
        }
    }

    private void playharvestEffectAnimEND(int type = 0)
    {
        // Plays the end particles and stops them two seconds later.
        if (!harvestEffectAnimEND.gameObject.activeInHierarchy)
        {
            harvestEffectAnimEND.gameObject.SetActive(true);
        }
        harvestEffectAnimEND.Play();
        Invoke("stopharvestEffectAnimEND", 2f);
    }

    private void stopharvestEffectAnimEND()
    {
        harvestEffectAnimEND.Stop();
    }
    private void stopDelayLayPestAction()
    {
        isDelayLayPestAction = false;
    }
    public void startDelayLayPestAction(float time = 2f)
    {
        // Blocks LayingPest until the delayed call clears the flag, 2 seconds by default.
        isDelayLayPestAction = true;
        Invoke("stopDelayLayPestAction", time);
    }
    public void LayingPest()
    {
        // Every attempt, successful or not, restarts the 2-second block. A pest can be laid only
        // on a small or mature plant with no pest, holding an item (15, 1), and when the friend's
        // dog has not caught the player.
        if (!isDelayLayPestAction)
        {
            if (slotData.Plant.Status == Farm.PlantStatus.STATUS_RIPEN)
            {
                NotifyController.print(ResourceManager.getText("can_not_lay_pest_too_old", Languages.Package.INGAME, Languages.Lang.NONE));
            }
            else
                if (slotData.Plant.Status <= Farm.PlantStatus.STATUS_GROWING_BUD)
                {
                    NotifyController.print(ResourceManager.getText("can_not_lay_pest_too_young", Languages.Package.INGAME, Languages.Lang.NONE));
                }
                else
                    if (UserData.instance.getItemCount(15, 1) > 0)
                    {
                        if (slotData.Plant.PestHealth == 0)
                        {
                            if (!UserData.instance.isGetBittenByDogFriend(UserData.instance.currentFriendGameID))
                            {
                                // The pest appears locally as id 1 with health 1 before the
                                // request is sent.
                                pestScript.startDelayAction(2);
                                slotData.Plant.PestId = 1;
                                slotData.Plant.PestHealth = 1;
                                LoadPest(slotData.Plant.PestId);
                                pestScript.ClearAnim();
                                UserData.instance.sendRequestLayPest(m_iSlotIndex);
                            }
                            else
                            {
                                InteractiveDialogHandler.ShowOkDialog("Cảnh báo", "Bạn đã bị chó phát hiện, \nkhông thể bỏ sâu được nữa", "Biết rồi", null, null);
                            }
                        }
                        else
                        {
                            NotifyController.print(ResourceManager.getText("plant_have_pest_already", Languages.Package.INGAME, Languages.Lang.NONE));
                        }
                    }
                    else
                    {
                        NotifyController.print(ResourceManager.getText("not_enough_pest", Languages.Package.INGAME, Languages.Lang.NONE));
                    }
            startDelayLayPestAction();
        }
    }

    public void Watering(bool isPlayEffect = true)
    {
        // Plays the watering animation unless one already runs; DoneWatering makes the state
        // change when it ends. Without the effect only the tiller loop starts, with no status
        // change and no request.
        if (s_isTutorialLockWatering)
        {
            return;
        }

        if (isPlayEffect)
        {
            if (!wateringAnim.gameObject.activeSelf)
            {
                isWateringAndGrowingBug = true;
                wateringAnim.gameObject.SetActive(true);
                wateringAnim.skeleton.SetToSetupPose();
                wateringAnim.state.SetAnimation(0, WATERING_ANIM, false, DoneWatering);
                Global.sound.playWatering();
                animPlayOnHover();
            }
        }
        else
        {
            Tillering(false);
        }
    }

    private void DoneWatering()
    {
        // Enters the bud stage, stamps TimeWater with server time and restarts the growth clock at
        // 0, then sends the request that fits the context: the tutorial reloads locally, a
        // friend's garden uses sendWateringFriend and the own garden gardeningWatering.
        SetPotStatus(Farm.PlantStatus.STATUS_GROWING_BUD);
        slotData.Plant.TimeWater = UserData.getServerTimeLong();
        curTime = 0;
        lastRealTimeUpdate = Time.realtimeSinceStartup;

        if (s_isTutorialSlot)
        {
            ReloadSlot();
        }
        else if (UserData.s_isInFriendGarden)
        {
            UserData.instance.sendWateringFriend(slotData.Pos);
        }
        else
        {
            UserData.instance.gardeningWatering(slotData.Pos);
        }
        wateringAnim.gameObject.SetActive(false);
        Tillering();
    }

    public void onDragItem(bool fromExtraZone = false)
    {
        // Handles an item or tool brought onto the slot, from OnMouseEnter or from Update. Friend
        // gardens allow only laying pests and watering seeds; in the own garden the cursor id
        // picks the action, and slots without a pot accept only pot items.
        if (!isDelayAction)
        {
            if (UserData.s_isInFriendGarden)
            {
                if (HavePot())
                {
                    if (ShelfHandler.s_iCursorID == 6)
                    {
                        if (Global.focus.seedFinger == null)
                        {
                            if (HavePlant())
                                LayingPest(); //Bo Sau
                        }
                    }
                    else if (ShelfHandler.s_iCursorID == 0)
                    {
                        if (Global.focus.seedFinger == null)
                        {
                            if (slotData.Plant != null && slotData.Plant.Status == Farm.PlantStatus.STATUS_SEED && !fromExtraZone)
                            {
                                Watering(); //Tuoi Cay
                            }
                        }
                    }
                }
            }
            else
            {
                // case 1: pot exists
                if (HavePot())
                {
                    ///case 1.1: seed or pot item
                    if (ShelfHandler.s_iCursorID == 0 || (HavePlant() && slotData.Plant.Status == Farm.PlantStatus.STATUS_RIPEN))
                    {
                        // A dragged seed or pot item takes priority over watering or harvesting.
                        if (!fromExtraZone && Global.focus.seedFinger != null)
                        {
                            // seed item
                            if (Global.focus.seedFinger.CompareTag("seed_item"))
                            {
                                // cannot plant when there is alreay a plant
                                if (!HavePlant())
                                {
                                    // Seeds are category 9 items: one is deducted from the drag
                                    // source and the inventory before planting, and the coin marks
                                    // are reset for the new plant. waitTillCanDrag blocks
                                    // onDragSelectedPot until the next mouse up.
                                    ItemDragController idc = Global.focus.seedFinger.GetComponent<ItemInfoHolder>().dragController;
                                    if (idc != null && idc.cat == 9)
                                    {
                                        waitTillCanDrag = true;
                                        if (UserData.instance.isEnoughItem(9, idc.type, 1, false))
                                        {
                                            idc.updateAmount(-1);
                                            UserData.instance.updateItemAmount(9, idc.type, -1, true);
                                            Planting(idc.type, true, Farm.MoneyType.USE_ITEM);
                                        goldStack.ResetMark();
                                    }
                                        else
                                        {
                                            FocusController.s_bForceUpdate = true;
                                        }
                                    }
                                }
                            }
                            // pot item
                            else if (Global.focus.seedFinger.CompareTag("pot_item"))
                            {
                                // Pot from inventory: only for an empty pot with a different pot
                                // id. The new pot is taken and the old one returned to the
                                // inventory, then requestChangePot sends from slot 0; using the
                                // last one forces FocusController to refresh.
                                ItemDragController idc = Global.focus.seedFinger.GetComponent<ItemInfoHolder>().dragController;
                                if (!HavePlant() && idc != null && idc.cat == 5 && idc.type != m_iPotID)
                                {
                                    if (UserData.instance.isEnoughItem(5, idc.type, 1, true))
                                    {
                                        idc.updateAmount(-1);
                                        UserData.instance.updateItemAmount(5, idc.type, -1, true);
                                        if (slotData != null && slotData.Pot != null && slotData.Pot.Id > 0)
                                        {
                                            UserData.instance.updateItemAmount(5, slotData.Pot.Id, 1, true);
                                        }
                                        requestChangePot(0, m_iSlotIndex, idc.type);
                                        if (UserData.instance.getItemCount(5, idc.type) == 0)
                                        {
                                            FocusController.s_bForceUpdate = true;
                                        }
                                    }
                                    else if (idc.price > 0)
                                    {
                                        FocusController.s_bForceUpdate = true;
                                    }
                                    else
                                    {
                                        FocusController.s_bForceUpdate = true;
                                        NotifyController.print(ResourceManager.getText("notify_not_for_sale", Languages.Package.INGAME, Languages.Lang.NONE));
                                    }
                                }
                            }
                        }
                        else
                            if (slotData.Plant != null)
                            {
                                if (slotData.Plant.Status == Farm.PlantStatus.STATUS_SEED) // first time
                                {
                                    if (!fromExtraZone)
                                        Watering(); // drag every plant
                                }
                                else
                                    if (slotData.Plant.Status == Farm.PlantStatus.STATUS_RIPEN) // drag every plant
                                    {
                                        Harvest();
                                    }
                            }
                    }
                    else if (ShelfHandler.s_iCursorID == 1) //spade
                    {
                        if (!fromExtraZone)
                        {
                            // Spade: ripe plants are harvested; seeds, buds and later stages
                            // without pest health are dug up through the spade animation, whose
                            // callback onSpadeFinishAnim clears the slot; a live pest blocks it
                            // with a notice.
                            if (slotData != null && slotData.Plant != null && slotData.Plant.Status != Farm.PlantStatus.STATUS_INVALID)
                            {
                                if (slotData.Plant.Status == Farm.PlantStatus.STATUS_RIPEN)
                                {
                                    Harvest();
                                }
                                else
                                    if (slotData.Plant.Status == Farm.PlantStatus.STATUS_SEED || slotData.Plant.Status == Farm.PlantStatus.STATUS_GROWING_BUD
                                        || (slotData.Plant.Status > Farm.PlantStatus.STATUS_GROWING_BUD && slotData.Plant.PestHealth == 0))
                                    {
                                        if (!removeAnim.gameObject.activeSelf)
                                        {
                                            removeAnim.gameObject.SetActive(true);
                                            removeAnim.Reset();
                                            removeAnim.skeleton.SetToSetupPose();
                                            removeAnim.state.SetAnimation(0, "act_use", false, onSpadeFinishAnim);
                                            turnOffAllParticle();
                                            Global.sound.play(enumSound.SFX_Flower_Remove);
                                        }

                                    }
                                    else if (slotData.Plant.PestHealth > 0)
                                    {
                                        NotifyController.printID("notify_cannot_spade_when_pest_alive");
                                    }
                            }
                        }
                    }

                    else if (ShelfHandler.s_iCursorID == 4) //fertilizer
                    {

                        // Normal fertilizer: stage between seed and ripe, no fertilizer animation
                        // running, at least one item (13, 1) and no fertilizer applied yet. The
                        // item is deducted at once; onFertFinishAnim records it and informs the
                        // server.
                        if (slotData != null && slotData.Plant != null &&
                            slotData.Plant.Status > Farm.PlantStatus.STATUS_SEED &&
                            slotData.Plant.Status < Farm.PlantStatus.STATUS_RIPEN
                            && !fertAnim.gameObject.activeSelf
                            && UserData.instance.isEnoughItem(13, 1, 1, true)
                            && !isFertedWith())
                        {
                            fertAnim.gameObject.SetActive(true);
                            fertAnim.Reset();
                            fertAnim.skeleton.SetToSetupPose();
                            fertAnim.state.SetAnimation(0, "act_use", false, onFertFinishAnim);
                            if (!fertilizeEffectAnim.gameObject.activeInHierarchy)
                            {
                                fertilizeEffectAnim.gameObject.SetActive(true);
                            }
                            fertilizeEffectAnim.Play();
                            UserData.instance.updateItemAmount(13, 1, -1, true);
                            Global.sound.play(enumSound.SFX_Fert);
                        }

                    }
                    else if (ShelfHandler.s_iCursorID == 5) //special-fertilizer
                    {
                        // Super fertilizer follows the same rules with item (13, 2); it too is
                        // refused once any fertilizer has been applied.
                        if (slotData != null && slotData.Plant != null &&
                            slotData.Plant.Status != Farm.PlantStatus.STATUS_INVALID &&
                            slotData.Plant.Status != Farm.PlantStatus.STATUS_SEED && slotData.Plant.Status != Farm.PlantStatus.STATUS_RIPEN
                           && !superFertAnim.gameObject.activeSelf
                           && UserData.instance.isEnoughItem(13, 2, 1, true)
                           && !isFertedWith())
                        {
                            superFertAnim.gameObject.SetActive(true);
                            superFertAnim.Reset();
                            superFertAnim.skeleton.SetToSetupPose();
                            superFertAnim.state.SetAnimation(0, "act_use", false, onSuperFertFinishAnim);
                            if (!fertilizeEffectBigAnim.gameObject.activeInHierarchy)
                            {
                                fertilizeEffectBigAnim.gameObject.SetActive(true);
                            }
                            fertilizeEffectBigAnim.Play();
                            UserData.instance.updateItemAmount(13, 2, -1, true);
                            Global.sound.play(enumSound.SFX_Fert);
                        }
                    }
                }// case 2: Pot-item
                else
                {
                    // Slots without a pot accept a pot item only when unlocked; the old pot, if
                    // any, goes back to the inventory.
                    if (!fromExtraZone && ShelfHandler.s_iCursorID == 0 && Global.focus.seedFinger != null && Global.focus.seedFinger.CompareTag("pot_item"))
                    {
                        ItemDragController idc = Global.focus.seedFinger.GetComponent<ItemInfoHolder>().dragController;
                        if (!HavePlant() && idc != null && idc.cat == 5 && idc.type != m_iPotID && !isSlotLocked)
                        {
                            if (UserData.instance.isEnoughItem(5, idc.type, 1, true))
                            {
                                if (slotData != null && slotData.Pot != null && slotData.Pot.Id > 0)
                                {
                                    UserData.instance.updateItemAmount(5, slotData.Pot.Id, 1, true);
                                }

                                idc.updateAmount(-1);
                                UserData.instance.updateItemAmount(5, idc.type, -1, true);
                                requestChangePot(0, m_iSlotIndex, idc.type);
                                if (UserData.instance.getItemCount(5, idc.type) == 0)
                                {
                                    FocusController.s_bForceUpdate = true;
                                }
                            }
                            else if (idc.price > 0)
                            {
                                FocusController.s_bForceUpdate = true;
                            }
                            else
                            {
                                FocusController.s_bForceUpdate = true;
                                NotifyController.print(ResourceManager.getText("notify_not_for_sale", Languages.Package.INGAME, Languages.Lang.NONE));
                            }
                        }
                    }
                }
            }
        }
        
    }

    private void ReturnToBase()
    {
        MoveTo(potOriginalPosition);
    }

    private void doNothingCB()
    {

    }

    private void MoveTo(Vector3 pos, EventDelegate.Callback cb = null)
    {
        // Tweens from the current position to pos and runs cb when DoneMoveTo fires after the
        // tween's duration. A new MoveTo before then replaces the stored callback, so the earlier
        // pending DoneMoveTo runs the newer one.
        potPositionTween.from = transform.position;
        potPositionTween.to = pos;

        potPositionTween.ResetToBeginning();
        cbCurrentMoveTo = cb;
        potPositionTween.PlayForward();

        Invoke("DoneMoveTo", potPositionTween.duration);
    }

    private void DoneMoveTo()
    {
        if (cbCurrentMoveTo != null)
        {
            cbCurrentMoveTo();
        }
        cbCurrentMoveTo = null;
    }
    private void requestChangePot(SlotHandler source, SlotHandler dest)
    {
        if (source != null && SlotHandler.destPot != null)
        {
            // Completes a drag-and-drop swap; dest gets an empty pot record if it had none.
            if (dest.slotData == null)
            {
                dest.slotData = new Farm.MsgGardenSlot();
            }
            if (dest.slotData.Pot == null)
            {
                dest.slotData.Pot = new Farm.MsgGardenPot();
                dest.slotData.Pot.Id = 0;
            }

            GardenManager.SwitchSlots(SlotHandler.sourcePot.slotData, dest.slotData);
            // Pos values are exchanged between the two records after SwitchSlots.
            int tmp = dest.slotData.Pos;
            dest.slotData.Pos = SlotHandler.sourcePot.slotData.Pos;
            source.slotData.Pos = tmp;

            // Resting positions are swapped through a saved copy, since dest's is overwritten
            // first; SetOriginPos moves each hit rectangle along.
            Vector3 destOriPos = dest.potOriginalPosition;
            dest.SetOriginPos(source.potOriginalPosition);
            source.SetOriginPos(destOriPos);

            source.ReloadSlotGoldStack(source.potOriginalPosition);
            dest.ReloadSlotGoldStack(dest.potOriginalPosition);

            // Both pots tween to their new resting places, and the source reopens focus through
            // onCompleteLoadingTouch on arrival.
            source.MoveTo(source.potOriginalPosition, onCompleteLoadingTouch);
            dest.MoveTo(dest.potOriginalPosition);
            source.isInOriginPos = true;
            dest.isInOriginPos = true;

            // The request carries both slot indexes and the pot id read from sourcePot's record
            // after the switch; the drag statics are then cleared.
            UserData.instance.requestChangePot(source.m_iSlotIndex, dest.m_iSlotIndex, SlotHandler.sourcePot.slotData.Pot.Id);

            sourcePot = null;
            destPot = null;
        }
    }
    private void requestBuyPot(int fromSlotID, int toSlotID, int potType, Farm.MoneyType mType)
    {
        // Creates missing slot and pot records, sends the buy request and shows the new pot at
        // once without waiting for the reply.
        if (slotData == null)
        {
            slotData = new Farm.MsgGardenSlot();
        }
        if (slotData.Pot == null)
        {
            slotData.Pot = new Farm.MsgGardenPot();
        }
        if (slotData != null && slotData.Pot != null)
        {
            UserData.instance.requestBuyPot(fromSlotID, toSlotID, potType, true, mType);
            slotData.Pot.Id = potType;
            LoadPot(slotData.Pot);
        }
    }
    private void requestChangePot(int fromSlotID, int toSlotID, int potType)
    {
        // Same as requestBuyPot for a pot change, and it also refreshes the upgrade button for the
        // new pot.
        if (slotData == null)
        {
            slotData = new Farm.MsgGardenSlot();
        }
        if (slotData.Pot == null)
        {
            slotData.Pot = new Farm.MsgGardenPot();
        }
        if (slotData != null && slotData.Pot != null)
        {
            UserData.instance.requestChangePot(fromSlotID, toSlotID, potType);
            slotData.Pot.Id = potType;
            LoadPot(slotData.Pot);
            Global.upBtnHandler.ReloadUpgradeBtn(potType);
        }
    }
    public bool isFertedWith(int fertID = -1)
    {
        // With -1 reports whether any fertilizer has been applied, otherwise whether that id is in
        // the list; slotData.Plant must not be null.
        bool ret = false;
        if (slotData.Plant.Fertilizer != null && slotData.Plant.Fertilizer.Count > 0)
        {
            if (fertID == -1)
            {
                ret = true;
            }else
            {
                foreach (int f in slotData.Plant.Fertilizer)
                {
                    if (f == fertID)
                    {
                        ret = true;
                        break;
                    }
                }
            }
        }
        else
        {
            ret = false;
        }
        return ret;
    }
    public void PetPickCoin()
    {
        // Collects every coin out on the stack, unless the pet house, bird bank, minimap or a
        // dialog is showing.
        if (UserData.s_isInPetHouse || BirdsBankHandler.instance.isShow || UIMinimapController.instance.isShow || InteractiveDialogHandler.IsShow())
        {
            return;
        }

        if (goldStack.getCurrentCoinOut() > 0)
        {
            // Gold given is coins out times DropCoinValue, e.g. 4 coins at 25 give 100; the picked
            // count becomes GoldDropCollected + GoldDropStolen + that total.
            int totalCoin = (int)(goldStack.getCurrentCoinOut() * slotData.Plant.DropCoinValue);
            
            Utils.debug("totalCoin " + totalCoin, true);

            Global.SpamItem2.SpamResource(Farm.MoneyType.USE_GOLD, totalCoin, transform.position);
            goldStack.setCurrentCoinPicked((int)(slotData.Plant.GoldDropCollected + slotData.Plant.GoldDropStolen + totalCoin));
            UserData.instance.gardeningPickCoin(m_iSlotIndex, goldStack.getCurrentCoinOut());
            goldStack.PickAllCoin(false, true);
        }
    }

    private void onSpadeFinishAnim()
    {
        // Runs when the spade animation ends: the plant is cleared, the coins still out are
        // reported and shown as gold, then removal is requested for free. DropCoinValue is still
        // readable because LoadPlant(null) keeps the plant record.
        harvestEffectAnim.Stop();

        SetPotStatus(Farm.PlantStatus.STATUS_INVALID);
        UserData.instance.gardeningPickCoin(m_iSlotIndex, goldStack.getCurrentCoinOut());

        Global.SpamItem.SpamResource(Farm.MoneyType.USE_GOLD, (int)(goldStack.getCurrentCoinOut() * slotData.Plant.DropCoinValue), transform.position);
        goldStack.PickAllCoin(true, false);
        removeAnim.gameObject.SetActive(false);
        UserData.instance.gardeningRemove(m_iSlotIndex, Farm.MoneyType.FREE);
    }
    public void onFertFinishAnim()
    {
        // Records fertilizer 1 locally so isFertedWith blocks a second use; in the tutorial the
        // plant grows straight to the small stage, otherwise the server is told.
        if (slotData.Plant.Fertilizer == null)
        {
            slotData.Plant.Fertilizer = new List<int>();
        }
        slotData.Plant.Fertilizer.Add(1);
        if (s_isTutorialSlot)
        {
            GrowYoung();
        }
        else
        {
        UserData.instance.gardeningFertilizing(m_iSlotIndex, 1);
        }
        fertAnim.gameObject.SetActive(false);
        fertilizeEffectAnim.Stop();

        // Tools are deselected once GardenManager finds no slot left without fertilizer.
        if (
           GardenManager.instance.FirstSlotNotFert() == null
            && Global.shelfToolHandler != null)
        {
            Global.shelfToolHandler.UnselecteAll();
        }
    }

    private void onSuperFertFinishAnim()
    {
        // Records fertilizer 2 locally and informs the server, with the same deselect rule.
        if (slotData.Plant.Fertilizer == null)
        {
            slotData.Plant.Fertilizer = new List<int>();
        }
        
            slotData.Plant.Fertilizer.Add(2);
        UserData.instance.gardeningFertilizing(m_iSlotIndex, 2);
        superFertAnim.gameObject.SetActive(false);
        fertilizeEffectBigAnim.Stop();

        if (
           GardenManager.instance.FirstSlotNotFert() == null
            && Global.shelfToolHandler != null)
        {
            Global.shelfToolHandler.UnselecteAll();
        }
    }

    public void animPlayOnClick()
    {
        GetComponent<Animation>().Play("Button_click");
    }
    public void animPlayOnHover()
    {
        GetComponent<Animation>().Play("Button_hover");
    }
    private void setHideClock()
    {
        isShowClock = false;
        timePanel.SetActive(false);

    }
    private void setHideClockPest()
    {
        isShowClockPest = false;
        timePanel_pest.SetActive(false);

    }
    //none mobile
    private void OnMouseEnter()
    {
        // Pointer entry applies a dragged item to this slot and lets the gold pick zone check for
        // coins under the pointer.
        onDragItem();
        goldStack.pickZoneScript.CheckDragGoldZone();
    }
    private void stopDelayAction()
    {
        isDelayAction = false;
    }
    private void stopDelayShowForcus()
    {
        isDelayShowForcus = false;
    }
    #endregion

    /// <summary>
    /// False while this pot has slid to the drag source's resting place to preview a swap; Update
    /// returns it when the pointer leaves.
    /// </summary>
    private bool isInOriginPos = true;
    public void SetOriginPos(Vector3 pos, bool init = false)
    {
        // Records the pot's resting position. With init the hit rectangle is built from the
        // collider size around its world-space offset; otherwise it shifts by the move, e.g. from
        // (0, 0) to (2, 1) moves its center by (2, 1). The delta is taken before
        // potOriginalPosition is overwritten.
        BoxCollider2D b2D = gameObject.GetComponent<BoxCollider2D>();
        Vector2 size = b2D.size;
        float deltaX, deltaY;
        if (init)
        {
            deltaX = 0;
            deltaY = 0;
            Vector3 center = transform.TransformPoint(b2D.offset);
            rectCollider = new Rect(0, 0, size.x, size.y);
            rectCollider.center = new Vector2(center.x, center.y);
        }
        else
        {
            deltaX = pos.x - potOriginalPosition.x;
            deltaY = pos.y - potOriginalPosition.y;
            rectCollider.center = new Vector2(rectCollider.center.x + deltaX, rectCollider.center.y + deltaY);
        }

        potOriginalPosition = pos;
    }
    #region drag update
    
    private void Update()
    {
        // Per-frame driver. Tutorial slots only refresh the thirst marker; other slots poll the
        // upgrade arrow, run drag and drop, apply item drops, trigger tutorial steps, advance
        // growth and countdowns, and report coin pickups.
        if (s_isTutorialSlot)
        {
            if (HavePlant())
            {
                CheckThirsty();
            }
            return;
        }

        // The poll counter advances on frames that skip this block, including frames with a plant,
        // and resets to 0 after each check, so the check runs about once per second.
        if (upgradeHint_curTime > 1f && HavePot() && !HavePlant())
        {
            Farm.MsgPotConst potConst = GardenManager.instance.getPotConst(m_iPotID);
            upgradeHint_curTime = 0;

            int value = 0, itemCategory = 0, itemType = 0;
            if (potConst != null)
            {
                bool showGlowLight = false;
                int newPotId;
                // The arrow is a candidate when the first upgrade path with a target leads to an
                // enabled pot.
                if (potConst.UpgradeCostGold != null &&
                    potConst.UpgradeCostGold.UpgradeToPot > 0)
                {
                    newPotId = potConst.UpgradeCostGold.UpgradeToPot;
                    if (newPotId > 0)
                    {
                        Farm.MsgPotConst newPotConst = GardenManager.instance.getPotConst(newPotId);
                        if (newPotConst != null && newPotConst.Enable)
                        {
                            showGlowLight = true;
                        }
                    }
                }
                else if (potConst.UpgradeCostDiamond != null &&
                        potConst.UpgradeCostDiamond.UpgradeToPot > 0)
                {
                    newPotId = potConst.UpgradeCostDiamond.UpgradeToPot;
                    if (newPotId > 0)
                    {
                        Farm.MsgPotConst newPotConst = GardenManager.instance.getPotConst(newPotId);
                        if (newPotConst != null && newPotConst.Enable)
                        {
                            showGlowLight = true;
                        }
                    }
                }
                else if (potConst.UpgradeCostExtra != null &&
                        potConst.UpgradeCostExtra.UpgradeToPot > 0)
                {
                    newPotId = potConst.UpgradeCostExtra.UpgradeToPot;
                    if (newPotId > 0)
                    {
                        Farm.MsgPotConst newPotConst = GardenManager.instance.getPotConst(newPotId);
                        if (newPotConst != null && newPotConst.Enable)
                        {
                            showGlowLight = true;
                        }
                    }
                }

                if (showGlowLight)
                {
                    // All configured paths are listed, but both branches of the loop break, so the
                    // first path alone decides: every cost item must be covered, category 2
                    // against gold and others against item counts, the level must exceed
                    // UpgradeRequireLevel and the player must be in their own garden.
                    List<Farm.MsgUpgradePotInfo> upgradeList = new List<Farm.MsgUpgradePotInfo>();

                    if (potConst.UpgradeCostGold != null && potConst.UpgradeCostGold.UpgradeToPot > 0)
                    {
                        upgradeList.Add(potConst.UpgradeCostGold);
                    }
                    if (potConst.UpgradeCostDiamond != null && potConst.UpgradeCostDiamond.UpgradeToPot > 0)
                    {
                        upgradeList.Add(potConst.UpgradeCostDiamond);
                    }
                    if (potConst.UpgradeCostExtra != null && potConst.UpgradeCostExtra.UpgradeToPot > 0)
                    {
                        upgradeList.Add(potConst.UpgradeCostExtra);
                    }

                    foreach (Farm.MsgUpgradePotInfo upgradeIm in upgradeList)
                    {
                        bool isEnough = true;
                        foreach (Farm.MsgItem im in upgradeIm.CostSuccess)
                        {
                            if (im.Category == 2)//Gold
                            {
                                if (UserData.instance.gold < (int)(im.Amount))
                                {
                                    isEnough = false;
                                    break;
                                }
                            }
                            else
                            {
                                itemCategory = im.Category;
                                itemType = im.Type;
                                value = (int)(im.Amount);

                                long temp = UserData.instance.getItemCount(itemCategory, itemType);
                                if (temp < (int)value)
                                {
                                    isEnough = false;
                                    break;
                                }
                            }
                        }

                        if (UserData.instance.level > potConst.UpgradeRequireLevel && isEnough == true && !UserData.s_isInFriendGarden)
                        {
                            showGlowLight = true;
                            break;
                        }
                        else
                        {
                            showGlowLight = false;
                            break;
                        }
                    }
                }

                upgradeArrow.SetActive(showGlowLight);
            }
            else
            {
                upgradeArrow.SetActive(false);
            }
        }
        else
        {
            upgradeHint_curTime += Time.deltaTime;
        }

        // The arrow is hidden every frame for planted pots and in friend gardens.
        if ((HavePlant() && upgradeArrow.activeInHierarchy) || UserData.s_isInFriendGarden)
        {
            upgradeArrow.SetActive(false);
        }
        
        #region update position
        // Swap preview on other slots: while a pot is dragged, a slot whose rectangle contains the
        // pointer and that is not locked becomes destPot and slides to the source's resting place;
        // when the pointer leaves it slides back. destPot is not cleared on leave, so the drop
        // tests the rectangle again.
        if (SlotHandler.sourcePot != null && SlotHandler.sourcePot != this)
        {
            Vector3 vec = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);
            Vector2 worldPoint = new Vector2(vec.x, vec.y);
            bool isOver = rectCollider.Contains(worldPoint);
            
            if (isOver && !isSlotLocked)
            {
                SlotHandler.destPot = this;
                if (isInOriginPos)
                {
                    Utils.debug("sourcePot.potOriginalPosition:" + sourcePot.potOriginalPosition, false);
                    MoveTo(sourcePot.potOriginalPosition);
                    isInOriginPos = false;
                }
            }
            else
            {
                if (!isInOriginPos)
                {
                    Utils.debug("potOriginalPosition:" + potOriginalPosition, false);
                    MoveTo(potOriginalPosition);
                    isInOriginPos = true;
                }
            }
        }
        else
        {
            if (!isInOriginPos)
            {
                Utils.debug("NULL potOriginalPosition:" + potOriginalPosition, false);
                MoveTo(potOriginalPosition);
                isInOriginPos = true;
            }
        }
        // The dragged slot keeps menus closed; on mouse release it swaps with destPot if the
        // pointer is still inside that rectangle, otherwise it returns to its resting place and
        // reopens focus.
        if (isDragging)
        {
            if (Global.uiPetAuto.isShow)
            {
                Global.uiPetAuto.hide();
            }
            if (Global.focus.isShow)
            {
                Global.focus.setPotGlowObject(null);
                Global.focus.hide();
            }
            if (Global.upBtnHandler.isShow)
            {
                Global.upBtnHandler.hideUpgradeBtn();
            }
            if (Input.GetMouseButtonUp(0))
            {
                isDragging = false;
                if (SlotHandler.destPot != null && sourcePot != null)
                {
                    Vector3 vec = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);
                    Vector2 worldPoint = new Vector2(vec.x, vec.y);
                    bool isOver = SlotHandler.destPot.rectCollider.Contains(worldPoint);
                    if (isOver)
                    {
                        requestChangePot(sourcePot, destPot);
                    }
                    else
                    {
                        MoveTo(potOriginalPosition, onCompleteLoadingTouch);
                    }
                }
                else
                {
                    MoveTo(potOriginalPosition, onCompleteLoadingTouch);
                }
                SlotHandler.s_bIsAPotBeingDragged = false;
                SlotHandler.sourcePot = null;
                SlotHandler.destPot = null;
            }
        }
        #endregion

        // Call onDragItem when drag new item to an old pot position
        if (Global.focus != null && Global.focus.seedFinger != null && !Global.focus.isShow && s_iMouseOverSlotIndex == m_iSlotIndex)
        {
            onDragItem();
            // Resetting the indexes to -1 makes the drop apply only once.
            s_iMouseOverSlotIndex = -1;
            s_iPotIDMouseOverSlotIndex = -1;
        }

        if (!isFriendSlot && !UserData.s_isInFriendGarden && !InterfaceHandler.IsShowingAnyPopUp())
        {
            // Tutorial steps start the first time a ladybug, or a pest on a plant that is not
            // ripe, is seen in the own garden with no popup open.
            if (!TutorialManager.IsStepDone(2) && HaveBug())
            {
                TutorialManager.SetStepIfAvailable(2);
            }

            if (!TutorialManager.IsStepDone(1) && HavePest()
            && slotData.Plant.Status != Farm.PlantStatus.STATUS_RIPEN)
            {
                TutorialManager.SetStepIfAvailable(1);
            }
        }
        #region update pot
        if (HavePlant())
        {
            // Growth runs only after watering; a seed holds curTime still.
            if (slotData.Plant.Status > Farm.PlantStatus.STATUS_SEED)
            {
                deltaRealTime = 0;
                // The delta comes from realtimeSinceStartup since the previous update or load;
                // without an anchor the frame's deltaTime is used.
                if (lastRealTimeUpdate > 0)
                {
                    deltaRealTime = Time.realtimeSinceStartup - lastRealTimeUpdate;
                }
                else
                {
                    deltaRealTime = Time.deltaTime;
                }
                curTime += deltaRealTime;
                // Young-stage entry. In full graphics GrowYoung waits until the bud has finished
                // tillering and runs once, because it changes the status away from bud; in simple
                // graphics mode it is called whenever curTime lies in this window.
                if (curTime >= m_fYoungTime && curTime < m_fAdultTime)
                {
                    if (UserData.s_isSimpleGraphicsMode)
                    {
                        GrowYoung();
                    }
                    else
                    {
                        if (slotData.Plant.Status == Farm.PlantStatus.STATUS_GROWING_BUD && plantAnim.AnimationName == TILLER_ANIM)
                        {
                            GrowYoung();
                        }
                    }
                }
                else if (curTime >= m_fAdultTime && curTime < slotData.Plant.SecGrow)
                {
                }
                else
                    if (curTime >= slotData.Plant.SecGrow)
                    {
                        // Ripe: GrowHarvest runs unless the plant is already ripe with its
                        // particles playing.
                        if (!harvestEffectAnim.isPlaying || slotData.Plant.Status != Farm.PlantStatus.STATUS_RIPEN)
                        {
                            GrowHarvest();
                        }
                    }


                if (UserData.s_isSimpleGraphicsMode)
                {
                    // Simple graphics scales the sprite from 0.5 to 1 over the growth time, e.g.
                    // 250 s into a 1000 s plant gives 0.625; past SecGrow it stays at 1.
                    float scale = 0.5f * curTime / slotData.Plant.SecGrow + 0.5f;
                    if (scale > 1)
                        scale = 1;
                    plantSprite.transform.localScale = new Vector3(scale, scale);
                }
                else
                {
                    // A pest makes small and mature plants loop the cry animation, unless it
                    // already plays or a grow animation is running.
                    if (HavePest())
                    {
                        if (slotData.Plant.Status == Farm.PlantStatus.STATUS_GROWING_SMALL)
                        {
                            if (plantAnim.AnimationName != ANIM_CRY_YOUNG && plantAnim.AnimationName != ANIM_GROW_YOUNG)
                            {
                                plantAnim.skeleton.SetToSetupPose();
                                plantAnim.state.SetAnimation(0, ANIM_CRY_YOUNG, true);
                            }
                        }
                        else if (slotData.Plant.Status == Farm.PlantStatus.STATUS_GROWING_MATURE)
                        {
                            if (plantAnim.AnimationName != ANIM_CRY_YOUNG && plantAnim.AnimationName != ANIM_GROW_ADULT)
                            {
                                plantAnim.skeleton.SetToSetupPose();
                                plantAnim.state.SetAnimation(0, ANIM_CRY_YOUNG, true);
                            }
                        }
                    }
                    else
                    {

                        // Once the pest is gone, a plant still crying returns to its idle chain.
                        if (plantAnim.AnimationName == ANIM_CRY_YOUNG)
                        {
                            OnIdleYoungEnd();
                        }
                        else
                            if (plantAnim.AnimationName == ANIM_CRY_ADULT)
                            {
                                OnIdleAdultEnd();
                            }
                    }

                }

                //time water
                isShowClock = true;
                // Remaining growth time for the countdown, floored at 0; reaching 0 also triggers
                // GrowHarvest if the harvest particles are not yet playing.
                float t = slotData.Plant.SecGrow - curTime;
                if (t <= 0)
                {
                    t = 0;
                    if (!harvestEffectAnim.isPlaying)
                    {
                        GrowHarvest();
                    }
                }
                if (isShowClock)
                    timePanelText.text = Utils.ConvertSecondToString((int)t, TIME_FORMAT.FULL);

                //time pest
                if (isShowClockPest)
                {
                    // Pest countdown: 30 seconds from the last spray, floored at 0, e.g. 12 s
                    // elapsed shows 18.
                    t = 30 - UserData.getElapseTime((int)slotData.Plant.PestTimeLastSpray);
                    if (t <= 0)
                        t = 0;
                    timePanelText_pest.text = Utils.ConvertSecondToString((int)t, TIME_FORMAT.SHORT);
                }
                // The coin stack is topped up before the anchor is reset, and the anchor is set
                // last so the next frame measures only new time.
                UpdateCoinStack();
                lastRealTimeUpdate = Time.realtimeSinceStartup;

            }
            CheckThirsty();
            #region update gold pick
            // Coins picked by hand are reported here: a friend's garden requests the friend's
            // gold, the tutorial grants 1 gold, the own garden reports the pick count; the gold
            // shown is count times DropCoinValue and the count is reset.
            if (goldStack.getPickCount() > 0)
            {
                if (UserData.s_isInFriendGarden)
                {
                    UserData.instance.requestFriendGold(m_iSlotIndex, goldStack.getCurrentCoinOut());
                    goldStack.pickZoneScript.script.FlyAllCoins();
                }
                else
                    if (s_isTutorialSlot)
                    {
                        UserData.instance.UpdateGold(1);
                    }
                    else
                    {
                        UserData.instance.gardeningPickCoin(m_iSlotIndex, goldStack.getPickCount());
                    }
                Global.SpamItem2.SpamResource(Farm.MoneyType.USE_GOLD, (int)(goldStack.getPickCount() * slotData.Plant.DropCoinValue), transform.position);
                goldStack.setPickCount(0);
            }
            #endregion
        }
        else
        {
            if (needWaterAnim.activeSelf)
            {
                needWaterAnim.SetActive(false);
            }
        }
        #endregion
    }
    private void UpdateCoinStack()
    {
        // Tops up the coin stack to what the elapsed time has earned, only outside the tutorial,
        // from after the bud stage through ripeness, and while the stack is initialised and not
        // marked clean.
        int currentCoin = 0;

        if (HavePlant() && !s_isTutorialSlot)
        {
            if (slotData.Plant.Status > Farm.PlantStatus.STATUS_GROWING_BUD &&
            slotData.Plant.Status <= Farm.PlantStatus.STATUS_RIPEN)
            {
                if (goldStack.IsInited() && !goldStack.IsMarkedClean())
                {
                    currentCoinOut = goldStack.getCurrentCoinOut();
                    currentCoinPicked = goldStack.getCurrentCoinPicked();

                    // calculate how many gold should be on the stack now
                    currentCoin = (int)Mathf.FloorToInt((curTime - m_fYoungTime) / slotData.Plant.DropCoinInterval);
                    if (currentCoin > slotData.Plant.GoldDropTotal)
                    {
                        currentCoin = (int)(slotData.Plant.GoldDropTotal);
                    }

                    // In a friend's garden the visible count is limited to the friend share minus
                    // what was already stolen: a basis of 3000 on 20 total gives 6, and with 10
                    // earned and 2 stolen 4 remain. A share of 0, or one above the earned count,
                    // falls back to the earned count.
                    if (UserData.s_isInFriendGarden)
                    {
                        int p = Mathf.FloorToInt((float)(GardenManager.s_plantGrowConst.GoldCanBeCollectedByFriendBasispoint * (int)slotData.Plant.GoldDropTotal / 10000));
                        if (p > currentCoin || p == 0)
                        {
                            p = currentCoin;
                        }
                        int m = p - (int)slotData.Plant.GoldDropStolen;
                        if (currentCoin > m)
                        {
                            currentCoin = m;
                        }
                    }
                    // Coins still to appear are earned minus out minus picked. At most 10 spawn as
                    // objects and the excess is added to goldStack.currentCoins, e.g. 14 adds 4
                    // there and spawns 10.
                    int currentCoin2Fly = currentCoin - currentCoinOut - currentCoinPicked;
                    if (currentCoin2Fly > 0)
                    {
                        if (currentCoin2Fly > 10)
                        {
                            goldStack.currentCoins += currentCoin2Fly - 10;
                            currentCoin2Fly = 10;
                            
                        }
                        for (int i = 0; i < currentCoin2Fly; i++)
                        {
                            goldStack.SpawnACoin();
                        }
                    }
                }
            }
        }
        
    }


    #endregion

    #region on Response

    // Back here after complete
    // CMD_GARDEN_WATER_PLANT : user used watering can to water their plant
    internal void Water(Farm.MsgGardenSlot sData)
    {
        LoadSlot(sData);
    }

    // Back here after complete
    // CMD_GARDEN_SPRAY_PEST : user sprayed pest to kill pertain slot pest
    internal void SprayPest(Farm.MsgGardenSlot sData)
    {
        // Only the pest fields are copied from the server reply, leaving growth state untouched;
        // animDie lets a visible pest play its death when its health is gone.
        if (slotData != null && slotData.Plant != null)
        {
            slotData.Plant.PestId = sData.Plant.PestId;
            slotData.Plant.PestHealth = sData.Plant.PestHealth;
            slotData.Plant.PestSprayCount = sData.Plant.PestSprayCount;
            slotData.Plant.PestTimeLastSpray = sData.Plant.PestTimeLastSpray;
            slotData.Plant.PetSprayUser = sData.Plant.PetSprayUser;
            LoadPest(slotData.Plant.PestId,true);
        }

        CheckBugAfterDeletePest();
    }

    public void CheckBugAfterDeletePest()
    {
        // Once the pest is hidden a ripe plant may show its ladybug, which LoadBug refuses while a
        // pest remains.
        if (!pestAnim.gameObject.activeSelf && slotData.Plant.Status == Farm.PlantStatus.STATUS_RIPEN)
        {
            LoadBug(slotData.Plant.BugId);
        }
    }

    // back here after complete
    // CMD_GARDEN_FERTILIZE_PLANT : user give fertilizer to plant in slot
    internal void Fertilizing(Farm.MsgGardenSlot sData)
    {
        LoadSlot(sData);
    }

    // before CMD_GARDEN_GET_LADYBUG
    internal void CollectBug(bool isMyGardenBug = false)
    {
        // Clears the ladybug locally so HaveBug turns false, letting the Harvest scheduled for the
        // player's own garden clear the plant.
        m_iLadyBugID = 0;
        slotData.Plant.BugId = 0;

        if (isMyGardenBug)
        {
            SetAutoHarvest(0.5f);
        }
    }
    private void SetAutoHarvest(float time)
    {
        // Any pending Harvest is cancelled first, so repeated calls leave a single scheduled
        // harvest.
        CancelInvoke("Harvest");
        Invoke("Harvest", time);
    }
    public void PlayUnlockAnim(bool force = false)
    {

        // Without force the effect plays only while the GUIDE_UNLOCK_SLOT preference is 0 and then
        // records 1, so it shows once; with force it plays each time and leaves the preference
        // unchanged.
        if (PlayerPrefs.GetInt("GUIDE_UNLOCK_SLOT") == 0 || force)
        {
            unlockSlotAnim.gameObject.SetActive(true);
            unlockSlotAnim.skeleton.SetToSetupPose();
            unlockSlotAnim.state.SetAnimation(0, POT_ANIM, true);
            if (!force)
            {
                PlayerPrefs.SetInt("GUIDE_UNLOCK_SLOT", 1);
            }
            PlayerPrefs.Save();
        }
    }
    public void OnEffectEnd()
    {
        unlockSlotAnim.gameObject.SetActive(false);
    }
    private void turnOffAllParticle()
    {
        harvestEffectAnim.Stop();
        fertilizeEffectAnim.Stop();
        fertilizeEffectBigAnim.Stop();
    }
    #endregion
    private void InitData()
    {
        // Loads the tool, ladybug, net and glow assets once per handler; isdataInited guards the
        // repeat calls from Start and LoadSlot.
        if (!isdataInited)
        {
            ResourceManager.getSprite("Growinglight", ref selectedPotSprite);
            ResourceManager.getAnim("effect_put_pot", unlockSlotAnim);
            unlockSlotAnim.Reset();
            ResourceManager.getAnim("watering", wateringAnim);
            wateringAnim.Reset();
            ResourceManager.getAnim("spade", removeAnim);
            removeAnim.Reset();
            ResourceManager.getAnim("fertilizer", fertAnim);
            fertAnim.Reset();
            ResourceManager.getAnim("superfertilizer", superFertAnim);
            superFertAnim.Reset();
            ResourceManager.getAnim("bug", ladybugAnim);
            ladybugAnim.Reset();
            ResourceManager.getAnim("bugnet", netAnim);
            netAnim.Reset();
            ResourceManager.getSprite("glow", ref glowFusion);
            ResourceManager.getSprite("white", ref glowFusionSelectBlue);
            ResourceManager.getSprite("white", ref glowFusionSelectPink);
            isdataInited = true;
        }

      
    }

    void Start()
    {
        InitData();
        // SD builds and simple graphics mode lower the harvest particle emission rate to 3.
        if (Global.is_BUILDSD || UserData.s_isSimpleGraphicsMode)
	    {
            harvestEffectAnim.emissionRate = 3f;
	    }
    }

    public void DoPlant(int type)
    {
        // Deducts one category 9 seed locally, plants it as an item use and resets the coin marks
        // for the new plant.
        UserData.instance.updateItemAmount(9, type, -1, true);
        Planting(type, true, Farm.MoneyType.USE_ITEM);
        goldStack.ResetMark();
    }

    public bool isInListNearAvailable(SlotHandler item)
    {
        // The list is created on first use, so a slot that never offered candidates simply reports
        // false.
        if (listFusion == null)
        {
            listFusion = new List<SlotHandler>();
        }
        if (listFusion.Contains(item))
        {
            return true;
        }
        return false;
    }

    public void turnOffAllFusion(bool butMine = false)
    {
        // Tears down mix visuals: each candidate in listFusion loses its glow and has its own
        // fusion state cleared, then the list is emptied.
        if (listFusion != null)
        {
            foreach (SlotHandler item in listFusion)
            {
                item.glowObject.SetActive(false);
                item.turnOffAllFusion();
            }
            listFusion.Clear();
        }
        // butMine keeps this slot's fusion marker and mix animation; the direction links and glow
        // go off and isMixing is cleared in every case.
        if (!butMine)
        {
            fusionAnim.gameObject.SetActive(false);
            MixAnimOFF();
        }

        fusionDir1Anim.gameObject.SetActive(false);
        fusionDir2Anim.gameObject.SetActive(false);
        fusionDir3Anim.gameObject.SetActive(false);
        fusionDir4Anim.gameObject.SetActive(false);
        fusionDir5Anim.gameObject.SetActive(false);
        fusionDir6Anim.gameObject.SetActive(false);

        glowObject.SetActive(false);
        isMixing = false;
    }
    public void turnGlowForSelect_ON()
    {
        // Blue glow for cursor 8, pink for any other cursor.
        if (ShelfHandler.s_iCursorID == 8)
        {
            glowForSelectObjectBlue.SetActive(true);
        }
        else
        {
            glowForSelectObjectPink.SetActive(true);
        }
    }
    public void turnGlowForSelect_OFF()
    {
        glowForSelectObjectBlue.SetActive(false);
        glowForSelectObjectPink.SetActive(false);
    }
    public void changeRopeAnimData(int type)
    {
    }

    public void changeMixAnim(SkeletonDataAsset anim)
    {
        mixAnim.skeletonDataAsset = anim;
        mixAnim.Reset();
    }
    public void changeRopeAnimData(SkeletonDataAsset anim)
    {
        // Applies one skeleton asset to the fusion marker and all six direction links, resetting
        // each so the new asset takes effect.
        fusionAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset = anim;
        fusionAnim.GetComponent<SkeletonAnimation>().Reset();
        //
        fusionDir1Anim.GetComponent<SkeletonAnimation>().skeletonDataAsset = anim;
        fusionDir1Anim.GetComponent<SkeletonAnimation>().Reset();
        //
        fusionDir2Anim.GetComponent<SkeletonAnimation>().skeletonDataAsset = anim;
        fusionDir2Anim.GetComponent<SkeletonAnimation>().Reset();
        //
        fusionDir3Anim.GetComponent<SkeletonAnimation>().skeletonDataAsset = anim;
        fusionDir3Anim.GetComponent<SkeletonAnimation>().Reset();
        //
        fusionDir4Anim.GetComponent<SkeletonAnimation>().skeletonDataAsset = anim;
        fusionDir4Anim.GetComponent<SkeletonAnimation>().Reset();
        //
        fusionDir5Anim.GetComponent<SkeletonAnimation>().skeletonDataAsset = anim;
        fusionDir5Anim.GetComponent<SkeletonAnimation>().Reset();
        //
        fusionDir6Anim.GetComponent<SkeletonAnimation>().skeletonDataAsset = anim;
        fusionDir6Anim.GetComponent<SkeletonAnimation>().Reset();
    }

    public static void delinkTwoPlant(int slotIndexF, int slotIndexT)
    {
        // Clears mix visuals on both slots; the MixToSlot values in their records are not touched.
        SlotHandler sF = GardenManager.instance.GetSlotHandler(slotIndexF);
        SlotHandler sT = GardenManager.instance.GetSlotHandler(slotIndexT);
        if (sF != null)
        {
            sF.turnOffAllFusion();
        }
        if (sT != null)
        {
            sT.turnOffAllFusion();
        }
    }

    // Mix Plant between  2 slot, slot's Item = MSG.specialItem
    public static void linkTwoPlant(int slotIndexF, int slotIndexT, bool ModifyData = false)
    {
        // With ModifyData the two records point at each other through MixToSlot before the link is
        // drawn; a missing handler leaves its name empty.
        SlotHandler sF = GardenManager.instance.GetSlotHandler(slotIndexF);
        SlotHandler sT = GardenManager.instance.GetSlotHandler(slotIndexT);
        string nameSF = string.Empty;
        string nameST = string.Empty;
        if (sF != null)
        {
            nameSF = sF.name;
            if (ModifyData && sF.slotData != null)
            {
                sF.slotData.MixToSlot = slotIndexT;
            }
        }
        if (sT != null)
        {
            nameST = sT.name;
            if (ModifyData && sT.slotData != null)
            {
                sT.slotData.MixToSlot = slotIndexF;
            }
        }
        linkTwoPlant(nameSF, nameST, ModifyData);
    }
    public static void linkTwoPlant(string name1, string name2, bool isReal = false)
    {
        // Draws a link from the first slot toward the second. The source shows its fusion marker;
        // a real link shows mix animations on both and hides the glows, while a preview lights the
        // target's glow.
        SlotHandler sF = GardenManager.instance.GetSlotHandler(name1);
        SlotHandler sT = GardenManager.instance.GetSlotHandler(name2);

        if (sF != null && sF.HavePlant())
        {
            sF.fusionAnim.gameObject.SetActive(true);
            if (isReal)
            {
                sF.glowObject.SetActive(false);
                sF.MixAnimON();
            }
        }
        if (sT != null && sT.HavePlant())
        {
            if (isReal)
            {
                sT.fusionAnim.gameObject.SetActive(true);
                sT.MixAnimON();
                sT.glowObject.SetActive(false);
            }
            else
            {
                sT.glowObject.SetActive(true);
            }
        }

        // Without both handlers no direction is drawn, and a preview also stops unless the source
        // marker and target glow are both visible.
        if (sF == null || sT == null)
        {
            return;
        }

        if (isReal == false)
        {
            if (!(sF.fusionAnim.gameObject.activeInHierarchy && sT.glowObject.activeInHierarchy))
            {
                return;
            }
        }

        // Grid position comes from the names row_column; Int32.Parse throws a FormatException for
        // any other form.
        string[] tmp1 = sF.gameObject.name.Split(new char[] { '_' });
        int row1 = Int32.Parse(tmp1[0]);
        int colum1 = Int32.Parse(tmp1[1]);

        string[] tmp2 = sT.gameObject.name.Split(new char[] { '_' });
        int row2 = Int32.Parse(tmp2[0]);
        int colum2 = Int32.Parse(tmp2[1]);

        // Same row: Dir6 when the target has a lower column and Dir3 otherwise, e.g. 2_3 to 2_1
        // gives Dir6. Row 1 has its own mapping: toward a lower row Dir2 for the same column, else
        // Dir1; toward a higher row Dir4 for the same column, else Dir5, e.g. 1_2 to 2_2 gives
        // Dir4.
        if (row1 == row2)
        {
            if (colum1 > colum2)
            {
                sF.fusionDir6Anim.gameObject.SetActive(true);
                sF.fusionDir6Anim.GetComponent<TweenScale>().ResetToBeginning();
                sF.fusionDir6Anim.GetComponent<TweenScale>().PlayForward();
                

            }
            else
            {
                sF.fusionDir3Anim.gameObject.SetActive(true);
                sF.fusionDir3Anim.GetComponent<TweenScale>().ResetToBeginning();
                sF.fusionDir3Anim.GetComponent<TweenScale>().PlayForward();
            }
        }
        else if (row1 == 1 && row1 > row2)
        {
            if (colum1 == colum2)
            {
                sF.fusionDir2Anim.gameObject.SetActive(true);
                sF.fusionDir2Anim.GetComponent<TweenScale>().ResetToBeginning();
                sF.fusionDir2Anim.GetComponent<TweenScale>().PlayForward();
                
            }
            else
            {
                sF.fusionDir1Anim.gameObject.SetActive(true);
                sF.fusionDir1Anim.GetComponent<TweenScale>().ResetToBeginning();
                sF.fusionDir1Anim.GetComponent<TweenScale>().PlayForward();
            }
        }
        else if (row1 == 1 && row1 < row2)
        {
            if (colum1 == colum2)
            {
                sF.fusionDir4Anim.gameObject.SetActive(true);
                sF.fusionDir4Anim.GetComponent<TweenScale>().ResetToBeginning();
                sF.fusionDir4Anim.GetComponent<TweenScale>().PlayForward();
            }
            else
            {
                
                sF.fusionDir5Anim.gameObject.SetActive(true);
                sF.fusionDir5Anim.GetComponent<TweenScale>().ResetToBeginning();
                sF.fusionDir5Anim.GetComponent<TweenScale>().PlayForward();
            }
        }
        else if (row1 < row2)
        {
            // Other rows: toward a higher row Dir5 for the same column, else Dir4, e.g. 0_2 to 1_2
            // gives Dir5; toward a lower row Dir1 for the same column, else Dir2.
            if (colum1 == colum2)
            {
                sF.fusionDir5Anim.gameObject.SetActive(true);
                sF.fusionDir5Anim.GetComponent<TweenScale>().ResetToBeginning();
                sF.fusionDir5Anim.GetComponent<TweenScale>().PlayForward();
                
            }
            else
            {
                sF.fusionDir4Anim.gameObject.SetActive(true);
                
                sF.fusionDir4Anim.GetComponent<TweenScale>().ResetToBeginning();
                sF.fusionDir4Anim.GetComponent<TweenScale>().PlayForward();
            }
        }
        else
        {
            if (colum1 == colum2)
            {
                sF.fusionDir1Anim.gameObject.SetActive(true);
                sF.fusionDir1Anim.GetComponent<TweenScale>().ResetToBeginning();
                sF.fusionDir1Anim.GetComponent<TweenScale>().PlayForward();
                
            }
            else
            {
                sF.fusionDir2Anim.gameObject.SetActive(true);
                sF.fusionDir2Anim.GetComponent<TweenScale>().ResetToBeginning();
                sF.fusionDir2Anim.GetComponent<TweenScale>().PlayForward();
            }
        }
    }

    public int GetPotId()
    {
        return m_iPotID;
    }
    public bool HaveMix()
    {
        // A slot counts as mixed when MixToSlot holds a link or a mix request is still pending.
        if (slotData == null)
        {
            return false;
        }
        if (slotData.MixToSlot == -1 && !isMixing)
        {
            return false;
        }

        return true;
    }
}
