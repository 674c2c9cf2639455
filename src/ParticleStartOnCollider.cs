/*
 * Starts its particle system when a collider carrying a Crocodile enters its trigger, unless the
 * system is already playing.
 */
using UnityEngine;

public class ParticleStartOnCollider : MonoBehaviour 
{
    private ParticleSystem m_particleSystem;

    void Awake()
    {
        m_particleSystem = particleSystem;
    }

    void OnTriggerEnter(Collider other)
    {
        if (m_particleSystem.isPlaying)
            return;

        if (other.GetComponent<Crocodile>() != null)
        {
            m_particleSystem.Play();
        }
    }
}
