/*
 * Drives a floating hint board that shows one of three panels at a time: a single row of reward
 * items, an event description with its start and end dates, or a grid of reward items wrapped five
 * per row. Each show method turns off the other panels and places the board under the mouse
 * pointer. The item panels first destroy the views spawned earlier, which are kept in ListItems,
 * then build new ones from prefabItem. Start must run before any show call, because it records the
 * depth, base height and RectTransforms that the show methods read.
 */
using System.Collections.Generic;
using UnityEngine;
using Farm;

public class EventHintBoardControl : MonoBehaviour,ICanvasRaycastFilter
{
	public GameObject LuckyText;
	/// <summary>
	/// Assigned in Start, so it stays null until this board has started; callers reach the board
	/// through it.
	/// </summary>
	public static EventHintBoardControl instance;
	public GameObject containerTichluyGift;
	public RectTransform rootCanvas;
    public GameObject prefabItem;
    public UnityEngine.UI.Text ExchangeStatus;

    //Event
    public GameObject containerEvent;
    public UnityEngine.UI.Text EventName;
    public UnityEngine.UI.Text EventDetail;

    //Special
    public GameObject containerSpecialReward;

	void Start()
	{
		instance = this;
		containerTichluyGift.SetActive (false);
		// The show methods read the z values recorded here, so only x and y follow the mouse while
		// the board keeps its starting depth.
		z_giftbox = transform.position.z;
		rtransform = containerTichluyGift.GetComponent<RectTransform> ();
		// Base height of the row panel; showTichluygift changes only the width and puts this
		// height back.
		orginal_height = rtransform.sizeDelta.y;
        containerEvent.SetActive(false);
        z_event = transform.position.z;
        containerSpecialReward.SetActive(false);
        rSpecialtransform = containerSpecialReward.GetComponent<RectTransform>();
        z_Special = transform.position.z;
    }

	float z_giftbox;
	float orginal_height;
	/// <summary>
	/// Item views spawned by the last item panel. The list is created on first use and shared by
	/// the row and grid panels, so showing either one destroys the other's items.
	/// </summary>
	List<GameObject> ListItems;
	Vector3 position;
	RectTransform rtransform;

