/*
 * Shows one reward entry: init stores its category, type, amount and status, loads the matching
 * sprite into icon, shows the amount with commas, and passes category and type to the item hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardItemControl : MonoBehaviour
{
	public ItemHintController hint;
	public Image icon;
	public Text txtAmount;

	int cat;
	int type;
	long amount;
	int status;
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void init(int cat_, int type_, long amount_, int status_)
	{
		cat = cat_;
		type = type_;
		amount = amount_;
		status = status_;
		// Passed by ref, so the call can also replace the icon reference itself.
		ResourceManager.getSprite(cat, type, ref icon);
		txtAmount.text = Utils.convertNumberToStringWithCommas(amount);

		hint.init(cat, type);
	}
}
