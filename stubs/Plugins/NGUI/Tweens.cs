// Stands in for the NGUI tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenRotation, EventDelegate) as ported to uGUI.
using AnimationOrTween;
using UnityEngine;
using UnityEngine.UI;

public class EventDelegate
{
	public delegate void Callback();
}

// Moves its value from 0 to 1 (forward) or 1 to 0 (reverse) over duration seconds after delay, then disables itself and calls onFinished.
public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;

	bool mStarted;
	float mStartTime;
	float mFactor;
	Direction mDirection = Direction.Forward;
	EventDelegate.Callback mOnFinished;
	// the tween whose onFinished runs now: a tween that finishes inside it does not call its own (as in NGUI)
	static UITweener current;

	float amountPerDelta
	{
		get { return (duration > 0f ? 1f / duration : 1000f) * (int)mDirection; }
	}

	public void PlayForward()
	{
		Play(Direction.Forward);
	}

	public void PlayReverse()
	{
		Play(Direction.Reverse);
	}

	void Play(Direction direction)
	{
		mDirection = direction;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection == Direction.Reverse ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		mOnFinished = del;
	}

	protected void Update()
	{
		float time = Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime)
			return;
		// Advances by Time.deltaTime with no curve, so the factor moves linearly with scaled time.
		// NGUI's UITweener ignores the time scale by default and shapes the factor with an
		// ease-in-out animation curve.
		mFactor += amountPerDelta * Time.deltaTime;
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			if (mOnFinished != null && current == null)
			{
				current = this;
				try { mOnFinished(); }
				finally { current = null; }
			}
		}
		else
		{
			OnUpdate(mFactor, false);
		}
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float alpha = Mathf.Lerp(from, to, factor);
		CanvasGroup group = GetComponent<CanvasGroup>();
		if (group != null)
		{
			group.alpha = alpha;
			return;
		}
		Graphic graphic = GetComponent<Graphic>();
		if (graphic != null)
		{
			Color c = graphic.color;
			c.a = alpha;
			graphic.color = c;
			return;
		}
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite != null)
		{
			Color c = sprite.color;
			c.a = alpha;
			sprite.color = c;
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace = false;
	public bool isRectTransfrom = false;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Vector3 value = from * (1f - factor) + to * factor;
		RectTransform rect = isRectTransfrom ? GetComponent<RectTransform>() : null;
		if (rect != null)
			rect.anchoredPosition = value;
		else if (worldSpace)
			transform.position = value;
		else
			transform.localPosition = value;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}
