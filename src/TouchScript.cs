/*
 * Turns a UI handle into a vertical drag knob that drives mySlider. While it is dragged, the
 * handle follows the pointer's height but keeps the local x and z it had when the drag began, and
 * its local y is mapped onto the slider's height to give a value from 0 to 1. setPosition does the
 * reverse and places the handle from the slider's current value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchScript : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler {
	private Vector3 _StartPosition;
	private Vector3 _offsetToMouse;
	private float _zDistanceToCamera;

	public Slider mySlider;
	private float myY;
	private float initX;
	private float initZ;

	public void OnBeginDrag (PointerEventData eventData) {
		_StartPosition = transform.position;
		initX = GetComponent<RectTransform>().localPosition.x;
		initZ = GetComponent<RectTransform>().localPosition.z;

		_zDistanceToCamera = Mathf.Abs(_StartPosition.z - Camera.main.transform.position.z);
		// Stores the gap between the handle and the pointer, so the handle keeps that gap instead
		// of jumping onto the pointer at the first drag event. OnEndDrag clears it.
		_offsetToMouse = _StartPosition - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _zDistanceToCamera));
	}


	public void OnDrag (PointerEventData eventData) {
		Vector3 previousPos = GetComponent<RectTransform>().localPosition;
		transform.position = Camera.main.ScreenToWorldPoint(new Vector3(transform.position.x, Input.mousePosition.y, _zDistanceToCamera)) + _offsetToMouse;
		GetComponent<RectTransform>().localPosition = new Vector3(initX, GetComponent<RectTransform>().localPosition.y, initZ);


		// The handle's local y runs from -h/2 to h/2 over the slider height h. For example, h =
		// 200 and y = 50 give (50 + 100) / 200 = 0.75.
		float sliderValue = (transform.GetComponent<RectTransform>().localPosition.y + mySlider.GetComponent<RectTransform>().sizeDelta.y/2) / mySlider.GetComponent<RectTransform>().sizeDelta.y;
		bool upDown = false;
		if (sliderValue != mySlider.value) {
			upDown = true;
		}
		if (upDown) {
			// A value outside 0..1 clamps the slider and pins the handle to the matching end. An
			// unchanged value puts the handle back where it was before this event.
			if (sliderValue > 1) {
				mySlider.value = 1;
				GetComponent<RectTransform>().localPosition = new Vector3(initX, mySlider.GetComponent<RectTransform>().sizeDelta.y/2, initZ);
			}
			else if (sliderValue < 0) {
				mySlider.value = 0;
				GetComponent<RectTransform>().localPosition = new Vector3(initX, -mySlider.GetComponent<RectTransform>().sizeDelta.y/2, initZ);
				
			}
			else {
				mySlider.value = sliderValue;
			}
		}
		else {
			GetComponent<RectTransform>().localPosition = previousPos;
		}
	}

	public void OnEndDrag (PointerEventData eventData) {
		_offsetToMouse = Vector3.zero;
	}

	// Use this for initialization
	void Start () {
		
	}

	public void setPosition() {
		// Inverse of the mapping in OnDrag: with h = 200, a value of 0.75 gives 150 - 100 = 50.
		float newY = mySlider.GetComponent<RectTransform>().sizeDelta.y * mySlider.value - mySlider.GetComponent<RectTransform>().sizeDelta.y/2;
		GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().localPosition.x, newY, GetComponent<RectTransform>().localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {
		myY = transform.GetComponent<RectTransform>().localPosition.y;
	}
}
