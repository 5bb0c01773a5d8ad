// Stand-in for the Unity engine (UnityEngine): objects, components and the scene tree, with only
// the members that src/ and example/ call. Not the engine: nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			return o != null && !o.destroyed;
		}

		/// <summary>Clones a GameObject with its components and children into the scene.</summary>
		public static Object Instantiate(Object original) {
			// Only GameObjects can be cloned here; passing a component fails the cast, whereas
			// Unity clones the component's whole object.
			return Clone((GameObject)original, original.name + "(Clone)");
		}

		static GameObject Clone(GameObject source, string name) {
			GameObject copy = new GameObject(name);
			foreach (Component c in source.components) {
				// A memberwise copy keeps references to objects in the original hierarchy, unlike
				// Unity, which remaps them to the copies.
				Component k = c.Copy();
				k.gameObject = copy;
				if (k is Transform t) {
					t.children = new List<Transform>();
					t.parentT = null;
					copy.components[0] = t;
					copy.transform = t;
				} else {
					copy.components.Add(k);
				}
			}
			foreach (Transform child in source.transform.children) {
				Clone(child.gameObject, child.gameObject.name).transform.parent = copy.transform;
			}
			return copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object o) {
			PlayerLoop.destroys.Add(o);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			PlayerLoop.roots.Add(this);
		}

		/// <summary>By name, or by path: "a/b" finds b whose parent is a, anywhere in the scene.</summary>
		public static GameObject Find(string path) {
			string[] names = path.Split('/');
			foreach (GameObject g in PlayerLoop.All()) {
				Transform t = g.transform;
				int i = names.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == names[i]) {
					t = t.parentT;
					i--;
				}
				if (i < 0) {
					return g;
				}
			}
			return null;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public IEnumerable<T> GetComponents<T>() {
			return components.OfType<T>();
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			if (c is Transform t) {
				t.children = transform.children;
				t.parentT = transform.parentT;
				foreach (Transform child in t.children) {
					child.parentT = t;
				}
				if (t.parentT != null) {
					t.parentT.children[t.parentT.children.IndexOf(transform)] = t;
				}
				components[0] = t;
				transform = t;
			} else {
				components.Add(c);
			}
			return c;
		}

		/// <summary>Calls the method of that name on every MonoBehaviour here, with the value when it takes one.</summary>
		public void SendMessage(string methodName, object value = null) {
			// A message that no behaviour receives does nothing here, while Unity by default logs
			// an error; the value is also converted to the parameter type, which Unity does not
			// do.
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>().ToList()) {
				MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null) {
					ParameterInfo[] p = m.GetParameters();
					PlayerLoop.Invoke(b, m, p.Length == 0 ? null : new object[] { Convert.ChangeType(value, p[0].ParameterType) });
				}
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null) {
			gameObject.SendMessage(methodName, value);
		}

		internal virtual Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		/// <summary>
		/// Equals the world position here, unlike Unity, where it is relative to the parent.
		/// </summary>
		public Vector3 localPosition { get { return position; } set { position = value; } }

		public Transform parent {
			get { return parentT; }
			set {
				if (parentT != null) {
					parentT.children.Remove(this);
				} else {
					PlayerLoop.roots.Remove(gameObject);
				}
				parentT = value;
				if (value != null) {
					value.children.Add(this);
				} else {
					PlayerLoop.roots.Add(gameObject);
				}
			}
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform Find(string childName) {
			return children.FirstOrDefault(c => c.gameObject.name == childName);
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}

		public void Rotate(float x, float y, float z) {
			rotation *= Quaternion.AngleAxis(y, Vector3.up) * Quaternion.AngleAxis(x, new Vector3(1, 0, 0)) * Quaternion.AngleAxis(z, new Vector3(0, 0, 1));
		}
	}

	public class RectTransform : Transform {
		public Vector2 offsetMin;
		public Vector2 offsetMax;

		public Rect rect { get { return new Rect(offsetMin.x, offsetMin.y, offsetMax.x - offsetMin.x, offsetMax.y - offsetMin.y); } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			return StartCoroutine(routine, null);
		}

		/// <summary>Starts the IEnumerator method of that name; StopCoroutine stops it by the same name.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName) {
			Coroutine c = new Coroutine { routine = routine, name = methodName, owner = this };
			if (c.Step()) {
				coroutines.Add(c);
			}
			return c;
		}

		public void StopCoroutine(string methodName) {
			coroutines.RemoveAll(c => c.name == methodName);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal string name;
		internal MonoBehaviour owner;
		object current;
		float until;
		int frame;

		/// <summary>Runs to the next yield; false once the routine has ended or failed.</summary>
		internal bool Step() {
			frame = PlayerLoop.frameCount;
			try {
				if (!routine.MoveNext()) {
					return false;
				}
			} catch (Exception e) {
				Debug.Log("Exception: " + e);
				return false;
			}
			current = routine.Current;
			if (current is WaitForSeconds w) {
				until = Time.time + w.seconds;
			}
			return true;
		}

		internal bool Ready() {
			if (frame == PlayerLoop.frameCount) {
				return false;
			}
			if (current is WaitForSeconds) {
				return Time.time >= until - 0.0001f;
			}
			if (current is AsyncOperation a) {
				return a.isDone;
			}
			if (current is WWW www) {
				www.Wait();
			}
			return true;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The attribute is ignored here, so AddComponent does not add the required component as Unity
	/// does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}

namespace UnityEngine.SocialPlatforms {
	// Imported by MainMenu; nothing in it is used.
	class Unused { }
}
