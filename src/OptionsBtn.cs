using UnityEngine;

/// <summary>
/// A switch or link on the options page; forwards its type to OptionsController on touch end.
/// </summary>
public class OptionsBtn : GUI3D_Button {

	public OptionsBtnType optionsBtnType;

	public override void TouchEndAction(FingerTouch fingerTouch) {
		ClickButton();
	}

	private void ClickButton() {
		OptionsController.ClickedBtn(optionsBtnType);
	}
}
