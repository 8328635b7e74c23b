/*
 * Relays a finger touch on this button to the pet interaction controller.
 */
using UnityEngine;

public class DisplayMenuBtn : GUI3D {
	public PetInteractiveController pic;
	
	void FingerBegin(FingerTouch fingerTouch)
	{
		ClickButton();
	}
	
	void ClickButton(){
		pic.clickedOpenMenuBtn();
	}
}
