// Shop, currency exchange, in-app purchase, energy refill, offers: the dialogs these jobs open are
// built as the main scene holds them, then driven by the calls a button or the SDK would make.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the currency and shop flows. BuildDialogs makes a standalone dialog layer for the exchange
/// and purchase tests, and BuildShop makes the full main scene plus the shop's objects for the
/// buying tests. Both set coins and Paws through GameController.AddCoins as changes from the
/// current amounts. Tests call the controllers' static entry points or tap buttons, read
/// playerData.xml back, and read pop-up text through the shared popUps field. Muneris.Calls records
/// the SDK calls the game makes, and PurchasePays and PendingMessages decide what the SDK reports
/// back.
/// </summary>
public class ShopTests
{
	// The dialog layer of the main scene: DialogController with its named dialogs, the pop-up
	// message box, the purchase/convert dialogs, and the not-enough dialogs.
	internal static PopUpSystem popUps;
	/// <summary>
	/// This holds the Offers button so a test can check it is hidden when the purchase dialog
	/// opens.
	/// </summary>
	internal static PurchaseBtn offers;

	internal static void BuildDialogs()
	{
		var root = new GameObject("UI");
		root.active = false;
		var dialogs = root.AddComponent<DialogController>();
		var names = new[] { "LoadingDialog", "NotEnoughCoinsDialog", "NotEnoughPCoinsDialog" };
		// Dialogs are found by these names through DialogController.IsDialogOpened, and all start
		// closed.
		dialogs.dialog = System.Array.ConvertAll(names, n => { var d = Host.Child(root, n); d.active = false; return d; });

		popUps = Host.Child(root, "PopUpSystem", typeof(PopUpSystem)).GetComponent<PopUpSystem>();
		popUps.popUpType = new[] { new PopUpType { popUpTypeName = "popUpMsg", popUpPath = new string[0], popUpMsg = "", popUpSFX = "", popUpDialogType = PopUpDialogType.PopUpMsg } };
		popUps.popUpMsgDialog = Host.Child(root, "PopUpPage");
		popUps.popUpMsgText = Host.Child(popUps.popUpMsgDialog, "Text", typeof(TextMesh)).GetComponent<TextMesh>();
		popUps.popUpMsgDialog.active = false;

		var purchases = Host.Child(root, "PurchaseView", typeof(PurchaseViewController)).GetComponent<PurchaseViewController>();
		purchases.openingDialog = new List<string>();
		purchases.purchasePetPointsDialog = Host.Child(root, "InAppPurchase");
		// The dialog's one purchase button is of the Tapjoy type.
		purchases.purchaseBtn = offers = Host.Child(purchases.purchasePetPointsDialog, "Offers", typeof(PurchaseBtn)).GetComponent<PurchaseBtn>();
		purchases.purchaseBtn.purchaseBtnType = PurchaseBtnType.Tapjoy;
		purchases.purchaseCoinsDialog = Host.Child(root, "ConvertCoins");
		purchases.purchasePetPointsDialog.active = purchases.purchaseCoinsDialog.active = false;

		Host.Child(root, "CurrencyView", typeof(CurrencyViewController));
		root.active = true;
		Engine.Step();
	}

	// The game booted to its title, sound off, the dialog layer built; coins and Paws set through the game.
	static void Start(int coins, int paws)
	{
		Host.Boot();
		AudioController.GetAudioController().isSoundOn = false;
		BuildDialogs();
		// AddCoins takes a change, so subtracting what the boot left gives exactly the amount
		// asked for.
		GameController.AddCoins(CurrencyType.BasicCoin, coins - GameData.CurrentPlayerData.coins);
		GameController.AddCoins(CurrencyType.PremiumCoin, paws - GameData.CurrentPlayerData.premiumCoins);
	}

	static PlayerData Saved() { return XMLSerializer.DeserializeObject<PlayerData>(GameData.DocumentDirectory() + "playerData.xml", true); }
	/// <summary>
	/// This returns null when no pop-up is open; newlines become spaces so a multi-line message
	/// compares as one line.
	/// </summary>
	static string PopUpText() { return PopUpSystem.HaveOpenPopUpDialog() ? popUps.popUpMsgText.text.Replace("\n", " ") : null; }

