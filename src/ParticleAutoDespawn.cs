/*
 * Pools or deletes its object once the particle system and all its children finish.
 */
using UnityEngine;

public class ParticleAutoDespawn : MonoBehaviour 
{
	public void Update()
	{
	    if (!gameObject.particleSystem.IsAlive(true))
	    {
	        Pool.DespawnOrDelete(gameObject);
	    }
	}
}
