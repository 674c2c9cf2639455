using System;
using UnityEngine;

public class StoreConfirmationDialog : MonoBehaviour
{
	[SerializeField]
	private GameMenu gameMenu;
	
	//using for simple commands
	private Action confirmationCallback;

	[SerializeField]
	private Transform m_transform;

	//overlaying logic for dialog
	public void Open(Action callback)
	{
		// Only one pending callback; opening again replaces the earlier one.
		this.confirmationCallback = callback;
		this.gameMenu.overlay.Show(m_transform, true);
		base.gameObject.SetActiveRecursively(true);
	}
	
	//and closing
	private void Close()
	{
		base.gameObject.SetActiveRecursively(false);
		this.gameMenu.overlay.Hide();
		this.confirmationCallback = null;
	}

	//if we are confirmig the simm, do this
	private void OnConfirmButtonClick()
	{
		// With no pending callback, confirming leaves the dialog open.
		if (this.confirmationCallback == null)
		{
			return;
		}
		// The callback runs before Close clears it; if the callback throws, the dialog stays open.
		this.confirmationCallback();
		this.Close();
	}
	
	private void OnCancelButtonClick()
	{
		this.Close();
	}
}
