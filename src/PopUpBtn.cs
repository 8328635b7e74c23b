/*
 * Forwards a touch release on this button to PopUpSystem.ClickedBtn with its configured type.
 */
using UnityEngine;

public class PopUpBtn : GUI3D_Button
{
    public PopUpBtnType popUpBtnType;

    public override void TouchEndAction(FingerTouch fingerTouch)
    {
        ClickButton();
    }

    void ClickButton()
    {
        PopUpSystem.ClickedBtn(popUpBtnType);
    }
}
