/*
 * Each test starts as a returning player through StartSeen and drives the game only through the
 * Game helpers: clicks by object name, waits in game seconds, and the text of Screen, which lists
 * buttons by name in brackets. The local helpers end a run: DieInRun runs frames until the save-me
 * offer is up, and JumpDieAndSayNo goes on to the game-over dialog. Checks read the hat and coin
 * balances from the store, PlayerPrefs keys, Time.timeScale and the frog's position.
 */
using System;
using System.Linq;
using Soomla;
using UnityEngine;
using Xunit;

/// <summary>
/// Pause, restart, the save-me offer after a death (hats, bought hats, a video) and the game-over
/// dialog with its buttons, name field, offer and sharing.
/// </summary>
public class GameOverTests : Game
{
	// Jumps in and plays on, hands off, until the frog is caught and the save-me offer shows.
	private static void JumpAndDie()
	{
		Click("JumpButton");
		DieInRun();
	}

	private static void DieInRun()
	{
		// At most 3600 frames run, so a run that never ends stops the loop and the Assert below
		// fails instead of the test hanging.
		for (int i = 0; i < 30 * 120 && GameObject.Find("YesButton") == null; i++)
		{
			Engine.Frame();
		}
		Assert.Contains("Save me?", Screen());
	}

	// Seconds until the game-over dialog shows.
	private static float SecondsToGameOver()
	{
		float start = Time.realtimeSinceStartup;
		// Capped at 300 frames; if the dialog never shows, the result is just the time those
		// frames took.
		for (int i = 0; i < 30 * 10 && GameObject.Find("GameOverDialog") == null; i++)
		{
			Engine.Frame();
		}
		return Time.realtimeSinceStartup - start;
	}

	// Plays a run to the game-over dialog by saying no to the offer.
	private static void JumpDieAndSayNo()
	{
		JumpAndDie();
		Click("NoButton");
		Wait(1);
		Assert.Contains("Game over", Screen());
	}

	private static int Hats()
	{
		return StoreInterface.instance.GetHatCount();
	}

	private static int Coins()
	{
		return StoreInventory.GetItemBalance(StoreAssets.COIN_CURRENCY_ITEM_ID);
	}

	private static UILabel DialogLabel(string path)
	{
		// The path is walked one name at a time below the dialog, so "Score/Value" is the Value
		// child of its Score child.
		return GameObject.Find("GameOverDialog").transform.Find(path).GetComponent<UILabel>();
	}

	private static UILabel Label(string parent, string name)
	{
		// First throws if no label of that name is under the parent, which fails the test there.
		return GameObject.Find(parent).GetComponentsInChildren<UILabel>().First(l => l.gameObject.name == name);
	}

	[Fact]
	public void PauseStopsTheRunAndResumeGoesOnAndTheBackgroundPausesARunningLevel()
	{
		StartSeen();
		// A pause and resume of the application before any run must not bring up the pause panel.
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Engine.Frame();
		Assert.DoesNotContain("Paused", Screen());

		Click("JumpButton");
		Wait(3);
		Click("PauseButton");
		Wait(1);
		string paused = Screen();
		Assert.Contains("Paused", paused);
		Assert.Contains("[ResumeButton]", paused);
		Assert.Equal(0f, Time.timeScale);
		float z = Frog.Instance.transform.position.z;
		Wait(2);
		// With timeScale at 0 the frog must not move on in two seconds.
		Assert.Equal(z, Frog.Instance.transform.position.z);

		Click("ResumeButton");
		Wait(1);
		Assert.DoesNotContain("Paused", Screen());
		Assert.Contains("[PauseButton]", Screen());
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Frog.Instance.transform.position.z > z);

