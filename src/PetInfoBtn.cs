/*
 * Forwards a touch that ends on this 3D GUI button to PetInfoController, passing the info button
 * type set on the component.
 */
using UnityEngine;

public class PetInfoBtn : GUI3D_Button {

    public PetInfoBtnType petInfoBtnType;

    //=================================================================================

    public override void TouchEndAction(FingerTouch fingerTouch) {
        ClickButton();
    }

    //=================================================================================

    private void ClickButton() {
        PetInfoController.ClickedBtn (petInfoBtnType);
    }
}
