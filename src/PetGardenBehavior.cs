using UnityEngine;
using System.Collections.Generic;
using Farm;

// The animation of a garden pet auto (the pet that picks the coins for the player), shown by AutoBehavior in the
// garden, by the pet auto list, the shop preview and a friend's garden.
public class PetGardenBehavior : MonoBehaviour
{
	public SkeletonAnimation anim;
	public GameObject hungryNotify;
	// the pet models (MsgDecorautoConst.MId) that fly to the coins
	public List<int> flyingModels = new List<int>();

	[HideInInspector]
	public int idpet;
	[HideInInspector]
	public bool enableSpeedPick;

	private int modelID;
	private AutoBehavior owner;

	void Awake()
	{
		owner = GetComponentInParent<AutoBehavior>();
	}

	public float AnimTimeScale
	{
		get { return anim.timeScale; }
		set { anim.timeScale = value; }
	}

	// id is a pet auto id, or a model id when the pet is only shown (shop preview)
	public void SwitchPet(int id)
	{
		idpet = id;
		MsgDecorautoConst decor = UserData.instance.GetAutoPet(id);
		modelID = decor != null && decor.MId != 0 ? decor.MId : id;
		ResourceManager.getAnim("petauto_" + modelID, anim);
		anim.Reset();
		playIdle();
	}

	public bool CanFly()
	{
		return flyingModels.Contains(modelID);
	}

	public bool IsHungry()
	{
		return UserData.instance.PetIsHungry(idpet);
	}

	// seconds until the pet is hungry again
	public int RemainTimeToHungry()
	{
		int index = UserData.instance.PetIndex(idpet);
		if (index < 0)
		{
			return 0;
		}
		long left = UserData.instance.listPetAuto.Pets[index].TimeFull - UserData.getServerTimeLong();
		return left > 0 ? (int)left : 0;
	}

	public void SetEnableHungryNotify(bool enable)
	{
		hungryNotify.SetActive(enable);
	}

	public void playIdle()
	{
		Play("act_idle", true, null);
	}

	public void playIdleRandom()
	{
		Play(Random.Range(0, 2) == 0 ? "act_idle" : "act_idle2", true, null);
	}

	// up: taking off to fly to the coins
	public void playMove(bool up)
	{
		if (CanFly())
		{
			Play(up ? "act_flyup" : "act_fly", true, null);
		}
		else
		{
			Play("act_move", true, null);
		}
	}

	public void playPick()
	{
		Play("act_pick", false, OnPickDone);
	}

	public void playHungry()
	{
		Play("act_hungry", true, null);
	}

	public void playHappy()
	{
		Play("act_happy", false, OnHappyDone);
	}

	void Play(string animName, bool loop, Callback onComplete)
	{
		anim.skeleton.SetToSetupPose();
		anim.state.SetAnimation(0, animName, loop, onComplete);
	}

	void OnPickDone()
	{
		if (owner != null)
		{
			owner.finishPick();
		}
	}

	void OnHappyDone()
	{
		if (owner != null)
		{
			owner.finishHappy();
		}
		else
		{
			playIdle();
		}
	}
}
