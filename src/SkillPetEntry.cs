/*
 * A row of the dog's skill list: init labels it from the skill's number, and a click checks it and
 * passes the row to the DogSkillControl above it.
 */
using Farm;
using UnityEngine;
using UnityEngine.UI;

// one sniff skill of the dog in the skill list (DogSkillControl)
public class SkillPetEntry : MonoBehaviour
{
	public Text txtName;
	public Image icon;
	public GameObject checkMark;

	public PetSniffType skill;

	public void init(PetSniffType skill_)
	{
		skill = skill_;
		// The name and the icon use one key, as pet_skill_2 for skill 2.
		txtName.text = ResourceManager.getText("pet_skill_" + (int)skill, Languages.Package.INGAME, Languages.Lang.NONE);
		ResourceManager.getSprite("pet_skill_" + (int)skill, ref icon);
		setCheck(false);
	}

	public void setCheck(bool isCheck)
	{
		checkMark.SetActive(isCheck);
	}

	public void onClick()
	{
		Global.sound.play_click_open();
		setCheck(true);
		GetComponentInParent<DogSkillControl>().onClickChoose(this);
	}
}
