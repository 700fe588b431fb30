/*
 * Runs one pet shown in a room. SetData loads the pet's record and constants from UserData, picks
 * its Spine skin and animation and seeds the timers. When isUpdate is set, Update advances those
 * timers each frame: it recomputes tidiness and happiness every maxCountdown seconds and drops
 * experience every DropExpInterval seconds while the pet is fed. When isUpdate is false, Update
 * only sets the FSM hungry state from TimeFull. Skin names come from static lookups keyed by pet
 * type, pet id and worn item id, and UpdateExp draws the level text and the progress bar.
 */
using UnityEngine;
using TinyTeam.Animation;
using Spine.Unity;
using System;
using Farm;

public class PetInfo : MonoBehaviour
{
	public enum PetTypeIndex
	{
		Dog = 0,
		Cat = 1
	}


	MsgPet petInfo;
	MsgPetConst petConst;
	/// <summary>
	/// Pet type given to SetData; 0 selects IDLE_ANIM and any other value selects IDLE_ANIM_PETS.
	/// </summary>
	int Type;
	int Id;
	/// <summary>
	/// Id of the worn item, or 0 when nothing is worn; GetCurskin returns it.
	/// </summary>
	int CurSkin;
	/// <summary>
	/// Seconds since PrepareUpdateExp showed the exp bar; -1 means no auto-hide is pending.
	/// </summary>
	float countdownHideBar = -1;
	public bool isUpdate;
	public SkeletonAnimation petSkeAnimation;
	public SimpleFSM dogFSM;
	public GameObject feedIcon;
	public GameObject bathIcon;
	public GameObject playIcon;
	public GameObject expObject;
	public GameObject infoObject;
	public ProgressBar3DController progressBar;
	public TextMesh txtLevel;
	/// <summary>
	/// Exp per drop, computed once by UpdateDropExp and reused afterwards; -1 until then.
	/// </summary>
	long ExpDrop = -1;
	readonly string[] IDLE_ANIM = { "act_idle", "act_idle2", "act_idle3" };
	readonly string[] IDLE_ANIM_PETS = {"act_idle",
		"act_idle2",
		"act_idle3",
		"act_idle4"};

	public static bool lockLevelUpPopUp = false;

	public int GetPetType ()
	{
		return Type;
	}


	public int GetPetID ()
	{
		return Id;
	}

	/// <summary>
	/// Looks the skin up as pet type 0 whatever Type is, then resets the skeleton so the new
	/// initial skin is used.
	/// </summary>
	public void SetSkinDog (int _skinId)
	{
		CurSkin = _skinId;
		var skin = getStringSkin (0, _skinId, Id);


		petSkeAnimation.initialSkinName = skin;
		petSkeAnimation.Reset ();

		if (dogFSM != null)
		{
			dogFSM.resetAnimDog ();
		}
	}


	/// <summary>
	/// Unlike SetSkinDog, this uses the pet's own Type for the lookup and starts a random idle
	/// chain instead of resetting the FSM.
	/// </summary>
	public void SetSkinDogWearStore (int _skinId)
	{
		CurSkin = _skinId;
		var skin = getStringSkin (Type, _skinId, Id);


		petSkeAnimation.initialSkinName = skin;
		petSkeAnimation.Reset ();

		string[] anim;
		if (Type == 0)
			anim = IDLE_ANIM;
		else
			anim = IDLE_ANIM_PETS;

		petSkeAnimation.skeleton.SetToSetupPose ();
		// Random.Range with int bounds excludes the maximum, so every index of the array can be
		// picked. OnAnimIdleFinish is passed as the callback, and it plays another random idle
		// with itself as the callback again, so idles keep chaining.
		petSkeAnimation.state.SetAnimation (0,
			anim [UnityEngine.Random.Range (0, anim.Length)], false,
			new Callback (OnAnimIdleFinish), 0f);
	}

	void OnAnimIdleFinish ()
	{
		string[] anim;
		if (Type == 0)
			anim = IDLE_ANIM;
		else
			anim = IDLE_ANIM_PETS;

		petSkeAnimation.skeleton.SetToSetupPose ();
		petSkeAnimation.state.SetAnimation (0,
			anim [UnityEngine.Random.Range (0, anim.Length)], false,
			new Callback (OnAnimIdleFinish), 0f);
	}

