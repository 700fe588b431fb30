using Farm;
using UnityEngine;
using UnityEngine.UI;

// the tutorial: main step 1 is the garden, 2 the dog; the step is saved as main * CURRENT_MAX_USER_LEVEL + sub step
public class TutorialManager : MonoBehaviour
{
	public const int MAIN_STEP_NONE = 0;
	public const int MAIN_STEP_GARDEN = 1;
	public const int MAIN_STEP_DOG = 2;
	public const int MAIN_STEP_DONE = 3;

	// side tutorials, told once by the NPC when their case first shows in the garden
	public const int SIDE_STEP_PEST = 1;
	public const int SIDE_STEP_BUG = 2;
	const string KEY_SIDE_STEPS = "TUTORIAL_SIDE_STEPS";

	// the last sub step of each main step (the garden ends at 53, the dog at its bath, 21)
	static readonly int[] s_lastSubStep = { 0, 53, 21 };

	public static TutorialManager instance;

	public static int currentMainStep;
	public static int currentSubstep;
	public static int s_iServerSaveStep;
	public static int s_iClientSaveStep;
	public static bool s_isLockLevelUp;
	public static bool s_isSideQuest;
	static bool s_isNPCOut;

	public GameObject npc;
	public Text txtNpc;
	public Image npcFace;
	public Sprite[] npcFaces;
	public TweenPosition npcTween;
	public GameObject lightObject;
	public GameObject pointArrow;
	public float npcShowTime = 5f;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
			s_isNPCOut = false;
		}
	}

	#region steps
	public static bool IsInTutorial()
	{
		return currentMainStep > MAIN_STEP_NONE && currentMainStep < MAIN_STEP_DONE;
	}

	public static void SetMainStep(int mainStep, int subStep)
	{
		currentMainStep = mainStep;
		currentSubstep = subStep;
		UpdateLockLevelUp();
	}

	public static void CompleteSubStep(int mainStep, int subStep)
	{
		if (currentMainStep == mainStep && currentSubstep == subStep)
		{
			NextSubStep();
		}
	}

	public static void CompleteCurSubStep()
	{
		NextSubStep();
	}

	static void NextSubStep()
	{
		if (!IsInTutorial())
		{
			return;
		}
		currentSubstep++;
		if (currentSubstep > s_lastSubStep[currentMainStep])
		{
			currentMainStep++;
			currentSubstep = 0;
		}
		UpdateLockLevelUp();
		if (instance != null)
		{
			instance.HideLight();
			instance.HidePointArrow();
		}
		SaveStep();
	}

	// the level up shows only at its own step of the tutorial
	static void UpdateLockLevelUp()
	{
		s_isLockLevelUp = IsInTutorial()
			&& !(currentMainStep == BASE_GROUP.BASE && currentSubstep == BASE_GROUP_BASE.BASE_STEP_LEVEL_UP);
	}

	static void SaveStep()
	{
		s_iClientSaveStep = currentMainStep * UserData.CURRENT_MAX_USER_LEVEL + currentSubstep;
		if (s_iClientSaveStep != s_iServerSaveStep && UserData.instance != null)
		{
			RequestSaveTutorialStep request = new RequestSaveTutorialStep();
			request.Step = s_iClientSaveStep;
			UserData.instance.sendRequest(CommandId.SAVE_TUTORIAL_STEP, request);
		}
	}

	// the tutorial plays on the pots of the player's own garden: its slots only take the tutorial's clicks
	public static bool LoadTutorialPots()
	{
		SlotHandler.s_isTutorialSlot = IsInTutorial() && currentMainStep == MAIN_STEP_GARDEN;
		return false;
	}

	public static bool IsStepDone(int sideStep)
	{
		return (PlayerPrefs.GetInt(KEY_SIDE_STEPS, 0) & (1 << sideStep)) != 0;
	}

	public static void SetStepIfAvailable(int sideStep)
	{
		if (IsInTutorial() || s_isSideQuest || IsStepDone(sideStep) || instance == null)
		{
			return;
		}
		PlayerPrefs.SetInt(KEY_SIDE_STEPS, PlayerPrefs.GetInt(KEY_SIDE_STEPS, 0) | (1 << sideStep));
		PlayerPrefs.Save();
		s_isSideQuest = true;
		instance.MoveNPCIn(ResourceManager.getText("tutorial_side_" + sideStep, Languages.Package.INGAME, Languages.Lang.NONE), 0, true);
	}
	#endregion

	#region NPC
	public static bool IsNPCOut()
	{
		return s_isNPCOut;
	}

	public void MoveNPCIn(string text, int face, bool autoHide)
	{
		txtNpc.text = text;
		if (npcFace != null && face >= 0 && face < npcFaces.Length)
		{
			npcFace.sprite = npcFaces[face];
		}
		npc.SetActive(true);
		npcTween.PlayForward();
		s_isNPCOut = true;
		CancelInvoke("MoveNPCOut");
		if (autoHide)
		{
			Invoke("MoveNPCOut", npcShowTime);
		}
	}

	public void MoveNPCOut()
	{
		CancelInvoke("MoveNPCOut");
		npcTween.PlayReverse();
		s_isNPCOut = false;
		s_isSideQuest = false;
	}

	public void HideLight()
	{
		if (lightObject != null)
		{
			lightObject.SetActive(false);
		}
	}

	public void HidePointArrow()
	{
		if (pointArrow != null)
		{
			pointArrow.SetActive(false);
		}
	}
	#endregion
}
