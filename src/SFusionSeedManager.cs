/*
 * Coordinates the seed-fusion screen and its server round trips for mix-plant slots: unlocking,
 * upgrading, starting a mix, skipping its time and collecting the result. For most of these
 * actions, a Send method stores the caller's callback in a per-action field and passes a request
 * to UserData. The matching HandleResponse method applies currency and item changes, refreshes the
 * HUD and slot view, then invokes and clears that callback. Static tables hold the fusion
 * constants, and Awake publishes the instance that Instance returns.
 */
using UnityEngine;
using System.Collections.Generic;
using Farm;

public class SFusionSeedManager : MonoBehaviour
{
	public FS_ContainerScript containerScript;
	public FS_ChooseSeedDialogHandler chooseSeedDialogHandler;
	public FS_PanelUpgradeHandler panelUpgradeHandler;

	public FS_MidHandler midHandler;

	public FS_FusionSeedBotHander botHandler;

	static SFusionSeedManager instance;

	/// <summary>
	/// Shared static fusion tables; the upgrade panel and GetConstSlotLevel read
	/// s_ListSlotLevelConst, which must be filled before either runs.
	/// </summary>
	public static Dictionary<int, Dictionary<int, MsgMixPlantDetailConst>> s_DictMixPlantConst;
	public static Dictionary<int, long> s_DictFormulaMixPrice;
    public static MsgMixPlantGeneralConst s_ListMixGeneralConst;
	public static List<MsgMixPlantSlotLevelConst> s_ListSlotLevelConst;
	public static List<MsgMixPlantSlotConst> s_ListSlotConst;
	public static List<int> s_ListUnlockSeeds;

	/// <summary>
	/// One pending callback per action: a second send before the reply replaces the first caller's
	/// callback, and each handler calls it at most once before clearing it.
	/// </summary>
	private CallbackUnlockSlot unlockCB ;
	private CallbackUpgradeSlot upgradeCB ;
	private CallbackBooleanParam startMixCB ;
	private CallbackBooleanParam skipTimeCB ;
	private CallbackBooleanParam collectCB ;

	public static SFusionSeedManager Instance
	{
		get { return instance; }
	}

	void Awake ()
	{
		instance=this;
	}
//------------------ REQUEST / RESPONSE --------------------------

	//UNLOCK SLOT
	public delegate void CallbackUnlockSlot(bool result, MsgMixPlantSlotInfo newInfo);
	public void SendRequestUnlockMixPlantSlot(int slotID, MoneyType type, CallbackUnlockSlot cb)
	{
		unlockCB=cb;
		RequestMixPlantSlotUnlock requestUnlockSlot = new RequestMixPlantSlotUnlock();
		requestUnlockSlot.SlotId=slotID;
		requestUnlockSlot.MoneyType=type;
		UserData.instance.SendRequestUnlockMixPlantSlot(requestUnlockSlot);
	}
	
	public void HandleResponseUnlockMixPlantSlot(ResponseMixPlantSlotUnlock response = null)
	{
		// On success the spent gold or diamonds are taken off, the negative amount is shown at the
		// slot, and the slot view updates before the callback; on failure the callback gets false
		// and an error dialog appears.
		if (response.Result == ResponseCode.SUCCESS)
		{
			if (response.MoneyType==MoneyType.USE_DIAMOND)
			{
				UserData.instance.UpdateDiamond(-response.SpendMoney, true);
			}
			else if (response.MoneyType==MoneyType.USE_GOLD){
				UserData.instance.UpdateGold(-response.SpendMoney, true);
			}
			// The slot position comes from the reply's SlotId.
			Global.SpamItem.SpamResource(response.MoneyType, (int)(-response.SpendMoney),midHandler.GetSlotInfo(response.SlotId).gameObject.transform.position);
			UserData.instance.refreshHUD();
			midHandler.UpdateSlotInfo(response.MixPlantSlot);
			if (unlockCB!=null)
			{
				unlockCB(true,response.MixPlantSlot);
				unlockCB=null;
			}
		}
		else
		{
			if (unlockCB!=null)
			{
				unlockCB(false,response.MixPlantSlot);
				unlockCB=null;
			}
			ShowErrorDialog();
		}

	}
	
	//UPGRADE SLOT

	public delegate void CallbackUpgradeSlot(bool result, MsgMixPlantSlotInfo newInfo);
	public void SendRequestUpgradeMixPlantSlot(int slotID, MoneyType type,int cloverNum, CallbackUpgradeSlot cb)
	{
		upgradeCB=cb;
		RequestUpgradeMixPlantSlot requestUpgradeMixPlantSlot = new RequestUpgradeMixPlantSlot();
		requestUpgradeMixPlantSlot.SlotId=slotID;
		requestUpgradeMixPlantSlot.UpgradeType=type;
		requestUpgradeMixPlantSlot.UseClover=cloverNum;
		UserData.instance.SendRequestUpgradeMixPlantSlot(requestUpgradeMixPlantSlot);
	}
	
