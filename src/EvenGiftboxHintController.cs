/*
 * Shows and hides a hint board for one of four gift or event kinds when the object is pressed or
 * left. One of the init methods must run first to set HintType and the data it needs. Until then
 * HintType stays -1, so pointer events do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using static Languages;
using Farm;

public class EvenGiftboxHintController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
	
	private const int HINT_EVENT = 0;
	private const int HINT_TICHLUYGIFT = 1;
	private const int HINT_SPECIALREWARD = 2;
	private const int HINT_LUCKYCHESTGIFT = 3;
	
	private int HintType = -1;
	
	public string GiftId;
	
	public string EventId;
	
	private List<MsgItem> tichluyItem;
	
	void Start () {}
	
	void Update () {}
	
	public void init_tichluyGift(List<MsgItem> items)
	{
		this.HintType = HINT_TICHLUYGIFT;
		this.tichluyItem = items;
	}
	
	public void init_event(string eventid)
	{
		this.HintType = HINT_EVENT;
		
		this.EventId = eventid;
	}
	
	public void init_specialreward(string giftboxid)
	{
		this.HintType = HINT_SPECIALREWARD;
		
		this.GiftId = giftboxid;
	}
	
	public void init_luckychestgiftbox()
	{
		this.HintType = HINT_LUCKYCHESTGIFT;
	}
	
	#region IPointerHandlers implementation
	public void OnPointerDown (PointerEventData dataName)
	{
		switch(this.HintType)
		{
			case HINT_TICHLUYGIFT:
				// A null item list skips the board.
				if(this.tichluyItem != null) EventHintBoardControl.instance.showTichluygift(this.tichluyItem, this.transform.position);
				break;
			case HINT_EVENT:
				EventHintBoardControl.instance.showEventInfo(this.EventId, this.transform.position);
				break;
			case HINT_SPECIALREWARD:
				// The gift is looked up by id on each press. An unknown id shows nothing.
				MsgEventGift gift = UIEventCollectManager.instance.GetGiftboxInfo(this.GiftId);
				if(gift != null) EventHintBoardControl.instance.showEventSpecialReward(gift, this.transform.position);
				break;
			case HINT_LUCKYCHESTGIFT:
				// While the level-up screen is shown, pressing does not open the lucky chest
				// board.
				if(LevelUpControl.isShow) return;
				List<MsgItem> items = UIEventCollectManager.instance.Lucky_getListSpecialGift();
				if(items != null)
				{
					EventHintBoardControl.instance.showLuckyChestGift(items, this.transform.position);
				}
				break;
		}
	}

	/// <summary>
	/// Hiding happens even when pressing showed nothing.
	/// </summary>
	public void OnPointerExit (PointerEventData dataName)
	{
		switch(this.HintType)
		{
			case HINT_TICHLUYGIFT:
				EventHintBoardControl.instance.hideTichluygift();
				break;
			case HINT_EVENT:
				EventHintBoardControl.instance.hideEventInfo();
				break;
			case HINT_SPECIALREWARD:
				EventHintBoardControl.instance.hideEventSpecialReward();
				break;
			case HINT_LUCKYCHESTGIFT:
				EventHintBoardControl.instance.hideLuckyChestGift();
				break;
		}
	}

	/// <summary>
	/// Left empty; the board hides on exit, not on release.
	/// </summary>
	public void OnPointerUp (PointerEventData dataName)
	{
	}

	#endregion
}
