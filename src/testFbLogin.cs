using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class testFbLogin : MonoBehaviour {
	private delegate void LoadPictureCallback(Texture texture);
	/// <summary>
	/// Static, so it is shared by every instance and survives scene loads; filled by APICallback.
	/// </summary>
	private static Dictionary<string, string> profile = null;
	Texture mypic;
	// Failed /me and picture requests sent again; each login starts the count afresh.
	int retries = 0;
	
	public float ChallengeDisplayTime;
	private string popupMessage = null;
	private float popupTime = 0;
	private float popupDuration;
	
	public bool IncludeFeedProperties = false;
	
	/// <summary>
	/// Static text drawn by OnGUI; the callbacks below append to it.
	/// </summary>
	public static String status="Hello";
	
	public string DirectRequestTitle = String.Empty;
	public string DirectRequestMessage = "Herp";
	private string DirectRequestTo = String.Empty;
	public string FeedLink = String.Empty;
	public string FeedLinkName = String.Empty;
	public string FeedLinkCaption = String.Empty;
	public string FeedLinkDescription = String.Empty;
	public string FeedPicture = String.Empty;
	public string FeedMediaSource = String.Empty;
	public string FeedActionName = String.Empty;
	public string FeedActionLink = String.Empty;
	public string FeedReference = String.Empty;
	private Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();
	

	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void Awake() {
		// enabled is part of the MonoBehaviour class's public interface that represents whether an instance is active or not
		// i.e, when I set it to false I get OnGui(), etc to stop being called as well.
		enabled = false;
		
		// SetInit re-enables the component once the SDK is ready; OnHideUnity pauses time while
		// the SDK hides the game.
		FB.Init(SetInit, OnHideUnity);
	}
	
	private void SetInit()
	{
		Util.Log("SetInit");
		enabled = true; // "enabled" is a property inherited from MonoBehaviour

		// A session restored from an earlier run goes straight to loading the profile and picture.
		if (FB.IsLoggedIn)  //Check to see if user already logged in from prior session
		{
			Util.Log("Already logged in");
			status = "Already logged in";
			OnLoggedIn();
		}

		if (!FB.IsLoggedIn)
		{
			Util.Log("not Log in");
			status = "not Log in";
		}
	}
	
	private void OnHideUnity(bool isGameShown)
	{
		Util.Log("OnHideUnity");
		
		if (!isGameShown)
		{
			// pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// start the game back up - we're getting focus again
			Time.timeScale = 1;
		}
	}
	
	void OnGUI() {
		if(!FB.IsLoggedIn && GUI.Button (new Rect (10, 10, 50, 50), "Login")) {
			status="clicked";
			// Asks for email and publish_actions; LoginCallback continues only when login
			// succeeded, otherwise status stays "clicked".
			FB.Login("email,publish_actions", LoginCallback);
		}
		
		if(FB.IsLoggedIn){
			if(GUI.Button (new Rect (80, 10, 50, 50), "challenge")) {
				status=" ";
				onChallengeClicked();
			}
			
			if(GUI.Button (new Rect (10, 80, 50, 50), "post")) {
				CallFBFeed();
			}
		}
		
		if(mypic){
			GUI.DrawTexture (new Rect (10,10, 60, 60), mypic);
		}
		
		GUI.Label (new Rect (100, 10, 500, 300), status);
		
	}
	
	/********************************************************* Login ******************************************/
	
	void LoginCallback(FBResult result) {
		Util.Log("LoginCallback");
		if(FB.IsLoggedIn) {
			OnLoggedIn(); 
		}
	}

	void OnLoggedIn()
	{
		Util.Log("Logged in. ID: " + FB.UserId);
		
		// Reqest player info and profile picture
		status+="permission";
		retries = 0;
		FB.API("/me", HttpMethod.GET, APICallback);
		LoadPictureAPI(Util.GetPictureURL("me", 128, 128), MyPictureCallback);
	}
	
	void APICallback(FBResult result)
	{
		status="APICallback";
		Util.Log("APICallback");
		
		if (result.Error != null)
		{
			Util.LogError(result.Error);
			// Let's just try again, at most three times
			if (retries++ < 3) { FB.API("/me", HttpMethod.GET, APICallback); }
			return;
		}
		
		// The dictionary indexer throws KeyNotFoundException if the response lacks name, email or
		// gender.
		profile = Util.DeserializeJSONProfile(result.Text);
		
		status+=profile["name"];
		status+=profile["email"];
		status+=profile["gender"];
	}
	
	void MyPictureCallback(Texture texture)
	{
		Util.Log("MyPictureCallback");
		
		if(texture == null){
			// Let's just try again, at most three times
			if (retries++ < 3) { LoadPictureAPI(Util.GetPictureURL("me", 128, 128), MyPictureCallback); }
			return;
		}
		
		// UnityEngine.Object's bool conversion is also false for a destroyed texture.
		if (texture) {
			status+="Texture";
			mypic = texture;
		}
	}
	
	private void LoadPictureAPI(string url, LoadPictureCallback callback)
	{
		// Two steps: this call resolves the image URL, then WWW downloads it. An error here is
		// only logged, and the callback never runs.
		FB.API(url, HttpMethod.GET, result =>
	   {
			if (result.Error != null)
			{
				Util.LogError(result.Error);
				return;
			}
			
			var imageUrl = Util.DeserializePictureURLString(result.Text);
			StartCoroutine(LoadPictureEnumerator(imageUrl, callback));
			
		});
		
	}
	
	
	IEnumerator LoadPictureEnumerator (string url, LoadPictureCallback callback)
	{
		WWW www = new WWW(url);
		yield return www;
		// A failed download gives null, not a placeholder texture.
		callback(www.error == null ? www.texture : null);
	}
	
	/***************************************** Invite Request **************************************************/
	private void onChallengeClicked(){
		// Passing no recipients leaves the choice of friends to the dialog.
		FB.AppRequest("Come play this great game!",null,null,null,null,"",string.Empty,appRequestCallback);
	}
	
	private void appRequestCallback(FBResult result){
		Util.Log("appRequestCallback");
		
		if (result != null)
		{
			// responseObject is empty if the text is not a JSON object, so neither key is found.
			var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object> ?? new Dictionary<string, object>();
			
			object obj = 0;
			// "cancelled" is checked first; a response with neither key leaves status unchanged.
			if (responseObject.TryGetValue ("cancelled", out obj))
			{
				status+="Request cancelled";
				Util.Log("Request cancelled");
			}
			else if (responseObject.TryGetValue ("request", out obj))
			{
				status+="Request sent";
				Util.Log("Request sent");
			}
		}
	}

	
	private void CallAppRequestAsDirectRequest()
	{
		// Throws while DirectRequestTo is empty; "1,2" becomes two recipient ids.
		if (DirectRequestTo == String.Empty)
		{
			throw new System.ArgumentException("\"To Comma Ids\" must be specificed", "to");
		}
		
		FB.AppRequest(
			message: DirectRequestMessage,
			to: DirectRequestTo.Split(','),
			filters: null,
			excludeIds: null,
			maxRecipients: null,
			data: string.Empty,
			title: DirectRequestTitle,
			callback: this.Callback
			);
	}
	
	/*************************************** Feed *************************************************************/
	
	private void CallFBFeed()
	{
		status+="Feed";
		// Extra properties are sent only when IncludeFeedProperties is set; otherwise null.
		Dictionary<string, string[]> feedProperties = null;
		if (this.IncludeFeedProperties)
		{
			feedProperties = this.FeedProperties;
		}
		
		FB.Feed(
			toId: FB.UserId,
			link: this.FeedLink,
			linkName: this.FeedLinkName,
			linkCaption: this.FeedLinkCaption,
			linkDescription: this.FeedLinkDescription,
			picture: this.FeedPicture,
			mediaSource: this.FeedMediaSource,
			actionName: this.FeedActionName,
			actionLink: this.FeedActionLink,
			reference: this.FeedReference,
			properties: feedProperties,
			callback: this.Callback);
	}
	
	void Callback(FBResult result) {
		// Shared by the direct request and the feed post; it appends each result to status.
		status=status+">>"+result.ToString();
	}
	
}
