// Quests: the main scene's quest objects (QuestSystem, QuestWrapper, QuestViewController with its two
// dialogs, the pop-ups the tutorial chains through, the HUD's quest button) built as the scene holds
// them, then driven by the game events, button presses and scene loads that reach them.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the tutorial quest chain from start to end. Each test calls Start, which boots the game
/// and builds the main scene's quest objects asleep, then wakes them in one step. The Reach table
/// raises the game events a mission's target waits for, and Press and Finish tap the dialog and
/// pop-up buttons. Results are read from QuestSystem's static state and from the versioned XML save
/// through Saved, so the tests check both live and written progress. The five quests run from
/// Quest_0 to Quest_4, and a target only counts while its own quest is active, so Finish has to
/// follow that order.
/// </summary>
public class QuestTests
{
	/// <summary>
	/// The path is rebuilt on each read, so it follows the document directory of the latest boot
	/// and not one fixed when the class loads.
	/// </summary>
	static string SaveFile { get { return GameData.DocumentDirectory() + "QuestSaveData_versioned.xml"; } }

	// The main scene's quest part, built asleep, filled in as the scene file holds it, woken together.
	// The quest system starts on wake, in mission order, with one group for the tutorial quests.
	public static QuestViewController BuildQuestScene(string infoPath = null)
	{
		// The root stays inactive until every field below is set, so no component wakes while one
		// of its fields is still empty.
		var root = new GameObject("Quests");
		root.active = false;
		var system = root.AddComponent<QuestSystem>();
		system.initOnWake = true;
		// With null the component keeps its own default path; the editor-tool test passes a
		// Resources-relative path with no extension.
		if (infoPath != null) system.defaultResDataPath = infoPath;
		system.showQuestsInOrder = true;
		// Only the "Tutorial" group is active: advancing "Feed_To_Sixty" under the "Daily" group
		// leaves Quest_0 untouched in OtherTargetsAndFeedingBelowSixtyDoNotAdvance.
		system.activeQuestGroups = new[] { new QuestGroup { ID = "Tutorial", questTypes = new List<string> { "Tutorial" } } };
		root.AddComponent<QuestWrapper>();

		var view = root.AddComponent<QuestViewController>();
		view.questDialog = Host.Child(root, "QuestDialog");
		view.questFinishDialog = Host.Child(root, "QuestFinishDialog");
		// Each reward texture is a separate object because tests compare the finish dialog's gift
		// icon against coinTex or shopExpTex by reference.
		view.beautyExpTex = new Texture2D(8, 8); view.shopExpTex = new Texture2D(8, 8);
		view.coinTex = new Texture2D(8, 8); view.pcoinTex = new Texture2D(8, 8);
		view.questGiftIconRen = Host.Child(view.questDialog, "Gift", typeof(Renderer)).GetComponent<Renderer>();
		view.questFinishGiftIconRen = Host.Child(view.questFinishDialog, "Gift", typeof(Renderer)).GetComponent<Renderer>();
		view.displayQuestIcon = new[] { Host.Child(view.questDialog, "Icon", typeof(Renderer)) };
		view.displayQuestFinishIcon = new[] { Host.Child(view.questFinishDialog, "Icon", typeof(Renderer)) };
		// This fills questTitleText, questFinishTitleText, questGiftAmountText and every other
		// public TextMesh field.
		Texts(view, root);
		// Each dialog holds exactly one QuestBtn, the close button; Finish and the tests find it
		// with GetComponentInChildren.
		Button(view.questDialog, view, QuestBtnType.CloseQuestDialog);
		Button(view.questFinishDialog, view, QuestBtnType.CloseQuestCompletedDialog);
		// Tests tell which dialog is showing by its active flag, so both start hidden.
		view.questDialog.active = view.questFinishDialog.active = false;

		// The tutorial pop-ups a finished mission hands on to, each an Emma page with a close button.
		var popUps = root.AddComponent<PopUpSystem>();
		// Each pop-up's message is its own type name, so emmaText shows names such as "SecQuest"
		// that tests can assert. All are Emma dialogs and share the single emmaPage.
		popUps.popUpType = System.Array.ConvertAll(new[] { "SecQuest", "ThirdQuest1", "ThirdQuest2", "FourthQuest", "FifthQuest1", "FifthQuest2", "FifthQuest3", "SixthQuest1", "SixthQuest2", "SixthQuest3" },
			n => new PopUpType { popUpTypeName = n, popUpPath = new string[0], popUpMsg = n, popUpSFX = "", popUpDialogType = PopUpDialogType.Emma });
		popUps.emmaPage = Host.Child(root, "EmmaPage");
		popUps.emmaText = Host.Child(popUps.emmaPage, "Text", typeof(TextMesh)).GetComponent<TextMesh>();
		// Chained pop-ups such as ThirdQuest1 and ThirdQuest2 each need a press on this close
		// button before the next one shows.
		Host.Child(popUps.emmaPage, "Close", typeof(PopUpBtn)).GetComponent<PopUpBtn>().popUpBtnType = PopUpBtnType.Close;
		popUps.emmaPage.active = false;
		root.AddComponent<PopUpViewController>();

		root.active = true;
		// A single step is enough to load the definitions and the save: FirstLoad counts five
		// quest infos right after Start.
		Engine.Step();
		return view;
	}

