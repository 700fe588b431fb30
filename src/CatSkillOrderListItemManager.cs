/*
 * Fills a fixed set of display slots with the items a VIP order asks for. Init hides every slot,
 * turns each quest action into an item (first requirement parameter chooses the category, second
 * is the type, requirement value is the amount), then shows as many slots as both lists allow.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Farm;

public class CatSkillOrderListItemManager : MonoBehaviour {

	public List<GameObject> ListItemDisplay;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init(List<MsgQuestAction> data)
	{
		foreach (GameObject item in ListItemDisplay) {
			item.SetActive (false);
		}

		// An empty action list shows an OK dialog whose callback hides the order screen, and fills
		// no slot.
		if (data.Count <= 0) {
			InteractiveDialogHandler.instance.InstanceShowOkDialog("Blah blah blah","content","oktext",CatSkillOrderManager.GetInstance().Hide,null);
			return;
		}

		List<MsgItem> listItem = new List<MsgItem>();

		foreach (MsgQuestAction item in data) {
			MsgItem msgItem = new MsgItem ();
			// Parameters 34, 35 and 36 map to categories 20, 14 and 5; any other value leaves
			// Category unset.
			if (item.Requirement.Params [0] == 34) {
				msgItem.Category = 20;
			} else if (item.Requirement.Params [0] == 35) {
				msgItem.Category = 14;
			} else if (item.Requirement.Params [0] == 36) {
				msgItem.Category = 5;
			}
			msgItem.Type = item.Requirement.Params [1];
			msgItem.Amount = item.Requirement.Value;
			listItem.Add (msgItem);
		}
	
		for (int i = 0; i < ListItemDisplay.Count && i < listItem.Count; i++) {
			ListItemDisplay [i].GetComponent<CatSkillOrderItem>().Init(listItem [i]);
			ListItemDisplay [i].SetActive (true);
		}

		// One item is centred in the first slot; two or more place the first two slots left and
		// right, so at least two slots must exist then.
		if (listItem.Count <= 1) {
			ListItemDisplay [0].GetComponent<CatSkillOrderItem>().SetPosition (CatSkillOrderItem.CatSkillOrderItemAPostion.CENTER);
		} else {
            ListItemDisplay [0].GetComponent<CatSkillOrderItem>().SetPosition (CatSkillOrderItem.CatSkillOrderItemAPostion.LEFT);
			ListItemDisplay [1].GetComponent<CatSkillOrderItem>().SetPosition (CatSkillOrderItem.CatSkillOrderItemAPostion.RIGHT);
		}
	}
}
