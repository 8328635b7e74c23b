/// <summary>
/// An entry of Resources/XML/MiniGameNavigationData: the show map page a region is on.
/// </summary>
[System.Serializable]
public class MinigameNavigationData
{
	public string regionName;
	public int ownedPage;
}
