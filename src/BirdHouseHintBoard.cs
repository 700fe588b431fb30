/*
 * Shows a popup board listing what a bird house gift can contain. showBirdGiftInfo destroys the
 * item views from the previous call and places a diamond range entry plus the normal gift items
 * two per row. It then optionally shows a lucky header with the special items three per row,
 * centred. Finally it sizes the container to fit and moves the board to the pointer. Start must
 * run first, since it sets the static instance and caches the container's RectTransform and
 * starting width.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Farm;

public class BirdHouseHintBoard : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it refers to whichever board ran Start last.
    /// </summary>
    public static BirdHouseHintBoard instance;
	public GameObject container;
    public RectTransform rootCanvas;
    public GameObject normalGift;
    public GameObject luckyGift;
    public GameObject pf_item1;
    public GameObject pf_item2;
    public GameObject pf_item3;

    private Vector3 position;
    private RectTransform rtransform;
    /// <summary>
    /// Container width captured in Start; used as the panel width on every show and for centring
    /// the lucky row.
    /// </summary>
    private float orginal_width;

    /// <summary>
    /// Starting z of the board, reused when repositioning so only x and y follow the pointer.
    /// </summary>
    private  float z_birdhouesitem;

    /// <summary>
    /// Views spawned by the latest show call, in creation order; null until the first call, then
    /// destroyed and cleared at the start of each later call.
    /// </summary>
    List<GameObject> ListItems;
    void Start () {
        instance = this;
		container.SetActive (false);
        z_birdhouesitem = this.transform.position.z;
        rtransform = container.GetComponent<RectTransform>();
        orginal_width = rtransform.sizeDelta.x;
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void showBirdGiftInfo(MsgBirdGift info, Vector3 worldPosition)
    {
        if (ListItems != null)
        {
            foreach (GameObject item in ListItems)
            {
                Destroy(item);

            }
            ListItems.Clear();
        }
        else
        {
            ListItems = new List<GameObject>();
        }


        // The pointer position converted through the first camera becomes the board position,
        // whatever worldPosition was passed in.
        worldPosition = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);

        container.SetActive(true);
        position =worldPosition;

        float width = orginal_width;
        float height = 900;

        // Column step and row step for the two-column normal grid, measured from the container's
        // top-left anchor.
        int horizon_moreDiech = 320;

        int vertical_lessDiech = -100;

        float initHorizon1 = 120;
        float initVertical1 = (-150);
        float leftLocation = initHorizon1;
        float topLocation = initVertical1;

        int numiContainItem = 0;


        float x1 = leftLocation;
        float y1 = topLocation;

        // Synthetic entry (category 3, type 0, amount 0) whose label shows the
        // DiamondMin-DiamondMax range; it always occupies the first slot.
        MsgItem diemond = new MsgItem();
        diemond.Category = 3;
        diemond.Type = 0;
        diemond.Amount = 0;


        GameObject newItem1 = (GameObject)Instantiate(pf_item1, new Vector3(),Quaternion.identity);
        newItem1.SetActive(true);
        newItem1.transform.SetParent(container.transform, false);
        RectTransform rectTran1 = newItem1.GetComponent<RectTransform>();
        rectTran1.anchorMax = new Vector2(0, 1);
        rectTran1.anchorMin = new Vector2(0, 1);
        rectTran1.anchoredPosition = new Vector2(x1, y1);
        ItemHandler itemControl1 = newItem1.GetComponent<ItemHandler>();
        itemControl1.Lock(true);

        itemControl1.SetBirdhouseGiftItem( (int)diemond.Category, diemond.Type, (int)diemond.Amount, string.Empty+info.DiamondMin+"-"+info.DiamondMax);
        ListItems.Add(newItem1);

        numiContainItem = numiContainItem + 1;
        x1 = x1 + horizon_moreDiech;

        foreach (MsgItem item in info.GiftItems)
        {
            GameObject newItem = null;
            // STUFF items use pf_item3 and are only positioned, with no ItemHandler setup; all
            // others get pf_item1 with their amount.
            if (item.Category ==(int) ItemCategory.STUFF)
            {
                newItem = (GameObject)Instantiate(pf_item3, new Vector3(), Quaternion.identity);
                newItem.SetActive(true);
                newItem.transform.SetParent(container.transform, false);
                RectTransform rectTran2 = newItem.GetComponent<RectTransform>();
                rectTran2.anchorMax = new Vector2(0, 1);
                rectTran2.anchorMin = new Vector2(0, 1);
                rectTran2.anchoredPosition = new Vector2(x1, y1);
            }
            else 
            {
                newItem = (GameObject)Instantiate(pf_item1, new Vector3(), Quaternion.identity);
                newItem.SetActive(true);
                newItem.transform.SetParent(container.transform, false);
                RectTransform rectTran2 = newItem.GetComponent<RectTransform>();
                rectTran2.anchorMax = new Vector2(0, 1);
                rectTran2.anchorMin = new Vector2(0, 1);
                rectTran2.anchoredPosition = new Vector2(x1, y1);
                ItemHandler itemControl2 = newItem.GetComponent<ItemHandler>();
                itemControl2.Lock(true);
                long amount = item.Amount; 
                itemControl2.SetBirdhouseGiftItem(item.Category, item.Type, amount, string.Empty);
            }

            ListItems.Add(newItem);

            numiContainItem = numiContainItem + 1;
            x1 = x1 + horizon_moreDiech;
            // The count includes the diamond entry, so it shares row one with the first gift.
            // Diamond plus three gifts lands at (120,-150), (440,-150), (120,-250) and (440,-250).
            if (numiContainItem % 2 == 0)
            {
                x1 = leftLocation;
                y1 = y1 + vertical_lessDiech;
            }
        }

        // 150 plus 100 per row of two, replacing the initial 900. For example, four entries give 2
        // rows and a height of 350, and five entries give 3 rows and 450.
        height =150 + (Mathf.CeilToInt(numiContainItem / 2f) * Mathf.Abs (vertical_lessDiech));
        luckyGift.SetActive(false);
        if (info.SpecialGiftItems != null && info.SpecialGiftItems.Count > 0)
        {
            float x2 = normalGift.GetComponent<RectTransform>().anchoredPosition.x;
            // At this point ListItems holds only the diamond and normal entries, so index count-1
            // is the last normal view; the header sits 80 below it.
            float y2 = ListItems[numiContainItem-1].GetComponent<RectTransform>().anchoredPosition.y -80;
            luckyGift.SetActive(true);
            luckyGift.GetComponent<RectTransform>().anchoredPosition = new Vector2(x2, y2);

            horizon_moreDiech = 210;
            vertical_lessDiech = -210;

            numiContainItem = 0;

            initVertical1 = y2-170;

            int maximimnumber = info.SpecialGiftItems.Count;
            if (maximimnumber > 3)
            {
                maximimnumber = 3;
            }
            // Centres at most three columns of 210. With a width of 900 and three or more items,
            // the first x is (900-630)/2+105 = 240, then 450 and 660.
            initHorizon1 = (orginal_width - maximimnumber * horizon_moreDiech)/2 + horizon_moreDiech/2;
            leftLocation = initHorizon1;
            topLocation = initVertical1;


            x1 = leftLocation;
            y1 = topLocation;
            



            foreach (MsgItem item in info.SpecialGiftItems)
            {
                GameObject newItem = (GameObject)Instantiate(pf_item2, new Vector3(), Quaternion.identity);
                newItem.SetActive(true);
                newItem.transform.SetParent(container.transform, false);
                RectTransform rectTran = newItem.GetComponent<RectTransform>();
                rectTran.anchorMax = new Vector2(0, 1);
                rectTran.anchorMin = new Vector2(0, 1);
                rectTran.anchoredPosition = new Vector2(x1, y1);
                ItemHandler itemControl = newItem.GetComponent<ItemHandler>();
                itemControl.Lock(true);
                itemControl.Set(item,true);

                ListItems.Add(newItem);

                numiContainItem = numiContainItem + 1;
                x1 = x1 + horizon_moreDiech;
                if (numiContainItem % 3 == 0)
                {
                    x1 = leftLocation;
                    y1 = y1 + vertical_lessDiech;

                }
            }
            // Adds 100 plus 210 per row of three to the normal height; four special items make 2
            // rows, adding 520.
            height = height + 100 + (Mathf.CeilToInt(numiContainItem / 3f) * Mathf.Abs(vertical_lessDiech));

        }
        transform.position = new Vector3(position.x, position.y, this.z_birdhouesitem);
        rtransform.sizeDelta = new Vector2(width, height);

    }
   
    /// <summary>
    /// Only hides the container; spawned views stay until the next show call destroys them.
    /// </summary>
    public void hideBirdGiftInfo()
    {
        container.SetActive(false);
    }

    public  void hideAllHint()
    {
        container.SetActive(false);
    }

}
