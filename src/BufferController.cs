/*
 * On Start, unloads resource assets, then loads the scene named in static nextScene.
 */
using UnityEngine;

public class BufferController : MonoBehaviour
{
	public static string nextScene;
	// Use this for initialization
	void Start ()
	{
		goToScene();
	}
	
	public void goToScene(){
		OptimizationUtils.UnloadResourceAssets(260);
		LoadScene.LoadLevel(nextScene);
	}
}