	public MsgPet GetDogInfo ()
	{
		return petInfo;
	}

	public MsgPetConst GetDogInfoConst ()
	{
		return petConst;
	}

	/// <summary>
	/// UpdateExp subtracts this from petInfo.Exp before it draws the bar. When it exceeds the
	/// current exp, the bar rolls back through earlier levels.
	/// </summary>
	public static int s_expOutSide;
	public static int s_heartOutSide;
	public static int s_userExpOutSide;

	/// <summary>
	/// Loads friend data when _isUser is false. If either the record or the constants are missing,
	/// it returns after setting only Id, Type and isUpdate.
	/// </summary>
	public void SetData (int petType, int _id, GameObject[] _list = null, bool _isUser = true,
		bool _isUpdate = false, bool skipUpdateExp = false)
	{	
		Id = _id;
		Type = petType;
		isUpdate = _isUpdate;
		petInfo = UserData.instance.GetInfoPet (petType, Id, !_isUser);
		petConst = UserData.instance.GetConstPet (petType, Id);



		if (petInfo != null && petConst != null)
		{

			maxCountdown = 20; //seconds
			// Starting 2 to 9 seconds short of the maximum staggers the first recompute; for
			// example, a roll of 5 gives a countdown of 15, so the recompute comes 5 s later.
			countdown = maxCountdown - (UnityEngine.Random.Range (2, 10));

			maxCountdownExp = petConst.DropExpInterval;
			if (checkHungry ())
			{
				// When hungry, the exp timer starts 1 or 2 seconds before a drop.
				countdownExp = maxCountdownExp - (UnityEngine.Random.Range (1, 3));
			} else
			{
				// When fed, the timer resumes its phase from the start of feeding; for example, an
				// interval of 60 with 130 s since TimeFullStart gives 10.
				countdownExp = (UserData.getServerTimeLong () - petInfo.TimeFullStart) % maxCountdownExp;
			}

			CurSkin = 0;
			if (petInfo.Wear != null)
				CurSkin = petInfo.Wear.Id;

			var skin = GetStringSkinFromPet (petType, petInfo);

			if (petSkeAnimation != null)
				petSkeAnimation.initialSkinName = skin;

			if (petType == 0)
				ResourceManager.getAnim (petSkeAnimation, 11, petInfo.Id);
			else if (petType == 1)
				ResourceManager.getAnim (petSkeAnimation, 24, petInfo.Id);
			else if (petType == 2)
				ResourceManager.getAnim (petSkeAnimation, 27, petInfo.Id);

			// The skin is assigned again after getAnim and just before Reset, so Reset runs with
			// this name in place.
			petSkeAnimation.initialSkinName = skin;
			petSkeAnimation.Reset ();

			if (dogFSM != null && _list != null)
			{
				dogFSM.setPointList (_list);
				dogFSM.SetPetType (Type);
			}

			CaculateData ();
			if (!skipUpdateExp)
				UpdateExp ();

			HidenMenuObj (expObject, false);

			// Pet id 1 gets its info panel at y 220 and every other id at y 300.
			if (_id == 1)
				infoObject.transform.localPosition = new Vector3 (
					infoObject.transform.localPosition.x, 220,0);
			else
				infoObject.transform.localPosition = new Vector3 (
					infoObject.transform.localPosition.x, 300,0);
		}
	}

	/// <summary>
	/// Enables the exp-bar auto-hide in Update and cancels any pending hide. It places the bar at y
	/// 220 for Type 1 and y 90 otherwise.
	/// </summary>
	public void SetDataForSupRoom ()
	{
		showBar = true;
		countdownHideBar = -1;
		float _y = 0;
		if (Type == 1)
			_y = 220;
		else
			_y = 90;

		expObject.transform.localPosition = new Vector3 (
			expObject.transform.localPosition.x,
			_y,
			expObject.transform.localPosition.z);
	}

