// Stands in for the Unity engine: built-in components kept as plain data (cameras, renderers, colliders, particles, animation, text mesh, canvas group).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	// Nothing is drawn: screen, viewport and world coordinates are the same.
	public sealed class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Color backgroundColor { get; set; } = Color.black;

		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Behaviour b in Engine.s_Behaviours) if (b is Camera c && c.isActiveAndEnabled) list.Add(c);
				return list.ToArray();
			}
		}
		public static int allCamerasCount { get { return allCameras.Length; } }

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ScreenToViewportPoint(Vector3 position) { return position; }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
		public Vector3 ViewportToScreenPoint(Vector3 position) { return position; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public sealed class MeshRenderer : Renderer { }

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public bool isTrigger { get; set; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public sealed class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing; } }
		public float emissionRate { get; set; } = 10f;
		public bool loop { get; set; } = true;
		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_Playing = true; m_Paused = false; }
		public void Pause() { m_Paused = m_Playing; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_Playing = m_Paused = false; }
		/// <summary>
		/// Does nothing here. Unity's ParticleSystem.Clear removes all particles already emitted.
		/// </summary>
		public void Clear() { }
	}

	// No clips exist: Play records which animation is running until Stop.
	public sealed class Animation : Behaviour
	{
		string m_Playing;
		public bool isPlaying { get { return m_Playing != null; } }
		public bool IsPlaying(string name) { return m_Playing == name; }
		public bool Play() { return Play(""); }
		public bool Play(string animation)
		{
			m_Playing = animation;
			// Always returns true here, even for a name that no clip has. Unity's Animation.Play
			// returns false when the animation cannot be played.
			return true;
		}
		public void Stop() { m_Playing = null; }
		public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
	}

	public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}
