/*
 * Shows the active daily bonus on the HUD. Each frame Update checks for a bonus, never while in a
 * friend's garden, feeds UserData's bonus info to updateBonus, toggles the icon and label, and
 * pushes the bonus text as a notification at most once per delayTime. updateBonus rebuilds label,
 * icon and text only when the bonus id differs from oldType. A click resets oldType to force a
 * rebuild, then shows the text in a dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;

public class BonusController : MonoBehaviour
{
	/// <summary>
	/// -1 matches no bonus id, so the first updateBonus call always rebuilds.
	/// </summary>
	private int oldType = -1;
	public int delayTime = 10;
	public int startUpdelayTime = 5;
	public Transform bonusDisplay;
	public Text bonusLabel;
	public Transform controlIcon;
	public Transform[] arrIcon;
	private int nextTimeShow = 0;

	private MsgDailyAllBonusInfo info = null;
    private string bonusText = string.Empty;

	void Start()
	{
		// The first notification waits at least startUpdelayTime past the start-up server time.
		nextTimeShow = UserData.getServerTime() + this.startUpdelayTime;
	}

	public void updateBonus(MsgDailyAllBonusInfo info_)
	{
		this.info = info_;
		// Null info leaves the label, icons and text as they were.
		if (info != null && oldType != info.Id)
		{
			oldType = info.Id;
            for (int i = 0; i < arrIcon.Length; i++)
            {
                arrIcon[i].gameObject.SetActive(false);
            }

			string bounsinfor = string.Empty;
			int IdBonusType = -1;
            // Default percent format: Benefit 50 gives "50%"; quest, chest and check-in bonuses
            // use "x2"-style text and pest capture uses "+10".
            string strBonus = "{0}%";
			switch (info.Id)
			{
				case (int)Enums.BorsType.EXPERIENCE_POINT_DOUBLE:
				case (int)Enums.BorsType.EXPERIENCE_POINT_LARGE:
                    bounsinfor = "bonus_rate_xp";
                    IdBonusType = 0;
					break;
				case (int)Enums.BorsType.GOLD_DOUBLE:
				case (int)Enums.BorsType.GOLD_LARGE:
                    bounsinfor = "bonus_rate_gold";
                    IdBonusType = 1;
					break;
                case (int)Enums.BorsType.DOUBLE_REWARD_DAILY_QUEST:
                    strBonus = "x{0}";
                    bounsinfor = "bonus_double_reward_daily_quest";
                    IdBonusType = 2;
					break;
				case (int)Enums.BorsType.DOUBLE_OPEN_FRIEND_CHEST:
                    strBonus = "x{0}";
                    bounsinfor = "bonus_double_open_friend_chest";
                    IdBonusType = 3;
					break;
				case (int)Enums.BorsType.DOUBLE_REWARD_CHECKIN:
                    strBonus = "x{0}";
                    bounsinfor = "bonus_double_reward_checkin";
                    IdBonusType = 4;
					break;
                case (int)Enums.BorsType.RATE_CAPTURE_FRIEND_PEST:
                    strBonus = "+{0}";
                    bounsinfor = "bonus_rate_capture_friend_pest";
                    IdBonusType = 5;
                    break;
				case (int)Enums.BorsType.RATE_TIME_PLANT_GROWING:
                    bounsinfor = "bonus_rate_time_plant_growing";
					IdBonusType = 6;
					break;
				case (int)Enums.BorsType.RATE_UPGRADE_POT:
                    bounsinfor = "bonus_rate_upgrade_pot";
					IdBonusType = 7;
					break;
			}


			// Ids outside the switch keep the previous bonusText and show no icon.
			if (bounsinfor.Length != 0) {
				// The localized text takes start time plus 60 seconds, end time minus 1 second,
				// and the benefit; an end at 18:00:00 shows as 17:59.
				this.bonusText = string.Format(ResourceManager.getText(bounsinfor, Languages.Package.INGAME, Languages.Lang.NONE),
					UserData.DateTimeFromUnixTimestamp((int)info.TimeStart + 60).ToString("HH:mm"),
					UserData.DateTimeFromUnixTimestamp((int)info.TimeEnd - 1).ToString("HH:mm"),
					info.Benefit); 
			}
            bonusLabel.text = string.Format(strBonus, info.Benefit);
           
			// IdBonusType indexes arrIcon, so the array needs at least eight entries for indices 0
			// to 7.
			if (IdBonusType != -1) {
				arrIcon [IdBonusType].gameObject.SetActive (true);
			}
		}
	}


	void Update()
	{
		bool anActiveBonus = false;
		if (UserData.s_isInFriendGarden) {
            anActiveBonus = false;
		} else {
			anActiveBonus = UserData.instance.HasBonus();
		}
		if (anActiveBonus)
		{
			updateBonus(UserData.instance.BonusInfo);
		}
		controlIcon.gameObject.SetActive(anActiveBonus);
		bonusLabel.gameObject.SetActive(anActiveBonus);

		// Throttles notifications: the next one is allowed only after delayTime has passed on the
		// server clock.
		if (anActiveBonus && nextTimeShow < UserData.getServerTime())
		{
			nextTimeShow = UserData.getServerTime() + this.delayTime;
			NotifySystemScript.GetInstance().pushMessage(bonusText, -10, 0,
			        UserData.getServerTime() + (20), 0);
		}

	}

	public void onClick_bonusDisplay()
	{
		Global.interfaceHandler.HideHudMenu(false);
		// Resetting oldType makes updateBonus rebuild bonusText even when the bonus id is
		// unchanged.
		oldType = -1;
		updateBonus(info);
		InteractiveDialogHandler.ShowOkDialog(ResourceManager.getText("title_bonus_daily", Languages.Package.INGAME, Languages.Lang.NONE),
			bonusText + ResourceManager.getText("remind_user_bonus_feature", Languages.Package.INGAME, Languages.Lang.NONE), ResourceManager.getText("ok", Languages.Package.INGAME, Languages.Lang.NONE), null, null);
	}

	
}
