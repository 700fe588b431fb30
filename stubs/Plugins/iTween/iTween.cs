// Stands in for iTween (Hash, ValueTo, Stop): a value tween that sends each frame's value to its onupdate method.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutQuad
	}

	static readonly List<iTween> tweens = new List<iTween>();

	float from;
	float to;
	float time;
	float delay;
	float elapsed;
	EaseType easeType;
	GameObject onUpdateTarget;
	string onUpdate;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			hashTable[args[i]] = args[i + 1];
		return hashTable;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = Convert.ToSingle(args["from"]);
		tween.to = Convert.ToSingle(args["to"]);
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		// A missing easetype gives linear here, and a string name is not read. iTween defaults to
		// easeOutExpo and also accepts the ease type by name.
		tween.easeType = args["easetype"] is EaseType ease ? ease : EaseType.linear;
		tween.onUpdateTarget = args["onupdatetarget"] as GameObject ?? target;
		tween.onUpdate = args["onupdate"] as string;
		tweens.Add(tween);
	}

	public static void Stop()
	{
		foreach (iTween tween in tweens.ToArray())
			Destroy(tween);
		tweens.Clear();
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		if (easeType == EaseType.easeOutQuad)
			t = -t * (t - 2f);
		if (onUpdate != null && onUpdateTarget != null)
			onUpdateTarget.SendMessage(onUpdate, from + (to - from) * t, SendMessageOptions.DontRequireReceiver);
		if (elapsed - delay >= time)
		{
			tweens.Remove(this);
			Destroy(this);
		}
	}

	void OnDestroy()
	{
		tweens.Remove(this);
	}
}
