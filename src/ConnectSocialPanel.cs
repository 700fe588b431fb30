/*
 * Runs a popup that links the logged-in account to Zalo or Facebook. show records the network type
 * and result callback, plays the open tweens and calls connectToSocial, which starts the SDK login
 * and a 10-second timeout counted down in Update. A failed login or a timeout shows the fail
 * panel. A successful one polls every 2 seconds with Invoke until the profile is loaded and
 * UserData reports a login, then sends the mapping through UserData.instance.SendSnsMap. hide
 * plays the tweens backward, deactivates the container 0.25 s later, and reports to resultCallback
 * whether the success panel was visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectSocialPanel : MonoBehaviour
{
	public static ConnectSocialPanel instance;
	
	public GameObject container;
	public GameObject panelConnecting;
	public GameObject panelSuccess;
	public GameObject panelFail;
	
	public GameObject zaloIconSuccess;
	public GameObject facebookIconSuccess;
	public GameObject zaloIconFail;
	public GameObject facebookIconFail;
	
	private bool isShow = false;
	public TweenScale tweenscale;
	public TweenAlpha tweenalpha;
	public TweenAlpha tweenalphablackbg;
	
	/// <summary>
	/// Receives true only if the success panel was active when hide ran.
	/// </summary>
	public delegate void AuthCallbackDelegate (bool result);
	AuthCallbackDelegate resultCallback;
    CallbackNonParam cancelChooseSNSCallback;
	
	public Button backButton;
	public Button greyAreaButton;
	
	public Text titleText;
	
	/// <summary>
	/// The code itself uses the literals 0 for Zalo and 1 for Facebook, matching these values.
	/// </summary>
	public class PANEL_TYPE { public const int ZALO = 0, FACEBOOK = 1; }
	int currentSNSType = 0;
	/// <summary>
	/// Seconds left before the login is treated as failed; 0 means no request is being timed.
	/// </summary>
	float requestTime = 0f;

    //mapping
    Farm.AccountType mappingAccountType;
    /// <summary>
    /// Kept in fields because Invoke can only call methods that take no arguments, so ExecuteMapSNS
    /// rereads them on each retry.
    /// </summary>
    string mappingSnsID;
    string mappingSnsAvatarURL;
    string mappingSnsDisplayName;
    string mappingSnsCode;
    string mappingSnsBirthDay;
    string mappingSnsGender;

    public GameObject chooseSnsTypeDialog;

	// Use this for initialization
	void Start () 
	{
		instance = this;
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// connectToSocial sets 10. After about 10 seconds of frames it reaches 0 or below, is
		// reset to 0, and loginCallback(false) shows the fail panel. showLoginStatus also sets it
		// to 0, which stops the timer.
		if(requestTime > 0f)
		{
			requestTime -= Time.deltaTime;
			
			if(requestTime <= 0f)
			{
				requestTime = 0f;		
				
				loginCallback(false);
			}
		}
	}
	
	public void connectToSocial(int snsType)
	{		
		// Both buttons stay disabled until showLoginStatus enables them again, so the popup cannot
		// be closed while connecting.
		backButton.interactable = false;
		greyAreaButton.interactable = false;
		
		panelConnecting.SetActive(true);
		panelSuccess.SetActive(false);
		panelFail.SetActive(false);
		
		requestTime = 10f;
		Utils.debug("xSNSx:connectToSocial start requestTime " + requestTime, false);
		
		// Any value other than 0 goes to Facebook here, but the status and mapping code only acts
		// on 0 and 1.
		if(snsType == 0)
		{
			//zalo connect
			Zalo.getInstance().Login(new CallbackBooleanParam(loginCallback));
		}
		else
		{
			//facebook connect
			FBManager.getInstance().Login(new CallbackBooleanParam(loginCallback));
		}
		
		zaloIconSuccess.SetActive(false);
		zaloIconFail.SetActive(false);
		
		facebookIconSuccess.SetActive(false);
		facebookIconFail.SetActive(false);
	}
	
	public void showLoginStatus(bool result)
	{
		// If any of these references is null, nothing changes: the timer keeps running and the
		// buttons stay disabled.
		if(panelConnecting != null && panelSuccess != null && panelFail != null && backButton != null && greyAreaButton != null)
		{
			panelConnecting.SetActive(false);
			
			if(result)
			{
				panelSuccess.SetActive(true);
				panelFail.SetActive(false);
				
				if(currentSNSType == 0)
				{
					zaloIconSuccess.SetActive(true);
				}
				else if(currentSNSType == 1)
				{
					facebookIconSuccess.SetActive(true);
				}
			}
			else
			{
				panelSuccess.SetActive(false);
				panelFail.SetActive(true);
				
				if(currentSNSType == 0)
				{
					zaloIconFail.SetActive(true);
				}
				else if(currentSNSType == 1)
				{
					facebookIconFail.SetActive(true);
				}
			}
			
			requestTime = 0f;
			
			backButton.interactable = true;
			greyAreaButton.interactable = true;
		}
	}
	
	public void loginCallback(bool result)
	{
		Utils.debug("xSNSx Connect Social loginCallback " + result, false);
		if(result)
		{		
			// The branch uses currentSNSType, which show sets before calling connectToSocial.
			if(currentSNSType == 0)
			{
				MapSNSZalo();
			}
			else if(currentSNSType == 1)
			{
				MapSNSFacebook();
			}
		}
		else
		{
			showLoginStatus(result);
		}
	}
	
	public void MapSNSZalo()
    {
        if (Zalo.IsProfileLoaded())
        {
            MapSNS(Farm.AccountType.ZALO, Zalo.s_UserID, Zalo.s_UserAvatarURL, Zalo.s_UserDisplayName, Zalo.s_UserOathCode, Zalo.s_UserBirthDate, Zalo.s_UserGender);
        }
        else
        {            
            // Retries by method name every 2 seconds with no limit until the Zalo profile is
            // loaded.
            Invoke("MapSNSZalo", 2f);
        }
    }

    public void MapSNSFacebook()
    {
        if (FBManager.IsProfileLoaded())        
        {            
            MapSNS(Farm.AccountType.FACEBOOK, FBManager.s_UserID, FBManager.s_UserAvatarURL, FBManager.s_UserDisplayName, FBManager.s_UserOathCode, FBManager.s_UserBirthDate, FBManager.s_UserGender);
        }
        else
        {            
            Invoke("MapSNSFacebook", 2f);
        }
    }

    private void MapSNS(Farm.AccountType accType, string snsID, string snsAvatarURL, string snsDisplayName, string snsCode, string birthDay, string gender)
    {
        mappingAccountType = accType;
        mappingSnsID = snsID;
        mappingSnsAvatarURL = snsAvatarURL;
        mappingSnsDisplayName = snsDisplayName;
        mappingSnsCode = snsCode;
        mappingSnsBirthDay = birthDay;
        mappingSnsGender = gender;

        ExecuteMapSNS();
    }

    private void ExecuteMapSNS()
    {        
        // Both conditions must hold: a game login and a loaded profile for the recorded account
        // type. Otherwise the call repeats every 2 seconds.
        if(UserData.instance.isLogin && ((mappingAccountType == Farm.AccountType.ZALO && Zalo.IsProfileLoaded()) || (mappingAccountType == Farm.AccountType.FACEBOOK && FBManager.IsProfileLoaded())))
        {
            UserData.instance.SendSnsMap(mappingAccountType, mappingSnsID, mappingSnsAvatarURL, mappingSnsDisplayName, mappingSnsCode, mappingSnsBirthDay, mappingSnsGender);
        }
        else
        {            
            Invoke("ExecuteMapSNS", 2f);
        }
    }

	public void retry()
	{
		// Repeats the last network type with the same callback.
		show(currentSNSType, resultCallback);
	}

	public void showZalo()
	{
		show();
	}
	
	public void showFacebook()
	{
		show(1, null);
	}

    public void ChooseSNSNonCallback()
    {
        ChooseSNS();
    }

    /// <summary>
    /// The callback stored here is replaced when OnLogZalo or OnLogFacebook calls show with a
    /// UserData callback.
    /// </summary>
    public void ChooseSNS(AuthCallbackDelegate callback = null, CallbackNonParam cancelCB = null)
    {
        chooseSnsTypeDialog.SetActive(true);
        resultCallback = callback;
        cancelChooseSNSCallback = cancelCB;
        Global.popupList.AddPopup((int)PopupEnum.CHOOSESNSTYPE);
       
    }
    public void OnCloseChooseSnsTypeDialog()
    {
        chooseSnsTypeDialog.SetActive(false);

        if (cancelChooseSNSCallback != null)
        {
            cancelChooseSNSCallback();
            // Cleared after use so the cancel callback runs at most once.
            cancelChooseSNSCallback = null;
        }
        Global.popupList.RemovePopup((int)PopupEnum.CHOOSESNSTYPE);
    }

    public void OnLogZalo()
    {
        show(0, UserData.instance.OnLoginZaloCallback);
        chooseSnsTypeDialog.SetActive(false);
        Global.popupList.RemovePopup((int)PopupEnum.CHOOSESNSTYPE);
    }

    public void OnLogFacebook()
    {
        show(1, UserData.instance.OnLoginFacebookCallback);
        chooseSnsTypeDialog.SetActive(false);
        Global.popupList.RemovePopup((int)PopupEnum.CHOOSESNSTYPE);
    }

	public void showSNSConnect()
	{
		show(currentSNSType, null);
	}

    public void show(int snsType = 0, AuthCallbackDelegate callback = null)
    {
        resultCallback = callback;

        currentSNSType = snsType;

        // ShowAPopup is only called when the container was inactive, matching deactive, which only
        // calls HideAPopup when it is active.
        if (!container.activeSelf)
        {
            container.SetActive(true);
            InterfaceHandler.ShowAPopup();
        }

        if (snsType == 0)
        {
            titleText.text = ResourceManager.getText("connect_zalo_title", Languages.Package.INGAME, Languages.Lang.NONE);
        }
        else if (snsType == 1)
        {
            titleText.text = ResourceManager.getText("connect_fb_title", Languages.Package.INGAME, Languages.Lang.NONE);
        }

        // The tweens and the open sound play once per opening. A pending deactive from a recent
        // hide is cancelled, so reopening within 0.25 s does not close the new popup.
        if (!isShow)
        {
            isShow = true;

            if (IsInvoking("deactive"))
            {
                CancelInvoke("deactive");
            }

            tweenscale.PlayForward();
            tweenalpha.PlayForward();
            tweenalphablackbg.PlayForward();
            Global.sound.play_popup_open();

        }

        // A new login starts on every show, even when the panel is already open.
        connectToSocial(currentSNSType);


        // AddPopup runs on every show, while deactive removes the popup once.
        Global.popupList.AddPopup((int)PopupEnum.SNSCONNECT);
    }
	
	public void onClickBack()
	{
		hide();
	}
	
	public void deactive()
	{		
		if(container.activeSelf)
		{
			InterfaceHandler.HideAPopup();
		}
		
		container.SetActive(false);
        Global.popupList.RemovePopup((int)PopupEnum.SNSCONNECT);
	}
	
	public void hide()
	{
		tweenscale.PlayReverse();
		tweenalpha.PlayReverse();
		tweenalphablackbg.PlayReverse();
		// Deactivation is delayed 0.25 s so the reverse tweens play first; show cancels it if the
		// popup reopens.
		Invoke("deactive", 0.25f);
		Global.sound.play_popup_close();	
		isShow = false;
		if (resultCallback != null)
		{			
			// Called once and then cleared, so a second hide reports nothing.
			resultCallback(panelSuccess != null && panelSuccess.activeSelf);
			resultCallback = null;
		}
	}
}
