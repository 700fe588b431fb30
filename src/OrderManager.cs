using UnityEngine;
using System.Collections.Generic;
using Farm;

// The customers' order board: in Bag mode the customers ask for bags of flowers, eggs and seeds (quest orders),
// in Fish mode they buy the penguin's fish. Each ClientOrderHandler is one customer place; OrderTopManager holds the
// buttons, clocks and boxes drawn above them.
public class OrderManager : MonoBehaviour
{
	public enum Mode
	{
		Bag,
		Fish
	}

	public static OrderManager instance;
	public static Mode s_ShowMode = Mode.Bag;
	// set at every login: deliveries locked while waiting for a reply are released
	public static bool needReleaseLock;

	public GameObject container;
	public ClientOrderHandler[] orderHandlers;

	[HideInInspector]
	public int currentSelectedClientID = -1;

	private bool m_IsShow;
	private List<MsgPenguinOrder> loadedFishOrders;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (needReleaseLock)
		{
			needReleaseLock = false;
			if (m_IsShow)
			{
				foreach (ClientOrderHandler handler in orderHandlers)
				{
					if (handler.clientID >= 0 && handler.gameObject.activeSelf)
					{
						handler.ReleaseLock();
					}
				}
			}
		}
		if (!m_IsShow)
		{
			return;
		}
		if (s_ShowMode == Mode.Fish)
		{
			if (loadedFishOrders != UserData.instance.userListPenguinOrder)
			{
				LoadFishOrders();
			}
			foreach (ClientOrderHandler handler in orderHandlers)
			{
				handler.UpdateFishOrder(true);
			}
		}
		else
		{
			foreach (ClientOrderHandler handler in orderHandlers)
			{
				if (handler.currentQuestData != null)
				{
					handler.UpdateClient(true);
				}
			}
		}
	}

	public static void ShowStatic()
	{
		if (instance != null)
		{
			instance.Show(Mode.Bag);
		}
	}

	public void Show(Mode mode)
	{
		if (mode != s_ShowMode)
		{
			ResetClients();
		}
		s_ShowMode = mode;
		currentSelectedClientID = -1;
		container.SetActive(true);
		OrderTopManager.instance.Show();
		m_IsShow = true;
		if (mode == Mode.Bag)
		{
			UpdateOrderBag();
			UserData.instance.requestOrderQuestData();
		}
		else
		{
			LoadFishOrders();
			UserData.instance.requestFishOrder();
		}
		Global.sound.play_popup_open();
	}

	public void Hide()
	{
		foreach (ClientOrderHandler handler in orderHandlers)
		{
			handler.CheckInvoking();
			handler.HideDetail();
		}
		currentSelectedClientID = -1;
		container.SetActive(false);
		OrderTopManager.instance.Hide();
		m_IsShow = false;
		Global.sound.play_popup_close();
	}

	public bool isShow()
	{
		return m_IsShow;
	}

	// a customer was touched: show its order (touching it again hides it)
	public void OnClickClient(int clientID)
	{
		if (clientID < 0 || clientID >= orderHandlers.Length)
		{
			return;
		}
		if (currentSelectedClientID >= 0 && currentSelectedClientID < orderHandlers.Length)
		{
			orderHandlers[currentSelectedClientID].HideDetail();
		}
		if (currentSelectedClientID == clientID)
		{
			currentSelectedClientID = -1;
			return;
		}
		currentSelectedClientID = clientID;
		orderHandlers[clientID].ShowDetail();
	}

	// the customer has gone (order delivered or refused): nothing is selected there any more
	public void ClickOnFinishedOrder(int clientID)
	{
		if (currentSelectedClientID == clientID)
		{
			currentSelectedClientID = -1;
		}
	}

	// the bag orders were loaded or changed (UserData.userOrderQuestData)
	public void UpdateOrderBag()
	{
		if (s_ShowMode != Mode.Bag)
		{
			return;
		}
		bool[] loaded = new bool[orderHandlers.Length];
		MsgUserQuest quests = UserData.instance.userOrderQuestData;
		if (quests != null && quests.Quest != null)
		{
			foreach (MsgQuestProgress order in quests.Quest.DailyOrders)
			{
				int index = order.Id - 1;
				if (index >= 0 && index < orderHandlers.Length)
				{
					orderHandlers[index].LoadOrder(order, true);
					loaded[index] = true;
				}
			}
		}
		for (int i = 0; i < orderHandlers.Length; i++)
		{
			if (!loaded[i])
			{
				orderHandlers[i].currentQuestData = null;
				ClearClient(i);
			}
		}
	}

	// the fish order orderID was cancelled or its wait skipped: the fish orders are read again
	public void UpdateOrderFish(int orderID)
	{
		if (currentSelectedClientID >= 0 && currentSelectedClientID < orderHandlers.Length && orderHandlers[currentSelectedClientID].orderID == orderID)
		{
			orderHandlers[currentSelectedClientID].HideDetail();
			currentSelectedClientID = -1;
		}
		if (s_ShowMode == Mode.Fish)
		{
			LoadFishOrders();
		}
	}

	// the fish of order orderID was sold: its customer takes the box and leaves
	public void SpawnOrderFishRewards(int orderID, List<MsgItem> rewards)
	{
		foreach (ClientOrderHandler handler in orderHandlers)
		{
			if (handler.orderID == orderID && handler.clientID >= 0)
			{
				handler.SpawnReward(rewards);
				return;
			}
		}
	}

	void LoadFishOrders()
	{
		loadedFishOrders = UserData.instance.userListPenguinOrder;
		for (int i = 0; i < orderHandlers.Length; i++)
		{
			if (loadedFishOrders != null && i < loadedFishOrders.Count)
			{
				orderHandlers[i].LoadOrder(i, loadedFishOrders[i]);
			}
			else
			{
				orderHandlers[i].currentFishOrder = null;
				ClearClient(i);
			}
		}
	}

	// the place has no order: no customer, clock or buttons there
	void ClearClient(int index)
	{
		ClientOrderHandler handler = orderHandlers[index];
		handler.CheckInvoking();
		handler.isShow = false;
		handler.gameObject.SetActive(false);
		if (currentSelectedClientID == index)
		{
			currentSelectedClientID = -1;
		}
		OrderTopManager.instance.ClearPlace(index);
	}

	void ResetClients()
	{
		for (int i = 0; i < orderHandlers.Length; i++)
		{
			ClearClient(i);
		}
	}
}
