// Stands in for the Unity engine: the player loop (lifecycle calls, coroutines, Invoke, destruction, scene loading) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	// The host's side of the engine (the player program and the tests):
	//   Engine.RegisterScene(name, builder)   a scene that Application.LoadLevel(name) builds by calling builder; its build index is the order of registration
	//   Engine.LoadScene(name)                loads a scene now, as the player does with the first scene
	//   Engine.Step() / Step(deltaTime)       runs one frame (no argument: the wall-clock time since the previous frame)
	//   Engine.RunFrames(n[, deltaTime])      runs n frames
	//   Engine.RunUntil(condition, seconds)   runs frames in real time until condition holds (true) or the seconds pass (false)
	//   Engine.Reset()                        destroys every object, forgets scenes and PlayerPrefs in memory; the clocks go on, as the process and its statics do
	//   Engine.persistentDataPath             the folder behind Application.persistentDataPath (settable)
	//   Engine.quitRequested                  true once the code has called Application.Quit()
	public static class Engine
	{
		public static string persistentDataPath { get; set; } = DefaultDataPath();
		public static bool quitRequested { get; internal set; }

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly List<Coroutine> s_Routines = new List<Coroutine>();
		static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<string> s_Scenes = new List<string>();
		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static string s_PendingScene;
		static AsyncOperation s_PendingLoad;
		static double s_LastStep = -1;
		static bool s_QuitCalled;
		internal static bool s_EndOfFrame;

		static string DefaultDataPath()
		{
			string home = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			return Path.Combine(string.IsNullOrEmpty(home) ? Path.GetTempPath() : home, "unity3d", Application.companyName, Application.productName);
		}

		public static void RegisterScene(string name, Action builder)
		{
			if (!s_Scenes.Contains(name)) s_Scenes.Add(name);
			s_Builders[name] = builder;
		}

		public static void LoadScene(string name)
		{
			RequestLoad(name);
			DoLoad();
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Step(); }
		public static void RunFrames(int count, float deltaTime) { for (int i = 0; i < count; i++) Step(deltaTime); }

		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			var watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed.TotalSeconds > seconds) return false;
				double start = s_Clock.Elapsed.TotalMilliseconds;
				Step();
				int frameMs = Application.targetFrameRate > 0 ? 1000 / Application.targetFrameRate : 16;
				int rest = frameMs - (int)(s_Clock.Elapsed.TotalMilliseconds - start);
				Thread.Sleep(Math.Max(rest, 1));
			}
			return true;
		}

		public static void Step()
		{
			double now = s_Clock.Elapsed.TotalSeconds;
			float dt = s_LastStep < 0 ? 1f / 60f : (float)Math.Min(now - s_LastStep, Time.maximumDeltaTime);
			Step(dt);
		}

		public static void Step(float deltaTime)
		{
			s_LastStep = s_Clock.Elapsed.TotalSeconds;
			if (s_PendingScene != null) DoLoad();
			Time.Advance(deltaTime);
			foreach (Behaviour b in s_Behaviours.ToArray()) if (b.m_Live && !b.m_Started) StartBehaviour(b);
			if (Time.time - Time.fixedTime > Time.maximumDeltaTime) Time.fixedTime = Time.time - Time.maximumDeltaTime;
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				foreach (Behaviour b in s_Behaviours.ToArray()) if (b.m_Live && b.m_Started) Call(b, "FixedUpdate");
			}
			foreach (Behaviour b in s_Behaviours.ToArray())
			{
				if (!b.m_Live) continue;
				if (!b.m_Started) StartBehaviour(b);
				if (b.m_Live) Call(b, "Update");
			}
			RunInvokes();
			RunRoutines(false);
			foreach (Behaviour b in s_Behaviours.ToArray()) if (b.m_Live && b.m_Started) Call(b, "LateUpdate");
			s_EndOfFrame = true;
			RunRoutines(true);
			s_EndOfFrame = false;
			foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				s_Destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (quitRequested && !s_QuitCalled)
			{
				s_QuitCalled = true;
				foreach (Behaviour b in s_Behaviours.ToArray()) if (!b.m_Destroyed) Call(b, "OnApplicationQuit");
			}
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Routines.RemoveAll(r => r.m_Done);
		}

		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (go.m_Transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Routines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Scenes.Clear();
			s_Builders.Clear();
			s_PendingScene = null;
			s_PendingLoad = null;
			s_LastStep = -1;
			quitRequested = s_QuitCalled = false;
			Application.s_LoadedLevelName = "";
			Application.targetFrameRate = -1;
			PlayerPrefs.Forget();
			Time.Reset();
		}

		internal static AsyncOperation RequestLoad(string name)
		{
			s_PendingScene = name;
			return s_PendingLoad = new AsyncOperation();
		}

		internal static AsyncOperation RequestLoad(int index)
		{
			if (index >= 0 && index < s_Scenes.Count) return RequestLoad(s_Scenes[index]);
			Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.");
			return null;
		}

		static void DoLoad()
		{
			string name = s_PendingScene;
			AsyncOperation op = s_PendingLoad;
			s_PendingScene = null;
			s_PendingLoad = null;
			foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
			Application.s_LoadedLevelName = name;
			Time.s_LevelLoadTime = Time.time;
			s_Builders.TryGetValue(name, out Action builder);
			if (builder == null) Debug.LogWarning("Scene '" + name + "' has no builder: it loads empty.");
			else
			{
				try { builder(); }
				catch (Exception e) { Debug.LogException(e); }
			}
			foreach (Behaviour b in s_Behaviours.ToArray()) if (b.m_Live) Call(b, "OnLevelWasLoaded", Application.loadedLevel);
			op?.Complete();
		}

		static void StartBehaviour(Behaviour b)
		{
			b.m_Started = true;
			if (Call(b, "Start") is IEnumerator routine && b is MonoBehaviour mb && b.m_Live) mb.StartCoroutine(routine);
		}

		// Awake once the object is active, OnEnable / OnDisable as the behaviour goes live or not; coroutines stop with the object.
		internal static void Refresh(Behaviour b)
		{
			if (b.m_Destroyed) return;
			bool active = b.gameObject.activeInHierarchy;
			if (active && !b.m_Awoken)
			{
				b.m_Awoken = true;
				Call(b, "Awake");
			}
			bool live = active && b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy;
			if (live && !b.m_Live)
			{
				b.m_Live = true;
				Call(b, "OnEnable");
			}
			else if (!live && b.m_Live)
			{
				b.m_Live = false;
				Call(b, "OnDisable");
			}
			if (!b.gameObject.activeInHierarchy && b is MonoBehaviour mb) StopRoutines(mb, r => true);
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) if (c is Behaviour b) Refresh(b);
			foreach (Transform child in go.m_Transform.m_Children.ToArray()) RefreshTree(child.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			lock (s_Methods)
			{
				if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
				for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition) { found = m; break; }
					}
				}
				s_Methods[key] = found;
				return found;
			}
		}

		internal static object Call(Object target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 0);
			return m == null ? null : Call(target, m, null);
		}

		static void Call(Object target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 1);
			if (m != null) Call(target, m, arg);
		}

		internal static object Call(Object target, MethodInfo m, object arg)
		{
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
				return null;
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			s_Routines.Add(c);
			c.Run();
			return c;
		}

		internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine r in s_Routines) if (r.m_Owner == owner && !r.m_Done && match(r)) r.m_Done = true;
		}

		internal static void ResumeWaiting(Coroutine finished)
		{
			foreach (Coroutine r in s_Routines.ToArray()) if (!r.m_Done && r.m_Wait == finished) r.Run();
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine r in s_Routines.ToArray())
			{
				if (r.m_Done || (r.m_Wait is WaitForEndOfFrame) != endOfFrame || !r.Ready()) continue;
				if (!r.m_Owner || !r.m_Owner.gameObject.activeInHierarchy) r.m_Done = true;
				else r.Run();
			}
		}

		sealed class InvokeCall
		{
			public MonoBehaviour target;
			public string method;
			public float time, rate;
			public bool cancelled;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
		{
			s_Invokes.Add(new InvokeCall { target = target, method = method, time = Time.time + Math.Max(time, 0f), rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			foreach (InvokeCall c in s_Invokes) if (c.target == target && (method == null || c.method == method)) c.cancelled = true;
			s_Invokes.RemoveAll(c => c.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return s_Invokes.Exists(c => !c.cancelled && c.target == target && (method == null || c.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeCall c in s_Invokes.ToArray())
			{
				if (c.cancelled || c.time > Time.time) continue;
				if (!c.target)
				{
					c.cancelled = true;
					continue;
				}
				if (c.rate > 0f) c.time += c.rate;
				else c.cancelled = true;
				MethodInfo m = FindMethod(c.target.GetType(), c.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + c.target.GetType().Name + "." + c.method + " couldn't be called.");
				else Call(c.target, m, null);
			}
			s_Invokes.RemoveAll(c => c.cancelled);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.m_Transform.m_Children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray()) if (c is Behaviour b) Disable(b);
				foreach (Component c in go.m_Components.ToArray()) if (c is Behaviour b) Finish(b);
				Transform parent = go.m_Transform.m_Parent;
				if (parent != null) parent.m_Children.Remove(go.m_Transform);
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
				go.m_Destroyed = true;
				s_Objects.Remove(go);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					Disable(b);
					Finish(b);
				}
				c.m_GameObject?.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		static void Disable(Behaviour b)
		{
			if (!b.m_Live) return;
			b.m_Live = false;
			Call(b, "OnDisable");
		}

		static void Finish(Behaviour b)
		{
			if (b is MonoBehaviour mb)
			{
				StopRoutines(mb, r => true);
				CancelInvokes(mb, null);
			}
			if (b.m_Awoken) Call(b, "OnDestroy");
		}
	}

	public static class Time
	{
		internal static float s_LevelLoadTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			// Grows by each frame's delta passed to Step, so runs with a fixed delta get a
			// simulated value. In Unity, realtimeSinceStartup reads the real clock.
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Coroutine.Ready has no case for this type, so a routine yielding it resumes on the next
	/// frame's coroutine pass. In Unity it resumes right after the next FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	// Unity runs a CustomYieldInstruction as a nested routine that yields null while keepWaiting holds.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		bool m_Done;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		/// <summary>
		/// Setting this to false has no effect here, and priority is ignored. In Unity, a false
		/// value holds a scene load back at progress 0.9 until it is set to true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		internal void Complete() { m_Done = true; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal bool m_Done;
		float m_ResumeAt;
		int m_Frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Root = routine;
			m_Stack.Push(routine);
		}

		internal bool Ready()
		{
			if (Time.frameCount <= m_Frame) return false;
			switch (m_Wait)
			{
				case WaitForSeconds _: return Time.time >= m_ResumeAt;
				case Coroutine c: return c.m_Done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		internal void Run()
		{
			while (!m_Done && m_Stack.Count > 0)
			{
				IEnumerator e = m_Stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					Debug.LogException(ex, m_Owner);
					m_Done = true;
					return;
				}
				if (m_Done) return;
				if (!more)
				{
					m_Stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested)
				{
					m_Stack.Push(nested);
					continue;
				}
				m_Wait = y;
				m_Frame = y is WaitForEndOfFrame && !Engine.s_EndOfFrame ? Time.frameCount - 1 : Time.frameCount;
				if (y is WaitForSeconds w) m_ResumeAt = Time.time + w.m_Seconds;
				return;
			}
			m_Done = true;
			Engine.ResumeWaiting(this);
		}
	}
}
