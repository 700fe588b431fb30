using UnityEngine;

// The bubble over the garden's pet auto that tells how long it stays fed; it shows for a moment when the pet is touched.
public class PetautoStatus : MonoBehaviour
{
	const float SHOW_TIME = 2f;

	public GameObject container;
	public TextMesh statusText;

	void Update()
	{
		if (container.activeSelf)
		{
			Refresh();
		}
	}

	public void show()
	{
		Refresh();
		container.SetActive(true);
		CancelInvoke("hide");
		Invoke("hide", SHOW_TIME);
	}

	void hide()
	{
		container.SetActive(false);
	}

	void Refresh()
	{
		int left = 0;
		if (UserData.instance.curPetAuto != null)
		{
			left = (int)(UserData.instance.curPetAuto.TimeFull - UserData.getServerTimeLong());
		}
		statusText.text = string.Format(ResourceManager.getText("hungry_time_pet_status", Languages.Package.INGAME), Utils.ConvertSecondToString(Mathf.Max(0, left), TIME_FORMAT.FULL));
	}
}
