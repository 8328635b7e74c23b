/*
 * Opens and closes the two named dialogs for lacking basic coins and premium coins, and handles
 * their confirm and cancel buttons. Static entry points go through the instance stored in Awake,
 * so they work only after that Awake has run. A confirm closes the matching dialog and opens the
 * purchase dialog from ConvertAndPurchaseController. A cancel only closes it.
 */
using UnityEngine;

public class CurrencyViewController : MonoBehaviour {

    #region self_variable
    private static CurrencyViewController _Instance;
    #endregion

    #region not_enough_dialog
    public TextMesh notEnoughDialogPcoinText;
    public TextMesh notEnoughDialogCoinText;
    private int needPcoinToConvert;

    private int minPack = 100;
    #endregion

    void Awake() {
        // FindObjectsOfType counts this object too, so more than one means a second controller.
        // The newcomer destroys itself and the first keeps the static instance.
        if (FindObjectsOfType(typeof(CurrencyViewController)).Length > 1) {
            Debug.LogWarning("More than 1 Currency View Controller");
            DestroyImmediate(gameObject);
        } else {
            _Instance = this;
        }
    }

    #region function_not_enough_coin_dialog
    public static void OpenNotEnoughCoinsDialog( int amount ) {
        _Instance.openNotEnoughCoinsDialog();
    }
    
    public void openNotEnoughCoinsDialog() {
        DialogController.OpenDialog( "NotEnoughCoinsDialog" );
    }

    public void closeNotEnoughCoinsDialog() {
        DialogController.CloseDialog( "NotEnoughCoinsDialog" );
    }
    #endregion

    #region function_not_enough_pcoin_dialog
    public static void OpenNotEnoughPCoinsDialog() {
        _Instance.openNotEnoughPCoinsDialog();
    }

    public void openNotEnoughPCoinsDialog() {
        DialogController.OpenDialog( "NotEnoughPCoinsDialog" );
    }

    public void closeNotEnoughPCoinsDialog() {
        DialogController.CloseDialog( "NotEnoughPCoinsDialog" );
    }
    #endregion

    public void confirmBuyCoins() {
        closeNotEnoughCoinsDialog();
        ConvertAndPurchaseController.OpenPurchaseCoinsDialog();
    }

    public void confirmBuyPetPoint() {
        ConvertAndPurchaseController.OpenPurchasePetPointDialog();
        closeNotEnoughPCoinsDialog();
    }

    #region  btn
    /// <summary>
    /// Maps each button type to its action; any type not listed does nothing.
    /// </summary>
    public static void ClickedBtn( CurrencyBtnType cbt ) {

        switch( cbt ) {
            case CurrencyBtnType.NotEnoughCoinsCancel:
                _Instance.closeNotEnoughCoinsDialog();
                break;
            case CurrencyBtnType.NotEnoughCoinsConfirm:
                _Instance.confirmBuyCoins();
                break;
            case CurrencyBtnType.NotEnoughPCoinsCancel:
                _Instance.closeNotEnoughPCoinsDialog();
                break;
            case CurrencyBtnType.NoEnoughPCoinsConfirm:
                _Instance.confirmBuyPetPoint();
                break;
        }
    }
    #endregion
}
