// The show map, the runway mini game, its result and the instant finish.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises the show feature end to end in a stepped engine: the map page of shows, the confirm
/// and energy dialogs, the wait for a pending result and its instant finish, the result page's pay
/// and records, and the runway rhythm mini game. Map tests build the main scene through OpenMap,
/// which wires the map page, scroll bar, result dialog, show controller and show view by hand, then
/// opens the show page and steps one frame. Pending seeds a result for USA_0 that falls due after a
/// given number of seconds. Runway tests enter the mini game through EnterRunway, which builds that
/// scene when the engine loads the "MiniGame" level, and BarPhysics sends trigger enter and exit
/// messages from position overlaps. Input goes through Press, which sends a finger begin and end to
/// a button and then steps frames, while Confirm accepts the open confirm dialog and lets 2.5
/// seconds run.
/// </summary>
public class ShowTests
{
	/// <summary>
	/// Looked up on every access rather than cached, so it reads whatever MiniGameDatas holds when
	/// the assertion runs.
	/// </summary>
	static MiniGameData Show0 { get { return GameData.MiniGameDatas["USA_0"]; } }

	// ---- the show map, built into the main scene as its file would hold it ----

	class Map
	{
		public MainScene s;
		public ShowResultDialogViewController result;
		/// <summary>
		/// Matches the main scene's dialogs by object name and throws if none matches, since First
		/// has no default; tests then read the match's active flag.
		/// </summary>
		public GameObject Dialog(string name) { return s.dialogs.dialog.First(d => d.name == name); }
		public MiniGameDialogBtn Btn(string index)
		{
			// Reached through GenScrollController's static _Instance, not through s. Unity's
			// GetComponentsInChildren skips inactive objects by default, so only active buttons
			// can match.
			return GenScrollController._Instance.content.GetComponentsInChildren<MiniGameDialogBtn>().First(b => b.compIndex == index);
		}
	}

	/// <summary>
	/// The build callback sets newPlayer first and then runs more, which may be null.
	/// </summary>
	static MainScene Scene(Action<MainScene> more)
	{
		return MainScene.Build(null, s =>
		{
			PlayerPrefs.SetInt("newPlayer", 1);   // a returning player: no first-quest pop-up
			more?.Invoke(s);
		});
	}

	static Map OpenMap(Action<MainScene> before = null)
	{
		// The map page, scroll bar, result dialog and views are all created inside the build
		// callback, so they exist before the build finishes.
		var m = new Map();
		m.s = Scene(s =>
		{
			// The USA page gets two show buttons, with compIndex "0" and "1", which Btn finds
			// later.
			GameObject page = Host.Prefab("prefab/Map/MapPage_USA", "MapPage_USA", typeof(MiniGameDialogViewController));
			page.GetComponent<MiniGameDialogViewController>().compRegion = "USA";
			foreach (string i in new[] { "0", "1" })
				Host.Child(page, "show" + i, typeof(Renderer), typeof(MiniGameDialogBtn)).GetComponent<MiniGameDialogBtn>().compIndex = i;
			GameObject info = Host.Prefab("prefab/GenBtn/DisplayInfo", "DisplayInfo", typeof(ShareDisplayInfo));
			// The display info's amount object gets a Renderer added after Fill has supplied its
			// fields.
			MainScene.Fill(info.GetComponent<ShareDisplayInfo>()).amount.gameObject.AddComponent<Renderer>();

			GameObject ui = Host.Child(s.root, "ShowUI");
			GameObject scroll = Host.Child(ui, "Scroll", typeof(ScrollBarController), typeof(GenScrollController));
			MainScene.Fill(scroll.GetComponent<ScrollBarController>());
			GameObject bar = Host.Child(scroll, "bar", typeof(ScrollBar));
			// ScrollBar's _frame is private, so it is written by reflection with a 13.2 by 8 rect.
			typeof(ScrollBar).GetField("_frame", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bar.GetComponent<ScrollBar>(), new Rect(0, 0, 13.2f, 8));
			MainScene.Fill(scroll.GetComponent<GenScrollController>());

			// The result dialog and its show controller hold references to each other, and the
			// main controller also points at the result, so the result can be reached from either
			// side.
			m.result = MainScene.Fill(Host.Child(ui, "Result", typeof(ShowResultDialogViewController)).GetComponent<ShowResultDialogViewController>());
			m.result.starObj = new[] { Host.Child(ui, "star0"), Host.Child(ui, "star1"), Host.Child(ui, "star2") };
			m.result.gameViewController = s.view;
			m.result.showController = Host.Child(ui, "ShowController", typeof(ShowController)).GetComponent<ShowController>();
			m.result.showController.showResultDialogViewController = m.result;
			s.main.showResultDialogViewController = m.result;

			// The show view shares the scroll bar controller, the result dialog, the pet
			// interaction and the game view with the rest of the scene.
			var show = Host.Child(ui, "ShowView", typeof(ShowViewController)).GetComponent<ShowViewController>();
			show.scrollBarController = scroll.GetComponent<ScrollBarController>();
			show.showResultDialogViewController = m.result;
			show.petInteractiveController = s.interactive;
			show.gameViewController = s.view;
			m.result.showController.showViewController = show;
			Host.Child(ui, "Bubble", typeof(BubbleController)).GetComponent<BubbleController>().petSizeTextureController = s.petSize;
			// before runs last, after all the wiring but still inside the build, so data seeded by
			// Pending is in place before the show page opens.
			before?.Invoke(s);
		});
		// The page is opened only after the scene is built, and one Step lets its frame work run
		// before tests read the button types.
		ShowViewController.OpenShowPage();
		Engine.Step();
		return m;
	}

