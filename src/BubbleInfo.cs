using UnityEngine;

public class BubbleInfo : MonoBehaviour
{
	/// <summary>
	/// The single mesh whose material shows the task icon.
	/// </summary>
	public Renderer displayIcon; // just one mesh :) conveniencse
}
