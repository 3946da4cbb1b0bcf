// Stand-in for the rest of the Unity engine that the scripts call: vectors and maths, time,
// input (fed by the start), PlayerPrefs kept in a file, cameras with rays against box colliders,
// 2D triggers, the Animator (remembers its bools and triggers; no clips), audio (no sound
// device), application and log. Written from the scripts' calls, see shared/ENGINE.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp(t, 0, 1); return a + (b - a) * t; }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDelta || m == 0 ? target : current + d / m * maxDelta;
		}
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1, 0, 0); } }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		/// <summary>Scaled game time since the start.</summary>
		public static float time;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>This host. Never WindowsEditor.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
		public static void LoadLevelAdditiveAsync(string name) { Engine.RequestLoad(name, true); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		/// <summary>Saves the prefs and asks the start to end.</summary>
		public static void Quit()
		{
			PlayerPrefs.Flush();
			Engine.QuitRequested = true;
		}
	}

	/// <summary>Kept in a file, "PlayerPrefs.txt" in the working folder unless Path is set.</summary>
	public static class PlayerPrefs
	{
		public static string Path = "PlayerPrefs.txt";
		static Dictionary<string, string> values;
		static string loadedFrom;
		static bool dirty;

		static Dictionary<string, string> Values()
		{
			if (values == null || loadedFrom != Path)
			{
				values = new Dictionary<string, string>();
				loadedFrom = Path;
				if (File.Exists(Path))
					foreach (string line in File.ReadAllLines(Path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
			}
			return values;
		}

		static void Set(string key, string value)
		{
			Values()[key] = value;
			dirty = true;
		}

		static string Get(string key) { return Values().TryGetValue(key, out string v) ? v : null; }

		public static int GetInt(string key) { string v = Get(key); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { string v = Get(key); return v == null ? 0 : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return Get(key) ?? ""; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value.Replace("\n", " ")); }

		/// <summary>Writes the file when something changed; the engine calls it each frame.</summary>
		public static void Flush()
		{
			if (!dirty) return;
			File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "\t" + p.Value));
			dirty = false;
		}

		/// <summary>Forgets what is in memory, as a new run of the program would.</summary>
		public static void Reload()
		{
			Flush();
			values = null;
		}
	}

	public enum KeyCode { None, LeftArrow, RightArrow, UpArrow, DownArrow, LeftControl, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>The input state. The start feeds it with the Set methods before each frame.</summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
		static bool mouse, mouseLast;
		static List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !last.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && last.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouse && mouseLast; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void SetMouse(bool down, Vector3 screenPoint) { mouse = down; mousePosition = screenPoint; }
		public static void SetTouches(params Touch[] now) { touches = now.ToList(); }

		internal static void EndFrame()
		{
			last = new HashSet<KeyCode>(held);
			mouseLast = mouse;
		}

		internal static void Clear()
		{
			held.Clear();
			last.Clear();
			mouse = mouseLast = false;
			touches.Clear();
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	/// <summary>An orthographic camera looking along +z; a screen pixel maps to its world point.</summary>
	public class Camera : Behaviour
	{
		public static Camera main { get { return Engine.Objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
		public float pixelWidth = 1280, pixelHeight = 720, orthographicSize = 3.6f;

		public Ray ScreenPointToRay(Vector3 screen)
		{
			float unit = orthographicSize * 2 / pixelHeight;
			Vector3 p = transform.position + new Vector3((screen.x - pixelWidth / 2) * unit, (screen.y - pixelHeight / 2) * unit, 0);
			return new Ray(p, new Vector3(0, 0, 1));
		}
	}

	/// <summary>A box (size, around the object's position) that rays hit.</summary>
	public class Collider : Behaviour
	{
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>The nearest box of an active collider in front of the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Engine.behaviours.OfType<Collider>().Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy))
			{
				Vector3 p = c.transform.position;
				float front = p.z - c.size.z / 2, d = front - ray.origin.z;
				if (d < 0 || d > best || Math.Abs(ray.origin.x - p.x) > c.size.x / 2 || Math.Abs(ray.origin.y - p.y) > c.size.y / 2) continue;
				best = d;
				found = true;
				hit.point = new Vector3(ray.origin.x, ray.origin.y, front);
				hit.transform = c.transform;
			}
			return found;
		}
	}

	/// <summary>A 2D box (size, around the object's position); overlapping boxes send
	/// OnTriggerEnter2D to both objects once.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);
		internal bool Overlaps(Collider2D o)
		{
			Vector3 a = transform.position, b = o.transform.position;
			return Math.Abs(a.x - b.x) * 2 < size.x + o.size.x && Math.Abs(a.y - b.y) * 2 < size.y + o.size.y;
		}
	}

	public class RuntimeAnimatorController : Object
	{
		/// <summary>Animation events, as the clips would hold them: after a trigger (or, for the
		/// trigger "", the entry clip each time the animator is enabled), each message is sent to
		/// the animator's object when its time comes.</summary>
		public List<(string trigger, float time, string message)> events = new List<(string, float, string)>();
	}

	/// <summary>Remembers the bools and triggers it was given; draws no clip, but sends its events.</summary>
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public List<string> triggers = new List<string>();

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void CrossFade(string stateName, float time) { }
		internal int enables;
		public void SetTrigger(string name)
		{
			triggers.Add(name);
			Play(name);
		}

		/// <summary>A clip's events, dropped if the controller changes or the animator restarts.</summary>
		internal void Play(string trigger)
		{
			if (runtimeAnimatorController == null) return;
			RuntimeAnimatorController played = runtimeAnimatorController;
			int enabled = enables;
			foreach (var e in played.events.Where(e => e.trigger == trigger))
				Engine.After(e.time, () =>
				{
					if (runtimeAnimatorController == played && enables == enabled && gameObject.activeInHierarchy) gameObject.SendMessage(e.message);
				});
		}
	}

	public class AudioClip : Object { }

	/// <summary>No sound device: it only knows whether it plays.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, isPlaying;
		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip shot) { }
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }
}
