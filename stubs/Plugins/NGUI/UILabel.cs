// Stands in for NGUI's UILabel: a text widget that keeps its text, font and outline/shadow effect.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	private string m_text = "";
	[SerializeField]
	private UIFont m_font;
	private Effect m_effectStyle = Effect.None;
	private Color m_effectColor = Color.black;
	private Vector2 m_effectDistance = Vector2.one;

	public string text
	{
		get { return m_text; }
		set { m_text = value ?? ""; }
	}

	public UIFont font
	{
		get { return m_font; }
		set { m_font = value; }
	}

	public Effect effectStyle
	{
		get { return m_effectStyle; }
		set { m_effectStyle = value; }
	}

	public Color effectColor
	{
		get { return m_effectColor; }
		set { m_effectColor = value; }
	}

	public Vector2 effectDistance
	{
		get { return m_effectDistance; }
		set { m_effectDistance = value; }
	}
}
