// Stands in for the Unity engine: UnityEngine.Object (naming, instantiation, destruction, finding) and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		string m_Name = "";
		int m_Id = Interlocked.Increment(ref s_NextId);
		internal bool m_Destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value ?? ""; }
		internal virtual void OnCloned() { }

		public int GetInstanceID() { return m_Id; }
		public override int GetHashCode() { return m_Id; }
		public override bool Equals(object other) { return (other == null || other is Object) && this == (Object)other; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool x = IsNull(a), y = IsNull(b);
			return x || y ? x && y : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// In this stub, any GameObject, even a child, gets its root marked. Unity's
			// DontDestroyOnLoad works only for root GameObjects and only warns for a child.
			if (go) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.s_Objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original) { return Clone(original, null, false, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, false, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		// A copy of the whole object tree: each component is cloned and its references into the copied tree lead to the copies.
		static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// A non-GameObject original is copied field by field, so its arrays, lists and
				// other reference fields stay shared with the original. Unity copies such objects
				// through serialization, which gives the copy its own serialized collections.
				var copy = (Object)original.MemberwiseClone();
				copy.m_Id = Interlocked.Increment(ref s_NextId);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copies = new List<Component>();
			CopyTree(source, map, copies);
			foreach (Component c in copies) RemapFields(c, map, 0);
			var root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			root.m_Transform.m_Parent = null;
			if (parent != null) root.m_Transform.SetParent(parent, worldPositionStays);
			if (position.HasValue)
			{
				root.m_Transform.position = position.Value;
				root.m_Transform.rotation = rotation;
			}
			Engine.RefreshTree(root);
			return (Object)map[original];
		}

		static void CopyTree(GameObject source, Dictionary<object, object> map, List<Component> copies)
		{
			var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, m_ActiveSelf = source.m_ActiveSelf };
			map[source] = go;
			foreach (Component c in source.m_Components)
			{
				// MemberwiseClone carries every field over, private and non-serialized ones
				// included. Unity's Instantiate copies only serialized fields and leaves the rest
				// at their initial values.
				var copy = (Component)c.MemberwiseClone();
				copy.m_Id = Interlocked.Increment(ref s_NextId);
				copy.m_GameObject = go;
				copy.OnCloned();
				go.Attach(copy);
				map[c] = copy;
				copies.Add(copy);
			}
			foreach (Transform child in source.m_Transform.m_Children) CopyTree(child.gameObject, map, copies);
		}

		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static void RemapFields(object target, Dictionary<object, object> map, int depth)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(target);
					object mapped = Remap(value, map, depth);
					if (!ReferenceEquals(value, mapped)) f.SetValue(target, mapped);
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			if (map.TryGetValue(value, out object found)) return found;
			Type t = value.GetType();
			if (value is Object || value is string || t.IsValueType || depth > 8) return value;
			if (value is Delegate d)
			{
				if (d.Target != null && map.TryGetValue(d.Target, out object target) && d.GetInvocationList().Length == 1) return Delegate.CreateDelegate(d.GetType(), target, d.Method);
				return value;
			}
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				map[value] = copy;
				if (t.GetElementType().IsPrimitive) return copy;
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in (IList)value) copy.Add(Remap(item, map, depth + 1));
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object copy = s_MemberwiseClone.Invoke(value, null);
				map[value] = copy;
				RemapFields(copy, map, depth + 1);
				return copy;
			}
			return value;
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// In this stub, only the constructor runs. Unity's CreateInstance also calls Awake and
		/// OnEnable on the new instance.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
}