    float z_event;
    RectTransform rSpecialtransform;
    float z_Special;
    /// <summary>
    /// Returning false for every point makes the board ignore pointer hits, so clicks and hovers
    /// pass through to whatever lies beneath it.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		return false;
	}
	void Update()
	{
        
	}

    void hideAllIcon() {
        
    }

	public void showTichluygift(List<MsgItem> tichluyItem, Vector3 worldPosition) {
		// Destroys the views from any earlier item panel before building the new set; the first
		// call creates the list instead.
		if (ListItems != null)
		{
			foreach (GameObject go in ListItems)
			{
				Destroy (go);
			}
			ListItems.Clear ();
		}
		else
			ListItems = new List<GameObject>();

		// The passed position is replaced by the mouse position, converted through the first
		// camera in Camera.allCameras, so the board opens under the pointer.
		worldPosition = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);
		containerTichluyGift.SetActive (true);
        containerEvent.SetActive(false);
        containerSpecialReward.SetActive(false);
        position = worldPosition;
		// Items form one row anchored to the panel's top-left corner: item i sits at x = 150 +
		// 220*i and y = -150, so the third item (i = 2) lands at x = 590.
		int px_Space = 220; // items distance
		float px_offset_Axis_X = 150;
		float px_offset_Axis_Y = -150;

		int i = 0;
		foreach (MsgItem mi in tichluyItem) {
			GameObject container = (GameObject)Instantiate (prefabItem, new Vector3 (), Quaternion.identity);
			container.SetActive (true);
			container.transform.SetParent (containerTichluyGift.transform, false);

			RectTransform transform = container.GetComponent<RectTransform> ();
			transform.anchorMax = new Vector2 (0, 1);
			transform.anchorMin = new Vector2 (0, 1);
			transform.anchoredPosition = new Vector2 (px_offset_Axis_X + i * px_Space, px_offset_Axis_Y);

			ItemHandler itemHandle = container.GetComponent<ItemHandler>();
			// Each view is locked and filled with its MsgItem, then tracked so that the next show
			// call can destroy it.
			itemHandle.Lock(true);
			itemHandle.Set(mi,true);

			ListItems.Add (container);
			i++;
		}
		transform.position = new Vector3 (position.x, position.y, z_giftbox);

		// try adjust hint views
		float px_ResizeWidth = i * px_Space + 74;
		// Width grows by 220 per item plus a margin of 74, so three items give 3*220 + 74 = 734
		// and an empty list gives 74. The height is the one recorded in Start.
		rtransform.sizeDelta = new Vector2 (px_ResizeWidth,orginal_height);

		RectTransform rC = GetComponent<RectTransform> ();
		if (rC != null) {
			
			if (rC.anchoredPosition.x + px_ResizeWidth > 2726) // keep the board inside the right edge
			{
				// Example: at anchored x 2100 with width 734 the right edge would reach 2834,
				// which is past 2726, so x becomes 2726 - 734 = 1992 and y is kept.
				rC.anchoredPosition = new Vector2 (2726 - px_ResizeWidth, rC.anchoredPosition.y);
			}
		}
	}

	public void hideTichluygift(){
		containerTichluyGift.SetActive (false);
	}

    public void showEventInfo(string EventId,Vector3 worldPosition)
    {
        worldPosition = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);
        
        containerEvent.SetActive(true);
        containerTichluyGift.SetActive(false);
        containerSpecialReward.SetActive(false);
        position = worldPosition;
        // The dates come from UIEventCollectManager, not from EventId; the Unix timestamps are
        // turned into day/month/year strings.
        MsgEventCollectItem info = UIEventCollectManager.instance.GetEventInfo();
        var startTime = UserData.DateTimeFromUnixTimestamp((int)info.StartDate).ToString("dd/MM/yyyy");
        var endTime = UserData.DateTimeFromUnixTimestamp((int)info.EndDate).ToString("dd/MM/yyyy");
        // EventId is lower-cased to build two text keys. The detail text is used as a format
        // string that receives the start and end dates as arguments 0 and 1.
        EventName.text = ResourceManager.getText(EventId.ToLower() + "_event_name", Languages.Package.INGAME, Languages.Lang.NONE);
        EventDetail.text = string.Format(ResourceManager.getText(EventId.ToLower() + "_event_detail", Languages.Package.INGAME, Languages.Lang.NONE), startTime,endTime);
        transform.position = new Vector3(position.x, position.y, z_event);
    }

    public void hideEventInfo()
    {
        containerEvent.SetActive(false);
    }

    public void showEventSpecialReward(MsgEventGift info, Vector3 worldPosition) {
        //always destroy items
        if (ListItems != null)
        {
            foreach (GameObject go in ListItems)
            {
                Destroy(go);
            }
            ListItems.Clear();
        }
        else
            ListItems = new List<GameObject>();
        worldPosition = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);

        containerEvent.SetActive(false);
        containerTichluyGift.SetActive(false);
        containerSpecialReward.SetActive(true);
        position = worldPosition;

        int px_container_width = 210; // items distance
        int px_container_height = -210;

        float px_offset_Axis_X = 160;
        float px_offset_Axis_Y = -250;

        int i = 0;
        // top_Container is the running x offset and left_Container the running y offset of the
        // next item.
        float top_Container = px_offset_Axis_X;
        float left_Container = px_offset_Axis_Y;

        foreach (MsgItem mi in info.RareItem)
        {
            GameObject container = (GameObject)Instantiate(prefabItem, new Vector3(), Quaternion.identity);
            container.SetActive(true);
            container.transform.SetParent(containerSpecialReward.transform, false);

            RectTransform transform = container.GetComponent<RectTransform>();
            transform.anchorMax = new Vector2(0, 1);
            transform.anchorMin = new Vector2(0, 1);
            transform.anchoredPosition = new Vector2(top_Container, left_Container);

            ItemHandler itemHandle = container.GetComponent<ItemHandler>();
            itemHandle.Lock(true);
            itemHandle.Set(mi, true);

            ListItems.Add(container);
            i++;
            top_Container += px_container_width;

            // After every fifth item x returns to 160 and y drops by 210. The sixth item (index 5)
            // sits at (160, -460) and the seventh at (370, -460).
            if (i % 5 == 0)
            {
                top_Container = px_offset_Axis_X;
                left_Container += px_container_height;
            }
        }

        transform.position = new Vector3(position.x, position.y, z_giftbox);
        // Width always allows five columns: 5*210 + 100 = 1150, whatever the item count. Height is
        // rows*210 + 190, so 7 items give 2 rows and 420 + 190 = 610; no items give 190.
        float widthFix = 5 * px_container_width + 100;
        float heightFix = (Mathf.CeilToInt(i / 5.0f)) * Mathf.Abs(px_container_height);
        float titleHeight = heightFix + 190;
        rSpecialtransform.sizeDelta = new Vector2(widthFix, titleHeight);
    }

    public void hideEventSpecialReward()
    {
        containerSpecialReward.SetActive(false);
    }

    /// <summary>
    /// Uses the same panel and the same five-per-row grid as showEventSpecialReward, but takes its
    /// items from a plain list.
    /// </summary>
    public void showLuckyChestGift(List<MsgItem> chestGift, Vector3 worldPosition)
    {
        if (ListItems != null)
        {
            foreach (GameObject go in ListItems)
            {
                Destroy(go);
            }
            ListItems.Clear();
        }
        else
            ListItems = new List<GameObject>();

        worldPosition = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);

        containerEvent.SetActive(false);
        containerTichluyGift.SetActive(false);
        containerSpecialReward.SetActive(true);
        position = worldPosition;

        int px_container_width = 210; // items distance
        int px_container_height = -210;

        float px_offset_Axis_X = 160;
        float px_offset_Axis_Y = -250;

        int i = 0;
        float top_Container = px_offset_Axis_X;
        float left_Container = px_offset_Axis_Y;

        foreach (MsgItem mi in chestGift)
        {
            GameObject container = (GameObject)Instantiate(prefabItem, new Vector3(), Quaternion.identity);
            container.SetActive(true);
            container.transform.SetParent(containerSpecialReward.transform, false);

            RectTransform transform = container.GetComponent<RectTransform>();
            transform.anchorMax = new Vector2(0, 1);
            transform.anchorMin = new Vector2(0, 1);
            transform.anchoredPosition = new Vector2(top_Container, left_Container);

            ItemHandler itemHandle = container.GetComponent<ItemHandler>();
            itemHandle.Lock(true);
            itemHandle.Set(mi, true);

            ListItems.Add(container);
            i++;
            top_Container += px_container_width;

            if (i % 5 == 0)
            {
                top_Container = px_offset_Axis_X;
                left_Container += px_container_height;
            }
        }

        transform.position = new Vector3(position.x, position.y, z_giftbox);
        float widthFix = 5 * px_container_width + 100;
        float heightFix = (Mathf.CeilToInt(i / 5.0f)) * Mathf.Abs(px_container_height);
        float titleHeight = heightFix + 190;
        rSpecialtransform.sizeDelta = new Vector2(widthFix, titleHeight);
    }

    public void hideLuckyChestGift() {
        containerSpecialReward.SetActive(false);
    }

    public void hideAllHint()
    {
        hideTichluygift();
        hideEventInfo();
        hideEventSpecialReward();
        hideLuckyChestGift();
    }
}
