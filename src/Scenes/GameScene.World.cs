// The world side of the game scene: services, pools and the prefabs they spawn, river, shore, frog, crocodile and camera.
using UnityEngine;
using ThinksquirrelSoftware.Utilities;

public static partial class GameScene
{
	// World objects the UI part wires into its menus.
	internal static Frog frog;
	internal static FrogInMenu frogInMenu;
	internal static FrogInMenu additionalFrogInMenu;
	internal static Transform frogGearRoot;
	internal static Transform additionalFrogGearRoot;
	internal static Transform frogHeadBone;
	internal static Transform additionalFrogHeadBone;
	internal static FrogHeadGearController frogHeadGearController;
	internal static GameObject frogInitialShadow;
	internal static Drops drops;
	internal static Camera mainCamera;
	internal static CameraFollow cameraFollow;
	internal static CameraTransition cameraTransition;
	internal static Rotator rotator;
	internal static StoreMirror storeMirror;
	internal static StartingLilypad startingLilypad;
	internal static Crocodile crocodile;
	internal static GameOverEffect gameOverEffect;
	internal static Water water;
	internal static BonusSombreroController bonusSombreroController;
	internal static StoreInfoSign storeInfoSign;
	internal static DistanceSignesController distanceSignesController;

	static Transform s_prefabs;
	static Mesh s_unitMesh;
	static Transform s_crocodileHead;

	static readonly Vector3 STARTING_LILYPAD_POSITION = new Vector3(0f, 0f, -12.5f);
	// Where the menu frogs jump in from (FrogSelector.startingPosition/startingAngles).
	static readonly Vector3 FROG_START_POSITION = new Vector3(2f, 0f, -16.2f);
	static readonly Vector3 FROG_START_ANGLES = new Vector3(0f, 331f, 0f);

	static void BuildWorld()
	{
		s_unitMesh = BoxMesh(Vector3.one);
		// The prefab assets: templates built under one root, each with the active flag its clones get.
		GameObject prefabs = SceneTools.New("Prefabs");
		s_prefabs = prefabs.transform;

		// The pools register in Awake, so they come first; the reset of the PoolManager object
		// despawns the previous run before any other reset spawns again.
		BuildPools();
		BuildCamera();
		BuildServices();
		BuildLevel();
		BuildRiver();
		BuildShore();
		BuildDecor();
		BuildStartingArea();
		BuildFrogs();
		Engine.MakePrefab(prefabs);
	}

	// ---- services ----

	static void BuildServices()
	{
		SceneTools.New("ResettableObjectList", null, typeof(ResettableObjectList));
		SceneTools.New("SystemTimeProviderActivator", null, typeof(SystemTimeProviderActivator));
		SceneTools.New("GameQualitySettings", null, typeof(GameQualitySettings));
		SceneTools.New("GameVersion", null, typeof(GameVersion));
		SceneTools.New("LocalRunsHistoryScript", null, typeof(LocalRunsHistoryScript));
		SceneTools.New("CloudSync", null, typeof(CloudSync));
		SceneTools.New("ReviewRequestController", null, typeof(ReviewRequestController));
		SceneTools.New("SystemNotificationController", null, typeof(SystemNotificationController));
		SceneTools.New("MusicController", null, typeof(MusicController));
		bonusSombreroController = SceneTools.New("BonusSombreroController", null, typeof(BonusSombreroController)).GetComponent<BonusSombreroController>();
		Resettable(SceneTools.New("GameSpeedController", null, typeof(GameSpeedController)), "OnReset");
		Resettable(SceneTools.New("CoinFlyawaySpawner", null, typeof(CoinFlyawaySpawner)), "OnReset");
		SceneTools.New("CameraShake", null, typeof(CameraShake));
		SceneTools.New("BoostShake", null, typeof(BoostShake));
	}

	// ---- pools and level generation ----

	static void BuildPools()
	{
		GameObject manager = SceneTools.New("PoolManager", null, typeof(PoolManager));
		// PoolManager.DeactivateAll has no other caller: a restart despawns the last run here.
		ResettableObject reset = Resettable(manager, "DeactivateAll");
		SceneTools.Set(reset, "resetTransform", false);
		SceneTools.Set(reset, "resetActiveState", false);
		string[] names =
		{
			PoolManager.POOL_COLLECTION_EFFECTS, PoolManager.POOL_COLLECTION_PLATFROMS, PoolManager.POOL_COLLECTION_POWERUPS,
			PoolManager.POOL_COLLECTION_COINS, PoolManager.POOL_COLLECTION_OBSTACLES, PoolManager.POOL_COLLECTION_RIVERBED,
			PoolManager.POOL_COLLECTION_SHORE_GRASS, PoolManager.POOL_COLLECTION_SHORE_PLANTS, PoolManager.POOL_COLLECTION_FISHES
		};
		foreach (string name in names)
		{
			SceneTools.New(name, manager.transform, typeof(PoolCollection));
		}
	}

