/*
 * Static entry points for the currency dialogs: converting Paws (premium coins) into coins and
 * back in fixed packs, starting in-app purchases, and switching between the purchase and convert
 * pages. A button type picks a pack index, which indexes ConvertPack for Paws-to-coins or
 * ConvertPackKindle for coins-to-Paws. The pack size, as a string, is also the key into
 * CurrencyController's rate tables. Two static flags gate the page-switch buttons, so each switch
 * is accepted once until the page it opens re-arms the opposite switch.
 */
using UnityEngine;

public class ConvertAndPurchaseController : MonoBehaviour 
{
	/// <summary>
	/// Paws spent per pack; Pack0 to Pack5 reach indexes 0 to 5, so each array needs at least six
	/// entries, and every value must be a key in the matching rate table.
	/// </summary>
	public static int[] ConvertPack=new int[]{50,100,200,500,1000,5000};
	/// <summary>
	/// Coins spent per pack, looked up in CurrencyRatioOfCoins by the same number.
	/// </summary>
	public static int[] ConvertPackKindle=new int[]{5000,10000,22000,60000,130000,700000};
	
	/// <summary>
	/// Set when a page opens and cleared when its switch button is used or its dialog is closed;
	/// see ClickedBtn.
	/// </summary>
	private static bool _canClickPPToCoin;
	private static bool _canClickCoinToPP;
	
	public static void ConvertPCoinsToCoins(ConvertGameCoinsBtnType cgcbt,bool isConvertToPP)
	{
		ConvertPCoinsToCoins(cgcbt,0,isConvertToPP);
	}
	
	/// <summary>
	/// Maps each Pack button to its index and direction; for example, Pack2 with isConvertToPP
	/// false calls ConvertPPToCoins(2), which spends 200 Paws.
	/// </summary>
	public static void ConvertPCoinsToCoins(ConvertGameCoinsBtnType cgcbt,int amount,bool isConvertToPP)
	{
		switch(cgcbt)
		{
			case ConvertGameCoinsBtnType.Pack0:
			{
				if(isConvertToPP)
				{
					ConvertCoinsToPP(0);
				}
				else
				{
					ConvertPPToCoins(0);
				}
				break;
			}
			case ConvertGameCoinsBtnType.Pack1:
			{
				if(isConvertToPP)
				{
					ConvertCoinsToPP(1);
				}
				else
				{
					ConvertPPToCoins(1);
				}
				break;
			}
			case ConvertGameCoinsBtnType.Pack2:
			{
				if(isConvertToPP)
				{
					ConvertCoinsToPP(2);
				}
				else
				{
					ConvertPPToCoins(2);
				}
				break;
			}
			case ConvertGameCoinsBtnType.Pack3:
			{
				if(isConvertToPP)
				{
					ConvertCoinsToPP(3);
				}
				else
				{
					ConvertPPToCoins(3);
				}
				break;
			}
			case ConvertGameCoinsBtnType.Pack4:
			{
				if(isConvertToPP)
				{
					ConvertCoinsToPP(4);
				}
				else
				{
					ConvertPPToCoins(4);
				}
				break;
			}
			case ConvertGameCoinsBtnType.Pack5:
			{
				if(isConvertToPP)
				{
					ConvertCoinsToPP(5);
				}
				else
				{
					ConvertPPToCoins(5);
				}
				break;
			}
						
			case ConvertGameCoinsBtnType.CustomPack:
				break;
		}
	}
	
	public static void ConvertPPToCoins(int pack)
	{
		// Checks the balance held in GameData.CurrentPlayerData before converting; with too few
		// Paws nothing happens and no message appears.
		if(GameData.CurrentPlayerData.premiumCoins<ConvertPack[pack])
		{

		}
		else
		{
			CurrencyController.ConvertCoins(ConvertPack[pack]);
			// The message reads the coin amount from the same rate entry that ConvertCoins just
			// used, keyed by the pack's Paws count.
			ShowRecieveBox("You've received "+CurrencyController.CurrencyRatioOfPremium[ConvertPack[pack].ToString()].basicCoinsConvertedTo+" coins!");
		}
	}
	
	public static void ConvertCoinsToPP(int pack)
	{
		if(GameData.CurrentPlayerData.coins<ConvertPackKindle[pack])
		{

		}
		else
		{
			CurrencyController.ConvertPetPoints(ConvertPackKindle[pack]);
			ShowRecieveBox("You've received "+CurrencyController.CurrencyRatioOfCoins[ConvertPackKindle[pack].ToString()].premiumCoins+" Paws!");
		}
	}

