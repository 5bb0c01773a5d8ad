/*
 * Loads the player's achievement flags and opens the achievements canvas. A player logged in
 * through Facebook or registration gets a connectivity check first, whose result picks GetAch or
 * NoConnection by name through SendMessage. GetAch fetches a tab-separated flag list from the
 * server, and onAch copies it into PlayerPrefs. Guests skip the fetch and see whatever PlayerPrefs
 * already holds. Both routes end in the same fade sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;
using SimpleJSON;

public class getAcheivement : MonoBehaviour {

	Ifunctions setui;

	private string achievement_Url = "http://nornedor.example/Demo/T1/get_achievement.php?";
	private string secretKey = "YOUR_SECRET_KEY";

	/// <summary>
	/// Holds the fields of the latest server response in order; onAch reads them by position.
	/// </summary>
	List<string> achList = new List<string>();
	void Start(){

	}
	void Update(){

	}
	void Awake(){
		setui = new Ifunctions();
	}
	public void onClickAch(){
		if (PlayerPrefs.GetString("login_fb")=="true" || PlayerPrefs.GetString("login_reg")=="true") {
			StartCoroutine(checkConnection("GetAch","NoConnection"));		
		
		} else {
			// Guests never reach the server, so the canvas shows only the achievement values
			// already stored on this device.
			setui.deactive_panel(GameObject.Find ("Canvas_MainMenu/loading"),true);
			setui.deactive_panel(GameObject.Find ("MainMenuPanel"),false);
			setui.fade_panel(GameObject.Find ("MainMenuPanel/SingleRace"),"alpha0");
			setui.fade_panel(GameObject.Find ("MainMenuPanel/Leaderboard"),"alpha0");
			setui.fade_panel(GameObject.Find ("MainMenuPanel/help"),"alpha0");
			StartCoroutine(getAchievementsCanvas());
		}
	
	}

	IEnumerator checkConnection(string ontrue,string onfalse){
		setui.active_panel(GameObject.Find ("Canvas_MainMenu/loading"),true);
		Debug.Log("check For internet");
		WWW www = new WWW("http://google.com");
		yield return www;
		// Any download error counts as having no connection; the response body is not looked at.
		if (www.error!=null){
			// SendMessage calls the named method on every script attached to this GameObject, so
			// both names must exist as methods here.
			SendMessage(onfalse,"false");
		}else{
			SendMessage(ontrue,"true");
			
		}
	}
	public void GetAch(){

		// The main-menu canvas is hidden while the request runs and is shown again only on the
		// error path below.
		setui.deactive_panel(GameObject.Find("Canvas_MainMenu"),false);
		StartCoroutine(AcheivementRequest());
	}
	IEnumerator AcheivementRequest(){
		string myId = PlayerPrefs.GetString("myId");
		string hash = Md5Sum(myId + secretKey);
		// Only the escaped player id is sent as a query parameter.
		string url = achievement_Url + 
				"id=" + WWW.EscapeURL(myId);

		WWW hs_post = new WWW(url);

		yield return hs_post; // Wait until the download is done
		// if there are errors, print the error:
		if (hs_post.error != null) {
			print("There was an error posting the high score: " + hs_post.error);
			// The menu is given back, with the error text, instead of staying behind the loading panel.
			setui.active_panel(GameObject.Find("Canvas_MainMenu"),false);
			NoConnection();
		}
		else{
			// For example, a body of "1\t0\t1\t..." splits into "1", "0", "1", and so on; each
			// position is one achievement.
			string[] flags = hs_post.text.Split('\t');
			
			Debug.Log(flags[0]);

			// Cleared first, so onAch reads this response and not an earlier player's.
			achList.Clear();
			for(int i =0;i<flags.Length;i++){
				achList.Add(flags[i]);
				Debug.Log(achList[i]);
			}
			onAch();

		}
	}
	public void onAch(){

		
		// onAch reads positions 0 to 8, so the response needs at least nine fields. Only "1"
		// changes a value, so a "0" never clears a stored achievement.
		if (achList[2]=="1") {
			PlayerPrefs.SetInt ("Top Speed",100);
		} 
		// Positions 2, 1 and 0 are written in that order, so the last match wins. If positions 0
		// and 2 are both "1", Top Speed ends at 130.
		if (achList[1]=="1") {
			PlayerPrefs.SetInt ("Top Speed",120);
			
		} 
		if (achList[0]=="1") {
			PlayerPrefs.SetInt ("Top Speed",130);
			
		}
		if (achList[3]=="1") {
			PlayerPrefs.SetString ("Hat Trick","true");
		}
		if (achList[4]=="1") {
			PlayerPrefs.SetString ("Perfect Start","true");
		}
		if (achList[5]=="1") {
			PlayerPrefs.SetString ("Domination","true");
		}
		// Position 6 sets two values: Pro to 25 and Clocked In to 7200.
		if (achList[6]=="1") {
			PlayerPrefs.SetInt("Pro",25);
		}
		if (achList[6]=="1") {
			PlayerPrefs.SetInt("Clocked In",7200);
		}
		if (achList[7]=="1") {
			PlayerPrefs.SetString ("Clean Race","true");
		}
		if (achList[8]=="1") {
			PlayerPrefs.SetString ("InviteFrnd","true");
		}
		// This is the same hide-and-fade sequence as the guest path in onClickAch, so both routes
		// open the canvas the same way.
		setui.deactive_panel(GameObject.Find("Canvas_MainMenu/loading"),true);
		setui.deactive_panel(GameObject.Find("MainMenuPanel"),false);
		setui.fade_panel(GameObject.Find ("MainMenuPanel/SingleRace"),"alpha0");
		setui.fade_panel(GameObject.Find ("MainMenuPanel/Leaderboard"),"alpha0");
		setui.fade_panel(GameObject.Find ("MainMenuPanel/help"),"alpha0");
		StartCoroutine(getAchievementsCanvas());
	}
	IEnumerator getAchievementsCanvas(){

		// Trace: 0.5 s pass before the menu panel fades, then 0.8 s more before the achievements
		// canvas appears, for 1.3 s in all.
		yield return new WaitForSeconds(.5f);
		setui.fade_panel(GameObject.Find("MainMenuPanel"),"fadeOut");
		
		yield return new WaitForSeconds(.8f);
		setui.active_panel(GameObject.Find ("Canvas_Ach"),true);
		setui.fade_panel(GameObject.Find ("Canvas_MainMenu"),"fadeOut");
		
	}
	
	/// <summary>
	/// Encodes the text as UTF-8 and hashes it with MD5. Each of the 16 bytes is written as two
	/// lowercase hex digits; for example, byte 10 gives "a", which is padded to "0a". The result is
	/// 32 characters long.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}
	/// <summary>
	/// Only hides the loading panel and writes the message; callers that had hidden the menu canvas
	/// show it again themselves before calling this.
	/// </summary>
	public void NoConnection(){
		setui.deactive_panel(GameObject.Find("Canvas_MainMenu/loading"),true);
		GameObject.Find ("MainMenuPanel/errorTxt").GetComponent<Text>().text = "Unable To Connect To Internet !";
		
	}
}
