/*
 * Forwards a touch that ends on this 3D GUI button to CurrencyViewController, passing the currency
 * button type set on the component.
 */
using UnityEngine;

public class CurrencyBtn : GUI3D_Button {

    public CurrencyBtnType currencyBtnType;

    //=================================================================================

    public override void TouchEndAction(FingerTouch fingerTouch) {
        ClickButton();
    }

    //=================================================================================

    private void ClickButton() {
        CurrencyViewController.ClickedBtn (currencyBtnType);
    }
}
