/*
 * Posts a feed story and sends app invites through the Facebook SDK, logging the player in first
 * when the "login_fb" preference is not "true". Start turns the component off until FB.Init calls
 * SetInit, and OnHideUnity pauses game time while the SDK covers the game. The share path and the
 * invite path each run the same chain: a login callback, then a "/me" request that is resent on
 * error, then the feed dialog or the app-request dialog. Both paths share the meRetries counter,
 * and each successful login resets it. A sent invite is recorded in PlayerPrefs under
 * "InviteFrnd".
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;
public class Share_Invite : MonoBehaviour {
	/// <summary>
	/// When true, CallFBFeed passes FeedProperties to the feed call; otherwise it passes null. The
	/// dictionary starts empty, and nothing in this class adds to it.
	/// </summary>
	public bool IncludeFeedProperties;
	/***** LOGIN PROPERTIES *******/
	string status = "hello";
		
/****** SHARE PROPERTIES**************/
	string FeedLink = "http://www.racegame.example/";
	string FeedLinkName = "Sellanex T1 Prima Truck Racing";
	string FeedLinkCaption = "Sellanex T1 Prima Truck Racing";
	string FeedLinkDescription = "You can now drive through the real T1 Race Track. For the first time in India, experience the thrill of Real Truck Racing. Click Here to Play";
	string FeedPicture = "http://nornedor.example/Demo/T1_web/fbshare2.jpg";
	/// <summary>
	/// These four public fields default to empty strings and go unchanged into FB.Feed, so any
	/// value they hold comes from the Inspector.
	/// </summary>
	public string FeedMediaSource = string.Empty;
	public string FeedActionName = string.Empty;
	public string FeedActionLink = string.Empty;
	public string FeedReference = string.Empty;
	private Dictionary<string,string[]> FeedProperties = new Dictionary<string,string[]>();
	public string score = "100";
	// Failed /me requests sent again in a row; each login starts the count afresh.
	int meRetries = 0;
	void Start () {
		// Turned off here so the component's per-frame callbacks stay off until the SDK finishes
		// initialising; SetInit turns it back on.
		enabled = false;
		FB.Init (SetInit, OnHideUnity);

	
	}
	void Update () {
		
	
	}
	void OnGUI(){
		
		
	}
	void OnHideUnity (bool isGameShown) {
		Util.Log("OnHideUnity");
		// A time scale of 0 freezes time-driven motion while the SDK hides the game; showing the
		// game again always sets the scale to 1, not to any earlier value.
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}
	void SetInit() {
		Util.Log("SetInit");
		enabled = true; // "enabled" is a property inherited from MonoBehaviour
		
		// Both checks only log; whether to log in is decided later by the "login_fb" preference,
		// not by FB.IsLoggedIn.
		if (FB.IsLoggedIn) {
			Util.Log("Already logged in");
		}
		if (!FB.IsLoggedIn) {
			Util.Log("not Log in");
		}
	}
	/********** SHARE IN FB **********/
	public void Post_btn (){
		// A missing key reads as an empty string, so only the exact value "true" skips the login
		// dialog.
		if (PlayerPrefs.GetString("login_fb")!="true") {
			
			FB.Login("email,publish_actions", LoginCallback_post);
		} else {
			CallFBFeed();
		}
	}
	void LoginCallback_post(FBResult result) {
		Util.Log("LoginCallback");
		// A cancelled or failed login ends the chain silently, because nothing is posted unless
		// FB.IsLoggedIn is set.
		if (FB.IsLoggedIn) {
			OnLoggedIn_post();
		}
	}
	void OnLoggedIn_post() {
		Util.Log("Logged in. ID: " + FB.UserId);
		// Request player info
		meRetries = 0;
		// The body of the "/me" response is never read; only whether it carries an error decides
		// what happens next.
		FB.API("/me", HttpMethod.GET, APICallback_post);
	}
	void APICallback_post(FBResult result) {
		if (result.Error != null)
		{
			Util.LogError(result.Error);
			// On error the same request is sent again, at most three times in a row.
			if (meRetries++ < 3) { FB.API("/me", HttpMethod.GET, APICallback_post); }
			return;
		}	
		CallFBFeed();
	}
	public void CallFBFeed() {
		Dictionary<string,string[]> feedProperties = null;
		if (IncludeFeedProperties) {
			feedProperties = FeedProperties;
		}
		// The logged-in user's id goes in as the first argument, and Callback ignores whatever the
		// dialog returns.
		FB.Feed(
			FB.UserId,
			FeedLink,
			FeedLinkName,
			FeedLinkCaption,
			FeedLinkDescription,
			FeedPicture,
			FeedMediaSource,
			FeedActionName,
			FeedActionLink,
			FeedReference,
			feedProperties,
			Callback
			);
	}
	private void Callback(FBResult result) {
		
	}
	/********** INVITE IN FB **********/
	public void invite_btn (){
		Debug.Log ("CLICK");
		status += "click invite";
		if (PlayerPrefs.GetString("login_fb")!="true") {
			status += "lodin first";
			// This requests the same permissions as the share path, so one login serves both
			// buttons.
			FB.Login("email,publish_actions", LoginCallback_invite);
		} else {
			CallAppRequestAsFriendSelector();
		}
	}
	void LoginCallback_invite(FBResult result) {
		Util.Log("LoginCallback");
		if (FB.IsLoggedIn) {
			OnLoggedIn_invite();
		} 
	}
	void OnLoggedIn_invite() {
		Util.Log("Logged in. ID: " + FB.UserId);
		status += "login ID";
		// Request player info
		meRetries = 0;
		FB.API("/me", HttpMethod.GET, APICallback_invite);
	}
	void APICallback_invite(FBResult result) {
		if (result.Error != null)
		{
			Util.LogError(result.Error);
			// Retries at most three times in a row, the same as the share path.
			if (meRetries++ < 3) { FB.API("/me", HttpMethod.GET, APICallback_invite); }
			return;
		}	
		CallAppRequestAsFriendSelector();
	}
	public void CallAppRequestAsFriendSelector() {
		Debug.Log ("CLICK_INVITE");
		status += "INVITE";
		// Only the message, the title and the callback are given; the four null arguments and the
		// empty data string leave the SDK's recipient and filter choices at their defaults.
		FB.AppRequest(
			"You can now drive through the real T1 Race Track. For the first time in India, experience the thrill of Real Truck Racing.",
			null, null, null, null, string.Empty, "Sellanex T1 Prima Truck Racing", appRequestCallback
			);
	}
	void appRequestCallback(FBResult result) {
		Util.Log("appRequestCallback");
		// A response with no parseable text gives an empty dictionary, so neither key is found.
		if (result != null) {
			var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object> ?? new Dictionary<string, object>();
			object obj = 0;
			// "cancelled" is checked first, so a response with both keys counts as cancelled and
			// sets no flag.
			if (responseObject.TryGetValue ("cancelled", out obj)) {
				Util.Log ("Request cancelled");
			} else if (responseObject.TryGetValue ("request", out obj)) {
				// The same flag can also be set from server data in getAcheivement.onAch.
				PlayerPrefs.SetString("InviteFrnd","true");
				Util.Log ("Request sent");
			}
		}
	}
}
