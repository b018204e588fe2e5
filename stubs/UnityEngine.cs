// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only what the
// game's scripts, its own classes and the console host call. Plain objects and a frame loop (Player, the
// host part); no rendering, audio or physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement {
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		// False once destroyed, as in Unity.
		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }
		// At the end of the frame.
		public static void Destroy (Object o) { Player.doomed.Add ((GameObject)o); }
		public static void DestroyImmediate (Object o) { ((GameObject)o).Kill (); }
		/// <summary>
		/// GameObjects only here as well; Unity also takes a component and keeps that component's
		/// object.
		/// </summary>
		public static void DontDestroyOnLoad (Object o) { ((GameObject)o).kept = true; }
		// Active objects only.
		public static T[] FindObjectsOfType<T> () { return Player.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray (); }
		public static T FindObjectOfType<T> () { return FindObjectsOfType<T> ().FirstOrDefault (); }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool kept, active = true;
		public Transform transform { get; }

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Player.objects.Add (this);
		}
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// A change calls no OnEnable or OnDisable, unlike Unity; scripts that become active are
		/// woken in the next Player.Frame.
		/// </summary>
		public void SetActive (bool value) { active = value; }
		// Active objects only.
		public static GameObject Find (string name) { return Player.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy); }
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T AddComponent<T> () where T : Component, new() {
			// Awake waits for the next Player.Frame, whereas Unity calls it inside AddComponent.
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}
		// Calls the method on every script of this object, with the value where it takes one.
		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ())
				Player.Call (script, methodName, value);
		}
		internal void Kill () {
			if (destroyed)
				return;
			foreach (Transform child in transform)
				child.gameObject.Kill ();
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().Where (s => s.awoken)) {
				if (script.enabled)
					Player.Call (script, "OnDisable");
				Player.Call (script, "OnDestroy");
			}
			destroyed = true;
			components.ForEach (c => c.destroyed = true);
			transform.parent = null;
			Player.objects.Remove (this);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour script = this as MonoBehaviour;
				if (script != null && script.awoken && gameObject.activeInHierarchy)
					Player.Call (script, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		// Runs to the first yield; the rest goes on in the frames after, until its object is destroyed.
		public void StartCoroutine (IEnumerator routine) {
			Player.Routine r = new Player.Routine { owner = this, steps = routine };
			Player.routines.Add (r);
			Player.Step (r);
		}
	}

	public class Transform : Component, IEnumerable {
		List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		Vector3 angles;
		public Vector3 localPosition;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}
		// Parents' positions added; no rotation.
		public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition; } }
		// Each angle kept in [0, 360).
		public Vector3 localEulerAngles {
			get { return angles; }
			set { angles = new Vector3 (Wrap (value.x), Wrap (value.y), Wrap (value.z)); }
		}
		public Quaternion rotation {
			get { return Quaternion.Euler (angles.x, angles.y, angles.z); }
			set { localEulerAngles = value.eulerAngles; }
		}
		/// <summary>
		/// Adds Euler angles, which matches Unity's Rotate only when turning about a single axis.
		/// </summary>
		public void Rotate (float x, float y, float z) { localEulerAngles = angles + new Vector3 (x, y, z); }
		// Yaw and pitch towards the target.
		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			double toDegrees = 180 / Math.PI;
			// Writes the world direction into local angles with roll 0 and ignores the parent's
			// rotation, where Unity sets the world rotation.
			localEulerAngles = new Vector3 ((float)(-Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * toDegrees), (float)(Math.Atan2 (d.x, d.z) * toDegrees), 0);
		}
		public Transform GetChild (int index) { return children[index]; }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
		static float Wrap (float angle) { return (angle % 360 + 360) % 360; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	// Kept as its Euler angles.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3 (x, y, z) }; }
	}

	public static class Mathf {
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Floor (float f) { return (float)Math.Floor (f); }
		public static int RoundToInt (float f) { return (int)Math.Round (f); }
		public static float Sign (float f) { return f >= 0 ? 1 : -1; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Camera : Behaviour {
		// The first active camera.
		public static Camera main { get { return FindObjectOfType<Camera> (); } }
	}

	public class Collider : Component {
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		bool playing;
		/// <summary>
		/// A playing source never ends by itself; only Stop ends it.
		/// </summary>
		public bool isPlaying { get { return playing && enabled; } }
		public void Play () { playing = true; }
		public void Stop () { playing = false; }
	}

	public class Texture2D : Object {
		public Texture2D (int width, int height) { }
		public void SetPixels (Color[] colors) { }
		public void Apply () { }
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState ();
		public int fontSize;
		public GUIStyle () { }
		public GUIStyle (GUIStyle other) { normal.background = other.normal.background; fontSize = other.fontSize; }
	}

	public class GUISkin {
		public GUIStyle box = new GUIStyle (), label = new GUIStyle ();
	}

	public static class GUI {
		public static GUISkin skin = new GUISkin ();
		// The labels drawn in the last frame, for the host.
		public static List<string> labels = new List<string> ();
		public static void Box (Rect position, string text, GUIStyle style) { }
		public static void Label (Rect position, string text) { labels.Add (text); }
	}

	public static class Screen {
		public static int width = 1024, height = 768;
	}

	public enum TouchPhase { Began, Moved }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { Escape }

	// The touches and keys that the host sets for one frame.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static List<KeyCode> keys = new List<KeyCode> ();
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// A fixed 0.02 s per frame, times timeScale, rather than measured time.
		/// </summary>
		public static float deltaTime { get { return Player.step * timeScale; } }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	// Kept in memory.
	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object> ();
		public static int GetInt (string key) { return values.TryGetValue (key, out object v) && v is int i ? i : 0; }
		public static float GetFloat (string key) { return values.TryGetValue (key, out object v) && v is float f ? f : 0; }
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void SetFloat (string key, float value) { values[key] = value; }
		/// <summary>
		/// Nothing is written to disk; only Player.Launch (true) keeps values across a simulated
		/// quit.
		/// </summary>
		public static void Save () { }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Application {
		internal static int pendingLevel;
		public static int loadedLevel { get; internal set; }
		// Done at the start of the next frame.
		public static void LoadLevel (int index) { pendingLevel = index; }
		/// <summary>
		/// 1 for any registered scene, 0 otherwise; nothing streams.
		/// </summary>
		public static float GetStreamProgressForLevel (int index) { return Player.scenes.ContainsKey (index) ? 1 : 0; }
		/// <summary>
		/// Only sets the flag that the host loop and the tests read.
		/// </summary>
		public static void Quit () { Player.quit = true; }
	}

	/// <summary>
	/// The host part: scene builders by build index, the frame loop in Unity's order, and a fresh launch.
	/// </summary>
	public static class Player {
		public const float step = 0.02f;
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<GameObject> doomed = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();
		static double now;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double until;
		}

		// No objects, empty PlayerPrefs unless kept as on disk (a launch after a quit), time 0.
		public static void Launch (bool keepPrefs = false) {
			foreach (GameObject root in objects.Where (g => g.transform.parent == null).ToList ())
				root.Kill ();
			routines.Clear ();
			doomed.Clear ();
			if (!keepPrefs)
				PlayerPrefs.DeleteAll ();
			now = 0;
			Time.timeScale = 1;
			Application.loadedLevel = Application.pendingLevel = 0;
			quit = false;
		}

		public static void Run (float seconds) {
			for (int i = (int)Math.Round (seconds / step); i > 0; i--)
				Frame ();
		}

		public static void Frame () {
			if (Application.pendingLevel > 0) {
				Application.loadedLevel = Application.pendingLevel;
				Application.pendingLevel = 0;
				foreach (GameObject root in objects.Where (g => !g.kept && g.transform.parent == null).ToList ())
					root.Kill ();
				scenes[Application.loadedLevel] ();
			}
			// Scripts on objects made or activated later in this frame are not in this list and
			// wait for the next frame.
			List<MonoBehaviour> scripts = Object.FindObjectsOfType<MonoBehaviour> ().ToList ();
			foreach (MonoBehaviour s in scripts.Where (s => !s.awoken)) {
				if (!Live (s))
					continue;
				s.awoken = true;
				Call (s, "Awake");
				if (s.enabled && Live (s))
					Call (s, "OnEnable");
			}
			foreach (MonoBehaviour s in scripts.Where (s => !s.started))
				if (s.enabled && Live (s)) {
					s.started = true;
					Call (s, "Start");
				}
			Send (scripts, "Update");
			foreach (Routine r in routines.ToList ())
				if (r.owner.destroyed)
					routines.Remove (r);
				else if (r.until <= now + 1e-6)
					Step (r);
			GUI.labels.Clear ();
			Send (scripts, "OnGUI");
			foreach (GameObject g in doomed.ToList ())
				g.Kill ();
			doomed.Clear ();
			now += Time.deltaTime;
			Input.keys.Clear ();
			Input.touches = new Touch[0];
		}

		static bool Live (MonoBehaviour s) { return !s.destroyed && s.gameObject.activeInHierarchy; }

		static void Send (List<MonoBehaviour> scripts, string message) {
			foreach (MonoBehaviour s in scripts)
				if (s.started && s.enabled && Live (s))
					Call (s, message);
		}

		internal static void Step (Routine r) {
			if (r.steps.MoveNext ())
				r.until = now + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
			else
				routines.Remove (r);
		}

		internal static void Call (MonoBehaviour script, string name, object value = null) {
			(Type, string) key = (script.GetType (), name);
			if (!methods.TryGetValue (key, out MethodInfo method))
				methods[key] = method = key.Item1.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : new[] { value }, null);
		}
	}
}
