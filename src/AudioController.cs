/*
 * Keeps one persistent controller that owns a music source and an effects source, with static
 * methods to play, stop, mute and scale sound through them. The static calls go through
 * GetAudioController or the source getters, which build a controller on an empty GameObject when
 * none is registered yet. Awake registers the instance and its two sources in static fields,
 * restores the saved mute flags from PlayerPrefs, and fills a shared name-to-clip table from SFXs.
 * The toggles zero a source's volume and remember the old value, Update holds it at zero while
 * muted, and effect playback checks isSoundOn first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	private static	AudioController	    _AudioController;		
	private static	AudioSource		_Audio_BGM;			
	private static 	AudioSource		_Audio_SFX;			
	public	AudioSource		    as_BGM;			
	public	AudioSource	   	    as_SFX;				
	public	AudioClip[]		    BGMs;				
	public	AudioClip[]		    SFXs;
    /// <summary>
    /// Static, so it is shared across instances; initSfxName fills it and the name-based
    /// PlayOneShot overloads look clips up here by asset name.
    /// </summary>
    public  static  Dictionary<string, AudioClip>   sfxName = new Dictionary<string, AudioClip>();				

    public      float                              soundVolume = 1f;
	public      bool                               isMusicOn = true;
	public      bool                               isSoundOn = true;
    public      delegate void AudioController_ToggleHandler(bool toggleOn);
    public      static event AudioController_ToggleHandler OnToggleSound;

	/// <summary>
	/// These hold the volume from before a mute, so toggling back on restores it.
	/// </summary>
	private     float                              _beforeMuteMusicVolume;
	private 	float 								_beforeMuteSoundVolume;

	public void Awake() {
		// A second controller, such as one coming in with a newly loaded scene, destroys its own
		// GameObject so the earlier one kept by DontDestroyOnLoad stays registered.
		UnityEngine.Object[] objs = FindObjectsOfType(typeof(AudioController));
		if (objs.Length > 1) {
			Debug.LogWarning("Multiplae Audio Controller found. Delete redundancy");
			DestroyImmediate(gameObject);
			return;
		} else {
			DontDestroyOnLoad(gameObject);
		}
		// Registration and both static sources must be set before the toggles below, because
		// ToggleMusic and ToggleSound reach them through GetAudioController and the source
		// getters.
		_AudioController = this;			
		if (as_BGM == null) {
			as_BGM = gameObject.AddComponent<AudioSource>();								
		}
		if (as_SFX == null) {
			as_SFX = gameObject.AddComponent<AudioSource>();										
		}
        _Audio_BGM = as_BGM;
        _Audio_SFX = as_SFX;
		// Saved flags default to "1" (on); a stored "0" toggles once from the on state, which
		// mutes the source and writes the flag back.
		if (PlayerPrefs.GetString("IsMusicOn", "1") != "1"){
			ToggleMusic();
		}
		if (PlayerPrefs.GetString("IsSoundOn", "1") != "1"){
			ToggleSound();
		}
        initSfxName();
	}

    /// <summary>
    /// Dictionary.Add throws ArgumentException when two clips in SFXs share a name or the name is
    /// already in the static table.
    /// </summary>
    public void initSfxName()
    {
        for (int i = 0; i < SFXs.Length; i++) { 
            sfxName.Add(SFXs[i].name, SFXs[i]);
        }
    }
		
	/// <summary>
	/// Unity runs Awake during AddComponent on an active object, so the new controller has
	/// registered itself and its sources before this returns.
	/// </summary>
	public static AudioController	GetAudioController() {
		if (_AudioController == null) {
			GameObject tmpGO = new GameObject();						
			Debug.Log("----------------- make new audioController ------------------");
			_AudioController = tmpGO.AddComponent<AudioController>();
		}
		
		return _AudioController;		
	}
	
	public static AudioSource GetBGMAudioSource() {
		if (_AudioController == null) {
			GameObject tmpGO = new GameObject();						
			Debug.Log("----------------- make new BGM ------------------");
			_AudioController = tmpGO.AddComponent<AudioController>();			
		}
		return _Audio_BGM;		
	}
	
	public static AudioSource GetSFXAudioSource() {
		if (_AudioController == null) {
			GameObject tmpGO = new GameObject();						
			Debug.Log("----------------- make new SFX ------------------");
			_AudioController = tmpGO.AddComponent<AudioController>();			
		}
		return _Audio_SFX;		
	}
	
	/// <summary>
	/// Zero volume is reapplied each frame while muted, so SetMusicVolume or SetSoundVolume calls
	/// made during a mute have no audible effect until the toggle restores the stored volume.
	/// </summary>
	private void Update() {
		if (!isMusicOn) {
			GetBGMAudioSource().volume = 0f;
		} 
		if (!isSoundOn) {
			GetSFXAudioSource().volume = 0f;
		}		      			
	}
			
	public static void PlayMusic(int index) {
		if (GetAudioController().BGMs != null) {
			GetBGMAudioSource().clip = GetAudioController().BGMs[index];
			PlayMusic();
		}
	}		
	
	public static void PlayMusic(AudioClip ac) {
		GetBGMAudioSource().clip = ac;
		PlayMusic();
	}
	
	public static void PlayMusic(AudioSource aus, AudioClip ac) {
		aus.clip = ac;
		PlayMusic(aus);
	}
	
	public static void PlayMusic(AudioSource aus) {
		aus.Play();
	}
	
	public static void PlayMusic() {
		GetBGMAudioSource().Play();
	}
	
	public static void StopMusic() {
		GetBGMAudioSource().Stop();
	}	
			
	public static void PauseMusic() {
		GetBGMAudioSource().Pause();
	}
			
	/// <summary>
	/// Muting stores the current volume and sets it to 0, and unmuting restores it (0.7 becomes 0,
	/// then 0.7 again); the new state is saved as "1" or "0".
	/// </summary>
	public static void ToggleMusic() {           	
		GetAudioController().isMusicOn = !GetAudioController().isMusicOn;
		if (!GetAudioController().isMusicOn) {
			GetAudioController()._beforeMuteMusicVolume = GetBGMAudioSource().volume;
			GetBGMAudioSource().volume = 0f;
		} else {
			GetBGMAudioSource().volume = GetAudioController()._beforeMuteMusicVolume;
		}
		PlayerPrefs.SetString("IsMusicOn", GetAudioController().isMusicOn ? "1" : "0");
	}
		
	public static void ToggleSound() {
		GetAudioController().isSoundOn = !GetAudioController().isSoundOn;
		if (!GetAudioController().isSoundOn) {
			GetAudioController()._beforeMuteSoundVolume = GetSFXAudioSource().volume;
			GetSFXAudioSource().volume = 0f;
		} else {
			GetSFXAudioSource().volume = GetAudioController()._beforeMuteSoundVolume;
		}
        Debug.Log("save sound " + PlayerPrefs.GetString("IsSoundOn"));
        PlayerPrefs.SetString("IsSoundOn", GetAudioController().isSoundOn ? "1" : "0");
        Debug.Log("after save sound " + PlayerPrefs.GetString("IsSoundOn"));

        // Subscribers get the new isSoundOn value after it is saved; the music toggle raises no
        // event.
        if (OnToggleSound != null)
            OnToggleSound(GetAudioController().isSoundOn);
	}
				
	public static void SetMusicVolume(float v) {
		GetBGMAudioSource().volume = v;
	}
	
	public static void SetSoundVolume(float v) {
		GetSFXAudioSource().volume = v;
	}
			
	public static void PauseSoundEff() {
		GetSFXAudioSource().Pause();
	}
			
	public static void PlaySoundEff() {
		GetSFXAudioSource().Play();
	}
			
	public static void StopSoundEff(AudioSource audioSource) {
		audioSource.Stop();
	}
	
	public static void StopSoundEff() {
		StopSoundEff(GetSFXAudioSource());
	}
	
	/// <summary>
	/// Picks a clip by its position in SFXs and does nothing while sound is off.
	/// </summary>
	public static void PlayOneShot(int index) {
        if (GetAudioController().SFXs != null && GetAudioController().isSoundOn)
        {
            GetSFXAudioSource().PlayOneShot(GetAudioController().SFXs[index]);			
		}
	}

    /// <summary>
    /// An empty name is ignored, and a name missing from sfxName makes the indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public static void PlayOneShot(string audioName)
    {
        if (GetAudioController().isSoundOn && audioName != string.Empty)
        {
            PlayOneShot(sfxName[audioName]);
        }
    }

    public static void PlayOneShot(AudioSource audioSource, string audioName)
    {
        if (GetAudioController().isSoundOn && audioName != string.Empty)
        {
            PlayOneShot(audioSource, sfxName[audioName]);
        }
    }
	
	/// <summary>
	/// Plays at a volumeScale of 1 on the shared SFX source.
	/// </summary>
	public static void PlayOneShot(AudioClip ac) {
		if (GetAudioController().isSoundOn){
			PlayOneShot(ac, 1f);						
		}
	}
	
	/// <summary>
	/// The given volume is scaled by the shared SFX volume (the SFX source's own, as PlayOneShot
	/// applies it): 0.8 at an SFX volume of 0.5 plays at 0.4.
	/// </summary>
	public static void PlayOneShot(AudioClip ac, float volume) {
		if (GetAudioController().isSoundOn) {
			GetSFXAudioSource().PlayOneShot(ac, volume);						
		}			
	}
	
	/// <summary>
	/// Plays the given source's own clip on that source, passing the shared SFX volume as the
	/// scale, so both that source's volume and the SFX volume apply.
	/// </summary>
	public static void PlayOneShot(AudioSource audioSource) {
		if (GetAudioController().isSoundOn) {			
			audioSource.PlayOneShot(audioSource.clip, GetSFXAudioSource().volume);									
		}
	}
	
	/// <summary>
	/// An audioVolume of 0.5 at an SFX volume of 0.8 gives a volumeScale of 0.4 on the given
	/// source.
	/// </summary>
	public static void PlayOneShot(AudioSource audioSource, float audioVolume) {
		if (GetAudioController().isSoundOn) {
			audioSource.PlayOneShot(audioSource.clip, audioVolume * GetSFXAudioSource().volume);
		}
	}
	
	public static void PlayOneShot(AudioSource audioSource, AudioClip ac) {
		if (GetAudioController().isSoundOn) {
			audioSource.PlayOneShot(ac, GetSFXAudioSource().volume);						
		}
	}
	
	public static void PlayOneShot(AudioSource audioSource, AudioClip ac, float audioVolume) {
		if (GetAudioController().isSoundOn) {
			audioSource.PlayOneShot(ac, audioVolume * GetSFXAudioSource().volume);						
		}
	}
		
	/// <summary>
	/// Unity plays the clip from a temporary source at pos; a volume of 0.5 at an SFX volume of 0.6
	/// plays at 0.3.
	/// </summary>
	public static void PlayClipAtPoint(AudioClip ac, Vector3 pos, float audioVolume) {
		if (GetAudioController().isSoundOn) {
			AudioSource.PlayClipAtPoint(ac, pos, audioVolume * GetSFXAudioSource().volume);
		}		
	}
	
	public static void PlayClipAtPoint(AudioClip ac, Vector3 pos) {
		if (GetAudioController().isSoundOn) {
			AudioSource.PlayClipAtPoint(ac, pos, GetSFXAudioSource().volume);						
		}		
	}
}
