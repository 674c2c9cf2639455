/*
 * Counter that writes a formatted number to a label, a multi-label or both, and plays a scale
 * tween on each update. Awake checks the required references first.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Счётчик значения с анимацией масштаба.
/// </summary>
public class HatsValueCounter : MonoBehaviour {
	[SerializeField]
	private UILabel m_label;
	[SerializeField]
	private UIMultiLabel m_multiLabel;
	[SerializeField]
	private TweenScale m_tweenScale;

	private void Awake() {
		// Fails early unless at least one of the two labels and the tween are assigned.
		if (m_label == null && m_multiLabel == null) {
			throw new ArgumentNullException("either label or multiLabel should be set");
		}
		if (m_tweenScale == null) {
			throw new ArgumentNullException("tweenScale should be set");
		}
	}

	/**
	 * Установка нового значения счётчика.
	 */
	public void SetCount(int count) {
		string countStr = TextFormatting.FormatBigIntValueToText(count);
		if (m_label != null) {
			m_label.text = countStr;
		}
		if (m_multiLabel != null) {
			m_multiLabel.SetText(countStr);
		}
		
		// The tween plays only when the object is active, so an update while hidden just sets the
		// text.
		if (gameObject.active) {
			m_tweenScale.Play(true);
		}
	}
}
