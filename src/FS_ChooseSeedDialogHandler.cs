/*
 * Runs the dialog where the player picks two seeds to fuse in one mix slot. Show fills a scroll
 * view with the seeds the player holds in enough quantity and clears any earlier choice. Seed
 * items call AddItemToList and RemoveItem, and each change goes through UpdateMachine, which
 * refreshes the machine preview, the possible result seeds and the gold price. OnClickBtnMix sends
 * the start request, and its callback closes the dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Farm;
using static Languages;

public class FS_ChooseSeedDialogHandler : MonoBehaviour {

	/// <summary>
	/// 配合成种子需要物品个数
	/// </summary>
	[HideInInspector]
	public const int NUM_ITEM_REQUIRE = 2;

	public GameObject container;

	[Header("Scroll View")]
	public ScrollViewController scrollView;

    public FS_ChooseSeedBotHandler botHandler;
    public FS_MachineHandler machine;

	public GameObject pf_Item;

	public Text txtMixPrice;

	public Button btnPrice;
	public Button btnReset;

	/// <summary>
	/// Set by Show, then used for the mix request and, in UpdatePrice, to look up the slot's level.
	/// </summary>
	int crSlotID = 0; // slot dang luu seed lai

	/// <summary>
	/// The selection in pick order: index 0 is the oldest pick and is dropped first by
	/// UpdateMachine. Indexes 0 and 1 give the first and second seed everywhere.
	/// </summary>
	private List<FS_SeedItemScript> listItemSeed = new List<FS_SeedItemScript>();

	/// <summary>
	/// Written only when exactly two seeds are chosen. OnClickBtnMix also requires two seeds, so
	/// the value it reads matches the current pair.
	/// </summary>
	private long goldRequire = 0;

    /// <summary>
    /// Blocks a second mix request until the callback or a reset clears it.
    /// </summary>
    private bool isWaitingResponse = false;

	/// <summary>
	/// Static, so other code can test visibility without a reference. Only Show and Hide change it.
	/// </summary>
	public static bool s_IsShowing = false;




    // Use this for initialization
    void Start () {
		
	}

	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The slot ID is stored before the list is built, and the reset runs after the coroutine
	/// starts. The coroutine first runs synchronously up to its first yield, then adds one item per
	/// frame.
	/// </summary>
	public void Show(int slotID) {
        Global.popupList.AddPopup(62);
        Global.sound.play_PanelOpen();
		crSlotID = slotID;
		s_IsShowing = true;
        machine.LoadSkeAnim();
		container.SetActive(true);
		StartCoroutine(AddItemToScrollView());
        OnClickButtonReset();
        UpdateMachine();
	}

    /// <summary>
    /// Undoes Show in reverse: it hides the container, clears the flag and removes popup entry 62.
    /// It also asks the mid handler to refresh its arrow and bot.
    /// </summary>
    public void Hide() {
        container.SetActive(false);
        s_IsShowing = false;
        SFusionSeedManager.Instance.midHandler.CheckShowArrowAndBot();
        Global.popupList.RemovePopup(62);
        Global.sound.play_popup_close();
    }

	public void OnClickBtnClose() {
        Global.sound.play_click_open();
		Hide();
	}

	/// <summary>
	/// Walks the outer keys of the mix table and builds an item for each. A seed is skipped when
	/// the held amount is below MixCostPlantProductAmount; with a requirement of 5, holding 3 skips
	/// it. Each item is told that requirement.
	/// </summary>
	public IEnumerator AddItemToScrollView() {
		Dictionary<int, Dictionary<int, MsgMixPlantDetailConst>> theConst = SFusionSeedManager.s_DictMixPlantConst;

		// Clears the items left from an earlier Show before adding new ones.
		scrollView.reset();

		int numberRequire = SFusionSeedManager.s_ListMixGeneralConst.MixCostPlantProductAmount;

		foreach (int key in theConst.Keys) {
			MsgItem msgInfo = new MsgItem();
			msgInfo.Category = 20;
			msgInfo.Type = key;
			msgInfo.Amount = UserData.instance.getItemCount(msgInfo);
			if (msgInfo.Amount < numberRequire) {
				continue; // moi seed co the co k du de mix
			}

			GameObject item = Instantiate(pf_Item, Vector3.zero, Quaternion.identity) as GameObject;
			item.SetActive(true);
			FS_SeedItemScript spSeedItem = item.GetComponent<FS_SeedItemScript>();
			spSeedItem.Init(msgInfo, numberRequire, this);
			scrollView.addChild(item);

			scrollView.updateSizeOfScrollRectDependOnChildCount();

			yield return new WaitForEndOfFrame();

		}
		// Runs only after every key has been checked, so an empty list means nothing qualified.
		CheckShowDialogNotEnoughItem();
	}

	public void OnClickBtnMix() {

		// A click while waiting, with fewer than two seeds, or without enough gold sends nothing.
		// The click sound still plays.
		if (!isWaitingResponse
			&& listItemSeed.Count == FS_ChooseSeedDialogHandler.NUM_ITEM_REQUIRE // so item yeu cau de mix
			&& UserData.instance.isEnoughGold(goldRequire)) {

			int seedID1 = listItemSeed[0].GetMsgItem().Type;
			int seedID2 = listItemSeed[1].GetMsgItem().Type;
			SFusionSeedManager.Instance.SendRequestStartMixPlant(crSlotID, seedID1, seedID2, OnStartMixResultCallback);
            isWaitingResponse = true;
		}

        Global.sound.play_click_open2();
	}

	private void OnStartMixResultCallback(bool result) {
		Hide(); // no se bi dong neu that bai
        // The flag is cleared whether or not the mix started.
        isWaitingResponse = false;
    }

	/// <summary>
	/// Unchecks every selected item before clearing the list, so no item stays marked. It also
	/// clears the pending flag, which lets a new request go out before an earlier callback returns.
	/// </summary>
	public void OnClickButtonReset() {
        isWaitingResponse = false;
		machine.Reset();
		btnPrice.gameObject.SetActive(false);
		btnReset.gameObject.SetActive(false);
		foreach (FS_SeedItemScript item in listItemSeed) {
			item.Uncheck();
		}
		listItemSeed.Clear();
		UpdateResult();
        Global.sound.play_click_open();
    }

	public void AddItemToList(FS_SeedItemScript info) {
		listItemSeed.Add(info);
		UpdateMachine();
	}

	public void RemoveItem(FS_SeedItemScript info) {
		if (listItemSeed.Contains(info)) {
			listItemSeed.Remove(info);
			UpdateMachine();
		}
	}

	/// <summary>
	/// Trims the list to two by dropping the oldest picks. With picks A, B, then C, A is unchecked
	/// and the machine shows B and C. With one seed, the second plant is set to 0.
	/// </summary>
	public void UpdateMachine() {
		while (listItemSeed.Count > FS_ChooseSeedDialogHandler.NUM_ITEM_REQUIRE) {
			if (listItemSeed[0] != null) {
				listItemSeed[0].Uncheck();
			}
			listItemSeed.RemoveAt(0);
		}

		if (listItemSeed.Count == FS_ChooseSeedDialogHandler.NUM_ITEM_REQUIRE) {
			machine.SetPlantOne(listItemSeed[0].GetMsgItem().Type);
			machine.SetPlantTwo(listItemSeed[1].GetMsgItem().Type);
		}else if (listItemSeed.Count == 1) {
			machine.SetPlantOne(listItemSeed[0].GetMsgItem().Type);
			machine.SetPlantTwo(0);
		}else if (listItemSeed.Count == 0) {
			machine.Reset();
		}

		UpdateResult();
		UpdatePrice();
	}

    /// <summary>
    /// The price is fromCoef × price1 + toCoef × price2 + base + levelCoef × player level, rounded,
    /// then multiplied by the slot level bonus. With coefficients 1 and 0.5, prices 100 and 200,
    /// base 50, level coefficient 2 and level 10, that is 100 + 100 + 50 + 20 = 270; a bonus of 2
    /// makes it 540.
    /// </summary>
    private void UpdatePrice() {

        if (listItemSeed.Count == FS_ChooseSeedDialogHandler.NUM_ITEM_REQUIRE) {

            int seed1 = listItemSeed[0].GetMsgItem().Type;
            int seed2 = listItemSeed[1].GetMsgItem().Type;
            Dictionary<int, long> formulaMixPrice = SFusionSeedManager.s_DictFormulaMixPrice;
            long priceSeed1 = 0;
            long priceSeed2 = 0;
            // If either seed has no formula price, both prices stay 0.
            if (formulaMixPrice.ContainsKey(seed1) && formulaMixPrice.ContainsKey(seed2)) {
                priceSeed1 = formulaMixPrice[seed1];
                priceSeed2 = formulaMixPrice[seed2];
            }
            float MixPlantCostGoldPerResultSeedSeedFromCoefficient = SFusionSeedManager.s_ListMixGeneralConst.MixPlantCostGoldPerResultSeedSeedFromCoefficient;
            float MixPlantCostGoldPerResultSeedSeedToCoefficient = SFusionSeedManager.s_ListMixGeneralConst.MixPlantCostGoldPerResultSeedSeedToCoefficient;
            float MixPlantCostGoldPerResultSeedLevelCoefficeint = SFusionSeedManager.s_ListMixGeneralConst.MixPlantCostGoldPerResultSeedLevelCoefficeint;
            float MixPlantCostGoldPerResultSeedBase = SFusionSeedManager.s_ListMixGeneralConst.MixPlantCostGoldPerResultSeedBase;
            // The pair table may hold a pair in either order, so it tries seed1 then seed2, and
            // otherwise the reverse.
            MsgMixPlantDetailConst mixSeedConstInfo = (SFusionSeedManager.s_DictMixPlantConst.ContainsKey(seed1) && SFusionSeedManager.s_DictMixPlantConst[seed1].ContainsKey(seed2))
                ? SFusionSeedManager.s_DictMixPlantConst[seed1][seed2]
                : SFusionSeedManager.s_DictMixPlantConst[seed2][seed1];
            MsgMixPlantSlotInfo info = SFusionSeedManager.Instance.midHandler.GetSlotInfoByID(crSlotID);
            MsgMixPlantSlotLevelConst slotMixSeedConstInfo = SFusionSeedManager.GetConstSlotLevel(info.Level);
            float finalGold = MixPlantCostGoldPerResultSeedSeedFromCoefficient * priceSeed1 + MixPlantCostGoldPerResultSeedSeedToCoefficient * priceSeed2 + MixPlantCostGoldPerResultSeedBase + MixPlantCostGoldPerResultSeedLevelCoefficeint * UserData.instance.level;
            goldRequire = Mathf.RoundToInt(finalGold) * slotMixSeedConstInfo.BonusIncreaseMixSeed;

            txtMixPrice.text = Utils.convertNumberToStringWithCommas(goldRequire);
            btnPrice.gameObject.SetActive(true);
            btnReset.gameObject.SetActive(true);

        } else {
            btnPrice.gameObject.SetActive(false);
            btnReset.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// With fewer than two seeds, the bot handler receives null. Otherwise it receives the result
	/// list of the pair, found in either order.
	/// </summary>
	private void UpdateResult() {

		List<int> result = null;
		if (listItemSeed.Count >= FS_ChooseSeedDialogHandler.NUM_ITEM_REQUIRE) {
			int seed1 = listItemSeed[0].GetMsgItem().Type;
			int seed2 = listItemSeed[1].GetMsgItem().Type;
			
			if (!SFusionSeedManager.s_DictMixPlantConst.ContainsKey(seed1)) {
				result = SFusionSeedManager.s_DictMixPlantConst[seed2][seed1].MixResultSeeds;
			} else if (!SFusionSeedManager.s_DictMixPlantConst[seed1].ContainsKey(seed2)) {
				result = SFusionSeedManager.s_DictMixPlantConst[seed2][seed1].MixResultSeeds;
			} else {
				result = SFusionSeedManager.s_DictMixPlantConst[seed1][seed2].MixResultSeeds;
			}
			
		}

		botHandler.ShowResult(true, result);
	}

	/// <summary>
	/// Reached after the scroll view is filled. If no seed qualified, it shows a localized OK
	/// dialog and closes this one.
	/// </summary>
	public void CheckShowDialogNotEnoughItem() {
		if (scrollView.getAllChild().Count <= 0) {
			string title = ResourceManager.getText("nursery_seed_not_enough_item_dialog_title", Package.INGAME, Lang.NONE);
			string mes = ResourceManager.getText("nursery_seed_not_enough_item_dialog_content", Package.INGAME, Lang.NONE);
			string ok = ResourceManager.getText("nursery_seed_not_enough_item_dialog_ok", Package.INGAME, Lang.NONE);
			InteractiveDialogHandler.instance.InstanceShowOkDialog(title, mes, ok, null, null);

            Global.sound.play_popup_open();
			Hide();
		}
	}

    /// <summary>
    /// Reads the container's active state, not s_IsShowing.
    /// </summary>
    public bool IsShow() {
        return container.activeInHierarchy;
    }


}
