// Music and sound effects, and the sound/music switches kept in PlayerPrefs.
using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void PlaysMusicByIndexAndEffectsByIndexOrNameUntilSoundIsSwitchedOff()
	{
		// Boots first so the audio controller exists. Its BGMs and SFXs arrays are what the
		// assertions compare against by reference.
		Host.Boot();
		AudioController a = AudioController.GetAudioController();
		AudioController.PlayMusic(0);
		Assert.Same(a.BGMs[0], AudioController.GetBGMAudioSource().clip);
		Assert.True(AudioController.GetBGMAudioSource().isPlaying);
		AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
		AudioController.PlayOneShot(a.SFXs[3].name);
		// An effect played by ID index and one played by clip name land on the played list in call
		// order, so both lookups are checked against the same SFXs array.
		Assert.Equal(new[] { a.SFXs[AudioClipID.SFX_Click_Button], a.SFXs[3] }, AudioController.GetSFXAudioSource().played);

		bool? heard = null;
		AudioController.OnToggleSound += on => heard = on;
		// The volume is set before switching off, so switching back on can be shown to restore 0.6
		// and not some default.
		AudioController.SetSoundVolume(0.6f);
		AudioController.ToggleSound();
		Assert.Equal(false, heard);
		Assert.Equal("0", PlayerPrefs.GetString("IsSoundOn"));
		Assert.Equal(0f, AudioController.GetSFXAudioSource().volume);
		AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);
		AudioController.PlayOneShot(a.SFXs[3].name);
		// The count stays 2: while sound is off, neither kind of lookup adds to the played list.
		Assert.Equal(2, AudioController.GetSFXAudioSource().played.Count);
		AudioController.ToggleSound();
		Assert.Equal(0.6f, AudioController.GetSFXAudioSource().volume);
		AudioController.PlayOneShot(AudioClipID.SFX_Click_Button);   // heard at the SFX volume, once
		// A one-shot plays at the SFX volume times its scale: 0.6 here, and 0.6 × 0.5 = 0.3 below.
		// The float products are compared to four places.
		Assert.Equal(0.6f, AudioController.GetSFXAudioSource().oneShotVolume, 4);
		AudioController.PlayOneShot(a.SFXs[3], 0.5f);
		Assert.Equal(0.3f, AudioController.GetSFXAudioSource().oneShotVolume, 4);
		Assert.Equal("1", PlayerPrefs.GetString("IsSoundOn"));
	}

	[Fact]
	public void SavedSwitchesAreAppliedAtStartAndMutedMusicStaysSilent()
	{
		Host.Fresh();
		// The saved switch is written before the boot scene is built, so the controller starts
		// with music off, while sound, never saved, comes up on.
		PlayerPrefs.SetString("IsMusicOn", "0");
		Program.BuildBootScene();
		AudioController a = AudioController.GetAudioController();
		Assert.False(a.isMusicOn);
		Assert.True(a.isSoundOn);
		AudioController.SetMusicVolume(0.5f);
		Engine.Step();
		// One frame after asking for 0.5, the BGM source is still at 0 because music is off.
		Assert.Equal(0f, AudioController.GetBGMAudioSource().volume);
		AudioController.ToggleMusic();
		Assert.Equal("1", PlayerPrefs.GetString("IsMusicOn"));
		// Switching music on saves "1", and the BGM volume becomes 1, not the 0.5 asked for
		// earlier.
		Assert.Equal(1f, AudioController.GetBGMAudioSource().volume);

	}
}
