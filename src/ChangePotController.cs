/*
 * Drives the pot-change popup from the data in UserData.instance.infoChangePot. show sends a
 * request, plays the opening tweens and fills the view through init. The player then picks a
 * storage or garden source through ChoosePotFrom, and OnClickDoTransferPot sends the change
 * request. The server reply reaches callBack, which runs fakeEffect: the old pot flickers into the
 * new one, then flies to its garden slot or to the stock button, the slot is reloaded and the
 * popup hides. isPlayingEffect blocks hide throughout, and deactive runs by Invoke once the
 * closing tweens finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Farm;

public class ChangePotController : MonoBehaviour {
	
	public GameObject prefabEffectChangePot;
	public TweenPosition tPosPotEffect;
	public TweenScale tScalePotEffect;
	
	public Text textChangePot;
	public Text textAmountInStorage;
	public Text textAmountInGarden;
	public Text textTimeLeft;
	public Text textHaveNoPot;
	public Text textPotChosenFrom;
	
	public Image ImagePotFrom;
	public Image ImagePotTo;
	public Image ImagePotInStorage;
	public Image ImagePotInGarden;
	public Image ImagePotForEffect;
	public SkeletonAnimation AnimPotFrom;
	public SkeletonAnimation AnimPotInGarden;
	public SkeletonAnimation AnimPotForEffect;
	
	
	public Button btnChooseStorage;
	public Button btnChooseGarden;
	public Button btnCancelChoose;
	public Button btnTransfer;
	
	public TweenScale tweenscale;
	public TweenAlpha tweenalpha; 
	public TweenAlpha tweenalphablackbg; 
	
	/// <summary>
	/// WaitTime is the first pause between flicker swaps in fakeEffect, and gapTime is the Lerp
	/// fraction that shrinks it each swap; with 0.5 and 0.05 the pause goes 0.5, 0.475, 0.451 and
	/// so on, and falls under 0.05 after 45 swaps; gapTime must be above 0 or the loop never ends.
	/// </summary>
	public float  WaitTime=0.5f;
	public float gapTime = 0.05f;
	
	/// <summary>
	/// Both values are copied from tweenscale in Start and later set how long hide waits before
	/// deactive.
	/// </summary>
	float durationPlayShow = 0.5f;
	float delayPlayShow;
	
	[HideInInspector]
	public bool isShow;
	/// <summary>
	/// Set by ChoosePotFrom; it is sent with the transfer request and chooses Spine animation or
	/// sprite in fakeEffect.
	/// </summary>
	bool isChooseInGarden;
	/// <summary>
	/// While true, hide does nothing; it stays set from the transfer click until fakeEffect ends.
	/// </summary>
	bool isPlayingEffect; 
	
	void Awake () {
	}
	
	void Start () {
		durationPlayShow = tweenscale.duration;
		delayPlayShow = tweenscale.delay;
	}
	
	/// <summary>
	/// While shown, this copies the HUD change-pot clock text every frame and closes the popup once
	/// the remaining time reaches zero.
	/// </summary>
	void Update () {
		if(isShow)
		{
			if(Global.interfaceHandler.remainTimeChangePot > 0)
			{
				textTimeLeft.text= ResourceManager.getTextWithPara("change_pot_timeleft", Global.interfaceHandler.TextChangePotClock.text, Languages.Package.INGAME);
			}
			else
			{
				textTimeLeft.text= ResourceManager.getText("change_pot_outoftime",Languages.Package.INGAME, Languages.Lang.NONE);
				
				NotifyController.printID("change_pot_outoftime");
				hide();
			}			
		}
	}
	
	/// <summary>
	/// The request is sent on every call, even when the popup is already open; a later call fills
	/// the view with init if the data was still null on the first one.
	/// </summary>
	public void show()
	{
		Global.interfaceHandler.HideHudMenu(false);
		
		UserData.instance.sendRequestLevelUpChangePotShow();
		if(!isShow)
		{
			isShow = true;
			// A hide shortly before may still have deactive pending, which would switch the
			// reopened popup off during its tween.
			if (IsInvoking ("deactive"))
				CancelInvoke("deactive");
			// This check pairs with the activeSelf check in deactive, so ShowAPopup and HideAPopup
			// are counted once per real open and close.
			if(!gameObject.activeSelf)
				InterfaceHandler.ShowAPopup();
			gameObject.SetActive(true);
			tweenalphablackbg.gameObject.SetActive(true);
			// Restores the delay read in Start before playing forward.
			tweenscale.delay = delayPlayShow;
			if(UserData.instance.infoChangePot != null)
			{
				init();
			}
			tweenscale.PlayForward();
			tweenalpha.PlayForward();
			tweenalphablackbg.PlayForward();
			Global.sound.play_popup_open();
			
			UIManager.instance.setEnableGround(false);
			Global.popupList.AddPopup(POPUPNAME.HotDeal);
		}
		else if (UserData.instance.infoChangePot != null && this.gameObject.activeInHierarchy)
		{
			init();
		}
	}
	
	/// <summary>
	/// Resets any chosen source, then fills texts, icons and hints from infoChangePot; a missing
	/// StoragePot or SlotPot counts as amount 0, and each choose button shows only when its amount
	/// is above 0.
	/// </summary>
	public void init()
	{
		CancelChoose();
		ImagePotForEffect.gameObject.SetActive(false);
		textChangePot.gameObject.SetActive(true);
		textTimeLeft.gameObject.SetActive(true);
		
		isPlayingEffect = false;
		
		if(UserData.instance.infoChangePot != null)
		{
			ResponseLevelUpShowPot responseChangePot = UserData.instance.infoChangePot;
			string potNameFrom = ResourceManager.getName(5, responseChangePot.RequiredPot.Type, Languages.Lang.NONE);
			string potNameTo = ResourceManager.getName(5, responseChangePot.NewPot.Type, Languages.Lang.NONE);
			int amountInStorage = 0;
			int amountInGarden = 0;
			if(responseChangePot.StoragePot != null)
			{
				amountInStorage = (int)responseChangePot.StoragePot.Amount;
			}
			if(responseChangePot.SlotPot != null)
			{
				amountInGarden = (int)responseChangePot.SlotPot.Amount;
			}
			int remainTime = (int)responseChangePot.RemainTime;
			
			textChangePot.text = ResourceManager.getTextWithParas("change_pot_describe", Languages.Package.INGAME, new string[]{potNameFrom, potNameTo});
			textAmountInStorage.text = amountInStorage.ToString();
			textAmountInGarden.text = amountInGarden.ToString();
			
			ResourceManager.getSprite(5, responseChangePot.NewPot.Type, ref ImagePotTo, true, 1f);
			ResourceManager.getSprite(5, responseChangePot.RequiredPot.Type, ref ImagePotFrom, true, 1f);
			ResourceManager.getSprite(5, responseChangePot.RequiredPot.Type, ref ImagePotInStorage, true, 1f);
			// In simple graphics mode the garden icon is a sprite; otherwise the three Spine views
			// get the required pot's looping animation.
			if(UserData.s_isSimpleGraphicsMode){
				ResourceManager.getSprite(5, responseChangePot.RequiredPot.Type, ref ImagePotInGarden, true, 1f);
			}else{
				ResourceManager.getAnim(AnimPotForEffect, 5, responseChangePot.RequiredPot.Type);
				ResourceManager.getAnim(AnimPotFrom, 5, responseChangePot.RequiredPot.Type);
				ResourceManager.getAnim(AnimPotInGarden, 5, responseChangePot.RequiredPot.Type);
				AnimPotInGarden.Reset();
                AnimPotInGarden.state.SetAnimation(0, "animation", true);
				AnimPotFrom.Reset();
				AnimPotFrom.state.SetAnimation(0, "animation", true);
				AnimPotForEffect.Reset();
				AnimPotForEffect.state.SetAnimation(0, "animation", true);
			}
			
			// With no required pot anywhere, both choose buttons hide and a message names the pot
			// that is needed.
			if(amountInStorage == 0 && amountInGarden == 0) 
			{
				btnChooseGarden.gameObject.SetActive(false);
				btnChooseStorage.gameObject.SetActive(false);
				textHaveNoPot.gameObject.SetActive(true);
				textHaveNoPot.text = ResourceManager.getTextWithPara("change_pot_have_no_pot", potNameFrom, Languages.Package.INGAME);
			}
			else
			{
				textHaveNoPot.gameObject.SetActive(false);
				if(amountInGarden == 0) btnChooseGarden.gameObject.SetActive(false);
				else btnChooseGarden.gameObject.SetActive(true);
				if(amountInStorage == 0) btnChooseStorage.gameObject.SetActive(false);
				else btnChooseStorage.gameObject.SetActive(true);
			}
			ImagePotFrom.GetComponent<ItemHintController>().init(5, responseChangePot.RequiredPot.Type, 1, true);
			ImagePotTo.GetComponent<ItemHintController>().init(5, responseChangePot.NewPot.Type, 1, true);
			ImagePotInStorage.GetComponent<ItemHintController>().init(5, responseChangePot.RequiredPot.Type, 1, true);
			ImagePotInGarden.GetComponent<ItemHintController>().init(5, responseChangePot.RequiredPot.Type, 1, true);
		}
	}
	
	/// <summary>
	/// Only switches buttons on, never off, so callers hide the ones they need hidden afterwards;
	/// infoChangePot is dereferenced here with no null check.
	/// </summary>
	void BtnChooseActiveIfHaveAmount()
	{
		ResponseLevelUpShowPot responseChangePot = UserData.instance.infoChangePot;
		int amountInStorage = 0;
		int amountInGarden = 0;
		if(responseChangePot.StoragePot != null)
		{
			amountInStorage = (int)responseChangePot.StoragePot.Amount;
		}
		if(responseChangePot.SlotPot != null)
		{
			amountInGarden = (int)responseChangePot.SlotPot.Amount;
		}
		if(amountInGarden > 0) btnChooseGarden.gameObject.SetActive(true);
		if(amountInStorage > 0) btnChooseStorage.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Does the same as hide but plays no sound and ignores isPlayingEffect; it does nothing if the
	/// popup is not shown.
	/// </summary>
	public void HideSilence()
	{
		if(isShow)
		{	
			tweenscale.PlayReverse();	
			tweenalpha.PlayReverse();	
			tweenalphablackbg.PlayReverse();	
			// With the default tween this is 0.5 + 0 = 0.5 s, so the object turns off only after
			// the reverse tweens have played.
			this.Invoke("deactive", durationPlayShow +delayPlayShow);
			isShow = false;
			
			UIManager.instance.setEnableGround(true);
		}
	}
		
	public void hide()
	{
		if(!isPlayingEffect)
		{
			tweenscale.PlayReverse();	
			tweenalpha.PlayReverse();	
			tweenalphablackbg.PlayReverse();	
			this.Invoke("deactive", durationPlayShow +delayPlayShow);
			Global.sound.play_popup_close();
			isShow = false;
			
			UIManager.instance.setEnableGround(true);
		}
	}
	
	public void deactive()
	{
		if(gameObject.activeSelf)
			InterfaceHandler.HideAPopup();
		gameObject.SetActive(false);
		tweenalphablackbg.gameObject.SetActive(false);
		
		Global.popupList.RemovePopup(POPUPNAME.HotDeal);
	}
	
	/// <summary>
	/// Clears the chosen source and brings back the choose buttons that have stock.
	/// </summary>
	void CancelChoose()
	{
		ImagePotFrom.gameObject.SetActive(false);
		AnimPotFrom.gameObject.SetActive(false);
		btnCancelChoose.gameObject.SetActive(false);
		btnTransfer.gameObject.SetActive(false);
		textPotChosenFrom.gameObject.SetActive(false);
		BtnChooseActiveIfHaveAmount();
	}
	
	/// <summary>
	/// The chosen source is stored and marked on screen; the other source's button is shown again
	/// so the player can switch between them.
	/// </summary>
	void ChoosePotFrom(bool isGarden)
	{
		isChooseInGarden = isGarden;
		ResponseLevelUpShowPot responseChangePot = UserData.instance.infoChangePot;
		ResourceManager.getSprite(5, responseChangePot.RequiredPot.Type, ref ImagePotFrom, true, 1f);
		
		btnCancelChoose.gameObject.SetActive(true);
		btnTransfer.gameObject.SetActive(true);
		textPotChosenFrom.gameObject.SetActive(true);
		
		// This runs before the chosen button is hidden because it would switch that button back
		// on.
		BtnChooseActiveIfHaveAmount();
		
		if(isGarden)
		{
			textPotChosenFrom.text = ResourceManager.getText("in_garden",Languages.Package.INGAME, Languages.Lang.NONE);
			
			btnChooseGarden.gameObject.SetActive(false);
			// A garden pot shows as a Spine animation except in simple graphics mode; a storage
			// pot always uses the sprite.
			if(UserData.s_isSimpleGraphicsMode)
			{
				ImagePotFrom.gameObject.SetActive(true);
				AnimPotFrom.gameObject.SetActive(false);
			}else{
				ImagePotFrom.gameObject.SetActive(false);
				AnimPotFrom.gameObject.SetActive(true);
			}
			
		}
		else
		{
			textPotChosenFrom.text = ResourceManager.getText("in_storage",Languages.Package.INGAME, Languages.Lang.NONE);
			btnChooseStorage.gameObject.SetActive(false);
			ImagePotFrom.gameObject.SetActive(true);
			AnimPotFrom.gameObject.SetActive(false);
		}
	}
	
	/// Event de choon chau tu kho
	public void onClickChooseInStorage()
	{
		ChoosePotFrom(false);
	}
	
	/// event chon chau trong vuon
	public void onClickChooseInGarden()
	{
		ChoosePotFrom(true);
	}
	
	/// event cancel chon chau
	public void onClickCancel()
	{
		CancelChoose();
	}
	
	/// event chuyen chau
	public void OnClickDoTransferPot()
	{
		// isPlayingEffect is set now so the popup cannot be closed before callBack starts the
		// effect.
		UserData.instance.sendRequestLevelUpChangePot(isChooseInGarden, -1);
		isPlayingEffect = true;
	}
	
	/// Hide content
	void hideContent()
	{
		tweenscale.PlayReverse();	
		tweenalpha.PlayReverse();	
		
		textChangePot.gameObject.SetActive(false);
		textTimeLeft.gameObject.SetActive(false);
		textHaveNoPot.gameObject.SetActive(false);
	}
	
	/// call back sau khi server response viec chuyen pot
	public void callBack(ResponseLevelUpChangePot response)
	{
		// The flag is cleared, but fakeEffect sets it again at once, so hide stays blocked.
		isPlayingEffect = false;
		StartCoroutine(fakeEffect(response));
	}
	
	/// <summary>
	/// Plays in order: move the pot to the centre, about 1.5 s, the speeding flicker, 0.2 s, burst
	/// effect, 0.1 s, new pot shown, 2 s, HUD back, 0.5 s, flight for 1 s, then slot reload and
	/// hide.
	/// </summary>
	IEnumerator fakeEffect(ResponseLevelUpChangePot response)
	{
		isPlayingEffect = true;
		// Bien hinh pot truoc
		tPosPotEffect.isRectTransfrom = true;
		Global.interfaceHandler.MoveAllOut(0.3f);
		if(UserData.s_isSimpleGraphicsMode)
		{
			ImagePotForEffect.gameObject.SetActive(true);
			ImagePotForEffect.enabled = true;
			AnimPotForEffect.gameObject.SetActive(false);
		}
		else
		{
			if(isChooseInGarden)
			{
				ImagePotForEffect.gameObject.SetActive(true);
				AnimPotForEffect.gameObject.SetActive(true);
				ImagePotForEffect.enabled = false;
			}else{
				ImagePotForEffect.gameObject.SetActive(true);
				AnimPotForEffect.gameObject.SetActive(false);
				ImagePotForEffect.enabled = true;
			}
		}
		
		ImagePotForEffect.sprite = ImagePotFrom.sprite;
		ImagePotForEffect.SetNativeSize();
		ImagePotForEffect.gameObject.SetActive(true);
		
		// The effect pot starts exactly over the chosen pot's icon, then grows from scale 1 to 1.5
		// on its way to the centre.
		ImagePotForEffect.transform.position = ImagePotFrom.transform.position;
		ImagePotForEffect.transform.localScale = Vector3.one;
		tPosPotEffect.from = ImagePotForEffect.GetComponent<RectTransform>().anchoredPosition3D;
		tPosPotEffect.to = Vector3.zero;
		tScalePotEffect.from = Vector3.one;
		tScalePotEffect.to = Vector3.one * 1.5f;
		
		tPosPotEffect.ResetToBeginning();
		tScalePotEffect.ResetToBeginning();
		tScalePotEffect.PlayForward();
		tPosPotEffect.PlayForward();
		
		// Bien mat toan bo thong tin
		CancelChoose();
		btnChooseGarden.gameObject.SetActive(false);
		btnChooseStorage.gameObject.SetActive(false);
		hideContent();
		
		// Doi 1.5 giay xoay canh liu lieu
		yield return new WaitForSeconds(1.5f);
		
		// Starts false, so the first swap shows the new pot and the next shows the old one again.
		bool isHideAvatarPot = false;
		
		float waittime =WaitTime;
		ResponseLevelUpShowPot info = UserData.instance.infoChangePot;
		
		// Each pass multiplies the pause by 1 - gapTime, so the swaps speed up until the pause
		// drops to 0.05 s.
		while (waittime>0.05f)
		{
			if(isChooseInGarden && !UserData.s_isSimpleGraphicsMode)
			{
				if(isHideAvatarPot)
				{
					ResourceManager.getAnim(AnimPotForEffect, 5, info.RequiredPot.Type);
				}
				else
				{
					ResourceManager.getAnim(AnimPotForEffect, 5, info.NewPot.Type);
				}
				AnimPotForEffect.Reset();
				AnimPotForEffect.state.SetAnimation(0, "animation", true);// at track 0
			}
			else
			{
				if(isHideAvatarPot)
				{
					ImagePotForEffect.sprite = ImagePotFrom.sprite;	
				}
				else
				{
					ImagePotForEffect.sprite = ImagePotTo.sprite;
				}
				ImagePotForEffect.SetNativeSize();
			}
			
			isHideAvatarPot = !isHideAvatarPot;
			
			waittime=Mathf.Lerp(waittime,0,gapTime);
			
			Global.sound.play(enumSound.SFX_click_open2, false);
			yield return new WaitForSeconds(waittime);
			
		}
		
		// Hide pot effect
		ImagePotForEffect.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		
		// Bien hinh 1 cai
		GameObject effect = Instantiate(prefabEffectChangePot, ImagePotForEffect.transform.position, Quaternion.identity) as GameObject;
		// The burst is then moved to (0,0,-1), whatever the effect pot's position was.
		effect.transform.position=new Vector3(0,0,-1);
		Global.sound.play(enumSound.SFX_levelup, false);
		
		// Delay 0.1s, xong bat pot sang co Pot moi
		yield return new WaitForSeconds(0.1f);
		ImagePotForEffect.gameObject.SetActive(true);
		ImagePotForEffect.sprite = ImagePotTo.sprite;
		ImagePotForEffect.SetNativeSize();
		ResourceManager.getAnim(AnimPotForEffect, 5, info.NewPot.Type);
		AnimPotForEffect.Reset();
		AnimPotForEffect.state.SetAnimation(0, "animation", true);
		
		// Delay 2s cho luu y feeling: tu tu lat 3d pot moi bat Canh
		yield return new WaitForSeconds(2.0f);

		// Move Canh tra tu tu
		Global.interfaceHandler.MoveAllIn(0.3f);
		yield return new WaitForSeconds(0.5f);

		// Off bg shadow
		tweenalphablackbg.PlayReverse();
		
		// Bay cu xuong luong hoac vao kho
		Vector3 posTo;
		// A returned Slot sends the pot to that garden slot, otherwise to the stock button; in
		// both cases it shrinks from 1.5 back to 1 in world space.
		if(response.Slot != null)
		{
			posTo = GardenManager.GetSlotPosition(response.Slot.Pos);
			tPosPotEffect.isRectTransfrom = false;
			tPosPotEffect.from = tPosPotEffect.transform.position;
			tPosPotEffect.to = posTo;
			tScalePotEffect.from = Vector3.one * 1.5f;
			tScalePotEffect.to = Vector3.one;
			tPosPotEffect.ResetToBeginning();
			tScalePotEffect.ResetToBeginning();
			tScalePotEffect.PlayForward();
			tPosPotEffect.PlayForward();
		}
		else
		{
			posTo = Global.interfaceHandler.BtnStock.transform.position;
			tPosPotEffect.isRectTransfrom = false;
			tPosPotEffect.from = tPosPotEffect.transform.position;
			tPosPotEffect.to = posTo;
			tScalePotEffect.from = Vector3.one * 1.5f;
			tScalePotEffect.to = Vector3.one;
			tPosPotEffect.ResetToBeginning();
			tScalePotEffect.ResetToBeginning();
			tScalePotEffect.PlayForward();
			tPosPotEffect.PlayForward();
		}
		
		yield return new WaitForSeconds(1f);
		Global.sound.play(enumSound.SFX_coin, false);
		// Turns off the object that carries the position tween.
		tPosPotEffect.gameObject.SetActive(false); // xong off pot event di
		
		// Refresh lại slot mới vào
		if(response.Slot != null)
		{
			// The slot is redrawn with the server's data if the garden has a handler at that
			// position.
			SlotHandler slothandler = GardenManager.instance.GetSlotHandler(response.Slot.Pos);
			if(slothandler != null)
			{
				slothandler.LoadSlot(response.Slot, false, false);
			}
		}
		// Cleared before hide, which would otherwise refuse to close.
		isPlayingEffect = false;
		hide();
	}
}