	[Fact]
	public void ConvertPawsToCoinsAndBackSavesAndTells()
	{
		Start(200, 100);
		var toCoins = Host.Add<ConvertGameCoinsBtn>("Pack1");
		toCoins.convertGameCoinsBtnType = ConvertGameCoinsBtnType.Pack1;
		var toPaws = Host.Add<ConvertGameCoinsBtn>("Pack0");
		toPaws.isConvertToPP = true;
		Engine.Step();
		// Pack1 turns 100 Paws into 10000 coins: 200→10200 and 100→0. Then Pack0 the other way
		// turns 5000 coins into 50 Paws: 10200→5200 and 0→50.
		Host.Tap(toCoins);
		Assert.Equal(10200, Saved().coins);
		Assert.Equal(0, Saved().premiumCoins);
		Assert.Equal("You've received 10000 coins!", PopUpText());

		Host.Tap(toPaws);
		Assert.Equal(5200, Saved().coins);
		Assert.Equal(50, Saved().premiumCoins);
		Assert.Equal("You've received 50 Paws!", PopUpText());
	}

	[Fact]
	public void EveryPackHasItsRateAndTooFewDoesNothing()
	{
		// Every convert pack must have an entry in its rate table, keyed by the pack's amount as a
		// string.
		foreach (int paws in ConvertAndPurchaseController.ConvertPack) Assert.True(CurrencyController.CurrencyRatioOfPremium.ContainsKey(paws.ToString()));
		foreach (int coins in ConvertAndPurchaseController.ConvertPackKindle) Assert.True(CurrencyController.CurrencyRatioOfCoins.ContainsKey(coins.ToString()));

		// 4999 coins and 49 Paws are one short of Pack0 in each direction, so neither conversion
		// runs and no pop-up opens.
		Start(4999, 49);
		ConvertAndPurchaseController.ConvertPCoinsToCoins(ConvertGameCoinsBtnType.Pack0, false);
		ConvertAndPurchaseController.ConvertPCoinsToCoins(ConvertGameCoinsBtnType.Pack0, true);
		Assert.Equal(4999, GameData.CurrentPlayerData.coins);
		Assert.Equal(49, GameData.CurrentPlayerData.premiumCoins);
		Assert.Null(PopUpText());
	}

	[Fact]
	public void PurchaseUnpaidClosesLoadingAndGrantsNothing()
	{
		Start(200, 20);
		var button = Host.Add<PurchaseBtn>("Product0");
		Engine.Step();
		// With PurchasePays left unset, the tap opens LoadingDialog and asks the SDK for product
		// 1. Loading closes after 3 seconds with no Paws granted.
		Host.Tap(button);
		Assert.True(DialogController.IsDialogOpened("LoadingDialog"));
		Engine.RunSeconds(3);
		Assert.False(DialogController.IsDialogOpened("LoadingDialog"));
		Assert.Contains("RequestPurchase(1)", Muneris.Calls);
		Assert.Equal(20, GameData.CurrentPlayerData.premiumCoins);
		Assert.Null(PopUpText());
	}

	[Fact]
	public void PurchasePaidGrantsPawsOrCoins()
	{
		Start(200, 20);
		// Product0 gives 100 Paws (20→120), and Product9 gives 30000 coins (200→30200).
		Muneris.PurchasePays = true;
		ConvertAndPurchaseController.PurchasePremiumCoins(PurchaseBtnType.Product0);
		Assert.Equal(120, Saved().premiumCoins);
		Assert.Equal("You've got 100 Paws!", PopUpText());
		ConvertAndPurchaseController.PurchasePremiumCoins(PurchaseBtnType.Product9);
		Assert.Equal(30200, Saved().coins);
		Engine.RunSeconds(3);
		Assert.False(DialogController.IsDialogOpened("LoadingDialog"));
	}

	[Fact]
	public void OffersAndMessagesGrantPawsOnlyWhenCredited()
	{
		Start(200, 20);
		ConvertAndPurchaseController.OpenPurchasePetPointDialog();
		Assert.False(offers.gameObject.active);

		// With no pending message nothing is credited. A MESSAGE_EARN_CREDITS message of 30 then
		// brings 20 to 50 and shows a pop-up.
		GameController.CheckMunerisGetPoint();
		Assert.Equal(20, GameData.CurrentPlayerData.premiumCoins);
		Muneris.PendingMessages.Add(new Muneris.Message(Muneris.MessageType.MESSAGE_EARN_CREDITS, 30));
		GameController.CheckMunerisGetPoint();
		Assert.Equal(50, Saved().premiumCoins);
		Assert.Equal("You've got 30 Paws!", PopUpText());

		// A Tapjoy purchase grants only the credits the SDK reports: none at first, then 5
		// (50→55).
		ConvertAndPurchaseController.PurchasePremiumCoins(PurchaseBtnType.Tapjoy);
		Assert.Equal(50, GameData.CurrentPlayerData.premiumCoins);
		Muneris.PendingMessages.Add(new Muneris.Message(Muneris.MessageType.MESSAGE_EARN_CREDITS, 5));
		ConvertAndPurchaseController.PurchasePremiumCoins(PurchaseBtnType.Tapjoy);
		Assert.Equal(55, Saved().premiumCoins);
	}

