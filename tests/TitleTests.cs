/*
 * Drives the title screen by tapping buttons found by object name. The helpers build the title,
 * comic and story pop-up scenes from plain objects, and Tap sends a button the finger messages.
 * The tests cover the new-cat flow (cat, gender, name, save, main scene), the empty-name warning,
 * and cancelling back page by page. They also cover continuing with a saved cat, the first-start
 * comic and the return from it with story pop-ups, and the more-games and options buttons. Pages
 * are kept inactive when hidden, and GameObject.Find skips inactive objects, which is how Shown
 * tells a page is up.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests
{
	// The title scene's objects as the scene holds them: built asleep, filled in, then woken together.
	// Every button is found by its object's name.
	public static TitleScreenController BuildTitleScene()
	{
		var root = new GameObject("TitleScreenController");
		// Everything is assigned while the root is inactive, so the controller's start-up code
		// first runs with every field and child already in place.
		root.active = false;
		TitleScreenController title = root.AddComponent<TitleScreenController>();
		title.startBtnText = Host.Child(root, "StartText", typeof(TextMesh)).GetComponent<TextMesh>();
		title.enableBtnTex = new Texture2D(8, 8); title.disableBtnTex = new Texture2D(8, 8);
		title.genderMEnableTex = new Texture2D(8, 8); title.genderMDisableTex = new Texture2D(8, 8);
		title.genderFEnableTex = new Texture2D(8, 8); title.genderFDisableTex = new Texture2D(8, 8);
		// Each top-level button is named after its type plus "Btn" (GameBtn, MoreGameBtn,
		// OptionsBtn), the names the tests tap.
		foreach (TitleScreenBtnType t in new[] { TitleScreenBtnType.Game, TitleScreenBtnType.MoreGame, TitleScreenBtnType.Options })
			Button<TitleScreenBtn>(root, t + "Btn", title).titleScreenBtnType = t;

		title.selectCatPage = Page(root, "SelectCatPage", title, TitleScreenDialogBtnType.SelectCatOK, TitleScreenDialogBtnType.SelectCatCancel);
		// Cats Cat0 to Cat2 carry skins Skins_0 to Skins_2. The new-cat test taps Cat2 and expects
		// Skins_2 saved and owned.
		title.selectCatBtn = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			TitleSelectCatBtn cat = Button<TitleSelectCatBtn>(title.selectCatPage, "Cat" + i, title);
			cat.btnNum = i;
			cat.skinName = "Skins_" + i;
			title.selectCatBtn[i] = cat.gameObject;
		}
		title.selectSexPage = Page(root, "SelectSexPage", title, TitleScreenDialogBtnType.SelectSexOK, TitleScreenDialogBtnType.SelectSexCancel);
		title.genderMBtn = Button<TitleScreenGenderBtn>(title.selectSexPage, "GenderM", title).gameObject;
		title.genderMBtn.GetComponent<TitleScreenGenderBtn>().gender = "M";
		title.genderFBtn = Button<TitleScreenGenderBtn>(title.selectSexPage, "GenderF", title).gameObject;
		title.genderFBtn.GetComponent<TitleScreenGenderBtn>().gender = "F";
		title.genderMIcon = Host.Child(title.selectSexPage, "GenderMIcon", typeof(Renderer));
		title.genderFIcon = Host.Child(title.selectSexPage, "GenderFIcon", typeof(Renderer));
		title.inputNamePage = Page(root, "InputNamePage", title, TitleScreenDialogBtnType.NamingOK, TitleScreenDialogBtnType.NamingCancel);
		title.nameLabel = Host.Child(title.inputNamePage, "NameLabel", typeof(TextMesh)).GetComponent<TextMesh>();
		Button<TitleScreenNamingBtn>(title.inputNamePage, "NamingBtn", title);
		title.warningPage = Page(root, "WarningPage", title, TitleScreenDialogBtnType.WarningOk);
		title.optionsPage = Host.Child(root, "OptionsPage");
		Button<TitleScreenBtn>(title.optionsPage, "CloseOptionsBtn", title).titleScreenBtnType = TitleScreenBtnType.CloseOptionsBtn;
		// Hidden like the dialog pages; the options test expects OptionsBtn to show it and
		// CloseOptionsBtn to hide it.
		title.optionsPage.active = false;

		GameObject options = Host.Child(root, "OptionsController");
		title.optionsController = options.AddComponent<OptionsController>();
		title.optionsController.sfxText = Host.Child(options, "SFXText", typeof(TextMesh)).GetComponent<TextMesh>();
		title.optionsController.bgmText = Host.Child(options, "BGMText", typeof(TextMesh)).GetComponent<TextMesh>();
		title.optionsController.notificationText = Host.Child(options, "NotificationText", typeof(TextMesh)).GetComponent<TextMesh>();
		title.optionsController.loginFBText = Host.Child(options, "LoginFBText", typeof(TextMesh)).GetComponent<TextMesh>();
		root.active = true;
		return title;
	}

	static T Button<T>(GameObject parent, string name, TitleScreenController title) where T : GUI3D_Button
	{
		// Each button gets a Renderer and the button component on a named child. Its public
		// titleScreenController field is set by reflection because T alone exposes no such member.
		// A T without that public field makes GetField return null, and SetValue then throws.
		T b = Host.Child(parent, name, typeof(Renderer), typeof(T)).GetComponent<T>();
		typeof(T).GetField("titleScreenController").SetValue(b, title);
		return b;
	}

	static GameObject Page(GameObject root, string name, TitleScreenController title, params TitleScreenDialogBtnType[] buttons)
	{
		// One dialog button per type is added, each named by its enum value (e.g. SelectCatOK).
		// The page is returned inactive so it starts hidden.
		GameObject page = Host.Child(root, name);
		foreach (TitleScreenDialogBtnType t in buttons)
			Button<TitleScreenDialogBtn>(page, t.ToString(), title).titleScreenDialogBtnType = t;
		page.active = false;
		return page;
	}

	// The intro comic's scene: pages handed to Resources as prefabs, each with one sound at 0.5 s,
	// and the quest dialog's controller, whose open dialogs hold the comic's buttons.
	public static ComicController BuildComicScene(int pages)
	{
		Host.Add<QuestViewController>("QuestViewController");
		var root = new GameObject("ComicController");
		root.active = false;
		ComicController comic = root.AddComponent<ComicController>();
		comic.comicType = new ComicType[pages];
		for (int i = 0; i < pages; i++)
		{
			// A page prefab is added only when Resources has nothing at that path, so building the
			// scene again reuses the pages.
			if (Resources.Load("Comic/Page" + i) == null) Host.Prefab("Comic/Page" + i, "Page" + i);
			// Page i plays SFXs[i], so the first page's sound is SFXs[0], the clip the comic test
			// expects after one second.
			comic.comicType[i] = new ComicType { comicPath = "Comic/Page" + i, comicTypeAudio = new List<ComicTypeAudio> { new ComicTypeAudio { audioName = AudioController.GetAudioController().SFXs[i].name, playTime = 0.5f } } };
		}
		foreach (ComicBtnType t in new[] { ComicBtnType.NextPage, ComicBtnType.PreviousPage })
		{
			ComicBtn b = Host.Child(root, t.ToString(), typeof(Renderer), typeof(ComicBtn)).GetComponent<ComicBtn>();
			b.comicController = comic;
			b.comicBtnType = t;
		}
		// Found by child name because the loop above named each button after its ComicBtnType.
		comic.nextPageBtn = comic.transform.Find("NextPage").gameObject;
		comic.previousPageBtn = comic.transform.Find("PreviousPage").gameObject;
		root.active = true;
		return comic;
	}

	// A finger lifted on the button, as FingerManager sends it when the ray hits, then a frame.
	static void Tap(string button)
	{
		GameObject b = GameObject.Find(button);
		Assert.True(b != null, button + " is not shown");
		// The touch position is zero because the button is reached by name, not by where a ray
		// lands. DontRequireReceiver keeps an object without either handler from raising an error.
		var touch = new FingerTouch(Vector3.zero, Vector2.zero);
		b.SendMessage("FingerBegin", touch, SendMessageOptions.DontRequireReceiver);
		b.SendMessage("FingerEnd", touch, SendMessageOptions.DontRequireReceiver);
		Engine.Step();
	}

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	// The title after the boot, with the comic already seen and the title's Start run.
	static TitleScreenController Title(bool comicSeen = true)
	{
		Host.Boot();
		// Setting firstGame to 1 marks the comic as seen; without it, Game leads to the comic
		// scene instead of the cat selection.
		if (comicSeen) PlayerPrefs.SetInt("firstGame", 1);
		TitleScreenController title = BuildTitleScene();
		// One step runs the title's Start, which plays the title music and sets the start label.
		Engine.Step();
		return title;
	}

	[Fact]
	public void TitlePlaysItsMusicAndLabelsStartWithoutACat()
	{
		TitleScreenController title = Title();
		AudioSource bgm = AudioController.GetBGMAudioSource();
		Assert.Same(AudioController.GetAudioController().BGMs[Background_Music_List.Title_Screen], bgm.clip);
		Assert.True(bgm.isPlaying);
		Assert.Equal("Start", title.startBtnText.text);
	}

	[Fact]
	public void NewCatIsNamedSavedAndMainSceneRequested()
	{
		Title();
		string saves = Application.persistentDataPath;
		Tap("GameBtn");
		Tap("Cat2");
		Tap("SelectCatOK");
		Assert.False(Shown("SelectCatPage"));
		Tap("GenderF");
		Tap("SelectSexOK");
		Assert.True(Shown("InputNamePage"));
		// The keyboard returns this text. After 1.5 s the label holds "Marmalade th", the first 12
		// characters, and that cut name is what gets saved.
		TouchScreenKeyboard.typed = "Marmalade the Great";
		Engine.RunSeconds(1.5f);
		Assert.Equal("Marmalade th", GameObject.Find("NameLabel").GetComponent<TextMesh>().text);
		Tap("NamingOK");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainScene"));

		// A fresh boot from the same folder shows the name, gender, skin, owned dress and birth
		// time were written to disk.
		Host.Boot(saves);
		Assert.Equal("Marmalade th", GameData.CurrentPetData.petName);
		Assert.Equal("F", GameData.CurrentPetData.gender);
		Assert.Equal("Skins_2", GameData.CurrentPetData.skins);
		Assert.Contains("Skins_2", GameData.OwnedDressItem);
		Assert.True((System.DateTime.Now - GameData.CurrentPetData.bornTime).TotalMinutes < 5);
	}

	[Fact]
	public void EmptyNameIsWarnedAndNothingSavedThenTheNameFieldReopensTheKeyboard()
	{
		Title();
		// The pet save is read before the attempt so the test can show that an empty name writes
		// nothing.
		string pet = File.ReadAllText(GameData.DocumentDirectory() + "petData.xml");
		Tap("GameBtn");
		Tap("SelectCatOK");
		Tap("SelectSexOK");
		TouchScreenKeyboard.typed = "";
		Engine.RunSeconds(1.5f);
		Tap("NamingOK");
		Assert.True(Shown("WarningPage"));
		Engine.RunSeconds(2f);
		// Two seconds after the warning, the level is still TitleScreen, so the empty name blocked
		// the move to the main scene.
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Equal(pet, File.ReadAllText(GameData.DocumentDirectory() + "petData.xml"));
		Assert.Equal(string.Empty, GameData.CurrentPetData.petName);
		Tap("WarningOk");
		Assert.False(Shown("WarningPage"));

		TouchScreenKeyboard.typed = "Tama";
		// Tapping the name field reopens the keyboard, which now returns "Tama".
		Tap("NamingBtn");
		Engine.RunSeconds(1.5f);
		Tap("NamingOK");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainScene"));
		Assert.Equal("Tama", GameData.CurrentPetData.petName);
	}

	[Fact]
	public void CancelStepsBackAPageAtATime()
	{
		TitleScreenController title = Title();
		Tap("GameBtn");
		Tap("SelectCatOK");
		Tap("SelectSexOK");
		Tap("NamingCancel");
		Assert.True(Shown("SelectSexPage") && !Shown("InputNamePage"));
		// Cancel with the keyboard up closes it and lowers the page; naming again reopens it.
		Vector3 page = title.inputNamePage.transform.position;
		Tap("SelectSexOK");
		Engine.RunSeconds(1.5f);
		Tap("NamingCancel");
		Assert.False(KeyboardController.sharedInstance.isGettingInput);
		Assert.Equal(page, title.inputNamePage.transform.position);
		Tap("SelectSexOK");
		Engine.RunSeconds(1.5f);
		Assert.True(KeyboardController.sharedInstance.isGettingInput);
		Tap("NamingCancel");
		Tap("SelectSexCancel");
		Assert.True(Shown("SelectCatPage") && !Shown("SelectSexPage"));
		Tap("SelectCatCancel");
		Assert.False(Shown("SelectCatPage"));
		// Cancelling all the way out leaves the title able to start the flow again from the first
		// page.
		Tap("GameBtn");
		Assert.True(Shown("SelectCatPage"));
	}

	[Fact]
	public void ContinueWithASavedCatLoadsTheMainScene()
	{
		Host.Boot();
		string saves = Application.persistentDataPath;
		GameData.CurrentPetData.petName = "Tama";
		GameData.SavePetData();
		Host.Boot(saves);
		PlayerPrefs.SetInt("firstGame", 1);
		TitleScreenController title = BuildTitleScene();
		Engine.Step();
		// The second boot read the saved name, so the label reads Continue and Game skips the cat
		// selection.
		Assert.Equal("Continue", title.startBtnText.text);
		Tap("GameBtn");
		Assert.False(Shown("SelectCatPage"));
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainScene"));
	}

	[Fact]
	public void FirstStartShowsTheComicThenReturnsToTitle()
	{
		Title(comicSeen: false);
		int finished = 0;
		TitleScreenController.OnFinishFirstMiniGame += () => finished++;
		ComicController comic = null;
		// The engine raises LevelLoading with each scene name, and this handler builds that
		// scene's objects at that point.
		Engine.LevelLoading += level =>
		{
			if (level == "ComicScene") comic = BuildComicScene(3);
			if (level == "TitleScreen") BuildTitleScene();
		};
		Tap("GameBtn");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "ComicScene"));
		// One second covers the first page's 0.5 s sound, so the last played effect is SFXs[0].
		Engine.RunSeconds(1f);
		List<AudioClip> played = AudioController.GetSFXAudioSource().played;
		Assert.Same(AudioController.GetAudioController().SFXs[0], played[played.Count - 1]);
		for (int page = 1; page < 3; page++)
		{
			Tap("NextPage");
			Assert.StartsWith("Page" + page, comic.comicObj.name);
		}
		// firstGame stays 0 while the comic runs and turns 1 only after the last NextPage returns
		// to the title. The finish event fires exactly once.
		Assert.Equal(0, PlayerPrefs.GetInt("firstGame"));
		Tap("NextPage");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "TitleScreen"));
		Engine.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("firstGame"));
		Assert.Equal(1, finished);
		// Back on the title with the comic seen, Game now opens the cat selection.
		Tap("GameBtn");
		Assert.True(Shown("SelectCatPage"));
	}

	// The story pop-ups the title shows on its return from the comic.
	static void BuildStoryPopUps()
	{
		var root = new GameObject("PopUpSystem");
		root.active = false;
		PopUpSystem popUps = root.AddComponent<PopUpSystem>();
		popUps.emmaPage = Host.Child(root, "EmmaPage");
		popUps.emmaText = Host.Child(popUps.emmaPage, "EmmaText", typeof(TextMesh)).GetComponent<TextMesh>();
		popUps.oscarPage = Host.Child(root, "OscarPage");
		popUps.oscarText = Host.Child(popUps.oscarPage, "OscarText", typeof(TextMesh)).GetComponent<TextMesh>();
		foreach (GameObject page in new[] { popUps.emmaPage, popUps.oscarPage })
		{
			Host.Child(page, "Close", typeof(Renderer), typeof(PopUpBtn)).GetComponent<PopUpBtn>().popUpBtnType = PopUpBtnType.Close;
			page.active = false;
		}
		string[] story = { "AfterExamEmma", "AfterExamOscar", "CatSelection1", "CatSelection2" };
		// Names ending in "Oscar" or "2" use the Oscar page and the rest use Emma's. AfterExamEmma
		// and CatSelection1 go to Emma, AfterExamOscar and CatSelection2 to Oscar. Each message is
		// "Line of " plus the name.
		popUps.popUpType = System.Array.ConvertAll(story, name => new PopUpType { popUpTypeName = name, popUpMsg = "Line of " + name, popUpSFX = "", popUpDialogType = name.EndsWith("Oscar") || name.EndsWith("2") ? PopUpDialogType.Oscar : PopUpDialogType.Emma });
		Host.Child(root, "PopUpViewController", typeof(PopUpViewController));
		root.active = true;
	}

	[Fact]
	public void BackFromTheComicTheStoryBlocksTheTitleThenOpensTheCatSelection()
	{
		Host.Boot();
		TitleScreenController title = null;
		// Every level load builds the pop-ups before the title, so the title finds the pop-up
		// system already present.
		Engine.LevelLoading += level => { BuildStoryPopUps(); title = BuildTitleScene(); };
		GameController.ComicToTitle();
		Assert.True(Engine.RunUntil(() => title != null));
		Engine.Step();
		Assert.Equal("Line of AfterExamEmma", GameObject.Find("EmmaText").GetComponent<TextMesh>().text);
		Tap("GameBtn");
		// While the story shows, Game is blocked. The four Close taps match the four story
		// entries, each given half a second for the next pop-up; after them both pages are gone
		// and the cat selection is open.
		Assert.False(Shown("SelectCatPage"));
		for (int i = 0; i < 4; i++)
		{
			Tap("Close");
			Engine.RunSeconds(0.5f);
		}
		Assert.False(Shown("EmmaPage") || Shown("OscarPage"));
		Assert.True(Shown("SelectCatPage"));
	}

	[Fact]
	public void MoreGamesShowsTheSdkList()
	{
		Title();
		Tap("MoreGameBtn");
		// More Games only asks the SDK for its app list; the test checks the recorded call.
		Assert.Contains("ShowMoreApps()", Muneris.Calls);
	}

	[Fact]
	public void OptionsButtonOpensAndClosesTheOptionsPage()
	{
		TitleScreenController title = Title();
		Tap("OptionsBtn");
		Assert.True(Shown("OptionsPage"));
		// With sound on after the boot, the SFX label reads ON, and the login label reads Login.
		Assert.Equal("ON", title.optionsController.sfxText.text);
		Assert.Equal("Login", title.optionsController.loginFBText.text);
		Tap("CloseOptionsBtn");
		Assert.False(Shown("OptionsPage"));
	}
}
