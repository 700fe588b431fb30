/*
 * Fills and places the one trophy hint box registered in Global on wake. show looks up the
 * trophy's constants, writes the needed count into the hint text, and lays out one icon and amount
 * per bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using Farm;

// The hint a leaderboard trophy shows while it is held: the trophies needed for it and what it gives.
public class LeaderBoardHintControl : MonoBehaviour
{
	public GameObject container;
	public Text descText;
	public Image[] bonusImages;
	public Text[] bonusTexts;

	private int shownTrophyID;

	void Awake()
	{
		Global.leaderboardHintControl = this;
		container.SetActive(false);
	}

	public void show(int trophyID, Vector3 position)
	{
		container.transform.position = position;
		// The box follows the new position even when the same trophy is already shown; that case
		// skips the refill.
		if (container.activeSelf && shownTrophyID == trophyID)
		{
			return;
		}
		MsgTrophyConst trophy;
		// Trophy constants are keyed 7000 above the id passed in, so 5 is read at 7005. An unknown
		// id leaves the box as it was.
		if (!UserData.instance.dicTrophyConst.TryGetValue(7000 + trophyID, out trophy))
		{
			return;
		}
		shownTrophyID = trophyID;
		descText.text = ResourceManager.getText("trophy_hint", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", Utils.convertNumberToStringWithCommas(trophy.NeededValue));
		for (int i = 0; i < bonusImages.Length; i++)
		{
			// Slots past the bonus count are hidden, and bonusTexts needs an entry for every slot
			// that is used.
			bool hasBonus = i < trophy.Bonuses.Count;
			bonusImages[i].gameObject.SetActive(hasBonus);
			if (hasBonus)
			{
				ResourceManager.getSprite(trophy.Bonuses[i].Category, trophy.Bonuses[i].Type, ref bonusImages[i]);
				bonusTexts[i].text = "x" + Utils.convertNumberToStringWithCommas(trophy.Bonuses[i].Amount);
			}
		}
		container.SetActive(true);
	}

	public void hide()
	{
		container.SetActive(false);
	}
}
