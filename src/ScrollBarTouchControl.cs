/*
 * Turns finger events on a touch area into ScrollBar calls. Each move scrolls by the change in hit
 * point since the last event, and lifting the finger passes on a release speed.
 */
using UnityEngine;

public class ScrollBarTouchControl : GUI3D {
	
	public Vector3 lastClickStartPlace;
	
	public ScrollBar scrollBar;
	
	private void FingerBegin(FingerTouch fingerTouch){
		lastClickStartPlace = fingerTouch.hitPt;
	}
	
	private void FingerMove(FingerTouch fingerTouch){
		
		// While a pop-up dialog is open, drags are ignored; the last touch point still follows.
		if(MainSceneController.inPopUpDialog > 0){
			lastClickStartPlace = fingerTouch.hitPt;
			return;
		}
		
		float diffX = fingerTouch.hitPt.x - lastClickStartPlace.x;
		if(diffX > 0.1f || diffX < 0.1f){
			scrollBar.scroll(fingerTouch.hitPt - lastClickStartPlace);
			lastClickStartPlace = fingerTouch.hitPt;
		}
		else{
			scrollBar.endScrolling(lastClickStartPlace);
		}
	}
	
	private void FingerEnd(FingerTouch fingerTouch){
		// The speed is the last step divided by this frame's time; for example, 0.2 units in 0.02
		// seconds gives 10 per second.
		scrollBar.endScrolling((fingerTouch.hitPt - lastClickStartPlace) / Time.deltaTime);
		lastClickStartPlace = Vector3.zero;
	}
	
	private void FingerCancel(){
		// A zero speed leaves nothing to glide.
		scrollBar.endScrolling(Vector3.zero);
		lastClickStartPlace = Vector3.zero;
	}
}
