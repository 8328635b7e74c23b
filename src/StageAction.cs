using System.Collections.Generic;

/// <summary>
/// One stage of a mini game: the walk clip and camera, the walk's length in seconds, and the tap
/// targets spawned during it.
/// </summary>
[System.Serializable]
public class StageAction
{
	public string walkAnimation;
	public string camSelection;
	public float walkToTargetSecond;
	public List<ActionTapTarget> actionTapTarget;
}