	// The HUD's part: GameViewController with its texts, bars and the quest button.
	static GameObject BuildHud()
	{
		// BuildHud returns only the quest button, which the last-mission test checks is hidden
		// once no quest is left.
		var hud = new GameObject("GameView");
		hud.active = false;
		var game = hud.AddComponent<GameViewController>();
		Texts(game, hud);
		game.happyBarController = Host.Child(hud, "HappyBar", typeof(BarViewController)).GetComponent<BarViewController>();
		game.hungryBarController = Host.Child(hud, "HungryBar", typeof(BarViewController)).GetComponent<BarViewController>();
		game.happyBarController.barObj = Host.Child(hud, "HappyFill");
		game.hungryBarController.barObj = Host.Child(hud, "HungryFill");
		game.questBtn = Host.Child(hud, "QuestBtn");
		hud.active = true;
		Engine.Step();
		return game.questBtn;
	}

	/// <summary>
	/// GetFields with no binding flags returns public fields only. Each public TextMesh field gets
	/// a child with the field's name, and private ones stay null.
	/// </summary>
	static void Texts(MonoBehaviour owner, GameObject root)
	{
		foreach (var f in owner.GetType().GetFields())
			if (f.FieldType == typeof(TextMesh))
				f.SetValue(owner, Host.Child(root, f.Name, typeof(TextMesh)).GetComponent<TextMesh>());
	}

	static void Button(GameObject dialog, QuestViewController view, QuestBtnType type)
	{
		// The child is named after the enum value, for example "CloseQuestDialog".
		var btn = Host.Child(dialog, type.ToString(), typeof(QuestBtn)).GetComponent<QuestBtn>();
		btn.questBtnType = type;
		btn.questViewController = view;
	}

	/// <summary>
	/// The half second of game time lets anything the tap starts on a timer finish before the
	/// caller checks state.
	/// </summary>
	static void Press(Component button)
	{
		Host.Tap(button);
		Engine.RunSeconds(0.5f);
	}

	// The game booted to its title, sound off, the first tutorial pop-up seen; then the main scene's quest part.
	static QuestViewController Start(string saves = null, string infoPath = null)
	{
		// Null boots with fresh storage. A folder path boots over the saves already there, which
		// SecondStartReadsProgressFromTheSave uses.
		Host.Boot(saves);
		AudioController.GetAudioController().isSoundOn = false;
		PlayerPrefs.SetInt("newPlayer", 1);
		return BuildQuestScene(infoPath);
	}

	// What the game raises when each mission's target is reached: food or happiness at 60, the end
	// of a job's animation (PetBehaviourController.OnFinishTask, an event only the pet can raise,
	// so its call is made here), a show result closed, a hat bought.
	static readonly Dictionary<string, System.Action> Reach = new Dictionary<string, System.Action> {
		{ "Feed_To_Sixty", () => GameController.SetHungry(60 - GameData.CurrentPetData.food) },
		{ "Happy_To_Sixty", () => GameController.SetHappy(60 - GameData.CurrentPetData.happiness) },
		{ "Job_1", () => QuestSystem.AdvanceActiveQuestsProgressWithTargetID("Tutorial", "Job_1", 1) },
		{ "USA_0", () => ShowResultDialogViewController.OnFinishMiniGame(GameData.GetRankFullName("USA", "0")) },
		{ "Hats_1", () => ShopController.OnFinishShopTask("Hats_1") },
	};

