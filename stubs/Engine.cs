// Stands in for the Unity engine (it is not Unity's code): the host's part, which registers and
// loads levels and runs the frame loop with its physics, trigger and mouse messages, and the
// engine services the scripts call. Nothing is rendered; what a player would hear or see change
// is printed as a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		public static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
		public static bool quit;
		internal static readonly List<GameObject> objects = new List<GameObject>(), doomed = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly HashSet<Collider2D> hovered = new HashSet<Collider2D>();
		internal static int load = -1, frame;

		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float wake; public int frame; }

		internal static GameObject[] Live() => objects.Where(g => g.activeSelf).ToArray();
		internal static Collider2D[] Colliders(int mask) =>
			Live().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && (mask >> c.gameObject.layer & 1) != 0).ToArray();
		static IEnumerable<MonoBehaviour> Behaviours() =>
			objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(b => b && b.enabled && b.gameObject.activeSelf);
		static void Send(string message) { foreach (var b in Behaviours()) b.Send(message); }
		static void Send(GameObject g, string message, object arg) {
			foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) if (b.enabled) b.Send(message, arg);
		}

		// One frame, in Unity's order, with one fixed step of Time.deltaTime.
		public static void Frame() {
			// Awake and OnEnable run at the start of the next Frame here, whereas Unity calls them
			// inside AddComponent.
			foreach (var b in Behaviours()) if (!b.awoken) { b.awoken = true; b.Send("Awake"); b.Send("OnEnable"); }
			foreach (var b in Behaviours()) if (!b.started) { b.started = true; if (b.Send("Start") is IEnumerator r) b.StartCoroutine(r); }
			Send("FixedUpdate");
			Physics2D.Step(Time.deltaTime);
			Triggers();
			Mouse();
			Send("Update");
			Send("OnGUI");
			routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeSelf);
			foreach (var r in routines.ToArray()) if (r.frame < frame && Time.time >= r.wake && routines.Remove(r)) Resume(r);
			foreach (var g in doomed.Distinct()) {
				foreach (var s in g.components.OfType<AudioSource>()) if (s.clip) Console.WriteLine("sound " + s.clip.name + " stops");
				Kill(g);
			}
			doomed.Clear();
			if (load >= 0) {
				foreach (var g in objects.ToArray()) if (!g.keep) Kill(g);
				Application.loadedLevel = load; Application.loadedLevelName = levels[load].name; load = -1;
				Console.WriteLine("loaded level " + Application.loadedLevel + " " + Application.loadedLevelName);
				levels[Application.loadedLevel].build();
			}
			Time.time = ++frame * Time.deltaTime;
			Input.pressed.Clear();
		}

		// An empty scene at time 0, as when the engine starts.
		public static void Reset() {
			foreach (var g in objects.ToArray()) Kill(g);
			routines.Clear(); doomed.Clear(); touching.Clear(); hovered.Clear(); levels.Clear();
			Input.pressed.Clear(); Input.axes.Clear(); Input.mousePosition = new Vector3();
			load = -1; frame = 0; Time.time = 0; quit = false;
		}

		static void Kill(GameObject g) {
			g.destroyed = true;
			foreach (var c in g.components) c.destroyed = true;
			objects.Remove(g);
		}

		internal static void Resume(Routine r) {
			if (!r.body.MoveNext()) return;
			r.frame = frame; r.wake = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			routines.Add(r);
		}

		// A pair enters when a trigger first overlaps another collider and one of the two has a body.
		static void Triggers() {
			var all = Colliders(~0);
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++) for (int j = i + 1; j < all.Length; j++) {
				Collider2D a = all[i], b = all[j];
				if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && (a.rigidbody2D || b.rigidbody2D) && Physics2D.Overlap(a, b)) now.Add((a, b));
			}
			// Only OnTriggerEnter2D is sent; Unity also sends OnTriggerStay2D and OnTriggerExit2D.
			foreach (var (a, b) in now.Except(touching).ToArray()) { Send(a.gameObject, "OnTriggerEnter2D", b); Send(b.gameObject, "OnTriggerEnter2D", a); }
			touching.Clear(); touching.UnionWith(now);
		}

		static void Mouse() {
			var cam = Camera.main;
			if (!cam) return;
			Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
			foreach (var c in Colliders(~0)) {
				if (!c.Contains(p)) { hovered.Remove(c); continue; }
				if (hovered.Add(c)) Send(c.gameObject, "OnMouseEnter", null);
				Send(c.gameObject, "OnMouseOver", null);
			}
		}
	}

	public static class Time {
		/// <summary>
		/// Fixed at 0.02 s, unlike Unity, where deltaTime is measured each frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time { get; internal set; }
	}

	// The host presses buttons, keys and "mouse 0" for one frame, and holds axes.
	public static class Input {
		public static readonly HashSet<string> pressed = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
		public static bool GetKeyDown(string name) => pressed.Contains(name);
		public static bool GetMouseButtonDown(int button) => pressed.Contains("mouse " + button);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		// Takes effect at the end of the frame.
		public static void LoadLevel(int index) => Engine.load = index;
		public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
	}

	public static class Screen {
		public static bool showCursor = true;
		/// <summary>
		/// Fixed sizes, whereas Unity reports the real window.
		/// </summary>
		public static int width = 800, height = 600;
	}

	// Orthographic, looking along z.
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		/// <summary>
		/// The first live object with a camera, unlike Unity, which picks an enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main => Engine.Live().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		float unit => orthographicSize * 2 / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, d.z);
		}
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	// Draws nothing: the renderer is not rebuilt.
	public static class GUI {
		public static Color color;
		public static void DrawTexture(Rect position, Texture2D image) { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		/// <summary>
		/// This prints the clip name and ignores volume, whereas Unity plays the clip on this
		/// source.
		/// </summary>
		public void Play() => PlayClipAtPoint(clip, transform.position);
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { if (clip) Console.WriteLine("sound " + clip.name); }
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		/// <summary>
		/// A trigger stays true until it is overwritten, whereas in Unity a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
	}

	public class Renderer : Behaviour {
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer { }

	public class Material : Object {
		public Texture2D mainTexture;
	}

	public class Texture2D : Object {
		public static readonly Texture2D whiteTexture = new Texture2D();
	}
}
