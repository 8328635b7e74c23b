// The start: does the engine's part of the boot scene and no more. It creates the boot scene's
// objects with the game's own classes, wakes them as a scene load would, runs frames until the
// title screen's level is loaded, and prints what happened. Saves go to the folder given as the
// first argument (default: a folder under the system's temp folder).
using System;
using System.IO;
using UnityEngine;

public class Program
{
	static int Main(string[] args)
	{
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "cat-game-saves");
		Directory.CreateDirectory(Application.persistentDataPath);
		Initialization init = BuildBootScene();

		bool reached = Engine.RunUntil(() => Application.loadedLevelName == "TitleScreen");
		Engine.RunSeconds(1.5f);

		Console.WriteLine();
		Console.WriteLine("Tip shown: " + init.tm_tips.text.Replace("\n", " / "));
		Console.WriteLine("Level loaded: " + (reached ? Application.loadedLevelName : "none (the title screen was not reached)"));
		Console.WriteLine("Items: " + GameData.GenericItemDatas.Count + ", shows: " + GameData.MiniGameDatas.Count + ", animations: " + GameData.AnimationDatasInfo.Count);
		Console.WriteLine("Coins: " + CurrencyController.PlayerOwnedCurrency[CurrencyType.BasicCoin] + ", Paws: " + CurrencyController.PlayerOwnedCurrency[CurrencyType.PremiumCoin] + ", energy: " + GameData.CurrentPlayerData.energy);
		Console.WriteLine("Saves in " + Application.persistentDataPath + ": " + string.Join(", ", Array.ConvertAll(Directory.GetFiles(Application.persistentDataPath), Path.GetFileName)));
		return reached ? 0 : 1;
	}

	// The boot scene (the tests build it the same way).
	public static Initialization BuildBootScene()
	{
		// Objects are built asleep, filled in as the scene file would, then woken together.
		GameObject loader = Asleep("LoadScene");
		GameObject overlay = Asleep("TitleScreen", loader);
		overlay.AddComponent<Renderer>();
		LoadScene sceneLoader = loader.AddComponent<LoadScene>();
		sceneLoader.titleScreen = overlay.AddComponent<TitleScreen>();
		sceneLoader.defaultLoadingScreen = new Texture2D(1024, 768);
		sceneLoader.loadingIcon = new Texture2D(64, 64);
		sceneLoader.loadingTips = new[] {
			new LoadScene.LoadingTip { effectiveScenes = new string[0], tipText = "Feed your cat before its hunger bar runs low, or it will be too grumpy for the show." },
			new LoadScene.LoadingTip { effectiveScenes = new string[0], tipText = "Energy comes back by itself over time; Paws refill it at once." },
		};

		GameObject boot = Asleep("Initialization");
		Initialization init = boot.AddComponent<Initialization>();
		init.sceneLoader = sceneLoader;
		init.tm_tips = Asleep("Tips", boot).AddComponent<TextMesh>();

		GameObject game = Asleep("GameController"), purchases = Asleep("PurchaseManager"), sound = Asleep("AudioController");
		game.AddComponent<GameController>();
		purchases.AddComponent<PurchaseManager>();
		AudioController audio = sound.AddComponent<AudioController>();
		audio.BGMs = new[] { new AudioClip { name = "bgm_main", length = 60f } };
		audio.SFXs = new AudioClip[8];
		for (int i = 0; i < audio.SFXs.Length; i++) audio.SFXs[i] = new AudioClip { name = "sfx_" + i };

		foreach (GameObject go in new[] { loader, boot, game, purchases, sound })
			go.active = true;

		return init;
	}

	static GameObject Asleep(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		else go.active = false;
		return go;
	}
}
