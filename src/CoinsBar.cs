/*
 * Drives the coins counter bar of the game menu. It shows and hides the bar through the inherited
 * Open and Close animations, and keeps the coin doubler icon visible only when the store reports a
 * doubler. A click on the bar opens the store's coins page. GameMenu's gameplayMode flag blocks
 * every press and click, and OnGameOver and OnReset move the bar between depth -20 and 0 while
 * keeping its x and y.
 */
using UnityEngine;

public class CoinsBar : SDAnimatedMenu
{
	public UILabel coinsValueLabel;
	public GameObject coinsDoublerIcon;

	[SerializeField]
	private TweenScale coinsIconTweenScale;
	[SerializeField]
	private TweenScale coinsValueTweenScale;

	private GameMenu gameMenu;

	public Transform m_transform;
	
	void Start()
	{
		gameMenu = MonoSingleton<GameMenu>.Instance;

		if ( StoreInterface.instance.HasCoinDoubler() )
		{
			coinsDoublerIcon.SetActiveRecursively(true);
		}
	}

	public override void OnReset()
	{
		base.OnReset();

		// Re-enabling the collider lets the bar receive OnPress and OnClick again.
		collider.enabled = true;

		m_transform.localPosition = new Vector3(m_transform.localPosition.x, m_transform.localPosition.y, 0);
	}

	public void Show(bool withAnimation)
	{
		Open( () =>
		{
			SetActive(true);
		}, withAnimation );
	}

	public void Hide(bool withAnimation)
	{
		Close( () =>
		{
			SetActive(false);
		}, withAnimation );
	}

	private void SetActive(bool state)
	{
		// The change runs only when the state really differs. Activating recursively also switches
		// the doubler icon on, so it is turned back off when no doubler is owned.
		if ( this.gameObject.active != state )
		{
			this.gameObject.SetActiveRecursively(state);

			if ( state && !StoreInterface.instance.HasCoinDoubler() )
			{
				coinsDoublerIcon.SetActiveRecursively(false);
			}
		}
	}

	void OnPress( bool isPressed )
	{
		if ( gameMenu.gameplayMode )
		{
			return;
		}

		// While the bar is held, the store's horizontal scroller is disabled, and it is enabled
		// again on release.
		gameMenu.SetStoreHorizontalScrollerEnableStateIfNeeded( !isPressed );
	}

	void OnClick()
	{
		if ( gameMenu.gameplayMode || !gameMenu.InteractionInStoreAllowed() )
		{
			return;
		}

		OpenCoinsSection();
	}
	
	public void OpenCoinsSection()
	{
		if ( gameMenu.gameplayMode )
		{
			return;
		}

		// From the main menu the store opens as from the store button, and the coins page is set
		// without the section-change animation; from an open store it animates.
		if ( gameMenu.mainMenuMode )
		{
			mainMenu.SendMessage("OnStoreButtonClick");
			gameMenu.sectionsChanging_animationMode = false;
		}
		else if ( gameMenu.storeMenu.active )
		{
			gameMenu.sectionsChanging_animationMode = true;
		}

		if ( !gameMenu.coinsTable.active )
		{
			gameMenu.OnSectionChange( this.gameObject );
		}

		// A store still closed is switched off whole again, so it opens on the coins page.
		if ( !gameMenu.storeMenu.active )
		{
			gameMenu.storeMenu.SetActiveRecursively(false);
		}
	}

	public void OnGameOver()
	{
		m_transform.localPosition = new Vector3(m_transform.localPosition.x, m_transform.localPosition.y, -20);
	}

	public void ZoomCoinsValue()
	{
		coinsIconTweenScale.Play(true);
		coinsValueTweenScale.Play(true);
	}
}
