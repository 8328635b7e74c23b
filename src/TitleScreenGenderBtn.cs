/*
 * Sends its gender string to the title controller on touch end; only "M" and "F" change the
 * highlighted button.
 */
using UnityEngine;

public class TitleScreenGenderBtn : GUI3D_Button 
{
	public string gender;
	public TitleScreenController titleScreenController;
	
	public override void TouchEndAction (FingerTouch fingerTouch)
	{
		ClickButton();
	}
	
	//recieve click msg
	private void ClickButton()
	{
		titleScreenController.clickedGenderBtn(gender);
	}
}
