/*
 * Logs an analytics event when a touch begins on the login button in the ask-to-login dialog.
 */
using UnityEngine;

public class ClickinLoginFBBtn : GUI3D
{	
	void FingerBegin(FingerTouch fingerTouch)
	{
		ClickButton();
	}
	
	//recieve click msg
	private void ClickButton()
	{
		FlurryController.LogEvent("Clicked facebook Login Btn in Ask For Login Facbook Dialog");
	}
}
