using UnityEngine;

// The touch zone of a slot's ladybug: picking it up sends the catch and the ladybug flies away.
public class LadyBugHandler : MonoBehaviour
{
	const string BUG_ANIM_FLY = "act_fly";

	private SlotHandler slot;
	private int slotID;
	private bool animDone = true;

	void Awake()
	{
		slot = GetComponentInParent<SlotHandler>();
	}

	public void SetInfo(int slotID)
	{
		this.slotID = slotID;
		if (slot != null && slot.HaveBug())
		{
			animDone = true;
		}
	}

	// false while the ladybug flies away
	public bool isAnimDone()
	{
		return animDone;
	}

	// in a friend's garden the ladybug is caught from the friend, in one's own garden it is collected before the harvest
	public void collectBug(bool inFriendGarden)
	{
		if (!animDone || slotID <= 0)
		{
			return;
		}
		if (inFriendGarden)
		{
			UserData.instance.sendRequestFriendGetLadyBug(slotID);
		}
		else
		{
			UserData.instance.gardeningPickLadybug(slotID);
		}
		animDone = false;
		slot.ladybugAnim.skeleton.SetToSetupPose();
		slot.ladybugAnim.state.SetAnimation(0, BUG_ANIM_FLY, false, OnFlyDone);
	}

	void OnFlyDone()
	{
		if (animDone)
		{
			return;
		}
		animDone = true;
		slot.bugBone.enabled = false;
		slot.ladybugAnim.gameObject.SetActive(false);
	}

	void OnMouseDown()
	{
		if (slot != null && slot.HaveBug())
		{
			collectBug(UserData.s_isInFriendGarden);
		}
	}
}
