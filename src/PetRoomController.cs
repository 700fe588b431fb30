/*
 * Runs the pet room screen for three room types: 0 for dog, 1 for cat and 2 for penguin.
 * ShowPetRoom opens the screen, and ShowMainRoom picks the room, background and feed icon.
 * OnSelectPet then loads the pet's data, chooses which action buttons to show and fills the bath,
 * play and feed gauges. The action handlers check the static lock flags and call EnterSubRoom,
 * which passes control to playHouseHandler. OnClickBackBtn returns to the main room by calling
 * ShowMainRoom and then OnSelectPet, and CloseDogfeed puts the main interface back. State is
 * shared through statics such as instance, s_currentRoomType, the lock flags, isInSubRoom and
 * spriteBGNames.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PetRoomController : MonoBehaviour
{
	public const string BG_PET_SPRITE_NAME = "bg_garden1";
	public const string BG_PENGUIN_SPRITE_NAME = "bg7_day";
	
	/// <summary>
	/// Set in Awake, so other scripts can reach it only after this component has woken.
	/// </summary>
	public static PetRoomController instance;

	/// <summary>
	/// Current room or sub-room; the None, CatRoom and PenguinRoom values mark the main rooms and
	/// decide which buttons OnSelectPet shows.
	/// </summary>
	DogPlayHouseHandler.RoomName roomName;

	public GameObject content;
	public Image BG;

	public GameObject hud;
	public GameObject btnHome;
	
	public GameObject objThePool;

	public GameObject mainRoom;
	public DogMainRoomControl mainRoomControl;

	public GameObject oBtnCostume;
	public GameObject oBtnBath;

	public GameObject oBtnFeed;
	public GameObject oBtnPlay;
	public GameObject oBtnGame;
	public GameObject oBtnFishing;
	public GameObject oBtnFishStore;

	public Image imgBtnFeed;

	public DogStateInfo btnBath;
	public DogStateInfo btnFeed;
	public DogStateInfo btnPlay;

	/// <summary>
	/// Background animations, one per sub-room; element i belongs to the RoomName whose integer
	/// value is i + 1.
	/// </summary>
	public GameObject[] animBehind;
	
	/// <summary>
	/// Server data for the selected pet, read by the gauges and by the bath and play hunger checks.
	/// </summary>
	Farm.MsgPet CurpetInfo;
	private int curId;
	private int curType;
	
	public GameObject hintExp;
	public Text txtExp;

	private GameObject selectedDog;

	public DogPlayHouseHandler playHouseHandler;
	public DogfeedPethintManager petHintManager;

	/// <summary>
	/// Last room type passed to ShowMainRoom (0, 1 or 2); OnClickBackBtn uses it to rebuild the
	/// same room.
	/// </summary>
	public static int s_currentRoomType;
	
	/// <summary>
	/// While true, the PRESS handlers do nothing unless the matching s_forceUnlock flag below is
	/// set; skin, challenge and fishing have no override.
	/// </summary>
	public static bool s_lockAllBtns;
	public static bool s_forceUnlockBackBtn;
	public static bool s_forceUnlockFeedBtn;
	public static bool s_forceUnlockPlayBtn;
	public static bool s_forceUnlockBathBtn;

	/// <summary>
	/// True between EnterSubRoom and ExitSubRoom.
	/// </summary>
	public static bool isInSubRoom;

	[HideInInspector]
	public static string[] spriteBGNames = null;

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		// Indexed by (int)RoomName: values 0 to 5 get the garden background and 6 and 7 get the
		// penguin one, so a value of 8 or more throws IndexOutOfRangeException.
		spriteBGNames = new string[8];
		spriteBGNames[0] = BG_PET_SPRITE_NAME;
		spriteBGNames[1] = BG_PET_SPRITE_NAME;
		spriteBGNames[2] = BG_PET_SPRITE_NAME;
		spriteBGNames[3] = BG_PET_SPRITE_NAME;
		spriteBGNames[4] = BG_PET_SPRITE_NAME;
		spriteBGNames[5] = BG_PET_SPRITE_NAME;
		spriteBGNames[6] = BG_PENGUIN_SPRITE_NAME;
		spriteBGNames[7] = BG_PENGUIN_SPRITE_NAME;
	}

	public static string GetRoomBGSprName(DogPlayHouseHandler.RoomName room)
	{
		return spriteBGNames[(int)room];
	}
	
	public int getCurPetID()
	{
		return curId;
	}

	public int getCurPetType()
	{
		return curType;
	}
	
	void Update()
	{
		
		// Refreshes the HUD numbers every frame, but only while the pet screen is open.
		if (content.activeSelf)
		{
			playHouseHandler.UpdateHudNumbers();
		}
	}
	
	/// <summary>
	/// Resets the screen to the main room of the given type: it sets roomName and the feed icon,
	/// hides every sub-room animation and the hud, and leaves any sub-room. Any rType other than 1
	/// or 2 is treated as the dog room (RoomName.None).
	/// </summary>
	private void ShowMainRoom(int rType)
	{
		if (rType == 2) //penguin
		{
			roomName = DogPlayHouseHandler.RoomName.PenguinRoom;
			ResourceManager.getSprite("penguin_bowl", ref imgBtnFeed);
			// Only the penguin room sets a total weight, taken from an item count in UserData.
			playHouseHandler.SetTotalWeight(UserData.instance.getItemCount(17, 607));
		}
		else if (rType == 1) //cat
		{
			roomName = DogPlayHouseHandler.RoomName.CatRoom;
			ResourceManager.getSprite("farm_hud_ipad2_26", ref imgBtnFeed);
		}
		else
		{
			roomName = DogPlayHouseHandler.RoomName.None;
			ResourceManager.getSprite("farm_hud_ipad2_26", ref imgBtnFeed);
		}
		if (UserData.sUseGoogleAnalysis)
			UserData.instance.googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("PetRoom_" + roomName.ToString()));
		
		// Stored before the background is loaded so that EnterSubRoom and showHint later see the
		// same type.
		s_currentRoomType = rType;
		
		ResourceManager.getSprite(GetRoomBGSprName(roomName), ref BG);
		
		for (int i = 0; i < animBehind.Length; i++)
		{
			ShowMenuObjs(animBehind[i], false);
		}
		
		ShowMenuObjs(hud, false);
		
		// Hides playHouseHandler and the pool and clears isInSubRoom, so the main room never shows
		// over a sub-room.
		ExitSubRoom();
		
		ShowMenuObjs(mainRoom, true);
		
		ShowMenuObjs(btnHome, false);
		Global.interfaceHandler.visibleButtonDogFeed(true);
		
		// The room-specific display is drawn by mainRoomControl; this class only switches objects
		// on and off.
		mainRoomControl.Show(rType);
		
		Global.hudProperties.Reload(true);
		Global.hudProperties.Reload(false, true);
	}
	
	/// <summary>
	/// Entry point for opening the screen; ShowMainRoom must run before OnSelectPet so that
	/// roomName already matches the room when the buttons are chosen.
	/// </summary>
	public void ShowPetRoom(int rType)
	{
		content.SetActive(true);
		
		Global.hudProperties.comboIcon.SetActive(false);
		
		CameraManager.ShowBackLayerCamera(false);
		
		ShowMainRoom(rType);
		
		// A dog comes from the user's active pet, while other species come from PetController and
		// depend on whether a friend's garden is shown. If no pet is found, nothing is selected
		// and the hud stays hidden.
		if (rType == 0) // Dog
		{
			Farm.MsgPet pet = UserData.instance.GetActivePet(ConstantData.SPECIES_DOG, false);
			if (pet != null)
				OnSelectPet(pet.Type, pet.Id);
		}
		else
		{
			Farm.MsgPet pet = PetController.instance.GetMsgPet(rType, UserData.s_isInFriendGarden);
			if (pet != null)
				OnSelectPet(pet.Type, pet.Id);
			// The happy-exp widget is hidden for cats and penguins only.
			Global.hudProperties.goHappyExp.SetActive(false);
		}

		Global.popupList.AddPopup(PopupList.indexDogFeed);
	}
	
	/// <summary>
	/// Switches into a friend's garden when the visiting user owns a pet of that garden's species.
	/// Otherwise it shows a notice, which is a short toast for the stranger ID and an OK dialog for
	/// anyone else, and sets currentFriendGameID back to lastFriendGameID. If that turns out to be
	/// the user's own ID, friend mode is cleared.
	/// </summary>
	public void VisitFriend(Farm.ResponseFriendVisit response)
	{
		switch (response.Garden.GardenId)
		{
			case BGObjectsHandler.GDN_DOG:
				// In the dog case s_currentGarden is set only after the friend view is built,
				// while the cat and penguin cases set it first.
				if (UserData.instance.IsUserHaveAPet(ConstantData.SPECIES_DOG, true))
				{
					UserData.s_isInFriendGarden = true;
					
					Global.hudProperties.Reload(true);
					Global.friendHudProperties.Reload(response);
					
					ShowMenuObjs(hud, false);
					
					mainRoomControl.ShowFriend(ConstantData.SPECIES_DOG);
					
					BGObjectsHandler.s_currentGarden = BGObjectsHandler.GDN_DOG;
				}
				else
				{
					// With no dog, the message still depends on the garden being left: coming from
					// the cat garden shows the no-cat text.
					if (BGObjectsHandler.s_currentGarden == BGObjectsHandler.GDN_CAT)
					{
						if (UserData.instance.currentFriendGameID == UserData.sCurrentStrangerID)
							NotifyController.printID("cant_find_stranger");
						else
							InteractiveDialogHandler.ShowOkDialog(ResourceManager.getText("notice", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("dogfeed_no_Cat", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("ok", Languages.Package.INGAME, Languages.Lang.NONE), null, null);
					}
					else
					{
						if (UserData.instance.currentFriendGameID == UserData.sCurrentStrangerID)
							NotifyController.printID("cant_find_stranger");
						else
							InteractiveDialogHandler.ShowOkDialog(ResourceManager.getText("notice", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("dogfeed_no_Dog", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("ok", Languages.Package.INGAME, Languages.Lang.NONE), null, null);
					}
					// Any garden ID not listed leaves every state unchanged, but the shop-button
					// line after the switch still runs.
					UserData.instance.currentFriendGameID = UserData.instance.lastFriendGameID;
					if (UserData.instance.currentFriendGameID == UserData.instance.userGameID)
						UserData.s_isInFriendGarden = false;
				}
				break;
			
			case BGObjectsHandler.GDN_CAT:
				if (UserData.instance.IsUserHaveAPet(ConstantData.SPECIES_CAT, true))
				{
					BGObjectsHandler.s_currentGarden = BGObjectsHandler.GDN_CAT;
					UserData.s_isInFriendGarden = true;
					
					Global.hudProperties.Reload(true);
					Global.friendHudProperties.Reload(response);
					
					ShowMenuObjs(hud, false);
					
					mainRoomControl.ShowFriend(ConstantData.SPECIES_CAT);
				}
				else
				{
					if (UserData.instance.currentFriendGameID == UserData.sCurrentStrangerID)
						NotifyController.printID("cant_find_stranger");
					else
						InteractiveDialogHandler.ShowOkDialog(ResourceManager.getText("notice", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("dogfeed_no_Cat", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("ok", Languages.Package.INGAME, Languages.Lang.NONE), null, null);
					
					UserData.instance.currentFriendGameID = UserData.instance.lastFriendGameID;
					if (UserData.instance.currentFriendGameID == UserData.instance.userGameID)
						UserData.s_isInFriendGarden = false;
				}					
				break;
			
			case BGObjectsHandler.GDN_PENGUIN:
				if (UserData.instance.IsUserHaveAPet(ConstantData.SPECIES_PENGUIN, true))
				{
					BGObjectsHandler.s_currentGarden = BGObjectsHandler.GDN_PENGUIN;
					UserData.s_isInFriendGarden = true;
					
					Global.hudProperties.Reload(true);
					Global.friendHudProperties.Reload(response);
					
					ShowMenuObjs(hud, false);
					mainRoomControl.ShowFriend(ConstantData.SPECIES_PENGUIN);
				}
				else
				{
					if (UserData.instance.currentFriendGameID == UserData.sCurrentStrangerID)
						NotifyController.printID("cant_find_stranger");
					else
						InteractiveDialogHandler.ShowOkDialog(ResourceManager.getText("notice", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("dogfeed_no_Penguin", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("ok", Languages.Package.INGAME, Languages.Lang.NONE), null, null);
					
					UserData.instance.currentFriendGameID = UserData.instance.lastFriendGameID;
					if (UserData.instance.currentFriendGameID == UserData.instance.userGameID)
						UserData.s_isInFriendGarden = false;
				}
				break;
		}

		// No shop button in a friend's garden
		Global.interfaceHandler.BtnShop.SetActive(!UserData.s_isInFriendGarden);
	}
	
	/// <summary>
	/// Undoes ShowPetRoom: it restores the back-layer camera, combo icon and shop button, closes
	/// the content and removes the popup entry.
	/// </summary>
	public void CloseDogfeed()
	{
		// Re-position the shop button
		RectTransform rtBtnShop = Global.interfaceHandler.BtnShop.GetComponent<RectTransform>();
		// Anchors the shop button at the bottom-right corner and offsets it 127 units left and 366
		// up from that corner.
		rtBtnShop.anchorMin = new Vector2(1f, 0f);
		rtBtnShop.anchorMax = new Vector2(1f, 0f);
		rtBtnShop.anchoredPosition = new Vector2(-127, 366);
		
		CameraManager.ShowBackLayerCamera(true);
		
		content.SetActive(false);
		
		Global.hudProperties.comboIcon.SetActive(true);
		
		Global.interfaceHandler.changeImageShop(true);
		
		Global.interfaceHandler.BtnShop.SetActive(true);
		
		ReleaseResource();
		
		Global.popupList.RemovePopup(PopupList.indexDogFeed);
		
		if (UserData.sUseGoogleAnalysis)
			UserData.instance.googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("MainInterface"));
	}

	public void CollectedCatExp()
	{
		UserData.instance.send_CollectedExp(ConstantData.SPECIES_CAT);		
	}

	public void CollectedDogExp()
	{
		UserData.instance.send_CollectedExp(ConstantData.SPECIES_DOG);
	}
	
	/// <summary>
	/// Stores the type and ID before looking up the data, so even when the lookup fails, curType
	/// and curId keep the new values and only the hud is hidden.
	/// </summary>
	public void OnSelectPet(int _type, int _id)
	{
		removeHint();

		curType = _type;
		curId = _id;

		CurpetInfo = UserData.instance.GetInfoPet(curType, curId);

		if (CurpetInfo == null)
		{
			ShowMenuObjs(hud, false);
			return;
		}
		
		// Dog room: costume, bath, play and game. Cat room: costume only. Penguin room: fishing
		// and fish store. For any sub-room value, none of these branches runs, but the gauges
		// below are still updated.
		if (roomName == DogPlayHouseHandler.RoomName.None)
		{
			mainRoomControl.SelectPet(curType, curId);

			oBtnCostume.SetActive(true);
			oBtnBath.SetActive(true);
			
			oBtnPlay.SetActive(true);
			oBtnGame.SetActive(true);

			oBtnFishing.SetActive(false);
			oBtnFishStore.SetActive(false);

			ShowMenuObjs(hud, true);
		}
		else if (roomName == DogPlayHouseHandler.RoomName.CatRoom)
		{
			mainRoomControl.SelectPet(curType, curId);
			ShowMenuObjs(hud, true);
			oBtnCostume.SetActive(true);
			oBtnBath.SetActive(false);
			
			oBtnPlay.SetActive(false);
			oBtnGame.SetActive(false);
			
			oBtnFishing.SetActive(false);
			oBtnFishStore.SetActive(false);
		}
		else if (roomName == DogPlayHouseHandler.RoomName.PenguinRoom)
		{
			mainRoomControl.SelectPet(curType, curId);
			ShowMenuObjs(hud, true);
			oBtnCostume.SetActive(false);
			oBtnBath.SetActive(false);
			
			oBtnPlay.SetActive(false);
			oBtnGame.SetActive(false);
			
			oBtnFishing.SetActive(true);
			oBtnFishStore.SetActive(true);
		}
		// Bath reads the Tidy value and play reads the Happy value, each with a base time, a decay
		// per minute and a maximum from the species constants; feed only gets the time at which
		// the pet stops being full.
		Farm.MsgPetConst constPetInfo = UserData.instance.GetConstPet(curType, curId);
		int curServerTime = UserData.getServerTime();
        btnBath.SetValue(CurpetInfo.Tidy, CurpetInfo.SecTidyBase, constPetInfo.TidyDecreasePerMinute, constPetInfo.TidyMax);
        btnPlay.SetValue(CurpetInfo.Happy, CurpetInfo.SecHappyBase, constPetInfo.HappyDecreasePerMinute, constPetInfo.HappyMax);
		btnFeed.SetTimeValue(CurpetInfo.TimeFull);
	}

	public void SelectFriendPet(int _type, int _id)
	{
		mainRoomControl.SelectPet(_type, _id);
	}
	
	// PRESS
	public void OnClickBackBtn()
	{
		if (s_lockAllBtns && !s_forceUnlockBackBtn)
			return;

		// ShowMainRoom has to run first so that roomName is a main-room value again; without it,
		// OnSelectPet would fall through every button branch.
		ShowMainRoom(s_currentRoomType);
		
		OnSelectPet(curType, curId);
		
		DogPlayHouseHandler.instance.HideTutorialHouse();
		DogPlayHouseHandler.instance.SynchDataSkip();
		Global.popupList.RemovePopup(PopupList.indexDogHouse);
	}
	
	// PRESS
	public void EventSkin()
	{
		if (s_lockAllBtns)
			return;
		EnterSubRoom(DogPlayHouseHandler.RoomName.CostumeRoom);
	}
	
	// PRESS
	public void EventBath()
	{
		if (s_lockAllBtns && !s_forceUnlockBathBtn)
			return;
		
		float timeFull = 0;
		// Bathing is allowed only while TimeFull is later than the server time, that is, while the
		// pet is still full; otherwise a hungry toast is shown.
		if (CurpetInfo.TimeFull > UserData.getServerTimeLong())
		{
			timeFull = CurpetInfo.TimeFull - UserData.getServerTimeLong();
			EnterSubRoom(DogPlayHouseHandler.RoomName.BathRoom);
		}
		else
		{
			NotifyController.printID("notification_dog_hungry");
			timeFull = 0.0f;
		}
	}
	
	// PRESS
	public void EventFeed()
	{
		if (s_lockAllBtns && !s_forceUnlockFeedBtn)
			return;
		
		EnterSubRoom(DogPlayHouseHandler.RoomName.DinningRoom);
	}
	
	// PRESS
	public void EventPlay()
	{
		if (s_lockAllBtns && !s_forceUnlockPlayBtn)
			return;
		
		// Same fullness check as EventBath, this time before entering the play room.
		float timeFull = 0;
		if (CurpetInfo.TimeFull > UserData.getServerTimeLong())
		{
			timeFull = CurpetInfo.TimeFull - UserData.getServerTimeLong();
			EnterSubRoom(DogPlayHouseHandler.RoomName.PlayRoom);
		}
		else
		{
			NotifyController.printID("notification_dog_hungry");
			timeFull = 0.0f;
		}
	}
	
	// PRESS
	public void EventChallenge()
	{
		if (s_lockAllBtns)
			return;
		NotifyController.printID("challenge_dog");
	}

	public void EventFishStore()
	{
		OrderManager.instance.Show(OrderManager.Mode.Fish);
	}
	
	public void EventFishing()
	{
		if (s_lockAllBtns)
			return;
		
		float timeFull = 0;
		timeFull = CurpetInfo.TimeFull - UserData.getServerTimeLong();
		EnterSubRoom(DogPlayHouseHandler.RoomName.FishingRoom);
	}
	
	/// <summary>
	/// Opens a sub-room over the main room: it sets roomName, shows the pool only in the bath room,
	/// swaps the background, shows the matching behind animation, hides the main room and starts
	/// playHouseHandler with the current pet.
	/// </summary>
	public void EnterSubRoom(DogPlayHouseHandler.RoomName name)
	{
		if (UserData.sUseGoogleAnalysis)
			UserData.instance.googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("PetSubRoom_" + name.ToString()));
		
		roomName = name;

		objThePool.SetActive(roomName == DogPlayHouseHandler.RoomName.BathRoom);

		// Only the dog room changes background per sub-room; cat and penguin keep their room
		// background whatever sub-room is opened.
		if (s_currentRoomType == 0)
			ResourceManager.getSprite(GetRoomBGSprName(roomName), ref BG);
		else if (s_currentRoomType == 2)
			ResourceManager.getSprite(GetRoomBGSprName(DogPlayHouseHandler.RoomName.PenguinRoom), ref BG);
		else if (s_currentRoomType == 1)
			ResourceManager.getSprite(GetRoomBGSprName(DogPlayHouseHandler.RoomName.CatRoom), ref BG);

		for (int i = 0; i < animBehind.Length; i++)
		{
			// Shows only animBehind[(int)roomName - 1]. For example, a room value of 3 shows
			// element 2, and a value of 0 shows none.
			ShowMenuObjs(animBehind[i], i == (int)roomName - 1);
		}
		
		ShowMenuObjs(mainRoom, false);
		
		ShowMenuObjs(btnHome, true);
		Global.interfaceHandler.visibleButtonDogFeed(false);
		playHouseHandler.Show(curType, curId, name);
		
		isInSubRoom = true;
		Global.popupList.AddPopup(PopupList.indexDogHouse);
	}
	
	public void ExitSubRoom()
	{
		isInSubRoom = false;
		objThePool.SetActive(false);
		playHouseHandler.Hide();
	}
	
	/// <summary>
	/// Builds and places the experience hint: first the exp still needed, then at most one line
	/// about the first later level that gains something.
	/// </summary>
	public void showHint(Vector3 _pos)
	{
		if (!UserData.s_isInFriendGarden)
		{
			Farm.MsgPet pet = UserData.instance.GetInfoPet(s_currentRoomType, curId);
			Farm.MsgPetConst constPetInfo = UserData.instance.GetConstPet(s_currentRoomType, curId);
			// The level constants are looked up only when the pet exists, and nothing is shown
			// unless all three lookups succeed.
			Farm.MsgPetLevelConst levelPet = pet != null ? UserData.instance.GetLevelConstPet(s_currentRoomType, pet.Level) : null;

			string info;
			if (pet != null && levelPet != null && constPetInfo != null)
			{
				// Exp still needed for the next level, for example 1200 - 950 = 250, which is
				// shown with thousands separators.
				int conGia = (int)(levelPet.ExpNextLevel - pet.Exp);

				info = ResourceManager.getTextWithPara("hintExpDog", Utils.convertNumberToStringWithCommas(conGia), Languages.Package.INGAME);
				
				Farm.MsgPetLevelSkill _curLevelSkillInfo = UserData.instance.getPetLevelSkill(curType, curId, pet.Level);
				// Scans from the next level up to, but not including, getMaxPetLevel. Each level
				// is compared with the current level (not with the previous one), and the first
				// gain found ends the loop.
				for (int i = pet.Level + 1; i < UserData.instance.getMaxPetLevel(); i++)
				{
					Farm.MsgPetLevelSkill _nextLevelSkillInfo = UserData.instance.getPetLevelSkill(curType, curId, i);
					if (_curLevelSkillInfo != null && _nextLevelSkillInfo != null)
					{
						// The order of these checks sets the priority: friend sniff skills first,
						// then stranger sniff skills, then a bite-rate rise.
						if (_nextLevelSkillInfo.SniffFriendHasDropGold && !_curLevelSkillInfo.SniffFriendHasDropGold)
						{
							info += "\n" + ResourceManager.getTextWithPara("hintExpDogNewSkill", i.ToString(), Languages.Package.INGAME);
							info += "\n<color=#00FF00>" + ResourceManager.getText("Skill_1", Languages.Package.INGAME, Languages.Lang.NONE) + "</color>";
							break;
						}
						else if (_nextLevelSkillInfo.SniffFriendHasBug && !_curLevelSkillInfo.SniffFriendHasBug)
						{
							info += "\n" + ResourceManager.getTextWithPara("hintExpDogNewSkill", i.ToString(), Languages.Package.INGAME);
							info += "\n<color=#00FF00>" + ResourceManager.getText("Skill_2", Languages.Package.INGAME, Languages.Lang.NONE) + "</color>";
							break;
						}
						else if (_nextLevelSkillInfo.SniffFriendHasWorm && !_curLevelSkillInfo.SniffFriendHasWorm)
						{
							info += "\n" + ResourceManager.getTextWithPara("hintExpDogNewSkill", i.ToString(), Languages.Package.INGAME);
							info += "\n<color=#00FF00>" + ResourceManager.getText("Skill_3", Languages.Package.INGAME, Languages.Lang.NONE) + "</color>";
							break;
						}
						else if (_nextLevelSkillInfo.SniffFriendHasHungryPet && !_curLevelSkillInfo.SniffFriendHasHungryPet)
						{
							info += "\n" + ResourceManager.getTextWithPara("hintExpDogNewSkill", i.ToString(), Languages.Package.INGAME);
							info += "\n<color=#00FF00>" + ResourceManager.getText("Skill_11", Languages.Package.INGAME, Languages.Lang.NONE) + "</color>";
							break;
						}
						else if (_nextLevelSkillInfo.SniffStrangerHasDropGold && !_curLevelSkillInfo.SniffStrangerHasDropGold)
						{
							info += "\n" + ResourceManager.getTextWithPara("hintExpDogNewSkill", i.ToString(), Languages.Package.INGAME);
							info += "\n<color=#00FF00>" + ResourceManager.getText("Skill_6", Languages.Package.INGAME, Languages.Lang.NONE) + "</color>";
							break;
						}
						else if (_nextLevelSkillInfo.SniffStrangerHasBug && !_curLevelSkillInfo.SniffStrangerHasBug)
						{
							info += "\n" + ResourceManager.getTextWithPara("hintExpDogNewSkill", i.ToString(), Languages.Package.INGAME);
							info += "\n<color=#00FF00>" + ResourceManager.getText("Skill_7", Languages.Package.INGAME, Languages.Lang.NONE) + "</color>";
							break;
						}
						else if (_nextLevelSkillInfo.SniffStrangerHasWorm && !_curLevelSkillInfo.SniffStrangerHasWorm)
						{
							info += "\n" + ResourceManager.getTextWithPara("hintExpDogNewSkill", i.ToString(), Languages.Package.INGAME);
							info += "\n<color=#00FF00>" + ResourceManager.getText("Skill_8", Languages.Package.INGAME, Languages.Lang.NONE) + "</color>";
							break;
						}
						else if (_nextLevelSkillInfo.SniffStrangerHasHungryPet && !_curLevelSkillInfo.SniffStrangerHasHungryPet)
						{
							info += "\n" + ResourceManager.getTextWithPara("hintExpDogNewSkill", i.ToString(), Languages.Package.INGAME);
							info += "\n<color=#00FF00>" + ResourceManager.getText("Skill_12", Languages.Package.INGAME, Languages.Lang.NONE) + "</color>";
							break;
						}
						else if (_nextLevelSkillInfo.BiteRateBasispoint > _curLevelSkillInfo.BiteRateBasispoint)
						{
							int offset = constPetInfo.ProtectRateBasispoint;
							// The basis points plus the protect offset are divided by 100 and
							// truncated to a whole percent. For example, (500 + 1250) / 100 = 17,
							// and with a next value of 1400 the result is 19.
							int curRareRate = (offset + _curLevelSkillInfo.BiteRateBasispoint) / 100;
							int nextRareRate = (offset + _nextLevelSkillInfo.BiteRateBasispoint) / 100;
							info += "\n" + ResourceManager.getTextWithParas("hintExpDogUpRare", Languages.Package.INGAME, i.ToString(), curRareRate.ToString(), nextRareRate.ToString());
							break;
						}
					}
				}

				txtExp.text = info;
				ShowMenuObjs(hintExp, true);

				// Moves the hint to the given world position, keeping its own z, before adjusting
				// it in local space.
				hintExp.transform.position = new Vector3(_pos.x, _pos.y, hintExp.transform.position.z);
				//fix pos of hint
				float _y = hintExp.transform.localPosition.y;
				float _x = hintExp.transform.localPosition.x;
				// If the hint sits high (local y above 500), it moves 450 down and 300 sideways:
				// right when x is under 700, otherwise left.
				if (hintExp.transform.localPosition.y > 500)
				{
					_x = hintExp.transform.localPosition.x < 700 ? (hintExp.transform.localPosition.x + 300) : (hintExp.transform.localPosition.x - 300);
					_y = hintExp.transform.localPosition.y - 450;
				}
				// The clamp runs before the fixed +150/+200 offset. For example, local (800, 600)
				// becomes (500, 150), then (650, 350); the final x can therefore range from -750
				// to 1050.
				_x = Mathf.Clamp (_x, -900, 900);

				hintExp.transform.localPosition = new Vector3 (_x, _y, hintExp.transform.localPosition.z);
				hintExp.transform.localPosition = new Vector3 (hintExp.transform.localPosition.x + 150, hintExp.transform.localPosition.y + 200, hintExp.transform.localPosition.z);
			}

		}
	}
	
	public void removeHint()
	{
		ShowMenuObjs(hintExp, false);
	}

	public void ShowPetHint()
	{
		// No pet hint is shown during the tutorial, while DogHouseControl is shown, or in a
		// friend's garden.
		if ( TutorialManager.IsInTutorial() || DogHouseControl.isShow )
		    return;
				
		if (!UserData.s_isInFriendGarden) {
			petHintManager.Show(s_currentRoomType, curId);
		}
	}
	
	/// <summary>
	/// Null objects are ignored, and SetActive is called only when the state actually changes.
	/// </summary>
	private void ShowMenuObjs(GameObject Obj, bool active)
	{
		if (Obj != null && Obj.activeSelf != active)
		{
			Obj.SetActive(active);
		}
	}
	
	/// <summary>
	/// Applies ShowMenuObjs with the same value to every object passed in.
	/// </summary>
	private void HideMutilMenuObj(bool value, params GameObject[] obj)
	{
		for (int i = 0; i < obj.Length; i++)
		{
			ShowMenuObjs(obj[i], value);
		}
	}

	private string getnamebackGround(int id)
	{
		string noSkyNightKite1 = BG_PET_SPRITE_NAME;
		return noSkyNightKite1;
	}
	
	public void ReleaseResource()
	{
	}



}
