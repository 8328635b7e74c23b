/*
 * Passes the end of a touch to ShowResultDialogViewController.clickedRankBtn with this button's
 * configured type, which there selects instant finish, cancel or close.
 */
using UnityEngine;

public class ShowResultDialogBtn : GUI3D_Button {

	#region public var
	public ShowResultDialogViewController showResultDialogViewController;
	public ShowResultBtnType 	showResultBtnType;
	#endregion
	
	#region private var

	#endregion
	
	#region MonoBehaviour functions
	
	#endregion
	
	#region public functions
	public override void TouchEndAction (FingerTouch fingerTouch)
	{
		ClickButton();
	}
	#endregion
	
	#region private functions
	private void ClickButton()
	{
		showResultDialogViewController.clickedRankBtn(showResultBtnType);
	}
	#endregion
}
