/*
 * Load reads the boosts of the garden on screen (a friend's or the player's own), turns on the
 * matching decors, totals the buffs from the player's own gardens and may send an automatic use.
 * Each use goes through Use, which remembers the boost id and sends the request. Reload, run after
 * the server's answer, takes one of that item out of storage and then loads again. OnClickBase
 * rebuilds the selection list from the owned items each time the base is touched.
 */
using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;

// the decors of the garden (butterflies and bees, Defines.GardenBoost): the decor base where the player puts one of his
// garden boost items, the decors active in the garden shown, and the automatic use of a boost item when none is active
public class DecorManager : MonoBehaviour
{
	public const int POPUP_ID = 29;
	public const int REQUIRE_LEVEL = 6;

	public static DecorManager instance;
	/// <summary>
	/// Set when Load sends an automatic use; while it is true, later Loads send no other automatic
	/// use.
	/// </summary>
	public static bool sIsSendingAutoActivate;
	/// <summary>
	/// Whether Load uses a boost item by itself; SetAuto sets it, and OnClickAuto only asks the
	/// server for the opposite value.
	/// </summary>
	public static bool sAutoUse;

	public GameObject decorBase;
	// by boost id - 1
	public GameObject[] decors;
	public GameObject selectionDialog;
	public Transform itemContainer;
	public GameObject pf_item;
	public GameObject autoOnMark;

	/// <summary>
	/// The boost id of the last use request, 0 when there is none; Reload removes one of it and
	/// resets it, so a second Reload removes nothing.
	/// </summary>
	int pendingBoostId;
	List<GameObject> items = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// A missing dictionary, a missing garden or a null list all give a new empty list, so callers
	/// can count and search without null checks.
	/// </summary>
	static List<MsgGardenBoost> GetBoosts(int gardenID, bool isFriend)
	{
		Dictionary<int, List<MsgGardenBoost>> boosts = isFriend ? GardenManager.friendGardenBoosts : GardenManager.userGardenBoosts;
		List<MsgGardenBoost> list;
		if (boosts != null && boosts.TryGetValue(gardenID, out list) && list != null)
		{
			return list;
		}
		return new List<MsgGardenBoost>();
	}

	public void Load()
	{
		bool isFriend = UserData.s_isInFriendGarden;
		int gardenID = isFriend ? UserData.instance.CurrentFriendGardenId : UserData.instance.CurrentGardenId;
		List<MsgGardenBoost> boosts = GetBoosts(gardenID, isFriend);
		for (int i = 0; i < decors.Length; i++)
		{
			// decors[i] shows when a boost of the garden has BoostId i + 1: boosts 1 and 3 on
			// three decors turn on decors[0] and decors[2] and turn off decors[1].
			decors[i].SetActive(boosts.Exists(b => b.BoostId == i + 1));
		}
		// The buffs come only from the player's own gardens, even while a friend's garden is
		// shown, so they don't change with the garden on screen.
		List<MsgGardenBoost> userBoosts = new List<MsgGardenBoost>();
		if (GardenManager.userGardenBoosts != null)
		{
			foreach (List<MsgGardenBoost> list in GardenManager.userGardenBoosts.Values)
			{
				userBoosts.AddRange(list);
			}
		}
		ActiveDecorBuffDialogHandler.UpdateBoosts(userBoosts);
		if (!UserData.s_isInPetHouse)
		{
			ShowBase();
		}
		// The automatic use needs the player's own garden, no active boost, auto on, no automatic
		// request already sent and level 6 or more; the loop breaks after the lowest owned id, so
		// at most one request goes out, and with no items the flag stays false.
		if (!isFriend && sAutoUse && boosts.Count == 0 && !sIsSendingAutoActivate && UserData.instance.level >= REQUIRE_LEVEL)
		{
			foreach (KeyValuePair<int, long> item in GetBoostItems())
			{
				sIsSendingAutoActivate = true;
				Use(item.Key);
				break;
			}
		}
	}

