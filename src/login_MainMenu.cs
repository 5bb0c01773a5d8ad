using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// The login screen: Facebook login, the registration form and guest play, each ending on the main
/// menu. PlayerPrefs "login_fb" or "login_reg" set to "true" skip it at the next start.
/// </summary>
public class login_MainMenu : MonoBehaviour {
	Ifunctions setui;
	private string register_Url = "http://nornedor.example/Demo/T1/register.php?";

	void Start () {
		setui = new Ifunctions();
		FB.Init(SetInit);
		if (PlayerPrefs.GetString("login_fb")!="true" && PlayerPrefs.GetString("login_reg")!="true") {
			setui.active_panel(GameObject.Find ("Canvas_Login"),true);
			setui.active_panel(GameObject.Find ("login/LoginBtn"),true);
			setui.deactive_panel(GameObject.Find ("Canvas_MainMenu"),true);
		}
	}
	void SetInit() {
		Util.Log("SetInit");
	}
	public void GetLogedin(){
		setui.active_panel(GameObject.Find ("login/loading"),true);
		FB.Login("email,publish_actions", LoginCallback);
	}
	/// <summary>
	/// A cancelled login leaves the login buttons as they were.
	/// </summary>
	void LoginCallback(FBResult result) {
		setui.deactive_panel(GameObject.Find ("login/loading"),true);
		if (FB.IsLoggedIn) {
			PlayerPrefs.SetString("login_fb","true");
			PlayerPrefs.SetString("myId",FB.UserId);
			showMainMenu();
		}
	}
	public void getForm(){
		setui.deactive_panel(GameObject.Find ("login/LoginBtn"),true);
		setui.active_panel(GameObject.Find ("login/form"),true);
	}
	public void BackToLoginBtn(){
		setui.deactive_panel(GameObject.Find ("login/form"),true);
		setui.active_panel(GameObject.Find ("login/LoginBtn"),true);
	}
	/// <summary>
	/// An empty field or an email without @ shows an error and nothing is sent.
	/// </summary>
	public void checkTheform(){
		string name = GameObject.Find ("login/form/name").GetComponent<InputField>().text;
		string email = GameObject.Find ("login/form/email").GetComponent<InputField>().text;
		Text errorTxt = GameObject.Find ("login/form/errorTxt").GetComponent<Text>();
		if (name.Length < 1 || email.Length < 1) {
			errorTxt.text = "Please enter your name and email !";
		} else if (!email.Contains("@")) {
			errorTxt.text = "Please enter a valid email !";
		} else {
			errorTxt.text = "";
			StartCoroutine(register(name, email));
		}
	}
	IEnumerator register(string name, string email){
		setui.active_panel(GameObject.Find ("login/loading"),true);
		string url = register_Url + "name=" + WWW.EscapeURL(name) + "&email=" + WWW.EscapeURL(email);
		WWW hs_post = new WWW(url);
		yield return hs_post; // Wait until the download is done
		setui.deactive_panel(GameObject.Find ("login/loading"),true);
		if (hs_post.error != null) {
			GameObject.Find ("login/form/errorTxt").GetComponent<Text>().text = "Unable To Connect To Internet !";
		} else {
			PlayerPrefs.SetString("myId",hs_post.text);
			PlayerPrefs.SetString("login_reg","true");
			showMainMenu();
		}
	}
	/// <summary>
	/// Leaves the login buttons ready, so that getLogin from the menu finds them.
	/// </summary>
	public void playAsGuest(){
		BackToLoginBtn();
		showMainMenu();
	}
	void showMainMenu(){
		setui.deactive_panel(GameObject.Find ("Canvas_Login"),true);
		setui.active_panel(GameObject.Find ("Canvas_MainMenu"),true);
	}
}
