/*
 * Tests that drive the store through its sections from the main menu, the pause panel and the
 * game-over dialog, checking prices, coin purchases, equipping, market purchases and the dialogs
 * shown when something cannot be had. Results are read from StoreInterface counts, the screen text
 * and PlayerPrefs keys such as soomla.equipped and soomla.balance entries. Helpers give coins and
 * run a frame, read the info sign's private label, pick the hats selector, decide whether gear is
 * worn, and poll frames until a text appears. Market purchases fail unless
 * StoreController.TestMarketPurchasePasses is set, and the one test that sets it clears it in a
 * finally block.
 */
using System;
using Soomla;
using UnityEngine;
using Xunit;

public class StoreTests : Game
{
	/// <summary>
	/// Credits coin currency through the store inventory, then runs one frame so the bars and
	/// badges can show the new balance before the next assert.
	/// </summary>
	private static void GiveCoins(int coins)
	{
		StoreInventory.GiveItem(StoreAssets.COIN_CURRENCY_ITEM_ID, coins);
		Engine.Frame();
	}

	private static string SignText()
	{
		return Private<UILabel>(StoreInfoSign.Instance, "label").text;
	}

	private static GearSelector Hats()
	{
		// The first gear selector of the accessories switch is the one the tests use for hats,
		// where they find the afro and the crown.
		return GameMenu.Instance.clothingStore.accessoriesSubsectionSwitch.gearSelectors[0];
	}

	private static bool Worn(GearSelector.GearData gear)
	{
		// Gear counts as worn only if its object is active and parented to the frog's bones
		// transform; an active item parented elsewhere does not count.
		return gear.mainFrogGearTransform.gameObject.active && gear.mainFrogGearTransform.parent == gear.mainFrogBonesTransform;
	}

	// Frames until the screen shows the text, at most the given seconds of play.
	private static void WaitFor(string text, float seconds)
	{
		// Treats a second as 30 frames and stops early once the text shows; the assert after the
		// loop fails if it never did.
		for (int i = 0; i < seconds * 30 && !Screen().Contains(text); i++)
		{
			Engine.Frame();
		}
		Assert.Contains(text, Screen());
	}

	[Fact]
	public void TheStoreOpensFromTheMainMenuAndBothBarsAndKeepsItsLastSection()
	{
		Start();

		Click("StoreButton");
		Wait(1);
		string items = Screen();
		Assert.Contains("[HatButton]\n250\n", items);
		Assert.Contains("[MagnetButton]\n100\n", items);
		Assert.DoesNotContain("[JumpButton]", items);

		Click("SkinsButton");
		Wait(1);
		Assert.Contains("Green Frog\n[PrevSkinButton]", Screen());
		Assert.DoesNotContain("[HatButton]", Screen());
		Assert.DoesNotContain("[HatsCategoryButton]", Screen());
		Click("ClothingButton");
		Wait(1);
		Assert.Contains("[HatsCategoryButton]", Screen());
		Assert.DoesNotContain("Green Frog", Screen());
		Click("CoinsButton");
		Wait(1);
		string coins = Screen();
		Assert.Contains("[Coins1kButton]\n$0.99\n", coins);
		Assert.Contains("[DoublerButton]\n$4.99\n", coins);
		Assert.DoesNotContain("Purchased", coins);
		Assert.DoesNotContain("[PrevGearButton]", coins);
		// The coins section is stored as SectionMode 2, which is why the store reopens on the
		// coins page below.
		Assert.Equal(2, PlayerPrefs.GetInt("SectionMode"));

		Click("BackButton");
		Wait(1);
		Assert.Contains("[JumpButton]", Screen());
		Assert.DoesNotContain("[BackButton]", Screen());
		Click("StoreButton");
		Wait(1);
		Assert.Contains("[Coins1kButton]", Screen());
		Click("ItemsButton");
		Wait(1);
		Click("BackButton");
		Wait(1);

		// Both bars open the coins page, and the store closes from there at the first tap.
		foreach (string bar in new[] { "HatsBar", "CoinsBar" })
		{
			Click(bar);
			Wait(1);
			Assert.Contains("[Coins1kButton]", Screen());
			Assert.DoesNotContain("Purchased", Screen());
			Assert.DoesNotContain("[JumpButton]", Screen());
			Click("BackButton");
			Wait(1);
			Assert.Contains("[JumpButton]", Screen());
			Assert.DoesNotContain("[Coins1kButton]", Screen());
		}
		// The bars also leave coins as the last section, so the store reopens there even though
		// Items was chosen before.
		Click("StoreButton");
		Wait(1);
		Assert.Contains("[Coins1kButton]", Screen());
	}

