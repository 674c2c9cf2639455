using System;
using System.Linq;
using Soomla;
using UnityEngine;
using Xunit;

/// <summary>
/// Power-ups, boost, dive/slam and obstacles, each met in a run: a platform carrying the power-up or
/// the obstacle is spawned from its pool (SpawningElements, as the generator does) where the frog
/// comes down, and the swipes go to the swipe area as the host sends them.
/// </summary>
public class PowerupTests : Game
{
	// Starts a run with the tutorial seen, so that a death is a real one.
	void BeginRun(Action beforeJump = null)
	{
		StartSeen();
		if (beforeJump != null)
		{
			beforeJump();
		}
		Click("JumpButton");
	}

	static Frog Frog
	{
		get { return Frog.Instance; }
	}

	static bool Falling()
	{
		// Spring shoes lower the frog's body collider by one unit.
		float landingY = Frog.grasshopperMode ? 2f : 1.1f;
		return Frog.isLevelStarted && Frog.mode == Frog.Mode.Normal && Frog.rigidbody.velocity.y < 0 && Frog.transform.position.y < landingY;
	}

	// Waits for the frog's next descent and puts a platform of that type where it comes down, in place
	// of the one the generator put there.
	static Platform Ahead(Platform.Type type)
	{
		for (int i = 0; i < 300 && Falling(); i++)
		{
			Engine.Frame();
		}
		for (int i = 0; i < 300 && !Falling(); i++)
		{
			Engine.Frame();
		}
		Assert.True(Falling(), "the frog does not come down");
		Vector3 frog = Frog.transform.position;
		SpawningElements.Instance.DespawnAllPlatformsNearZ(frog, 1.5f);
		return SpawningElements.Instance.SpawnPlatform(type, new Vector3(frog.x, 0f, frog.z + 0.3f));
	}

	static Powerup PowerupAhead(Powerup.Type type)
	{
		return SpawningElements.Instance.SpawnPowerup(Ahead(Platform.Type.Lily), type, false);
	}

	// Lands the frog on lily pads until it is past z.
	static Platform JumpTo(float z)
	{
		Platform platform = null;
		for (int i = 0; i < 12 && Frog.transform.position.z < z; i++)
		{
			platform = Ahead(Platform.Type.Lily);
		}
		Assert.True(Frog.transform.position.z >= z);
		return platform;
	}

	// An obstacle spawned at pos is a log once 22 units have passed since the last one, 30% of the time.
	static WoodObstacle LogAt(Vector3 pos)
	{
		int before = SpawningElements.Instance.GetActiveWoodObstaclesList().Count;
		for (int i = 0; i < 50 && SpawningElements.Instance.GetActiveWoodObstaclesList().Count == before; i++)
		{
			// A little aside each time: two crocodiles never stand in one place.
			Platform croc = SpawningElements.Instance.SpawnPlatform(Platform.Type.SmallCroc, pos + new Vector3(0.01f * i, 0f, 0f));
			if (croc != null)
			{
				Pool.DespawnOrDelete(croc.gameObject);
			}
		}
		return SpawningElements.Instance.GetActiveWoodObstaclesList().Last().GetComponent<WoodObstacle>();
	}

	// Flying up away from the frog, or already back in its pool once out of view.
	static bool FlewOff(Powerup carrier)
	{
		return !carrier.GetComponent<PoolDetector>().spawned || carrier.transform.position.y > Frog.transform.position.y + 1;
	}

	static int ActiveBubbles(float fromZ)
	{
		return PoolManager.poolCollections["Platforms"].GetComponentsInChildren<Platform>()
			.Count(p => p.gameObject.active && p.type == Platform.Type.Bubble && p.transform.position.z > fromZ);
	}

	static int ShownSpeedRays()
	{
		return Find<SpeedRays>().GetComponentsInChildren<SpeedRay>().Count(r => r.gameObject.active);
	}

	static bool EffectShown(string name)
	{
		return PoolManager.poolCollections["Effects"].GetComponentsInChildren<ParticleSystem>()
			.Any(e => e.gameObject.active && e.name == name + "(Clone)");
	}

	static string CoinsLabel()
	{
		return GameMenu.Instance.coinsBar.coinsValueLabel.text;
	}

