using UnityEngine;

// the box the cat's customer carries away: shown when the order is sold, hidden when its animation ends
public class BoxAnimHandler : MonoBehaviour
{
	public SkeletonAnimation anim;
	public string animName = "animation";

	public void Show()
	{
		gameObject.SetActive(true);
		if (anim != null && anim.state != null)
		{
			anim.state.SetAnimation(0, animName, false, Hide);
		}
		else
		{
			Hide();
		}
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
