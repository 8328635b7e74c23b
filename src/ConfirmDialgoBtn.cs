/*
 * Passes its isConfirm flag to the assigned ConfirmDialogController when a touch ends on the
 * button.
 */
using UnityEngine;

public class ConfirmDialgoBtn : GUI3D_Button {

	public ConfirmDialogController confirmDialogController;
	public bool isConfirm;
	
    public override void TouchEndAction(FingerTouch fingerTouch)
    {
        ClickButton();
    }
	
	private void ClickButton()
    {
		confirmDialogController.clickedBtn(isConfirm);
	}
}