	/// <summary>
	/// Always reloads as non-friend data. Unlike SetData it has no null check on the loaded record,
	/// and it always refreshes the exp bar.
	/// </summary>
	public void UpdateData ()
	{		
		petInfo = UserData.instance.GetInfoPet (Type, Id, false);
		petConst = UserData.instance.GetConstPet (Type, Id);

		switch (Type)
		{
		case 0:
			ResourceManager.getAnim (petSkeAnimation, 11, petInfo.Id);
			break;
		case 1:
			ResourceManager.getAnim (petSkeAnimation, 24, petInfo.Id);
			break;
		case 2:
			ResourceManager.getAnim (petSkeAnimation, 27, petInfo.Id);
			break;
		}
		if (petConst != null)
		{
			maxCountdownExp = petConst.DropExpInterval;
		}
		CurSkin = 0;
		if (petInfo.Wear != null)
			CurSkin = petInfo.Wear.Id;

		var skin = GetStringSkinFromPet (Type, petInfo);

		petSkeAnimation.initialSkinName = skin;
		petSkeAnimation.Reset ();

		if (dogFSM != null)
			dogFSM.resetAnimDog ();

		CaculateData ();
		UpdateExp (); 
	}

	/// <summary>
	/// Hunger state from the end of the previous Update; the exp timer advances only while this was
	/// false.
	/// </summary>
	bool isHungry;
	/// <summary>
	/// Server time at disable while fed, otherwise 0; spamExpComback uses it to credit the time
	/// spent away.
	/// </summary>
	int timePause = 0;

	void Update ()
	{ 
		if (isUpdate)
		{
			countdown += Time.deltaTime;
			if (countdown > maxCountdown)
			{
				countdown = 0;
				CaculateData ();
			} 

			if (!isHungry)
			{
				countdownExp += Time.deltaTime;
				if (countdownExp > maxCountdownExp)
				{
					// Subtracting the interval keeps the overshoot; for example, an interval of 60
					// and a counter of 60.5 leave 0.5.
					countdownExp -= maxCountdownExp;

					UpdateDropExp ();
				}

				if (checkHungry ())
				{
					// Because the check is strictly greater, this forces a CaculateData on the
					// next frame once the pet turns hungry.
					countdown = maxCountdown;
				}
			} 

			isHungry = checkHungry ();
		} else
		{
			float _timeTick = 0;
			if (petInfo.TimeFull > UserData.getServerTimeLong ())
			{
				_timeTick = petInfo.TimeFull - UserData.getServerTimeLong ();
				if (dogFSM != null)
				{
					dogFSM.setHungryState (false);
				}
			} else
			{
				if (dogFSM != null)
				{
					dogFSM.setHungryState (true);
				}
			}
		}

		if (showBar)
		{
			// The bar hides 2 s after PrepareUpdateExp, but only when showBar has been set by
			// SetDataForSupRoom.
			if (countdownHideBar >= 0 && expObject.activeSelf)
			{
				countdownHideBar += Time.deltaTime;
				if (countdownHideBar > 2)
				{
					countdownHideBar = -1;
					HidenMenuObj (expObject, false);
				}
			}
		}
	}

