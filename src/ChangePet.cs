/*
 * On each touch, moves currentPet to the next ownedPet index and wraps to zero past the end (with
 * three pets: 0, 1, 2, 0), then asks the controller to switch.
 */
using UnityEngine;

public class ChangePet : GUI3D
{
	public PetSizeAndTextureController petSizeAndTextureController;
	
	public int currentPet;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	private void FingerBegin(FingerTouch fingerTouch)
	{
		ClickButton();
	}
	
	private void ClickButton()
	{
		currentPet ++ ;
		if (currentPet >= petSizeAndTextureController.ownedPet.Length)
		{
			currentPet = 0;
		}
		petSizeAndTextureController.changePet();
	}
}