	/// <summary>
	/// SendMessage calls FingerBegin and FingerEnd on every script on the button's object, and
	/// DontRequireReceiver keeps it quiet if none handles them. Runway tests pass 0 frames so the
	/// press lands on the very frame the beat was found in place.
	/// </summary>
	static void Press(Component button, int frames = 75)
	{
		button.SendMessage("FingerBegin", new FingerTouch(Vector3.zero, Vector2.zero), SendMessageOptions.DontRequireReceiver);
		button.SendMessage("FingerEnd", new FingerTouch(Vector3.zero, Vector2.zero), SendMessageOptions.DontRequireReceiver);
		for (int i = 0; i < frames; i++) Engine.Step();   // frames, not seconds: a paused game's clock stands still
	}

	static void Confirm(MainScene s)
	{
		// Accepts the open confirm dialog, then lets 2.5 seconds of game time run so whatever the
		// acceptance starts can happen before the assertions.
		s.confirm.clickedBtn(true);
		Engine.RunSeconds(2.5f);
	}

	// A played USA_0 whose result comes in secondsLeft.
	static void Pending(int secondsLeft, int mark)
	{
		// Overwrites the USA_0 entry rather than adding one, so calling it again replaces the
		// earlier result. A secondsLeft of -1 makes the result already due, and 60 leaves a
		// one-minute wait.
		GameData.CompFinishTimeData["USA_0"] = new MiniGameCompleteGameData { compRegion = "USA", compIndex = "0", totalMark = mark, finishTime = TimeManager.GetTargetDateTime(secondsLeft) };
	}

	[Fact]
	public void MapOpenShowConfirmsTheRivalThenSpendsEnergyAndLoadsTheMiniGame()
	{
		Map m = OpenMap();
		// Opening the show page leaves the map dialog showing, with USA_0 open to play.
		Assert.True(m.Dialog("MapDialog").active);
		Assert.Equal(MiniGameDialogBtnType.Open, m.Btn("0").miniGameDialogBtnType);
		int energy = GameData.CurrentPlayerData.energy;

		// Pressing an open show first asks for confirmation, naming the show's boss.
		Press(m.Btn("0"));
		Assert.True(m.Dialog("Sys3Dialog").active);
		Assert.Equal(Show0.bossName, m.s.confirm.sys3BossNameText.text);
		Confirm(m.s);

		// Energy drops by exactly USA_0's energy price, and only after the confirmation.
		Assert.Equal(energy - Show0.getRequestPrice(RequestType.Energy), GameData.CurrentPlayerData.energy);
		// The load is awaited through RunUntil with a limit of 300, and the loaded show's index is
		// then checked.
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MiniGame", 300));
		Assert.Equal("0", MiniGameController.CurrentCompIndex);
	}

