/// <summary>
/// Names one sound number as an int constant, DIALOG_SOUND, for callers.
/// </summary>
public static class AUDIOCLIP {
	public const int DIALOG_SOUND = 6;
}
