/*
 * Show opens the screen and asks the server for the chest status, and every reply handler here
 * stores the returned MsgUserMysteryChest in userChest before it redraws anything. The quest items
 * are rebuilt from the static mission constants, and each one reads its count and done flag from
 * userChest by mission id. Glove and open-chest requests keep their callbacks in fields until the
 * matching reply arrives. Chest constants are looked up by chest type, and a trade is offered only
 * when a next type exists.
 */
using System.Collections.Generic;
using Farm;
using UnityEngine;

// the mystery chest screen: missions give gloves; enough gloves open the chest, or trade it for the next, better chest
public class SMysteryChestManager : MonoBehaviour
{
	public delegate void OpenChestCB(MsgUserMysteryChest param);
	public delegate void GetGloveCB(MysteryQuestProgressHandler progress, MsgUserMysteryChest info);

	public const int POPUP_ID = 47;

	public static SMysteryChestManager Instance;
	/// <summary>
	/// These are filled from outside this class; while they are null, LoadQuests shows no quests
	/// and GetChestConst finds no chest.
	/// </summary>
	public static MsgMysteryChestConstList s_MysteryChestConstList;
	public static MsgMysteryChestMissionConstList s_MysteryChestMissionConstList;

	public GameObject panel;
	public MysteryQuestProgressHandler progressHandler;
	public MysteryChestQuestItem pfQuestItem;
	public Transform questContainer;
	public OpenChestAnimZoneHandler openChestZone;
	public GameObject upgradeChestPopup;

	public bool isShow;
	/// <summary>
	/// The latest chest state from a reply; it must be set before LoadChest, MissionCount or
	/// IsMissionDone run, since they read it without a null check.
	/// </summary>
	public MsgUserMysteryChest userChest;

	List<MysteryChestQuestItem> questItems = new List<MysteryChestQuestItem>();
	/// <summary>
	/// These are kept from a click until the matching reply; a second click before that reply
	/// replaces them.
	/// </summary>
	GetGloveCB getGloveCallback;
	Callback getGloveFailCallback;
	Callback openChestFailCallback;

	void Awake()
	{
		Instance = this;
	}

	#region screen
	public void Show()
	{
		isShow = true;
		panel.SetActive(true);
		Global.sound.play_popup_open();
		Global.popupList.AddPopup(POPUP_ID);
		// The reply goes to HandleResponseGetProgress, which builds the quest list and the chest.
		UserData.instance.SendRequestGetUpdateStatus(new RequestMysteryChestUpdateStatus());
	}

	public void Hide()
	{
		isShow = false;
		panel.SetActive(false);
		upgradeChestPopup.SetActive(false);
		Global.sound.play_popup_close();
		Global.popupList.RemovePopup(POPUP_ID);
	}

	void LoadQuests()
	{
		// The items from an earlier load are destroyed first, so a second status reply does not
		// double the list.
		foreach (MysteryChestQuestItem item in questItems)
		{
			Destroy(item.gameObject);
		}
		questItems.Clear();
		if (s_MysteryChestMissionConstList == null)
		{
			return;
		}
		foreach (MsgMysteryChestMissionConst mission in s_MysteryChestMissionConstList.MysteryChestMissionConst)
		{
			GameObject go = Instantiate(pfQuestItem.gameObject);
			go.transform.SetParent(questContainer, false);
			go.SetActive(true);
			MysteryChestQuestItem item = go.GetComponent<MysteryChestQuestItem>();
			// mission.Id is used directly as the index into the user's mission count and
			// completion lists.
			item.Init(mission, MissionCount(mission.Id), IsMissionDone(mission.Id), mission.RequiredLevel);
			questItems.Add(item);
		}
	}

	void UpdateQuests()
	{
		foreach (MysteryChestQuestItem item in questItems)
		{
			item.UpdateProgress(MissionCount(item.QuestID), IsMissionDone(item.QuestID));
		}
	}

	void LoadChest()
	{
		MsgMysteryChestConst chest = GetChestConst(userChest.ChestType);
		progressHandler.Init(userChest.ChestType, chest != null ? chest.GloveRequire : 0, userChest.GloveCount);
	}

	int MissionCount(int missionId)
	{
		// An id outside the list counts as 0; for example, id 5 with a three-entry list gives 0.
		return missionId >= 0 && missionId < userChest.ListMissionCount.Count ? userChest.ListMissionCount[missionId] : 0;
	}

	bool IsMissionDone(int missionId)
	{
		// A mission is done only when its entry is exactly 1; a missing entry is not done.
		return missionId >= 0 && missionId < userChest.ListMissionComplete.Count && userChest.ListMissionComplete[missionId] == 1;
	}

	// chest types count from 1, in the order of the constants; 0 when there is none
	MsgMysteryChestConst GetChestConst(int chestType)
	{
		if (s_MysteryChestConstList == null || chestType < 1 || chestType > s_MysteryChestConstList.MysteryChestConst.Count)
		{
			return null;
		}
		// With three constants, type 3 reads index 2, while type 0 or type 4 gives null.
		return s_MysteryChestConstList.MysteryChestConst[chestType - 1];
	}

	int GetNextChestType()
	{
		// This starts from the chest type shown in the chest zone, not from userChest; 0 means
		// there is no better chest, so ShowUpgradeChestPopup stays closed.
		int next = progressHandler.ChestZone.GetChestType() + 1;
		return GetChestConst(next) != null ? next : 0;
	}

