// The loading scene: the objects kept across loads, the shader warm-up and the manager that loads the game scene.
public static class LoadingScene
{
	public static void Build()
	{
		// StoreInterface wakes first: the game scene's menus read the store in their Awake.
		SceneTools.New("StoreInterface", null, typeof(StoreInterface));
		SceneTools.New("AnalyticsInterface", null, typeof(AnalyticsInterface));
		SceneTools.New("VungleAdListener", null, typeof(VungleAdListener));
		SceneTools.New("FlurryAnalyticsListener", null, typeof(FlurryAnalyticsListener));
		SceneTools.New("GameInitializer", null, typeof(GameInitializer));
		SceneTools.New("LoadingManager", null, typeof(LoadingManager));
	}
}
