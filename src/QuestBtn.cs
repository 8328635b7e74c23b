/*
 * A 3D GUI button that, on touch end, forwards its button type to the quest view controller.
 */
using UnityEngine;

public class QuestBtn : GUI3D_Button {
	
	public QuestBtnType questBtnType;
	public QuestViewController questViewController;

	override public void TouchEndAction(FingerTouch fingerTouch)
	{
		ClickButton();	
	}

	void ClickButton()
	{
		questViewController.clickedBtn(questBtnType);
	}
}