	public RectTransform GetPositionFlyTo()
	{
		return progressHandler.GetImageGlovePosition();
	}

	public void ShowInfoChestPopup()
	{
		InfoChestPopupHandler.instance.SetDataInfo(progressHandler.ChestZone.GetChestType());
		InfoChestPopupHandler.instance.ShowPopup();
	}

	public void ShowUpgradeChestPopup()
	{
		if (GetNextChestType() > 0)
		{
			upgradeChestPopup.SetActive(true);
		}
	}
	#endregion

	#region player actions
	public void OnClickGetGlove(int questID, GetGloveCB callback, Callback failCallback)
	{
		getGloveCallback = callback;
		getGloveFailCallback = failCallback;
		RequestGetGloves request = new RequestGetGloves();
		request.MissionIndex = questID;
		UserData.instance.SendRequestGetGlove(request);
	}

	public void OnClickOpenChest(int chestType, Callback failCallback)
	{
		openChestFailCallback = failCallback;
		RequestOpenMysteryChest request = new RequestOpenMysteryChest();
		request.ChestType = chestType;
		UserData.instance.SendRequestOpenChest(request);
	}

	public void OnClickUpgradeChest()
	{
		upgradeChestPopup.SetActive(false);
		RequestUpgradeMysteryChest request = new RequestUpgradeMysteryChest();
		// This asks for the type after the one shown, which ShowUpgradeChestPopup has already
		// checked exists.
		request.ChestType = GetNextChestType();
		UserData.instance.SendRequestUpgradeMysteryChest(request);
	}

	public void OnClickCancelUpgrade()
	{
		upgradeChestPopup.SetActive(false);
		UserData.instance.SendRequestCancelUpgradeMysteryChest(new RequestCancelUpgradeMysteryChest());
	}
	#endregion

	#region replies
	public void HandleResponseGetProgress(ResponseMysteryChestUpdateStatus resp)
	{
		if (resp.Result != ResponseCode.SUCCESS)
		{
			return;
		}
		userChest = resp.UserMysteryChest;
		LoadQuests();
		LoadChest();
	}

	public void HandleResponseNotifyStatus(ResponseListMissionComplete resp)
	{
		if (resp.Result != ResponseCode.SUCCESS)
		{
			return;
		}
		userChest = resp.UserMysteryChest;
		// While the screen is hidden, only the state is stored.
		if (isShow)
		{
			UpdateQuests();
		}
	}

	// the quest item flies the gloves to the chest (MysteryChestQuestItem.OnCallBackGetGlove)
	public void HandleResponseGetGlove(ResponseGetGloves resp)
	{
		// The callbacks are taken and cleared before either is called, so each click's callbacks
		// run at most once, even if a callback sends a new request.
		GetGloveCB callback = getGloveCallback;
		Callback failCallback = getGloveFailCallback;
		getGloveCallback = null;
		getGloveFailCallback = null;
		if (resp.Result != ResponseCode.SUCCESS)
		{
			if (failCallback != null)
			{
				failCallback();
			}
			return;
		}
		userChest = resp.UserMysteryChest;
		if (callback != null)
		{
			// The callback gets the progress handler so the gloves can fly to it.
			callback(progressHandler, userChest);
		}
	}

	public void HandleResponseOpenChest(ResponseOpenMysteryChest resp)
	{
		Callback failCallback = openChestFailCallback;
		openChestFailCallback = null;
		if (resp.Result != ResponseCode.SUCCESS)
		{
			if (failCallback != null)
			{
				failCallback();
			}
			return;
		}
		// The items are added to the inventory before the animation, but userChest changes only
		// when the animation calls OnDoneOpenChest.
		UserData.instance.updateItemAmount(resp.Items, true);
		UserData.instance.refreshHUD();
		// The zone gets its own copy of the reply's items.
		openChestZone.InitValue(resp.ChestType, new List<MsgItem>(resp.Items), OnDoneOpenChest, resp.UserMysteryChest);
		openChestZone.ShowChestAnim();
	}

	// every item taken out of the chest: the glove count starts again
	void OnDoneOpenChest(MsgUserMysteryChest param)
	{
		userChest = param;
		// The progress is reset before LoadChest sets it from the new chest type and glove count.
		progressHandler.ResetProgress();
		LoadChest();
		UpdateQuests();
	}

	public void HandleResponseTradeChest(ResponseUpgradeMysteryChest resp)
	{
		if (resp.Result != ResponseCode.SUCCESS)
		{
			return;
		}
		userChest = resp.UserMysteryChest;
		MsgMysteryChestConst chest = GetChestConst(userChest.ChestType);
		progressHandler.ChestZone.ChangeToChestID(userChest.ChestType);
		// The bar uses the new chest's glove requirement, or 0 when that chest's constant is
		// missing.
		progressHandler.SetProgressBarValue(chest != null ? chest.GloveRequire : 0, userChest.GloveCount);
		progressHandler.CheckChestAnimAndUI();
	}

	public void HandleResponseCancelTradeChest(ResponseCancelUpgradeMysteryChest resp)
	{
		if (resp.Result != ResponseCode.SUCCESS)
		{
			return;
		}
		userChest = resp.UserMysteryChest;
		// Cancelling keeps the chest type shown, so only the chest animation and buttons are
		// refreshed.
		progressHandler.CheckChestAnimAndUI();
	}
	#endregion
}
