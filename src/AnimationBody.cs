using UnityEngine;

/// <summary>
/// Marks the child of the pet that holds its Animation; AnimationController finds it with
/// GetComponentInChildren and plays clips on its animation.
/// </summary>
public class AnimationBody : MonoBehaviour
{
}
