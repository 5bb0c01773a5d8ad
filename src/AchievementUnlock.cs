/*
 * Each instance stands for one achievement, chosen by currentValue, and hides its child "lock"
 * overlay once the saved progress for that achievement is met. FixedUpdate watches the
 * "Canvas_Ach" canvas group and runs checkAch once, on the first physics step with that group
 * fully visible. num resets while the group is hidden, so every reopening checks again. Nothing
 * here shows a lock again.
 */
using UnityEngine;
/// <summary>
/// checkAch matches members by their ToString names, so renaming one breaks its check. bronze to
/// CleanRace follow the same order and thresholds as tiles 0 to 8 in AcheivementList, and win
/// matches no check.
/// </summary>
public enum SellanexCar{
	bronze,silver,gold,hatTrick,PerfectStart,Domination,Pro,Clocked,CleanRace,friendCode,win
};

public class AchievementUnlock : MonoBehaviour {
	public SellanexCar currentValue=SellanexCar.bronze;
	/// <summary>
	/// Counts consecutive physics steps with the canvas fully shown; only a count of 1 triggers a
	/// check.
	/// </summary>
	private int num=0;
	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate () {
		// Mid-fade alpha values are not equal to 1, so the check waits until a fade-in has
		// finished.
		if(GameObject.Find ("Canvas_Ach").GetComponent<CanvasGroup> ().alpha == 1){
			num++;
			if(num==1){checkAch();}
		}else{
			num=0;
		}
	}
	public void  checkAch () {
		Debug.Log ("<<<<<<<<<<<<<<ACH>>>>>>>>");
		if( PlayerPrefs.GetInt("Top Speed") >= 100 && currentValue.ToString()=="bronze"){
			transform.Find("lock").GetComponent<CanvasGroup> ().alpha=0;
		}
		if( PlayerPrefs.GetInt("Top Speed") >= 120 && currentValue.ToString()=="silver"){
			transform.Find("lock").GetComponent<CanvasGroup> ().alpha=0;
		}
		if( PlayerPrefs.GetInt("Top Speed") >= 130 && currentValue.ToString()=="gold"){
			transform.Find("lock").GetComponent<CanvasGroup> ().alpha=0;
		}
		if( PlayerPrefs.GetString("Hat Trick")=="true" && currentValue.ToString()=="hatTrick"){
			transform.Find("lock").GetComponent<CanvasGroup> ().alpha=0;
		}
		if( PlayerPrefs.GetString("Perfect Start")=="true" && currentValue.ToString()=="PerfectStart"){
			transform.Find("lock").GetComponent<CanvasGroup> ().alpha=0;
		}
		if( PlayerPrefs.GetString("Domination")=="true" && currentValue.ToString()=="Domination"){
			transform.Find("lock").GetComponent<CanvasGroup> ().alpha=0;
		}
		if( PlayerPrefs.GetInt("Pro") >= 25 && currentValue.ToString()=="Pro"){
			transform.Find("lock").GetComponent<CanvasGroup> ().alpha=0;
		}
		if( PlayerPrefs.GetInt("Clocked In") >= 7200 && currentValue.ToString()=="Clocked"){
			transform.Find("lock").GetComponent<CanvasGroup> ().alpha=0;
		}
		if( PlayerPrefs.GetString("Clean Race")=="true" && currentValue.ToString()=="CleanRace"){
			transform.Find("lock").GetComponent<CanvasGroup> ().alpha=0;
		}

		// The friendCode achievement reads the "InviteFrnd" key.
		if(PlayerPrefs.GetString("InviteFrnd")=="true"  && currentValue.ToString()=="friendCode"){
			transform.Find("lock").GetComponent<CanvasGroup> ().alpha=0;
		
		}
	}
}
