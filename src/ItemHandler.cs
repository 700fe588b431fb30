using Farm;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// an item's icon with its amount: in a friend's garden the player drags it into the friend's gift boxes
// (FriendGiftboxesHandler); a locked one only shows the item and its hint
public class ItemHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	public Image icon;
	public Text txtAmount;
	public GameObject lockObj;

	public int itemCat;
	public int itemType;
	public long itemAmount;
	// the most of it one gift holds
	public long maxGiftAmount;
	public bool isMoving;

	bool isLocked;
	bool isDragged;
	bool isHintShown;

	public void Lock(bool locked)
	{
		isLocked = locked;
	}

	public void Set(MsgItem item, bool showAmount)
	{
		itemCat = item.Category;
		itemType = item.Type;
		itemAmount = item.Amount;
		ResourceManager.getSprite(itemCat, itemType, ref icon);
		txtAmount.gameObject.SetActive(showAmount);
		txtAmount.text = "x" + Utils.convertNumberToStringWithCommas(itemAmount);
	}

	// a gift the player can give: how many he has, how many go in one gift, the level it needs
	public void Set(int cat, int type, long count, int maxGift, int level)
	{
		itemCat = cat;
		itemType = type;
		maxGiftAmount = maxGift;
		ResourceManager.getSprite(itemCat, itemType, ref icon);
		bool levelLocked = UserData.instance.level < level;
		isLocked = levelLocked;
		if (lockObj != null)
		{
			lockObj.SetActive(levelLocked);
		}
		SetAmount(count);
	}

	// a bird house gift: its amount, or the range it is drawn from
	public void SetBirdhouseGiftItem(int cat, int type, long amount, string range)
	{
		itemCat = cat;
		itemType = type;
		itemAmount = amount;
		ResourceManager.getSprite(itemCat, itemType, ref icon);
		txtAmount.text = string.IsNullOrEmpty(range) ? "x" + Utils.convertNumberToStringWithCommas(amount) : range;
	}

	public void SetAmount(long amount)
	{
		itemAmount = amount;
		txtAmount.text = Utils.convertNumberToStringWithCommas(itemAmount);
	}

	public void UpdateAmount(long delta)
	{
		SetAmount(itemAmount + delta);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (!isLocked && !isMoving && itemAmount > 0 && UserData.s_isInFriendGarden && FriendGiftboxesHandler.instance != null)
		{
			isDragged = true;
			FriendGiftboxesHandler.instance.SetCursor(gameObject);
		}
		else if (itemCat > 0 && Global.hintboard != null)
		{
			isHintShown = true;
			Global.hintboard.show(itemCat, itemType, transform.position);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (isDragged)
		{
			Vector3 point = Camera.main.ScreenToWorldPoint(eventData.position);
			transform.position = new Vector3(point.x, point.y, transform.position.z);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		isDragged = false;
		if (isHintShown)
		{
			isHintShown = false;
			Global.hintboard.hide();
		}
	}
}
