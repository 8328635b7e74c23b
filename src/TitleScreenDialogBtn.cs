/*
 * Forwards a finished touch to the assigned title controller's clickedDialogBtn, passing this
 * button's configured dialog type.
 */
using UnityEngine;

public class TitleScreenDialogBtn : GUI3D_Button 
{
	public TitleScreenDialogBtnType titleScreenDialogBtnType;
	public TitleScreenController titleScreenController;
	
	public override void TouchEndAction (FingerTouch fingerTouch)
	{
		ClickButton();
	}
	
	//recieve click msg
	private void ClickButton()
	{
		titleScreenController.clickedDialogBtn(titleScreenDialogBtnType);
	}
}
