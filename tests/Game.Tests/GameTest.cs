// The jobs' tests start alike: a fresh scene, a fresh server stand-in on free loopback ports (its CDN reached as the HTTP proxy),
// and the loading scene that the player builds, run by the game's own code until it loads the play scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected GameServerHost server = new GameServerHost();
	readonly IWebProxy defaultProxy = HttpClient.DefaultProxy;

	// what the game logs as an error while the test runs, written to the test's output at its end
	protected readonly List<string> errors = new List<string>();
	readonly ITestOutputHelper output;

	protected GameTest(ITestOutputHelper output = null)
	{
		this.output = output;
		Application.logMessageReceived += OnLog;
		Engine.Reset();
		Engine.persistentDataPath = Path.Combine(Path.GetTempPath(), "farm-test-" + Guid.NewGuid().ToString("N"));
		server.Start(0, 0);
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.HttpPort);
		Engine.RegisterScene("LoadingScene", Program.BuildLoadingScene);
		Engine.RegisterScene("PlayScene", delegate { });
	}

	// the start as the player runs it: the loading scene to PlayScene, the player logged in and synced
	protected void LoadToPlayScene()
	{
		var log = new System.Collections.Generic.List<string>();
		Application.LogCallback keep = (message, stack, type) => { lock (log) log.Add(message); };
		Application.logMessageReceived += keep;
		Engine.LoadScene("LoadingScene");
		string gaveUp = null;
		bool reached = Engine.RunUntil(() => Application.loadedLevelName == "PlayScene" || (gaveUp = Program.GaveUp()) != null, 60f);
		Application.logMessageReceived -= keep;
		Assert.True(reached, "PlayScene not reached; last log: " + string.Join(" | ", log.GetRange(Math.Max(0, log.Count - 15), Math.Min(15, log.Count))));
		Assert.Null(gaveUp);
	}

	// runs frames until the condition holds (a reply handled, a value shown)
	protected static void RunUntil(Func<bool> condition, float seconds = 10f)
	{
		Assert.True(Engine.RunUntil(condition, seconds), "condition not met within " + seconds + " s");
	}

	// a scene object as the editor leaves it: T on a new object (under parent), each empty public or [SerializeField] field of
	// an engine type given a child (UI) object of its own (arrays: n of them), their fields too down to depth; Awake runs once wired
	protected static T Make<T>(Transform parent = null, int n = 4, int depth = 2) where T : Component
	{
		return (T)Make(typeof(T), parent, n, depth);
	}

	// scene objects taken out of what Make built
	protected static void Drop(params Component[] parts)
	{
		foreach (Component c in parts) UnityEngine.Object.DestroyImmediate(c.gameObject);
	}

	// a scroll view as the panels hold one: its rect, container and page dots
	protected static ScrollViewController Scroll(Transform parent)
	{
		ScrollViewController sv = Make<ScrollViewController>(parent, depth: 1);
		sv.prefab_dotBarItem.AddComponent<Image>();
		sv.container_item.AddComponent<RectTransform>();
		return sv;
	}

	static object Make(Type type, Transform parent, int n, int depth)
	{
		GameObject go = new GameObject(type.Name, typeof(RectTransform));
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		object made = type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : go.AddComponent(type);
		for (Type t = type; depth > 0 && t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsNotSerialized || f.GetValue(made) != null) continue;
				Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				if (e.IsAbstract || (e != typeof(GameObject) && !typeof(Component).IsAssignableFrom(e))) continue;
				if (!f.FieldType.IsArray) {
					f.SetValue(made, Make(e, go.transform, n, depth - 1));
					continue;
				}
				Array a = Array.CreateInstance(e, n);
				for (int i = 0; i < n; i++) a.SetValue(Make(e, go.transform, n, depth - 1), i);
				f.SetValue(made, a);
			}
		}
		go.SetActive(true);
		return made;
	}

	protected virtual void OnLog(string text, string stack, LogType type)
	{
		if (type != LogType.Log && type != LogType.Warning) lock (errors) errors.Add((text + " | " + stack).Replace("\n", " / "));
	}

	public virtual void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		foreach (string e in new HashSet<string>(errors)) output?.WriteLine(e);
		// the screens' static flags outlive the scene: back to a new game's, with every screen closed
		ShopHandler.isShow = PotAlbumManager.isShow = PotAlbumManager.s_bIsAlbumReady = BirdHouseControl.isShow = DogHouseControl.isShow = false;
		DogSkillControl.isShow = LevelUpControl.isShow = PetController.isShow = UITrophyControl.isShow = UserData.s_isInFriendGarden = false;
		InterfaceHandler.s_isStateLock = DogPlayHouseHandler.isLockItem = PetRoomController.s_lockAllBtns = PetInfo.lockLevelUpPopUp = false;
		PopUpUnlockChestHandler.lockChest = true;
		// nor does a next start know this server: its port may be another listener's by then
		UserData.serverIP = string.Empty;
		UserData.serverPort = 0;
		InterfaceHandler.s_havePopUp.Clear();
		Engine.Reset();
		server.Stop();
		HttpClient.DefaultProxy = defaultProxy;
		GameServerHost.DmsOn = GameServerHost.DmsGoogleOn = GameServerHost.DmsZaloOn = GameServerHost.HasCheat = GameServerHost.EventsOn = false;
	}
}
