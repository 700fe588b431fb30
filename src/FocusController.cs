using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;

// the picker around the pot touched: the seeds (category 9) or pots (category 5) the player has, to drag onto the pots
public class FocusController : MonoBehaviour
{
	/// <summary>
	/// The pots tell a dragged seed from a dragged pot by these tags.
	/// </summary>
	public const string TAG_SEED = "seed_item";
	public const string TAG_POT = "pot_item";

	// an item ran out: the picker is built again and a drag of it stops
	public static bool s_bForceUpdate;
	// the focus was opened by a long press on the pot
	public static bool s_isPlantMode;

	public GameObject content;
	public Transform itemContainer;
	public GameObject pf_item;
	public GameObject finger;
	public Image upgradeImageIcon;

	public bool isShow;
	[HideInInspector]
	public GameObject seedFinger;

	SlotHandler curSlot;
	int curCat;
	GameObject potGlow;
	List<GameObject> items = new List<GameObject>();

	void Awake()
	{
		Global.focus = this;
	}

	void Update()
	{
		if (s_bForceUpdate)
		{
			// The flag is cleared first, so one request is handled on one frame.
			s_bForceUpdate = false;
			if (seedFinger != null)
			{
				ItemDragController idc = seedFinger.GetComponent<ItemInfoHolder>().dragController;
				// The drag stops when there is no item behind it, or none of it is left.
				if (idc == null || UserData.instance.getItemCount(idc.cat, idc.type) <= 0)
				{
					EndDrag();
				}
			}
			if (isShow)
			{
				BuildItems();
			}
		}
	}

	public void show(SlotHandler slot, int cat)
	{
		curSlot = slot;
		curCat = cat;
		isShow = true;
		content.SetActive(true);
		content.transform.position = slot.transform.position;
		BuildItems();
	}

	public void hide()
	{
		isShow = false;
		s_isPlantMode = false;
		content.SetActive(false);
		setPotGlowObject(null);
	}

	public void setPotGlowObject(GameObject glow)
	{
		// The old glow is turned off unless it is the same object being set again.
		if (potGlow != null && potGlow != glow)
		{
			potGlow.SetActive(false);
		}
		potGlow = glow;
	}

	void BuildItems()
	{
		foreach (GameObject go in items)
		{
			Destroy(go);
		}
		items.Clear();
		Dictionary<int, long> owned = UserData.instance.getCategogy(curCat, false);
		if (owned == null)
		{
			return;
		}
		foreach (KeyValuePair<int, long> kvp in owned)
		{
			// Items with a count of 0 or less are skipped, and in the pot category so is the pot
			// already in this slot.
			if (kvp.Value <= 0 || (curCat == (int)ItemCategory.SPECIAL_POT && curSlot != null && kvp.Key == curSlot.GetPotId()))
			{
				continue;
			}
			GameObject go = Instantiate(pf_item, itemContainer, false);
			// The gold price for an amount of 1, or 0 when the shop does not sell the item.
			MsgShopItem shopItem = UserData.instance.getShopItem(curCat, kvp.Key, MoneyType.USE_GOLD, 1);
			go.GetComponent<ItemDragController>().init(curCat, kvp.Key, kvp.Value, shopItem != null ? shopItem.PriceGold : 0);
			items.Add(go);
		}
	}

	// the finger takes the item; the pots act on it while the focus is hidden (SlotHandler.onDragItem)
	public void StartDrag(ItemDragController idc)
	{
		finger.tag = idc.cat == (int)ItemCategory.SPECIAL_POT ? TAG_POT : TAG_SEED;
		finger.GetComponent<ItemInfoHolder>().dragController = idc;
		Image fingerIcon = finger.GetComponent<Image>();
		if (fingerIcon != null)
		{
			ResourceManager.getSprite(idc.cat, idc.type, ref fingerIcon);
		}
		finger.transform.position = idc.transform.position;
		finger.SetActive(true);
		seedFinger = finger;
		// hide leaves seedFinger set, so the drag goes on after the picker closes; it also ends
		// plant mode.
		hide();
	}

	public void MoveDrag(Vector3 worldPosition)
	{
		if (seedFinger != null)
		{
			// The finger keeps its own z.
			seedFinger.transform.position = new Vector3(worldPosition.x, worldPosition.y, seedFinger.transform.position.z);
		}
	}

	public void EndDrag()
	{
		if (seedFinger != null)
		{
			seedFinger.SetActive(false);
			seedFinger = null;
		}
	}
}