	[Fact]
	public void MapLockedShowNamesItsStarLevelAndTooLittleEnergyOffersTheRefill()
	{
		Map m = OpenMap();
		MainSceneController.ChangeGameState(GameState.InShowSelection);   // as the HUD's Show button sets it
		// USA_1 is locked, so pressing it shows a notice instead of the confirm dialog.
		Assert.Equal(MiniGameDialogBtnType.Lock, m.Btn("1").miniGameDialogBtnType);
		Press(m.Btn("1"));
		Assert.True(m.Dialog("NoticeDialog").active);
		// Line breaks are turned into spaces so the check still holds if the notice text is
		// wrapped.
		Assert.Contains("Unlock By Star Lv " + GameData.MiniGameDatas["USA_1"].unlockLv, m.s.notice.descText.text.Replace("\n", " "));
		Press(m.Btn("0"));   // the open notice blocks the map
		Assert.False(m.Dialog("Sys3Dialog").active);
		// The notice is closed by the same message its button would send, then time runs so it can
		// go.
		m.s.notice.SendMessage("clickedBtn", NoticeDialogBtnType.CloseDialog, SendMessageOptions.DontRequireReceiver);
		Engine.RunSeconds(2.5f);

		// With energy at 5, confirming opens Sys2Dialog instead of spending energy. Energy stays 5
		// and no mini game loads.
		GameData.CurrentPlayerData.energy = 5;
		Press(m.Btn("0"));
		Confirm(m.s);
		Assert.True(m.Dialog("Sys2Dialog").active);
		Assert.Equal(5, GameData.CurrentPlayerData.energy);
		Engine.RunSeconds(2.5f);
		Assert.NotEqual("MiniGame", Application.loadedLevelName);
	}

	[Fact]
	public void InstantFinishPaysPawsMarksTheShowFinishedAndReopensTheMap()
	{
		// The result is still a minute away and nothing came back from a mini game, so the show
		// button waits.
		Map m = OpenMap(s => Pending(60, 9000));
		Assert.Null(MiniGameController.CurrentCompRegion);
		Assert.Equal(MiniGameDialogBtnType.Wait, m.Btn("0").miniGameDialogBtnType);

		Press(m.Btn("0"));
		Assert.True(m.Dialog("ShowInstantFinishDialog").active);
		Assert.Equal(Show0.name, m.result.titleText.text);
		// The instant finish costs 5 premium coins, shown as text, and the timer shows the time
		// left.
		Assert.Equal("5", m.result.instantFinishText.text);
		Assert.NotEqual("", m.result.timerText.text);

		// 4 premium coins are fewer than the cost of 5, so the purchase dialog opens and the
		// finish time stays in the future.
		GameData.CurrentPlayerData.premiumCoins = 4;
		m.result.clickedRankBtn(ShowResultBtnType.InstantFinish);
		Engine.RunSeconds(2.5f);
		Assert.True(m.Dialog("InAppPurchase").active);
		Assert.True(TimeManager.GetRemainingTime(GameData.CompFinishTimeData["USA_0"].finishTime) > 0f);

		GameData.CurrentPlayerData.premiumCoins = 20;
		// CurrencyController keeps its own amounts, so it is reinitialised with 20 premium coins
		// to match the player data.
		CurrencyController.InitAmount(GameData.CurrentPlayerData.coins, 20);
		m.result.clickedRankBtn(ShowResultBtnType.InstantFinish);
		Engine.RunSeconds(2.5f);
		// 20 minus the cost of 5 leaves 15. The wait dialog closes, the map returns, and the show
		// counts as finished.
		Assert.Equal(15, CurrencyController.PlayerOwnedCurrency[CurrencyType.PremiumCoin]);
		Assert.False(m.Dialog("ShowInstantFinishDialog").active);
		Assert.True(m.Dialog("MapDialog").active);
		Assert.Equal(MiniGameDialogBtnType.Finished, m.Btn("0").miniGameDialogBtnType);
		// The seeded mark of 9000 is written to compFinishTimeData.xml in the documents directory.
		Assert.Contains("9000", File.ReadAllText(GameData.DocumentDirectory() + "compFinishTimeData.xml"));
	}

