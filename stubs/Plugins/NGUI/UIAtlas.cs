// Stands in for NGUI's UIAtlas: a sprite atlas prefab; a replacement atlas answers in its place.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField]
	private UIAtlas m_replacement;
	[SerializeField]
	private float m_pixelSize = 1f;
	[SerializeField]
	private Material m_spriteMaterial;

	public UIAtlas replacement
	{
		get { return m_replacement; }
		set { m_replacement = (value == this) ? null : value; }
	}

	public float pixelSize
	{
		get { return (m_replacement != null) ? m_replacement.pixelSize : m_pixelSize; }
		set
		{
			if (m_replacement != null)
			{
				m_replacement.pixelSize = value;
			}
			else
			{
				m_pixelSize = value;
			}
		}
	}

	public Material spriteMaterial
	{
		get { return (m_replacement != null) ? m_replacement.spriteMaterial : m_spriteMaterial; }
		set
		{
			if (m_replacement != null)
			{
				m_replacement.spriteMaterial = value;
			}
			else
			{
				m_spriteMaterial = value;
			}
		}
	}
}
