/// <summary>
/// A pose of a mini game: the clip to play and the camera clip to show it with.
/// </summary>
[System.Serializable]
public class ShowAnimationClass
{
	public string showAnimationName;
	public string showCamSelection;
}
