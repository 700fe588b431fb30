using UnityEngine;
using UnityEngine.UI;
using Farm;

// Two pots side by side in the pot album: the gold and the diamond upgrade lines (or two zodiac / event pots),
// with the arrows that lead to them; the path to a pot not in the game yet is faded.
public class PotAlbumDoubleItemHandler : MonoBehaviour
{
	const float FADED_ALPHA = 0.4f;

	public GameObject arrow1;
	public GameObject arrow2;
	public GameObject arrowSplitTop;
	public GameObject arrowSplitBottom;
	public GameObject slot1;
	public GameObject slot2;
	public Image potImage1;
	public Image potImage2;
	public Text nameText1;
	public Text nameText2;
	public GameObject requirementHint1;
	public GameObject requirementHint2;

	private int potID1;
	private int potID2;

	public void LoadSlot1(int potID)
	{
		potID1 = potID;
		LoadSlot(slot1, ref potImage1, potID);
		ReloadText();
	}

	public void LoadSlot2(int potID)
	{
		potID2 = potID;
		LoadSlot(slot2, ref potImage2, potID);
		ReloadText();
	}

	public void HideSlot1()
	{
		potID1 = 0;
		slot1.SetActive(false);
	}

	public void HideSlot2()
	{
		potID2 = 0;
		slot2.SetActive(false);
	}

	public void FadeArrow1()
	{
		Fade(arrow1);
		Fade(arrowSplitTop);
	}

	public void FadeArrow2()
	{
		Fade(arrow2);
		Fade(arrowSplitBottom);
	}

	public void ShowRequirementHint1(bool show)
	{
		requirementHint1.SetActive(show);
	}

	public void ShowRequirementHint2(bool show)
	{
		requirementHint2.SetActive(show);
	}

	// the names again, in the language now chosen
	public void ReloadText()
	{
		if (potID1 > 0)
		{
			nameText1.text = ResourceManager.getName((int)ItemCategory.SPECIAL_POT, potID1, Languages.Lang.NONE);
		}
		if (potID2 > 0)
		{
			nameText2.text = ResourceManager.getName((int)ItemCategory.SPECIAL_POT, potID2, Languages.Lang.NONE);
		}
	}

	void LoadSlot(GameObject slot, ref Image image, int potID)
	{
		slot.SetActive(true);
		ResourceManager.getSprite((int)ItemCategory.SPECIAL_POT, potID, ref image, true);
	}

	void Fade(GameObject arrow)
	{
		foreach (Image image in arrow.GetComponentsInChildren<Image>(true))
		{
			Color c = image.color;
			c.a = FADED_ALPHA;
			image.color = c;
		}
	}
}