	[Fact]
	public void TheStoreOpensFromThePausePanelAndTheGameOverDialog()
	{
		StartSeen();

		Click("JumpButton");
		Wait(2);
		Click("PauseButton");
		Wait(0.5f);
		Click("StoreButton");
		WaitFor("[HatButton]", 5);
		Wait(1);
		// The store replaces the pause panel, and Back from it leads to the main menu, as the
		// WaitFor for the jump button shows.
		Assert.DoesNotContain("Paused", Screen());
		Click("BackButton");
		WaitFor("[JumpButton]", 2);

		Click("JumpButton");
		Wait(1);
		// Full tilt to one side until the run ends, for up to 30 seconds; the tilt is cleared
		// afterwards so the menus are not steered.
		Tilt(1);
		WaitFor("Game over", 30);
		Tilt(0);
		Wait(1);
		Click("StoreButton");
		WaitFor("[HatButton]", 5);
		Wait(1);
		Assert.DoesNotContain("Game over", Screen());
		Click("BackButton");
		WaitFor("[JumpButton]", 2);
	}

	[Fact]
	public void SkinsAreBrowsedByPriceBoughtAppliedAndWornInTheRun()
	{
		Start();
		// 20000 coins cover Blue at 400, leaving the 19600 asserted after the purchase.
		GiveCoins(20000);
		Click("StoreButton");
		Wait(1);
		Click("SkinsButton");
		Wait(1);
		Assert.Contains("Green Frog", Screen());
		Assert.Equal("Speed: +0%", SignText());

		// Quick clicks during a swap keep stepping up the price list from the skin last chosen.
		Click("NextSkinButton");
		Click("NextSkinButton");
		Assert.Contains("Orange Frog\n", Screen());
		Click("NextSkinButton");
		Assert.Contains("Red Frog\n", Screen());
		Wait(2.5f);
		Click("PrevSkinButton");
		Click("PrevSkinButton");
		Click("PrevSkinButton");
		Click("PrevSkinButton");
		// The list runs Green, Blue, Orange, Red and ends with Golden, so four steps back from Red
		// wrap round to Golden.
		Assert.Contains("Golden Frog\n", Screen());
		Assert.Contains("[BuySkinButton]\nLocked\n", Screen());
		Assert.Equal("Speed: +10%", SignText());
		Click("NextSkinButton");
		Click("NextSkinButton");
		Wait(2.5f);
		Assert.Contains("Blue Frog\n", Screen());
		Assert.Contains("[BuySkinButton]\n400\n", Screen());
		Assert.Equal("Speed: +1%", SignText());

		Click("BuySkinButton");
		Assert.Contains("Buy this item?", Screen());
		Click("ConfirmButton");
		Assert.DoesNotContain("Buy this item?", Screen());
		// Buying also equips the skin, so it becomes current and Revert replaces the Buy button.
		Assert.Equal(19600, StoreInterface.instance.GetCoinsCount());
		Assert.Equal(Frog.ESkin.SkinBlue, StoreInterface.instance.GetCurrentSkin());
		Assert.Contains("[RevertSkinButton]", Screen());
		Assert.DoesNotContain("[BuySkinButton]", Screen());

		Click("RevertSkinButton");
		Wait(2.5f);
		// Revert puts back the Green skin worn before, and since Blue is now owned, stepping to it
		// offers Apply instead of Buy.
		Assert.Equal(Frog.ESkin.SkinGreen, StoreInterface.instance.GetCurrentSkin());
		Assert.Contains("Green Frog\n", Screen());
		Click("NextSkinButton");
		Wait(2.5f);
		Assert.Contains("[ApplySkinButton]", Screen());
		Click("ApplySkinButton");
		Assert.Equal(Frog.ESkin.SkinBlue, StoreInterface.instance.GetCurrentSkin());
		Assert.Equal(1, PlayerPrefs.GetInt("soomla.equipped.SkinBlue"));

		Click("BackButton");
		Wait(1);
		FrogSelector selector = FrogSelector.Instance;
		// The menu frog renders with the material of Blue's skin descriptor.
		Assert.Same(selector.GetSkinDescriptorByIndex((int)Frog.ESkin.SkinBlue).material, selector.GetCurrentFrog().mainRenderer.material);
		Renderer frog = Frog.Instance.GetComponent<FrogInMenu>().mainRenderer;

		// In the run the game speed carries the skin's bonus.
		PlayerPrefs.SetInt("TutorialSeen", 1);
		Click("JumpButton");
		Wait(2);
		Assert.Same(selector.GetSkinDescriptorByIndex((int)Frog.ESkin.SkinBlue).material, frog.material);
		float blue = Time.timeScale;
		StoreInterface.instance.SetSkin(Frog.ESkin.SkinGreen);
		Engine.Frame();
		// Blue's +1% speed: the time scale with Blue over the one with Green is about 1.01,
		// checked from 1.008 to 1.012.
		Assert.InRange(blue / Time.timeScale, 1.008f, 1.012f);
	}

