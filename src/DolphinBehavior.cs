/*
 * Replays a one-shot Spine animation every TIME_DELAY seconds, counting curTime down in Update and
 * refilling it after each play.
 */
using UnityEngine;

public class DolphinBehavior : MonoBehaviour {

    [SerializeField]
    private SkeletonAnimation refSke;

    private float curTime;

    [Tooltip("The Time Base On Second Waitng")]
    [SerializeField]
    private float TIME_DELAY = 5;
	// Use this for initialization
	void Start () {
        curTime = 0;
        PlayAnim();
	}
	
	// Update is called once per frame
	void Update () {
	    // Because Start leaves curTime at 0, the first Update restarts the animation at once and
	    // then waits TIME_DELAY (5 s by default) between plays.
	    if(curTime > 0)
        {
            curTime -= Time.deltaTime;
        }
        else
        {
            PlayAnim();
            Reset();
        }
	}

    void PlayAnim()
    {
        refSke.skeleton.SetToSetupPose();
        refSke.state.SetAnimation(0, "animation", false);
    }

    void Reset()
    {
        curTime = TIME_DELAY;
    }
}
