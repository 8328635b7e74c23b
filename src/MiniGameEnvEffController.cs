/*
 * Cycles background materials through colours and textures. Awake starts one coroutine per entry.
 * Each step applies the current item, moves the index on with a wrap to 0, waits switchTime and
 * starts a fresh coroutine for the next step. The loop runs until the object is destroyed or
 * disabled.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class EnvMaterialInfo
{
    public Material effMaterial;
    public Color[] effColor;
    public float switchTime;
    /// <summary>
    /// currentColor is the next index to apply and changes at run time; currentTexture below works
    /// the same way.
    /// </summary>
    public int currentColor = 0;
}

[Serializable]
public class EnvAnimationInfo
{
    public Material effMaterial;
    public Texture[] animationTexture;
    public float switchTime;
    public int currentTexture = 0;
}

public class MiniGameEnvEffController : MonoBehaviour 
{
	
    public EnvMaterialInfo[] envMaterialInfo;
    public EnvAnimationInfo[] envAnimationInfo;

	// Use this for initialization
	public void Awake () 
	{
        
        for (int i = 0; i < envMaterialInfo.Length; i++)
        {
            StartCoroutine(updateEnvMaterial(i));
        }
        
        for (int i = 0; i < envAnimationInfo.Length; i++)
        {
            StartCoroutine(updateEnvAnimation(i));
        }
	}
   

    public IEnumerator updateEnvMaterial(int eff)
    {
        envMaterialInfo[eff].effMaterial.color= envMaterialInfo[eff].effColor[envMaterialInfo[eff].currentColor];
		envMaterialInfo[eff].currentColor++;

        // The index wraps after the last entry: with three colours the order is 0, 1, 2, 0.
        if (envMaterialInfo[eff].currentColor >= envMaterialInfo[eff].effColor.Length)
        {
            envMaterialInfo[eff].currentColor = 0;
        }
        yield return new WaitForSeconds(envMaterialInfo[eff].switchTime);
        StartCoroutine(updateEnvMaterial(eff));
    }
    public IEnumerator updateEnvAnimation(int eff)
    {
        envAnimationInfo[eff].effMaterial.mainTexture = envAnimationInfo[eff].animationTexture[envAnimationInfo[eff].currentTexture];
        envAnimationInfo[eff].currentTexture++;
        if (envAnimationInfo[eff].currentTexture >= envAnimationInfo[eff].animationTexture.Length)
        {
            envAnimationInfo[eff].currentTexture = 0;
        }
        // A switchTime of 0 still waits one frame before the next step.
        yield return new WaitForSeconds(envAnimationInfo[eff].switchTime);
        StartCoroutine(updateEnvAnimation(eff));
    }


}
