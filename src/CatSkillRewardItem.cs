/*
 * Shows one reward entry: Init sets the icon from a category and type through ResourceManager and
 * shows the amount with thousands separators. The MsgItem overload only unpacks those three
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;

public class CatSkillRewardItem : MonoBehaviour {

    public Image image;
    public Text text;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}


    public void Init(int cat, int type, long amount)
    {
        SetImage(cat, type);
        SetText(amount);
    }

    public void Init(MsgItem item)
    {
        Init(item.Category, item.Type, item.Amount);
    }

    public void SetImage(int cat, int type)
    {
        ResourceManager.getSprite(cat, type, ref image);
    }

    public void SetText(long amount)
    {
        text.text = Utils.convertNumberToStringWithCommas(amount);
    }
}