	// The mission's target is reached; the player closes the finish dialog and each tutorial
	// pop-up that follows, and the quest dialog they end on.
	static void Finish(QuestViewController view, string target)
	{
		// The caller must pass the target of the active quest. Raising it pays the reward and
		// opens the finish dialog that the next line closes.
		Reach[target]();
		Press(view.questFinishDialog.GetComponentInChildren<QuestBtn>());
		PopUpSystem popUps = view.GetComponent<PopUpSystem>();
		while (popUps.emmaPage.active) Press(popUps.emmaPage.GetComponentInChildren<PopUpBtn>());
		// Not every chain of pop-ups ends on the quest dialog, so it is closed only when it is
		// showing.
		if (view.questDialog.active) Press(view.questDialog.GetComponentInChildren<QuestBtn>());
	}

	static SerializableDictionary<string, Quest> Saved()
	{
		// This reads from disk, so assertions check what was written and not only what is in
		// memory.
		return XMLSerializer.DeserializeObject<SerializableDictionary<string, Quest>>(SaveFile, true);
	}

	/// <summary>
	/// Active quest IDs are joined with commas; the result is "" when none is active.
	/// </summary>
	static string Active() { return string.Join(",", QuestSystem.GetActiveQuests().Keys); }

	[Fact]
	public void FirstLoadBuildsQuestsFromDefinitionsAndSaves()
	{
		Start();
		Assert.Equal(5, QuestSystem.QuestInfos.Count);
		Assert.Equal("Quest_0", Active());
		var saved = Saved();
		// The save holds every quest, inactive ones included, in definition order.
		Assert.Equal(new[] { "Quest_0", "Quest_1", "Quest_2", "Quest_3", "Quest_4" }, new List<string>(saved.Keys).ToArray());
		Assert.True(saved["Quest_0"].isActive);
		Assert.False(saved["Quest_1"].isActive);
	}

	[Fact]
	public void FeedingToSixtyCompletesMissionPaysAndHandsOnToTheNext()
	{
		QuestViewController view = Start();
		int coins = GameData.CurrentPlayerData.coins;
		// SetHungry takes a change and not a level: 60 minus the current food lands food on
		// exactly 60.
		GameController.SetHungry(60 - GameData.CurrentPetData.food);

		Assert.True(view.questFinishDialog.active);
		Assert.Equal("Mission 1", view.questFinishTitleText.text);
		Assert.Same(view.coinTex, view.questFinishGiftIconRen.material.mainTexture);
		// The 50-coin reward is read from playerData.xml, so it is written as soon as it is paid.
		Assert.Equal(coins + 50, XMLSerializer.DeserializeObject<PlayerData>(GameData.DocumentDirectory() + "playerData.xml", true).coins);
		Assert.Equal("Quest_1", Active());
		Assert.Equal(1, Saved()["Quest_0"].numCompletedTimes);
		Assert.True(Saved()["Quest_1"].isActive);

		// Closing the finish dialog starts the next tutorial pop-up; closing that opens mission 2.
		Press(view.questFinishDialog.GetComponentInChildren<QuestBtn>());
		Assert.False(view.questFinishDialog.active);
		PopUpSystem popUps = view.GetComponent<PopUpSystem>();
		Assert.True(popUps.emmaPage.active);
		Assert.Equal("SecQuest", popUps.emmaText.text);
		Press(popUps.emmaPage.GetComponentInChildren<PopUpBtn>());
		Assert.True(view.questDialog.active);
		Assert.Equal("Mission 2", view.questTitleText.text);
		Assert.Equal("50", view.questGiftAmountText.text);
		Assert.False(view.displayQuestIcon[0].active);
	}

	[Fact]
	public void EachRewardTypeIsPaidAndSaved()
	{
		QuestViewController view = Start();
		var pet = GameData.CurrentPetData; var player = GameData.CurrentPlayerData;
		// Starting values are kept so each reward can be checked as a difference: +10 beauty after
		// Job_1, +20 shop exp after USA_0, +5 Paws after Hats_1.
		int beauty = pet.beautyExp, shop = player.playerExp, paws = player.premiumCoins;
		Finish(view, "Feed_To_Sixty");
		Finish(view, "Happy_To_Sixty");
		Assert.Equal("Quest_2", Active());
		Finish(view, "Job_1");
		Assert.Equal(beauty + 10, XMLSerializer.DeserializeObject<PetData>(GameData.DocumentDirectory() + "petData.xml", true).beautyExp);
		Finish(view, "USA_0");
		Assert.Equal(shop + 20, XMLSerializer.DeserializeObject<PlayerData>(GameData.DocumentDirectory() + "playerData.xml", true).playerExp);
		Assert.Equal("Quest_4", Active());
		// The finish dialog still shows mission 4's reward icon, shop experience, after it is paid
		// and Quest_4 becomes active.
		Assert.Same(view.shopExpTex, view.questFinishGiftIconRen.material.mainTexture);
		Finish(view, "Hats_1");
		Assert.Equal(paws + 5, XMLSerializer.DeserializeObject<PlayerData>(GameData.DocumentDirectory() + "playerData.xml", true).premiumCoins);
		// After the fifth mission nothing is active, and the save has no active quest either.
		Assert.Equal("", Active());
		Assert.DoesNotContain(Saved().Values, q => q.isActive);
	}

