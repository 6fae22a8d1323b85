// Stand-in for the Unity engine core (UnityEngine): objects, game objects, components, transforms, the lifecycle,
// coroutines, Instantiate/Destroy, and EngineLoop, the frame loop and scene loading the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool dying, destroyed;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => this == o as Object;
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object
		{
			var go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
				return (T)original.MemberwiseClone();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = Clone(go, null, map);
			foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
				CopyFields(c, c.GetType(), c is MonoBehaviour ? typeof(MonoBehaviour) : typeof(Component), map);
			if (go.activeSelf || go.IsPrefab)
				copy.SetActive(true);
			return (T)map[original];
		}

		static GameObject Clone(GameObject o, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(o.name) { activeSelf = parent != null && o.activeSelf };
			var t = g.transform;
			t.SetParent(parent, false);
			t.localPosition = o.transform.localPosition;
			t.localScale = o.transform.localScale;
			t.rotation = o.transform.rotation;
			((RectTransform)t).sizeDelta = ((RectTransform)o.transform).sizeDelta;
			map[o] = g;
			map[o.transform] = t;
			foreach (var c in o.components.Skip(1))
			{
				var n = (Component)c.MemberwiseClone();
				n.gameObject = g;
				if (n is MonoBehaviour b)
					b.awoken = b.started = b.live = false;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (var child in o.transform.children)
				Clone(child.gameObject, t, map);
			return g;
		}

		// Serialized-style copy: references into the cloned hierarchy are remapped, containers and [Serializable] objects copied.
		static void CopyFields(object o, Type type, Type stop, Dictionary<object, object> map)
		{
			for (; type != stop; type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(o, Copy(f.GetValue(o), map));
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsValueType)
				return v;
			if (map.TryGetValue(v, out var m) || v is Object)
				return m ?? v;
			var type = v.GetType();
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++)
					n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l)
			{
				var n = (IList)Activator.CreateInstance(type);
				foreach (var e in l)
					n.Add(Copy(e, map));
				return n;
			}
			if (v is IDictionary d)
			{
				var n = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in d)
					n[Copy(e.Key, map)] = Copy(e.Value, map);
				return n;
			}
			if (!type.IsDefined(typeof(SerializableAttribute), false))
				return v;
			var s = map[v] = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			CopyFields(s, type, typeof(object), map);
			return s;
		}

		// Done at the end of the frame, as in Unity.
		public static void Destroy(Object obj)
		{
			EngineLoop.pending.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).persistent = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool prefab, persistent;

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, while Unity gives objects outside UI a plain
			// Transform.
			components.Add(transform = new RectTransform { gameObject = this });
			all.Add(this);
		}

		public GameObject gameObject => this;
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && !dying && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool IsPrefab => prefab || transform.parent != null && transform.parent.gameObject.IsPrefab;

		public void SetActive(bool value)
		{
			activeSelf = value;
			Sync();
		}

		// Brings every behaviour in the hierarchy in line with its active/enabled state (Awake, OnEnable, OnDisable).
		internal void Sync()
		{
			foreach (var c in components.ToArray())
				(c as MonoBehaviour)?.Sync();
			foreach (var t in transform.children.ToArray())
				t.gameObject.Sync();
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.requiredComponent) == null)
					AddComponent(r.requiredComponent);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			// Serialized fields are never null after Unity loads a component: events, arrays and lists start empty.
			for (var t = type; t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
					{
						if (f.FieldType.IsArray)
							f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
						else if (f.FieldType == typeof(Events.UnityEvent) || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
							f.SetValue(c, Activator.CreateInstance(f.FieldType));
					}
			components.Add(c);
			(c as MonoBehaviour)?.Sync();
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(gameObject, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !g.activeInHierarchy)
				return;
			found.AddRange(g.components.OfType<T>());
			foreach (var t in g.transform.children)
				Collect(t.gameObject, includeInactive, found);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started, live;
		bool on = true;

		public bool enabled
		{
			get => on;
			set { on = value; Sync(); }
		}

		internal void Sync()
		{
			if (gameObject.activeInHierarchy && !dying && !awoken)
			{
				awoken = true;
				EngineLoop.Call(this, "Awake");
			}
			bool active = gameObject.activeInHierarchy && !dying;
			if (!active)
				StopAllCoroutines();
			if (live == (active && on))
				return;
			live = !live;
			EngineLoop.Call(this, live ? "OnEnable" : "OnDisable");
		}

		public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

		public Coroutine StartCoroutine(string methodName) => Begin((IEnumerator)EngineLoop.Find(GetType(), methodName).Invoke(this, null), methodName);

		Coroutine Begin(IEnumerator routine, string method)
		{
			var c = new Coroutine { owner = this, routine = routine, method = method };
			c.stack.Push(routine);
			EngineLoop.routines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);
		public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
		public void StopCoroutine(string methodName) => Stop(c => c.method == methodName);
		public void StopAllCoroutines() => Stop(c => true);

		void Stop(Func<Coroutine, bool> match)
		{
			foreach (var c in EngineLoop.routines.ToArray())
				if (ReferenceEquals(c.owner, this) && match(c))
					c.End();
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			var o = new T();
			// Only OnEnable is called here; Unity calls Awake before it.
			EngineLoop.Call(o, "OnEnable");
			return o;
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			// Position only adds up the local offsets of the parents and ignores their rotation
			// and scale, unlike Unity's full transform hierarchy. Rotation is likewise stored as
			// given and never combined with a parent's.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set => SetParent(value);
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			var world = position;
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
				position = world;
			gameObject.Sync();
		}

		public void SetAsLastSibling()
		{
			parent.children.Remove(this);
			parent.children.Add(this);
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		public Vector3 anchoredPosition3D
		{
			get => localPosition;
			set => localPosition = value;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Coroutine waitFor;
		internal float resumeAt;
		internal int frame = EngineLoop.frame;
		internal bool done;

		internal Coroutine()
		{
		}

		internal void End()
		{
			done = true;
			EngineLoop.routines.Remove(this);
		}

		// Runs the routine up to its next yield that waits (null, WaitForSeconds, an unfinished Coroutine).
		internal void Step()
		{
			while (!done)
			{
				if (waitFor != null && !waitFor.done || Time.time + 1e-4f < resumeAt)
					return;
				waitFor = null;
				var top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					if (stack.Count == 0)
						End();
					continue;
				}
				if (done)
					return;
				switch (top.Current)
				{
					case IEnumerator nested:
						stack.Push(nested);
						break;
					case Coroutine other:
						waitFor = other;
						return;
					case WaitForSeconds wait:
						resumeAt = Time.time + wait.seconds;
						return;
					default:
						return;
				}
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// Host side of the stand-in engine: the frame loop and scene building that Unity itself would do.
	public static class EngineLoop
	{
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Object> pending = new List<Object>();
		internal static int frame;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string resourcesPath;

		public static bool QuitRequested { get; set; }
		public static Func<string, GameObject> SceneBuilder { get; set; }

		public static string ResourcesPath
		{
			get
			{
				foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (var d = new DirectoryInfo(start); resourcesPath == null && d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "src/Assets/Resources")))
							resourcesPath = Path.Combine(d.FullName, "src/Assets/Resources");
				return resourcesPath ?? "";
			}
			set => resourcesPath = value;
		}

		// The most-derived parameterless instance method of that name, at any access level (null if none).
		internal static MethodInfo Find(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out var m))
			{
				for (var t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
				methods[(type, name)] = m;
			}
			return m;
		}

		internal static void Call(object o, string name)
		{
			// An exception thrown by a callback reaches the caller, and through EngineLoop.Frame
			// the host, whereas Unity logs it and goes on with the frame.
			Find(o.GetType(), name)?.Invoke(o, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		public static void Frame(float deltaTime = 1f / 60f)
		{
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			frame++;
			Input.NextFrame();
			InControl.InputManager.Update();
			var behaviours = GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
			foreach (var b in behaviours)
				if (b.live && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			// Only Start and Update run each frame. FixedUpdate and LateUpdate, which Unity also
			// calls, are never called here.
			foreach (var b in behaviours)
				if (b.live && b.started)
					Call(b, "Update");
			foreach (var c in routines.ToArray())
				if (c.frame != frame)
					c.Step();
			foreach (var a in GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<AudioSource>())
				a.Advance(deltaTime);
			while (pending.Count > 0)
			{
				var o = pending[0];
				pending.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.dying)
				return;
			o.dying = true;
			if (o is GameObject g)
			{
				g.Sync();
				foreach (var t in g.transform.children.ToArray())
					DestroyNow(t.gameObject);
				foreach (var c in g.components.ToArray())
					DestroyNow(c);
				g.transform.parent?.children.Remove(g.transform);
				GameObject.all.Remove(g);
			}
			if (o is Component component)
			{
				if (component is MonoBehaviour b)
				{
					b.Sync();
					if (b.awoken)
						Call(b, "OnDestroy");
				}
				component.gameObject.components.Remove(component);
			}
			o.destroyed = true;
		}

		// Unloads the current scene (every root that is not DontDestroyOnLoad or a prefab) and activates the host-built one.
		public static GameObject LoadScene(string name)
		{
			// Unlike Unity's LoadScene, which completes in the next frame, the old scene is
			// destroyed and the new root is active before this returns.
			foreach (var g in GameObject.all.ToArray())
				if (g.transform.parent == null && !g.persistent && !g.prefab)
					DestroyNow(g);
			var root = SceneBuilder(name);
			root.SetActive(true);
			return root;
		}

		// Loads a host-built asset: its OnEnable runs once its fields are set, as after Unity deserializes it.
		public static void LoadAsset(ScriptableObject asset)
		{
			Call(asset, "OnEnable");
		}

		// Ends the running game: every object, coroutine, input device and pending quit (a host starting anew).
		public static void Reset()
		{
			foreach (var g in GameObject.all.ToArray())
				if (g.transform.parent == null)
					DestroyNow(g);
			routines.Clear();
			pending.Clear();
			QuitRequested = false;
			Time.timeScale = 1f;
			InControl.InputManager.Reset();
		}

		// Marks a host-built object as a prefab asset (build it inactive, or mark it before adding components).
		public static void MakePrefab(GameObject root)
		{
			root.prefab = true;
			root.Sync();
		}
	}
}
