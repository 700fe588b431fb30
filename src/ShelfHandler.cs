using UnityEngine;

// the tool shelf of the garden: the selected tool is the cursor the slots act with
public class ShelfHandler : MonoBehaviour
{
	public const int CURSOR_HAND = 0;
	public const int CURSOR_SPADE = 1;
	public const int CURSOR_FERTILIZER = 4;
	public const int CURSOR_SUPER_FERTILIZER = 5;
	public const int CURSOR_PEST = 6;
	public const int CURSOR_MIX = 8;
	public const int CURSOR_MIX_VIP = 9;

	public static int s_iCursorID = CURSOR_HAND;
	public static int s_iCurPotMix = -1;

	// by cursor id; empty where there is no tool
	public GameObject[] tools;
	public GameObject[] selectedMarks;

	void Awake()
	{
		Global.shelfToolHandler = this;
	}

	// the tools of the garden shown: a friend's garden only takes the pest, the own garden every other tool
	public void LoadItemPos()
	{
		gameObject.SetActive(true);
		for (int id = 0; id < tools.Length; id++)
		{
			if (tools[id] != null)
			{
				bool isPest = id == CURSOR_PEST;
				tools[id].SetActive(id == CURSOR_HAND || (UserData.s_isInFriendGarden ? isPest : !isPest));
			}
		}
		UnselecteAll();
	}

	public void hide()
	{
		UnselecteAll();
		gameObject.SetActive(false);
	}

	public void onClickTool(int id)
	{
		if (TutorialManager.IsInTutorial())
		{
			return;
		}
		Global.sound.play_click_open();
		if (s_iCursorID == id)
		{
			UnselecteAll();
			return;
		}
		UnselecteAll();
		s_iCursorID = id;
		if (id < selectedMarks.Length && selectedMarks[id] != null)
		{
			selectedMarks[id].SetActive(true);
		}
	}

	public void UnselecteAll()
	{
		s_iCursorID = CURSOR_HAND;
		foreach (GameObject mark in selectedMarks)
		{
			if (mark != null)
			{
				mark.SetActive(false);
			}
		}
	}
}
