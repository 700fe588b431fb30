/*
 * On start, sets this Image's sprite to the active cat pet's picture, or to one of two cat sprites
 * chosen at random when no such pet exists. The sprite is loaded only when the current one is
 * missing or has a different name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgCatHandler : MonoBehaviour 
{
    public bool IsNative = true;
    
    // Use this for initialization
    void Start() 
    {
        Farm.MsgPet pet = UserData.instance.GetActivePet(1);
        Image image = this.gameObject.GetComponent<Image>();
        string spriteName = string.Empty;
        if (pet != null)
        {
            if (pet.Id == 1)
            {
                spriteName = "cat_1";
            }
            else
            {
                spriteName =  "cat_2";
            }

            if (image != null)
            {
                if (image.sprite == null || image.sprite.name != spriteName)
                {
                    ResourceManager.getSprite("cat_" + pet.Id, ref image, IsNative, 1.0f, true);
                }
            }
        }
        else 
        {
            // Integer Range excludes its upper bound, so ranNumber is 1 or 2, and each cat sprite
            // is picked about half the time.
            int ranNumber = UnityEngine.Random.Range(1, 3);
            if (ranNumber == 1)
            {
                spriteName = "cat_1";
            }
            else
            {
                spriteName = "cat_2";
            }

            if (image != null)
            {
                if (image.sprite == null || image.sprite.name != spriteName)
                {
                    ResourceManager.getSprite(spriteName, ref image, IsNative, 1.0f, true);
                }
            }
        }
    }

    void Update()
    {

    }
}
