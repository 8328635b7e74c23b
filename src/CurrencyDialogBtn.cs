/*
 * Forwards a finished touch on a currency dialog button to
 * ConvertAndPurchaseController.ClickedBtn, passing this button's configured type.
 */
using UnityEngine;



public class CurrencyDialogBtn : GUI3D_Button 
{
	public CurrencyDialogBtnType currencyDialogBtnType;
	
	public override void TouchEndAction (FingerTouch fingerTouch)
	{
		ClickButton();
	}
			
	private void ClickButton()
	{
		ConvertAndPurchaseController.ClickedBtn(currencyDialogBtnType);
	}
}
