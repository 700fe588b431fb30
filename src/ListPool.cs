/*
 * Keeps reusable clones of a prefab. initpool registers the pool with ListPoolHandler under the
 * prefab's name, then fills the list up to a count. An item counts as free while it is inactive,
 * so callers take one with getItem and mark it used by activating it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;

/// <summary>
/// simple object pool
/// </summary>
public class ListPool : MonoBehaviour
{

	public GameObject gameObject;
	public List<GameObject> listItem;


	protected void initpool (int count)
	{
		if (!ListPoolHandler.instance.containListPool (gameObject.name))
		{
			ListPoolHandler.instance.addListPool (gameObject.name, this);
		}
		if (listItem == null)
		{
			listItem = new List<GameObject> ();
		} else
			listItem.Clear ();
		
		addToPool (count);
	}

	public void addToPool (int count)
	{
		while (listItem.Count < count)
		{
			GameObject _item = Instantiate (gameObject);

			listItem.Add (_item);
		}
		// Deactivates every item, including ones already handed out.
		reset ();
	}

	public GameObject getItem ()
	{
		GameObject _item = null;

		for (int i = 0; i < listItem.Count; i++)
		{
			if (!listItem [i].activeSelf)
			{
				_item = listItem [i];
				break;
			}
		}

		if (_item == null)
		{
			_item = Instantiate (gameObject);
			listItem.Add (_item);
		}

		// The item is returned still inactive, so calling again before activating it returns the
		// same clone.
		return _item;
	}

	void reset ()
	{
		for (int i = 0; i < listItem.Count; i++)
		{
			listItem [i].SetActive (false);
		}
	}
}
