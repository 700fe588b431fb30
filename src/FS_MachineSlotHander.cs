/*
 * Shows one mix machine of the nursery from the server's slot info. Init keeps the
 * MsgMixPlantSlotInfo it is given, and SetStatus turns its Status into a MachineState, writes the
 * status back into that shared object, and sets the overlays and the level label. A tap on the
 * slot picks the action by state, and the popup buttons check the state again before calling
 * SFusionSeedManager.
 */
using Farm;
using UnityEngine;
using UnityEngine.UI;

// a mix machine of the nursery: locked, to unlock, ready for a mix, mixing, or done with its seeds to collect
public class FS_MachineSlotHander : MonoBehaviour
{
	// the values of MsgMixPlantSlotInfo.Status
	public enum MachineState
	{
		CANNOT_UNLOCK = -2,
		LOCKED = -1,
		READY = 0,
		MIXING = 1,
		DONE = 2
	}

	// diamonds per minute of mixing skipped (from the mix plant constants)
	public static float s_SkipTimePricePerMinute;

	public GameObject machine;
	public GameObject goLocked;
	public GameObject goCannotUnlock;
	public GameObject goMixing;
	public GameObject goDone;
	public GameObject btnPopup;
	public Text txtLevel;

	/// <summary>
	/// Starts as an empty info, so GetSlotInfo before Init returns that rather than null.
	/// </summary>
	MsgMixPlantSlotInfo slotInfo = new MsgMixPlantSlotInfo();
	MachineState state = MachineState.READY;

	public void Init(MsgMixPlantSlotInfo info, int index)
	{
		slotInfo = info;
		SetStatus(info.Status);
	}

	public MsgMixPlantSlotInfo GetSlotInfo()
	{
		return slotInfo;
	}

	public MachineState GetStatus()
	{
		return state;
	}

	public void SetStatus(int status)
	{
		slotInfo.Status = status;
		// The cast accepts any int: a status outside -2 to 2 shows no overlay but shows the level,
		// and a tap falls to the default branch.
		state = (MachineState)status;
		goLocked.SetActive(state == MachineState.LOCKED);
		goCannotUnlock.SetActive(state == MachineState.CANNOT_UNLOCK);
		goMixing.SetActive(state == MachineState.MIXING);
		goDone.SetActive(state == MachineState.DONE);
		txtLevel.text = slotInfo.Level.ToString();
		txtLevel.gameObject.SetActive(state != MachineState.LOCKED && state != MachineState.CANNOT_UNLOCK);
		HideBtnPopup();
	}

	public void Show()
	{
		machine.SetActive(true);
	}

	public void Hide()
	{
		machine.SetActive(false);
		HideBtnPopup();
	}

	public void HideBtnPopup()
	{
		btnPopup.SetActive(false);
	}

	public void OnClickSlot()
	{
		Global.sound.play_click_open();
		SFusionSeedManager manager = SFusionSeedManager.Instance;
		switch (state)
		{
			case MachineState.CANNOT_UNLOCK:
				NotifyController.printID("nursery_seed_unlock_previous");
				break;
			case MachineState.LOCKED:
				manager.panelUpgradeHandler.ShowDialogUnlock(slotInfo.Id, null);
				break;
			case MachineState.DONE:
				manager.SendRequestMixPlantCollect(slotInfo.Id, null);
				break;
			default:
				// ready or mixing: its buttons (mix or skip the time, upgrade)
				manager.midHandler.HideAllBtnPopupExcept(this);
				btnPopup.SetActive(!btnPopup.activeSelf);
				break;
		}
	}

	public void OnClickBtnMix()
	{
		HideBtnPopup();
		if (state == MachineState.READY)
		{
			SFusionSeedManager.Instance.ShowChooseSeedDialog(slotInfo.Id);
		}
	}

	public void OnClickBtnSkipTime()
	{
		HideBtnPopup();
		if (state == MachineState.MIXING)
		{
			SFusionSeedManager.Instance.SendRequestSkipTime(slotInfo.Id, null);
		}
	}

	/// <summary>
	/// Unlike mix and skip, the upgrade button has no state check.
	/// </summary>
	public void OnClickBtnUpgrade()
	{
		HideBtnPopup();
		SFusionSeedManager.Instance.ShowPanelUpgrade(slotInfo);
	}
}
