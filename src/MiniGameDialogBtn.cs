using UnityEngine;

/// <summary>
/// One show on a map page; its page sets the type and passes the tap to ShowViewController.
/// </summary>
public class MiniGameDialogBtn : GUI3D_Button {

	public string compIndex;
	public MiniGameDialogBtnType miniGameDialogBtnType;
	public MiniGameDialogViewController miniGameDialogViewController;

	public override void TouchEndAction(FingerTouch fingerTouch) {
		ClickButton();
	}

	private void ClickButton() {
		miniGameDialogViewController.clickedBtn(this);
	}
}
