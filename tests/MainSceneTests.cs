/*
 * Drives the scene built by MainScene.Build through whole player flows. After each step it checks
 * the pet, the HUD texts, the camera orbit, the music, the dialogs and the saved data. Build takes
 * a callback that runs before the scene starts; the tests use it to seed player data or to add
 * extra objects such as a tappable floor. MainScene.Press sends a HUD button type, and
 * Engine.Step, RunSeconds and RunUntil move time on. MainScene.PetIdle is asserted before the
 * steps that need the pet settled. Random.InitState seeds make the wandering and the behaviour
 * choices repeat the same way on every run.
 */
using UnityEngine;
using Xunit;

public class MainSceneTests
{
	[Fact]
	public void EnteringBuildsThePetFillsTheHudRestoresTheCameraAndTheMenuComesWhenThePetFacesTheCamera()
	{
		// The callback seeds a camera distance of 12 before the scene starts, so the orbit
		// distance checked below can only have come from that saved player setting.
		MainScene s = MainScene.Build(null, x => GameData.CurrentPlayerData.defaultCamDistance = 12f);
		// Instances carry a "(Clone)" suffix, which is stripped so the prefab name can be
		// compared; this seeded data gives the small pet.
		Assert.Equal("Pet_small", s.petSize.genedPet.name.Replace("(Clone)", ""));
		Assert.Equal(GameData.CurrentPlayerData.coins.ToString(), s.view.coinsText.text);
		Assert.Equal(GameData.CurrentPlayerData.premiumCoins.ToString(), s.view.pcoinsText.text);
		Assert.Equal(GameData.CurrentPlayerData.energy.ToString(), s.view.energyText.text);
		Assert.StartsWith("Lv" + GameData.CurrentPlayerData.playerLv, s.view.playerLvText.text);
		// The hunger text is the food value cast to int, so any fraction is dropped before it is
		// shown.
		Assert.Equal(((int)GameData.CurrentPetData.food).ToString(), s.view.hungryText.text);
		// The main background track must be the very clip on the BGM source, compared by
		// reference, and it must be playing.
		Assert.Same(AudioController.GetAudioController().BGMs[BGM.MainBGM], AudioController.GetBGMAudioSource().clip);
		Assert.True(AudioController.GetBGMAudioSource().isPlaying);
		Assert.Equal(12f, s.orbit.distance);
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);
		Assert.Equal(PetState.PlayerGameMode, s.pet.currentPetState);

