/*
 * Puts the texture set unlocked at the player's current level on the room's renderers, at start
 * and again whenever the shop levels up. It counts how many entries in EnviromentTextureDatas the
 * player's level has reached and uses that count minus one as the index. The list must therefore
 * be ordered by rising unlock level for the index to match. Textures are loaded from Resources by
 * adding fixed names to the entry's path, and several renderers share one texture.
 */
using UnityEngine;

public class EnviromentTextureController : MonoBehaviour {

    public Renderer wallRen;
    public Renderer floorRen;
    public Renderer tableRen;
    public Renderer sofaRen;
    public Renderer matRen;
    public Renderer pictureRen;
    public Renderer spotlightRen;
    public Renderer cushion1Ren;
    public Renderer cushion2Ren;
    public Renderer cushion3Ren;
    public Renderer cushion4Ren;

    /// <summary>
    /// Starts at -1; updateEnvTexture skips its work when the computed index is not above this
    /// value.
    /// </summary>
    private int currentUnlockTextureLv = -1;

    //=================================================================================================

    void Start() {
        updateEnvTexture();
        addListener();
    }

    //=================================================================================================

    private void addListener() {
        GameController.OnShopLevelUp += onShopLevelUp;
    }

    private void removeListener() {
        GameController.OnShopLevelUp -= onShopLevelUp;
    }

    void OnDestroy() {
        removeListener();
    }

    //=================================================================================================

    private void onShopLevelUp(int shopLv) {
        updateEnvTexture();
    }

    /// <summary>
    /// Example: unlock levels 1, 5 and 10 with player level 6 give two matches, so the result is 1;
    /// no matches give -1.
    /// </summary>
    private int checkEnvCurrentUlockLv() {
        int result = -1;
        for (int i = 0; i < GameData.EnviromentTextureDatas.Count; ++i) {
            if (GameData.GetCurrentLPlayerLv() >= GameData.EnviromentTextureDatas[i].unlockLv) {
                result += 1;
            }
        }

        return result;
    }

    private void updateEnvTexture() {
        // When no entry is unlocked the index is -1 and nothing is loaded.
        if (checkEnvCurrentUlockLv() <= currentUnlockTextureLv) {
            return;
        }

        string path = GameData.EnviromentTextureDatas[checkEnvCurrentUlockLv()].texturePath;
        wallRen.material.mainTexture = (Texture)Resources.Load(path + "scene_0");
        floorRen.material.mainTexture = (Texture)Resources.Load(path + "scene_0");
        tableRen.material.mainTexture = (Texture)Resources.Load(path + "scene_3");
        sofaRen.material.mainTexture = (Texture)Resources.Load(path + "scene_4");
        matRen.material.mainTexture = (Texture)Resources.Load(path + "scene_1");
        pictureRen.material.mainTexture = (Texture)Resources.Load(path + "scene_2");
        spotlightRen.material.mainTexture = (Texture)Resources.Load(path + "scene_1");
        cushion1Ren.material.mainTexture = (Texture)Resources.Load(path + "scene_4");
        cushion2Ren.material.mainTexture = (Texture)Resources.Load(path + "scene_4");
        cushion3Ren.material.mainTexture = (Texture)Resources.Load(path + "scene_4");
        cushion4Ren.material.mainTexture = (Texture)Resources.Load(path + "scene_4");
    }
}
