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
		// The button starts disabled; the initial color is read after SetAvailable(false) has
		// already set the disabled color.
		this.SetAvailable(false);
		this.labelInitialColor = this.label.color;
	}

	public void OnReset()
	{
	}

	private void Update()
	{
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