		// Once PetIdle reports true, the pet has come to rest at local x zero and the HUD is in
		// its main menu mode.
		Assert.True(MainScene.PetIdle());
		Assert.True(s.pet.isAtZeroAlready);
		Assert.Equal(0f, s.pet.transform.localPosition.x);
		Assert.Equal(GameViewMode.MainMenuDisplay, GameViewController.GetCurrentState());
	}

	[Fact]
	public void TheShadowFollowsThePetAndChangePetRebuildsItWrappingRound()
	{
		MainScene s = MainScene.Build();
		// The shadow starts one unit below the origin. After one step it takes the pet's x and z
		// and keeps its own height, so a pet at (2,0,3) puts it at (2,-1,3).
		var shadow = Host.Add<PetShadowController>("Shadow");
		shadow.followPt = s.pet.transform;
		shadow.transform.position = new Vector3(0, -1, 0);
		s.pet.transform.position = new Vector3(2, 0, 3);
		Engine.Step();
		Assert.Equal(new Vector3(2, -1, 3), shadow.transform.position);

		var change = Host.Add<ChangePet>("ChangePet");
		change.petSizeAndTextureController = s.petSize;
		// Starting from the last owned pet, one tap wraps the index round to 0 instead of running
		// past the array.
		change.currentPet = s.petSize.ownedPet.Length - 1;
		GameObject old = s.petSize.genedPet;
		change.SendMessage("FingerBegin", new FingerTouch(Vector3.zero, Vector2.zero));
		Assert.Equal(0, change.currentPet);
		// Unity's overloaded == reports a destroyed object as null while the C# reference stays
		// set, so this checks that the old pet was destroyed; Assert.Null would not see it.
		Assert.True(old == null);
		Assert.NotNull(s.petSize.genedPet);
		Assert.True(MainScene.PetIdle());

		// Changed while idling or asleep on its own, the pet goes on to its next behaviour.
		Random.InitState(1);
		// The fixed seed makes the free-mode behaviour sequence the same on every run, so the step
		// limits below hold.
		MainScene.Press(s, GameViewBtnType.LeaveGameMode);
		// The roaming pet gets up to 9000 steps to reach an idle or a sleep behaviour on its own.
		Assert.True(Engine.RunUntil(() => s.pet.currentPetBehaviour == PetBehaviour.Idle || s.pet.currentPetBehaviour == PetBehaviour.Sleep, 9000));
		PetBehaviour was = s.pet.currentPetBehaviour;
		// Changing pet in the middle of a behaviour must not freeze the new pet: within 1200 steps
		// it moves on to another behaviour.
		change.SendMessage("FingerBegin", new FingerTouch(Vector3.zero, Vector2.zero));
		Assert.True(Engine.RunUntil(() => s.pet.currentPetBehaviour != was, 1200));
	}

	[Fact]
	public void LeavingGameModeFreesThePetWhichWandersAndFollowsATapAndTheMenuButtonCallsItBack()
	{
		TouchTarget floor = null;
		Random.InitState(5);
		// The floor is added as a TouchTarget child of the scene root, with a pointer object,
		// before the scene starts; seed 5, set before Build, fixes the wandering.
		MainScene s = MainScene.Build(null, x => { floor = Host.Child(x.root, "floor", typeof(TouchTarget)).GetComponent<TouchTarget>(); floor.pointerObj = new GameObject("pointer"); });
		MainScene.Press(s, GameViewBtnType.LeaveGameMode);
		Assert.Equal(GameState.InOwnBehaviourMode, MainSceneController.CurrentGameState);
		Assert.Equal(PetState.OwnBehaviourMode, s.pet.currentPetState);
		Assert.Equal(PetGameModeState.None, s.pet.currentPetGameModeState);
		Assert.Equal(GameViewMode.CallMainMenuBtn, GameViewController.GetCurrentState());

		// Free behaviour: it idles, naps, walks and runs to random points of its room.
		var behaviours = new System.Collections.Generic.HashSet<PetBehaviour>();
		var spots = new System.Collections.Generic.HashSet<Vector3>();
		// The loop runs at least 300 steps and goes on until four different behaviours have been
		// seen, giving up at 9000. Each step checks that the pet stays inside x -2..2 and z -2..1.
		for (int i = 0; i < 9000 && (behaviours.Count < 4 || i < 300); i++)
		{
			Engine.Step();
			behaviours.Add(s.pet.currentPetBehaviour);
			Vector3 p = s.pet.transform.position;
			Assert.InRange(p.x, -2f, 2f);
			Assert.InRange(p.z, -2f, 1f);
			spots.Add(p);
		}
		Assert.Superset(new System.Collections.Generic.HashSet<PetBehaviour> { PetBehaviour.Idle, PetBehaviour.Sleep, PetBehaviour.Walk, PetBehaviour.Run }, behaviours);
		// More than one recorded position shows that the pet really moved between spots.
		Assert.True(spots.Count > 1);

		// A tap sends it there (at once, or when a clip that holds it still ends), then it goes on.
		var tap = new Vector3(1.5f, 0, -1.5f);
		// FingerEnd on the floor carries the tapped world point, and the pet switches to
		// MoveToTarget at once.
		floor.SendMessage("FingerEnd", new FingerTouch(tap, Vector2.zero));
		Assert.Equal(PetOwnBehaviourState.MoveToTarget, s.pet.currentPetOwnBehaviourState);
		spots.Clear();
		// Positions are recorded while the pet moves to the target, for up to 300 steps, and the
		// final one is added after the loop.
		for (int i = 0; i < 300 && s.pet.currentPetOwnBehaviourState == PetOwnBehaviourState.MoveToTarget; i++) { spots.Add(s.pet.transform.position); Engine.Step(); }
		spots.Add(s.pet.transform.position);
		// HashSet lookup goes through Vector3.Equals, which compares the components exactly, so
		// the pet must stop exactly on the tapped point and not merely near it.
		Assert.Contains(tap, spots);

		MainScene.Press(s, GameViewBtnType.Feed);   // no pages while the pet roams
		Assert.Equal(GameState.InOwnBehaviourMode, MainSceneController.CurrentGameState);
		var menu = Host.Add<DisplayMenuBtn>("menu");
		menu.pic = s.interactive;
		// A null FingerTouch is passed, and the assertions below show that the button still brings
		// the game back to InGameMode.
		menu.SendMessage("FingerBegin", (FingerTouch)null);
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);
		Assert.Equal(PetState.PlayerGameMode, s.pet.currentPetState);
		Assert.True(MainScene.PetIdle());
		// Only local x and z are compared: the pet is called back to x 0 and z 1, whatever its
		// height.
		Assert.Equal(new Vector3(0, 0, 1), new Vector3(s.pet.transform.localPosition.x, 0, s.pet.transform.localPosition.z));
		Assert.Equal(GameViewMode.MainMenuDisplay, GameViewController.GetCurrentState());
	}

	[Fact]
	public void ZoomButtonsStepTheCameraWithinItsLimitsOnlyInGameMode()
	{
		// Seeded at 10, one ZoomIn leaves 10 minus camDistanceStep. Ten ZoomOuts are expected to
		// pass the top, so the distance is held at camDistanceMax.
		MainScene s = MainScene.Build(null, x => GameData.CurrentPlayerData.defaultCamDistance = 10f);
		MainScene.Press(s, GameViewBtnType.ZoomIn);
		Assert.Equal(10f - s.interactive.camDistanceStep, s.orbit.distance);
		for (int i = 0; i < 10; i++) MainScene.Press(s, GameViewBtnType.ZoomOut);
		Assert.Equal(PetInteractiveController.camDistanceMax, s.orbit.distance);
		// Outside game mode the zoom buttons have no effect: the distance stays at the maximum
		// after a ZoomIn.
		MainScene.Press(s, GameViewBtnType.LeaveGameMode);
		MainScene.Press(s, GameViewBtnType.ZoomIn);
		Assert.Equal(PetInteractiveController.camDistanceMax, s.orbit.distance);
	}

	[Fact]
	public void FillEnergyGivesANoticeWhenFullElseAConfirmThatRefillsForTenPaws()
	{
		MainScene s = MainScene.Build();
		// With energy full at 100, the button opens a notice. The notice is closed and given 2.5
		// seconds to finish before the next press.
		GameData.CurrentPlayerData.energy = 100;
		MainScene.Press(s, GameViewBtnType.FillEnergy);
		Assert.True(DialogController.IsDialogOpened("NoticeDialog"));
		s.notice.clickedBtn(NoticeDialogBtnType.CloseDialog);
		Engine.RunSeconds(2.5f);

		GameData.CurrentPlayerData.energy = 40;
		// The premium balance is set both in the currency table and in player data, so the two
		// agree before the purchase.
		CurrencyController.PlayerOwnedCurrency[CurrencyType.PremiumCoin] = GameData.CurrentPlayerData.premiumCoins = 25;
		MainScene.Press(s, GameViewBtnType.FillEnergy);
		Assert.True(DialogController.IsDialogOpened("Sys2Dialog"));
		// With 40 energy the confirm shows the target energy of 100 and a price of 10. Confirming
		// refills energy to 100 and takes 25 premium coins down to 15.
		Assert.Equal("100", s.confirm.sys2ObjectText.text);
		Assert.Equal("10", s.confirm.sys2SubjectText.text);
		// The confirm is pressed through the button's TouchEndAction. The 2.5 seconds let the
		// closing dialog run its callback before the checks.
		var ok = Host.Add<ConfirmDialgoBtn>("ok");
		ok.confirmDialogController = s.confirm;
		ok.isConfirm = true;
		ok.TouchEndAction(null);
		Engine.RunSeconds(2.5f);
		Assert.Equal(100, GameData.CurrentPlayerData.energy);
		Assert.Equal(15, CurrencyController.PlayerOwnedCurrency[CurrencyType.PremiumCoin]);
	}

	[Fact]
	public void PettingWaitsForAStrokeThenGoesBackToTheMenuAndProfileWaitsForAnIdlePet()
	{
		MainScene s = MainScene.Build();
		MainScene.Press(s, GameViewBtnType.LeaveGameMode);
		// Turned 90 degrees away, the pet needs time after SwitchMenu to face the camera again;
		// the early Profile press below falls inside that window.
		s.pet.transform.localEulerAngles = new Vector3(0, 90, 0);
		MainScene.Press(s, GameViewBtnType.SwitchMenu);
		Engine.Step();
		MainScene.Press(s, GameViewBtnType.Profile);   // the pet is still turning back to the camera
		// The Profile press is ignored: the pet's game mode is still Run and the state stays
		// InGameMode.
		Assert.Equal(PetGameModeState.Run, PetInteractiveController.GetCurrentPetGameMode());
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);
		Assert.True(MainScene.PetIdle());

		MainScene.Press(s, GameViewBtnType.Petting);
		Assert.Equal(GameState.InPettingMode, MainSceneController.CurrentGameState);
		Assert.Equal(PetGameModeState.Petting, s.pet.currentPetGameModeState);
		// With no stroke given, the state is back at InGameMode after 4.2 seconds, and the pet is
		// idle.
		Engine.RunSeconds(4.2f);
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);
		Assert.True(MainScene.PetIdle());
	}

	[Fact]
	public void APetInteractiveButtonHandsItsModeToThePet()
	{
		MainScene s = MainScene.Build();
		Assert.True(MainScene.PetIdle());
		// The tuple assignment wires the button to the scene's interactive controller and to the
		// mode it hands on; a FingerBegin then makes that mode current.
		var button = Host.Add<PetInteractiveBtn>("PetInteractiveBtn");
		(button.pic, button.petGameModeState) = (s.interactive, PetGameModeState.Interactive);
		button.SendMessage("FingerBegin", (FingerTouch)null);
		Assert.Equal(PetGameModeState.Interactive, PetInteractiveController.GetCurrentPetGameMode());
	}

	[Fact]
	public void AnItemAnimationFramesThePetEndsWithItsRewardAndGivesThePlayersCameraBackAlsoToAPauseSave()
	{
		MainScene s = MainScene.Build(null, x => GameData.CurrentPlayerData.defaultCamDistance = 13f);
		Assert.True(MainScene.PetIdle());
		var ended = new System.Collections.Generic.List<string>();
		// Each ended clip name is recorded through the static Animation_End event. The handler is
		// removed again below so it does not outlive the test.
		AnimationController.Animation_End += ended.Add;
		int exp = GameData.CurrentPlayerData.playerExp;
		GenericItemData food = GameData.GenericItemDatas["Food_0"];

		s.pet.playGameModeAnimation("Food", "0");
		// The item's own camera distance frames the pet, clamped into
		// camDistanceMin..camDistanceMax.
		Assert.Equal(Mathf.Clamp(food.camDistance, PetInteractiveController.camDistanceMin, PetInteractiveController.camDistanceMax), s.orbit.distance);
		// Pausing while the item framing is active must save the player's 13, not the temporary
		// distance.
		Engine.Pause(true);
		Assert.Equal(13f, GameData.CurrentPlayerData.defaultCamDistance);

		Assert.True(Engine.RunUntil(() => ended.Contains("happy0"), 300));
		AnimationController.Animation_End -= ended.Add;
		// Idle clips may run in between, so they are filtered out before checking that the item's
		// shop clip ended first and happy0 second.
		Assert.Equal(new[] { GameData.ShopAnimationDatas["Food_0"], "happy0" }, ended.FindAll(n => n != "idle0"));
		// Finishing the item adds its shop experience to the player's total, and the orbit goes
		// back to the player's 13.
		Assert.Equal(exp + food.getExpAmount(ExpType.ShopExp), GameData.CurrentPlayerData.playerExp);
		Assert.Equal(13f, s.orbit.distance);
		Assert.Equal(PetGameModeState.Idle, s.pet.currentPetGameModeState);

		// A distance the player sets survives quitting: Quit writes 7 both into player data and
		// into playerData.xml.
		s.orbit.setDistance(7f);
		Engine.Quit();
		Assert.Equal(7f, GameData.CurrentPlayerData.defaultCamDistance);
		Assert.Equal(7f, XMLSerializer.DeserializeObject<PlayerData>(GameData.DocumentDirectory() + "playerData.xml", true, true).defaultCamDistance);
	}

	[Fact]
	public void LevelUpsOpenTheirNoticesAndABeautyLevelThatGrowsTheCatRebuildsALivingPet()
	{
		// The age is one past GameController.midCatAge and beauty starts at level 1, so growing to
		// the mid size is left to the beauty level.
		MainScene s = MainScene.Build(null, x => { PlayerPrefs.SetInt("firstGame", 1); GameData.CurrentPetData.age = GameController.midCatAge + 1; GameData.CurrentPetData.beautyLv = 1; });
		Assert.True(MainScene.PetIdle());
		// Adding exactly the next shop level's need opens its notice, which shows the new level.
		GameController.SetShopExp(GameData.ShopLevelUpDatas[GameData.CurrentPlayerData.playerLv + 1].levelUpExpNeed);
		Assert.True(DialogController.IsDialogOpened("ShopLevelUpDialog"));
		Assert.Equal(GameData.CurrentPlayerData.playerLv.ToString(), s.notice.shopLvText.text);

		GameController.SetBeautyExp(GameData.BeautyLevelUpDatas[2].levelUpExpNeed);   // still small
		Assert.True(DialogController.IsDialogOpened("BeautyLevelUpDialog"));
		Assert.False(DialogController.IsDialogOpened("NoticeDialog2"));
		Assert.Equal("Pet_small", s.petSize.genedPet.name.Replace("(Clone)", ""));

		// This experience brings the running total to at least midCatRequestLv's need, which
		// together with the age grows the cat. The notice comes first, then on the next step the
		// mid pet replaces the small one.
		GameController.SetBeautyExp(GameData.BeautyLevelUpDatas[GameController.midCatRequestLv].levelUpExpNeed);
		Assert.True(DialogController.IsDialogOpened("NoticeDialog2"));
		Assert.Equal("Your cat grew!", s.notice.desc2Text.text);
		Engine.Step();
		Assert.Equal("Pet_mid", s.petSize.genedPet.name.Replace("(Clone)", ""));
		// A single PetInfo shows that the small pet's instance was removed and not left beside the
		// new one.
		Assert.Single(s.pet.GetComponentsInChildren<PetInfo>());
		// The rebuilt pet keeps its game mode and goes on living: an item animation still plays.
		Assert.Equal(PetState.PlayerGameMode, s.pet.currentPetState);
		s.pet.playGameModeAnimation("Food", "0");
		Assert.True(Engine.RunUntil(() => AnimationController.GetCurrentPlayingAniation() == "happy0", 300));
	}

	[Fact]
	public void ThePetIsDressedFromItsSavedItemsOrTheStarterOutfit()
	{
		// With firstGame set to 1, the pet is dressed from the hats and tails saved in its pet
		// data.
		MainScene s = MainScene.Build(null, x => { PlayerPrefs.SetInt("firstGame", 1); GameData.CurrentPetData.hats = "Hats_1"; GameData.CurrentPetData.tails = "Tails_1"; });
		PetInfo info = s.petSize.genedPet.GetComponent<PetInfo>();
		Assert.Equal("Hats_1", info.headAsset.GetComponentInChildren<PetAssetController>().name.Replace("(Clone)", ""));
		Assert.Equal("Tails_1", info.tailAsset.GetComponentInChildren<PetAssetController>().name.Replace("(Clone)", ""));
		s.petSize.changePetItem("Hats", "12");
		Engine.Step();
		// After one step the head holds exactly one asset, so Hats_12 replaced Hats_1 instead of
		// stacking on it.
		Assert.Equal("Hats_12", Assert.Single(info.headAsset.GetComponentsInChildren<PetAssetController>()).name.Replace("(Clone)", ""));

		// With firstGame at 0, a rebuild dresses the pet in the starter outfit, whose tail is
		// Tails_4.
		PlayerPrefs.SetInt("firstGame", 0);
		s.petSize.changePet();
		info = s.petSize.genedPet.GetComponent<PetInfo>();
		Assert.Equal("Tails_4", info.tailAsset.GetComponentInChildren<PetAssetController>().name.Replace("(Clone)", ""));
	}
}
