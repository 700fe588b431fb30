/*
 * Hub for the scene's main UI. Awake publishes this object to Global.UImanager and the static
 * instance field. Start puts the shop into Global and initialises the IB shop and level-up panel
 * through that reference. Other code calls it to fade the HUD, toggle touch blockers and badge
 * objects, hide or restore HUD pieces around a screenshot, and show or cull the ground layer.
 * Update keeps calling loadAvatarUser until a social profile has been applied, and pause or focus
 * loss covers the screen with a black image.
 */
using UnityEngine;
using Farm.Contract;
using DG.Tweening;
using ExitGames.Client.Photon;
using Farm;
using App.Shared;
using Sfs2X.Entities.Variables;
using UnityEngine.UI;

public class UIManager : SingletonMono<UIManager>
{
	public IBShopControl IBShop;
	public Camera mainCamera;
	public Text txtNameUser;
	public AvatarLoader userAvatarLoader;
	public ShopHandler shopControl;
	public LevelUpControl levelup;
	public PreviewControl previewBg;
	public TakeScreenShotControl takeScreenshot;
	public GameObject hud;
	public GameObject mainHud;
	public GameObject toolpanel;
	public LeaderBoardController leaderboard;
	public AchievementControl achievement;
	public FriendListPanel friendListPanel;
	public GameObject notifyBtnTrophy;
	public GameObject notifyBtnDailyReward;
	public GameObject notifyBtnDiamonBonus;
	public GameObject ImageBlack;
	public ChangePotController ChangePotControl;
	public GameObject btn_storage;
	public GameObject btn_home;
	public GameObject preventUserTouch;
	public GameObject preventUserTouchLoading;
	/// <summary>
	/// Static, so every UIManager shares it and it is not reset by a new instance; only the Zalo
	/// and Facebook branches of loadAvatarUser set it.
	/// </summary>
	public static bool isAvatarLoaded = false;
	public static UIManager instance = null;
	private bool isPortrait = false;
	#region MonoBehaviour API

	private void Awake ()
	{
		Global.UImanager = this;
		instance = this;
	}

	/// <summary>
	/// Reads IBShop and levelup through Global.UImanager, which Awake on this same object has
	/// already set.
	/// </summary>
	private void Start ()
	{
		Global.shopControl = shopControl;
		Global.UImanager.IBShop.init ();
		Global.UImanager.levelup.BackupRect ();
	}
	
	/// <summary>
	/// mainHud switches off at once while hud and toolpanel fade through their TweenAlpha
	/// components; showHUD plays the same tweens in reverse.
	/// </summary>
	public void hideHUD ()
    {
		mainHud.SetActive (false);				
		hud.GetComponent <TweenAlpha> ().PlayForward ();
		toolpanel.GetComponent<TweenAlpha> ().PlayForward ();
	}

	public void showHUD() 
	{
		mainHud.SetActive (true);
		hud.GetComponent <TweenAlpha>().PlayReverse();
		toolpanel.GetComponent<TweenAlpha> ().PlayReverse ();
	}

	public void hideAllThings ()
	{
		if (Global.focus != null)
			Global.focus.hide ();

		if (Global.shelfToolHandler != null)
			Global.shelfToolHandler.UnselecteAll ();

		Global.interfaceHandler.HideHudMenu (true);
	}

	private void Update()
	{
		if (!isAvatarLoaded)
			Global.UImanager.loadAvatarUser();
	}

	public void hideScrollSeed ()
	{
	}

	public void preventUserTouchOff ()
	{
		preventUserTouch.SetActive (false);
	}

	public void preventUserTouchOn ()
	{
		preventUserTouch.SetActive (true);
	}

	public void preventUserTouchLoading_Off()
	{
		preventUserTouchLoading.SetActive(false);
	}

	public void preventUserTouchLoading_On()
	{
		preventUserTouchLoading.SetActive(true);
	}

	/// <summary>
	/// Returns true when the touch blocker is inactive, that is, while touches pass through.
	/// </summary>
	public bool isLockTouch ()
	{
		return !preventUserTouch.activeSelf;
	}

