/*
 * Tests how elapsed time changes the game: time away between boots, periods while playing, coins
 * spawned for time away, and the clock button. Instead of waiting, each test backdates a stored
 * timestamp such as last login, last energy tick or last state tick. One boot or a few engine
 * seconds then show the effect. The first test also checks that the boot writes its results back
 * to disk.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 11: time away and time playing, coins in the room, the clock.
public class TimeTests
{
	[Fact]
	public void TimeAwayRecoversEnergyDrainsFoodAndHappinessAgesThePet()
	{
		Host.Boot();
		string saves = Application.persistentDataPath;
		GameData.CurrentPetData.petName = "Tama";
		GameData.CurrentPetData.bornTime = DateTime.Now.AddDays(-3);
		GameData.SavePetData();
		// Being away 1210 s is expected to give +10 energy and −12 food and happiness. That fits
		// one energy per 120 s (1210/120 → 10) and one point per 100 s (1210/100 → 12), the same
		// periods the in-play test backdates past.
		GameData.LastLoginTime = DateTime.Now.AddSeconds(-1210);
		GameData.SaveLastTimeLogin();
		GameData.GameStatisticsDatas.firstLoginTime = DateTime.Now.AddHours(-30);
		GameData.SaveGameStatisticsData();
		int energy = GameData.CurrentPlayerData.energy;
		float food = GameData.CurrentPetData.food, happiness = GameData.CurrentPetData.happiness;

		Host.Boot(saves);
		Assert.Equal(energy + 10, GameData.CurrentPlayerData.energy);
		Assert.Equal(food - 12, GameData.CurrentPetData.food);
		Assert.Equal(happiness - 12, GameData.CurrentPetData.happiness);
		// Age 3 is the whole days since bornTime, which was set three days back.
		Assert.Equal(3, GameData.CurrentPetData.age);
		Assert.Contains("CompleteAction(4)", Muneris.Calls);
		// The recovered energy must also reach playerData.xml during the boot, not only memory.
		Assert.Contains("<energy>" + (energy + 10) + "</energy>", File.ReadAllText(GameData.DocumentDirectory() + "playerData.xml"));
	}

	[Fact]
	public void WhilePlayingEnergyRisesAndFoodAndHappinessFallEachPeriod()
	{
		Host.Boot();
		GameData.CurrentPetData.petName = "Tama";
		int energy = GameData.CurrentPlayerData.energy;
		float food = GameData.CurrentPetData.food;
		// Backdated just past 120 s and 100 s, so the first 1.1 s of play gives one energy and
		// costs one food. The second run adds nothing because the energy period restarted.
		GameController.LastTimeGetEnergyTime = DateTime.Now.AddSeconds(-121);
		GameController.LastTimeDecreasePetState = DateTime.Now.AddSeconds(-101);
		Engine.RunSeconds(1.1f);
		Assert.Equal(energy + 1, GameData.CurrentPlayerData.energy);
		Assert.Equal(food - 1, GameData.CurrentPetData.food);

		Engine.RunSeconds(1.1f);
		Assert.Equal(energy + 1, GameData.CurrentPlayerData.energy);
	}

	[Fact]
	public void CoinsAppearPerTimeAwayUpToTheCapAndPayWhenPickedUp()
	{
		Host.Boot();
		AudioController.GetAudioController().isSoundOn = false;
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		GameObject coin = Host.Prefab("coin", "coin", typeof(RewardBtnInfo), typeof(Rigidbody));
		GameObject label = Host.Prefab("label", "label", typeof(CoinsDisplayInfo), typeof(Rigidbody));
		CoinsDisplayInfo info = label.GetComponent<CoinsDisplayInfo>();
		info.coinsText = Host.Child(label, "coins", typeof(TextMesh)).GetComponent<TextMesh>();
		info.gainOrSpendIconText = Host.Child(label, "sign", typeof(TextMesh)).GetComponent<TextMesh>();
		// Being away 1000 s is expected to spawn 5 coins; five hours away later fills up to
		// maxCoinsAppear and no more.
		GameData.LastLoginTime = DateTime.Now.AddSeconds(-1000);
		GameObject go = new GameObject("Reward");
		// The reward object stays inactive while its prefabs are assigned, so its start-up code
		// sees go_Coins and go_AddCoinsDisplay set. The two steps let it spawn the coins.
		go.active = false;
		var rewards = go.AddComponent<RewardController>();
		rewards.go_Coins = new[] { coin };
		rewards.go_AddCoinsDisplay = label;
		go.active = true;
		Engine.Step();
		Engine.Step();
		UnityEngine.Object[] coins = UnityEngine.Object.FindObjectsOfType(typeof(RewardBtnInfo));
		Assert.Equal(5, coins.Length);

		int money = GameData.CurrentPlayerData.coins;
		// Tapping the same coin twice pays once: coins rise by exactly 1 and one coin object is
		// gone.
		Host.Tap((RewardBtnInfo)coins[0]);
		Host.Tap((RewardBtnInfo)coins[0]);
		Engine.Step();
		Assert.Equal(money + 1, GameData.CurrentPlayerData.coins);
		Assert.Equal(4, UnityEngine.Object.FindObjectsOfType(typeof(RewardBtnInfo)).Length);

		GameData.LastLoginTime = DateTime.Now.AddHours(-5);
		rewards.createReward();
		Engine.Step();
		Assert.Equal(rewards.maxCoinsAppear, UnityEngine.Object.FindObjectsOfType(typeof(RewardBtnInfo)).Length);
	}

	[Fact]
	public void ClockButtonShowsTheClockAndKeepsTheChoice()
	{
		MainScene s = MainScene.Build();
		ClockController clock = s.view.clockController;
		Assert.False(clock.timeObj.active);
		// The clock shows only after the button is pressed and the game enters its own-behaviour
		// state. It then displays today's long date and saves the choice in playerData.xml.
		s.view.clickedBtn(GameViewBtnType.OpenClock);
		MainSceneController.ChangeGameState(GameState.InOwnBehaviourMode);
		Engine.Step();
		Assert.True(clock.timeObj.active);
		Assert.Equal(DateTime.Now.ToLongDateString(), clock.displayDate.text);
		Assert.Contains("<switchONClock>true</switchONClock>", File.ReadAllText(GameData.DocumentDirectory() + "playerData.xml"));
	}
}
