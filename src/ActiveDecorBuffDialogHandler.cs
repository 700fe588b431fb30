using System.Collections.Generic;
using Farm;
using UnityEngine;
using UnityEngine.UI;

// the buffs of the decors active in the player's gardens, and the dialog shown when a decor is activated
public class ActiveDecorBuffDialogHandler : MonoBehaviour
{
	public const int POPUP_ID = 28;

	public static ActiveDecorBuffDialogHandler instance;

	// the daily quest reward is multiplied by it (0: no buff)
	public static int sDailyQuestRewardBoost;
	// % added to the chance of the daily quest's lucky reward
	public static int sDailyQuestRewardPotBoost;
	// % added to the success rate of a pot upgrade
	public static int sUpgradePotBoost;

	public GameObject content;
	public Text txtBuffs;

	void Awake()
	{
		instance = this;
	}

	// the buffs add up over the decors active in all the player's gardens
	public static void UpdateBoosts(List<MsgGardenBoost> boosts)
	{
		sDailyQuestRewardBoost = 0;
		sDailyQuestRewardPotBoost = 0;
		sUpgradePotBoost = 0;
		if (UserData.instance.boostConstList == null)
		{
			return;
		}
		foreach (MsgGardenBoost boost in boosts)
		{
			MsgGardenBoostConst boostConst = UserData.instance.boostConstList.Items.Find(c => c.Id == boost.BoostId);
			if (boostConst != null)
			{
				sDailyQuestRewardBoost += boostConst.BonusIncreaseDailyQuestBonusBasispoint / 10000;
				sDailyQuestRewardPotBoost += boostConst.BonusIncreaseDailyQuestLuckyGiftBasispoint * 100 / 10000;
				sUpgradePotBoost += boostConst.BonusUpgradePotBasispoint * 100 / 10000;
			}
		}
	}

	public void ShowActivateDialog()
	{
		List<string> lines = new List<string>();
		if (sDailyQuestRewardBoost > 0)
		{
			lines.Add(ResourceManager.getText("decor_buff_1").Replace("<num>", sDailyQuestRewardBoost.ToString()));
		}
		if (sDailyQuestRewardPotBoost > 0)
		{
			lines.Add(ResourceManager.getText("decor_buff_2").Replace("<num>", sDailyQuestRewardPotBoost.ToString()));
		}
		if (sUpgradePotBoost > 0)
		{
			lines.Add(ResourceManager.getText("decor_buff_4").Replace("<num>", sUpgradePotBoost.ToString()));
		}
		txtBuffs.text = string.Join("\n", lines.ToArray());
		if (!content.activeSelf)
		{
			content.SetActive(true);
			Global.popupList.AddPopup(POPUP_ID);
			Global.sound.play_popup_open();
		}
	}

	public void OnClickOK()
	{
		if (content.activeSelf)
		{
			content.SetActive(false);
			Global.popupList.RemovePopup(POPUP_ID);
			Global.sound.play_popup_close();
		}
	}
}
