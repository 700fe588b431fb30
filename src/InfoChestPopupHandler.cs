/*
 * Shows the mystery chest info popup for a chest type. SetDataInfo treats the type as a 1-based
 * index into the chest constant list: the first gift sets the coin range text, the guaranteed list
 * shows the remaining gifts, and the lucky list shows the lucky gifts. ShowPopup and HidePopup
 * toggle the object, play the open and close sounds, and add or remove id 48 in the global popup
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;

public class InfoChestPopupHandler : MonoBehaviour {
    public static InfoChestPopupHandler instance;
    public MC_ListLuckyItemHandler ListLuckyItems;
    public MC_ListSureItemHandler ListSureItems;
    public ChestTypeHandler Chest;
    public Text txtRangeCoinValue;

    // Use this for initialization
    void Start () {
        instance = this;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowPopup()
    {
        Global.sound.play_popup_open();
        this.gameObject.SetActive(true);
       
        Global.popupList.AddPopup(48);
    }

    public void SetDataInfo(int type)
    {
        // Type 2, for example, reads list element 1.
        MsgMysteryChestConst msg = SMysteryChestManager.s_MysteryChestConstList.MysteryChestConst[type-1];

        ListSureItems.Init(msg.Gifts);
        ListLuckyItems.Init(msg.LuckyGifts);

        SetRangeCoinValue(msg.Gifts[0].MinAmount, msg.Gifts[0].MaxAmount);
        Chest.SetType(type);
    }

    public void SetRangeCoinValue(long from, long to)
    {
        txtRangeCoinValue.text = Utils.convertNumberToStringWithCommas(from) + "-" + Utils.convertNumberToStringWithCommas(to);
    }

    public void HidePopup()
    {
        Global.sound.play_popup_close();
        this.gameObject.SetActive(false);
        Global.popupList.RemovePopup(48);
    }
}
