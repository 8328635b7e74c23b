/*
 * Fades a full-screen loading overlay in and out with iTween and loads a scene between the two
 * fades. loadLevel fires LoadLevelStart and tweens the overlay alpha up. The fade-in completion
 * handler gets the scene name through oncompleteparams and calls Application.LoadLevel, and
 * OnLevelWasLoaded then starts the fade-out. The tween drives _guiColor through onFadeUpdate, and
 * OnGUI draws the background, icon, label and tip only while that alpha is nonzero. Tips are
 * grouped by scene in Awake, and a random one is picked for the current scene on each fade-in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LoadScene : MonoBehaviour {
	
	#region Static Members
	
	public static event LoadEventHandler LoadLevelStart;
	public static event TransitionEventHandler TransitionStart; 
	public static event TransitionEventHandler TransitionComplete;
	
	public static string DefaultLoadingScreenResourcePath = "UI/_LoadingScreen/loadingScreen";
	public static string DefaultLoadingIconResourcePath = "UI/_LoadingScreen/loadingIcon";
	
	/// <summary>
	/// Set in Awake; all static calls route to this persistent object.
	/// </summary>
	private static LoadScene _Instance;
	/// <summary>
	/// Shared tween tables built in Awake; loadLevel writes the scene name into the fade-in table,
	/// and both fades overwrite its from value on every use.
	/// </summary>
	private static Hashtable _fadeInValueHash;
	private static Hashtable _fadeOutValueHash;
	
	#endregion
	
	[System.Serializable]
	public class LoadingTip{
		/// <summary>
		/// An empty array makes the tip apply to every scene.
		/// </summary>
		public string[] effectiveScenes;
		
		public Texture2D tipImage;
		public string tipText;
	}
	
	public float loadingScreenFadeInTime = 0.2f;
	public float loadingScreenFadeOutTime = 0.2f;
	
	public bool centerLoadingTip = false;
	public float loadingTipYOffsetFromCenter = 0f;
	public LoadingTip[] loadingTips;
	
	/// <summary>
	/// Maps a scene name to its candidate tips; the _ALL_Scenes_ key holds the tips that have no
	/// scene list.
	/// </summary>
	private Dictionary<string, List<LoadingTip>> _loadingTipStores = new Dictionary<string, List<LoadingTip>>();
	private LoadingTip _loadingTip;
	public TextMesh tipsText;
	
	public GUISkin guiSkin;
	
	public string guiStyle_loading = "Font_small_upperLeft";
	public string guiStyle_loading_big = "Font_normal_upperLeft";
		
	public string guiStyle_tips = "Font_small";
	public string guiStyle_tips_big = "Font_normal";
	public float useBigFontScreenWidth = 960;
	
	public string loadingText = "Loading";
	
	public Texture defaultLoadingScreen;
	public Texture loadingIcon;
	
	private Color _guiColor;
	private Rect _guiRect;
	
	public TitleScreen titleScreen;
	
	
	
	
	
	#region Event Handlers
	/// <summary>
	/// Only TransitionComplete is cleared; subscribers to the other events remain.
	/// </summary>
	public static void ResetEventHandlers(){
		TransitionComplete = null;
	}
	#endregion
	
	
	
	
	
	#region Monobehaviour callbacks
	void Awake() 
    {
        DontDestroyOnLoad(gameObject);
		_Instance = this;
		
		// gui settings
		_guiColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		// Sized to the screen as it is at Awake time.
		_guiRect = new Rect(0f, 0f, Screen.width, Screen.height);
		
		// group the tips by scene
		foreach(LoadingTip l in loadingTips){
			if(l.effectiveScenes.Length > 0){
				for(int i=0; i<l.effectiveScenes.Length; i++){
					if(!_loadingTipStores.ContainsKey(l.effectiveScenes[i])){
						_loadingTipStores.Add(l.effectiveScenes[i], new List<LoadingTip>());
					}
					_loadingTipStores[l.effectiveScenes[i]].Add(l);
				}
			}else{
				if(!_loadingTipStores.ContainsKey("_ALL_Scenes_")){
					_loadingTipStores.Add("_ALL_Scenes_", new List<LoadingTip>());
				}
				_loadingTipStores["_ALL_Scenes_"].Add(l);
			}
				
		}
		
		// Unscoped tips are appended to every scoped scene's list, so those scenes draw from both;
		// tip A for scene Menu plus unscoped tip B gives Menu [A, B] and _ALL_Scenes_ [B].
		if(_loadingTipStores.ContainsKey("_ALL_Scenes_")){
			List<LoadingTip> allScenesTips = _loadingTipStores["_ALL_Scenes_"];
			foreach(LoadingTip lt in allScenesTips){
				foreach(KeyValuePair<string, List<LoadingTip>> kvp in _loadingTipStores){
					if(kvp.Key != "_ALL_Scenes_"){
						kvp.Value.Add(lt);
					}
				}
			}
		}
		
		// oncompleteparams starts empty, so a plain fade-in loads nothing; onFadeUpdate receives
		// each tweened alpha.
		_fadeInValueHash = iTween.Hash("from", 0, "to", 1, "time", loadingScreenFadeInTime, "onstart", "onFadeInStart", "oncomplete", "onFadeInComplete", "oncompleteparams", string.Empty, "onupdate", "onFadeUpdate");
		// The fade-out waits 0.1 seconds before it begins.
		_fadeOutValueHash = iTween.Hash("from", 1, "to", 0, "delay", 0.1, "time", loadingScreenFadeOutTime, "onstart", "onFadeOutStart", "oncomplete", "onFadeOutComplete", "onupdate", "onFadeUpdate");
	}
	
	void OnGUI()
	{
		if(_guiColor.a == 0)
		{
			return;	
		}
		
		GUI.skin = guiSkin;
		GUI.color = _guiColor;
		
		// Draw the background image
		if(defaultLoadingScreen){
			GUI.DrawTexture(_guiRect, defaultLoadingScreen);
		}

		// Screen width relative to useBigFontScreenWidth; at 480 pixels wide with the default 960,
		// the icon is drawn at half size.
		float scale = Screen.width / useBigFontScreenWidth;
		
		// Places the icon 10 pixels in from the bottom-right corner.
		float x = Screen.width - loadingIcon.width*scale - 10;
		float y = Screen.height -loadingIcon.height*scale -10;
		float w = loadingIcon.width*scale;
		float h = loadingIcon.height*scale;
		
		// Draw the loading icon
		GUI.Label(new Rect(x, y, w, h), loadingIcon);
		
		// Draw the text
		if(guiSkin)
		{
			
			// Screens narrower than useBigFontScreenWidth use the small styles.
			GUIStyle loadingText_guiStyle = Screen.width < useBigFontScreenWidth ? guiSkin.GetStyle(guiStyle_loading) : guiSkin.GetStyle(guiStyle_loading_big);
			
			GUIStyle tipText_guiStyle = Screen.width < useBigFontScreenWidth ? guiSkin.GetStyle(guiStyle_tips) : guiSkin.GetStyle(guiStyle_tips_big);
			
			// Draw the tip
			if(_loadingTip != null){
				// text
				if(_loadingTip.tipText != string.Empty && tipsText != null){
					// The tip goes to a TextMesh, wrapped by TextUtils.WordWrap with a width
					// argument of 45, rather than being drawn with GUI.
					tipsText.text = TextUtils.WordWrap(_loadingTip.tipText, 45);
				}
			}
			
			// Text
			GUI.Label(new Rect( Mathf.Min(x, Screen.width-70), Screen.height-55, w, 50), loadingText, loadingText_guiStyle);
		}
	}
	#endregion
	
	#region Public Functions
	public static LoadScene GetInstance()
	{
		// AddComponent runs the new component's Awake, which sets _Instance; the default textures
		// are assigned after that.
		if(_Instance == null)
		{
			GameObject go = new GameObject();
			LoadScene ls = go.AddComponent<LoadScene>();
			
			// set textures to defaults
			ls.defaultLoadingScreen = Resources.Load(LoadScene.DefaultLoadingScreenResourcePath) as Texture2D;
			ls.loadingIcon = Resources.Load(DefaultLoadingIconResourcePath) as Texture2D;
		}
		
		return _Instance;
	}
	
	public static void FadeInTransition()
	{
		if(_fadeInValueHash != null){
			// Clears any scene name that loadLevel left in the shared table, so this fade-in loads
			// no level.
			_fadeInValueHash["oncompleteparams"] = string.Empty;
		}
		GetInstance().fadeIn();
	}
	
	public static void FadeOutTransition()
	{
		GetInstance().fadeOut();
	}
	
	public static void FadeInTransition(float time)
	{
		LoadScene i = GetInstance();
		
		// Cloning keeps the custom time out of the shared table that later fades use.
		Hashtable valueHash = (Hashtable) _fadeInValueHash.Clone();
		valueHash["time"] = time;
		valueHash["oncompleteparams"] = string.Empty;
		
		i.fadeIn(valueHash);
	}
	
	public static void FadeOutTransition(float time)
	{
		LoadScene i = GetInstance();
		
		Hashtable valueHash = (Hashtable) _fadeOutValueHash.Clone();
		valueHash["time"] = time;
		
		i.fadeOut(valueHash);
	}
	
	public static void LoadLevel(string lv)
	{
		GetInstance().loadLevel(lv);
	}
	
	public void loadLevel(string lv)
	{
		if(LoadLevelStart != null){
			LoadLevelStart();
		}
		
		if(titleScreen)
			titleScreen.loadScene();
		
		// This is the shared table itself, not a copy, so the scene name stays in it until a
		// FadeInTransition call clears it.
		Hashtable valueHash = _fadeInValueHash;
		valueHash["oncompleteparams"] = lv;
		
		fadeIn(valueHash);
	}
	#endregion
	
	#region Private Fuctions
	private void fadeIn()
	{
		fadeIn(_fadeInValueHash);
	}
	private void fadeIn(Hashtable fadeHash)
	{
		// reset time scale
		Time.timeScale = 1f;
		
		// randomly choose a tip asset
		if(_loadingTipStores != null)
		{
			// A tip for the current scene is preferred over the unscoped group; Random.Range with
			// int bounds excludes the upper bound, and a key exists only once a tip is added, so
			// the index is always valid.
			if(_loadingTipStores.ContainsKey(Application.loadedLevelName))
			{
				_loadingTip = _loadingTipStores[Application.loadedLevelName][Random.Range(0, _loadingTipStores[Application.loadedLevelName].Count)];
			}else if(_loadingTipStores.ContainsKey("_ALL_Scenes_"))
			{
				_loadingTip = _loadingTipStores["_ALL_Scenes_"][Random.Range(0, _loadingTipStores["_ALL_Scenes_"].Count)];
			}
		}

		// Starting from the current alpha lets a fade reverse midway without a jump.
		fadeHash["from"] = _guiColor.a;
		
		// Stopping the running tween keeps two fades from writing the alpha at once.
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, fadeHash);
	}
	
	private void fadeOut()
	{
		fadeOut(_fadeOutValueHash);
	}
	
	private void fadeOut(Hashtable fadeHash)
	{
		fadeHash["from"] = _guiColor.a;
		
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, fadeHash);
	}
	
	private void onFadeUpdate(float v)
	{
		_guiColor = new Color(1.0f, 1.0f, 1.0f, v);
	}
	
	private void onFadeInStart()
	{
		if(TransitionStart != null)
			TransitionStart(true);
	}
	
	private void onFadeOutStart()
	{
		if(TransitionStart != null)
			TransitionStart(false);
	}
	
	private void onFadeInComplete(string lv)
	{
		
		if(TransitionComplete != null)
			TransitionComplete(true);
		
		// An empty name means a plain transition with no scene to load.
		if(lv == string.Empty)
			return;
		
        Application.LoadLevel(lv);
	}
	
	private void onFadeOutComplete()
	{
		if(TransitionComplete != null)
			TransitionComplete(false);
	}
	
	/// <summary>
	/// Runs after each scene load on this persistent object, so every newly loaded level fades the
	/// overlay out.
	/// </summary>
	private void OnLevelWasLoaded()
	{	
		fadeOut();
	}
	#endregion
	
	#region Event Handler Delegates
	public delegate void TransitionEventHandler(bool isAFadeIn);
	public delegate void LoadEventHandler();
	#endregion
}
