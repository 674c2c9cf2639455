// Stands in for NGUI's UISlider: a 0..1 value shown by the foreground's width; each change is sent to a receiver.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public Transform foreground;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	// The foreground's scale at value 1; taken from the foreground when left at zero.
	public Vector2 fullSize = Vector2.zero;

	private float m_value = 1f;

	public float sliderValue
	{
		get { return m_value; }
		set { Set(value, false); }
	}

	private void Start()
	{
		Set(m_value, true);
	}

	// A drag moves the value by the dragged distance over the slider's full width.
	private void OnDrag(Vector2 delta)
	{
		TakeFullSize();
		if (fullSize.x > 0f)
		{
			sliderValue = m_value + delta.x / fullSize.x;
		}
	}

	private void Set(float value, bool force)
	{
		value = Mathf.Clamp01(value);
		if (!force && Mathf.Approximately(value, m_value))
		{
			return;
		}
		m_value = value;
		TakeFullSize();
		if (foreground != null && fullSize.x > 0f)
		{
			Vector3 scale = foreground.localScale;
			foreground.localScale = new Vector3(fullSize.x * value, scale.y, scale.z);
		}
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, m_value, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void TakeFullSize()
	{
		if (fullSize == Vector2.zero && foreground != null)
		{
			fullSize = new Vector2(foreground.localScale.x, foreground.localScale.y);
		}
	}
}
