/*
 * Forwards a finished touch to the comic controller with this button's type.
 */
using UnityEngine;

public class ComicBtn : GUI3D_Button {
	public ComicController comicController;
	public ComicBtnType comicBtnType;

	public override void TouchEndAction(FingerTouch fingerTouch) {
		ClickButton();
	}

	private void ClickButton() {
		comicController.clickedBtn(comicBtnType);
	}
}
