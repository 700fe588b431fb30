/*
 * Drives the minimap popup. show enables one here marker from listLocation for the player's
 * current place and registers popup id 11; hide undoes both. The arrow helpers move a hint sprite
 * onto stored anchors. Location buttons call onChooseLocation, which closes the nursery seed view
 * and the bird zone as needed. It then switches garden, returns home, opens a pet object or shows
 * an unlock notice through UINotifyUnlockGarden, and closes the minimap. The static instance is
 * set in Start, so earlier callers see null.
 */
using Farm.Contract;
using UnityEngine;

public class UIMinimapController : MonoBehaviour
{
    #region Members
    public const int LEVEL_UNLOCK = 4;
    public const int MAIN_HOUSE = 1;
    public const int PET_HOUSE = 2;

	public static UIMinimapController instance;
	public GameObject container;

	public SpriteRenderer arrowHint;
	/// <summary>
	/// Captured in Start so each helper resets the rotation before turning it; without the reset,
	/// two ShowArrowAtGarden3 calls would stack 90 + 90 = 180 degrees.
	/// </summary>
	Vector3 originArrowRotation;
	public TextMesh eggNum;
	public GameObject eggNoti;
	public GameObject[] listLocation;
	public RectTransform birdsNestPos;
	public RectTransform arrowGarden2Pos;
	public RectTransform arrowGarden3Pos;
	public RectTransform arrowNurseryPos;

	public bool requestGotoGarden;
	public bool isShow;
	#endregion

	#region MonoBehaviour API
	void Start ()
	{
		instance = this;
		container.SetActive (false);
		requestGotoGarden = false;
		originArrowRotation = arrowHint.transform.localEulerAngles;
	}
		
	// Update is called once per frame
	void Update ()
	{
	}
	#endregion
		

	/// <summary>
	/// Unlike the other arrow helpers, this also opens the minimap before placing the arrow on the
	/// birds nest anchor.
	/// </summary>
	public void ShowBirdZoneFirstTime ()
	{
		show ();
		arrowHint.gameObject.SetActive (true);
		arrowHint.GetComponent<RectTransform> ().anchoredPosition = birdsNestPos.anchoredPosition;
		arrowHint.transform.localEulerAngles = originArrowRotation;
	}

	public void ShowArrowAtGarden2 ()
	{
		arrowHint.gameObject.SetActive (true);
		arrowHint.GetComponent<RectTransform> ().anchoredPosition = arrowGarden2Pos.anchoredPosition;
		arrowHint.transform.localEulerAngles = originArrowRotation;
	}

	public void ShowArrowAtGarden3 ()
	{
		arrowHint.gameObject.SetActive (true);
		arrowHint.GetComponent<RectTransform> ().anchoredPosition = arrowGarden3Pos.anchoredPosition;
		arrowHint.transform.localEulerAngles = originArrowRotation;
		arrowHint.transform.Rotate (0, 0, 90);
	}

	public void ShowArrowAtNurserySeed ()
	{
		arrowHint.gameObject.SetActive (true);
		arrowHint.GetComponent<RectTransform> ().anchoredPosition = arrowNurseryPos.anchoredPosition;
		arrowHint.transform.localEulerAngles = originArrowRotation;
		arrowHint.transform.Rotate (0, 0, 90);
	}

	public void show ()
	{
		container.SetActive (true);
		Global.focus.hide ();

		// Each level is null-checked before Count is read. Three nest entries give the badge text
		// 3; with none the badge is hidden.
		if (UserData.instance.userNest != null
            && UserData.instance.userNest.Nest != null
            && UserData.instance.userNest.Nest.Count > 0)
        {
			eggNum.text = UserData.instance.userNest.Nest.Count + "";
			eggNoti.SetActive(true);
		}
		else
        {
			eggNoti.SetActive(false);
		}

		// Clears every marker so at most one is enabled below; the indices used need listLocation
		// to hold at least seven entries.
		HideAllHere ();

        // The order sets priority. The bird zone (index 4) beats the nursery seed view (6), which
        // beats the garden id. Garden 1 uses 0 or 1 and garden 2 uses 2 or 3, by s_isInPetHouse.
        // Garden 3 uses 5, and any other id leaves no marker.
        if (BirdsBankHandler.instance.isShow == true)
        {
            listLocation[4].SetActive(true);
        }
        else if (SFusionSeedManager.Instance.containerScript.IsShow () == true)
        {
            listLocation[6].SetActive(true);
        }
        else if ((UserData.instance.CurrentGardenId) == 1)
        {
            if (UserData.s_isInPetHouse == false)
            {
                listLocation[0].SetActive(true);
            } else {
                listLocation[1].SetActive(true);
            }
        } else if (UserData.instance.CurrentGardenId == 2)
        {
            if (UserData.s_isInPetHouse == false)
            {
                listLocation[2].SetActive(true);
            } else {
                listLocation[3].SetActive(true);
            }
		} else if (UserData.instance.CurrentGardenId == 3)
        {
			listLocation [5].SetActive (true);
		}
		
		isShow = true;
		Global.popupList.AddPopup (11);
	}
	
