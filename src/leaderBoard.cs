/*
 * Shows the leaderboard, then fills in the player's own row. onClickLB checks the connection by
 * requesting the game server, and SendMessage then runs GetLB or NoConnection. leader_board splits
 * the response into groups of four fields, stores them in four parallel lists and calls
 * onLeaderBoard, which shows Canvas_LB and asks lbListScript to build the list. getMyScore then
 * requests the player's rank row, whether or not the board loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;
using SimpleJSON;

public class leaderBoard : MonoBehaviour {

	/// <summary>
	/// If this is not set in the Inspector, Start looks it up on the "container_lb" object.
	/// </summary>
	public LeaderBoardList lbListScript;
	Ifunctions setui;

	private string leader_board_Url = "http://nornedor.example/Demo/T1/leader_board.php?";
	private string secretKey = "YOUR_SECRET_KEY";

	/// <summary>
	/// The four lists run in parallel: index i in each list belongs to the same leaderboard row.
	/// </summary>
	public List<string> leaderBoard_level1_score = new List<string>();
	public List<string> leaderBoard_level2_score = new List<string>();
	public List<string> leaderBoard_total_score = new List<string>();
	public List<string> leaderBoard_name = new List<string>();
	void Awake(){
		setui = new Ifunctions();
	}
	void Start(){
		// A Unity object converts to false when it is null or destroyed, so an Inspector
		// assignment is kept.
		if (!lbListScript) {
			lbListScript = GameObject.Find("container_lb").GetComponent<LeaderBoardList>();
		}
	}
	void Update(){

	}
	public void onClickLB(){
		StartCoroutine(checkConnection("GetLB","NoConnection"));
	}
	IEnumerator checkConnection(string ontrue,string onfalse){
		setui.active_panel(GameObject.Find ("Canvas_MainMenu/loading"),true);
		// Unlike the achievements check, this one requests the game's own server, so a server
		// outage also counts as no connection.
		string Url = "http://www.nornedor.example/Demo/T1/";
		Debug.Log("check For internet");
		WWW www = new WWW(Url);
		yield return www;
		Debug.Log (">>>> EE"+www.error);
		if (www.error!=null){
			SendMessage(onfalse,"false");
		}else{
			SendMessage(ontrue,"true");
			
		}
	}
	public void GetLB(){
		
		setui.deactive_panel(GameObject.Find("Canvas_MainMenu"),false);
		StartCoroutine(leader_board());
	}
	
	IEnumerator leader_board(){
			// This fixed value is the only query parameter sent for the board.
			string leaderB = "AAA";
			string hash = Md5Sum(leaderB + secretKey);

			string url = leader_board_Url +
					"leaderB=" + WWW.EscapeURL(leaderB);
			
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
			
			string[] name_score = hs_post.text.Split('\t');
			
			Debug.Log(name_score[0]);
				
				// Integer division drops any incomplete group. For example, nine fields give two
				// rows (fields 0–3 and 4–7), and field 8 is ignored.
				for (int i = 0;i<name_score.Length/4;i++){
					// The lists are cleared by LeaderBoardList.destroyLBList when the board is left.
					leaderBoard_name.Add(name_score[0+i*4]);
					leaderBoard_level1_score.Add(name_score[1+i*4]);
					leaderBoard_level2_score.Add(name_score[2+i*4]);
					leaderBoard_total_score.Add(name_score[3+i*4]);
					Debug.Log (">> LB"+leaderBoard_level2_score[i]);
				}
			
			Debug.Log (">> LB"+hs_post.text);

			// The lists are filled before this call, so they are ready when getLeaderBoard asks
			// lbListScript to build the list.
			onLeaderBoard();
				
		}
		// This runs after both the success and the error branch.
		StartCoroutine(getMyScore());
	}

	
	IEnumerator getMyScore(){

		// With no stored id the key reads as an empty string, so the whole request is skipped.
		if (PlayerPrefs.GetString("myId").Length>0){

 		
		Debug.Log("MY SCORE" + PlayerPrefs.GetString("myId") + " ");
		string myId = PlayerPrefs.GetString("myId");
		string get_score_Url = "http://nornedor.example/Demo/T1/get_score.php?";
		string hash = Md5Sum(myId + secretKey);
		string url = get_score_Url +
			"id=" + WWW.EscapeURL(myId);
		Debug.Log (">>" + url);

		WWW hs_post = new WWW(url);
		
		yield return hs_post; // Wait until the download is done
		// if there are errors, print the error:
		if (hs_post.error != null) {
			print("There was an error posting the high score: " + hs_post.error);
		}
		else {		
			// The response needs at least five fields, in this order: rank, name, level-1 score,
			// level-2 score, total.
			string[] name_score = hs_post.text.Split('\t');
			Debug.Log(hs_post.text);
			GameObject.Find("Canvas_LB/userScore/rank").GetComponent<Text>().text = name_score[0];
			GameObject.Find("Canvas_LB/userScore/username").GetComponent<Text>().text = name_score[1];
			GameObject.Find("Canvas_LB/userScore/level1").GetComponent<Text>().text = name_score[2];
			GameObject.Find("Canvas_LB/userScore/level2").GetComponent<Text>().text = name_score[3];
			GameObject.Find("Canvas_LB/userScore/totalScore").GetComponent<Text>().text = name_score[4];
		}
		}
	}
	
	public void onLeaderBoard(){
		setui.deactive_panel(GameObject.Find("Canvas_MainMenu/loading"),true);
		setui.deactive_panel(GameObject.Find("MainMenuPanel"),false);
		setui.fade_panel(GameObject.Find ("MainMenuPanel/Achievements"),"alpha0");
		setui.fade_panel(GameObject.Find ("MainMenuPanel/SingleRace"),"alpha0");
		setui.fade_panel(GameObject.Find ("MainMenuPanel/help"),"alpha0");
		StartCoroutine(getLeaderBoard());
	}
	IEnumerator getLeaderBoard(){
		// Canvas_LB is shown immediately; the menu fade and the list build wait 0.5 s.
		setui.active_panel(GameObject.Find ("Canvas_LB"),true);
		yield return new WaitForSeconds(0.5f);

		setui.fade_panel(GameObject.Find("MainMenuPanel"),"fadeOut");
		
		lbListScript.GetLBList();
	}
	

	
	
	/// <summary>
	/// Produces the same 32-character lowercase hex MD5 of the UTF-8 text as getAcheivement.Md5Sum.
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
	/// Only hides the loading panel and writes the message; leader_board shows the menu canvas
	/// again itself before calling this.
	/// </summary>
	public void NoConnection(){
		setui.deactive_panel(GameObject.Find("Canvas_MainMenu/loading"),true);
		GameObject.Find ("MainMenuPanel/errorTxt").GetComponent<Text>().text = "Unable To Connect To Internet !";

	}
}
