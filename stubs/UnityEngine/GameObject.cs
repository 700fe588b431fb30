// Stands in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true, m_DontDestroy;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform) Attach(new Transform());
			Engine.s_Objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || !m_ActiveSelf) return false;
				Transform p = m_Transform?.m_Parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.RefreshTree(this);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			if (c is Transform t)
			{
				Transform old = m_Transform;
				m_Transform = t;
				if (old != null)
				{
					t.m_Parent = old.m_Parent;
					t.m_Children.AddRange(old.m_Children);
					foreach (Transform child in t.m_Children) child.m_Parent = t;
					if (t.m_Parent != null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
					t.m_LocalPosition = old.m_LocalPosition;
					t.m_LocalRotation = old.m_LocalRotation;
					t.m_LocalScale = old.m_LocalScale;
					m_Components.Remove(old);
					old.m_Destroyed = true;
				}
				m_Components.Insert(0, t);
				return;
			}
			m_Components.Add(c);
			if (c is Behaviour b) Engine.s_Behaviours.Add(b);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) || componentType.IsInstanceOfType(m_Transform)) return m_Transform;
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
				{
					if (req != null && GetComponent(req) == null) AddComponent(req);
				}
			}
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is Behaviour b) Engine.Refresh(b);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return GetComponent(typeof(T)) is T c ? c : default(T); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components) if (!c.m_Destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return Collect<Component>(type, false, false, true).ToArray(); }
		public T[] GetComponents<T>() { return Collect<T>(typeof(T), false, false, true).ToArray(); }
		public Component GetComponentInChildren(Type type) { return First<Component>(Collect<Component>(type, true, false, false)); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return First(Collect<T>(typeof(T), true, false, includeInactive)); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(typeof(T), true, false, includeInactive).ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Collect<Component>(type, true, false, includeInactive).ToArray(); }
		public T GetComponentInParent<T>() { return First(Collect<T>(typeof(T), false, true, false)); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return Collect<T>(typeof(T), false, true, includeInactive).ToArray(); }

		static T First<T>(List<T> list) { return list.Count > 0 ? list[0] : default(T); }

		List<T> Collect<T>(Type type, bool children, bool parents, bool includeInactive)
		{
			var found = new List<T>();
			Collect(this, type, children, parents, includeInactive, found);
			return found;
		}

		static void Collect<T>(GameObject go, Type type, bool children, bool parents, bool includeInactive, List<T> found)
		{
			if (includeInactive || go.activeInHierarchy)
			{
				foreach (Component c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add((T)(object)c);
			}
			if (children) foreach (Transform child in go.m_Transform.m_Children) Collect(child.gameObject, type, true, false, includeInactive, found);
			if (parents && go.m_Transform.m_Parent != null) Collect(go.m_Transform.m_Parent.gameObject, type, false, true, includeInactive, found);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in Collect<Transform>(typeof(Transform), true, false, false).ConvertAll(t => t.gameObject)) received |= go.Send(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Send(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
				MethodInfo m = value != null ? Engine.FindMethod(c.GetType(), methodName, 1) ?? Engine.FindMethod(c.GetType(), methodName, 0) : Engine.FindMethod(c.GetType(), methodName, 0) ?? Engine.FindMethod(c.GetType(), methodName, 1);
				if (m == null) continue;
				Engine.Call(c, m, value);
				received = true;
			}
			return received;
		}

		public static GameObject Find(string name)
		{
			string first = name.TrimStart('/'), rest = null;
			int slash = first.IndexOf('/');
			if (slash >= 0)
			{
				rest = first.Substring(slash + 1);
				first = first.Substring(0, slash);
			}
			foreach (GameObject go in Engine.s_Objects.ToArray())
			{
				if (go.m_Destroyed || go.name != first || !go.activeInHierarchy) continue;
				if ((slash >= 0 || name.StartsWith("/")) && go.m_Transform.m_Parent != null) continue;
				if (rest == null) return go;
				Transform t = go.m_Transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined in the project simply matches nothing in this stub, unlike
			// Unity, which throws for an undefined tag.
			return Engine.s_Objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject?.m_Transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }
		internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }
		public bool CompareTag(string tag) { return m_GameObject.tag == tag; }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		internal bool m_Awoken, m_Started, m_Live;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_GameObject != null) Engine.Refresh(this);
			}
		}
		public bool isActiveAndEnabled { get { return m_Live; } }
		internal override void OnCloned() { m_Awoken = m_Started = m_Live = false; }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartRoutine(this, routine);
		}
		public void StopCoroutine(IEnumerator routine) { Engine.StopRoutines(this, r => r.m_Root == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopRoutines(this, r => r == routine); }
		public void StopAllCoroutines() { Engine.StopRoutines(this, r => true); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
	}
}
