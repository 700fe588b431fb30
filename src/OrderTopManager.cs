using UnityEngine;
using UnityEngine.UI;

// What the order board draws above each customer place (index = ClientOrderHandler.clientID): the delivery and cancel
// buttons, the wait clock of an empty place with its quick-buy button, and the box the customer takes away.
public class OrderTopManager : MonoBehaviour
{
	public static OrderTopManager instance;

	public GameObject container;
	public SkeletonAnimation[] boxes;
	public GameObject[] deliveryBtns;
	public GameObject[] cancelBtns;
	public GameObject[] waitClock;
	public Text[] waitClockText;
	public Image[] quickBuyImgs;
	public Text[] quickBuyTexts;

	void Awake()
	{
		instance = this;
	}

	public void Show()
	{
		container.SetActive(true);
	}

	public void Hide()
	{
		container.SetActive(false);
	}

	public void ClearPlace(int index)
	{
		boxes[index].gameObject.SetActive(false);
		deliveryBtns[index].SetActive(false);
		cancelBtns[index].SetActive(false);
		waitClock[index].SetActive(false);
	}

	public void OnClickDelivery(int index)
	{
		OrderManager.instance.orderHandlers[index].Delivery();
	}

	public void OnClickCancel(int index)
	{
		OrderManager.instance.orderHandlers[index].Cancel();
	}

	// the next customer comes at once, for the diamonds shown on the clock
	public void OnClickQuickBuy(int index)
	{
		ClientOrderHandler handler = OrderManager.instance.orderHandlers[index];
		if (OrderManager.s_ShowMode == OrderManager.Mode.Fish)
		{
			if (handler.currentFishOrder != null && UserData.instance.isEnoughDiamond(handler.passWaitFishDiamond, true))
			{
				UserData.instance.requestCancelWaitTimeFishOrder(handler.orderID);
			}
		}
		else if (UserData.instance.isEnoughDiamond(handler.passWaitDiamond, true))
		{
			UserData.instance.requestCancelWaitTimeOrder(index + 1);
		}
	}
}
