/*
 * Holds scene references for one achievement row's name, level and icon.
 */
using UnityEngine;

public class AchievementInfo : MonoBehaviour
{
    public TextMesh achievementNamText;
    public TextMesh unlockLvText;
    public Renderer unlockIconRen;
}
