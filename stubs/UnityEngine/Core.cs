// Plain stand-in for the Unity engine's object model, frame loop and player services, there so the game's scripts run here; written from Unity's documented behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) {} }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) {} }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) {} }

	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string m_Name = "";
		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineLoop.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		// As in Unity, the object goes at the end of the frame.
		public static void Destroy(Object obj) { if (obj) EngineLoop.pendingDestroy.Add(obj); }

		public static T FindObjectOfType<T>() where T : Object {
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (GameObject go in EngineLoop.sceneObjects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t)
							found.Add(t);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool inScene;
		[NonSerialized] internal bool active = true;
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity rejects a tag that the project does
		/// not define.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") {}

		public GameObject(string name, params Type[] components) {
			this.name = name;
			Type transformType = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			transform = (Transform)Activator.CreateInstance(transformType);
			Attach(transform);
			inScene = EngineLoop.assetDepth == 0;
			if (inScene)
				EngineLoop.sceneObjects.Add(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t))
					AddComponent(t);
		}

		internal void Attach(Component c) {
			c.m_GameObject = this;
			components.Add(c);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			active = value;
			if (value)
				EngineLoop.WakeTree(this);
		}

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (!c.destroyed && c is T t)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			if (activeInHierarchy)
				EngineLoop.Walk(this, go => {
					foreach (Component c in go.components)
						if (!c.destroyed && c is T t)
							found.Add(t);
				});
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineLoop.FillSerializedLists(c);
			if (EngineLoop.CanWake(this))
				EngineLoop.Wake(c);
			return c;
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { routine = routine, owner = this };
			EngineLoop.coroutines.Add(c);
			EngineLoop.Step(c);
			return c;
		}
	}

	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal object waitFor;
		internal float resumeAt;
		internal int lastFrame;
	}

	public class AsyncOperation : YieldInstruction {}

	public class Transform : Component {
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[SerializeField] Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform newParent, bool worldPositionStays = true) {
			Vector3 position = this.position, scale = lossyScale;
			Quaternion rotation = this.rotation;
			if (m_Parent != null)
				m_Parent.children.Remove(this);
			m_Parent = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			if (worldPositionStays) {
				this.position = position;
				this.rotation = rotation;
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				m_LocalScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
			}
		}

		public Vector3 position {
			get { return m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation {
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		static Touch[] frameTouches = new Touch[0];
		public static Vector3 mousePosition;
		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch GetTouch(int index) { return frameTouches[index]; }
		/// <summary>
		/// Always false here, so the mouse never counts as pressed; Unity reports the real mouse
		/// button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		// Stand-in hook: the host sets the touches of the coming frame, as the phone's screen would.
		public static void SetTouches(params Touch[] touches) { frameTouches = touches; }
	}

	public struct Resolution {
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen {
		public static int width = 1080, height = 1920;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
	}

	public static class Application {
		public static bool isEditor;
	}

	public static class Debug {
		/// <summary>
		/// Writes to standard output here, so log lines appear among the host's printed screens;
		/// Unity writes to its log.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory and only as ints, so every unlock is lost when the program
		/// ends; Unity's PlayerPrefs also holds floats and strings and saves them to disk.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Resources {
		static Dictionary<string, Func<Object>> makers = new Dictionary<string, Func<Object>>();
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// Stand-in hook: the host registers each placeholder asset; what it builds belongs to no scene.
		public static void Register(string path, Func<Object> make) { makers[path] = make; loaded.Remove(path); }

		public static Object Load(string path) {
			if (!loaded.TryGetValue(path, out Object asset) && makers.TryGetValue(path, out Func<Object> make)) {
				EngineLoop.assetDepth++;
				try { asset = loaded[path] = make(); } finally { EngineLoop.assetDepth--; }
			}
			return asset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		/// <summary>
		/// Unloads nothing here, unlike Unity, which frees assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	// Stand-in for the player's loop: the host calls RunFrame once a frame.
	public static class EngineLoop {
		internal static List<GameObject> sceneObjects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string sceneToLoad;
		internal static int assetDepth;
		static bool building;
		static Dictionary<string, Dictionary<Type, MethodInfo>> messages = new Dictionary<string, Dictionary<Type, MethodInfo>>();

		/// <summary>
		/// Only Awake, Start, Update and LateUpdate are ever sent here. Unlike in Unity, no
		/// FixedUpdate, OnEnable, OnDisable or OnDestroy message reaches a script, and
		/// Physics.Simulate is called once per frame with the frame's time rather than in fixed
		/// steps.
		/// </summary>
		public static void RunFrame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			Physics.Simulate(deltaTime);
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours)
				if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled) {
					b.started = true;
					if (Send(b, "Start") is IEnumerator routine)
						b.StartCoroutine(routine);
				}
			foreach (MonoBehaviour b in behaviours)
				if (!b.destroyed && b.started && b.isActiveAndEnabled)
					Send(b, "Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy))
					c.done = true;
				if (!c.done && c.lastFrame < Time.frameCount && Ready(c))
					Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in behaviours)
				if (!b.destroyed && b.started && b.isActiveAndEnabled)
					Send(b, "LateUpdate");
			foreach (Object o in pendingDestroy.ToArray())
				DestroyNow(o);
			pendingDestroy.Clear();
			sceneObjects.RemoveAll(go => go.destroyed);
			if (sceneToLoad != null)
				LoadScene(sceneToLoad);
		}

		internal static void LoadScene(string name) {
			sceneToLoad = null;
			foreach (GameObject go in sceneObjects)
				DestroyNow(go);
			sceneObjects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			// Objects that the scene builds wake once it is whole, so Awake sees what the scene set.
			building = true;
			try { scenes[name](); } finally { building = false; }
			foreach (GameObject go in sceneObjects.ToArray())
				if (go.transform.parent == null)
					WakeTree(go);
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in sceneObjects)
				if (!go.destroyed)
					foreach (Component c in go.components)
						if (c is MonoBehaviour b)
							list.Add(b);
			return list;
		}

		static object Send(MonoBehaviour b, string message) {
			if (!messages.TryGetValue(message, out Dictionary<Type, MethodInfo> byType))
				messages[message] = byType = new Dictionary<Type, MethodInfo>();
			Type type = b.GetType();
			if (!byType.TryGetValue(type, out MethodInfo method)) {
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				byType[type] = method;
			}
			try {
				return method?.Invoke(b, null);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		static bool Ready(Coroutine c) {
			if (c.waitFor is WaitForSeconds)
				return Time.time >= c.resumeAt;
			if (c.waitFor is Coroutine other)
				return other.done;
			return true;
		}

		internal static void Step(Coroutine c) {
			c.lastFrame = Time.frameCount;
			if (!c.routine.MoveNext()) {
				c.done = true;
				return;
			}
			c.waitFor = c.routine.Current;
			if (c.waitFor is WaitForSeconds w)
				c.resumeAt = Time.time + w.seconds;
			if (c.waitFor is IEnumerator nested)
				c.waitFor = c.owner.StartCoroutine(nested);
		}

		internal static bool CanWake(GameObject go) { return go.inScene && !building && go.activeInHierarchy; }

		internal static void Wake(Component c) {
			if (c is MonoBehaviour b && !b.awoken && !b.destroyed) {
				b.awoken = true;
				Send(b, "Awake");
			}
		}

		internal static void WakeTree(GameObject root) {
			if (!CanWake(root))
				return;
			Walk(root, go => {
				foreach (Component c in go.components.ToArray())
					Wake(c);
			});
		}

		// Visits root and its active descendants in hierarchy order.
		internal static void Walk(GameObject root, Action<GameObject> visit) {
			if (root.destroyed || !root.active)
				return;
			visit(root);
			foreach (Transform child in root.transform.children.ToArray())
				Walk(child.gameObject, visit);
		}

		static void DestroyNow(Object o) {
			if (o.destroyed)
				return;
			if (o is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				go.transform.parent?.children.Remove(go.transform);
				foreach (Component c in go.components)
					c.destroyed = true;
			} else if (o is Component c) {
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from)
					CopyFields(from, pair.Value, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			WakeTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, layer = source.layer };
			go.active = source.active;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null)
				go.transform.SetParent(parent, false);
			foreach (Component c in source.components)
				if (!(c is Transform)) {
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(copy);
					map[c] = copy;
				}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		// As Unity's serializer: public and [SerializeField] fields of serializable types.
		static IEnumerable<FieldInfo> SerializedFields(Type type) {
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
						yield return f;
		}

		static Type ElementType(Type t) {
			if (t.IsArray)
				return t.GetArrayRank() == 1 ? t.GetElementType() : null;
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		}

		static bool Serializable(Type t) {
			Type element = ElementType(t);
			if (element != null)
				return ElementType(element) == null && !element.IsArray && Serializable(element);
			if (t.IsArray || typeof(Delegate).IsAssignableFrom(t))
				return false;
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !(t.Namespace ?? "").StartsWith("System");
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map) {
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && ElementType(value.GetType()) != null) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			if (value != null && !value.GetType().IsValueType && !(value is string)) {
				object copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		// As Unity's serializer does for a new component: its lists and arrays start empty, not null.
		internal static void FillSerializedLists(Component c) {
			foreach (FieldInfo f in SerializedFields(c.GetType()))
				if (f.GetValue(c) == null && ElementType(f.FieldType) != null)
					f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// Stand-in hook: the host registers the code that builds each scene.
		public static void RegisterScene(string name, Action build) { EngineLoop.scenes[name] = build; }
		/// <summary>
		/// The scene is replaced at once here, and the old objects are destroyed before this call
		/// returns; Unity finishes the load in the next frame.
		/// </summary>
		public static void LoadScene(string name) { EngineLoop.LoadScene(name); }

		/// <summary>
		/// Here the whole scene is swapped at the end of the current frame, and the returned
		/// operation carries no progress or completion, unlike Unity's background load.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string name) {
			EngineLoop.sceneToLoad = name;
			return new AsyncOperation();
		}
	}
}