		// This time a level is running, so the pause panel stays up after the application resumes
		// and the game remains stopped.
		Engine.ApplicationPause(true);
		Engine.Frame();
		Engine.ApplicationPause(false);
		Wait(1);
		Assert.Contains("Paused", Screen());
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void ThePausePanelRestartsGoesHomeOrToTheStoreAndSavesTheRunLeftWithItsCoins()
	{
		StartSeen();
		Click("JumpButton");
		Wait(4);
		// Seven coins are added to the run, so the bar must show at least 7.
		GameMenu.Instance.AdjustCoinsCountIngame(7);
		Click("PauseButton");
		Wait(1);
		int runCoins = int.Parse(Label("CoinsBar", "CoinsValue").text);
		Assert.True(runCoins >= 7);
		Click("SettingsButton");
		Wait(1);
		Assert.Contains("Sensitivity", Screen());
		Assert.DoesNotContain("Paused", Screen());
		Click("BackButton");
		Wait(1);
		Assert.Contains("Paused", Screen());

		Click("HomeButton");
		Wait(2);
		string home = Screen();
		Assert.Contains("[JumpButton]", home);
		Assert.DoesNotContain("Paused", home);
		// Going home adds the run's coins to the store balance, counts the game and stores the run
		// in the history under RunData_0.
		Assert.Equal(runCoins, Coins());
		Assert.Equal(1, PlayerPrefs.GetInt("Total games played"));
		Assert.Single(LocalRunsHistoryScript.Instance.GetBestRuns());
		Assert.True(PlayerPrefs.HasKey("RunData_0"));

		Click("JumpButton");
		Wait(4);
		Click("PauseButton");
		Wait(1);
		Click("RestartButton");
		Wait(1);
		Assert.DoesNotContain("[JumpButton]", Screen());
		Wait(3);
		Assert.True(Frog.Instance.isLevelStarted);
		Assert.Contains("[PauseButton]", Screen());
		// The restart ends the second run, so the history now holds two.
		Assert.Equal(2, LocalRunsHistoryScript.Instance.GetBestRuns().Count);

		Click("PauseButton");
		Wait(1);
		Click("StoreButton");
		Wait(3);
		string store = Screen();
		Assert.Contains("[RestoreButton]", store);
		Assert.Contains("[HatButton]", store);
		Assert.False(Frog.Instance.isLevelStarted);
		// Leaving for the store ends the third run.
		Assert.Equal(3, PlayerPrefs.GetInt("Total games played"));
	}

	[Fact]
	public void TheSaveMeCountdownLastsThreeFourOrFiveSecondsByDistanceThenTheGameOverDialogShows()
	{
		StartSeen();
		JumpAndDie();
		string offer = Screen();
		// The first continue costs one hat, out of the three a new player has.
		Assert.Contains("Save me: 1\n", offer);
		Assert.Contains("Your sombreros\n3\n", offer);
		UISlider slider = GameObject.Find("Countdown").GetComponent<UISlider>();
		Wait(1.5f);
		// Half of the three-second countdown has gone, so the slider stands near 0.5 and about 1.5
		// s remain.
		Assert.InRange(slider.sliderValue, 0.45f, 0.55f);
		Assert.InRange(SecondsToGameOver(), 1.4f, 1.6f);
		Assert.DoesNotContain("Save me?", Screen());
		Assert.Contains("Game over", Screen());

		// The frog is carried far down the river: past 500 m the offer lasts 4 s, past 1000 m 5 s.
		foreach (int metres in new[] { 600, 1100 })
		{
			Wait(1);
			Click("RestartButton");
			Wait(4);
			// The frog is moved forward to add distance without playing it.
			Frog.Instance.transform.position += new Vector3(0, 0, metres);
			DieInRun();
			// Integer division gives the seconds: 600 / 500 + 3 = 4 and 1100 / 500 + 3 = 5, each
			// within 0.1 s.
			Assert.InRange(SecondsToGameOver(), metres / 500 + 3 - 0.1f, metres / 500 + 3 + 0.1f);
		}
	}

