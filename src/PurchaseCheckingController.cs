/*
 * A lazily created singleton helper. For an affordable amount it asks the player to confirm the
 * purchase; otherwise it opens the purchase dialog for the lacking currency.
 */
using UnityEngine;

public class PurchaseCheckingController {

    public static PurchaseCheckingController _Instance;

    //=================================================================================

    public static PurchaseCheckingController GetInstance() {
        if ( _Instance == null ) {
            _Instance = new PurchaseCheckingController();
        }

        return _Instance;
    }

    public static void purchaseItem( CurrencyType ct, int amount, ConfirmDialogController.EmptyDelegate confirmf, ConfirmDialogController.EmptyDelegate cancelf ) {
        if ( GameController.CanSpend( ct, amount ) ) {
            // The confirm and cancel callbacks go straight to the dialog's buttons; nothing is
            // charged here.
            ConfirmDialogController.OpenConfirmDialogSet1( string.Empty, "Do you want to purchase this item?", "Yes", confirmf, "No", cancelf );
        } else {
            GetInstance().notEnoughtMoneyDialog( ct );
        }
    }
	
    public void notEnoughtMoneyDialog( CurrencyType ct ) {
        
        // BasicCoin opens the coin purchase dialog; every other currency type opens the pet point
        // purchase dialog.
        switch( ct )
        {
            case CurrencyType.BasicCoin:
                ConvertAndPurchaseController.OpenPurchaseCoinsDialog();
                break;

            default:
                ConvertAndPurchaseController.OpenPurchasePetPointDialog();
                break;
        }
    }
}
