// Stands in for NGUI's UIFont: a bitmap font drawn from an atlas; a replacement font answers in its place.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField]
	private UIFont m_replacement;
	[SerializeField]
	private UIAtlas m_atlas;

	public UIFont replacement
	{
		get { return m_replacement; }
		set { m_replacement = (value == this) ? null : value; }
	}

	public UIAtlas atlas
	{
		get { return (m_replacement != null) ? m_replacement.atlas : m_atlas; }
		set
		{
			if (m_replacement != null)
			{
				m_replacement.atlas = value;
			}
			else
			{
				m_atlas = value;
			}
		}
	}
}