	[Fact]
	public void PurchaseAndConvertDialogsSwitchAndClose()
	{
		Start(0, 0);
		// Confirming the not-enough-coins dialog opens PurchaseCoins. Two ToPurchasePage clicks
		// leave only PurchasePetPoint in openingDialog, with no duplicate, and close the
		// not-enough dialog.
		CurrencyViewController.OpenNotEnoughCoinsDialog(50);
		CurrencyViewController.ClickedBtn(CurrencyBtnType.NotEnoughCoinsConfirm);
		Assert.Equal(new[] { "PurchaseCoins" }, Opening());
		ConvertAndPurchaseController.ClickedBtn(CurrencyDialogBtnType.ToPurchasePage);
		ConvertAndPurchaseController.ClickedBtn(CurrencyDialogBtnType.ToPurchasePage);
		Engine.RunSeconds(3);
		Assert.Equal(new[] { "PurchasePetPoint" }, Opening());
		Assert.False(DialogController.IsDialogOpened("NotEnoughCoinsDialog"));
		ConvertAndPurchaseController.ClickedBtn(CurrencyDialogBtnType.ClosePurchasePage);
		Engine.RunSeconds(3);
		Assert.Empty(Opening());
		Assert.False(View().purchasePetPointsDialog.active);
	}
	/// <summary>
	/// This finds the first PurchaseViewController in the scene; Opening returns its list of open
	/// purchase dialogs by name.
	/// </summary>
	static PurchaseViewController View() { return (PurchaseViewController)Object.FindObjectOfType(typeof(PurchaseViewController)); }
	static List<string> Opening() { return View().openingDialog; }

	// ---- Shop: the main scene with the shop dialog's objects, its item button prefabs and the room's toys.

	static ShopController shop;

	// A prefab with its components' object fields filled by child objects, handed to Resources.
	static GameObject Asset(string path, params System.Type[] types)
	{
		// The object is named after the last path segment.
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		go.active = false;
		// Fill is generic, so it is made for each component type by reflection while the object is
		// still inactive.
		foreach (System.Type t in types) typeof(MainScene).GetMethod("Fill").MakeGenericMethod(t).Invoke(null, new object[] { go.AddComponent(t) });
		Resources.Add(path, go);
		go.active = true;
		return go;
	}

