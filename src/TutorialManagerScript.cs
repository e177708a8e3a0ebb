/*
 * Replays the hint animations of the three TouchTutorial objects in a loop while their flags are
 * set. The first two replay Drag every 3 seconds, and the third replays Tap every 2 seconds.
 * StartTutorial3 turns on the third only when PlayerPrefs has no "Tutorial" key, and FadeOut fades
 * all three.
 */
using UnityEngine;

public class TutorialManagerScript : MonoBehaviour {
	public GameObject BarMgr;

	public GameObject Tutorial1;
	public GameObject Tutorial2;
	public GameObject Tutorial3;

	public Transform startPos;
	public Transform startPos2;
	public Transform startPos3;
	public Transform endPos;
	public Transform tutorial3UpPos;
	public Transform tutorial3PressPos;

	private Color fillAlpha;
	private Color outlineAlpha;

	private float tutorialTimer;

	public bool tutorial;
	public bool tutorial2;
	public bool tutorial3;
	public bool tutorial3finished;	

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (tutorial) {
			// All three flags advance and reset this one shared tutorialTimer.
			tutorialTimer += Time.deltaTime;
			if (tutorialTimer >= 3f) {
				tutorialTimer = 0f;
				Tutorial1.GetComponent<TouchTutorial>().Drag();
			}
		}
		if (tutorial2) {
			tutorialTimer += Time.deltaTime;
			if (tutorialTimer >= 3f) {
				tutorialTimer = 0f;
				Tutorial2.GetComponent<TouchTutorial>().Drag();
			}
		}
		if (tutorial3) {
			tutorialTimer += Time.deltaTime;
			if (tutorialTimer >= 2f) {
				tutorialTimer = 0f;
				Tutorial3.GetComponent<TouchTutorial>().Tap();
			}
		}
	}

	public void StartTutorial3() {
		if (!PlayerPrefs.HasKey("Tutorial")) {
			tutorial3 = true;
		}
	}

	/// <summary>
	/// Only fades the images; the flags stay as they are.
	/// </summary>
	public void FadeOut() {
		Tutorial1.GetComponent<TouchTutorial>().Fade();
		Tutorial2.GetComponent<TouchTutorial>().Fade();
		Tutorial3.GetComponent<TouchTutorial>().Fade();
	}


}
