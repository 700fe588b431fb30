/*
 * Shows the help book as one popup with its pages shown one at a time. show always restarts at the
 * first page, and the prev and next buttons appear only where a neighbouring page exists.
 */
using UnityEngine;

// the help book: its pages one after the other
public class HelpNewControler : MonoBehaviour
{
	public const int POPUP_ID = 19;

	public GameObject content;
	public GameObject[] pages;
	public GameObject btnNext;
	public GameObject btnPrev;

	int curPage;

	public void show()
	{
		if (!content.activeSelf)
		{
			content.SetActive(true);
			InterfaceHandler.ShowAPopup();
			Global.popupList.AddPopup(POPUP_ID);
			Global.sound.play_popup_open();
		}
		ShowPage(0);
	}

	void ShowPage(int page)
	{
		// clamping keeps curPage inside the page array, so with pages 0 to 3 a ShowPage(4) stays
		// on page 3.
		curPage = Mathf.Clamp(page, 0, pages.Length - 1);
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i].SetActive(i == curPage);
		}
		btnPrev.SetActive(curPage > 0);
		btnNext.SetActive(curPage < pages.Length - 1);
	}

	public void OnClickNext()
	{
		Global.sound.play_click_open();
		ShowPage(curPage + 1);
	}

	public void OnClickPrev()
	{
		Global.sound.play_click_open();
		ShowPage(curPage - 1);
	}

	public void hide()
	{
		if (content.activeSelf)
		{
			content.SetActive(false);
			InterfaceHandler.HideAPopup();
			Global.popupList.RemovePopup(POPUP_ID);
			Global.sound.play_popup_close();
		}
	}
}
