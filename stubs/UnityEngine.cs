// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's
// scripts call, with no rendering, physics or scene files. Engine is the frame loop a host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only the name, with "(Clone)" added, and the tag are copied, and anything that is not a
		/// GameObject throws. Unity's Instantiate accepts any Object and also copies the original's
		/// components and children.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var source = (GameObject)original;
			return new GameObject(source.name + "(Clone)") { tag = source.tag };
		}
		public static T FindObjectOfType<T>() where T : Component
		{
			return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			AddComponent<Transform>();
			if (inScene) Engine.Objects.Add(this);
		}
		public Transform transform => GetComponent<Transform>();
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only sets the flag. Unity also sends OnEnable or OnDisable to the object's scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		/// <summary>
		/// Awake is left to the next Engine.Step. Unity calls Awake on an added script at once when
		/// its object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component => GetComponents<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
		/// <summary>The first active object with that name.</summary>
		public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field that ignores the parent. Unity's position is in world space and follows
		/// the parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }
		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}
		public Transform GetChild(int index) => children[index];
		/// <summary>The direct child with that name, active or not.</summary>
		public Transform FindChild(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);
	}

	public class MonoBehaviour : Behaviour
	{
		class Invocation { public string method; public float left, repeat; }
		readonly List<Invocation> invocations = new List<Invocation>();
		readonly List<(string name, IEnumerator routine)> routines = new List<(string, IEnumerator)>();
		internal bool awoken, started;

		public static void print(object message) => Console.WriteLine(message);
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Invocation { method = methodName, left = time, repeat = repeatRate });
		}
		/// <summary>Runs the named IEnumerator method up to its first yield, then once a frame.</summary>
		public void StartCoroutine(string methodName, object value)
		{
			// Whatever the routine yields is ignored, and it resumes every frame. Unity waits on
			// yielded instructions such as WaitForSeconds.
			var routine = (IEnumerator)Send(methodName, value);
			if (routine.MoveNext()) routines.Add((methodName, routine));
		}
		public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);

		/// <summary>Calls the method of that name, public or private, if the script has one.</summary>
		internal object Send(string methodName, params object[] args)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			return method?.Invoke(this, method.GetParameters().Length == 0 ? null : args);
		}
		internal void RunTimers()
		{
			foreach (var invocation in invocations.ToList())
			{
				invocation.left -= Time.deltaTime;
				if (invocation.left > 0) continue;
				if (invocation.repeat > 0) invocation.left += invocation.repeat;
				else invocations.Remove(invocation);
				Send(invocation.method);
			}
			foreach (var r in routines.ToList())
			{
				if (routines.Contains(r) && !r.routine.MoveNext()) routines.Remove(r);
			}
		}
	}

	public static class Engine
	{
		/// <summary>Scene names by build index, and what builds a scene's objects when it loads.</summary>
		public static string[] BuildOrder = new string[0];
		public static Action<string> BuildScene;
		public static float FrameTime = 0.02f;
		public static KeyCode KeyDown;
		public static bool Quitted;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static string pendingScene;

		public static void Reset()
		{
			Objects.Clear();
			pendingScene = null;
			PlayerPrefs.values.Clear();
			Time.timeScale = 1;
			KeyDown = KeyCode.None;
			Quitted = false;
			Advertisements.Advertisement.initialized = false;
		}

		/// <summary>One frame: Awake and Start where due, Update, then Invoke and coroutine timers.</summary>
		public static void Step()
		{
			LoadPendingScene();
			foreach (var b in Live()) if (!b.awoken) { b.awoken = true; b.Send("Awake"); }
			foreach (var b in Live()) if (!b.started) { b.started = true; b.Send("Start"); }
			foreach (var b in Live()) if (b.started) b.Send("Update");
			foreach (var b in Objects.ToList().SelectMany(o => o.GetComponents<MonoBehaviour>())) b.RunTimers();
			LoadPendingScene();
		}
		static IEnumerable<MonoBehaviour> Live() =>
			Objects.ToList().SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled && b.gameObject.activeInHierarchy);

		/// <summary>Sends OnTriggerEnter or OnTriggerExit to the scripts of the object entered.</summary>
		public static void Trigger(GameObject target, Collider other, bool enter)
		{
			foreach (var b in target.GetComponents<MonoBehaviour>()) b.Send(enter ? "OnTriggerEnter" : "OnTriggerExit", other);
		}

		static void LoadPendingScene()
		{
			if (pendingScene == null) return;
			string scene = pendingScene;
			pendingScene = null;
			Objects.Clear();
			Application.loadedLevel = Array.IndexOf(BuildOrder, scene);
			BuildScene(scene);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName => loadedLevel < 0 ? "" : Engine.BuildOrder[loadedLevel];

		/// <summary>Replaces the scene at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			if (Array.IndexOf(Engine.BuildOrder, name) < 0) Console.WriteLine("Scene '" + name + "' is not in the build");
			else Engine.pendingScene = name;
		}
		public static void LoadLevel(int index) => LoadLevel(Engine.BuildOrder[index]);
		public static void Quit()
		{
			Engine.Quitted = true;
			Console.WriteLine("Application.Quit");
		}
		public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => Engine.FrameTime * timeScale;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held in memory only and cleared by Engine.Reset. Unity saves PlayerPrefs between runs.
		/// </summary>
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void DeleteKey(string key) => values.Remove(key);
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.KeyDown == key;
	}

	/// <summary>
	/// Load never returns null here and makes an object outside the scene list. Unity returns null
	/// for a path with no asset.
	/// </summary>
	public static class Resources
	{
		/// <summary>The prefabs are art, not written: a blank placeholder named after the path.</summary>
		public static Object Load(string path, Type systemTypeInstance) => new GameObject(path, false);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		/// <summary>Spherical interpolation along the shorter arc, t clamped to 0..1.</summary>
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
			double wa = 1 - t, wb = t;
			if (dot < 0.9995)
			{
				double angle = Math.Acos(dot), sin = Math.Sin(angle);
				wa = Math.Sin((1 - t) * angle) / sin;
				wb = Math.Sin(t * angle) / sin;
			}
			var q = new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
			float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00}, {w:0.00})";
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { buildIndex = Application.loadedLevel };
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour { }
}
