using UnityEngine;
using UnityEngine.UI;

// an item of the storage list: its icon, name and how many the player has
public class ItemInventoryContoller : MonoBehaviour
{
	public Image icon;
	public Text txtName;
	public Text txtAmount;
	public ItemHintController hint;

	int cat;
	int type;
	long amount;

	public void init(int cat_, int type_, long amount_)
	{
		cat = cat_;
		type = type_;
		amount = amount_;
	}

	public void refesh()
	{
		ResourceManager.getSprite(cat, type, ref icon);
		txtName.text = ResourceManager.getName(cat, type);
		txtAmount.text = Utils.convertNumberToStringWithCommas(amount);
		if (hint != null)
		{
			hint.init(cat, type, amount);
		}
	}
}