	/// <summary>
	/// For an updating pet of record type 0, tidiness and happiness decay by whole elapsed minutes,
	/// and the bases advance by the same minutes so that leftover seconds carry over. For example,
	/// with base 1000 and now 1150, the minute count is 2, the base becomes 1120, and Tidy drops by
	/// twice the per-minute rate. The bath and play icons show once a value hits 0 and today's
	/// count is under the daily maximum; for other types both icons stay hidden.
	/// </summary>
	void CaculateData ()
	{
		if (isUpdate)
		{
			int _timeNow = UserData.getServerTime ();

			if (petInfo.Type == 0)
			{
				if (petInfo.Tidy <= 0 || petInfo.SecTidyBase == 0)
				{
					petInfo.Tidy = 0;
					HidenMenuObj (bathIcon, (petInfo.BathToday < petConst.BathMaxDaily));
				} else
				{
					int _minute = (_timeNow - (int)petInfo.SecTidyBase) / 60;

					petInfo.SecTidyBase += _minute * 60;
					petInfo.Tidy -= (petConst.TidyDecreasePerMinute * _minute);

					if (petInfo.Tidy <= 0 || petInfo.SecTidyBase == 0)
					{
						petInfo.Tidy = 0;
						HidenMenuObj (bathIcon, (petInfo.BathToday < petConst.BathMaxDaily));
					} else
					{
						HidenMenuObj (bathIcon, false);
					}
				}
			} else
			{
				HidenMenuObj (bathIcon, false);
			}
			if (petInfo.Type == 0)
			{
				if (petInfo.Happy <= 0 || petInfo.SecHappyBase == 0)
				{

					petInfo.Happy = 0;
					HidenMenuObj (playIcon, (petInfo.PlayToday < petConst.PlayMaxDaily));
				} else
				{
					int _minute = (int)(_timeNow - petInfo.SecHappyBase) / 60;
					petInfo.SecHappyBase += _minute * 60;
					petInfo.Happy -= (petConst.HappyDecreasePerMinute * _minute);

					if (petInfo.Happy <= 0)
					{
						petInfo.Happy = 0;
						HidenMenuObj (playIcon, (petInfo.PlayToday < petConst.PlayMaxDaily));
					} else
					{
						HidenMenuObj (playIcon, false);
					}
				}
			} else
			{
				HidenMenuObj (playIcon, false);
			}

			float _timeTick = 0;
			if (petInfo.TimeFull > UserData.getServerTimeLong ())
			{
				_timeTick = petInfo.TimeFull - UserData.getServerTimeLong ();
				if (dogFSM != null)
				{
					dogFSM.setHungryState (false);
				}
			} else
			{
				if (dogFSM != null)
				{
					dogFSM.setHungryState (true);
				}
			}

		} else
		{
			HidenMenuObj (bathIcon, false);
			HidenMenuObj (playIcon, false);
			expObject.transform.localPosition = new Vector3 (
				expObject.transform.localPosition.x,
				0,
				expObject.transform.localPosition.z);
		}

		// This runs in both branches, so for a non-updating pet the y of 0 set above is replaced.
		// The play icon was just hidden there, so the value becomes 180 or 50.
		float _ynoWarn;
		if (playIcon.activeSelf)
		{
			if (Type == 1)
				_ynoWarn = 220;
			else
				_ynoWarn = 90;

			expObject.transform.localPosition = new Vector3 (
				expObject.transform.localPosition.x,
				_ynoWarn,
				expObject.transform.localPosition.z);
		} else
		{
			if (Type == 1)
				_ynoWarn = 180;
			else
				_ynoWarn = 50;

			expObject.transform.localPosition = new Vector3 (
				expObject.transform.localPosition.x,
				_ynoWarn,
				expObject.transform.localPosition.z);
		}
	}

	/// <summary>
	/// ExpDrop is the total divided by the number of intervals in the feeding span, with at least 1
	/// interval and a result of at least 1. For example, a total of 100, a span of 600 s and an
	/// interval of 60 give 10 per drop. The drop goes to the exp stack that matches the record's
	/// type.
	/// </summary>
	public void UpdateDropExp ()
	{
		if (!checkHungry ())
		{
			if (ExpDrop < 1 && petInfo.DropExpTotal - petInfo.DropExpCurrent > 0
				&& petConst.DropExpInterval > 0)
			{
				var _time = (int)(petInfo.TimeFull - petInfo.TimeFullStart);
				if (_time > 0)
				{
					ExpDrop = petInfo.DropExpTotal / Math.Max (1, _time / petConst.DropExpInterval);
					if (ExpDrop < 1)
						ExpDrop = 1;
				}
			}

			if (ExpDrop >= 1)
			{
				if (petInfo.Type == (int)PetHandlerScript.PetTypeInfo.Cat)
				{
					PetRoomController.instance.mainRoomControl.catExpStack.SpawnACoinMutil (
						transform.position, ExpDrop); 
				} else if (petInfo.Type == (int)PetHandlerScript.PetTypeInfo.Pinguin)
				{
					PetRoomController.instance.mainRoomControl.penguinExpStack.SpawnACoinMutil (
						transform.position, ExpDrop); 
				} else if (petInfo.Type == (int)PetHandlerScript.PetTypeInfo.Pet)
				{
					PetRoomController.instance.mainRoomControl.dogExpStack.SpawnACoinMutil (
						transform.position, ExpDrop); 
				}
			}
		}
	}

