/*
 * Controls a crocodile that chases along a named iTween path and then stays in place. While a
 * level is started, its trigger sinks the starting lilypad and, once the crocodile is in place,
 * stops wood and turtle platforms by zeroing their drift. ChaseFromShore plays the animation,
 * follows the path over 3 s, and crossfades to the attack after 1 s; finishing or cancelling the
 * chase sets inPlace.
 */
using UnityEngine;

public class Crocodile : MonoBehaviour
{
    public Transform m_cachedTransform;
    public Animation m_cachedAnimation;
    private bool inPlace;

    // chase with shore
    public GameObject motionPathObject;

    private void OnTriggerEnter(Collider other)
    {
        if (!MonoSingleton<Frog>.Instance.isLevelStarted) return;

        // Matches exact object names, including the "(Clone)" suffix that Unity gives instantiated
        // prefabs.
        switch (other.name)
        {
            case "Starting Lilypad":
                other.GetComponent<StartingLilypad>().MoveUnderWater();
                break;
            case "WoodPrefab(Clone)":
                if (inPlace) other.GetComponent<Platform>().driftSpeed = 0;
                break;
			case "TurtlePrefab(Clone)":
			    if (inPlace) other.GetComponent<Platform>().driftSpeed = 0;
			    break;
        }
    }

    public void ChaseFromShore()
    {
        m_cachedAnimation.Play();
        iTween.MoveTo(gameObject,
                      iTween.Hash("path", iTweenPath.GetPath("Crocodile Attack Path"),
                                          "time", 3f,
                                          "movetopath", false,
                                          "orienttopath", true,
                                          "oncomplete", "OnChaseCompleteOrCanceledInCrocodile",
                                          "easetype", iTween.EaseType.easeInQuad));
        // Called by name, as is the iTween oncomplete handler, so renaming either method means
        // updating its string.
        Invoke("AnimateAttack", 1f);
    }

    public void CancelChaseFromShore()
    {
        // Cancelling does something only when motionPathObject is assigned.
        if (motionPathObject != null)
        {
            iTween.Stop(gameObject);
            OnChaseCompleteOrCanceledInCrocodile();
        }
    }

    private void OnChaseCompleteOrCanceledInCrocodile()
    {
        inPlace = true;
    }

    private void AnimateAttack()
    {
        m_cachedAnimation.CrossFade("attack", 0.7f);
    }

    public void AnimateStruggle()
    {
        // Starts the struggle at quarter speed, but only if no clip is currently playing.
        if (!m_cachedAnimation.isPlaying)
        {
            m_cachedAnimation["struggle"].speed = 0.25f;
            m_cachedAnimation.Play("struggle");
        }
    }
}
