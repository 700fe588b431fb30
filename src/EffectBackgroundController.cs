using UnityEngine;

// the background effect of the active pot combo (Defines.PotComboEffect): effects[id - 1] plays while the combo holds
public class EffectBackgroundController : MonoBehaviour
{
	public static EffectBackgroundController instance;

	public AnimBackgroundHandler[] effects;

	int curEffect = Defines.PotComboEffect.INVALID_ID;

	void Awake()
	{
		instance = this;
	}

	public int GetcurEffect()
	{
		return curEffect;
	}

	public void StartAnim(int effectID)
	{
		StopAnim();
		if (effectID > 0 && effectID <= effects.Length && effects[effectID - 1] != null)
		{
			curEffect = effectID;
			effects[effectID - 1].PlayAnim();
		}
	}

	public void StopAnim()
	{
		if (curEffect > 0)
		{
			effects[curEffect - 1].StopAnim();
		}
		curEffect = Defines.PotComboEffect.INVALID_ID;
	}
}
