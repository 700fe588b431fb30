using System.Collections.Generic;
using Farm;
using UnityEngine;

// the achievement tab of the trophy panel: one AchievementItem per achievement of the player
public class AchievementControl : MonoBehaviour
{
	public GameObject content;
	public Transform itemContainer;
	public GameObject pf_item;
	public GameObject notifyBtn2;

	public bool isShow;

	List<AchievementItem> items = new List<AchievementItem>();

	public void show()
	{
		isShow = true;
		content.SetActive(true);
		// Until the achievement list has been loaded, nothing is built here and only the request
		// for it is sent.
		if (UserData.instance.isLoadedAchievementQuest)
		{
			init();
		}
		else
		{
			UserData.instance.send_getListRecievedAchievement();
		}
	}

	public void hide()
	{
		isShow = false;
		content.SetActive(false);
	}

	public void init()
	{
		foreach (AchievementItem item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		foreach (MsgQuestProgressAchievement info in UserData.instance.listAchievement)
		{
			// Old items are destroyed above, so the list is rebuilt from scratch on every call.
			GameObject go = Instantiate(pf_item, itemContainer, false);
			AchievementItem item = go.GetComponent<AchievementItem>();
			// the item builds itself when enabled
			go.SetActive(false);
			item.init(info);
			go.SetActive(true);
			items.Add(item);
		}
		notifyBtn2.SetActive(CheckHaveNotify());
	}

	// the next level of an achievement whose bonus was taken
	public void refresh(MsgQuestProgress progress)
	{
		// An item that is not built yet still gets its stored data updated, so the next init shows
		// the new level.
		AchievementItem item = items.Find(i => i.info != null && i.info.Id == progress.Id);
		if (item != null)
		{
			item.refresh(progress);
		}
		else
		{
			MsgQuestProgressAchievement info = UserData.instance.listAchievement.Find(a => a.Id == progress.Id);
			if (info != null)
			{
				info.Level = progress.Level;
				info.Status = progress.Status;
				info.Actions = progress.Actions;
				info.Bonus = progress.Bonus;
			}
		}
	}

	// an achievement is ready when its action is complete and its last level is not taken yet
	public bool CheckHaveNotify()
	{
		foreach (MsgQuestProgressAchievement info in UserData.instance.listAchievement)
		{
			// Level 4 with status 4 is skipped as already finished, as is an achievement with no
			// action.
			if (info.Actions.Count == 0 || (info.Level == 4 && info.Status == 4))
			{
				continue;
			}
			long requirement = (long)info.Actions[0].Requirement;
			// A requirement of 0 or less never counts as ready.
			if (requirement > 0 && info.Actions[0].Complete >= requirement)
			{
				return true;
			}
		}
		return false;
	}
}
