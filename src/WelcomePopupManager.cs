/*
 * Shows one-time welcome popups in PopupType order: garden 2, garden 3, then nursery seed.
 * CheckCanShow moves to the first type not yet flagged as shown in PlayerPrefs. Update then polls
 * until that type's level condition holds, shows the popup and flags it. OnClickOK hides the
 * popup, points the minimap at the unlocked place and moves on to the next type. A static Instance
 * is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WelcomePopupManager : MonoBehaviour 
{
    public const string IS_POPUP_GARDEN_2_SHOWED = "POPUP_GARDEN_2_SHOWED";
    public const string IS_POPUP_GARDEN_3_SHOWED = "POPUP_GARDEN_3_SHOWED";
    public const string IS_POPUP_NURSERY_SHOWED = "POPUP_NURSERY_SHOWED";

    /// <summary>
    /// UNLOCK_BIRD is -1, so UNLOCK_GARDEN_2 is 0 and indexes aPopup directly. aPopup must
    /// therefore list the garden 2, garden 3 and nursery popups in that order. LAST (3) ends the
    /// sequence.
    /// </summary>
    public enum PopupType
    {
        UNLOCK_BIRD = -1,
        UNLOCK_GARDEN_2, 
        UNLOCK_GARDEN_3,
        NURSERY_SEED,
        LAST
    }

    public List<GameObject> aPopup;

    /// <summary>
    /// CanShowPopup means curIndex names a type still to show, and isShow stays true while its
    /// popup is open, which stops Update from checking.
    /// </summary>
    bool CanShowPopup;
    bool isShow;
   [SerializeField]
    PopupType curIndex;

    private static WelcomePopupManager instance;

    void Awake()
    {
        instance = this;
    }

    void Start () 
    {
        CheckCanShow();
        isShow = false;
    }


	void Update () 
    {
        if (CanShowPopup && !isShow)
        {
            // Retried every frame until the level condition for the current type is met.
            if (CheckConditionShowPopup(curIndex))
                ShowPopup();
        }
	}

    public void OnChangeAccount()
    {
        CanShowPopup = false;
    }

    private bool CheckConditionShowPopup(PopupType type)
    {
        switch(type)
        {            
            case PopupType.UNLOCK_BIRD:
                break;
            case PopupType.UNLOCK_GARDEN_2:
                // Requires the player's level to reach the garden's required level and
                // Global.popupList.GetLastpopup() to return 0.
                if (UserData.instance.level >= UserData.instance.GetGardenUnlockinfo(2).RequiredLevel && Global.popupList.GetLastpopup() == 0)
                    return true;
                break;
            case PopupType.UNLOCK_GARDEN_3:
                if (UserData.instance.level >= UserData.instance.GetGardenUnlockinfo(3).RequiredLevel && Global.popupList.GetLastpopup() == 0)
                    return true;
                break;
            case PopupType.NURSERY_SEED:
                // The nursery popup uses a fixed level threshold of 120.
                if (UserData.instance.level >= 120 && Global.popupList.GetLastpopup() == 0)
                    return true;           
                break;
				default:
				break;
        }
        return false;
    }

    /// <summary>
    /// Steps from garden 2 until a type can show or LAST is reached. For example, with only the
    /// garden 2 flag set, index 0 fails, and index 1 succeeds and stops at UNLOCK_GARDEN_3.
    /// </summary>
    public void CheckCanShow()
    {
		curIndex = PopupType.UNLOCK_GARDEN_2;
        while (!CanShowPopup && curIndex != PopupType.LAST)
        {
            CanShowPopup = CheckTypeCanShow(curIndex);
            if (!CanShowPopup)
                curIndex++;
        }
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so an unseen popup qualifies. Garden types
    /// also need no active pet in slot 1 or 2. A type that fails is flagged as shown, so it is
    /// skipped from then on.
    /// </summary>
    private bool CheckTypeCanShow(PopupType type)
    {
        switch (type)
        {
            case PopupType.UNLOCK_BIRD:
                break;
            case PopupType.UNLOCK_GARDEN_2:
                if (PlayerPrefs.GetInt(IS_POPUP_GARDEN_2_SHOWED) == 0 &&
                    UserData.instance.GetActivePet(1) == null)
                    return true;
                else
                    SetIsShowed(type);
                break;
            case PopupType.UNLOCK_GARDEN_3:
                if (PlayerPrefs.GetInt(IS_POPUP_GARDEN_3_SHOWED) == 0 &&
                    UserData.instance.GetActivePet(2) == null)
                    return true;
                else
                    SetIsShowed(type);
                break;
            case PopupType.NURSERY_SEED:
                if (PlayerPrefs.GetInt(IS_POPUP_NURSERY_SHOWED) == 0)
                    return true;
                else
                    SetIsShowed(type);
                break;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Interface buttons stay disabled until OnClickOK. The shown flag is saved at once, so
    /// quitting before confirming does not bring the popup back.
    /// </summary>
    private void ShowPopup()
    {
        aPopup[(int)curIndex].SetActive(true);
        isShow = true;
        Global.interfaceHandler.SetButtonsInteract(false);

        switch (curIndex)
        {
            case PopupType.UNLOCK_BIRD:
                break;
            case PopupType.UNLOCK_GARDEN_2:
                PlayerPrefs.SetInt(IS_POPUP_GARDEN_2_SHOWED, 1);
                PlayerPrefs.Save();
                break;
            case PopupType.UNLOCK_GARDEN_3:
                PlayerPrefs.SetInt(IS_POPUP_GARDEN_3_SHOWED, 1);
                PlayerPrefs.Save();
                break;
            case PopupType.NURSERY_SEED:
                PlayerPrefs.SetInt(IS_POPUP_NURSERY_SHOWED, 1);
                PlayerPrefs.Save();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// After the minimap arrow, only the next type is checked. If that type is already flagged,
    /// CanShowPopup becomes false and later types wait for another CheckCanShow. After
    /// NURSERY_SEED, curIndex becomes LAST and the check returns false.
    /// </summary>
    public void OnClickOK()
    {
        aPopup[(int)curIndex].SetActive(false);

        switch (curIndex)
        {
            case PopupType.UNLOCK_BIRD:
                break;
            case PopupType.UNLOCK_GARDEN_2:
                UIMinimapController.instance.show();
                UIMinimapController.instance.ShowArrowAtGarden2();
                break;
            case PopupType.UNLOCK_GARDEN_3:
                UIMinimapController.instance.show();
                UIMinimapController.instance.ShowArrowAtGarden3();
                break;
            case PopupType.NURSERY_SEED:
                UIMinimapController.instance.show();
                UIMinimapController.instance.ShowArrowAtNurserySeed();
                break;
            case PopupType.LAST:
                break;
            default:
                break;
        }
        isShow = false;
        curIndex++;
        CanShowPopup = CheckTypeCanShow(curIndex);

        Global.interfaceHandler.SetButtonsInteract(true);
    }

    public static WelcomePopupManager Instance
    {
		get {return instance;}
    }

    /// <summary>
    /// Writes the same persistent flags as ShowPopup without showing anything.
    /// </summary>
    private void SetIsShowed(PopupType type)
    {
        switch (type)
        {
            case PopupType.UNLOCK_BIRD:
                break;
            case PopupType.UNLOCK_GARDEN_2:
                PlayerPrefs.SetInt(IS_POPUP_GARDEN_2_SHOWED, 1);
                PlayerPrefs.Save();
                break;
            case PopupType.UNLOCK_GARDEN_3:
                PlayerPrefs.SetInt(IS_POPUP_GARDEN_3_SHOWED, 1);
                PlayerPrefs.Save();
                break;
            case PopupType.NURSERY_SEED:
                PlayerPrefs.SetInt(IS_POPUP_NURSERY_SHOWED, 1);
                PlayerPrefs.Save();
                break;
            case PopupType.LAST:
                break;
            default:
                break;
        }
    }
}
