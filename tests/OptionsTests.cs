/*
 * Tests the options page, the pop-up login offer, paused-game notifications, the review prompt and
 * the back key, each started from Host.Boot or MainScene.Build. Settings are toggled through real
 * button components tapped with Host.Tap. Results are read from text meshes, PlayerPrefs, the
 * music source and the saved XML files, and from the recorded notifications, alerts, toasts,
 * prompts and opened URLs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 11: the options page, the Facebook reward, notifications, the review prompt, the back key.
public class OptionsTests
{
	static OptionsController OptionsPage()
	{
		// The page stays inactive while its text fields are wired and is switched on afterwards,
		// so its activation finds them already set. openOptionsPage then writes the current
		// settings into them, which the ON check relies on.
		GameObject page = new GameObject("OptionsPage");
		page.active = false;
		var options = page.AddComponent<OptionsController>();
		options.sfxText = Host.Child(page, "sfx", typeof(TextMesh)).GetComponent<TextMesh>();
		options.bgmText = Host.Child(page, "bgm", typeof(TextMesh)).GetComponent<TextMesh>();
		options.notificationText = Host.Child(page, "notification", typeof(TextMesh)).GetComponent<TextMesh>();
		options.loginFBText = Host.Child(page, "login", typeof(TextMesh)).GetComponent<TextMesh>();
		page.active = true;
		options.openOptionsPage();
		return options;
	}

	static void Press(OptionsBtnType type)
	{
		// Each press makes a fresh button of the given type; the step before the tap lets it start
		// up.
		var button = Host.Add<OptionsBtn>(type + "Btn");
		button.optionsBtnType = type;
		Engine.Step();
		Host.Tap(button);
	}

	// The pop-up pages the login offer and its thank-you message use.
	static void PopUps()
	{
		// Only the login offer and the message page are set up, each matched by its popUpTypeName,
		// with no sound clip named; the step lets the system start.
		GameObject go = new GameObject("PopUpSystem");
		var popUps = go.AddComponent<PopUpSystem>();
		popUps.loginFacebookDialog = Host.Child(go, "LoginFacebookDialog");
		popUps.popUpMsgDialog = Host.Child(go, "PopUpMsgDialog");
		popUps.popUpMsgText = Host.Child(popUps.popUpMsgDialog, "text", typeof(TextMesh)).GetComponent<TextMesh>();
		popUps.popUpType = new[] {
			new PopUpType { popUpTypeName = "LoginFacebook", popUpDialogType = PopUpDialogType.FacebookLogin, popUpSFX = "" },
			new PopUpType { popUpTypeName = "popUpMsg", popUpDialogType = PopUpDialogType.PopUpMsg, popUpSFX = "" },
		};
		Engine.Step();
	}

	[Fact]
	public void OptionsButtonsSwitchAndKeepTheSettings()
	{
		Host.Boot();
		OptionsController options = OptionsPage();
		Assert.Equal("ON", options.sfxText.text);

		// Each of the three toggles goes from on to off. The texts read OFF, "0" is stored under
		// IsSoundOn, the music volume drops to 0 and notifications are off.
		Press(OptionsBtnType.SFX);
		Press(OptionsBtnType.BGM);
		Press(OptionsBtnType.Notification);
		Assert.Equal(new[] { "OFF", "OFF", "OFF" }, new[] { options.sfxText.text, options.bgmText.text, options.notificationText.text });
		Assert.Equal("0", PlayerPrefs.GetString("IsSoundOn"));
		Assert.Equal(0f, AudioController.GetBGMAudioSource().volume);
		Assert.False(NotificationViewController.IsNotificationOn());

		// Before LoginSucceeds is set, the press leaves the label at Login. Once it is set, the
		// same button signs in and the label offers Logout.
		Press(OptionsBtnType.LoginFB);
		Assert.Equal("Login", options.loginFBText.text);
		SocialNetworkingController.LoginSucceeds = true;
		Press(OptionsBtnType.LoginFB);
		Assert.Equal("Logout", options.loginFBText.text);

		Press(OptionsBtnType.MoreGame);
		Press(OptionsBtnType.Support);
		// Between them the two buttons record one call starting with ShowMoreApps and open exactly
		// one URL.
		Assert.Contains(Muneris.Calls, c => c.StartsWith("ShowMoreApps"));
		Assert.Single(Application.openedURLs);
	}

	[Fact]
	public void HudOptionsButtonOpensThePageAndCloseReturnsToTheMenu()
	{
		// An options page is added to the scene root before the scene starts, and the state is
		// then set to InGameMode before the HUD Options button is clicked.
		MainScene s = MainScene.Build(before: scene => MainScene.Fill(scene.root.AddComponent<OptionsController>()));
		MainSceneController.ChangeGameState(GameState.InGameMode);
		s.view.clickedBtn(GameViewBtnType.Options);
		Assert.True(DialogController.IsDialogOpened("OptionsDialog"));
		Assert.Equal(GameState.InOptions, MainSceneController.CurrentGameState);

		var close = Host.Add<OptionsDialogBtn>("Close");
		close.optionsDialogBtnType = OptionsDialogBtnType.Close;
		Engine.Step();
		Host.Tap(close);
		// 2.5 seconds let the closing dialog finish before the state is checked back at
		// InGameMode.
		Engine.RunSeconds(2.5f);
		Assert.False(DialogController.IsDialogOpened("OptionsDialog"));
		Assert.Equal(GameState.InGameMode, MainSceneController.CurrentGameState);
	}

	[Fact]
	public void PauseSchedulesNotificationsOnlyWhenOnAndResumeCancelsThem()
	{
		Host.Boot();
		Engine.Pause(true);
		// Pausing schedules two notifications. The first is timed to full energy at 120 seconds
		// per point, so 70 energy gives 30 × 120 = 3600 seconds.
		Assert.Equal(2, NotificationController.Scheduled.Count);
		Assert.Equal((100 - GameData.CurrentPlayerData.energy) * 120, NotificationController.Scheduled[0].Seconds);   // 1 energy per 120 s
		// Resuming cancels everything that was scheduled.
		Engine.Pause(false);
		Assert.Empty(NotificationController.Scheduled);

		// With notifications toggled off, pausing schedules nothing.
		NotificationViewController.ToggleNotification();
		Engine.Pause(true);
		Assert.Empty(NotificationController.Scheduled);
	}

	[Fact]
	public void LoginAtTheFifthShopLevelPaysTenPawsOnce()
	{
		Host.Boot();
		// The pop-ups and the login asker are in place before the level-up, so reaching shop level
		// 5 can open the login offer.
		PopUps();
		Host.Add<AskForLoginFB>("AskForLoginFB");
		int paws = GameData.CurrentPlayerData.premiumCoins;

		GameController.SetShopExp(GameData.ShopLevelUpDatas[5].levelUpExpNeed);
		Assert.Equal(5, GameData.CurrentPlayerData.playerLv);
		Assert.True(PopUpSystem.HaveOpenPopUpDialog());

		// A failed login pays nothing. After LoginSucceeds is set, two logins add 10 premium coins
		// between them, the second adding none. The reward is recorded as taken in
		// gameStatisticsDatas.xml.
		SocialNetworkingController.LoginWithRequestedPermissions();
		Assert.Equal(paws, GameData.CurrentPlayerData.premiumCoins);

		SocialNetworkingController.LoginSucceeds = true;
		SocialNetworkingController.LoginWithRequestedPermissions();
		SocialNetworkingController.LoginWithRequestedPermissions();
		Assert.Equal(paws + 10, GameData.CurrentPlayerData.premiumCoins);
		Assert.Contains("<getLoginFBGetReward>true", File.ReadAllText(GameData.DocumentDirectory() + "gameStatisticsDatas.xml"));
	}

	[Fact]
	public void ReviewPromptAnswersNeverAskAgainOrRemindInEightHours()
	{
		Host.Boot();
		// At shop level 4 the rating prompt is shown.
		GameData.CurrentPlayerData.playerLv = 4;
		GameController.askForRanking();
		Assert.NotNull(EtceteraAndroid.LastReviewPrompt);

		EtceteraAndroidManager.RaiseAskForReviewRemindMeLater();
		// Remind me later puts the next prompt about eight hours ahead: 8 × 3600 = 28800 seconds,
		// with 10 seconds allowed for the time already spent.
		Assert.InRange(TimeManager.GetRemainingTime(GameData.GameStatisticsDatas.nextDisplayAskForReviewTime), 28790f, 28800f);
		EtceteraAndroid.LastReviewPrompt = null;
		// Moving the stored time one second into the past makes the prompt due again.
		GameData.GameStatisticsDatas.nextDisplayAskForReviewTime = System.DateTime.Now.AddSeconds(-1);
		for (int i = 0; i < 3; i++) GameController.askForRanking();
		Assert.NotNull(EtceteraAndroid.LastReviewPrompt);

		// Don't ask again stops the prompt on all three later calls, and a true flag is written to
		// gameStatisticsDatas.xml.
		EtceteraAndroidManager.RaiseAskForReviewDontAskAgain();
		EtceteraAndroid.LastReviewPrompt = null;
		for (int i = 0; i < 3; i++) GameController.askForRanking();
		Assert.Null(EtceteraAndroid.LastReviewPrompt);
		Assert.Contains("<boolean>true</boolean>", File.ReadAllText(GameData.DocumentDirectory() + "gameStatisticsDatas.xml"));
	}

	[Fact]
	public void BackKeyAsksToQuitAndQuitSavesEverything()
	{
		Host.Boot();
		// A released Escape key, seen on the next step, raises an alert whose positive button is
		// Quit.
		Input.keysUp.Add(KeyCode.Escape);
		Engine.Step();
		Assert.Equal("Quit", EtceteraAndroid.LastAlert.PositiveButton);

		GameData.CurrentPlayerData.coins = 777;
		// Choosing Quit saves player data, including the 777 coins just set, and schedules the
		// energy and daily notifications in that order.
		EtceteraAndroidManager.RaiseAlertButtonClicked("Quit");
		Assert.Contains("<coins>777</coins>", File.ReadAllText(GameData.DocumentDirectory() + "playerData.xml"));
		Assert.Equal(new[] { "EnergyRecoverNotification", "DailyNotification" }, NotificationController.Scheduled.Select(n => n.Id));
	}
}
