// Stands in for NGUI's UISprite: a widget showing one sprite of an atlas, with a fill amount.
using UnityEngine;

public class UISprite : UIWidget
{
	private UIAtlas m_atlas;
	private string m_spriteName = "";
	private float m_fillAmount = 1f;

	public UIAtlas atlas
	{
		get { return m_atlas; }
		set { m_atlas = value; }
	}

	public string spriteName
	{
		get { return m_spriteName; }
		set { m_spriteName = value; }
	}

	public float fillAmount
	{
		get { return m_fillAmount; }
		set { m_fillAmount = Mathf.Clamp01(value); }
	}
}
