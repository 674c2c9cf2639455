/*
 * A store tab button that marks itself selected by swapping its sprite to the enabled name. A
 * click selects it, which saves its number through the controller, and then has the controller
 * switch the gear category and deselect the other buttons.
 */
using UnityEngine;

public class AccessoriesButton : MonoBehaviour 
{
	[SerializeField] private UISprite buttonSprite;
	[SerializeField] private string enabledSpriteName;
	[SerializeField] private string disabledSpriteName;
	[SerializeField] private int buttonNumber;
	[SerializeField] private AccessoriesController accessoriesController;

	private void OnClick()
	{
        if (!MonoSingleton<GameMenu>.Instance.InteractionInStoreAllowed())
            return;

		// Select returns false when the sprite already shows the enabled name, so a repeated click
		// neither notifies the controller nor plays a sound.
		if(Select())
		{
			accessoriesController.OnAccessoriesButtonClick(buttonNumber);
            MonoSingleton<GameMenu>.Instance.backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
		}
	}
	
	public bool Select()
	{
		if(buttonSprite.spriteName != enabledSpriteName)
		{
			buttonSprite.spriteName = enabledSpriteName;
			buttonSprite.MakePixelPerfect();
			accessoriesController.SaveSubsectionMode(buttonNumber);
			return true;
		}
		return false;
	}

	public void Deselect()
	{
		if(buttonSprite.spriteName != disabledSpriteName)
		{
			buttonSprite.spriteName = disabledSpriteName;
			buttonSprite.MakePixelPerfect();
		}
	}
}
