/*
 * Lets the player pick reward items for a selection list held by CatSkillOrderManager. Each item
 * shows its reward through a RewardItem component, and a click is ignored when the manager reports
 * no invites left. The checked icon doubles as the selection flag: AddToList and RemoveFromList
 * change the manager's list and the icon together, so IsCheck stays in step with the list.
 * GetMsgItem turns a selected item into a message holding its category and type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CatSkillDialogItemHandler : MonoBehaviour {

	public Button btnItem;
	public Image bgCheckIcon;
	public GameObject checkedIcon;
	public GameObject pf_RewardItem;

	Vector3 ITEM_LOCAL_SCALE = new Vector3 (0.8f, 0.8f, 1);

	// Use this for initialization
	void Start () {
		btnItem.onClick.AddListener (() => {
			OnClickItem ();
		});
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void InitItem(int cat,int type,int amount)
	{
		RewardItem rewardItem = pf_RewardItem.GetComponent<RewardItem>();
		rewardItem.init (cat, type, amount, "x", false, true);
		RectTransform transform = rewardItem.icon.gameObject.GetComponent<RectTransform> ();
		transform.localScale = ITEM_LOCAL_SCALE;

		// The check background shows only while the manager still has invites, which matches the
		// early return in OnClickItem.
		if (CatSkillOrderManager.GetInstance ().GetInviteRemain () <= 0) {
			bgCheckIcon.gameObject.SetActive (false);
		} else {
			bgCheckIcon.gameObject.SetActive (true);
		}
	}

	public void OnClickItem()
	{
        if (CatSkillOrderManager.GetInstance().GetInviteRemain() <= 0)
        {
            return;
        }

        // These branches allow either one category-5 item on its own or up to two other items. For
        // example, with A and B selected, clicking C drops the first list entry. Clicking a
        // category-5 item then clears both and leaves it alone, and clicking D afterwards replaces
        // it.
        if (!IsCheck())
        {
            List<CatSkillDialogItemHandler> listSelectedItems = CatSkillOrderManager.GetInstance().GetListSelectedItems();
            if (listSelectedItems.Count == 0)
            {
                AddToList();
            }
            else if (listSelectedItems.Count == 1)
            {
                CatSkillDialogItemHandler selectedItem = listSelectedItems[0];
                if (selectedItem.pf_RewardItem.GetComponent<RewardItem>().cat == 5)
                {
                    RemoveFromList(selectedItem);
                    AddToList();
                }
                else
                {
                    if (this.pf_RewardItem.GetComponent<RewardItem>().cat == 5)
                    {
                        RemoveFromList(selectedItem);
                    }
                    AddToList();
                }

            }
            else
            {
                // If a category-5 item is already among two or more selections, neither branch
                // acts and the click changes nothing.
                if (this.pf_RewardItem.GetComponent<RewardItem>().cat == 5)
                {
                    //nếu click vào là chậu
                    if (GetPotInList(listSelectedItems) == null)
                    {
                        foreach (CatSkillDialogItemHandler item in listSelectedItems)
                        {
                            item.checkedIcon.SetActive(false);
                        }
                        listSelectedItems.Clear();
                        AddToList();
                    }
                }
                else
                {
                    if (GetPotInList(listSelectedItems) == null)
                    {
                        // The first entry in the manager's list is dropped, so the count does not
                        // grow past two.
                        RemoveFromList(listSelectedItems[0]);
                        AddToList();
                    }
                }
            }
        }
        else
        {
            CatSkillOrderManager.GetInstance().RemoveItemFromList(this);
            checkedIcon.SetActive(false);
        }
	}


	void AddToList()
	{
		CatSkillOrderManager.GetInstance ().AddItemToList (this);
		checkedIcon.SetActive (true);
	}

	void RemoveFromList(CatSkillDialogItemHandler item)
	{
		CatSkillOrderManager.GetInstance ().RemoveItemFromList (item);
		item.checkedIcon.SetActive (false);
	}

	CatSkillDialogItemHandler GetPotInList(List<CatSkillDialogItemHandler> list)
	{
		foreach (CatSkillDialogItemHandler item in list) {
			if (item.pf_RewardItem.GetComponent<RewardItem>().cat == 5) {
				return item;
			}
		}

		return null;
	}

	void ShowLimitedItemDialog()
	{
		string titleStr = ResourceManager.getText ("cat_skill_limit_title",Languages.Package.INGAME,Languages.Lang.NONE);
		string contentStr = ResourceManager.getText ("cat_skill_limit_content",Languages.Package.INGAME,Languages.Lang.NONE);
		string okStr = ResourceManager.getText ("cat_skill_limit_OK",Languages.Package.INGAME,Languages.Lang.NONE);
		InteractiveDialogHandler.instance.InstanceShowOkDialog (titleStr, contentStr, okStr, null, null);
	}

	public bool IsCheck()
	{
		// activeInHierarchy is false when any parent is inactive, so an item under a hidden parent
		// reads as unchecked.
		return checkedIcon.gameObject.activeInHierarchy;
	}

	public Farm.MsgItem GetMsgItem()
	{
		Farm.MsgItem item = new Farm.MsgItem ();
		item.Category = this.pf_RewardItem.GetComponent<RewardItem> ().cat;
		item.Type = this.pf_RewardItem.GetComponent<RewardItem> ().type;
		// Amount is set to zero, so only category and type identify the pick.
		item.Amount = 0;

		return item;
	}
}
