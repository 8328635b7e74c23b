// Profile, achievements, collection, level-ups, pop-ups, dialogs, tips: MainScene.Build plus the
// profile, list and pop-up parts the scene holds, driven by the touches and calls the game makes.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	/// <summary>
	/// Set by Build and read by the tests: the profile page, the scrolling list controller, the
	/// pop-up system and the scene itself.
	/// </summary>
	PetInfoController info;
	GenScrollController lists;
	PopUpSystem pop;
	MainScene s;

	// The main scene plus the profile page, the scrolling lists and the pop-ups.
	void Build(Action<PlayerData, PetData> data = null, Action<GameObject> more = null)
	{
		// Everything below runs in the callback that MainScene.Build takes before the scene
		// starts, so the seeded data and the extra parts are in place when it does.
		s = MainScene.Build(null, m =>
		{
			// The caller's data changes go first, straight onto the current player and pet data.
			data?.Invoke(GameData.CurrentPlayerData, GameData.CurrentPetData);
			GameObject ui = m.view.transform.parent.gameObject;
			// Three inactive dialogs are appended to the dialog controller's list, under the names
			// that Open() checks by.
			m.dialogs.dialog = m.dialogs.dialog.Concat(new[] { "ProfileDialog", "AchievementDialog", "CollectionDialog" }
				.Select(n => { GameObject d = Host.Child(m.dialogs.gameObject, n); d.active = false; return d; })).ToArray();

			info = MainScene.Fill(Host.Child(ui, "PetInfo", typeof(PetInfoController)).GetComponent<PetInfoController>());
			(info.petInteractiveController, info.gameViewController) = (m.interactive, m.view);
			// Three size renderers, one per pet size, whose textures the profile sets from the
			// icon pairs.
			info.petSize = Enumerable.Range(0, 3).Select(i => Host.Child(ui, "size" + i, typeof(Renderer)).GetComponent<Renderer>()).ToArray();
			// Each pair is a plain texture and an "-on" one. The profile shows the current size
			// with its -on texture, as the small-on check expects.
			info.smallIcon = Icons("small"); info.midIcon = Icons("mid"); info.bigIcon = Icons("big");
			info.scrollBarController = MainScene.Fill(Host.Child(ui, "ScrollBarCtl", typeof(ScrollBarController)).GetComponent<ScrollBarController>());

			// The list host gets a ScrollBar child before the GenScrollController is added, then a
			// content child that the rows go under.
			GameObject gen = Host.Child(ui, "GenScroll");
			Host.Child(gen, "ScrollBar", typeof(ScrollBar));
			lists = gen.AddComponent<GenScrollController>();
			lists.content = Host.Child(gen, "content");
			// The lock and unlocked textures are registered under the paths the list loads. They
			// are named so that a row's icon can be read back as locked or unlocked.
			Resources.Add(lists.lockTexturePath, new Texture2D(4, 4) { name = "locked" });
			Resources.Add(lists.collectionUnlockedIconPath, new Texture2D(4, 4) { name = "unlocked" });
			// Row prefabs for the achievements and the collection clips.
			Row<AchievementInfo>(lists.achievementBtnPath);
			Row<CollectionInfo>(lists.collectionInfoPath);

			pop = MainScene.PopUps(ui);
			more?.Invoke(ui);
		});
		// One step after building lets the added parts start up.
		Engine.Step();
	}

	static Texture[] Icons(string n) { return new Texture[] { new Texture2D(4, 4) { name = n }, new Texture2D(4, 4) { name = n + "-on" } }; }

	// A list row prefab with its text and icon parts, handed to Resources under the path the list loads.
	static void Row<T>(string path) where T : Component
	{
		// The row is kept inactive while Fill sets up its component, then registered under the
		// path and switched on again.
		var go = new GameObject(typeof(T).Name) { active = false };
		MainScene.Fill(go.AddComponent<T>());
		Resources.Add(path, go);
		go.active = true;
	}

	/// <summary>
	/// Sends FingerEnd with a zero touch, the event these buttons act on.
	/// </summary>
	static void Press(Component button) { button.SendMessage("FingerEnd", new FingerTouch(Vector3.zero, Vector2.zero)); }

	/// <summary>
	/// Adds a button named after its type, lets the caller configure it, and steps once so it has
	/// started before it is used.
	/// </summary>
	static T Btn<T>(Action<T> set) where T : GUI3D_Button { T b = Host.Add<T>(typeof(T).Name); set(b); Engine.Step(); return b; }

	static bool Open(string dialog) { return DialogController.IsDialogOpened(dialog); }

	// profile

	[Fact]
	public void ProfileShowsThePetAndOpensItsAchievementAndCollectionPages()
	{
		var born = new DateTime(2020, 5, 17);
		// Level 2 gives the title Rising Star, the second of five; age 3 reads "3day(s)" and
		// gender F reads Female.
		Build((player, pet) => { player.playerLv = 2; pet.petName = "Tama"; pet.gender = "F"; pet.bornTime = born; pet.age = 3; });
		var profile = Btn<GameViewBtn>(b => { b.gameViewController = s.view; b.gameViewBtnType = GameViewBtnType.Profile; });
		// The profile opens only for an idle pet, so the test waits up to 300 steps for the pet's
		// game mode to reach Idle.
		Assert.True(Engine.RunUntil(() => PetInteractiveController.GetCurrentPetGameMode() == PetGameModeState.Idle, 300));

		Press(profile);
		Assert.True(Open("ProfileDialog") && MainSceneController.CurrentGameState == GameState.InProfile);
		Assert.Equal(("Tama", "3day(s)", "Female", "Rising Star", born.ToShortDateString()),
			(info.petNameText.text, info.petAgeText.text, info.petGenderText.text, info.petRankingText.text, info.bdayText.text));
		// The pet is small, so only the first size renderer shows its -on texture.
		Assert.Equal(new[] { "small-on", "mid", "big" }, info.petSize.Select(r => r.material.mainTexture.name));

		var btn = Btn<PetInfoBtn>(b => b.petInfoBtnType = PetInfoBtnType.OpenAchievement);
		Press(btn);
		Assert.True(Open("AchievementDialog") && MainSceneController.CurrentGameState == GameState.InRankPage);
		var rows = lists.content.GetComponentsInChildren<AchievementInfo>(true);
		// At level 2 the first two achievements are unlocked. The rest show the level that unlocks
		// them, 3 to 5, with the locked icon.
		Assert.Equal(new[] { "New Owner", "Rising Star", "Show Pro", "Show Star", "Champion" }, rows.Select(r => r.achievementNamText.text));
		Assert.Equal(new[] { "Unlocked", "Unlocked", "Unlock at Lv 3", "Unlock at Lv 4", "Unlock at Lv 5" }, rows.Select(r => r.unlockLvText.text));
		Assert.Equal(new[] { "unlocked", "unlocked", "locked", "locked", "locked" }, rows.Select(r => r.unlockIconRen.material.mainTexture.name));

		btn.petInfoBtnType = PetInfoBtnType.CloseAchievement;
		Press(btn);
		// 2.2 seconds let the achievement dialog finish closing, and the state returns to the
		// profile.
		Engine.RunSeconds(2.2f);
		Assert.True(!Open("AchievementDialog") && MainSceneController.CurrentGameState == GameState.InProfile);

		btn.petInfoBtnType = PetInfoBtnType.OpenUnlockPage;
		Press(btn);
		Engine.Step();
		Assert.True(Open("CollectionDialog"));
		// Opening the collection clears the achievement rows from the shared content object and
		// lists the clips instead. At level 2 only the third clip is still locked, at level 3.
		Assert.Empty(lists.content.GetComponentsInChildren<AchievementInfo>(true));
		var clips = lists.content.GetComponentsInChildren<CollectionInfo>(true);
		Assert.Equal(new[] { "Unlocked", "Unlocked", "Unlock at Lv 3", "Unlocked", "Unlocked" }, clips.Select(r => r.unlockLvText.text));

		btn.petInfoBtnType = PetInfoBtnType.CloseUnlockPage;
		Press(btn);
		btn.petInfoBtnType = PetInfoBtnType.CloseInfo;
		Press(btn);
		// Closing the collection and then the profile returns to game mode once both dialogs have
		// finished closing.
		Engine.RunSeconds(2.2f);
		Assert.False(Open("ProfileDialog") || Open("CollectionDialog"));
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);

		// Reopening at level 4 reads the level afresh and shows the fourth title, Show Star.
		GameData.CurrentPlayerData.playerLv = 4;
		Press(profile);
		Assert.Equal("Show Star", info.petRankingText.text);
	}

	// level-ups

	[Fact]
	public void ShopLevelUpOpensItsNoticeThenTheCatLevelPopUpAndCompletesTheLevelActions()
	{
		Build((player, pet) => { player.playerLv = 1; player.playerExp = 0; });
		// From level 1 with 0 experience, 30 reaches level 2. The notice shows it,
		// CompleteAction(5) is recorded and playerData.xml already holds level 2.
		GameController.SetShopExp(30);
		Assert.Equal(2, GameData.CurrentPlayerData.playerLv);
		Assert.True(Open("ShopLevelUpDialog"));
		Assert.Equal("2", s.notice.shopLvText.text);
		Assert.Contains("CompleteAction(5)", Muneris.Calls);
		Assert.Equal(2, XMLSerializer.DeserializeObject<PlayerData>(GameData.DocumentDirectory() + "playerData.xml", true).playerLv);

		// Closing the shop notice brings up the cat level pop-up with the new level. After 2.2
		// seconds the notice is closed and no pop-up dialog is counted.
		Press(Btn<NoticeDialogBtn>(b => { b.noticeDialogController = s.notice; b.noticeDialogBtnType = NoticeDialogBtnType.CloseShopLvUpDialog; }));
		Assert.True(pop.catLvUpPage.active);
		Assert.Equal("Cat Lv 2", pop.catLvUpText.text);
		Engine.RunSeconds(2.2f);
		Assert.False(Open("ShopLevelUpDialog"));
		Assert.Equal(0, MainSceneController.inPopUpDialog);
	}

	[Fact]
	public void LevelsRiseToTheHighestThresholdReachedAndTheNextStartUnlocksClipsByIt()
	{
		Host.Boot();
		AudioController.GetAudioController().isSoundOn = false;
		(GameData.CurrentPlayerData.playerLv, GameData.CurrentPlayerData.playerExp, GameData.CurrentPetData.beautyLv, GameData.CurrentPetData.beautyExp) = (1, 0, 1, 0);
		var (shop, beauty) = (new System.Collections.Generic.List<int>(), new System.Collections.Generic.List<int>());
		// Each call here that levels up raises one event carrying the highest level reached. 29
		// raises none, the total of 89 raises only 3, and 10089 raises the last index of
		// ShopLevelUpDatas.
		GameController.OnShopLevelUp += shop.Add;
		GameController.OnBeautyLevelUp += beauty.Add;

		GameController.SetShopExp(29);          // just under level 2
		GameController.SetShopExp(60);          // 89: past levels 2 and 3 at once
		GameController.SetShopExp(10000);       // past the last entry
		Assert.Equal(new[] { 3, GameData.ShopLevelUpDatas.Count - 1 }, shop);
		Assert.Equal(GameData.ShopLevelUpDatas.Count - 1, GameData.CurrentPlayerData.playerLv);

		GameController.SetBeautyExp(20);       // exactly level 2's need
		GameController.SetBeautyExp(39);       // 59: under level 3
		Assert.Equal(new[] { 2 }, beauty);
		// The new beauty level 2 is already saved in petData.xml.
		Assert.Equal(2, XMLSerializer.DeserializeObject<PetData>(GameData.DocumentDirectory() + "petData.xml", true).beautyLv);

		// The idle and petting clips unlocked at the next start follow the saved level.
		Assert.Equal(new[] { "idle0", "idle1" }, GameData.UnlockedIdleAnimationDatas);
		// The unlocked clip lists stay at two idle clips until Boot starts again from the saved
		// data, which holds beauty level 2.
		Host.Boot(Application.persistentDataPath);
		Assert.Equal(new[] { "idle0", "idle1", "idle2" }, GameData.UnlockedIdleAnimationDatas);
		Assert.Equal(new[] { "petting0", "petting1" }, GameData.UnlockedPettingAnimationDatas);
	}

	[Fact]
	public void BeautyLevelUpsPayTheirStarAchievementsAndGrowAnOldEnoughCat()
	{
		// Age 7 is old enough for the cat to grow once beauty reaches level 5.
		Build((player, pet) => { pet.beautyLv = 1; pet.beautyExp = 0; pet.age = 7; });
		int coins = GameData.CurrentPlayerData.coins, paws = GameData.CurrentPlayerData.premiumCoins;
		var closeNotice = Btn<NoticeDialogBtn>(b => { b.noticeDialogController = s.notice; b.noticeDialogBtnType = NoticeDialogBtnType.CloseBeautyLvUpDialog; });
		var closePopUp = Btn<PopUpBtn>(b => b.popUpBtnType = PopUpBtnType.Close);

		// Level 2 has no star dialogue: closing the notice pays its achievement at once.
		GameController.SetBeautyExp(20);
		Assert.True(Open("BeautyLevelUpDialog"));
		Assert.Equal("2", s.notice.beautyLvText.text);
		// Closing the notice pays 100 coins and shows the message pop-up; closing that and waiting
		// 2.2 seconds clears it.
		Press(closeNotice);
		Assert.True(pop.popUpMsgDialog.active);
		Assert.Equal(coins + 100, GameData.CurrentPlayerData.coins);
		Press(closePopUp);
		Engine.RunSeconds(2.2f);
		Assert.False(pop.popUpMsgDialog.active);

		// Level 3 shows its star dialogue first; closing it pays the Paws.
		GameController.SetBeautyExp(40);
		Press(closeNotice);
		Assert.True(pop.starLvUpPage.active);
		Assert.Equal("Star Lv 3", pop.starLvUpText.text);
		// The Paws are held back while the star page is open. Ten of them are paid when it closes,
		// and the message pop-up follows.
		Assert.Equal(paws, GameData.CurrentPlayerData.premiumCoins);
		Press(closePopUp);
		Engine.RunSeconds(0.5f);
		Assert.False(pop.starLvUpPage.active);
		Assert.True(pop.popUpMsgDialog.active);
		Assert.Equal(paws + 10, GameData.CurrentPlayerData.premiumCoins);
		Press(closePopUp);
		Engine.RunSeconds(2.2f);

		// Level 5 at 7 days old: the cat grows and the scene builds the bigger pet.
		GameController.SetBeautyExp(140);
		// The totals run 20, 60, then 200, which reaches level 5. The cat grows to size index 1,
		// and two pop-up dialogs are counted as open.
		Assert.Equal(5, GameData.CurrentPetData.beautyLv);
		Assert.True(Open("NoticeDialog2"));
		Assert.Equal("Look!", s.notice.title2Text.text);
		Assert.Equal(1, s.main.currentPetSize);
		Assert.Equal(2, MainSceneController.inPopUpDialog);
	}

	// pop-ups

	string Page() { Assert.Equal(1, pop.tutorPage.transform.childCount); return pop.tutorPage.transform.GetChild(0).name; }

	[Fact]
	public void TheTutorialTurnsItsPagesBothWaysAndClosesWithItsBounce()
	{
		Build();
		string closed = null;
		PopUpSystem.OnClosePopUpDialog += t => closed = t;
		Press(Btn<GameViewBtn>(b => { b.gameViewController = s.view; b.gameViewBtnType = GameViewBtnType.Tutorial; }));
		Engine.Step();
		// The tutorial button opens the tutor page on its first page, where previous is hidden and
		// next is shown.
		Assert.True(pop.tutorPage.active && PopUpSystem.IsInTutorMode && PopUpSystem.HaveOpenPopUpDialog());
		Assert.StartsWith("page0", Page());
		Assert.Equal((false, true), (pop.previousPageBtn.active, pop.nextPageBtn.active));

		// One button is reused for every press by changing its popUpBtnType in between.
		var btn = Btn<PopUpBtn>(b => b.popUpBtnType = PopUpBtnType.NextPage);
		Press(btn); Press(btn); Press(btn);     // the third press stays on the last page
		Engine.Step();
		Assert.StartsWith("page2", Page());
		// On the last page the buttons flip: previous is shown and next is hidden.
		Assert.Equal((true, false), (pop.previousPageBtn.active, pop.nextPageBtn.active));
		btn.popUpBtnType = PopUpBtnType.PreviousPage;
		Press(btn);
		Engine.Step();
		Assert.StartsWith("page1", Page());
		Assert.True(pop.nextPageBtn.active);

		btn.popUpBtnType = PopUpBtnType.Close;
		Press(btn);
		Engine.Step();
		// Close starts a bounce: a step later the page is still open and no close event has fired.
		// After 0.3 seconds the event names MainScene, the tutorial flags are off and the page
		// object is removed.
		Assert.True(pop.tutorPage.active);
		Assert.Null(closed);
		Engine.RunSeconds(0.3f);
		Assert.Equal("MainScene", closed);
		Assert.False(pop.tutorPage.active || PopUpSystem.IsInTutorMode || PopUpSystem.HaveOpenPopUpDialog());
		Assert.Equal(0, pop.tutorPage.transform.childCount);
	}

	[Fact]
	public void TheFirstMainSceneTellsTheFirstQuestStoryOnceAndEndsInTheQuestDialog()
	{
		Build(null, ui =>
		{
			// A quest system holding a single Tutorial group is added to the UI, set to start on
			// wake and to show quests in order. The quest view gets an empty icon list.
			var quests = ui.AddComponent<QuestSystem>();
			quests.initOnWake = quests.showQuestsInOrder = true;
			quests.activeQuestGroups = new[] { new QuestGroup { ID = "Tutorial", questTypes = new System.Collections.Generic.List<string> { "Tutorial" } } };
			ui.GetComponentsInChildren<QuestViewController>(true)[0].displayQuestIcon = new GameObject[0];
		});
		// The title screen's loadScene followed by OnLevelWasLoaded(2) is how the test enters the
		// main scene; 1.2 seconds let the story start.
		TitleScreen fade = ((LoadScene)UnityEngine.Object.FindObjectOfType(typeof(LoadScene))).titleScreen;
		fade.loadScene();
		fade.SendMessage("OnLevelWasLoaded", 2);
		Engine.RunSeconds(1.2f);
		Assert.True(pop.emmaPage.active);
		// The story text is word-wrapped at width 30, and the newPlayer flag is 1 once it shows.
		Assert.Equal(TextUtils.WordWrap("FirstQuest1 says hello", 30), pop.emmaText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("newPlayer"));

		// Each close moves the story on, from the emmaPage to the oscarPage, and the last close
		// opens the quest dialog.
		MainScene.ClosePopUp();
		Assert.False(pop.emmaPage.active);
		Assert.True(pop.oscarPage.active);
		MainScene.ClosePopUp();
		Assert.False(pop.oscarPage.active);
		Assert.True(QuestViewController.HaveOpenQuestDialog());

		// Entering the scene a second time does not show the story again.
		fade.loadScene();
		fade.SendMessage("OnLevelWasLoaded", 2);
		Engine.RunSeconds(1.2f);
		Assert.False(pop.emmaPage.active);
	}

	[Fact]
	public void TheSixthQuestStoryAllowsAdsAndTheFacebookPageSignsInLeavingABackTip()
	{
		Build();
		// Ads start disallowed, and closing the SixthQuest3 story sets canShowAd to 1.
		Assert.Equal(0, PlayerPrefs.GetInt("canShowAd"));
		PopUpSystem.StartPopUp("SixthQuest3");
		MainScene.ClosePopUp();
		Assert.Equal(1, PlayerPrefs.GetInt("canShowAd"));

		SocialNetworkingController.LoginSucceeds = true;
		// With LoginSucceeds set, the pop-up's login button signs in and raises a toast. 0.3
		// seconds later the pop-up is closed and none counts as open.
		PopUpSystem.StartPopUp("LoginFacebook");
		Assert.True(pop.loginFacebookDialog.active);
		Press(Btn<PopUpBtn>(b => b.popUpBtnType = PopUpBtnType.LoginFaceBook));
		Assert.True(SocialNetworkingController.IsLoggedIn());
		Assert.NotNull(EtceteraAndroid.LastToast);
		Engine.RunSeconds(0.3f);
		Assert.False(pop.loginFacebookDialog.active || PopUpSystem.HaveOpenPopUpDialog());
	}

	// dialogs

	[Fact]
	public void ConfirmRunsOnlyTheChosenCallbackAndOnlyOnceItsDialogHasClosed()
	{
		Build();
		int yes = 0, no = 0;
		var ok = Btn<ConfirmDialgoBtn>(b => { b.confirmDialogController = s.confirm; b.isConfirm = true; });
		var cancel = Btn<ConfirmDialgoBtn>(b => { b.confirmDialogController = s.confirm; b.isConfirm = false; });
		Transform notice = s.dialogs.dialog.Single(d => d.name == "NoticeDialog").transform;
		// Closing straight after opening, before any bounce has run, leaves the notice at scale
		// one.
		DialogController.OpenDialog("NoticeDialog");
		DialogController.CloseAllDialog();    // before any close has bounced
		Assert.Equal(Vector3.one, notice.localScale);

		ConfirmDialogController.OpenConfirmDialogSet1("Sell", "Sell the hat?", "Yes", () => yes++, "No", () => no++);
		Assert.True(Open("SysDialog"));
		// An open confirm counts as one pop-up dialog in MainSceneController.inPopUpDialog.
		Assert.Equal(1, MainSceneController.inPopUpDialog);
		Press(ok); Press(ok); Press(cancel);    // only the first press counts
		// After one second the callback has not run yet and the dialog is mid-bounce, scaled above
		// one. It runs once the close has finished, 2.2 seconds in, and then the scale returns to
		// one and the counter to zero.
		Engine.RunSeconds(1f);
		Assert.Equal(0, yes);
		Transform sys = s.dialogs.dialog.Single(d => d.name == "SysDialog").transform;
		Assert.True(sys.localScale.x > 1f);
		Engine.RunSeconds(1.2f);
		Assert.Equal((1, 0), (yes, no));
		Assert.False(Open("SysDialog"));
		Assert.Equal(Vector3.one, sys.localScale);
		Assert.Equal(0, MainSceneController.inPopUpDialog);

		// Another dialog closing while one is open runs nothing; cancel runs the cancel callback.
		ConfirmDialogController.OpenConfirmDialogSet3("Show", "Join?", "Boss", "none", "Yes", () => yes++, "No", () => no++);
		// Closing the notice while the three-part confirm is open runs neither of its callbacks.
		// The cancel press then runs only the cancel one.
		NoticeDialogController.OpenNoticeDialog("Energy", "Full", "OK");
		DialogController.CloseDialog("NoticeDialog");
		Engine.RunSeconds(2.2f);
		Assert.Equal((1, 0), (yes, no));
		Press(cancel);
		Engine.RunSeconds(2.2f);
		Assert.Equal((1, 1), (yes, no));
		Assert.False(Open("Sys3Dialog"));

		// Two dialogs of different sizes closing at once each come back to their own size.
		notice.localScale = new Vector3(2f, 2f, 2f);
		// The notice starts at scale 2 and closes half a second before the confirm, so the two
		// bounces overlap. Each dialog must end at its own starting scale.
		NoticeDialogController.OpenNoticeDialog("Energy", "Full", "OK");
		ConfirmDialogController.OpenConfirmDialogSet1("Sell", "Sell the hat?", "Yes", () => yes++, "No", () => no++);
		DialogController.CloseDialog("NoticeDialog");
		Engine.RunSeconds(0.5f);
		Press(cancel);
		Engine.RunSeconds(2.2f);
		Assert.Equal((new Vector3(2f, 2f, 2f), Vector3.one), (notice.localScale, sys.localScale));
	}

	[Fact]
	public void HudMoveTweensSlideThePanelsAndHideThemOnlyOnceTheSlideEnds()
	{
		Build();
		TweenElement menu = s.view.tweenElement[0];
		// The first HUD panel gets a hide position. HideAll slides it there and switches it off
		// only when the slide ends, which 0.3 seconds cover.
		menu.hidePosition = new Vector3(0, -5, 0);
		GameViewController.DisplayUISet(GameViewMode.HideAll);
		Engine.Step();
		Assert.True(menu.mainObject.active);
		Engine.RunSeconds(0.3f);
		Assert.False(menu.mainObject.active);
		Assert.Equal(menu.hidePosition, menu.mainObject.transform.localPosition);
		// Showing switches the panel on at once and slides it back to its display position.
		GameViewController.DisplayUISet(GameViewMode.MainMenuDisplay);
		Assert.True(menu.mainObject.active);
		Engine.RunSeconds(0.3f);
		Assert.Equal(menu.displayPosition, menu.mainObject.transform.localPosition);
	}

	// tips

	[Fact]
	public void ATipShowsOncePerCoolDownAndTheModeTipsStopAfterThree()
	{
		Host.Fresh();
		// Within the cool-down the same tip raises no second toast, while another tip type still
		// does. After 301 steps (5 × 60 + 1) the first tip shows again.
		TipsSystem.ShowGameTips(TipsType.RefillEnergy);
		string tip = EtceteraAndroid.LastToast.Text;
		EtceteraAndroid.LastToast = null;
		TipsSystem.ShowGameTips(TipsType.RefillEnergy);
		Assert.Null(EtceteraAndroid.LastToast);
		TipsSystem.ShowGameTips(TipsType.DoQuest);
		Assert.NotEqual(tip, EtceteraAndroid.LastToast.Text);
		Engine.Step(5 * 60 + 1);
		TipsSystem.ShowGameTips(TipsType.RefillEnergy);
		Assert.Equal(tip, EtceteraAndroid.LastToast.Text);

		int shown = 0;
		// Five FreeMode calls with the second argument true raise a toast only three times.
		for (int i = 0; i < 5; i++, EtceteraAndroid.LastToast = null)
		{ TipsSystem.ShowGameTips(TipsType.FreeMode, true); shown += EtceteraAndroid.LastToast != null ? 1 : 0; }
		Assert.Equal(3, shown);
	}

	[Fact]
	public void OffAndroidTheToastsQueueAndShowOneAtATime()
	{
		Host.Fresh();
		// With the platform set off Android, the game's own toast controller is used. A Toast
		// prefab with a Text child is registered under prefab/Toast, kept inactive while it is
		// built.
		Application.platform = RuntimePlatform.IPhonePlayer;
		var toast = Host.Add<ToastController>("Toasts");
		toast.toastObject = new GameObject("Toast");
		toast.toastObject.active = false;
		Host.Child(toast.toastObject, "Text", typeof(TextMesh));
		Resources.Add("prefab/Toast", toast.toastObject);
		toast.toastObject.active = true;
		toast.displayToastTran = new GameObject("ToastSlot").transform;

		// The CommandMode tip queues three entries, shown one at a time and wrapped at width 60.
		// After displayTime plus 0.1 seconds the first is dropped and the second is shown, and the
		// slot holds two toast objects.
		TipsSystem.ShowGameTips(TipsType.CommandMode);
		Engine.Step();
		string first = toast.displayWords[0], second = toast.displayWords[1];
		Assert.Equal((3, TextUtils.WordWrap(first, 60)), (toast.displayWords.Count, toast.toastTextSlot.GetComponent<TextMesh>().text));
		Engine.RunSeconds(toast.displayTime + 0.1f);
		Assert.Equal((2, TextUtils.WordWrap(second, 60)), (toast.displayWords.Count, toast.toastTextSlot.GetComponent<TextMesh>().text));
		Assert.Equal(2, toast.displayToastTran.childCount);
	}
}
