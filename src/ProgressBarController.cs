/*
 * A UI bar whose Image fill and optional percent label follow a ratio clamped into 0..1, e.g.
 * 0.999 shows "99%".
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarController : MonoBehaviour
{
	public Image fill;
	public Text txtPercent;

	public float ratio;

	public void setRatio(float value, bool showPercent = true)
	{
		ratio = Mathf.Clamp01(value);
		fill.fillAmount = ratio;
		if (txtPercent != null)
		{
			txtPercent.gameObject.SetActive(showPercent);
			txtPercent.text = Mathf.FloorToInt(ratio * 100) + "%";
		}
	}
}
