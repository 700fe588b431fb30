/*
 * Shows one seed the player can offer in the choose-seed dialog and toggles whether it is
 * selected. Init hides the item when the owned amount is below the required count. Each click
 * reports the new checked state back to the dialog, which keeps the list of chosen items.
 */
using Farm;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class FS_SeedItemScript : MonoBehaviour {
    public Image imgSeed;
    public Text txtQuantity;
    public GameObject iconCheck;

    private MsgItem itemInfo;
    private int numberRequire;
    private FS_ChooseSeedDialogHandler refChooseSeedDialog;

    void Start() {
    }

    void Update() {
    }

    public void Init(MsgItem info, int require, FS_ChooseSeedDialogHandler refDialog) {
        itemInfo = info;
        numberRequire = require;
        refChooseSeedDialog = refDialog;
        ResourceManager.getSprite(itemInfo, ref imgSeed);
        // Example: owning 3 with 5 required hides the item; owning 5 shows it.
        if (info.Amount >= numberRequire) {
            gameObject.SetActive(true);
        }
        else {
            gameObject.SetActive(false);
        }
        iconCheck.SetActive(false);
        txtQuantity.text = "<color=#00D111FF>" + info.Amount + "</color>" + "/" + numberRequire;
    }

    public void OnClickItem() {
        if (itemInfo.Amount >= numberRequire) {
            iconCheck.SetActive(!iconCheck.activeSelf);
        }
        // When the amount is too low the check does not change, so an unchecked item is still
        // passed to RemoveItem.
        if (refChooseSeedDialog != null) {
            if (!iconCheck.activeSelf) {
                refChooseSeedDialog.RemoveItem(this);
            }
            else {
                refChooseSeedDialog.AddItemToList(this);
            }
        }
    }

    public MsgItem GetMsgItem() {
        return itemInfo;
    }

    public void Uncheck() {
        iconCheck.SetActive(false);
    }

    public bool MatchConditionToShow() {
        return itemInfo.Amount >= numberRequire;
    }
}