	bool showBar;

	/// <summary>
	/// Calls SetActive only when the state differs and ignores a null object.
	/// </summary>
	public void HidenMenuObj (GameObject Obj, bool active)
	{
		if (Obj != null && Obj.activeSelf != active)
		{
			Obj.SetActive (active);
		}
	}

	float countdown;
	float maxCountdown;

	float countdownExp;
	float maxCountdownExp;

	public void PrepareUpdateExp ()
	{
		HidenMenuObj (expObject, true);
		countdownHideBar = 0f;

	}

	/// <summary>
	/// Normally the bar shows (Exp + value) / ExpNextLevel at the current level. When s_expOutSide
	/// exceeds Exp, it walks down the levels. For example, at Level 3 with Exp 10, s_expOutSide 30
	/// and a level-2 ExpNextLevel of 50, the bar shows level 2 at 20/50. A value below 0 adds
	/// nothing.
	/// </summary>
	public void UpdateExp (int value = -1)
	{		
		float _value = petInfo.Exp - s_expOutSide;
		var a = petInfo.Level;

		long _value2 = s_expOutSide;

		if (_value < 0)
		{
			for (int j = petInfo.Level - 1; j > 0; j--)
			{
				var d = UserData.instance.GetLevelConstPet (Type, j);

				if (_value2 >= d.ExpNextLevel)
				{
					if (_value2 == d.ExpNextLevel)
						_value = d.ExpNextLevel - _value2;

					_value2 -= d.ExpNextLevel;
				} else
				{
					_value = d.ExpNextLevel - _value2;
					_value2 = 0;
				}
				if (_value2 == 0)
				{
					a = j;
					break;
				}
			}


		}

		var c = UserData.instance.GetLevelConstPet (petInfo.Type, a);

		if (c != null)
		{
			float _ratio;
			if (c.ExpNextLevel <= 0)
			{
				// A non-positive ExpNextLevel gives a full bar instead of a division by it.
				_ratio = 1;
			} else
			{
				_ratio = (_value + (value < 0 ? 0 : value)) / c.ExpNextLevel;
			}
			if (txtLevel != null)
				txtLevel.text = string.Empty + a;
			progressBar.setRatio (_ratio);
		}
	}

	/// <summary>
	/// Records when the pet left while fed; when hungry, it re-arms the exp timer 1 to 2 s before a
	/// drop.
	/// </summary>
	void OnDisable ()
	{
		if (!checkHungry ())
		{
			timePause = UserData.getServerTime ();
		} else
		{
			countdownExp = maxCountdownExp - (UnityEngine.Random.Range (1, 3));

			timePause = 0;
		}
	}

	/// <summary>
	/// Spawns the uncollected drops as offline exp. Any type other than cat or penguin goes to the
	/// dog stack, whereas UpdateDropExp needs the exact Pet type.
	/// </summary>
	public void spamExpOffline ()
	{
		var exp = petInfo.DropExpCurrent - petInfo.DropExpCollected;

		if (petInfo.Type == (int)PetHandlerScript.PetTypeInfo.Cat)
		{
			PetRoomController.instance.mainRoomControl.catExpStack.SpawnACoinOffline (
				transform.position, (long)exp); 
		} else if (petInfo.Type == (int)PetHandlerScript.PetTypeInfo.Pinguin)
		{
			PetRoomController.instance.mainRoomControl.penguinExpStack.SpawnACoinOffline (
				transform.position, (long)exp); 
		} else
		{
			PetRoomController.instance.mainRoomControl.dogExpStack.SpawnACoinOffline (
				transform.position, (long)exp);
		}
	}

	/// <summary>
	/// Adds the whole seconds spent away to the exp timer. Update subtracts one interval per frame,
	/// so, for example, 200 s away with an interval of 60 yields a drop on each of three successive
	/// frames.
	/// </summary>
	public void spamExpComback ()
	{
		if (!checkHungry () && timePause > 0)
		{
			var exp = UserData.getServerTime () - timePause;
			countdownExp += exp;
		}
	}

