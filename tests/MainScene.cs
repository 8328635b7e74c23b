// Shared builder of the main scene's core objects, as the scene file would hold them (scenes are not
// written): HUD, dialogs, notice/confirm dialogs, the pet with its animation parts and the pet prefabs
// handed to Resources, and the orbit camera tagged MainCamera.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class MainScene
{
	public GameObject root;
	public MainSceneController main;
	public GameViewController view;
	public DialogController dialogs;
	public NoticeDialogController notice;
	public ConfirmDialogController confirm;
	public PetInteractiveController interactive;
	public PetBehaviourController pet;
	public AnimationController anim;
	public PetSizeAndTextureController petSize;
	public TouchOrbit orbit;

	// Every dialog name the game opens through DialogController.
	public static readonly string[] DialogNames = { "NoticeDialog", "NoticeDialog2", "BeautyLevelUpDialog", "ShopLevelUpDialog",
		"ShowFinishNoticeDialog", "SysDialog", "Sys2Dialog", "Sys3Dialog", "FoodDialog", "JobDialog", "PlayDialog", "ShopDialog",
		"MapDialog", "ShowResultDialog", "ShowInstantFinishDialog", "OptionsDialog", "ConvertCoins", "InAppPurchase", "LoadingDialog" };
	public static readonly string[] PetPrefabs = { "prefab/Pet/Pet_small", "prefab/Pet/Pet_mid", "prefab/Pet/Pet_big" };

	// Boots (saves as Host.Boot) and lets the loading overlay fade out, builds the scene asleep, lets
	// `before` add or set objects under root, wakes it all (Awake; MainSceneController last) and runs
	// one frame (Start). Sound effects are off (clip names are data).
	public static MainScene Build(string saves = null, Action<MainScene> before = null)
	{
		Host.Boot(saves);
		bool faded = false;   // the title overlay's fade-out ends before the scene is built
		TitleScreen.OnFinishLoadingFadeOut += () => faded = true;
		Engine.RunUntil(() => faded, 300);
		((AudioController)UnityEngine.Object.FindObjectOfType(typeof(AudioController))).isSoundOn = false;
		foreach (string path in PetPrefabs) Asset(path, PetPrefab(path));
		foreach (string path in new[] { "Collars_1", "Hats_1", "Hats_12", "Tails_1", "Tails_4" })
			Asset("prefab/PetAsset/" + path, Tree(path, typeof(PetAssetController)));

		var s = new MainScene { root = new GameObject("MainScene") };
		s.root.active = false;
		GameObject cam = Host.Child(s.root, "Main Camera", typeof(Camera), typeof(TouchOrbitControl), typeof(TouchOrbit));
		cam.tag = "MainCamera";
		s.orbit = cam.GetComponent<TouchOrbit>();

		GameObject petGo = Host.Child(s.root, "Pet", typeof(NavMeshAgent), typeof(BundledAnimationsObject), typeof(AnimationDataSource),
			typeof(AnimationController), typeof(PetSizeAndTextureController), typeof(PetHappyEffController), typeof(PetBehaviourController));
		s.orbit.target = petGo.transform;
		s.anim = petGo.GetComponent<AnimationController>();
		s.anim.enabled = false;   // AnimationDataSource.Start -> initAll turns it on
		s.anim.currentPlayingClips = new List<string>();
		s.anim.pendingToPlayClips = new List<string>();
		s.anim.preivousAnimation = "";   // a serialized string field is never null
		s.anim.animationDataSource = petGo.GetComponent<AnimationDataSource>();
		s.anim.animationAudioSource = petGo.AddComponent<AudioSource>();
		s.anim.animationDataSource.animationController = s.anim;
		s.anim.animationDataSource.bundledAnimationObject = petGo.GetComponent<BundledAnimationsObject>();
		petGo.GetComponent<BundledAnimationsObject>().animationObj = new List<GameObject>();
		s.petSize = petGo.GetComponent<PetSizeAndTextureController>();
		s.petSize.ownedPet = PetPrefabs;
		var happy = Fill(petGo.GetComponent<PetHappyEffController>());
		happy.petSizeTextureController = s.petSize;
		happy.displayGUI.AddComponent<Renderer>();
		s.pet = petGo.GetComponent<PetBehaviourController>();
		s.pet.agent = petGo.GetComponent<NavMeshAgent>();
		s.pet.animationController = s.anim;
		s.pet.petHappyEffController = happy;

		GameObject ui = Host.Child(s.root, "UI");
		s.interactive = Host.Child(ui, "PetInteractive", typeof(PetInteractiveController)).GetComponent<PetInteractiveController>();
		s.interactive.petBehaviourController = s.pet;
		s.interactive.touchOrbit = s.orbit;
		s.view = Fill(Host.Child(ui, "GameView", typeof(GameViewController)).GetComponent<GameViewController>());
		s.view.petInteractiveController = s.interactive;
		s.view.clockController = Fill(Host.Child(ui, "Clock", typeof(ClockController)).GetComponent<ClockController>());
		s.view.happyBarController = Fill(Host.Child(ui, "happyBar", typeof(BarViewController)).GetComponent<BarViewController>());
		s.view.hungryBarController = Fill(Host.Child(ui, "hungryBar", typeof(BarViewController)).GetComponent<BarViewController>());
		s.view.tweenElement = new TweenElement[4];
		for (int i = 0; i < 4; i++)
			s.view.tweenElement[i] = new TweenElement { mainObject = Host.Child(ui, "panel" + i), displayPosition = new Vector3(0, i, 0), hidePosition = new Vector3(0, i, -10), transitionTime = 0.2f };
		Fill(Host.Child(ui, "PurchaseView", typeof(PurchaseViewController)).GetComponent<PurchaseViewController>()).openingDialog = new List<string>();
		Fill(Host.Child(ui, "QuestView", typeof(QuestViewController)).GetComponent<QuestViewController>());
		s.notice = Fill(Host.Child(ui, "Notice", typeof(NoticeDialogController)).GetComponent<NoticeDialogController>());
		s.confirm = Fill(Host.Child(ui, "Confirm", typeof(ConfirmDialogController)).GetComponent<ConfirmDialogController>());
		s.dialogs = Host.Child(ui, "Dialogs", typeof(DialogController)).GetComponent<DialogController>();
		s.dialogs.dialog = Array.ConvertAll(DialogNames, n => { GameObject d = Host.Child(s.dialogs.gameObject, n); d.active = false; return d; });

		s.main = Host.Child(s.root, "MainSceneController", typeof(MainSceneController)).GetComponent<MainSceneController>();
		s.main.gameViewController = s.view;
		s.main.petInteractiveController = s.interactive;
		s.main.petSizeAndTextureController = s.petSize;
		s.main.touchOrbit = s.orbit;
		s.main.touchOrbitControl = cam.GetComponent<TouchOrbitControl>();

		before?.Invoke(s);
		s.main.gameObject.active = false;   // wakes last, so what `before` added hears the pet's first build
		s.main.transform.parent = null;
		s.main.transform.parent = s.root.transform;
		s.main.gameObject.active = true;
		s.root.active = true;
		Engine.Step();
		return s;
	}

	// A pet body: PetInfo with its attach points and a two-material renderer, the Animation (one
	// clip per animationData entry, 1 s each) on the AnimationBody child.
	static GameObject PetPrefab(string path)
	{
		GameObject go = Tree(path.Substring(path.LastIndexOf('/') + 1), typeof(PetInfo));
		PetInfo info = go.GetComponent<PetInfo>();
		info.petRenderer = go.AddComponent<Renderer>();
		info.petRenderer.materials = new[] { new Material(), new Material() };
		foreach (string n in new[] { "headAsset", "neckAsset", "clothesAsset", "tailAsset", "clothesCollar" })
			typeof(PetInfo).GetField(n).SetValue(info, Host.Child(go, n));
		Animation a = Host.Child(go, "body", typeof(AnimationBody), typeof(Animation)).GetComponent<Animation>();
		foreach (PrimaryAnimationData d in GameData.GetAnimationData().primaryAnimationData)
			a.AddClip(new AnimationClip { length = 1f, name = d.animationName }, d.animationName);
		return go;
	}

	// A HUD button pressed as a touch would (GameViewBtn.TouchEndAction).
	public static void Press(MainScene s, GameViewBtnType t)
	{
		var b = Host.Add<GameViewBtn>("btn_" + t);
		b.gameViewController = s.view;
		b.gameViewBtnType = t;
		b.TouchEndAction(null);
	}

	public static bool PetIdle() { return Engine.RunUntil(() => PetInteractiveController.GetCurrentPetGameMode() == PetGameModeState.Idle, 600); }

	static readonly string[] TutorialPages = { "tutorial/page0", "tutorial/page1", "tutorial/page2" };

	static PopUpType Pop(string name, PopUpDialogType type, params string[] pages)
	{
		return new PopUpType { popUpTypeName = name, popUpDialogType = type, popUpPath = pages, popUpMsg = name + " says hello", popUpSFX = "" };
	}

	// The pop-up pages under ui, named as the close animation looks them up, their types, the tutorial
	// page prefabs and the story chain with its level-up dialogues (none for star level 2).
	public static PopUpSystem PopUps(GameObject ui)
	{
		var pop = Fill(Host.Child(ui, "PopUp", typeof(PopUpSystem)).GetComponent<PopUpSystem>());
		foreach (var (page, name) in new[] { (pop.tutorPage, "TutorialPage"), (pop.emmaPage, "EmmaPage"), (pop.oscarPage, "OscarPage"),
			(pop.catLvUpPage, "CatLvUpPage"), (pop.starLvUpPage, "StarLvUpPage"), (pop.popUpMsgDialog, "PopUpPage"), (pop.loginFacebookDialog, "FacebookLoginPage") })
		{ page.name = name; page.active = false; }
		pop.popUpType = new[] {
			Pop("MainScene", PopUpDialogType.Tutor, TutorialPages), Pop("popUpMsg", PopUpDialogType.PopUpMsg), Pop("CatLvUp", PopUpDialogType.CatLvUp),
			Pop("StarLvUp", PopUpDialogType.StarLvUp), Pop("FirstQuest1", PopUpDialogType.Emma), Pop("FirstQuest2", PopUpDialogType.Oscar),
			Pop("SixthQuest3", PopUpDialogType.Oscar), Pop("LoginFacebook", PopUpDialogType.FacebookLogin) };
		foreach (string path in TutorialPages) Host.Prefab(path, path.Substring(9));
		var story = Host.Child(ui, "Story", typeof(PopUpViewController)).GetComponent<PopUpViewController>();
		story.catLvUpDialogues = Enumerable.Range(0, 6).Select(i => "Cat Lv " + i).ToList();
		story.starLvUpDialogues = Enumerable.Range(0, 6).Select(i => i == 2 ? "" : "Star Lv " + i).ToList();
		return pop;
	}

	// The open pop-up's close button, then its close bounce.
	public static void ClosePopUp() { PopUpSystem.ClickedBtn(PopUpBtnType.Close); Engine.RunSeconds(0.3f); }

	static void Asset(string path, GameObject go) { Resources.Add(path, go); go.active = true; }

	static GameObject Tree(string name, params Type[] types)
	{
		var go = new GameObject(name);
		go.active = false;
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	// Sets each empty public field holding a TextMesh, Renderer, GameObject, Transform or Texture
	// to a new child object (a blank texture), as the scene's inspector would.
	public static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) as UnityEngine.Object != null) continue;
			Type t = f.FieldType;
			if (t == typeof(GameObject)) f.SetValue(c, Host.Child(c.gameObject, f.Name));
			else if (t == typeof(Transform)) f.SetValue(c, Host.Child(c.gameObject, f.Name).transform);
			else if (t == typeof(TextMesh) || t == typeof(Renderer)) f.SetValue(c, Host.Child(c.gameObject, f.Name, t).GetComponent(t));
			else if (t == typeof(Texture)) f.SetValue(c, new Texture2D(4, 4) { name = f.Name });
		}
		return c;
	}
}
