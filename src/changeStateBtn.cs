/*
 * Routes a finger touch to ClickButton, whose body is empty.
 */
using UnityEngine;

public class changeStateBtn : MonoBehaviour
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