	[Fact]
	public void TheWaitRunsOutOnItsOwnAndTheMapComesBack()
	{
		Map m = OpenMap(s => Pending(60, 9000));
		Press(m.Btn("0"));
		// The finish time is moved into the past after the wait dialog has opened, so the dialog
		// must notice the expiry by itself, within a limit of 150.
		GameData.CompFinishTimeData["USA_0"].finishTime = DateTime.Now.AddSeconds(-1);   // the minute has gone by
		Assert.True(Engine.RunUntil(() => !m.Dialog("ShowInstantFinishDialog").active, 150));
		Assert.True(m.Dialog("MapDialog").active);
	}

	[Fact]
	public void BackFromTheMiniGameTheMainSceneOpensItsResult()
	{
		Map m = OpenMap(s =>
		{
			// A due result, together with PreviousScene "MiniGame" and the current region and
			// index, imitates a return from the mini game before the page opens.
			Pending(-1, 9000);
			GameController.PreviousScene = "MiniGame";
			MiniGameController.CurrentCompRegion = "USA";
			MiniGameController.CurrentCompIndex = "0";
		});
		// No button is pressed: the result dialog opens on its own and records rank 1 for USA_0.
		Assert.True(m.Dialog("ShowResultDialog").active);
		Assert.Equal(1, GameData.WonCompDatas["USA_0"]);
	}

	[Fact]
	public void FinishedShowPaysByRankAndKeepsTheBestRankAndStatistics()
	{
		Map m = OpenMap(s => Pending(-1, 9000));
		// Coins are read after the map opens but before the result pays out.
		int coins = CurrencyController.PlayerOwnedCurrency[CurrencyType.BasicCoin];
		Assert.Equal(MiniGameDialogBtnType.Finished, m.Btn("0").miniGameDialogBtnType);
		Press(m.Btn("0"));

		Assert.True(m.Dialog("ShowResultDialog").active);
		Assert.Equal("Score: 9000", m.result.scoreText.text);
		// A mark of 9000 wins with all three stars and pays 50 coins.
		Assert.Equal("Win", m.result.resultDialogBtnText.text);
		Assert.True(m.result.starObj.All(o => o.active));
		Assert.Equal(coins + 50, CurrencyController.PlayerOwnedCurrency[CurrencyType.BasicCoin]);
		Assert.Equal(1, GameData.WonCompDatas["USA_0"]);
		Assert.Equal(1, GameData.MiniGameStatisticsDatas["USA_0"].numOfGetChampion);
		// Showing the result records rank 1 and one championship, and removes the pending entry.
		Assert.False(GameData.CompFinishTimeData.ContainsKey("USA_0"));
		string quest = null;
		// OnFinishMiniGame is static; closing the result raises it with the show key "USA_0".
		ShowResultDialogViewController.OnFinishMiniGame += n => quest = n;
		m.result.clickedRankBtn(ShowResultBtnType.CloseResult);
		Assert.Equal("USA_0", quest);

		// A second-star mark pays half (rounded up) and leaves the best rank; a mark that beats
		// no rival (equal to the last one) loses: no stars, no pay, counted as a finish.
		Pending(-1, 6000);
		// showResultPage is called directly on the dialog that is already open, with the new
		// pending mark.
		m.result.showResultPage("USA", "0");
		// Half of 50 is 25, so the total reaches coins + 75. The best rank of 1 stays, and one
		// second place is counted.
		Assert.Equal(coins + 50 + 25, CurrencyController.PlayerOwnedCurrency[CurrencyType.BasicCoin]);
		Assert.Equal(2, m.result.starObj.Count(o => o.active));
		Assert.Equal(1, GameData.WonCompDatas["USA_0"]);
		Assert.Equal(1, GameData.MiniGameStatisticsDatas["USA_0"].numOfGetSecond);

		Pending(-1, 2000);
		// A mark of 2000 loses: no stars, and the coin total stays at coins + 75. The game counts
		// only as a finish.
		m.result.showResultPage("USA", "0");
		Assert.Equal("Lose", m.result.resultDialogBtnText.text);
		Assert.Equal(0, m.result.starObj.Count(o => o.active));
		Assert.Equal(coins + 75, CurrencyController.PlayerOwnedCurrency[CurrencyType.BasicCoin]);
		Assert.Equal(1, GameData.MiniGameStatisticsDatas["USA_0"].numOfFinishGame);
	}

