/*
 * Shows a chest's icon and localized name for a chest type id. SetType stores the id and loads the
 * matching sprite when an Image is assigned. It then sets the text unconditionally, so txtType has
 * to be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Farm;

public class ChestTypeHandler : MonoBehaviour {

    public Image image;
    public Text txtType;

    private int type = 0;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetType(int type)
    {
        this.type = type;
        // The image is optional; without one, only the text changes.
        if (image != null)
        {
            ResourceManager.getSprite(GetSprNameByType(type), ref image, false, 1, true);
        }

        SetTextByType(type);
    }
    void SetTextByType(int type)
    {
        txtType.text = ResourceManager.getText(GetTxtNameByType(type), Languages.Package.INGAME, Languages.Lang.NONE);
    }

    public string GetTxtNameByType(int type)
    {
        List<MsgMysteryChestConst> listChest = SMysteryChestManager.s_MysteryChestConstList.MysteryChestConst;
        int count = listChest.Count;
        // The last entry in the chest constant list maps to green, the second-to-last to purple,
        // and every other id to gold; GetSprNameByType applies the same order to sprite names.
        if (type == listChest[--count].Id)
        {
            return "mystery_chest_green_name";
        }
        else if (type == listChest[--count].Id)
        {
            return "mystery_chest_purple_name";
        }

        return "mystery_chest_gold_name";
    }

    public string GetSprNameByType(int type)
    {
        List<MsgMysteryChestConst> listChest = SMysteryChestManager.s_MysteryChestConstList.MysteryChestConst;
        int count = listChest.Count;
        if (type == listChest[--count].Id)
        {
            return "chest_green";
        }
        else if (type == listChest[--count].Id)
        {
            return "chest_purple";
        }

        return "chest_gold";
    }

    public int GetChestType()
    {
        return type;
    }
}
