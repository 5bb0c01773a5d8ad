/*
 * Loads "level 1" in the background when the object starts, and it holds activation until the
 * player presses an on-screen button.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {

	AsyncOperation operation;
	bool done = false;
	private string levelName = "level 1";

	public void Start () {
		StartCoroutine (load ());
	}
	IEnumerator load(){

		operation = Application.LoadLevelAsync (levelName);

		operation.allowSceneActivation = false;

		// With activation held, Unity's progress stops at 0.9 and isDone stays false, so reaching
		// 0.8 is what ends this per-frame loop.
		while(!operation.isDone && operation.progress < 0.8f) {
			yield return operation.isDone;
			Debug.Log("loading progress: " + operation.progress);
		}
		done = true;

		Debug.Log ("load done");
	}

	void OnGUI(){
		if(done && GUI.Button(new Rect(10,70,50,30), "Click")) {
			operation.allowSceneActivation = true;
		}
	}

}