	[Fact]
	public void StatisticsSavedInOneSessionLoadInTheNext()
	{
		// Both boots use the same save directory, so the second boot stands for a new session that
		// loads what the first one saved.
		string saves = Host.Fresh();
		Host.Boot(saves);
		GameData.MiniGameStatisticsDatas.Add("USA_0", new MiniGameStatistics { numOfGetChampion = 2 });
		// The statistics reach disk only through SaveMiniGameData, and the second boot reads them
		// back.
		GameController.SaveMiniGameData();
		Host.Boot(saves);
		Assert.Equal(2, GameData.MiniGameStatisticsDatas["USA_0"].numOfGetChampion);
	}

	// ---- the runway mini game: its scene as the scene file would hold it ----

	class Runway
	{
		public MiniGameController game;
		public MiniGameBtn blue, red;
		public GameObject bar;
		public MiniGameOptionsBtn[] options;
		public MiniGameResultBtn leave;
		public GameEffViewController eff;
	}

	// The trigger physics of the beat bar (Unity's physics is not there): each frame a hit zone of
	// a beat on the bar that overlaps a detector enters it, one that no longer does leaves it.
	class BarPhysics : MonoBehaviour
	{
		public Runway r;
		/// <summary>
		/// Holds each detector and box pair that overlaps now, so enter and exit are each sent once
		/// per change, not every frame.
		/// </summary>
		readonly HashSet<(MiniGameDetector, BoxCollider)> inside = new HashSet<(MiniGameDetector, BoxCollider)>();
		/// <summary>
		/// LateUpdate runs after every Update of the frame, so beats are checked at the positions
		/// the game gave them in this frame.
		/// </summary>
		void LateUpdate()
		{
			// Beats still in the pool never count as overlapping, so any pair left over from a
			// beat that went back to the pool gets its exit.
			foreach (MiniGameDetector d in r.bar.GetComponentsInChildren<MiniGameDetector>())
				foreach (ActionTapTargetBody b in r.game.btnPool.GetComponentsInChildren<ActionTapTargetBody>().Concat(r.bar.GetComponentsInChildren<ActionTapTargetBody>()))
					foreach (BoxCollider c in new[] { b.missBox, b.goodBox, b.prefectBox })
					{
						// A zone overlaps when its beat is parented to the bar and the beat's x
						// lies within half the box width of the detector. For example, a box 1
						// wide overlaps a detector at 0 for x between -0.5 and 0.5.
						bool now = b.transform.parent == r.bar.transform && Mathf.Abs(b.transform.localPosition.x - d.transform.localPosition.x) < c.size.x / 2f;
						// The enter message requires a receiver on the detector; the exit message
						// does not.
						if (now && inside.Add((d, c))) d.SendMessage("OnTriggerEnter", c);
						else if (!now && inside.Remove((d, c))) d.SendMessage("OnTriggerExit", c, SendMessageOptions.DontRequireReceiver);
					}
		}
	}

	static T Part<T>(GameObject parent, string name, params Type[] more) where T : Component
	{
		// T is added after the extra component types, and the T component is returned.
		return Host.Child(parent, name, more.Concat(new[] { typeof(T) }).ToArray()).GetComponent<T>();
	}

	static ParticleInfo Particles(GameObject go)
	{
		// Gives the effect one child particle system with a Renderer, which the tests can then
		// check for playing.
		var pi = go.AddComponent<ParticleInfo>();
		pi.ownedParticleSystem = new[] { Part<ParticleSystem>(go, "ps", typeof(Renderer)) };
		return pi;
	}

