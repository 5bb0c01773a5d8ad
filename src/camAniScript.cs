using UnityEngine;

/// <summary>
/// Holds a camera reference; StartTheGame only writes a log line.
/// </summary>
public class camAniScript : MonoBehaviour {
    public Camera cam;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void StartTheGame() {
		Debug.Log ("Get");
	}
}
