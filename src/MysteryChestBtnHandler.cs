/*
 * Each frame, hides the mystery chest button while the player visits a friend's garden, during a
 * tutorial or side quest, or while the HUD menu is shown, and shows it otherwise. In the pet house
 * of garden 1 the button is moved to dogHomePosition_Y. Elsewhere it goes back to the y it had
 * when Start ran.
 */
using UnityEngine;

public class MysteryChestBtnHandler : MonoBehaviour {

    public InterfaceHandler interfaceHandler;

    public GameObject button;
    public float dogHomePosition_Y = 348;

    private float basePosition_Y;

    void Start () {
        basePosition_Y = button.gameObject.GetComponent<RectTransform>().anchoredPosition.y;
    }

    void Update()
    {
        if(UserData.s_isInFriendGarden || TutorialManager.IsInTutorial() || TutorialManager.s_isSideQuest || interfaceHandler.isHudMenuShow)
        {
            button.SetActive(false);
            return;
        }

        if (UserData.s_isInPetHouse && UserData.instance.CurrentGardenId == 1)
        {
            button.SetActive(true);
            Vector2 pos = button.gameObject.GetComponent<RectTransform>().anchoredPosition;
            pos.y = dogHomePosition_Y;
            button.gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
        }
        else
        {
            button.SetActive(true);
            Vector2 pos = button.gameObject.GetComponent<RectTransform>().anchoredPosition;
            pos.y = basePosition_Y;
            button.gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }
}
