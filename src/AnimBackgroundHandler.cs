/*
 * Plays one Spine animation on a referenced skeleton. It loads the skeleton by name the first time
 * and shows its object while the animation runs. Unless SetCallBack has supplied another callback,
 * AutoHide is handed to SetAnimation so that the object can hide itself again.
 */
using UnityEngine;

public class AnimBackgroundHandler : MonoBehaviour {

    public SkeletonAnimation refAnim;

    public string strName;
    public string animName;
    public bool isLoop;

    private Callback callBack;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void PlayAnim()
    {
        if (refAnim.skeleton == null)
        {
            ResourceManager.getAnim(strName,refAnim);
        }
        refAnim.gameObject.SetActive(true);
        refAnim.skeleton.SetToSetupPose();
        // A stored callback replaces AutoHide entirely, so the object stays visible unless that
        // callback hides it.
        if (callBack != null)
        {
            refAnim.state.SetAnimation(0, animName, isLoop, callBack);
        }
        else
        {
            refAnim.state.SetAnimation(0, animName, isLoop, AutoHide);
        }
    }

    public void StopAnim()
    {
        if (refAnim.skeleton == null) return;
        refAnim.gameObject.SetActive(false);
    }

    public void AutoHide()
    {
        refAnim.gameObject.SetActive(false);
    }
    public void SetCallBack(Callback cb)
    {
        callBack = cb;
    }
}
