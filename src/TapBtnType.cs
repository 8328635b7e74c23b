using UnityEngine;

/// <summary>
/// On each hit zone collider of a mini game button: the button it belongs to and which zone it is.
/// </summary>
public class TapBtnType : MonoBehaviour
{
	public GameObject orgGameObject;
	public TapTargetType tapTargetType;
}
