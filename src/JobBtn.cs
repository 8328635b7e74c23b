/*
 * Forwards a touch that ends on this 3D GUI button to JobController, passing the job button type
 * set on the component.
 */
using UnityEngine;

public class JobBtn : GUI3D_Button {

    public JobBtnType jobBtnType;

    //=================================================================================

    public override void TouchEndAction(FingerTouch fingerTouch) {
        ClickButton();
    }

    //=================================================================================

    private void ClickButton() {
        JobController.ClickedBtn (jobBtnType);
    }
}
