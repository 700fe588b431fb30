/*
 * Drives the loading scene through two state machines that Update advances once startLoad has set
 * isLoad. The server machine checks server status, fetches server addresses and client config,
 * logs in, waits for synced data, then walks a chain of constant and event requests. The game
 * machine loads text, sprites and skeleton animations, either from Resources or from a downloaded
 * asset bundle. Start launches coroutines that download small config files in parallel, and those
 * coroutines push the server machine forward when they finish or give up. The scene change starts
 * only after the server machine reaches End, and step timestamps feed analytics events when a step
 * runs slow or stuck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Languages;
using AssetBundles;
using System;
using SimpleJSON;

public class LoadingSceneController : MonoBehaviour 
{
	/// <summary>
	/// Seconds a loading step may last before CheckLoadingStuck sends a slow event (15) or a stuck
	/// event (30); Awake also passes STUCK_DETECT_TIME to the target frame rate.
	/// </summary>
	public const int SLOW_DETECT_TIME = 15;
	public const int STUCK_DETECT_TIME = 30;
	
	#region State
	/// <summary>
	/// Update adds the integer values of both current steps for the main progress bar, so
	/// declaration order matters; End is 12 here. The SD path goes DataAsset,
	/// WaitDownloadDataAsset, LoadingSprites, Textures2D, Anim, WaitForMiscData; the other path
	/// goes DataAsset, LoadingAllData, WaitForMiscData.
	/// </summary>
	enum GameStep
	{
		None,
		Begin,
		LoadFBText,
		DataAsset,
		WaitDownloadDataAsset,
		LoadingSprites,
		Textures2D,
		Anim,
		LoadingAllData,
		WaitForMiscData,
		LoadPlayScene,
		WaitLoadScene,
		End,
	}
	
	/// <summary>
	/// Steps run in declared order, except that a status other than 1 holds the machine at
	/// WaitServerStatus and a newer server version holds it at Loggined; End is 21.
	/// </summary>
	enum ServerInfoStep
	{
		None,
		Begin,
		GetServerStatus,
		WaitServerStatus,
		GetServersIP,
		WaitServersIP,
		GetClientConfig,
		WaitClientConfig,
		Connect,
		WaitForThirdPartyData,
		WaitForLogin,
		Loggined,
		WaitSyncData,
		GetConst,
		WaitConstEventInfo,
		WaitConstEventShopInfo,
		WaitConstEventLuckyInfo,
		WaitJennyInfo,
		WaitConstFriendRequestInfo,
		WaitOrderDataInfo,
		WaitBirdNestInfo,
		End,
	}
	#endregion
	/// <summary>
	/// Real-time seconds after which a request with no reply is sent again by the Wait steps in
	/// Update.
	/// </summary>
	const int REQUEST_TIMEOUT = 3;
	/// <summary>
	/// Base for every config download below; most of them append a random query value unless this
	/// base contains the loopback address, so each request asks for a fresh copy rather than a
	/// cached one.
	/// </summary>
	const string linkServer = "http://static.gamecdn.example/";
	[HideInInspector]
	public bool isLoad = false;
	private AssetBundleRequest asbRequest = null;
	private float startLoadingTime = 0;
	private string errorStr = null;
	private bool isLoadingAssetBundle = false;
	
	
	public UnityEngine.UI.Image background;
	public GameObject btnResetProfile;
	
	public GameObject upgradeVersion;
	public UnityEngine.UI.Text titleupgradeVersion;
	public UnityEngine.UI.Text contentupgradeVersion;
	public UnityEngine.UI.Button btnupgradeVersion;
	public GameObject btnClose;
	public UnityEngine.UI.Text txtbtnupgradeVersion;
	
	public GameObject logo;
	public UnityEngine.UI.Text gameIDText;
	public UnityEngine.UI.Text logText;
	public GameObject errorWindow;
	public ProgressBarController loadingBaarUI;
	public ProgressBarController subLoadingBaarUI;
	public GameObject ConfirmNewAccDialog;
	
	public ResourceManager resManager;
	
	public GameObject notSupportDialog;
	
	public SkeletonAnimation anim;
	
	/// <summary>
	/// Change these only through SetNextGameLoadingStep and SetNextServerInfoLoadingStep, so the
	/// step timestamps and slow/stuck flags stay in step with them.
	/// </summary>
	private GameStep currentGameStep = GameStep.None;
	private GameStep lastGameStep = GameStep.None;
	
	private ServerInfoStep currentServerInfoStep = ServerInfoStep.None;
	private ServerInfoStep lastServerInfoStep = ServerInfoStep.None;
	
	/// <summary>
	/// Time.time at which each machine entered its current step, read by CheckLoadingStuck.
	/// </summary>
	private float lastGameStepTime = 0;
	private float lastServerInfoStepTime = 0;
	
	/// <summary>
	/// Static, so the counts survive a reload of this scene; the GetServersIP step resets the first
	/// one before it waits.
	/// </summary>
	public static int retryGetServerIPFileCount = 0;
	public static int countGetOtherAssest = 0;
	
	#region Lib asset variables
	private string[] allAssetNames = null;
	private int currentIndex = 0;
	private int totalIndex = 0;
	#endregion
	
	#region Loading data
	/// <summary>
	/// Set by the download coroutines on success and also after they give up, so the state machine
	/// never waits forever on these files; being static, a later visit to this scene skips the
	/// waits.
	/// </summary>
	public static bool sIsServerInfosLoaded = false;
	public static bool sIsClientConfigsLoaded = false;
	public static int retryGetClientConfigFileCount = 0;
	#endregion
	
	/// <summary>
	/// Set when the optional upgrade dialog is closed, so the sub-version check in Loggined lets
	/// loading continue.
	/// </summary>
	private bool isSkipNewVersion = false;
	
	private AsyncOperation operAsyn = null;
	
	public static LoadingSceneController instance = null;
	
	/// <summary>
	/// Start of the wait for conversion data; Connect may set it in the past to skip that wait.
	/// </summary>
	private float startWaitTimeForConversionData = 0f;
	
	/// <summary>
	/// Each flag makes its analytics event fire at most once per step; the SetNext step methods
	/// clear them.
	/// </summary>
	public static bool sIsSendGameSlowLoading;
	public static bool sIsSendGameStuckLoading;
	
	public static bool sIsSendServerSlowLoading;
	public static bool sIsSendServerStuckLoading;

	public LoadingSceneController ()
	{
	}

	void OnLevelWasLoaded()
	{
	}
	
	void Awake () {
		instance = this;
		// Forces a collection before the loading work begins.
		System.GC.Collect();
		Global.isBeginWithLoadScene = true;
		// Drops any connection left from an earlier session before loading restarts.
		if (UserData.instance != null)
			UserData.instance.DisconnectFromServer();
		
		Application.targetFrameRate = STUCK_DETECT_TIME;
		
		isSupportedDevice = true;

		// Devices with 300 MB or less of memory get the not-supported dialog, and Update then does
		// nothing on them; single-core devices instead set Global.is_BUILDSD and load normally.
		if (SystemInfo.systemMemorySize <= 300)
		{
			isSupportedDevice = false;
		}
        else if (SystemInfo.processorCount == 1)
        {
            Global.is_BUILDSD = true;
        }
		
		if (!isSupportedDevice)
			notSupportDialog.SetActive(true);
	}
	
	/// <summary>
	/// Starts four config downloads at once so they can finish while the scene waits for startLoad.
	/// Both machines are primed at Begin, but Update ignores them until isLoad is true.
	/// </summary>
	void Start () {
		getIPServer();
		getClientCommonConfig();
		getEventBackGround();
		getServerTrackFlag();
		
		btnResetProfile.SetActive(false);
		SetNextGameLoadingStep(GameStep.Begin);
		SetNextServerInfoLoadingStep(ServerInfoStep.Begin);
		
		if (UserData.instance != null && UserData.instance.googleAnalytics != null && UserData.sUseGoogleAnalysis)
			UserData.instance.googleAnalytics.LogScreen(new AppViewHitBuilder ()
				.SetScreenName ("MainLoading"));
	}
	
	public void OnClickExitGameInNotSupportDialog()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Hides the error window and resets the connection counters. lastConnectingTime is pushed
	/// REQUEST_TIMEOUT seconds into the past, so the last attempt already looks that old.
	/// </summary>
	public void Reload()
	{
		errorWindow.SetActive (false);
		UserData.instance.isConnectServer = false;
		UserData.instance.connectServerRetryTimes = 0;
		UserData.pauseAutoLogin = true;
		UserData.instance.lastConnectingTime =Time.realtimeSinceStartup - REQUEST_TIMEOUT;
	}
	
	/// <summary>
	/// Opens the gate for Update and pauses auto-login; Connect turns auto-login back on.
	/// </summary>
	public void startLoad()
	{
		isLoad =true;
		UserData.pauseAutoLogin = true;
		
		startLoadingTime = Time.time;
	}
	
	/// <summary>
	/// Each step gets fresh slow/stuck windows: clearing both flags and stamping Time.time means
	/// each event fires at most once per step, and re-entering a step restarts its clock.
	/// </summary>
	void SetNextGameLoadingStep(GameStep step)
	{
		sIsSendGameSlowLoading = false;
		sIsSendGameStuckLoading = false;
		
		lastGameStepTime = Time.time;
		
		currentGameStep = step;
		Utils.debug("Game loading step:" + currentGameStep.ToString());
	}
	
	void SetNextServerInfoLoadingStep(ServerInfoStep step)
	{
		sIsSendServerSlowLoading = false;
		sIsSendServerStuckLoading = false;
		
		lastServerInfoStepTime = Time.time;
		
		currentServerInfoStep = step;
		Utils.debug("Serverinfo loading step:" + currentServerInfoStep.ToString());
	}
	
	/// <summary>
	/// Example: a game step entered at t=100 sends the slow event on the first frame after t=115
	/// and the stuck event after t=130. Nothing is sent while analytics is off, and the flags stay
	/// clear then, so turning it on later can still report a step already running long.
	/// </summary>
	void CheckLoadingStuck()
	{
		if (UserData.sUseGoogleAnalysis && UserData.instance != null && UserData.instance.googleAnalytics != null)
		{
			GoogleAnalyticsV3 googleAnalytics = UserData.instance.googleAnalytics;
			
			if (!sIsSendGameStuckLoading && Time.time - lastGameStepTime > STUCK_DETECT_TIME)
			{
				googleAnalytics.LogEvent (new EventHitBuilder ()
					.SetEventCategory ("PerformanceTracking")
					.SetEventAction ("Loading_Data_Stuck")
					.SetEventLabel (currentGameStep.ToString ()));

				sIsSendGameStuckLoading = true;
			}
			
			if (!sIsSendGameSlowLoading && Time.time - lastGameStepTime > SLOW_DETECT_TIME)
			{
				googleAnalytics.LogEvent (new EventHitBuilder ()
					.SetEventCategory ("PerformanceTracking")
					.SetEventAction ("Loading_Data_Slow")
					.SetEventLabel (currentGameStep.ToString ()));

				sIsSendGameSlowLoading = true;
			}
			
			if (!sIsSendServerStuckLoading && Time.time - lastServerInfoStepTime > STUCK_DETECT_TIME)
			{
				googleAnalytics.LogEvent (new EventHitBuilder ()
					.SetEventCategory ("PerformanceTracking")
					.SetEventAction ("Loading_Server_Stuck")
					.SetEventLabel (currentServerInfoStep.ToString ()));

				sIsSendServerStuckLoading = true;
			}
			
			if (!sIsSendServerSlowLoading && Time.time - lastServerInfoStepTime > SLOW_DETECT_TIME)
			{
				googleAnalytics.LogEvent (new EventHitBuilder ()
					.SetEventCategory ("PerformanceTracking")
					.SetEventAction ("Loading_Server_Slow")
					.SetEventLabel (currentServerInfoStep.ToString ()));

				sIsSendServerSlowLoading = true;
			}
		}
	}
	
	void InitThirdPartyPlugins()
	{

	}
	
	bool isSupportedDevice = true;
	
	/// <summary>
	/// Nothing advances on unsupported devices or while the upgrade dialog is up. A forced upgrade
	/// never clears isNeedUpgradeVersion, so loading stays halted there.
	/// </summary>
	void Update () {
		if (!isSupportedDevice)
			return;
		
		if (isNeedUpgradeVersion)
			return;
		
		if (isLoad == true) {
			CheckLoadingStuck();
			
			// Hides the error window as soon as a connection is back, whatever step is running.
			if (UserData.instance.isConnectServer && errorWindow.activeSelf)
			{
				errorWindow.SetActive(false);
			}

			// Server machine: each case makes at most one transition per frame, so every step
			// lasts at least one frame.
			switch (currentServerInfoStep) 
			{
			case ServerInfoStep.Begin:
				InitThirdPartyPlugins();
				SetNextServerInfoLoadingStep(ServerInfoStep.GetServerStatus);
			break;
					
			case ServerInfoStep.GetServerStatus:
				// getStatusServer starts the download only while curStatusServer is -1; its
				// coroutine moves to GetServersIP when the status is 1, and otherwise this machine
				// stays in WaitServerStatus.
				getStatusServer();
				SetNextServerInfoLoadingStep(ServerInfoStep.WaitServerStatus);
			break;
			case ServerInfoStep.WaitServerStatus:

			break;
			
			// If the address file already finished, its wait is skipped; otherwise
			// startGetIPServer moves WaitServersIP on to GetClientConfig when it completes or
			// gives up.
			case ServerInfoStep.GetServersIP:
				if (sIsServerInfosLoaded)
				{
					SetNextServerInfoLoadingStep(ServerInfoStep.GetClientConfig);
				}
				else
				{
					retryGetServerIPFileCount = 0;
					SetNextServerInfoLoadingStep(ServerInfoStep.WaitServersIP);
				}
			break;
			case ServerInfoStep.WaitServersIP:

			break;
			
			// Same pattern as GetServersIP, with startgetClientCommonConfig moving
			// WaitClientConfig on to Connect.
			case ServerInfoStep.GetClientConfig:
				if (sIsClientConfigsLoaded)
				{
					SetNextServerInfoLoadingStep(ServerInfoStep.Connect);
				}
				else
				{
					retryGetClientConfigFileCount = 0;
					SetNextServerInfoLoadingStep(ServerInfoStep.WaitClientConfig);
				}
			break;
			case ServerInfoStep.WaitClientConfig:

			break;
			
			case ServerInfoStep.Connect:
				{
					UserData.pauseAutoLogin = false;
					// Login stays blocked from here until WaitForThirdPartyData has updated the
					// register download source.
					UserData.isBlockCallLogin = true;
					
					// An empty stored ID marks a new player.
					string currentUserID = PlayerPrefs.GetString("USER_ID");
					string currentSession = PlayerPrefs.GetString("USER_SESSION");
					
					UserData.instance.userGameID = currentUserID;
					gameIDText.text = "OID:" + currentUserID;
					
					if (currentUserID != null && currentUserID != string.Empty)
					{
						// With a stored ID, the wait start is set 6 s in the past, so the 5 s
						// check in WaitForThirdPartyData passes on the next frame. A new player
						// waits up to 5 s for conversion data.
						startWaitTimeForConversionData = Time.time - 6f;
					}
					else
					{
						startWaitTimeForConversionData = Time.time;
					}
					
					SetNextServerInfoLoadingStep(ServerInfoStep.WaitForThirdPartyData);
				}
				break;
			case ServerInfoStep.WaitForThirdPartyData:
				// Proceeds as soon as conversion data has arrived or the 5 s window has run out.
				if (UserData.conversionData != string.Empty ||
					Time.time - startWaitTimeForConversionData > 5f)
				{
					{
						UserData.instance.UpdateRegisterDownloadSource();
						SetNextServerInfoLoadingStep(ServerInfoStep.WaitForLogin);
						
						UserData.isBlockCallLogin = false;
					}
				}
				break;
			case ServerInfoStep.WaitForLogin:
				if (UserData.instance.isLogin)
				{
					SetNextServerInfoLoadingStep(ServerInfoStep.Loggined);
				}
				break;
			
				
			case ServerInfoStep.Loggined:
				// A server major version above the build's forces the dialog with no close button.
				// An equal major version with a higher sub version shows a closable dialog;
				// closing it sets isSkipNewVersion, so the next pass here continues to
				// WaitSyncData.
				if (UserData.s_iServerVersion > BuildInfo.SERVER_VERSION)
				{
					showUpgradeVersion();
				}
				else if (UserData.s_iServerVersion == BuildInfo.SERVER_VERSION && 
					UserData.s_iServerSubVersion > BuildInfo.SERVER_SUB_VERSION && !isSkipNewVersion)
				{
					showUpgradeVersion(false);
				}
				else
				{
					gameIDText.gameObject.SetActive(true);
					gameIDText.text = "ID:" + UserData.instance.userGameID;	
					
					SetNextServerInfoLoadingStep(ServerInfoStep.WaitSyncData);
				}
				break;
			// Retry pattern used by every Wait step below: once the reply flag is set, send the
			// next request and advance; otherwise resend when the last request time is set and
			// more than REQUEST_TIMEOUT real seconds old. A zero time means no request has been
			// stamped, so nothing is resent.
			case ServerInfoStep.WaitSyncData:
				{
					if (UserData.instance.isAllDataSynced)
					{
						UserData.instance.refreshHUD();
						
						UserData.instance.send_RequestConsts();
						SetNextServerInfoLoadingStep(ServerInfoStep.GetConst);
						
						// Shows the sub bar for the constant-loading ratio that GetConst reports.
						if (!subLoadingBaarUI.gameObject.activeSelf)
						{
							subLoadingBaarUI.gameObject.SetActive(true);
							subLoadingBaarUI.setRatio(0);
						}
					}
					else if (UserData.lastSyncRequestTime > 0f &&
						Time.realtimeSinceStartup - UserData.lastSyncRequestTime > REQUEST_TIMEOUT)
					{
						UserData.instance.SendSyncData();
					}
				}
				break;
				
				case ServerInfoStep.GetConst:
				{
					if (UserData.instance.isConstantsLoaded)
					{
						UserData.instance.InitEvent ();
						UserData.instance.Event_getConstEventInfo();
						SetNextServerInfoLoadingStep(ServerInfoStep.WaitConstEventInfo);
					}
					else if (UserData.lastConstLoadTime > 0f &&
						Time.realtimeSinceStartup - UserData.lastConstLoadTime > REQUEST_TIMEOUT)
					{
						UserData.instance.SendRequestConst();
					}
					
					// Updates the ratio on every frame of this step, including the frame it
					// completes.
					subLoadingBaarUI.setRatio(UserData.instance.loadConstRatio);
				}
				break;
				case ServerInfoStep.WaitConstEventInfo:
				{
					if(UserData.instance.isResponseGetEventConstInfo)
					{
						UserData.instance.Event_getConstShopInfo();
						SetNextServerInfoLoadingStep(ServerInfoStep.WaitConstEventShopInfo);
					}
					else if(UserData.lastEventConstRequestTime > 0f &&
						Time.realtimeSinceStartup - UserData.lastEventConstRequestTime > REQUEST_TIMEOUT)
					{
						UserData.instance.Event_getConstEventInfo();
					}
					
				}
				break;
				case ServerInfoStep.WaitConstEventShopInfo:
				{
					if(UserData.instance.isResponseGetEventConstShopInfo)
					{
						// Clears the in-loading marker once the event shop reply is in, before the
						// lucky-draw request goes out.
						UserData.instance.isLoadEventInLoading = false;
						UserData.instance.LuckyDraw_getEventInfo();
						SetNextServerInfoLoadingStep(ServerInfoStep.WaitConstEventLuckyInfo);
					}
					else 
					if(UserData.lastEventConstShopRequestTime > 0f &&
						Time.realtimeSinceStartup - UserData.lastEventConstShopRequestTime > REQUEST_TIMEOUT)
					{
						UserData.instance.Event_getConstShopInfo();
					}
				}
				break;
				case ServerInfoStep.WaitConstEventLuckyInfo:
				{
					if (UserData.instance.isResponseGetEventLuckyConstInfo)
					{
						UserData.instance.isLoadEventLuckyInLoading = false;
						UserData.instance.send_RequestJennyInfo();
						SetNextServerInfoLoadingStep(ServerInfoStep.WaitJennyInfo);
					}
					else 
					if(UserData.lastEventConstRequestTime > 0f &&
						Time.realtimeSinceStartup - UserData.lastEventConstRequestTime > REQUEST_TIMEOUT)
					{
						UserData.instance.LuckyDraw_getEventInfo();
					}
				}
				break;
				case ServerInfoStep.WaitJennyInfo:
				{
					if (UserData.isJennyInfoLoaded)
					{
						UserData.instance.requestConstFriendsRequest();
						SetNextServerInfoLoadingStep(ServerInfoStep.WaitConstFriendRequestInfo);
					}
					else 
					if (UserData.lastRequestJennyTime > 0f &&
						Time.realtimeSinceStartup - UserData.lastRequestJennyTime > REQUEST_TIMEOUT)
					{
						UserData.instance.send_RequestJennyInfo();
					}
				}
				break;
				case ServerInfoStep.WaitConstFriendRequestInfo:
				{
					if (UserData.s_isConstFriendRequestLoaded)
					{
						// The loaded flag is cleared before the request, so a value left from an
						// earlier pass cannot skip the wait.
						UserData.s_isOrderDataLoaded = false;
						UserData.instance.requestOrderQuestData();
						SetNextServerInfoLoadingStep(ServerInfoStep.WaitOrderDataInfo);
					}
					else 
					if (UserData.lastRequestConstFriendRequestTime > 0f &&
						Time.realtimeSinceStartup - UserData.lastRequestConstFriendRequestTime > REQUEST_TIMEOUT)
					{
						UserData.instance.requestConstFriendsRequest();
					}
				}
				break;
				
				case ServerInfoStep.WaitOrderDataInfo:
				{
					if (UserData.s_isOrderDataLoaded)
					{
						// Same reset as for order data, so the bird nest wait needs a fresh reply.
						UserData.s_isBirdNestInfoLoaded = false;
						UserData.instance.Bird_GetUserBirdNestInfo();
						SetNextServerInfoLoadingStep(ServerInfoStep.WaitBirdNestInfo);
					}
					else 
					if (UserData.lastRequestOrderDataTime > 0f &&
						Time.realtimeSinceStartup - UserData.lastRequestOrderDataTime > REQUEST_TIMEOUT)
					{
						UserData.instance.requestOrderQuestData();
					}
				}
				break;
				
				case ServerInfoStep.WaitBirdNestInfo:
				{
					if (UserData.s_isBirdNestInfoLoaded)
					{
						// Reaching End is what lets the game machine leave LoadPlayScene.
						SetNextServerInfoLoadingStep(ServerInfoStep.End);
					}
					else 
					if (UserData.lastRequestBirdNestTime > 0f &&
						Time.realtimeSinceStartup - UserData.lastRequestBirdNestTime > REQUEST_TIMEOUT)
					{
						UserData.instance.Bird_GetUserBirdNestInfo();
					}
				}
				break;
			}
			// While UserData.s_bDmsZaloOn is set, enables the LoadingOtherAsset component that
			// WaitForMiscData later waits on.
			if(UserData.s_bDmsZaloOn)
			{
				LoadingOtherAsset load_other = this.gameObject.GetComponent<LoadingOtherAsset>();
				if(load_other != null)
				{
					if(!load_other.enabled) load_other.enabled = true;
				}
			}
			// Game machine: it runs in the same frame as the server machine, and the two meet at
			// LoadPlayScene.
			switch (currentGameStep)
			{
				case GameStep.Begin:
					SetNextGameLoadingStep(GameStep.LoadFBText);
				break;
				
				case GameStep.LoadFBText:
					resManager.loadFBString();
					SetNextGameLoadingStep(GameStep.DataAsset);
				break;
				
				case GameStep.DataAsset:
					// The SD path enables LoadingMainAsset only after login and stays in this step
					// until then.
					if (UserData.s_isSDMode)
					{
						if (UserData.instance.isLogin)
						{
							LoadingMainAsset loadDataMainAsset = this.gameObject.GetComponent<LoadingMainAsset>();
							if (loadDataMainAsset != null)
							{
								if (!loadDataMainAsset.enabled)
									loadDataMainAsset.enabled = true;
							}
							
							SetNextGameLoadingStep(GameStep.WaitDownloadDataAsset);
						}
					}
					else
					{
						SetNextGameLoadingStep(GameStep.LoadingAllData);
					}
				break;
				
				case GameStep.WaitDownloadDataAsset:
					if (!subLoadingBaarUI.gameObject.activeSelf)
					{
						subLoadingBaarUI.gameObject.SetActive(true);
						subLoadingBaarUI.setRatio(0);
					}
				
					// Advances only when the main bundle is loaded and EventCollectController
					// exists, since LoadingSprites uses EventCollectController.instance directly.
					if (LoadingMainAsset.s_IsLoadedMainAsset && EventCollectController.instance != null)
					{
						SetNextGameLoadingStep(GameStep.LoadingSprites);
						subLoadingBaarUI.gameObject.SetActive(false);
						subLoadingBaarUI.setRatio(0);
					}
					else
					{
						subLoadingBaarUI.setRatio(LoadingMainAsset.s_LoadingMainAssetProgress, false);
					}
				break;

				case GameStep.LoadingSprites:
					errorStr = null;
					
					// errorStr is cleared first because it is an out value; a non-empty error
					// leaves the step unchanged, so the lookup is tried again next frame.
					UserData.bundle = AssetBundleManager.GetLoadedAssetBundle(LoadingMainAsset.assetBundleName, out errorStr);
					if (errorStr == null || errorStr == string.Empty)
					{
						// Load event sprite
						if (EventCollectController.instance.HasEventCollectActive())
						{
							// Only the first active event's sprite set is loaded, under the name
							// eventitem_ plus that event's ID.
							string eventId = EventCollectController.instance.GetEventIdformIndex(0);
							resManager.loadSprite(UserData.bundle.m_AssetBundle.LoadAssetWithSubAssets<Sprite>("eventitem_" + eventId));
							// Each batch is followed by UnloadUnusedAssets, which frees assets no
							// longer referenced.
							Resources.UnloadUnusedAssets();
						}
						
						
						resManager.loadSprite(Resources.LoadAll<Sprite>("ReferencedItems"));
						Resources.UnloadUnusedAssets();
						
						resManager.loadAnim(Resources.LoadAll<SkeletonDataAsset>("ReferencedItems"), anim);
						Resources.UnloadUnusedAssets();
						
						SetNextGameLoadingStep(GameStep.Textures2D);
					}
				break;
				
				#region Load AssetBundle as Object
				// Despite the step name, this loads the bundle's SkeletonDataAssets. An inactive
				// sub bar marks the first frame: that frame shows the bar and loads the array.
				// Later frames pass up to 10 animations each to resManager; with 25 animations and
				// currentAnimIndex 4 the bar reads 5/25 = 0.2. Past the last index the bar is
				// hidden, which lets Anim use the same first-frame test.
				case GameStep.Textures2D:
					if (!subLoadingBaarUI.gameObject.activeSelf)
					{
						subLoadingBaarUI.gameObject.SetActive(true);
						subLoadingBaarUI.setRatio(0);
						
						animations = UserData.bundle.m_AssetBundle.LoadAllAssets<SkeletonDataAsset>();
					}
					else if (animations != null && animations.Length > 0)
					{
						for (int i = 0; i < 10; ++i)
						{
							subLoadingBaarUI.setRatio((currentAnimIndex + 1)/(float)animations.Length);
							
							if (currentAnimIndex >= 0 && currentAnimIndex < animations.Length)
							{
								resManager.loadAnim(animations[currentAnimIndex], anim);
								currentAnimIndex++;
							}
							else
							{
								subLoadingBaarUI.gameObject.SetActive(false);
								currentAnimIndex = -1;
								
								SetNextGameLoadingStep(GameStep.Anim);
								// This break leaves only the for loop; the switch's own break
								// follows.
								break;
							}
						}
					}
					else
					{
						SetNextGameLoadingStep(GameStep.Anim);
					}
				break;
				#endregion
				
				
				#region Load AssetBundle
				// Same batching as Textures2D, up to 10 per frame, but for the bundle's Sprites.
				case GameStep.Anim:
					if (!subLoadingBaarUI.gameObject.activeSelf)
					{
						subLoadingBaarUI.gameObject.SetActive(true);
						subLoadingBaarUI.setRatio(0);
						
						sprites = UserData.bundle.m_AssetBundle.LoadAllAssets<Sprite>();
					}
					else if (sprites != null && sprites.Length > 0)
					{
						for (int i = 0; i < 10; ++i)
						{
							subLoadingBaarUI.setRatio((currentSprIndex + 1)/(float)sprites.Length);
							
							if (currentSprIndex >= 0 && currentSprIndex < sprites.Length)
							{
								resManager.loadSprite(sprites[currentSprIndex]);
								currentSprIndex++;
							}
							else
							{
								subLoadingBaarUI.gameObject.SetActive(false);
								SetNextGameLoadingStep(GameStep.WaitForMiscData);
								currentSprIndex = -1;
								break;
							}
						}
					}
					else
					{
						SetNextGameLoadingStep(GameStep.WaitForMiscData);
					}
					
				break;
				#endregion
				
				// Non-SD path. Null name arrays mark the first frame, which reads ';'-separated
				// folder lists from Resources, choosing the SD lists in SD mode. Later frames load
				// one folder per frame, all sprite folders before any animation folder.
				case GameStep.LoadingAllData:
					if (spriteFileName == null && animFileName == null)
					{
						string spriteSourcePath;
						
						if (UserData.s_isSDMode)
						{
							spriteSourcePath = "spriteSDNameList";
						}
						else
						{
							spriteSourcePath = "spriteNameList";
						}
						
						TextAsset fileList = Resources.Load(spriteSourcePath) as TextAsset;
						spriteFileName = fileList.text.Split(new char[] { ';' });
						
						if (spriteFileName != null && spriteFileName.Length > 0)
						{
							spriteListIndex = 0;
						}
						else
						{
							spriteListIndex = -1;
						}
						
						if (UserData.s_isSDMode)
						{
							spriteSourcePath = "animSDNameList";
						}
						else
						{
							spriteSourcePath = "animNameList";
						}
						
						TextAsset animFileTxt = Resources.Load(spriteSourcePath) as TextAsset;
						animFileName = animFileTxt.text.Split(new char[] { ';' });
						
						if (animFileName != null && animFileName.Length > 0)
						{
							animListIndex = 0;
						}
						else
						{
							animListIndex = -1;
						}
						
						if (!subLoadingBaarUI.gameObject.activeSelf)
						{
							subLoadingBaarUI.gameObject.SetActive(true);
							subLoadingBaarUI.setRatio(0);
						}
					}
					else
					{
						float totalFile = 0;
						// Both indices start at 0, hence the +2. With 4 sprite names and 2
						// animation names, spriteListIndex 1 and animListIndex 0 give 3/6 = 0.5.
						float currentOrd = spriteListIndex + animListIndex + 2;
						
						if (spriteFileName != null)
							totalFile += spriteFileName.Length;
						if (animFileName != null)
							totalFile += animFileName.Length;
						
						float ratio;
						if (totalFile > 0)
							ratio = (float)currentOrd/totalFile;
						else
							ratio = 1;
						
						subLoadingBaarUI.setRatio(ratio, false);
						
						// An index of -1 or one past the end skips that list.
						if (spriteListIndex >= 0 && 
							spriteListIndex < spriteFileName.Length)
						{
							resManager.loadSprite(Resources.LoadAll<Sprite>(spriteFileName[spriteListIndex]));
							Resources.UnloadUnusedAssets();
							
							spriteListIndex++;
						}
						else if (animListIndex >= 0 && animListIndex < animFileName.Length)
						{
							resManager.loadAnim(Resources.LoadAll<SkeletonDataAsset>(animFileName[animListIndex]), anim);
							Resources.UnloadUnusedAssets();
							
							animListIndex++;
						}
						else
						{
							SetNextGameLoadingStep(GameStep.WaitForMiscData);
						}
					}
				break;
				
				// Waits for login. While UserData.s_bDmsZaloOn is set, it also waits for
				// LoadingOtherAsset; countGetOtherAssest counts the frames spent waiting and is
				// reset to 0 on leaving.
				case GameStep.WaitForMiscData:
					if (UserData.instance.isLogin)
					{
						// Kiem tra neu Dom Active thi waiting load other asset
						if (UserData.s_bDmsZaloOn && !LoadingOtherAsset.s_IsLoadedOtherAsset)
						{
							countGetOtherAssest ++;
						}
						else
						{
							if(LoadingOtherAsset.s_IsLoadedOtherAsset)
							{
								// If the extra bundle is loaded, its sprites are added; a lookup
								// error skips them but still moves on.
								UserData.bundle = AssetBundleManager.GetLoadedAssetBundle(LoadingOtherAsset.assetBundleName, out errorStr);
								if (errorStr == null || errorStr == string.Empty)
								{
									resManager.loadSprite(UserData.bundle.m_AssetBundle.LoadAllAssets<Sprite>());
									Resources.UnloadUnusedAssets();
								}
							}
							SetNextGameLoadingStep(GameStep.LoadPlayScene);
							
							if (!subLoadingBaarUI.gameObject.activeSelf)
							{
								subLoadingBaarUI.gameObject.SetActive(true);
								subLoadingBaarUI.setRatio(0);
							}
							
							countGetOtherAssest = 0;
						}
					}
				break;
				
				case GameStep.LoadPlayScene:
					// Join point: the scene change waits until the server machine has reached End.
					if (currentServerInfoStep == ServerInfoStep.End)
					{
						Global.isLoadingDone = true;
						
						StartCoroutine(loadScene());
						SetNextGameLoadingStep(GameStep.WaitLoadScene);
					}
				break;
				
				case GameStep.WaitLoadScene:
					// operAsyn is set by loadScene once the async load has started.
					if (operAsyn != null)
					{
						subLoadingBaarUI.setRatio(operAsyn.progress);
					}
					
				break;
				
				case GameStep.End:
					subLoadingBaarUI.gameObject.SetActive(false);
				break;
			}
				
			// Debug readout of both step numbers, e.g. "21:11" with the server machine at End and
			// the game machine at WaitLoadScene.
			logText.text = (int)currentServerInfoStep + ":" + (int)currentGameStep;
			
			// With the server at WaitSyncData (12) and the game at Anim (7), this gives 19/33 ≈
			// 0.58. At End plus WaitLoadScene it is 32/33 ≈ 0.97, and once the scene load passes
			// 0.7 it becomes 1.
			float value = ((float)currentGameStep + (float)currentServerInfoStep)/33;
			
			if (operAsyn != null && operAsyn.progress > 0.7)
			{
				value = 1;
			}
			
			loadingBaarUI.setRatio(value, false);
			
			lastGameStep = currentGameStep;
			lastServerInfoStep = currentServerInfoStep;
		}
	}
	
	/// <summary>
	/// Drops the background sprite reference and unloads unused assets when the scene's controller
	/// goes away.
	/// </summary>
	void OnDisable()
	{
		if (background != null)
		{
			background.sprite = null;
		}

		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Starts the async load and keeps operAsyn so Update can show its progress. Clearing isLoad
	/// once the load is done stops Update's work.
	/// </summary>
	IEnumerator loadScene()
	{
		Global.isLoadingDone = true;
		operAsyn = Application.LoadLevelAsync("PlayScene");
		
		yield return (operAsyn);
		
		Utils.debug("Loading complete");		
		
		if (operAsyn.isDone == true) {
			isLoad = false;
		}
	}
	
	/// <summary>
	/// force hides the close button, so only an update can clear the dialog. Texts come from
	/// ResourceManager's INGAME package, and setting isNeedUpgradeVersion halts Update.
	/// </summary>
	void showUpgradeVersion(bool force = true)
	{
		if(force == true)
		{
			btnClose.SetActive(false);
		}
		else
		{
			btnClose.SetActive(true);
		}
		
		upgradeVersion.SetActive(true);
		titleupgradeVersion.text = ResourceManager.getText("updateversion_title",Package.INGAME,Lang.NONE);
		contentupgradeVersion.text = ResourceManager.getText("updateversion_content",Package.INGAME,Lang.NONE);
		txtbtnupgradeVersion.text = ResourceManager.getText("updateversion_upgrade",Package.INGAME,Lang.NONE);
		
		isNeedUpgradeVersion = true;
		
		btnupgradeVersion.interactable = true;
	}

	/// <summary>
	/// Only reachable on the optional dialog; resumes Update and lets Loggined pass the sub-version
	/// check.
	/// </summary>
	public void onClickUpgradeVersion_Close()
	{
		isSkipNewVersion = true;
		upgradeVersion.SetActive(false);
		isNeedUpgradeVersion = false;
	}
	
	/// <summary>
	/// Stays -1 until a status file is parsed, then holds its first line, with unparseable text
	/// read as 1; getStatusServer downloads only while this is -1 unless forced.
	/// </summary>
	int curStatusServer = -1;
	/// <summary>
	/// Sixth line of the status file when its button mode is 1; the value "try" means re-check the
	/// status instead of opening a page.
	/// </summary>
	string currentLinkStatusCallback = string.Empty;
	/// <summary>
	/// Guards against starting a second background download while one is running; reset on failure
	/// so a later call can try again.
	/// </summary>
	bool isLoadEventBackground = false;

	/// <summary>
	/// One button serves two dialogs. With status 0 it acts on the status file's callback;
	/// otherwise it opens the update link, fetching it first when unknown. The button stays
	/// disabled until the link fetch or status check turns it back on.
	/// </summary>
	public void onClickUpgradeVersion()
	{
		btnupgradeVersion.interactable = false;
		
		if (curStatusServer == 0)
		{
			if (currentLinkStatusCallback != string.Empty)
			{
				if (currentLinkStatusCallback == "try")
					getStatusServer(true);
				else
					Application.OpenURL(currentLinkStatusCallback);
			}
			else
				getStatusServer();
		}
		else
		{
			if (linkgame != string.Empty)
			{
				// The link is already known, so the button is re-enabled at once.
				btnupgradeVersion.interactable = true;
			
				Application.OpenURL(linkgame);
			}
			else
			{
				StartCoroutine(startGetLinkUpdate());
			}
		}
	}
	
	public void onClickYesNewGame()
	{
		ConfirmNewAccDialog.SetActive(false);
		UserData.instance.OnPlayNewGame();
	}
	
	public void onClickNoNewGame()
	{

		ConfirmNewAccDialog.SetActive(false);
	}
	
	public void onClickNewGame()
	{
		ConfirmNewAccDialog.SetActive(true);
	}
	
	/// <summary>
	/// Cached after the first successful lookup, so later clicks open it directly.
	/// </summary>
	string linkgame = string.Empty;
	
	/// <summary>
	/// Reads the file as space- or newline-separated pairs of platform name and link, and opens the
	/// link paired with "Android". For the text "iOS a Android b", i visits 0 and 2 and picks b.
	/// </summary>
	IEnumerator startGetLinkUpdate()
	{
		string path = linkServer + "LinkGame.txt";
		if (!linkServer.Contains("127.0.0.1"))
		{
			path += "?t=" + UnityEngine.Random.Range(0.0f, 1.0f);
		}
		
		using (WWW www = new WWW(path))
		{
			yield return www;
			
			// Re-enabled before the error check, so a failed fetch still lets the player click
			// again.
			btnupgradeVersion.interactable = true;
			
			if (www.error != null)
			{
				Debug.Log("LinkGame Error:" + www.error);
				yield break;
			}
			else
			{
				string txt = www.text;
				string[] list = txt.Split(new char[]{' ','\n'});
				string OS = string.Empty;
				
				OS = "Android";
				
				for(int i = 0;i< list.Length; i+=2)
				{
					if (list[i] == OS)
					{
						linkgame = list[i+1];
						Application.OpenURL(linkgame);
						
						yield break;
					}
				}
				
				yield break;
			}
		}
	}
	
	void getIPServer()
	{
		StartCoroutine(startGetIPServer());
	}
	
	void getClientCommonConfig()
	{
		StartCoroutine(startgetClientCommonConfig());
	}
	
	/// <summary>
	/// Downloads the client config JSON; success or giving up marks configs loaded and moves
	/// WaitClientConfig on to Connect.
	/// </summary>
	IEnumerator startgetClientCommonConfig()
	{
		string path = linkServer + "client_config.json";
		if (!linkServer.Contains("127.0.0.1"))
		{
			path += "?t=" + UnityEngine.Random.Range(0.0f, 1.0f);
		}
		
		using (WWW www = new WWW(path))
		{
			yield return www;
			
			if (www.error != null)
			{
				yield return new WaitForSeconds(1);
				
				// Each retry waits 1 s first. A failure with count 0 restarts the download and the
				// count becomes 1; a second failure restarts again and the count becomes 2. The
				// third failure gives up, and the step moves on without the config.
				if (retryGetClientConfigFileCount < 2)
				{
					getClientCommonConfig();
				}
				else
				{
					retryGetClientConfigFileCount = 0;
					
					if (currentServerInfoStep == ServerInfoStep.WaitClientConfig)
					{
						SetNextServerInfoLoadingStep(ServerInfoStep.Connect);
					}
					
					sIsClientConfigsLoaded = true;
				}
				
				retryGetClientConfigFileCount++;
				yield break;
			}
			else
			{
				sIsClientConfigsLoaded = true;
				
				string txt = www.text;
				JSONNode texts = JSON.Parse(txt);
				
				// The login flag defaults to off and is turned on only by the key checked below.
				Zalo.b_ZingLoginEnable = false;
				
				if (texts != null)
				if (texts.Count > 0)
				{
					JSONNode configList = texts;
					if (configList != null)
					if (configList.Count > 0)
					{
						if (configList["CLIENT_FEATURE_LOGIN_ZINGME"] != null)
						{
							Zalo.b_ZingLoginEnable = configList["CLIENT_FEATURE_LOGIN_ZINGME"].AsBool;
						}
					}
				}
			
				retryGetClientConfigFileCount = 0;
				
				www.Dispose();
				
				if (currentServerInfoStep == ServerInfoStep.WaitClientConfig)
				{
					SetNextServerInfoLoadingStep(ServerInfoStep.Connect);
				}
			}
		}
	}
	
	/// <summary>
	/// Downloads the server list JSON with the same three-try retry as the client config, but
	/// without the random query value.
	/// </summary>
	IEnumerator startGetIPServer()
	{
		string path = linkServer + "server_android_v027.json";
		
		using (WWW www = new WWW(path))
		{
			yield return www;
			
			if (www.error != null)
			{
				yield return new WaitForSeconds(1);
				
				if(retryGetServerIPFileCount < 2)
				{
					getIPServer();
				}
				else
				{
					retryGetServerIPFileCount = 0;
					
					if (currentServerInfoStep == ServerInfoStep.WaitServersIP)
					{
						SetNextServerInfoLoadingStep(ServerInfoStep.GetClientConfig);
					}
					
					sIsServerInfosLoaded = true;
				}
				
				retryGetServerIPFileCount++;
				yield break;
			}
			else
			{
				sIsServerInfosLoaded = true;
				
				string txt = www.text;
				JSONNode texts = JSON.Parse(txt);
				if (texts != null)
				if (texts.Count > 0)
				{
					JSONNode serverList = texts;
					if (serverList != null)
					if (serverList.Count > 0)
					{
						// Random.Range on ints excludes the upper bound, so with 3 entries this
						// picks 0, 1 or 2. The chosen host and port become current only if its
						// port parses as an integer. The lists are then rebuilt from every entry
						// whose port parses, and serverListIndex keeps the chosen entry's index.
						int index = UnityEngine.Random.Range(0, serverList.Count);
						string portStr = (string)serverList[index]["port"];
						int portParsed;
						if (int.TryParse(portStr, out portParsed))
						{
							UserData.serverIP = (string)serverList[index]["host"];
							UserData.serverPort = portParsed;
							
							UserData.serverIPList.Clear();
							UserData.serverPortList.Clear();
							UserData.serverListIndex = index;
							
							for (int i=0;i<serverList.Count;i++)
							{
								if (int.TryParse((string)serverList[i]["port"], out portParsed))
								{
									UserData.serverIPList.Add((string)serverList[i]["host"]);
									UserData.serverPortList.Add(portParsed);
								}
							}
						}
					}
				}
				
				retryGetServerIPFileCount = 0;
				
				www.Dispose();
				
				if (currentServerInfoStep == ServerInfoStep.WaitServersIP)
				{
					SetNextServerInfoLoadingStep(ServerInfoStep.GetClientConfig);
				}
			}
		}
	}
	
	/// <summary>
	/// Disables the upgrade button while the status is fetched; the coroutine re-enables it only
	/// when the file's button mode is 1.
	/// </summary>
	void getStatusServer(bool force = false)
	{
		if (curStatusServer == -1 || force)
		{
			btnupgradeVersion.interactable = false;
			
			StartCoroutine(startGetStatusServer());
		}
	}
	
	/// <summary>
	/// Invoked 5 s after a failed status download. Resetting curStatusServer lets getStatusServer
	/// run again when Update re-enters GetServerStatus.
	/// </summary>
	void RetryGetStatusServer()
	{
		curStatusServer = -1;
		SetNextServerInfoLoadingStep(ServerInfoStep.GetServerStatus);
	}
	
	IEnumerator startGetStatusServer()
	{
		string path = linkServer + "StatusGame.txt";
		if (!linkServer.Contains("127.0.0.1"))
		{
			path += "?t=" + UnityEngine.Random.Range(0.0f, 1.0f);
		}
		
		using (WWW www = new WWW(path))
		{
			yield return www;
			
			if (www.error != null)
			{
				Debug.Log("StatusGame Error:" + www.error);
				Invoke("RetryGetStatusServer", 5);
				yield break;
			}
			else
			{
				string txt = www.text;
				Utils.debug(txt);
				
				// Removing \r first makes CRLF and LF files split into the same lines.
				string[] list = txt.Replace("\r", string.Empty).Split(new char[] {'\n'});

				if (!int.TryParse(list[0], out curStatusServer))
				{
					curStatusServer = 1;
				}
				
				Utils.debug("curStatusServer:" + curStatusServer);
				
				// Any status other than 1 leaves the server machine in WaitServerStatus with this
				// dialog showing; only a "try" callback that returns status 1 moves it on.
				if (curStatusServer == 1)
				{
					SetNextServerInfoLoadingStep(ServerInfoStep.GetServersIP);
				}
				else
				{
					cleanhandlelanguage();
					
					upgradeVersion.SetActive(true);
					titleupgradeVersion.text = list[1];
					contentupgradeVersion.text = list[2];
					txtbtnupgradeVersion.text = list[3];

					int parseValue;
					if (int.TryParse(list[4], out parseValue))
					{
						if (parseValue == 0)
						{
							btnupgradeVersion.gameObject.SetActive(false);
						}
						else if (parseValue == 1)
						{
							btnupgradeVersion.interactable = true;
							btnupgradeVersion.gameObject.SetActive(true);
							
							currentLinkStatusCallback = list[5];
						}
					}
				}
				
				www.Dispose();
			}
		}
	}
	
	/// <summary>
	/// Removes every HandleMutilLanguagesItem under the dialog, inactive ones included, before the
	/// dialog takes the status file's texts.
	/// </summary>
	void cleanhandlelanguage()
	{
		HandleMutilLanguagesItem[] items = upgradeVersion.GetComponentsInChildren<HandleMutilLanguagesItem>(true);
		for (int i = 0;i < items.Length;i++){
	     	Destroy (items[i] as HandleMutilLanguagesItem);
		}
	}
	
	public void onClick_ResetProfile()
	{
		// This also deletes USER_ID and USER_SESSION, which Connect reads, so the next start
		// counts as a new player.
		PlayerPrefs.DeleteAll();
	}
	
	void getEventBackGround()
	{
		if (!isLoadEventBackground)
		{
			isLoadEventBackground = true;
			StartCoroutine(startGetEventBackground());
		}
	}

	/// <summary>
	/// The file names an asset bundle on the same server; the sprite inside it with that same name
	/// becomes the background.
	/// </summary>
	IEnumerator startGetEventBackground()
	{
		string path = linkServer + "EventBackground.txt";
		if (!linkServer.Contains("127.0.0.1"))
		{
			path += "?t=" + UnityEngine.Random.Range(0.0f, 1.0f);
		}
		string txt = string.Empty;
		
		using (WWW www = new WWW(path))
		{
			yield return www;
			
			if (www.error != null)
			{
				Debug.Log("www.error " + www.error);
				isLoadEventBackground = false;
				yield break;
			}
		
			txt = www.text;
			string name = txt;
			
			// "0" or an empty file means no event background.
			if (name != "0" && name != string.Empty)
			{
				string path2 = linkServer + name;
				// Fetched through the cache with version 1, so a bundle already cached for this
				// URL at that version is reused.
				using (WWW www2 = WWW.LoadFromCacheOrDownload(path2, 1))
				{
					yield return www2;
					
					if (www2.error != null)
					{
						Debug.Log("startGetEventBackground:" + www2.error);
						Debug.Log("path2:" + path2);
						isLoadEventBackground = false;
						yield break;
					}
					else
					{
						AssetBundle bundle = www2.assetBundle;
						AssetBundleRequest  assetRequest = bundle.LoadAssetAsync(txt, typeof (Sprite));
						yield return assetRequest;
						Sprite spr = assetRequest.asset as Sprite;
						background.sprite = spr;
						
						www2.Dispose();
					}
				}
			}
			
			www.Dispose();
		}
	}
	// add log track server
	void getServerTrackFlag()
	{
		StartCoroutine(startGetServerTrackFlag());
	}
	
	/// <summary>
	/// Sets the analytics flag from the first line of the flag file; a failed download leaves the
	/// flag unchanged.
	/// </summary>
	IEnumerator startGetServerTrackFlag()
	{
		string path = linkServer + "TrackFlag.txt";
		if (!linkServer.Contains("127.0.0.1"))
		{
			path += "?t=" + UnityEngine.Random.Range(0.0f, 1.0f);
		}
		
		using (WWW www = new WWW(path))
		{
			yield return www;
			
			if (www.error != null)
			{
				yield break;
			}
			else
			{
				string txt = www.text;
			
				string[] list = txt.Replace("\r", string.Empty).Split(new char[] {'\n'});
				
				int parseValue;
				// A first line of 1 turns analytics on, any other number leaves the setting as it
				// was, and a non-number turns it off.
				if (list[0] != null && int.TryParse(list[0], out parseValue))
				{
					if (parseValue == 1)
					{
						UserData.sUseGoogleAnalysis = true;
					}
				}
				else
				{
					UserData.sUseGoogleAnalysis = false;
				}
				Debug.Log("Analysis:" + UserData.sUseGoogleAnalysis);
				
				www.Dispose();
			}
		}
	}
	#region Sprite loading variables
	/// <summary>
	/// LoadingAllData treats both names arrays being null as its first frame.
	/// </summary>
	private string[] spriteFileName = null;
	private string[] animFileName = null;
	
	/// <summary>
	/// -1 means the list is empty or used up, and LoadingAllData skips it.
	/// </summary>
	private int spriteListIndex = -1;
	private int animListIndex = -1;
	
	/// <summary>
	/// Arrays are filled on the first frame of Textures2D and Anim; each index is the next asset to
	/// load and is set to -1 when its step ends.
	/// </summary>
	private SkeletonDataAsset[] animations = null;
	private int currentAnimIndex = 0;
	
	private Sprite[] sprites = null;
	private int currentSprIndex = 0;
	#endregion
	
	/// <summary>
	/// While true, Update returns at once; set by showUpgradeVersion and cleared only by
	/// onClickUpgradeVersion_Close.
	/// </summary>
	bool isNeedUpgradeVersion = false;
}
