using UnityEngine;
using UnityEngine.UI;
using Farm;

// One of the items a mystery chest surely gives, with its amount.
public class MC_SureItemHandler : MonoBehaviour
{
	public Image icon;
	public Text amountText;

	public void Init(MsgLuckyItem item)
	{
		gameObject.SetActive(true);
		ResourceManager.getSprite(item.Category, item.Type, ref icon);
		if (item.MaxAmount > item.MinAmount)
		{
			amountText.text = Utils.convertNumberToStringWithCommas(item.MinAmount) + "-" + Utils.convertNumberToStringWithCommas(item.MaxAmount);
		}
		else
		{
			amountText.text = "x" + Utils.convertNumberToStringWithCommas(item.Amount);
		}
	}
}
