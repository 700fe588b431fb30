using UnityEngine;

// an experience orb of a pet's stack (ExpStackHandler): it drops out where the pet earned it and flies up when picked
public class ExpHandler : MonoBehaviour
{
	public TweenPosition tDropOut;
	public TweenPosition tFlyUp;
	public GameObject pf_effect;

	public ExpStackHandler stackHandler;

	public void dropOut(Vector3 fromPosition)
	{
		CancelInvoke("OnFliedUp");
		gameObject.SetActive(true);
		tFlyUp.enabled = false;
		tDropOut.from = fromPosition;
		tDropOut.to = new Vector3(fromPosition.x, fromPosition.y - 1f, fromPosition.z);
		tDropOut.ResetToBeginning();
		tDropOut.PlayForward();
	}

	public void flyUp()
	{
		tDropOut.enabled = false;
		Vector3 from = transform.position;
		tFlyUp.from = from;
		tFlyUp.to = new Vector3(from.x, from.y + 4f, from.z);
		tFlyUp.ResetToBeginning();
		tFlyUp.PlayForward();
		if (pf_effect != null)
		{
			Instantiate(pf_effect, from, pf_effect.transform.rotation);
		}
		Invoke("OnFliedUp", tFlyUp.duration);
	}

	void OnFliedUp()
	{
		gameObject.SetActive(false);
	}
}
