using Farm;
using UnityEngine;
using UnityEngine.UI;

// the hint of a mix machine level: the seeds it adds to a mix
public class FS_MachineHintPopup : MonoBehaviour
{
	public Text txtLevel;
	public Text txtBonus;

	public void Show(int level)
	{
		MsgMixPlantSlotLevelConst levelConst = SFusionSeedManager.GetConstSlotLevel(level);
		if (levelConst == null)
		{
			Hide();
			return;
		}
		txtLevel.text = level.ToString();
		txtBonus.text = "+" + levelConst.BonusIncreaseMixSeed;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