	[Fact]
	public void YesSpendsTheHatsAskedForAndEachPaidContinueAsksOneMore()
	{
		StartSeen();
		JumpAndDie();
		Click("YesButton");
		Wait(1);
		Assert.Equal(2, Hats());
		Assert.DoesNotContain("Save me?", Screen());
		Assert.True(Frog.Instance.isLevelStarted);
		// The store's SombreroHat balance is the same count Hats reads.
		Assert.Equal(2, StoreInventory.GetItemBalance("SombreroHat"));

		DieInRun();
		// The second continue costs two hats, which uses up the remaining two.
		Assert.Contains("Save me: 2\n", Screen());
		Assert.Contains("Your sombreros\n2\n", Screen());
		Click("YesButton");
		Wait(1);
		Assert.Equal(0, Hats());
		Assert.True(Frog.Instance.isLevelStarted);
	}

	[Fact]
	public void TooFewHatsOpenTheHatDialogWhereHatsAreBoughtWithCoinsOrTooFewCoinsOpenTheCoinsDialog()
	{
		StartSeen();
		// All three starting hats are spent so that Yes finds too few.
		StoreInterface.instance.ConsumeHats(3);
		JumpAndDie();
		Click("YesButton");
		Wait(1);
		string dialog = Screen();
		Assert.Contains("Not enough sombreros", dialog);
		Assert.Contains("You have: 0", dialog);
		Assert.Contains("You need: 1", dialog);
		// The hat dialog keeps the game stopped.
		Assert.Equal(0f, Time.timeScale);

		Click("BuyHatButton");
		Wait(1);
		Assert.Contains("Not enough coins", Screen());
		Assert.DoesNotContain("Buy this item?", Screen());
		Click("CoinsCloseButton");
		Wait(1);
		Assert.DoesNotContain("Not enough coins", Screen());

		StoreInventory.GiveItem(StoreAssets.COIN_CURRENCY_ITEM_ID, 300);
		Engine.Frame();
		Click("BuyHatButton");
		Wait(1);
		Assert.Contains("Buy this item?", Screen());
		Click("ConfirmButton");
		Wait(2);
		Assert.Equal(50, Coins());
		// The hat just bought goes straight into the continue, leaving none.
		Assert.Equal(0, Hats());
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Not enough sombreros", Screen());
		Assert.True(Frog.Instance.isLevelStarted);

		// The next continue costs two: two hats bought one at a time continue the run once, and
		// hats given in the run after that are only added.
		DieInRun();
		Assert.Contains("Save me: 2\n", Screen());
		Click("YesButton");
		Wait(1);
		Assert.Contains("You need: 2", Screen());
		StoreInventory.GiveItem(StoreAssets.COIN_CURRENCY_ITEM_ID, 450);
		Engine.Frame();
		// 450 coins plus the 50 left make 500, enough for two hats at 250; the second purchase
		// meets the need of two and the run goes on.
		for (int hats = 1; hats <= 2; hats++)
		{
			Click("BuyHatButton");
			Wait(1);
			Click("ConfirmButton");
			Wait(1);
		}
		Assert.Equal(0, Hats());
		Assert.True(Frog.Instance.isLevelStarted);
		// Hats given during a running level are only added to the balance.
		StoreInterface.instance.GiveFreeHats(3);
		Wait(1);
		Assert.Equal(3, Hats());
		StoreInterface.instance.ConsumeHats(3);

		// The next costs three: one hat bought is not enough, and No ends the run.
		DieInRun();
		Click("YesButton");
		Wait(1);
		Assert.Contains("You need: 3", Screen());
		// 250 coins buy one hat, one short of the three needed.
		StoreInventory.GiveItem(StoreAssets.COIN_CURRENCY_ITEM_ID, 250);
		Engine.Frame();
		Click("BuyHatButton");
		Wait(1);
		Click("ConfirmButton");
		Wait(1);
		Assert.Contains("You have: 1", Screen());
		Click("NoButton");
		Wait(2);
		Assert.DoesNotContain("Not enough sombreros", Screen());
		Assert.Contains("Game over", Screen());
		Assert.Equal(1f, Time.timeScale);

		// A hat given later (the daily free one) is only added: the ended run does not go on.
		StoreInterface.instance.GiveFreeHats(2);
		Wait(2);
		Assert.Equal(3, Hats());
		Assert.False(Frog.Instance.isLevelStarted);
		Assert.Contains("Game over", Screen());
	}