	[Fact]
	public void ASearoseGivesAHigherJumpWithTheFlowersBurstAndCountsTheFlowerJump()
	{
		BeginRun();
		Powerup searose = PowerupAhead(Powerup.Type.Searose);
		Wait(0.1f);

		// Searose speed (6, 12.25) times the Trampoline upgrade coefficient at level 0 (0.8).
		Assert.Equal(9.8f, Frog.rigidbody.velocity.z, 1);
		Assert.False(searose.gameObject.active);
		Assert.True(EffectShown("SearoseEffect"));
		Assert.Equal(1, GameMenu.Instance.statistic.flowerJumps);
	}

	[Fact]
	public void ATrampolineGivesABigJumpWithSpeedRaysOverALandingLineOfBubbles()
	{
		BeginRun();
		PowerupAhead(Powerup.Type.Trampoline);
		Wait(0.1f);

		// Trampoline speed (7, 19.6) times the upgrade coefficient at level 0 (0.8).
		Assert.Equal(15.7f, Frog.rigidbody.velocity.z, 1);
		Assert.Equal(60, ShownSpeedRays());
		Assert.Equal(1, GameMenu.Instance.statistic.trampolineJumps);
		Platform[] line = PoolManager.poolCollections["Platforms"].GetComponentsInChildren<Platform>()
			.Where(p => p.gameObject.active && p.type == Platform.Type.Bubble && p.transform.position.z > Frog.transform.position.z + 10).ToArray();
		Assert.Equal(5, line.Length);
		float lineZ = line[0].transform.position.z;
		Assert.All(line, p => Assert.Equal(lineZ, p.transform.position.z));

		// The frog comes down on the line (nothing else in the way): the bubble it lands on bursts.
		foreach (Platform other in PoolManager.poolCollections["Platforms"].GetComponentsInChildren<Platform>()
			.Where(p => p.gameObject.active && p.transform.position.z > Frog.transform.position.z + 5 && !line.Contains(p)))
		{
			Pool.DespawnOrDelete(other.gameObject);
		}
		for (int i = 0; i < 60 && Frog.rigidbody.velocity.z > 10; i++)
		{
			Engine.Frame();
		}
		Assert.Equal(Frog.Mode.Normal, Frog.mode);
		Assert.True(Frog.rigidbody.velocity.y > 0);
		Assert.InRange(Frog.transform.position.z, lineZ - 1.5f, lineZ + 0.5f);
		Assert.Equal(4, line.Count(p => p.gameObject.active));
		// The rays fade out on landing.
		Wait(0.5f);
		Assert.Equal(0, ShownSpeedRays());
	}

	[Fact]
	public void ADuckCarriesTheFrogLongerWithTheFlyingUpgradeThenFliesOff()
	{
		BeginRun(() =>
		{
			// The store's events arrive on the next frame.
			StoreInventory.GiveItem(StoreAssets.COIN_CURRENCY_ITEM_ID, 7100);
			Engine.Frame();
			for (int level = 0; level < 6; level++)
			{
				StoreInterface.instance.PurchaseNextUpgrade(StoreAssets.EVirtualUpgradableItems.Flying);
				Engine.Frame();
			}
			Assert.Equal(6, StoreInterface.instance.GetCurrentUpgradeLevel(StoreAssets.EVirtualUpgradableItems.Flying));
		});

		Powerup duck = PowerupAhead(Powerup.Type.Duck);
		Wait(0.1f);
		Assert.Equal(Frog.Mode.DuckOrDragonfly, Frog.mode);
		Assert.Equal(1, GameMenu.Instance.statistic.rocketFlights);
		// The carrier follows the frog with its offset, above the water.
		Assert.Equal(Frog.transform.position.z, duck.transform.position.z, 1);

		// 2 s at upgrade level 0, 3 s at level 6.
		Wait(2.5f);
		Assert.Equal(Frog.Mode.DuckOrDragonfly, Frog.mode);
		Assert.True(Frog.transform.position.y > 2);
		Wait(0.5f);
		Assert.Equal(Frog.Mode.Normal, Frog.mode);
		Assert.Equal(-9.81f, Physics.gravity.y, 2);
		Wait(0.3f);
		Assert.True(FlewOff(duck));

		// Back in its pool, spawned again and taken away unridden, the duck leaves alone the effect
		// that the next ride has taken from the pool.
		Pool.DespawnOrDelete(duck.gameObject);
		Powerup next = PowerupAhead(Powerup.Type.Duck);
		Wait(0.1f);
		GameObject effect = next.GetComponentInChildren<ParticleSystem>().gameObject;
		Platform pad = SpawningElements.Instance.SpawnPlatform(Platform.Type.Lily, Frog.transform.position + new Vector3(0, 0, 20));
		Powerup again = SpawningElements.Instance.SpawnPowerup(pad, Powerup.Type.Duck, false);
		Assert.Same(duck, again);
		Pool.DespawnOrDelete(again.gameObject);
		Assert.True(effect.active);
	}