	static void BuildLevel()
	{
		SpawningElements elements = SceneTools.New("SpawningElements", null, typeof(SpawningElements)).GetComponent<SpawningElements>();
		ParticleSystem bubbleBurst = Effect("BubbleBurstEffect");
		elements.lilypadPrefabs = new GameObject[]
		{
			PlatformPrefab("LilypadPrefab1", Platform.Type.Lily, new Vector3(1.2f, 0.5f, 1.2f), 0.15f, true),
			PlatformPrefab("LilypadPrefab2", Platform.Type.Lily, new Vector3(1.2f, 0.5f, 1.2f), 0.15f, true),
			PlatformPrefab("LilypadPrefab3", Platform.Type.Lily, new Vector3(1.2f, 0.5f, 1.2f), 0.15f, true)
		};
		foreach (GameObject lilypad in elements.lilypadPrefabs)
		{
			lilypad.GetComponent<Platform>().pitchMaterial = Mat();
			SceneTools.Set(lilypad.GetComponent<Platform>(), "diveSpeed", 1.5f);
		}
		elements.stonePrefab = PlatformPrefab("StonePrefab", Platform.Type.Stone, new Vector3(1.1f, 0.8f, 1.1f), 0.4f, false);
		GameObject bubble = PlatformPrefab("BubblePrefab", Platform.Type.Bubble, new Vector3(1.2f, 1f, 1.2f), 0.4f, false);
		bubble.GetComponent<Platform>().JumpOutEffectPrefab = bubbleBurst;
		elements.bubblePrefab = bubble;
		GameObject wood = PlatformPrefab("WoodPrefab", Platform.Type.Wood, new Vector3(2.4f, 0.5f, 0.8f), 0.2f, true);
		SceneTools.Set(wood.GetComponent<Platform>(), "diveSpeed", 1.5f);
		elements.woodPrefab = wood;
		GameObject turtle = PlatformPrefab("TurtlePrefab", Platform.Type.Turtle, new Vector3(1.2f, 0.5f, 1.2f), 0.2f, false);
		turtle.transform.position = new Vector3(0f, -0.05f, 0f);
		SceneTools.Set(turtle.GetComponent<Platform>(), "liveMaterials", new Material[] { Mat(), Mat(), Mat() });
		elements.turtlePrefab = turtle;
		elements.emptyPlatformPrefab = EmptyPlatformPrefab();
		elements.smallCrocodilePrefab = SmallCrocodilePrefab();
		elements.woodObstaclePrefab = WoodObstaclePrefab();
		elements.coinPrefab = CoinPrefab("CoinPrefab", 1);
		elements.superCoinPrefab = CoinPrefab("SuperCoinPrefab", 5);

		elements.searosePrefab = PowerupPrefab("SearosePrefab", Powerup.Type.Searose, Effect("SearoseEffect"), 0f);
		elements.trampolinePrefab = PowerupPrefab("TrampolinePrefab", Powerup.Type.Trampoline, Effect("TrampolineEffect"), 0f);
		elements.duckPrefab = PowerupPrefab("DuckPrefab", Powerup.Type.Duck, Effect("DuckEffect"), 2f, "idle", "Take 001");
		elements.duckPrefab.GetComponent<Powerup>().positionCorrection = new Vector3(0f, -0.35f, 0f);
		elements.dragonflyPrefab = PowerupPrefab("DragonflyPrefab", Powerup.Type.Dragonfly, null, 3f, "fly");
		elements.dragonflyPrefab.GetComponent<Powerup>().positionCorrection = new Vector3(0f, 0.7f, 0f);
		elements.grasshopperPrefab = PowerupPrefab("GrasshopperPrefab", Powerup.Type.Grasshopper, null, 0f, "jump");
		elements.hatPrefab = PowerupPrefab("HatPrefab", Powerup.Type.Hat, null, 0f);
		elements.magnetPrefab = PowerupPrefab("MagnetPrefab", Powerup.Type.Magnet, null, 5f);
		SceneTools.Set(elements, "m_surfingBoardPrefab", SurfingBoardPrefab());

		Resettable(SceneTools.New("LevelSettings", null, typeof(LevelSettings)), "OnReset");
		Resettable(SceneTools.New("LevelGenerator", null, typeof(LevelGenerator)), "OnReset");
	}

	static GameObject PlatformPrefab(string name, Platform.Type type, Vector3 colliderSize, float frogReturnToY, bool tilting)
	{
		GameObject go = Prefab(name);
		go.tag = "Platform";
		Platform platform = type == Platform.Type.Turtle ? SceneTools.Add<PlatformTurtle>(go) : SceneTools.Add<Platform>(go);
		platform.type = type;
		Box(go, Vector3.zero, colliderSize, true);
		GameObject mesh = SceneTools.New("Mesh", go.transform);
		platform.mainRenderer = Model(mesh);
		if (tilting)
		{
			Tween<TweenRotation>(mesh, 0.05f, null);
		}
		SceneTools.Set(platform, "shadow", SceneTools.New("Shadow", go.transform).transform);
		SceneTools.Set(platform, "shadowOffset", new Vector3(0.1f, -0.05f, -0.1f));
		platform.frogReturnToY = frogReturnToY;
		platform.frogReturnToZOffs = -0.2f;
		Despawner(go, 3f);
		return go;
	}

