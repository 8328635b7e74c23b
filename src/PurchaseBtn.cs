/*
 * Store button: a touch buys only if no pop-up was open when the touch began, and the Tapjoy
 * button hides itself when there are no offers.
 */
using UnityEngine;

public class PurchaseBtn : GUI3D_Button 
{
	public PurchaseBtnType purchaseBtnType;
	private bool _canClick=true;
	
	public void intiBtn()
	{
		if(purchaseBtnType==PurchaseBtnType.Tapjoy)
		{
			if(Muneris.HasOffers())
			{
				gameObject.SetActiveRecursively(true);
			}
			else
			{
				gameObject.SetActiveRecursively(false);
			}
		}
		
	}
	
	public override void TouchBeginAction (FingerTouch fingerTouch)
	{
		startClickButton();
	}
	
	public override void TouchEndAction (FingerTouch fingerTouch)
	{
		ClickButton();
	}
	
	/// <summary>
	/// Sampled when the touch begins, so a pop-up that closes before release still blocks this
	/// touch.
	/// </summary>
	private void startClickButton()
	{
		Debug.Log(" have pop up "+PopUpSystem.HaveOpenPopUpDialog());
		
		if(PopUpSystem.HaveOpenPopUpDialog())
		{
			_canClick=false;
		}
		else
		{
			_canClick=true;
		}
	}
	
	private void ClickButton()
	{
		if(!_canClick)
			return;
		
		ConvertAndPurchaseController.PurchasePremiumCoins(purchaseBtnType);
	}
}