	[Fact]
	public void ASwipeDownLetsGoOfTheDragonflyEarly()
	{
		BeginRun();
		Powerup dragonfly = PowerupAhead(Powerup.Type.Dragonfly);
		Wait(0.5f);
		Assert.Equal(Frog.Mode.DuckOrDragonfly, Frog.mode);
		Assert.Equal(1, GameMenu.Instance.statistic.propellerhatFlights);

		Swipe(false);

		// Let go, the frog falls under normal gravity (and slams); the dragonfly flies off.
		Assert.NotEqual(Frog.Mode.DuckOrDragonfly, Frog.mode);
		Assert.Equal(-9.81f, Physics.gravity.y, 2);
		Wait(0.3f);
		Assert.True(FlewOff(dragonfly));
	}

	[Fact]
	public void SpringShoesGiveSeveralHighJumps()
	{
		BeginRun();
		Powerup grasshopper = PowerupAhead(Powerup.Type.Grasshopper);
		Wait(0.1f);
		Assert.True(Frog.grasshopperMode);
		Assert.Equal(Frog.transform, grasshopper.transform.parent);
		Assert.Equal(Frog.GRASSHOPPER_JUMP_VELOCITY.z, Frog.rigidbody.velocity.z, 2);

		Assert.Equal(1, GameMenu.Instance.statistic.springShoesJumps);

		// At upgrade level 0 (4): the pick-up jump and two more, the third spring jump drops them.
		for (int i = 0; i < 5 && GameMenu.Instance.statistic.springShoesJumps < 3; i++)
		{
			Ahead(Platform.Type.Lily);
			Wait(0.1f);
			Assert.Equal(Frog.GRASSHOPPER_JUMP_VELOCITY.z, Frog.rigidbody.velocity.z, 2);
		}
		Assert.Equal(3, GameMenu.Instance.statistic.springShoesJumps);
		Assert.False(Frog.grasshopperMode);
		Assert.Null(grasshopper.transform.parent);
	}

	[Fact]
	public void WithSpringShoesASmallCrocodileIsSurvived()
	{
		BeginRun();
		PowerupAhead(Powerup.Type.Grasshopper);
		Ahead(Platform.Type.SmallCroc);
		Wait(1);

		Assert.True(Frog.isLevelStarted);
		Assert.False(Frog.grasshopperMode);
		Assert.DoesNotContain("Save me?", Screen());
		Assert.Equal(0, GameMenu.Instance.statistic.eatenBySmallCroc);
	}

	[Fact]
	public void TheMagnetPullsNearbyCoinsWhileItsIconDrains()
	{
		BeginRun();
		PowerupAhead(Powerup.Type.Magnet);
		Wait(0.1f);
		MagnetCountdown countdown = Find<MagnetCountdown>();
		Assert.True(Frog.HasMagnet());
		Assert.True(countdown.magnetIcon.active);
		float fill = countdown.magnetDarkIcon.fillAmount;

		// A coin off the frog's line, within reach: it flies to the frog and is counted.
		Vector3 frog = Frog.transform.position;
		Platform aside = SpawningElements.Instance.SpawnPlatform(Platform.Type.Lily, new Vector3(2.4f, 0f, frog.z + 2.5f));
		SpawningElements.Instance.AddSmallCoin(aside);
		Coin coin = aside.coin;
		string coins = CoinsLabel();
		Wait(0.5f);
		Assert.Null(aside.coin);
		Assert.InRange(coin.transform.position.x, -0.5f, 0.5f);
		Assert.True(int.Parse(CoinsLabel()) > int.Parse(coins));
		Assert.True(countdown.magnetDarkIcon.fillAmount > fill);

		// Level 0 lasts 5 s.
		Wait(5);
		Assert.False(Frog.HasMagnet());
		Assert.False(countdown.magnetIcon.active);
	}

