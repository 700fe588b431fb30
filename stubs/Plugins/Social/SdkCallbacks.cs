// Stands in for the native SDK bridge: answers of the sign-in SDKs arrive on a later frame, as native callbacks do.
using System;
using System.Collections.Generic;
using UnityEngine;

class SdkCallbacks : MonoBehaviour
{
	static SdkCallbacks runner;
	readonly Queue<Action> pending = new Queue<Action>();

	public static void Later(Action answer)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("SdkCallbacks");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<SdkCallbacks>();
		}
		runner.pending.Enqueue(answer);
	}

	void Update()
	{
		for (int n = pending.Count; n > 0; n--)
			pending.Dequeue()();
	}
}
