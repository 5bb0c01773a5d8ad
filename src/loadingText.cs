/*
 * Each call to ChangeLoadingText replaces this object's text with the next of five tips, in a
 * loop.
 */
using UnityEngine;

public class loadingText : MonoBehaviour {
	/// <summary>
	/// Trace: num is incremented before the switch, so the first call shows tip 2. The following
	/// calls show tips 3, 4 and 5, and the reset then makes the next call show tip 1.
	/// </summary>
	int num = 1;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void ChangeLoadingText(){
		Debug.Log("CHANGE TEXT");
		num ++;
		switch (num) {
		case 1:	
			GetComponent<UnityEngine.UI.Text>().text = "Complete 5 laps to finish the race.";
			break;
		case 2:	
			GetComponent<UnityEngine.UI.Text>().text = "Avoid elimination by staying ahead.";
			break;
		case 3:	
			GetComponent<UnityEngine.UI.Text>().text = "Balance acceleration and braking while turning.";
			break;
		case 4:	
			GetComponent<UnityEngine.UI.Text>().text = "You will be warned if you are last.";
			break;	
		case 5:	
			GetComponent<UnityEngine.UI.Text>().text = "Unlock as many achievements as possible.";
			// Reset to 0, not 1, because the next call increments before the switch.
			num = 0;
			break;
		default:
			break;
		}
	
		
	}
}
