/*
 * Fills one fusion result entry from a seed id: it builds an item of category 9 with that id as
 * its type, then loads the sprite, name and hint from that item.
 */
using Farm;
using UnityEngine;
using UnityEngine.UI;
using DecorationSpace;
using SmartLocalization;
using PAH.DMS;

public class FS_ResultItemScript : MonoBehaviour {
    public Image img;
    public Text txtName;
    public ItemHintController hint;

    void Start() {
    }

    void Update() {
    }

    public void Init(int seedID) {
        MsgItem item = new MsgItem();
        item.Category = 9;
        item.Type = seedID;
        ResourceManager.getSprite(item, ref img);
        txtName.text = ResourceManager.getName(item);
        hint.init(item.Category, item.Type, 1, true);
    }
}
