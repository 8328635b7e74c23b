/*
 * Holds the unlock level and Resources path prefix of one room texture set.
 */
using UnityEngine;

public class EnviromentTextureData {

    public int unlockLv;
    public string texturePath;

    //=================================================================================================
}