	static Runway BuildRunway()
	{
		var r = new Runway();
		var root = new GameObject("MiniGameScene");
		// The root stays inactive until the whole scene is wired. Unity does not wake components
		// on an inactive hierarchy, so nothing starts with fields unset.
		root.active = false;
		// A stage prefab is provided at every show's background path.
		foreach (MiniGameData d in GameData.MiniGameDatas.Values) Host.Prefab(d.bgPath, "stage");
		StageState stage = GameData.GetStageState(Show0.xmlName);

		GameObject pet = Host.Child(root, "Pet", typeof(BundledAnimationsObject), typeof(AnimationDataSource), typeof(AnimationController), typeof(PetSizeAndTextureController));
		var anim = pet.GetComponent<AnimationController>();
		anim.preivousAnimation = "";
		anim.animationAudioSource = pet.AddComponent<AudioSource>();
		anim.animationDataSource = pet.GetComponent<AnimationDataSource>();
		anim.animationDataSource.animationController = anim;
		anim.animationDataSource.bundledAnimationObject = pet.GetComponent<BundledAnimationsObject>();
		pet.GetComponent<BundledAnimationsObject>().animationObj = new List<GameObject>();
		pet.GetComponent<PetSizeAndTextureController>().ownedPet = MainScene.PetPrefabs;

		var cam = Part<MiniGameCamController>(root, "Cam", typeof(Animation));
		cam.camAnimation = cam.GetComponent<Animation>();
		// Each camera selection USA_0's stage uses gets a looping clip one second long, so the
		// camera can play it by name.
		foreach (string c in new[] { stage.toStartCamSelection, stage.stageAction[0].camSelection, stage.startAnimation[0].showCamSelection })
			cam.camAnimation.AddClip(new AnimationClip { length = 1f, wrapMode = WrapMode.Loop }, c);

		r.game = Part<MiniGameController>(root, "MiniGame");
		var move = Part<MiniGameCatMoveController>(root, "CatMove");
		move.minigameController = r.game;
		move.miniGameCamController = cam;
		move.catObj = pet;
		// The cat moves between two transforms, start and end.
		move.targetPosition = new[] { Host.Child(root, "start").transform, Host.Child(root, "end").transform };

		r.bar = Host.Child(root, "Bar");
		var tap = Part<MiniGameDetector>(r.bar, "TapZone");
		var miss = Part<MiniGameDetector>(r.bar, "MissZone");
		miss.detectorType = DetectorType.MissDetector;
		// The tap detector stays at x 0 and the miss detector sits at 8.5, so beats that pass the
		// tap zone later reach the miss zone.
		miss.transform.localPosition = new Vector3(8.5f, 0, 0);
		GameObject pool = Host.Child(root, "Pool");
		r.game.genGameBtn = new List<ActionTapTargetBody>();
		// Six pooled beats, each with miss, good and perfect zones as children. Each zone points
		// back to its beat as orgGameObject.
		for (int i = 0; i < 6; i++)
		{
			var b = Part<ActionTapTargetBody>(pool, "beat" + i, typeof(Renderer));
			b.btnRen = b.renderer;
			BoxCollider Zone(TapTargetType t) { var z = Part<TapBtnType>(b.gameObject, t.ToString(), typeof(BoxCollider)); z.orgGameObject = b.gameObject; z.tapTargetType = t; return z.GetComponent<BoxCollider>(); }
			b.missBox = Zone(TapTargetType.Miss); b.goodBox = Zone(TapTargetType.Good); b.prefectBox = Zone(TapTargetType.Perfect);
			r.game.genGameBtn.Add(b);
		}
		r.game.bigBtnSize = new List<float> { 6f, 3f, 1f };
		r.game.midBtnSize = new List<float> { 5f, 2.5f, 0.8f };
		r.game.smallBtnSize = new List<float> { 4f, 2f, 0.6f };
		// Fill is relied on to supply the fields this method uses but never sets, such as
		// pauseBtn, pauseDialog and resultDialog. The fields assigned after it are set by hand.
		MainScene.Fill(r.game);
		r.game.btnPool = pool.transform;
		r.game.displayBar = r.bar;
		r.game.miniGameDetector = tap;
		r.game.miniGameCamController = cam;
		r.game.miniGameCatMoveController = move;
		r.game.petSizeAndTextureController = pet.GetComponent<PetSizeAndTextureController>();
		r.game.tweenElement = new[] { new TweenElement { mainObject = r.bar, transitionTime = 0.2f }, new TweenElement { mainObject = Host.Child(root, "Buttons"), transitionTime = 0.2f } };
		// The colour buttons sit under the second tween element, in the order blue then red, so
		// gameBtn[0] is blue.
		r.game.gameBtn = Array.ConvertAll(new[] { "blue", "red" }, c =>
		{
			var b = Part<MiniGameBtn>(r.game.tweenElement[1].mainObject, c, typeof(Renderer));
			b.colorType = c;
			b.minigameController = r.game;
			return new GameBtnInfo { btnName = c, btnObj = b.gameObject };
		});
		r.blue = r.game.gameBtn[0].btnObj.GetComponent<MiniGameBtn>();
		r.red = r.game.gameBtn[1].btnObj.GetComponent<MiniGameBtn>();
		// One options button per enum value, in declaration order: Pause sits under pauseBtn and
		// the others under pauseDialog. The pause test uses indexes 0, 1 and 2 as pause, resume
		// and quit.
		r.options = Array.ConvertAll((MiniGameOptionsBtnType[])Enum.GetValues(typeof(MiniGameOptionsBtnType)), t =>
		{
			var b = Part<MiniGameOptionsBtn>(t == MiniGameOptionsBtnType.Pause ? r.game.pauseBtn : r.game.pauseDialog, t.ToString(), typeof(Renderer));
			b.miniGameOptionsBtnType = t;
			b.minigameController = r.game;
			return b;
		});
		r.leave = Part<MiniGameResultBtn>(r.game.resultDialog, "ok", typeof(Renderer));
		r.leave.minigameController = r.game;
		// Both dialogs start hidden, so tests can wait for the result dialog to become active.
		r.game.pauseDialog.active = false;
		r.game.resultDialog.active = false;

		r.eff = MainScene.Fill(Part<GameEffViewController>(root, "Eff"));
		// The digit prefab with a TextMesh is the object getCombo lays out for each digit of a
		// combo.
		r.eff.textObj = Host.Prefab(null, "digit", typeof(TextMesh));
		foreach (GameObject fx in new[] { r.eff.genRankParticle, r.eff.genPerfectHitParticle, r.eff.genGoodHitParticle, r.eff.genSuccessParticle, r.eff.genFailParticle, r.eff.genSuccessPerfectParticle })
			Particles(fx);
		r.eff.blueBtnParticleInfo = Particles(Host.Child(root, "blueFx"));
		r.eff.redBtnParticleInfo = Particles(Host.Child(root, "redFx"));
		r.eff.screenEff.AddComponent<Renderer>();
		Host.Child(root, "Physics", typeof(BarPhysics)).GetComponent<BarPhysics>().r = r;
		root.active = true;
		return r;
	}