	[Fact]
	public void AfterSkinSwapsTheMenuFrogHasScoredNothingAndTheRunMoves()
	{
		StartSeen();
		Click("StoreButton");
		Wait(2);
		Click("SkinsButton");
		Wait(2.5f);
		Click("NextSkinButton");
		Wait(2.5f);
		Click("NextSkinButton");
		Wait(0.2f);
		// The store closes while the swap back to the worn skin is still to come.
		Click("BackButton");
		Wait(3);
		// No screen line may start with x; the test takes such a line as a score gained by the
		// menu frog during the swaps.
		Assert.DoesNotContain("\nx", Screen());

		Click("JumpButton");
		Wait(5);
		// A distance still at 0 m would mean the frog did not move in the run.
		Assert.NotEqual("0 m", GameMenu.Instance.distValueLabel.text);
	}

	[Fact]
	public void ClothingIsChosenByCategoryBoughtPutOnAndTakenOff()
	{
		Start();
		// 5000 coins, with the afro at 1,000, leave the 4000 asserted after the purchase.
		GiveCoins(5000);
		Click("StoreButton");
		Wait(1);
		Click("ClothingButton");
		Wait(1);
		GearSelector hats = Hats();
		GearSelector.GearData afro = hats.gearData[0];
		Assert.Equal(StoreAssets.EAllItemIds.Afro, afro.clothingItemId);

		// The first Next tries on the afro at index 0 before it is bought, and the sign shows its
		// description.
		Click("NextGearButton");
		Assert.True(Worn(afro));
		Assert.Equal("A big afro.", SignText());
		Assert.Contains("[BuyGearButton]\n1,000\n", Screen());
		Click("BuyGearButton");
		Click("ConfirmButton");
		Assert.Equal(4000, StoreInterface.instance.GetCoinsCount());
		Assert.Equal(1, PlayerPrefs.GetInt("soomla.equipped.Afro"));
		Assert.Contains("[RevertGearButton]", Screen());

		// Revert takes the afro off, clears its equipped flag and leaves the sign reading No hats.
		Click("RevertGearButton");
		Assert.False(Worn(afro));
		Assert.Equal("No hats", SignText());
		Assert.Equal(0, PlayerPrefs.GetInt("soomla.equipped.Afro"));
		Click("NextGearButton");
		Assert.Contains("[ApplyGearButton]", Screen());
		Click("ApplyGearButton");
		Assert.True(Worn(afro));

		// The seasonal hats are offered only in their dates: a lap of the hats skips the others.
		DateTime now = DateTime.Now;
		// Starts from the array length and subtracts one for each of the two seasonal hats whose
		// month and day checks exclude today; with 10 hats and neither in season, 8 are offered.
		int offered = hats.gearData.Length - (now.Month == 12 ? 0 : 1) - (now.Month == 3 && now.Day >= 13 && now.Day <= 18 ? 0 : 1);
		int steps = 1;
		Click("NextGearButton");
		// Counts Next clicks until a hat shows neither Buy nor Apply, which is the worn afro
		// again; the guard fails the test if the lap takes more clicks than there are hats.
		while (Screen().Contains("[BuyGearButton]") || Screen().Contains("[ApplyGearButton]"))
		{
			Click("NextGearButton");
			steps++;
			Assert.True(steps <= hats.gearData.Length);
		}
		Assert.Equal(offered, steps);
		Click("NextGearButton");

		Click("GlassesCategoryButton");
		// The glasses category is stored as AccessoriesSubsectionMode 1.
		Assert.Equal(1, PlayerPrefs.GetInt("AccessoriesSubsectionMode"));
		Click("BackButton");
		Wait(1);
		// A hat that was only browsed is not kept, so the worn afro is back on after leaving the
		// store and stays on in the run.
		Assert.True(Worn(afro));
		PlayerPrefs.SetInt("TutorialSeen", 1);
		Click("JumpButton");
		Wait(2);
		Assert.True(Frog.Instance.isLevelStarted);
		Assert.True(Worn(afro));
	}

