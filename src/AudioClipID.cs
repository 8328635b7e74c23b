/// <summary>
/// Int sound IDs; OptionsController passes these to AudioController.PlayOneShot for clicks and
/// closes.
/// </summary>
public static class AudioClipID {
	public const int SFX_Close_Button = 5;
	public const int SFX_Click_Button = 6;
	public const int SFX_Make_Purchase = 6;
}
