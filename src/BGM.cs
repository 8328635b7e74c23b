/// <summary>
/// Names music number 0 as MainBGM, an int constant for callers.
/// </summary>
public static class BGM {
	public const int MainBGM = 0;
}
