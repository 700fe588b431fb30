using UnityEngine;
using UnityEngine.UI;

// an item an upgrade needs: how many the player has of how many are needed, red when they are not enough
public class ItemUIControlCheckInventory : MonoBehaviour
{
	public Image icon;
	public Text txtAmount;
	public Color enoughColor = Color.white;
	public Color notEnoughColor = Color.red;

	public void init(int cat, int type, long need)
	{
		long have = UserData.instance.getItemCount(cat, type);
		ResourceManager.getSprite(cat, type, ref icon);
		txtAmount.text = Utils.convertNumberToStringWithCommas(have) + "/" + Utils.convertNumberToStringWithCommas(need);
		txtAmount.color = have >= need ? enoughColor : notEnoughColor;
	}
}
