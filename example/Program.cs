// The start: does the engine's part and no more. It builds a scene from scenes/SCENE.txt, runs the
// player loop of the engine stand-in and reads a player's input as typed commands, one a line.
// Usage: dotnet run --project example -- [SCENE]   (MainMenu when none is named)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program {
	/// <summary>
	/// Keyed by the full path as written in the scene file, such as "Canvas/Panel/Button". Load
	/// reads it to find parents, Value reads it for GameObject members, and Run reads it for
	/// handler targets. A later line with the same path replaces the entry.
	/// </summary>
	static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
	/// <summary>
	/// Holds one asset per name, so every token that names the same asset shares one instance. Show
	/// prints the Material entries.
	/// </summary>
	static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();
	/// <summary>
	/// Holds the text after click= or edit=, such as "Menu&gt;Load(Level1)". Each object keeps one
	/// handler, and a later token overwrites an earlier one.
	/// </summary>
	static readonly Dictionary<GameObject, string> handlers = new Dictionary<GameObject, string>();

	static void Main(string[] args) {
		Load(Path.Combine(AppContext.BaseDirectory, "scenes", (args.Length > 0 ? args[0] : "MainMenu") + ".txt"));
		PlayerLoop.Wake();
		PlayerLoop.Frame();
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim().Length > 0) {
				Console.WriteLine("> " + line);
				Run(line.Trim().Split(' '));
			}
		}
	}

	/// <summary>
	/// A scene line is "PATH: TOKEN ...". A token adds a component (Type), sets a member of it
	/// (Type.member=value), or names the handler of a button or input field (click= or
	/// edit=PATH&gt;method(argument)). "let $NAME TOKENS" defines tokens for later lines; objects under
	/// Prefabs are kept out of the scene.
	/// </summary>
	static void Load(string file) {
		List<KeyValuePair<string, string>> macros = new List<KeyValuePair<string, string>>();
		foreach (string raw in File.ReadAllLines(file)) {
			// Macros are replaced in the order they were defined, as plain text, and this includes
			// later let lines, so a macro can use an earlier one. With "let $A x" defined first,
			// "$AB" becomes "xB".
			string line = macros.Aggregate(raw, (l, m) => l.Replace(m.Key, m.Value)).Trim();
			if (line.StartsWith("let ")) {
				// Splits into at most three parts: "let", the name and the whole remaining text as
				// its body.
				string[] def = line.Split(' ', 3);
				macros.Add(new KeyValuePair<string, string>(def[1], def[2]));
				continue;
			}
			if (line.Length == 0 || line.StartsWith("#")) {
				continue;
			}
			// Splitting on ": " keeps colons inside values intact. A bare "PATH:" line has no ":
			// ", so TrimEnd removes its colon and the object gets no tokens.
			string[] parts = line.Split(": ", 2);
			string path = parts[0].TrimEnd(':');
			// Every line makes a new object named after the last path segment, even when the path
			// was used before.
			GameObject g = new GameObject(path.Split('/').Last());
			if (path.Contains('/')) {
				// The parent path must have been loaded on an earlier line, or the dictionary
				// lookup throws.
				g.transform.parent = objects[path.Substring(0, path.LastIndexOf('/'))].transform;
			}
			objects[path] = g;
			// Tokens are split on spaces, so a value cannot contain a space.
			foreach (string token in parts.Length > 1 ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0]) {
				if (token.StartsWith("click=") || token.StartsWith("edit=")) {
					handlers[g] = token.Substring(token.IndexOf('=') + 1);
					continue;
				}
				string[] member = token.Split('=', 2);
				string[] name = member[0].Split('.');
				// Searches the engine assembly and then the game assembly, and takes the first
				// Component type with that simple name. A name that matches no type makes First
				// throw.
				Type type = typeof(GameObject).Assembly.GetTypes().Concat(typeof(MainMenu).Assembly.GetTypes()).First(t => t.Name == name[0] && typeof(Component).IsAssignableFrom(t));
				// Reuses a component of exactly this type, so "Text.text=a Text.color=b" sets one
				// component. A RectTransform on a new object does not match its plain Transform
				// and goes through AddComponent.
				Component c = g.GetComponents<Component>().FirstOrDefault(k => k.GetType() == type) ?? g.AddComponent(type);
				if (name.Length > 1) {
					// A public field takes precedence over a property of the same name. A name
					// that is neither leaves property null.
					System.Reflection.FieldInfo field = type.GetField(name[1]);
					System.Reflection.PropertyInfo property = type.GetProperty(name[1]);
					if (field != null) {
						field.SetValue(c, Value(field.FieldType, member[1]));
					} else {
						property.SetValue(c, Value(property.PropertyType, member[1]));
					}
				}
			}
		}
		// Prefabs stays reachable through objects, so values and handlers can still name its
		// children by path.
		if (objects.ContainsKey("Prefabs")) {
			PlayerLoop.roots.Remove(objects["Prefabs"]);
		}
	}

	static object Value(Type type, string text) {
		// Vectors are comma-separated and parsed with the invariant culture: "1.5,2" gives
		// Vector2(1.5, 2), and a Vector3 needs three numbers.
		float[] n = type == typeof(Vector2) || type == typeof(Vector3) ? text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : null;
		if (type.IsArray) {
			// Array items are split on commas and each one is converted as the element type. For
			// example, "A,B" for GameObject[] gives the objects at paths A and B.
			string[] items = text.Split(',');
			Array array = Array.CreateInstance(type.GetElementType(), items.Length);
			for (int i = 0; i < items.Length; i++) {
				array.SetValue(Value(type.GetElementType(), items[i]), i);
			}
			return array;
		}
		if (type.IsEnum) {
			return Enum.Parse(type, text);
		}
		if (type == typeof(Vector2)) {
			return new Vector2(n[0], n[1]);
		}
		if (type == typeof(Vector3)) {
			return new Vector3(n[0], n[1], n[2]);
		}
		if (type == typeof(GameObject)) {
			return objects[text];
		}
		// Materials, sprites, clips and similar assets are created on first mention through their
		// parameterless constructor, and the same instance is returned for the name afterwards.
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
			if (!assets.ContainsKey(text)) {
				assets[text] = (UnityEngine.Object)Activator.CreateInstance(type);
				assets[text].name = text;
			}
			return assets[text];
		}
		// Any other type goes through Convert.ChangeType, for example "true", "3" or "0.5".
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>The object is named by the longest run of words that finds one ("Main Camera"); the rest are arguments.</summary>
	static void Run(string[] command) {
		// Only click, type and send name an object, so they may use every word after the command
		// for it. For the other commands k is 1 and rest is all the words after the command.
		int k = command[0] == "click" || command[0] == "type" || command[0] == "send" ? command.Length : 1;
		// Shortens the candidate one word at a time. "type Name Field Bob" tries "Name Field Bob",
		// then finds "Name Field", which leaves rest as "Bob".
		while (k > 1 && GameObject.Find(string.Join(" ", command, 1, k - 1)) == null) {
			k--;
		}
		GameObject g = k > 1 ? GameObject.Find(string.Join(" ", command, 1, k - 1)) : null;
		// When no object is found, k drops to 1 and rest holds every typed word, which the error
		// message shows.
		string rest = string.Join(" ", command.Skip(Math.Max(k, 1)));
		switch (command[0]) {
			case "click":
			case "type":
				if (g == null) {
					Console.WriteLine("No object " + rest);
					return;
				}
				// Walks from the object itself up through every ancestor. A non-interactable
				// CanvasGroup on any of them blocks the action.
				for (Transform t = g.transform; t != null; t = t.parent) {
					CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
					if (group != null && !group.interactable) {
						Console.WriteLine("Refused: " + t.gameObject.name + " is not interactable");
						return;
					}
				}
				if (command[0] == "type") {
					g.GetComponent<InputField>().text = rest;
				}
				if (handlers.TryGetValue(g, out string handler)) {
					// Splitting on '>', '(' and ')' turns "Menu>Load(Level1)" into Menu, Load,
					// Level1. "Menu>Submit" has no parentheses, so it receives rest: the typed
					// text, or an empty string for a click.
					string[] call = handler.Split('>', '(', ')');
					objects[call[0]].SendMessage(call[1], call.Length > 2 ? call[2] : rest);
				}
				// Every action is followed by one frame, so scripts can react before the next
				// command is read.
				PlayerLoop.Frame();
				break;
			case "key":
				// The key counts as released for exactly one frame and is then cleared, so it is
				// seen only once.
				Input.keyUp = Enum.Parse<KeyCode>(rest);
				PlayerLoop.Frame();
				Input.keyUp = KeyCode.None;
				break;
			case "drag":
				// The drag lasts one frame with the button held and a horizontal movement of DX,
				// after which both values are reset.
				Input.mouseButton = true;
				Input.mouseX = float.Parse(rest, CultureInfo.InvariantCulture);
				PlayerLoop.Frame();
				Input.mouseButton = false;
				Input.mouseX = 0;
				break;
			case "gui":
				GUI.pressed = rest;
				PlayerLoop.Frame();
				GUI.pressed = null;
				break;
			case "send":
				if (g == null) {
					Console.WriteLine("No object " + rest);
					return;
				}
				// The first word after the object name is the method. Any further words are joined
				// into one argument, and with none the argument is null.
				g.SendMessage(command[k], k + 1 < command.Length ? string.Join(" ", command.Skip(k + 1)) : null);
				PlayerLoop.Frame();
				break;
			case "wait":
				// Runs frames until the accumulated deltaTime reaches the given seconds. The 0.001
				// slack stops float rounding from adding a frame.
				for (float t = 0; t < float.Parse(rest, CultureInfo.InvariantCulture) - 0.001f; t += Time.deltaTime) {
					PlayerLoop.Frame();
				}
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("Commands: click BUTTON, type FIELD TEXT, key KEYCODE, drag DX, gui LABEL, send OBJECT METHOD [ARG], wait SECONDS, show");
				break;
		}
	}

	static string PathOf(GameObject g) {
		return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
	}

	/// <summary>Prints the screen: panels, texts, colours, positions, list rows, GUI and PlayerPrefs.</summary>
	static void Show() {
		foreach (GameObject g in PlayerLoop.All()) {
			string path = PathOf(g);
			foreach (Component c in g.GetComponents<Component>()) {
				switch (c) {
					case CanvasGroup group:
						Console.WriteLine("panel " + path + " alpha=" + group.alpha + " interactable=" + group.interactable);
						break;
					case Text text:
						Console.WriteLine("text " + path + ": " + text.text);
						break;
					case Image image:
						// The Object bool conversion also treats a destroyed sprite as absent.
						Console.WriteLine("image " + path + " " + image.color + (image.overrideSprite ? " sprite=" + image.overrideSprite.name : ""));
						break;
					case TextMesh mesh:
						Console.WriteLine("textmesh " + path + ": " + mesh.text);
						break;
					// RectTransform has to come before the Transform case, because it derives from
					// Transform and would otherwise match there.
					case RectTransform rect:
						if (rect.rect.width != 0 || rect.localPosition.magnitude != 0) {
							Console.WriteLine("rect " + path + " min=" + rect.offsetMin + " max=" + rect.offsetMax + " local=" + rect.localPosition + " rotation=" + rect.rotation);
						}
						break;
					// Prints a plain transform only when it has moved away from the origin or is
					// rotated.
					case Transform t when t.position.magnitude != 0 || t.rotation.w != 1:
						Console.WriteLine("transform " + path + " position=" + t.position + " rotation=" + t.rotation);
						break;
				}
			}
		}
		foreach (Material m in assets.Values.OfType<Material>()) {
			Console.WriteLine("material " + m.name + " " + m.color);
		}
		foreach (string drawn in GUI.drawn) {
			Console.WriteLine("gui " + drawn);
		}
		// Sorted by key so that the output is the same on every run.
		foreach (KeyValuePair<string, object> pref in PlayerPrefs.saved.OrderBy(p => p.Key)) {
			Console.WriteLine("pref " + pref.Key + "=" + pref.Value);
		}
		Console.WriteLine("level " + Application.loadedLevelName);
	}
}
