/*
 * Forwards the end of a touch on this 3D button to NoticeDialogController.clickedBtn, passing the
 * button's configured type so the right dialog closes.
 */
using UnityEngine;

public class NoticeDialogBtn : GUI3D_Button {

	#region public var
	public NoticeDialogController noticeDialogController;
	public NoticeDialogBtnType		noticeDialogBtnType;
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
		noticeDialogController.clickedBtn(noticeDialogBtnType);
	}
	#endregion
}
