/*
 * Holds scene references for one collection row's name, level and icon.
 */
using UnityEngine;

public class CollectionInfo : MonoBehaviour
{
    public TextMesh animationNameText;
    public TextMesh unlockLvText;
    public Renderer unlockIcon;
}