	[Fact]
	public void ASombreroOnAPlatformIsWornAndTheNextDeathIsSurvivedForFree()
	{
		BeginRun();
		PowerupAhead(Powerup.Type.Hat);
		Wait(0.1f);
		Assert.True(Frog.hasHat);
		GameObject sombrero = GameObject.Find("Sombrero Hat");
		Assert.True(sombrero.active);
		Assert.Equal(Frog.m_frogPrefabTransform, sombrero.transform.parent);

		Ahead(Platform.Type.SmallCroc);
		Wait(1);
		Assert.False(Frog.hasHat);
		Assert.Null(sombrero.transform.parent);
		Assert.True(Frog.isLevelStarted);
		Assert.DoesNotContain("Save me?", Screen());
		Assert.Equal(3, StoreInterface.instance.GetHatCount());
	}

	[Fact]
	public void TenCoinsChargeTheBoostAndASwipeUpMakesALongJumpOverALandingLine()
	{
		BeginRun();
		// Without a charge a swipe up does nothing.
		Ahead(Platform.Type.Lily);
		Wait(0.1f);
		Vector3 velocity = Frog.rigidbody.velocity;
		Swipe(true);
		Assert.Equal(velocity.z, Frog.rigidbody.velocity.z, 2);

		// Two super coins (5 each) on the frog's next two pads.
		BoostEffect boost = GameMenu.Instance.boostEffect;
		UISprite bar = boost.transform.GetComponentsInChildren<UISprite>().First(s => s.name == "Fill");
		SpawningElements.Instance.AddBigCoin(Ahead(Platform.Type.Lily));
		Wait(0.2f);
		int coins = int.Parse(CoinsLabel());
		Assert.InRange(coins, 5, 9);
		Assert.False(boost.isCharged);
		Assert.Equal(coins / 10f, bar.fillAmount);
		SpawningElements.Instance.AddBigCoin(Ahead(Platform.Type.Lily));
		Wait(0.2f);
		Assert.True(boost.isCharged);
		Assert.Equal(1f, bar.fillAmount);

		Swipe(true);
		Assert.Equal(19.6f, Frog.rigidbody.velocity.z, 1);
		Assert.False(boost.isCharged);
		Assert.Equal(5, ActiveBubbles(Frog.transform.position.z + 10));
		Assert.Equal(60, ShownSpeedRays());
		Wait(0.5f);
		Assert.InRange(bar.fillAmount, 0.3f, 0.7f);
		Wait(0.6f);
		Assert.Equal(0f, bar.fillAmount);
	}

	[Fact]
	public void ASwipeDownSlamsTheFrogSpinningThenDropping()
	{
		BeginRun();
		Ahead(Platform.Type.Lily);
		Wait(0.25f);
		Vector3 before = Frog.transform.position;

		Swipe(false);
		Assert.Equal(Frog.Mode.Spinning, Frog.mode);
		Wait(0.1f);
		Assert.Equal(before, Frog.transform.position);
		Wait(0.2f);
		Assert.Equal(Frog.Mode.DroppingDown, Frog.mode);
		Assert.True(Frog.transform.position.y < before.y);
		Assert.Equal(before.z, Frog.transform.position.z, 2);
	}

	[Fact]
	public void ASwipeDownBeforeALogDivesUnderItPushingPlatformsAside()
	{
		BeginRun();
		Platform from = JumpTo(20);
		WoodObstacle log = LogAt(from.transform.position + new Vector3(-1f, 0f, 2f));
		Platform aside = SpawningElements.Instance.SpawnPlatform(Platform.Type.Lily, from.transform.position + new Vector3(0.5f, 0f, 2.8f));
		Vector3 asideAt = aside.transform.position;
		Wait(0.2f);

		Swipe(false);
		Assert.Equal(Frog.Mode.Diving, Frog.mode);
		Wait(0.6f);
		Assert.True(Frog.transform.position.y < -0.5f);
		Assert.True(Frog.transform.position.z > log.transform.position.z);
		Assert.True(aside.transform.position.x > asideAt.x);
		Wait(1);
		Assert.True(Frog.isLevelStarted);
		Assert.DoesNotContain("Save me?", Screen());

		// With no platform in front of a log on its side of the river, a bubble is put there.
		log = LogAt(new Vector3(1f, 0f, LevelGenerator.Instance.lastPositionZ + 25f));
		Vector3 at = log.transform.position;
		Assert.Contains(PoolManager.poolCollections["Platforms"].GetComponentsInChildren<Platform>(), p => p.gameObject.active && p.type == Platform.Type.Bubble
			&& p.transform.position.x > 0 && p.transform.position.z > at.z - 2.1f && p.transform.position.z < at.z - 0.9f);
	}

