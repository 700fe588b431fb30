/*
 * Fills guaranteed-item slots from a gift list, starting at the list's second entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Farm;

public class MC_ListSureItemHandler : MonoBehaviour {

    public List<GameObject> ListItems;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init(List<MsgLuckyItem> listInfo)
    {
        HideAllItems();

        // Entry 0 is skipped because InfoChestPopupHandler shows it as the coin range. With 4
        // entries and 5 slots, slots 0 to 2 get entries 1 to 3, and the loop stops at whichever
        // list runs out first.
        for (int indexInfo = 1, indexItem = 0; indexItem < ListItems.Count && indexInfo < listInfo.Count; ++indexInfo,++indexItem)
        {
            ListItems[indexItem].GetComponent<MC_SureItemHandler>().Init(listInfo[indexInfo]);
        }
    }

    public void HideAllItems()
    {
        foreach (GameObject obj in ListItems)
        {
            obj.SetActive(false);
        }
    }

    public int GetNumberItemActive()
    {
        int num = 0;
        foreach (GameObject obj in ListItems)
        {
            if (obj.activeSelf) num++;
        }
        return num;
    }
}
