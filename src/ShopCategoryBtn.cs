/*
 * Forwards a touch start on this button to the shop controller as a switch to its assigned
 * category.
 */
using UnityEngine;

public class ShopCategoryBtn : GUI3D_Button {
	public ShopCategoryType shopCategoryType;
	public ShopController shopController;
	
	public override void TouchBeginAction(FingerTouch fingerTouch){
		ClickButton();
	}
	
	private void ClickButton(){
		shopController.clickedChangeCategory(shopCategoryType);
	}
}
