/*
 * Plays a paged comic: each page is a prefab loaded from Resources and shown under this object,
 * with its sound cues played after their delays. Start forces music and sound on while keeping the
 * earlier settings, and leaveComicPage toggles them back before calling
 * GameController.ComicToTitle and raising OnFinishComic. Page buttons step through the pages, and
 * Next on the last page leaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComicController : MonoBehaviour {
	public ComicType[] comicType;
	public GameObject comicObj;
	public GameObject nextPageBtn;
	public GameObject previousPageBtn;
	
	/// <summary>
	/// Static, so it outlives this object; startComic resets it to 0.
	/// </summary>
	private static int currentPage;
	
	private bool _isSwitchOnBGM;
	private bool _isSwitchOnSFX;
	private bool _canClickBtn = true;
	
	public static System.Action OnFinishComic;

	/// <summary>
	/// Subscribing in Awake and unsubscribing in OnDestroy keeps the pair matched, even for a
	/// duplicate destroyed in Start.
	/// </summary>
	void Awake(){
		addListener();
	}
	
	void OnDestroy(){
		removeListener();
	}
	
	void Start () {
		if (FindObjectsOfType(typeof(ComicController)).Length > 1) { 
			Debug.LogWarning("more than 1 Comic Controller"); 
			DestroyImmediate(gameObject); 
			return; 
		}
		
		_isSwitchOnBGM = AudioController.GetAudioController().isMusicOn;
		_isSwitchOnSFX = AudioController.GetAudioController().isSoundOn;

		if(!_isSwitchOnBGM){
			AudioController.ToggleMusic();
		}
		if(!_isSwitchOnSFX){
			AudioController.ToggleSound();
		}		
		if(!AudioController.GetBGMAudioSource().isPlaying){
			AudioController.PlayMusic(0);
		}
		startComic();
	}

	public void startComic(){
		currentPage = 0;
		updateComicPage();
	}
	
	void addListener(){
		QuestViewController.OnQuestDialogActive += onQuestDialogActive;
	}
	
	void removeListener(){
		QuestViewController.OnQuestDialogActive -= onQuestDialogActive;
	}
	
	void onQuestDialogActive(List<string> ls){
		if(ls.Count>0){
			_canClickBtn = false;
		}else{
			_canClickBtn = true;
		}
	}

	public void updateComicPage(){
		if(comicObj != null){
			Destroy(comicObj);
		}		
		comicObj = (GameObject)Instantiate(Resources.Load(comicType[currentPage].comicPath));
		comicObj.transform.parent = gameObject.transform;
		comicObj.transform.localPosition= Vector3.zero;
		comicObj.transform.localScale = gameObject.transform.localScale;
		readyAudio(comicType[currentPage].comicTypeAudio);
		updatePageBtn();
	}
	
	public void readyAudio(List<ComicTypeAudio> cta){
		AudioController.StopSoundEff();
		// Stopping by name ends every pending cue of the previous page, so turning pages quickly
		// does not play old sounds.
		StopCoroutine("playAudio");
		for(int i = 0;i<cta.Count;i++){
			// Cues run in parallel, each waiting its own playTime from page open; e.g. cues at 0.5
			// and 2 seconds play 1.5 seconds apart.
			StartCoroutine("playAudio", cta[i]);
		}		
	}
	
	public IEnumerator playAudio(ComicTypeAudio cta){
		yield return new WaitForSeconds(cta.playTime);	
		AudioController.PlayOneShot(cta.audioName);
	}
	
	public void leaveComicPage(){
		if(comicObj != null){
			Destroy(comicObj);
		}
		if(!_isSwitchOnBGM){
			AudioController.ToggleMusic();
		}
		if(!_isSwitchOnSFX){
			AudioController.ToggleSound();
		}		
		previousPageBtn.SetActiveRecursively(false);
		nextPageBtn.SetActiveRecursively(false);
		FlurryController.LogEvent("Finish Comic");
		GameController.ComicToTitle();
		if(OnFinishComic!=null){
			OnFinishComic();	
		}
	}
	
	public void updatePageBtn(){
		if(currentPage == 0){
			previousPageBtn.SetActiveRecursively(false);
		}else{
			previousPageBtn.SetActiveRecursively(false);
		}
		
		if(comicType.Length>currentPage){
			nextPageBtn.SetActiveRecursively(true);
		}else{
			nextPageBtn.SetActiveRecursively(false);
		}
	}
	
	public void clickedBtn(ComicBtnType cbt){
		// Clicks are ignored while any quest dialog or pop-up is open.
		if(QuestViewController.HaveOpenQuestDialog()){
			return;
		}
		if(PopUpSystem.HaveOpenPopUpDialog()){
			return;
		}
		switch(cbt){
		case ComicBtnType.Close:
			AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
			leaveComicPage();
			break;
		case ComicBtnType.NextPage:
			AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
			clickNext();
			break;
		case ComicBtnType.PreviousPage:	
			AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
			currentPage--;
			// Previous on page 0 stays on page 0 but reloads it.
			currentPage = Mathf.Max(currentPage,0);
			updateComicPage();
			break;
		default:break;
		}
	}
	
	public void clickNext(){
		// With three pages (0 to 2), Next on page 2 leaves the comic; earlier pages advance.
		if(currentPage == comicType.Length-1){
			leaveComicPage();
		}else{
			currentPage++;
			currentPage = Mathf.Clamp(currentPage,0,comicType.Length-1);
			updateComicPage();
		}
	}
}
