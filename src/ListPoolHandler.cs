/*
 * Holds ListPool instances keyed by prefab name behind a static instance set in Awake, so this
 * component must be awake before ListPool.initpool runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// simple list pool
/// </summary>
public class ListPoolHandler : MonoBehaviour
{
	public static ListPoolHandler instance;

	public Dictionary<string,ListPool> dictionaryListPool = new Dictionary<string, ListPool> ();

	void Awake ()
	{
		instance = this;
	}

	public bool containListPool (string _key)
	{
		return dictionaryListPool.ContainsKey (_key);
	}

	public void addListPool (string _key, ListPool _value)
	{
		// Add throws on a duplicate key, so callers check containListPool first.
		dictionaryListPool.Add (_key, _value);
	}

	public ListPool getListPoolByKey (string _key)
	{
		// Throws KeyNotFoundException for an unknown key.
		return dictionaryListPool [_key];
	}

	public void removeKey (string _key)
	{
		dictionaryListPool.Remove (_key);
	}

	public void removeAll ()
	{
		dictionaryListPool.Clear ();
	}
}