	// after a boost item was used (UserData.HandleResponseGardenBoostUse): it leaves the storage
	public void Reload()
	{
		// Only Use sets pendingBoostId, so a Reload with no use sent just reloads.
		if (pendingBoostId > 0)
		{
			UserData.instance.updateItemAmount(Defines.Category.CATEGORY_GARDEN_BOOST, pendingBoostId, 1, false);
			pendingBoostId = 0;
		}
		Load();
	}

	/// <summary>
	/// The garden boost items with an amount above 0, sorted by id ascending, so both the automatic
	/// use and the selection list take the lowest id first; a null category gives an empty list.
	/// </summary>
	List<KeyValuePair<int, long>> GetBoostItems()
	{
		List<KeyValuePair<int, long>> owned = new List<KeyValuePair<int, long>>();
		Dictionary<int, long> boostItems = UserData.instance.getCategogy(Defines.Category.CATEGORY_GARDEN_BOOST, false);
		if (boostItems != null)
		{
			foreach (KeyValuePair<int, long> item in boostItems)
			{
				if (item.Value > 0)
				{
					owned.Add(item);
				}
			}
		}
		owned.Sort((a, b) => a.Key.CompareTo(b.Key));
		return owned;
	}

	void Use(int boostId)
	{
		pendingBoostId = boostId;
		// The use always goes to CurrentGardenId, the player's own current garden.
		UserData.instance.RequestGardenBoostUse(boostId, UserData.instance.CurrentGardenId);
	}

	public void ShowBase()
	{
		decorBase.SetActive(!UserData.s_isInFriendGarden && UserData.instance.level >= REQUIRE_LEVEL);
	}

	public void HideBase()
	{
		decorBase.SetActive(false);
		CloseSelection();
	}

	public static void SetAuto(bool auto)
	{
		sAutoUse = auto;
		if (instance != null && instance.autoOnMark != null)
		{
			instance.autoOnMark.SetActive(auto);
		}
	}

	// the decor base touched: the boost items the player has
	public void OnClickBase()
	{
		// The old entries are destroyed and made again, so the counts shown match the storage when
		// the base is touched.
		foreach (GameObject go in items)
		{
			Destroy(go);
		}
		items.Clear();
		foreach (KeyValuePair<int, long> owned in GetBoostItems())
		{
			// A local copy per pass, so each button's listener keeps its own id.
			int boostId = owned.Key;
			GameObject go = Instantiate(pf_item, itemContainer, false);
			go.SetActive(true);
			Image icon = go.GetComponent<Image>();
			ResourceManager.getSprite(Defines.Category.CATEGORY_GARDEN_BOOST, boostId, ref icon);
			go.GetComponentInChildren<Text>().text = Utils.convertNumberToStringWithCommas(owned.Value);
			go.GetComponent<Button>().onClick.AddListener(delegate() { OnSelectBoost(boostId); });
			items.Add(go);
		}
		// The popup is added and the sound played only when the dialog was closed, so touching
		// again while open refreshes the list without adding POPUP_ID twice.
		if (!selectionDialog.activeSelf)
		{
			selectionDialog.SetActive(true);
			Global.popupList.AddPopup(POPUP_ID);
			Global.sound.play_popup_open();
		}
	}

	public void OnSelectBoost(int boostId)
	{
		Global.sound.play_click_open();
		Use(boostId);
		CloseSelection();
	}

	public void OnClickAuto()
	{
		UserData.instance.RequestGardenBoostUpdate(!sAutoUse);
	}

	public void CloseSelection()
	{
		// The check lets RemovePopup run once per opening; HideBase calls this even when the
		// dialog is closed.
		if (selectionDialog.activeSelf)
		{
			selectionDialog.SetActive(false);
			Global.popupList.RemovePopup(POPUP_ID);
		}
	}
}
