using UnityEngine;

/// <summary>
/// Marks an accessory prefab put on the pet, so PetSizeAndTextureController can find and remove
/// it when the pet is dressed again.
/// </summary>
public class PetAssetController : MonoBehaviour
{
}
