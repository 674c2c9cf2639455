/*
 * Launches the game with a saved high score and best distance and checks that the main menu shows
 * them formatted, lists its main buttons and three hats, has the frog above -0.3 and has more than
 * ten platforms pooled.
 */
using UnityEngine;
using Xunit;

public class StartTests : Game
{
	[Fact]
	public void TheStartedGameShowsTheMainMenuWithTheSavedBestsAndThreeHats()
	{
		PlayerPrefs.SetInt("High Score", 1234);
		PlayerPrefs.SetInt("Highscore Distance", 567);
		PlayerPrefs.Save();

		Start();

		string screen = Screen();
		Assert.Contains("1,234\n", screen);
		Assert.Contains("567 m\n", screen);
		foreach (string button in new[] { "[JumpButton]", "[StoreButton]", "[SettingsButton]", "[StatisticsButton]", "[GameCenterButton]" })
		{
			Assert.Contains(button, screen);
		}
		Assert.Equal(3, StoreInterface.instance.GetHatCount());
		Assert.Contains("[HatsBar]\n3\n", screen);
		Assert.True(Frog.Instance.transform.position.y > -0.3f);
		Assert.True(PoolManager.poolCollections["Platforms"].GetComponentsInChildren<Platform>().Length > 10);
	}
}
