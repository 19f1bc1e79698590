// A plain stand-in of the Unity engine: only what the level's scripts call. Engine.Frame runs a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new ();
		public static List<IEnumerator> routines = new ();
		static HashSet<(MonoBehaviour, string)> done = new ();

		// Awake, then Start, once for each new behaviour, then Update and coroutines.
		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			// Unlike Unity, Awake waits for the next frame instead of running inside AddComponent,
			// and only non-public methods are found, so a public Update never runs.
			foreach (string step in new [] { "Awake", "Start", "Update" })
				foreach (MonoBehaviour m in Component.FindObjectsOfType<MonoBehaviour> ())
					if (done.Add ((m, step)) || step == "Update")
						m.GetType ().GetMethod (step, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke (m, null);
			// Each coroutine steps once a frame and its yielded value is ignored, unlike Unity,
			// which waits on it.
			foreach (IEnumerator r in routines.ToArray ())
				if (!r.MoveNext ())
					routines.Remove (r);
		}
	}

	public class GameObject
	{
		public string name;
		public bool activeSelf = true;
		public List<Component> components = new ();
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<RectTransform> ();
			Engine.objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new () => AddComponent (new T ());
		internal T AddComponent<T> (T c) where T : Component { c.gameObject = this; components.Add (c); return c; }
		public void SetActive (bool value) => activeSelf = value;
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () => gameObject.components.OfType<T> ().FirstOrDefault ();
		public T[] GetComponentsInChildren<T> () => Engine.objects.Where (o => o.transform.IsChildOf (transform)).SelectMany (o => o.components.OfType<T> ()).ToArray ();
		/// <summary>
		/// Only the object's own flag counts, so children of an inactive object are still found,
		/// unlike Unity, which skips them.
		/// </summary>
		public static T[] FindObjectsOfType<T> () => Engine.objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<T> ()).ToArray ();

		// The clone is live: prefabs here are inactive objects.
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Component
		{
			// Only this object's components are copied, shallowly; unlike Unity, its child objects
			// are not cloned.
			GameObject o = new GameObject (original.name);
			o.components.Clear ();
			foreach (Component c in original.gameObject.components)
				o.AddComponent ((Component) c.MemberwiseClone ());
			o.transform = (Transform) o.components [0];
			o.transform.position = position;
			o.transform.rotation = rotation;
			return (T) o.components [original.gameObject.components.IndexOf (original)];
		}
	}

	public class MonoBehaviour : Component
	{
		// Runs to its first yield now, then a step each frame.
		public void StartCoroutine (IEnumerator routine) { if (routine.MoveNext ()) Engine.routines.Add (routine); }
		public void StopCoroutine (IEnumerator routine) => Engine.routines.Remove (routine);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;
		public bool IsChildOf (Transform t) => this == t || parent != null && parent.IsChildOf (t);
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta, anchoredPosition;
	}

	public record struct Vector2 (float x, float y);

	public record struct Vector3 (float x, float y, float z)
	{
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Quaternion { }
	public class Cubemap { }

	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }

	// A fixed camera: it sees 100 by 100 units around the origin.
	public class Camera
	{
		public static Camera main = new ();
		public Vector3 WorldToViewportPoint (Vector3 p) => new Vector3 (p.x / 100 + 0.5f, p.y / 100 + 0.5f, p.z);
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime, timeSinceLevelLoad;
	}

	public static class Mathf
	{
		public static int Clamp (int v, int min, int max) => Math.Clamp (v, min, max);
		public static float Clamp (float v, float min, float max) => Math.Clamp (v, min, max);
		public static float Min (float a, float b) => Math.Min (a, b);
	}

	public static class Random
	{
		static System.Random r = new System.Random ();
		public static int Range (int min, int max) => r.Next (min, max);
		public static float Range (float min, float max) => min + (float) r.NextDouble () * (max - min);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new ();
		public static int GetInt (string key, int value = 0) => prefs.TryGetValue (key, out object v) ? (int) v : value;
		public static float GetFloat (string key, float value = 0) => prefs.TryGetValue (key, out object v) ? (float) v : value;
		public static void SetInt (string key, int value) => prefs [key] = value;
		public static void SetFloat (string key, float value) => prefs [key] = value;
		public static void DeleteAll () => prefs.Clear ();
	}

	public class UnityEvent<T>
	{
		Action<T> listeners;
		public void AddListener (Action<T> listener) => listeners += listener;
		public void Invoke (T value) => listeners?.Invoke (value);
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text; }

	public class Toggle : MonoBehaviour
	{
		bool mIsOn;
		public UnityEvent<bool> onValueChanged = new ();

		// Listeners hear only a change of value.
		public bool isOn {
			get => mIsOn;
			set { if (mIsOn != value) { mIsOn = value; onValueChanged.Invoke (value); } }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public int buildIndex; }

	public static class SceneManager
	{
		// The project's scenes, made in code.
		public static Action<int> build;
		static Scene active;

		public static Scene GetActiveScene () => active;

		public static void LoadScene (int buildIndex)
		{
			// Unlike Unity, the new scene replaces the old one at once rather than at the end of
			// the frame.
			Engine.objects.Clear ();
			Engine.routines.Clear ();
			active.buildIndex = buildIndex;
			Time.timeSinceLevelLoad = 0;
			build (buildIndex);
		}
	}
}
