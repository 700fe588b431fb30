/*
 * Drives a storage popup with four tabs: silo products, general items, pots and decorations.
 * `show` fades and scales the popup in, then fills a scroll view with one inventory entry per
 * owned item type of the selected tab. It also writes the used/capacity text and loads
 * level-specific frame sprites. `hide`, `HideSilence` and the scheduled `deactive` undo this in
 * the reverse order. The tab type in `showStorageType` is shared state: the tab handlers and
 * `setTypeStorage` set it, and the list, text and sprite code all read it. The upgrade flow plays
 * a Spine animation with touch blocked, then refreshes capacity and sprites once the animation
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine;

public class StorageController : MonoBehaviour
{
	public GameObject btnOpenStock;
	public SkeletonAnimation animUpgrade;
	public SkeletonAnimation animUpgradeicon;

	public Text title;

	public Image imgTop;
	public Image imgBot;
	public Image imgSideLeft;
	public Image imgSideRight;
	public Image imgMid;

	public Image imgPlant;
	public Image imgOther;
	public Image imgPot;

	/// <summary>
	/// Sprite name prefixes; `refeshImgStorage` appends a 1-based storage level, so level 0 becomes
	/// e.g. "storage_bg_top_1".
	/// </summary>
	const string name_Top = "storage_bg_top_";
	const string name_Mid = "storage_bg_mid_";
	const string name_Side = "storage_bg_side_";

	const string name_Plant = "storage_icon_plant_";
	const string name_Pot = "storage_icon_pot_";
	const string name_other = "storage_icon_other_";
	const string name_btn = "storage_btn_";

	public GameObject prefab_itemIventory;
	public GameObject btnExpand;

	public Button btnPot;
	public Button btnOther;
	public Button btnProduct;
	public Button btnDecord;
	
	public ScrollViewController scrollViewControl;

	public TweenScale tweenscale;
	public TweenAlpha tweenalpha;
	public TweenAlpha tweenalphablackbg;
	public TweenAlpha tweenalphabgImage;

	public Text txtAmountOnCapacity;

	public UIUpgradeStorageController uiUpgrade;
	/// <summary>
	/// Tab identifiers kept in `showStorageType`, passed to `UserData.getCountStorage` and
	/// `uiUpgrade.show`.
	/// </summary>
	public const int SILO = 1;
	public const int GENERAL = 2;
	public const int POT = 3;
	public const int DECORD = 4;

	private int showStorageType = SILO;

	/// <summary>
	/// Cached from `tweenscale` in `Start`; `show` restores `tweenscale.delay` from here because
	/// both hide paths set that delay to 0.
	/// </summary>
	float durationPlayShow = 0.5f;
	float delayPlayShow = 0f;

	public GameObject content;
	public GameObject bgBlack;

	/// <summary>
	/// True from the open animation in `show` until `hide` or `HideSilence`; it stops a repeated
	/// `show` from replaying the open sequence and re-registering popup 4.
	/// </summary>
	bool isShow = false;

	void Awake()
	{		
	}
	
	void Start ()
	{
		// Registers this instance globally before anything else, so other code can reach it
		// through `Global.storageControl`.
		Global.storageControl = this;

		durationPlayShow = tweenscale.duration;
		delayPlayShow = tweenscale.delay;

		content.SetActive (true);
		bgBlack.SetActive (true);

		// Plays the tweens backwards from a visible state, so the popup starts in its closed pose;
		// `deactive` then runs once the duration plus delay have passed.
		tweenscale.PlayReverse ();
		tweenalpha.PlayReverse ();

		Invoke ("deactive", durationPlayShow + delayPlayShow);
		refeshImgStorage();

		animUpgrade.gameObject.SetActive(false);
	}
	
	void Update ()
	{
	}

	Transform parentOfBtnHud;
	/// <summary>
	/// Scheduled by `show` to run after the background fade, so the back camera and HUD disappear
	/// only once the popup covers them; both hide paths cancel it.
	/// </summary>
	private void HideBehind()
	{
		CameraManager.ShowBackLayerCamera(false);
		CameraManager.ShowHud(false);
	}

	public void show ()
	{
		if(!isShow)
		{
			isShow = true;

			// A pending `deactive` from an earlier close would switch the popup off right after it
			// reopens.
			if(IsInvoking("deactive"))
			{
				CancelInvoke("deactive");
			}

			// `ShowAPopup` runs only on the inactive-to-active change; it is balanced by
			// `HideAPopup` in `deactive`, which also checks `activeSelf`.
			if(this.gameObject.activeSelf == false)
			{
				InterfaceHandler.ShowAPopup();
			}
			
			this.gameObject.SetActive (true);
			tweenalphablackbg.gameObject.SetActive(true);
			tweenalphabgImage.gameObject.SetActive(true);

			// Restores the delay that `hide` and `HideSilence` zeroed, so opening keeps its
			// configured delay.
			tweenscale.delay = delayPlayShow;
			tweenscale.PlayForward ();
			tweenalpha.PlayForward ();
			tweenalphabgImage.PlayForward ();
			tweenalphablackbg.PlayForward ();
			
			Global.sound.play_popup_open ();
			UIManager.instance.setEnableGround(false);
			Invoke("HideBehind", tweenalphabgImage.duration);

			Global.popupList.AddPopup(4);
		}

		int allCapacity = 0;
		long used = 0;

		// The count and list below are rebuilt on every call, even when the popup is already open,
		// so a tab switch only refreshes the contents.
		used = UserData.instance.getCountStorage(showStorageType);

		btnOpenStock.SetActive (false);

		if (showStorageType == SILO) {

			initItemProduct ();

			allCapacity = UserData.instance.getCapacitySilo();

			title.text = ResourceManager.getText ("name_storage_silo",Languages.Package.INGAME,Languages.Lang.NONE);

		}else if (showStorageType == GENERAL) {

			initItemOther ();
			allCapacity = UserData.instance.getCapacityWareHouse();

			title.text = ResourceManager.getText ("name_storage_general",Languages.Package.INGAME,Languages.Lang.NONE);

		}else if (showStorageType == POT) {

			initItemPot ();
			allCapacity = UserData.instance.getCapacityBarn();
			title.text = ResourceManager.getText ("name_storage_pot",Languages.Package.INGAME,Languages.Lang.NONE);

		}else if (showStorageType == DECORD) {

			initItemDecord ();
			// Decorations have no capacity getter; the shown maximum is fixed at 1000.
			allCapacity = 1000;
			title.text = ResourceManager.getText ("name_storage_decord",Languages.Package.INGAME,Languages.Lang.NONE);

		}

		// bien`, doi~ khi chuyen tab thi doi so sau dau "/"
		txtAmountOnCapacity.text = string.Concat(Utils.convertNumberToStringWithCommas(used), "/", Utils.convertNumberToStringWithCommas(allCapacity));

		refeshImgStorage ();
	}

	/// <summary>
	/// Closes like `hide`, but plays no close sound and only acts while `isShow` is true.
	/// </summary>
	public void HideSilence()
	{
		if(isShow)
		{
			tweenscale.delay = 0;
			tweenalpha.delay = 0;
			tweenscale.PlayReverse ();
			tweenalpha.PlayReverse();
			tweenalphabgImage.PlayReverse ();
			tweenalphablackbg.PlayReverse ();
			CancelInvoke("HideBehind");
			CameraManager.ShowBackLayerCamera(true);
			CameraManager.ShowHud(true);
			
			Invoke ("deactive", durationPlayShow + delayPlayShow);
			isShow = false;
			UIManager.instance.setEnableGround(true);
		}
	}

	public void hide ()
	{
		// `hide` leaves without doing anything as long as the scale tween component is active and
		// enabled. Unlike `HideSilence`, it does not check `isShow`.
		if(tweenscale.isActiveAndEnabled)
		{
			return;
		}

		tweenscale.delay = 0;
		tweenalpha.delay = 0;
		tweenscale.PlayReverse ();
		tweenalpha.PlayReverse();
		tweenalphablackbg.PlayReverse ();
		tweenalphabgImage.PlayReverse ();
		CancelInvoke("HideBehind");
		CameraManager.ShowBackLayerCamera(true);
		CameraManager.ShowHud(true);

		Invoke ("deactive", durationPlayShow + delayPlayShow);

		Global.sound.play_popup_close ();
		isShow = false;
		UIManager.instance.setEnableGround(true);
	}

	/// <summary>
	/// Final step of closing, run by `Invoke` after the reverse tweens. It turns off the popup and
	/// both backgrounds and removes popup id 4, which `show` added.
	/// </summary>
	public void deactive ()
	{
		if(this.gameObject.activeSelf == true)
		{
			InterfaceHandler.HideAPopup();
		}

		this.gameObject.SetActive (false);
		tweenalphablackbg.gameObject.SetActive(false);
		tweenalphabgImage.gameObject.SetActive(false);
		Global.popupList.RemovePopup(4);
	}

	/// <summary>
	/// Re-enables all four tab buttons so that only the one just chosen is switched off afterwards.
	/// </summary>
	void resetAllBtn()
	{
		setActiveBtn (btnPot);
		setActiveBtn (btnOther);
		setActiveBtn (btnProduct);
		setActiveBtn (btnDecord);
	}


	/// <summary>
	/// Each tab handler turns its own button off (so the current tab cannot be pressed again), sets
	/// the tab type, then calls `show` to rebuild the list.
	/// </summary>
	public void onClick_Product(){
		resetAllBtn ();
		setDeActiveBtn (btnProduct);
		showStorageType = SILO;
		show();
	}

	public void onClick_Other(){
		resetAllBtn ();
		setDeActiveBtn (btnOther);
		showStorageType = GENERAL;
		show();
	}

	public void onClick_Pot(){
		resetAllBtn ();
		setDeActiveBtn (btnPot);
		showStorageType = POT;
		show();
	}

	public void onClick_Decord(){
		resetAllBtn ();
		setDeActiveBtn (btnDecord);
		showStorageType = DECORD;
		show();
	}
	

	/// <summary>
	/// Every tab button needs a child named "ImageDisable"; it is shown while the button is off.
	/// </summary>
	void setActiveBtn(Button btn){
		btn.enabled = true;
		btn.image.enabled = true;
		btn.transform.FindChild ("ImageDisable").gameObject.SetActive (false);
	}
	
	void setDeActiveBtn(Button btn){
		btn.enabled = false;
		btn.image.enabled = false;
		btn.transform.FindChild ("ImageDisable").gameObject.SetActive (true);
	}
	
	void OnClick ()
	{
		hide ();
	}
	
	/// <summary>
	/// `isPressed` is ignored, so both the press and the release call `hide`.
	/// </summary>
	void OnPress (bool isPressed)
	{
		hide ();
	}

	/// <summary>
	/// The silo tab lists two categories, 9 and then 20, in one scroll view. An entry is made only
	/// for item types with a count above 0, each one named after its item type. The scroll size is
	/// recalculated once at the end, after all children have been added.
	/// </summary>
	void initItemProduct ()
	{
		// Clears the previous tab's entries before new ones are added.
		scrollViewControl.reset (true);

		Dictionary<int, long> cateogry = UserData.instance.getCategogy (9, true);
		if(cateogry != null)
		{
			foreach(KeyValuePair<int, long> kvp in cateogry)
			{
				int itemType = kvp.Key;
				long count = kvp.Value;
				if(count > 0)
				{
					GameObject itemInventory = GameObject.Instantiate(prefab_itemIventory) as GameObject;
					itemInventory.name = itemType.ToString ();
					ItemInventoryContoller item = itemInventory.GetComponent<ItemInventoryContoller> ();
					item.init (9, itemType, count);
					item.refesh ();
					scrollViewControl.addChild (itemInventory, false);
				}
			}		
		}
		
		cateogry = UserData.instance.getCategogy (20, true);
		if(cateogry != null)
		{
			foreach(KeyValuePair<int, long> kvp in cateogry)
			{
				int itemType = kvp.Key;
				long count = kvp.Value;
				if(count > 0)
				{
					GameObject itemInventory = GameObject.Instantiate(prefab_itemIventory) as GameObject;
					itemInventory.name = itemType.ToString ();
					ItemInventoryContoller item = itemInventory.GetComponent<ItemInventoryContoller> ();
					item.init (20, itemType, count);
					item.refesh ();
					scrollViewControl.addChild (itemInventory, false);
				}
			}		
		}

		scrollViewControl.updateSizeOfScrollRectDependOnChildCount (false);
	}


	/// <summary>
	/// Walks the category ids in `UserData.tagItemCountInStorage_Other` in array order. Each one
	/// adds entries to the same list, so entries appear grouped by category.
	/// </summary>
	void initItemOther ()
	{
		scrollViewControl.reset (true);
		int[] list = UserData.tagItemCountInStorage_Other;
		for(int i = 0; i < list.Length; i++)
		{			
			Dictionary<int, long> cateogry = UserData.instance.getCategogy (list[i], true);
			if(cateogry != null)
			{
				foreach(KeyValuePair<int, long> kvp in cateogry)
				{
					int itemType = kvp.Key;
					long count = kvp.Value;
					
					// khong hien so chi, so luong
					if (list[i] == 17 && (itemType == 605 || itemType == 606 || itemType == 608  || itemType == 607)) {
						continue;
					}

					if(count > 0)
					{
						GameObject itemInventory = GameObject.Instantiate(prefab_itemIventory) as GameObject;
						itemInventory.name = itemType.ToString ();
						ItemInventoryContoller item = itemInventory.GetComponent<ItemInventoryContoller> ();
						item.init (list[i], itemType, count);
						item.refesh ();
						scrollViewControl.addChild (itemInventory, false);
					}
				}		
			}
		}


		scrollViewControl.updateSizeOfScrollRectDependOnChildCount (false);
	}

	/// <summary>
	/// Pot tab: lists category 5 in the same way as the product list.
	/// </summary>
	void initItemPot ()
	{
		scrollViewControl.reset (true);

		Dictionary<int, long> cateogry = UserData.instance.getCategogy (5, true);
		if(cateogry != null)
		{
			foreach(KeyValuePair<int, long> kvp in cateogry)
			{
				int itemType = kvp.Key;
				long count = kvp.Value;
				if(count > 0)
				{
					GameObject itemInventory = GameObject.Instantiate(prefab_itemIventory) as GameObject;
					itemInventory.name = itemType.ToString ();
					ItemInventoryContoller item = itemInventory.GetComponent<ItemInventoryContoller> ();
					item.init (5, itemType, count);
					item.refesh ();
					scrollViewControl.addChild (itemInventory, false);
				}
			}		
		}
		scrollViewControl.updateSizeOfScrollRectDependOnChildCount (false);
	}

	/// <summary>
	/// Decoration tab: lists category 10 in the same way as the product list.
	/// </summary>
	void initItemDecord ()
	{
		scrollViewControl.reset (true);
		
		Dictionary<int, long> cateogry = UserData.instance.getCategogy (10, true);
		if(cateogry != null)
		{
			foreach(KeyValuePair<int, long> kvp in cateogry)
			{
				int itemType = kvp.Key;
				long count = kvp.Value;
				if(count > 0)
				{
					GameObject itemInventory = GameObject.Instantiate(prefab_itemIventory) as GameObject;
					itemInventory.name = itemType.ToString ();
					ItemInventoryContoller item = itemInventory.GetComponent<ItemInventoryContoller> ();
					item.init (10, itemType, count);
					item.refesh ();
					scrollViewControl.addChild (itemInventory, false);
				}
			}		
		}
		scrollViewControl.updateSizeOfScrollRectDependOnChildCount (false);
	}

	public void showUIUpgradeStorage(){
		uiUpgrade.show (showStorageType);
	}

	/// <summary>
	/// Runs when an upgrade is confirmed. It blocks touch and plays "act_upgrade" once at half
	/// speed; `callback` is passed along, and it unblocks touch. Calling `preventUserTouchOn` here
	/// without `callback` running afterwards would leave input blocked.
	/// </summary>
	public void callBackFormUpgrade()
	{
		animUpgrade.gameObject.SetActive(true);
		animUpgrade.Reset();
		animUpgrade.timeScale = 0.5f;
		animUpgrade.state.SetAnimation(0, "act_upgrade", false, callback);
		this.preventUserTouchOn();
	}

	/// <summary>
	/// Closes the upgrade panel, then re-reads counts and level-based sprites so the new capacity
	/// and look appear, and finally gives touch back.
	/// </summary>
	public void callback()
	{
		hideUIUpgrade_____________();
		refeshCapacity();
		refeshImgStorage();
		animUpgrade.gameObject.SetActive(false);
		this.preventUserTouchOff();
	}

	/// <summary>
	/// Plays the icon animation once; `hideAnimUpgradeIcon` is passed along to hide it again.
	/// </summary>
	public void playAnimUpgradeIcon()
	{
		animUpgradeicon.gameObject.SetActive(true);
		animUpgradeicon.Reset();
		animUpgradeicon.state.SetAnimation(0, "animation", false, hideAnimUpgradeIcon);
	}

	private void hideAnimUpgradeIcon()
	{
		animUpgradeicon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the current tab's list and writes the amount text with `string.Format`, without the
	/// thousands commas `show` adds; e.g. 1234 used of 2000 gives "1234/2000".
	/// </summary>
	public void refeshCapacity(){

		long used = UserData.instance.getCountStorage (showStorageType);
		int allCapacity = 0;

		if (showStorageType == SILO) {
			initItemProduct ();
			allCapacity = UserData.instance.getCapacitySilo();

		}else if (showStorageType == GENERAL) {
			initItemOther ();
			allCapacity = UserData.instance.getCapacityWareHouse();
		}else if (showStorageType == POT) {
			initItemPot ();
			allCapacity = UserData.instance.getCapacityBarn();
		}

		txtAmountOnCapacity.text = string.Format ("{0}/{1}", used, allCapacity);
	}

	/// <summary>
	/// Loads frame and icon sprites from the storage atlas for the current tab's level; each level
	/// field is stored 0-based and has 1 added.
	/// </summary>
	public void refeshImgStorage(){
		Sprite imgtop = null;
		Sprite imgmid = null;
		Sprite imgsl = null;
		Sprite imgsr = null;

		Sprite imgplant = null;
		Sprite imgother = null;
		Sprite imgpot = null;

		Sprite imgbot = null;

		Sprite imgbtnproduct = null;
		Sprite imgbtnother = null;
		Sprite imgbtnpot = null;
		Sprite imgbtndecord = null;

		int level_storageSilo = (UserData.instance.capacityPlantLevel + 1);
		int level_storageHouse = (UserData.instance.capacityWareHouseLevel + 1);
		int level_storageBarn = (UserData.instance.capacityBarnLevel + 1);
		
		string url = string.Concat (ResourcePath.ATLAS_PATH, ResourcePath.TYPE_STORAGE_ATLAS);

		// The bottom sprite does not depend on level or tab, so it is loaded every time.
		imgbot = ResourceManager.getSpriteFromAssetBundle (url, "storage_bg_down");

		if (showStorageType == SILO) {
			
			imgtop = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Top, level_storageSilo));
			imgmid = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Mid, level_storageSilo));
			// Both side images use the same sprite name.
			imgsl = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Side, level_storageSilo));
			imgsr = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Side, level_storageSilo));
			
			imgplant = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Plant, level_storageSilo));
			
		}else if (showStorageType == GENERAL) {
			
			imgtop = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Top, level_storageHouse));
			imgmid = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Mid, level_storageHouse));
			imgsl = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Side, level_storageHouse));
			imgsr = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Side, level_storageHouse));
			
			imgother = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_other, level_storageHouse));
			
		}else if (showStorageType == POT) {
			
			imgtop = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Top, level_storageBarn));
			imgmid = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Mid, level_storageBarn));
			imgsl = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Side, level_storageBarn));
			imgsr = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Side, level_storageBarn));
			
			imgpot = ResourceManager.getSpriteFromAssetBundle (url, string.Concat (name_Pot, level_storageBarn));
			
		}

		// A sprite that was not loaded, or not found, leaves the image's current sprite unchanged.
		// So a tab without a branch above, such as decorations, keeps the frame of the previous
		// tab.
		if (imgbot != null) imgBot.sprite = imgbot;
		if (imgtop != null) imgTop.sprite = imgtop;
		if (imgmid != null) imgMid.sprite = imgmid;
		if (imgsl != null) imgSideLeft.sprite = imgsl;
		if (imgsr != null) imgSideRight.sprite = imgsr;
		if (imgplant != null) imgPlant.sprite = imgplant;
		if (imgother != null) imgOther.sprite = imgother;
		if (imgpot != null) imgPot.sprite = imgpot;
	}

	public void hideUIUpgrade_____________(){
		uiUpgrade.hide ();
	}

	public void playSoundEffectItemUp()
	{
		Global.sound.play_click_open();
	}

	public void playSoundEffectItemDissapear()
	{
		Global.sound.play_coin();
	}

	public void preventUserTouchOff()
	{
		Global.UImanager.preventUserTouchOff();
	}

	public void preventUserTouchOn()
	{
		Global.UImanager.preventUserTouchOn();
	}

	/// <summary>
	/// Only stores the tab type; the list, text, sprites and tab buttons change at the next `show`
	/// or refresh.
	/// </summary>
	public void setTypeStorage(int type){
		showStorageType = type;
	}
}
