/*
 * Init rebuilds the gift widgets from the savings list and then sets the reached state;
 * UpdatePoint recounts reached marks whenever points change. The gifts list is the state that the
 * lookups by point mark and the exchange update read.
 */
using System.Collections.Generic;
using Farm;
using UnityEngine;

// the accumulated points of the event (tich luy): a gift at each point mark
public class UIEventTichluy : MonoBehaviour
{
	public static UIEventTichluy instance;

	public EventTichLuyGift pfGift;
	public Transform container;

	List<EventTichLuyGift> gifts = new List<EventTichLuyGift>();

	void Awake()
	{
		instance = this;
	}

	public void Init(List<MsgEventSaving> savings, int curPoint)
	{
		// Old widgets are destroyed first, so calling Init again replaces the gifts instead of
		// adding to them.
		foreach (EventTichLuyGift gift in gifts)
		{
			Destroy(gift.gameObject);
		}
		gifts.Clear();
		for (int i = 0; i < savings.Count; i++)
		{
			GameObject go = Instantiate(pfGift.gameObject);
			go.transform.SetParent(container, false);
			go.SetActive(true);
			EventTichLuyGift gift = go.GetComponent<EventTichLuyGift>();
			gift.Init(savings[i], i, savings.Count);
			gifts.Add(gift);
		}
		UpdatePoint(curPoint);
	}

	// the bar under the gifts fills up to the last mark reached
	public void UpdatePoint(int curPoint)
	{
		// Marks are counted, not matched in order: marks 10, 20, 30 with curPoint 25 give reached
		// 2.
		int reached = 0;
		foreach (EventTichLuyGift gift in gifts)
		{
			if (curPoint >= gift.GetcurPointmark())
			{
				reached++;
			}
			gift.UpdateMarkPoint();
		}
		if (gifts.Count > 0)
		{
			gifts[0].UpdateBar(gifts.Count, reached);
		}
	}

	public Vector3 GetPosOfPointMark(int pointMark)
	{
		foreach (EventTichLuyGift gift in gifts)
		{
			if (gift.GetcurPointmark() == pointMark)
			{
				return gift.Getpos();
			}
		}
		// With no gift at that mark, this object's own position is returned.
		return transform.position;
	}

	public void updateCallbackwhenExchangeGift(ResponseEventPointExchange resp)
	{
		foreach (EventTichLuyGift gift in gifts)
		{
			if (gift.GetcurPointmark() == resp.PointMark)
			{
				gift.updatewhenrevceivegift();
			}
		}
	}
}
