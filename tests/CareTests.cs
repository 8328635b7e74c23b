// Feed, play, training, petting and the task bubble: the care pages are added to the shared main
// scene as the scene holds them, then driven by the touches and calls a player's taps would make.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CareTests
{
	// The main scene with the care parts: the three pages over one scroll list, the list's button
	// prefabs, the router of list presses, the task bubble and the not-enough dialogs.
	public static MainScene Scene(Action<MainScene> more = null)
	{
		// Builds the shared main scene, then adds the care parts inside the callback, so that
		// `more` runs last and can add to or change a complete scene before any test drives it.
		return MainScene.Build(null, s =>
		{
			GameObject ui = s.dialogs.transform.parent.gameObject;
			PlayerPrefs.SetInt("newPlayer", 1);        // a returning player: no first-quest pop-up
			// Two more dialogs are appended to the dialog controller's array, each created
			// inactive. Later tests look these up by name through DialogController.IsDialogOpened.
			s.dialogs.dialog = s.dialogs.dialog.Concat(new[] { "NotEnoughCoinsDialog", "NotEnoughPCoinsDialog" }.Select(n =>
				{ GameObject d = Host.Child(s.dialogs.gameObject, n); d.active = false; return d; })).ToArray();
			Host.Child(ui, "CurrencyView", typeof(CurrencyViewController));
			Host.Child(ui, "DialogBtn", typeof(DialogBtnController));

			GameObject button = Host.Prefab("prefab/GenBtn/SelectionBtn", "SelectionBtn", typeof(ShareDialogBtnInfo), typeof(ShareDialogBtn));
			// The button prefab's ShareDialogBtn is pointed at its own ShareDialogBtnInfo, so the
			// item type and index that Tap matches on are read from that same object.
			button.GetComponent<ShareDialogBtn>().shareDialogBtnInfo = MainScene.Fill(button.GetComponent<ShareDialogBtnInfo>());
			MainScene.Fill(Host.Prefab("prefab/GenBtn/DisplayInfo", "DisplayInfo", typeof(ShareDisplayInfo)).GetComponent<ShareDisplayInfo>());

			GameObject list = Host.Child(ui, "GenScroll", typeof(GenScrollController));
			GenScrollController gen = MainScene.Fill(list.GetComponent<GenScrollController>());
			Host.Child(list, "ScrollBar", typeof(ScrollBar));
			ScrollBarController bar = MainScene.Fill(Host.Child(ui, "ScrollBarCtrl", typeof(ScrollBarController)).GetComponent<ScrollBarController>());

			// Wires each page's four public fields by reflection. Type.GetField returns null for a
			// missing name, so a renamed field makes SetValue throw and fails every test at scene
			// build.
			foreach (Type page in new[] { typeof(FeedController), typeof(PlayController), typeof(JobController) })
			{
				Component c = Host.Child(ui, page.Name, page).GetComponent(page);
				page.GetField("scrollBarController").SetValue(c, bar);
				page.GetField("petInteractiveController").SetValue(c, s.interactive);
				page.GetField("petBehaviourController").SetValue(c, s.pet);
				page.GetField("gameViewController").SetValue(c, s.view);
			}

			BubbleController bubble = MainScene.Fill(Host.Child(s.root, "Bubble", typeof(BubbleController)).GetComponent<BubbleController>());
			bubble.petSizeTextureController = s.petSize;
			bubble.genBubbleSec = 20;    // the scene's timers, shortened
			bubble.bubbleAppearSec = 10;
			// The bubble prefab gets a Renderer child named icon as its displayIcon. The bubble
			// test reads that renderer's material texture to tell which task is being asked for.
			GameObject tip = Host.Prefab(null, "BubbleObj", typeof(BubbleInfo));
			tip.GetComponent<BubbleInfo>().displayIcon = Host.Child(tip, "icon", typeof(Renderer)).GetComponent<Renderer>();
			bubble.bubbleObj = tip;
			more?.Invoke(s);
		});
	}

	/// <summary>
	/// Reads the saved XML back from the document directory rather than the live GameData, so
	/// assertions prove the change was written to disk.
	/// </summary>
	static PlayerData SavedPlayer() { return XMLSerializer.DeserializeObject<PlayerData>(GameData.DocumentDirectory() + "playerData.xml", true); }
	static PetData SavedPet() { return XMLSerializer.DeserializeObject<PetData>(GameData.DocumentDirectory() + "petData.xml", true); }
	/// <summary>
	/// A touch whose only varying value is its x position. The petting test moves from x 0 to x 0.5
	/// to make a stroke.
	/// </summary>
	static FingerTouch Touch(float x = 0f) { return new FingerTouch(new Vector3(x, 0, 0), Vector2.zero); }

	// The button in the open list for an item, tapped as a finger would.
	static void Tap(string itemType, string itemIndex)
	{
		// First throws when no button in the open list matches, so an item missing from the list
		// fails the test at the tap.
		ShareDialogBtn b = UnityEngine.Object.FindObjectsOfType(typeof(ShareDialogBtn)).Cast<ShareDialogBtn>()
			.First(x => x.shareDialogBtnInfo.itemType == itemType && x.shareDialogBtnInfo.itemIndex == itemIndex);
		Host.Tap(b);
	}

	// A HUD button pressed once the pet faces the camera and the menu is up.
	static void Press(MainScene s, GameViewBtnType t)
	{
		// Waits, with a bound of 600, for the pet to reach Idle before pressing. The two steps
		// after the press let it take effect before the caller checks dialogs or state.
		Assert.True(Engine.RunUntil(() => PetInteractiveController.GetCurrentPetGameMode() == PetGameModeState.Idle, 600));
		s.view.clickedBtn(t);
		Engine.Step();
		Engine.Step();
	}

	// Runs until the item's clip and the happy clip have played and the pet is back at the menu.
	static void UntilBackAtMenu()
	{
		// Waits for happy0 first, so the Idle wait that follows only counts once the happy clip
		// has started after the item's clip.
		Assert.True(Engine.RunUntil(() => AnimationController.GetCurrentPlayingAniation() == "happy0", 300));
		Assert.True(Engine.RunUntil(() => PetInteractiveController.GetCurrentPetGameMode() == PetGameModeState.Idle, 300));
	}

	static List<string> Raised()
	{
		// Each call adds this list's Add to all three static finish events. The list then records
		// the item type string of every finished task, for example "Food" after one feed.
		var raised = new List<string>();
		FeedController.OnFinishFeedTask += raised.Add;
		PlayController.OnFinishPlayTask += raised.Add;
		JobController.OnFinishJobTask += raised.Add;
		return raised;
	}

	[Fact]
	public void FeedingSpendsCoinsPlaysTheClipAndFeedsThePet()
	{
		MainScene s = Scene();
		List<string> raised = Raised();
		Press(s, GameViewBtnType.Feed);
		Assert.True(DialogController.IsDialogOpened("FoodDialog"));
		Assert.Contains(Muneris.Calls, c => c.StartsWith("LoadAds"));
		// The food list shows two buttons, Food 0 and Food 1, the two items the next test taps.
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(ShareDialogBtn)).Length);

		Tap("Food", "0");
		// Both the saved file and the HUD text must show the spent total of 190, proving the save
		// and the display agree.
		Assert.Equal(190, SavedPlayer().coins);
		Assert.Equal("190", s.view.coinsText.text);
		Assert.Equal(new[] { "Food" }, raised);
		Assert.Contains("eat0", s.anim.currentPlayingClips);
		UntilBackAtMenu();
		Assert.Equal(70, SavedPet().food);
		Assert.Equal(10, SavedPlayer().playerExp);
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);
		// After the pet is Idle the view still needs about two seconds to return to the main menu.
		Engine.RunSeconds(2f);
		Assert.Equal(GameViewMode.MainMenuDisplay, GameViewController.GetCurrentState());
	}

	[Fact]
	public void LockedOrUnaffordableFoodSpendsNothingAndBackClosesThePage()
	{
		MainScene s = Scene();
		List<string> raised = Raised();
		// Adds the difference to 5, so coins become exactly 5, too few for Food 0. Adding 1000
		// later gives 1005, and the check at 493 proves the locked Food 1 took nothing.
		GameController.AddCoins(CurrencyType.BasicCoin, 5 - GameData.CurrentPlayerData.coins);
		Press(s, GameViewBtnType.Feed);
		Tap("Food", "0");
		Assert.True(DialogController.IsDialogOpened("NotEnoughCoinsDialog"));
		Assert.False(DialogController.IsDialogOpened("NotEnoughPCoinsDialog"));
		((CurrencyViewController)UnityEngine.Object.FindObjectOfType(typeof(CurrencyViewController))).closeNotEnoughCoinsDialog();
		// Closing the shortfall dialog leaves only the food page open, a count of 1.
		Assert.True(Engine.RunUntil(() => DialogController.GetCurrentNumOfOpenedDialog() == 1, 200));

		GameController.AddCoins(CurrencyType.BasicCoin, 1000);
		Tap("Food", "1");   // unlocks at player level 2
		Assert.Equal(1005, SavedPlayer().coins);
		Assert.Empty(raised);
		Assert.Equal(1, DialogController.GetCurrentNumOfOpenedDialog());

		// The Back button is built here with a FeedBtn and driven by the same FingerEnd message a
		// touch would send.
		FeedBtn back = Host.Child(s.root, "Back", typeof(FeedBtn)).GetComponent<FeedBtn>();
		back.SendMessage("FingerEnd", Touch());
		Assert.True(Engine.RunUntil(() => !DialogController.IsDialogOpened("FoodDialog"), 200));
		// Closing the page must end with CloseAds(), matching the LoadAds call checked when the
		// page opened.
		Assert.Equal("CloseAds()", Muneris.Calls.Last());
		Assert.Equal(GameViewMode.MainMenuDisplay, GameViewController.GetCurrentState());

		// A page opened while the last one's list still closes keeps its list.
		ScrollBarController bar = (ScrollBarController)UnityEngine.Object.FindObjectOfType(typeof(ScrollBarController));
		// Opens Feed, backs out and opens Play at once. After 2.5 s the Play page and its scroll
		// bar must both be showing.
		Press(s, GameViewBtnType.Feed);
		back.SendMessage("FingerEnd", Touch());
		Press(s, GameViewBtnType.Play);
		Engine.RunSeconds(2.5f);
		Assert.True(DialogController.IsDialogOpened("PlayDialog") && bar.scrollBarObj.active);
	}

	[Fact]
	public void PawsShortfallOpensThePawsDialog()
	{
		MainScene s = Scene();
		// Changes the shared item data for Food_0's first price to premium coins, set one more
		// than the player holds. That makes the tap one coin short and must open only the premium
		// shortfall dialog.
		RequestInfo price = GameData.GenericItemDatas["Food_0"].requestInfo[0];
		price.requestType = RequestType.PremiumCoins;
		price.requestPrice = GameData.CurrentPlayerData.premiumCoins + 1;
		Press(s, GameViewBtnType.Feed);
		Tap("Food", "0");
		Assert.True(DialogController.IsDialogOpened("NotEnoughPCoinsDialog"));
		Assert.False(DialogController.IsDialogOpened("NotEnoughCoinsDialog"));
	}

	[Fact]
	public void PlayingSpendsEnergyAndCheersThePet()
	{
		MainScene s = Scene();
		List<string> raised = Raised();
		Press(s, GameViewBtnType.Play);
		Assert.True(DialogController.IsDialogOpened("PlayDialog"));
		Tap("Play", "0");
		Assert.Equal(45, SavedPlayer().energy);
		Assert.Equal(new[] { "Play" }, raised);
		Assert.Contains("play0", s.anim.currentPlayingClips);
		UntilBackAtMenu();
		Assert.Equal(70, SavedPet().happiness);
	}

	[Fact]
	public void TooLittleEnergyOffersTheRefillForTenPaws()
	{
		MainScene s = Scene();
		// 3 energy is below the 5 that Play 0 takes, seen as 50 going to 45 in the play test.
		GameData.CurrentPlayerData.energy = 3;
		Press(s, GameViewBtnType.Play);
		Tap("Play", "0");
		Assert.True(DialogController.IsDialogOpened("Sys2Dialog"));
		// The refill dialog shows 100 as its object text and 10 as its subject text.
		Assert.Equal("100", s.confirm.sys2ObjectText.text);
		Assert.Equal("10", s.confirm.sys2SubjectText.text);
		s.confirm.clickedBtn(true);
		// Confirming refills energy to 100 and leaves the pet in Play mode, with the spent paws
		// checked in the save.
		Assert.True(Engine.RunUntil(() => GameData.CurrentPlayerData.energy == 100, 200));
		Assert.Equal(10, SavedPlayer().premiumCoins);
		Assert.Equal(PetGameModeState.Play, PetInteractiveController.GetCurrentPetGameMode());
	}

	[Fact]
	public void TrainingIsGatedByBeautyLevelAndEarnsCoinsAndBeauty()
	{
		MainScene s = Scene();
		List<string> raised = Raised();
		int coins = GameData.CurrentPlayerData.coins;
		Press(s, GameViewBtnType.Job);
		Assert.True(DialogController.IsDialogOpened("JobDialog"));
		// Raises the player level to 5 so that Job 2 stays refused only by its beauty level. The
		// check at 566 then shows energy untouched at 50.
		GameData.CurrentPlayerData.playerLv = 5;
		Tap("Job", "2");    // unlocks at beauty level 3
		Assert.Equal(50, GameData.CurrentPlayerData.energy);
		Assert.Empty(raised);

		Tap("Job", "0");
		Assert.Equal(45, SavedPlayer().energy);
		Assert.Equal(new[] { "Job" }, raised);
		UntilBackAtMenu();
		// Training Job 0 pays 20 coins over the amount read before the page opened, and gives the
		// pet 10 beauty exp.
		Assert.Equal(coins + 20, SavedPlayer().coins);
		Assert.Equal(10, SavedPet().beautyExp);
	}

	[Fact]
	public void StrokingPlaysPettingAndReleasingOrWaitingReturnsToTheMenu()
	{
		// The `more` callback adds a petting detector under the pet before the test starts, so the
		// FingerBegin, Move and End messages reach it.
		MainScene s = Scene(m => Host.Child(m.pet.gameObject, "PettingArea", typeof(PetPettingDetector)));
		PetPettingDetector area = UnityEngine.Object.FindObjectOfType(typeof(PetPettingDetector)) as PetPettingDetector;
		Press(s, GameViewBtnType.Petting);
		Assert.Equal(GameState.InPettingMode, MainSceneController.CurrentGameState);
		Assert.Equal(PetGameModeState.Petting, PetInteractiveController.GetCurrentPetGameMode());
		area.SendMessage("FingerBegin", Touch(0f));
		area.SendMessage("FingerMove", Touch(0.5f));
		Assert.True(Engine.RunUntil(() => AnimationController.GetCurrentPlayingAniation() == "petting0", 100));
		Engine.RunSeconds(5);   // stroking holds the pet past the idle wait
		Assert.Equal(PetGameModeState.Petting, PetInteractiveController.GetCurrentPetGameMode());
		area.SendMessage("FingerEnd", Touch(0.5f));
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);

		Press(s, GameViewBtnType.Petting);
		// With no touches the pet is still petting at 3 s but has left by 4.5 s. The idle wait
		// ends between those two times.
		Engine.RunSeconds(3);
		Assert.Equal(PetGameModeState.Petting, PetInteractiveController.GetCurrentPetGameMode());
		Engine.RunSeconds(1.5f);
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);
		Assert.NotEqual(PetGameModeState.Petting, PetInteractiveController.GetCurrentPetGameMode());
	}

	static GameObject ShownBubble(MainScene s)
	{
		// The bubble counts as shown only while a BubbleInfo sits under the generated pet.
		// GetComponentInChildren gives null otherwise, which ShownBubble returns.
		BubbleInfo b = s.petSize.genedPet.GetComponentInChildren<BubbleInfo>();
		return b == null ? null : b.gameObject;
	}

	[Fact]
	public void BubbleAsksForATaskDueAndFeedingClosesTheFoodOne()
	{
		MainScene s = Scene();
		BubbleController bubble = UnityEngine.Object.FindObjectOfType(typeof(BubbleController)) as BubbleController;
		GameData.CurrentPetData.happiness = 100;    // food 40 is due, and the shop (200 coins buy a
		GameData.CurrentPlayerData.energy = 0;      // level-1 item); no energy to train or show
		// Runs 19 s of the 20 s timer with no bubble, then 1.1 s more to pass it and see one
		// appear.
		Engine.RunSeconds(bubble.genBubbleSec - 1);
		Assert.Null(ShownBubble(s));
		Engine.RunSeconds(1.1f);
		Assert.NotNull(ShownBubble(s));
		Texture icon = ShownBubble(s).GetComponent<BubbleInfo>().displayIcon.material.mainTexture;
		Assert.Contains(BubbleController.currentBubbleType, new[] { BubbleType.Food, 5 });
		// The icon's texture must be the feed texture for a Food bubble and the shop texture for
		// any other type.
		Assert.Same(BubbleController.currentBubbleType == BubbleType.Food ? bubble.feedTex : bubble.shopTex, icon);
		Assert.NotNull(EtceteraAndroid.LastToast);
		Engine.RunSeconds(bubble.bubbleAppearSec);
		Assert.Null(ShownBubble(s));

		// Waits, with a bound of 27000, for a later Food bubble to appear.
		Assert.True(Engine.RunUntil(() => ShownBubble(s) != null && BubbleController.currentBubbleType == BubbleType.Food, 30 * 30 * 30));
		// Finishing a Play task leaves the Food bubble in place; only the Food task closes it.
		BubbleController.FinishedTask(BubbleType.Play);
		Engine.Step();
		Assert.NotNull(ShownBubble(s));
		Press(s, GameViewBtnType.Feed);
		Tap("Food", "0");
		Engine.Step();
		Assert.Null(ShownBubble(s));
		// 20.1 s after the bubble closes, the timer raises a new one.
		Engine.RunSeconds(bubble.genBubbleSec + 0.1f);
		Assert.NotNull(ShownBubble(s));

		// Nothing due and no unowned item affordable (level 1's cost 40 coins and up): the draw ends
		// (on a task, so a hang fails) and the bubble goes.
		(GameData.CurrentPetData.food, GameData.CurrentPlayerData.energy, GameData.CurrentPlayerData.coins) = (100, 0, 39);
		// Wait returns false if the draw has not finished within 5000 ms, so an endless draw fails
		// the assert instead of stalling the run.
		Assert.True(System.Threading.Tasks.Task.Run(bubble.updateBubbleIcon).Wait(5000));
		Engine.Step();
		Assert.Null(ShownBubble(s));
	}

	// A pop-up opened while another closes (a star level's reward, the Facebook thank-you) leaves
	// neither counted as open once both are closed, so the HUD answers again.
	[Fact]
	public void PopUpsOpenedAsAnotherClosesLeaveTheHudFreeOnceClosed()
	{
		PopUpSystem pop = null;
		MainScene s = Scene(m =>
		{
			// Adds the pop-up system under the UI and the Facebook login asker, and sets beauty
			// level 2 with 20 exp before the scene runs.
			pop = MainScene.PopUps(m.dialogs.transform.parent.gameObject);
			Host.Child(m.root, "AskForLoginFB", typeof(AskForLoginFB));
			(GameData.CurrentPetData.beautyLv, GameData.CurrentPetData.beautyExp) = (2, 20);
		});

		// A successful login, after 0.3 s, swaps the login dialog for the message dialog.
		SocialNetworkingController.LoginSucceeds = true;
		AskForLoginFB.OpenAskForLoginFBDialog();
		PopUpSystem.ClickedBtn(PopUpBtnType.LoginFaceBook);
		Engine.RunSeconds(0.3f);
		Assert.True(pop.popUpMsgDialog.active && !pop.loginFacebookDialog.active);
		MainScene.ClosePopUp();
		Assert.False(PopUpSystem.HaveOpenPopUpDialog());

		// Setting beauty exp to 40 from 20 at level 2 leads to the star level page opening when
		// the level-up notice closes.
		GameController.SetBeautyExp(40);
		s.notice.clickedBtn(NoticeDialogBtnType.CloseBeautyLvUpDialog);
		Assert.True(pop.starLvUpPage.active);
		// Closing the star page shows the message dialog behind it. Only the second close leaves
		// no pop-up open.
		MainScene.ClosePopUp();
		Assert.True(pop.popUpMsgDialog.active);
		MainScene.ClosePopUp();
		Assert.False(PopUpSystem.HaveOpenPopUpDialog());
		// The Feed press opening its page shows the HUD answers again.
		Press(s, GameViewBtnType.Feed);
		Assert.True(DialogController.IsDialogOpened("FoodDialog"));
	}
}
