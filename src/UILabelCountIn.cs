using System;
using UnityEngine;

/// <summary>
/// Надпись с анимацией наращивания значения.
/// </summary>
public class UILabelCountIn : UIMultiLabel {
	private bool m_active;
	private int m_valueTo;
	private float m_time;
	private float m_delay;
	private float m_currentValue;
	private int m_valueFrom;
	private Action m_finishCallback;

	public void SetValue(int valueFrom, int valueTo, float time, float delay = 0, Action finishCallback = null) {
		m_currentValue = valueFrom;
		m_valueFrom = valueFrom;
		m_valueTo = valueTo;
		m_time = time;
		m_delay = delay;
		m_finishCallback = finishCallback;

		// A count-down or equal range is not animated: the start value becomes the target and the
		// next Update finishes at once.
		if (m_valueTo <= valueFrom) {
			m_time = 0;
			m_currentValue = valueTo;
		}

		SetText((int) m_currentValue);
		m_active = true;
	}

	private void Update() {
		// Нет анимации
		if (!m_active) {
			return;
		}

		// Задержка
		if (m_delay > 0f) {
			m_delay -= Time.deltaTime;
			return;
		}

		// Повышение значения за текущий кадр
		if (Mathf.Approximately(m_time, 0) || m_currentValue >= m_valueTo) {
			SetText(m_valueTo);
			if (m_finishCallback != null) {
				// Called once, on the frame the target is reached, after the final text is set.
				m_finishCallback();
			}
			m_active = false;
		} else {
			SetText((int) m_currentValue);
			// Rate is the range over m_time per second; e.g. 0 to 300 over 0.6 s adds 500 per second.
			m_currentValue += ((m_valueTo - m_valueFrom)/m_time)*Time.deltaTime;
		}
	}
}
