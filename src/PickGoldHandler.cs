using UnityEngine;

// The zone of a slot's gold stack where the pointer picks coins.
public class PickGoldHandler : MonoBehaviour
{
	// coins lie this far around the stack (GoldStackHandler scatters them so)
	const float HALF_WIDTH = 0.7f;
	const float HALF_HEIGHT = 0.5f;

	public GoldStackHandler script;

	private SlotHandler slot;
	private bool hasCenter;
	private Vector2 center;

	void Start()
	{
		slot = GetComponentInParent<SlotHandler>();
	}

	Vector2 Center()
	{
		if (!hasCenter)
		{
			center = new Vector2(script.transform.position.x, script.transform.position.y);
			hasCenter = true;
		}
		return center;
	}

	// the coins were laid out again, moved by diffX, diffY
	public void CalculateRect(float diffX, float diffY)
	{
		Vector2 c = Center();
		center = new Vector2(c.x + diffX, c.y + diffY);
	}

	bool IsPointerInZone()
	{
		Vector3 vec = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);
		Vector2 c = Center();
		return Mathf.Abs(vec.x - c.x) <= HALF_WIDTH && Mathf.Abs(vec.y - c.y) <= HALF_HEIGHT;
	}

	// the server collects the gold of several slots in one request (DragCollectingGoldHandler)
	public bool IsNewPickGold()
	{
		return DragCollectingGoldHandler.GetFeatureFlag() && DragCollectingGoldHandler.GetInstance() != null;
	}

	// a touch on the stack picks one coin
	public void CheckGoldZone()
	{
		if (IsPointerInZone())
		{
			script.ProcessMouseUp();
		}
	}

	// dragging over the stack: with multi-slot collecting all its coins go at once, else one coin
	public void CheckDragGoldZone()
	{
		if (!IsPointerInZone())
		{
			return;
		}
		if (!IsNewPickGold() || UserData.s_isInFriendGarden || slot == null || !slot.HavePlant())
		{
			script.ProcessMouseUp();
			return;
		}
		int coins = script.getCurrentCoinOnFloor();
		if (coins <= 0)
		{
			return;
		}
		long gold = (long)coins * slot.slotData.Plant.DropCoinValue;
		script.setCurrentCoinPicked(script.getCurrentCoinPicked() + coins);
		UserData.instance.updateItemAmount((int)Farm.ItemCategory.GOLD, 0, gold, true);
		UserData.instance.refreshHUD();
		DragCollectingGoldHandler.GetInstance().AddCoins((int)gold);
		DragCollectingGoldHandler.GetInstance().AddSlot(slot.slotData.Pos);
		script.PickAllCoin(false, true);
	}
}
