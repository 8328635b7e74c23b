/*
 * On touch end, asks the title controller to open the name keyboard unless the keyboard is already
 * open.
 */
using UnityEngine;

public class TitleScreenNamingBtn : GUI3D_Button 
{
	public TitleScreenController titleScreenController;
	
	public override void TouchEndAction (FingerTouch fingerTouch)
	{
		ClickButton();
	}
	
	//recieve click msg
	private void ClickButton()
	{
		titleScreenController.clickedNamingBtn();
	}
}