	/// <summary>
	/// Each ProductN button buys in-app product N+1, so Product0 buys product 1 and Product9 buys
	/// product 10; Tapjoy opens the offer wall instead.
	/// </summary>
	public static void PurchasePremiumCoins(PurchaseBtnType pbt)
	{
		OptimizationUtils.UnloadResourceAssets(260);
		switch(pbt)
		{
			case PurchaseBtnType.Product0:
				AudioController.PlayOneShot(AudioClipID.SFX_Make_Purchase);
				PurchaseManager.PurchaseInAppProduct(1);
				break;
			case PurchaseBtnType.Product1:
				AudioController.PlayOneShot(AudioClipID.SFX_Make_Purchase);
				PurchaseManager.PurchaseInAppProduct(2);
				break;
			case PurchaseBtnType.Product2:
				AudioController.PlayOneShot(AudioClipID.SFX_Make_Purchase);
				PurchaseManager.PurchaseInAppProduct(3);
				break;
			case PurchaseBtnType.Product3:
				AudioController.PlayOneShot(AudioClipID.SFX_Make_Purchase);
				PurchaseManager.PurchaseInAppProduct(4);
				break;
			case PurchaseBtnType.Product4:
				AudioController.PlayOneShot(AudioClipID.SFX_Make_Purchase);
				PurchaseManager.PurchaseInAppProduct(5);
				break;
			
			case PurchaseBtnType.Product5:
				AudioController.PlayOneShot(AudioClipID.SFX_Make_Purchase);
				PurchaseManager.PurchaseInAppProduct(6);
				break;
			
			case PurchaseBtnType.Product6:
				AudioController.PlayOneShot(AudioClipID.SFX_Make_Purchase);
				PurchaseManager.PurchaseInAppProduct(7);
				break;
			case PurchaseBtnType.Product7:
				AudioController.PlayOneShot(AudioClipID.SFX_Make_Purchase);
				PurchaseManager.PurchaseInAppProduct(8);
				break;
				
			case PurchaseBtnType.Product8:
				AudioController.PlayOneShot(AudioClipID.SFX_Make_Purchase);
				PurchaseManager.PurchaseInAppProduct(9);
				break;
			case PurchaseBtnType.Product9:
				AudioController.PlayOneShot(AudioClipID.SFX_Make_Purchase);
				PurchaseManager.PurchaseInAppProduct(10);
				break;
			
			case PurchaseBtnType.Tapjoy:
				AudioController.PlayOneShot(AudioClipID.SFX_Make_Purchase);
				Muneris.ShowOffers(new MunerisOfferDelegate());
				break;
			case PurchaseBtnType.Offer1:
				if(Application.platform==RuntimePlatform.Android)
				{
				}
				break;
			case PurchaseBtnType.Offer2:
				if(Application.platform==RuntimePlatform.Android)
				{
				}
				break;
			
		}
	}
	
	public static void OpenPurchasePetPointDialog()
	{
		PurchaseViewController.OpenPurchasePetPointDialog();
		_canClickPPToCoin=true;
	}
	
	public static void OpenPurchaseCoinsDialog()
	{
		PurchaseViewController.OpenPurchaseCoinsDialog();
		_canClickCoinToPP=true;
	}

	public static void ClosePurchasePetPointDialog()
	{
		PurchaseViewController.ClosePurchasePetPointDialog();
	}
	
	public static void ClosePurchaseCoinsDialog()
	{
		PurchaseViewController.ClosePurchaseCoinsDialog();
	}
	
	/// <summary>
	/// After switching to the convert page, arm the switch back to the purchase page.
	/// </summary>
	public static void PurchasePPToCoins()
	{
		PurchaseViewController.PurchasePPToCoins();
		_canClickCoinToPP=true;
	}

	public static void PurchaseCoinsToPP()
	{
		PurchaseViewController.PurchaseCoinsToPP();
		_canClickPPToCoin=true;
	}
	
	//-----------
	
	public static void ShowRecieveBox(string msg)
	{
		PopUpSystem.StartPopUpMsg(msg);
	}
	//---------
	
	public static void ClickedBtn(CurrencyDialogBtnType cdbt)
	{
		switch(cdbt)
		{
			// Closing a page disarms the switch that page offers, so a tap after closing does
			// nothing.
			case CurrencyDialogBtnType.CloseConventPage:
				_canClickCoinToPP=false;
				ClosePurchaseCoinsDialog();
				break;
			case CurrencyDialogBtnType.ClosePurchasePage:
				_canClickPPToCoin=false;
				ClosePurchasePetPointDialog();
				break;
			case CurrencyDialogBtnType.ToConvertPage:
				if(!_canClickPPToCoin)
					return;
				
				_canClickPPToCoin=false;
				PurchasePPToCoins();
				break;
			case CurrencyDialogBtnType.ToPurchasePage:
				if(!_canClickCoinToPP)
					return;
				
				_canClickCoinToPP=false;
				PurchaseCoinsToPP();
				break;
		}	
	}
	
}
