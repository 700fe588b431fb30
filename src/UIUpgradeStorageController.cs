/*
 * Drives the storage upgrade popup for silo, warehouse or pot storage. show records the storage
 * type and plays the open tweens when the popup is not already shown. It fills the capacity texts
 * from the current level's upgrade constants, then rebuilds three item rows from the prefab and
 * copies each row's icon into listItemFlys. onClickUpgrade sends the upgrade request only when
 * every needed item is enough. upgradeCallBackFormShopBuy re-inits the existing rows and refreshes
 * the HUD. hide plays the tweens in reverse and deactivates the object after a delay, and a later
 * show cancels that pending deactivation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIUpgradeStorageController : MonoBehaviour {
	public GameObject container;

	public bool isPlayingAnimUpgrade = false;
	public Image[] listItemFlys;

	[HideInInspector] public bool isShow = false;

	public TweenScale tweenscale;
	public TweenAlpha tweenalpha;
	public TweenAlpha tweenalphablackbg;

	public GameObject pf_StorageUpgradeItem;
	
	private UIItemUpgradeStorage[] uiitems;
	
	public Text TextCapacity;
	public Text TextIncreaseCapacity;

	private int storageType;
	// Use this for initialization
	void Start () {
		Global.uiUpgradeStorage = this;
	}
	
	// Update is called once per frame
	void Update () {
		// Escape closes the popup only while the UI manager reports touch as locked.
		if(Global.UImanager.isLockTouch())
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				hide();
			}
		}
	}

	private void initItem(){
		
		// Old rows are destroyed first, so repeated shows do not pile up rows.
		cleanItem ();
		
		if (uiitems == null) {
			uiitems = new UIItemUpgradeStorage[3];
		}
		
		// Rows sit 500 units apart starting at x = -500, which gives x = -500, 0 and 500 at y =
		// 25.
		float startX = -500f;
		float startY = 25f;
		float width = 500f;
		
		for (int i=0; i<3; i++) 
		{
			GameObject itemgo = (GameObject)GameObject.Instantiate(pf_StorageUpgradeItem ,Vector3.zero, Quaternion.identity);
			// Passing false keeps the prefab's local layout instead of its world position when it
			// is parented into the container.
			itemgo.transform.SetParent(container.transform, false);
			itemgo.GetComponent<RectTransform>().anchoredPosition = new Vector2(startX + (width * i), startY);
			uiitems[i] = itemgo.GetComponent<UIItemUpgradeStorage> ();
		}
	}

	private void cleanItem()
	{
		if(uiitems != null)
		{
			foreach(UIItemUpgradeStorage uiitem in uiitems)
			{
				// Destroy takes effect at the end of the frame. The array is replaced right after,
				// so the old references are dropped.
				Destroy(uiitem.gameObject);
			}
		}
		
		uiitems = new UIItemUpgradeStorage[3];

	}

	public void show (int storageType_)
	{	
		storageType = storageType_;

		// Tweens and sound run only when the popup is not already shown; a repeated show only
		// refreshes the content.
		if(!isShow)
		{
			isShow = true;
			// Cancelling a pending deactive from a recent hide stops the reopened popup from being
			// switched off 0.25 seconds later.
			if(IsInvoking("deactive"))
			{
				CancelInvoke("deactive");
			}
			
			this.gameObject.SetActive (true);
			tweenalphablackbg.gameObject.SetActive(true);
			tweenscale.PlayForward ();
			tweenalpha.PlayForward ();
			tweenalphablackbg.PlayForward ();
			
			Global.sound.play_popup_open ();
		}

		long used = 0;
		int allCapacity = 0;
		Farm.MsgStorageConst storageConst = null;
		int capacity = 0;

		// Each branch indexes its upgrade constants by that storage's current level. The
		// constants' Capacity goes into the increase text, while used and allCapacity fill the
		// capacity text.
		if (storageType == StorageController.SILO) {
			used = UserData.instance.getCountStorage(StorageController.SILO);
			allCapacity = UserData.instance.getCapacitySilo();
			storageConst = UserData.instance.constStorageSiloUpgrade[UserData.instance.capacityPlantLevel];
			capacity = storageConst.Capacity;

		}else if (storageType == StorageController.GENERAL) {
			used = UserData.instance.getCountStorage(StorageController.GENERAL);
			allCapacity = UserData.instance.getCapacityWareHouse();
			storageConst = UserData.instance.constStorageWareHouseUpgrade[UserData.instance.capacityWareHouseLevel];
			capacity = storageConst.Capacity;
		}else if (storageType == StorageController.POT) {
			used = UserData.instance.getCountStorage(StorageController.POT);
			allCapacity = UserData.instance.getCapacityBarn();
			storageConst = UserData.instance.constStorageBarnUpgrade[UserData.instance.capacityBarnLevel];
			capacity = storageConst.Capacity;
		}

		TextCapacity.text = ResourceManager.getTextWithParas("upgrade_capacity",Languages.Package.INGAME, used.ToString(), allCapacity.ToString());
		TextIncreaseCapacity.text = ResourceManager.getTextWithPara("inscrease_storage",capacity.ToString(), Languages.Package.INGAME);

		int i = 0;
		initItem ();
		// Each needed item fills the next row, in NeedItems order. The matching fly-out image then
		// takes the icon that the row's init just set.
		foreach (Farm.MsgItem info in storageConst.NeedItems) {
			uiitems[i].init(info);
			listItemFlys[i].sprite = uiitems[i].imgIconItem.sprite;
			listItemFlys[i].SetNativeSize();
			i++;
		}
	}

	public void hide ()
	{
		tweenscale.PlayReverse ();
		tweenalpha.PlayReverse ();
		tweenalphablackbg.PlayReverse ();
		// The 0.25 second delay lets the reverse tweens play before deactivation. isShow is
		// cleared at once, so a show within that window plays the open tweens again.
		Invoke ("deactive", 0.25f);
		Global.sound.play_popup_close ();
		isShow = false;
	}
	
	public void deactive ()
	{
		this.gameObject.SetActive (false);
		tweenalphablackbg.gameObject.SetActive(false);
	}

	public void onClickUpgrade ()
	{
		Utils.debug("onClickUpgrade");

		// Silo is the default when storageType matches none of the three branches.
		Farm.StorageType type = Farm.StorageType.STORAGE_SILO;
		Farm.MsgStorageConst storageConst = null;

		if(storageType == StorageController.SILO) {
			storageConst = UserData.instance.constStorageSiloUpgrade[UserData.instance.capacityPlantLevel];
			type = Farm.StorageType.STORAGE_SILO;
		}
		else if(storageType == StorageController.GENERAL) {
			storageConst = UserData.instance.constStorageWareHouseUpgrade[UserData.instance.capacityWareHouseLevel];
			type = Farm.StorageType.STORAGE_WAREHOUSE;
		}
		else if(storageType == StorageController.POT) {
			storageConst = UserData.instance.constStorageBarnUpgrade[UserData.instance.capacityBarnLevel];
			type = Farm.StorageType.STORAGE_BARN;
		}

		bool isEnoughAllAmount = true;
		foreach (Farm.MsgItem info in storageConst.NeedItems) {
			// Checking stops at the first item that falls short. Each check passes true as the
			// last argument.
			if(!UserData.instance.isEnoughtAmount(info.Category, info.Type, (int)info.Amount, true))
			{
				isEnoughAllAmount = false;
				break;
			}
		}

		// The request goes out only when all needed items are enough. The open or close sound
		// signals which way it went.
		if(isEnoughAllAmount){
			UserData.instance.send_UpgrageStorage (type);
			Global.sound.play_popup_open ();
		}else{
			Global.sound.play_popup_close ();
		}
	}
		
	public void upgradeCallBack()
	{
		long used = 0;
		int allCapacity = 0;
		Farm.MsgStorageConst storageConst = null;
		int capacity = 0;
		
		if (storageType == StorageController.SILO) {
			used = UserData.instance.getCountStorage(StorageController.SILO);
			allCapacity = UserData.instance.getCapacitySilo();
			storageConst = UserData.instance.constStorageSiloUpgrade[UserData.instance.capacityPlantLevel];
			capacity = storageConst.Capacity;
			
		}else if (storageType == StorageController.GENERAL) {
			used = UserData.instance.getCountStorage(StorageController.GENERAL);
			allCapacity = UserData.instance.getCapacityWareHouse();
			storageConst = UserData.instance.constStorageWareHouseUpgrade[UserData.instance.capacityWareHouseLevel];
			capacity = storageConst.Capacity;
		}
	}

	/// <summary>
	/// Re-inits the existing rows from the current level's constants without rebuilding them. It
	/// then replays the fade tween and refreshes the HUD.
	/// </summary>
	public void upgradeCallBackFormShopBuy(){
		long used = 0;
		int allCapacity = 0;
		Farm.MsgStorageConst storageConst = null;
		int capacity = 0;
		
		if (storageType == StorageController.SILO) {
			used = UserData.instance.getCountStorage(StorageController.SILO);
			allCapacity = UserData.instance.getCapacitySilo();
			storageConst = UserData.instance.constStorageSiloUpgrade[UserData.instance.capacityPlantLevel];
			capacity = storageConst.Capacity;
			
		}else if (storageType == StorageController.GENERAL) {
			used = UserData.instance.getCountStorage(StorageController.GENERAL);
			allCapacity = UserData.instance.getCapacityWareHouse();
			storageConst = UserData.instance.constStorageWareHouseUpgrade[UserData.instance.capacityWareHouseLevel];
			capacity = storageConst.Capacity;
		}else if (storageType == StorageController.POT) {
			used = UserData.instance.getCountStorage(StorageController.POT);
			allCapacity = UserData.instance.getCapacityBarn();
			storageConst = UserData.instance.constStorageBarnUpgrade[UserData.instance.capacityBarnLevel];
			capacity = storageConst.Capacity;
		}
		
		int i = 0;
		foreach (Farm.MsgItem info in storageConst.NeedItems) {
			uiitems[i++].init(info);
			
		}
		
		tweenalpha.PlayForward ();
		
		UserData.instance.refreshHUD();

	}

}
