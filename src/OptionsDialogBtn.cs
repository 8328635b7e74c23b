using UnityEngine;

/// <summary>
/// The options dialog's close button in the main scene; forwards its type to OptionsController.
/// </summary>
public class OptionsDialogBtn : GUI3D_Button {

	public OptionsDialogBtnType optionsDialogBtnType;

	public override void TouchEndAction(FingerTouch fingerTouch) {
		ClickButton();
	}

	private void ClickButton() {
		OptionsController.ClickedBtn(optionsDialogBtnType);
	}
}