	[Fact]
	public void HatsAndUpgradesAreBoughtWithCoinsTierByTier()
	{
		PlayerPrefs.SetInt("TutorialSeen", 1);
		Start();
		// Exact coins for one hat at 250, the five-hat pack at 1000, all six magnet tiers (100 +
		// 200 + 400 + 800 + 1600 + 4000 = 7100) and 300 for the first tiers of the other three
		// upgrades, so the balance ends at 0.
		GiveCoins(250 + 1000 + 7100 + 300);
		Click("StoreButton");
		Wait(1);

		Click("HatButton");
		Click("ConfirmButton");
		Click("HatsX5Button");
		Click("ConfirmButton");
		// 3 starting hats + 1 + 5 = 9.
		Assert.Equal(9, StoreInterface.instance.GetHatCount());
		Assert.Contains("[HatsBar]\n9\n", Screen());

		SDUpgradableSubsection magnet = GameObject.Find("Magnet").GetComponent<SDUpgradableSubsection>();
		int[] prices = { 100, 200, 400, 800, 1600, 4000 };
		for (int tier = 0; tier < prices.Length; tier++)
		{
			Assert.Contains("[MagnetButton]\n" + prices[tier] + "\n", Screen());
			// Each tier bought lights one more indicator, so before tier n exactly n are active.
			Assert.Equal(tier, Array.FindAll(magnet.upgradeIndicatorForegrounds, g => g.active).Length);
			Click("MagnetButton");
			Click("ConfirmButton");
		}
		Assert.Equal(6, Array.FindAll(magnet.upgradeIndicatorForegrounds, g => g.active).Length);
		Assert.DoesNotContain("[MagnetButton]", Screen());
		// After the sixth tier the buy button is gone and the full-upgrade text shows instead.
		Assert.Contains("Fully upgraded: the magnet lasts 25 seconds.\nFully upgraded\n", Screen());
		foreach (string upgrade in new[] { "TrampolineButton", "FlyingButton", "GrasshopperButton" })
		{
			Click(upgrade);
			Click("ConfirmButton");
		}
		Assert.Equal(0, StoreInterface.instance.GetCoinsCount());
		Assert.Equal(1, PlayerPrefs.GetInt("soomla.balance.UpgradeGrasshopper1"));

		// The power-ups spawned in the run take the bought levels.
		Click("BackButton");
		Wait(1);
		Click("JumpButton");
		Wait(1);
		// A lily pad spawned 6 units ahead at height 0 carries power-ups that take the bought
		// levels: the magnet at its full 25 s and the others at their first tier.
		Vector3 ahead = Frog.Instance.transform.position + new Vector3(0, 0, 6);
		Platform pad = SpawningElements.Instance.SpawnPlatform(Platform.Type.Lily, new Vector3(ahead.x, 0, ahead.z));
		Assert.Equal(25f, SpawningElements.Instance.SpawnPowerup(pad, Powerup.Type.Magnet, false).lifetime);
		Assert.Equal(0.84f, SpawningElements.Instance.SpawnPowerup(pad, Powerup.Type.Trampoline, false).trampolineCoeff);
		Assert.Equal(3.5f, SpawningElements.Instance.SpawnPowerup(pad, Powerup.Type.Dragonfly, false).lifetime);
		Assert.Equal(5, SpawningElements.Instance.SpawnPowerup(pad, Powerup.Type.Grasshopper, false).grasshopperMaxCount);
	}

