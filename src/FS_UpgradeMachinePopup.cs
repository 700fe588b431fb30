/*
 * Shows the machine level hint while the panel is pressed. When isOld is set it uses the current
 * level from the upgrade container's constant and the old anchored position; otherwise it uses the
 * next level and the new position. Leaving the panel hides the hint, and releasing does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Farm;
using SmartLocalization;

public class FS_UpgradeMachinePopup : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
    public FS_MachineHintPopup hintPopup;
    public FS_UpgradeSlotHandler upgradeContainer;
    public RectTransform theTransform;

    public Vector2 oldPosition;
    public Vector2 newPosition;
    public bool isOld;

	public void OnPointerDown(PointerEventData dataName) {
        if (isOld) {
            hintPopup.Show(upgradeContainer.GetTheConst().Level);
            theTransform.anchoredPosition = oldPosition;
        }
        else {
            // Example: with the constant at level 3, this shows the hint for level 4.
            hintPopup.Show(upgradeContainer.GetTheConst().Level + 1);
            theTransform.anchoredPosition = newPosition;
        }
	}

    public void OnPointerExit(PointerEventData dataName) {
        hintPopup.Hide();
	}

	public void OnPointerUp(PointerEventData dataName) {
        
	}

}
