/*
 * Plays a quarter-second zoom-and-fade on a copy of a UI object, then destroys the copy. RunFor
 * clones the source under the same parent with the same local transform and adds this component.
 * The copy then grows from its original scale toward double and fades its child labels, timed with
 * real time so the effect ignores time scale.
 */
using UnityEngine;

public class UIEffectZoomExplode : MonoBehaviour
{
    private const float m_explodeTime = 0.25f;
    private const float m_explodeScale = 2f;

    private Transform m_cachedTransform;
    private float m_endTime = 0;
    private Vector3 m_originalScale;
    private UILabel[] m_labels;

    void Awake()
    {
        m_cachedTransform = transform;
        m_originalScale = m_cachedTransform.localScale;
        m_labels = GetComponentsInChildren<UILabel>();
    }

    void Start()
    {
        m_endTime = Time.realtimeSinceStartup + m_explodeTime;
    }

    void Update()
    {
        // Elapsed time is counted from Start. At 0.125 seconds the progress is 0.5, the scale is
        // 1.5 and the label alpha is 0.5.
        float elapsed = m_explodeTime - (m_endTime - Time.realtimeSinceStartup);
        float progress = elapsed / m_explodeTime;
        float scale = Mathf.Lerp(1f, m_explodeScale, progress);

        m_cachedTransform.localScale = m_originalScale * scale;

        for (int i = 0; i < m_labels.Length; ++i)
        {
            m_labels[i].alpha = 1f - progress;
        }

        if (elapsed >= m_explodeTime)
        {
            Destroy(gameObject);
        }
    }

    public static void RunFor(GameObject source)
    {
        GameObject clone = (GameObject)Instantiate(source);
        Transform cloneTransform = clone.transform;
        Transform transformSource = source.transform;
        cloneTransform.parent = transformSource.parent;
        cloneTransform.localPosition = transformSource.localPosition;
        cloneTransform.localRotation = transformSource.localRotation;
        cloneTransform.localScale = transformSource.localScale;
        clone.AddComponent<UIEffectZoomExplode>();
    }
}
