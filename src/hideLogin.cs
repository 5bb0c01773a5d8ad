/*
 * In Awake, before any frame is drawn, hides the login form, the login button, the loading panel,
 * the login canvas and the leaderboard canvas, then shows the main-menu canvas.
 */
using UnityEngine;

public class hideLogin : MonoBehaviour {
	Ifunctions setui;
	void Start () {
		
	}
	void Update () {
		
	}
	void Awake(){
		setui = new Ifunctions();
		setui.deactive_panel(GameObject.Find ("login/form"),true);
		setui.deactive_panel(GameObject.Find ("login/LoginBtn"),true);
		setui.deactive_panel(GameObject.Find ("login/loading"),true);
		setui.deactive_panel(GameObject.Find ("Canvas_Login"),true);
		setui.deactive_panel(GameObject.Find ("Canvas_LB"),true);
		
		setui.active_panel(GameObject.Find ("Canvas_MainMenu"),false);
	}
}
