// Stands in for NGUI's UIPanel: the widgets under it are drawn (here: listed) only while its object is active.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	private Vector4 m_clipRange = Vector4.zero;

	public Vector4 clipRange
	{
		get { return m_clipRange; }
		set { m_clipRange = value; }
	}

	// NGUI rebuilds its draw calls here; nothing is drawn in this stand-in.
	public void Refresh()
	{
	}
}
