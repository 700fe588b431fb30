/*
 * Runs the bird garden screen, which shows the player's birds, the eggs in the nest and the
 * garden's popups and hints. Start reads a saved flag from PlayerPrefs and copies the children of
 * four position containers into arrays. Update runs every frame: it shows the welcome popup once
 * the unlock level is reached, sizes the background on the first frame and toggles the buy-bird
 * hint. ShowBirdZone passes the saved birds to their species handlers and the eggs to the nest
 * sprites, then swaps the HUD and camera layers and registers the popup; HideBirdZone undoes those
 * steps.
 */
using UnityEngine;
using Farm;
using DG.Tweening;
using UnityEngine.UI;

public class BirdsBankHandler : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other scripts can reach the scene's handler; a later Awake would overwrite
	/// it.
	/// </summary>
	public static BirdsBankHandler instance = null;

	/// <summary>
	/// PlayerPrefs key that holds 1 once the welcome popup has been shown.
	/// </summary>
	public const string DATA_OPEN_POP_UP = "DATA_OPEN_POP_UP";
	/// <summary>
	/// Copy of the saved flag, loaded in Start and set by CheckWelcomePopup, so the popup is not
	/// shown again during the session.
	/// </summary>
	public static bool isPopUpShowed;

	/// <summary>
	/// True between ShowBirdZone and HideBirdZone; Update uses it to decide whether to reload the
	/// bird bank interface.
	/// </summary>
	public bool isShow;
	public GameObject welcomePopUpContainer;
	public GameObject birdZoneContainer;

	public RectTransform treePosContainer, landPosContainer, waterPosContainer, airPosContainer;
	/// <summary>
	/// Filled in Start from the children of the matching containers, in sibling order.
	/// </summary>
	[HideInInspector]
	public RectTransform[] aTreePos, aLandPos, aWaterPos, aAirPos;

	/// <summary>
	/// Egg slots beside the nest; LoadEggs uses the first slots for nest eggs and hides the rest.
	/// </summary>
	public SpriteRenderer[] aEggOutSide;
	public GameObject numEggs;
	public TextMesh numEggsText;

	public BirdMoveHandler chickenHandlers, phoenixHandlers, swanHandlers, peacockHandlers;
	public SpriteRenderer spriteBG;

	public GameObject hintBirdGarden;
	public GameObject hintBuyBird;
	public GameObject limitLevelPopup;

	public GameObject	btnBirdShop;
	public GameObject	btnBackHome;
	public GameObject	btnMinimap;
	public GameObject	btnTakePhoto;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
        // GetInt returns 0 for a missing key, so on a first run the popup still counts as unshown.
        if (PlayerPrefs.GetInt(DATA_OPEN_POP_UP) == 0)
        {
            isPopUpShowed = false;
        }
        else
        {
            isPopUpShowed = true;
        }

        // The same counter serves as the write index for each container in turn and is reset
        // before each loop.
        int count = 0;
		// The array is sized by childCount, and foreach over a Transform visits only its direct
		// children, so every slot is filled.
		aTreePos = new RectTransform[treePosContainer.childCount];
		foreach (Transform child in treePosContainer.transform)
		{
            if (child != treePosContainer)
            {
                aTreePos[count++] = (RectTransform)child;
            }
		}

		count = 0;
		aLandPos = new RectTransform[landPosContainer.childCount];
		foreach (Transform child in landPosContainer.transform)
		{
            if (child != landPosContainer)
            {
                aLandPos[count++] = (RectTransform)child;
            }
		}

		count = 0;
		aWaterPos = new RectTransform[waterPosContainer.childCount];
		foreach (Transform child in waterPosContainer.transform)
		{
            if (child != waterPosContainer)
            {
                aWaterPos[count++] = (RectTransform)child;
            }
		}

		count = 0;
		aAirPos = new RectTransform[airPosContainer.childCount];
		foreach (Transform child in airPosContainer.transform)
		{
            if (child != airPosContainer)
            {
                aAirPos[count++] = (RectTransform)child;
            }
		}

		isShow = false;

		// Only loads the sprite here; scaling it to the screen waits for the first Update.
		ResourceManager.getSprite("bg_garden_birds", ref spriteBG, true);
	}
	/// <summary>
	/// Stays false until the first Update, so the background resize runs exactly once.
	/// </summary>
	bool initBG;
	void Update()
	{
		if (isShow)
		{
			// While the garden is open, the bird bank interface is reloaded on every frame that
			// the HUD menu button is active.
			if (Global.interfaceHandler.btnHudMenu.activeSelf) {
				Global.interfaceHandler.LoadInterfaceBirdbank();
			}
		}
		CheckWelcomePopup();
		if (!initBG) {
			initBG = true;
			// Divides by the UI root's local scale to cancel it; a scale of 0.5 gives a factor of
			// 2.
			Utils.ResizeSpriteToScreen (spriteBG, CameraManager.GetMainCamera (), 1.0f / UIManager.instance.gameObject.GetComponent<RectTransform> ().localScale.x, 1.0f / UIManager.instance.gameObject.GetComponent<RectTransform> ().localScale.y);
		}

		// The buy-bird hint shows only when the player has no birds and the nest list exists and
		// is empty; a null nest list hides it.
		if (UserData.instance.userBirds.Count == 0 && UserData.instance.userNest.Nest != null && UserData.instance.userNest.Nest.Count == 0) {
			if (!hintBuyBird.activeSelf) {
				hintBuyBird.SetActive (true);
			}
		} else {
			if (hintBuyBird.activeSelf) {
				hintBuyBird.SetActive (false);
			}
		}
	}

	public void CheckWelcomePopup()
	{
		// Tried every frame until the popup is not yet shown, the level is high enough and no
		// level-up popup is open; saving the key keeps it shown only once across sessions.
		if (!isPopUpShowed && UserData.instance.level >= UserData.instance.GetLevelUnlockBirdsBank() &&	!LevelUpControl.isShow) {
			ShowWelcomePopUp();
			isPopUpShowed = true;
			PlayerPrefs.SetInt (DATA_OPEN_POP_UP, 1); 
			PlayerPrefs.Save ();
		}
	}

	public void ShowWelcomePopUp()
	{
		welcomePopUpContainer.SetActive(true);
		// Buttons stay disabled until OnClickOkWelcome re-enables them.
		Global.interfaceHandler.SetButtonsInteract(false, InterfaceHandler.Buttons.None);
	}

	public void OnClickOkWelcome()
	{
		welcomePopUpContainer.SetActive(false);
		Global.interfaceHandler.SetButtonsInteract(true, InterfaceHandler.Buttons.None);

		UIMinimapController.instance.ShowBirdZoneFirstTime();
	}

	public void LoadBirds()
	{
		foreach (MsgBird msgBird in UserData.instance.userBirds)
		{
			if (msgBird != null) {
				// BirdId is matched against item type values; ids that match no case are skipped,
				// and several birds of one type all go to the same handler.
				switch (msgBird.BirdId) {
				case (int)Enums.IngameItemType.CHICKEN:
					chickenHandlers.LoadData (msgBird);
					break;
				case (int)Enums.IngameItemType.PEACOCK:
					peacockHandlers.LoadData (msgBird);
					break;
				case (int)Enums.IngameItemType.SWAN:
					swanHandlers.LoadData (msgBird);
					break;
				case (int)Enums.IngameItemType.PHOENIX:
					phoenixHandlers.LoadData (msgBird);
					break;
				}
			}
		}
	}

	public void LoadEggs()
	{
		int count = 0;
		// Fills slots in nest order until they run out: with 5 eggs and 3 slots, 3 sprites show
		// and the counter reads 5.
		foreach (MsgBirdEgg msgEgg in UserData.instance.userNest.Nest)
		{
			if (count < aEggOutSide.Length) {
				aEggOutSide [count].gameObject.SetActive (true);
				ResourceManager.getSprite ("egg_" + msgEgg.BirdId, ref aEggOutSide [count], true);
				count++;
			} else {
				break;
			}
		}
		// Hides slots left over from a larger nest.
		for (int i = count; i < aEggOutSide.Length; i++){
			aEggOutSide [i].gameObject.SetActive (false);
		}
		if (UserData.instance.userNest.Nest.Count > 0) {
			numEggs.SetActive (true);
			numEggsText.text = UserData.instance.userNest.Nest.Count.ToString ();
		} else
			numEggs.SetActive (false);
	}

	public void ShowBirdZone()
	{
		if (UserData.sUseGoogleAnalysis) {
			UserData.instance.googleAnalytics.LogScreen (new AppViewHitBuilder ()
				.SetScreenName ("BirdHouse"));	
		}
		// Birds and eggs are loaded before the container is activated.
		DecorManager.instance.HideBase();
		LoadBirds();
		LoadEggs();
		birdZoneContainer.SetActive(true);
		Global.interfaceHandler.LoadInterfaceBirdbank();
		isShow = true;

		// The pet house case hides the pet room, and the other case hides the back camera layer;
		// HideBirdZone restores the same objects.
		if (UserData.s_isInPetHouse) {
			PetRoomController.instance.content.SetActive (false);
			Global.hudProperties.goHappyExp.SetActive (false);
		} else {
			CameraManager.ShowBackLayerCamera (false);
			Global.hudProperties.comboIcon.SetActive (false);
		}
		// Below the unlock level the garden still opens, but with the limit popup and the currency
		// HUD hidden.
		if (UserData.instance.level < UserData.instance.GetLevelUnlockBirdsBank()) {
			limitLevelPopup.SetActive (true);
			Global.hudProperties.goExp.SetActive (false);
			Global.hudProperties.goDiamond.SetActive (false);
			Global.hudProperties.goGold.SetActive (false);
		}
		// Pairs with GohomeRequestUpdateLog in HideBirdZone.
		UserData.instance.StopRequestUpdatePotNotify();
		// Matched by RemovePopup in HideBirdZone.
		Global.popupList.AddPopup((int)PopupManager.PopupType.BIRD_ZONE);
	}

	public void HideBirdZone()
	{
		if (!UserData.s_isInPetHouse) CameraManager.ShowBackLayerCamera(true);
		birdZoneContainer.SetActive(false);
		Global.interfaceHandler.UnloadInterfaceBirdbank();
		isShow = false;

		if (UserData.s_isInPetHouse) {
			PetRoomController.instance.content.SetActive (true);
			Global.hudProperties.goHappyExp.SetActive (true);
			if (UserData.sUseGoogleAnalysis) {
				UserData.instance.googleAnalytics.LogScreen (new AppViewHitBuilder ()
					.SetScreenName ("BirdHouse"));	
			}
		} else {
			CameraManager.ShowBackLayerCamera (true);
			Global.hudProperties.comboIcon.SetActive (true);
			if (UserData.sUseGoogleAnalysis) {
				UserData.instance.googleAnalytics.LogScreen (new AppViewHitBuilder ()
					.SetScreenName ("MainInterface"));	
			}
		}
		// The HUD is restored and the minimap opened only if the limit popup is still open.
		if (limitLevelPopup.activeSelf) {
			limitLevelPopup.SetActive (false);
			Global.hudProperties.goExp.SetActive (true);
			Global.hudProperties.goDiamond.SetActive (true);
			Global.hudProperties.goGold.SetActive (true);
			Global.interfaceHandler.onClickMinimap ();
		}
		UserData.instance.GohomeRequestUpdateLog();
		DecorManager.instance.ShowBase();
		Global.popupList.RemovePopup((int)PopupManager.PopupType.BIRD_ZONE);
	}

	public void OnClickCloseLimitLevel()
	{
		HideBirdZone ();
	}

	public void OnClickBirdShop()
	{
		BirdHouseControl.instance.Show();
	}

	public void onClickMinimap()
	{
		UIMinimapController.instance.show();
	}

	public void LayEgg(MsgBird bird)
	{
		MsgBirdEgg newEgg = new MsgBirdEgg();
		newEgg.BirdId = bird.BirdId;
		// The egg is added locally so LoadEggs can redraw at once, before the nest info is
		// requested from the server.
		UserData.instance.userNest.Nest.Add(newEgg);

		LoadEggs();
		UserData.instance.Bird_GetUserBirdNestInfo();
	}

	public void OpenBirdNest()
	{
		BirdNestEggControl.instance.Show();
	}

	public void OpenBirdGardenHint()
	{
		hintBirdGarden.SetActive (true);
		Global.popupList.AddPopup ((int)PopupManager.PopupType.BIRD_GARDEN_HINT);
	}

	public void CloseBirdGardenHint()
	{
		hintBirdGarden.SetActive (false);
		Global.popupList.RemovePopup ((int)PopupManager.PopupType.BIRD_GARDEN_HINT);
	}

	public void OpenTakePhotos()
	{
		// A photo needs a valid linked social user; otherwise the connect panel opens according to
		// the account type, and any other account type does nothing.
		if (Zalo.IsZaloUserValid () || FBManager.IsFacebookUserValid ()) {
			UserData.instance.ScreenShot_getInfo ();
		} else if (UserData.instance.userAccountType == AccountType.NEW) {
			ConnectSocialPanel.instance.ChooseSNS(null, null);
		} else if (UserData.instance.userAccountType == AccountType.ZALO) {
			ConnectSocialPanel.instance.show(0,null);
		} else if (UserData.instance.userAccountType == AccountType.FACEBOOK) {
			ConnectSocialPanel.instance.show(1,null);
		}
	}

    /// <summary>
    /// hideHud and showHud toggle the same four garden buttons.
    /// </summary>
    public void hideHud() {

		btnBackHome.SetActive (false);
		btnBirdShop.SetActive (false);
		btnMinimap.SetActive (false);
		btnTakePhoto.SetActive (false);
    }

    public void showHud() {
		btnBackHome.SetActive (true);
		btnBirdShop.SetActive (true);
		btnMinimap.SetActive (true);
		btnTakePhoto.SetActive (true);
    }
}
