// Loading screens: the buffer scene between levels, plain fades that load nothing.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LoadingTests
{
	[Fact]
	public void BufferSceneLoadsTheNextLevelBehindTheOverlayThenFadesOut()
	{
		Host.Boot();
		var levels = new List<string>();
		// Records each level load in order; when the buffer scene loads, a BufferController is
		// added to it.
		Engine.LevelLoading += level =>
		{
			levels.Add(level);
			if (level == "bufferScene") Host.Add<BufferController>("Buffer");
		};
		bool fadedOut = false;
		TitleScreen.OnFinishLoadingFadeOut += () => fadedOut = true;
		GameObject overlay = LoadScene.GetInstance().titleScreen.gameObject;

		GameController.BufferSceneToNextScene("MainScene");
		Engine.Step();
		// One frame after the request, the title overlay is already showing.
		Assert.True(overlay.active);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainScene"));
		Assert.Equal(new[] { "bufferScene", "MainScene" }, levels);
		// On the frame MainScene is loaded the default loading screen is still drawn; 1.5 s later
		// the fade-out has ended and the overlay is off.
		Assert.Contains(LoadScene.GetInstance().defaultLoadingScreen, GUI.drawn);
		Engine.RunSeconds(1.5f);
		Assert.True(fadedOut);
		Assert.False(overlay.active);
		Engine.Step();
		Assert.Empty(GUI.drawn);   // the overlay is clear: nothing drawn
	}

	[Fact]
	public void ALoaderWithoutTheTitleOverlayStillLoadsTheLevel()
	{
		Host.Fresh();
		// A loader built without titleScreen, given no tips and only an icon, wired while
		// inactive.
		var loader = new GameObject("LoadScene");
		loader.active = false;
		LoadScene ls = loader.AddComponent<LoadScene>();
		ls.loadingTips = new LoadScene.LoadingTip[0];
		ls.loadingIcon = new Texture2D(64, 64);
		loader.active = true;
		LoadScene.LoadLevel("MainScene");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainScene"));
	}

	[Fact]
	public void PlainFadeInAfterALoadDoesNotLoadTheLevelAgain()
	{
		Host.Boot();
		var done = new List<bool>();
		LoadScene.TransitionComplete += done.Add;
		int loads = 0;
		Engine.LevelLoading += level => loads++;
		GameController.LoadLevel("MainScene");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainScene"));
		Engine.RunSeconds(1f);
		// One load reports true when the fade-in completes and false when the fade-out does.
		Assert.Equal(new[] { true, false }, done);

		// A fade-in on its own draws the loading screen and reports true but loads nothing; the
		// 0.5 s fade-out then reports false and stops the drawing.
		LoadScene.FadeInTransition();
		Engine.RunSeconds(1f);
		Assert.Equal(1, loads);
		Assert.Equal(true, done[2]);
		Assert.Contains(LoadScene.GetInstance().defaultLoadingScreen, GUI.drawn);
		LoadScene.FadeOutTransition(0.5f);
		Engine.RunSeconds(1f);
		Assert.Equal(false, done[3]);
		Assert.Empty(GUI.drawn);
	}
}
