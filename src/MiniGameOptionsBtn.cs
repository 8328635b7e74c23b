using UnityEngine;

/// <summary>
/// Pause, resume or quit button of the mini game; passes its type to MiniGameController on touch end.
/// </summary>
public class MiniGameOptionsBtn : GUI3D_Button {

	public MiniGameController minigameController;
	public MiniGameOptionsBtnType miniGameOptionsBtnType;

	public override void TouchEndAction(FingerTouch fingerTouch) {
		ClickButton();
	}

	private void ClickButton() {
		minigameController.clickedOptionsBtn(miniGameOptionsBtnType);
	}
}
