/*
 * Shows a customer character with fades. Show picks a random character animation, loops idle and
 * fades the object in. Hide fades it out and deactivates it after the tween's duration using
 * Invoke. PlayAnimComplete plays a one-shot completion animation with a sound, and its callback
 * hides the customer and restores the idle loop.
 */
using UnityEngine;
using Spine.Unity;
using System;
using Spine;

public class CatSkillCustomerHandler : MonoBehaviour {

	public SkeletonAnimation charAnimation;
	public TweenAlpha tweenAlpha;

	int CUSTOMER_INDEX_MIN = 1;
	int CUSTOMER_INDEX_MAX = 5;

	// Use this for initialization
	void Start () {
	}

	void SetRandomCharImage()
	{
		// The integer overload of Random.Range excludes the maximum, so index runs from 1 to 4.
		int index = UnityEngine.Random.Range (CUSTOMER_INDEX_MIN, CUSTOMER_INDEX_MAX);
		ResourceManager.getAnim ("character_" + index.ToString (), charAnimation);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Show()
	{
		// Cancels any SetActiveFalse still pending from an earlier Hide, which would otherwise
		// switch the object off just after it reappears.
		CancelInvoke ();
		SetRandomCharImage ();
		if (charAnimation && charAnimation.state != null) {
			charAnimation.state.SetAnimation (0, "act_idle", true);
		}
		gameObject.SetActive (true);
		tweenAlpha.ResetToBeginning ();
		tweenAlpha.from = 0;
		tweenAlpha.to = 1;
		tweenAlpha.PlayForward ();
	}

	public void Hide()
	{
		PlayTweenAlphaHide ();
		Invoke ("SetActiveFalse", tweenAlpha.duration);
       
	}

	void SetActiveFalse()
	{
		gameObject.SetActive (false);
	}

	void PlayTweenAlphaHide()
	{
		tweenAlpha.ResetToBeginning ();
		tweenAlpha.from = 1;
		tweenAlpha.to = 0;
		tweenAlpha.PlayForward ();
	}


	public void PlayAnimComplete()
	{
		charAnimation.state.SetAnimation (0, "act_complete", false, new Callback(OnAnimCompleteEnd));
		Global.sound.play (enumSound.SFX_Packing,false);
	}

	void OnAnimCompleteEnd()
	{
		Hide ();
		charAnimation.state.SetAnimation (0, "act_idle", true);
	}

}
