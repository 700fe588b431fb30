/*
 * Controls the cat skill order button: CheckShow shows it only when pet 1 is owned and the order
 * view is in show-all mode. A click opens the cat skill order panel in place of the order panel
 * when the cat is not hungry. Otherwise, an OK dialog sends the player to the cat house to feed
 * it.
 */
using UnityEngine;

public class OrderButtonCatHandler : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void CheckShow()
	{
		if(PetController.instance.GetPetState(1) == PetController.PetState.Have)
		{
			if(OrderManager.s_ShowMode == OrderState.SHOW_ALL)
			{
				this.gameObject.SetActive(true);
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}

	public void OnClickCatSkillOrderButton()
	{
        if (!PetController.instance.IsPetHungry(1))
        {
            CatSkillOrderManager.GetInstance().Show();
            OrderManager.instance.Hide();
        }
        else
        {
            string popupTitle = ResourceManager.getText("cat_skill_button_title", Languages.Package.INGAME);
            string popupContent = ResourceManager.getText("cat_skill_button_content", Languages.Package.INGAME);
            string okLabel = ResourceManager.getText("cat_skill_button_ok", Languages.Package.INGAME);
            InteractiveDialogHandler.instance.InstanceShowOkDialog(popupTitle, popupContent, okLabel, OnClickDialogCallBack);
        }
	}

    public void OnClickDialogCallBack()
    {
        OrderManager.instance.Hide();

        // Moves to garden 2 when the player is in garden 1, before the cat house is opened.
        if (UserData.instance.CurrentGardenId == 1)
            UserData.instance.SelectGardenLocation(2);

        BGObjectsHandler.instance.onClickCatHouse();
        PetRoomController.instance.EventFeed();
    }
}
