/*
 * Each frame, switches between a UI Image and a SpriteRenderer: the Image is shown while the info
 * popup, the upgrade popup or the open-chest animation container is active, and the SpriteRenderer
 * is shown otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GloveLayerHandler : MonoBehaviour {

    public Image image;
    public SpriteRenderer sprite;

    public GameObject InfoChestPopup;
    public GameObject UpgradeChestPopup;
    public GameObject OpenChestAnimContainer;

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        if (InfoChestPopup.activeSelf || UpgradeChestPopup.activeSelf || OpenChestAnimContainer.activeSelf)
        {
            SetImageActive();
        }else
        {
            SetSpriteActive();
        }
    }

    public void SetImageActive()
    {
        image.gameObject.SetActive(true);
        sprite.gameObject.SetActive(false);
    }

    public void SetSpriteActive()
    {
        image.gameObject.SetActive(false);
        sprite.gameObject.SetActive(true);
    }
}
