/*
 * Forwards a finished touch to ShowViewController.ClickedBtn, passing this button's showBtnType.
 */
using UnityEngine;

public class ShowBtn : GUI3D_Button {

    public ShowBtnType showBtnType;

    public override void TouchEndAction(FingerTouch fingerTouch) {
        ClickButton();
    }

    private void ClickButton() {
        ShowViewController.ClickedBtn(showBtnType);
    }
}
