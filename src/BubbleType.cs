/// <summary>
/// Three bubble kinds as distinct int constants, numbered 0 to 2.
/// </summary>
public static class BubbleType {
	public const int Food = 0;
	public const int Play = 1;
	public const int Jobs = 2;
}
