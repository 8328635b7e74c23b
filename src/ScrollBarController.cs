/*
 * Shows or hides a scroll bar and its touch detector together. Hiding uses a two-step bounce: the
 * object scales by DialogController's ratio, scales back to its saved scale, and only then are
 * both objects deactivated. _scaling marks a close in progress, so a second hide request is
 * ignored.
 */
using UnityEngine;

public class ScrollBarController : MonoBehaviour {
	public GameObject scrollBarObj;
	public GameObject touchDetector;
	
	private bool _isOpen;
	
	private Vector3 gameObjectOrgScale;

	private bool _scaling;

	public void callEnableScrollBar(bool b){
		if(b){
			// A show during the close animation stops it at the saved scale, so its end cannot
			// hide the bar again.
			if(_scaling){
				iTween.Stop(gameObject);
				gameObject.transform.localScale = gameObjectOrgScale;
			}
			enableScrollBar(true);
		}
		else{
			if(_scaling){
				return;
			}
			startCloseAnimation();
		}
	}

	public void enableScrollBar(bool b){
		// Clearing _scaling here ends the close, whether it finished on its own or a show cut it
		// short.
		_scaling = false;
		
		scrollBarObj.SetActiveRecursively(b);
		touchDetector.SetActiveRecursively(b);
	}
	
	public void startCloseAnimation(){
		_scaling = true;
		
		Vector3 ratio = DialogController.GetScaleRatio();
		// The scale is saved before shrinking so that endCloseAnimation can restore it and a show
		// during the close can reset it.
		gameObjectOrgScale = gameObject.transform.localScale;
		
		iTween.ScaleTo(gameObject, iTween.Hash("x", gameObjectOrgScale.x * ratio.x,
				"y", gameObjectOrgScale.y * ratio.y,
				"islocal", true,
				"time", DialogController.GetBouncingTime(),
				"easetype", iTween.EaseType.linear,
				"oncomplete", "endCloseAnimation",
				"oncompletetarget", gameObject));
	}
	
	public void endCloseAnimation(){
		iTween.ScaleTo(gameObject, iTween.Hash("x", gameObjectOrgScale.x,
				"y", gameObjectOrgScale.y,
				"islocal", true,
				"time", DialogController.GetBouncingTime(),
				"easetype", iTween.EaseType.linear,
				"oncomplete", "enableScrollBar",
				"oncompletetarget", gameObject,
				"oncompleteparams", false));
	}
}
