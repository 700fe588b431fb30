using UnityEngine;

public class MinimapPeaCockBehavior : MonoBehaviour {

    public SkeletonAnimation refAnim;
    // Use this for initialization
    void Start()
    {
        if (refAnim != null && refAnim.skeleton != null)
            refAnim.state.SetAnimation(0, "bird_map", true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
