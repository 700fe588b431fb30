/*
 * Runs the pet house screen, where a selected pet is shown in one of several rooms (costume, bath,
 * dining, play, fishing) next to a menu of item tiles that the player drops onto the pet. Show
 * places the pet, refreshes the progress bars and rebuilds the menu, moving tile objects between
 * onMenuItems and the onTrashItems pool so they can be reused. A drop calls OnDropItemOnDog, which
 * checks the pet's state and then plays a refusal animation, builds a response locally during
 * certain tutorial substeps, or sends a request through UserData. The OnResponse* callbacks play
 * Spine animations whose completion callbacks grant rewards. Pending responses are kept in fields
 * so SynchDataSkip can apply their rewards at once, while Update re-derives bath and play tile
 * state every frame and batches reward icons after a short pause.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine;

/// <summary>
/// Scene component reached through the static instance field assigned in Start. OnDropItemOnDog
/// reads the static currentItemType, currentItemID and currentMoneyType. RefreshMenu sets
/// currentItemType for the room, and each handled drop puts currentItemID back to -1.
/// </summary>
public class DogPlayHouseHandler : MonoBehaviour {
  public int resUserLevel = -1;


  /// <summary>
  /// The four lists must exist before Show, RefreshMenu or ClearMenuList run, because AddItem and
  /// ClearMenuList add to onMenuItems and onTrashItems without creating them.
  /// </summary>
  private void Start()
  {
    instance = this;
    onTrashItems = new List<GameObject>();
    onMenuItems = new List<GameObject>();
    bathTools = new List<GameObject>();
    playTools = new List<GameObject>();

    // The bath skeleton is loaded into bathAnim once. OnResponseBathDog later only switches which
    // animation it plays.
    ResourceManager.getAnim("bath_tool", bathAnim);

    // The cheat level button is shown only when UserData.s_bHaveCheat is set.
    cheatDogLevelBtn.gameObject.SetActive(UserData.s_bHaveCheat);

    // The drop trigger zone starts hidden. OnDropItemOnDog hides it again on every drop, and
    // responseFishing starts empty so ExecutFinishDropRod sees no catch.
    triggerZone.SetActive(false);
    responseFishing = null;
  }


  /// <summary>
  /// Per-frame upkeep. Room-specific tile and bubble state is refreshed only while mainContainer is
  /// active, and the batched reward icons are flushed whether or not the screen is visible.
  /// </summary>
  private void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      Utils.debug("dddddddddddddddddddddd");
    }
    bool isShowBathBubble = false;
    if (mainContainer.activeSelf == true)
    {

      // The pet record and its constants are looked up again every frame, so the bath thresholds
      // below always use the latest tidy value and decay rate.
      Farm.MsgPet petInfo = selectedDog.GetComponent<PetInfo>().GetDogInfo();
      Farm.MsgPetConst petPetConst = UserData.instance.GetConstPet(petInfo.Type, petInfo.Id);
      if (s_currentRoom == RoomName.PlayRoom)
      {

        // Collects the tool id and owned amount for every play tile, in the current playTools
        // order, so tiles with stock can be moved ahead of empty ones.
        List<int> idList = new List<int>();
        List<long> countList = new List<long>();
        foreach (GameObject checkObj in playTools)
        {
          CommonItemHandler tempCmt = checkObj.GetComponent<CommonItemHandler>();
          if (tempCmt != null && tempCmt.curData != null)
          {
            idList.Add(tempCmt.curData.Id);
            long amount = UserData.instance.getItemCount((int)Farm.ItemCategory.PET_TOOL, tempCmt.curData.Id);
            countList.Add(amount);
          }
        }
        // A value of -1 means no swap was found this frame. This relies on tool ids being zero or
        // positive.
        int switch_id_0 = -1;
        int switch_id_1 = -1;
        // Finds the first empty tool that has a stocked tool somewhere after it, and swaps the two
        // in playTools. For example, counts [0, 3, 0] swap entries 0 and 1 and give [3, 0, 0],
        // after which later frames find nothing left to swap. At most one swap happens per frame.
        for (int i = 0; i < countList.Count; i++)
        {
          if (countList[i] == 0)
          {
            for (int j=i+1;j<countList.Count;j++)
            {
              if (countList[j] > 0)
              {
                switch_id_0 = idList[i];
                switch_id_1 = idList[j];
                GameObject tmpObj = playTools[i];
                playTools[i] = playTools[j];
                playTools[j] = tmpObj;
                break;
              }
            }
          }
          // Stops the outer scan after the first swap, so the list is reordered one pair at a time
          // over successive frames.
          if (switch_id_0 >= 0)
            break;
        }
        if (switch_id_0>=0 && switch_id_1>=0)
        {
          GameObject item_0 = null;
          GameObject item_1 = null;
          // The list entries were already swapped, so the two tiles are found again by id to swap
          // their positions in the UI hierarchy.
          foreach (GameObject checkObj in playTools)
          {
            CommonItemHandler tempCmt = checkObj.GetComponent<CommonItemHandler>();
            if (tempCmt != null && tempCmt.curData != null)
            {
              if (tempCmt.curData.Id == switch_id_0)
              {
                item_0 = checkObj;
              }
              else if (tempCmt.curData.Id == switch_id_1)
              {
                item_1 = checkObj;
              }
            }
          }
          if (item_0!=null && item_1!=null)
          {
            // Swapping through SetSiblingIndex also works for tiles that are not next to each
            // other. For example, with order A B C, moving A to index 2 gives B C A, and then
            // moving C to index 0 gives C B A.
            int index_0 = item_0.transform.GetSiblingIndex();
            int index_1 = item_1.transform.GetSiblingIndex();
            item_0.transform.SetSiblingIndex(index_1);
            item_1.transform.SetSiblingIndex(index_0);

            // Disabling and re-enabling the GridLayoutGroup marks its layout dirty, so the grid
            // lays the tiles out again in the new sibling order.
            GridLayoutGroup grid = menuContainer.GetComponent<GridLayoutGroup>();
            grid.enabled = false;
            grid.enabled = true;
          }
        }


      }
      else if (s_currentRoom == RoomName.DinningRoom)
      {

        long timeCountDown = petInfo.TimeFull - UserData.getServerTimeLong();
      }
      else if (s_currentRoom == RoomName.BathRoom)
      {
        if (petInfo != null)
        {
          // Tidiness decays linearly from the stored value at SecTidyBase, at
          // TidyDecreasePerMinute / 60 per second. For example, Tidy 6000 with a decay of 60 per
          // minute and 1000 seconds elapsed gives 5000.
          int sec = (UserData.getServerTime() - (int)petInfo.SecTidyBase);
          float fDirty_curr = petInfo.Tidy - sec * (petPetConst.TidyDecreasePerMinute / 60.0f);
          // Chooses the tool icon for the need bubble by band: 0 or less gives 101, up to 2500
          // gives 102, up to 5000 gives 103, up to 7500 gives 104, and above 7500 no bubble is
          // shown. For example, a current value of 5000 shows tool 103.
          if (fDirty_curr <= 0)
          {
            isShowBathBubble = true;
            ResourceManager.getSprite((int)Farm.ItemCategory.PET_TOOL, 101, ref bathNeedItem);
          }
          else if (fDirty_curr <= 2500f)
          {
            isShowBathBubble = true;
            ResourceManager.getSprite((int)Farm.ItemCategory.PET_TOOL, 102, ref bathNeedItem);
          }
          else if (fDirty_curr <= 5000f)
          {
            isShowBathBubble = true;
            ResourceManager.getSprite((int)Farm.ItemCategory.PET_TOOL, 103, ref bathNeedItem);
          }
          else if (fDirty_curr <= 7500f)
          {
            isShowBathBubble = true;
            ResourceManager.getSprite((int)Farm.ItemCategory.PET_TOOL, 104, ref bathNeedItem);
          }

          // Walks the tools in bathToolOrder and shows each tile only while tidiness is at or
          // below that tool's threshold. At 3000, for example, tools 103 and 104 are visible and
          // tools 101 and 102 are hidden.
          for (int i = 0; i < bathToolOrder.Length; i++)
          {
            foreach (GameObject checkObj in bathTools)
            {
              CommonItemHandler tempCmt = checkObj.GetComponent<CommonItemHandler>();
              if (tempCmt != null && bathToolOrder[i] == tempCmt.curData.Id)
              {
                // Each break leaves the inner search as soon as the tile for the current id has
                // been set.
                if (tempCmt.curData.Id == 101) { tempCmt.gameObject.SetActive(fDirty_curr <= 0); break; }
                if (tempCmt.curData.Id == 102) { tempCmt.gameObject.SetActive(fDirty_curr <= 2500f); break; }
                if (tempCmt.curData.Id == 103) { tempCmt.gameObject.SetActive(fDirty_curr <= 5000f); break; }
                if (tempCmt.curData.Id == 104) { tempCmt.gameObject.SetActive(fDirty_curr <= 7500f); break; }
              }
            }
          }


        }
      }
      else if (s_currentRoom == RoomName.FishingRoom || s_currentRoom == RoomName.PenguinRoom)
      {
        // After the catch dialog closes, OnCloseFishDialogCallback sets this flag, and the total
        // weight label then counts up a step each frame until it reaches toWeight.
        if (needUpdateTotalFishWeight)
          UpdateTotalWeight();
      }


      // While the bath skeleton plays a non-idle animation, the need bubble is hidden. It shows
      // again when the bath animation is in its act_1_idle or act_2_idle loop, or when the bath
      // skeleton is inactive.
      if (bathAnim.gameObject.activeSelf && bathAnim.AnimationName != "act_1_idle" && bathAnim.AnimationName != "act_2_idle")
      {
        bathNeedBubble.SetActive(false);
      }
      else
      {
        bathNeedBubble.SetActive(isShowBathBubble);
      }
    }

    // UpdateValueExp, UpdateValueHeart and UpdateValueUserExp stamp _timeCollect. Both values are
    // whole server seconds, so the test passes once the server time has moved on by at least one
    // second after the last stamp. The three icon kinds are then shown 0.5 seconds apart through
    // name-based Invoke calls.
    if (_timeCollect > 0)
    {
      if (UserData.getServerTime() - _timeCollect > 400.0f / 1000.0f)
      {
        spamItemExp();
        Invoke("spamItemExpDog", 500.0f / 1000.0f);
        Invoke("spamItemHeart", 1000.0f / 1000.0f);
        _timeCollect = 0;
      }
    }
  }

  /// <summary>
  /// Builds a costume tile, reusing a pooled object whose name is CostumeItem before creating a new
  /// one from costumeItemPrefab.
  /// </summary>
  public void AddCostumeItem(int petType, Farm.MsgPetWearItem data)
  {
    GameObject obj = null;
    foreach (GameObject item in onTrashItems)
    {
      if (item.name == ObjectName.CostumeItem.ToString())
      {
        obj = item;
        // The break right after Remove is required, because changing a List during foreach throws
        // on the next step of the enumeration.
        onTrashItems.Remove(item);
        break;
      }
    }

    if (obj == null)
    {
      // The name is the key that the pool search matches on, so it must be set before the tile can
      // ever be reused.
      obj = Instantiate(costumeItemPrefab) as GameObject;
      obj.name = ObjectName.CostumeItem.ToString();
    }

    CostumeItemHandler costumeHandler = obj.GetComponent<CostumeItemHandler>();
    if (costumeHandler != null)
    {
      costumeHandler.Load(petType, data);
    }

    AddItem(obj);
  }

  /// <summary>
  /// Same pooling as AddCostumeItem for CommonItem tiles. Reused tiles are activated again, because
  /// the bath branch of Update may have hidden them.
  /// </summary>
  public void AddCommonItem(Farm.MsgPetItemConst data)
  {
    GameObject obj = null;
    if (onTrashItems != null)
    {
      foreach (GameObject item in onTrashItems)
      {
        if (item.name == ObjectName.CommonItem.ToString())
        {
          obj = item;
          onTrashItems.Remove(item);
          item.SetActive(true);
          break;
        }
      }
    }

    if (obj == null)
    {
      obj = Instantiate(commonItemPrefab) as GameObject;
      obj.name = ObjectName.CommonItem.ToString();
    }

    CommonItemHandler commonItemHandler = obj.GetComponent<CommonItemHandler>();
    if (commonItemHandler != null)
    {
      commonItemHandler.Load(data);
    }

    AddItem(obj);
  }

  /// <summary>
  /// Registers the tile as a menu tile and parents it to the menu container. Passing false for
  /// worldPositionStays keeps its local layout values so the grid can place it.
  /// </summary>
  public void AddItem(GameObject obj)
  {
    onMenuItems.Add(obj);
    obj.transform.SetParent(menuContainer.transform, false);
  }

  /// <summary>
  /// Returns the first menu tile whose data id is 101, or null when no menu tile has it. Every
  /// CommonItemHandler found here is expected to have curData set.
  /// </summary>
  public CommonItemHandler GetSoapObjHandler()
  {
    foreach (var go in onMenuItems)
    {
      CommonItemHandler tempCmt = go.GetComponent<CommonItemHandler>();
      if (tempCmt != null && tempCmt.curData.Id == 101) // id = 101 is Soap Item 
       {
        return tempCmt;
      }
    }
    return null;
  }

  public CommonItemHandler GetToyObjHandler()
  {
    foreach (var go in onMenuItems)
    {
      CommonItemHandler tempCmt = go.GetComponent<CommonItemHandler>();
      if (tempCmt != null && tempCmt.curData.Id == 201) // id = 201 is Toy Item 
      {
        return tempCmt;
      }
    }
    return null;
  }

  public CommonItemHandler GetSmallBoneObjHandler()
  {
    foreach (var go in onMenuItems)
    {
      CommonItemHandler tempCmt = go.GetComponent<CommonItemHandler>();
      if (tempCmt != null && tempCmt.curData.Id == 1) // id = 1 is small bone
      {
        return tempCmt;
      }
    }
    return null;
  }
  /// <summary>
  /// Moves every menu tile under trashContainer and into the pool instead of destroying it.
  /// AddCostumeItem and AddCommonItem pick these tiles up again by name.
  /// </summary>
  public void ClearMenuList()
  {
    if (onMenuItems != null)
    {
      foreach (GameObject item in onMenuItems)
      {
        item.transform.SetParent(trashContainer.transform, false);
        onTrashItems.Add(item);
      }
      onMenuItems.Clear();
    }
  }

  /// <summary>
  /// Opens the given room for a pet. SynchDataSkip runs first so that any rewards still pending are
  /// applied before the pet data is reloaded. s_currentRoom must be set, and ClearMenuList must
  /// run, before RefreshMenu, which builds its tiles from s_currentRoom.
  /// </summary>
  public void Show(int petType, int idPet, RoomName name)
  {
    _petType = petType;
    _petID = idPet;

    HideTutorialHouse();

    mainContainer.SetActive(true);
    bathAnim.gameObject.SetActive(false);

    SynchDataSkip();

    selectedDog.SetActive(true);
    // path is indexed by the room's enum value minus one: CostumeRoom (1) uses path[0] and
    // FishingRoom (7) uses path[6]. The pet keeps its own z value.
    Vector3 localPos = new Vector3(path[(int)name - 1].transform.localPosition.x, path[(int)name - 1].transform.localPosition.y, selectedDog.transform.localPosition.z);
    selectedDog.transform.localPosition = localPos;
    PetInfo petInfo = selectedDog.GetComponent<PetInfo>();
    petInfo.SetData(petType, idPet, null, true, true); // send Null data to make sure always load from source data
    petInfo.SetDataForSupRoom();

    // The progress bar reads the pet record from UserData by type and id, and takes the room as a
    // parameter, because s_currentRoom is not yet updated at this point.
    UpdateProgressBar(petType, idPet, name);

    s_currentRoom = name;

    ClearMenuList();
    RefreshMenu();
    // dogAnim must be assigned before OnAnimIdleFinish, which starts the self-repeating idle loop
    // on it.
    dogAnim = petInfo.petSkeAnimation;
    OnAnimIdleFinish();

    // Clears the static outside counters that UpdateValueExp, UpdateValueHeart and
    // UpdateValueUserExp count down against.
    PetInfo.s_expOutSide = 0;
    PetInfo.s_heartOutSide = 0;
    PetInfo.s_userExpOutSide = 0;
    // reset exp in PetInfo
    petInfo.UpdateExp(-1);
    Global.hudProperties.updateDisplayHappy();
    dropAnims.ClearCoins();

    if (name == RoomName.CostumeRoom)
    {
      progressBar.gameObject.SetActive(false);
    }
    else
    {
      progressBar.gameObject.SetActive(true);
    }

    // The bowl is shown only in the dining room.
    dogBowl.SetActive(name == RoomName.DinningRoom);

    // fishing
    SetTotalWeight(UserData.instance.getItemCount(17, 607));
    if (name == RoomName.FishingRoom)
    {
      // In the fishing room the pet is placed to the right and mirrored with a negative x scale.
      // Every other room resets it to the centre with a normal scale.
      selectedDog.transform.localPosition = new Vector3(200, -110, -100);
      selectedDog.transform.localScale = new Vector3(-1, 1, 1);
      hintFishing.SetActive(true);
      fishBucketObj.SetActive(true);
    }
    else
    {
      selectedDog.transform.localPosition = new Vector3(0, -110, -100);
      selectedDog.transform.localScale = Vector3.one;
      hintFishing.SetActive(false);
      fishBucketObj.SetActive(false);
    }
    // Drops any reward icons still waiting to be batched from an earlier visit.
    resetTimeCollect();
    // Bath, dining, play and fishing unlock item control. Costume, cat and None leave isLockItem
    // as it was.
    switch (name)
    {
      case RoomName.None:
        break;
      case RoomName.CostumeRoom:
        break;
      case RoomName.BathRoom:
        LockControl(false);
        break;
      case RoomName.DinningRoom:
        LockControl(false);
        break;
      case RoomName.PlayRoom:
        LockControl(false);
        break;
      case RoomName.CatRoom:
        break;
      case RoomName.FishingRoom:
        LockControl(false);
        break;
      default:
        break;
    }
    HidePopupWearInfo();
  }

  /// <summary>
  /// Sets the bar icon and the bar mode for the room. When pet is null, nothing is updated, not
  /// even resetBar. Rooms that match no branch still pass the pet to resetBar.
  /// </summary>
  private void UpdateProgressBar(Farm.MsgPet pet, RoomName name)
  {
    if (pet != null)
    {
      if (name == RoomName.BathRoom)
      {
        Farm.MsgPetConst petPetConst = UserData.instance.GetConstPet(pet.Type, pet.Id);

        ResourceManager.getSprite("pet_item_102", ref smallIcon);
        progressBar.SetValue(pet.Tidy, pet.SecTidyBase, petPetConst.TidyDecreasePerMinute, petPetConst.TidyMax);
      }
      else if (name == RoomName.PlayRoom)
      {
        Farm.MsgPetConst petPetConst = UserData.instance.GetConstPet(pet.Type, pet.Id);

        ResourceManager.getSprite("pet_item_201", ref smallIcon);
        progressBar.SetValue(pet.Happy, pet.SecHappyBase, petPetConst.HappyDecreasePerMinute, petPetConst.HappyMax);
      }
      else if (name == RoomName.DinningRoom)
      {
        if (pet.Type == (int)Farm.PetType.PENGUIN)
        {
          ResourceManager.getSprite("penguin_bowl", ref smallIcon);
        }
        else
        {
          ResourceManager.getSprite("farm_hud_ipad2_26", ref smallIcon);
        }
        // The dining bar is driven by the absolute TimeFull timestamp instead of a decaying value.
        progressBar.SetTimeValue(pet.TimeFull);
      }
      else if (name == RoomName.FishingRoom)
      {
        Farm.MsgPetConst petPetConst = UserData.instance.GetConstPet(pet.Type, pet.Id);
        Farm.MsgPetLevelSkill petLevelSkill = UserData.instance.getPetLevelSkill(pet.Type, pet.Id, pet.Level);
        ResourceManager.getSprite("penguin_fishing_icon", ref smallIcon);
        // The fishing bar is built from the last fishing time, the daily fishing count for the
        // pet's level and the pet's total fishing time.
        progressBar.SetFishingValue(pet.LastFishing, petLevelSkill.FishDaily, petPetConst.TotalFishingTime);
      }

      resetBar.SetValue(name, pet);
    }
  }

  /// <summary>
  /// Overload that reads the pet record from the PetInfo component, used by UpdateValueEngine.
  /// </summary>
  private void UpdateProgressBar(PetInfo info, RoomName name)
  {
    Farm.MsgPet pet = info.GetDogInfo();
    UpdateProgressBar(pet, name);
  }

  /// <summary>
  /// Overload that reads the pet record from UserData, used by Show.
  /// </summary>
  private void UpdateProgressBar(int petType, int _id, RoomName name)
  {
    Farm.MsgPet pet = UserData.instance.GetInfoPet(petType, _id);
    UpdateProgressBar(pet, name);
  }

  /// <summary>
  /// Idle loop: every non-looping animation started here registers this method as its completion
  /// callback, so the pet keeps cycling. It plays act_hungry while TimeFull is in the past, and
  /// otherwise a random idle animation. Type 0 picks from three idles and any other type from four.
  /// Random.Range with int arguments excludes the maximum, so the index stays in range.
  /// </summary>
  private void OnAnimIdleFinish()
  {
    PetInfo info = selectedDog.GetComponent<PetInfo>();
    Farm.MsgPet petInfo = info.GetDogInfo();
    dogAnim.skeleton.SetToSetupPose();
    if (petInfo.TimeFull < UserData.getServerTimeLong())
    {
      dogAnim.state.SetAnimation(0, "act_hungry", false, OnAnimIdleFinish);
    }
    else
    {
      if (petInfo.Type == 0)
      {
        dogAnim.state.SetAnimation(0, IDLE_ANIM[Random.Range(0, IDLE_ANIM.Length)], false, OnAnimIdleFinish);
      }
      else
      {
        dogAnim.state.SetAnimation(0, IDLE_ANIM_CATS[Random.Range(0, IDLE_ANIM_CATS.Length)], false, OnAnimIdleFinish);
      }
    }
  }

  /// <summary>
  /// Hides the screen and sets s_currentRoom to None.
  /// </summary>
  public void Hide()
  {
    selectedDog.SetActive(false);
    mainContainer.SetActive(false);
    s_currentRoom = RoomName.None;
    Global.focus.hide();
  }

  /// <summary>
  /// Handles an item dropped on the pet. Clearing the static CommonItemHandler.canPlaypet makes any
  /// further drop return at once until the flag is set to true again.
  /// </summary>
  public void OnDropItemOnDog()
  {
    triggerZone.SetActive(false);
    if (!CommonItemHandler.canPlaypet) return;

    CommonItemHandler.canPlaypet = false;
    // currentItemID -1 means no item is selected. It is reset at the end of the handled path,
    // whatever the item type.
    if (currentItemID != -1)
    {
      cursorItem.SetActive(false);
      PetInfo petInfo = selectedDog.GetComponent<PetInfo>();
      Farm.MsgPet petAnimal = petInfo.GetDogInfo(); // get msg of pet
      Farm.MsgPetConst petPetConst = petInfo.GetDogInfoConst(); // get const of pet

      if (currentItemType == ItemType.BathTool)
      {
        // For bath tools a hungry pet is rejected first, and then the daily bath limit is checked.
        if (petAnimal.TimeFull < UserData.getServerTimeLong())
        {
          NotifyController.printID("notification_dog_hungry");
        }
        else if (petAnimal.BathToday < petPetConst.BathMaxDaily)
        {
          int sec = (UserData.getServerTime() - (int)petAnimal.SecTidyBase);
          float fDirty_curr = petAnimal.Tidy - sec * (petPetConst.TidyDecreasePerMinute / 60.0f);

          // Accepts only the tool that fits the current tidiness band as a share of TidyMax: 0 or
          // less needs 101, up to 25% needs 102, up to 50% needs 103, and up to 75% needs 104.
          // Above 75% no clause matches, so any tool passes. For example, with TidyMax 10000 and
          // tidiness 4000, the needed tool is 103, and dropping 102 plays act_notdo.
          if ((fDirty_curr <= 0 && currentItemID != 101)
            || (fDirty_curr > 0 && fDirty_curr <= 0.25f * ((float)petPetConst.TidyMax) && currentItemID != 102)
              || (fDirty_curr > 0.25f * ((float)petPetConst.TidyMax) && fDirty_curr <= 0.5f * ((float)petPetConst.TidyMax) && currentItemID != 103)
                || (fDirty_curr > 0.5f * ((float)petPetConst.TidyMax) && fDirty_curr <= 0.75f * ((float)petPetConst.TidyMax) && currentItemID != 104)
            )
          {
            dogAnim.skeleton.SetToSetupPose();
            dogAnim.state.SetAnimation(0, "act_notdo", false, OnAnimIdleFinish);
          }
          else if (TutorialManager.currentMainStep == 2 && TutorialManager.currentSubstep == 20)
          {
            Global.sound.play(enumSound.SFX_Dog, false);

            TutorialManager.CompleteCurSubStep();

            // Simulate send_BathPet
            Farm.ResponsePetTakeBath response = new Farm.ResponsePetTakeBath();
            response.TargetPet = UserData.instance.GetPetWithIndex(0, false, response.PetIndex);
            response.TargetPet.Tidy = 2500;
            response.TargetPet.SecTidyBase = UserData.getServerTimeLong();
            response.BuyType = Farm.MoneyType.USE_ITEM;
            response.ItemId = 101;
            response.PetType = 0;
            response.PetId = 1;
            List<Farm.MsgItem> bonus = new List<Farm.MsgItem>();
            Farm.MsgItem item = new Farm.MsgItem();
            item.Category = 4;
            item.Type = 0;
            item.Amount = 1;
            bonus.Add(item);
            item = new Farm.MsgItem();
            item.Category = 22;
            item.Type = 0;
            item.Amount = 1;
            bonus.Add(item);
            response.Bonus = bonus;
            response.PetExpGain = 1;
            response.Indexer = UserData.instance.currentUserIndexer;

            UserData.instance.updateItemAmount(2, 0, 1);

            OnResponseBathDog(response);

            // Selecting the pet again through PetRoomController, when one exists, refreshes the
            // room controller with the result built above.
            if (PetRoomController.instance != null)
              PetRoomController.instance.OnSelectPet(response.PetType, response.PetId);
          }
          else
          {
            // Outside that substep the bath request goes through UserData with the tool id and the
            // selected money type.
            UserData.instance.send_BathPet(petInfo.GetDogInfo(), currentItemID, currentMoneyType);
          }
        }
        else
        {
          NotifyController.printID("too_much_bath");
          dogAnim.skeleton.SetToSetupPose();
          dogAnim.state.SetAnimation(0, "act_notdo", false, OnAnimIdleFinish);
        }
      }
      else if (currentItemType == ItemType.Food)
      {
        // Food is refused while the pet is still full. The message names the pet, using the food
        // category that matches its type (cat, penguin, or dog for any other type).
        if (petAnimal.TimeFull >= UserData.getServerTimeLong())
        {
          dogAnim.skeleton.SetToSetupPose();
          dogAnim.state.SetAnimation(0, "act_notdo", false, OnAnimIdleFinish);

          int petType;
          if (petAnimal.Type == (int)Farm.PetType.CAT)
          {
            petType = (int)Farm.ItemCategory.CAT_FOOD;
          }
          else if (petAnimal.Type == (int)Farm.PetType.PENGUIN)
          {
            petType = (int)Farm.ItemCategory.PENGUIN_FOOD;
          }
          else
          {
            petType = (int)Farm.ItemCategory.DOG_FOOD;
          }
          string petName = ResourceManager.getName(petType, petAnimal.Id, Languages.Lang.NONE);

          NotifyController.print(ResourceManager.getText("too_much_eat", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<pet_name>", petName));
        }
        else if (!UserData.instance.CanBuyFoodGold(currentItemID))
        {
          NotifyController.printID("too_much_buy_gold");
        }
        else if (TutorialManager.currentMainStep == 2 && TutorialManager.currentSubstep == 6)
        {
          Global.sound.play(enumSound.SFX_Dog, false);

          TutorialManager.CompleteCurSubStep();

          // Simulate send_FeedPet
          Farm.ResponsePetFeed response = new Farm.ResponsePetFeed();
          response.ActivePet = UserData.instance.GetActivePet(0);
          // petAnimal type  include 0 : dog , 1 : cat , 2 : penguin
          Farm.MsgUserPetHouse petHouse_tmp = UserData.instance.GetPetHouse();
          petHouse_tmp.Activated = true;
          petHouse_tmp.ActivePetIndex = 0;
          response.ActivePet.TimeFull = (UserData.getServerTimeLong() + (12 * 60 * 60)); // 12 hours
          BGObjectsHandler.instance.refreshDogStatus();

          response.BuyType = Farm.MoneyType.USE_ITEM;
          response.FoodId = 1;
          response.PetType = 0;
          response.PetId = 1;

          List<Farm.MsgItem> bonus = new List<Farm.MsgItem>();
          Farm.MsgItem item = new Farm.MsgItem();
          item.Category = 4;
          item.Type = 0;
          item.Amount = 1;
          bonus.Add(item);
          item = new Farm.MsgItem();
          item.Category = 22;
          item.Type = 0;
          item.Amount = 25;
          bonus.Add(item);
          response.BonusItems = bonus;
          response.PetExpGain = 36;

          UserData.instance.updateItemAmount(2, 0, 1);
          UserData.instance.updateItemAmount((int)Farm.ItemCategory.PET_TOOL, response.FoodId, 1);

          OnResponseFeedPet(response);

          if (PetRoomController.instance != null)
            PetRoomController.instance.OnSelectPet(response.PetType, response.PetId);
        }
        else
        {
          // Outside that substep the feed request goes through UserData with the food id and the
          // money type.
          UserData.instance.send_FeedPet(petInfo.GetDogInfo(), currentItemID, currentMoneyType);
        }
      }
      else if (currentItemType == ItemType.Toy)
      {
        // Happiness decays from SecHappyBase in the same way as tidiness. A toy is refused once
        // the current value reaches 75% of HappyMax. For example, with HappyMax 10000, a value of
        // 8000 is at or above 7500 and plays act_notdo.
        int sec = (UserData.getServerTime() - (int)petAnimal.SecHappyBase);
        float sekNeedful = sec * (petPetConst.HappyDecreasePerMinute / 60.0f);
        float fHappy_curr = petAnimal.Happy - sekNeedful;

        float fMax = 0.75f * ((float)petPetConst.HappyMax);
        if (fHappy_curr >= fMax)
        {
          dogAnim.skeleton.SetToSetupPose();
          dogAnim.state.SetAnimation(0, "act_notdo", false, OnAnimIdleFinish);
        }
        else if (petAnimal.TimeFull < UserData.getServerTimeLong())
        {
          NotifyController.printID("notification_dog_hungry");
        }
        else if (petAnimal.PlayToday < petPetConst.PlayMaxDaily)
        {
          // In tutorial main step 2, substep 14, a ResponsePetPlay is built locally with Happy
          // 2500 and item 201 and passed to OnResponsePlayDog, and no request is sent.
          if (TutorialManager.currentMainStep == 2 && TutorialManager.currentSubstep == 14)
          {
            Global.sound.play(enumSound.SFX_Dog, false);

            TutorialManager.CompleteCurSubStep();

            // Simulate send_PlayPet
            Farm.ResponsePetPlay response = new Farm.ResponsePetPlay();
            response.TargetPet = UserData.instance.GetPetWithIndex(0, false, response.PetIndex);
            response.TargetPet.Happy = 2500;
            response.TargetPet.SecHappyBase = UserData.getServerTimeLong();
            response.BuyType = Farm.MoneyType.USE_ITEM;
            response.ItemId = 201;
            response.PetType = 0;
            response.PetId = 1;
            List<Farm.MsgItem> bonus = new List<Farm.MsgItem>();
            Farm.MsgItem item = new Farm.MsgItem();
            item.Category = 4;
            item.Type = 0;
            item.Amount = 1;
            bonus.Add(item);
            item = new Farm.MsgItem();
            item.Category = 22;
            item.Type = 0;
            item.Amount = 1;
            bonus.Add(item);
            response.Bonus = bonus;
            response.PetExpGain = 1;
            response.Indexer = UserData.instance.currentUserIndexer;

            OnResponsePlayDog(response);

            if (PetRoomController.instance != null)
              PetRoomController.instance.OnSelectPet(response.PetType, response.PetId);
          }
          else
          {
            UserData.instance.send_PlayPet(petInfo.GetDogInfo(), currentItemID, currentMoneyType);
          }
        }
        else
        {
          NotifyController.printID("too_much_play");
          dogAnim.skeleton.SetToSetupPose();
          dogAnim.state.SetAnimation(0, "act_notdo", false, OnAnimIdleFinish);
        }
      }
      else if (currentItemType == ItemType.Bait)
      {
        // Flushes any earlier fishing response first, so a previous catch is completed before a
        // new cast starts. A bar value of zero or less refuses the bait.
        SynchDataSkip();
        if (progressBar._value <= 0)
        {
          dogAnim.skeleton.SetToSetupPose();
          dogAnim.state.SetAnimation(0, "act_notdo", false, OnAnimIdleFinish);
        }
        else if (petAnimal.TimeFull < UserData.getServerTimeLong())
        {
          NotifyController.printID("notification_dog_hungry");
        
        }
        else
        {
          // Searches the exchange definitions for the first entry whose source items include this
          // bait as a PET_TOOL, and checks that the chosen money type can pay for it.
          List<Farm.MsgExchangeConst> list = UserData.instance.exchangeConstList.ExchangeConst;
          bool breakLoop = false;
          foreach (Farm.MsgExchangeConst e in list)
          {
            foreach (Farm.MsgItem mItem in e.ItemsSource)
            {
              if (mItem.Category == (int)Farm.ItemCategory.PET_TOOL && mItem.Type == currentItemID)
              {
                long count = UserData.instance.getItemCount(mItem);
                if (
                  (currentMoneyType == Farm.MoneyType.USE_ITEM && count == 0)
                  || (currentMoneyType == Farm.MoneyType.USE_GOLD && UserData.instance.gold < mItem.Amount)
                  || (currentMoneyType == Farm.MoneyType.USE_DIAMOND && UserData.instance.diamond < mItem.Amount)
                  || (currentMoneyType == Farm.MoneyType.FREE)
                  )
                {
                  // This break leaves only the inner loop, so an unaffordable entry lets the
                  // search go on to the next exchange definition. The FREE money type always ends
                  // up here.
                  break;
                }

                // Bait 601 and 602 get their own sprites. Other ids keep the sprite already on
                // baitBoneSpr.
                if (mItem.Type == 601)
                  ResourceManager.getSprite("bait_bone_1", ref baitBoneSpr, true);
                else if (mItem.Type == 602)
                  ResourceManager.getSprite("bait_bone_2", ref baitBoneSpr, true);

                // The bait sprite follows the "luoicau" bone while the fish follower stays off
                // until EnableFishBone.
                boneBait.boneName = "luoicau";
                boneBait.enabled = true;
                boneFish.enabled = false;
                fishBoneObj.SetActive(false);
                baitBoneObj.SetActive(true);

                // The cast animation starts before the server answers. OnExchangeItemHandler only
                // stores the response, and it is read when the rod animation finishes.
                StartFishing();

                UserData.instance.sendRequestFishing(e.Id, currentMoneyType, OnExchangeItemHandler);

                breakLoop = true;
                break;
              }
            }
            if (breakLoop) break;
          }
        }
      }

      currentItemID = -1;
    }
  }

  /// <summary>
  /// Stores the fishing result for ExecutFinishDropRod or SynchDataSkip. No animation starts from
  /// here.
  /// </summary>
  public void OnExchangeItemHandler(Farm.ResponsePlayFishing response)
  {
    responseFishing = response;
  }
  /// <summary>
  /// Keeps the feed response for OnFinishFeedDog and locks control. It then chains the animations:
  /// the food skeleton's act_fall ends in OnDogFoodDropped, whose act_eat on the pet ends in
  /// OnFinishFeedDog. A FoodId not listed in the switch leaves the skeleton name empty.
  /// </summary>
  public void OnResponseFeedPet(Farm.ResponsePetFeed response)
  {
    _responseFeedDog = response;

    boneTween.gameObject.SetActive(true);
    SkeletonAnimation skele = boneTween.gameObject.GetComponent<SkeletonAnimation>();
    LockControl(true);

    if (skele != null)
    {
      string skeName = string.Empty;
      switch (response.FoodId)
      {
        case 5:
          skeName = "dogfood";
          break;
        case 1:
          skeName = "bone cookie";
          break;
        case 2:
          skeName = "bone";
          break;
        case 4:
          skeName = "boneweek";
          break;
        // cat food
        case 301:
          skeName = "catfood_15m";
          break;
        case 302:
          skeName = "catfood_12h";
          break;
        case 303:
          skeName = "catfood_24h";
          break;
        case 304:
          skeName = "catfood_week";
          break;
        // penguin food
        case 401:
          skeName = "penguin_15m";
          break;
        case 402:
          skeName = "penguin_12h";
          break;
        case 403:
          skeName = "penguin_24h";
          break;
        case 404:
          skeName = "penguin_week";
          break;

      }
      ResourceManager.getAnim(skeName, skele);
      skele.Reset();
      skele.skeleton.SetToSetupPose();
      skele.state.SetAnimation(0, "act_fall", false, OnDogFoodDropped);
    }

    foreach (var go in onMenuItems)
    {
      CommonItemHandler tempCmt = go.GetComponent<CommonItemHandler>();
      if (tempCmt != null && tempCmt.curData.Id == response.FoodId) 
      {
        // Reloads the tile for the food just used from its own data, so the tile redraws after the
        // feed.
        tempCmt.Load(tempCmt.curData);
        break;
      }
    }
    // The tween is restarted from its first frame so the food falls again on every feed.
    boneTween.ResetToBeginning();
    boneTween.PlayForward();

  }

  /// <summary>
  /// Switches the pet to eating and the food skeleton to its looping act_eat. HideBone hides the
  /// food after 2 seconds, independently of OnFinishFeedDog.
  /// </summary>
  void OnDogFoodDropped()
  {
    dogAnim.skeleton.SetToSetupPose();
    dogAnim.state.SetAnimation(0, "act_eat", false, OnFinishFeedDog);

    // IF bone moving, break moving and use bone to eat motion

    SkeletonAnimation skeBoneMove = boneTween.gameObject.GetComponent<SkeletonAnimation>();
    skeBoneMove.skeleton.SetToSetupPose();
    skeBoneMove.state.SetAnimation(0, "act_eat", true);

    Invoke("HideBone", 2f);

  }

  void HideBone()
  {
    boneTween.gameObject.SetActive(false);
  }

  /// <summary>
  /// Reloads the pet with the new data and grants the rewards. The pending response is then cleared
  /// so SynchDataSkip will not apply the same rewards again. Control is unlocked, and tutorial
  /// substep 2/7 is marked complete.
  /// </summary>
  void OnFinishFeedDog()
  {
    selectedDog.GetComponent<PetInfo>().SetData(_responseFeedDog.PetType, _responseFeedDog.PetId, null, true, false, true);
    SpamActive(_responseFeedDog.BonusItems, _responseFeedDog.PetExpGain);
    _responseFeedDog = null;
    OnAnimIdleFinish();
    OnEatHalfDone();
    LockControl(false);
    TutorialManager.CompleteSubStep(2, 7);
  }

  void OnEatHalfDone()
  {
    boneTween.gameObject.SetActive(false);
  }

  /// <summary>
  /// Applies and shows a reward list. ITEM_STATIC items with a positive amount spawn heart icons
  /// and add to the pet house Heart count. USER_EXP items add to the user's exp. Every item that is
  /// not ITEM_STATIC spawns a normal icon. Pet exp icons appear only for a positive gain, one
  /// engine icon is always spawned, and a coin sound plays.
  /// </summary>
  void SpamActive(System.Collections.Generic.List<Farm.MsgItem> Bonus, int PetExpGain)
  {
    foreach (Farm.MsgItem ms in Bonus)
    {
      if (ms.Category == (int)Farm.ItemCategory.ITEM_STATIC)
      {
        if (ms.Amount > 0)
        {
          dropAnims.SpawnHeartIcons((int)ms.Amount);
          Farm.MsgUserPetHouse petHouse = UserData.instance.GetPetHouse();
          petHouse.Heart += (int)ms.Amount; // add heart
        }
      }
      else
      {
        if (ms.Category == (int)Farm.ItemCategory.USER_EXP)
        {
          UserData.instance.exp += ms.Amount;
        }
        dropAnims.SpawnNormalIcons(ms.Category, ms.Type, (int)ms.Amount);
      }
    }

    if (PetExpGain > 0)
    {
      dropAnims.SpawnExpDog(PetExpGain);
    }
    dropAnims.SpawnEngineIcons(1);
    Global.sound.play(enumSound.SFX_coin, false);
  }

  /// <summary>
  /// Applies pending results without animations. A stored fishing response is completed with
  /// skipAnim set. The heart and user exp parts of any pending feed, play or bath reward are added
  /// as SpamActive would add them, but no icons are spawned and pet exp is not shown. All pending
  /// responses and outside counters are then cleared, so each reward is applied once.
  /// </summary>
  public void SynchDataSkip()
  {
    if (responseFishing != null)
      ExecutFinishDropRod(true);

    if (_responseFeedDog != null)
    {
      boneTween.gameObject.SetActive(false);
      foreach (Farm.MsgItem ms in _responseFeedDog.BonusItems)
      {
        if (ms.Category == (int)Farm.ItemCategory.ITEM_STATIC)
        {
          if (ms.Amount > 0)
          {
            Farm.MsgUserPetHouse petHouse = UserData.instance.GetPetHouse();
            petHouse.Heart += (int)ms.Amount; // add heart
          }
        }
        else
        {
          if (ms.Category == (int)Farm.ItemCategory.USER_EXP)
          {
            UserData.instance.exp += ms.Amount;
          }
        }
      }
    }

    if (_responsePlay != null)
    {
      foreach (Farm.MsgItem ms in _responsePlay.Bonus)
      {
        if (ms.Category == (int)Farm.ItemCategory.ITEM_STATIC)
        {
          if (ms.Amount > 0)
          {
            Farm.MsgUserPetHouse petHouse = UserData.instance.GetPetHouse();
            petHouse.Heart += (int)ms.Amount; // add heart
          }
        }
        else
        {
          if (ms.Category == (int)Farm.ItemCategory.USER_EXP)
          {
            UserData.instance.exp += ms.Amount;
          }
        }
      }
    }

    if (_responseTakeBath != null)
    {
      foreach (Farm.MsgItem ms in _responseTakeBath.Bonus)
      {
        if (ms.Category == (int)Farm.ItemCategory.ITEM_STATIC)
        {
          if (ms.Amount > 0)
          {
            Farm.MsgUserPetHouse petHouse = UserData.instance.GetPetHouse();
            petHouse.Heart += (int)ms.Amount; // add heart
          }
        }
        else
        {
          if (ms.Category == (int)Farm.ItemCategory.USER_EXP)
          {
            UserData.instance.exp += ms.Amount;
          }
        }
      }
    }

    PetInfo.lockLevelUpPopUp = false;
    PetInfo.s_expOutSide = 0;
    PetInfo.s_heartOutSide = 0;
    PetInfo.s_userExpOutSide = 0;
    _responseFeedDog = null;
    _responsePlay = null;
    _responseTakeBath = null;
    Global.hudProperties.refeshExp();
    Global.hudProperties.updateDisplayHappy();
  }

  /// <summary>
  /// Prices a diamond reset of the play stat from the time happiness would take to fall to zero.
  /// For example, happiness 3000 decaying 10 per minute lasts 18000 seconds. With an interval of
  /// 3600, that gives floor(5) + 1 = 6 intervals, which times 2 per interval is 12 diamonds, raised
  /// to the minimum price if lower.
  /// </summary>
  public void RequestResetPlay()
  {
    PetInfo petInfo = selectedDog.GetComponent<PetInfo>();
    Farm.MsgPet petAnimal = petInfo.GetDogInfo(); // get msg of pet
    Farm.MsgPetConst petPetConst = UserData.instance.GetConstPet(petAnimal.Type, petAnimal.Id); // get const of petID in petAnimal

    int serverTime = UserData.getServerTime();
    int sec = (serverTime - (int)petAnimal.SecHappyBase);
    float secNeedful = sec * (petPetConst.HappyDecreasePerMinute / 60.0f);
    int happy_curr = (int)petAnimal.Happy - (int)secNeedful; // current number Evident on view

    // Happiness below zero is clamped, so a fully drained pet pays one interval's price or the
    // minimum.
    if (happy_curr < 0) happy_curr = 0;

    float duriationSec = ((float)happy_curr) / (petPetConst.HappyDecreasePerMinute / 60.0f);
    int time = Mathf.FloorToInt(duriationSec);

    int temp = Mathf.FloorToInt(time / (float)UserData.instance.constPetGeneral.PlayResetDiamondPriceInterval) + 1;
    int price = temp * UserData.instance.constPetGeneral.PlayResetDiamondPricePerInterval;
    if (price < UserData.instance.constPetGeneral.PlayResetDiamondPriceMin)
      price = UserData.instance.constPetGeneral.PlayResetDiamondPriceMin;

    string title = ResourceManager.getText("dog_reset_play_title", Languages.Package.INGAME, Languages.Lang.NONE);
    string text = ResourceManager.getText("dog_reset_play_desc", Languages.Package.INGAME, Languages.Lang.NONE);
    string ok = ResourceManager.getText("dog_reset_play", Languages.Package.INGAME, Languages.Lang.NONE);

    text = text.Replace("<time>", Utils.ConvertSecondToString(time, TIME_FORMAT.FULL));
    ok = ok.Replace("<price>", price.ToString());

    InteractiveDialogHandler.ShowOkDialog(title, text, ok, OnOkResetPlay);
    InteractiveDialogHandler.showDiamondDiamond();
  }

  /// <summary>
  /// Repeats the price calculation when the dialog is confirmed, so the charge matches the time
  /// passed while the dialog was open. The request is sent only when the diamond check passes.
  /// </summary>
  void OnOkResetPlay()
  {
    PetInfo petInfo = selectedDog.GetComponent<PetInfo>();
    Farm.MsgPet petAnimal = petInfo.GetDogInfo(); // get msg of pet
    Farm.MsgPetConst petPetConst = UserData.instance.GetConstPet(petAnimal.Type, petAnimal.Id); // get const of petID in petAnimal

    int serverTime = UserData.getServerTime();
    int sec = (serverTime - (int)petAnimal.SecHappyBase);
    float secNeedful = sec * (petPetConst.HappyDecreasePerMinute / 60.0f);
    int happy_curr = (int)petAnimal.Happy - (int)secNeedful; // current number Evident on view

    if (happy_curr < 0) happy_curr = 0;

    float durationPlaySec = ((float)happy_curr) / (petPetConst.HappyDecreasePerMinute / 60.0f);
    int time = Mathf.FloorToInt(durationPlaySec);

    int temp = Mathf.FloorToInt(time / (float)UserData.instance.constPetGeneral.PlayResetDiamondPriceInterval) + 1;
    int price = temp * UserData.instance.constPetGeneral.PlayResetDiamondPricePerInterval;
    if (price < UserData.instance.constPetGeneral.PlayResetDiamondPriceMin)
      price = UserData.instance.constPetGeneral.PlayResetDiamondPriceMin;

    if (UserData.instance.isEnoughDiamond(price, true))
      UserData.instance.send_ResetPlay(petAnimal, Farm.MoneyType.USE_DIAMOND);

  }

  /// <summary>
  /// Dispatches the shared reset button by room. Rooms other than bath and play do nothing.
  /// </summary>
  public void RequestReset()
  {
    if (s_currentRoom == RoomName.BathRoom)
    {
      RequestResetBath();
    }
    else if (s_currentRoom == RoomName.PlayRoom)
    {
      RequestResetPlay();
    }
  }

  /// <summary>
  /// Same pricing as RequestResetPlay, but based on tidiness and the bath price constants.
  /// </summary>
  public void RequestResetBath()
  {

    PetInfo petInfo = selectedDog.GetComponent<PetInfo>();
    Farm.MsgPet petAnimal = petInfo.GetDogInfo(); // get msg of pet
    Farm.MsgPetConst petPetConst = UserData.instance.GetConstPet(petAnimal.Type, petAnimal.Id); // get const of petID in petAnimal

    int serverTime = UserData.getServerTime();
    int sec = (serverTime - (int)petAnimal.SecTidyBase);
    float secNeedful = sec * (petPetConst.TidyDecreasePerMinute / 60.0f);
    int tidy_curr = (int)petAnimal.Tidy - (int)secNeedful; // current number Evident on view

    if (tidy_curr <= 0) tidy_curr = 0;

    float duriationSec = ((float)tidy_curr) / (petPetConst.TidyDecreasePerMinute / 60.0f);
    int time = Mathf.FloorToInt(duriationSec);

    int temp = Mathf.FloorToInt(time / (float)UserData.instance.constPetGeneral.BathResetDiamondPriceInterval) + 1;
    int price = temp * UserData.instance.constPetGeneral.BathResetDiamondPricePerInterval;
    if (price < UserData.instance.constPetGeneral.BathResetDiamondPriceMin)
      price = UserData.instance.constPetGeneral.BathResetDiamondPriceMin;

    string title = ResourceManager.getText("dog_reset_bath_title", Languages.Package.INGAME, Languages.Lang.NONE);
    string text = ResourceManager.getText("dog_reset_bath_desc", Languages.Package.INGAME, Languages.Lang.NONE);
    string ok = ResourceManager.getText("dog_reset_bath", Languages.Package.INGAME, Languages.Lang.NONE);

    text = text.Replace("<time>", Utils.ConvertSecondToString(time, TIME_FORMAT.FULL));
    ok = ok.Replace("<price>", price.ToString());

    InteractiveDialogHandler.ShowOkDialog(title, text, ok, OnOkResetBath);
    InteractiveDialogHandler.showDiamondDiamond();
  }

  /// <summary>
  /// Recomputes the bath reset price at confirmation and sends the request only when there are
  /// enough diamonds.
  /// </summary>
  void OnOkResetBath()
  {
    PetInfo petInfo = selectedDog.GetComponent<PetInfo>();
    Farm.MsgPet petAnimal = petInfo.GetDogInfo(); // get msg of pet
    Farm.MsgPetConst petPetConst = UserData.instance.GetConstPet(petAnimal.Type, petAnimal.Id); // get const of petID in petAnimal

    int serverTime = UserData.getServerTime();
    int sec = (serverTime - (int)petAnimal.SecTidyBase);
    float secNeedful = sec * (petPetConst.TidyDecreasePerMinute / 60.0f);
    int tidy_curr = (int)petAnimal.Tidy - (int)secNeedful; // current number Evident on view
    if (tidy_curr <= 0) tidy_curr = 0;

    float duriationSec = ((float)tidy_curr) / (petPetConst.TidyDecreasePerMinute / 60.0f);
    int time = Mathf.FloorToInt(duriationSec);

    int temp = Mathf.FloorToInt(time / (float)UserData.instance.constPetGeneral.BathResetDiamondPriceInterval) + 1;
    int price = temp * UserData.instance.constPetGeneral.BathResetDiamondPricePerInterval;
    if (price < UserData.instance.constPetGeneral.BathResetDiamondPriceMin)
      price = UserData.instance.constPetGeneral.BathResetDiamondPriceMin;

    if (UserData.instance.isEnoughDiamond(price, true))
      UserData.instance.send_ResetBath(petAnimal, Farm.MoneyType.USE_DIAMOND);
  }

  /// <summary>
  /// After a reset, Show is run again for the same room with the stored pet type so bars and tiles
  /// reflect the new values.
  /// </summary>
  public void OnResponseResetPlay(Farm.ResponsePetResetPlay response)
  {
    Show(_petType, response.PetId, s_currentRoom);
  }

  public void OnResponseResetBath(Farm.ResponsePetResetBath response)
  {
    Show(_petType, response.PetId, s_currentRoom);
  }

  /// <summary>
  /// If an earlier bath is still pending, its rewards are granted first so they are not lost when
  /// the field is overwritten. Each tool id maps to a bath animation: soap (101) and 102 end in a
  /// looping idle on the bath skeleton, while 103 and 104 hide the skeleton when they finish. Ids
  /// outside 101–104 leave the skeleton showing its setup pose.
  /// </summary>
  public void OnResponseBathDog(Farm.ResponsePetTakeBath response)
  {
    if (_responseTakeBath != null)
    {
      OnFnishBathDog();
    }
    _responseTakeBath = response;
    selectedDog.GetComponent<PetInfo>().SetData(response.PetType, response.PetId, null, true, false, true);
    if (TutorialManager.IsInTutorial())
      LockControl(true);

    dogAnim.skeleton.SetToSetupPose();
    dogAnim.state.SetAnimation(0, "act_bath", false, OnAnimIdleFinish);

    bathAnim.gameObject.SetActive(true);
    bathAnim.skeleton.SetToSetupPose();
    if (response.ItemId == 101)
    {
      bathAnim.state.SetAnimation(0, "act_1", false, OnAnimBathSoapFinish);
    }
    else if (response.ItemId == 102)
    {
      bathAnim.state.SetAnimation(0, "act_2", false, OnAnimBathShowerFinish);
    }
    else if (response.ItemId == 103)
    {
      bathAnim.state.SetAnimation(0, "act_3", false, OnAnimBathTowelFinish);
    }
    else if (response.ItemId == 104)
    {
      bathAnim.state.SetAnimation(0, "act_4", false, OnAnimBathCompFinish);
    }

    foreach (var go in onMenuItems)
    {
      CommonItemHandler tempCmt = go.GetComponent<CommonItemHandler>();
      if (tempCmt != null && tempCmt.curData.Id == response.ItemId) 
      { 
        tempCmt.Load(tempCmt.curData); 
        break; 
      }
    }
  }

  /// <summary>
  /// Grants the bath rewards and refreshes tile prices, using level 3 during the tutorial and
  /// otherwise the level in the response's Indexer. It clears the pending response and marks
  /// tutorial substep 2/21 complete.
  /// </summary>
  void OnFnishBathDog()
  {
    SpamActive(_responseTakeBath.Bonus, _responseTakeBath.PetExpGain);

    if (TutorialManager.IsInTutorial())
      BathPlay_UpdateListSubitem(3);
    else if (_responseTakeBath != null && _responseTakeBath.Indexer != null) BathPlay_UpdateListSubitem(_responseTakeBath.Indexer.Level);

    _responseTakeBath = null;
    TutorialManager.CompleteSubStep(2, 21);
  }

  void OnAnimBathCompFinish()
  {
    bathAnim.gameObject.SetActive(false);
    OnFnishBathDog();
  }

  void OnAnimBathSoapFinish()
  {
    bathAnim.skeleton.SetToSetupPose();
    bathAnim.state.SetAnimation(0, "act_1_idle", true);

    OnFnishBathDog();
  }

  void OnAnimBathShowerFinish()
  {
    bathAnim.skeleton.SetToSetupPose();
    bathAnim.state.SetAnimation(0, "act_2_idle", true);
    OnFnishBathDog();
  }
  void OnAnimBathTowelFinish()
  {
    bathAnim.gameObject.SetActive(false);
    OnFnishBathDog();
  }

  

  /// <summary>
  /// If an earlier play is still pending, it is finished first. The play animation number comes
  /// from the item id: 203 gives 4, 204 gives 3, and any other id gives ItemId minus 200 (201 gives
  /// act_play1, 205 gives act_play5). When the new happiness is above 7500 the menu is emptied,
  /// matching the rule in isPetFullHappy.
  /// </summary>
  public void OnResponsePlayDog(Farm.ResponsePetPlay response)
  {
    if (_responsePlay != null)
    {
      OnFinishPlayDog();
    }
    _responsePlay = response;
    selectedDog.GetComponent<PetInfo>().SetData(_responsePlay.PetType, _responsePlay.PetId, null, true, false, true);

    if (TutorialManager.IsInTutorial())
      LockControl(true);

    dogAnim.skeleton.SetToSetupPose();
    int numAnim;
    if (response.ItemId == 203)
    {
      numAnim = 4;
    }
    else if (response.ItemId == 204)
    {
      numAnim = 3;
    }
    else
    {
      numAnim = response.ItemId - 201 + 1;
    }
    dogAnim.state.SetAnimation(0, "act_play" + numAnim.ToString(), false, OnFinishPlayDog);

    foreach (var go in onMenuItems)
    {
      CommonItemHandler tempCmt = go.GetComponent<CommonItemHandler>();
      if (tempCmt != null && tempCmt.curData.Id == response.ItemId)
      { 
        tempCmt.Load(tempCmt.curData);
        break;
      }
    }

    if (_responsePlay != null)
    {
      if ((int)_responsePlay.TargetPet.Happy > 7500) ClearMenuList();
    }
  }

  /// <summary>
  /// Completion callback of the play animation: grants rewards, restarts the idle loop, refreshes
  /// prices (level 2 during the tutorial), clears the pending play, and marks tutorial substep 2/15
  /// complete.
  /// </summary>
  public void OnFinishPlayDog()
  {
    SpamActive(_responsePlay.Bonus, _responsePlay.PetExpGain);
    OnAnimIdleFinish();
    if (TutorialManager.IsInTutorial())
      BathPlay_UpdateListSubitem(2);
    else if (_responsePlay != null && _responsePlay.Indexer != null) BathPlay_UpdateListSubitem(_responsePlay.Indexer.Level);
    _responsePlay = null;
    TutorialManager.CompleteSubStep(2, 15);
  }

  /// <summary>
  /// Writes the static isLockItem flag, which feeding and tutorial paths set to true and room entry
  /// clears.
  /// </summary>
  void LockControl(bool _isLock)
  {
    isLockItem = _isLock;
  }

  public void UpdateValueEngine()
  {
    UpdateProgressBar(selectedDog.GetComponent<PetInfo>(), s_currentRoom);
  }

	/// <summary>
	/// Passes through to PetInfo.PrepareUpdateExp on the selected pet.
	/// </summary>
	public void PrepareUpdateValueExp() {
		selectedDog.GetComponent<PetInfo>().PrepareUpdateExp();
	}

  /// <summary>
  /// Counts down the static pet exp still to be shown, clamped at zero, and passes at most that
  /// remainder to PetInfo. For example, an outside value of 10 and a value of 4 leave 6 and pass 4,
  /// while an outside value of 3 and a value of 4 leave 0 and pass 0. The value is also added to
  /// the batched icon total and the time is stamped for Update.
  /// </summary>
  public void UpdateValueExp(int value)
  {
    PetInfo.lockLevelUpPopUp = false;
    PetInfo.s_expOutSide -= value;
    if (PetInfo.s_expOutSide < 0) PetInfo.s_expOutSide = 0;
    selectedDog.GetComponent<PetInfo>().UpdateExp(Mathf.Min(PetInfo.s_expOutSide, value));
    _itemExpDog += value;
    _timeCollect = UserData.getServerTime();
  }

  /// <summary>
  /// Same countdown for hearts. It refreshes the happiness HUD and adds the value to the batched
  /// heart icons.
  /// </summary>
  public void UpdateValueHeart(int value)
  {
    PetInfo.s_heartOutSide -= value;
    if (PetInfo.s_heartOutSide < 0) PetInfo.s_heartOutSide = 0;
    Global.hudProperties.updateDisplayHappy();
    _itemHeart += value;
    _timeCollect = UserData.getServerTime();
  }

  /// <summary>
  /// Same countdown for user exp. It refreshes the exp HUD and adds the value to the batched user
  /// exp icons.
  /// </summary>
  public void UpdateValueUserExp(int value)
  {
    PetInfo.s_userExpOutSide -= value;
    if (PetInfo.s_userExpOutSide < 0) PetInfo.s_userExpOutSide = 0;
    Global.hudProperties.refeshExp();
    _itemExp += value;
    _timeCollect = UserData.getServerTime();
  }

  /// <summary>
  /// Cancels any pending batch and zeroes the three totals.
  /// </summary>
  void resetTimeCollect()
  {
    _timeCollect = 0;
    _itemHeart = 0;
    _itemExp = 0;
    _itemExpDog = 0;
  }

  /// <summary>
  /// Name-based Invoke in Update targets spamItemExpDog and spamItemHeart, so those method names
  /// must stay unchanged. Each spam method shows its total once and then zeroes it.
  /// </summary>
  void spamItemExp()
  {
    if (_itemExp > 0)
    {
      Global.SpamItem.SpamResource((int)Farm.ItemCategory.USER_EXP, 0, _itemExp, Vector3.zero);
      _itemExp = 0;
    }
  }

  void spamItemExpDog()
  {
    if (_itemExpDog > 0)
    {
      Global.SpamItem.SpamResource((int)Farm.ItemCategory.PET_COLLECT_EXP, 0, _itemExpDog, Vector3.zero);
      _itemExpDog = 0;
    }
  }

  void spamItemHeart()
  {
    if (_itemHeart > 0)
    {
      Global.SpamItem.SpamResource((int)Farm.ItemCategory.ITEM_STATIC, 0, _itemHeart, Vector3.zero);
      _itemHeart = 0;
    }
  }
  /// <summary>
  /// Fills the menu for s_currentRoom, expecting ClearMenuList to have run so onMenuItems holds
  /// only this room's tiles. The costume room starts with a tile whose wear id is 0, which the buy
  /// methods and GetWearPetBtn treat as no item. Bath and play snapshot their tiles into bathTools
  /// and playTools for Update, and the fishing room adds only baits 601 to 604 from the penguin
  /// list.
  /// </summary>
  public void RefreshMenu()
  {
    Wear_hidebuyBtn();
    currentItemType = ItemType.None;
    
    Farm.MsgPet petInfo = selectedDog.GetComponent<PetInfo>().GetDogInfo();

    switch (s_currentRoom)
    {
      case RoomName.CostumeRoom:
        List<Farm.MsgPetWearItem> wearItemList = UserData.instance.Const_GetListWearitemOfPet(petInfo.Type, petInfo.Id);

        Farm.MsgPetWearItem tempWear = new Farm.MsgPetWearItem();
        tempWear.Id = 0;
        AddCostumeItem(petInfo.Type, tempWear);
        foreach (var wearItem in wearItemList)
        {
          AddCostumeItem(petInfo.Type, wearItem);
        }
        break;
      case RoomName.BathRoom:
        List<Farm.MsgPetItemConst> msgPetItemBath = UserData.instance.Const_GetListPetItemBath(petInfo.Type);
        foreach (var petItem in msgPetItemBath)
        {
          AddCommonItem(petItem);
        }

        bathTools.Clear();
        foreach (var item in onMenuItems)
        {
          bathTools.Add(item);
        }

        currentItemType = ItemType.BathTool;
        break;
      case RoomName.DinningRoom:
        List<Farm.MsgPetItemConst> msgPetItemFood = UserData.instance.Const_GetListPetItemFood(petInfo.Type);
        foreach (var petItem in msgPetItemFood)
        {
          AddCommonItem(petItem);
        }
        currentItemType = ItemType.Food;
        break;

      case RoomName.FishingRoom:
        List<Farm.MsgPetItemConst> msgPetBaitFood = UserData.instance.GetPetItemConstList((int)Farm.PetType.PENGUIN);
        foreach (var bait in msgPetBaitFood)
        {
          if (bait.Id == 601 || bait.Id == 602 || bait.Id == 603 || bait.Id == 604)
            AddCommonItem(bait);
        }

        currentItemType = ItemType.Bait;
        break;

      case RoomName.PlayRoom:
        // A pet above 7500 happiness gets no toy tiles, and playTools then keeps its previous
        // contents.
        if (!isPetFullHappy())
        {
          List<Farm.MsgPetItemConst> msgPetItemPlay = UserData.instance.Const_GetListPetItemHappy(petInfo.Type);
          foreach (var petItem in msgPetItemPlay)
          {
            AddCommonItem(petItem);
          }

          playTools.Clear();
          foreach (var item in onMenuItems)
          {
            playTools.Add(item);
          }

        }
        currentItemType = ItemType.Toy;
        break;
    }

    // Sizes the scroll content for two tiles per 250-unit row plus 50, using integer division. For
    // example, 5 tiles give 5 * 250 / 2 + 50 = 675.
    RectTransform rect = menuContainer.GetComponent<RectTransform>();
    float oldWidth = rect.sizeDelta.x;
    float newHeight = onMenuItems.Count * 250 / 2 + 50;

    rect.sizeDelta = new Vector2(oldWidth, newHeight);
  }


  /// <summary>
  /// True only when the selected pet exists and its stored Happy is strictly above 7500. A missing
  /// PetInfo or pet record counts as not full.
  /// </summary>
  private bool isPetFullHappy()
  {
    if (selectedDog != null)
    {
      PetInfo pet = selectedDog.GetComponent<PetInfo>();
      if (pet != null)
      {
        Farm.MsgPet petInfo = pet.GetDogInfo();
        if (petInfo != null && petInfo.Happy > 7500)
		{
          return true;
		}
      }
    }
    return false;
  }

  public Farm.MsgPet GetSelectedPetInfo()
  {
    PetInfo pet = selectedDog.GetComponent<PetInfo>();
    return pet.GetPetInfo();
  }

  public int GetSelectedPetCurskin()
  {
    PetInfo pet = selectedDog.GetComponent<PetInfo>();
    return pet.GetCurskin();
  }
    
  /// <summary>
  /// Skin currently on trial from the store. A value of 0 makes both buy handlers return without
  /// doing anything.
  /// </summary>
  int curTrialSkinId;
  public void wear_SetWearStoreTrial(int skinid)
  {
    PetInfo pet = selectedDog.GetComponent<PetInfo>();
    if (pet != null)
    {
      pet.SetSkinDogWearStore( skinid );
    }
    curTrialSkinId = skinid;
  }

	/// <summary>
	/// Puts a skin on the pet like the trial method, but leaves curTrialSkinId unchanged.
	/// </summary>
	public void Wear_SetWearOld(int skinid) {
		PetInfo pet = selectedDog.GetComponent<PetInfo>();
		if (pet != null) {
			pet.SetSkinDogWearStore(skinid);
		}
	}

  /// <summary>
  /// The price is cast to int before formatting with thousands separators.
  /// </summary>
  public void Wear_SetBtnBuyDiamond(long priceDiamond)
  {
    btnBuyWearItemDiamond.SetActive(true);
    txtPriceWearItemDiamond.text = Utils.convertNumberToStringWithCommas((int)priceDiamond);
  }

  public void Wear_SetBtnBuyGold(long priceGold)
  {
    btnBuyWearItemGold.SetActive(true);
    txtPriceWearItemGold.text = Utils.convertNumberToStringWithCommas((int)priceGold);
  }

  public void Wear_hidebuyBtn()
  {
    btnBuyWearItemGold.SetActive(false);
    btnBuyWearItemDiamond.SetActive(false);
  }

  /// <summary>
  /// Buys the trial skin with diamonds when its wear definition exists and the diamond check
  /// passes. The request carries the pet's index, id and type.
  /// </summary>
  public void Wear_onBuyWearDiamondClick()
  {
    if(curTrialSkinId == 0) return;

    Farm.MsgPet petInfo = GetSelectedPetInfo();
    Farm.MsgPetWearConst wearInfo = UserData.instance.Const_GetPetWearInfo(petInfo.Type, curTrialSkinId);
    if (wearInfo != null)
    {
      if (UserData.instance.isEnoughDiamond(wearInfo.PriceDiamond, true))
      {
        int _id = petInfo.Id;
        int _type = petInfo.Type;
        int _index = UserData.instance.getIndexOfPet(petInfo.Type, _id);
        UserData.instance.Pet_sendRequestBuyWear(curTrialSkinId, Farm.MoneyType.USE_DIAMOND, _index, _id, _type);
      }
    }
  }

  /// <summary>
  /// Gold version of the buy flow, with the gold price cast to int for the check.
  /// </summary>
  public void Wear_onBuyWearGoldClick()
  {
    if (curTrialSkinId == 0) return;

    Farm.MsgPet petInfo = GetSelectedPetInfo();
    Farm.MsgPetWearConst wearInfo = UserData.instance.Const_GetPetWearInfo(petInfo.Type, curTrialSkinId);
    if (wearInfo != null)
    {
      if (UserData.instance.isEnoughGold((int)wearInfo.PriceGold, true))
      {
        int _id = petInfo.Id;
        int _type = petInfo.Type;
        int _index = UserData.instance.getIndexOfPet(petInfo.Type, _id);
        UserData.instance.Pet_sendRequestBuyWear(curTrialSkinId, Farm.MoneyType.USE_GOLD, _index, _id, _type);
      }
    }
  }

  /// <summary>
  /// Applies the changed wear to the pet and refreshes the status of every costume tile.
  /// </summary>
  public void Wear_changeWearCallBack(Farm.ResponsePetChangeWear response)
  {
    PetInfo pet = selectedDog.GetComponent<PetInfo>();
    if (pet != null)
    {
      pet.ChangeWearCallback(response.TargetPet);
    }
    Wear_UpdateListSubitem();
  }

  /// <summary>
  /// Same as the change callback, and also hides the buy buttons after the purchase.
  /// </summary>
  public void Wear_buyWearCallBack(Farm.ResponsePetBuyWear response)
  {
    PetInfo pet = selectedDog.GetComponent<PetInfo>();
    if (pet != null)
    {
      pet.ChangeWearCallback(response.TargetPet);
    }
    Wear_UpdateListSubitem();
    Wear_hidebuyBtn();
  }

  public void Wear_UpdateListSubitem()
  {
    foreach(var go in onMenuItems) 
    {
      CostumeItemHandler tempCmt = go.GetComponent<CostumeItemHandler>();
      if (tempCmt != null)
      {
        tempCmt.UpdateStatus();
      }
    }
  }

  /// <summary>
  /// Places the tutorial pointer 450 units left of the button and 25 below it, sliding 60 units
  /// right. For example, a button at (600, 300) puts the pointer at (150, 275), tweening to (210,
  /// 275).
  /// </summary>
  public void SetTutorialArrowPos(GameObject objBtn)
  {
    float tempX = objBtn.GetComponent<RectTransform>().anchoredPosition.x - 250;
    float tempY = objBtn.GetComponent<RectTransform>().anchoredPosition.y;
    tptutorialbtn.from.x = tempX - 200;
    tptutorialbtn.from.y = tempY - 25;
    tptutorialbtn.to.x = tempX - 140;
    tptutorialbtn.to.y = tempY - 25;
    tutorialbtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(tempX - 200, tempY - 25);
    tutorialbtn.SetActive(true);
  }

  public void HideTutorialArrow()
  {
    tutorialbtn.SetActive(false);
  }

  public GameObject GetWearPetBtn()
  {
    foreach (var go in onMenuItems)
    {
      CostumeItemHandler tempCmt = go.GetComponent<CostumeItemHandler>();
      if (tempCmt != null)
      {
        Farm.MsgPetWearItem info =  tempCmt.GetInfo();
        if (info.Id != 0)
        {
          return go;
        }
      }
    }
    return null;
  }

  public GameObject GetFirstBtnComp()
  {
    if (onMenuItems != null && onMenuItems.Count > 0)
    {
      return onMenuItems[0];
    }
    return null;
  }

  /// <summary>
  /// Returns the selected pet whatever room is passed.
  /// </summary>
  public GameObject GetTargetComp(RoomName room)
  {
    return selectedDog;
  }

  /// <summary>
  /// Points the hand and arrow from the first menu tile to the pet, keeping the hand's z. It needs
  /// at least one menu tile, and at least two TweenPosition components on animHand.
  /// </summary>
  public void InitTutorialHouse(RoomName room)
  {
    GameObject objFirst = GetFirstBtnComp();
    GameObject objTarget = GetTargetComp(room);

    float firstX = objFirst.GetComponent<RectTransform>().position.x;
    float firstY = objFirst.GetComponent<RectTransform>().position.y;
    float firstZ = animHand.GetComponent<Transform>().position.z;

    animHand.gameObject.SetActive(true);
    animArrow.gameObject.SetActive(true);

    animHand.GetComponent<Transform>().position = new Vector3(firstX, firstY, firstZ);
    animArrow.GetComponent<Transform>().position = new Vector3(firstX, firstY, firstZ);
    
    TweenPosition[] objTween = animHand.GetComponents<TweenPosition>();
    objTween[0].from = new Vector3(firstX, firstY, firstZ);
    objTween[1].from = new Vector3(firstX, firstY, firstZ);

    float posX = objTarget.GetComponent<Transform>().position.x;
    float posY = objTarget.GetComponent<Transform>().position.y;
    objTween[0].to = new Vector3(posX, posY, firstZ);
    objTween[1].to = new Vector3(posX, posY, firstZ);
  }

  public void HideAnimArrow()
  {
    animHand.gameObject.SetActive(false);
    animArrow.gameObject.SetActive(false);
  }

  /// <summary>
  /// Refreshes the price of every common tile for a new level. Costume tiles have no
  /// CommonItemHandler and are skipped.
  /// </summary>
  public void BathPlay_UpdateListSubitem(int newLevel)
  {
    foreach (var go in onMenuItems)
    {
      CommonItemHandler tempCmt = go.GetComponent<CommonItemHandler>();
      if (tempCmt != null)
      {
        tempCmt.UpdatePrice(newLevel);
      }
    }
  }

  /// <summary>
  /// Same price refresh, used for the fishing menu.
  /// </summary>
  public void Fishing_UpdateListSubItem(int newLevel)
  {
    foreach (var go in onMenuItems)
    {
      CommonItemHandler tempCmt = go.GetComponent<CommonItemHandler>();
      if (tempCmt != null)
      {
        tempCmt.UpdatePrice(newLevel);
      }
    }
  }

  public void HideTutorialHouse()
  {
    HideAnimArrow();
    HideTutorialArrow();
  }

  public void ShowPopupWearInfo(Farm.MsgPetWearConst info)
  {
    popupWearInfo.Show(info);
  }

  public void HidePopupWearInfo()
  {
    popupWearInfo.Hide();
  }

  /// <summary>
  /// Sends the pet level cheat command through UserData.
  /// </summary>
  public void CheatLevelDog()
  {
    Farm.MsgPet petInfo = selectedDog.GetComponent<PetInfo>().GetDogInfo();

    UserData.instance.send_cheat("pet_gain_level", 0);
  }

  /// <summary>
  /// Starts the cast. When act_play1 ends, OnFinishDropRod resolves the catch through
  /// ExecutFinishDropRod.
  /// </summary>
  public void StartFishing()
  {
    dogAnim.skeleton.SetToSetupPose();
    dogAnim.state.SetAnimation(0, "act_play1", false, OnFinishDropRod);
  }

  void OnFinishDropRod()
  {
    ExecutFinishDropRod(false);
  }

  /// <summary>
  /// With no stored response, OnFinishPickUp finds nothing to do, and a response that arrives later
  /// waits in responseFishing until SynchDataSkip passes skipAnim as true. Only a SUCCESS result is
  /// handled: it updates LastFishing, sets up the weight count-up from the old total to the new
  /// one, and stores the new total.
  /// </summary>
  public void ExecutFinishDropRod(bool skipAnim = false)
  {
    if (responseFishing == null)
    {
      OnFinishPickUp();
    }
    else if (responseFishing.Result == Farm.ResponseCode.SUCCESS)
    {
      Farm.MsgPet pet = PetController.instance.GetMsgPet(PetRoomController.s_currentRoomType, UserData.s_isInFriendGarden);
      if (pet != null)
      {
        pet.LastFishing = responseFishing.LastFishing;
      }
      progressBar.SetLastFishingTime(responseFishing.LastFishing);

      needUpdateTotalFishWeight = false;
      timeLerp = 0;
      fromWeight = UserData.instance.getItemCount((int)Farm.ItemCategory.PET_TOOL, 607);
      toWeight = responseFishing.TotalWeight;
      UserData.instance.setItemAmount((int)Farm.ItemCategory.PET_TOOL, 607, responseFishing.TotalWeight, false);
      Debug.Log("Got: " + responseFishing.Fish.Type + " , w:" + responseFishing.FishWeight + " , total:" + responseFishing.TotalWeight);

      // pay for the rod with the chosen currency
      List<Farm.MsgItem> costItems = new List<Farm.MsgItem>();
      // Takes the first source item that matches the money type: PET_TOOL for items, category 2
      // for gold, category 3 for diamonds. Its amount is passed to updateItemAmount and then
      // negated in place for the floating resource display. The list holds references, so the
      // response's own items are changed too.
      foreach (Farm.MsgItem item in responseFishing.ListItemsSource)
      {
        if (responseFishing.MoneyType == Farm.MoneyType.USE_ITEM && item.Category == (int)Farm.ItemCategory.PET_TOOL)
        {
          costItems.Add(item);
          break;
        }
        if (responseFishing.MoneyType == Farm.MoneyType.USE_GOLD && item.Category == 2)
        {
          costItems.Add(item);
          break;
        }
        if (responseFishing.MoneyType == Farm.MoneyType.USE_DIAMOND && item.Category == 3)
        {
          costItems.Add(item);
          break;
        }
      }
      if (costItems.Count > 0 && costItems[0].Amount > 0)
      {
        UserData.instance.updateItemAmount(costItems, false);
        foreach (Farm.MsgItem item in costItems)
        {
          item.Amount = -item.Amount;
        }
        Global.SpamItem.SpamResource(costItems, Vector3.zero, 0f);
        UserData.instance.refreshHUD();
      }

      List<Farm.MsgExchangeConst> exchangeList = UserData.instance.exchangeConstList.ExchangeConst;
      // When skipping, any pending fish sprite is cancelled, the pet goes straight to its looping
      // idle, and the catch dialog opens at once.
      if (skipAnim)
      {
        if (IsInvoking("EnableFishBone"))
          CancelInvoke("EnableFishBone");
        dogAnim.skeleton.SetToSetupPose();
        dogAnim.state.SetAnimation(0, "act_idle", true);
        OnFinishPickUp();
      }
      else
      {
        // Destination 605 plays act_play3 and shows the fish after 2 seconds. Destinations 606 and
        // 608 play act_play4 and show it after 4.02 seconds. For any other destination no
        // animation starts, so OnFinishPickUp is not reached from here.
        foreach (Farm.MsgExchangeConst exchange in exchangeList)
        {
          if (exchange.Id == responseFishing.IdExchange)
          {
            foreach (Farm.MsgItem dest in exchange.ItemsDest)
            {
              if (dest.Category == (int)Farm.ItemCategory.PET_TOOL)
              {
                if (dest.Type == 605)
                {
                  ResourceManager.getSprite("fish_bone_1", ref fishBoneSpr, true);
                  dogAnim.skeleton.SetToSetupPose();
                  dogAnim.state.SetAnimation(0, "act_play3", false, OnFinishPickUp);
                  if (IsInvoking("EnableFishBone"))
                    CancelInvoke("EnableFishBone");
                  Invoke("EnableFishBone", 2f);
                }
                else if (dest.Type == 606 || dest.Type == 608)
                {
                  ResourceManager.getSprite("fish_bone_2", ref fishBoneSpr, true);
                  dogAnim.skeleton.SetToSetupPose();
                  dogAnim.state.SetAnimation(0, "act_play4", false, OnFinishPickUp);
                  if (IsInvoking("EnableFishBone"))
                    CancelInvoke("EnableFishBone");
                  Invoke("EnableFishBone", 4.02f);
                }
              }
            }
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Makes the caught fish follow the "fish0" bone without copying its rotation.
  /// </summary>
  void EnableFishBone()
  {
    fishBoneObj.SetActive(true);
    boneFish.boneName = "fish0";
    boneFish.followBoneRotation = false;
    boneFish.enabled = true;
  }

  /// <summary>
  /// Hides both the bait and the fish and detaches their followers. It runs when the catch dialog
  /// closes.
  /// </summary>
  void DisableFishBone()
  {
    baitBoneObj.SetActive(false);
    fishBoneObj.SetActive(false);
    boneFish.enabled = false;
    boneBait.enabled = false;
  }

  public void OnClickBucket()
  {
    Debug.Log("OnClickBucket");
  }

  public void OpenFishHint()
  {
    InteractiveDialogHandler.instance.ShowFishHint(true);
  }

  /// <summary>
  /// Takes the last destination item of the matching exchange to choose the album art and the name
  /// for the catch dialog. Destination 605 uses album_1, and 606 or 608 use album_2. The stored
  /// response is cleared even when the result was not SUCCESS.
  /// </summary>
  void OnFinishPickUp()
  {
    if (responseFishing != null)
    {
      if (responseFishing.Result == Farm.ResponseCode.SUCCESS)
      {
        List<Farm.MsgExchangeConst> exchangeList = UserData.instance.exchangeConstList.ExchangeConst;
        Farm.MsgItem destItem = null;
        foreach (Farm.MsgExchangeConst exchange in exchangeList)
        {
          if (exchange.Id == responseFishing.IdExchange)
          {
            foreach (Farm.MsgItem dest in exchange.ItemsDest)
            {
              destItem = dest;
            }
            break;
          }
        }

        string albumName = "album_1";
        if (destItem.Type == 605)
          albumName = "album_1";
        else if (destItem.Type == 606 || destItem.Type == 608)
          albumName = "album_2";

        InteractiveDialogHandler.ShowFishCaught(albumName, responseFishing.FishWeight, ResourceManager.getName(destItem, Languages.Lang.NONE), OnCloseFishDialogCallback);
      }
      responseFishing = null;
    }
  }

  /// <summary>
  /// Clears the fishing props and starts the count-up of the weight label in Update.
  /// </summary>
  void OnCloseFishDialogCallback()
  {
    DisableFishBone();
    needUpdateTotalFishWeight = true;
  }

  /// <summary>
  /// Shows how many rods are available. Each one refills after TotalFishingTime / FishDaily
  /// seconds, capped at FishDaily. For example, 86400 seconds over 4 rods gives 21600 per rod, so
  /// 50000 seconds elapsed shows "2/4".
  /// </summary>
  public void UpdateHudNumbers()
  {
    if (PetRoomController.s_currentRoomType == (int)Farm.PetType.PENGUIN)
    {
      Farm.MsgPet pet = PetController.instance.GetMsgPet(PetRoomController.s_currentRoomType, UserData.s_isInFriendGarden);
      if (pet != null)
      {
        Farm.MsgPetConst petPetConst = UserData.instance.GetConstPet(pet.Type, pet.Id);
        Farm.MsgPetLevelSkill petLevelSkill = UserData.instance.getPetLevelSkill(pet.Type, pet.Id, pet.Level);
        int elapsed = UserData.getServerTime() - pet.LastFishing;
        int interval = petPetConst.TotalFishingTime / petLevelSkill.FishDaily;
        int rods = Mathf.FloorToInt(elapsed / interval);
        int maxRods = petLevelSkill.FishDaily;
        if (rods > maxRods)
          rods = maxRods;
        rodsNumberText.text = rods + "/" + maxRods;
      }
      else
      {
        rodsNumberText.text = string.Empty;
      }
    }
  }

  /// <summary>
  /// Sets the label and shows one fish icon per full 20 kg. For example, 45 kg shows 2 and 130 kg
  /// shows 6.
  /// </summary>
  public void SetTotalWeight(long num)
  {
    totalFishWeight.text = num + " kg";
    if (num == 0)
      ShowFishInBucket(0);
    else
      ShowFishInBucket(Mathf.FloorToInt(num / 20));
  }

  /// <summary>
  /// Clamps to 0–6 and activates only the first count objects in fishInBucket.
  /// </summary>
  void ShowFishInBucket(int count)
  {
    if (count < 0) count = 0;
    if (count > 6) count = 6;

    for (int i = 0; i < fishInBucket.Length; i++)
    {
      fishInBucket[i].SetActive(i <= count - 1);
    }
  }

  /// <summary>
  /// Advances the lerp by 0.1 each frame, so the label reaches toWeight in about eleven frames. For
  /// example, 100 to 150 shows 100, 105, 110 and so on up to 150. Mathf.Lerp clamps t at 1.
  /// </summary>
  void UpdateTotalWeight()
  {
    long weight = (long)Mathf.Lerp(fromWeight, toWeight, timeLerp);
    timeLerp += 0.1f;
    SetTotalWeight(weight);
    if (weight >= toWeight)
      needUpdateTotalFishWeight = false;
  }

  /// <summary>
  /// The order of these values matters: Show indexes path with the room's value minus one.
  /// </summary>
  public enum RoomName
  {
    None,
    CostumeRoom,
    BathRoom,
    DinningRoom,
    PlayRoom,
    CatRoom,
    PenguinRoom,
    FishingRoom
  }

  /// <summary>
  /// Kind of tile the current menu offers. OnDropItemOnDog branches on it.
  /// </summary>
  public enum ItemType
  {
    None,
    Food,
    Toy,
    BathTool,
    Bait 
  }

  /// <summary>
  /// Pool keys. Tiles are named with these values so AddCostumeItem and AddCommonItem can find them
  /// in onTrashItems.
  /// </summary>
  public enum ObjectName
  {
    CommonItem,
    CostumeItem
  }

  /// <summary>
  /// Assigned in Start.
  /// </summary>
  public static DogPlayHouseHandler instance;
  /// <summary>
  /// Static lock flag written by LockControl.
  /// </summary>
  public static bool isLockItem = false;

  public GameObject mainContainer;
  public GameObject menuContainer;

  public GameObject selectedDog;
  public GameObject commonItemPrefab;
  public GameObject costumeItemPrefab;
  public GameObject cursorItem;
  public GameObject trashContainer;

  /// <summary>
  /// Pool of hidden tiles parented to trashContainer, waiting for reuse.
  /// </summary>
  private List<GameObject> onTrashItems;
  private List<GameObject> onMenuItems;
  private SkeletonAnimation dogAnim;

  /// <summary>
  /// Shared selection state: the menu's item kind, the dropped item's id (-1 for none), and the
  /// currency to pay with.
  /// </summary>
  public static ItemType currentItemType = ItemType.None;
  public static int currentItemID = -1;
  public static Farm.MoneyType currentMoneyType = Farm.MoneyType.FREE;
  /// <summary>
  /// Idle animation names for pet type 0. IDLE_ANIM_CATS below serves every other type.
  /// </summary>
  private readonly string[] IDLE_ANIM = new string[] { "act_idle", "act_idle2", "act_idle3" };
  private readonly string[] IDLE_ANIM_CATS = new string[] { "act_idle", "act_idle2", "act_idle3", "act_idle4" };
  private const string MENU_CONTAINER = "MenuContainer";
  private const string TRASH_CONTAINER = "TrashContainer";

  private int _petType;
  private int _petID;


  public SkeletonAnimation bathAnim;
  public DogStateInfo progressBar;
  public GameObject hintFishing;
  public DogStateInfo2 resetBar;
  public Image smallIcon;
  public DogPointDropAnim dropAnims;
  public GameObject dogBowl;
  public TweenPosition boneTween;
  public GameObject dogBowlGlow;
  public SkeletonAnimation dogExpAnim;
  public GameObject[] path;
  public GameObject bathNeedBubble;
  public Image bathNeedItem;
  /// <summary>
  /// Order in which Update sets the visibility of the bath tiles, one tool per tidiness band.
  /// </summary>
  private int[] bathToolOrder = { 101, 102, 103, 104};
  private List<GameObject> bathTools;
  private List<GameObject> playTools;
  /// <summary>
  /// Room shown right now, or None after Hide. Several methods branch on it.
  /// </summary>
  public static RoomName s_currentRoom;


  /// <summary>
  /// Responses whose animations are still running. Their OnFinish handlers or SynchDataSkip grant
  /// the rewards and set them to null.
  /// </summary>
  Farm.ResponsePetFeed _responseFeedDog;
  Farm.ResponsePetTakeBath _responseTakeBath;
  Farm.ResponsePetPlay _responsePlay;
  /// <summary>
  /// Reward amounts added up by the UpdateValue methods and shown as batched icons once Update sees
  /// a quiet second.
  /// </summary>
  private int _itemExp;
  private int _itemExpDog;
  private int _itemHeart;
  private int _timeCollect;
  public UnityEngine.UI.Button cheatDogLevelBtn;
  public GameObject btnBuyWearItemDiamond;
  public Text txtPriceWearItemDiamond;
  public GameObject btnBuyWearItemGold;
  public Text txtPriceWearItemGold;
  public GameObject tutorialbtn;
  public TweenPosition tptutorialbtn;
  public SkeletonAnimation animHand;
  public SkeletonAnimation animArrow;
  public GameObject triggerZone;

  [Header("Ref Wear popup info")]
  public PopupWearInfo popupWearInfo;

  public GameObject fishBucketObj;
  public GameObject[] fishInBucket;
  public GameObject fishBoneObj;
  public GameObject baitBoneObj;
  public SpriteRenderer fishBoneSpr;
  public BoneFollower boneFish;
  public SpriteRenderer baitBoneSpr;
  public BoneFollower boneBait;
  /// <summary>
  /// Hidden in the inspector. Set by OnExchangeItemHandler, and cleared by OnFinishPickUp or a
  /// successful skip.
  /// </summary>
  [HideInInspector]
  public Farm.ResponsePlayFishing responseFishing;
  public Text totalFishWeight;
  public Text rodsNumberText;
  /// <summary>
  /// Count-up state for the bucket weight label: start value, target value, and progress from 0 to
  /// 1.
  /// </summary>
  long fromWeight, toWeight;
  bool needUpdateTotalFishWeight;
  float timeLerp;
}
