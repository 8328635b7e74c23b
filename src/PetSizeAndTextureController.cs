/*
 * Builds the pet shown under this object. A pet prefab is loaded from Resources, its materials and
 * attachment points are cached, and then genPetItem applies each item category by swapping
 * textures or spawning prefabs at those points. genPet picks either a fixed item set or the
 * current pet data, and changePetItem later reapplies a single category. OnRemovePet fires before
 * the pet is torn down and OnFinishGen after all five categories are applied, so listeners see a
 * complete pet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PetSizeAndTextureController : MonoBehaviour
{
    /// <summary>
    /// Resources paths of pet prefabs. genOwnPet indexes this by GameController.GetPetGenSize() and
    /// genElvis always uses element 0, so it must hold at least one entry.
    /// </summary>
    public string[] ownedPet;
    public GameObject genedPet;
    /// <summary>
    /// Cached from the spawned pet's renderer: headMat is material slot 1, while bodyMat and
    /// clothesMat are both taken from slot 0, so clothes decals and body skin are written to the
    /// same slot.
    /// </summary>
    Material headMat;
    Material bodyMat;
    Material clothesMat;
    /// <summary>
    /// Attachment points read from the spawned pet's PetInfo; getTransform maps item categories
    /// onto them.
    /// </summary>
    Transform headAssetTran;
    Transform neckAssetTran;
    Transform tailAssetTran;
    Transform clothesAssetTran;
    Transform clothesCollarTran;

    /// <summary>
    /// Currently spawned item instances, replaced in place by enableItem through ref parameters;
    /// backAsset holds the second clothes prefab placed at the collar point.
    /// </summary>
    GameObject headAsset, neckAsset, tailAsset, clothesAsset, backAsset;
    
    public static event Action OnFinishGen;
    public static event Action OnRemovePet;

    /// <summary>
    /// Fixed item names that genElvis applies; each is a key into GameData.PetAssetDatas.
    /// </summary>
    string elvisClothes = "Clothes_18";
    string elvisSkins = "Skins_5";
    string elvisCollars = "Collars_0";
    string elvisHats = "Hats_12";
    string elvisTails = "Tails_4";

    void Start()
    {

    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install without the firstGame
    /// flag gets the fixed genElvis set instead of the saved pet data.
    /// </summary>
    public void genPet()
    {
        if (PlayerPrefs.GetInt("firstGame") == 0)
        {
            genElvis();
        }
        else
        {
            genOwnPet();
        }
    }

    /// <summary>
    /// Replaces any existing pet with the prefab at ownedPet[GameController.GetPetGenSize()], then
    /// applies the current pet data. Materials and transforms must be cached before the genPetItem
    /// calls, since each category reads them.
    /// </summary>
    public void genOwnPet()
    {
        if (genedPet != null)
        {
            Destroy(genedPet);
        }

        int petGenSize = GameController.GetPetGenSize();

        genedPet = Instantiate(Resources.Load(ownedPet[petGenSize])) as GameObject;
        
        // The pet is parented under this object and placed at a fixed local offset with zero
        // rotation, so it follows this controller's transform.
        genedPet.transform.parent = gameObject.transform;
        genedPet.transform.localPosition = new Vector3(0, 0, -0.26f);
        genedPet.transform.localEulerAngles = Vector3.zero;

        PetInfo petInfo = genedPet.GetComponent<PetInfo>();
        headMat = petInfo.petRenderer.materials[1];
        bodyMat = petInfo.petRenderer.materials[0];
        clothesMat = petInfo.petRenderer.materials[0];

        headAssetTran = petInfo.headAsset.transform;
        neckAssetTran = petInfo.neckAsset.transform;
        tailAssetTran = petInfo.tailAsset.transform;
        clothesAssetTran = petInfo.clothesAsset.transform;
        clothesCollarTran = petInfo.clothesCollar.transform;

        // All five categories run before OnFinishGen fires, and each writes to its own material
        // property or attachment point.
        genPetItem("Clothes", GameData.CurrentPetData.clothes);
        genPetItem("Collars", GameData.CurrentPetData.collars);
        genPetItem("Skins", GameData.CurrentPetData.skins);
        genPetItem("Hats", GameData.CurrentPetData.hats);
        genPetItem("Tails", GameData.CurrentPetData.tails);

        if (OnFinishGen != null)
        {
            OnFinishGen.Invoke();
        }
    }

    /// <summary>
    /// Same steps as genOwnPet, except the prefab is always ownedPet[0] and the item names come
    /// from the fixed elvis fields instead of GameData.CurrentPetData.
    /// </summary>
    public void genElvis()
    {
        if (genedPet != null)
        {
            Destroy(genedPet);
        }


        int petGenSize = 0;

        genedPet = Instantiate(Resources.Load(ownedPet[petGenSize])) as GameObject;
        genedPet.transform.parent = gameObject.transform;
        genedPet.transform.localPosition = new Vector3(0, 0, -0.26f);
        genedPet.transform.localEulerAngles = Vector3.zero;

        PetInfo petInfo = genedPet.GetComponent<PetInfo>();
        headMat = petInfo.petRenderer.materials[1];
        bodyMat = petInfo.petRenderer.materials[0];
        clothesMat = petInfo.petRenderer.materials[0];

        headAssetTran = petInfo.headAsset.transform;
        neckAssetTran = petInfo.neckAsset.transform;
        tailAssetTran = petInfo.tailAsset.transform;
        clothesAssetTran = petInfo.clothesAsset.transform;
        clothesCollarTran = petInfo.clothesCollar.transform;

        genPetItem("Clothes", elvisClothes);
        genPetItem("Collars", elvisCollars);
        genPetItem("Skins", elvisSkins);
        genPetItem("Hats", elvisHats);
        genPetItem("Tails", elvisTails);

      
        if (OnFinishGen != null)
        {
            OnFinishGen.Invoke();
        }
    }



    /// <summary>
    /// Full rebuild: listeners get OnRemovePet while the old pet still exists, then genPet creates
    /// and dresses a new one.
    /// </summary>
    public void changePet()
    {
        removeOldPet();
        genPet();
    }

    /// <summary>
    /// DestroyImmediate removes the pet at once, so the genPet call that follows in changePet sees
    /// genedPet as null and does not queue a second destroy.
    /// </summary>
    public void removeOldPet()
    {
        if (genedPet != null)
        {
            if (OnRemovePet != null)
            {
                OnRemovePet.Invoke();
            }
            DestroyImmediate(genedPet);
        }
    }

    /// <summary>
    /// Destroys the previous instance held in itemGO. If path is non-empty, it then instantiates
    /// the prefab at path under the transform chosen by itemType, with zero local position and
    /// rotation and unit scale. An empty path therefore removes the item and spawns nothing.
    /// </summary>
    void enableItem(ref GameObject itemGO, string path, string itemType)
    {
        if (itemGO != null)
        {
            Destroy(itemGO);
        }
        
        if (path != string.Empty)
        {
            itemGO = Instantiate(Resources.Load(path)) as GameObject;
            Transform parant = getTransform(itemType);
            itemGO.transform.parent = parant;
            itemGO.transform.localPosition = Vector3.zero;
            itemGO.transform.localEulerAngles = Vector3.zero;
            itemGO.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Maps an item category to its cached attachment point. Unknown categories, Skins included,
    /// return null, which leaves a spawned item with no parent.
    /// </summary>
    Transform getTransform(string itemType)
    {

        switch (itemType)
        {
            case "Clothes":
                return clothesAssetTran;
            case "Collars":
                return neckAssetTran;
            case "Hats":
                return headAssetTran;
            case "Tails":
                return tailAssetTran;
			case "ClothesCollar":
				return clothesCollarTran;
            default:
                return null;
        }
    }

    /// <summary>
    /// Reapplies one category after the pet exists; GameData.GetFullName turns the type and index
    /// into the key used by GameData.PetAssetDatas.
    /// </summary>
    public void changePetItem(string itemType, string itemIndex)
    {
        genPetItem(itemType, GameData.GetFullName(itemType, itemIndex));
    }

    /// <summary>
    /// Each itemName is a key into GameData.PetAssetDatas, whose list layout depends on the
    /// category. This requires genOwnPet or genElvis to have cached the materials and transforms
    /// first.
    /// </summary>
    void genPetItem(string itemType, string itemName)
    {
        switch (itemType)
        {
            case "Clothes":
                // For clothing, entry 0 is the decal texture, which is set on the body material
                // slot.
                string path = GameData.PetAssetDatas[itemName][0];
                clothesMat.SetTexture("_DecalTex", Resources.Load(path) as Texture);

                // Clears every PetAssetController object under the previous back and clothes items
                // before new ones are spawned.
                if (backAsset != null)
                {
                    PetAssetController[] petAssetControllers = backAsset.GetComponentsInChildren<PetAssetController>();
                    for (int i = 0; i < petAssetControllers.Length; i++)
                    {
                        Destroy(petAssetControllers[i].gameObject);
                    }
                }

                    if (clothesAsset != null)
                    {
                        PetAssetController[] petAssetControllers = clothesAsset.GetComponentsInChildren<PetAssetController>();
                        for (int i = 0; i < petAssetControllers.Length; i++)
                        {
                            Destroy(petAssetControllers[i].gameObject);
                        }
                    }
          

                // Entry 1 is a prefab for the clothes point and entry 2 a prefab for the collar
                // point. With three entries, i=1 spawns clothesAsset and i=2 spawns backAsset.
                // With one entry only the decal changes, and the cleared objects are not replaced.
                if (GameData.PetAssetDatas[itemName].Count > 1)
                {
                    for (int i = 1; i < GameData.PetAssetDatas[itemName].Count; i++)
                    {
                        if (i == 1)
                        {
                            enableItem(ref clothesAsset, GameData.PetAssetDatas[itemName][1], itemType);
                        }
                        else
                        {
                            enableItem(ref backAsset, GameData.PetAssetDatas[itemName][2], "ClothesCollar");
                        }
                    }
                }

                break;
            case "Collars":
                // Collars, Tails and Hats each use only entry 0, as a prefab path.
                enableItem(ref neckAsset, GameData.PetAssetDatas[itemName][0], itemType);
                break;
            case "Skins":
                // Skins lists two textures: entry 0 goes to the head material (slot 1) and entry 1
                // to the body material (slot 0).
                List<string> skins = GameData.PetAssetDatas[itemName];

                string headSkin = skins[0];
                string bodySkin = skins[1];

                headMat.mainTexture = Resources.Load(headSkin) as Texture;
                bodyMat.mainTexture = Resources.Load(bodySkin) as Texture;
                break;
            case "Tails":
                enableItem(ref tailAsset, GameData.PetAssetDatas[itemName][0], itemType);
                break;
            case "Hats":
                
                enableItem(ref headAsset, GameData.PetAssetDatas[itemName][0], itemType);
                break;

        }
    }



}
