using System.Collections.Generic;
using Farm;

// the seasonal collect events: their constants, the event items collected, the gifts, the points and the event shop
public class EventCollectController
{
	public static EventCollectController instance;

	List<MsgEventCollectItem> lstEventCollectInfo = new List<MsgEventCollectItem>();
	List<EventInfo> lstEventInfo = new List<EventInfo>();
	List<MsgEventItemSale> lstShopInfo = new List<MsgEventItemSale>();

	public void Init()
	{
		instance = this;
	}

	static bool IsRunning(MsgEventCollectItem info)
	{
		long now = UserData.getServerTimeLong();
		return info.StartDate <= now && now < info.EndDate;
	}

	List<MsgEventCollectItem> GetRunningEvents()
	{
		List<MsgEventCollectItem> running = new List<MsgEventCollectItem>();
		foreach (MsgEventCollectItem info in lstEventCollectInfo)
		{
			if (IsRunning(info))
			{
				running.Add(info);
			}
		}
		return running;
	}

	public void UpdateEventInfo(List<MsgEventCollectItem> events)
	{
		lstEventCollectInfo = events ?? new List<MsgEventCollectItem>();
	}

	public void AddEventInfoTolist(EventInfo info)
	{
		lstEventInfo.RemoveAll(e => e.eventname == info.eventname);
		lstEventInfo.Add(info);
	}

	public List<EventInfo> GetListEventInfo()
	{
		return lstEventInfo;
	}

	public List<MsgEventCollectItem> GetLstEventCollectInfo()
	{
		return lstEventCollectInfo;
	}

	public MsgEventCollectItem GetEventInfoConstFromEventid(string eventId)
	{
		return lstEventCollectInfo.Find(e => e.EventId == eventId);
	}

	// an event icon is shown while an event runs that the player's level opens
	public bool HasEventActive()
	{
		foreach (EventInfo info in lstEventInfo)
		{
			if (info.endTime > UserData.getServerTimeLong() && UserData.instance.level >= info.requireLevel)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasEventCollectActive()
	{
		return GetRunningEvents().Count > 0;
	}

	// the id of the index-th running event; empty when there is none
	public string GetEventIdformIndex(int index)
	{
		List<MsgEventCollectItem> running = GetRunningEvents();
		return index >= 0 && index < running.Count ? running[index].EventId : string.Empty;
	}

	public string GetEventCollectName()
	{
		return GetEventIdformIndex(0);
	}

	// a gift box takes one of each item of the event's set
	public bool EnoughItemToExchange(string eventId)
	{
		MsgEventCollectItem info = GetEventInfoConstFromEventid(eventId);
		if (info == null || info.CollectedItems.Count == 0)
		{
			return false;
		}
		foreach (MsgItem item in info.CollectedItems)
		{
			if (item.Amount < 1)
			{
				return false;
			}
		}
		return true;
	}

	public void UpdateEventCollectionItem(string eventId, List<MsgItem> items)
	{
		MsgEventCollectItem info = GetEventInfoConstFromEventid(eventId);
		if (info != null && items != null)
		{
			info.CollectedItems = items;
		}
	}

	public void UpdateEventGiftInfos(string eventId, List<MsgEventGift> gifts)
	{
		MsgEventCollectItem info = GetEventInfoConstFromEventid(eventId);
		if (info != null && gifts != null)
		{
			info.GiftInfo = gifts;
		}
	}

	public void UpdateEventCurPoint(string eventId, int point)
	{
		MsgEventCollectItem info = GetEventInfoConstFromEventid(eventId);
		if (info != null)
		{
			info.TotalGiftPoint = point;
		}
	}

	// event items (category 19) are counted in the collection of the event they belong to; a new one goes to the running event
	public void IncreaseEventItem(int type, int amount)
	{
		foreach (MsgEventCollectItem info in lstEventCollectInfo)
		{
			MsgItem item = info.CollectedItems.Find(i => i.Type == type);
			if (item != null)
			{
				item.Amount = System.Math.Max(0, item.Amount + amount);
				return;
			}
		}
		List<MsgEventCollectItem> running = GetRunningEvents();
		if (running.Count > 0 && amount > 0)
		{
			running[0].CollectedItems.Add(new MsgItem { Category = (int)ItemCategory.EVENT_ITEM, Type = type, Amount = amount });
		}
	}

	public void DescreaseEventItem(int type, int amount)
	{
		IncreaseEventItem(type, -amount);
	}

	public long GetEvenItemCount(int type)
	{
		long count = 0;
		foreach (MsgEventCollectItem info in lstEventCollectInfo)
		{
			foreach (MsgItem item in info.CollectedItems)
			{
				if (item.Type == type)
				{
					count += item.Amount;
				}
			}
		}
		return count;
	}

	public void UpdateEventShopInfo(List<MsgEventItemSale> items)
	{
		lstShopInfo = items ?? new List<MsgEventItemSale>();
	}

	public List<MsgEventItemSale> GetEventShopInfo()
	{
		return lstShopInfo;
	}

	// what the shop shows now: the items on show of the running events
	public List<MsgEventItemSale> GetActiveEventShopInfo()
	{
		List<MsgEventItemSale> active = new List<MsgEventItemSale>();
		foreach (MsgEventItemSale item in lstShopInfo)
		{
			MsgEventCollectItem info = GetEventInfoConstFromEventid(item.EventId);
			if (item.IsShowing && info != null && IsRunning(info))
			{
				active.Add(item);
			}
		}
		return active;
	}
}
