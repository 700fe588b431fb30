using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Farm;

// The popup about a thief in the garden: the gold the dog caught back from a thief (or what a thief took), with the items.
public class PopUpThiefHandler : MonoBehaviour
{
	public static PopUpThiefHandler instance;

	public GameObject container;
	public Text titleText;
	public Image[] itemImages;
	public Text[] itemTexts;

	private CallbackNonParam closeCallback;
	private bool isShow;

	void Awake()
	{
		instance = this;
		container.SetActive(false);
	}

	// caught: the items come back to the player; else they were taken
	public void Show(List<MsgItem> items, CallbackNonParam onClose, bool caught)
	{
		closeCallback = onClose;
		titleText.text = ResourceManager.getText(caught ? "catch_thief" : "lost_thief", Languages.Package.INGAME, Languages.Lang.NONE);
		for (int i = 0; i < itemImages.Length; i++)
		{
			bool hasItem = items != null && i < items.Count;
			itemImages[i].gameObject.SetActive(hasItem);
			if (hasItem)
			{
				ResourceManager.getSprite(items[i], ref itemImages[i]);
				itemTexts[i].text = (caught ? "+" : "-") + Utils.convertNumberToStringWithCommas(items[i].Amount);
			}
		}
		if (!isShow)
		{
			InterfaceHandler.ShowAPopup();
			Global.sound.play_popup_open();
		}
		container.SetActive(true);
		isShow = true;
	}

	// the OK button
	public void Hide()
	{
		if (!Close())
		{
			return;
		}
		Global.sound.play_popup_close();
		CallbackNonParam cb = closeCallback;
		closeCallback = null;
		if (cb != null)
		{
			cb();
		}
	}

	public static void HideSilence()
	{
		if (instance != null)
		{
			instance.Close();
		}
	}

	bool Close()
	{
		if (!isShow)
		{
			return false;
		}
		container.SetActive(false);
		isShow = false;
		InterfaceHandler.HideAPopup();
		return true;
	}
}
