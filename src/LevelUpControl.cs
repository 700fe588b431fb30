/*
 * Shows the level-up popup one level at a time until the received level catches up with the
 * current level. show pulls level info from UserData, lays out unlock and bonus items through
 * init, plays the intro animation before looping idle, and tweens the panel in. onClickOK advances
 * UserData.levelReceive and applies bonuses. checkLevelUp then either reopens show after half a
 * second or ends the run by clearing isShow. hide tweens the panel out and schedules deactive,
 * which destroys the reward items and releases the popup count. BackupRect stores the button
 * positions that show restores outside the tutorial.
 */
using UnityEngine;
using Farm;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelUpControl : MonoBehaviour {
	public RectTransform containerChangePot;
	public Text changePotText;
	public Image changePotFrom;
	public Image changePotTo;
	public Text txtShareGold;
	public Button btnShare;
	public Button btnOK;
	public GameObject container;
	public GameObject pf_itemReward;
	public SkeletonAnimation anim;
	public Text level;
	public Text textReward;
	public Text textUnlock;
	/// <summary>
	/// Static flag, set true by show and cleared only in checkLevelUp once no further level is
	/// pending.
	/// </summary>
	public static bool isShow = false;
	public TweenScale tweenscale;
	public TweenAlpha tweenalpha;
	public TweenAlpha tweenalphablackbg;
	/// <summary>
	/// hide waits durationPlayShow + delayPlayShow (0 + 0.5 = 0.5 s) for the reverse tweens before
	/// deactive runs.
	/// </summary>
	private float delayPlayShow = 0;
	private float durationPlayShow = 0.5f;
	public Vector2 gap_pos;
	public float begin_unlock_y = 100;
	public float begin_bonus_y = -100;
	public float space_x = 100;
	private float space_txt = 130;
	public MsgLevelConst info;
	private float okbtnX;
	private float okbtnY;
	private float sharebtnx;
	/// <summary>
	/// Loads the levelup skeleton data into anim and resets it, so the SetToSetupPose and
	/// SetAnimation calls in show start from fresh state.
	/// </summary>
	void Awake()
	{
		ResourceManager.getAnim("levelup", anim);
		anim.Reset();
	}
	
	
	// Update is called once per frame
	void Update () {	
	}
	/// <summary>
	/// Only the share button's x is saved. show reuses the OK button's y for both buttons, so they
	/// end up on one row.
	/// </summary>
	public void BackupRect(){
		RectTransform rectOK = btnOK.gameObject.GetComponent<RectTransform>();
		okbtnX = rectOK.anchoredPosition.x;
		okbtnY = rectOK.anchoredPosition.y;
		RectTransform rectShare = btnShare.gameObject.GetComponent<RectTransform>(); 
		sharebtnx = rectShare.anchoredPosition.x;

	}
	/// <summary>
	/// Runs when the non-looping intro finishes, and loops the idle track for the current language.
	/// </summary>
	private void playIdle(){
		anim.skeleton.SetToSetupPose();
		if(Languages.s_currentLang == Languages.Lang.VN){
			anim.state.SetAnimation(0, "act_levelup_idle", true);
		}
		else{
			anim.state.SetAnimation(0, "act_levelup_idle_en", true);
		}			
	}
	/// <summary>
	/// Both buttons are re-enabled even when the dog tutorial makes this return early. ShowAPopup
	/// runs only while the panel is inactive, so each visible period counts once, matched by
	/// HideAPopup in deactive.
	/// </summary>
	public void show() 
	{
		btnShare.interactable = true;
		btnOK.interactable = true;
		if(Global.dogTutorial != null && Global.dogTutorial.gameObject.activeInHierarchy==true){
			return;
		}
		info = UserData.instance.getLevelInfo();
		Global.focus.hide();
		init();
		if(info.RewardFeed.Count > 0){
			txtShareGold.text = "+" + Utils.convertNumberToStringWithCommas(info.RewardFeed[0].Amount);
		}
		if(!gameObject.activeSelf)
		{
			InterfaceHandler.ShowAPopup();
		}	
		gameObject.SetActive(true);
		anim.skeleton.SetToSetupPose();
		if(Languages.s_currentLang == Languages.Lang.VN){
			anim.state.SetAnimation(0, "act_levelup", false,playIdle);
		}
		else{
			anim.state.SetAnimation(0, "act_levelup_en", false,playIdle);
		}
		
		isShow = true;
		// Cancels a deactive still pending from hide, so a quick reopen through checkLevelUp's
		// delayed show is not switched off straight after appearing.
		if(IsInvoking("deactive"))
			CancelInvoke("deactive");
		tweenscale.delay = delayPlayShow;
		tweenalpha.delay = delayPlayShow;
		tweenscale.PlayForward();
		tweenalpha.PlayForward();
		tweenalphablackbg.PlayForward();
		// Reaching level 6 sends both the invite-item and the special-day info requests.
		if(info.Level== 6)
		{
			UserData.instance.sendRequestItemInvite();
		}
		if (info.Level == 6){
			UserData.instance.sendRequestGetSpecialDayInfo();
		}
		Global.interfaceHandler.UpdateShowEventIcon();
		Global.interfaceHandler.showButtonBonusDiamon();
		BonusBGHandler.GetInstance().CheckUpdateFlag();
		if(Global.interfaceHandler.btnPromotion.activeInHierarchy == false && UserData.instance.level >= 6){
			UserData.instance.sendRequestCheckDMSBonus();
		}
		if(!TutorialManager.IsInTutorial())
		{
			RectTransform rectOK = btnOK.gameObject.GetComponent<RectTransform>();	
			rectOK.anchoredPosition = new Vector2(okbtnX,okbtnY);
			RectTransform rectShare = btnShare.gameObject.GetComponent<RectTransform>(); 
			rectShare.anchoredPosition = new Vector2(sharebtnx,okbtnY);
		}
	}
	
	public void show(ResponseGetLevelInfo info_) {
	}
	/// <summary>
	/// Destroys every RewardItemControl under container. The check skips container itself in case
	/// it carries the component.
	/// </summary>
	private void clean() {
		if (container != null) {
			RewardItemControl[] children = container.GetComponentsInChildren<RewardItemControl>();
			foreach (RewardItemControl child in children) {
				if (child.gameObject != container)
					Destroy(child.gameObject);
			}
		}
	}
	/// <summary>
	/// Centres each row around x = 0: start_x = space_x * (1 - n) / 2. With space_x 100 and n = 3,
	/// start_x is -100, giving items at -100, 0 and 100. With n = 1 the item sits at 0. Unlock
	/// items get last argument 0 and sit at begin_unlock_y. Bonus items get 1 and sit at
	/// begin_bonus_y, since ot stays 0.
	/// </summary>
	private void init() {
		clean();
		this.level.text = Utils.convertNumberToStringWithCommas(info.Level);
		int amount = info.Unlock.Count;
		int cnt = 0;
		float start_x = space_x * (1 - amount)/2;
		float start_y = begin_unlock_y;
		foreach (MsgItem ii in info.Unlock) {
			GameObject go = (GameObject)Instantiate(pf_itemReward);
			RewardItemControl item = go.GetComponent<RewardItemControl>();
			item.init(ii.Category, ii.Type, ii.Amount, 0);
			item.transform.SetParent(container.transform, false);
			item.GetComponent<RectTransform>().anchoredPosition =  new Vector2(start_x + cnt*space_x, start_y);	
			cnt++;
		}
		float ot = 0;
		if (amount == 0) {
			textUnlock.gameObject.SetActive(false);
		}
		else {
			textUnlock.gameObject.SetActive(true);
			// The label follows only the first unlock's category. Any other category leaves the
			// previous text.
			if (info.Unlock[0].Category == CategoryType.POT) {
				textUnlock.text = ResourceManager.getText("unlock2");	
			}
			else if (info.Unlock[0].Category == CategoryType.SOURCE_LM_FEED) {
					textUnlock.text = ResourceManager.getText("unlock1");	
			}
		}
		amount = info.Bonus.Count;
		cnt = 0;
		start_x = space_x * (1 - amount)/2;
		start_y = ot + begin_bonus_y;
		
		foreach (MsgItem ii in info.Bonus) {
			GameObject go = (GameObject)Instantiate(pf_itemReward);
			RewardItemControl item = go.GetComponent<RewardItemControl>();
			item.init(ii.Category, ii.Type, ii.Amount,1);
			item.transform.SetParent(container.transform, false);
			item.GetComponent<RectTransform>().anchoredPosition =  new Vector2(start_x + cnt*space_x, start_y);	
			cnt++;
		}
		Global.sound.play(enumSound.SFX_levelup,true);
		// The change-pot box stays hidden until the server answers this request and showChangePot
		// runs.
		containerChangePot.gameObject.SetActive(false);
		UserData.instance.sendRequestLevelUpChangePotShow();
	}
	/// <summary>
	/// The box is shown only when UnlockedLevel equals levelReceive + 1, and then the clock uses
	/// FullTime. The pot shown as "from" is Type - 1, and "to" is Type. The info text always states
	/// FullTime.
	/// </summary>
	public void showChangePot(ResponseLevelUpShowPot res){
		Utils.debug("-------------------res.UnlockedLevel: "+res.UnlockedLevel,true);
		Utils.debug("-------------------UserData.instance.levelReceive: "+UserData.instance.levelReceive,true);
		Utils.debug("-------------------UserData.instance.level: "+UserData.instance.level,true);
		long remainTime = res.RemainTime;
		if(res.UnlockedLevel == UserData.instance.levelReceive + 1){
			containerChangePot.gameObject.SetActive(true);
			remainTime = res.FullTime;
		}
		string potFromName = ResourceManager.getName((int)CategoryType.POT,res.NewPot.Type - 1);
		string potToName = ResourceManager.getName((int)CategoryType.POT,res.NewPot.Type);
		int secondRemain = (int)res.FullTime;
		string secondRemainStr = Utils.ConvertSecondToString(secondRemain,TIME_FORMAT.FULL);
		changePotText.text = ResourceManager.getTextWithParas("levelup_change_pot_info",Languages.Package.INGAME,new string[]{potFromName, potToName, secondRemainStr});
		ResourceManager.getSprite((int)CategoryType.POT, res.NewPot.Type - 1,ref changePotFrom);
		ResourceManager.getSprite((int)CategoryType.POT, res.NewPot.Type,ref changePotTo);
		if(Global.interfaceHandler != null){
			// Within 5 s of full counts as full. With FullTime 3600 and remainTime 3597, 3602 >
			// 3600, so 3600 is shown. With remainTime 3000, 3000 is shown.
			if(remainTime + 5 > res.FullTime){	// thoi gian con lai bang voi thoi gian day bet
				Global.interfaceHandler.ShowChangePotClock(res.FullTime);
			}else {	// thoi gian con lai chua bang thoi gian day bet
				Global.interfaceHandler.ShowChangePotClock(remainTime);
			}
		}
	}
	public void hide() {
		UserData.instance.haveToShowPopUp = false;
		// Delays are zeroed so the reverse tweens start at once, unlike the opening.
		tweenscale.delay = 0;
		tweenalpha.delay = 0;
		tweenscale.PlayReverse();
		tweenalpha.PlayReverse();
		tweenalphablackbg.PlayReverse();
		Invoke("deactive",durationPlayShow + delayPlayShow);
		Global.sound.play_popup_close();
		//--------now check campaign----------
		GardenManager.instance.SpawnAnimUnlockLevelReach();
		List<MsgEventCollectItem> lstEvt = EventCollectController.instance.GetLstEventCollectInfo();
		// Every collect event whose RequiredLevel equals levelReceive triggers the whole batch of
		// event, shop, lucky-draw and login-gift requests. Several matching events send it several
		// times.
		foreach(MsgEventCollectItem evt in lstEvt){
			if(evt.RequiredLevel == UserData.instance.levelReceive){
				UserData.instance.isGetEventConst = true;
				UserData.instance.Event_getConstEventInfo();
				UserData.instance.Event_getConstShopInfo();
				UserData.instance.isEventLuckyDrawGetInfoOnly = true;
				UserData.instance.LuckyDraw_getEventInfo();
				UserData.instance.send_SyncDataOne(DataType.DATA_TYPE_EVENT_LOGIN_GIFT);
			}
		}
		if(UserData.instance.level >= 6)
		{
			DecorManager.instance.Load();
		}
	}
	/// <summary>
	/// Runs from hide's delayed Invoke. HideAPopup runs only while the panel is still active, so
	/// the popup count drops once.
	/// </summary>
	public void deactive()
	{
		clean();
		if(gameObject.activeSelf)	
		{
			InterfaceHandler.HideAPopup();
		}
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Presses closer than 0.5 s apart are ignored. The zero check lets the very first press
	/// through.
	/// </summary>
	private float lastPressOkTime = 0;
	public void onClickOK() {
		if(lastPressOkTime == 0 || Time.time - lastPressOkTime > 0.5)
		{
			btnOK.interactable = false;
			// Below 1000, levelReceive moves up one and is clamped to level. At 1000 or above,
			// only the bonus request is sent.
			if (UserData.instance.levelReceive < 1000){
				UserData.instance.levelReceive++;
				if(UserData.instance.levelReceive > UserData.instance.level){ // phong truong hop nhan hon cap
					UserData.instance.levelReceive = UserData.instance.level;
				}
				UserData.instance.expNext = info.ExpNextLevel;
				UserData.instance.updateItemAmount(info.Bonus, true);
				Global.hudProperties.levelUp();
				Global.UImanager.levelup.callback();
				
				if (TutorialManager.IsInTutorial()) {
					TutorialManager.CompleteSubStep(BASE_GROUP.BASE,BASE_GROUP_BASE.BASE_STEP_LEVEL_UP);
				}
				else {
					UserData.instance.send_getLevelBonus();
				}
				// neu dang o cuoi list khong co info level tiep theo, thi lay them info từ server xuống
				checkLevelUp();
				// Requests more level info when fewer than 5 entries remain.
				if(UserData.instance.checkNumberInfoLevelLeft() < 5)
				{
					UserData.instance.send_getLevelInfo();
				}
			}
			else {
				UserData.instance.send_getLevelBonus();
			}
			UITrophyControl.checkHaveRewardNotify();
			lastPressOkTime = Time.time;
		}
		
	}
	/// <summary>
	/// A pending level reopens show after 0.5 s. Otherwise the run ends and the HUD experience is
	/// refreshed.
	/// </summary>
	public void checkLevelUp(){
		if(UserData.instance.level > UserData.instance.levelReceive){
			base.Invoke("show",0.5f);
		}else{
			isShow = false;
			Global.hudProperties.refreshExp();
		}
	}
	
	/// <summary>
	/// Posts to every valid account, then continues as a normal OK. The message uses levelReceive +
	/// 1, the level on screen, since onClickOK has not yet incremented it. Without a valid account
	/// it opens the connect panel: account type 0 gives the chooser, the other two pass 0 or 1.
	/// </summary>
	public void onClickOKAndShare() {
		if (Zalo.IsZaloUserValid()  || FBManager.IsFacebookUserValid()){
			btnShare.interactable = false; 
			string title =  ResourceManager.getText("feed_level_title", Languages.Package.INGAME);
			string message = ResourceManager.getTextWithParas("feed_level_content", Languages.Package.INGAME, new string[] { UserData.instance.GetUserName(), (UserData.instance.levelReceive + 1).ToString()});
			if(Zalo.IsZaloUserValid())
			{
				UserData.instance.requestFeedZalo(message, ActionType.ZALO_FEED_LEVEL_UP, string.Empty);
			}

			if(FBManager.IsFacebookUserValid())
			{
				UserData.instance.requestFeedFacebook(message, ActionType.ZALO_FEED_LEVEL_UP, string.Empty);
			}
			onClickOK();
		}
		else{
			if((int)UserData.instance.userAccountType == 0)
			{
				ConnectSocialPanel.instance.ChooseSNS(null, null);
			}
			else if(UserData.instance.userAccountType == AccountType.ZALO)
			{
				ConnectSocialPanel.instance.show(0);
			}
			else if(UserData.instance.userAccountType == AccountType.FACEBOOK)
			{
				ConnectSocialPanel.instance.show(1);
			}
		}
	}

    public void callback() {
        hide();
    }

    /// <summary>
    /// Spawns the feed reward items at the share button's position, then runs the OK path.
    /// </summary>
    public void callbackFromFeed(List<MsgItem> list) {
        Global.SpamItem.SpamResource(list, this.btnShare.transform.position);
        onClickOK();
    }


}