	[Fact]
	public void MarketPurchasesAnswerUnpaidUnlessATestLetsThemPass()
	{
		Start();
		Click("StoreButton");
		Wait(1);
		Click("CoinsButton");
		Wait(1);

		// Without the test flag, the purchase shows the wait message and is then answered unpaid,
		// with no coins and no doubler.
		Click("Coins10kButton");
		Assert.Contains("Please wait...", Screen());
		Wait(1);
		Assert.DoesNotContain("Please wait...", Screen());
		Assert.Equal(0, StoreInterface.instance.GetCoinsCount());
		Click("DoublerButton");
		Wait(1);
		Assert.False(StoreInterface.instance.HasCoinDoubler());
		Assert.Contains("[DoublerButton]\n$4.99\n", Screen());

		Click("RestoreButton");
		Wait(1);
		Assert.False(StoreInterface.instance.HasCoinDoubler());

		// A billing error during a purchase shows the error dialog; its button closes it.
		Click("Coins1kButton");
		// Raises billing-not-supported while the purchase waits, which shows the localised error
		// dialog instead.
		StoreController_BillingNotSupported();
		Assert.Contains(Language.Get("ERROR_MESSAGE_1") + "\n[ErrorCloseButton]", Screen());
		Click("ErrorCloseButton");
		Wait(1);
		Assert.DoesNotContain("[ErrorCloseButton]", Screen());
		Assert.DoesNotContain("Please wait...", Screen());
		Assert.Contains("[Coins1kButton]", Screen());

		// Cleared in finally so that later tests again see failing market purchases, even if an
		// assert throws here.
		StoreController.TestMarketPurchasePasses = true;
		try
		{
			Click("Coins10kButton");
			Wait(1);
			Assert.Equal(10000, StoreInterface.instance.GetCoinsCount());
			// 10000 coins show on the bar as 10K.
			Assert.Contains("[CoinsBar]\n10K\n", Screen());
			Click("DoublerButton");
			Wait(1);
		}
		finally
		{
			StoreController.TestMarketPurchasePasses = false;
		}
		Assert.DoesNotContain("Please wait...", Screen());
		Assert.True(StoreInterface.instance.HasCoinDoubler());
		Assert.DoesNotContain("[DoublerButton]", Screen());
		Assert.Contains("Coin x2 multiplier\nPurchased\n", Screen());
		Assert.True(GameMenu.Instance.coinsBar.coinsDoublerIcon.active);
	}

	/// <summary>
	/// Raises the store's billing-not-supported event and runs one frame so the dialog can appear.
	/// </summary>
	private static void StoreController_BillingNotSupported()
	{
		Events.OnBillingNotSupported();
		Engine.Frame();
	}

