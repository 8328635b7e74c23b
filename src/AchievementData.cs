/// <summary>
/// Holds one achievement's unlock level, name, reward currency, reward amount and description.
/// </summary>
public class AchievementData
{
	public int	unlockLv;
	public string achievementName;
	public CurrencyType	currencyType;
	public int	amount;
	public string	desc;
}
