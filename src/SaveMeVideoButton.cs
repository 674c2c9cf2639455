using UnityEngine;

public class SaveMeVideoButton : MonoBehaviour
{
	[SerializeField]
	private UILabel label;
	
	[SerializeField]
	private UILabel labelShadow;
	
	private Color labelInitialColor;
	
	[SerializeField]
	private Collider m_collider;

	private void Awake()
	{
		// The button starts disabled; the initial color is read before SetAvailable(false) sets
		// the disabled color.
		this.labelInitialColor = this.label.color;
		this.SetAvailable(false);
	}

	public void OnReset()
	{
		this.SetAvailable(VungleAd.Instance().IsVideoAvailable());
	}

	/// <summary>
	/// Available while the ad service has a video, greyed otherwise; the shadow's state tells the
	/// shown one. A started ad keeps the collider off until OnContinueAfterVideoAd.
	/// </summary>
	private void Update()
	{
		bool available = VungleAd.Instance().IsVideoAvailable();
		if (available != this.labelShadow.enabled)
		{
			this.SetAvailable(available);
		}
	}

	private void OnClick()
	{
		
		// Disabled until OnContinueAfterVideoAd, so one ad can't be started twice by repeated
		// taps.
		this.m_collider.enabled = false;
		MonoSingleton<GameMenu>.Instance.ShowVideoAd();
	}

	private void SetAvailable(bool available)
	{
		if (available)
		{
			this.label.effectStyle = UILabel.Effect.Shadow;
			this.label.color = this.labelInitialColor;
			this.labelShadow.enabled = true;
		}
		else
		{
			this.label.effectStyle = UILabel.Effect.None;
			// The disabled color comes from the main menu, so GameMenu must exist before Awake
			// runs.
			this.label.color = MonoSingleton<GameMenu>.Instance.mainMenu.disabledButtonLabelColor;
			this.labelShadow.enabled = false;
		}
		this.m_collider.enabled = available;
	}
	
	public void OnContinueAfterVideoAd()
	{
		this.m_collider.enabled = true;
	}
}
