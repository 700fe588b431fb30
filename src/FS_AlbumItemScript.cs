/*
 * Fills one album cell. Init builds an item of category 9 from the seed ID, then shows its sprite,
 * its name and a hint. SetDefault hides the hint and shows a locked placeholder text and sprite.
 * Start registers OnSetLanguage, so the placeholder text is read again on every language change.
 */
using UnityEngine;

using UnityEngine.UI;

public class FS_AlbumItemScript : MonoBehaviour
{
    public Image img;
    public Text txtName;
	public ItemHintController hint;
	
	public Image imgHint;
	
    // Use this for initialization
    void Start()
    {
        Languages.CollectSetLanguageFunc += OnSetLanguage;   
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init(int seedID)
    {
        Farm.MsgItem item = new Farm.MsgItem();
        item.Category = 9;
        item.Type = seedID;
        ResourceManager.getSprite(item, ref img);
        txtName.text = ResourceManager.getName(item);
		hint.enabled = true;
		imgHint.enabled = true;
		hint.init(item.Category, item.Type, 1);
    }

    public void SetDefault()
    {
		hint.enabled = false;
		imgHint.enabled = false;
        txtName.text = ResourceManager.getText("nursery_seed_not_unlock", Languages.Package.INGAME);
        ResourceManager.getSprite("farm_hud_ipad3_16", ref img, false);
    }

    public void OnSetLanguage()
    {
        txtName.text = ResourceManager.getText("nursery_seed_not_unlock", Languages.Package.INGAME);
    }
}
