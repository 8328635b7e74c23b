/// <summary>
/// Pairs an experience type with the amount of that experience gained.
/// </summary>
public class ExpInfo
{
	public ExpType		expType;
	public int			getExp;
}
