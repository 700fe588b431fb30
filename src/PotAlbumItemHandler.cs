using UnityEngine;
using UnityEngine.UI;
using Farm;

// One pot of the pot album's first line, with the arrow from the pot before it.
public class PotAlbumItemHandler : MonoBehaviour
{
	public GameObject arrow;
	public Image potImage;
	public Text nameText;

	private int potID;

	public void LoadSlot(int potID)
	{
		this.potID = potID;
		ResourceManager.getSprite((int)ItemCategory.SPECIAL_POT, potID, ref potImage, true);
		ReloadText();
	}

	// the name again, in the language now chosen
	public void ReloadText()
	{
		if (potID > 0)
		{
			nameText.text = ResourceManager.getName((int)ItemCategory.SPECIAL_POT, potID, Languages.Lang.NONE);
		}
	}
}