	/// <summary>
	/// True when there is no record or TimeFull is not later than the server time.
	/// </summary>
	bool checkHungry ()
	{
		return !(petInfo != null && petInfo.TimeFull > UserData.getServerTimeLong ());
	}

	public void onClickDog ()
	{	
		// Clicks are ignored while the play house container is active.
		if (!DogPlayHouseHandler.instance.mainContainer.activeSelf)
		{
			if (isUpdate)
				PetRoomController.instance.OnSelectPet (Type, Id);
			else
				PetRoomController.instance.SelectFriendPet (Type, Id);
		}
	}


	public MsgPet GetPetInfo ()
	{
		return petInfo;
	}

	/// <summary>
	/// Compares only the id, so pets of different types that share an id all show their bars.
	/// </summary>
	public void SetClick (int _id)
	{
		expObject.SetActive (_id == Id);
	}



	/// <summary>
	/// Unlike SetData, the skin lookup here uses the record's own Type, through
	/// GetStringSkinFromPet.
	/// </summary>
	public void ChangeWearCallback (MsgPet pet)
	{
		this.petInfo = pet;
		var skin = GetStringSkinFromPet (Type, petInfo);
		CurSkin = 0;
		if (pet.Wear != null)
			CurSkin = pet.Wear.Id;

		petSkeAnimation.initialSkinName = skin;
		petSkeAnimation.Reset ();

		string[] anim;
		if (Type == 0)
			anim = IDLE_ANIM;
		else
			anim = IDLE_ANIM_PETS;

		petSkeAnimation.skeleton.SetToSetupPose ();
		petSkeAnimation.state.SetAnimation (0,
			anim [UnityEngine.Random.Range (0, anim.Length)], false,
			new Callback (OnAnimIdleFinish), 0f);
	}



	/// <summary>
	/// For type 0 with ids 1 to 10, a skin equal to the id gives "trangphuc_1", the id plus 20
	/// gives "trangphuc_2", and any other skin gives "trangphuc_0". For example, id 3 with skin 23
	/// gives "trangphuc_2". Type 1 handles only ids 1 and 2, with skins 11 and 14. An unmatched
	/// type or id falls through to "default".
	/// </summary>
	public static string getStringSkin (int petType, int _skin, int _id)
	{

		if (petType == 0)
		{
			switch (_id)
			{
			case 1:
				switch (_skin)
				{
				case 1:
					return "trangphuc_1";
				case 21:
					return "trangphuc_2";

				default:
					return "trangphuc_0";
				}

			case 2:
				switch (_skin)
				{
				case 2:
					return "trangphuc_1";
				case 22:
					return "trangphuc_2";

				default:
					return "trangphuc_0";
				}

			case 3:
				switch (_skin)
				{
				case 3:
					return "trangphuc_1";
				case 23:
					return "trangphuc_2";

				default:
					return "trangphuc_0";
				}

			case 4:
				switch (_skin)
				{
				case 4:
					return "trangphuc_1";
				case 24:
					return "trangphuc_2";

				default:
					return "trangphuc_0";
				}

			case 5:
				switch (_skin)
				{
				case 5:
					return "trangphuc_1";
				case 25:
					return "trangphuc_2";

				default:
					return "trangphuc_0";
				}

			case 6:
				switch (_skin)
				{
				case 6:
					return "trangphuc_1";
				case 26:
					return "trangphuc_2";

				default:
					return "trangphuc_0";
				}

			case 7:
				switch (_skin)
				{
				case 7:
					return "trangphuc_1";
				case 27:
					return "trangphuc_2";

				default:
					return "trangphuc_0";
				}

			case 8:
				switch (_skin)
				{
				case 8:
					return "trangphuc_1";
				case 28:
					return "trangphuc_2";

				default:
					return "trangphuc_0";
				}

			case 9:
				switch (_skin)
				{
				case 9:
					return "trangphuc_1";
				case 29:
					return "trangphuc_2";

				default:
					return "trangphuc_0";
				}

			case 10:
				switch (_skin)
				{
				case 10:
					return "trangphuc_1";
				case 30:
					return "trangphuc_2";

				default:
					return "trangphuc_0";
				}
			}
		} else if (petType == 1)
		{
			switch (_id)
			{
			case 1:
				switch (_skin)
				{
				case 11:
					return "trangphuc_1";

				default:
					return "trangphuc_0";
				}

			case 2:
				switch (_skin)
				{
				case 14:
					return "trangphuc_1";

				default:
					return "trangphuc_0";
				}
			}

		}
		return "default";
	}

