/*
 * Keeps a share button's icons in step with the game-over dialog. Each time the button is enabled,
 * it shows the coins-for-share badge when the dialog would reward this share type, and it picks
 * the enabled or disabled main sprite by availability.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour
{
	[SerializeField]
	private GameOverDialog m_gameoverDialog;
	[SerializeField]
	private ShareType m_shareType;
	[SerializeField]
	private UISprite m_mainIcon;
	[SerializeField]
	private string m_enabledSpriteName;
	[SerializeField]
	private string m_disabledSpriteName;
	[SerializeField]
	private UISprite m_coinsForShareIcon;

	public ShareType shareType
	{
		get
		{
			return this.m_shareType;
		}
	}

	public void UpdateCoinsIconState()
	{
		this.m_coinsForShareIcon.enabled = this.m_gameoverDialog.WillGiveCoinsForShare(this.m_shareType);
	}

	public bool IsAvailable()
	{
		return true;
	}

	public void CheckAvailability()
	{
		this.m_mainIcon.spriteName = (this.IsAvailable() ? this.m_enabledSpriteName : this.m_disabledSpriteName);
	}

	protected void OnEnable()
	{
		this.UpdateCoinsIconState();
		this.CheckAvailability();
	}

	public enum ShareType
	{
		Facebook,
		Twitter,
		Instagramm
	}
}
