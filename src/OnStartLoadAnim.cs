/*
 * At Start, loads a Spine skeleton named SkeName into this object's SkeletonAnimation, but only if
 * that component exists and has no skeleton yet.
 */
using UnityEngine;

public class OnStartLoadAnim : MonoBehaviour {

    [SerializeField]
    private string SkeName;

    // Use this for initialization
    void Start () {
        SkeletonAnimation skeAnim = gameObject.GetComponent<SkeletonAnimation>();
        if(skeAnim != null)
        {
            if(skeAnim.skeleton == null)
            {
                ResourceManager.getAnim(SkeName, skeAnim);
            }
        }
	}
}
