// Stand-in for the Unity engine (namespace UnityEngine): not Unity's code, only the members that this
// project's scripts call, written from those calls, and a host loop (Engine) that does for the scripts
// what Unity does: Awake, Start, FixedUpdate, a plain physics step, Update, SendMessage and Destroy.
// Nothing is rendered or heard; scenes and prefabs are built in code by the host (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object counts as null.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Engine.CopyTree(source, map);
			List<Component> clones = new List<Component>();
			// Every field of each clone, private ones too, is copied from its original (CopyTree
			// uses MemberwiseClone) before the remapping below; Unity's Instantiate copies only
			// serialized fields and leaves the others at their initial values.
			foreach (object o in map.Values) if (o is Component) clones.Add((Component)o);
			// Fields that point into the original hierarchy are pointed at the clones.
			foreach (Component c in clones)
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly) f.SetValue(c, Engine.Remap(f.GetValue(c), map));
			copy.transform.parentTransform = null;
			copy.name = source.name + "(Clone)";
			foreach (Component c in clones) if (c is MonoBehaviour) Engine.Call(c, "Awake");
			return (Object)map[original];
		}

		public static void Destroy(Object o) {
			if (o) Engine.pendingDestroy.Add(o);
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.keptOnLoad = true;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool inScene = true, keptOnLoad;
		public bool activeSelf { get; internal set; } = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; internal set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform) {
			this.name = name;
			if (withTransform) transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			// Like Unity's serializer, public lists and arrays left null start empty.
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.GetValue(c) == null && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
					f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
			components.Add(c);
			// Awake runs here as soon as the component is added, even when the object is inactive;
			// Unity holds Awake back until the object first becomes active.
			if (c is MonoBehaviour && inScene) Engine.Call(c, "Awake");
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) if (c is T) return (T)c;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.scene) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.scene.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Transform transform { get { return owner.transform; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		internal Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				// As in Unity, the world position and rotation are kept.
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}
	}

	public class Renderer : Component {
		public int sortingOrder;
	}

	public class Sprite : Object {
		public Rect rect;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class Mesh : Object {
		public Bounds bounds;
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Camera : Behaviour {
		public Color backgroundColor;
		/// <summary>
		/// aspect stays 0 unless something sets it; Unity computes it from the screen or target
		/// size.
		/// </summary>
		public float aspect;
	}

	public class AudioSource : Behaviour {
		public float volume = 1f, pitch = 1f;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true until it is set back by hand; Unity clears it when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time {
		public static float timeScale = 1f, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
		public static int frameCount;
	}

	public static class Input {
		// The device's tilt: the host sets it.
		public static Vector3 acceleration;
	}

	public static class Application {
		public static string loadedLevelName = "";
		// Where save files go (Easy Save 2's stand-in writes there); the GAME_DATA variable points it elsewhere.
		public static string persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? "savedata";
		// The host's scenes, by name: each builds its objects, as Unity's scene files hold them.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static void LoadLevel(string name) {
			foreach (GameObject go in Engine.scene.ToArray())
				if (go.transform.parent == null && !go.keptOnLoad) Engine.DestroyNow(go);
			loadedLevelName = name;
			Action build;
			// A name with no registered scene still destroys the old objects and leaves an empty
			// level; Unity logs an error for an unknown level and keeps the current scene.
			if (scenes.TryGetValue(name, out build)) build();
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live in memory only and are lost when the process ends; Unity's PlayerPrefs are
		/// written to disk and outlast a run.
		/// </summary>
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) ? (int)v : 0; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Resources {
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static Object Load(string path) {
			GameObject prefab;
			return prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}
		// The host's prefabs, by path.
		public static void Add(string path, GameObject prefab) { prefabs[path] = Engine.Prefab(prefab); }
	}

	// The host loop: one Frame() runs one frame of the active scene objects.
	public static class Engine {
		public const float step = 0.02f;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void Frame() {
			Time.frameCount++;
			Time.unscaledDeltaTime = step;
			Time.realtimeSinceStartup += step;
			Time.deltaTime = step * Time.timeScale;
			List<MonoBehaviour> todo;
			while ((todo = Live().FindAll(b => !b.started)).Count > 0)
				foreach (MonoBehaviour b in todo) { b.started = true; Call(b, "Start"); }
			// As in Unity, no fixed step runs while the time scale is 0.
			if (Time.timeScale > 0) {
				// Exactly one FixedUpdate pass and one physics move run per frame, and every frame
				// is 0.02 s; Unity runs as many fixed steps as the elapsed time calls for, zero or
				// more.
				foreach (MonoBehaviour b in Live()) if (Ticked(b)) Call(b, "FixedUpdate");
				foreach (GameObject go in scene.ToArray()) {
					Rigidbody2D body = go.rigidbody2D;
					if (body && !body.isKinematic && go.activeInHierarchy) {
						go.transform.position += (Vector3)(body.velocity * Time.deltaTime);
						go.transform.rotation = go.transform.rotation * Quaternion.Euler(0, 0, body.angularVelocity * Time.deltaTime);
					}
				}
			}
			foreach (MonoBehaviour b in Live()) if (Ticked(b)) Call(b, "Update");
			while (pendingDestroy.Count > 0) {
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (!o) continue;
				if (o is GameObject) DestroyNow((GameObject)o);
				else { ((Component)o).gameObject.components.Remove((Component)o); o.destroyed = true; }
			}
		}

		// Runs frames for the given seconds of real time.
		public static void Run(float seconds) {
			for (float t = 0; t < seconds - step / 2; t += step) Frame();
		}

		// Ends every object, prefab, scene, saved preference and clock: a new start, as a fresh run of the game.
		public static void Reset() {
			foreach (GameObject go in scene.ToArray()) DestroyNow(go);
			pendingDestroy.Clear();
			Resources.prefabs.Clear();
			Application.scenes.Clear();
			Application.loadedLevelName = "";
			PlayerPrefs.values.Clear();
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Time.realtimeSinceStartup = 0;
			Input.acceleration = Vector3.zero;
			AudioController.Clear();
			Analytics.gua.hits.Clear();
			Ads.interstitials = 0;
		}

		static bool Ticked(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Live() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) list.Add((MonoBehaviour)c);
			return list;
		}

		// Calls a message method, public or private, as Unity does.
		internal static void Call(Component c, string name, object arg = null) {
			string key = c.GetType().FullName + "." + name + (arg == null ? "" : "/1");
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length == (arg == null ? 0 : 1)) m = mi;
				methods[key] = m;
			}
			if (m != null) {
				try { m.Invoke(c, arg == null ? null : new object[] { arg }); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}

		// Takes an object out of the scene, as a prefab: not ticked, not found, only copied by Instantiate.
		public static GameObject Prefab(GameObject go) {
			go.inScene = false;
			scene.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		internal static void DestroyNow(GameObject go) {
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			scene.Remove(go);
		}

		internal static GameObject CopyTree(GameObject source, Dictionary<object, object> map) {
			GameObject go = new GameObject(source.name, false);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			foreach (Component c in source.components) {
				Component clone = c.Clone();
				if (c is MonoBehaviour) ((MonoBehaviour)clone).started = false;
				go.components.Add(clone);
				map[c] = clone;
			}
			go.transform = (Transform)map[source.transform];
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, map);
			return go;
		}

		// A cloned field's value: what points into the copied hierarchy points at the copy; lists and arrays are copied.
		internal static object Remap(object value, Dictionary<object, object> map) {
			object mapped;
			if (value == null || value is Delegate) return null;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Array) {
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList l = (IList)Activator.CreateInstance(value.GetType());
				foreach (object o in (IList)value) l.Add(Remap(o, map));
				return l;
			}
			return value;
		}
	}
}
