/*
 * Hat bar in the menu. It is blocked during gameplay and opens the coin section of the store when
 * clicked. OnGameOver moves it to z = -20 and shows it animated, and OnReset puts it back at z = 0
 * with its collider turned back on.
 */
using UnityEngine;

/// <summary>
/// Панель шляп в меню.
/// </summary>
public class HatsBar : SDAnimatedMenu {
	public Transform m_transform;
	private GameMenu gameMenu;

	private void Start() {
		gameMenu = GameMenu.Instance;
	}
	
    public override void OnReset() {
        base.OnReset();
        collider.enabled = true;
        m_transform.localPosition = new Vector3(m_transform.localPosition.x, m_transform.localPosition.y, 0);
    }
	
	/// <summary>
	/// While the bar is held, the store's horizontal scroller is switched off; on release it is
	/// switched back on.
	/// </summary>
	private void OnPress(bool isPressed) {
		// Запрещено в игре
		if (gameMenu.gameplayMode) {
			return;
		}
	
		// Скролл по магазину
		gameMenu.SetStoreHorizontalScrollerEnableStateIfNeeded(! isPressed);
	}

	private void OnClick() {
		// Запрещено в игре
		if (gameMenu.gameplayMode || !gameMenu.InteractionInStoreAllowed()) {
			return;
		}

		// переключение на окно[x] монет
		gameMenu.coinsBar.OpenCoinsSection();
	}

	public void Show(bool withAnimation) {
		Open(() => { SetActive(true); }, withAnimation);
	}

	/// <summary>
	/// The callbacks change activation only when the state differs, so a repeated Show or Hide
	/// doesn't reactivate the object.
	/// </summary>
	public void Hide(bool withAnimation) {
		Close(() => { SetActive(false); }, withAnimation);
	}

	private void SetActive(bool state) {
		if (state != gameObject.active) {
			gameObject.SetActiveRecursively(state);
		}
	}

	public void OnGameOver() {
		m_transform.localPosition = new Vector3(m_transform.localPosition.x, m_transform.localPosition.y, -20);

		Show(true);
	}
}