	// Carries the coins of trampoline coin arcs: no collider, so the frog never lands on it.
	static GameObject EmptyPlatformPrefab()
	{
		GameObject go = Prefab("EmptyPlatformPrefab");
		Platform platform = SceneTools.Add<Platform>(go);
		platform.type = Platform.Type.Empty;
		SceneTools.Set(platform, "shadow", SceneTools.New("Shadow", go.transform).transform);
		Despawner(go, 3f);
		return go;
	}

	static GameObject SmallCrocodilePrefab()
	{
		GameObject go = Prefab("SmallCrocodilePrefab");
		go.tag = "Platform";
		Animation animation = Clips(go, true, "idle_open", "idle_closed", "bite", "bite_to_open");
		PlatformSmallCroc croc = SceneTools.Add<PlatformSmallCroc>(go);
		croc.type = Platform.Type.SmallCroc;
		// Spawned at y -1.3: the back reaches the water line.
		Box(go, new Vector3(0f, 1.3f, 0f), new Vector3(1.2f, 0.6f, 1.4f), true);
		GameObject mesh = SceneTools.New("Mesh", go.transform);
		croc.mainRenderer = Model(mesh);
		GameObject jaw = SceneTools.New("Jaw", go.transform);
		jaw.transform.localPosition = new Vector3(0f, 1.3f, 0.6f);
		SceneTools.Set(croc, "frogAttachBone", jaw.transform);
		GameObject biteZone = SceneTools.New("BiteTrigger", go.transform);
		Box(biteZone, new Vector3(0f, 1.3f, 1.2f), new Vector3(1.5f, 1.5f, 1.5f), true);
		SmallCrocodileTrigger trigger = SceneTools.Add<SmallCrocodileTrigger>(biteZone);
		trigger.smallCrocodileAnimation = animation;
		SceneTools.Set(croc, "trigger", trigger);
		SceneTools.Set(croc, "shadow", SceneTools.New("Shadow", go.transform).transform);
		SceneTools.Set(croc, "diveSpeed", 1.5f);
		croc.frogReturnToY = 0.2f;
		croc.frogReturnToZOffs = -0.2f;
		Despawner(go, 3f);
		return go;
	}

	// The log lies along its local x from the pivot; spawned on the right bank it is turned 180 degrees.
	static GameObject WoodObstaclePrefab()
	{
		GameObject go = Prefab("WoodObstaclePrefab");
		go.tag = "Obstacle";
		Box(go, new Vector3(2.5f, 0f, 0f), new Vector3(5f, 0.6f, 0.8f), true);
		WoodObstacle obstacle = SceneTools.Add<WoodObstacle>(go);
		Model(SceneTools.New("Mesh", go.transform));
		GameObject top = SceneTools.New("TreeTrunkTop", go.transform);
		top.tag = "TreeTrunkPlatform";
		SceneTools.Set(obstacle, "m_jumpPlatformCollider", Box(top, new Vector3(2.5f, 0.4f, 0f), new Vector3(5f, 0.2f, 0.8f), true));
		GameObject diveZone = SceneTools.New("DivingZone", go.transform);
		diveZone.tag = "DivingZone";
		SceneTools.Set(obstacle, "m_diveZoneCollider", Box(diveZone, new Vector3(2.5f, 0f, -1.5f), new Vector3(5f, 2f, 2f), true));
		Despawner(go, 3f);
		return go;
	}

	static GameObject CoinPrefab(string name, int value)
	{
		GameObject go = Prefab(name);
		SphereCollider sphere = SceneTools.Add<SphereCollider>(go);
		sphere.radius = 0.4f;
		sphere.isTrigger = true;
		Coin coin = SceneTools.Add<Coin>(go);
		SceneTools.Set(coin, "coinsValue", value);
		Model(SceneTools.New("Mesh", go.transform));
		return go;
	}

