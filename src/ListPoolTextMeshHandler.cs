/*
 * The same keyed registry as ListPoolHandler but for ListPoolTextMesh pools, reached through a
 * static instance that each Awake overwrites.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ListPoolTextMeshHandler : MonoBehaviour
{
	public static ListPoolTextMeshHandler instance;

	public Dictionary<string,ListPoolTextMesh> dictionaryListPool = new Dictionary<string, ListPoolTextMesh> ();

	void Awake ()
	{
		instance = this;
	}

	public bool containListPool (string _key)
	{
		return dictionaryListPool.ContainsKey (_key);
	}

	public void addListPool (string _key, ListPoolTextMesh _value)
	{
		// A duplicate key throws, so check containListPool first.
		dictionaryListPool.Add (_key, _value);
	}

	public ListPoolTextMesh getListPoolByKey (string _key)
	{
		// An unknown key throws KeyNotFoundException.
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