	[Fact]
	public void WhatThePlayerCannotHaveOpensTheCoinsOrDoublerDialogOverTheStore()
	{
		Start();
		// 300 coins pay exactly for magnet tiers of 100 and 200, so the third tier finds 0.
		GiveCoins(300);
		Click("StoreButton");
		Wait(1);

		// Too few coins for an upgrade tier and a sombrero pack: the coins dialog, closed by its button.
		Click("MagnetButton");
		Click("ConfirmButton");
		Click("MagnetButton");
		Click("ConfirmButton");
		Assert.Equal(0, StoreInterface.instance.GetCoinsCount());
		Click("MagnetButton");
		// The coins dialog opens in place of the confirmation, over the store, whose Back button
		// stays.
		Wait(0.5f);
		Assert.Contains("Not enough coins", Screen());
		Assert.DoesNotContain("Buy this item?", Screen());
		Assert.Contains("[BackButton]", Screen());
		Click("CoinsCloseButton");
		Wait(0.5f);
		Assert.DoesNotContain("Not enough coins", Screen());
		Click("HatsX5Button");
		Wait(0.5f);
		Assert.Contains("Not enough coins", Screen());
		Click("CoinsCloseButton");
		Wait(0.5f);

		// A cancelled confirmation buys nothing.
		GiveCoins(400);
		Click("HatButton");
		Click("CancelButton");
		Assert.Equal(400, StoreInterface.instance.GetCoinsCount());
		Assert.Equal(3, StoreInterface.instance.GetHatCount());

		// Locked gold items open the doubler dialog; too few coins for a skin, the coins dialog.
		Click("SkinsButton");
		Wait(1);
		// Prev from Green wraps to the locked Golden skin, so Buy opens the doubler dialog.
		Click("PrevSkinButton");
		Click("BuySkinButton");
		Wait(0.5f);
		Assert.Contains("Get the coin doubler to unlock this item", Screen());
		Click("DoublerCloseButton");
		Wait(0.5f);
		Assert.DoesNotContain("Get the coin doubler", Screen());
		// Back to Green, then two quick steps to Orange, whose price is more than the 400 coins.
		Click("NextSkinButton");
		Wait(2.5f);
		Click("NextSkinButton");
		Click("NextSkinButton");
		Wait(2.5f);
		Assert.Contains("Orange Frog", Screen());
		Click("BuySkinButton");
		Wait(0.5f);
		Assert.Contains("Not enough coins", Screen());
		Click("CoinsCloseButton");
		Wait(0.5f);
		Assert.False(StoreInterface.instance.HasSkin(Frog.ESkin.SkinOrange));

		Click("ClothingButton");
		Wait(2.5f);
		// The first Next shows index 0, so crown + 1 clicks are made to reach the crown.
		int crown = Array.FindIndex(Hats().gearData, g => g.clothingItemId == StoreAssets.EAllItemIds.Crown);
		for (int i = 0; i <= crown; i++)
		{
			Click("NextGearButton");
		}
		Assert.Contains("[BuyGearButton]\nLocked\n", Screen());
		Click("BuyGearButton");
		Wait(0.5f);
		Assert.Contains("Get the coin doubler to unlock this item", Screen());
		Click("DoublerCloseButton");
		Wait(0.5f);
		Assert.False(StoreInterface.instance.HasClothingItem(StoreAssets.EAllItemIds.Crown));
		// Neither dialog took coins, so the balance is still 400.
		Assert.Equal(400, StoreInterface.instance.GetCoinsCount());
	}

	[Fact]
	public void BadgesCountWhatThePlayerCanAffordAsTheCoinsChange()
	{
		Start();
		Click("StoreButton");
		Wait(1);
		Assert.Contains("[SkinsButton]\nSkins\n[ClothingButton]", Screen());

		GiveCoins(400);
		// With 400 coins the skins badge counts one affordable skin; after buying it the balance
		// is 0 and the badge goes.
		Assert.Contains("[SkinsButton]\nSkins\n1\n", Screen());
		Click("SkinsButton");
		Wait(1);
		Click("NextSkinButton");
		Click("BuySkinButton");
		Click("ConfirmButton");
		Engine.Frame();
		Assert.Contains("[SkinsButton]\nSkins\n[ClothingButton]", Screen());
	}
}