	// Enters the mini game as the map's GO does; its scene is built at the load.
	static Runway EnterRunway(int firstGame)
	{
		// The main scene is built with no extra setup, so the mini game is entered from a plain
		// main scene.
		Scene(null);
		// firstGame 1 is the usual case; 0 makes leaving go to the title without saving, as the
		// all-perfect test checks.
		PlayerPrefs.SetInt("firstGame", firstGame);
		AudioController.sfxName["success"] = new AudioClip { name = "success" };   // a sound the stage plays by name
		Runway r = null;
		// The handler builds the runway scene when "MiniGame" loads and stays subscribed after
		// that.
		Engine.LevelLoading += level => { if (level == "MiniGame") r = BuildRunway(); };
		MainSceneController.ToMiniGameScene("USA", "0");
		Assert.True(Engine.RunUntil(() => r != null, 300));
		return r;
	}

	// Runs until a beat of that colour is on the bar where `at` says.
	static void Beat(Runway r, string color, Func<float, bool> at)
	{
		// Waits, within a limit of 900, until a beat of that colour on the bar has an x that at
		// accepts.
		Assert.True(Engine.RunUntil(() => r.bar.GetComponentsInChildren<ActionTapTargetBody>().Any(b => b.colorType == color && at(b.transform.localPosition.x)), 900));
	}

