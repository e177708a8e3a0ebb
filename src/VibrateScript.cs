using UnityEngine;

public class VibrateScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Handheld.Vibrate takes no duration and uses the device's default.
	/// </summary>
	void Vibrate() { 
		Handheld.Vibrate();
	}
}
