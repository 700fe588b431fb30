/*
 * A UI bar counting a whole value up to a maximum, shown as a fill and as "current/max" or a
 * percent; InitValue sets the maximum and text style before later updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarHandler : MonoBehaviour
{
	public enum TypeText
	{
		SLASH,
		PERCENT,
	}

	public Image fill;
	public Text txtValue;

	int maxValue;
	int currentValue;
	TypeText typeText;

	public void InitValue(int max, TypeText type, int current)
	{
		maxValue = max;
		typeText = type;
		SetCurrentValue(current);
	}

	public void SetCurrentValue(int value)
	{
		// The value stays within 0..maxValue; a maximum of 0 counts as full (ratio 1). Example:
		// max 8, value 3 gives ratio 0.375, SLASH text "3/8", PERCENT text "37%".
		currentValue = Mathf.Clamp(value, 0, maxValue);
		float ratio = maxValue > 0 ? currentValue / (float)maxValue : 1f;
		fill.fillAmount = ratio;
		if (txtValue != null)
		{
			txtValue.text = typeText == TypeText.SLASH ? currentValue + "/" + maxValue : Mathf.FloorToInt(ratio * 100) + "%";
		}
	}

	public void AddCurrentValue(int value)
	{
		SetCurrentValue(currentValue + value);
	}

	public int GetCrValue()
	{
		return currentValue;
	}

	public int GetMaxValue()
	{
		return maxValue;
	}

	public bool isFull()
	{
		return currentValue >= maxValue;
	}
}
