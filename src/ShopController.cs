/*
 * Runs the single shop dialog. Opening the shop shows the Hats category. Each category tab swaps
 * its textures and rebuilds the item list through GenScrollController. ClickedShopItem stores the
 * chosen product, its type, index, currency and price in instance fields. It then either dresses
 * the pet with an item it already owns or starts a purchase through PurchaseCheckingController.
 * That purchase later calls back boughtItem, boughtToys or backDialog, and those read the same
 * stored fields, so they depend on ClickedShopItem having run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopController : MonoBehaviour {

    /// <summary>
    /// Raised with the product's full name after a dress item or toy is bought; it is null-checked
    /// before each call, so it can have no subscribers.
    /// </summary>
    public static System.Action<string> OnFinishShopTask;

    public ScrollBarController scrollBarController;
    /// <summary>
    /// Set in Awake; every static method reaches the scene through it, so none of them works before
    /// a ShopController has woken.
    /// </summary>
    public static ShopController _Instance;
    public PetInteractiveController petInteractiveController;
    public PetBehaviourController petBehaviourController;
    public GameViewController gameViewController;
    public PetSizeAndTextureController petSizeAndTextureController;
    /// <summary>
    /// Static; updateShopPage and backDialog rebuild whichever category was last selected here.
    /// </summary>
    private static ShopCategoryType currentShopCategoryType;
    /// <summary>
    /// Loop bound in clickedChangeCategory, so the three renderer arrays and both icon texture
    /// arrays need at least 6 entries, indexed by the category's enum value.
    /// </summary>
    private int _totalCategoryPage=6;

    /// <summary>
    /// Full name from GameData.GetFullName; it is the key into GenericItemDatas and the owned
    /// lists, and the value stored in the pet's slot.
    /// </summary>
    private string _currentProduct;
    private string _currentProductIndex;
    private string _currentProductType;
    /// <summary>
    /// Coins are chosen over premium coins when an item lists both; the amount is the price for
    /// that currency.
    /// </summary>
    private CurrencyType _currentProductCurrency;
    private int _currentProductSpendAmount;

    public Texture[] categoryEnableIconTex;
    public Texture[] categoryDisableIconTex;
    public Texture enableBtnTex;
    public Texture disableBtnTex;

    public Renderer[] categoryBtnRen;
    public Renderer[] categoryUnderLineRen;
    public Renderer[] categoryIconRen;

    void Awake() {
        // A second instance destroys its whole GameObject and returns before assigning _Instance,
        // so the first instance stays in use.
        if(FindObjectsOfType(typeof(ShopController)).Length>1) {
            Debug.LogWarning("More than 1 Shop Controller");
            DestroyImmediate(this.gameObject);
            return;
        }

        _Instance=this;
        init();
        addListener();
    }

    private void init() {
    }

    void OnDestroy() {
        removeListener();
    }

    private void addListener() {

    }

    private void removeListener() {

    }

    /*
     * game event set
     */
    private void cancelShop() {
        if(MainSceneController.CurrentGameState!=GameState.InShop) {
            return;
        }
    }

    private void confirmShop() {
        if(MainSceneController.CurrentGameState!=GameState.InShop) {
            return;
        }
    }

    public void clickedChangeCategory(ShopCategoryType sct) {
        AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);

        currentShopCategoryType=sct;
        // The enum's integer value is used as the array index, so the enum order must match the
        // texture and renderer arrays; for example, a category worth 3 lights index 3.
        int current=(int)sct;

        // change current Array to active
        Texture targetTex;
        Texture targetIcon;
        bool underlineActive;
        for(int i=0; i<_totalCategoryPage; i++) {
            // The selected tab gets the enabled button and icon with its underline hidden; every
            // other tab gets disabled textures with the underline shown.
            if(i==current) {
                targetTex=enableBtnTex;
                targetIcon=categoryEnableIconTex[i];
                underlineActive=false;
            } else {
                targetTex=disableBtnTex;
                targetIcon=categoryDisableIconTex[i];
                underlineActive=true;
            }

            categoryBtnRen[i].material.mainTexture=targetTex;
            categoryIconRen[i].material.mainTexture=targetIcon;
            categoryUnderLineRen[i].enabled=underlineActive;
        }

        // Passing true resets the scroll position on a tab change; updateShopPage and backDialog
        // pass false to keep the player's place.
        genShopPage(sct, true);
    }

    /*
     * Interface UI method
     * after triggerring call method, program will call corresponding menthods and fetch data to generate page
     */
    public static void OpenShopPage() {
        // The dialog opens first, then the scroll bar, and only then is Hats selected, which
        // builds the list; the pet is then put into shop mode.
        DialogController.OpenDialog("ShopDialog");
        _Instance.enableScrollBar(true);
        _Instance.clickedChangeCategory(ShopCategoryType.Hats);
        _Instance.petInteractiveController.changePetGameState(PetGameModeState.Shop);
        DialogBtnController.UpdateCurrentDialogType("Shop");

        GameController.showAD(true);
    }

    public static void CloseShopPage(bool needBackMenu) {
        // Does nothing while more than one dialog is open, so a dialog stacked on top has to close
        // first.
        if ( DialogController.GetCurrentNumOfOpenedDialog() > 1 ){
            return;
        }
        DialogController.CloseDialog("ShopDialog");
        _Instance.enableScrollBar(false);
        

        // True returns to InGameMode and the main menu; false closes only the dialog and the
        // scroll bar and leaves the game state as it is.
        if(needBackMenu) {
            MainSceneController.ChangeGameState(GameState.InGameMode);
            GameViewController.DisplayUISet(GameViewMode.MainMenuDisplay);
        }
        GameController.showAD(false);
    }


    /// <summary>
    /// Maps each category to its GameData item list; a value not listed here builds nothing.
    /// </summary>
    public void genShopPage(ShopCategoryType sct, bool needReflashPos) {
        switch (sct) {
            case ShopCategoryType.Clothes:
                _Instance.genScrollBarItem(GameData.ClothesItemDatas, needReflashPos);
                break;
            case ShopCategoryType.Collars:
                _Instance.genScrollBarItem(GameData.CollarsItemDatas, needReflashPos);
                    break;
            case ShopCategoryType.Skins:
                _Instance.genScrollBarItem(GameData.SkinsItemDatas, needReflashPos);
                    break;
            case ShopCategoryType.Hats:
                _Instance.genScrollBarItem(GameData.HatsItemDatas, needReflashPos);
                    break;
            case ShopCategoryType.Tails:
                _Instance.genScrollBarItem(GameData.TailsItemDatas, needReflashPos);
                    break;
            case ShopCategoryType.Toys:
                _Instance.genScrollBarItem(GameData.ToysItemDatas, needReflashPos);
                    break;
        }
    }

    public void enableScrollBar(bool b)
    {
        scrollBarController.callEnableScrollBar(b);
    }


    private void genScrollBarItem(List<ShopItemData> lgid, bool needReflashPos) {
        // Paging is done by GenScrollController, which lays the items out three buttons per page.
        GenScrollController.GenThreeBtnPerPage(lgid,needReflashPos);
    }

    //when the function call, prepare to prompt msg box i.e.(spend coin)
    //when request confirm function control the spend coin, call private method to do changing, or called the not shop msg box
    public static void ClickedShopItem(string itemType, string itemIndex) {
        // needPurchase decides the path after the checks: false means the item was already owned
        // or cannot be bought, true starts a purchase.
        bool needPurchase = false;
        bool alreadyOwned=false;
        _Instance._currentProduct=GameData.GetFullName(itemType, itemIndex);
        _Instance._currentProductType=itemType;
        _Instance._currentProductIndex=itemIndex;

        // Items above the player's level are ignored without any message.
        if(GameData.GenericItemDatas[_Instance._currentProduct].unlockLevel>GameData.GetCurrentLPlayerLv()) {
            return;
        }

        //check if the pet is already wearing this item
        switch (itemType) {
            case "Clothes":
                if(GameData.CurrentPetData.clothes==_Instance._currentProduct) {
                    alreadyOwned=true;
                }
                break;
            case "Collars":
                if(GameData.CurrentPetData.collars==_Instance._currentProduct) {
                    alreadyOwned=true;
                }
                break;
            case "Skins":
                if(GameData.CurrentPetData.skins==_Instance._currentProduct) {
                    alreadyOwned=true;
                }
                break;
            case "Hats":
                if(GameData.CurrentPetData.hats==_Instance._currentProduct) {
                    alreadyOwned=true;
                }
                break;
            // Toys never count as worn; whether a toy is owned is checked against OwnedToys
            // further down.
            case "Toys":

                break;
            case "Tails":
                if(GameData.CurrentPetData.tails==_Instance._currentProduct) {
                    alreadyOwned=true;
                }
                break;
        }

        if(alreadyOwned) {
            return;
        }

        // Toys are bought every time they are not yet owned. An owned dress item is put on at once
        // without cost and closes the shop; needPurchase then stays false so no purchase is started.
        if(itemType=="Toys") {
            if(!GameData.OwnedToys.Contains(_Instance._currentProduct)) {
                needPurchase=true;
            } else {
                needPurchase=false;
            }
        } else {
            if(GameData.OwnedDressItem.Contains(_Instance._currentProduct)&&itemType!="Toys") {
                needPurchase=false;
                _Instance.petSizeAndTextureController.changePetItem(itemType, itemIndex);
                _Instance.updateShopPage(itemType);
                _Instance.petBehaviourController.playDress();
                CloseShopPage(false);
                GameController.SavePetData();
            } else {
                needPurchase=true;
            }
        }


        if(needPurchase) {
            // check which currency it uses
            if(GameData.GenericItemDatas[_Instance._currentProduct].containsRequestType(RequestType.Coins)) {
                _Instance._currentProductCurrency=CurrencyType.BasicCoin;
                _Instance._currentProductSpendAmount=GameData.GenericItemDatas[_Instance._currentProduct].getRequestPrice(RequestType.Coins);
            } else if(GameData.GenericItemDatas[_Instance._currentProduct].containsRequestType(RequestType.PremiumCoins)) {
                _Instance._currentProductCurrency=CurrencyType.PremiumCoin;
                _Instance._currentProductSpendAmount=GameData.GenericItemDatas[_Instance._currentProduct].getRequestPrice(RequestType.PremiumCoins);
            }

            // Toys and dress items use different success callbacks, while cancelling uses
            // backDialog in both cases.
            if(itemType=="Toys") {
                PurchaseCheckingController.purchaseItem(_Instance._currentProductCurrency, _Instance._currentProductSpendAmount, _Instance.boughtToys, _Instance.backDialog);
            }else {
                PurchaseCheckingController.purchaseItem(_Instance._currentProductCurrency, _Instance._currentProductSpendAmount, _Instance.boughtItem, _Instance.backDialog);
            }
        }
    }

    /// <summary>
    /// Writes _currentProduct into the pet's slot for itemType, so _currentProduct must already
    /// hold the new item. It then rebuilds the current category without moving the scroll position
    /// so the worn state shows.
    /// </summary>
    public void updateShopPage(string itemType) {
        switch (itemType) {
            case "Clothes":
                GameData.CurrentPetData.clothes=_Instance._currentProduct;
                break;
            case "Collars":
                GameData.CurrentPetData.collars=_Instance._currentProduct;
                break;
            case "Skins":
                GameData.CurrentPetData.skins=_Instance._currentProduct;
                break;
            case "Hats":
                GameData.CurrentPetData.hats=_Instance._currentProduct;
                break;
            case "Toys":

                break;
            case "Tails":
                GameData.CurrentPetData.tails=_Instance._currentProduct;
                break;
        }

        _Instance.genShopPage(currentShopCategoryType, false);
    }

    /// <summary>
    /// Purchase success callback for dress items. It checks ownership and funds again when
    /// confirmed. It then spends the stored amount, records ownership, saves the player, completes
    /// task 5, notifies listeners, logs analytics, dresses the pet, closes the shop without going
    /// to the menu, and saves the pet.
    /// </summary>
    public void boughtItem() {
        if(!GameData.OwnedDressItem.Contains(_Instance._currentProduct)) {
            if(GameController.CanSpend(_currentProductCurrency, _currentProductSpendAmount)) {
                GameController.SpendCoins(_currentProductCurrency, _currentProductSpendAmount);
                GameData.OwnedDressItem.Add(_currentProduct);
                gameViewController.updateStateBar();
                GameController.SavePlayerData();
                GameController.SaveBuyProduct();
                BubbleController.FinishedTask(5);

                if (OnFinishShopTask != null)
                {
                    OnFinishShopTask(_currentProduct);
                }
                FlurryController.LogEvent("Shop", GameData.GenericItemDatas[_currentProduct].itemType, GameData.GenericItemDatas[_currentProduct].itemName);

                // Same dressing steps as the owned-item branch in ClickedShopItem.
                _Instance.petSizeAndTextureController.changePetItem(_currentProductType, _currentProductIndex);
                _Instance.updateShopPage(_currentProductType);
                _Instance.petBehaviourController.playDress();
                CloseShopPage(false);
                GameController.SavePetData();
            } else {
                // when not enough money, then open the dialog
                if(_currentProductCurrency==CurrencyType.BasicCoin) {
                    CurrencyViewController.OpenNotEnoughCoinsDialog(GameData.GenericItemDatas[_currentProduct].getRequestPrice(RequestType.Coins));
                } else {

                }
            }
        } else {
            // A duplicate purchase only logs and changes nothing.
            Debug.Log("repeated owned Item");
        }
    }

    /// <summary>
    /// Purchase success callback for toys. Funds are checked against the stored amount, but they
    /// are spent through SpendRequire on the item's data. The toy also grants experience, is placed
    /// in the scene, and refreshes the toy display data.
    /// </summary>
    public void boughtToys() {
        if(!GameData.OwnedToys.Contains(_currentProduct)) {
            if(GameController.CanSpend(_currentProductCurrency, _currentProductSpendAmount)) {
                // add new Toys
                GameData.OwnedToys.Add(_currentProduct);
                // The toy is added to OwnedToys before it is placed in the scene.
                GenEnvController.genBougthNewItem(_currentProduct);
                // spend money
                GameController.SpendRequire(GameData.GenericItemDatas[_currentProduct]);
                // give exp
                GameController.GetExp(GameData.GenericItemDatas[_currentProduct]);
                
                GameController.SavePlayerData();
                GameController.SaveBuyProduct();

                // gen new shop item bougth status
                GameData.UpdateToysItemDisplayDatas();

                if (OnFinishShopTask != null)
                {
                    OnFinishShopTask(_currentProduct);
                }

                FlurryController.LogEvent("Shop", GameData.GenericItemDatas[_currentProduct].itemType, GameData.GenericItemDatas[_currentProduct].itemName);

                BubbleController.FinishedTask(5);
                
                // Unlike dress items, buying a toy closes the shop and returns to the main menu.
                CloseShopPage(true);
            } else {
                // when not enough money, then open the dialog
                if(_currentProductCurrency==CurrencyType.BasicCoin) {
                    CurrencyViewController.OpenNotEnoughCoinsDialog(GameData.GenericItemDatas[_currentProduct].getRequestPrice(RequestType.Coins));
                } else {

                }
            }
        } else {

        }
    }

    /// <summary>
    /// Cancel callback for a purchase; it rebuilds the current category and keeps the scroll
    /// position.
    /// </summary>
    public void backDialog() {
        _Instance.genShopPage(currentShopCategoryType, false);
    }

    /*
     * click btn
     */
    public static void ClickedBtn(ShopBtnType sbt) {
        // Buttons are ignored while a purchase view is open, so Close cannot close the shop under
        // it.
        if(PurchaseViewController.HaveOpenedPurchaseView()) {
            return;
        }

        // Only Close is handled; any other button type is ignored.
        switch(sbt) {
            case ShopBtnType.Close:
                AudioController.PlayOneShot(AudioClipID.SFX_Close_Button);
                CloseShopPage(true);
                break;
        }
    }
}