	// The main scene (MainScene.Build) with the shop's objects added as the scene holds them, and
	// the coins and Paws set through the game.
	internal static MainScene BuildShop(int coins, int paws)
	{
		return MainScene.Build(null, s =>
		{
			// This is the item button prefab. Each item in the scroll content carries a
			// ShareDialogBtnInfo, which Listed searches.
			GameObject button = Asset("prefab/GenBtn/SelectionBtn", typeof(ShareDialogBtn), typeof(ShareDialogBtnInfo));
			button.GetComponent<ShareDialogBtn>().shareDialogBtnInfo = button.GetComponent<ShareDialogBtnInfo>();
			Asset("prefab/GenBtn/DisplayInfo", typeof(ShareDisplayInfo));
			GameController.AddCoins(CurrencyType.BasicCoin, coins - GameData.CurrentPlayerData.coins);
			GameController.AddCoins(CurrencyType.PremiumCoin, paws - GameData.CurrentPlayerData.premiumCoins);
			// The UI root is the game view's parent; the currency and shop objects go under it.
			GameObject ui = s.view.transform.parent.gameObject;
			// The purchase dialogs are the scene's objects of those names (PurchaseViewController closes them by name).
			PurchaseViewController purchases = ui.GetComponentsInChildren<PurchaseViewController>(true)[0];
			purchases.purchaseCoinsDialog = s.dialogs.transform.Find("ConvertCoins").gameObject;
			purchases.purchasePetPointsDialog = s.dialogs.transform.Find("InAppPurchase").gameObject;
			purchases.purchaseBtn = Host.Child(purchases.purchasePetPointsDialog, "Offers", typeof(PurchaseBtn)).GetComponent<PurchaseBtn>();
			Host.Child(ui, "CurrencyView", typeof(CurrencyViewController));
			// The not-enough dialogs are added to the scene's existing dialog list, not put in its
			// place.
			var more = new List<GameObject>(s.dialogs.dialog);
			foreach (string n in new[] { "NotEnoughCoinsDialog", "NotEnoughPCoinsDialog" }) { GameObject d = Host.Child(s.dialogs.gameObject, n); d.active = false; more.Add(d); }
			s.dialogs.dialog = more.ToArray();
			Host.Child(ui, "DialogBtn", typeof(DialogBtnController));
			Host.Child(s.root, "Bubble", typeof(BubbleController));

			var env = Host.Child(s.root, "Env", typeof(BundledAnimationsObject)).GetComponent<BundledAnimationsObject>();
			env.animationObj = new List<GameObject>();
			// Four toys start inactive; buying Toys_0 activates toy_scratchPost.
			foreach (string toy in new[] { "toy_scratchPost", "toy_catTower", "toy_ball", "toy_mouse" })
			{
				GameObject t = Host.Child(env.gameObject, toy);
				Host.Child(t, "detector", typeof(EnvInteractiveDetector));
				t.active = false;
				env.animationObj.Add(t);
			}
			Host.Child(s.root, "GenEnv", typeof(GenEnvController)).GetComponent<GenEnvController>().bundledAnimationsObj = env;

			shop = MainScene.Fill(Host.Child(ui, "Shop", typeof(ShopController)).GetComponent<ShopController>());
			shop.petInteractiveController = s.interactive;
			shop.petBehaviourController = s.pet;
			shop.gameViewController = s.view;
			shop.petSizeAndTextureController = s.petSize;
			// Each array has six slots, indexed by ShopCategoryType value.
			shop.categoryEnableIconTex = new Texture[6];
			shop.categoryDisableIconTex = new Texture[6];
			shop.categoryBtnRen = new Renderer[6];
			shop.categoryUnderLineRen = new Renderer[6];
			shop.categoryIconRen = new Renderer[6];
			for (int i = 0; i < 6; i++)
			{
				// Each tab is named after its category, so OpenShopAndTap and the tab test find it
				// by name, for example "Toys".
				GameObject tab = Host.Child(shop.gameObject, ((ShopCategoryType)i).ToString(), typeof(ShopCategoryBtn), typeof(Renderer));
				tab.GetComponent<ShopCategoryBtn>().shopCategoryType = (ShopCategoryType)i;
				tab.GetComponent<ShopCategoryBtn>().shopController = shop;
				shop.categoryBtnRen[i] = tab.GetComponent<Renderer>();
				shop.categoryUnderLineRen[i] = Host.Child(tab, "line", typeof(Renderer)).GetComponent<Renderer>();
				shop.categoryIconRen[i] = Host.Child(tab, "icon", typeof(Renderer)).GetComponent<Renderer>();
				shop.categoryEnableIconTex[i] = new Texture2D(4, 4);
				shop.categoryDisableIconTex[i] = new Texture2D(4, 4);
			}
			Host.Child(shop.gameObject, "Exit", typeof(ShopBtn));
			var scroll = Host.Child(ui, "ShopScroll", typeof(ScrollBarController)).GetComponent<ScrollBarController>();
			shop.scrollBarController = scroll;
			scroll.touchDetector = Host.Child(scroll.gameObject, "touch");
			scroll.scrollBarObj = Host.Child(scroll.gameObject, "bar");
			var gen = Host.Child(scroll.scrollBarObj, "GenScroll", typeof(GenScrollController)).GetComponent<GenScrollController>();
			Host.Child(gen.gameObject, "ScrollBar", typeof(ScrollBar));
			gen.content = Host.Child(gen.gameObject, "content");
			// The scroll bar and touch detector start hidden.
			scroll.scrollBarObj.active = scroll.touchDetector.active = false;
		});
	}

	static ShareDialogBtnInfo Listed(string item)
	{
		// This searches the current list by item full name and returns null when the item is not
		// listed.
		foreach (ShareDialogBtnInfo b in GenScrollController._Instance.content.GetComponentsInChildren<ShareDialogBtnInfo>())
			if (GameData.GetFullName(b.itemType, b.itemIndex) == item) return b;
		return null;
	}

