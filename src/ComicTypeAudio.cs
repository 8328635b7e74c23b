/*
 * One sound cue, played playTime seconds after its comic page opens.
 */
using UnityEngine;

[System.Serializable]
public class ComicTypeAudio
{
	public string audioName;
	public float playTime;
}
