/*
 * Turns drags into at most one swipe per press. The first drag step whose y delta reaches ±20
 * calls the frog's swipe up or down, and releasing resets the flag.
 */
using UnityEngine;

public class SwipeRecognizer : MonoBehaviour
{
    private const float MIN_SWIPE_DELTA_Y = 20.0f;

    private bool m_wasSwipe;

	private void OnPress(bool isDown)
	{
		if (!isDown)
		{
			m_wasSwipe = false;
		}
	}

    private void OnDrag(Vector2 delta)
    {
        if (!m_wasSwipe)
        {
            if (delta.y >= MIN_SWIPE_DELTA_Y)
            {
                m_wasSwipe = true;
                OnSwipeUp();
            }
            else if (delta.y <= -MIN_SWIPE_DELTA_Y)
            {
                m_wasSwipe = true;
                OnSwipeDown();
            }
        }
    }

    private void OnSwipeUp()
    {
        Frog.Instance.OnSwipeUp();
    }

    private void OnSwipeDown()
    {
        Frog.Instance.OnSwipeDown();
    }
}
