//implemention of main menu
public class StartMenu : SDAnimatedMenu
{
	public override void OnReset()
	{
		//parent thing
		base.OnReset();
		// In shopping startup mode the start menu is marked closed, so it is not treated as open.
		if (MonoSingleton<GameMenu>.Instance.gameStartupMode == MainMenu.EStartupMode.Shopping)
		{
			//close menu, if need to load when shopping was sown first
			this.openState = false;
		}
	}
}