	static void OpenShopAndTap(MainScene s, string tab, string item)
	{
		s.view.clickedBtn(GameViewBtnType.Shop);
		// A tab is selected only when given; otherwise the shop stays on its opening tab, Hats.
		// The step lets the list fill before the tap.
		if (tab != null) shop.transform.Find(tab).SendMessage("FingerBegin", new FingerTouch(Vector3.zero, Vector2.zero));
		Engine.Step();
		Host.Tap(Listed(item));
	}

	static void Confirm(MainScene s)
	{
		Assert.True(DialogController.IsDialogOpened("SysDialog"));
		s.confirm.clickedBtn(true);
		// Confirming and running 3 seconds lets the purchase finish and its dialogs close before
		// the asserts.
		Engine.RunSeconds(3);
	}

	[Fact]
	public void ShopOpensOnHatsAndEachTabListsItsCategory()
	{
		MainScene s = BuildShop(200, 20);
		s.view.clickedBtn(GameViewBtnType.Shop);
		Engine.Step();
		Assert.Equal(GameState.InShop, MainSceneController.CurrentGameState);
		Assert.True(DialogController.IsDialogOpened("ShopDialog"));
		Assert.Contains("LoadAds(adZone, TOP)", Muneris.Calls);
		Assert.True(Listed("Hats_0").enableBtn.active);   // worn
		Assert.True(Listed("Hats_1").clickBtn.active);
		var lists = new[] { GameData.ClothesItemDatas, GameData.CollarsItemDatas, GameData.SkinsItemDatas, GameData.HatsItemDatas, GameData.TailsItemDatas, GameData.ToysItemDatas };
		// Tabs are walked from last to first. Each must list its category's items in data order
		// and show its enabled icon texture.
		for (int tab = 5; tab >= 0; tab--)
		{
			shop.transform.Find(((ShopCategoryType)tab).ToString()).SendMessage("FingerBegin", new FingerTouch(Vector3.zero, Vector2.zero));
			Engine.Step();
			Assert.Equal(lists[tab].ConvertAll(d => GameData.GetFullName(d.itemType, d.itemIndex)),
				System.Array.ConvertAll(GenScrollController._Instance.content.GetComponentsInChildren<ShareDialogBtnInfo>(), b => GameData.GetFullName(b.itemType, b.itemIndex)));
			Assert.Same(shop.categoryEnableIconTex[tab], shop.categoryIconRen[tab].material.mainTexture);
		}
		Assert.Equal(new[] { "Toys_0", "Toys_1" }, GameData.ToysItemDatas.ConvertAll(d => GameData.GetFullName(d.itemType, d.itemIndex)));
	}

	[Fact]
	public void BuyingAHatSpendsCoinsSavesAndWearsIt()
	{
		MainScene s = BuildShop(200, 20);
		string finished = null;
		// The finish callback is replaced to capture the item the shop reports.
		ShopController.OnFinishShopTask = item => finished = item;
		OpenShopAndTap(s, null, "Hats_1");
		Confirm(s);
		// Hats_1 costs 50 coins: 200→150. It is saved as owned and worn, and reported as finished.
		Assert.Equal(150, Saved().coins);
		Assert.Contains("Hats_1", XMLSerializer.DeserializeObject<List<string>>(GameData.DocumentDirectory() + "ownedDressData.xml", true));
		Assert.Equal("Hats_1", XMLSerializer.DeserializeObject<PetData>(GameData.DocumentDirectory() + "petData.xml", true).hats);
		Assert.Equal("Hats_1", finished);
		Assert.True(Engine.RunUntil(() => !DialogController.IsDialogOpened("ShopDialog"), 90));
	}

	[Fact]
	public void AnOwnedHatIsWornForFreeAndALockedOneDoesNothing()
	{
		MainScene s = BuildShop(200, 20);
		GameData.OwnedDressItem.Add("Hats_1");
		// Hats_12 is not available at the starting level, so the tap opens neither a confirm nor a
		// purchase dialog.
		OpenShopAndTap(s, null, "Hats_12");
		Assert.False(DialogController.IsDialogOpened("SysDialog"));
		Assert.False(PurchaseViewController.HaveOpenedPurchaseView());
		// An owned hat is worn with no confirm and no cost, and the shop then closes.
		Host.Tap(Listed("Hats_1"));
		Assert.False(DialogController.IsDialogOpened("SysDialog"));
		Assert.True(Engine.RunUntil(() => !DialogController.IsDialogOpened("ShopDialog"), 90));
		Assert.Equal(200, GameData.CurrentPlayerData.coins);
		Assert.Equal("Hats_1", XMLSerializer.DeserializeObject<PetData>(GameData.DocumentDirectory() + "petData.xml", true).hats);
	}

