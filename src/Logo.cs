/*
 * Splash screen that starts loading the "Main" scene in the background, fills a circular progress
 * image and fades in two localized texts one after the other. It activates the loaded scene once
 * waitingLogoTime seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour {
	[SerializeField]private Image chargeCircle;
	[SerializeField]private Text firstText;
	[SerializeField]private Text secondText;
	private float chargeSpeed;

	[SerializeField]private float waitingLogoTime = 4;
	// Use this for initialization
	void Start () {
		GetComponent<LoadSceneAsync>().StartLoading("Main",true);
		// Fill rate per second; with the default 4 s this is 0.25 per second.
		chargeSpeed = 1/waitingLogoTime;

		chargeCircle.fillAmount = 0;
		firstText.text = LanguageStrings.Instance.FirstSentence;
		secondText.text = LanguageStrings.Instance.SecondSentence;

		firstText.canvasRenderer.SetAlpha(0);
		secondText.canvasRenderer.SetAlpha(0);

		firstText.CrossFadeAlpha(1,3,true);
		StartCoroutine(UpdateCharge());

		// With 4 s, the second text starts fading at 2.4 s and the scene is activated at 4 s.
		Invoke("SecondText",3*waitingLogoTime/5);
		Invoke("EndLogoScreen",waitingLogoTime);
	}

	IEnumerator UpdateCharge()
	{
		float t = 0;
		// t is advanced before Lerp, so on the last frame it can pass 1, and Lerp clamps the fill
		// at 1.
		while(t <= 1)
		{
			t += Time.deltaTime * chargeSpeed;
			chargeCircle.fillAmount = Mathf.Lerp(0,1,t);
			yield return null;
		}
	}

	void FirstText()
	{
	}

	void SecondText()
	{
		firstText.CrossFadeAlpha(0,0.5f,true);
		secondText.CrossFadeAlpha(1,1,true);
	}

	void EndLogoScreen()
	{
		// Activates the scene whose loading began with StartLoading in Start.
		LoadSceneAsync.ActivateScene();
	}
}
