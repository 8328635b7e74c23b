/*
 * Turns touches into coloured button presses. A touch start plays a sound chosen by colour, then
 * shows the pressed texture and reports the colour to the controller once per press. Touch end or
 * cancel re-arms the button and restores its texture.
 */
using UnityEngine;

public class MiniGameBtn : GUI3D 
{
	public MiniGameController minigameController;
	public Texture clickedBtnT;
	public Texture unclickedBtnT;
	
	private bool _isClicked = false;
	
	public string colorType;
	
	public void FingerBegin(FingerTouch fingerTouch) 
	{
		// The sound plays before the pressed check, so a repeated begin still sounds but does not
		// report the colour a second time.
		AudioController.PlayOneShot((colorType == "blue") ? 0 : 1);
		
		if (_isClicked)
		{
			return;
		}
		
		clickButton();
	}

	private void clickButton()
	{
		_isClicked = true;
		renderer.material.mainTexture = clickedBtnT;
	
		minigameController.clicked(colorType);
	}
	
	
	public void FingerEnd(FingerTouch fingerTouch)
	{
		_isClicked = false;
		handsUpButton();
	}
	
	public void FingerCancel()
	{
		_isClicked = false;
		handsUpButton();
	}
	
	
	private void handsUpButton()
	{
		renderer.material.mainTexture = unclickedBtnT;
	}
}
