/*
 * Keeps the row of nursery machine slot views in step with the user's stored plant nursery slots.
 * Init builds each view from the stored list and appends a placeholder wherever the list is short
 * or an entry is null. UpdateSlotInfo replaces one slot by Id in both the views and the stored
 * list, then relaxes the next slot's status. Both end by rerunning CheckShowArrowAndBot.
 */
using PAH.DMS;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DecorationSpace;
using SmartLocalization;

public class FS_MidHandler : MonoBehaviour {
    /// <summary>
    /// Views in display order; during Init view i pairs with stored entry i, and a placeholder made
    /// for it gets Id i + 1.
    /// </summary>
    public List<FS_MachineSlotHander> listSlot;
    public GameObject arrowHint;

    void Start () {
    }
	
	void Update () {

    }

    public void Init() {
        Farm.MsgUserPlantNursery info = UserData.instance.plantNursery;
        for (int i = 0; i < listSlot.Count; i++) {
            if (i < info.Slots.Count && info.Slots[i] != null) {
                listSlot[i].Init(info.Slots[i], 0);
            }
            else {
                Farm.MsgMixPlantSlotInfo slot = new Farm.MsgMixPlantSlotInfo();
                slot.Id = i + 1;
                // A placeholder's status depends on the previous view, already initialised in this
                // loop: -2 if that view is LOCKED or CANNOT_UNLOCK, otherwise -1. With no stored
                // slots, index 0 gets -1, and index 1 gets -2 only if index 0 reports one of those
                // states.
                if (i > 0 && (listSlot[i - 1].GetStatus() == FS_MachineSlotHander.MachineState.LOCKED || listSlot[i - 1].GetStatus() == FS_MachineSlotHander.MachineState.CANNOT_UNLOCK)) {
                    slot.Status = -2;
                }
                else {
                    slot.Status = -1;
                }
                listSlot[i].Init(slot, 0);
                // The placeholder is appended to the stored list so later lookups there by Id can
                // find it.
                info.Slots.Add(slot);
            }
        }
        CheckShowArrowAndBot();
    }

    public List<FS_MachineSlotHander> GetListSlot() {
        return listSlot;
    }

    public void UpdateSlotInfo(Farm.MsgMixPlantSlotInfo info) {
        for (int i = 0; i < listSlot.Count; i++) {
            FS_MachineSlotHander slot = listSlot[i];
            if (slot.GetSlotInfo().Id == info.Id) {
                slot.Init(info, 0);
                // The first view with a matching Id is re-initialised, and a following view in
                // CANNOT_UNLOCK is moved to status -1.
                if (listSlot.Count > i + 1 && listSlot[i + 1].GetStatus() == FS_MachineSlotHander.MachineState.CANNOT_UNLOCK) {
                    listSlot[i + 1].SetStatus(-1);
                }
                break;
            }
        }

        // The same replacement is made in the stored list, where a following entry with status -2
        // becomes -1.
        List<Farm.MsgMixPlantSlotInfo> list = UserData.instance.plantNursery.Slots;
        for (int i = 0; i < list.Count; i++) {
            Farm.MsgMixPlantSlotInfo slot = list[i];
            if (slot.Id == info.Id) {
                list[i] = info;
                if (list.Count > i + 1 && list[i + 1].Status == -2) {
                    list[i + 1].Status = -1;
                }
                break;
            }
        }

        CheckShowArrowAndBot();
    }

    /// <summary>
    /// Returns the first view whose Id matches, or null; the int overload below does the same.
    /// </summary>
    public FS_MachineSlotHander GetSlotInfo(Farm.MsgMixPlantSlotInfo info) {
        foreach (FS_MachineSlotHander slot in listSlot) {
            if (slot.GetSlotInfo().Id == info.Id) {
                return slot;
            }
        }
        return null;
    }

    public FS_MachineSlotHander GetSlotInfo(int slotID) {
        foreach (FS_MachineSlotHander slot in listSlot) {
            if (slot.GetSlotInfo().Id == slotID) {
                return slot;
            }
        }
        return null;
    }

    /// <summary>
    /// The arrow shows only when the upgrade container is hidden and no slot's status, read as an
    /// integer, is positive; the album is shown on every call.
    /// </summary>
    public void CheckShowArrowAndBot() {
        bool isShow = true;
        if (SFusionSeedManager.Instance.panelUpgradeHandler.containerUpgrade.IsShow()) {
            isShow = false;
        }
        else {
            foreach (FS_MachineSlotHander item in listSlot) {
                if ((int)item.GetStatus() > 0) {
                    isShow = false;
                    break;
                }
            }
        }

        if (isShow) {
            arrowHint.SetActive(true);
        }
        else {
            arrowHint.SetActive(false);
        }

        // Show album here
        SFusionSeedManager.Instance.botHandler.ShowAlbum(true);
    }

    public void HideAllBtnPopupExcept(FS_MachineSlotHander slot) {
        foreach (FS_MachineSlotHander item in listSlot) {
            // Views are matched by Id, so every view except the one sharing the given slot's Id
            // hides its popup.
            if (item.GetSlotInfo().Id != slot.GetSlotInfo().Id) {
                item.HideBtnPopup();
            }
        }
    }

    public void HideAllBtnPopup() {
        foreach (FS_MachineSlotHander item in listSlot) {
            item.HideBtnPopup();
        }
    }

    public void HideArrow() {
        arrowHint.gameObject.SetActive(false);
    }

    public void HideAllMachine() {
        foreach (FS_MachineSlotHander item in listSlot) {
            item.Hide();
        }
        HideArrow();
    }

    public void ShowAllMachine() {
        foreach (FS_MachineSlotHander item in listSlot) {
            item.Show();
        }
    }

    public Farm.MsgMixPlantSlotInfo GetSlotInfoByID(int id) {
        foreach (FS_MachineSlotHander slot in listSlot) {
            if (slot.GetSlotInfo().Id == id) {
                return slot.GetSlotInfo();
            }
        }
        return null;
    }
}
