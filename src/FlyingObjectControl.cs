/*
 * Each gain or cost becomes a FlyingResourceItem from a pool: Spawn reuses the first inactive one
 * or makes a new one, places it and gives it the category, type and amount. SpamObject also sends
 * an icon from the same point to flyTarget through a second pool of tweens, each hiding its own
 * object when done. Money types are first mapped to item categories. Delays and the arrival
 * callback run as coroutines of this component, so they stop if its object is deactivated or
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;

// shows what the player gains or pays where it happens: the item's icon with "+N" or "-N" rising (FlyingResourceItem);
// the items gained through SpamObject also fly on to the storage button
public class FlyingObjectControl : MonoBehaviour
{
	public GameObject prefabResource;
	public GameObject prefabObject;
	public Transform container;
	public Transform flyTarget;
	public float itemSpace = 0.5f;
	public float flyTime = 0.8f;

	List<FlyingResourceItem> resourceItems = new List<FlyingResourceItem>();
	List<TweenPosition> flyingObjects = new List<TweenPosition>();

	protected virtual void Awake()
	{
		// The last instance to wake becomes Global.SpamItem.
		Global.SpamItem = this;
	}

	static int GetMoneyCategory(MoneyType moneyType, out int type)
	{
		// type stays 0 except for the bonus stamp, a stuff item; pet hearts map to ITEM_STATIC,
		// and any other money type falls back to gold.
		type = 0;
		switch (moneyType)
		{
			case MoneyType.USE_DIAMOND:
				return (int)ItemCategory.DIAMOND;
			case MoneyType.USE_BONUS_STAMP:
				type = ItemTypeId.ITEM_BONIUS_STAMP;
				return (int)ItemCategory.STUFF;
			case MoneyType.USE_PET_HEART:
				return (int)ItemCategory.ITEM_STATIC;
			default:
				return (int)ItemCategory.GOLD;
		}
	}

	public void SpamResource(MoneyType moneyType, long amount, Vector3 position)
	{
		int type;
		int cat = GetMoneyCategory(moneyType, out type);
		SpamResource(cat, type, amount, position);
	}

	public void SpamResource(int cat, int type, long amount, Vector3 position)
	{
		Spawn(cat, type, amount, position);
	}

	public void SpamResource(MsgItem item, Vector3 position)
	{
		if (item != null)
		{
			Spawn(item.Category, item.Type, item.Amount, position);
		}
	}

	public void SpamResource(List<MsgItem> items, Vector3 position, float delay = 0f)
	{
		if (items == null || items.Count == 0)
		{
			return;
		}
		if (delay > 0f)
		{
			// The list is copied, so changes made to it after the call don't change what appears
			// later.
			StartCoroutine(SpamLater(new List<MsgItem>(items), position, delay, null));
			return;
		}
		for (int i = 0; i < items.Count; i++)
		{
			// Items stack downward by itemSpace: three items at y 0 with 0.5 show at 0, -0.5 and
			// -1.
			Spawn(items[i].Category, items[i].Type, items[i].Amount, position + new Vector3(0f, -i * itemSpace, 0f));
		}
	}

	public void SpamObject(int cat, int type, long amount, Vector3 position)
	{
		Spawn(cat, type, amount, position);
		Fly(cat, type, position);
	}

	public void SpamObject(MsgItem item, Vector3 position)
	{
		if (item != null)
		{
			SpamObject(item.Category, item.Type, item.Amount, position);
		}
	}

	// onArrived is called once the last icon has reached the storage
	public void SpamObject(List<MsgItem> items, Vector3 position, CallbackNonParam onArrived = null)
	{
		if (items == null)
		{
			items = new List<MsgItem>();
		}
		SpamResource(items, position);
		foreach (MsgItem item in items)
		{
			Fly(item.Category, item.Type, position);
		}
		if (onArrived != null)
		{
			// onArrived waits flyTime, the same duration set on each icon's tween, not for the
			// tweens themselves to finish.
			StartCoroutine(SpamLater(null, position, flyTime, onArrived));
		}
	}

	IEnumerator SpamLater(List<MsgItem> items, Vector3 position, float delay, CallbackNonParam onDone)
	{
		yield return new WaitForSeconds(delay);
		if (items != null)
		{
			SpamResource(items, position);
		}
		if (onDone != null)
		{
			onDone();
		}
	}

	void Spawn(int cat, int type, long amount, Vector3 position)
	{
		// A pooled item is free while its object is inactive; the finish callback is hooked once,
		// when the item is made.
		FlyingResourceItem item = resourceItems.Find(i => !i.gameObject.activeSelf);
		if (item == null)
		{
			GameObject go = Instantiate(prefabResource, container, false);
			item = go.GetComponent<FlyingResourceItem>();
			item.twPos.SetOnFinished(item.callback);
			resourceItems.Add(item);
		}
		item.gameObject.SetActive(true);
		item.transform.position = position;
		item.init(cat, type, amount);
	}

	void Fly(int cat, int type, Vector3 position)
	{
		// Without the prefab or the target nothing flies, so SpamObject then acts as SpamResource
		// does.
		if (prefabObject == null || flyTarget == null)
		{
			return;
		}
		TweenPosition tween = flyingObjects.Find(t => !t.gameObject.activeSelf);
		if (tween == null)
		{
			GameObject go = Instantiate(prefabObject, container, false);
			tween = go.GetComponent<TweenPosition>();
			// The closure holds this go, so each pooled tween hides its own object when it ends,
			// which puts it back in the pool.
			tween.SetOnFinished(delegate() { go.SetActive(false); });
			flyingObjects.Add(tween);
		}
		Image icon = tween.GetComponent<Image>();
		ResourceManager.getSprite(cat, type, ref icon);
		tween.gameObject.SetActive(true);
		// from and to are world positions, so the tween must work in world space.
		tween.worldSpace = true;
		tween.duration = flyTime;
		tween.from = position;
		tween.to = flyTarget.position;
		tween.ResetToBeginning();
		tween.PlayForward();
	}
}
