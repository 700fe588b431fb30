/*
 * Forwards show and hide requests for the seed fusion upgrade screen to its child views. Popup id
 * 61 is added here before the unlock dialog opens and is removed by that dialog's own Hide; id 63
 * is added and removed here around the intro panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DecorationSpace;
using PAH.DMS;
using SmartLocalization;

public class FS_PanelUpgradeHandler : MonoBehaviour {
    public FS_UpgradeSlotHandler containerUpgrade;
    public FS_UpgradeResultHandler containerResult;
    public FS_UnlockDialog unlockDialog;
    public GameObject containerIntro;

    void Start() {
    }

    void Update() {
    }

    public void ShowContainerUpgrade(Farm.MsgMixPlantSlotInfo info) {
        containerUpgrade.Show(info);
    }

    public void HideContainerUpgrade() {
        containerUpgrade.Hide();
        // After the slot container closes, the mid handler rechecks whether to show its arrow and
        // bot.
        SFusionSeedManager.Instance.midHandler.CheckShowArrowAndBot();
    }

    public void ShowDialogUnlock(int id, SFusionSeedManager.CallbackUnlockSlot cb) {
        Global.popupList.AddPopup(61);
        unlockDialog.Show(id, cb);
    }

    public void HideDialogUnlock() {
        unlockDialog.Hide();
    }

    public void OnClickBtnClose() {
        HideContainerUpgrade();
    }

    public void ShowInstruction() {
        Global.popupList.AddPopup(63);
        containerIntro.SetActive(true);
    }

    public void HideInstruction() {
        containerIntro.SetActive(false);
        Global.popupList.RemovePopup(63);
    }

    public void OnClickBtnCloseInstruction() {
        HideInstruction();
    }
}
