/*
 * Handles the hint button on a bird shop row: pressing it shows that bird's gift info on the
 * shared hint board at the button's position, and moving the pointer off the button hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Farm;

public class BirdHouseHintControl : MonoBehaviour, IPointerDownHandler,IPointerUpHandler , IPointerExitHandler{

    private MsgBirdGift info;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Must run before the first press, or the hint board receives null info.
    /// </summary>
    public void initBirdGift(MsgBirdGift _info)
    {
        info =_info;
    }

    public void OnPointerDown(PointerEventData dataName)
    {
        BirdHouseHintBoard.instance.showBirdGiftInfo(info,this.transform.position);
    }

     public void OnPointerExit(PointerEventData dataName)
    {
        BirdHouseHintBoard.instance.hideBirdGiftInfo();

    }

    public void OnPointerUp(PointerEventData dataName)
    {
    }



}
