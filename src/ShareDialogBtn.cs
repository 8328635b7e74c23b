/*
 * Turns a tap on a shop item button into OnClickShareDialogBtn, carrying the item's type and index
 * from ShareDialogBtnInfo. Touch begin records where the finger landed, and touch end fires only
 * if the finger moved 0.2 or less horizontally, so dragging the scrolling row does not select an
 * item. Both steps do nothing while a purchase view, quest dialog or popup is open.
 */
using UnityEngine;
using iPhone_Utils;

public class ShareDialogBtn : GUI3D_Button {

	#region public var
	public ShareDialogBtnInfo shareDialogBtnInfo;
	#endregion
	
	#region private var
	public static event System.Action<string /*itemType*/, string /*itemIndex*/> OnClickShareDialogBtn;
	/// <summary>
	/// The last click start place.
	/// </summary>
	private Vector3 lastClickStartPlace;
	#endregion
	
	#region MonoBehaviour functions

	#endregion
	
	#region public functions
	
	public override void TouchBeginAction (FingerTouch fingerTouch)
	{
		if(PurchaseViewController.HaveOpenedPurchaseView()){
			return;
		}
		if (QuestViewController.HaveOpenQuestDialog()) {
			return;
		}
		if (PopUpSystem.HaveOpenPopUpDialog ()) {
			return;
		}
		lastClickStartPlace = fingerTouch.hitPt;
	}
	
	public override void TouchEndAction (FingerTouch fingerTouch)
	{
		if (PurchaseViewController.HaveOpenedPurchaseView()) {
			return;
		}
		if (QuestViewController.HaveOpenQuestDialog()) {
			return;
		}
		if (PopUpSystem.HaveOpenPopUpDialog ()) {
			return;
		}
		// Only x counts: a start at x 1.0 and an end at 1.15 gives 0.15 and is a click, while an
		// end at 1.3 gives 0.3 and is treated as a drag.
		float dis = fingerTouch.hitPt.x - lastClickStartPlace.x;
		
		if(dis > 0.2f || dis < -0.2f){
		}
		else{
			ClickButton();
		}

		lastClickStartPlace = Vector3.zero;
	}
	
	private void ClickButton()
	{
		if(OnClickShareDialogBtn != null)
			OnClickShareDialogBtn(shareDialogBtnInfo.itemType, shareDialogBtnInfo.itemIndex);
	}
	#endregion
	
	#region private functions

	#endregion
}
