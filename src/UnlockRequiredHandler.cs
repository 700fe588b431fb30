/*
 * Shows a minimap location's required unlock level each time the object is enabled. For house 0,
 * location 0, the level comes from the birds bank, and for house 0, location 1, it is 120.
 * Otherwise it comes from the garden unlock info, with 0 when none exists.
 */
using UnityEngine;
using Farm;

public class UnlockRequiredHandler : MonoBehaviour {

    public TextMesh txtLevelRequired;
    public UIMinimapLocation locationInfo;
    public GameObject container;
    public int autoDisplayLevel;
    int requireLevel;
    MsgGardenUnlockConst constMapInfo;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        SetText();
    }

    private void SetText()
    {
        if (locationInfo.HouseID == 0 && locationInfo.LocationID == 0)
        {
            requireLevel = UserData.instance.GetLevelUnlockBirdsBank();
        }
        else if (locationInfo.HouseID == 0 && locationInfo.LocationID == 1)
        {
            requireLevel = 120;
        }
        else { 
            constMapInfo = UserData.instance.GetGardenUnlockinfo(locationInfo.LocationID);
            if (constMapInfo != null)
            {
                requireLevel = constMapInfo.RequiredLevel;
            }
            else
            {
                requireLevel = 0;
            }
        }
        // The label shows only from autoDisplayLevel up to one below the required level. With
        // autoDisplayLevel 20 and a requirement of 30, levels 20 to 29 see it, with <number>
        // replaced by 30.
        if (UserData.instance.level < requireLevel && UserData.instance.level >= autoDisplayLevel)
        {
            container.SetActive(true);
            txtLevelRequired.text = ResourceManager.getText("minimap_unlocked_level", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<number>", requireLevel.ToString());
        }
        else
        {
            container.SetActive(false);
        }
    }
}
