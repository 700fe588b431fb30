/*
 * Play records the resting scale and restarts the clock, Update grows and shrinks the object each
 * frame from that scale, and Stop puts the resting scale back and drops the callback.
 */
using UnityEngine;

// a short pulse: the object grows to maxScale and back, then the callback runs
public class ScaleEffect : MonoBehaviour
{
	public float maxScale = 1.2f;
	public float duration = 0.4f;

	Vector3 baseScale = Vector3.one;
	float elapsed;
	bool isPlaying;
	Callback onDone;

	public void Play(Callback cb = null)
	{
		// A replay during a pulse keeps the earlier base, so the grown scale is never taken as the
		// rest size.
		if (!isPlaying)
		{
			baseScale = transform.localScale;
		}
		onDone = cb;
		elapsed = 0;
		isPlaying = true;
	}

	public void Stop()
	{
		if (isPlaying)
		{
			transform.localScale = baseScale;
		}
		isPlaying = false;
		onDone = null;
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / duration);
		// The factor 1 - |2t - 1| rises from 0 to 1 and back; with maxScale 1.2, t = 0.25 gives
		// 1.1 and t = 0.5 gives 1.2.
		transform.localScale = baseScale * Mathf.Lerp(1f, maxScale, 1f - Mathf.Abs(t * 2f - 1f));
		if (t >= 1f)
		{
			// The callback is held aside because Stop clears onDone.
			Callback cb = onDone;
			Stop();
			if (cb != null)
			{
				cb();
			}
		}
	}
}
