/*
 * Routes a finger touch to ClickButton, whose body is empty.
 */
using UnityEngine;

public class interactiveDetector : GUI3D
{
	public AnimationController animationController;
	
	private void FingerBegin(FingerTouch fingerTouch)
	{
		ClickButton();
	}
	
	private void ClickButton()
	{
	}
}
