/*
 * Keeps a counter for one item chosen in an upgrade slot, clamped between zero and the smaller of
 * the owned count and a caller-given maximum, and shows it in a text field with plus and minus
 * buttons. Reset sets both limits and should run first; UpdateAmount and SetValue then change the
 * count and refresh the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class FS_CloverSelectHandler : MonoBehaviour {

	public Text txtNumber;
	public RectTransform iconPos;

	public Button btnIncrease;
	public Button btnDecrease;

	private int crValue;
	private int maxValue;

	private int maxPossible;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Adds a signed step, so crValue 2 with value -5 ends at 0. Going above the owned cap hides
	/// the slot and opens a diamond quick purchase for item 13/15, with the slot's
	/// ShowAfterCloseQuickGetItem as the close callback.
	/// </summary>
	public void UpdateAmount(int value, FS_UpgradeSlotHandler refContainer) {
        crValue += value;
		if (crValue < 0) {
			crValue = 0;
		}

		if (crValue > maxValue) {
			crValue = maxValue;
            if (crValue == maxValue && crValue < maxPossible) {
                refContainer.Hide();
                SFusionSeedManager.Instance.HideAllSlotsAnim();
                QuickGetItemHandler.instance.Show(13, 15, Farm.MoneyType.USE_DIAMOND, refContainer.ShowAfterCloseQuickGetItem);
            }

		}

        UpdateUI();
    }

	public void UpdateText() {
		txtNumber.text = crValue.ToString();
	}

	private void UpdateUI() {
		if (crValue <= 0) {
			btnDecrease.interactable = false;
		}
		if (crValue > 0) {
			btnDecrease.interactable = true;
		}

		// The increase button follows maxPossible, not the owned cap, so pressing it at the cap
		// can still reach the purchase path above.
		if (crValue >= maxPossible) {
			btnIncrease.interactable = false;
		}
		if (crValue < maxPossible) {
			btnIncrease.interactable = true;
		}

		UpdateText();
	}

	public int GetCrValue() {
		return crValue;
	}

	public void SetMaxValue() {
		crValue = maxValue;
	}

	public void SetValue(int value) {
		crValue = value;
		if (crValue > maxValue) {
			crValue = maxValue;
		}
		UpdateUI();
	}

	public void Reset(int maxPossible, int crVal = 0) {
		crValue = crVal;

        this.maxPossible = maxPossible;
		UpdateUI();

        // maxValue is min(owned, maxPossible): owning 4 with maxPossible 10 gives 4, and owning 50
        // gives 10.
        long amount = UserData.instance.getItemCount(13, 15);
		if (amount > maxPossible) {
			maxValue = maxPossible;
		}else {
			maxValue = (int)amount;
		}
	}
}
