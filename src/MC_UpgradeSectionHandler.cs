using UnityEngine;
using System.Collections.Generic;
using Farm;

// The part of the mystery chest screen that offers to trade a full chest for a better one; shown only while a better one exists.
public class MC_UpgradeSectionHandler : MonoBehaviour
{
	private int chestType;

	public void Show(int chestType)
	{
		this.chestType = chestType;
		bool hasBetterChest = false;
		if (SMysteryChestManager.s_MysteryChestConstList != null)
		{
			List<MsgMysteryChestConst> chests = SMysteryChestManager.s_MysteryChestConstList.MysteryChestConst;
			hasBetterChest = chests.Count > 0 && chests[chests.Count - 1].Id != chestType;
		}
		gameObject.SetActive(hasBetterChest);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickUpgrade()
	{
		if (chestType > 0)
		{
			SMysteryChestManager.Instance.ShowUpgradeChestPopup();
		}
	}
}