	// Lifetimes are the upgrade level 0 values; OnSpawn sets them again from the store's upgrade level.
	static GameObject PowerupPrefab(string name, Powerup.Type type, ParticleSystem activeEffect, float lifetime, params string[] clips)
	{
		GameObject go = Prefab(name);
		go.tag = "Powerup";
		if (clips.Length > 0)
		{
			Clips(go, true, clips);
		}
		Box(go, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), true);
		Powerup powerup = SceneTools.Add<Powerup>(go);
		powerup.type = type;
		powerup.lifetime = lifetime;
		powerup.ActiveEffectPrefab = activeEffect;
		powerup.mainRenderer = Model(SceneTools.New("Mesh", go.transform));
		return go;
	}

	static SurfingBoard SurfingBoardPrefab()
	{
		GameObject go = Prefab("SurfingBoardPrefab");
		go.tag = "SurfingBoard";
		Box(go, Vector3.zero, new Vector3(0.8f, 0.3f, 1.6f), true);
		SurfingBoard board = SceneTools.Add<SurfingBoard>(go);
		SceneTools.Set(board, "m_wavePeriodSeconds", 2f);
		SceneTools.Set(board, "m_waveAmplitude", 0.05f);
		SceneTools.Set(board, "m_splashPeriodSeconds", 0.25f);
		Model(SceneTools.New("Mesh", go.transform));
		return board;
	}

	// ---- river ----

	static void BuildRiver()
	{
		GameObject go = SceneTools.New("Water");
		water = SceneTools.Add<Water>(go);
		Resettable(go, "OnReset");
		GameObject plane = SceneTools.New("River Plane", go.transform);
		plane.transform.localPosition = new Vector3(0f, 0f, 40f);
		plane.transform.localScale = new Vector3(8.7f, 1f, 100f);
		Model(plane);
		// The touch splash raycasts against the river.
		Box(plane, new Vector3(0f, -0.01f, 0f), new Vector3(1f, 0.02f, 1f), false);
		water.riverPlane = plane;
		SceneTools.Set(water, "splashEffect", Effect("SplashEffect"));
		SceneTools.Set(water, "bigSplashEffect", Effect("BigSplashEffect"));
		SceneTools.Set(water, "fountainSplashEffect", Effect("FountainSplashEffect"));

		GameObject fishes = SceneTools.New("FishSpawner");
		FishSpawner fishSpawner = SceneTools.Add<FishSpawner>(fishes);
		Resettable(fishes, "OnReset");
		GameObject fish = Prefab("Fish", typeof(Fish));
		Model(fish);
		GameObject pack = Prefab("FishPack");
		SceneTools.Add<FishPack>(pack).fishPrefab = fish.GetComponent<Fish>();
		fishSpawner.fishPackPrefab = pack.GetComponent<FishPack>();
	}

	// ---- shore ----

	static void BuildShore()
	{
		GameObject go = SceneTools.New("ShoreSpawning");
		ShoreSpawning shore = SceneTools.Add<ShoreSpawning>(go);
		Resettable(go, "OnReset");
		shore.cattailPrefab = Prefab("CattailPrefab");
		Model(shore.cattailPrefab);
		shore.grassPrefab = Prefab("GrassPrefab");
		Model(shore.grassPrefab);
		shore.plantPrefabs = new GameObject[] { Prefab("PlantPrefab1"), Prefab("PlantPrefab2"), Prefab("PlantPrefab3") };
		foreach (GameObject plant in shore.plantPrefabs)
		{
			Model(plant);
		}

		// The riverbed mesh's y extent stands for world z (RiverbedModifier); its y and z sizes are
		// equal, so the renderer's z length is the same however the bounds are read.
		GameObject riverbed = Prefab("RiverbedPrefab");
		riverbed.transform.position = new Vector3(0f, -0.5f, 0f);
		SceneTools.Add<MeshFilter>(riverbed).mesh = BoxMesh(new Vector3(12f, 20f, 20f));
		MeshRenderer riverbedRenderer = SceneTools.Add<MeshRenderer>(riverbed);
		riverbedRenderer.sharedMaterial = Mat();
		SceneTools.Add<Riverbed>(riverbed).mainRenderer = riverbedRenderer;
		SceneTools.Add<RiverbedModifier>(riverbed);
		Despawner(riverbed, 10f);
		GameObject spawning = SceneTools.New("RiverbedSpawning");
		SceneTools.Add<RiverbedSpawning>(spawning).riverbedPrefabScript = riverbed.GetComponent<Riverbed>();
		Resettable(spawning, "OnReset");
	}

	// ---- clouds, light rays, spark bugs, signs, tint, speed rays ----

	static void BuildDecor()
	{
		GameObject clouds = SceneTools.New("CloudsSpawner");
		CloudsSpawner cloudsSpawner = SceneTools.Add<CloudsSpawner>(clouds);
		Resettable(clouds, "OnReset");
		Cloud[] cloudPrefabs = new Cloud[3];
		for (int i = 0; i < cloudPrefabs.Length; i++)
		{
			GameObject cloud = Prefab("CloudPrefab" + (i + 1), typeof(Cloud));
			Model(cloud);
			Despawner(cloud, 3f);
			cloudPrefabs[i] = cloud.GetComponent<Cloud>();
		}
		SceneTools.Set(cloudsSpawner, "cloudPrefabs", cloudPrefabs);

		GameObject rays = Prefab("LightRays", typeof(LightRays));
		rays.transform.position = new Vector3(0f, 2f, 0f);
		for (int i = 0; i < 4; i++)
		{
			Model(SceneTools.New("Ray" + (i + 1), rays.transform));
		}
		Despawner(rays, 27f);
		GameObject raySpawning = SceneTools.New("LightRaySpawning");
		SceneTools.Add<LightRaySpawning>(raySpawning).LightRaysPrefabScript = rays.GetComponent<LightRays>();
		Resettable(raySpawning, "OnReset");

		GameObject bug = Prefab("SparkBug", typeof(SparkBug));
		bug.transform.localScale = new Vector3(0.05f, 0.05f, 1f);
		bug.GetComponent<SparkBug>().m_transform = bug.transform;
		Model(bug);
		Despawner(bug, 3f);
		GameObject bugSpawning = SceneTools.New("SparkBugSpawning");
		SceneTools.Add<SparkBugSpawning>(bugSpawning).sparkBugPrefabScript = bug.GetComponent<SparkBug>();
		Resettable(bugSpawning, "OnReset");

		BuildSigns();

		GameObject tinter = SceneTools.New("ShaderTinter", null, typeof(ShaderTinter));
		Resettable(tinter, "OnReset");

		GameObject speedRay = Prefab("SpeedRay", typeof(SpeedRay));
		Model(SceneTools.New("Mesh", speedRay.transform));
		GameObject speedRays = SceneTools.New("SpeedRays", mainCamera.transform, typeof(SpeedRays));
		speedRays.transform.localPosition = new Vector3(0f, 0f, 3f);
		speedRays.GetComponent<SpeedRays>().speedRayPrefab = speedRay.GetComponent<SpeedRay>();
	}

	// Distance signs on the banks, and the store's info sign beside them.
	static void BuildSigns()
	{
		// DistanceSignSpawner clones the label's font replacement and its atlas for the bent shader.
		UIAtlas atlas = SceneTools.New("Sign Atlas", s_prefabs, typeof(UIAtlas)).GetComponent<UIAtlas>();
		atlas.spriteMaterial = Mat();
		UIFont font = SceneTools.New("Sign Font", s_prefabs, typeof(UIFont)).GetComponent<UIFont>();
		font.atlas = atlas;
		UIFont fontReference = SceneTools.New("Sign Font Reference", s_prefabs, typeof(UIFont)).GetComponent<UIFont>();
		fontReference.replacement = font;

		GameObject sign = Prefab("DistanceSignPrefab");
		sign.transform.position = new Vector3(3.2f, 0.6f, 0f);
		sign.transform.rotation = Quaternion.Euler(0f, 20f, 0f);
		Model(SceneTools.New("Board", sign.transform));
		SceneTools.New("Label", sign.transform, typeof(UILabel)).GetComponent<UILabel>().font = fontReference;
		Despawner(sign, 3f);
		GameObject spawner = SceneTools.New("DistanceSignSpawner");
		SceneTools.Add<DistanceSignSpawner>(spawner).DistanceSignPrefab = sign;
		Resettable(spawner, "OnReset");

		// Hide plays the tween forward (signs sink), Show plays it back.
		GameObject signs = SceneTools.New("DistanceSignesController", null, typeof(TweenPosition), typeof(DistanceSignesController));
		TweenPosition signsTween = signs.GetComponent<TweenPosition>();
		signsTween.enabled = false;
		signsTween.duration = 0.6f;
		signsTween.from = Vector3.zero;
		signsTween.to = new Vector3(0f, -3f, 0f);
		distanceSignesController = signs.GetComponent<DistanceSignesController>();

		// Show plays the tween back to `from` (raised beside the pad), Hide forward to `to` (sunk).
		GameObject info = SceneTools.New("StoreInfoSign", null, typeof(TweenPosition), typeof(StoreInfoSign));
		info.transform.position = new Vector3(-1.8f, -3f, -13.5f);
		TweenPosition infoTween = info.GetComponent<TweenPosition>();
		infoTween.enabled = false;
		infoTween.duration = 0.6f;
		infoTween.from = new Vector3(-1.8f, 0.8f, -13.5f);
		infoTween.to = new Vector3(-1.8f, -3f, -13.5f);
		UILabel infoLabel = SceneTools.New("Label", info.transform, typeof(UILabel)).GetComponent<UILabel>();
		infoLabel.font = fontReference;
		storeInfoSign = info.GetComponent<StoreInfoSign>();
		SceneTools.Set(storeInfoSign, "label", infoLabel);
	}

	// ---- camera ----

	static void BuildCamera()
	{
		GameObject go = SceneTools.New("Main Camera", null, typeof(Camera));
		go.tag = "MainCamera";
		// The menu pose (CameraFollow.OnStoreClosedInMainMenu / OnClothingStoreClose).
		go.transform.position = new Vector3(0f, 1.32f, -9.2f);
		go.transform.eulerAngles = new Vector3(23f, 180f, 0f);
		mainCamera = go.GetComponent<Camera>();
		cameraFollow = SceneTools.Add<CameraFollow>(go);
		cameraTransition = SceneTools.Add<CameraTransition>(go);
		SceneTools.Add<ScreenshotCapturer>(go);
		// Its children (speed rays) keep their own active state on a restart.
		ResettableObject reset = Resettable(go, "OnReset");
		SceneTools.Set(reset, "resetActiveState", false);
		cameraTransition.m_cachedTransform = go.transform;
		// The camera trails the frog far enough that a frog fallen in can swim back to the platform
		// it jumped from before it drifts into the bottom 15% of the view (Frog.Update).
		cameraFollow.distance_z = 6.5f;

		GameObject light = SceneTools.New("Directional Light", go.transform);
		light.transform.localEulerAngles = new Vector3(30f, 0f, 0f);
		// CameraFollow unparents it when the run starts.
		SceneTools.Set(Resettable(light, null), "resetParenting", true);
		cameraFollow.directionLightTransform = light.transform;
	}

	// ---- starting pad, rotator, store mirror, crocodile, game-over effect ----

	static void BuildStartingArea()
	{
		GameObject pad = SceneTools.New("Starting Lilypad");
		pad.transform.position = STARTING_LILYPAD_POSITION;
		// Not tagged Platform: the running frog starts on it and must not land on it again. The trigger
		// lies under the seat (finishPos), even with the pad tilted: a frog jumping in meets it, one
		// placed on the seat does not.
		Box(pad, new Vector3(0f, -0.8f, 0f), new Vector3(2.6f, 0.5f, 2.6f), true);
		Platform platform = SceneTools.Add<Platform>(pad);
		platform.type = Platform.Type.Lily;
		platform.mainRenderer = Model(SceneTools.New("Mesh", pad.transform));
		platform.pitchMaterial = Mat();
		startingLilypad = SceneTools.Add<StartingLilypad>(pad);
		startingLilypad.m_transform = pad.transform;
		// Each tween ends in OnSwingFinished, which chains the idle wobble or the store spin.
		startingLilypad.tweenRotation = Tween<TweenRotation>(pad, 0.5f, "OnSwingFinished");
		startingLilypad.tweenRotation.to = new Vector3(6f, 0f, -4f);
		startingLilypad.idleRotation = Tween<TweenRotation>(pad, 2.5f, "OnSwingFinished");
		startingLilypad.spinRotation = Tween<TweenRotation>(pad, 1f, "OnSwingFinished");
		Resettable(pad, "OnReset");

		GameObject rotatorObject = SceneTools.New("Rotator");
		rotatorObject.transform.position = STARTING_LILYPAD_POSITION;
		Box(rotatorObject, Vector3.zero, new Vector3(3f, 1f, 3f), false);
		rotator = SceneTools.Add<Rotator>(rotatorObject);
		rotator.startingLilypad = startingLilypad;
		rotator.targetTransform = pad.transform;

		// Rises out of the water when the store opens and sinks when it closes.
		GameObject mirror = SceneTools.New("Store Mirror");
		mirror.transform.position = new Vector3(0f, -2f, -14.5f);
		storeMirror = SceneTools.Add<StoreMirror>(mirror);
		storeMirror.m_transform = mirror.transform;
		GameObject fake = SceneTools.New("Fake Mirror", mirror.transform);
		storeMirror.fakeMirrorRenderer = Model(fake);
		GameObject border = SceneTools.New("Border", mirror.transform);
		border.transform.localScale = new Vector3(2.5f, 1f, 1f);
		storeMirror.borderTransform = border.transform;
		storeMirror.tweenPosition = Tween<TweenPosition>(mirror, 1f, "OnTweenPositionFinished");
		storeMirror.tweenPosition.from = new Vector3(0f, -2f, -14.5f);
		storeMirror.tweenPosition.to = new Vector3(0f, 0f, -14.5f);
		Resettable(mirror, null);
		mirror.active = false;

		// The big crocodile waits by the shore; at the start it swims along its path to the pad.
		Vector3[] path =
		{
			new Vector3(-7f, -1.5f, -22f), new Vector3(-4.5f, -0.6f, -18f), new Vector3(-2f, -0.4f, -14.5f), new Vector3(0f, -0.3f, -12.8f)
		};
		GameObject pathObject = SceneTools.New("Crocodile Attack Path", null, typeof(iTweenPath));
		iTweenPath attackPath = pathObject.GetComponent<iTweenPath>();
		attackPath.pathName = "Crocodile Attack Path";
		attackPath.nodes = new System.Collections.Generic.List<Vector3>(path);

		GameObject croc = SceneTools.New("Crocodile");
		croc.transform.position = path[0];
		Box(croc, new Vector3(0f, 0.3f, 1.5f), new Vector3(1.6f, 1f, 4f), true);
		SceneTools.Add<Rigidbody>(croc).isKinematic = true;
		crocodile = SceneTools.Add<Crocodile>(croc);
		crocodile.m_cachedTransform = croc.transform;
		crocodile.m_cachedAnimation = Clips(croc, false, "swim", "attack", "struggle");
		crocodile.motionPathObject = pathObject;
		Model(SceneTools.New("Mesh", croc.transform));
		s_crocodileHead = SceneTools.New("Bone001", croc.transform).transform;
		s_crocodileHead.localPosition = new Vector3(0f, 0.4f, 2.5f);
		Resettable(croc, null);

		GameObject hat = SceneTools.New("Sombrero Hat");
		Model(hat);
		// The hat is parented to the frog while worn.
		SceneTools.Set(Resettable(hat, null), "resetParenting", true);
		hat.active = false;
		GameObject effect = SceneTools.New("GameOverEffect");
		gameOverEffect = SceneTools.Add<GameOverEffect>(effect);
		gameOverEffect.crocodile = crocodile;
		SceneTools.Set(gameOverEffect, "sombreroHat", hat);
		SceneTools.Set(gameOverEffect, "sombreroHatTransform", hat.transform);
		SceneTools.Set(gameOverEffect, "mainCameraTransform", mainCamera.transform);
		Resettable(effect, "OnReset");
	}

	// ---- frogs ----

	static void BuildFrogs()
	{
		// Water drops on the screen after a fall from a power-up jump (6 sprites, at most 6 shown).
		GameObject dropsObject = SceneTools.New("Drops");
		drops = SceneTools.Add<Drops>(dropsObject);
		drops.referenceDropsAtlas = SceneTools.New("Drops Atlas", dropsObject.transform, typeof(UIAtlas)).GetComponent<UIAtlas>();
		drops.dropsTransform = new Transform[6];
		for (int i = 0; i < drops.dropsTransform.Length; i++)
		{
			GameObject drop = SceneTools.New("Drop" + (i + 1), dropsObject.transform, typeof(UISprite));
			drop.active = false;
			drops.dropsTransform[i] = drop.transform;
		}

		// The shadow on the pad fades in as a menu frog jumps onto it (MainMenu fades it out at the jump).
		frogInitialShadow = SceneTools.New("Frog Initial Shadow", startingLilypad.transform);
		frogInitialShadow.transform.localPosition = new Vector3(0f, 0.02f, -1.5f);
		Model(frogInitialShadow);

		frogGearRoot = SceneTools.New("Frog Gear").transform;
		additionalFrogGearRoot = SceneTools.New("Additional Frog Gear").transform;

		// The menu component comes before Frog, so that on a restart FrogInMenu.OnReset runs
		// before Frog.OnReset makes the frog jump onto the pad again.
		Transform shadow;
		frogInMenu = MenuFrog("Frog", out shadow);
		GameObject go = frogInMenu.gameObject;
		frog = SceneTools.Add<Frog>(go);
		frogHeadGearController = SceneTools.Add<FrogHeadGearController>(go);
		// The frog is parented to the pad or the crocodile's jaw during a run.
		SceneTools.Set(Resettable(go, "OnReset"), "resetParenting", true);
		SceneTools.Set(frog, "frogInMenu", frogInMenu);
		frog.frogAnimation = go.GetComponent<Animation>();
		frog.shadowTransform = shadow;
		frog.controlsModeAccelerometer = true;
		frog.drops = drops;
		frog.frogHeadGearController = frogHeadGearController;
		// Bones: root, head, left leg, right leg (MenuFrog).
		Transform[] bones = frogInMenu.mainRenderer.bones;
		frogHeadBone = bones[1];
		frog.m_frogPrefabTransform = frogInMenu.mainRenderer.transform;
		frog.leftLegForSmallCroc = bones[2];
		frog.rightLegForSmallCroc = bones[3];
		SceneTools.Set(frog, "rightLegTransform", bones[3]);
		SceneTools.Set(frog, "crocHeadBone001Transfrom", s_crocodileHead);
		GameObject legs = SceneTools.New("Legs", go.transform);
		// A swimming frog floats at y -0.3: the legs reach up to the platforms at the water line.
		Box(legs, Vector3.zero, new Vector3(0.8f, 0.6f, 0.8f), true);
		frog.legs = SceneTools.Add<Legs>(legs);
		GameObject eated = SceneTools.New("Eated Particles", go.transform, typeof(ParticleSystem));
		SceneTools.Set(frog, "eatedParticleSystem", eated.GetComponent<ParticleSystem>());

		// The second menu frog, used by the store's skin swap.
		additionalFrogInMenu = MenuFrog("Additional Frog", out shadow);
		GameObject additional = additionalFrogInMenu.gameObject;
		additionalFrogHeadBone = additionalFrogInMenu.mainRenderer.bones[1];
		SceneTools.Set(Resettable(additional, "OnReset"), "resetParenting", true);
		additional.active = false;
		shadow.gameObject.active = false;
		frog.additionalFrog = additional;

		cameraFollow.target = go.transform;
		cameraTransition.targetTransform = go.transform;
	}

	static FrogInMenu MenuFrog(string name, out Transform shadowTransform)
	{
		GameObject go = SceneTools.New(name, null, typeof(SphereCollider), typeof(Rigidbody));
		go.transform.position = FROG_START_POSITION;
		go.transform.eulerAngles = FROG_START_ANGLES;
		go.GetComponent<SphereCollider>().radius = 0.4f;
		Rigidbody body = go.GetComponent<Rigidbody>();
		body.isKinematic = true;
		// "default" is the jump clip.
		Animation animation = Clips(go, false, "default", "idle_1", "idle_2", "idle_3", "idle_4", "swimming", "struggle",
			"struggle_mirror", "hit", "smallCroc", "slam", "surf", "sitting");
		FrogInMenu menu = SceneTools.Add<FrogInMenu>(go);

		GameObject model = SceneTools.New("Frog Model", go.transform);
		SkinnedMeshRenderer skin = SceneTools.Add<SkinnedMeshRenderer>(model);
		skin.sharedMaterial = Mat();
		Transform root = SceneTools.New("Bip Root", model.transform).transform;
		Transform head = Bone("Bip Head", root, new Vector3(0f, 0.3f, 0.15f));
		Transform leftLeg = Bone("Bip L Leg", root, new Vector3(-0.15f, -0.25f, 0f));
		Transform rightLeg = Bone("Bip R Leg", root, new Vector3(0.15f, -0.25f, 0f));
		skin.bones = new Transform[] { root, head, leftLeg, rightLeg };
		menu.mainRenderer = skin;

		GameObject shadow = SceneTools.New(name + " Shadow");
		shadow.transform.position = new Vector3(FROG_START_POSITION.x, 0.02f, FROG_START_POSITION.z);
		Model(shadow);
		Resettable(shadow, null);
		shadowTransform = shadow.transform;

		// Sitting at the back of the pad, so that a menu frog leaving it in a skin swap comes down in
		// open water before the river's first platform (z -8.2) and is switched off there
		// (FrogSelector.DeactivateLeavingFrog).
		menu.finishPos = STARTING_LILYPAD_POSITION + new Vector3(0f, 0.2f, -1.5f);
		SceneTools.Set(menu, "initialShadow", frogInitialShadow);
		SceneTools.Set(menu, "shadowTransform", shadow.transform);
		SceneTools.Set(menu, "startingLilypad", startingLilypad);
		SceneTools.Set(menu, "m_transform", go.transform);
		SceneTools.Set(menu, "m_rigidbody", body);
		SceneTools.Set(menu, "frogAnimation", animation);
		return menu;
	}

	static Transform Bone(string name, Transform parent, Vector3 localPosition)
	{
		Transform bone = SceneTools.New(name, parent).transform;
		bone.localPosition = localPosition;
		return bone;
	}

	// ---- small helpers ----

	static GameObject Prefab(string name, params System.Type[] components)
	{
		return SceneTools.New(name, s_prefabs, components);
	}

	static Material Mat()
	{
		return SceneTools.Blank<Material>();
	}

	// Eight corners of a box centred on the origin: a blank mesh with bounds.
	static Mesh BoxMesh(Vector3 size)
	{
		Mesh mesh = SceneTools.Blank<Mesh>();
		Vector3 h = size * 0.5f;
		mesh.vertices = new Vector3[]
		{
			new Vector3(-h.x, -h.y, -h.z), new Vector3(h.x, -h.y, -h.z), new Vector3(-h.x, h.y, -h.z), new Vector3(h.x, h.y, -h.z),
			new Vector3(-h.x, -h.y, h.z), new Vector3(h.x, -h.y, h.z), new Vector3(-h.x, h.y, h.z), new Vector3(h.x, h.y, h.z)
		};
		mesh.bounds = new Bounds(Vector3.zero, size);
		return mesh;
	}

	static MeshRenderer Model(GameObject go)
	{
		SceneTools.Add<MeshFilter>(go).mesh = s_unitMesh;
		MeshRenderer renderer = SceneTools.Add<MeshRenderer>(go);
		renderer.sharedMaterial = Mat();
		return renderer;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = SceneTools.Add<BoxCollider>(go);
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static ResettableObject Resettable(GameObject go, string callback)
	{
		ResettableObject reset = SceneTools.Add<ResettableObject>(go);
		reset.OnResetCallbackTaget = go;
		reset.OnResetCallbackName = callback;
		return reset;
	}

	static void Despawner(GameObject go, float behindCameraZOffset)
	{
		SceneTools.Add<DespawnOnBehindCamera>(go).BehindCameraZOffset = behindCameraZOffset;
	}

	// The first clip is the default one.
	static Animation Clips(GameObject go, bool playAutomatically, params string[] names)
	{
		Animation animation = SceneTools.Add<Animation>(go);
		foreach (string name in names)
		{
			AnimationClip clip = SceneTools.Blank<AnimationClip>();
			clip.name = name;
			animation.AddClip(clip, name);
			if (animation.clip == null)
			{
				animation.clip = clip;
			}
		}
		animation.playAutomatically = playAutomatically;
		return animation;
	}

	// A pooled particle effect that returns to its pool when its particles are gone.
	static ParticleSystem Effect(string name)
	{
		return Prefab(name, typeof(ParticleSystem), typeof(ParticleAutoDespawn)).GetComponent<ParticleSystem>();
	}

	static T Tween<T>(GameObject go, float duration, string callWhenFinished) where T : UITweener
	{
		T tween = SceneTools.Add<T>(go);
		tween.enabled = false;
		tween.duration = duration;
		if (callWhenFinished != null)
		{
			tween.eventReceiver = go;
			tween.callWhenFinished = callWhenFinished;
		}
		return tween;
	}
}
