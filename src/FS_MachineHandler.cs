/*
 * Drives the fusion machine's visuals: a front and a back Spine skeleton plus three plant sprites.
 * LoadSkeAnim loads the machine_hybrid_plant animation into both skeletons. The Set*Anim methods
 * then put both on a named front/back pair. All of these pairs loop except the scale effect, which
 * plays once. Plant sprites are looked up from a seed id or a given item and cleared by Reset.
 */
using UnityEngine;
using Farm;
using Spine;

public class FS_MachineHandler : MonoBehaviour {

    public SkeletonAnimation skeAnimFront;
    public SkeletonAnimation skeAnimBack;

    public SpriteRenderer sprPlantOne;
    public SpriteRenderer sprPlantTwo;
    public SpriteRenderer sprPlantThree;

	// Use this for initialization
	void Start () {
		
	}

	
	// Update is called once per frame
	void Update () {
		
	}

    public void LoadSkeAnim() {
        // Loading runs only when neither skeleton has been built yet, so repeated calls do not
        // reload.
        bool isBackLoaded = (skeAnimFront.skeleton == null);
        bool isFrontLoaded = (skeAnimBack.skeleton == null);
        if (isBackLoaded && isFrontLoaded) {
            ResourceManager.getAnim("machine_hybrid_plant", skeAnimFront);
            ResourceManager.getAnim("machine_hybrid_plant", skeAnimBack);
        }
    }

	public void SetPlantOne(int seedID = 0) {
		// Wraps the seed id as a category 9 item for the sprite lookup; seed id 0 clears the
		// sprite instead.
		MsgItem msgInfo = new MsgItem();
		msgInfo.Category = 9;
		msgInfo.Type = seedID;
		if (msgInfo == null || seedID == 0) {
			sprPlantOne.sprite = null;
		}else {
			ResourceManager.getSprite(msgInfo, ref sprPlantOne);
		}
	}

	public void SetPlantTwo(int seedID = 0) {
		MsgItem msgInfo = new MsgItem();
		msgInfo.Category = 9;
		msgInfo.Type = seedID;
		if (msgInfo == null || seedID == 0) {
			sprPlantTwo.sprite = null;
		}else {
			ResourceManager.getSprite(msgInfo, ref sprPlantTwo);
		}
	}

	public void SetPlantThree(int seedID = 0) {
		MsgItem msgInfo = new MsgItem();
		msgInfo.Category = 9;
		msgInfo.Type = seedID;
		if (msgInfo == null || seedID == 0) {
			sprPlantThree.sprite = null;
		}else {
			ResourceManager.getSprite(msgInfo, ref sprPlantThree);
		}
	}

	/// <summary>
	/// Uses the given item's own category and type as they are; null clears the slot.
	/// </summary>
	public void SetPlantThree(MsgItem item) {
		if (item == null) {
			sprPlantThree.sprite = null;
		}else {
			ResourceManager.getSprite(item, ref sprPlantThree);
		}
	}

    private void SetSkeAnim(string name, bool isFront) {
        if (isFront) {
            if (skeAnimFront != null) {
                // Returning to the setup pose first keeps bone positions from the previous
                // animation from carrying into the new one.
                skeAnimFront.skeleton.SetToSetupPose();
                skeAnimFront.state.SetAnimation(0, name, true);
            }
        } else {
            if (skeAnimBack != null) {
                skeAnimBack.skeleton.SetToSetupPose();
                skeAnimBack.state.SetAnimation(0, name, true);
            }
        }
        
    }

    /// <summary>
    /// Needs both skeletons; if either is missing, neither one is changed.
    /// </summary>
    public void SetDefaultAnim() {
        if (skeAnimFront != null && skeAnimBack != null) {
            skeAnimFront.skeleton.SetToSetupPose();
            skeAnimFront.state.SetAnimationDefault(false);
            skeAnimBack.skeleton.SetToSetupPose();
            skeAnimBack.state.SetAnimationDefault(false);
        }
    }

    public void SetProgressAnim() {
        SetSkeAnim("act_1_front", true);
        SetSkeAnim("act_1_back", false);
    }

    public void SetCompleteAnim() {
        SetSkeAnim("idle_front", true);
        SetSkeAnim("idle_back", false);
    }

    public void SetIdleAnim() {
        SetSkeAnim("machine_plant", true);
        SetSkeAnim("machine_plant", false);
    }

    public void SetEffectScaleAnim() {
        skeAnimFront.skeleton.SetToSetupPose();
        // Each one-shot track is given SetCompleteAnim as its callback, so the callback puts both
        // skeletons onto the looping idle_front and idle_back tracks.
        skeAnimFront.state.SetAnimation(0, "act_2_front", false, SetCompleteAnim);
        skeAnimBack.skeleton.SetToSetupPose();
        skeAnimBack.state.SetAnimation(0, "act_2_back", false, SetCompleteAnim);
    }

	/// <summary>
	/// Clears only the three sprites; the skeleton animations stay as they are.
	/// </summary>
	public void Reset() {
		sprPlantOne.sprite = null;
		sprPlantTwo.sprite = null;
        sprPlantThree.sprite = null;
    }
}