	public void loadAvatarUser()
	{
		#region ZALO USER {
		// Each social branch also needs a valid user and a loaded profile. Guests, or users whose
		// profile is not ready, fall to the final else, which only writes the name, so Update
		// repeats the call every frame.
		if (UserData.instance.userAccountType == AccountType.ZALO
			&& Zalo.IsZaloUserValid()
			&& Zalo.IsProfileLoaded())
        {
			// Load picture.
			if ((Zalo.s_UserAvatarURL != null) && (userAvatarLoader != null))
			{
				// Get Image component.
				Image userAppAvatarImage = userAvatarLoader.gameObject.GetComponent<Image>();
				// Without an Image the picture is skipped, but the name is still set and the flag
				// raised, so it is not retried.
				if (userAppAvatarImage != null)
				{
					// Load picture.
					SocialManagerHandler.LoadPicture(eMsgSocialChannel.ZALO, Zalo.s_UserID, Zalo.s_UserAvatarURL, ref userAppAvatarImage, 128, 128);
				}
			}
			// Update user name.
			txtNameUser.text = UserData.instance.GetUserName();

			isAvatarLoaded = true;
		#endregion } if user is zalo

		#region FACEBOOK USER {
		} else if (UserData.instance.userAccountType == AccountType.FACEBOOK
			&& FBManager.IsFacebookUserValid()
			&& FBManager.IsProfileLoaded() == true)
		{
			// Load picture.
			if (userAvatarLoader != null)
			{
				// Get Image component.
				Image userAppAvatarImage = userAvatarLoader.gameObject.GetComponent<Image>();
				if (userAppAvatarImage != null)
				{
					// Load picture.
					SocialManagerHandler.LoadPicture(eMsgSocialChannel.FACEBOOK, FBManager.s_UserID, FBManager.s_UserAvatarURL, ref userAppAvatarImage, 128, 128);
				}
			}

			// Update user name.
			txtNameUser.text = UserData.instance.GetUserName();

			isAvatarLoaded = true;
		#endregion } if user is facebook

		} else {
			// Update user name.
			txtNameUser.text = UserData.instance.GetUserName();
		}

	}

	public void setNotifyBtnTrophy(bool b)
    {
		notifyBtnTrophy.SetActive(b);
	}

	public void setNotifyBtnDailyReward(bool b)
    {
		notifyBtnDailyReward.SetActive(b);
	}

	public void setNotifyBtnDiamonBonus(bool b)
    {
		notifyBtnDiamonBonus.SetActive(b);
	}

	/// <summary>
	/// Acts only when Global.is_BUILDSD is true. It sets or clears the Ground bit in the camera
	/// culling mask; for a Ground layer at index 8 the mask gains or loses 1 &lt;&lt; 8 = 256. The
	/// tool shelf follows the same flag.
	/// </summary>
	public void setEnableGround (bool b)
    { 
		if (Global.is_BUILDSD == true)
        {
			if (b == true) {
                mainCamera.cullingMask |= 1 << LayerMask.NameToLayer("Ground");
            } else
            {
                mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("Ground"));
            }
			Global.interfaceHandler.setEnableToolsShelf(b);
		}
	}

	/// <summary>
	/// Pause and focus loss both show the black cover and resuming hides it, so whichever event
	/// arrives last decides its state.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) {
			ImageBlack.SetActive (true);
		} else {
			ImageBlack.SetActive (false);
		}
	}
	void OnApplicationFocus (bool focusStatus)
	{
		if (focusStatus) {
			ImageBlack.SetActive (false);
		} else {
			ImageBlack.SetActive (true);
		}
	}
	#endregion

	#region Screenshot

	/// <summary>
	/// The branch depends on whether the bird zone is open. SS_ShoHud restores the matching set
	/// only if BirdsBankHandler.instance.isShow is unchanged in between.
	/// </summary>
	public void SS_Hidehud ()
	{
		NotifySystemScript.GetInstance ().hideAll ();
		Global.hudProperties.HideDiamond ();
        if (BirdsBankHandler.instance.isShow == true)
        {
            BirdsBankHandler.instance.hideHud();
        } else
        {
            hud.SetActive(false);
            FriendListPanel.instance.SS_hidePanel();
            Global.interfaceHandler.HideHudMenu(true);
            Global.interfaceHandler.HudMenu.SetActive(false);
        }
	}

	public void SS_ShoHud ()
	{
		Global.hudProperties.ShowDiamond ();
        if (BirdsBankHandler.instance.isShow == true)
        {
            BirdsBankHandler.instance.showHud();
        }
        else
        {
            hud.SetActive(true);
            FriendListPanel.instance.SS_showPanel();
            Global.interfaceHandler.HudMenu.SetActive(true);
        }
    }
	#endregion
}
