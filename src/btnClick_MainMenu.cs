/*
 * Plays a click sound and routes each UI button, by its string name, to a method on either the
 * login script or the main-menu script. Awake fills in any reference not set in the Inspector with
 * a component from the same GameObject.
 */
using UnityEngine;

public class btnClick_MainMenu : MonoBehaviour {
	public login_MainMenu loginScript;
	public MainMenu MenuScript;
	public AudioClip clickSnd;
	void Awake(){
		// References set in the Inspector are kept; only null ones are looked up on this
		// GameObject.
		if (loginScript==null) {
			loginScript = GetComponent<login_MainMenu>();
		}
		if (MenuScript==null) {
			MenuScript = GetComponent<MainMenu>();
		}
	}
	public void onBtnClick(string btn){
		Debug.Log("clicked: "+btn);
		// The sound plays before the dispatch, so even a name that matches no case still gives
		// audible feedback.
		audio.PlayOneShot(clickSnd);
		// Names must match exactly, case included; an unknown name falls to default and does
		// nothing beyond the log and the sound.
		switch (btn) {
			case "faceBook":
				loginScript.GetLogedin();
				break;
			case "register":
				loginScript.getForm();
				break;
			case "guest":
				loginScript.playAsGuest();
				break;
			case "backReg":
				loginScript.BackToLoginBtn();
				break;
			case "submit":
				loginScript.checkTheform();
				break;
			case "male":
			
				break;
			case "female":
			
				break;
			case "singleRace":
				MenuScript.onSingleRace();
				break;
			case "achievements":
				MenuScript.onAcheivement();
				break;
			case "leaderboard":
				MenuScript.onLeaderBoard();
				break;
			case "backMenuBtn":
				MenuScript.backBtn();
				break;
			// The button name is passed on unchanged as the track identifier, so "level1" and
			// "level2" must match what TrackSelected expects.
			case "level1":
				MenuScript.TrackSelected("level1");
				break;
			case "level2":
				MenuScript.TrackSelected("level2");
				break;
			case "backAch":
				MenuScript.onAchBack();
				break;
			case "backLB":
				MenuScript.onLbBack();
				break;
			case "startRace":
				MenuScript.startMyRace();
				break;
			case "getLogin":
				MenuScript.getLogin();
				break;
			case "getLogOut":
				MenuScript.getLogOut();
				break;
			case "help":
				MenuScript.helpPanel();
				break;
			case "helpBack":
				MenuScript.helpBack();
				break;		
		default:
				break;
		}
	
	}
	
}
