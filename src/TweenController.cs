/*
 * Shows and hides UI panels by moving or scaling them with iTween, and fades an optional
 * background blocker behind them. TweenElement holds a panel with its display and hide positions,
 * its full and minimum sizes, its blocker and its transition time. TweenMovement creates a
 * throwaway TweenController object to receive iTween's completion callback. It stops any earlier
 * tween on the same panel and destroys that tween's controller. When the tween ends, the callback
 * destroys the controller, and for the hide types it also deactivates the panel.
 * NoTweenMovementDispaly applies the same show or hide instantly.
 */
using System;
using System.Collections;
using UnityEngine;

public enum TweenType {
	MoveDisplay,
	MoveHide,
	
	ActiveDisplay,
	DeactiveDisplay,
	
	ScaleDisplay,
	ScaleHide,
}

/// <summary>
/// Serializable so a TweenElement field can be filled in through the Unity inspector; only the x
/// and y of the two positions are tweened.
/// </summary>
[Serializable]
public class TweenElement
{
	public Vector3 displayPosition;
	public Vector3 hidePosition;
	
	public Vector3 scaleOrgSize;
	public Vector3 scaleMinSize;
	
	public GameObject mainObject;
	public GameObject backgroundBlocker;
	
	
	public TweenType tweenType;
	public float transitionTime;
	
}

public class TweenController : MonoBehaviour {
	
    /// <summary>
    /// This is the panel this controller's tween drives; TweenMovement compares it to find the
    /// controllers of tweens it cancels.
    /// </summary>
    public GameObject mainObject;
	
	public TweenController() {
	}
	
	/// <summary>
	/// Each call adds a new empty GameObject to the scene, which lives until its tween's completion
	/// callback or a later tween on the same panel destroys it.
	/// </summary>
	public static TweenController CreateInstance() {
		
        GameObject newObject = new GameObject();
        return newObject.AddComponent<TweenController>();
    }
	
	/// <summary>
	/// ActiveDisplay turns the panel on and shows the blocker at alpha 0.65 at once, with its
	/// collider at full size. DeactiveDisplay shrinks the collider to zero and turns the panel off.
	/// Any other type does nothing.
	/// </summary>
	public static void NoTweenMovementDispaly(TweenElement te,TweenType tt) {
		
		if (tt == TweenType.ActiveDisplay) {
			float targetAlpha = 0.0f;
			te.mainObject.SetActiveRecursively(true);
			
			
			//Enable background blocker
			targetAlpha = 0.65f;
			
			if (te.backgroundBlocker != null) {
				BoxCollider bcollider = te.backgroundBlocker.GetComponent<BoxCollider>();
				// The blocker's collider is switched by size, 1 to cover its box and 0 to cover
				// nothing, while the object itself stays active.
				bcollider.size = new Vector3(1f,1f,1f);
				iTween.ColorTo(te.backgroundBlocker, iTween.Hash("a",targetAlpha,"time",0));
			}
			
		}else if (tt == TweenType.DeactiveDisplay) {
			
			//Disable background blocker
			if (te.backgroundBlocker != null) {
				BoxCollider bcollider = te.backgroundBlocker.GetComponent<BoxCollider>();
				bcollider.size = new Vector3(0,0,0);
			}

			te.mainObject.SetActiveRecursively(false);
		}
	}
	
	
	public static void TweenMovement(TweenElement te) {
		TweenMovement(te,te.tweenType);
	}
	
