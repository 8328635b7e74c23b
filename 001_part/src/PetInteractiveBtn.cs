using UnityEngine;

public class PetInteractiveBtn : GUI3D
{
	public PetInteractiveController pic;
	public PetGameModeState	petGameModeState;
	
	/// <summary>
	/// Touch only logs; the pic and petGameModeState fields are not read here.
	/// </summary>
	private void FingerBegin( FingerTouch fingerTouch )
	{
		ClickButton();
	}
	
	private void ClickButton()
	{
		Debug.Log( "clicked" );
	}
}
