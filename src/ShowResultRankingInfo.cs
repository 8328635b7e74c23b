/*
 * Holds the rank, name and score text meshes of one ranking row for other code to fill; it has no
 * behaviour of its own.
 */
using UnityEngine;

public class ShowResultRankingInfo : MonoBehaviour {
	
	#region public var
	public TextMesh rankingText;
	public TextMesh nameText;
	public TextMesh scoreText;

	#endregion
	
	#region private var

	#endregion
	
	#region MonoBehaviour functions
	
	#endregion
	
	#region public functions

	#endregion
	
	#region private functions

	#endregion
}
