// Stand-in for the Google Analytics plug-in, which cannot be had here: an event is a log line.
using UnityEngine;

public class CGoogleAnalytics : MonoBehaviour {
	public GoogleAnalytics analytics = new GoogleAnalytics();
}

public class GoogleAnalytics {
	public void TrackEvent(string category, string action, string label, int value) {
		Debug.Log("Analytics: " + category + " / " + action + " / " + label + " / " + value);
	}
}
