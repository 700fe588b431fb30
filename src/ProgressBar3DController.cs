using UnityEngine;

// a bar made of sprites: the bar transform is scaled along x
public class ProgressBar3DController : MonoBehaviour
{
	public Transform bar;

	public void setRatio(float ratio)
	{
		Vector3 scale = bar.localScale;
		scale.x = Mathf.Clamp01(ratio);
		bar.localScale = scale;
	}
}
