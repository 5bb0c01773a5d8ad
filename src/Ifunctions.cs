/*
 * Helpers switch a panel's CanvasGroup on or off for input, and they change alpha only when asked.
 * fade_panel plays a named clip on the panel's Animation component and then switches input by the
 * clip's name.
 */
using UnityEngine;
using System;
public interface IPanel<t, k> {
	void deactive_panel (t obj, k alpha);
	void active_panel (t obj, k alpha);
}

public interface IAnim<t, k> {
	void fade_panel (t obj, k aniName);
}

public class Ifunctions : MonoBehaviour, IPanel<GameObject, bool>, IAnim<GameObject,String> {
	
	public Ifunctions(){}
	
	public void deactive_panel (GameObject obj, bool alpha = false) {
		if (alpha)		{
			obj.GetComponent<CanvasGroup>().alpha = 0;
		}
		obj.GetComponent<CanvasGroup>().interactable = false;
		obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
	}
	
	public void active_panel (GameObject obj, bool alpha = false) {
		if (alpha)		{
			obj.GetComponent<CanvasGroup>().alpha = 1;
		}
		obj.GetComponent<CanvasGroup>().interactable = true;
		obj.GetComponent<CanvasGroup>().blocksRaycasts = true;
	}
		

	public void fade_panel (GameObject obj, String animName) {  
		obj.GetComponent<Animation>().Play(animName);
		// Input changes as soon as the clip starts, not when it ends. Any other clip name only
		// plays.
		if (animName=="fadeIn" || animName=="alpha1") {		
			active_panel(obj);
		}
		
		if (animName=="fadeOut" || animName=="alpha0") {
			deactive_panel(obj);
		}

	}
	
}