	public void HandleResponseUpgradeMixPlantSlot(ResponseUpgradeMixPlantSlot response)
	{
		if (response.Result == ResponseCode.SUCCESS)
		{
			foreach(MsgItem item in response.SpendItems)
			{
				UserData.instance.updateItemAmount(item,false);
			}
			foreach(MsgItem item in response.RefundItems)
			{
				UserData.instance.updateItemAmount(item,true);
			}
			// Clovers are deducted as seed treasure boxes, using the UseClover count the server
			// reports.
			UserData.instance.updateItemAmount((int)ItemCategory.TREASURE_BOX, (int)TreasureBoxCategory.TREASURE_BOX_SEED, response.UseClover,false);
			UserData.instance.refreshHUD();
			if (upgradeCB!=null)
			{
				// Only success and fail results reach the callback; any other result clears it
				// without a call.
				if (response.UpgradeResult==UpgradeResult.UPGRADE_RESULT_SUCCESS)
				{
					upgradeCB(true,response.MixPlantSlot);
				}
				if (response.UpgradeResult==UpgradeResult.UPGRADE_RESULT_FAIL)
				{
					upgradeCB(false,response.MixPlantSlot);
				}
				upgradeCB=null;
			}
			// The slot view updates after the callback has run.
			midHandler.UpdateSlotInfo(response.MixPlantSlot);
		}
		else
		{
			// A failed request calls back false but, unlike the other handlers, shows no error
			// dialog.
			if (upgradeCB!=null){upgradeCB(false,response.MixPlantSlot);upgradeCB=null;}
		}
		
		
	}
	
	//START MIX PLANT

	public void SendRequestStartMixPlant(int slotID, int from, int to,CallbackBooleanParam cb)
	{
		startMixCB=cb;
		RequestMixPlantStart requestMixPlantStart = new RequestMixPlantStart();
		requestMixPlantStart.MixFromSeedId=from;
		requestMixPlantStart.MixToSeedId=to;
		requestMixPlantStart.SlotId=slotID;
		UserData.instance.SendRequestStartMixPlant(requestMixPlantStart);
	}
	
	public void HandleResponseStartMixPlant(ResponseMixPlantStart response)
	{
		if (response.Result == ResponseCode.SUCCESS)
		{
			midHandler.UpdateSlotInfo(response.MixPlantSlot);

			foreach(MsgItem item in response.SpendItem)
			{
				UserData.instance.updateItemAmount(item,false);
				// Every spent item is deducted, but only gold is shown as a negative amount at the
				// slot.
				if (item.Category==(int)ItemCategory.GOLD)
				Global.SpamItem.SpamResource(MoneyType.USE_GOLD,(int)(-item.Amount),midHandler.GetSlotInfo(response.SlotId).gameObject.transform.position);
			}
			UserData.instance.refreshHUD();
			if (startMixCB!=null) {startMixCB(true);startMixCB=null;}
		}
		else
		{
			ShowErrorDialog();
			if (startMixCB!=null) {startMixCB(false);startMixCB=null;}
		}
	}
	
	//SKIP TIME MIX PLANT

	public void SendRequestSkipTime(int slotID, CallbackBooleanParam cb)
	{
		skipTimeCB=cb;
		RequestMixPlantSkipTime requestMixPlantSkipTime = new RequestMixPlantSkipTime();
		// Skipping time is always requested with diamonds; the handler still deducts gold if the
		// reply names gold.
		requestMixPlantSkipTime.MoneyType=MoneyType.USE_DIAMOND;
		requestMixPlantSkipTime.SlotId=slotID;
		UserData.instance.SendRequestSkipTimeMixPlant(requestMixPlantSkipTime);
	}
	
	public void HandleResponseSkipTime(ResponseMixPlantSkipTime response)
	{
		if (response.Result == ResponseCode.SUCCESS)
		{
			if (response.MoneyType==MoneyType.USE_DIAMOND)
			{
				UserData.instance.UpdateDiamond(-response.SpendMoney, true);
			}
			else if (response.MoneyType==MoneyType.USE_GOLD){
				UserData.instance.UpdateGold(-response.SpendMoney, true);
			}
			Global.SpamItem.SpamResource(response.MoneyType, (int)(-response.SpendMoney),midHandler.GetSlotInfo(response.SlotId).gameObject.transform.position);
			UserData.instance.refreshHUD();
			midHandler.UpdateSlotInfo(response.MixPlantSlot);
			if (skipTimeCB!=null) {skipTimeCB(true);skipTimeCB=null;}
		}
		else
		{
			ShowErrorDialog();
			if (skipTimeCB!=null) {skipTimeCB(false);skipTimeCB=null;}
		}
	}