	[Fact]
	public void LandingOnASmallCrocodileEndsTheRun()
	{
		BeginRun();
		Ahead(Platform.Type.SmallCroc);
		Wait(0.5f);

		Assert.False(Frog.isLevelStarted);
		Assert.Equal(GameOverEffect.EGameOverReasons.SmallCrocodile, GameOverEffect.Instance.GameOverReason);
		Assert.Contains("Save me?", Screen());
	}

	[Fact]
	public void ASmallCrocodileMetFromASlamOrFromTheWaterIsKilledForCoins()
	{
		BeginRun();
		Ahead(Platform.Type.Lily);
		Wait(0.25f);
		Vector3 frog = Frog.transform.position;
		SpawningElements.Instance.DespawnAllPlatformsNearZ(frog, 1.5f);
		Platform croc = SpawningElements.Instance.SpawnPlatform(Platform.Type.SmallCroc, new Vector3(frog.x, 0f, frog.z - 1f));
		int coins = int.Parse(CoinsLabel());
		Swipe(false);
		Wait(0.5f);
		Assert.True(Frog.isLevelStarted);
		Assert.Equal(1, GameMenu.Instance.statistic.killedCrocs);
		Assert.True(int.Parse(CoinsLabel()) >= coins + 10);
		Assert.True(croc.transform.position.y < -1.5f, "the crocodile dives away");

		// Fallen in where nothing is, the frog swims back onto a crocodile behind it.
		Ahead(Platform.Type.Lily);
		for (int i = 0; i < 300 && !Falling(); i++)
		{
			Engine.Frame();
		}
		SpawningElements.Instance.DespawnAllPlatformsNearZ(Frog.transform.position, 3f);
		for (int i = 0; i < 30 && Frog.mode != Frog.Mode.Swimming; i++)
		{
			Engine.Frame();
		}
		Assert.Equal(Frog.Mode.Swimming, Frog.mode);
		frog = Frog.transform.position;
		SpawningElements.Instance.SpawnPlatform(Platform.Type.SmallCroc, new Vector3(frog.x, 0f, frog.z - 2.5f));
		coins = int.Parse(CoinsLabel());
		Wait(1.5f);
		Assert.True(Frog.isLevelStarted);
		Assert.Equal(2, GameMenu.Instance.statistic.killedCrocs);
		Assert.True(int.Parse(CoinsLabel()) >= coins + 10);
	}

	[Fact]
	public void HittingALogEndsTheRunButItsTopBouncesTheFrog()
	{
		BeginRun();
		Platform from = JumpTo(20);
		// Its top, met on the way down, is a platform.
		WoodObstacle log = LogAt(from.transform.position + new Vector3(-1f, 0f, 2f));
		for (int i = 0; i < 30 && Frog.transform.position.z < from.transform.position.z + 1; i++)
		{
			Engine.Frame();
		}
		for (int i = 0; i < 30 && Frog.rigidbody.velocity.y < 3; i++)
		{
			Engine.Frame();
		}
		Assert.True(Frog.rigidbody.velocity.y >= 3);
		Assert.InRange(Frog.transform.position.z, log.transform.position.z - 1f, log.transform.position.z);
		Assert.Same(from, Frog.lastPlatform);
		Wait(0.5f);
		Assert.True(Frog.isLevelStarted);

		// Its body, met low, ends the run.
		from = JumpTo(48);
		LogAt(from.transform.position + new Vector3(-1f, 0f, -0.3f));
		Wait(0.5f);
		Assert.False(Frog.isLevelStarted);
		Assert.Equal(GameOverEffect.EGameOverReasons.Wood, GameOverEffect.Instance.GameOverReason);
		Assert.Contains("Save me?", Screen());
	}

	[Fact]
	public void TheBigCrocodileChasesAtTheStartAndSinksTheStartingLilypad()
	{
		Start();
		Transform crocodile = Find<Crocodile>().transform;
		Transform pad = Find<StartingLilypad>().transform;
		Vector3 crocodileAt = crocodile.position;
		Click("JumpButton");
		Wait(2.3f);

		Assert.True(Vector3.Distance(crocodile.position, crocodileAt) > 2);
		Assert.True(pad.position.y < -0.3f);
		Wait(1);
		// At the end of its path, by the pad.
		Assert.True(Vector3.Distance(crocodile.position, pad.position) < 1);
	}
}
