// The start: does the Unity player's part. It builds the loading scene's objects, loads that scene and runs frames until the game loads
// the play scene (exit 0), gives up on a loading step (exit 1) or makes no progress within the time limit (exit 2).
// PLAYER_DATA names the folder of the saved PlayerPrefs (default: the engine's folder under the user's home); the CDN is reached through http_proxy.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const float TIME_LIMIT = 90f;
	const string SERVER_STEP = "Serverinfo loading step:";
	const string GAME_STEP = "Game loading step:";

	static string s_serverStep = "None";
	static string s_gameStep = "None";

	public static int Main()
	{
		string dataPath = Environment.GetEnvironmentVariable("PLAYER_DATA");
		if (!string.IsNullOrEmpty(dataPath))
		{
			Engine.persistentDataPath = dataPath;
		}
		Console.WriteLine("player: PlayerPrefs in " + Application.persistentDataPath);
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY")))
		{
			Console.WriteLine("player: http_proxy is not set, the CDN is asked directly");
		}
		Application.logMessageReceived += KeepStep;

		Engine.RegisterScene("LoadingScene", BuildLoadingScene);
		Engine.RegisterScene("PlayScene", delegate { });
		Engine.LoadScene("LoadingScene");

		string reason = null;
		bool ended = Engine.RunUntil(() => Application.loadedLevelName == "PlayScene" || (reason = GaveUp()) != null, TIME_LIMIT);
		int code = reason != null ? 1 : ended ? 0 : 2;
		if (code == 0)
		{
			Console.WriteLine("reached PlayScene");
		}
		else
		{
			Console.Error.WriteLine("stopped at server step " + s_serverStep + ", game step " + s_gameStep + ": "
				+ (reason ?? "no PlayScene after " + TIME_LIMIT + " s"));
		}
		Engine.Reset();
		return code;
	}

	// the steps as LoadingSceneController logs them
	static void KeepStep(string message, string stackTrace, LogType type)
	{
		if (message.StartsWith(SERVER_STEP))
		{
			s_serverStep = message.Substring(SERVER_STEP.Length);
		}
		else if (message.StartsWith(GAME_STEP))
		{
			s_gameStep = message.Substring(GAME_STEP.Length);
		}
	}

	// what the loading scene shows when it stops waiting, null while it goes on
	public static string GaveUp()
	{
		if (Engine.quitRequested)
		{
			return "the game quit";
		}
		LoadingSceneController loading = LoadingSceneController.instance;
		if (loading == null)
		{
			return null;
		}
		if (loading.errorWindow.activeSelf)
		{
			return "no connection to the game server " + UserData.serverIP + ":" + UserData.serverPort;
		}
		if (loading.upgradeVersion.activeSelf)
		{
			return "server status panel: " + loading.titleupgradeVersion.text + " " + loading.contentupgradeVersion.text;
		}
		if (loading.notSupportDialog.activeSelf)
		{
			return "device not supported";
		}
		LoadingMessageBoxHandler box = LoadingMessageBoxHandler.instance;
		if (box != null && box.container.activeSelf)
		{
			return "message: " + box.contentText.text;
		}
		return null;
	}

	// the loading scene: built inactive and wired, then switched on, so that every Awake sees its fields set
	public static void BuildLoadingScene()
	{
		GameObject userObject = new GameObject("UserData");
		userObject.SetActive(false);
		UserData user = userObject.AddComponent<UserData>();
		user.errorText = Add<Text>(userObject, "ErrorText");
		user.relogDialog = Window(userObject, "RelogDialog");
		user.chooseSnsTypeDialog = Window(userObject, "ChooseSnsTypeDialog");
		user.webView = userObject.AddComponent<WebViewHandler>();

		GameObject canvas = new GameObject("Canvas");
		canvas.SetActive(false);
		LoadingSceneController loading = canvas.AddComponent<LoadingSceneController>();
		loading.resManager = canvas.AddComponent<ResourceManager>();
		canvas.AddComponent<LoadingMainAsset>().enabled = false;
		canvas.AddComponent<LoadingOtherAsset>().enabled = false;
		loading.background = Add<Image>(canvas, "Background");
		loading.anim = Add<SkeletonAnimation>(canvas, "Anim");
		loading.gameIDText = Add<Text>(canvas, "GameID");
		loading.logText = Add<Text>(canvas, "Log");
		loading.loadingBaarUI = Bar(canvas, "LoadingBar");
		loading.subLoadingBaarUI = Bar(canvas, "SubLoadingBar");
		loading.subLoadingBaarUI.gameObject.SetActive(false);
		loading.btnResetProfile = Add<Button>(canvas, "BtnResetProfile").gameObject;
		loading.errorWindow = Window(canvas, "ErrorWindow");
		loading.ConfirmNewAccDialog = Window(canvas, "ConfirmNewAccDialog");
		loading.notSupportDialog = Window(canvas, "NotSupportDialog");
		loading.upgradeVersion = Window(canvas, "UpgradeVersion");
		loading.titleupgradeVersion = Add<Text>(loading.upgradeVersion, "Title");
		loading.contentupgradeVersion = Add<Text>(loading.upgradeVersion, "Content");
		loading.btnupgradeVersion = Add<Button>(loading.upgradeVersion, "BtnUpgrade");
		loading.txtbtnupgradeVersion = Add<Text>(loading.btnupgradeVersion.gameObject, "Text");
		loading.btnClose = Add<Button>(loading.upgradeVersion, "BtnClose").gameObject;

		LoadingMessageBoxHandler box = Add<LoadingMessageBoxHandler>(canvas, "MessageBox");
		box.container = Window(box.gameObject, "Container");
		box.titleText = Add<Text>(box.container, "Title");
		box.contentText = Add<Text>(box.container, "Content");
		box.okBtnText = Add<Text>(Add<Button>(box.container, "BtnOk").gameObject, "Text");

		userObject.SetActive(true);
		canvas.SetActive(true);
		// the scene's logo intro ends with an event that calls startLoad (no code calls it); with no art the intro takes no time
		loading.Invoke("startLoad", 0f);
	}

	static T Add<T>(GameObject parent, string name) where T : Component
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child.AddComponent<T>();
	}

	static GameObject Window(GameObject parent, string name)
	{
		GameObject window = Add<Image>(parent, name).gameObject;
		window.SetActive(false);
		return window;
	}

	static ProgressBarController Bar(GameObject parent, string name)
	{
		ProgressBarController bar = Add<ProgressBarController>(parent, name);
		bar.fill = Add<Image>(bar.gameObject, "Fill");
		bar.txtPercent = Add<Text>(bar.gameObject, "Percent");
		return bar;
	}
}
