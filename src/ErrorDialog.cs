/*
 * Shows a localized error message over the game menu's overlay when the store reports that billing
 * is unsupported or that an unexpected error occurred. It does this only while the menu is in real
 * money purchase mode.
 */
using UnityEngine;
using Soomla;
 
public class ErrorDialog : MonoBehaviour
{
	private const string BILLING_ERROR_LOCALIZATION_KEY = "ERROR_MESSAGE_1";
	private const string UNEXPECTED_ERROR_LOCALIZATION_KEY = "ERROR_MESSAGE_2";

	[SerializeField]
	private UILabel messageLabel;
	private bool isOpen;
	
	private GameMenu gameMenu;

	[SerializeField]
	private Transform m_transform;
	
	void Start()
	{
		// These subscriptions are paired with the removals in OnDestroy.
		Soomla.Events.OnBillingNotSupported += OnBillingNotSupported;
		Soomla.Events.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;

		gameMenu = MonoSingleton<GameMenu>.Instance;
	}

	void OnDestroy()
	{
		Soomla.Events.OnBillingNotSupported -= OnBillingNotSupported;
		Soomla.Events.OnUnexpectedErrorInStore -= OnUnexpectedErrorInStore;
	}

	private void Open(string text)
	{
		// Because of isOpen, a second error arriving while the dialog is open leaves the first
		// message in place, and Close likewise runs only once.
		if ( !isOpen )
		{
			gameMenu.overlay.Show( m_transform, true );
			messageLabel.text = text;
			this.gameObject.SetActiveRecursively(true);
			isOpen = true;
		}
	}

	private void Close()
	{
		if ( isOpen )
		{
			this.gameObject.SetActiveRecursively(false);
			gameMenu.overlay.Hide();
			gameMenu.OnErrorDialogClose();
			isOpen = false;
		}
	}

	void OnCloseButtonClick()
	{
		Close();
	}

	private void OnBillingNotSupported()
	{
		if ( MonoSingleton<GameMenu>.Instance.realMoneyPurchaseMode )
		{
			string localization = Language.Get(BILLING_ERROR_LOCALIZATION_KEY);
			Open( localization );
		}
	}

	private void OnUnexpectedErrorInStore(string error)
	{
		if ( MonoSingleton<GameMenu>.Instance.realMoneyPurchaseMode )
		{
			// The store's error string is not shown; the generic localized message is shown
			// instead.
			string localization = Language.Get(UNEXPECTED_ERROR_LOCALIZATION_KEY);
			Open( localization );
		}
	}	
}
