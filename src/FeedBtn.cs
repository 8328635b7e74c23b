/*
 * Forwards a touch that ends on this 3D GUI button to FeedController, passing the feed button type
 * set on the component.
 */
using UnityEngine;

public class FeedBtn : GUI3D_Button {

    public FeedBtnType feedBtnType;

    //=================================================================================

    public override void TouchEndAction(FingerTouch fingerTouch) {
        ClickButton();
    }

    //=================================================================================

    private void ClickButton() {
        FeedController.ClickedBtn (feedBtnType);
    }
}
