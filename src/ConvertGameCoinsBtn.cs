using UnityEngine;

/// <summary>
/// A pack button of the convert page: exchanges its pack, coins to Paws when isConvertToPP is set,
/// else Paws to coins.
/// </summary>
public class ConvertGameCoinsBtn : GUI3D_Button 
{
	public ConvertGameCoinsBtnType convertGameCoinsBtnType;
	public bool isConvertToPP;
	
	public override void TouchEndAction (FingerTouch fingerTouch)
	{
		ClickButton();
	}
			
	private void ClickButton()
	{
		ConvertAndPurchaseController.ConvertPCoinsToCoins(convertGameCoinsBtnType, isConvertToPP);
	}
}
