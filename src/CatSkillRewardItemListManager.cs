/*
 * Fills a fixed set of prebuilt reward slots from a list of reward messages and resizes the layout
 * by item count. The list passed to Init is kept, and GetListMsgItem returns it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Farm;

public class CatSkillRewardItemListManager : MonoBehaviour {

    private const int MUCH_ITEMS_NUMBER = 3;

    public List<GameObject> ListRewardItems;

    private Vector2 CONTAINER_ANCHOR_FEW_ITEMS = new Vector2(0,-120);
    private Vector2 IMAGE_BG_SIZE_FEW_ITEMS = new Vector2(640, 120);
    private Vector2 CONTAINER_ANCHOR_MANY_ITEMS = new Vector2(0, -90);
    private Vector2 IMAGE_BG_SIZE_MANY_ITEMS = new Vector2(640,200);

    public GameObject ImgBackground;
    private List<Farm.MsgItem> m_ListMsgItem;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void Init(List<Farm.MsgItem> listItems)
    {
        m_ListMsgItem = listItems;
        // Only the first min(slots, items) entries are filled and shown. Slots beyond the item
        // count keep their earlier state, and items beyond the slot count are dropped.
        for (int i = 0; i < ListRewardItems.Count && i < listItems.Count; i++)
        {
            ListRewardItems[i].GetComponent<CatSkillRewardItem>().Init(listItems[i]);
            ListRewardItems[i].SetActive(true);
        }

        // Fewer than three items use the lower anchor and the 120-high background; for example,
        // two items pick the few layout, while three or more pick the 200-high one.
        if (listItems.Count < MUCH_ITEMS_NUMBER)
        {
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = CONTAINER_ANCHOR_FEW_ITEMS;
            ImgBackground.GetComponent<RectTransform>().sizeDelta = IMAGE_BG_SIZE_FEW_ITEMS;
        }
        else
        {
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = CONTAINER_ANCHOR_MANY_ITEMS;
            ImgBackground.GetComponent<RectTransform>().sizeDelta = IMAGE_BG_SIZE_MANY_ITEMS;
        }
    }

    public List<Farm.MsgItem> GetListMsgItem()
    {
        return m_ListMsgItem;
    }
}
