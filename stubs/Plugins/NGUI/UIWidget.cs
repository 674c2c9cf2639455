// Stands in for NGUI's UIWidget: the base of labels and sprites; it keeps colour, alpha and depth.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	private Color m_color = Color.white;
	private int m_depth;

	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public float alpha
	{
		get { return m_color.a; }
		set
		{
			Color c = m_color;
			c.a = value;
			m_color = c;
		}
	}

	public int depth
	{
		get { return m_depth; }
		set { m_depth = value; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	// The widget's size in units of its transform's scale: a sprite's pixel size is its localScale.
	public virtual Vector2 relativeSize
	{
		get { return Vector2.one; }
	}

	// Nothing is drawn here, so there is no pixel grid to snap to.
	public virtual void MakePixelPerfect()
	{
	}
}
