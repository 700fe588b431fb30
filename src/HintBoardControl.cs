/*
 * Shows a floating hint panel for a shop or garden item chosen by category and type, placed near
 * the mouse pointer. Start must run first: it caches the panel's RectTransforms, starting height
 * and depth, registers the panel in Global.hintboard and hides it. Each show call clears every
 * optional row, fills the title, the content text and the stat rows through one branch per
 * category, sets the panel height, and then calls align to place the panel inside the root canvas.
 * The panel is added to Global.popupList on show and removed on hide. getTextSkillDog builds the
 * pet skill lines that the dog and cat branches use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using Array = System.Array;
using BitConverter = System.BitConverter;
using Convert = System.Convert;
using Exception = System.Exception;
using Math = System.Math;
using UnityEngine.EventSystems;
using Farm;

/// <summary>
/// Implements ICanvasRaycastFilter so the panel takes no part in UI hit testing.
/// </summary>
public class HintBoardControl : MonoBehaviour, ICanvasRaycastFilter
{
	/// <summary>
	/// Turned on only while the pot upgrade requirement grid is being built; every show turns it
	/// off first.
	/// </summary>
	public GameObject yellowBackground;
	/// <summary>
	/// Prefab created once for each upgrade cost item and once more for the base pot, all parented
	/// under container.
	/// </summary>
	public GameObject pf_checkinventItem;
	/// <summary>
	/// Parent of the requirement cells; each grid build destroys the old cells here before it adds
	/// new ones.
	/// </summary>
	public GameObject container;

	// UI
	public TweenAlpha twAlpha;
	public Text Title;
	public Text content;

	/// <summary>
	/// Optional stat rows. hideAllIcon turns them all off, and each branch of show turns on only
	/// the rows it fills.
	/// </summary>
	public GameObject clock;
	public GameObject goldplus;
	public GameObject expplus;
	public GameObject itemplus;
	public GameObject specialplus;
	public GameObject goDailyQuest;
	public GameObject goDailyQuestPot;
	public GameObject goFreeVisit;
	public GameObject goFreeChest;
	public GameObject goDailyGift;
	public GameObject goUpgradePot;
	public GameObject goFreeGiftBox;
	public Text txtDailyQuest;
	public Text txtDailyQuestPot;
	public Text txtFreeVisit;
	public Text txtFreeChest;
	public Text txtDailyGift;
	public Text txtUpgradePot;
	public Text txtFreeGiftBox;
	public Image specialItemImage;
	public Text txtClock;
	public Text txtGoldPlus;
	public Text txtExpPlus;
	public Text txtItemPlus;
	public Text txtSpecialPlus;
	public Text txtLimitBuy;

	/// <summary>
	/// Close button that is switched through EnableInviButton and turned off again when clicked.
	/// </summary>
	public GameObject enableInviCloseBtn;

	/// <summary>
	/// Panel RectTransform; show rewrites its height and align reads its size and anchored
	/// position.
	/// </summary>
	RectTransform rtransform;
	RectTransform rtransformContent;
	/// <summary>
	/// World z captured in Start; align reuses it so moving to the mouse point never changes the
	/// panel's depth.
	/// </summary>
	float z;
	/// <summary>
	/// Height at Start. show resets the panel to it before branching, so added heights from earlier
	/// shows do not pile up.
	/// </summary>
	float orginal_height;
	/// <summary>
	/// Title and content strings built during show and copied into the Text components at the end.
	/// </summary>
	string textTitle = string.Empty;
	string textContent = string.Empty;

	bool isShow = false;
	
	/// <summary>
	/// RectTransform two levels above the panel; its size sets the bounds align keeps the panel
	/// within.
	/// </summary>
	RectTransform rootCanvas;
	/// <summary>
	/// World point of the mouse, recorded in show and applied in align.
	/// </summary>
	Vector3 position;

	float begin_x = -280;
	float space = 90;

	/// <summary>
	/// Returning false means no point on this panel ever counts as a hit, so clicks go through to
	/// whatever lies beneath it.
	/// </summary>
	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		return false;
	}

	// Use this for initialization
	void Start()
	{
		// Depends on the hierarchy having the canvas exactly two parents up. The sizes are cached
		// before the object is deactivated below.
		rootCanvas = transform.parent.parent.gameObject.GetComponent<RectTransform>();
		Global.hintboard = this;
		rtransform = GetComponent<RectTransform>();
		rtransformContent = content.gameObject.GetComponent<RectTransform>();
		z = transform.position.z;
		orginal_height = rtransform.sizeDelta.y;
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Resets every optional row and the limit label, including its color back to white after a red
	/// "limit reached" state, so nothing carries over from the previous item.
	/// </summary>
	private void hideAllIcon()
	{
		clock.SetActive(false);
		goldplus.SetActive(false);
		expplus.SetActive(false);
		itemplus.SetActive(false);
		specialplus.SetActive(false);
		txtLimitBuy.gameObject.SetActive(false);
		txtLimitBuy.color = Color.white;
		goDailyQuest.SetActive(false);
		goDailyQuestPot.SetActive(false);
		goFreeVisit.SetActive(false);
		goFreeChest.SetActive(false);
		goDailyGift.SetActive(false);
		goUpgradePot.SetActive(false);
		goFreeGiftBox.SetActive(false);

	}

	/// <summary>
	/// Shows or hides the close button; the object's own click handler turns it off.
	/// </summary>
	public void EnableInviButton(bool enable)
    {
		enableInviCloseBtn.SetActive(enable);
    }

	/// <summary>
	/// Turns the close button off first, then hides the panel and removes it from the popup list.
	/// </summary>
	public void OnClickInviButton()
    {
		EnableInviButton(false);
		this.hide();
    }


	/// <summary>
	/// Fills and opens the panel for one item. cat picks the branch, type picks the record, amount
	/// is passed to the gold shop lookup, and showRequirement allows the pot upgrade grid.
	/// </summary>
	public void show(int cat, int type, Vector3 worldPosition, long amount = 1, bool showRequirement = true)
	{
		// The caller's worldPosition is replaced by the mouse position, converted through the
		// first camera in Camera.allCameras.
		worldPosition = Camera.allCameras[0].ScreenToWorldPoint(Input.mousePosition);
		// The object is activated before any child is filled.
		gameObject.SetActive(true);
		yellowBackground.SetActive(false);

		position = worldPosition;
		hideAllIcon();

		// A daily gold purchase limit appears as "bought/limit" and turns red once the count
		// equals the limit. For example, 3 bought with a limit of 3 shows "3/3" in red. The label
		// sits at y 70 and moves to 180 near the end of show when content is visible.
		MsgShopItem msgGoldBuyItem = UserData.instance.getShopItem(cat, type, MoneyType.USE_GOLD, amount);
		if (msgGoldBuyItem != null && msgGoldBuyItem.LimitBuyByGoldAmountDaily > 0)
        {
			txtLimitBuy.gameObject.SetActive(true);
			txtLimitBuy.text = ResourceManager.getTextWithPara("limitbuy", string.Format("{0}/{1}", UserData.instance.getCountBuyItemShop(msgGoldBuyItem.Id), msgGoldBuyItem.LimitBuyByGoldAmountDaily.ToString()), Languages.Package.INGAME);
			if (UserData.instance.getCountBuyItemShop(msgGoldBuyItem.Id) == msgGoldBuyItem.LimitBuyByGoldAmountDaily)
            {
				txtLimitBuy.color = Color.red;

			}
			txtLimitBuy.rectTransform.anchoredPosition = new Vector2(0, 70);

		}
		
		// Restores the starting height; the POT2 text path below adds to this value and does not
		// set it outright.
		rtransform.sizeDelta = new Vector2(rtransform.sizeDelta.x, orginal_height);

		textTitle = "<b>" + ResourceManager.getName(cat, type, Languages.Lang.NONE) + "</b>";

		// Plant branch. Formula selects the gold and exp source: 0 uses the constants, 1 uses
		// values from Utils based on player level and grow time, and 2 uses the current level's
		// PlantLevel table.
		if(cat == (int) EntityCategory.POT1){
			MsgPlantConst m = GardenManager.instance.getPlantConst(type);
			if (m.Formula == 0)
            {
				// Only formula 0 builds the description from DropCoinInterval; formulas 1 and 2
				// work out the interval themselves below.
				textContent = ResourceManager.getTextWithParas("plant_des", Languages.Package.INGAME, new string[] { m.DropCoinValue.ToString(), Utils.ConvertSecondToStringFull(m.DropCoinInterval) });

			}
			content.gameObject.SetActive(true);

			clock.SetActive(true);
			goldplus.SetActive(true);
			expplus.SetActive(true);
			if (m.Formula == 0)
            {
				txtClock.text = Utils.ConvertSecondToStringFull(m.GrowSecTotal);
				txtGoldPlus.text = "+" + Utils.convertNumberToStringWithCommas(m.HarvestGainGold);
				txtExpPlus.text = "+" + Utils.convertNumberToStringWithCommas(m.HarvestGainExp);


			} else if (m.Formula == 1)
            {

				// The computed gold is used both for display, cast to int, and as the divisor of
				// the coin interval below.
				long GoldExp = Utils.GetHarvestGainGold((int)UserData.instance.level, m.GrowSecTotal);
				txtClock.text = Utils.ConvertSecondToStringFull(m.GrowSecTotal);
				txtGoldPlus.text = "+" + Utils.convertNumberToStringWithCommas((int)GoldExp);
				txtExpPlus.text = "+" + Utils.convertNumberToStringWithCommas(Utils.GetHarvestGainExp((int)UserData.instance.level, m.GrowSecTotal));

				// Coin interval equals GrowSecTotal * 95 / (gold * 100). For example, 3600 s of
				// growth and gold 10 give 342000 / 1000 = 342 s.
				textContent = ResourceManager.getTextWithParas("plant_des", Languages.Package.INGAME, new string[] { m.DropCoinValue.ToString(), Utils.ConvertSecondToStringFull(m.GrowSecTotal * 95 / (GoldExp * 100)) });

			} else if (m.Formula == 2)
            {
				// The default of 1 gold and 1 exp stays in place when there is no level info or no
				// PlantLevel entry whose Id matches type.
				MsgLevelConst level_info = UserData.instance.getLevelInfo(UserData.instance.level);
				long exp = (long)1;
				long gold = (long)1;
				if (level_info != null)
                {
					foreach(MsgPlantConstFixValue info  in level_info.PlantLevel)
                    {
						if(type == info.Id)
                        {
							exp = info.Exp;
							gold = info.Gold;
							break; 
                        }
                    }
                }
				txtClock.text = Utils.ConvertSecondToStringFull(m.GrowSecTotal);
				txtGoldPlus.text = "+" + Utils.convertNumberToStringWithCommas((int)gold);
				txtExpPlus.text = "+" + Utils.convertNumberToStringWithCommas(exp);


				// Same interval formula as formula 1, with the table gold as the divisor.
				textContent = ResourceManager.getTextWithParas("plant_des", Languages.Package.INGAME, new string[] { m.DropCoinValue.ToString(), Utils.ConvertSecondToStringFull(m.GrowSecTotal * 95 / (gold * 100)) });

			}

		}
		else if (cat == (int)EntityCategory.POT2)
		{
			string name = ResourceManager.getName(cat, type, Languages.Lang.NONE);
			// Pot branch. Each bonus row appears only when its value is positive; time is shown as
			// a decrease and gold and exp as increases.
			MsgPotConst msg = GardenManager.instance.getPotConst(type) as MsgPotConst;//id pots
			
			int bonusProductionTime = msg.BonusGrowTimeDecreasePercent;
			int bonusGainGold = msg.BonusGainGoldPercent;
			int bonusGainExp = msg.BonusGainExpPercent;

			if (bonusProductionTime > 0)
			{
				clock.SetActive(true);
				txtClock.text = "-" + bonusProductionTime.ToString() + "%";
			}
			if (bonusGainGold > 0)
			{
				goldplus.SetActive(true);
				txtGoldPlus.text = "+" + bonusGainGold.ToString() + "%";
			}
			if (bonusGainExp > 0)
			{
				expplus.SetActive(true);
				txtExpPlus.text = "+" + bonusGainExp.ToString() + "%";
			}
			if (msg.BonusGainProductAmount > 0)
			{
				itemplus.SetActive(true);
				txtItemPlus.text = "+" + msg.BonusGainProductAmount.ToString();
			}

			// Extra height added when the special drop row is shown.
			int heigh_add_BonusGainYellowPearlSec = 0;

			// The drop row needs a non-empty DropItem list whose first entry has a positive
			// amount; only that first entry is shown.
			if (msg.DropItem != null && msg.DropItem.Count > 0 && msg.DropItem[0].Amount > 0)
			{
				specialplus.SetActive(true);
				ResourceManager.getSprite(msg.DropItem[0], ref specialItemImage);
				string time = Utils.ConvertSecondToString(msg.DropItemSecGrowRequire, TIME_FORMAT.HOURS);
				// Fills the "<num>" and "<time>" placeholders of the localized template.
				string sreplace = ResourceManager.getText("hint_specialItem_drop", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", msg.DropItem[0].Amount.ToString()).Replace("<time>", time);
				txtSpecialPlus.text = sreplace;
				heigh_add_BonusGainYellowPearlSec += 60;
			}

			bool requirementShown = false;

			// The requirement grid appears only while the shop, the upgrade pot panel or the pot
			// album is open.
			if (ShopHandler.isShow || Global.upgradePotPanelHandler.isShow || PotAlbumManager.isShow)//neu panel shop hoac albumpot hien len --> mua pot 
			{
				// Only pot types above POT_CLASSIC_1 up to POT_LANTERN, or from POT_NEW_LANTERN
				// through POT_NEW_CLASSIC_3, both inclusive, get a grid.
				if ((type <= (int)UpgradePotId.POT_LANTERN && type > (int)UpgradePotId.POT_CLASSIC_1) || (type >= (int)UpgradePotId.POT_NEW_LANTERN && type <= (int)UpgradePotId.POT_NEW_CLASSIC_3))
				{
					if (showRequirement)
					{
						yellowBackground.SetActive(true);
						// Old cells are destroyed first. Destroy runs at frame end, so for one
						// frame they exist alongside the new ones.
						ItemUIControlCheckInventory[] list = container.GetComponentsInChildren<ItemUIControlCheckInventory>();
						foreach (ItemUIControlCheckInventory i in list)
						{
							Destroy(i.gameObject);
						}

						// Two-column grid. Cell U sits at x = -122 + (U % 2) * 233 and y = (U / 2)
						// * -204, so U = 3 lands at (111, -204).
						float init_x = -122f;
						float init_y = 0f;
						float size_x = 233;
						float size_y = -204;
						int colum = 2; // so cot khong thay doi
						int U = 0;

						// The base pot is the one just below type, except POT_NEW_LANTERN, whose
						// base is fixed at 6.
						int pot_base_type;
						if (type == (int)UpgradePotId.POT_NEW_LANTERN)
							pot_base_type = 6;
						else
							pot_base_type = type - 1;
						MsgPotConst msg_pot_base = GardenManager.instance.getPotConst(pot_base_type);

						// Cost source order: the base pot's UpgradeCostExtra marker, then its gold
						// cost, then its diamond cost. Under the extra marker, the target pot's
						// gold cost decides whether the base pot's gold or diamond cost is used.
						if (msg_pot_base.UpgradeCostExtra != null && msg_pot_base.UpgradeCostExtra.UpgradeToPot > 0)//upgradePot
						{
							MsgUpgradePotInfo upgradeinfo;

							if (msg.UpgradeCostGold != null && msg.UpgradeCostGold.UpgradeToPot > 0)//upgradePot
								upgradeinfo = msg_pot_base.UpgradeCostGold;
							else
								upgradeinfo = msg_pot_base.UpgradeCostDiamond;

							List<MsgItem> listUpgradeCostSuccess = new List<MsgItem>();
							// For POT_NEW_LANTERN each cost item is copied and the glass and
							// INVISIBLE_GIRL amounts are overridden, so the shared const list
							// itself is left unchanged.
							if (type == (int)UpgradePotId.POT_NEW_LANTERN)
							{
								foreach (MsgItem item in upgradeinfo.CostSuccess)
								{
									MsgItem temp = new MsgItem();
									temp.Category = item.Category;
									temp.Type = item.Type;
									temp.Amount = item.Amount;
									if (temp.Category == (int)EntityCategory.STUFF_GLASS)
									{
										temp.Amount = PlantConstConfig.LUCKY_POT_REQUIRE_AMOUNT_GLASS;
									}
									else if (temp.Category == (int)EntityCategory.SPECIAL_ITEM && temp.Type == (int)SpecialItem.INVISIBLE_GIRL)
									{
										temp.Amount = PlantConstConfig.LUCKY_POT_REQUIRE_AMOUNT_INVISIBLE_GIRL;
									}

									listUpgradeCostSuccess.Add(temp);
								}
							}
							else
								listUpgradeCostSuccess = upgradeinfo.CostSuccess;

							// One cell per cost item, placed at grid index U.
							foreach (MsgItem item in listUpgradeCostSuccess)
							{
								GameObject itempot = Instantiate(pf_checkinventItem) as GameObject;
								itempot.transform.SetParent(container.transform, false);
								itempot.GetComponent<RectTransform>().anchoredPosition = new Vector2(init_x + (U % colum) * size_x, init_y + (U / colum) * size_y);

								itempot.GetComponent<ItemUIControlCheckInventory>().init(item.Category, item.Type, item.Amount);

								U++;
							}
						}
						else if (msg_pot_base.UpgradeCostGold != null && msg_pot_base.UpgradeCostGold.UpgradeToPot > 0)//msg_pot_base.UpgradeCostGold.UpgradeToPot>0 --> vang
						{
							foreach (MsgItem item in msg_pot_base.UpgradeCostGold.CostSuccess)
							{
								GameObject itempot = Instantiate(pf_checkinventItem) as GameObject;
								itempot.transform.SetParent(container.transform, false);
								itempot.GetComponent<RectTransform>().anchoredPosition = new Vector2(init_x + (U % colum) * size_x, init_y + (U / colum) * size_y);

								itempot.GetComponent<ItemUIControlCheckInventory>().init(item.Category, item.Type, item.Amount);

								U++;
							}
						}
						else if (msg_pot_base.UpgradeCostDiamond != null && msg_pot_base.UpgradeCostDiamond.UpgradeToPot > 0)//msg_pot_base.UpgradeCostDiamond.UpgradeToPot>0 --> kim cuong
						{
							foreach (MsgItem item in msg_pot_base.UpgradeCostDiamond.CostSuccess)
							{
								GameObject itempot = Instantiate(pf_checkinventItem) as GameObject;
								itempot.transform.SetParent(container.transform, false);
								itempot.GetComponent<RectTransform>().anchoredPosition = new Vector2(init_x + (U % colum) * size_x, init_y + (U / colum) * size_y);

								itempot.GetComponent<ItemUIControlCheckInventory>().init(item.Category, item.Type, item.Amount);

								U++;
							}

						}

						// size move
						float height_move = rtransform.sizeDelta.y;
						if (U > 0)
						{
							// U / 2 is integer division done before the float cast, so U = 3 gives
							// 1 and a height of orginal_height + 450 + 50.
							height_move = (orginal_height + Mathf.CeilToInt((float)(U / 2)) * 450 + 50);
						}
						// The special drop row height is added on top of the grid height.
						if (heigh_add_BonusGainYellowPearlSec > 0)
						{
							height_move += heigh_add_BonusGainYellowPearlSec;
						}
						rtransform.sizeDelta = new Vector2(rtransform.sizeDelta.x, height_move);
						// add pot type in here
						GameObject pottype = Instantiate(pf_checkinventItem) as GameObject;
						pottype.transform.SetParent(container.transform, false);
						pottype.GetComponent<RectTransform>().anchoredPosition = new Vector2(init_x + (U % colum) * size_x, init_y + (U / colum) * size_y);

						pottype.GetComponent<ItemUIControlCheckInventory>().init(cat, pot_base_type, 1); // fix tam
						U++;

						// The grid takes the place of the content text, and requirementShown keeps
						// the text path below from running.
						content.gameObject.SetActive(false);
						requirementShown = true;
					}



				}
			}

			// Text path. Mug and zodiac pots get a shared hint string; any other pot hides
			// content.
			if (!requirementShown)
			{
				if (type == (int)CategoryEntity.POT_MUG)
				{
					textContent = ResourceManager.getText("pot_mug_hint", Languages.Package.INGAME, Languages.Lang.NONE);
					content.gameObject.SetActive(true);
				}
				else if (type >= (int)CategoryEntity.POT_GEMINI && type <= (int)CategoryEntity.POT_PISCES)
				{
					textContent = ResourceManager.getText("pot_zodiac_hint", Languages.Package.INGAME, Languages.Lang.NONE);
					content.gameObject.SetActive(true);
				}
				else
				{
					content.gameObject.SetActive(false);
				}

				// Height is the reset height plus the special row, if one was shown.
				float height_move_new = rtransform.sizeDelta.y;
				if (heigh_add_BonusGainYellowPearlSec > 0)
				{
					height_move_new += heigh_add_BonusGainYellowPearlSec;
				}
				rtransform.sizeDelta = new Vector2(rtransform.sizeDelta.x, height_move_new);
			}
		}
		else if (cat == (int)CategoryEntity.MULTI_HOUSE_OBJECT)
        {
			
			// Dog branch. The protect rate in basis points is divided by 100 to give a whole
			// percent, for example 2500 + 500 = 3000 gives 30. The pet house bonus is always
			// added, and the level bite rate is added only for an owned dog whose level skill was
			// found. The pet const and pet house const are used without null checks.
			textTitle += "\n\n<color=#00D111FF>";
			MsgPet msg_pet = UserData.instance.GetInfoPet((int)PetName.DOG, type);//so sanh pet o my pet
			MsgPetConst msg_pet_count = UserData.instance.GetConstPet((int)PetName.DOG, type);//set thuoc tinh pet
			MsgPetLevelSkill msg_pet_levelcount = null;
			if (msg_pet != null)
			{
				msg_pet_levelcount = UserData.instance.GetPetLevelSkill(msg_pet.Level, msg_pet.Type, msg_pet.Id);//set thuoc tinh khi len cap
			}
			int pethouse_id = UserData.instance.GetPetHouseID((int)PetName.DOG);
			MsgPetHouseConst msg_pethouse = UserData.instance.GetPetHouseConst(pethouse_id);
			if (msg_pet == null || msg_pet_levelcount == null)
			{
				// Uses the base protect rate and the pet house bonus only.
				int protectRateBasispoint = (msg_pet_count.ProtectRateBasispoint + msg_pethouse.BonusIncreaseProtectRateBasispoint) / 100;
				textTitle += ResourceManager.getTextWithParas("hintDogShop", Languages.Package.INGAME, new string[] { "" + protectRateBasispoint });
				textTitle += getTextSkillDog(msg_pet_count, null);
			}
			else
			{
				// Adds the level skill's bite rate to the base rate and the pet house bonus.
				int protectRateBasispoint = (msg_pet_count.ProtectRateBasispoint + msg_pet_levelcount.BiteRateBasispoint + msg_pethouse.BonusIncreaseProtectRateBasispoint) / 100;
				textTitle += ResourceManager.getTextWithParas("hintDogShop", Languages.Package.INGAME, new string[] { "" + protectRateBasispoint });
				textTitle += getTextSkillDog(msg_pet_count, msg_pet_levelcount);
			}
			textTitle += "</color>";
			textTitle += "\n\n<color=#FFCC00FF>" + ResourceManager.getItemDes(cat, type, (int)TextGroup.EXTRA) + "</color>";
			content.gameObject.SetActive(false);
		}
		else if (cat == (int)CategoryEntity.CAT)
		{
			
			// Cat branch. It reuses the dog text key and skill builder, and its rate adds no pet
			// house bonus.
			textTitle += "\n\n<color=#00D111FF>";
			MsgPet msg_pet = UserData.instance.GetInfoPet((int)PetName.CAT, type);
			MsgPetConst msg_pet_count = UserData.instance.GetConstPet((int)PetName.CAT, type);
			MsgPetLevelSkill msg_pet_levelcount = null;
			if (msg_pet != null)
			{
				msg_pet_levelcount = UserData.instance.GetPetLevelSkill(msg_pet.Level, msg_pet.Type, msg_pet.Id);
			}
			if (msg_pet == null || msg_pet_levelcount == null)
			{
				int protectRateBasispoint = (msg_pet_count.ProtectRateBasispoint) / 100;
				textTitle += ResourceManager.getTextWithParas("hintDogShop", Languages.Package.INGAME, new string[] { "" + protectRateBasispoint });
				textTitle += getTextSkillDog(msg_pet_count,	null);
			}
			else
			{
				int protectRateBasispoint = (msg_pet_count.ProtectRateBasispoint + msg_pet_levelcount.BiteRateBasispoint) / 100;
				textTitle += ResourceManager.getTextWithParas("hintDogShop", Languages.Package.INGAME, new string[] { "" + protectRateBasispoint });
				textTitle += getTextSkillDog(msg_pet_count, msg_pet_levelcount);
			}
			textTitle += "</color>";
			textTitle += "\n\n<color=#FFCC00FF>" + ResourceManager.getItemDes(cat, type, (int)TextGroup.EXTRA) + "</color>";
			content.gameObject.SetActive(false);
		}
		else if (cat == (int)CategoryEntity.PAYMENT_BOARD_BOOST)
        {
			// Boost branch. It finds the boost const by Id with a linear search; when none
			// matches, only the extra description goes into content.
			List<MsgGardenBoostConst> listGardenBoosts = UserData.instance.boostConstList.Items;
			MsgGardenBoostConst _constBoostData = null;
			foreach (MsgGardenBoostConst p in listGardenBoosts)//const tat ca garden buff
			{
				if (p.Id == type)
				{
					_constBoostData = p;
					break;
				}
			}

			if (_constBoostData != null)
			{
				// Basis points times 100 divided by 10000 gives a whole percent, for example 1500
				// gives 15.
				int bonusProductionTime = _constBoostData.BonusGrowTimeDecreaseBasispoint*100 / 10000;
				int bonusGainGold = _constBoostData.BonusIncreaseGoldBasispoint *100/ 10000;
				int bonusGainExp = _constBoostData.BonusIncreaseExpBasispoint *100 / 10000;
				int bonusGainProduct = _constBoostData.BonusIncreasePlantProduct;
				int expireSec = _constBoostData.ExpireSec; //so du phong
				// them items cho list garden buff
                #region items add
                int BonusIncreaseLadyBug = _constBoostData.BonusIncreaseLadyBug;

				// This value and BonusDailyGiftBasispoint divide by 10000 without the times 100,
				// so 20000 shows as 2.
				int BonusIncreaseDailyQuestBonusBasispoint = _constBoostData.BonusIncreaseDailyQuestBonusBasispoint / 10000;
				int BonusIncreaseDailyQuestLuckyGiftBasispoint = _constBoostData.BonusIncreaseDailyQuestLuckyGiftBasispoint *100 / 10000;
				int BonusFreeStrangerFind = _constBoostData.BonusFreeStrangerFind;
				int BonusFreeAcceptChest = _constBoostData.BonusFreeAcceptChest;
				int BonusDailyGiftBasispoint = _constBoostData.BonusDailyGiftBasispoint / 10000;
				int BonusUpgradePotBasispoint = _constBoostData.BonusUpgradePotBasispoint * 100/ 10000;
                int BonusFreeGiftBox = _constBoostData.BonusFreeGiftBox;
                #endregion
				// Counts the visible rows to size the panel.
				int space_height = 0;
				if (bonusProductionTime > 0)
				{
					clock.SetActive(true);
					txtClock.text = "-" + bonusProductionTime.ToString() + "%";
					space_height++;
				}
				if (bonusGainGold > 0)
				{
					goldplus.SetActive(true);
					txtGoldPlus.text = "+" + bonusGainGold.ToString() + "%";
					space_height++;
				}
				if (bonusGainExp > 0)
				{
					expplus.SetActive(true);
					txtExpPlus.text = "+" + bonusGainExp.ToString() + "%";
					space_height++;
				}
				if (bonusGainProduct > 0)
				{
					itemplus.SetActive(true);
					txtItemPlus.text = "+" + bonusGainProduct;
					space_height++;
				}

				string sreplace;
                #region items content show
                if (BonusIncreaseDailyQuestBonusBasispoint > 0)
				{
					goDailyQuest.SetActive(true);
					sreplace = ResourceManager.getText("decor_buff_1", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", BonusIncreaseDailyQuestBonusBasispoint.ToString());
					txtDailyQuest.text = sreplace;
					space_height++;
				}
				if (BonusIncreaseDailyQuestLuckyGiftBasispoint > 0)
				{
					goDailyQuestPot.SetActive(true);
					sreplace = ResourceManager.getText("decor_buff_2", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", BonusIncreaseDailyQuestLuckyGiftBasispoint.ToString());
					txtDailyQuestPot.text = sreplace;
					space_height++;
				}
				if (BonusFreeStrangerFind > 0)
				{
					goFreeVisit.SetActive(true);
					sreplace = ResourceManager.getText("decor_buff_3", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", BonusFreeStrangerFind.ToString());
					txtFreeVisit.text = sreplace;
					space_height++;
				}
				if (BonusFreeAcceptChest > 0)
				{
					goFreeChest.SetActive(true);
					sreplace = ResourceManager.getText("decor_buff_3", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", BonusFreeAcceptChest.ToString());
					txtFreeChest.text = sreplace;
					space_height++;
				}
				if (BonusDailyGiftBasispoint > 0)
				{
					goDailyGift.SetActive(true);
					sreplace = ResourceManager.getText("decor_buff_1", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", BonusDailyGiftBasispoint.ToString());
					txtDailyGift.text = sreplace;
					space_height++;
				}
				if (BonusUpgradePotBasispoint > 0)
				{
					goUpgradePot.SetActive(true);
					sreplace = ResourceManager.getText("decor_buff_4", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", BonusUpgradePotBasispoint.ToString());
					txtUpgradePot.text = sreplace;
					space_height++;
				}
				if (BonusFreeGiftBox > 0)
				{
					goFreeGiftBox.SetActive(true);
					sreplace = ResourceManager.getText("decor_buff_5", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", BonusFreeGiftBox.ToString());
					txtFreeGiftBox.text = sreplace;
					space_height++;
				}
                #endregion
				// size hop thoai hunt bee
				float height_move = (float)(space_height*100 + 250);
				if (BonusIncreaseLadyBug > 0)
				{
					specialplus.SetActive(true);
					// The ladybug row uses the INVISIBLE_GIRL sprite, with the amount taken from
					// BonusIncreaseLadyBug.
					ResourceManager.getSprite(new MsgItem() { Amount = BonusIncreaseLadyBug, Category = (int)EntityCategory.SPECIAL_ITEM, Type = (int)SpecialItem.INVISIBLE_GIRL }, ref specialItemImage);
					string time = Utils.ConvertSecondToString(_constBoostData.BonusIncreaseLadyBugRequirePlantGrowSec, TIME_FORMAT.HOURS);
					sreplace = ResourceManager.getText("hint_specialItem_drop", Languages.Package.INGAME, Languages.Lang.NONE).Replace("<num>", BonusIncreaseLadyBug.ToString()).Replace("<time>", time);
					txtSpecialPlus.text = sreplace;
					height_move += 180;
				}

				rtransform.sizeDelta = new Vector2(rtransform.sizeDelta.x, height_move);

				// Content begins with the expiry time, and the extra description is appended below
				// it.
				textContent = "<color=#FFFFFF>" + ResourceManager.getText("garden_boost_expire_time", Languages.Package.INGAME, Languages.Lang.NONE) + Utils.ConvertSecondToStringFull(expireSec) + " </color>\n";

			}
			textContent = textContent + "<color=#FFCC00FF>" + ResourceManager.getItemDes(cat, type, (int)TextGroup.EXTRA) + "</color>";
			content.gameObject.SetActive(true);
		}
		else if (cat == (int)CategoryEntity.PETHOUSE)
		{
			// Linear search over the pet house consts without a break, so the last entry with a
			// matching Id wins.
			MsgPetHouseConst msg = null;
			if (cat == (int)CategoryEntity.PETHOUSE)
			{
				foreach (MsgPetHouseConst p in UserData.instance.listConstPetHouse)
				{
					if (p.Id == type)
					{
						msg = p;
					}
				}
			}
			if (msg != null)
			{
				int space_height = 0;
				// House Id 1 shows only its information and extra texts in the title and hides
				// content.
				if (msg.Id == 1)
				{
					textTitle += "\n\n<color=#00D111FF>" + ResourceManager.getPetHouseText(cat, type, (int)TextGroup.INFORMATION) + "</color>";
					textTitle += "\n\n<color=#FFCC00FF>" + ResourceManager.getPetHouseText(cat, type, (int)TextGroup.EXTRA) + "</color>";
					content.gameObject.SetActive(false);
				}
				else
				{
					// Counts the positive bonuses, then pads the title with blank lines up to 4.
					// For example, 2 bonuses add 2 newlines, and 4 or more add none.
					if (msg.BonusIncreaseProtectRateBasispoint > 0)
					{
						space_height++;
					}
					if (msg.BonusPetExpCatFeedBasispoint > 0)
					{
						space_height++;
					}
					if (msg.BonusPetExpPenguinBasispoint > 0)
					{
						space_height++;
					}
					if (msg.BonusPetHeartInteraction > 0)
					{
						space_height++;
					}
					for (; space_height < 4; space_height++)
					{
						textTitle += "\n";
					}

					// Text ids 3 to 6 select the pet house line for each bonus. Rates in basis
					// points are divided by 100, while heart interaction is shown unchanged.
					int bonus = 0;
					if (msg.BonusIncreaseProtectRateBasispoint > 0)
					{
						bonus = msg.BonusIncreaseProtectRateBasispoint / 100;
						textTitle += "\n<color=#00D111FF>" + ResourceManager.getPetHouseText(cat, type, 3).Replace("<number>", bonus.ToString()) + "</color>";
					}
					if (msg.BonusPetHeartInteraction > 0)
					{
						bonus = msg.BonusPetHeartInteraction;
						textTitle += "\n<color=#00D111FF>" + ResourceManager.getPetHouseText(cat, type, 4).Replace("<number>", bonus.ToString()) + "</color>";
					}
					if (msg.BonusPetExpCatFeedBasispoint > 0)
					{
						bonus = msg.BonusPetExpCatFeedBasispoint / 100;
						textTitle += "\n<color=#00D111FF>" + ResourceManager.getPetHouseText(cat, type, 5).Replace("<number>", bonus.ToString()) + "</color>";
					}
					if (msg.BonusPetExpPenguinBasispoint > 0)
					{
						bonus = msg.BonusPetExpPenguinBasispoint / 100;
						textTitle += "\n<color=#00D111FF>" + ResourceManager.getPetHouseText(cat, type, 6).Replace("<number>", bonus.ToString()) + "</color>";
					}

					textContent = "\n\n<color=#FFCC00FF>" + ResourceManager.getPetHouseText(cat, type, (int)TextGroup.EXTRA) + "</color>";
					content.gameObject.SetActive(true);
				}
			}
		}
        else
        {
			// Default branch. The information text (green) and extra text (yellow) both go into
			// the title, and content is hidden.
			textTitle += "\n\n<color=#00D111FF>" + ResourceManager.getItemDes(cat, type, (int)TextGroup.INFORMATION) + "</color>";
			textTitle += "\n\n<color=#FFCC00FF>" +  ResourceManager.getItemDes(cat, type, (int)TextGroup.EXTRA)+ "</color>";
			content.gameObject.SetActive(false);
		}

		// The texts are assigned only after every branch has finished building them.
		Title.text = textTitle;
		content.text = textContent;

		// With content visible the limit label moves to y 180; otherwise it stays at 70.
		if (content.gameObject.activeSelf)
        {
			txtLimitBuy.rectTransform.anchoredPosition = new Vector2(0, 180);
		}

		// align must run after the height is final, because it reads sizeDelta to clamp the
		// position.
		isShow = true;
		align();

		// Registers the panel as an open popup; hide removes it again.
		Global.popupList.AddPopup((int)NOTIFY.HintBoardControl);
	}

	
	/// <summary>
	/// First moves the panel to the stored world point at its cached depth. It then shifts the
	/// resulting anchored position 100 units away from the pointer and clamps it against half the
	/// root canvas size.
	/// </summary>
	private void align()
	{
		transform.position = new Vector3(position.x, position.y, z);

		float x = rtransform.anchoredPosition.x;
		float y = rtransform.anchoredPosition.y;
		float width = rtransform.sizeDelta.x;
		float height = rtransform.sizeDelta.y;

		float bgWidth = rootCanvas.sizeDelta.x;
		float bgHeight = rootCanvas.sizeDelta.y;

		// In the right half the panel flips to the left of the pointer by its width plus 100,
		// otherwise it sits 100 to the right.
		if (x > bgWidth / 2)
		{
			x -= width + 100;
		}
		else
		{
			x += 100;
		}

		// For example, with a canvas height of 1080, a panel height of 600 and y 100, 700 > 540,
		// so y becomes 540 - 600 - 200 = -260.
		if (y + height > bgHeight / 2)
		{
			y = bgHeight / 2 - height - 200;
		}
		// Below the bottom edge the panel is lifted to 200 above it. This check runs after the top
		// clamp and can override it.
		if (y < -bgHeight / 2)
		{
			y = -bgHeight / 2 + 200;
		}

		rtransform.anchoredPosition = new Vector2(x, y);
	}

	/// <summary>
	/// hide content in popup.
	/// </summary>
	public void hide()
	{
		// Deactivates the panel and unregisters it from the popup list in one step.
		gameObject.SetActive(false);
		Global.popupList.RemovePopup((int)NOTIFY.HintBoardControl);
	}

	public void setEnable()
	{
	}

	/// <summary>
	/// Builds one line for each skill the pet has, in a fixed order from Skill_1 to Skill_12, each
	/// starting with a newline. A null const gives an empty string.
	/// </summary>
	public string getTextSkillDog(MsgPetConst _petCount, MsgPetLevelSkill _levelCount)
	{
		string textSkill = string.Empty;
		if (_petCount != null)
		{
			// With a level skill, each sniff skill shows when either the const or the level flag
			// is set. Detect steal, double time and change skin come only from the const.
			if (_levelCount != null)
			{
				if (_petCount.CanSniffFriendHasGold == true || _levelCount.SniffFriendHasDropGold == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_1", Languages.Package.INGAME, Languages.Lang.NONE);

				}
				if (_petCount.CanSniffFriendHasBug == true || _levelCount.SniffFriendHasBug == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_2", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanSniffFriendHasWorm == true || _levelCount.SniffFriendHasWorm == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_3", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanDetectFriendStealGold == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_4", Languages.Package.INGAME, Languages.Lang.NONE);

				}
				if (_petCount.CanDetectFriendStealBug == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_5", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanSniffStrangerFriendHasGold == true || _levelCount.SniffStrangerHasDropGold == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_6", Languages.Package.INGAME, Languages.Lang.NONE);

				}
				if (_petCount.CanSniffStrangerFriendHasBug == true || _levelCount.SniffStrangerHasBug == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_7", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanSniffStrangerFriendHasWorm == true || _levelCount.SniffStrangerHasWorm == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_8", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanDoubleTimeFull == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_9", Languages.Package.INGAME, Languages.Lang.NONE);

				}
				if (_petCount.CanChangeSkin == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_10", Languages.Package.INGAME, Languages.Lang.NONE);
				}
                if (_petCount.CanSniffFriendHasHungryPet == true || _levelCount.SniffFriendHasHungryPet == true)
                {
					textSkill += "\n" + ResourceManager.getText("Skill_11", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanSniffStrangerFriendHasHungryPet == true || _levelCount.SniffStrangerHasHungryPet == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_12", Languages.Package.INGAME, Languages.Lang.NONE);
				}


			}
			else
			{
				// Without a level skill, only the const flags decide which lines appear.
				if (_petCount.CanSniffFriendHasGold == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_1", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanSniffFriendHasBug == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_2", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanSniffFriendHasWorm == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_3", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanDetectFriendStealGold == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_4", Languages.Package.INGAME, Languages.Lang.NONE);

				}
				if (_petCount.CanDetectFriendStealBug == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_5", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanSniffStrangerFriendHasGold == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_6", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanSniffStrangerFriendHasBug == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_7", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanSniffStrangerFriendHasWorm == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_8", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanDoubleTimeFull == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_9", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanChangeSkin == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_10", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanSniffFriendHasHungryPet == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_11", Languages.Package.INGAME, Languages.Lang.NONE);
				}
				if (_petCount.CanSniffStrangerFriendHasHungryPet == true)
				{
					textSkill += "\n" + ResourceManager.getText("Skill_12", Languages.Package.INGAME, Languages.Lang.NONE);
				}
			}

		}
		return textSkill;
	}
}
