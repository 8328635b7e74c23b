/*
 * One comic page: a Resources path and its timed sound cues.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ComicType
{
	public string comicPath;
	public List<ComicTypeAudio> comicTypeAudio;
}
