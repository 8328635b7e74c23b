/*
 * Forwards a touch that ends on this 3D GUI button to ShopController, passing the shop button type
 * set on the component.
 */
using UnityEngine;

public class ShopBtn : GUI3D_Button {

    public ShopBtnType shopBtnType;

    //=================================================================================

    public override void TouchEndAction(FingerTouch fingerTouch) {
        ClickButton();
    }

    //=================================================================================

    private void ClickButton() {
        ShopController.ClickedBtn( shopBtnType );
    }
}
