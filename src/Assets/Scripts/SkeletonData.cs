/*
 * Defines the two sync actions, load and save, with codes one and two.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Farm {
	public enum SyncDataAction
	{
		LOAD = 1,
		SAVE = 2
	}
}
