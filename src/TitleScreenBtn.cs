/*
 * Reports this button's type to the title screen controller when a touch ends on it.
 */
using UnityEngine;

public class TitleScreenBtn : GUI3D_Button {
	public TitleScreenBtnType titleScreenBtnType;
	public TitleScreenController titleScreenController;
	
	public override void TouchEndAction(FingerTouch fingerTouch){
		ClickButton();
	}
	
	private void ClickButton(){
		titleScreenController.clickedBtn(titleScreenBtnType);
	}
}
