using UnityEngine;
using UnityEngine.UI;
using Farm;

// The hint of a pet costume in the costume room: its name and the protection it adds to the pet.
public class PopupWearInfo : MonoBehaviour
{
	public GameObject container;
	public Text nameText;
	public Text bonusText;

	public void Show(MsgPetWearConst info)
	{
		nameText.text = ResourceManager.getName(Defines.Category.CATEGORY_PET_WEAR, info.Id, Languages.Lang.NONE);
		bonusText.text = ResourceManager.getText("wear_bonus_protect", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", (info.BonusPetIncreaseProtectRateBasispoint / 100f).ToString("0.#"));
		container.SetActive(true);
	}

	public void Hide()
	{
		container.SetActive(false);
	}
}
