/*
 * Shows one milestone of a point-collecting event. It displays the reward icon and amount, or a
 * hint button when the milestone holds several items. It also shows the point target, a star that
 * fills once the player's points reach that target, and a receive button while the reward is
 * unclaimed. Init must run first, since every other method reads the MsgEventSaving it stores.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;

public class EventTichLuyGift : MonoBehaviour
{
	public Image itemImage;
	public Text itemAmount;
	public Button btnRevceive;
	public Text MarkPoint;
	public GameObject barbg;
	public GameObject barfull;
   	public GameObject starbg;
    public GameObject starfull;
    public GameObject btnHintGift;

	MsgEventSaving info;
	int Index;
	int Total;

	void Awake()
	{
	}

	void Start()
	{
       
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	public void Init(MsgEventSaving tlinfo ,int idx ,int total)
	{
        btnHintGift.SetActive(false);
		btnRevceive.gameObject.SetActive (false);
		MarkPoint.gameObject.SetActive (false);
		info = tlinfo;
		Index = idx;
        Total = total;
        // With more than one item, the amount label is hidden and the hint button receives the
        // whole list. Otherwise only the first item is read, so an empty ListItem list throws at
        // index 0.
        if (tlinfo.ListItem.Count > 1)
        {
            itemAmount.gameObject.SetActive(false);
            btnHintGift.SetActive(true);
            btnHintGift.GetComponent<EvenGiftboxHintController>().init_tichluyGift(tlinfo.ListItem);
        }
        else {
            itemAmount.gameObject.SetActive(true);
            MsgItem item = tlinfo.ListItem[0];
            // Categories 5 and 11 pass smaller scale arguments, 0.8 and 0.5, than the default
            // call.
            if (item.Category == 5) ResourceManager.getSprite(item.Category, item.Type, ref itemImage, true, 0.8f);
            else if (item.Category == 11) ResourceManager.getSprite(item.Category, item.Type, ref itemImage, true, 0.5f);
            else  ResourceManager.getSprite(item.Category, item.Type, ref itemImage, true);
			itemAmount.text = ""+ item.Amount; ;
              
        }      
        

    }

	public void UpdateMarkPoint()
	{
		int curpoint = UIEventCollectManager.instance.GetTichLuyPoint ();
		MarkPoint.text = ""+(info.PointMark);
		MarkPoint.gameObject.SetActive (true);
		// Target reached and unclaimed: the receive button replaces the point label. Target
		// reached and claimed: the label stays and the button is hidden.
		if (curpoint >= info.PointMark) {
            starbg.SetActive(false);
            starfull.SetActive(true);
            if (info.IsReceived)
			{	
				btnRevceive.gameObject.SetActive (false);
			}
			else
			{
				btnRevceive.gameObject.SetActive (true);
				MarkPoint.gameObject.SetActive (false);	
			}
		}
		else{
            starbg.SetActive(true);
            starfull.SetActive(false) ;

        }
	}

	public void UpdateBar(int Total ,int CurPoit)
    {
        barbg.SetActive(true);
        // The background is 320 wide per milestone. The filled bar is 290 for the first point and
        // 320 more for each further one, so CurPoit 3 gives 290 + 640 = 930.
        barbg.GetComponent<RectTransform>().sizeDelta = new Vector2(Total * 320, 80);
        if (CurPoit > 0)
        {
            int sizeScale = 290 + (CurPoit - 1 )* 320;
            barfull.SetActive(true);
            barfull.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeScale, 50);
        }
        else {
            barfull.SetActive(false);
        }
    }

	public void updatewhenrevceivegift()
	{
		// Marking the stored info received and redrawing hides the receive button and brings back
		// the point label.
		info.IsReceived = true;
		UpdateMarkPoint ();
	}

	public void onRevceiveClick()
	{
		UserData.instance.Event_sendExchangePointGift (UIEventCollectManager.instance.GetEventId (), info.PointMark);
	}

	public int GetcurPointmark()
	{
		return info.PointMark;
	}

    public Vector3 Getpos()
    {
       return  gameObject.transform.position;
    }

    public void onBtnHintgiftClick()
    {

    }

}
