// Stand-in for the Facebook SDK, a sign-in service that cannot be had here. The account signed in
// on this device is the FB_ME setting (the JSON of its /me answer); a login is kept in the file
// that FB_SESSION names, as the SDK keeps its token; FB_DIALOG=cancel cancels the dialogs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook.MiniJSON;
using UnityEngine;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public enum HttpMethod { GET }

public class FBResult {
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null) {
		Text = text;
		Error = error;
	}
}

public static class FB {
	static readonly string session = Environment.GetEnvironmentVariable("FB_SESSION");
	static string me;
	static int posts;

	public static bool IsLoggedIn { get { return me != null; } }
	public static string UserId { get { return me == null ? "" : Util.DeserializeJSONProfile(me)["id"]; } }

	/// <summary>Calls back at once, with the session of an earlier login restored.</summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null) {
		if (session != null && File.Exists(session)) {
			me = File.ReadAllText(session);
		}
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback) {
		string account = Environment.GetEnvironmentVariable("FB_ME");
		if (account == null) {
			callback(new FBResult("{\"cancelled\":true}"));
			return;
		}
		me = account;
		if (session != null) {
			File.WriteAllText(session, me);
		}
		callback(new FBResult("{\"user_id\":\"" + UserId + "\"}"));
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback) {
		if (me == null) {
			callback(NotLoggedIn());
		} else if (query.Contains("/picture")) {
			string url = new Uri(Path.Combine(AppContext.BaseDirectory, "placeholder.png")).AbsoluteUri;
			callback(new FBResult(JsonSerializer.Serialize(new { data = new { url } })));
		} else if (query == "/me") {
			callback(new FBResult(me));
		} else {
			callback(new FBResult(null, "Unknown path " + query));
		}
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null) {
		// Only message, title and to are used; filters, excludeIds, maxRecipients and data are
		// ignored, where the SDK passes them to the dialog.
		Dialog("request dialog: " + title + ": " + message, () => JsonSerializer.Serialize(new { request = DateTime.UtcNow.Ticks.ToString(), to = to ?? new string[0] }), callback);
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null) {
		Dialog("feed dialog: " + linkName + " " + link, () => JsonSerializer.Serialize(new { id = toId + "_" + ++posts }), callback);
	}

	static void Dialog(string shown, Func<string> answer, FacebookDelegate callback) {
		FBResult result = NotLoggedIn();
		if (me != null) {
			Debug.Log("Facebook " + shown);
			result = new FBResult(Environment.GetEnvironmentVariable("FB_DIALOG") == "cancel" ? "{\"cancelled\":true}" : answer());
		}
		if (callback != null) {
			callback(result);
		}
	}

	static FBResult NotLoggedIn() {
		return new FBResult("{\"error\":\"not logged in\"}", "not logged in");
	}
}

public static class Util {
	public static void Log(string message) {
		Debug.Log(message);
	}

	public static void LogError(string message) {
		// Goes through Debug.Log with a prefix rather than logging at error level.
		Debug.Log("Error: " + message);
	}

	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null) {
		// The type argument is ignored, unlike the SDK, which adds it to the query.
		return "/" + facebookID + "/picture?width=" + width + "&height=" + height + "&redirect=false";
	}

	/// <summary>The string fields of a /me answer.</summary>
	public static Dictionary<string, string> DeserializeJSONProfile(string response) {
		Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(response);
		return json.Where(p => p.Value is string).ToDictionary(p => p.Key, p => (string)p.Value);
	}

	public static string DeserializePictureURLString(string response) {
		Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(response);
		return (string)((Dictionary<string, object>)json["data"])["url"];
	}
}

namespace Facebook.MiniJSON {
	/// <summary>Hands on to System.Text.Json: objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;.</summary>
	public static class Json {
		public static object Deserialize(string json) {
			try {
				return Convert(JsonDocument.Parse(json).RootElement);
			} catch (Exception) {
				return null;
			}
		}

		static object Convert(JsonElement e) {
			switch (e.ValueKind) {
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
