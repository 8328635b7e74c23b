/*
 * Copies the main camera's rotation every frame, after other updates run.
 */
using UnityEngine;

public class AlignWithMainCam : MonoBehaviour
{
	private void LateUpdate()
	{
		if (Camera.main)
		{
			transform.eulerAngles = Camera.main.transform.eulerAngles;
		}
	}
}
