/*
 * Holds scene references for a rank entry's description, title and icon.
 */
using UnityEngine;

public class RankInfo : MonoBehaviour
{
    public TextMesh descText;
    public TextMesh rankTitleText;
    public Renderer rankIcon;
}
