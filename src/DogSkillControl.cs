/*
 * Drives the dog skill popup. show builds one selectable row per skill the active dog has, tweens
 * the panel in and registers popup 33, and hide tweens it out and deactivates it after the tween
 * time. init builds the skill list from the dog's constant data or its level skills, selects the
 * first row and sizes the content to fit. onClickChoose keeps currentSkillChoose and the check
 * marks in step, and onClickSearch acts on the chosen skill unless the dog is hungry.
 */
using UnityEngine;
using Farm;
using System.Collections.Generic;
using UnityEngine.UI;

public class DogSkillControl : MonoBehaviour
{
	public Button btn;
	public SkillPetEntry pf_item;
	public GameObject container;
    public float gapY = 100;
	private Vector2 orginalSize;

	public static DogSkillControl instance = null;
	/// <summary>
	/// Records the content size before any rows exist, because init adds row height to this base.
	/// The popup starts hidden when Global.doghouseControl exists.
	/// </summary>
	void Start()
	{
		instance = this;

		orginalSize = content.GetComponent<RectTransform>().sizeDelta;

		if (Global.doghouseControl != null)
		{	
			this.gameObject.SetActive(false);
		}
	}

	void Update()
	{
	}
	/// <summary>
	/// Static, so it is shared across every instance of the popup; show and hide read it to skip
	/// repeated tweens.
	/// </summary>
	public static bool isShow = false;
	private float delayPlayShow = 0f;
	private float durationPlayShow = 0.3f;
	public GameObject content;
	public GameObject bgBlack;

	public TweenScale tweenscale;
	public TweenAlpha tweenalpha;
	public TweenAlpha tweenalphablackbg;

	/// <summary>
	/// Does nothing for a dog with id 1 or inside a friend's garden. Rows are rebuilt on every
	/// call, but the tweens, sound and popup registration run only when the popup was closed.
	/// Cancelling a pending deactive keeps a hide still in progress from closing the popup that was
	/// just reopened.
	/// </summary>
	public void show()
	{
        MsgPet pet = UserData.instance.GetActivePet(global::PetType.PET_DOG);
        if (pet != null && pet.Id == 1)
        {
            return;
        }

		if (UserData.s_isInFriendGarden)
		{
			return;
		}

		if (!this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
		}
		this.StopAllCoroutines();
		init();

		if (!isShow)
		{
			isShow = true;
			if (IsInvoking("deactive"))
			{
				CancelInvoke("deactive");
			}

			content.SetActive(true);
			bgBlack.SetActive(true);

			tweenscale.delay = delayPlayShow;
			tweenalpha.delay = delayPlayShow;

			tweenscale.duration = durationPlayShow;
			tweenalpha.duration = durationPlayShow;

			tweenscale.PlayForward();
			tweenalpha.PlayForward();
			tweenalphablackbg.PlayForward();
			Global.sound.play_popup_open();
            Global.popupList.AddPopup(33);
		}
	}

	public void deactive()
	{
		isShow = false;
		content.SetActive(false);
		this.gameObject.SetActive(false);
	}

	public void hide()
	{
		if (isShow)
		{
			tweenscale.delay = 0;
			tweenalpha.delay = 0;

			tweenscale.PlayReverse();
			tweenalpha.PlayReverse();
			tweenalphablackbg.PlayReverse();
			// deactive fires after the 0.3 second reverse tween. RemovePopup runs even when the
			// popup was not open.
			Invoke("deactive", durationPlayShow + delayPlayShow);
			Global.sound.play_popup_close();
		}
        Global.popupList.RemovePopup(33);
	}

