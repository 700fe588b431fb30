/*
 * Shows a hint popup for one pet in room 0, 1 or 2, filling in its name, its level, its current
 * skills, its next skill gain and the experience it still needs, then resizing the background to
 * fit. Show reads the pet, its constants and its level constants from UserData. It builds the
 * current-skill text: a bite line, plus the sniff and detect list from getTextSkillDog for room 0.
 * It then asks getPetNextSkillInfo to scan later levels for the first bite-rate rise or skill
 * change. All layout is measured from the size and position that Start records, so Start must have
 * run first. Show registers popup 16 with Global.popupList and Hide removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using static Languages;

public class DogfeedPethintManager : MonoBehaviour
{
	/// <summary>
	/// Root object for the whole hint: Show activates it before any data is read, and Hide
	/// deactivates it.
	/// </summary>
	public GameObject container;

	/// <summary>
	/// Background whose height Show recomputes on every call, while its width stays at the value
	/// captured in Start.
	/// </summary>
	public RectTransform rectBg;

	public Text PetName;

	public Text PetLevel;

	/// <summary>
	/// The current-skill panel's starting position is the anchor below which the next-skill and
	/// next-level panels are placed.
	/// </summary>
	public GameObject objCurSkill;
	public GameObject objNextSkill;
	public GameObject objNextLevel;

	public Text txtNextSkillLevel;
	public Text txtCurSkill;
	public Text txtNextSkill;
	public Text txtNextLevel;

	/// <summary>
	/// Set by Show: 0, 1 and 2 each pick a pet set, a name table and a bite text. Any other value
	/// leaves the pet null, so Show returns early with the container already active.
	/// </summary>
	public int room_type;
	public int petID;

	/// <summary>
	/// Background size captured once in Start, so repeated Show calls do not compound earlier
	/// growth.
	/// </summary>
	private float orginal_width;
	private float orginal_height;

	/// <summary>
	/// Current-skill panel position captured in Start, used as the origin for the panels below it.
	/// </summary>
	private float orgSkillX, orgSkillY;

	// Use this for initialization
	void Start ()
	{
		orginal_width = rectBg.sizeDelta.x;
		orginal_height = rectBg.sizeDelta.y;
		
		orgSkillX = objCurSkill.GetComponent<RectTransform> ().anchoredPosition.x;
		orgSkillY = objCurSkill.GetComponent<RectTransform> ().anchoredPosition.y;
	}
	
	void Update ()
	{
	}

	public void Show (int _type, int _petid)
	{
		// Holds the background height being built up, starting from the height captured in Start;
		// each section shown below adds to it.
		float w_width = orginal_height; //kich thuc ban dau cua khung
		float mo_rong = 0;

		room_type = _type;
		petID = _petid;
		container.SetActive (true);

		
		// The three cases differ only in the room index and the name table id passed to
		// ResourceManager.getName.
		Farm.MsgPet _petCount = null;
		Farm.MsgPetConst _petConst = null;
		Farm.MsgPetLevelConst _levelConst = null;
		Farm.MsgPetLevelSkill _levelCount;
		switch (room_type) {
		case 0:
			{
				_petCount = UserData.instance.GetInfoPet (0, petID);
				_petConst = UserData.instance.GetConstPet (0, petID);
				_levelConst = UserData.instance.GetLevelConstPet (0, _petCount.Level);
				PetName.text = ResourceManager.getName (11, _petCount.Id, Lang.NONE);
			}
				break;
		case 1:
			{
				_petCount = UserData.instance.GetInfoPet (1, petID);
				_petConst = UserData.instance.GetConstPet (1, petID);
				_levelConst = UserData.instance.GetLevelConstPet (1, _petCount.Level);
				PetName.text = ResourceManager.getName (24, _petCount.Id, Lang.NONE);
			}
				break;
		case 2:
			{
				_petCount = UserData.instance.GetInfoPet (2, petID);
				_petConst = UserData.instance.GetConstPet (2, petID);
				_levelConst = UserData.instance.GetLevelConstPet (2, _petCount.Level);
				PetName.text = ResourceManager.getName (27, _petCount.Id, Lang.NONE);
			}
				break;
		}

		// If any lookup fails, Show stops here: the background is not resized and no popup is
		// registered.
		if (_petCount == null || _petConst == null || _levelConst == null) {
			return;
		}
		// _levelCount may be null. Below, that counts as zero bite and zero invites, and
		// getTextSkillDog falls back to the constant flags only.
		_levelCount = UserData.instance.GetPetLevelSkill (_petCount.Level, _petCount.Type, _petCount.Id);
		PetLevel.text = "" + _petCount.Level;

		//current pet skill
		int i = 0;

		string textSkill = ResourceManager.getText("pethint_skill",Package.INGAME,Lang.NONE);
		// Bite rate in basis points: the pet's base protect rate plus its level bite rate.
		int totalBite = _petConst.ProtectRateBasispoint + (_levelCount != null ? _levelCount.BiteRateBasispoint : 0);

		int hutche_id = UserData.instance.GetPetHouseID(room_type);
		Farm.MsgPetHouseConst house_const = UserData.instance.GetPetHouseConst (hutche_id);
		Farm.MsgPetWearConst _petWearCount = null;
		if (_petCount.Wear != null) {
			_petWearCount = UserData.instance.Const_GetPetWearInfo (room_type, _petCount.Wear.Id);
		}
		// Wear and house bonuses are added only when the base total is positive; otherwise
		// itotalBite stays 0 and no bite line is written. For example, 1500 + 300 + 200 = 2000 is
		// shown as 20. Because of integer division, 2050 also shows as 20.
		int itotalBite = 0;
		if (totalBite > 0) {
			itotalBite += totalBite;
			if(_petWearCount != null) {
				itotalBite +=  _petWearCount.BonusPetIncreaseProtectRateBasispoint;
			}
			if(house_const != null) {
				itotalBite +=  house_const.BonusIncreaseProtectRateBasispoint;
			}

			// Room 1 also appends a daily invite line, yet i rises by only one for both lines.
			if (room_type == 1) {
				textSkill += ResourceManager.getTextWithPara("pethint_catbite",""+((itotalBite)/100),Package.INGAME);
				string sCus = ResourceManager.getText("pethint_cat_invite", Package.INGAME, Lang.NONE).Replace("<num>",(_levelCount != null ? _levelCount.VipCustomerInviteDaily : 0).ToString());
				textSkill += sCus;
				i += 1;
			} else if (room_type == 0) {
				textSkill  += ResourceManager.getTextWithPara("pethint_dogbite",""+((itotalBite)/100),Package.INGAME);
				i += 1;
			} else if (room_type == 2) {
				textSkill  += ResourceManager.getTextWithPara("pethint_penguinbite",""+((itotalBite)/100),Package.INGAME);
				i +=1;
			}
		}
		// Only room 0 lists the sniff and detect skills, and their count adds to the line total
		// that drives the extra height.
		if (room_type == 0) {
			PetSkillText objText = getTextSkillDog(_petConst,_levelCount);
			textSkill  += objText.text;
			i += objText.count;
		}
		txtCurSkill.text = textSkill;
		
		// Each line beyond three adds 60 units of height. For example, i = 5 adds 120 to both
		// mo_rong and w_width, and mo_rong then pushes the lower panels down by the same amount.
		if (i > 3) {
			mo_rong = 60 * (i - 3);
			w_width += 60 * (i - 3);
		}

		if (_levelConst != null) {
			Dictionary<int,Farm.MsgPetLevelConst> dictLevelConst = UserData.instance.GetLevelConstPet (room_type);

			// Without a level table, Show returns before resizing the background or registering
			// the popup.
			if (dictLevelConst == null) {
				return;
			}

			float orgY = 0;

			// A value of 0 means no later level in the table brings a bite rise or a skill change,
			// so the next-skill panel is hidden.
			PetNextSkillInfo nextSkill = getPetNextSkillInfo(_levelConst, petID, dictLevelConst);
			if (nextSkill.value > 0) {
				if (nextSkill.type == PetNextSkillInfo.TYPE_BITE) {
					txtNextSkillLevel.text = ""+nextSkill.level;
					if(room_type == 1)
						txtNextSkill.text = ResourceManager.getTextWithParas("pethint_nextcatbite", Package.INGAME, new string[] { "" + nextSkill.level, "" + (itotalBite/100), "" + (nextSkill.value / 100) });
					else if(room_type == 0)
						txtNextSkill.text = ResourceManager.getTextWithParas("pethint_nextdogbite", Package.INGAME, new string[] { "" + nextSkill.level, "" + (itotalBite/100), "" + (nextSkill.value / 100) });
					else if(room_type == 2)
						txtNextSkill.text = ResourceManager.getTextWithParas("pethint_nextpenguinbite", Package.INGAME, new string[] { "" + nextSkill.level, "" + (itotalBite/100), "" + (nextSkill.value / 100) });
				} else {
					// For a skill change, value is the index from GetIndexPetSkillDiff. It forms
					// the same "Skill_n" key that getTextSkillDog uses for that skill.
					txtNextSkillLevel.text = ""+nextSkill.level;
					txtNextSkill.text = ResourceManager.getTextWithParas("pethint_nextdogskill", Package.INGAME, new string[] { "" + nextSkill.level,  ResourceManager.getText("Skill_"+nextSkill.value, Package.INGAME, Lang.NONE)});
				}
				
				// Grows the background by the next-skill panel's height plus a 40-unit gap.
				w_width += objNextSkill.GetComponent<RectTransform>().sizeDelta.y + 40;//them khung hien nextskill
				objNextSkill.SetActive(true);
				// Places the next-skill panel below the current-skill panel, offset by that
				// panel's height, a 30-unit gap and any extra height from long skill lists.
				orgY = orgSkillY - (objCurSkill.GetComponent<RectTransform>().sizeDelta.y + 30 + mo_rong);
				objNextSkill.GetComponent<RectTransform>().anchoredPosition = new Vector2(orgSkillX,orgY);
			} else {
				objNextSkill.SetActive(false);
			}

			float nextLvy = 0;
			// The next-level panel goes 30 units below the next-skill panel when that panel is
			// shown. Otherwise it takes the next-skill panel's slot, and the 40-unit gap is added
			// here instead.
			if (objNextSkill.activeInHierarchy)
				nextLvy = objNextSkill.GetComponent<RectTransform>().anchoredPosition.y - (objNextSkill.GetComponent<RectTransform>().sizeDelta.y + 30);
			else {
				nextLvy = orgSkillY - (objCurSkill.GetComponent<RectTransform>().sizeDelta.y + 30 + mo_rong);
				w_width += 40;
			}
			
			
			objNextLevel.GetComponent<RectTransform>().anchoredPosition = new Vector2(orgSkillX,nextLvy);
			// Experience still needed is the level constant's ExpNextLevel minus the pet's current
			// Exp.
			long expNeed = _levelConst.ExpNextLevel - _petCount.Exp;
			txtNextLevel.text = ResourceManager.getTextWithPara("pethint_nextlevelneed",""+expNeed,Package.INGAME);
			w_width += objNextLevel.GetComponent<RectTransform>().sizeDelta.y;
			objNextLevel.SetActive(true);
		}
		
		// resize target
		rectBg.sizeDelta = new Vector2(orginal_width, w_width);
		
		// Registers the popup under the same id that Hide removes.
		Global.popupList.AddPopup (16);
	}

	public void Hide ()
	{
		container.SetActive (false);
		
		Global.popupList.RemovePopup (16);
	}

	//cac loai cho ngoi truoc (Chi chuot, Chi rua bat con moi khi an 1 lan) do
	public static PetNextSkillInfo getPetNextBitePointInfo (Farm.MsgPetLevelConst levelConst, int petID, Dictionary<int,Farm.MsgPetLevelConst> dictLevelConst)
	{
		PetNextSkillInfo nextSkill = new PetNextSkillInfo ();

		Farm.MsgPetLevelSkill curSkill = getPetSkillFromLevel (levelConst, petID);

		for (int i = levelConst.Level + 1; dictLevelConst.ContainsKey(i); i++) {
			Farm.MsgPetLevelConst level = dictLevelConst [i];

			Farm.MsgPetLevelSkill nextLevelSkill = getPetSkillFromLevel (level, petID);

			if (nextLevelSkill.BiteRateBasispoint > curSkill.BiteRateBasispoint) {
				nextSkill.level = i;
				nextSkill.value = nextLevelSkill.BiteRateBasispoint - curSkill.BiteRateBasispoint;
				break;
			}
		}

		return nextSkill;
	}

	//lay level pet khi dat dc 1 thoi kill moi
	public static PetNextSkillInfo getPetNextSkillOpenInfo (Farm.MsgPetLevelConst levelConst, int petID, Dictionary<int,Farm.MsgPetLevelConst> dictLevelConst)
	{
		PetNextSkillInfo nextSkill = new PetNextSkillInfo ();

		Farm.MsgPetLevelSkill curSkill = getPetSkillFromLevel (levelConst, petID);

		for (int i = levelConst.Level + 1; dictLevelConst.ContainsKey(i); i++) {
			Farm.MsgPetLevelConst level = dictLevelConst [i];
			
			Farm.MsgPetLevelSkill nextLevelSkill = getPetSkillFromLevel (level, petID);

			int nD = GetIndexPetSkillDiff(curSkill,nextLevelSkill);
			if (nD > 0) {
				nextSkill.level = i;
				nextSkill.value = nD;
				break;
			}
		}
		
		return nextSkill;
	}

	/// <summary>
	/// Checks both gains at each level, with bite taking precedence over a skill change at the same
	/// level. For example, if level 3 has bite 500, level 4 is unchanged and level 5 has 800, the
	/// result is level 5, value 300, TYPE_BITE. A null current skill makes every pass continue, so
	/// the result stays all zero.
	/// </summary>
	public static PetNextSkillInfo getPetNextSkillInfo (Farm.MsgPetLevelConst levelConst, int petID, Dictionary<int,Farm.MsgPetLevelConst> dictLevelConst)
	{
		PetNextSkillInfo nextSkill = new PetNextSkillInfo ();
		
		Farm.MsgPetLevelSkill curSkill = getPetSkillFromLevel (levelConst, petID);
		
		for (int i = levelConst.Level + 1; dictLevelConst.ContainsKey(i); i++) {
			Farm.MsgPetLevelConst level = dictLevelConst [i];
			
			Farm.MsgPetLevelSkill nextLevelSkill = getPetSkillFromLevel (level, petID);
			if (curSkill == null || nextLevelSkill == null) {
				continue;
			}
			
			if (nextLevelSkill.BiteRateBasispoint > curSkill.BiteRateBasispoint) {
				nextSkill.type = PetNextSkillInfo.TYPE_BITE;
				nextSkill.level = i;
				nextSkill.value = nextLevelSkill.BiteRateBasispoint - curSkill.BiteRateBasispoint;
				break;
			}
			int nD = GetIndexPetSkillDiff(curSkill,nextLevelSkill);
			if (nD > 0) {
				nextSkill.type = PetNextSkillInfo.TYPE_SKILL;
				nextSkill.level = i;
				nextSkill.value = nD;
				break;
			}
		}
		
		return nextSkill;
	}

	/// <summary>
	/// Returns the index of the first sniff flag that differs in either direction, checked in a
	/// fixed order. The indices 1, 2, 3, 11, 6, 7, 8 and 12 match the "Skill_n" keys used in
	/// getTextSkillDog. Returns 0 when all compared flags match.
	/// </summary>
	public static int GetIndexPetSkillDiff(Farm.MsgPetLevelSkill cur, Farm.MsgPetLevelSkill next) {
		if(cur.SniffFriendHasDropGold != next.SniffFriendHasDropGold) {
			return 1;
		} else if(cur.SniffFriendHasBug != next.SniffFriendHasBug) {
			return 2;
		} else if(cur.SniffFriendHasWorm != next.SniffFriendHasWorm) {
			return 3;
		} else if(cur.SniffFriendHasHungryPet != next.SniffFriendHasHungryPet) {
			return 11;
		} else if(cur.SniffStrangerHasDropGold != next.SniffStrangerHasDropGold) {
			return 6;
		} else if(cur.SniffStrangerHasBug != next.SniffStrangerHasBug) {
			return 7;
		} else if(cur.SniffStrangerHasWorm != next.SniffStrangerHasWorm) {
			return 8;
		} else if(cur.SniffStrangerHasHungryPet != next.SniffStrangerHasHungryPet) {
			return 12;
		}
		return 0;
	}
	/// <summary>
	/// Linear search that returns the first skill entry for the given pet id, or null if the level
	/// lists none for it.
	/// </summary>
	public static Farm.MsgPetLevelSkill getPetSkillFromLevel (Farm.MsgPetLevelConst levelConst, int PetID)
	{
		for (int i = 0; i < levelConst.PetSkills.Count; i++) {
			if (levelConst.PetSkills [i].PetId == PetID) {
				return levelConst.PetSkills [i];
			}
		}

		return null;
	}
	/// <summary>
	/// Builds one "-name" line per skill the pet has and counts them, so Show can size the panel. A
	/// skill is included if either the pet constant or the level entry grants it. Skills 4, 5, 9
	/// and 10 come only from the constant. A null constant yields empty text and a count of 0.
	/// </summary>
	public static PetSkillText getTextSkillDog (Farm.MsgPetConst _petCount, Farm.MsgPetLevelSkill _levelCount) {
		PetSkillText psT = new PetSkillText ();
		int c = 0;
		string textSkill = string.Empty;
		
		if (_petCount != null) {
			if (_levelCount != null) {
				if (_petCount.CanSniffFriendHasGold || _levelCount.SniffFriendHasDropGold) {
					textSkill  += "-" + ResourceManager.getText ("Skill_1", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffFriendHasBug || _levelCount.SniffFriendHasBug) {
					textSkill  += "-" + ResourceManager.getText ("Skill_2", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffFriendHasWorm || _levelCount.SniffFriendHasWorm) {
					textSkill  += "-" + ResourceManager.getText ("Skill_3", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanDetectFriendStealGold) {
					textSkill  += "-" + ResourceManager.getText ("Skill_4", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanDetectFriendStealBug) {
					textSkill  += "-" + ResourceManager.getText ("Skill_5", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffStrangerFriendHasGold || _levelCount.SniffStrangerHasDropGold) {
					textSkill  += "-" + ResourceManager.getText ("Skill_6", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffStrangerFriendHasBug || _levelCount.SniffStrangerHasBug) {
					textSkill  += "-" + ResourceManager.getText ("Skill_7", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffStrangerFriendHasWorm || _levelCount.SniffStrangerHasWorm) {
					textSkill  += "-" + ResourceManager.getText ("Skill_8", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanDoubleTimeFull) {
					textSkill  += "-" + ResourceManager.getText ("Skill_9", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanChangeSkin) {
					textSkill  += "-" + ResourceManager.getText ("Skill_10", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffFriendHasHungryPet || _levelCount.SniffFriendHasHungryPet) {
					textSkill  += "-" + ResourceManager.getText ("Skill_11", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffStrangerFriendHasHungryPet || _levelCount.SniffStrangerHasHungryPet) {
					textSkill  += "-" + ResourceManager.getText ("Skill_12", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
			} else {
				if (_petCount.CanSniffFriendHasGold) {
					textSkill  += "-" + ResourceManager.getText ("Skill_1", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffFriendHasBug) {
					textSkill  += "-" + ResourceManager.getText ("Skill_2", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffFriendHasWorm) {
					textSkill  += "-" + ResourceManager.getText ("Skill_3", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanDetectFriendStealGold) {
					textSkill  += "-" + ResourceManager.getText ("Skill_4", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanDetectFriendStealBug) {
					textSkill  += "-" + ResourceManager.getText ("Skill_5", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffStrangerFriendHasGold) {
					textSkill  += "-" + ResourceManager.getText ("Skill_6", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffStrangerFriendHasBug) {
					textSkill  += "-" + ResourceManager.getText ("Skill_7", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffStrangerFriendHasWorm) {
					textSkill  += "-" + ResourceManager.getText ("Skill_8", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanDoubleTimeFull) {
					textSkill  += "-" + ResourceManager.getText ("Skill_9", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanChangeSkin) {
					textSkill  += "-" + ResourceManager.getText ("Skill_10", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffFriendHasHungryPet) {
					textSkill  += "-" + ResourceManager.getText ("Skill_11", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
				if (_petCount.CanSniffStrangerFriendHasHungryPet) {
					textSkill  += "-" + ResourceManager.getText ("Skill_12", Package.INGAME, Lang.NONE) + "\n";
					c++;
				}
			}
		}
		psT.text = textSkill;
		psT.count = c;
		return psT;
	}
}

/// <summary>
/// Result of getTextSkillDog: the built skill lines and how many were written.
/// </summary>
public class PetSkillText
{
	public int count;
	public string text = string.Empty;
}

/// <summary>
/// Result of the next-skill scans. Level and value stay 0 when nothing is found, and type is set
/// only by getPetNextSkillInfo.
/// </summary>
public class PetNextSkillInfo
{
	public const int TYPE_BITE = 1;
	public const int TYPE_SKILL = 2;

	public int type;
	public int level;
	public int value;
}
