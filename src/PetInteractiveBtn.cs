/*
 * On touch start, tells the linked controller to switch the pet to this button's set game mode.
 */
using UnityEngine;

public class PetInteractiveBtn : GUI3D
{
	public PetInteractiveController pic;
	public PetGameModeState	petGameModeState;
	
	private void FingerBegin( FingerTouch fingerTouch )
	{
		ClickButton();
	}
	
	private void ClickButton()
	{
		Debug.Log( "clicked" );
		pic.changePetGameState( petGameModeState );
	}
}