	//CANCEL MIX PLANT
	public void SendRequestCancelMixPlant()
	{
		HandleResponseCancelMixPlant();
	}

	public void HandleResponseCancelMixPlant(ResponseMixPlantCancel reponse = null)
	{

	}

	//MIX PLANT COLLECT

	public void SendRequestMixPlantCollect(int slotID, CallbackBooleanParam cb)
	{
		collectCB=cb;
		RequestMixPlantCollect requestMixPlantCollect= new RequestMixPlantCollect();

		requestMixPlantCollect.SlotId=slotID;
		UserData.instance.SendRequestCollectMixPlant(requestMixPlantCollect);
	}

	public void HandleResponseMixPlantCollect(ResponseMixPlantCollect response)
	{
		if (response.Result == ResponseCode.SUCCESS)
		{
			midHandler.UpdateSlotInfo(response.MixPlantSlot);	
			// Received items are added, spawned at the collected slot's position, and the album
			// refreshed before the callback.
			UserData.instance.updateItemAmount(response.ReceivedItems, true);

			FS_MachineSlotHander seed = midHandler.GetSlotInfo(response.MixPlantSlot);
			Global.SpamItem.SpamObject(response.ReceivedItems, seed.transform.position,null);

			botHandler.UpdateItemInAlbum();

			if (collectCB!=null) {collectCB(true);collectCB=null;}

		}
		else
		{
			ShowErrorDialog();
			if (collectCB!=null) {collectCB(false);collectCB=null;}
		}
	}

	


//------------------ END REQUEST / RESPONSE --------------------------

	public void Show()
	{
		Global.popupList.AddPopup(59);
		Global.sound.play_popup_open();

		containerScript.Show();
		midHandler.Init();
		botHandler.Init();
	}

	public void Hide()
	{
		containerScript.Hide();
	}

	public void ShowChooseSeedDialog(int slotId)
	{
		chooseSeedDialogHandler.Show(slotId);
	}

	public void OnClickBtnMinimap()
	{
		Global.interfaceHandler.onClickMinimap();
		// Switching to the minimap also hides the machines; OnBackByMinimap shows them again.
		midHandler.HideAllMachine();
	}

	public void OnClickBtnHint()
	{
		panelUpgradeHandler.ShowInstruction();
	}

	public void ShowPanelUpgrade(MsgMixPlantSlotInfo info)
	{
		midHandler.HideArrow();
		panelUpgradeHandler.ShowContainerUpgrade(info);
	}

	public void HidePanelUpgrade()
	{
		panelUpgradeHandler.HideContainerUpgrade();
	}


	/// <summary>
	/// Shows one OK dialog with localized error title, content and button text, and no handlers.
	/// </summary>
	public void ShowErrorDialog()
	{
		string title = ResourceManager.getText("nursery_seed_popup_error_title",Languages.Package.INGAME,Languages.Lang.NONE);	
		
		string content = ResourceManager.getText("nursery_seed_popup_error_content",Languages.Package.INGAME,Languages.Lang.NONE);
		string leftLabel =ResourceManager.getText("nursery_seed_popup_error_ok",Languages.Package.INGAME,Languages.Lang.NONE);
		
		InteractiveDialogHandler.instance.InstanceShowOkDialog(title,content,leftLabel, null, null);
	}

	/// <summary>
	/// HideAllSlotsAnim and ShowAllSlotsAnim toggle every slot object the middle handler lists; the
	/// upgrade panel calls the latter when it reopens.
	/// </summary>
	public void HideAllSlotsAnim()
	{
		foreach(FS_MachineSlotHander anim in midHandler.GetListSlot())
		{
			anim.gameObject.SetActive(false);
		}
	}

	public void ShowAllSlotsAnim()
	{
		foreach(FS_MachineSlotHander anim in midHandler.GetListSlot())
		{
			anim.gameObject.SetActive(true);
		}
	}

	public static MsgMixPlantSlotLevelConst GetConstSlotLevel(int level)
	{
		// Linear search by level; returns null when no entry matches, so callers must check.
		foreach(MsgMixPlantSlotLevelConst slotLevel in s_ListSlotLevelConst)
		{
			if (slotLevel.Level == level)
			{
				return slotLevel;
			}
		}
		return null;
	}

	public void OnBackByMinimap()
	{
		midHandler.ShowAllMachine();
	}

	public void OnClickBtnDiamond()
	{
		DMSManager.instance.Show();
	}

	public void HideByBackKey()
	{
		// The back key closes the container and returns to the minimap view.
		Hide();
		Global.interfaceHandler.onClickMinimap();
	}
}
