using System.Collections.Generic;

/// <summary>
/// One mini game stage file (Resources/XML/MiniGame/&lt;xmlName&gt;): the walk to the start, the
/// stage actions in order, and the poses picked at random at the start and at the finish.
/// </summary>
[System.Serializable]
public class StageState
{
	public List<StageAction> stageAction;
	public ShowAnimationClass[] startAnimation;
	public ShowAnimationClass[] perfectAnimation;
	public ShowAnimationClass[] successAnimation;
	public ShowAnimationClass[] failAnimation;
	public string startWalkAnimation;
	public string toStartCamSelection;
	public float walkToStartSecond;
}