	/// <summary>
	/// Without an active dog it returns with no rows and leaves the button and content size as they
	/// were.
	/// </summary>
	void init()
	{
		clean();

		list = new List<SkillPetEntry>();

		MsgPet pet = UserData.instance.GetActivePet(global::PetType.PET_DOG);
		if (pet == null)
		{
			return;
		}
		MsgPetConst petConst = UserData.instance.GetConstPet(global::PetType.PET_DOG, pet.Id);
		List<PetSniffType> listSkill = new List<PetSniffType>();

		MsgPetLevelSkill levelSkill = UserData.instance.GetPetLevelSkill(pet.Level, pet.Type, pet.Id);


        // A skill is offered when either the constant data or the level skills allow it; skin
        // change comes only from the constant data. This order fixes the row order, and the first
        // row becomes the selected skill.
        if (petConst.CanSniffFriendHasGold || levelSkill.SniffFriendHasDropGold)
		{
			listSkill.Add(PetSniffType.PET_SNIFF_FRIEND_HAS_GOLD);
		}

		if (petConst.CanSniffFriendHasBug || levelSkill.SniffFriendHasBug)
		{
			listSkill.Add(PetSniffType.PET_SNIFF_FRIEND_HAS_BUG);
		}

		if (petConst.CanSniffFriendHasWorm || levelSkill.SniffFriendHasWorm)
		{
			listSkill.Add(PetSniffType.PET_SNIFF_FRIEND_HAS_WORM);
		}

		if (petConst.CanSniffStrangerFriendHasGold || levelSkill.SniffStrangerHasDropGold)
		{
			listSkill.Add(PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_GOLD);
		}

		if (petConst.CanSniffStrangerFriendHasBug || levelSkill.SniffStrangerHasBug)
		{
			listSkill.Add(PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_BUG);
		}

		if (petConst.CanSniffStrangerFriendHasWorm || levelSkill.SniffStrangerHasWorm)
		{
			listSkill.Add(PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_WORM);
		}
		if (petConst.CanChangeSkin)
		{
			listSkill.Add(PetSniffType.PET_ABILITY_CHANGE_SKIN);
		}

		if (petConst.CanSniffFriendHasHungryPet || levelSkill.SniffFriendHasHungryPet)
		{
			listSkill.Add(PetSniffType.PET_SNIFF_FRIEND_HAS_HUNGRY_PET);
		}
		if (petConst.CanSniffStrangerFriendHasHungryPet || levelSkill.SniffStrangerHasHungryPet)
		{
			listSkill.Add(PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_HUNGRY_PET);
		}

		int cnt = 0;
		currentSkillChoose = (PetSniffType)0;
		foreach (PetSniffType skill in listSkill)
		{
			GameObject go = Instantiate(pf_item.gameObject, pf_item.transform.position, Quaternion.identity) as GameObject;
			go.SetActive(true);
			go.transform.SetParent(container.transform, false);
			SkillPetEntry item = go.GetComponent<SkillPetEntry>();
			item.init(skill);
			list.Add(item);

			RectTransform rect = go.GetComponent<RectTransform>();
			Vector2 pos;
            // Rows stack downward from -75.5 in steps of gapY; with gapY 100 the third row (cnt 2)
            // sits at y -275.5.
            pos.y = -75.5F - cnt * gapY;
			pos.x = -500F;
			rect.anchoredPosition = pos;

			if (cnt == 0)
			{
				currentSkillChoose = skill;
				item.setCheck(true);
			}
			cnt++;
		}
		Vector2 size = orginalSize;
        // The height grows by gapY for each row after the first, so three rows add 200 to the
        // original height.
        size.y += (cnt - 1) * gapY;
		content.GetComponent<RectTransform>().sizeDelta = size;

		if (cnt == 0)
		{
			btn.gameObject.SetActive(false);
		}
		else
		{
			btn.gameObject.SetActive(true);
		}
	}

	public void clean()
	{
		if (list != null)
		{
			foreach (SkillPetEntry item in list)
			{
				Destroy(item.gameObject);
			}
		}
	}

	/// <summary>
	/// The dog counts as hungry once its TimeFull is earlier than server time. Skin change and
	/// stranger sniffs need no login. The other sniffs need a Zalo or FBManager login, and only a
	/// nonzero choice goes on to sniff. The active dog must exist, because its TimeFull is read
	/// without a null check.
	/// </summary>
	public void onClickSearch()
	{
		bool isHungry = false;
		MsgPet pet = UserData.instance.GetActivePet(global::PetType.PET_DOG);
		if (pet.TimeFull < UserData.getServerTimeLong())
		{
			isHungry = true;
		}

		if (currentSkillChoose == PetSniffType.PET_ABILITY_CHANGE_SKIN)
		{
			if (isHungry)
			{
                NotifyController.printID("dog_skinhungry");
			}
			else
			{
				DogChooseSkin.instance.showDialog();
				hide();
			}
		}
		else if (currentSkillChoose == PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_BUG || 
		         currentSkillChoose == PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_GOLD ||
		         currentSkillChoose == PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_WORM ||
		         currentSkillChoose == PetSniffType.PET_SNIFF_STRANGERFRIEND_HAS_HUNGRY_PET)
		{
			if (isHungry)
			{
				NotifyController.printID("dog_hungry");
			}
			else
			{
				hide();
				BGObjectsHandler.instance.dogSniff(currentSkillChoose);
			}
		}
        else if (!Zalo.IsLogined() && !FBManager.IsLogined())
        {
            ConnectSocialPanel.instance.ChooseSNSNonCallback();
        }
		else if (currentSkillChoose > 0)
		{
			if (isHungry)
			{
				NotifyController.printID("dog_hungry");
			}
			else
			{
				hide();
				BGObjectsHandler.instance.dogSniff(currentSkillChoose);
			}
		}


	}

	private PetSniffType currentSkillChoose;
	List<SkillPetEntry> list;
	/// <summary>
	/// Stores the chosen skill and unchecks every other row; the chosen row's own check state is
	/// left as it is.
	/// </summary>
	public void onClickChoose(SkillPetEntry chooseEntry)
	{
		currentSkillChoose = chooseEntry.skill;
		if (list != null)
		{
			foreach (SkillPetEntry entry in list)
			{
				if (chooseEntry != entry)
				{
					entry.setCheck(false);
				}
			}
		}
	}
}
