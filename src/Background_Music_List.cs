/// <summary>
/// Names music number 0 as Title_Screen, an int constant for callers.
/// </summary>
public static class Background_Music_List {
	public const int Title_Screen = 0;
}