	[Fact]
	public void TheVideoButtonIsAvailableWhileTheAdServiceHasAVideoAndAWatchedVideoContinuesWithoutHats()
	{
		StartSeen();
		try
		{
			// The flag is static, so the finally block clears it to keep other tests from seeing
			// no video.
			VungleAd.TestNoVideo = true;
			JumpAndDie();
			Wait(0.5f);
			Assert.Contains("Watch a video", Screen());
			// Without a video the button is not listed in brackets and its label takes the menu's
			// disabled colour.
			Assert.DoesNotContain("[VideoButton]", Screen());
			UILabel label = Label("VideoButton", "Label");
			Assert.Equal(GameMenu.Instance.mainMenu.disabledButtonLabelColor, label.color);

			VungleAd.TestNoVideo = false;
			Wait(0.1f);
			Assert.Contains("[VideoButton]", Screen());
			Assert.NotEqual(GameMenu.Instance.mainMenu.disabledButtonLabelColor, label.color);

			string printed = Printed(() => { Click("VideoButton"); Wait(1); });
			Assert.Contains("[vungle] video ad watched to the end", printed);
			Assert.DoesNotContain("Save me?", Screen());
			Assert.True(Frog.Instance.isLevelStarted);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(3, Hats());

			DieInRun();
			// A continue by video does not raise the price: the next offer still asks for one hat.
			Assert.Contains("Save me: 1\n", Screen());
			Assert.Contains("[VideoButton]", Screen());
		}
		finally
		{
			VungleAd.TestNoVideo = false;
		}
	}

	[Fact]
	public void TheGameOverDialogCountsInMarksRecordsTakesTheTypedNameAndGoesHome()
	{
		StartSeen();
		JumpAndDie();
		string score = Label("ScoreBar", "ScoreValue").text;
		string distance = Label("DistanceBar", "DistanceValue").text;
		Click("NoButton");
		Wait(0.2f);
		// Two tenths of a second after No, the dialog is still counting the score up.
		Assert.NotEqual(score, DialogLabel("Score/Value").text);
		Wait(1);
		Assert.Equal(score, DialogLabel("Score/Value").text);
		Assert.Equal(distance, DialogLabel("Distance/Value").text);
		Assert.Equal(score, DialogLabel("Score/Record").text);
		Assert.Equal(Color.green, DialogLabel("Score/RecordCaption").color);
		Assert.Equal(Color.green, DialogLabel("Distance/RecordCaption").color);
		Assert.Contains("New record!", Screen());
		Assert.Contains("[NameInput]\nPlayer\n", Screen());

		// The UI camera hands typed text to the selected field.
		Click("NameInput");
		Assert.Contains("[NameInput]\n[ClearNameButton]", Screen());
		// The trailing newline ends the typing; the name is then saved under PlayerName.
		GameObject.Find("NameInput").SendMessage("OnInput", "Bob\n");
		Assert.Contains("[NameInput]\nBob\n", Screen());
		Assert.Equal("Bob", PlayerPrefs.GetString("PlayerName"));

		Click("HomeButton");
		Wait(1);
		Assert.Contains("[JumpButton]", Screen());
		Assert.Equal("Bob", LocalRunsHistoryScript.Instance.GetBestRuns().Single().playerName);
		// The saved high score, formatted with thousands separators such as 12,345, must match the
		// score label's text.
		Assert.Equal(score, PlayerPrefs.GetInt("High Score").ToString("N0", System.Globalization.CultureInfo.InvariantCulture));
		Wait(5);
		Assert.DoesNotContain("Save me?", Screen());
		Assert.False(Frog.Instance.isLevelStarted);
		// Going home puts the frog back behind the start line.
		Assert.True(Frog.Instance.transform.position.z < -10);
	}

