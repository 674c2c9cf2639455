/*
 * Writes one text to every UILabel under this object. The label list is built in Awake or on the
 * first SetText. Subclasses override SetText(int) to change how numbers are formatted.
 */
using System;
using UnityEngine;

/// <summary>
/// Задаёт один текст всем дочерним надписям.
/// </summary>
public class UIMultiLabel : MonoBehaviour {
	protected UILabel[] m_labels;

	protected virtual void Awake() {
		if (m_labels == null) {
			RefreshLabelsList();
		}
	}

	public void RefreshLabelsList() {
		// Passing true also collects inactive children, so hidden labels are kept in step too.
		m_labels = GetComponentsInChildren<UILabel>(true);
		if (m_labels.Length == 0) {
			throw new ApplicationException("UiMultiLabel should be set on UILabel object");
		}
	}

	public void SetText(string text) {
		// Builds the list if SetText runs before Awake.
		if (m_labels == null) {
			RefreshLabelsList();
		}
		for (int i = 0; i < m_labels.Length; i++) {
			m_labels[i].text = text;
		}
	}

	public virtual void SetText(int value) {
		SetText(TextFormatting.FormatBigIntValueToText(value));
	}
}
