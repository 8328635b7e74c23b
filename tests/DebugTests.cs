// The debug panel (OnGUI buttons) and the small test scripts.
using System.IO;
using UnityEngine;
using Xunit;

public class DebugTests
{
	static void Press(string label)
	{
		// Every label except "Debug" is set in the form TextUtils.WordWrap gives at width 10; the
		// one Engine.Step then runs a frame so the panel's OnGUI sees GUI.pressed.
		GUI.pressed = label == "Debug" ? label : TextUtils.WordWrap(label, 10);
		Engine.Step();
	}

	[Fact]
	public void PanelButtonsChangeAndSaveCoinsPawsLevelsAndReset()
	{
		Host.Boot();
		// The save folder is kept so the second Boot reads back what the panel wrote.
		string saves = Application.persistentDataPath;
		Host.Add<DebugFunction>("Debug");
		Engine.Step();
		int coins = GameData.CurrentPlayerData.coins, paws = GameData.CurrentPlayerData.premiumCoins;
		Press("Add Coin");   // the panel is shut
		Assert.Equal(coins, GameData.CurrentPlayerData.coins);

		Press("Debug");
		Press("Add Coin");
		// Two additions and one removal net one step: after the reboot, premium coins are expected
		// up by 1000.
		Press("Add Pet Point");
		Press("Add Pet Point");
		Press("- Pet Point");
		Press("Cat level up");
		Press("Star level up");
		// Read after the star level-up; it is expected unchanged after the reset and reboot, while
		// the pet name goes back to empty.
		int beauty = GameData.CurrentPetData.beautyLv;
		GameData.CurrentPetData.petName = "Tama";
		Press("Reset Tutor & Pet");
		Assert.Equal(0, PlayerPrefs.GetInt("firstGame", 1));

		// A fresh engine and fresh statics on the same folder, so each value asserted below had to
		// be saved, not just held in memory.
		Host.Boot(saves);
		Assert.Equal(coins + 1000, GameData.CurrentPlayerData.coins);
		Assert.Equal(paws + 1000, CurrencyController.PlayerOwnedCurrency[CurrencyType.PremiumCoin]);
		Assert.Equal(2, GameData.CurrentPlayerData.playerLv);
		Assert.Equal(beauty, GameData.CurrentPetData.beautyLv);
		Assert.Equal(string.Empty, GameData.CurrentPetData.petName);
	}

	[Fact]
	public void TestScriptsPlayTheBallSwitchTheHaloAndWander()
	{
		Host.Fresh();
		var ball = Host.Add<Animation>("ball");
		ball.AddClip(new AnimationClip { length = 1f }, "toys_ball0");
		Host.Add<TestAnimation>("test").ballAnimation = ball;
		Engine.Step();
		GUI.pressed = "play animation";
		Engine.Step();
		Assert.True(ball.IsPlaying("toys_ball0"));

		var halo = Host.Add<testHalo>("halo");
		halo.yellow = new GameObject("yellow");
		halo.white = new GameObject("white");
		// Just past one second yellow is on and white off; one more second swaps the two.
		Engine.RunSeconds(1.02f);
		Assert.True(halo.yellow.active);
		Assert.False(halo.white.active);
		Engine.RunSeconds(1f);
		Assert.False(halo.yellow.active);
		Assert.True(halo.white.active);

		var cat = new GameObject("cat");
		cat.active = false;
		var wander = cat.AddComponent<testBehivour>();
		wander.agent = cat.AddComponent<NavMeshAgent>();
		wander.animationClass = cat.AddComponent<Animation>();
		foreach (string c in new[] { "idle0", "idle1", "walk0" }) wander.animationClass.AddClip(new AnimationClip { length = 1f }, c);
		wander.idleClip = new[] { "idle0", "idle1" };
		cat.active = true;
		// Steps until both wander states have been seen, for at most 3000 frames, checking each
		// frame that the cat stays within x −2..2 and z −2..1.
		var seen = new System.Collections.Generic.HashSet<TestBehaivourType>();
		for (int i = 0; i < 3000 && seen.Count < 2; i++)
		{
			Engine.Step();
			seen.Add(wander.tbt);
			Assert.InRange(cat.transform.position.x, -2f, 2f);
			Assert.InRange(cat.transform.position.z, -2f, 1f);
		}
		Assert.Equal(2, seen.Count);
	}
}
