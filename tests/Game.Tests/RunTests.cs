/*
 * Drives whole runs from the main menu through the Game base, stepping the engine frame by frame
 * and checking the frog, the HUD text from Screen(), the pools and the store. RunUntil steps
 * frames until a condition holds or a game-time budget runs out, and it fails if the condition
 * never holds. Fly and FlyUntil play the player's part: each frame Steer predicts the landing
 * point with Landing and tilts toward the cheapest platform. PlaceNextLanding uses the same
 * prediction to swap in a chosen platform type where the frog will come down, so a test decides
 * what is landed on. Tests that need an exact landing use PlaceNextLanding and LandOn; free play
 * uses Fly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A run: the jump from the main menu, steering, speed-up, landings, coins, score and distance,
/// falling in, the crocodile, and the river generated ahead.
/// </summary>
public class RunTests : Game
{
	static Frog TheFrog
	{
		get { return Frog.Instance; }
	}

	static GameMenu Menu
	{
		get { return GameMenu.Instance; }
	}

	// A returning player (tutorial seen) starts a run with the Jump button; returns when the frog's
	// first jump has begun.
	void StartRun()
	{
		StartSeen();
		Click("JumpButton");
		RunUntil(() => TheFrog.isLevelStarted, 5);
	}

	/// <summary>
	/// The budget is counted in Engine.FrameTime steps, not wall time, and the final assert turns a
	/// timeout into a failure naming the budget.
	/// </summary>
	static void RunUntil(Func<bool> done, float seconds)
	{
		for (float s = 0; s < seconds && !done(); s += Engine.FrameTime)
		{
			Engine.Frame();
		}
		Assert.True(done(), "not reached within " + seconds + " s");
	}

	// The player's part: tilts toward the platform the frog will come down on, avoiding crocodiles.
	static void Fly(float seconds)
	{
		FlyUntil(() => false, seconds);
	}

	/// <summary>
	/// Steering is recomputed before every frame, so the tilt always follows the frog's current
	/// flight.
	/// </summary>
	static void FlyUntil(Func<bool> done, float seconds)
	{
		for (float s = 0; s < seconds && !done(); s += Engine.FrameTime)
		{
			Steer();
			Engine.Frame();
		}
	}

	/// <summary>
	/// Cost is twice the z miss from the predicted landing plus the sideways distance. The platform
	/// just left and anything under 0.3 ahead are skipped, and a small crocodile gets +100.
	/// Example: a pad 0.5 past the landing and 1 aside costs 2, while a crocodile exactly on the
	/// spot costs 100, so the pad wins.
	/// </summary>
	static void Steer()
	{
		float t;
		Vector3 landing = Landing(out t);
		Platform best = null;
		float bestCost = float.MaxValue;
		foreach (Platform platform in ActivePlatforms())
		{
			Vector3 p = platform.transform.position;
			if (platform.type == Platform.Type.Empty || platform == TheFrog.lastPlatform || p.z < TheFrog.transform.position.z + 0.3f)
			{
				continue;
			}
			float cost = Mathf.Abs(p.z - landing.z) * 2 + Mathf.Abs(p.x - TheFrog.transform.position.x);
			if (platform.type == Platform.Type.SmallCroc)
			{
				cost += 100;
			}
			if (cost < bestCost)
			{
				bestCost = cost;
				best = platform;
			}
		}
		float velocity = 0;
		if (best != null)
		{
			Vector3 target = best.transform.position + Drift(best) * t;
			// The needed sideways speed is the x gap over the time left. Time is floored at 0.15 s
			// so a late correction cannot ask for a huge speed, and the speed is clamped to ±6.
			// Example: a 1.2 gap with 0.4 s left gives 3. With no target the speed is 0, which
			// levels the tilt.
			velocity = Mathf.Clamp((target.x - TheFrog.transform.position.x) / Mathf.Max(t, 0.15f), -6f, 6f);
		}
		Tilt(velocity / Menu.controlCoefVelX);
	}

	// Where the frog comes down to the height of a platform, and in how many seconds.
	static Vector3 Landing(out float t)
	{
		Vector3 p = TheFrog.transform.position;
		Vector3 v = TheFrog.rigidbody.velocity;
		float g = -Physics.gravity.y;
		// This is the later root of p.y + v.y·t − g·t²/2 = 0.5. Example: v.y = 5 from p.y = 0.5
		// with g = 9.81 gives t ≈ 1.02 s. Max(0) keeps the root defined when that height is never
		// reached.
		t = (v.y + Mathf.Sqrt(Mathf.Max(0f, v.y * v.y + 2 * g * (p.y - 0.5f)))) / g;
		// The flight formula does not fit a swimming or backward-moving frog, so a short fixed
		// horizon is used instead.
		if (TheFrog.mode == Frog.Mode.Swimming || v.z <= 0)
		{
			t = 0.3f;
		}
		return new Vector3(p.x + v.x * t, 0, p.z + v.z * t);
	}

	// Wood drifts along the world x, a turtle swims along its own -x.
	static Vector3 Drift(Platform platform)
	{
		if (platform.type == Platform.Type.Turtle)
		{
			return -platform.transform.right * platform.driftSpeed;
		}
		return Vector3.right * platform.driftDir * platform.driftSpeed;
	}

	static IEnumerable<Platform> ActivePlatforms()
	{
		foreach (string pool in new[] { "Platforms", "Obstacles" })
		{
			// Inactive pooled copies stay as children of their collection, so only those marked
			// spawned count.
			foreach (Platform platform in PoolManager.poolCollections[pool].GetComponentsInChildren<Platform>())
			{
				if (platform.GetComponent<PoolDetector>().spawned)
				{
					yield return platform;
				}
			}
		}
	}

	// Waits for the frog to leave a platform, then puts a platform of that type where it comes
	// down, clearing the generated ones there, as the generator would have placed it.
	static Platform PlaceNextLanding(Platform.Type type, float movementSpeed = 0f)
	{
		// Waits for the upward part of a fresh jump in Normal mode, so the prediction covers the
		// whole coming flight; the level tilt keeps x from changing afterward.
		RunUntil(() => TheFrog.rigidbody.velocity.y > 1f && TheFrog.mode == Frog.Mode.Normal, 3);
		Tilt(0);
		float t;
		Vector3 landing = Landing(out t);
		float from = TheFrog.transform.position.z + 0.8f;
		// Clears from 0.8 past the frog to 1.2 past the landing. Example: with the frog at z 10
		// and the landing at 14, the span is 10.8 to 15.2, giving a centre of 13 and a half-width
		// of 2.2.
		SpawningElements.Instance.DespawnAllPlatformsNearZ(new Vector3(0, 0, (from + landing.z + 1.2f) / 2), (landing.z + 1.2f - from) / 2);
		Platform platform = SpawningElements.Instance.SpawnPlatform(type, landing, movementSpeed);
		// Moving the platform back by t seconds of its own drift brings it under the landing point
		// when the frog arrives.
		platform.transform.position -= Drift(platform) * t;
		return platform;
	}

	static void LandOn(Platform platform)
	{
		RunUntil(() => TheFrog.lastPlatform == platform, 3);
	}

	static int PoolSize(string collection)
	{
		// FindObjectsOfTypeAll also finds inactive objects, so this counts a pool's whole size,
		// not just what is in use.
		return Resources.FindObjectsOfTypeAll(typeof(PoolDetector)).Count(d => ((PoolDetector)d).pool.collection.name == collection);
	}

	[Fact]
	public void TheJumpButtonTurnsTheCameraThenTheFrogJumpsAndTheHudComesIn()
	{
		// With four games recorded, this run is the fifth, as asserted at the end.
		PlayerPrefs.SetInt("Total games played", 4);
		PlayerPrefs.Save();
		Start();
		Assert.Contains("[JumpButton]", Screen());

		Click("JumpButton");
		// The click first starts the camera transition; the frog's jump only begins after it.
		Assert.False(TheFrog.isLevelStarted);
		Assert.True(Find<CameraTransition>().enabled);
		RunUntil(() => TheFrog.isLevelStarted, 5);
		Wait(0.5f);

		string screen = Screen();
		Assert.True(TheFrog.rigidbody.velocity.z > 0);
		Assert.DoesNotContain("[JumpButton]", screen);
		Assert.DoesNotContain("[StoreButton]", screen);
		Assert.DoesNotContain("[HatsBar]", screen);
		Assert.Contains("[PauseButton]", screen);
		Assert.Equal("0", Menu.coinsBar.coinsValueLabel.text);
		Assert.Contains("0\n0\n0 m\n", screen);
		Assert.Equal(5, Menu.statistic.totalGamesPlayed);
	}

	[Fact]
	public void TiltingSteersTheFrogUpToEachBank()
	{
		StartRun();

		Tilt(1);
		Wait(0.5f);
		float right = TheFrog.transform.position.x;
		// Full tilt carries the frog to the bank, and it then stays there.
		Assert.InRange(right, 2.4f, 2.8f);
		Wait(0.2f);
		Assert.Equal(right, TheFrog.transform.position.x);

		Tilt(-1);
		Wait(0.6f);
		Assert.InRange(TheFrog.transform.position.x, -2.8f, -2.4f);
	}

	[Fact]
	public void WithFingerControlTheFrogFollowsTheFingerAndASecondFingerSpeedsUp()
	{
		PlayerPrefs.SetInt("ControlMode", 0);
		StartRun();

		// The device tilted left does not steer; the finger at the right does, without speeding up.
		Tilt(-1);
		// Finger control ignores the tilt: a single finger at 90% of the width steers right, and
		// the score background stays plain, so there is no speed-up.
		Input.SetTouches(new Vector2(0.9f * UnityEngine.Screen.width, 480));
		Wait(0.6f);
		Assert.InRange(TheFrog.transform.position.x, 1.7f, 2.1f);
		Assert.Equal("icon_counters_bg", Menu.scoreIconBackground.spriteName);

		// A second finger speeds the game up while the first one steers.
		Input.SetTouches(new Vector2(0.1f * UnityEngine.Screen.width, 480), new Vector2(320, 200));
		Wait(0.6f);
		Assert.InRange(TheFrog.transform.position.x, -2.1f, -1.7f);
		Assert.Equal("icon_counters_bg_yellow", Menu.scoreIconBackground.spriteName);
	}

	[Fact]
	public void HoldingATouchOrTheMouseSpeedsTheGameUpAndTheScoreBackgroundTurnsYellow()
	{
		StartRun();
		Fly(0.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("icon_counters_bg", Menu.scoreIconBackground.spriteName);

		Input.SetTouches(new Vector2(320, 480));
		Fly(2.1f);
		// Time scale climbs to about 1.5 while the touch is held, then falls back gradually after
		// release rather than at once.
		Assert.InRange(Time.timeScale, 1.45f, 1.5f);
		Assert.Equal("icon_counters_bg_yellow", Menu.scoreIconBackground.spriteName);
		Assert.True(TheFrog.isLevelStarted);

		Input.SetTouches();
		Fly(0.5f);
		Assert.InRange(Time.timeScale, 1.1f, 1.45f);
		Assert.Equal("icon_counters_bg", Menu.scoreIconBackground.spriteName);

		Input.SetMouseButton(0, true);
		Fly(0.1f);
		Assert.Equal("icon_counters_bg_yellow", Menu.scoreIconBackground.spriteName);
	}

	[Fact]
	public void EachKindOfPlatformReactsToTheLandingAndTheFrogJumpsOn()
	{
		StartRun();
		// Waiting for the first landing makes PlaceNextLanding wait for a real jump from a
		// platform.
		RunUntil(() => TheFrog.lastPlatform != null, 3);

		Platform lily = PlaceNextLanding(Platform.Type.Lily);
		Transform lilyMesh = lily.mainRenderer.transform;
		Quaternion flat = lilyMesh.localRotation;
		LandOn(lily);
		Wait(0.2f);
		Assert.True(Quaternion.Angle(flat, lilyMesh.localRotation) > 10, "the lily pad tilts");

		Platform stone = PlaceNextLanding(Platform.Type.Stone);
		LandOn(stone);

		// The bubble bursts as the frog jumps from it.
		Platform bubble = PlaceNextLanding(Platform.Type.Bubble);
		RunUntil(() => !bubble.gameObject.active, 3);
		Assert.True(TheFrog.rigidbody.velocity.y > 0);
		Assert.Contains(PoolManager.poolCollections["Effects"].GetComponentsInChildren<ParticleSystem>(), e => e.name.StartsWith("BubbleBurstEffect"));

		Platform wood = PlaceNextLanding(Platform.Type.Wood, 1f);
		float woodX = wood.transform.position.x;
		LandOn(wood);
		Assert.True(Mathf.Abs(wood.transform.position.x - woodX) > 0.3f, "the wood drifts");

		PlatformTurtle turtle = (PlatformTurtle)PlaceNextLanding(Platform.Type.Turtle, 1f);
		// Each landing on the turtle swaps its material; on its last life, the turtle dives below
		// the frog.
		turtle.SetLives(2);
		Material twoLives = turtle.mainRenderer.material;
		LandOn(turtle);
		Assert.NotSame(twoLives, turtle.mainRenderer.material);
		float turtleY = turtle.transform.position.y;

		Platform last = PlaceNextLanding(Platform.Type.Turtle, 1f);
		((PlatformTurtle)last).SetLives(1);
		LandOn(last);
		Wait(0.5f);
		Assert.True(last.transform.position.y < turtleY - 0.3f, "the turtle on its last life dives");
		Assert.Equal(Frog.Mode.Normal, TheFrog.mode);
		Assert.True(TheFrog.rigidbody.velocity.z > 0);
	}

	[Theory]
	[InlineData(false, "1", "6")]
	[InlineData(true, "2", "12")]
	public void CoinsAreCountedInTheRunAndDoubledByTheDoubler(bool doubler, string afterCoin, string afterSuperCoin)
	{
		if (doubler)
		{
			// This pref turns the doubler on. A coin adds 1 and a super coin 5 more, giving 1 then
			// 6, or doubled 2 then 12.
			PlayerPrefs.SetInt("soomla.balance.coin_multiplier", 1);
		}
		StartRun();
		RunUntil(() => TheFrog.lastPlatform != null, 3);

		Platform withCoin = PlaceNextLanding(Platform.Type.Lily);
		SpawningElements.Instance.AddSmallCoin(withCoin);
		Coin coin = withCoin.coin;
		LandOn(withCoin);
		Wait(0.1f);
		Assert.Equal(afterCoin, Menu.coinsBar.coinsValueLabel.text);
		// The picked coin flies up and goes back to its pool.
		RunUntil(() => !coin.gameObject.active, 0.5f);

		Platform withSuperCoin = PlaceNextLanding(Platform.Type.Stone);
		SpawningElements.Instance.AddBigCoin(withSuperCoin);
		// The super coin sits on a stone, so the test waits for the label to change rather than
		// for a landing.
		RunUntil(() => Menu.coinsBar.coinsValueLabel.text != afterCoin, 3);
		Assert.Equal(afterSuperCoin, Menu.coinsBar.coinsValueLabel.text);
		Assert.Contains(afterSuperCoin + "\n", Screen());

		// Nothing is credited before the game over.
		Assert.Equal(0, StoreInterface.instance.GetCoinsCount());
	}

	[Fact]
	public void ARunLandsCollectsCoinsAndTheCrocodileEndsItWithTheCoinsCredited()
	{
		StartRun();
		// FlyUntil does not assert, so reaching 40 m is checked right after.
		FlyUntil(() => Menu.distValueLabel.text == "40 m", 20);
		Assert.Equal("40 m", Menu.distValueLabel.text);
		Assert.Equal(Frog.Mode.Normal, TheFrog.mode);

		// Steered into the bank, the frog falls in and, with nothing to climb onto, swims back until
		// the crocodile takes it.
		Tilt(1);
		RunUntil(() => TheFrog.mode == Frog.Mode.Swimming, 3);
		// Removing everything within 10 of the swimming frog leaves nothing to climb onto, so the
		// crocodile ends the run.
		SpawningElements.Instance.DespawnAllPlatformsNearZ(TheFrog.transform.position, 10);
		RunUntil(() => Screen().Contains("Save me?"), 5);
		string score = Menu.scoreValueLabel.text;
		string distance = Menu.distValueLabel.text;
		string coins = Menu.coinsBar.coinsValueLabel.text;
		Assert.NotEqual("0", coins);
		Assert.Equal(0, StoreInterface.instance.GetCoinsCount());

		// No hats spent: the countdown runs out and the game-over dialog counts the run in.
		RunUntil(() => Screen().Contains("Game over"), 7);
		Wait(1);
		string screen = Screen();
		Assert.Contains("Score\n" + score + "\n", screen);
		Assert.Contains("Distance\n" + distance + "\n", screen);
		Assert.Contains("Coins\n" + coins + "\n", screen);
		Assert.Equal(int.Parse(coins), StoreInterface.instance.GetCoinsCount());
		Assert.Equal(int.Parse(coins), Soomla.StoreInventory.GetItemBalance("currency_coins"));
	}

	[Fact]
	public void ScoreAndDistanceGrowWithTheMultiplierAndBeatenBestsTurnGreenOncePerRun()
	{
		// Low bests, including 0 coins, ensure this run beats all three.
		PlayerPrefs.SetInt("High Score", 60);
		PlayerPrefs.SetInt("Highscore Distance", 9);
		PlayerPrefs.SetInt("Highscore Coins in games", 0);
		StartRun();
		Wait(0.3f);
		Assert.NotEqual(Color.green, Menu.scoreValueLabel.color);
		Assert.DoesNotContain("x1", Screen());
		RunUntil(() => TheFrog.lastPlatform != null, 3);
		// No multiplier shows before the first landing; each landing then adds one, so landings 3
		// to 6 show x3 to x6.
		Assert.Contains("x2\n", Screen());

		HashSet<UIEffectZoomExplode> zooms = new HashSet<UIEffectZoomExplode>();
		int lastScore = -1;
		int lastDistance = -1;
		for (int landing = 3; landing <= 6; landing++)
		{
			Platform next = PlaceNextLanding(landing == 5 ? Platform.Type.Stone : Platform.Type.Lily);
			if (landing == 5)
			{
				// The coin on the fifth landing beats the coins best of 0.
				SpawningElements.Instance.AddSmallCoin(next);
			}
			for (float s = 0; s < 3 && TheFrog.lastPlatform != next; s += Engine.FrameTime)
			{
				Engine.Frame();
				// Zoom effects are short-lived, so they are gathered every frame; the set keeps
				// each instance once. Three are expected, one per beaten best.
				zooms.UnionWith(UnityEngine.Object.FindObjectsOfType<UIEffectZoomExplode>());
			}
			Assert.Contains("x" + landing + "\n", Screen());
			int score = int.Parse(Menu.scoreValueLabel.text);
			int distance = int.Parse(Menu.distValueLabel.text.Replace(" m", ""));
			Assert.True(score > lastScore && distance > lastDistance);
			lastScore = score;
			lastDistance = distance;
		}
		for (float s = 0; s < 2; s += Engine.FrameTime)
		{
			Engine.Frame();
			zooms.UnionWith(UnityEngine.Object.FindObjectsOfType<UIEffectZoomExplode>());
		}

		Assert.True(lastScore > 60 && lastDistance > 9);
		Assert.Equal(Color.green, Menu.scoreValueLabel.color);
		Assert.Equal(Color.green, Menu.distValueLabel.color);
		Assert.Equal(Color.green, Menu.coinsBar.coinsValueLabel.color);
		Assert.Equal(3, zooms.Count);

		// Falling in the water ends the multiplier.
		Tilt(1);
		RunUntil(() => TheFrog.mode == Frog.Mode.Swimming, 3);
		// One frame lets the HUD drop the multiplier after the fall.
		Engine.Frame();
		Assert.DoesNotContain("\nx", Screen());
	}

	[Fact]
	public void AFrogInTheWaterSwimsBackAndItsLegsCatchTheNextPlatform()
	{
		StartRun();
		RunUntil(() => TheFrog.lastPlatform != null, 3);
		Platform from = PlaceNextLanding(Platform.Type.Lily);
		LandOn(from);

		// Nothing where the frog comes down; a lily pad between, under its flight.
		RunUntil(() => TheFrog.rigidbody.velocity.y > 1f, 1);
		float z = from.transform.position.z;
		// Clears z + 0.3 to z + 7.7, removing the landing spot, then puts a pad at z + 1.6 under
		// the flight for the frog to swim back to.
		SpawningElements.Instance.DespawnAllPlatformsNearZ(new Vector3(0, 0, z + 4), 3.7f);
		Platform between = SpawningElements.Instance.SpawnPlatform(Platform.Type.Lily, new Vector3(TheFrog.transform.position.x, 0, z + 1.6f));

		RunUntil(() => TheFrog.mode == Frog.Mode.Swimming, 2);
		float fellAt = TheFrog.transform.position.z;
		Assert.True(fellAt > z + 2.5f);
		Wait(0.1f);
		Assert.True(TheFrog.transform.position.z < fellAt && TheFrog.rigidbody.velocity.z < 0, "swims back");

		LandOn(between);
		Assert.Equal(Frog.Mode.Normal, TheFrog.mode);
		Assert.True(TheFrog.rigidbody.velocity.z > 0);
		Assert.DoesNotContain("Save me?", Screen());
	}

	[Fact]
	public void JumpingAgainAndAgainFromOnePlatformFillsTheDangerSignThenTheCrocodileComes()
	{
		StartRun();
		RunUntil(() => TheFrog.lastPlatform != null, 3);
		Platform lily = PlaceNextLanding(Platform.Type.Lily);
		LandOn(lily);
		RunUntil(() => TheFrog.rigidbody.velocity.y > 1f, 1);
		float z = lily.transform.position.z;
		// Clears z + 0.3 to z + 15.7, so every jump from the pad ends in the water.
		SpawningElements.Instance.DespawnAllPlatformsNearZ(new Vector3(0, 0, z + 8), 7.7f);
		GameObject sign = Find<DangerSignController>().transform.Find("Sign").gameObject;
		Assert.False(sign.active);

		// Each fall ends back on the same lily pad, and the frog jumps from it again.
		for (int jumps = 2; jumps <= 3; jumps++)
		{
			RunUntil(() => TheFrog.mode == Frog.Mode.Swimming, 2);
			// Brought up behind the frog, so that it swims back onto it before the crocodile comes.
			lily.transform.position = new Vector3(TheFrog.transform.position.x, 0f, TheFrog.transform.position.z - 2f);
			LandOn(lily);
			Wait(0.5f);
			Assert.True(sign.active && sign.GetComponent<UISprite>().alpha > 0.9f, "the danger sign shows");
			// The fill is a third per repeat: 1/3 after the second jump and 2/3 after the third.
			Assert.Equal((jumps - 1) / 3f, Find<DangerSignController>().transform.Find("FillForeground").GetComponent<UISprite>().fillAmount, 3);
			if (jumps == 2)
			{
				// Hidden for the whole pause, shown again when the game goes on.
				Click("PauseButton");
				for (int i = 0; i < 10; i++)
				{
					Assert.False(sign.active);
					Engine.Frame();
				}
				Click("ResumeButton");
				RunUntil(() => sign.active, 1);
			}
		}

		// The fourth fall brings the crocodile, which also takes the pad.
		RunUntil(() => TheFrog.mode == Frog.Mode.Swimming, 2);
		RunUntil(() => Screen().Contains("Save me?"), 3);
		Assert.False(lily.gameObject.active);
		Wait(0.5f);
		Assert.False(sign.active);
	}

	[Fact]
	public void TheRiverAheadKeepsBeingGeneratedAndWhatFallsBehindGoesBackToItsPool()
	{
		StartRun();
		string[] pools = { "Platforms", "Coins", "Obstacles", "Powerups", "Effects", "ShoreGrass", "ShorePlants", "Riverbed", "Fishes" };
		// Sizes are taken before flying, so that pool growth during the run can be measured.
		int[] sizes = pools.Select(PoolSize).ToArray();

		FlyUntil(() => Menu.distValueLabel.text == "70 m", 30);
		Assert.Equal("70 m", Menu.distValueLabel.text);
		Assert.DoesNotContain("Save me?", Screen());

		float cameraZ = Camera.main.transform.position.z;
		// Generation stays more than 30 ahead of the camera. Platforms more than 3.5 behind, and
		// shore plants more than 10 behind, must be back in their pools.
		Assert.True(LevelGenerator.Instance.lastPositionZ > cameraZ + 30);
		List<Platform> platforms = ActivePlatforms().ToList();
		Assert.Contains(platforms, p => p.transform.position.z > cameraZ + 30);
		Assert.DoesNotContain(platforms, p => p.transform.position.z < cameraZ - 3.5f);
		Assert.DoesNotContain(PoolManager.poolCollections["ShorePlants"].GetComponentsInChildren<PoolDetector>(), p => p.spawned && p.transform.position.z < cameraZ - 10);
		// A pool grows by one only when a random run of one prefab empties it.
		for (int i = 0; i < pools.Length; i++)
		{
			Assert.True(PoolSize(pools[i]) <= sizes[i] * 1.1f, pools[i] + " grows: " + sizes[i] + " -> " + PoolSize(pools[i]));
		}

		// The shore follows the riverbeds' curve, which is straight where two riverbeds join.
		foreach (PoolDetector riverbed in PoolManager.poolCollections["Riverbed"].GetComponentsInChildren<PoolDetector>().Where(p => p.spawned))
		{
			Bounds mesh = riverbed.GetComponent<MeshFilter>().mesh.bounds;
			// Each riverbed's mesh y extent is added to its z, and the curve's offset must be zero
			// at both ends.
			Assert.Equal(0f, RiverbedModifier.GetHorizontalModifier(0f, riverbed.transform.position.z + mesh.min.y), 3);
			Assert.Equal(0f, RiverbedModifier.GetHorizontalModifier(0f, riverbed.transform.position.z + mesh.max.y), 3);
		}

		// A fish darts away from a splash beside it, here on its side away from its pack's middle.
		Fish fish = PoolManager.poolCollections["Fishes"].GetComponentsInChildren<Fish>().Where(f => f.gameObject.active).OrderBy(f => f.transform.localPosition.sqrMagnitude).Last();
		Vector3 outward = fish.transform.position - fish.transform.parent.position;
		outward.y = 0;
		Vector3 splash = fish.transform.position + outward.normalized * 0.3f;
		FishSpawner.Instance.ScareFishesFrom(splash, true);
		// The private target is in the parent's space, so it is converted to world space before
		// comparing against the outward direction.
		Vector3 aim = fish.transform.parent.TransformPoint(Private<Vector3>(fish, "m_movingTo"));
		Assert.True(Vector3.Dot(aim - fish.transform.position, outward) < 0, "the fish swims toward the splash");
	}

	// The signs by the river, by what they say, at their z.
	static Dictionary<string, float> Signs()
	{
		return PoolManager.poolCollections["Effects"].GetComponentsInChildren<UILabel>().Where(l => l.gameObject.active)
			.GroupBy(l => l.text).ToDictionary(g => g.Key, g => g.First().transform.position.z);
	}

	[Fact]
	public void SignsStandAtTheMarkersAndWhereTheBestRunsEnded()
	{
		LocalRunsHistory history = new LocalRunsHistory();
		history.Add(new LocalRunsHistory.RunData("Ann", 8, 20, DateTime.Now));
		history.Add(new LocalRunsHistory.RunData("Bob", 64, 150, DateTime.Now));
		history.Save();
		StartRun();
		// Each history sign stands at z equal to the run's second value: 8 here, and 64 for the
		// other run.
		Assert.Equal(8f, Signs()["Ann"]);

		FlyUntil(() => Menu.distValueLabel.text == "40 m", 20);
		Dictionary<string, float> signs = Signs();
		Assert.Equal(64f, signs["Bob"]);
		Assert.Equal(50f, signs["50m"]);
	}

	[Fact]
	public void ACoinBobsBetweenItsBounds()
	{
		Start();
		// A lily pad ahead that carries nothing, so adding a coin cannot clash.
		Platform platform = ActivePlatforms().First(p => p.type == Platform.Type.Lily && p.coin == null && p.powerup == null && p.transform.position.z > 0);
		SpawningElements.Instance.AddSmallCoin(platform);
		Transform coin = platform.coin.transform;
		float low = coin.position.y;
		float high = low;
		for (float s = 0; s < 5; s += Engine.FrameTime)
		{
			Engine.Frame();
			low = Mathf.Min(low, coin.position.y);
			high = Mathf.Max(high, coin.position.y);
		}
		// Over 5 s, the coin's bob spans 0.3 to 0.42 and is centred between 0.6 and 0.8 in height.
		Assert.InRange(high - low, 0.3f, 0.42f);
		Assert.InRange((high + low) / 2, 0.6f, 0.8f);
	}
}