	[Fact]
	public void BuyingAToyPutsItInTheRoomGivesExperienceAndSaves()
	{
		MainScene s = BuildShop(200, 20);
		int exp = GameData.CurrentPlayerData.playerExp;
		OpenShopAndTap(s, "Toys", "Toys_0");
		Confirm(s);
		// Toys_0 costs 120 coins (200→80) and gives 20 shop experience.
		Assert.Equal(80, Saved().coins);
		Assert.Equal(exp + 20, Saved().playerExp);
		Assert.Contains("Toys_0", XMLSerializer.DeserializeObject<List<string>>(GameData.DocumentDirectory() + "ownedToysData.xml", true));
		GameObject toy = s.root.transform.Find("Env/toy_scratchPost").gameObject;
		Assert.True(toy.active);
		Assert.Equal("0", toy.GetComponentInChildren<EnvInteractiveDetector>().itemIndex);
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);
	}

	[Fact]
	public void TooFewCoinsOrPawsOpensTheirPurchaseDialog()
	{
		MainScene s = BuildShop(40, 20);
		OpenShopAndTap(s, null, "Hats_1");
		// 40 coins is below the 50-coin hat, so the PurchaseCoins dialog opens and nothing is
		// spent.
		Assert.Contains("PurchaseCoins", Opening());
		Assert.Equal(40, GameData.CurrentPlayerData.coins);

		MainScene s2 = BuildShop(200, 20);
		// At level 3 Hats_12 can be tapped, and 20 Paws is too few for it, so PurchasePetPoint
		// opens.
		GameData.CurrentPlayerData.playerLv = 3;
		OpenShopAndTap(s2, null, "Hats_12");
		Assert.Contains("PurchasePetPoint", Opening());
		Assert.Equal(20, GameData.CurrentPlayerData.premiumCoins);
	}
	
	[Fact]
	public void ExitClosesTheShopUnlessAPurchaseDialogIsOpen()
	{
		MainScene s = BuildShop(200, 20);
		s.view.clickedBtn(GameViewBtnType.Shop);
		// Exit does nothing while the convert dialog is open over the shop; it closes the shop
		// once that dialog is closed.
		ConvertAndPurchaseController.OpenPurchaseCoinsDialog();
		Host.Tap(shop.transform.Find("Exit").GetComponent<ShopBtn>());
		Engine.RunSeconds(3);
		Assert.True(DialogController.IsDialogOpened("ShopDialog"));

		ConvertAndPurchaseController.ClickedBtn(CurrencyDialogBtnType.CloseConventPage);
		Engine.RunSeconds(3);
		Host.Tap(shop.transform.Find("Exit").GetComponent<ShopBtn>());
		Engine.RunSeconds(3);
		Assert.False(DialogController.IsDialogOpened("ShopDialog"));
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);
		// Closing the shop ends with the ad being closed, as the last SDK call shows.
		Assert.Equal("CloseAds()", Muneris.Calls[Muneris.Calls.Count - 1]);
	}

	[Fact]
	public void RefillFromTheEnergyButtonSpendsTenPawsOrAsksForPaws()
	{
		MainScene s = BuildShop(200, 12);
		// Refilling costs 10 Paws: 12→2, with energy saved at 100.
		s.view.clickedBtn(GameViewBtnType.FillEnergy);
		s.confirm.clickedBtn(true);
		Engine.RunSeconds(3);
		Assert.Equal(100, Saved().energy);
		Assert.Equal(2, Saved().premiumCoins);

		GameData.CurrentPlayerData.energy = 40;
		// With 2 Paws the refill does not run, energy stays at 40, and the not-enough-Paws dialog
		// opens.
		s.view.clickedBtn(GameViewBtnType.FillEnergy);
		s.confirm.clickedBtn(true);
		Engine.RunSeconds(3);
		Assert.Equal(40, GameData.CurrentPlayerData.energy);
		Assert.True(DialogController.IsDialogOpened("NotEnoughPCoinsDialog"));
	}
}
