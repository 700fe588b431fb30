/*
 * Loads the dog skeleton, skin, food bowl sprite and house sprite for the active pet of kind 0, at
 * Start and on each later re-enable. Names are built from the pet Id; for example, Id 3 gives
 * dog_3 and foodbowl_3. The house sprite comes from the pet house id. With no active pet, nothing
 * changes.
 */
using UnityEngine;
using Farm;

public class OnStartLoadDogAnim : MonoBehaviour {

	private SkeletonAnimation refSke;
	public SpriteRenderer sprFoodBowl;
    public SpriteRenderer sprHouse;

    private MsgPet petInfo;

    // Use this for initialization
    void Start () {
		refSke = gameObject.GetComponent<SkeletonAnimation>();
		CheckDogAnim();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void CheckDogAnim()
	{
		if(refSke == null) return;

        petInfo = UserData.instance.GetActivePet(0, false);
        if (petInfo != null)
        {
            ResourceManager.getAnim(GetSkeName(), refSke);
            refSke.initialSkinName = GetWearName();
            // Reset rebuilds the skeleton so that the initialSkinName just set takes effect.
            refSke.Reset();
            sprFoodBowl.sprite = ResourceManager.getSprite(GetFoodBowlName());
            sprHouse.sprite = ResourceManager.getSprite(GetHouseName());
        }
	}

    void OnEnable()
    {
        CheckDogAnim();
    }

    #region GETTER, SETTER
    string GetSkeName()
    {
        return "dog_" + petInfo.Id;
    }

    string GetWearName()
    {
        return PetInfo.GetStringSkinFromPet(0,petInfo);
    }

    string GetFoodBowlName()
    {
        return "foodbowl_" + petInfo.Id;
    }

    string GetHouseName()
    {
        return "doghouse_" + UserData.instance.GetPetHouseID(0, false);
    }
    #endregion
}
