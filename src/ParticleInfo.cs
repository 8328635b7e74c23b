using UnityEngine;

/// <summary>
/// On an effect prefab: the particle systems that are played and stopped together.
/// </summary>
public class ParticleInfo : MonoBehaviour
{
	public ParticleSystem[] ownedParticleSystem;
}
