/*
 * Confirmation dialog for unlocking a fusion slot with gold or diamonds. Show stores the slot id
 * and callback, and prices are read from the first slot constant. A pay button sends the unlock
 * request through the seed fusion manager. OnResultClick then hides the dialog and hands the
 * server result to the stored callback once.
 */
using DecorationSpace;
using Farm;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using PAH.DMS;

public class FS_UnlockDialog : MonoBehaviour {
    public Text txtGold;
    public Text txtDiamond;

    /// <summary>
    /// Set while an unlock request is in flight so that repeated taps send no second request;
    /// cleared on Show and when the result arrives.
    /// </summary>
    private bool isWaitingResponse;
    private SFusionSeedManager.CallbackUnlockSlot callback;
    private int slotID;
    private long goldValue;
    private long diamondValue;

    void Start() {
    }

    void Update() {
    }

    public void Show(int id, SFusionSeedManager.CallbackUnlockSlot cb) {
        callback = cb;
        slotID = id;
        isWaitingResponse = false;
        InitUI();
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
        Global.popupList.RemovePopup(61);
    }

    public void OnClickButtonClose() {
        Hide();
    }

    public void OnClickButtonGold() {
        if (!isWaitingResponse) {
            if (UserData.instance.isEnoughGold(goldValue, true)) {
                SFusionSeedManager.Instance.SendRequestUnlockMixPlantSlot(slotID, MoneyType.USE_GOLD, OnResultClick);
                isWaitingResponse = true;
            }
        }
    }

    public void OnClickButtonDiamond() {
        if (!isWaitingResponse) {
            if (UserData.instance.isEnoughDiamond(diamondValue, true)) {
                SFusionSeedManager.Instance.SendRequestUnlockMixPlantSlot(slotID, MoneyType.USE_DIAMOND, OnResultClick);
                isWaitingResponse = true;
            }
            else {
                // Lacking diamonds closes the dialog, whereas lacking gold leaves it open.
                Hide();
            }
        }
    }

    public void OnResultClick(bool result, MsgMixPlantSlotInfo newInfo) {
        isWaitingResponse = false;
        Hide();
        if (callback != null) {
            callback.Invoke(result, newInfo);
            // Cleared after one call so the same callback is never invoked twice.
            callback = null;
        }
    }

    private void InitUI() {
        var listConst = SFusionSeedManager.s_ListSlotConst;
        goldValue = listConst[0].UnlockPriceGold;
        diamondValue = listConst[0].UnlockPriceDiamond;
        txtGold.text = Utils.convertNumberToStringWithCommas(listConst[0].UnlockPriceGold);
        txtDiamond.text = Utils.convertNumberToStringWithCommas(listConst[0].UnlockPriceDiamond);
    }
}
