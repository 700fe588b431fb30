using Farm;
using UnityEngine;

// the photo screen: the HUD hides so the garden can be shot, then the photo is shared to the feed
public class TakeScreenShotControl : MonoBehaviour
{
	public static TakeScreenShotControl instance;

	public GameObject panel;

	public bool isShow;
	public ResponseZaloFeedUserPhoto info;

	void Awake()
	{
		instance = this;
	}

	public void Show(ResponseZaloFeedUserPhoto resp)
	{
		info = resp;
		isShow = true;
		panel.SetActive(true);
		Global.UImanager.SS_Hidehud();
		Global.sound.play_popup_open();
	}

	public void Hide()
	{
		if (!isShow)
		{
			return;
		}
		isShow = false;
		panel.SetActive(false);
		Global.UImanager.SS_ShoHud();
		Global.sound.play_popup_close();
	}

	// the shared photo is counted by the server, which gives its bonus (UserData.ScreenShot_handleCountFeed)
	public void onClickShare()
	{
		UserData.instance.sendRequest(CommandId.ZALO_COUNT_FEED_PHOTO, new RequestZaloCountFeedPhoto());
		Hide();
	}

	public void onClickClose()
	{
		Hide();
	}
}
