/*
 * One icon, amount and prefix row, filled after instantiation by GenScrollController and
 * ShowResultDialogViewController.
 */
using UnityEngine;

public class ShareDisplayInfo : MonoBehaviour {
	
	#region public var
	public Renderer iconRen;
	public TextMesh amount;
	public TextMesh addText;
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
