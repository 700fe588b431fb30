using UnityEngine;
using UnityEngine.UI;

// a reward's icon with its amount; its hint shows when asked
public class ItemUIControl : MonoBehaviour
{
	public Image icon;
	public Text txtAmount;
	public ItemHintController hint;

	public void init(int cat, int type, int amount, bool showHint)
	{
		ResourceManager.getSprite(cat, type, ref icon);
		txtAmount.text = "x" + Utils.convertNumberToStringWithCommas(amount);
		if (hint != null)
		{
			hint.init(cat, type, amount);
			hint.enabled = showHint;
		}
	}
}
