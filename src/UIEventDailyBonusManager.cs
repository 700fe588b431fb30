using Farm;
using UnityEngine;

// the special day of the event: its popup asks the server for the day's gift, which then waits in the HUD gift box
public class UIEventDailyBonusManager : MonoBehaviour
{
	public enum STATE
	{
		NONE,
		GIFT_BOX,
	}

	public static UIEventDailyBonusManager instance;

	public GameObject panel;
	public SkeletonAnimation anim;

	public STATE state = STATE.NONE;

	void Awake()
	{
		instance = this;
	}

	public void Show()
	{
		panel.SetActive(true);
		ResourceManager.getAnim(EventCollectController.instance.GetEventIdformIndex(0).ToLower() + "_dailybonus", anim);
		anim.state.SetAnimation(0, "act_santa2", true);
		Global.sound.play_popup_open();
	}

	// UserData.handleRequestSpecialDayGift keeps the gift and sets GIFT_BOX
	public void OnClickGetGift()
	{
		panel.SetActive(false);
		UserData.instance.sendRequest(CommandId.GET_EVENT_SPECIAL_DAY_GIFT, new RequestSpecialDayGift());
	}

	public void OnClickClose()
	{
		panel.SetActive(false);
		Global.sound.play_popup_close();
	}

	// the gift is taken: the popup and its animation data are let go
	public void ReleaseResource()
	{
		panel.SetActive(false);
		anim.skeletonDataAsset = null;
	}
}
