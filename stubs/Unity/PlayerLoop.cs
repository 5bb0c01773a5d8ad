// Stand-in for the Unity engine: the player loop that runs a loaded scene (Awake, Start, frames of
// FixedUpdate, Update, coroutines, OnGUI, destroys) and the engine services the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class PlayerLoop {
		public static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroys = new List<Object>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		public static int frameCount;
		static float fixedTime;

		/// <summary>Every object in the scene, parents before children, in order.</summary>
		public static IEnumerable<GameObject> All() {
			Stack<Transform> open = new Stack<Transform>(roots.Select(g => g.transform).Reverse());
			while (open.Count > 0) {
				Transform t = open.Pop();
				yield return t.gameObject;
				for (int i = t.children.Count - 1; i >= 0; i--) {
					open.Push(t.children[i]);
				}
			}
		}

		static List<MonoBehaviour> Behaviours() {
			return All().ToList().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
		}

		/// <summary>Awake of every new behaviour, then Start of each.</summary>
		public static void Wake() {
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken)) {
				b.awoken = true;
				Call(b, "Awake");
			}
			// Start is also called on disabled behaviours, unlike Unity, which calls Start only
			// once a behaviour is enabled.
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
		}

		/// <summary>One frame of Time.deltaTime game time.</summary>
		public static void Frame() {
			Wake();
			frameCount++;
			// Game time always advances by the fixed deltaTime, and Time.timeScale is never read
			// here; in Unity, deltaTime varies from frame to frame and is scaled by timeScale.
			Time.time += Time.deltaTime;
			while (fixedTime + Time.fixedDeltaTime <= Time.time + 0.0001f) {
				fixedTime += Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled)) {
					Call(b, "FixedUpdate");
				}
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled)) {
				Call(b, "Update");
			}
			foreach (MonoBehaviour b in Behaviours()) {
				foreach (Coroutine c in b.coroutines.ToList()) {
					if (b.coroutines.Contains(c) && c.Ready() && !c.Step()) {
						b.coroutines.Remove(c);
					}
				}
			}
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled)) {
				Call(b, "OnGUI");
			}
			foreach (AsyncOperation a in loads.ToList()) {
				a.Step();
			}
			foreach (Object o in destroys) {
				o.destroyed = true;
				if (o is GameObject g) {
					g.transform.parent = null;
					roots.Remove(g);
				} else if (o is Component c) {
					c.gameObject.components.Remove(c);
				}
			}
			destroys.Clear();
		}

		static void Call(MonoBehaviour b, string method) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m != null) {
				Invoke(b, m, null);
			}
		}

		/// <summary>As in Unity, an exception in a script is logged and the loop goes on.</summary>
		internal static void Invoke(MonoBehaviour b, MethodInfo m, object[] args) {
			try {
				m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Debug.Log("Exception: " + e.InnerException);
			}
		}
	}

	public static class Time {
		public static float deltaTime = 1f / 30;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static float time;
	}

	public enum KeyCode { None, Escape }

	/// <summary>Fed by the example with the player's input for the next frame.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static KeyCode keyUp;
		public static bool mouseButton;
		public static float mouseX;

		public static bool GetKeyUp(KeyCode key) {
			return key == keyUp;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && mouseButton;
		}

		public static float GetAxis(string axisName) {
			return axisName == "Mouse X" ? mouseX : 0;
		}
	}

	public enum RuntimePlatform { LinuxPlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "";

		public static AsyncOperation LoadLevelAsync(string levelName) {
			AsyncOperation a = new AsyncOperation { levelName = levelName };
			PlayerLoop.loads.Add(a);
			return a;
		}

		public static void ExternalCall(string functionName, params object[] args) {
			// This only logs the call, unlike Unity, which calls the named JavaScript function on
			// the web page that hosts the player.
			Debug.Log("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
		}
	}

	/// <summary>Progress climbs to 0.9 over frames; once allowSceneActivation is set the level loads.</summary>
	public class AsyncOperation {
		internal string levelName;
		public float progress;
		public bool isDone;
		public bool allowSceneActivation = true;

		internal void Step() {
			if (progress < 0.9f) {
				progress = Math.Min(0.9f, progress + 0.1f);
			} else if (allowSceneActivation) {
				progress = 1;
				isDone = true;
				Application.loadedLevelName = levelName;
				PlayerLoop.loads.Remove(this);
				Debug.Log("Loaded level " + levelName);
			}
		}
	}

	/// <summary>Kept in the file that the PLAYERPREFS setting names, one "key, type, value" line each.</summary>
	public static class PlayerPrefs {
		static readonly string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
		public static readonly Dictionary<string, object> saved = Load();

		static Dictionary<string, object> Load() {
			Dictionary<string, object> prefs = new Dictionary<string, object>();
			if (path != null && File.Exists(path)) {
				foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t'))) {
					prefs[f[0]] = f[1] == "int" ? int.Parse(f[2]) : f[2];
				}
			}
			return prefs;
		}

		static void Save() {
			if (path != null) {
				// The file is rewritten on every set or delete, whereas Unity writes PlayerPrefs
				// to disk on quit or on PlayerPrefs.Save.
				File.WriteAllLines(path, saved.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
			}
		}

		public static string GetString(string key) {
			return saved.TryGetValue(key, out object v) && v is string s ? s : "";
		}

		public static int GetInt(string key) {
			return saved.TryGetValue(key, out object v) && v is int i ? i : 0;
		}

		public static void SetString(string key, string value) {
			saved[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) {
			saved[key] = value;
			Save();
		}

		public static void DeleteAll() {
			saved.Clear();
			Save();
		}
	}

	/// <summary>Answers the example's gui command: pressed is the label to press in the next OnGUI pass.</summary>
	public static class GUI {
		public static string pressed;
		public static readonly List<string> drawn = new List<string>();

		public static bool Button(Rect position, string text) {
			drawn.Add("button " + text);
			if (text != pressed) {
				return false;
			}
			pressed = null;
			return true;
		}

		public static void Label(Rect position, string text) {
			drawn.Add("label " + text);
		}

		public static void DrawTexture(Rect position, Texture image) {
			drawn.Add("texture " + image.name);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>Real HTTP through HttpClient, which honours http_proxy; file:// is read from disk.</summary>
	public class WWW {
		static readonly HttpClient http = new HttpClient();
		readonly string url;
		readonly Task<byte[]> load;
		byte[] bytes;
		string failure;

		public WWW(string url) {
			this.url = url;
			load = url.StartsWith("file://") ? File.ReadAllBytesAsync(new Uri(url).LocalPath) : Get(url);
		}

		static async Task<byte[]> Get(string url) {
			HttpResponseMessage r = await http.GetAsync(url);
			if (!r.IsSuccessStatusCode) {
				throw new HttpRequestException((int)r.StatusCode + " " + r.ReasonPhrase);
			}
			return await r.Content.ReadAsByteArrayAsync();
		}

		internal void Wait() {
			try {
				bytes = load.Result;
			} catch (AggregateException e) {
				failure = e.InnerException.Message;
			}
		}

		public bool isDone { get { return load.IsCompleted; } }
		public string error { get { Wait(); return failure; } }
		public string text { get { Wait(); return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// The texture carries only the URL as its name and has no pixels, unlike Unity, which
		/// decodes the downloaded image into it.
		/// </summary>
		public Texture2D texture { get { Wait(); return bytes == null ? null : new Texture2D { name = url }; } }

		public static string EscapeURL(string s) {
			return WebUtility.UrlEncode(s);
		}
	}
}
