using UnityEngine;

// The touch zone of a slot's pest: touching the pest sprays it (in a friend's garden the worm king takes one spray from
// each visitor). When the reply kills it, SlotHandler calls Die and the pest plays its death before it goes.
public class PestHandler : MonoBehaviour
{
	private SlotHandler slot;
	private int slotID;
	private int health;
	private bool animDone = true;
	private bool isDelayAction;

	void Awake()
	{
		slot = GetComponentInParent<SlotHandler>();
	}

	public void SetInfo(int slotID, int health)
	{
		this.slotID = slotID;
		this.health = health;
		if (health > 0)
		{
			animDone = true;
		}
	}

	// false while a spray waits for its reply or the death is playing
	public bool isAnimDone()
	{
		return animDone;
	}

	public void Die()
	{
		animDone = false;
		slot.pestAnim.skeleton.SetToSetupPose();
		slot.pestAnim.state.SetAnimation(0, SlotHandler.PEST_ANIM_DIE, false, OnDieDone);
	}

	public void ClearAnim()
	{
		animDone = true;
	}

	// a pest just laid cannot be sprayed for a moment
	public void startDelayAction(int seconds)
	{
		isDelayAction = true;
		CancelInvoke("StopDelayAction");
		Invoke("StopDelayAction", seconds);
	}

	void StopDelayAction()
	{
		isDelayAction = false;
	}

	void OnDieDone()
	{
		if (animDone)
		{
			return;
		}
		animDone = true;
		slotID = 0;
		health = 0;
		slot.pestBone.enabled = false;
		slot.pestAnim.gameObject.SetActive(false);
		if (slot.HavePlant())
		{
			slot.CheckBugAfterDeletePest();
		}
	}

	void OnMouseDown()
	{
		if (isDelayAction || !animDone || slotID <= 0 || health <= 0 || slot == null || !slot.HavePest())
		{
			return;
		}
		int pestType = slot.slotData.Plant.PestId;
		if (UserData.s_isInFriendGarden)
		{
			if (slot.IsSelfSpray())
			{
				NotifyController.printID("plant_have_pest_sprayed");
				return;
			}
			slot.SetSelfSpray();
			UserData.instance.requestFriendSpray(slotID, pestType);
		}
		else
		{
			UserData.instance.gardeningPickWorm(slotID, pestType);
		}
		animDone = false;
	}
}
