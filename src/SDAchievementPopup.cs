/*
 * Achievement popup that slides from just above the top of the screen down to the top edge, stays
 * for durationAfterAnimation seconds and then hides itself. Show is ignored while the popup is
 * already visible. OnTweenPositionComplete schedules Hide by name through Invoke, and OnReset
 * cancels that scheduled call before hiding immediately.
 */
using UnityEngine;

public class SDAchievementPopup : MonoBehaviour
{
    private const string HIDE_METHOD_NAME = "Hide";
    
    private float finishPosition_y;

    [SerializeField] private Transform m_transform;
    [SerializeField] private Transform m_SpriteTransform;
    [SerializeField] private UILabel m_label;
    [SerializeField] private TweenPosition m_tweenPosition;
    [SerializeField] private float durationAfterAnimation = 2;


    public void OnReset()
    {
        CancelInvoke(HIDE_METHOD_NAME);
        Hide();
    }

    private void Start ()
    {
        // Half of the screen height in UI units, minus the sprite's height. With a 640-unit screen
        // and a 100-unit sprite this is 270, and the start position is 370.
        finishPosition_y = (Screen.height * MonoSingleton<GameMenu>.Instance.mainMenu.GetPixelSize() - m_SpriteTransform.localScale.y) * 0.5f;

        m_tweenPosition.from = new Vector3(m_transform.localPosition.x, finishPosition_y + m_SpriteTransform.localScale.y, m_transform.localPosition.z);
        m_tweenPosition.to = new Vector3(m_transform.localPosition.x, finishPosition_y, m_transform.localPosition.z);
    }
    
    public void Show(string withText)
    {
        if (gameObject.active) return;

        m_label.text = withText;
        SetActive(true);
        
        // Jumping back to the start point before PlayForward makes every Show slide in from above,
        // even after an earlier run.
        m_transform.localPosition = new Vector3(m_transform.localPosition.x, finishPosition_y + m_SpriteTransform.localScale.y, m_transform.localPosition.z);
	    m_tweenPosition.PlayForward();
    }

    private void Hide()
    {
        m_tweenPosition.enabled = false;
        SetActive(false);
    }

    private void SetActive(bool state)
    {
        if (state != gameObject.active)
            gameObject.SetActiveRecursively(state);
    }

    private void OnTweenPositionComplete()
    {
        Invoke(HIDE_METHOD_NAME, durationAfterAnimation);
    }
}