	[Fact]
	public void TheOfferedItemIsBoughtWithCoinsOrGoesToBillingAndTheDialogRestartsOpensTheStoreAndTheLeaderboard()
	{
		StartSeen();
		JumpDieAndSayNo();
		SDIAPProductInGameOverButton offer = Find<SDIAPProductInGameOverButton>();
		offer.itemId = StoreAssets.EAllItemIds.SombreroHat;
		Click("OfferButton");
		Wait(1);
		Assert.Contains("Not enough coins", Screen());
		Click("CoinsCloseButton");
		Wait(1);
		int coins = Coins();
		StoreInventory.GiveItem(StoreAssets.COIN_CURRENCY_ITEM_ID, 300);
		Engine.Frame();
		Click("OfferButton");
		Wait(1);
		Assert.Contains("Buy this item?", Screen());
		Click("ConfirmButton");
		Wait(1);
		Assert.Equal(4, Hats());
		// 300 coins given and 50 kept means the hat cost 250, and the player now holds 3 + 1 hats.
		Assert.Equal(coins + 50, Coins());

		// A real-money item goes to billing, which answers unpaid.
		offer.itemId = StoreAssets.EAllItemIds.coins1k;
		Click("OfferButton");
		// The purchase mode is on while billing is asked and off again once it answers.
		Assert.True(GameMenu.Instance.realMoneyPurchaseMode);
		Wait(1);
		Assert.False(GameMenu.Instance.realMoneyPurchaseMode);
		Assert.Equal(coins + 50, Coins());

		// The score board opens only for a signed-in player.
		Assert.DoesNotContain("leaderboards screen", Printed(() => Click("LeaderboardButton")));

		Click("RestartButton");
		Wait(4);
		Assert.True(Frog.Instance.isLevelStarted);
		Assert.DoesNotContain("Game over", Screen());
		// The player signs in before the next game-over dialog, so the score board button now
		// opens it.
		GameCenter.Instance.RequestAuthentication();
		DieInRun();
		Click("NoButton");
		Wait(1);
		Assert.Contains("[play games] leaderboards screen", Printed(() => Click("LeaderboardButton")));

		Click("StoreButton");
		Wait(3);
		Assert.Contains("[RestoreButton]", Screen());
		Assert.DoesNotContain("Game over", Screen());
		// The store button ends the run, saving it as the second in the history.
		Assert.Equal(2, LocalRunsHistoryScript.Instance.GetBestRuns().Count);
	}

	[Fact]
	public void SharingSendsTheDistanceAndEachNetworkPaysFiftyCoinsOnceADay()
	{
		StartSeen();
		JumpDieAndSayNo();
		string distance = Label("DistanceBar", "DistanceValue").text;
		Assert.Contains("I jumped " + distance + " down the river!", Printed(() => Click("ShareButton")));

		Assert.DoesNotContain("[FacebookButton]", Screen());
		Click("ShareBoardButton");
		Assert.Contains("[FacebookButton]", Screen());
		Assert.Contains("[InstagramButton]", Screen());
		UISprite facebookCoin = GameObject.Find("FacebookButton").transform.Find("CoinsIcon").GetComponent<UISprite>();
		Assert.True(facebookCoin.enabled);

		int coins = Coins();
		Click("FacebookButton");
		Wait(0.5f);
		Assert.Equal(coins + 50, Coins());
		// The key records the day's payment, so the second Facebook click pays nothing while
		// Twitter still pays its own 50.
		Assert.True(PlayerPrefs.HasKey("code4_Facebook"));
		Assert.False(facebookCoin.enabled);
		Click("FacebookButton");
		Wait(0.5f);
		Assert.Equal(coins + 50, Coins());
		Click("TwitterButton");
		Wait(0.5f);
		Assert.Equal(coins + 100, Coins());

		Click("CloseShareBoardButton");
		// Closing the board hides the network buttons again.
		Assert.DoesNotContain("[FacebookButton]", Screen());
	}
}