	/// <summary>
	/// Uses the same keys as getStringSkin but returns per-dog names for type 0; its type 1 results
	/// are identical.
	/// </summary>
	public static string new_getStringSkin (int petType, int _skin, int _id)
	{
		if (petType == 0)
		{
			switch (_id)
			{
			case 1:
				switch (_skin)
				{
				case 1:
					return "dog1_skin_1";
				case 21:
					return "dog1_skin_2";

				default:
					return "dog1_skin_0";
				}

			case 2:
				switch (_skin)
				{
				case 2:
					return "dog2_skin_1";
				case 22:
					return "dog2_skin_1";

				default:
					return "dog2_skin_0";
				}

			case 3:
				switch (_skin)
				{
				case 3:
					return "dog3_skin_1";
				case 23:
					return "dog3_skin_2";

				default:
					return "dog3_skin_0";
				}

			case 4:
				switch (_skin)
				{
				case 4:
					return "dog4_skin_1";
				case 24:
					return "dog4_skin_2";

				default:
					return "dog4_skin_0";
				}

			case 5:
				switch (_skin)
				{
				case 5:
					return "dog5_skin_1";
				case 25:
					return "dog5_skin_2";

				default:
					return "dog5_skin_0";
				}

			case 6:
				switch (_skin)
				{
				case 6:
					return "dog6_skin_1";
				case 26:
					return "dog6_skin_2";

				default:
					return "dog6_skin_0";
				}

			case 7:
				switch (_skin)
				{
				case 7:
					return "dog7_skin_1";
				case 27:
					return "dog7_skin_2";

				default:
					return "dog7_skin_0";
				}

			case 8:
				switch (_skin)
				{
				case 8:
					return "dog8_skin_1";
				case 28:
					return "dog8_skin_2";

				default:
					return "dog8_skin_0";
				}

			case 9:
				switch (_skin)
				{
				case 9:
					return "dog9_skin_1";
				case 29:
					return "dog9_skin_2";

				default:
					return "dog9_skin_0";
				}

			case 10:
				switch (_skin)
				{
				case 10:
					return "dog10_skin_1";
				case 30:
					return "dog10_skin_2";

				default:
					return "dog10_skin_0";
				}
			}
		} else if (petType == 1)
		{
			switch (_id)
			{
			case 1:
				switch (_skin)
				{
				case 11:
					return "trangphuc_1";

				default:
					return "trangphuc_0";
				}

			case 2:
				switch (_skin)
				{
				case 14:
					return "trangphuc_1";

				default:
					return "trangphuc_0";
				}
			}

		}
		return "default";
	}

	/// <summary>
	/// With a worn item, it looks up the record's own type and id and ignores petType. Without one,
	/// types 0 and 1 give "trangphuc_0" and other types give "default". With no record, type 2
	/// gives "default" and every other type gives "trangphuc_0".
	/// </summary>
	public static string GetStringSkinFromPet (int petType, MsgPet pet)
	{
		int _skin = -1;
		if (pet != null)
		{
			if (pet.Wear != null)
			{
				_skin = pet.Wear.Id;
				return getStringSkin (pet.Type, _skin, pet.Id);
			}
			if (pet.Type == 0)
			{
				return "trangphuc_0";
			}
			if (pet.Type == 1)
			{
				return "trangphuc_0";
			}
			return "default";
		} else
		{
			if (petType == 2)
				return "default";
			
			return "trangphuc_0";
		}
	}

	public int GetCurskin ()
	{
		return CurSkin;
	}
}