	[Fact]
	public void OtherTargetsAndFeedingBelowSixtyDoNotAdvance()
	{
		Start();
		// 59 minus food leaves food one point short of the target.
		GameController.SetHungry(59 - GameData.CurrentPetData.food);
		// The happiness and hat targets belong to later missions, so they leave Quest_0 at 0
		// completed steps.
		Reach["Happy_To_Sixty"]();
		Reach["Hats_1"]();
		QuestSystem.AdvanceActiveQuestsProgressWithTargetID("Daily", "Feed_To_Sixty", 1);
		Assert.Equal("Quest_0", Active());
		Assert.Equal(0, Saved()["Quest_0"].numCompletedSteps);
	}

	[Fact]
	public void SecondStartReadsProgressFromTheSave()
	{
		Start();
		// The first boot's save folder is kept so the second Start can boot over it.
		string saves = Application.persistentDataPath;
		Reach["Feed_To_Sixty"]();

		Start(saves);
		// Quest state comes from the save: Quest_1 is active with no progress, and Quest_0 is
		// completed.
		Assert.Equal("Quest_1", Active());
		Assert.Equal(0f, QuestSystem.GetQuestProgress("Quest_1"));
		Assert.True(QuestSystem.IsQuestCompleted("Quest_0"));
	}

	[Fact]
	public void UnreadableSaveGivesDefaultsAndIsLeftAlone()
	{
		string saves = Host.Fresh();
		// Broken XML is put in place of the quest save before the game boots.
		File.WriteAllText(Path.Combine(saves, "QuestSaveData_versioned.xml"), "<broken");
		Start(saves);
		Assert.Equal("Quest_0", Active());
		// A failed read falls back to the definition defaults and logs a "Data Recovery" event for
		// "Quest Data". Loading leaves the broken file as it is.
		Assert.Contains(FlurryController.Events, e => e.Name == "Data Recovery" && e.ParamValue == "Quest Data");
		Assert.Equal("<broken", File.ReadAllText(SaveFile));

		// The next progress writes a good save again.
		Reach["Feed_To_Sixty"]();
		Assert.True(Saved()["Quest_1"].isActive);
	}

	[Fact]
	public void ReenteringTheMainSceneKeepsOneSetOfQuests()
	{
		Start();
		// The seed makes the three reloads behave the same way on every run.
		Random.InitState(1);
		for (int i = 0; i < 3; i++)
		{
			// Rebuild is subscribed only around each load, so each LoadLevel builds exactly one
			// more quest scene. Two steps let the load and the new objects' wake run.
			Engine.LevelLoading += Rebuild;
			Application.LoadLevel("MainScene");
			Engine.Step(); Engine.Step();
			Engine.LevelLoading -= Rebuild;
		}
		// One feed moves the chain on by just one quest, and one more target reaches Quest_2,
		// despite the extra copies built by the reloads.
		Reach["Feed_To_Sixty"]();
		Assert.True(Saved()["Quest_1"].isActive);
		Reach["Happy_To_Sixty"]();
		Assert.Equal("Quest_2", Active());
		Assert.True(Saved()["Quest_2"].isActive);
	}

	/// <summary>
	/// The level name is ignored; any scene load builds a quest scene.
	/// </summary>
	static void Rebuild(string level) { BuildQuestScene(); }

