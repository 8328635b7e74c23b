/*
 * Floating coin label that fades out and deletes itself. init starts two timers over a waitTime of
 * one second: the alpha fades to zero during the second half, and the object is destroyed at the
 * end.
 */
using UnityEngine;
using System.Collections;

public class CoinsDisplayInfo : MonoBehaviour {
	public TextMesh gainOrSpendIconText;
	public TextMesh coinsText;

	private float waitTime = 1f;
	private static float _OriginalOrthoSize = 2.5f;
	
	private Vector3 _originalScale = new Vector3(0.65f, 0.65f, 0.35f);
	
	public void init(){
		StartCoroutine(destoryIcon());
		StartCoroutine(tweeningEff());
	}
	
	public IEnumerator destoryIcon(){
		yield return new WaitForSeconds(waitTime);
		DestroyImmediate(gameObject);
	}
	
	public IEnumerator tweeningEff(){
		yield return new WaitForSeconds(waitTime / 2);

		iTween.ColorTo(gameObject, iTween.Hash("a", 0,
				"easetype", iTween.EaseType.linear,
				"time", waitTime / 2
				));
	}

	void LateUpdate(){
		// The label shrinks only when the camera is zoomed in below 2.5; for example, an
		// orthographic size of 2 gives 0.8 of the base scale, while larger sizes leave the scale
		// untouched.
		float scaleRate = Camera.main.orthographicSize / _OriginalOrthoSize;
		if(scaleRate < 1f){
			transform.localScale = _originalScale * scaleRate;
		}
	}
}
