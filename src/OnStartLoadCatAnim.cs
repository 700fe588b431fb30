/*
 * Loads the cat skeleton and skin for the active pet of kind 1 and sets the house sprite. Pet Id 1
 * uses cat_man and any other id uses cat_girl. With no active pet, one of the two is picked at
 * random. The skin is set through initialSkinName and applied by Reset.
 */
using UnityEngine;
using Farm;

public class OnStartLoadCatAnim : MonoBehaviour {

    private SkeletonAnimation refSke;

    private int randomID;

    private MsgPet petInfo;

    public SpriteRenderer sprHouse;

    // Use this for initialization
    void Start () {
        refSke = gameObject.GetComponent<SkeletonAnimation>();
        CheckCatAnim();

    }

    // Update is called once per frame
    void Update () {
	
	}

    private void CheckCatAnim()
    {
        if (refSke == null) return;

        petInfo = UserData.instance.GetActivePet(1, false);

        string skeName = string.Empty;
        if (petInfo != null)
        {
            if (petInfo.Id == 1)
            {
                skeName = "cat_man";
            }
            else
            {
                skeName = "cat_girl";
            }
        }
        else
        {
            randomID = Random.Range(1,3);
            if (randomID == 1)
            {
                skeName = "cat_man";
            }
            else
            {
                skeName = "cat_girl";
            }
        }

        ResourceManager.getAnim(skeName, refSke);
        refSke.initialSkinName = PetInfo.GetStringSkinFromPet(1, petInfo);
        refSke.Reset();

        sprHouse.sprite = ResourceManager.getSprite("doghouse_10");

    }
    /// <summary>
    /// The first OnEnable runs before Start has fetched refSke, so it returns at the null check;
    /// later re-enables reload the cat.
    /// </summary>
    void OnEnable()
    {
        CheckCatAnim();
    }
}
