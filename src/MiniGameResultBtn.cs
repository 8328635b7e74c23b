using UnityEngine;

/// <summary>
/// The button on the mini game's result dialog; leaving the result goes through MiniGameController.closeDialog.
/// </summary>
public class MiniGameResultBtn : GUI3D_Button {

	public MiniGameController minigameController;

	public override void TouchEndAction(FingerTouch fingerTouch) {
		ClickButton();
	}

	private void ClickButton() {
		minigameController.closeDialog();
	}
}
