/*
 * Shows the player's garden, or a visited friend's garden, as a staggered grid of pot slots. It
 * first copies the slot, pot and plant constant lists from UserData into lookup dictionaries. It
 * then creates one SlotHandler per slot from a prefab, in rows of 5, 6 and 5, and binds handler k
 * to garden slot k. The user garden and the friend garden keep separate handler arrays and
 * containers, and loading one shows its container and hides the other. Static helpers send
 * per-slot updates such as water, pest spray, fertilizer and coin stacks to the handler whose
 * slotData.Pos matches. Update measures idle time and, after 30 seconds without a touch, asks the
 * tutorial NPC to show a hint picked by scanning the slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Farm;

public class GardenManager : MonoBehaviour 
{
    /// <summary>
    /// Every garden page is padded to this many slots, and it is also the Pos offset per page:
    /// garden 2 starts at Pos 17.
    /// </summary>
    public const int POT_PER_GARDEN = 16;
    public const int TOTAL_POT = 16;
    
	/// <summary>
	/// Set in Awake. The static helpers do nothing while it is null.
	/// </summary>
	public static GardenManager instance;
	public GameObject slotPrefab;
	public Transform BeginPosition;
	public Transform SpacePosition;
    public Transform AutoPetPosition;
    public Transform UserGardenContainer;
    public Transform FriendGardenContainer;
    public PetGardenBehavior FriendPetAuto;

    /// <summary>
    /// Boost lists keyed by garden id. The dictionary is created on the first LoadUserBoost call,
    /// and the getters below read it directly, so boosts must be loaded before they are queried.
    /// </summary>
    [HideInInspector]
    public static Dictionary<int, List<MsgGardenBoost>> userGardenBoosts;

    /// <summary>
    /// Holds only one friend garden, because LoadFriendBoost clears the dictionary before adding.
    /// </summary>
    [HideInInspector]
    public static Dictionary<int, List<MsgGardenBoost>> friendGardenBoosts;
	/// <summary>
	/// Slots per row. 5 + 6 + 5 = 16, which matches the 16 handlers Init allocates. Odd rows are
	/// shifted half a spacing left, so the middle row of six sits between the outer rows of five.
	/// </summary>
	public static int[] SLOT_DISTRIBUTION = {
		5, 6, 5
	};

    public MsgGardenSlotConstList slotConst;
    public MsgPotConstList   potConst;
    public MsgPlantConstList plantConst;
    public MsgUserGarden     userGarden;
    public MsgUserGarden     friendGarden;

    /// <summary>
    /// Index k of this array always pairs with userGarden.Slots[k]. SwitchSlots swaps both arrays
    /// together to keep that pairing.
    /// </summary>
    private SlotHandler[] gardenSlots;
    private SlotHandler[] friendGardenSlots;

    /// <summary>
    /// User slot data keyed by Pos across every garden page loaded so far. It is filled by
    /// LoadGarden and SetSlotData, and it is not cleared when the page changes.
    /// </summary>
    private Dictionary<int, MsgGardenSlot> totalUserGardenSlots = new Dictionary<int, MsgGardenSlot>();

    /// <summary>
    /// Pot constants keyed by Id. The Name-keyed dictionaries below hold the Ids lists of the same
    /// messages.
    /// </summary>
    public Dictionary<int, MsgPotConst> dictPotConst = new Dictionary<int, MsgPotConst>();
    public Dictionary<string, MsgConstantDefine> dictPotID = new Dictionary<string, MsgConstantDefine>();
    public Dictionary<int, MsgPlantConst> dictPlantConst = new Dictionary<int, MsgPlantConst>();
    public Dictionary<string, MsgConstantDefine> dictPlantID = new Dictionary<string, MsgConstantDefine>();
    public Dictionary<int, MsgGardenSlotConst> dictSlotConst = new Dictionary<int, MsgGardenSlotConst>();
    /// <summary>
    /// All plant constants in ascending Id order. The list is re-sorted after each LoadPlantConst
    /// call.
    /// </summary>
    public List<MsgPlantConst> listPlantConstDefine = new List<MsgPlantConst>();

    public static MsgPlantGrowConst s_plantGrowConst; 

    private bool isInited = false;
    /// <summary>
    /// Number of unlocked slot positions counted across pages: the slots of earlier pages plus the
    /// slots the server sent for this page. Garden 2 with 3 slots gives 16 + 3 = 19.
    /// SpawnAnimUnlockLevelReach looks at the next position, which is 20 in that case.
    /// </summary>
    public int currentUnlockSlots;
    /// <summary>
    /// Time.time of the last touch, or of a reset. Idle time is measured from this value.
    /// </summary>
    float lastTouchTime = 0;

    /// <summary>
    /// Sets the singleton before any Start runs, so other components can reach it. Boosts are only
    /// requested when UserData already exists.
    /// </summary>
    void Awake()
    {
        instance = this;
        if (UserData.instance)
        {
            UserData.instance.RequestGardenGetAllBoost();
        }
    }

    /// <summary>
    /// Fills the constant dictionaries before the garden is laid out. When the tutorial pots load,
    /// the user garden is skipped here.
    /// </summary>
    void Start()
    {
        LoadSlotConst(UserData.instance.slotConst);
        LoadPotConst(UserData.instance.potConst);
        LoadPlantConst(UserData.instance.plantConst);

        if (!TutorialManager.LoadTutorialPots())
        {
            LoadGarden(UserData.instance.userGarden, true);
        }

        UserData.instance.GetGardenInfo(2);
    }

    public void IncreaseUnlockSlot()
    {
        currentUnlockSlots++;
    }

    /// <summary>
    /// Adds entries or overwrites them by Id. Ids that are missing from a newer list stay in the
    /// dictionary.
    /// </summary>
    public void LoadSlotConst(MsgGardenSlotConstList constList)
    {
        this.slotConst = constList;
        foreach (MsgGardenSlotConst MGSC in slotConst.Items)
        {
            if (dictSlotConst.ContainsKey(MGSC.Id))
                dictSlotConst[MGSC.Id] = MGSC;
            else
                dictSlotConst.Add(MGSC.Id, MGSC);
        }
    }

    /// <summary>
    /// Returns null for an unknown slot id.
    /// </summary>
    public MsgGardenSlotConst GetSlotConst(int slotID)
    {
        MsgGardenSlotConst result = null;
        if (dictSlotConst.TryGetValue(slotID, out result))
        { }
        return result;
    }

    /// <summary>
    /// Only slots that hold a plant are checked. In the user garden, a slot with newly picked gold
    /// uses the drag check instead of the plain zone check.
    /// </summary>
    public void CheckGoldPickZone()
    {
        if (UserData.s_isInFriendGarden)
        {
            foreach (SlotHandler sk in friendGardenSlots)
            {
                if (sk.HavePlant())
                    sk.goldStack.pickZoneScript.CheckGoldZone();
            }
        }
        else
        {
            foreach (SlotHandler sk in gardenSlots)
            {
                if (sk.HavePlant())
                {
                    if (sk.goldStack.pickZoneScript.IsNewPickGold())
                        sk.goldStack.pickZoneScript.CheckDragGoldZone();
                    else
                        sk.goldStack.pickZoneScript.CheckGoldZone();
                }
            }
        }
    }

    public SlotHandler[] getListSlots()
    {
        return gardenSlots;
    }

    /// <summary>
    /// Marks the pot album ready only after both pot dictionaries are filled.
    /// </summary>
    public void LoadPotConst(MsgPotConstList constList)
    {
        this.potConst = constList;
        foreach (MsgConstantDefine MCD in potConst.Ids)
        {
            if (dictPotID.ContainsKey(MCD.Name))
                dictPotID[MCD.Name] = MCD;
            else
                dictPotID.Add(MCD.Name, MCD);
        }
        foreach (MsgPotConst MPC in potConst.Items)
        {
            if (dictPotConst.ContainsKey(MPC.Id))
                dictPotConst[MPC.Id] = MPC;
            else
                dictPotConst.Add(MPC.Id, MPC);
        }
        PotAlbumManager.s_bIsAlbumReady = true;
    }

    /// <summary>
    /// Same upsert pattern as for pots. Each item is also appended to listPlantConstDefine, which
    /// is then sorted.
    /// </summary>
    public void LoadPlantConst(MsgPlantConstList constList)
    {
        this.plantConst = constList;
        foreach (MsgConstantDefine MCD in plantConst.Ids)
        {
            if (dictPlantID.ContainsKey(MCD.Name))
                dictPlantID[MCD.Name] = MCD;
            else
                dictPlantID.Add(MCD.Name, MCD);
        }
        foreach (MsgPlantConst MPC in plantConst.Items)
        {
            if (dictPlantConst.ContainsKey(MPC.Id))
                dictPlantConst[MPC.Id] = MPC;
            else
                dictPlantConst.Add(MPC.Id, MPC);
            listPlantConstDefine.Add(MPC);
        }
        listPlantConstDefine.Sort(delegate(MsgPlantConst i1, MsgPlantConst i2)
        {
            return i1.Id.CompareTo(i2.Id);
        });//sort list plant by Id
    }

    /// <summary>
    /// Boosts are stored before DecorManager loads. Missing slots are padded with default
    /// MsgGardenSlot objects, which, unlike the user padding in InitGarden, get no Pos. The
    /// handlers are then built, the friend container is shown and the combo effect is applied.
    /// </summary>
    public void LoadFriendGarden(MsgUserGarden garden)
    {

        friendGarden = garden;
        LoadFriendBoost(garden.GardenId, garden.Boosts);
        DecorManager.instance.Load();
        if (friendGarden.Slots.Count < POT_PER_GARDEN)
        {
            for (int i = friendGarden.Slots.Count; i < POT_PER_GARDEN; i++)
            {
                friendGarden.Slots.Add(new MsgGardenSlot());
            }
        }
        InitFriendGarden();
        FriendGardenContainer.gameObject.SetActive(true);
        UserGardenContainer.gameObject.SetActive(false);
        CheckPotComboFriendEffect();
    }

    /// <summary>
    /// Existing handlers are reused when their count equals the slot count. Otherwise every old
    /// handler GameObject is destroyed and a new, empty array is allocated.
    /// </summary>
    private void InitFriendGarden()
    {
        if (friendGardenSlots == null || friendGardenSlots.Length != friendGarden.Slots.Count)
        {
            if (friendGardenSlots != null)
            {
                foreach (SlotHandler s in friendGardenSlots)
                {
                    Destroy(s.gameObject);
                }
            }
            friendGardenSlots = new SlotHandler[friendGarden.Slots.Count];
        }

        // The spacing comes from two scene markers. spaceX and spaceY are the offsets from
        // BeginPosition to SpacePosition.
        float beginX = BeginPosition.position.x;
        float beginY = BeginPosition.position.y;
        float spaceX = (SpacePosition.position.x - BeginPosition.position.x);
        float spaceY = (SpacePosition.position.y - BeginPosition.position.y);
        int k = 0;
        for (int i = 0; i < SLOT_DISTRIBUTION.Length; i++)
        {
            for (int j = 0; j < SLOT_DISTRIBUTION[i]; j++)
            {
                if (k >= friendGarden.Slots.Count)
                {
                    break;
                }
                SlotHandler slot = null;
                if (friendGardenSlots[k] == null)
                {
                    // Row 1, column 2 lands at x = beginX + 2*spaceX - spaceX/2 = beginX +
                    // 1.5*spaceX and y = beginY + spaceY. Each row's z is one lower than the row
                    // before it.
                    GameObject slotObj = (GameObject)Instantiate(slotPrefab, new Vector3(beginX + (j * spaceX - (i % 2 == 0 ? 0 : spaceX / 2)), beginY + i * spaceY, transform.position.z - i), Quaternion.identity);
                    slotObj.transform.SetParent(FriendGardenContainer);
                    // The name "row_col" is what GetSlotHandler(row, col) and getPlantNearest look
                    // up later.
                    slotObj.name = i + "_" + j;
                    slot = slotObj.GetComponent<SlotHandler>();
                    // Only the z of the extra touch zone is forced to 16. Its x and y stay where
                    // the prefab put them.
                    slot.extraTouchZone.transform.position = new Vector3(slot.extraTouchZone.transform.position.x, slot.extraTouchZone.transform.position.y, 16f);

                    slot.SetOriginPos(slot.transform.position, true);

                    friendGardenSlots[k] = slot;
                }
                else
                {
                    slot = friendGardenSlots[k];
                }
                // Handlers that already exist are not recreated and only receive the new slot
                // data.
                slot.LoadSlot(friendGarden.Slots[k], true, true);
                k++;
            }
            // Leaves the outer loop as soon as every slot has a handler.
            if (k >= friendGarden.Slots.Count)
                break;
        }
    }

    /// <summary>
    /// The pet stays hidden unless the response both flags a pet and carries one.
    /// </summary>
    public void LoadFriendPetAuto(ResponseFriendVisit response)
    {
        FriendPetAuto.gameObject.SetActive(false);
        if(response.HasPetauto && response.PetAuto != null)
        {
            FriendPetAuto.gameObject.SetActive(true);
            FriendPetAuto.SwitchPet(response.PetAuto.Id);
        }
    }

    /// <summary>
    /// init false keeps the current userGarden and skips padding. forceReload false is passed to
    /// every slot.
    /// </summary>
    public void ReloadGarden()
    {
        LoadGarden(this.userGarden, false, false);
    }

    /// <summary>
    /// Slot data whose Pos has no handler on the current page is ignored.
    /// </summary>
    public void LoadSlots(List<MsgGardenSlot> slots)
    {
        foreach (MsgGardenSlot data in slots)
        {
            SlotHandler slot = GetSlotHandler(data.Pos);
            if (slot != null)
            {
                slot.LoadSlot(data, false, false);
            }
        }

    }

    /// <summary>
    /// Does nothing when init is false. Garden 2 with 10 server slots gives an offset of 16,
    /// currentUnlockSlots = 26, and padded slots with Pos 27 to 32 (Pos is 1-based). Every slot
    /// without a plant gets an empty MsgGardenPlant, so later code can read Plant.Status without a
    /// null check.
    /// </summary>
    void InitGarden(MsgUserGarden garden, bool init)
    {
        if (init)
        {
            this.userGarden = garden;
            int offsetIndex = POT_PER_GARDEN * (UserData.instance.CurrentGardenId - 1);
            currentUnlockSlots = offsetIndex + this.userGarden.Slots.Count; 
            if (userGarden.Slots.Count < POT_PER_GARDEN)
            {
                for (int i = userGarden.Slots.Count; i < POT_PER_GARDEN; i++)
                {
                    MsgGardenSlot msgSlot = new MsgGardenSlot();
                    msgSlot.Pos = offsetIndex + i + 1;
                    userGarden.Slots.Add(msgSlot);
                }
            }
            for (int i = 0; i < userGarden.Slots.Count; i++)
            {
                if (userGarden.Slots[i].Plant == null)
                {
                    MsgGardenPlant mgp = new MsgGardenPlant();
                    userGarden.Slots[i].Plant = mgp;
                }
            }
        }
    }

    /// <summary>
    /// Stores each garden's boost list through the per-garden overload.
    /// </summary>
    public void LoadUserBoost(List<MsgGardenBoostOnGarden> list)
    {
        foreach (MsgGardenBoostOnGarden mgb in list)
        {
            LoadUserBoost(mgb.GardenId, mgb.GardenBoost);
        }
    }

    /// <summary>
    /// Replaces the list for that garden and leaves the other gardens as they are.
    /// </summary>
    public void LoadUserBoost(int gardenID, List<MsgGardenBoost> list)
    {
        if (userGardenBoosts == null)
            userGardenBoosts = new Dictionary<int, List<MsgGardenBoost>>();
        
        if(userGardenBoosts.ContainsKey(gardenID))
            userGardenBoosts[gardenID] = list;
        else
            userGardenBoosts.Add(gardenID, list);
    }

    /// <summary>
    /// Clears first, so only the friend garden being visited stays in the dictionary.
    /// </summary>
    public void LoadFriendBoost(int gardenID, List<MsgGardenBoost> list)
    {
        if (friendGardenBoosts == null)
            friendGardenBoosts = new Dictionary<int, List<MsgGardenBoost>>();
        else
            friendGardenBoosts.Clear();

        if (friendGardenBoosts.ContainsKey(gardenID))
            friendGardenBoosts[gardenID] = list;
        else
            friendGardenBoosts.Add(gardenID, list);
    }

    /// <summary>
    /// Returns a new list holding the stored boosts, or an empty list when the garden id is
    /// unknown.
    /// </summary>
    public List<MsgGardenBoost> GetAllUserBoostsInGarden(int gardenID, bool isFriend = false)
    {
        List<MsgGardenBoost> all = new List<MsgGardenBoost>();
        Dictionary<int, List<MsgGardenBoost>> boostsList;

        if (isFriend)
            boostsList = friendGardenBoosts;
        else
            boostsList = userGardenBoosts;

        List<MsgGardenBoost> listBoost;
        if (boostsList.TryGetValue(gardenID, out listBoost))
        {
            foreach (MsgGardenBoost mgb in listBoost)
            {
                all.Add(mgb);
            }
        }
        return all;
    }

    /// <summary>
    /// Joins the boosts of every stored garden into one new list.
    /// </summary>
    public List<MsgGardenBoost> GetAllUserBoosts(bool isFriend = false)
    {
        List<MsgGardenBoost> all = new List<MsgGardenBoost>();
        Dictionary<int, List<MsgGardenBoost>> boostsList;

        if (isFriend)
            boostsList = friendGardenBoosts;
        else
            boostsList = userGardenBoosts;

        foreach (List<MsgGardenBoost> list in boostsList.Values)
        {
            foreach (MsgGardenBoost mgb in list)
            {
                all.Add(mgb);
            }
        }
        return all;
    }

	/// <summary>
	/// Runs in this order: record slots by Pos, store boosts, load decor, pad data, bind handlers,
	/// swap containers, apply the combo effect, place background objects.
	/// </summary>
	public void LoadGarden(MsgUserGarden garden, bool init = true, bool forceReload = true)
	{
        // Runs before InitGarden pads the list, so padding slots never reach totalUserGardenSlots
        // through this path.
        foreach (MsgGardenSlot slot in garden.Slots)
        {
            if (totalUserGardenSlots.ContainsKey(slot.Pos))
                totalUserGardenSlots[slot.Pos] = slot;
            else
                totalUserGardenSlots.Add(slot.Pos, slot);
        }

        LoadUserBoost(garden.GardenId, garden.Boosts);

        DecorManager.instance.Load();

        InitGarden(garden, init);
		Init(forceReload);
        UserGardenContainer.gameObject.SetActive(true);
        FriendGardenContainer.gameObject.SetActive(false);

        // Drops any pending delayed check so only one is queued. On a first load the check runs
        // one second later, and on a reload it runs at once.
        CancelInvoke("CheckPotComboEffect");
        if(init)
            Invoke("CheckPotComboEffect", 1.0f);
        else
            CheckPotComboEffect();

        BGObjectsHandler.instance.LoadBgObjectLocation(UserData.instance.CurrentGardenId);
	}

    public void VisibleGraden(bool _b)
    {
        this.UserGardenContainer.gameObject.SetActive(_b);
    }
    
	/// <summary>
	/// Keeps the 16 handlers when they already exist. Otherwise it destroys the old ones and lays
	/// out new handlers in the same way as InitFriendGarden.
	/// </summary>
	private void Init(bool forceReload = true)
	{
        if (gardenSlots == null || gardenSlots.Length != 16)
        {
            if (gardenSlots != null)
            {
                foreach (SlotHandler s in gardenSlots)
                {
                    Destroy(s.gameObject);
                }
            }
            gardenSlots = new SlotHandler[16];
        }

		float beginX = BeginPosition.position.x;
		float beginY = BeginPosition.position.y;
		float spaceX = (SpacePosition.position.x - BeginPosition.position.x);
		float spaceY = (SpacePosition.position.y - BeginPosition.position.y);
        // Iterates a copy of the first three row counts.
        int[] tmpDis = new int[3];
        System.Array.Copy(SLOT_DISTRIBUTION, 0, tmpDis, 0, 3);
        int k = 0;
        for (int i = 0; i < tmpDis.Length; i++)
        {
            for (int j = 0; j < tmpDis[i]; j++)
            {
                if (k >= userGarden.Slots.Count)
                {
                    break;
                }
                SlotHandler slot = null;
                if (gardenSlots[k] == null)
                {
                    GameObject slotObj = (GameObject)Instantiate(slotPrefab, new Vector3(beginX + (j * spaceX - (i % 2 == 0 ? 0 : spaceX / 2)), beginY + i * spaceY, transform.position.z - i), Quaternion.identity);
                    slotObj.transform.SetParent(UserGardenContainer);
                    slotObj.name = i + "_" + j;
                    slot = slotObj.GetComponent<SlotHandler>();
                    slot.extraTouchZone.transform.position = new Vector3(slot.extraTouchZone.transform.position.x, slot.extraTouchZone.transform.position.y, 16f);

                    slot.SetOriginPos(slot.transform.position, true);

                    gardenSlots[k] = slot;

                }
                else
                {
                    slot = gardenSlots[k];
                }
                // Passes forceReload through and marks the slot as not belonging to a friend
                // garden.
                slot.LoadSlot(userGarden.Slots[k], forceReload, false);
                k++;
            }
            if (k >= userGarden.Slots.Count)
                break;
        }

        if (!isInited)
        {
            isInited = true;
        }
	}

    /// <summary>
    /// Finds the list indexes of slotA.Pos and slotB.Pos and swaps both the data entries and the
    /// handlers at those indexes. Handler positions on screen are not changed here. When either Pos
    /// is missing, nothing is swapped.
    /// </summary>
    public static void SwitchSlots(MsgGardenSlot slotA, MsgGardenSlot slotB)
    {
        if (instance && instance.gardenSlots != null)
        {
            if(slotA != null && slotB != null)
            {
                MsgGardenSlot slot;
                for (int i = 0; i < instance.userGarden.Slots.Count; i++)
                {
                    slot = instance.userGarden.Slots[i];
                    if (slot == null)
                        continue;
                    if (slot.Pos == slotA.Pos)
                    {
                        for (int j = 0; j < instance.userGarden.Slots.Count; j++)
                        {
                            if (i == j)
                                continue;
                            MsgGardenSlot slot2 = instance.userGarden.Slots[j];
                            if (slot2 == null)
                                continue;
                            if (slot2.Pos == slotB.Pos)
                            {
                                MsgGardenSlot tmpSlot = instance.userGarden.Slots[i];
                                instance.userGarden.Slots[i] = instance.userGarden.Slots[j];
                                instance.userGarden.Slots[j] = tmpSlot;

                                SlotHandler tmpHandler = instance.gardenSlots[i];
                                instance.gardenSlots[i] = instance.gardenSlots[j];
                                instance.gardenSlots[j] = tmpHandler;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the handler by Pos in the requested garden. Even the friend branch runs only once the
    /// user handlers exist.
    /// </summary>
    public static void LoadCoinStack(MsgGardenSlot slotData, bool friendGarden = false)
    {
        if (instance && instance.gardenSlots != null)
        {
            if (friendGarden)
            {
                if (instance.friendGardenSlots != null)
                    foreach (SlotHandler s in instance.friendGardenSlots)
                    {
                        if (s.slotData.Pos == slotData.Pos)
                        {
                            s.LoadCoinStack(slotData);
                            break;
                        }
                    }
            }
            else
            {
                if (instance.gardenSlots != null)
                    foreach (SlotHandler s in instance.gardenSlots)
                    {
                        if (s.slotData.Pos == slotData.Pos)
                        {
                            s.LoadCoinStack(slotData);
                            break;
                        }
                    }
            }
        }
    }

    /// <summary>
    /// slotIndex is compared with slotData.Pos, not with an array index.
    /// </summary>
    public static void ReloadSlot(int slotIndex)
    {
        if (instance && instance.gardenSlots != null)
        {
            foreach (SlotHandler sh in instance.gardenSlots)
            {
                if (sh.slotData.Pos == slotIndex)
                {
                    sh.ReloadSlot();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// In the user garden the matching entry in userGarden.Slots is replaced as well, so the model
    /// and the handler share the new object. In the friend garden only the handler is reloaded.
    /// </summary>
    public static void LoadSlot(MsgGardenSlot slotData, bool friendGarden = false)
    {
        if (instance)
        {
            if (friendGarden)
            {
                if (instance.friendGardenSlots != null)
                    foreach (SlotHandler s in instance.friendGardenSlots)
                    {
                        if (s.slotData.Pos == slotData.Pos)
                        {
                            s.LoadSlot(slotData, false, false);
                            break;
                        }
                    }
            }
            else
            {
                if (instance.gardenSlots != null)
                    foreach (SlotHandler s in instance.gardenSlots)
                    {
                        if (s.slotData.Pos == slotData.Pos)
                        {
                            for (int i = 0; i < instance.userGarden.Slots.Count; i++)
                            {
                                if (instance.userGarden.Slots[i] == null)
                                    continue;
                                if (instance.userGarden.Slots[i].Pos == slotData.Pos)
                                {
                                    instance.userGarden.Slots[i] = slotData;
                                    s.LoadSlot(instance.userGarden.Slots[i], false, false);
                                    break;
                                }
                            }
                            break;
                        }
                    }
            }
        }
    }

    /// <summary>
    /// The handler is found by slotData.Pos.
    /// </summary>
    public static void SprayPest(int slotID, MsgGardenSlot slotData, bool friendGarden = false)
    {
        if (instance)
        {
            if (friendGarden)
            {
                if (instance.friendGardenSlots != null)
                    foreach (SlotHandler s in instance.friendGardenSlots)
                    {
                        if (s.slotData.Pos == slotData.Pos)
                        {
                            s.SprayPest(slotData);
                            break;
                        }
                    }
            }
            else
            {
                if (instance.gardenSlots != null)
                    foreach (SlotHandler s in instance.gardenSlots)
                    {
                        if (s.slotData.Pos == slotData.Pos)
                        {
                            s.SprayPest(slotData);
                            break;
                        }
                    }
            }
        }
    }

    /// <summary>
    /// Works only on the user garden.
    /// </summary>
    public static void Fert(int slotID, MsgGardenSlot slotData)
    {
        if (instance && instance.gardenSlots != null)
        {
            foreach (SlotHandler s in instance.gardenSlots)
            {
                if (s.slotData.Pos == slotData.Pos)
                {
                    s.Fertilizing(slotData);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// While loading is not done, the timer keeps being reset, so idle time counts from the end of
    /// loading. In a friend garden only touches are tracked and no hint is ever shown.
    /// </summary>
    void Update()
    {
        if(Global.isLoadingDone)
        {
            if (UserData.s_isInFriendGarden)
            {
                if (Input.GetMouseButton(0))
                    lastTouchTime = Time.time;
            }
            else
            {
                // A hint needs all of these: more than 30 idle seconds, no pop-up, no NPC or
                // tutorial running, and no order, bank, welcome, screenshot or minimap panel open,
                // outside the pet house.
                if (Input.GetMouseButton(0))
                    lastTouchTime = Time.time;
                else if (!InterfaceHandler.IsShowingAnyPopUp() && !TutorialManager.IsNPCOut() && !TutorialManager.IsInTutorial()
                    && OrderManager.instance != null && !BirdsBankHandler.instance.isShow 
                    && !OrderManager.instance.isShow() && TutorialManager.instance != null 
                    && (Time.time - lastTouchTime) > 30   && !UserData.s_isInPetHouse
                    && !BirdsBankHandler.instance.welcomePopUpContainer.activeSelf)
                {
                    // A missing screenshot or minimap controller counts as closed.
                    if(TakeScreenShotControl.instance == null || (TakeScreenShotControl.instance != null && !TakeScreenShotControl.instance.isShow))
                    {
                        if(UIMinimapController.instance == null || (UIMinimapController.instance != null && !UIMinimapController.instance.isShow))
                        {
                            CheckNPCHint();
                        }
                    }
                }
            }
        } else {
            lastTouchTime = Time.time;
        }
    }

    /// <summary>
    /// Setting the timer 10 seconds back means the next hint comes after another 20 idle seconds,
    /// not 30. The slots are scanned in array order, and the first slot that fits a case decides
    /// the message.
    /// </summary>
    void CheckNPCHint() {
        lastTouchTime = Time.time - 10;
		bool hasHintMessage = false;
		
		foreach (SlotHandler sk in gardenSlots)
		{
			// Slots without a pot are skipped. For a planted slot the order is ripe, then seed,
			// small pest, big pest, bug, and finally a growing plant with no pest that has not
			// been fertilized.
			if (sk.HavePot())
			{
				if (sk.HavePlant())
				{
					if (sk.slotData.Plant.Status == PlantStatus.STATUS_RIPEN) { // TO HARVEST
						hasHintMessage = true;
						TutorialManager.instance.MoveNPCIn(ResourceManager.getText("npc_hint_harvest", Languages.Package.INGAME, Languages.Lang.NONE),0, true); 
						break;
					} else if (sk.slotData.Plant.Status == PlantStatus.STATUS_SEED) { // TO WATER
						hasHintMessage = true;
                        TutorialManager.instance.MoveNPCIn(ResourceManager.getText("npc_hint_watering", Languages.Package.INGAME, Languages.Lang.NONE), 0, true); 
						break;
					} else if (sk.HaveSmallPest()) {
						hasHintMessage = true;
                        TutorialManager.instance.MoveNPCIn(ResourceManager.getText("npc_hint_pest", Languages.Package.INGAME, Languages.Lang.NONE), 0, true); 
						break;
					} else if (sk.HaveBigPest()) {
						hasHintMessage = true;
                        TutorialManager.instance.MoveNPCIn(ResourceManager.getText("npc_hint_pestking", Languages.Package.INGAME, Languages.Lang.NONE), 0, true); 
						break;
					} else if (sk.HaveBug()) {
						hasHintMessage = true;
                        TutorialManager.instance.MoveNPCIn(ResourceManager.getText("npc_hint_ladybug", Languages.Package.INGAME, Languages.Lang.NONE), 0, true); 
						break;
					} else if (!sk.HavePest() 
						&& ((int)sk.slotData.Plant.Status > (int)PlantStatus.STATUS_SEED) 
						&& ((int)sk.slotData.Plant.Status < (int)PlantStatus.STATUS_RIPEN) 
						&& !sk.isFertedWith(-1)) {
						hasHintMessage = true;
                        TutorialManager.instance.MoveNPCIn(ResourceManager.getText("npc_hint_ferting", Languages.Package.INGAME, Languages.Lang.NONE), 0, true); 
						break;
					}
				} else if (sk.slotData.Plant == null || (int)sk.slotData.Plant.Status == (int)PlantStatus.STATUS_NOTHING){
					// TO SEED
					hasHintMessage = true;
					TutorialManager.instance.MoveNPCIn(ResourceManager.getText("npc_hint_seeding", Languages.Package.INGAME, Languages.Lang.NONE),0, true); 
					break;
				}
			}
		}
		
		// Shown when no slot produced a hint.
		if (!hasHintMessage) {
			// SEND MESSAGE NOTHING
            TutorialManager.instance.MoveNPCIn(ResourceManager.getText("npc_hint_nothing_todo", Languages.Package.INGAME, Languages.Lang.NONE), 0, true); 
		}
		
	}


    /// <summary>
    /// Resets the timer when focus returns, so time spent outside the app is not counted as idle.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
            lastTouchTime = Time.time;
    }

    public int getNumUnlockPlants()
    {
        return userGarden.UnlockedPlants.Count;
    }

    /// <summary>
    /// Returns -1 for an index outside the unlocked plant list.
    /// </summary>
    public int getUnlockPlantIDAtIndex(int index)
    {
        if (index >= 0 && index < getNumUnlockPlants())
        {
            return userGarden.UnlockedPlants[index];
        }

        return -1;
    }

    public int getTotalPlants()
    {
        return plantConst.Items.Count;
    }

    public int getTotalPots()
    {
        return potConst.Items.Count;
    }

    public MsgPotConst getPotConst(int potID)
    {
        MsgPotConst result = null;
        if (dictPotConst.TryGetValue(potID, out result))
        { }
        return result;
    }

    /// <summary>
    /// Returns -1 when the plant id is unknown.
    /// </summary>
    public int getPlantType(int plantID)
    {
        MsgPlantConst pc = getPlantConst(plantID);
        if (pc != null)
            return pc.PlantType;
        return -1;
    }

    public MsgPlantConst getPlantConst(int plantID)
    {
        MsgPlantConst result = null;
        if (dictPlantConst.TryGetValue(plantID, out result))
        { }
        return result;
    }

    /// <summary>
    /// Applies the watering result to the handler whose Pos matches, in whichever garden is
    /// selected.
    /// </summary>
    internal static void Water(MsgGardenSlot slotData, bool friendGarden = false)
    {
        if (instance)
        {
            if (friendGarden)
            {
                if (instance.friendGardenSlots != null)
                    foreach (SlotHandler s in instance.friendGardenSlots)
                    {
                        if (s.slotData.Pos == slotData.Pos)
                        {
                            s.Water(slotData);
                            break;
                        }
                    }
            }
            else
            {
                if (instance.gardenSlots != null)
                    foreach (SlotHandler s in instance.gardenSlots)
                    {
                        if (s.slotData.Pos == slotData.Pos)
                        {
                            s.Water(slotData);
                            break;
                        }
                    }
            }
        }
    }

    /// <summary>
    /// The flag passed to the handler is true for the user garden and false for a friend garden.
    /// </summary>
    internal static void CollectBug(int slotID, bool friendGarden = false)
    {
        if (instance)
        {
            if (friendGarden)
            {
                if (instance.friendGardenSlots != null)
                    foreach (SlotHandler s in instance.friendGardenSlots)
                    {
                        if (s.slotData.Pos == slotID)
                        {
                            s.CollectBug(false);
                            break;
                        }
                    }
            }
            else
            {
                if (instance.gardenSlots != null)
                    foreach (SlotHandler s in instance.gardenSlots)
                    {
                        if (s.slotData.Pos == slotID)
                        {
                            s.CollectBug(true);
                            break;
                        }
                    }
            }
        }
    }

    /// <summary>
    /// Returns the zero vector when no handler matches, which cannot be told apart from a slot
    /// placed at the world origin.
    /// </summary>
    public static Vector3 GetSlotPosition(int slotID)
    {
        if (instance && instance.gardenSlots != null)
        {
            foreach (SlotHandler s in instance.gardenSlots)
            {
                if (s.slotData.Pos == slotID)
                {
                    return s.transform.position;
                }
            }
        }
        return new Vector3();

    }

    public static Vector3 GetFriendSlotPosition(int slotID)
    {
        if (instance && instance.friendGardenSlots != null)
        {
            foreach (SlotHandler s in instance.friendGardenSlots)
            {
                if (s.slotData.Pos == slotID)
                {
                    return s.transform.position;
                }
            }
        }
        return new Vector3();
    }

    /// <summary>
    /// Searches only the current user page and skips empty entries.
    /// </summary>
    public SlotHandler GetSlotHandler(int slotID)
    {
        if (gardenSlots != null)
            foreach (SlotHandler s in gardenSlots)
            {
                if (s != null && s.slotData.Pos == slotID)
                {
                    return s;
                }
            }
        return null;
    }

    /// <summary>
    /// Stores the slot by Pos in the cross-page map.
    /// </summary>
    public void SetSlotData(MsgGardenSlot slotData)
    {
        if (totalUserGardenSlots != null)
        {
            if (totalUserGardenSlots.ContainsKey(slotData.Pos))
                totalUserGardenSlots[slotData.Pos] = slotData;
            else
                totalUserGardenSlots.Add(slotData.Pos, slotData);
        }
    }

    /// <summary>
    /// Can return slots from other pages loaded earlier, and returns null for a Pos never seen.
    /// </summary>
    public MsgGardenSlot GetSlotData(int slotID)
    {
        if (totalUserGardenSlots != null && totalUserGardenSlots.ContainsKey(slotID))
            return totalUserGardenSlots[slotID];

        return null;
    }

    /// <summary>
    /// Builds the "row_col" name that Init gave the GameObject.
    /// </summary>
    public SlotHandler GetSlotHandler(int row, int col)
    {
        if (gardenSlots != null)
        {
            string slotName = row + "_" + col;
            foreach (SlotHandler s in gardenSlots)
            {
                if (s.gameObject.name == slotName)
                {
                    return s;
                }
            }
        }
        return null;
    }
    public SlotHandler GetSlotHandler(string name)
    {
        if (gardenSlots != null)
        {
            foreach (SlotHandler s in gardenSlots)
            {
                if (s != null && s.gameObject.name == name)
                {
                    return s;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first handler, in array order, that has a pot but no plant.
    /// </summary>
    public SlotHandler GetNonPlantPotSlotHandler()
    {
        if (instance && instance.gardenSlots != null)
            foreach (SlotHandler s in instance.gardenSlots)
            {
                if (s.HavePot() && !s.HavePlant())
                {
                    return s;
                }
            }
        return null;
    }

    /// <summary>
    /// The next slot to unlock is currentUnlockSlots + 1, matched against m_iSlotIndex. The
    /// animation plays only when that slot's required level equals the player's current level
    /// exactly.
    /// </summary>
    public void SpawnAnimUnlockLevelReach()
    {
        int nextUnlockSlotIndex = instance.currentUnlockSlots + 1;
        foreach (SlotHandler s in instance.gardenSlots)
        {
            if (s.m_iSlotIndex == nextUnlockSlotIndex)
            {
                MsgGardenSlotConst MGSC = instance.GetSlotConst(nextUnlockSlotIndex);
                if (MGSC.RequiredLevel == UserData.instance.level)
                    s.PlayUnlockAnim(false);
                break;
            }
        }
    }

    //TRẢ VỀ CÁC CỤM CÂY BỊ ẢNH HƯỞNG
    public List<SlotHandler> getPlantNearest(int potID, string name)
    {
        // name has the "row_col" form. For "1_5" the result is 1_4 (left), 0_4 (above) and 2_4
        // (below), with no right neighbour.
        string[] tmp = name.Split('_');
        int row = int.Parse(tmp[0]);
        int col = int.Parse(tmp[1]);
        List<SlotHandler> effectSlots = new List<SlotHandler>();
        if (col > 0)
        {
            effectSlots.Add(GetSlotHandler(row, col - 1));
        }
        // Row 1 has columns 0 to 5 and the other rows have 0 to 4, so the right neighbour exists
        // below those limits.
        if ((row == 1 && col < 5) || col < 4)
        {
            effectSlots.Add(GetSlotHandler(row, col + 1));
        }
        // Rows 0 and 2 sit between middle-row columns col and col+1, so both of those are their
        // diagonal neighbours.
        if (row == 2)
        {
            effectSlots.Add(GetSlotHandler(row - 1, col));
            effectSlots.Add(GetSlotHandler(row - 1, col + 1));
        }

        // A middle-row slot touches the outer rows at col-1 and col, within the 0 to 4 range.
        if (row == 1)
        {
            if (col > 0)
            {
                effectSlots.Add(GetSlotHandler(row - 1, col - 1));
            }

            if (col < 5)
            {
                effectSlots.Add(GetSlotHandler(row - 1, col));
            }
        }

        if (row == 0)
        {
            effectSlots.Add(GetSlotHandler(row + 1, col));
            effectSlots.Add(GetSlotHandler(row + 1, col + 1));
        }

        if (row == 1)
        {
            if (col > 0)
            {
                effectSlots.Add(GetSlotHandler(row + 1, col - 1));
            }

            if (col < 5)
            {
                effectSlots.Add(GetSlotHandler(row + 1, col));
            }
        }

        return effectSlots;
    }

    /// <summary>
    /// Glows every slot whose plant can take a mix: a plant with no mix and no pest whose status is
    /// none of nothing, seed, growing bud or ripen.
    /// </summary>
    public void turnAllSlotCanMixON()
    {
        foreach (SlotHandler s in gardenSlots)
        {
            MsgGardenSlot data = s.slotData;
            if (data != null && s.HavePlant() && !s.HaveMix() && !s.HavePest() && (int)data.Plant.Status != (int)PlantStatus.STATUS_NOTHING && data.Plant.Status != PlantStatus.STATUS_SEED && data.Plant.Status != PlantStatus.STATUS_GROWING_BUD && data.Plant.Status != PlantStatus.STATUS_RIPEN)
            {
                s.turnGlowForSelect_ON();
            }
        }
    }

    public void turnAllSlotCanMixOFF()
    {
        foreach (SlotHandler s in gardenSlots)
        {
            s.turnGlowForSelect_OFF();
        }
    }

	/// <summary>
	/// Counts the user handlers whose pot id equals potID.
	/// </summary>
	public int GetNumPotinGarden(int potID)
	{
		int num = 0;
		if (gardenSlots!= null && gardenSlots.Length >0) {
			foreach( SlotHandler sk in gardenSlots)
			{
				if (sk.GetPotId() == potID) {
					num ++;
				}
			}
		}

		return num;
	}

    /// <summary>
    /// Reads the combo from UserData.instance.userGarden. The animation starts only when the effect
    /// differs from the one already playing, and it stops when there is no active combo or the
    /// combo has no effect. It does nothing when PotCombo is null.
    /// </summary>
    public void CheckPotComboEffect()
    {
        if (UserData.instance.userGarden.PotCombo != null)
        {
            int potComboID = UserData.instance.userGarden.PotCombo.ActivePotCombo;
            int potEffectID = UserData.instance.Combo_GetcurEffect(UserData.instance.userGarden.PotCombo.ActivePotCombo);

            if (potComboID > 0)
            {
                if (UserData.instance.ComboPot_hasEffect(potComboID))
                {

                    int _curEffect = EffectBackgroundController.instance.GetcurEffect();

                    if (_curEffect != potEffectID)
                    {
                        EffectBackgroundController.instance.StartAnim(potEffectID);
                    }
                }
                else
                {
                    EffectBackgroundController.instance.StopAnim();
                }
            }
            else
            {
                EffectBackgroundController.instance.StopAnim();
            }
        }
    }

    public int GetNumPotinFriendGarden(int potID)
    {
        int num = 0;
        if (friendGardenSlots != null && friendGardenSlots.Length > 0)
        {
            foreach (SlotHandler sk in friendGardenSlots)
            {
                if (sk.GetPotId() == potID)
                {
                    num++;
                }
            }
        }

        return num;
    }

    /// <summary>
    /// Always stops first, so a friend effect restarts on every call even when it is unchanged.
    /// </summary>
    public void CheckPotComboFriendEffect()
    {
        EffectBackgroundController.instance.StopAnim();
        if (friendGarden.PotCombo != null)
        {
            int potComboID = friendGarden.PotCombo.ActivePotCombo;
            int potEffectID = UserData.instance.Combo_GetcurEffect(friendGarden.PotCombo.ActivePotCombo);

            if (potComboID > 0 && UserData.instance.ComboPot_FriendhasEffect(potComboID))
            {
                EffectBackgroundController.instance.StartAnim(potEffectID);
            }
        }
    }
	
	/// <summary>
	/// Counts every user handler without a plant, including slots that have no pot.
	/// </summary>
	public int getEmptyPots() {
		int num = 0;
		if (gardenSlots!= null && gardenSlots.Length >0) {
			foreach( SlotHandler sk in gardenSlots)
			{
				if (!sk.HavePlant()) {
					num ++;
				}
			}
		}
		
		return num;
	}
	
	/// <summary>
	/// Returns the first planted slot that has not been fertilized, or null.
	/// </summary>
	public SlotHandler FirstSlotNotFert()
	{
		if (gardenSlots!= null && gardenSlots.Length >0) {
			foreach(SlotHandler sk in gardenSlots) {
				if (sk.HavePlant() && !sk.isFertedWith(-1)) {
					return sk;
				}
			}
		}	
        return null;
	}
}
