/*
 * On touch end, forwards this button's configured type to the assigned game view controller.
 */
using UnityEngine;

public class GameViewBtn : GUI3D_Button {
	public GameViewController gameViewController;
	
	public GameViewBtnType gameViewBtnType;
	
	public override void TouchEndAction (FingerTouch fingerTouch){
		ClickButton();
	}

	
	private void ClickButton () {
		gameViewController.clickedBtn(gameViewBtnType);
	}	
}