	public static void TweenMovement(TweenElement te,TweenType tt) {
		
		TweenController tweenController = TweenController.CreateInstance();
        GameObject tweenObj = tweenController.gameObject;
		
		Vector3 targetPosition = new Vector3(0,0,0);
		float targetAlpha = 0.0f;
		
		Vector3 targetScaleSize = new Vector3(0,0,0);
		
		Hashtable moveTable = new Hashtable();
		Hashtable scaleTable = new Hashtable();		
		iTween.EaseType etype = iTween.EaseType.linear;

		//Just Show to screen using default position
		if (tt == TweenType.MoveDisplay ) {
			
			//enable background blocker
			if (te.backgroundBlocker != null) {
				BoxCollider bcollider = te.backgroundBlocker.GetComponent<BoxCollider>();
				bcollider.size = new Vector3(1f,1f,1f);
				// The alpha is reset to 0 at once, so the fade to 0.65 at the end of the method
				// starts from transparent.
				iTween.ColorTo(te.backgroundBlocker, iTween.Hash("a",0,"time",0));
			}
			
			targetAlpha = 0.65f;
	
			targetPosition = te.displayPosition;
			etype = iTween.EaseType.easeOutExpo;
		}else if (tt == TweenType.MoveHide) {
			targetAlpha = 0.0f;
			targetPosition = te.hidePosition;
			
			if (te.backgroundBlocker != null) {
				
				//Disable background blocker
				BoxCollider bcollider = te.backgroundBlocker.GetComponent<BoxCollider>();
				// The hide disables the blocker's collider when the tween starts, although the
				// fade-out takes the full transition time.
				bcollider.size = new Vector3(0,0,0);
			}

			etype = iTween.EaseType.easeInCubic;
		}else if (tt == TweenType.ScaleDisplay) {
			
			if (te.backgroundBlocker != null) {
				iTween.ColorTo(te.backgroundBlocker, iTween.Hash("a",0,"time",0));
				etype = iTween.EaseType.linear;
			}
			

			
			targetAlpha = 0.65f;
			
			// The screen aspect is divided by 1.5 and capped at 1: a 1024x768 screen gives 1.333 /
			// 1.5 = 0.889, so x and y grow to 89% of scaleOrgSize while z keeps scaleOrgSize.z.
			float scaleRatio = (float)Screen.width/(float)Screen.height/1.5f;
			if (scaleRatio > 1)scaleRatio = 1;
			
			// The panel snaps to scaleMinSize first, so every ScaleDisplay grows from the same
			// starting size.
			te.mainObject.transform.localScale = 
				new Vector3(te.scaleMinSize.x,te.scaleMinSize.y,te.scaleMinSize.z);
			
			targetScaleSize = 
				new Vector3(te.scaleOrgSize.x*scaleRatio,te.scaleOrgSize.y*scaleRatio,te.scaleOrgSize.z);
			
		}else if (tt == TweenType.ScaleHide) {
			targetAlpha = 0.0f;
			targetScaleSize = te.scaleMinSize;

			etype = iTween.EaseType.easeInCubic;
		}
		
		// The display types turn the panel on before tweening; the hide types leave it active
		// until their completion callback turns it off.
		if (((tt == TweenType.MoveDisplay) && !te.mainObject.active) ||
				(tt == TweenType.ScaleDisplay && !te.mainObject.active)) {
			te.mainObject.SetActiveRecursively(true);
		}
		
		
		if (tt == TweenType.MoveHide || tt == TweenType.MoveDisplay) {
			
			moveTable = iTween.Hash("x",targetPosition.x,
									"y",targetPosition.y,
									"islocal",true,
									"time",te.transitionTime,
									"easetype",etype);
			// Callbacks go to the throwaway controller's object rather than to the panel, and they
			// carry the panel as their parameter so the hide handler can deactivate it.
			moveTable["oncompletetarget"] = tweenObj;
			
			if (tt == TweenType.MoveHide) {
				moveTable["oncomplete"] = "onTweenControllerMoveComplete_hide";
				moveTable["oncompleteparams"] = te.mainObject;
			}else {
				moveTable["oncomplete"] = "onTweenControllerMoveComplete";
				moveTable["oncompleteparams"] = te.mainObject;
			}
			
		}else if (tt == TweenType.ScaleHide || tt == TweenType.ScaleDisplay) {
			scaleTable = iTween.Hash("x",targetScaleSize.x,
									 "y",targetScaleSize.y,
									 "z",targetScaleSize.z,
									"islocal",true,
									"time",te.transitionTime,
									"easetype",etype);
			scaleTable["oncompletetarget"] = tweenObj;
			if (tt == TweenType.ScaleHide) {
				scaleTable["oncomplete"] = "onTweenControllerScaleComplete_hide";
				scaleTable["oncompleteparams"] = te.mainObject;
			}
			else {
				// A finished ScaleDisplay reuses the move handler, which only destroys the
				// controller.
				scaleTable["oncomplete"] = "onTweenControllerMoveComplete";
				scaleTable["oncompleteparams"] = te.mainObject;
			}

		}
		
		// Stops any tween still running on the object so a hide and a show cannot fight over it;
		// a stopped tween sends no callback, so its throwaway controller is destroyed here.
		iTween.Stop(te.mainObject);
		foreach (TweenController stopped in FindObjectsOfType(typeof(TweenController)))
			if (stopped.mainObject == te.mainObject) Destroy(stopped.gameObject);
		// This is assigned only after the search above, so the controller just created is not
		// matched and destroyed along with the stopped ones.
		tweenController.mainObject = te.mainObject;
		if (tt == TweenType.MoveHide || tt ==TweenType.MoveDisplay) {
			iTween.MoveTo(te.mainObject, moveTable);
		}else if (tt ==TweenType.ScaleHide || tt ==TweenType.ScaleDisplay) {
			iTween.ScaleTo(te.mainObject, scaleTable);
		}
		
		if (te.backgroundBlocker != null) {
			iTween.Stop(te.backgroundBlocker);
			// The blocker fades over the same transitionTime, to 0.65 for the display types and 0
			// for the hide types, after its own earlier fade is stopped.
			iTween.ColorTo(te.backgroundBlocker, iTween.Hash("a",targetAlpha,"time",te.transitionTime,"easetype",iTween.EaseType.linear));
		}
		
	}
	
	public void onTweenControllerMoveComplete(GameObject go) {
		// The Unity bool test on gameObject skips Destroy if this controller's object is already
		// gone.
		if (gameObject) Destroy(gameObject);
	}
	
	public void onTweenControllerMoveComplete_hide(GameObject go) {
		if (gameObject) {
			// The panel is deactivated only after it has moved or shrunk out of view, and then the
			// controller removes itself.
			go.SetActiveRecursively(false);
			Destroy(gameObject);
		}
	}
	
	public void onTweenControllerScaleComplete_hide(GameObject go) {
		if (gameObject) {
			go.SetActiveRecursively(false);
			Destroy(gameObject);
		}
	}
	

}
