/*
 * On touch end, reports its button index and skin name to the title controller, which highlights
 * that button.
 */
using UnityEngine;

public class TitleSelectCatBtn : GUI3D_Button 
{
	public int btnNum;
	public string skinName;
	public TitleScreenController titleScreenController;
	
	public override void TouchEndAction (FingerTouch fingerTouch)
	{
		ClickButton();
	}
	
	//recieve click msg
	private void ClickButton()
	{
		titleScreenController.clickedCatBtn(btnNum,skinName);
	}
}