	[Fact]
	public void OwnedTargetCompletesOnDialogCloseAndLastQuestHidesTheButton()
	{
		QuestViewController view = Start();
		GameObject questBtn = BuildHud();
		Assert.True(questBtn.active);
		// The hat is marked owned before mission 5 starts, so no purchase event ever comes for it.
		GameData.OwnedDressItem.Add("Hats_1");
		foreach (string target in new[] { "Feed_To_Sixty", "Happy_To_Sixty", "Job_1" })
			Finish(view, target);

		// The hat of the last mission is already owned: closing the quest dialog that mission 4's
		// pop-ups end on counts it.
		Reach["USA_0"]();
		// This steps through Finish by hand so that the quest dialog mission 5 opens is still
		// showing for the asserts.
		Press(view.questFinishDialog.GetComponentInChildren<QuestBtn>());
		PopUpSystem popUps = view.GetComponent<PopUpSystem>();
		while (popUps.emmaPage.active) Press(popUps.emmaPage.GetComponentInChildren<PopUpBtn>());
		Assert.Equal("Mission 5", view.questTitleText.text);
		// Closing mission 5's quest dialog counts the owned hat: the finish dialog opens, nothing
		// is left active, and the HUD quest button hides.
		Press(view.questDialog.GetComponentInChildren<QuestBtn>());
		Assert.Equal("", Active());
		Assert.True(view.questFinishDialog.active);
		Assert.False(questBtn.active);
	}

	[Fact]
	public void ClosingTheQuestDialogPointsAnArrowAtTheMissionsButtonForAWhile()
	{
		QuestViewController view = Start();
		// The arrow prefab is registered for TutorArrowController to use, and its arrowObj points
		// at itself.
		GameObject arrow = Host.Prefab("prefab/GenBtn/TutorArrowIcon", "arrow", typeof(TutorArrowInfo));
		arrow.GetComponent<TutorArrowInfo>().arrowObj = arrow;
		var arrows = Host.Add<TutorArrowController>("TutorArrow");
		// The button fields are set by reflection to plain objects; an arrow placed under one
		// becomes its child, which childCount measures.
		foreach (string button in new[] { "feedBtnObj", "toysBtnObj", "jobBtnObj", "showBtnObj", "shopBtnObj" })
			typeof(TutorArrowController).GetField(button).SetValue(arrows, new GameObject(button));
		Engine.Step();

		// With the feeding quest active, closing the dialog puts one arrow under feedBtnObj, and
		// it is gone after arrowBouncingTime.
		QuestViewController.OpenQuestDialog();
		Press(view.questDialog.GetComponentInChildren<QuestBtn>());
		Assert.Equal(1, arrows.feedBtnObj.transform.childCount);
		Engine.RunSeconds(arrows.arrowBouncingTime);
		Assert.Equal(0, arrows.feedBtnObj.transform.childCount);
	}

	[Fact]
	public void EditorToolsWriteWhatTheQuestSystemReads()
	{
		Start();
		var infos = new List<QuestInfo>(QuestSystem.QuestInfos.Values);
		// The list is reversed so the sort step has something to reorder.
		infos.Reverse();
		string file = Path.Combine(Resources.folder, "XML", "GeneratedQuestInfoData.xml");
		var tool = Host.Add<GenDefaultQuestInfoFile>("InfoTool");
		tool.questInfos = infos.ToArray();
		tool.defaultResDataPath = file;
		try
		{
			// SendMessage calls by method name. sort runs before genDefault, so the file is
			// written in ID order, as the key assert below shows.
			tool.SendMessage("sort");
			tool.SendMessage("genDefault");
			// The quest system is restarted from the generated file. The finally block deletes the
			// file even if a step throws, and the asserts run against what was loaded.
			Start(null, "XML/GeneratedQuestInfoData");
		}
		finally { File.Delete(file); }
		Assert.Equal(new[] { "Quest_0", "Quest_1", "Quest_2", "Quest_3", "Quest_4" }, new List<string>(QuestSystem.QuestInfos.Keys).ToArray());
		Assert.Equal("Hats_1", QuestSystem.QuestInfos["Quest_4"].targetID);
		Assert.Equal("Quest_0", Active());

		// The quest tool keeps the later of two quests with one ID and writes what a save holds.
		var quests = Host.Add<GenDefaultQuestFile>("QuestTool");
		// Two entries share one ID. The later one, active with one step, is written, and a "Same
		// Quest ID" message is logged.
		quests.quests = new[] { new Quest("Quest_0", false), new Quest("Quest_0", true) { numCompletedSteps = 1 } };
		quests.defaultResDataPath = Path.Combine(Application.persistentDataPath, "DefaultQuestsData.xml");
		quests.SendMessage("genDefault");
		var written = XMLSerializer.DeserializeObject<SerializableDictionary<string, Quest>>(quests.defaultResDataPath, true);
		Assert.True(written["Quest_0"].isActive);
		Assert.Equal(1, written["Quest_0"].numCompletedSteps);
		Assert.Contains(Debug.messages, m => m.Contains("Same Quest ID: Quest_0"));
	}
}
