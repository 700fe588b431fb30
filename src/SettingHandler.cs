/*
 * Opens and closes the settings popup, whose toggle turns the sound on or off. show and deactive
 * mirror each other: the popup count, the ground input and the POPUP_ID entry in the popup list
 * are set on open and undone on close. isShow keeps either one from running twice, and HideSilence
 * closes through deactive without the close sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingHandler : MonoBehaviour
{
	public const int POPUP_ID = 6;

	public static SettingHandler instance;

	public Toggle toggleSound;

	public bool isShow;

	void Awake()
	{
		instance = this;
		Global.setting = this;
		toggleSound.onValueChanged.AddListener(onToggleSound);
	}

	public void show()
	{
		if (isShow)
		{
			return;
		}
		isShow = true;
		gameObject.SetActive(true);
		// The toggle takes the stored setting before it is seen; if this changes isOn,
		// onToggleSound runs and saves the same value again.
		toggleSound.isOn = Global.sound.isSoundOn;
		InterfaceHandler.ShowAPopup();
		UIManager.instance.setEnableGround(false);
		Global.sound.play_popup_open();
		Global.popupList.AddPopup(POPUP_ID);
	}

	public void hide()
	{
		if (!isShow)
		{
			return;
		}
		Global.sound.play_popup_close();
		deactive();
	}

	// closes the settings without a sound (all popups closing at once)
	public static void HideSilence()
	{
		if (instance != null && instance.isShow)
		{
			instance.deactive();
		}
	}

	void deactive()
	{
		isShow = false;
		gameObject.SetActive(false);
		InterfaceHandler.HideAPopup();
		UIManager.instance.setEnableGround(true);
		Global.popupList.RemovePopup(POPUP_ID);
	}

	public void onToggleSound(bool isOn)
	{
		Global.sound.SetSoundOn(isOn);
	}
}
