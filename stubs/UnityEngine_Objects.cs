// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform) and its frame loop. Unity doesn't run here: this keeps the engine rules
// the scripts rest on (see shared/ENGINE.md) and nothing more. The start (example/) builds each
// scene through Engine.Scenes and runs the frames with Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool destroyed;

		/// <summary>
		/// Destruction happens at once, and no OnDestroy is sent (a script only gets OnDisable);
		/// Unity delays destruction until the end of the current frame's update and calls OnDestroy
		/// on scripts that had been active.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go) Engine.DestroyObject(go);
			else if (obj is Component c && !c.destroyed)
			{
				if (c is Behaviour b && c.gameObject.activeInHierarchy) Engine.Disable(b);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is Behaviour gone) Engine.behaviours.Remove(gone);
			}
		}

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && Dead(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives only the name; Unity's ToString adds the type in brackets, as "Hero
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool self = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Register(this);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>The old alias: active in the hierarchy.</summary>
		public bool active { get { return activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (self == value || destroyed) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy) Engine.Propagate(this, activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (c is Behaviour b) Engine.Added(b);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		/// <summary>Calls the method on every script of the object; an IEnumerator method starts as a
		/// coroutine, as the engine does for a message.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method name that no script defines is skipped silently; Unity's SendMessage, by
			// default RequireReceiver, logs an error when nothing receives the message.
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
				Engine.Send(m, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		/// <summary>The old alias of its object's active state.</summary>
		public bool active { get { return gameObject.activeInHierarchy; } }
	}

	public class Transform : Component
	{
		Transform parent_;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting it keeps the local position.</summary>
		public Transform parent
		{
			get { return parent_; }
			// Unity's parent setter keeps the world position instead, so here an object moves by
			// its new parent's position when it is parented.
			set
			{
				if (parent_ != null) parent_.children.Remove(this);
				parent_ = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Only the parents' positions add up: a parent's rotation and scale play no part,
			// unlike Unity, where a mirrored x scale such as Player.Look's -2 also mirrors the
			// children's positions.
			get { return parent_ == null ? localPosition : parent_.position + localPosition; }
			set { localPosition = parent_ == null ? value : value - parent_.position; }
		}

		/// <summary>
		/// Adds to the local position as given; Unity's default Translate moves along the object's
		/// own rotated axes.
		/// </summary>
		public void Translate(Vector3 v) { localPosition += v; }
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;
		internal bool awoken, started, enabledSent;
		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (enabled_ == value) return;
				enabled_ = value;
				if (!awoken || !gameObject.activeInHierarchy) return;
				if (value) Engine.Enable(this); else Engine.Disable(this);
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool stopped, endOfFrame;
		internal float resumeAt;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = Engine.Invoke(this, methodName, value) as IEnumerator;
			return e == null ? null : Engine.Run(this, methodName, e);
		}
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Run(this, null, routine); }

		/// <summary>Stops the coroutines of that name running now, never one started later.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines)
				if (c.owner == this && c.name == methodName) c.stopped = true;
		}
	}

	/// <summary>
	/// The engine's part: the scene list, the frame loop, messages and coroutines. Not a Unity
	/// type; the start and the tests drive it.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		/// <summary>Scene builders by name; the start registers one for each scene.</summary>
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static string SceneName = "";
		public static bool QuitRequested;
		internal static int FrameCount;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static List<GameObject> building;
		static string pendingScene;
		static bool pendingAdditive;

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

		/// <summary>The active object of that name, or null.</summary>
		public static GameObject Find(string name)
		{
			return objects.FirstOrDefault(o => !o.destroyed && o.activeInHierarchy && o.name == name);
		}

		/// <summary>Builds a scene now: its objects get their fields first and wake when all exist,
		/// in the order they were made. Without additive, the old scene's objects go first.</summary>
		public static void LoadScene(string name, bool additive = false)
		{
			if (!Scenes.ContainsKey(name)) throw new ArgumentException("No scene named " + name);
			if (!additive) foreach (GameObject o in objects.ToList()) if (o.transform.parent == null) DestroyObject(o);
			building = new List<GameObject>();
			Scenes[name]();
			List<GameObject> made = building;
			building = null;
			SceneName = name;
			foreach (GameObject o in made)
				if (!o.destroyed && o.transform.parent == null && o.activeSelf) Propagate(o, true);
		}

		internal static void RequestLoad(string name, bool additive)
		{
			pendingScene = name;
			pendingAdditive = additive;
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			FrameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Behaviour b in Live())
				if (!b.started && b is MonoBehaviour m)
				{
					b.started = true;
					Send(m, "Start", null);
				}
			foreach (Behaviour b in Live())
				if (b.started && b is MonoBehaviour m) Send(m, "Update", null);
			// Trigger messages come after every Update here; in Unity they come from the physics
			// step, which runs before Update at a fixed rate of its own.
			Triggers();
			foreach (var t in timers.Where(t => t.Key <= Time.time).ToList())
			{
				timers.Remove(t);
				t.Value();
			}
			foreach (Coroutine c in coroutines.ToList())
				if (!c.endOfFrame && c.frame < FrameCount && c.resumeAt <= Time.time) Step(c);
			foreach (Coroutine c in coroutines.ToList())
				if (c.endOfFrame) Step(c);
			Input.EndFrame();
			PlayerPrefs.Flush();
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadScene(s, pendingAdditive);
			}
		}

		/// <summary>Runs the frames of that much game time.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < n && !QuitRequested; i++) Frame();
		}

		/// <summary>Empties the world and the engine's state (for the tests).</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToList())
			{
				o.destroyed = true;
				foreach (Component c in o.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			timers.Clear();
			touching.Clear();
			pendingScene = null;
			SceneName = "";
			QuitRequested = false;
			Time.time = 0;
			Time.timeScale = 1;
			Input.Clear();
			UnityEngine.Advertisements.Advertisement.initialized = false;
		}

		/// <summary>Calls action after that much game time (an animation event, say).</summary>
		internal static void After(float seconds, Action action)
		{
			timers.Add(new KeyValuePair<float, Action>(Time.time + seconds, action));
		}

		static IEnumerable<Behaviour> Live()
		{
			return behaviours.Where(b => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy).ToList();
		}

		internal static void Register(GameObject o)
		{
			objects.Add(o);
			if (building != null) building.Add(o);
		}

		internal static void Added(Behaviour b)
		{
			behaviours.Add(b);
			if (building == null && b.gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				if (b is MonoBehaviour m) Send(m, "Awake", null);
			}
			if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Enable(b);
		}

		internal static void Enable(Behaviour b)
		{
			if (b.enabledSent) return;
			b.enabledSent = true;
			if (b is MonoBehaviour m) Send(m, "OnEnable", null);
			else if (b is Animator a)
			{
				a.enables++;
				a.Play("");
			}
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.enabledSent) return;
			b.enabledSent = false;
			if (b is MonoBehaviour m) Send(m, "OnDisable", null);
		}

		/// <summary>An object became active or inactive in the hierarchy: its scripts and those of
		/// its children that are active themselves hear of it.</summary>
		internal static void Propagate(GameObject o, bool active)
		{
			if (o.destroyed) return;
			foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
			{
				if (active && o.activeInHierarchy) Wake(b);
				else if (!active)
				{
					Disable(b);
					foreach (Coroutine c in coroutines) if (c.owner == b) c.stopped = true;
				}
			}
			foreach (Transform t in o.transform.children.ToList())
				if (t.gameObject.activeSelf) Propagate(t.gameObject, active);
		}

		internal static void DestroyObject(GameObject o)
		{
			if (o.destroyed) return;
			if (o.activeInHierarchy) Propagate(o, false);
			foreach (Transform t in o.transform.children.ToList()) DestroyObject(t.gameObject);
			o.destroyed = true;
			foreach (Component c in o.components) c.destroyed = true;
			objects.Remove(o);
			behaviours.RemoveAll(b => b.gameObject == o);
			coroutines.RemoveAll(c => c.owner.gameObject == o);
		}

		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo Method(Type type, string name, bool withValue)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1));
				methods[(type, name)] = found = list.ToArray();
			}
			return found.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0)) ?? found.FirstOrDefault();
		}

		internal static object Invoke(MonoBehaviour m, string name, object value)
		{
			MethodInfo mi = Method(m.GetType(), name, value != null);
			if (mi == null) return null;
			ParameterInfo[] ps = mi.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { Convert(value, ps[0].ParameterType) };
			try { return mi.Invoke(m, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
			if (type.IsEnum) return Enum.ToObject(type, System.Convert.ToInt32(value));
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>A message: the method runs, and one that returns IEnumerator runs as a coroutine.</summary>
		internal static void Send(MonoBehaviour m, string name, object value)
		{
			if (m.destroyed) return;
			if (Invoke(m, name, value) is IEnumerator e) Run(m, name, e);
		}

		internal static Coroutine Run(MonoBehaviour owner, string name, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, name = name, frame = FrameCount };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.endOfFrame = false;
			while (true)
			{
				if (c.stopped || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy || c.stack.Count == 0)
				{
					coroutines.Remove(c);
					return;
				}
				IEnumerator e = c.stack.Peek();
				if (!e.MoveNext())
				{
					c.stack.Pop();
					continue;
				}
				if (c.stopped)
				{
					coroutines.Remove(c);
					return;
				}
				object y = e.Current;
				c.frame = FrameCount;
				c.resumeAt = 0;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) c.endOfFrame = true;
				else if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				return;
			}
		}

		static void Triggers()
		{
			List<Collider2D> cs = Live().OfType<Collider2D>().ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
					if (cs[i].Overlaps(cs[j])) now.Add((cs[i], cs[j]));
			// Only OnTriggerEnter2D is sent, once when a pair starts to overlap; Unity also sends
			// OnTriggerStay2D while the pair overlaps and OnTriggerExit2D when it parts.
			foreach (var p in now)
				if (!touching.Contains(p))
				{
					p.Item1.gameObject.SendMessage("OnTriggerEnter2D", p.Item2);
					p.Item2.gameObject.SendMessage("OnTriggerEnter2D", p.Item1);
				}
			touching = now;
		}
	}
}
