/*
 * Plays a staggered fade on two sets of bar images, started by the S key or WinFadeAnimations.
 * Each run tints every bar to the background colour at zero alpha, fades them up to
 * fadeColorAlpha, waits followTime, then fades them back out.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BarAnimation : MonoBehaviour {
	public Image Background;
	[Header("Bars")]
	public Image[] DownBars;
	public Image[] UpBars;

	[Header("Fade Speeds")]
	public float fadeInTime;
	public float fadeInDelay;
	public float fadeOutTime;
	public float fadeOutDelay;
	public float followTime;
	
	[Header("Fade Colors")]
	public float fadeColorAlpha;
	
	public Ease fadeInEase;
	public Ease fadeOutEase;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.S))
			StartCoroutine("FadeAnimations");
	}

	public void WinFadeAnimations() {
		StartCoroutine("FadeAnimations");
	}
	
	void FadeOut()
	{
		for (int i = 0; i < DownBars.Length; i++)
		{
			// Bar i starts after i * fadeOutDelay, so with a delay of 0.1 the third bar waits 0.2
			// seconds; UpBars restart the stagger at zero.
			DownBars[i].DOFade(0, fadeOutTime).SetDelay(i * fadeOutDelay).SetEase(fadeOutEase);
		}

		for (int i = 0; i < UpBars.Length; i++)
		{
			UpBars[i].DOFade(0, fadeOutTime).SetDelay(i * fadeOutDelay).SetEase(fadeOutEase);
		}
	}
	
	void FadeIn()
	{
		for (int i = 0; i < DownBars.Length; i++)
		{
			DownBars[i].DOFade(fadeColorAlpha, fadeInTime).SetDelay(i * fadeInDelay).SetEase(fadeInEase);
		}
			

		for (int i = 0; i < UpBars.Length; i++)
		{
			UpBars[i].DOFade(fadeColorAlpha, fadeInTime).SetDelay(i * fadeInDelay).SetEase(fadeInEase);
		}
	}

	void UpdateColors()
	{
		Color Bg = Background.color;
		// Zero alpha gives the bars the background hue while keeping them invisible until FadeIn
		// runs.
		Bg.a = 0;
		for (int i = 0; i < DownBars.Length; i++)
			DownBars[i].color = Bg;

		for (int i = 0; i < UpBars.Length; i++)
			UpBars[i].color = Bg;
	}
	
	IEnumerator FadeAnimations() {
		UpdateColors();
		FadeIn();
		// The wait counts from when the fade-in tweens are started, not from when they finish.
		yield return new WaitForSeconds(followTime);
		FadeOut();
		
	}
}
