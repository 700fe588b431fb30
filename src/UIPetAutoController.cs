/*
 * Auto-feed pet picker. show fills a scroll view with one CellPetController per entry of
 * UserData.instance.listPetAuto.Pets and registers popup id 32. HidePlaySound destroys those cells
 * and removes the popup. FixedUpdate keeps the feed item count label current. The feed button,
 * wired in Start, calls FeedPet, which either sends a feed request or opens the shop. Awake
 * publishes the panel to Global.uiPetAuto.
 */
using Farm;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Farm.Contract;

public class UIPetAutoController : MonoBehaviour
{
    #region Members
    public static UIPetAutoController instance;
    public GameObject mainContainer;
    public bool isShow;
    public List<GameObject> petGameObjectList;
    public Button feedButton;
    public Text titleLabel;
    public Text numItemFeed;
    public GameObject cell_petsellect;
    public ScrollViewController scrollViewcontroller;

    /// <summary>
    /// Starts at -1 so the first poll writes the label for any real count.
    /// </summary>
    private long curNumItemFeed = -1;
    #endregion

    #region MonoBehaviour API
    void Awake ()
	{
		Global.uiPetAuto = this;
		isShow = false;
	}

    void Start()
    {
        this.gameObject.SetActive(false);
        feedButton.onClick.AddListener(() =>
        {
            FeedPet();
        });
        instance = this;
    }

    void Update ()
    {
    }

    void FixedUpdate ()
    {
        // Runs each physics step while the object is active; the label changes only when the count
        // does, so going from 2 to 1 writes x1.
        updateFootPetNum ();
    }
    #endregion

    public void show ()
    {
        this.gameObject.SetActive (true);
        titleLabel.text = ResourceManager.getText("select_pet_title", Languages.Package.INGAME, Languages.Lang.NONE);
        updateFootPetNum ();
        Text tObj = feedButton.GetComponentInChildren<Text>();
        if(tObj != null)
            tObj.text = ResourceManager.getText ("feed_pet", Languages.Package.INGAME, Languages.Lang.NONE);
        isShow = true;    
		mainContainer.gameObject.SetActive (true);
		Global.sound.play (enumSound.SFX_popup_open);
		Global.interfaceHandler.HideHudMenu (false);

		if (Global.shelfToolHandler != null)
			Global.shelfToolHandler.UnselecteAll ();

		if (Global.upBtnHandler.isShow) {
			Global.upBtnHandler.hideUpgradeBtn ();
		}
		if (Global.focus.isShow) {
			Global.focus.hide ();
		}

		// Reset scrollview.
		scrollViewcontroller.reset (false);
		// Cells are appended without clearing petGameObjectList, so show relies on HidePlaySound
		// having emptied it.
		foreach (MsgPetAuto  pt in  UserData.instance.listPetAuto.Pets)
        {
            GameObject petGameObject = (GameObject)Instantiate (cell_petsellect);
            CellPetController tmpPet = petGameObject.GetComponent<CellPetController> ();
			tmpPet.SetPet (pt);
            // petGameObject is declared inside the loop body, so each closure captures its own
            // cell.
            tmpPet.changePet.onClick.AddListener(() =>
            {
                hide();
            });
            tmpPet.btnShowTime.onClick.AddListener(() =>
            {
                hideAllClockTimeExcept(petGameObject);
            });
            petGameObject.SetActive (true);
            petGameObject.transform.SetParent(mainContainer.transform, false);
			scrollViewcontroller.addChild (petGameObject, true);
			scrollViewcontroller.updateSizeOfScrollRectDependOnChildCount (false, 40);
			petGameObjectList.Add (petGameObject);
		}
        Global.popupList.AddPopup(32);
	}

	private void updateFootPetNum ()
	{
		long num = UserData.instance.getItemCount (17, 3);
		if (curNumItemFeed != num) {
			curNumItemFeed = num;
			numItemFeed.text = string.Format ("x{0}", curNumItemFeed);
		}
	}

    private void hideAllClockTimeExcept(GameObject hideobj)
    {
        foreach (GameObject obj in petGameObjectList)
        {
            if(obj != hideobj)
            {
                obj.transform.GetComponent<CellPetController>().HideClock();
            }
        }
    }
    public void hide ()
    {
        HidePlaySound(true);
	}

	public void HidePlaySound (bool playSound)
	{
		if (playSound) {
			Global.sound.play (enumSound.SFX_popup_close);
		}

		isShow = false;
		mainContainer.gameObject.SetActive (false);
		// Destroying the cells and clearing the list here lets the next show start from an empty
		// list.
		foreach (GameObject gObj in petGameObjectList) {
			Destroy (gObj);
		}
		petGameObjectList.Clear ();

		Global.popupList.RemovePopup (32);
	}

	public void FeedPet ()
	{
		// If the current pet is not hungry, a message is printed and the panel stays open.
		if (!UserData.instance.PetIsHungry(UserData.instance.curPetAuto.Id)) {
            NotifyController.print ( ResourceManager.getText ("not_hungry_pet_auto", Languages.Package.INGAME, Languages.Lang.NONE));
			return;
		}

		// With at least one feed item, the panel closes and the request is sent. Otherwise the
		// panel closes and the support shop opens, scrolled to the gold listing, else the diamond
		// listing, else with scrollToItemId unchanged.
		if (UserData.instance.isEnoughtAmount (17, 3, 1, false)) {
			hide ();
			UserData.instance.sendRequestFeedAutoPet (UserData.instance.curPetAuto.Id, UserData.instance.PetIndex (UserData.instance.curPetAuto.Id), 3);
		} else {
			hide ();
			Farm.MsgShopItem shopItem = UserData.instance.getShopItem (17, 3, Farm.MoneyType.USE_GOLD, 1);
			if (shopItem == null) {
				shopItem = UserData.instance.getShopItem (17, 3, Farm.MoneyType.USE_DIAMOND, 1);
			}
			if (shopItem != null) {
				Global.shopControl.scrollToItemId = shopItem.Id;
			}
			Global.shopControl.onClick_Support ();
		}
	}
}
