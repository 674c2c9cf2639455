// The level table (the engine's build settings): the two scenes of the game, built in code.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.Levels["LoadingScene"] = LoadingScene.Build;
		Engine.Levels["GameScene"] = GameScene.Build;
	}
}
