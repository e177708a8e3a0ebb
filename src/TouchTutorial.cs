/*
 * Plays hint animations with DOTween on this object's Image and on the explosion Image. Drag
 * presses at startPosition and slides to endPosition, Tap presses while a burst grows and fades,
 * and Fade hides both images. Each sequence runs as a coroutine whose waits follow the tween
 * lengths, so the steps play one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TouchTutorial : MonoBehaviour {
	public Transform endPosition;
	public Transform startPosition;
	public Image explosion;
	public float dragDuration;
	public float scaleDuration;
	public float tapDuration;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Drag() {
		// Starts the coroutine by name, so this string must match the method name exactly.
		StartCoroutine("ActualDrag");
	}

	IEnumerator ActualDrag() {
		transform.DOMove(startPosition.position,0f);
		GetComponent<Image>().DOFade(1f,0.5f);
		// Covers the 0.5 s fade plus 0.15 s. Each later wait likewise adds 0.15 s to the length of
		// the tween before it, so the steps do not overlap.
		yield return new WaitForSeconds(0.65f);
		transform.DOScale(0.9f, scaleDuration).SetEase(Ease.InQuad);
		yield return new WaitForSeconds(scaleDuration + 0.15f);
		transform.DOMove(endPosition.position, dragDuration, false).SetEase(Ease.InOutQuad);
		yield return new WaitForSeconds(dragDuration + 0.15f);
		transform.DOScale(1f, scaleDuration);
		GetComponent<Image>().DOFade(0f, scaleDuration).SetEase(Ease.OutQuad);
	}


	public void Tap() {
		StartCoroutine("ActualTap");
	}

	IEnumerator ActualTap() {
		transform.DOMove(startPosition.position,0f);
		transform.DOScale(1f, 0f);
		explosion.transform.DOScale(0f, 0f);
		explosion.DOFade(1f, 0f);
		yield return new WaitForSeconds(0.15f);
		transform.DOScale(0.9f, scaleDuration).SetEase(Ease.InQuad);
		explosion.transform.DOScale(1f, tapDuration).SetEase(Ease.OutQuad);
		explosion.DOFade(0f, tapDuration).SetEase(Ease.OutQuad);
		yield return new WaitForSeconds(tapDuration);
		transform.DOScale(1f, scaleDuration).SetEase(Ease.InQuad);
	}


	public void Fade() {
		GetComponent<Image>().DOFade(0f, scaleDuration).SetEase(Ease.OutQuad);
		explosion.DOFade(0f, scaleDuration).SetEase(Ease.OutQuad);
	}


}