	/// <summary>
	/// Plays the close sound and drops popup id 11, then tells a still-open nursery seed view that
	/// the minimap closed.
	/// </summary>
	public void hide ()
	{
		arrowHint.gameObject.SetActive (false);
		container.SetActive (false);
		isShow = false;
		Global.sound.play_popup_close ();
		Global.popupList.RemovePopup (11);

        // Check if NurserySeed is shown, then keep it shown.
        if (SFusionSeedManager.Instance.containerScript.IsShow() == true)
        {
            SFusionSeedManager.Instance.OnBackByMinimap ();
        }
    }
	
	public void destroy ()
	{
	}

	public void HideAllHere ()
	{
		for (int i=0; i<listLocation.Length; i++) {
			listLocation [i].SetActive (false);
		}
	}

	public void OnScrollMove ()
	{
	}

	/// <summary>
	/// Location 0 with house 0 is the bird zone, and any other pair first closes the bird zone.
	/// Pairs outside locations 1 to 3 or houses MAIN_HOUSE and PET_HOUSE only close the minimap.
	/// </summary>
	public void onChooseLocation (int location, int house)
	{
        // Check if Nursery Seed is showed, then hide it.
        if (SFusionSeedManager.Instance.containerScript.IsShow () == true)
        {
            SFusionSeedManager.Instance.Hide ();
        }

		if (location == 0 && house==0) {
			// At or above the bird bank unlock level, nest info is requested unless the zone is
			// already open; below it, ShowBirdZone is called directly.
			if (UserData.instance.level >= UserData.instance.GetLevelUnlockBirdsBank()) {
                if (BirdsBankHandler.instance.isShow == false) {
                    UserData.instance.Bird_GetUserBirdNestInfo2 ();
                }
			}else{
				BirdsBankHandler.instance.ShowBirdZone ();
			}
			this.hide ();
		} else {
			if (BirdsBankHandler.instance.isShow == true) {
				BirdsBankHandler.instance.HideBirdZone ();
			}
			

			// Garden 1 has no unlock check. The main house switches garden or, when already there
			// inside the pet house, returns home.
			if (location == 1) {

				if (house ==  MAIN_HOUSE)
                {
					requestGotoGarden = true;

					if (UserData.instance.CurrentGardenId != location) {

						UserData.instance.SelectGardenLocation (location);
					} else if (UserData.s_isInPetHouse == true) {

						UserData.instance.returnHome ();
					}

				} else if (house == PET_HOUSE)
                {
					requestGotoGarden = false;

					if(UserData.instance.CurrentGardenId != location)
                    {
						UserData.instance.SelectGardenLocation (location);
					} else if (UserData.s_isInPetHouse == false) {
						// Pet index 0 is checked here; without it the TYPE_DOGHOUSE notice
						// appears.
						if (UserData.instance.IsUserHaveAPet(0, false)) {
							BGObjectsHandler.instance.onClickDogHouse();
						} else {
							UINotifyUnlockGarden.instance.show(location, 3);
						}
					}
				}
			} else if (location == 2) {
				
				if (house == MAIN_HOUSE)
                {
					
					requestGotoGarden = true;

					// For a locked garden the level gate decides. With one garden unlocked and
					// RequiredLevel 15, choosing garden 2 at level 10 shows TYPE_GARDEN, while
					// level 15 selects it.
					if (location > UserData.instance.CurrentGardenUnlocked) {
                        Farm.MsgGardenUnlockConst info = UserData.instance.GetGardenUnlockinfo(location);
						if (UserData.instance.level < info.RequiredLevel) {
                            UINotifyUnlockGarden.instance.show(location, 1);
						} else {

							UserData.instance.SelectGardenLocation (location);
						}
					} else if (UserData.instance.CurrentGardenId != location) {

						UserData.instance.SelectGardenLocation (location);
					} else if (UserData.s_isInPetHouse == true) {

						UserData.instance.returnHome ();
					}


				} else if (house == PET_HOUSE) {
					// A pet house in a locked garden shows TYPE_PETHOUSE and leaves
					// requestGotoGarden as it was.
					if (location > UserData.instance.CurrentGardenUnlocked) {
                        UINotifyUnlockGarden.instance.show(location, 2);
					} else {

						requestGotoGarden = false;
						// Pet index 1 is checked here and index 2 for garden 3. With no pet the
						// animal object opens; a Waiting pet shows TYPE_PETHOUSE_WAITING;
						// otherwise the pet house opens. Each opens only once the player is in
						// that garden and outside the pet house.
						if (UserData.instance.IsUserHaveAPet (1, false) == false) {

							if (UserData.instance.CurrentGardenId != location) {

								UserData.instance.SelectGardenLocation (location);
							} else if (UserData.s_isInPetHouse == false) {
								BGObjectsHandler.instance.onClickCat ();
							}

						} else if (PetController.instance.GetPetState (1, false) == PetController.PetState.Waiting) {
                            UINotifyUnlockGarden.instance.show(location, 4);
						} else {
							if (UserData.instance.CurrentGardenId != location) {

								UserData.instance.SelectGardenLocation (location);
							} else if (UserData.s_isInPetHouse == false) {
								BGObjectsHandler.instance.onClickCatHouse ();
							}
						}
					}
				}
			} else if (location == 3) {

				if (house == MAIN_HOUSE) {
					
					requestGotoGarden = true;

					if (location > UserData.instance.CurrentGardenUnlocked) {
                        Farm.MsgGardenUnlockConst info = UserData.instance.GetGardenUnlockinfo(location);
                        if (UserData.instance.level < info.RequiredLevel) {

                            UINotifyUnlockGarden.instance.show(location, 1);
						} else {
							UserData.instance.SelectGardenLocation (location);
						}
					} else if (UserData.instance.CurrentGardenId != location) {

						UserData.instance.SelectGardenLocation (location);
					} else if (UserData.s_isInPetHouse == true) {
						
						UserData.instance.returnHome ();
					}
					
				} else if (house == PET_HOUSE) {
					if (location > UserData.instance.CurrentGardenUnlocked) {
                        UINotifyUnlockGarden.instance.show(location, 2);
					}else {
						
						requestGotoGarden = false;
						if (UserData.instance.IsUserHaveAPet (2, false) == false) {

							if (UserData.instance.CurrentGardenId != location) {

								UserData.instance.SelectGardenLocation (location);
							} else if (UserData.s_isInPetHouse == false) {
								BGObjectsHandler.instance.onclickPenguin ();
							}
						} else if (PetController.instance.GetPetState (2, false) == PetController.PetState.Waiting) {
                            UINotifyUnlockGarden.instance.show(location, 4);
						}else {
							if (UserData.instance.CurrentGardenId != location) {

								UserData.instance.SelectGardenLocation (location);
							} else if (UserData.s_isInPetHouse == false) {
								BGObjectsHandler.instance.onClickPenguinHouse ();
							}
						}
					}
				}
			}

			// Every non-bird choice ends by closing the minimap, including those that only showed
			// a notice.
			this.hide ();
		}
	}

	/// <summary>
	/// The minimap closes while any nursery seed view is still open, then the bird zone closes, and
	/// only then is the nursery seed view shown.
	/// </summary>
	public void OnClickNurserySeedLocation ()
	{
		this.hide ();

		// Check birds nest.
		if (BirdsBankHandler.instance.isShow == true) {
			BirdsBankHandler.instance.HideBirdZone ();
		}

		// Show new Nursery Seed.
		SFusionSeedManager.Instance.Show ();
	}
}
