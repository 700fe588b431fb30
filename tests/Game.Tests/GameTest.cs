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
		// Each test saves to a directory of its own, so no saved data carries over from another
		// test.
		Engine.persistentDataPath = Path.Combine(Path.GetTempPath(), "farm-test-" + Guid.NewGuid().ToString("N"));
		// Port 0 lets the system pick free ports. The chosen HTTP port is read back on the next
		// line.
		server.Start(0, 0);
		// The game's HTTP requests go through the server's HTTP port, which answers as the CDN.
		// The former proxy is restored in Dispose.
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
		// The condition also records Program.GaveUp, so a load the game abandons ends the wait
		// early and fails the Assert.Null below.
		bool reached = Engine.RunUntil(() => Application.loadedLevelName == "PlayScene" || (gaveUp = Program.GaveUp()) != null, 60f);
		Application.logMessageReceived -= keep;
		// At most the last 15 lines are shown. With 4 lines logged, the range is 0 to 4.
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

	// a coin that a slot's gold stack drops: it falls, then waits to be picked
	protected static CoinHandler Coin(Transform prefabs)
	{
		CoinHandler coin = Make<CoinHandler>(prefabs, depth: 0);
		coin.tDropOut = Make<TweenPosition>(coin.transform);
		coin.tFlyUp = Make<TweenPosition>(coin.transform);
		coin.coinSprite = Make<SpriteRenderer>(coin.transform);
		// Both tweens start off so the coin keeps still until dropped. Finishing the drop calls
		// OnCoinDroppedOut.
		coin.tDropOut.enabled = coin.tFlyUp.enabled = false;
		coin.pf_effect = Make<Transform>(prefabs).gameObject;
		coin.tDropOut.SetOnFinished(coin.OnCoinDroppedOut);
		return coin;
	}

	// the play scene's garden that the friend and pet jobs go through: the HUD's menu and money, the garden with its slot and coin,
	// the pets, the friend and stranger lists and the mail panel with its diary
	protected class PlayGarden
	{
		public InterfaceHandler menu;
		public PropertyController props;
		public NotifyController notify;
		public GardenManager garden;
		public BGObjectsHandler bg;
		public FriendListPanel friends;
		public FriendStrangerListPanel strangers;
		public MailPanelHandler mail;
	}

	protected static PlayGarden BuildGarden()
	{
		PlayGarden s = new PlayGarden();
		Transform root = new GameObject("PlayScene", typeof(RectTransform)).transform;
		root.gameObject.SetActive(false);
		Transform prefabs = new GameObject("prefabs", typeof(RectTransform)).transform;
		// The prefabs stay inactive for good, so only the copies made from them ever run.
		prefabs.gameObject.SetActive(false);
		Make<Camera>(root);
		Make<SoundManager>(root); s.notify = Make<NotifyController>(root); FlyingObjectControl fly = Make<FlyingObjectControl>(root);
		fly.prefabResource = Make<FlyingResourceItem>(prefabs).gameObject;
		fly.prefabObject = Make<TweenPosition>(prefabs).gameObject;
		fly.prefabObject.AddComponent<Image>();
		Make<FlyingObjectControl2>(root).prefabResource = Make<FlyingResourceItem>(prefabs).gameObject;
		Make<DecorManager>(root); Make<EffectBackgroundController>(root); Make<UpgradePotBtnHandler>(root); Make<FocusController>(root); Make<PopuplistManager>(root);
		Make<InteractiveDialogHandler>(root); Make<ShelfHandler>(root, depth: 1); Make<PetController>(root, depth: 1); Make<FriendInfoHandler>(root, depth: 1);
		s.props = Make<PropertyController>(root, depth: 1);
		foreach (GameObject go in new[] { s.props.goGold, s.props.goDiamond, s.props.goExp, s.props.goHappyExp }) go.AddComponent<Animation>();
		WeatherController weather = Make<WeatherController>(root, depth: 1);
		foreach (GameObject go in new[] { weather.bgDay, weather.bgNight, weather.day_change, weather.night_change }) go.AddComponent<SpriteRenderer>();
		Make<PopUpUnlockChestHandler>(root);
		FriendListPanel friends = s.friends = Make<FriendListPanel>(root, depth: 1);
		// These parts are the objects Make built for the fields. They are dropped and rebuilt by
		// Scroll, which adds the image and rect it needs.
		Drop(friends.scrollViewNeighbors, friends.cPanelFB);
		friends.scrollViewNeighbors = Scroll(friends.transform);
		friends.friendAvatarObj = FriendItem(prefabs);
		friends.JennyAvatar = FriendItem(prefabs);
		friends.zaloConnect.AddComponent<Button>(); friends.facebookConnect.AddComponent<Button>();
		FriendStrangerListPanel strangers = s.strangers = Make<FriendStrangerListPanel>(root, depth: 1);
		Drop(strangers.scrollViewNeighbors);
		strangers.scrollViewNeighbors = Scroll(strangers.transform);
		strangers.friendAvatarObj = FriendItem(prefabs);
		MailPanelHandler mail = s.mail = Make<MailPanelHandler>(root, depth: 1);
		Drop(mail.viewContainer, mail.viewContainerLog, mail.cPanel);
		mail.viewContainer = Scroll(mail.transform);
		mail.viewContainerLog = Scroll(mail.transform);
		mail.connectZaloItem.AddComponent<Button>(); mail.connectFacebookItem.AddComponent<Button>();
		mail.logItemPrefab = Make<DogLogItem>(prefabs).gameObject;
		InterfaceHandler menu = s.menu = Make<InterfaceHandler>(root, depth: 1);
		Drop(menu.shopScript, menu.eventBonusDiamonScript, menu.stockScript, menu.trophyScript, menu.setttingScript, menu.questScript, menu.friendListScript,
			menu.dailyRewardScript, menu.helpNewScript, menu.gardenPotHintController);
		menu.trophyScript = Make<UITrophyControl>(menu.transform, depth: 0);
		// The menu gets the panel built above, so the menu and the test act on the same panel.
		menu.friendListScript = friends;
		menu.enabled = false;
		BGObjectsHandler bg = s.bg = Make<BGObjectsHandler>(root);
		bg.enabled = false;
		bg.dogBehaviour.petSke = bg.dogSke; bg.dogBehaviour.foodSke = bg.boneSke;
		bg.catBehaviour.petSke = bg.catSke; bg.catBehaviour.foodSke = bg.catFoodSke;
		bg.penguinBehaviour.petSke = bg.penguinSke; bg.penguinBehaviour.foodSke = bg.penguinFoodSke;
		s.garden = Make<GardenManager>(root, depth: 1);
		SlotHandler slot = Make<SlotHandler>(prefabs);
		slot.gameObject.AddComponent<BoxCollider2D>();
		slot.gameObject.AddComponent<Animation>();
		// The pick zone points back at its own gold stack.
		slot.goldStack.pickZoneScript.script = slot.goldStack;
		slot.goldStack.prefabCoin = Coin(prefabs).gameObject;
		s.garden.slotPrefab = slot.gameObject;
		foreach (Transform t in new[] { root, prefabs })
			foreach (SkeletonRenderer anim in t.GetComponentsInChildren<SkeletonRenderer>(true)) anim.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		root.gameObject.SetActive(true);
		Engine.RunFrames(2);
		menu.tBtnEffect.gameObject.SetActive(false);
		return s;
	}

	// a friend's avatar in the friend lists: its picture, frame, name, level and the marks of what the dog sniffed out
	protected static GameObject FriendItem(Transform parent)
	{
		GameObject item = Make<Button>(parent).gameObject;
		item.AddComponent<Image>();
		foreach (string mark in new[] { "ImageGold", "ImageBug", "ImageWorm", "ImageDog" }) Make<Image>(item.transform).gameObject.name = mark;
		// This hides just the four marks made so far. The frame, name and level made after it stay
		// shown.
		foreach (Transform mark in item.transform) mark.gameObject.SetActive(false);
		Make<Image>(item.transform).gameObject.name = "FrameAvatar";
		Make<Text>(item.transform).gameObject.name = "FriendName";
		Make<Text>(item.transform).gameObject.name = "LevelText";
		return item;
	}

	// another player of the same server, on a connection of its own
	protected sealed class OtherPlayer : IDisposable
	{
		readonly System.Net.Sockets.TcpClient client;
		readonly BinaryReader reader;
		readonly BinaryWriter writer;
		public readonly string Id;

		public OtherPlayer(int port)
		{
			client = new System.Net.Sockets.TcpClient("127.0.0.1", port);
			reader = new BinaryReader(client.GetStream());
			writer = new BinaryWriter(client.GetStream());
			// The connection logs in at once, and Id is the user id the server replies with.
			Id = Send<Farm.LoginRequest, Farm.LoginResponse>(Farm.CommandId.LOGIN, new Farm.LoginRequest()).UserId;
		}

		public TRes Send<TReq, TRes>(Farm.CommandId id, TReq request)
		{
			MemoryStream m = new MemoryStream();
			ProtoBuf.Serializer.Serialize(m, request);
			// The length counts the two-byte command id as well as the body; a 10-byte body is
			// sent as 12, then the id, then the 10 bytes.
			writer.Write((int)m.Length + 2);
			writer.Write((short)id);
			writer.Write(m.ToArray());
			writer.Flush();
			// Replies to other commands arriving on this connection are read in full and dropped,
			// so the stream stays in step until the reply with the sent id comes.
			while (true) {
				int length = reader.ReadInt32();
				short got = reader.ReadInt16();
				byte[] body = reader.ReadBytes(length - 2);
				if (got == (short)id) return ProtoBuf.Serializer.Deserialize<TRes>(new MemoryStream(body));
			}
		}

		public void Dispose()
		{
			client.Close();
		}
	}

	static object Make(Type type, Transform parent, int n, int depth)
	{
		GameObject go = new GameObject(type.Name, typeof(RectTransform));
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		// GameObject and Transform are not added as components. The object already carries them,
		// and its transform is the RectTransform.
		object made = type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : go.AddComponent(type);
		// Fields are wired from T down through its bases, stopping at the engine's own types. A
		// depth of 0 wires nothing.
		for (Type t = type; depth > 0 && t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				// Only fields the editor would show are filled: public or [SerializeField], not
				// [NonSerialized], and still null after the field initializers.
				if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsNotSerialized || f.GetValue(made) != null) continue;
				Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				// Abstract types cannot be added, and only GameObject or Component fields can be
				// made. Other fields stay null, ScriptableObject ones included.
				if (e.IsAbstract || (e != typeof(GameObject) && !typeof(Component).IsAssignableFrom(e))) continue;
				if (!f.FieldType.IsArray) {
					f.SetValue(made, Make(e, go.transform, n, depth - 1));
					continue;
				}
				Array a = Array.CreateInstance(e, n);
				// Each element is an object of its own, with its own fields wired one level less
				// deep.
				for (int i = 0; i < n; i++) a.SetValue(Make(e, go.transform, n, depth - 1), i);
				f.SetValue(made, a);
			}
		}
		go.SetActive(true);
		return made;
	}

	protected virtual void OnLog(string text, string stack, LogType type)
	{
		// Only errors, asserts and exceptions are kept, with the stack on one line.
		if (type != LogType.Log && type != LogType.Warning) lock (errors) errors.Add((text + " | " + stack).Replace("\n", " / "));
	}

	public virtual void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		// Each distinct error is written once, and nothing is written when no output helper was
		// given.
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