	[Fact]
	public void RunwayScoresPerfectGoodAndMissedBeatsThenLeavingSavesTheMark()
	{
		Runway r = EnterRunway(1);
		var combos = new List<int>();
		// Records every combo value the game reports.
		MiniGameController.OnGetCombo += c => combos.Add(c);

		// A blue beat within 0.3 of the tap detector at x 0 is hit as perfect, and the blue
		// button's particles play.
		Beat(r, "blue", x => Mathf.Abs(x) < 0.3f);
		Press(r.blue, 0);                                          // perfect
		Assert.True(r.eff.blueBtnParticleInfo.ownedParticleSystem[0].isPlaying);
		// A red beat still between -1.4 and -0.6, short of the centre, is hit as good, making
		// combo 2.
		Beat(r, "red", x => x > -1.4f && x < -0.6f);
		Press(r.red, 0);                                           // good: combo 2
		Beat(r, "blue", x => x > 4f);                         // let by: missed at the bar end
		Beat(r, "red", x => Mathf.Abs(x) < 0.3f);
		// The wrong colour is pressed on a centred red beat, which counts as a miss and adds no
		// combo.
		Press(r.blue, 0);                                          // wrong colour: missed
		Assert.Equal(new[] { 1, 2 }, combos);
		// getCombo is called directly. Its digit objects, sorted by x, must read "12".
		r.eff.getCombo(12);
		Assert.Equal("12", string.Concat(r.eff.textMeshObj.OrderBy(t => t.transform.localPosition.x).Select(t => t.GetComponent<TextMesh>().text)));

		Assert.True(Engine.RunUntil(() => r.game.resultDialog.active, 900));
		Assert.Equal(MiniGameState.Result, r.game.currentMiniGameState);
		// One perfect, one good, two misses and a best combo of 2.
		Assert.Equal(("1", "1", "2", "2"), (r.game.perfectDisplay.text, r.game.goodDisplay.text, r.game.missDisplay.text, r.game.maxComboDisplay.text));

		// Pet food and happiness are fixed just before leaving, and the expected mark below was
		// worked out with them at these values.
		GameData.CurrentPetData.food = 50;
		GameData.CurrentPetData.happiness = 0;
		Press(r.leave);
		MiniGameCompleteGameData done = GameData.CompFinishTimeData["USA_0"];
		// 1000 + 600 + 2 * 300 = 2200, and 2200 * 1.5 = 3300, which Ceil leaves unchanged.
		Assert.Equal((int)Mathf.Ceil((1000 + 600 + 2 * 300) * 1.5f), done.totalMark);
		Assert.Contains("<totalMark>" + done.totalMark + "</totalMark>", File.ReadAllText(GameData.DocumentDirectory() + "compFinishTimeData.xml"));
		// Leaving goes through bufferScene, with MainScene set as the next scene.
		Assert.Equal("MainScene", BufferController.nextScene);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "bufferScene", 300));
	}

	[Fact]
	public void RunwayAllPerfectStrikesThePerfectPoseAndTheFirstGameGoesToTheTitleUnsaved()
	{
		Runway r = EnterRunway(0);
		string pose = null;
		// Records the name of the animation that ends.
		AnimationController.Animation_End += n => pose = n;
		foreach (string c in new[] { "blue", "red", "blue", "red" })
		{
			Beat(r, c, x => Mathf.Abs(x) < 0.3f);
			Press(c == "blue" ? r.blue : r.red, 0);
		}
		Assert.True(Engine.RunUntil(() => r.game.resultDialog.active, 900));
		// Four perfect hits end in the stage's first perfect animation.
		Assert.Equal(GameData.GetStageState("Stage_USA_0").perfectAnimation[0].showAnimationName, pose);
		Press(r.leave);
		// With firstGame 0, leaving saves no result and goes on to the title.
		Assert.Empty(GameData.CompFinishTimeData);
		Assert.Equal("TitleScreen", BufferController.nextScene);
	}

	[Fact]
	public void RunwayPausesResumesAndQuitsGivingBackThePlayersSoundSwitch()
	{
		Runway r = EnterRunway(1);   // the main scene's sound is off; the show switches it on
		Assert.True(AudioController.GetAudioController().isSoundOn);
		// One second runs before the pause so the game is under way.
		Engine.RunSeconds(1f);
		Press(r.options[0]);
		Assert.True(r.game.pauseDialog.active);
		Assert.Equal(0f, Time.timeScale);
		// The resume option hides the dialog and restores the clock.
		Press(r.options[1]);
		Assert.False(r.game.pauseDialog.active);
		Assert.Equal(1f, Time.timeScale);
		Press(r.options[0]);
		// A BufferController is added when bufferScene loads, so the buffer can move on to
		// MainScene.
		Engine.LevelLoading += level => { if (level == "bufferScene") Host.Add<BufferController>("Buffer"); };
		Press(r.options[2]);
		// Quitting marks the previous scene as QuitMini and saves no result.
		Assert.Equal(("QuitMini", "MainScene"), (GameController.PreviousScene, BufferController.nextScene));
		Assert.Empty(GameData.CompFinishTimeData);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainScene", 600));
		// Back in the main scene, the player's sound switch is off again and saved as "0".
		Assert.False(AudioController.GetAudioController().isSoundOn);
		Assert.Equal("0", PlayerPrefs.GetString("IsSoundOn"));
	}
}
