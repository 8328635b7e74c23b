/*
 * Pulses the arrow by scaling x and y from their current local scale up by scaleRatio and back,
 * forever, with each swing lasting bouncingTime seconds.
 */
using UnityEngine;

public class TutorArrowInfo : MonoBehaviour {

	public GameObject arrowObj;
	public Vector3 scaleRatio = new Vector3(1.1f,1.1f,1.1f);
	public float bouncingTime = 0.2f;

	public void bouncingIcon() {

		Vector3 currentSize = arrowObj.transform.localScale;

		// With a scale of 1 and the default ratio of 1.1, the arrow swings between 1 and 1.1 every
		// 0.2 seconds; z is not in the hash, so it is left unchanged.
		iTween.ScaleTo(arrowObj,iTween.Hash("x",currentSize.x*scaleRatio.x,
		                                                                        "y",currentSize.y*scaleRatio.y,
		                                                                        "islocal",true,
		                                                                        "time",bouncingTime,
		                                                                        "easetype",iTween.EaseType.linear,
		                                                                        "looptype",iTween.LoopType.pingPong));



	}

}
