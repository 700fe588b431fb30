using UnityEngine;

// the nursery (fusion seed) screen: shown in place of the garden
public class FS_ContainerScript : MonoBehaviour
{
	public const int POPUP_ID = 59;

	public GameObject content;

	public void Show()
	{
		content.SetActive(true);
		Global.UImanager.hideAllThings();
	}

	public void Hide()
	{
		if (content.activeSelf)
		{
			content.SetActive(false);
			Global.popupList.RemovePopup(POPUP_ID);
			Global.sound.play_popup_close();
		}
	}

	public bool IsShow()
	{
		return content.activeSelf;
	}
}
