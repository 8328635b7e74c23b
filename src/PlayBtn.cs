/*
 * Forwards a touch that ends on this 3D GUI button to PlayController, passing the play button type
 * set on the component.
 */
using UnityEngine;

public class PlayBtn : GUI3D_Button {

    public PlayBtnType playBtnType;

    //=================================================================================

    public override void TouchEndAction(FingerTouch fingerTouch) {
        ClickButton();
    }

    //=================================================================================

    private void ClickButton() {
        PlayController.ClickedBtn (playBtnType);
    }
}
