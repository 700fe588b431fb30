/*
 * Shows a pop-up status panel over a pet: a countdown until it is full again, the rest of its
 * sleep with a diamond price to wake it early, a working notice, or a friend's original skin name.
 * Each show method picks which text objects are active and sets curMode. It then cancels pending
 * hide and disable calls, plays the scale tween forward and schedules hide. hide plays the tween
 * in reverse, and disable deactivates the object 0.3 s later. While isShow is set, Update
 * refreshes the countdown each frame.
 */
using UnityEngine;

public class PetStatus : MonoBehaviour {

	public TweenScale twScale;
	public TextMesh txtTitle;
	public TextMesh txt;
	public TextMesh txtWorking;
	public TextMesh txtOriginalSkin;

	public TextMesh catWakeupText;
	public TextMesh catQuickWakePrice;

	public GameObject sleepInfoGameObject;

	public int petType;
	bool isShow;

	/// <summary>
	/// Seconds left in the current countdown; curTime_int holds the whole seconds last written to
	/// the text.
	/// </summary>
	float curTime;
	int curTime_int = 0;
	float FullTime;
	float endTime;

	/// <summary>
	/// Chooses what Update refreshes: 0 ticks the full-time countdown and 3 recomputes the sleep
	/// countdown and price. 1 (working) and 2 (original skin) get no per-frame update.
	/// </summary>
	int curMode = 0;

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (isShow)
		{
			if (curMode == 0)
			{
				// Counts down locally from the value show computed, without reading server time
				// again.
				curTime -= Time.deltaTime;
				if (curTime != curTime_int)
				{
					curTime_int = (int)curTime;
					txt.text = Utils.ConvertSecondToString(curTime_int);
				}
			}

			else if (curMode == 3)
			{
				Farm.MsgPet pet = PetController.instance.GetMsgPet(petType, UserData.s_isInFriendGarden);
				if (pet != null)
				{
					Farm.MsgPetConst currentPetInfo = UserData.instance.GetConstPet(petType, pet.Id);
					if (currentPetInfo != null)
					{
						// Remaining sleep is sleep length minus seconds since TimeLastGrow; for
						// example SecSleep 600 with 150 s elapsed gives 450. At 0 or below the
						// texts stop changing, but the panel stays until hide runs.
						long remainSecSleep = currentPetInfo.SecSleep - (UserData.getServerTimeLong() - pet.TimeLastGrow);
						if (remainSecSleep > 0)
						{
							curTime = remainSecSleep;
							curTime_int = Mathf.FloorToInt(curTime);

							string keyText = "penguin_wake_up_status";
							if (petType == ConstantData.SPECIES_CAT)
								keyText = "cat_wake_up_status";

							catWakeupText.text = ResourceManager.getText(keyText, Languages.Package.INGAME, Languages.Lang.NONE)
								+ Utils.ConvertSecondToString(curTime_int);
							// Minutes left times the per-minute rate, rounded up and raised to
							// WakeUpDiamondMin; for example rate 2 and 450 s gives ceil(15) = 15.
							int price = Mathf.CeilToInt(currentPetInfo.WakeUpDiamondPerMinute * remainSecSleep / 60f);
							if (price < currentPetInfo.WakeUpDiamondMin)
								price = currentPetInfo.WakeUpDiamondMin;

							catQuickWakePrice.text = ResourceManager.getText("buy_now_2", Languages.Package.INGAME, Languages.Lang.NONE)
								+ " " + price;
						}
					}
				}
			}
		}
	}

	public void init()
	{

	}

	public void show()
	{
		// In a friend's garden this panel is never opened by show; only showOriginalSkin acts
		// there.
		if (UserData.s_isInFriendGarden)
			return;

		txtTitle.gameObject.SetActive(true);
		txt.gameObject.SetActive(true);
		txtWorking.gameObject.SetActive(false);
		txtOriginalSkin.gameObject.SetActive(false);

		sleepInfoGameObject.SetActive(false);

		// Reset so that only a sleeping pet switches Update to sleep mode.
		curMode = 0;

		

		if (petType == ConstantData.SPECIES_DOG)
		{
			Farm.MsgPet pet = UserData.instance.GetActivePet(ConstantData.SPECIES_DOG, false);
			if (pet != null && pet.TimeFull > UserData.getServerTimeLong())
			{
				// Cancelling both pending calls keeps an earlier hide or disable from closing the
				// panel just reopened; it then stays up for 3.5 s.
				CancelInvoke("hide");
				CancelInvoke("disable");
				isShow = true;
				Invoke("hide", 3.5f);
				gameObject.SetActive(true);
				twScale.PlayForward();

				// Positive here because of the TimeFull check above.
				curTime = pet.TimeFull - UserData.getServerTimeLong();
				curTime_int = Mathf.FloorToInt(curTime);
				txt.text = Utils.ConvertSecondToString(curTime_int);
			}
		}
		else
		{
			Farm.MsgPet pet = PetController.instance.GetMsgPet(petType, UserData.s_isInFriendGarden);

			if (pet != null)
			{
				if (pet.Status == 10) // Eat ~ hungry
				{
					if (pet.TimeFull > UserData.getServerTimeLong())
					{
						CancelInvoke("hide");
						CancelInvoke("disable");
						
						isShow = true;
						Invoke("hide", 3.5f);
						gameObject.SetActive(true);
						twScale.PlayForward();
						
						curTime = pet.TimeFull - UserData.getServerTimeLong();
						curTime_int = Mathf.FloorToInt(curTime);
						txt.text = Utils.ConvertSecondToString(curTime_int);
					}
				}
				else if (pet.Status == 3) // Sleep
				{
					Farm.MsgPetConst currentPetInfo = UserData.instance.GetConstPet(petType, pet.Id);

					if (currentPetInfo != null)
					{
						// The sleep layout is set even when no sleep is left, but the panel is
						// only opened if remainSecSleep is positive.
						curMode = 3;
						txtTitle.gameObject.SetActive(false);
						txt.gameObject.SetActive(false);
						sleepInfoGameObject.SetActive(true);

						long remainSecSleep = currentPetInfo.SecSleep - (UserData.getServerTimeLong() - pet.TimeLastGrow);
						if (remainSecSleep > 0)
						{
							CancelInvoke("hide");
							CancelInvoke("disable");
							
							isShow = true;
							Invoke("hide", 3.5f);
							gameObject.SetActive(true);
							twScale.PlayForward();
							
							curTime = remainSecSleep;
							curTime_int = Mathf.FloorToInt(curTime);

							catWakeupText.text = ResourceManager.getText(string.Empty, Languages.Package.INGAME, Languages.Lang.NONE)
								+ Utils.ConvertSecondToString(curTime_int);
							int price = Mathf.CeilToInt(currentPetInfo.WakeUpDiamondPerMinute * remainSecSleep / 60f);
							if (price < currentPetInfo.WakeUpDiamondMin)
								price = currentPetInfo.WakeUpDiamondMin;
							catQuickWakePrice.text = ResourceManager.getText("buy_now_2", Languages.Package.INGAME, Languages.Lang.NONE)
								+ " " + price;
						}
					}
					else
						disable();
				}
			}
		}
	}

    public void showWorking()
    {
		if (UserData.s_isInFriendGarden)
			return;

		curMode = 1;
        txtTitle.gameObject.SetActive(false);
        txt.gameObject.SetActive(false);
        txtWorking.gameObject.SetActive(true);
		txtOriginalSkin.gameObject.SetActive(false);
		sleepInfoGameObject.SetActive(false);

        CancelInvoke("hide");
        CancelInvoke("disable");
        isShow = true;
        
        gameObject.SetActive(true);
        twScale.PlayForward();
        // The working notice stays 5 s, longer than the 3.5 s countdown panels.
        Invoke("hide", 5);
    }

	public void hide()
	{
		isShow = false;
		// disable is delayed 0.3 s so the reverse tween has time to play before the object goes
		// inactive.
		Invoke("disable", 0.3f);
		twScale.PlayReverse();
	}

	public void disable()
	{
		gameObject.SetActive(false);
	}

	public void showOriginalSkin()
	{
		// Acts only in a friend's garden, showing that friend's dog skin for 10 s.
		if (UserData.s_isInFriendGarden)
		{
			CancelInvoke("hide");
			CancelInvoke("disable");
			
			curMode = 2;
			txtTitle.gameObject.SetActive(false);
			txt.gameObject.SetActive(false);
			txtWorking.gameObject.SetActive(false);
			sleepInfoGameObject.SetActive(false);

			Farm.MsgPet _friendDog = BGObjectsHandler.instance.friendDog;
			// The skin name is looked up by the friend dog's Id and inserted into the localized
			// format string.
			string skinTextName = ResourceManager.getName(11, _friendDog.Id, Languages.Lang.NONE);
			
			txtOriginalSkin.text = string.Format( ResourceManager.getText("friendoriginalskin", Languages.Package.INGAME, Languages.Lang.NONE), skinTextName);
			txtOriginalSkin.gameObject.SetActive(true);

			gameObject.SetActive(true);
			twScale.PlayForward();
			Invoke("hide", 10f);
		}
	}
}
