/*
 * A modal offer for the coin doubler. Open stores a callback and shows the overlay; buying
 * notifies GameMenu and runs the callback; closing clears it.
 */
using System;
using UnityEngine;

public class PurchaseCoinsDoublerDialog : MonoBehaviour {

	private Action callbackAfterPurchasing;

	[SerializeField]
	private Transform m_transform;

	public void Open(Action callback) {
		callbackAfterPurchasing = callback;
		GameMenu.Instance.overlay.Show(m_transform, true);
		SetActive(true);
	}

	private void Close() {
		SetActive(false);
		GameMenu.Instance.overlay.Hide();
		callbackAfterPurchasing = null;
	}

	private void SetActive(bool state) {
		if (gameObject.active != state) {
			gameObject.SetActiveRecursively(state);
		}
	}

	private void OnBuyButtonClick() {
		// Without a stored callback, the buy click does nothing.
		if (callbackAfterPurchasing == null) {
			return;
		}

		GameMenu.Instance.OnCoinsDoublerButtonClick();

		callbackAfterPurchasing();
		Close();
	}

	private void OnCloseButtonClick() {
		Close();
	}
	
}
