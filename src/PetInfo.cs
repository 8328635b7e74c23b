/*
 * Holds inspector references to one pet's renderer and its head, neck, clothes, tail and collar
 * objects.
 */
using UnityEngine;

public class PetInfo : MonoBehaviour
{
    public Renderer petRenderer;
    public GameObject headAsset;
    public GameObject neckAsset;
    public GameObject clothesAsset;
    public GameObject tailAsset;
    public GameObject clothesCollar;
}
