/*
 * References on one shop item button that GenScrollController fills in: name, lock and price
 * texts, the thumbnail, two alternating button objects and the parent for reward rows;
 * ShareDialogBtn reads itemType and itemIndex.
 */
using UnityEngine;

public class ShareDialogBtnInfo : MonoBehaviour {
	
	#region public var
	public TextMesh itemNameText;
	public TextMesh btnText;
	
	public TextMesh unlockLvText;
	
	public TextMesh unlockLvBgText;
	
	public Renderer itemIcon;
	
	public string itemType;
	public string itemIndex;
	
	public GameObject clickBtn;
	public GameObject enableBtn;
	
	public GameObject displayGetExp;
	
	public GameObject lockItemIcon;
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
