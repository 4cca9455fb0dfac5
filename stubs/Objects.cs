// Stands in for the Unity engine (it is not Unity's code): objects, components, behaviours and
// transforms, as far as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		// Like Unity's, a destroyed object is false and equals null.
		public static implicit operator bool(Object o) => o is { destroyed: false };
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// Only a GameObject can be passed here; a component fails the cast, whereas Unity removes
		/// just that component.
		/// </summary>
		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Engine.objects.Add(this); }
		public GameObject gameObject => this;
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this; c.name = name; components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		// Re-activation sends OnEnable again; Awake and Start come only once.
		public void SetActive(bool value) {
			// Deactivation sends no OnDisable, and children stay live, since only activeSelf is
			// checked; Unity does both.
			bool was = activeSelf; activeSelf = value;
			if (value && !was) foreach (var b in components.OfType<MonoBehaviour>().ToArray()) if (b.awoken && b.enabled) b.Send("OnEnable");
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public bool CompareTag(string tag) => gameObject.tag == tag;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>() where T : Component {
			for (var t = transform; t != null; t = t.parent) if (t.GetComponent<T>() is T c) return c;
			return null;
		}
		// Unity 4's shortcuts
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		// Runs to its first yield at once, like Unity's.
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Send(methodName));
		public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
		public static void print(object message) => Debug.Log(message);
		// Messages are found by name, private ones too.
		internal object Send(string message, params object[] args) {
			var m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m?.Invoke(this, m.GetParameters().Length == 0 ? null : args);
		}
	}

	public class Transform : Component {
		/// <summary>
		/// Assigning parent keeps localPosition, so the world position changes, unlike Unity, which
		/// keeps the world position.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition, localScale = Vector3.one;
		Vector3 lossyScale => parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale;
		// A child follows its parent's position and scale; rotation is left out.
		public Vector3 position {
			get => parent ? parent.position + Vector3.Scale(parent.lossyScale, localPosition) : localPosition;
			set {
				if (!parent) { localPosition = value; return; }
				Vector3 d = value - parent.position, s = parent.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}
		public void Translate(Vector3 translation) => position += translation;
		/// <summary>
		/// Only a direct child's exact name matches here, whereas Unity also accepts a path such as
		/// "a/b".
		/// </summary>
		public Transform Find(string name) => Engine.objects.FirstOrDefault(g => g.transform.parent == this && g.name == name)?.transform;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
