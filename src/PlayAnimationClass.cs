/// <summary>
/// A requested clip as AnimationController keeps it: its name, whether its bundled props are
/// shown, and the cross-fade time.
/// </summary>
[System.Serializable]
public class PlayAnimationClass
{
	public string animationName;
	public bool useBundle;
	public float crossTime;
}
