/*
 * Modal notice for minimap choices that cannot be entered yet. show picks one of four layouts by
 * type; each layout enables one background object, loads its sprite and sets localized text. show
 * then registers popup id 50, and hide removes it. OnClickOK closes the notice and reopens the
 * minimap. The static instance is set in Start.
 */
using Farm;
using Farm.Contract;
using UnityEngine;
using UnityEngine.UI;

public class UINotifyUnlockGarden : MonoBehaviour
{
    #region Members
    public const int TYPE_GARDEN = 1;
    public const int TYPE_PETHOUSE = 2;
    public const int TYPE_DOGHOUSE = 3;
    public const int TYPE_PETHOUSE_WAITING = 4;

    public static UINotifyUnlockGarden instance;
	public GameObject container;
	public Text txtNotify;
    public GameObject bgGarden;
    public GameObject bgPethouse;
    public GameObject bgDoghouse;
    #endregion

    #region MonoBehaviour API
    // Use this for initialization
    void Start ()
	{
        instance = this;
        container.SetActive(false);
    }

	// Update is called once per frame
	void Update ()
	{
	}
	#endregion


	public void show (int locationid, int type)
	{
		// The container opens even for a type outside 1 to 4, which keeps the previous background
		// and text.
		container.SetActive (true);

        if (type == TYPE_GARDEN)
        {
            showGarden(locationid);
        } else if (type == TYPE_PETHOUSE)
        {
            showPethouse(locationid);
        } else if (type == TYPE_DOGHOUSE)
        {
            showDoghouse(locationid);
        } else if (type == TYPE_PETHOUSE_WAITING)
        {
            showPethouseWaiting(locationid);
        }
        Global.popupList.AddPopup(50);
    }

    private void showGarden (int locationid)
    {
        // Falls back to bg9; a first decor id of 5, for example, gives bg5_day.
        string imgname = "bg9";
        int decorid = UserData.instance.GetFirstDecorForLocation(locationid);
        if (decorid > 0)
        {
            imgname = "bg"+ decorid + "_day";
        }
        Image bgimg = bgGarden.GetComponent<Image>();
        ResourceManager.getSprite(imgname, ref bgimg, false, 1f, true);

        bgGarden.SetActive(true);
        bgPethouse.SetActive(false);
        bgDoghouse.SetActive(false);

        int levelunlock = 0;
        MsgGardenUnlockConst info = UserData.instance.GetGardenUnlockinfo(locationid);
        // Without unlock info the text stays as it was. Otherwise the required level is the
        // parameter of the key built from the location id, such as unlockgarden_content_2.
        if (info != null)
        {
            levelunlock = info.RequiredLevel;
            txtNotify.text = ResourceManager.getTextWithPara("unlockgarden_content_" + locationid, string.Empty + levelunlock, Languages.Package.INGAME);
        }
    }

    private void showPethouse(int locationid)
    {
        string imgname = "bg_garden1";
        txtNotify.text = ResourceManager.getText("unlockcathouse_content", Languages.Package.INGAME, Languages.Lang.NONE);
        // Location 3 switches to the penguin text and background; every other location gets the
        // cat text.
        if (locationid == 3)
        {
            imgname = "bg7_day";
            txtNotify.text = ResourceManager.getText("unlockpenguinhouse_content", Languages.Package.INGAME, Languages.Lang.NONE);
        }
        Image bgimg = bgPethouse.GetComponent<Image>();
        ResourceManager.getSprite(imgname, ref bgimg, false, 1f, true);

        bgGarden.SetActive(false);
        bgPethouse.SetActive(true);
        bgDoghouse.SetActive(false);
    }
    
    /// <summary>
    /// Ignores locationid and always uses the same sprite and dog-house text.
    /// </summary>
    public void showDoghouse(int locationid)
    {
        string imgname = "bg_garden1";
        Image bgimg = bgDoghouse.GetComponent<Image>();
        ResourceManager.getSprite(imgname, ref bgimg, false, 1f, true);

        bgGarden.SetActive(false);
        bgPethouse.SetActive(false);
        bgDoghouse.SetActive(true);
        txtNotify.text = ResourceManager.getText("unlockdoghouse_content", Languages.Package.INGAME, Languages.Lang.NONE);
    }

    /// <summary>
    /// Shares bgPethouse with showPethouse and differs only in the waiting text keys.
    /// </summary>
    private void showPethouseWaiting(int locationid)
    {
        string imgname = "bg_garden1";
        txtNotify.text = ResourceManager.getText("wait_unlockcat_content", Languages.Package.INGAME, Languages.Lang.NONE);
        if (locationid == 3)
        {
            imgname = "bg7_day";
            txtNotify.text = ResourceManager.getText("wait_unlockpenguin_content", Languages.Package.INGAME, Languages.Lang.NONE);
        }
        Image bgimg = bgPethouse.GetComponent<Image>();
        ResourceManager.getSprite(imgname, ref bgimg, false, 1f, true);

        bgGarden.SetActive(false);
        bgPethouse.SetActive(true);
        bgDoghouse.SetActive(false);
    }

    /// <summary>
    /// Closes this notice and drops popup id 50 before reopening the minimap through the interface
    /// handler.
    /// </summary>
    public void OnClickOK ()
	{
		hide ();
		Global.interfaceHandler.onClickMinimap ();
	}

	public void hide ()
	{
        container.SetActive (false);
		Invoke ("destroy", 0.2f);
        Global.popupList.RemovePopup(50);
    }

    public void destroy()
    {
    }
}
