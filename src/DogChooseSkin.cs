/*
 * showDialog makes one item per key of the dog constants and gives each the active dog; with no
 * active dog or no dog constants it does nothing. hideDialog undoes the popup, sound and popup
 * count only while the content is shown.
 */
using System.Collections.Generic;
using Farm;
using UnityEngine;

// the dog's change-skin skill: the dog looks like another dog for a while; one DogSkinItem per dog there is
public class DogChooseSkin : MonoBehaviour
{
	public const int POPUP_ID = 27;

	public static DogChooseSkin instance;

	public GameObject content;
	public Transform itemContainer;
	public GameObject pf_item;

	List<GameObject> items = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	public void showDialog()
	{
		MsgPet dog = UserData.instance.GetActivePet(global::PetType.PET_DOG);
		Dictionary<int, MsgPetConst> dogs;
		if (dog == null || !UserData.instance.dictPetsConst.TryGetValue(global::PetType.PET_DOG, out dogs))
		{
			return;
		}
		foreach (GameObject go in items)
		{
			Destroy(go);
		}
		items.Clear();
		// The keys are sorted because a dictionary's order is not defined, so the skins always
		// appear in ascending order.
		List<int> skins = new List<int>(dogs.Keys);
		skins.Sort();
		foreach (int skin in skins)
		{
			GameObject go = Instantiate(pf_item, itemContainer, false);
			go.SetActive(true);
			go.GetComponent<DogSkinItem>().change(skin, dog);
			items.Add(go);
		}
		content.SetActive(true);
		InterfaceHandler.ShowAPopup();
		Global.popupList.AddPopup(POPUP_ID);
		Global.sound.play_popup_open();
	}

	public void hideDialog()
	{
		if (content.activeSelf)
		{
			content.SetActive(false);
			InterfaceHandler.HideAPopup();
			Global.popupList.RemovePopup(POPUP_ID);
			Global.sound.play_popup_close();
		}
	}
}
