// Stands in for spine-unity (SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation, BoneFollower): plays animations by time, draws nothing.
using Spine;
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject
{
}

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName;
	[System.NonSerialized]
	public Skeleton skeleton;

	public virtual void Awake()
	{
		Reset();
	}

	public virtual void Reset()
	{
		skeleton = new Skeleton();
		if (!string.IsNullOrEmpty(initialSkinName))
			skeleton.SetSkin(initialSkinName);
	}
}

public class SkeletonAnimation : SkeletonRenderer
{
	public string _animationName;
	public bool loop;
	public float timeScale = 1f;
	[System.NonSerialized]
	public Spine.AnimationState state;

	public string AnimationName
	{
		get
		{
			TrackEntry entry = state == null ? null : state.GetCurrent(0);
			return entry == null ? null : entry.animationName;
		}
	}

	public override void Reset()
	{
		base.Reset();
		state = new Spine.AnimationState(_animationName);
		if (!string.IsNullOrEmpty(_animationName))
			state.SetAnimation(0, _animationName, loop);
	}

	/// <summary>
	/// Only advances the animation clock, while the real SkeletonAnimation also applies each
	/// frame's animation to the skeleton's bones.
	/// </summary>
	public virtual void Update()
	{
		if (state != null)
			state.Update(Time.deltaTime * timeScale);
	}
}

public class BoneFollower : MonoBehaviour
{
	SkeletonRenderer skeletonRenderer;
	public string boneName;
	public bool followBoneRotation = true;

	// the skeleton has no bones here, so the follower keeps its own place
	public SkeletonRenderer SkeletonRenderer
	{
		get { return skeletonRenderer; }
		set { skeletonRenderer = value; }
	}
}
