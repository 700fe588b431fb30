/*
 * Fills a fixed row of lucky-item slots from a list of lucky gifts and shifts the row when not all
 * slots are used. Init hides every slot and fills slots in order from entries with a non-zero
 * LuckRate. AlignItem then offsets the active slots from base positions, which are captured once
 * from the slots' starting local positions.
 */
using UnityEngine;
using System.Collections.Generic;
using Farm;

public class MC_ListLuckyItemHandler : MonoBehaviour {

    public float AGapX = 135;
    public List<GameObject> ListItems;
    public List<Vector3> ListBasePosition;
    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetListBasePosition()
    {
        ListBasePosition = new List<Vector3>();
        foreach (GameObject obj in ListItems)
        {
            ListBasePosition.Add(obj.transform.localPosition);
        }
    }

    public void Init(List<MsgLuckyItem> listInfo)
    {
        if (ListBasePosition.Count == 0)
        {
            SetListBasePosition();
        }
        HideAllItems();
        int index = 0, indexActive = 0;
        // index walks the data and indexActive walks the slots, and zero-rate entries are skipped
        // without using a slot. Example: rates 5, 0, 3 fill slot 0 from entry 0 and slot 1 from
        // entry 2.
        while (index < listInfo.Count && indexActive < ListItems.Count)
        {
            if (listInfo[index].LuckRate != 0)
            {
                ListItems[indexActive].GetComponent<MC_LuckyItemHandler>().Init(listInfo[index].Category, listInfo[index].Type);
                index++;
                indexActive++;
            }
            else
            {
                index++;
            }
        }
        AlignItem();
    }

    public void HideAllItems()
    {
        foreach (GameObject obj in ListItems)
        {
            obj.SetActive(false);
        }
    }

    public void AlignItem()
    {
        int num = GetNumberActive();
        if (num < ListItems.Count)
        {
            foreach (GameObject obj in ListItems)
            {
                if (obj.activeSelf)
                {
                    Vector3 pos = ListBasePosition[ListItems.IndexOf(obj)];
                    // Each active slot moves right by AGapX divided by the active count; for
                    // example, 3 active slots with AGapX 135 each move 45. With no active slots,
                    // the loop changes nothing.
                    pos.x += AGapX / num;
                    obj.transform.localPosition = pos;
                }
            }
        }
        else
        {
            for (int index = 0; index < ListItems.Count; ++index)
            {
                ListItems[index].transform.localPosition = ListBasePosition[index];
            }
        }
    }

    public int GetNumberActive()
    {
        int num = 0;
        foreach (GameObject obj in ListItems)
        {
            if (obj.activeSelf) num++;
        }
        return num;
    }
}
