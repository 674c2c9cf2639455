// The UI half of the game scene: the UI root and camera, the game menu (HUD, pause, save-me, game
// over, store, settings, statistics, credits, dialogs) and the main menu, with each button wired to
// the handler the code names.
using System;
using UnityEngine;

public static partial class GameScene
{
	// SDAnimatedMenu.AnimateDirection: Left slides in from the right, Up from below, Down from above.
	private const int SlideLeft = 0;
	/// <summary>
	/// SlideRight is used only by the boost bar; SlideLeft by settings and statistics; SlideUp by
	/// the start menu, store and purchase dialogs; SlideDown by the top bars and the pause menu.
	/// </summary>
	private const int SlideRight = 1;
	private const int SlideUp = 2;
	private const int SlideDown = 3;

	/// <summary>
	/// Builds the whole UI tree under the UI camera. It reads the frog, camera helpers, rotator,
	/// store mirror, menu frogs and gear roots from this class's static fields, so those must be
	/// set before it runs. The Build calls keep their order: the store reads
	/// gameMenu.potentialPurchasesCounter, which BuildMainMenu sets, and
	/// mainMenu.referenceMenuAtlas, set above. BuildStoreDialogs reads gameMenu.mainMenu, and
	/// BuildEffects reads gameMenu.settingsMenu, which BuildSettings sets.
	/// </summary>
	internal static void BuildUi()
	{
		// The UI root is made first: UIRoot.list[0] is the root the code measures.
		GameObject uiRootObject = SceneTools.New("UI Root", null, typeof(UIRoot));
		UIRoot uiRoot = uiRootObject.GetComponent<UIRoot>();
		// The 960-unit layout height matches the -960 start offset of the main menu below and the
		// 640×960 swipe area in BuildEffects.
		uiRoot.manualHeight = 960;
		// Every menu is parented, through the GameMenu object, to this camera's transform, which
		// BuildStore and BuildEffects also receive as ui.
		GameObject uiCameraObject = SceneTools.New("UI Camera", uiRootObject.transform, typeof(Camera), typeof(UICamera));
		Transform ui = uiCameraObject.transform;

		// GameMenu is the hub: most buttons built below send their messages to its object, and the
		// Set calls fill its fields by name with the pieces they need.
		GameObject menuObject = SceneTools.New("GameMenu", ui, typeof(UIPanel), typeof(GameMenu));
		GameMenu gameMenu = menuObject.GetComponent<GameMenu>();
		Transform menu = menuObject.transform;
		// With resetActiveState false, a restart puts the menu back in place and calls its OnReset
		// without touching whether it is active.
		UiResettable(menuObject, false, "OnReset");
		SceneTools.Set(gameMenu, "uiPanel", menuObject.GetComponent<UIPanel>());
		SceneTools.Set(gameMenu, "mainUiCamera", uiCameraObject.GetComponent<UICamera>());
		// The Statistic object exists only to give GameMenu a component to reference; it gets no
		// other setup here.
		SceneTools.Set(gameMenu, "statistic", SceneTools.New("Statistic", menu, typeof(Statistic)).GetComponent<Statistic>());
		SceneTools.Set(gameMenu, "frogTransform", frog.transform);

		// The start menu slides out and in around the store, settings and statistics; the main menu
		// inside it springs in at startup and is switched off for a run.
		Transform startContent;
		// The start menu is one of three menus built open; the hats and coins bars are the others.
		// Every other SDAnimatedMenu starts closed.
		StartMenu startMenu = UiMenu<StartMenu>("StartMenu", menu, SlideUp, true, out startContent);
		UiResettable(startMenu.gameObject, false, "OnReset");
		GameObject mainMenuObject = SceneTools.New("MainMenu", startContent, typeof(MainMenu), typeof(SpringPosition));
		MainMenu mainMenu = mainMenuObject.GetComponent<MainMenu>();
		// Starting one layout height (960) below the centre keeps the main menu off-screen until
		// the spring runs.
		mainMenuObject.transform.localPosition = new Vector3(0, -960, 0);
		SpringPosition spring = mainMenuObject.GetComponent<SpringPosition>();
		spring.eventReceiver = mainMenuObject;
		spring.callWhenFinished = "OnStartupAppearanceComplete";
		// Disabled here, the spring waits to be switched on; when it ends it calls
		// OnStartupAppearanceComplete on the main menu itself, since eventReceiver is set to that
		// object.
		spring.enabled = false;
		// The main menu restores its active state on restart as well as its place, unlike the
		// start menu above it.
		UiResettable(mainMenuObject, true, "OnReset");
		SceneTools.Set(gameMenu, "mainMenu", mainMenu);
		// Links go both ways: the game menu holds the main menu, and the main menu holds the game
		// menu, the start menu and the scene helpers it moves between menu and run.
		SceneTools.Set(mainMenu, "gameMenu", gameMenu);
		SceneTools.Set(mainMenu, "startMenu", startMenu);
		SceneTools.Set(mainMenu, "springPosition", spring);
		SceneTools.Set(mainMenu, "uiRoot", uiRoot);
		SceneTools.Set(mainMenu, "cameraFollow", cameraFollow);
		SceneTools.Set(mainMenu, "cameraTransition", cameraTransition);
		SceneTools.Set(mainMenu, "rotator", rotator);
		SceneTools.Set(mainMenu, "storeMirror", storeMirror);
		SceneTools.Set(mainMenu, "frogInitialShadow", frog.shadowTransform.gameObject);

		// The skin carousel of the store swaps the two menu frogs; one skin descriptor per skin. The
		// speed bonus is graded by price: one percent a step up the price list, the gold skin +10%.
		FrogSelector frogSelector = SceneTools.New("FrogSelector", menu, typeof(FrogSelector)).GetComponent<FrogSelector>();
		// One descriptor per Frog.ESkin value; skin i takes speeds[i], so skin 0 gets 1f with no
		// bonus and index 4 gets 1.1f. Each skin gets its own blank material.
		FrogSelector.SkinDescriptor[] skins = new FrogSelector.SkinDescriptor[Enum.GetValues(typeof(Frog.ESkin)).Length];
		float[] speeds = { 1f, 1.01f, 1.02f, 1.03f, 1.1f, 1.05f, 1.06f, 1.07f, 1.09f, 1.08f, 1.04f };
		for (int i = 0; i < skins.Length; i++)
		{
			skins[i] = new FrogSelector.SkinDescriptor();
			skins[i].material = SceneTools.Blank<Material>();
			skins[i].speedCoefficient = speeds[i];
		}
		SceneTools.Set(frogSelector, "skinDescriptors", skins);
		// The selector and both menu frogs reference each other, so either side can reach the
		// other when a skin changes.
		SceneTools.Set(frogSelector, "mainFrog", frogInMenu);
		SceneTools.Set(frogSelector, "additionalFrog", additionalFrogInMenu);
		SceneTools.Set(frogInMenu, "frogSelector", frogSelector);
		SceneTools.Set(additionalFrogInMenu, "frogSelector", frogSelector);
		SceneTools.Set(mainMenu, "frogSelector", frogSelector);

		// GetPixelSize reads the atlas through its replacement: the 640 atlas, one UI unit a pixel.
		GameObject assets = SceneTools.New("UI Assets");
		// The holder of prefabs and reference assets is switched off so the objects under it serve
		// only as templates and references.
		assets.active = false;
		UIAtlas menuAtlas = SceneTools.New("Menu Atlas Prefab(640)", assets.transform, typeof(UIAtlas)).GetComponent<UIAtlas>();
		UIAtlas referenceAtlas = SceneTools.New("Menu Atlas Reference", assets.transform, typeof(UIAtlas)).GetComponent<UIAtlas>();
		referenceAtlas.replacement = menuAtlas;
		SceneTools.Set(mainMenu, "referenceMenuAtlas", referenceAtlas);
		// Only the menu atlas gets a reference with a replacement; the drops atlas is handed over
		// directly.
		SceneTools.Set(mainMenu, "referenceDropsAtlas", SceneTools.New("Drops Atlas Prefab(640)", assets.transform, typeof(UIAtlas)).GetComponent<UIAtlas>());
		foreach (string font in new[] { "18_36", "24_48", "32_64", "36_72", "56_112" })
		{
			// Each size string builds both names: "18_36" creates the object "SansitaOne18_36" and
			// fills the field "referenceSansitaOne_18_36".
			SceneTools.Set(mainMenu, "referenceSansitaOne_" + font, SceneTools.New("SansitaOne" + font, assets.transform, typeof(UIFont)).GetComponent<UIFont>());
		}
		// The landing spot prefab is a bare object under the inactive holder.
		SceneTools.Set(mainMenu, "landingSpotPrefab", SceneTools.New("Landing Spot Prefab", assets.transform));
		SceneTools.Set(mainMenu, "backgroundPlayerPrefab", UiBackgroundPlayerPrefab(assets.transform));

		BuildMainMenu(gameMenu, mainMenu, menu);
		BuildHud(gameMenu, menu);
		BuildGameplayDialogs(gameMenu, menu);
		BuildStore(gameMenu, mainMenu, frogSelector, menu, ui, assets.transform);
		BuildSettings(gameMenu, mainMenu, menu, assets.transform);
		BuildStatistics(gameMenu, mainMenu, menu);
		BuildStoreDialogs(gameMenu, menu);
		BuildEffects(gameMenu, mainMenu, menu, ui);
	}

	// Start menu buttons, best-score signs, the frog button and the play-services menu.
	static void BuildMainMenu(GameMenu gameMenu, MainMenu mainMenu, Transform menu)
	{
		// Every main-menu button sends its message to the MainMenu object, and the scaling variant
		// lets AppearAtStartup handle them together.
		GameObject target = mainMenu.gameObject;
		Transform main = target.transform;
		GameObject jumpButton = UiMenuButton("JumpButton", main, target, "OnJumpButtonClick", "Jump");
		SceneTools.Set(mainMenu, "jumpButton", jumpButton);
		// The jump label is kept so the main menu can rewrite the button's text.
		SceneTools.Set(mainMenu, "jumpButtonLabel", jumpButton.GetComponentInChildren<UILabel>());
		GameObject storeButton = UiMenuButton("StoreButton", main, target, "OnStoreButtonClick", "Store");
		SceneTools.Set(mainMenu, "storeButton", storeButton);
		SceneTools.Set(mainMenu, "settingsButton", UiMenuButton("SettingsButton", main, target, "OnSettingsButtonClick", "Settings"));
		SceneTools.Set(mainMenu, "statisticButton", UiMenuButton("StatisticsButton", main, target, "OnStatisticButtonClick", "Statistics"));
		GameObject gameCenterButton = UiMenuButton("GameCenterButton", main, target, "OnGamecenterButton", "Play Games");
		SceneTools.Set(mainMenu, "gameCenterButton", gameCenterButton);
		// Both play-services icons are children of the same button; the main menu gets both
		// objects so it can show the one that matches the sign-in state.
		SceneTools.Set(mainMenu, "gameCenterEnabledIcon", UiSprite("EnabledIcon", gameCenterButton.transform, "icon_gamecenter_on").gameObject);
		SceneTools.Set(mainMenu, "gameCenterDisabledIcon", UiSprite("DisabledIcon", gameCenterButton.transform, "icon_gamecenter_off").gameObject);
		UILabel highScore = UiLabel("HighScoreSign", main, "0");
		// Each caption is a child of its value label, so it moves and hides with the number; the
		// value starts at "0".
		UiLabel("Caption", highScore.transform, "Best score");
		SceneTools.Set(mainMenu, "sign_highScore", highScore);
		UILabel highscoreDistance = UiLabel("HighscoreDistanceSign", main, "0");
		UiLabel("Caption", highscoreDistance.transform, "Best distance");
		SceneTools.Set(mainMenu, "sign_highscoreDistance", highscoreDistance);

		// The badge on the store button counts what the player can afford in the whole store.
		PotentialPurchasesCounter counter = SceneTools.New("PotentialPurchases", menu, typeof(PotentialPurchasesCounter)).GetComponent<PotentialPurchasesCounter>();
		// The counter only restores its place and gets OnReset on restart; this is its one badge
		// for the whole store, on the store button, while BuildStore and BuildClothingStore add
		// the section badges.
		UiResettable(counter.gameObject, false, "OnReset");
		SceneTools.Set(gameMenu, "potentialPurchasesCounter", counter);
		SceneTools.Set(counter, "wholeStorePurchasesIcons", new PotentialPurchasesIcon[] { UiBadge(storeButton.transform) });

		// Tapping the frog jumps too; it stays tappable in the play-services menu.
		GameObject frogButton = UiMenuButton("FrogButton", menu, target, "OnJumpButtonClick", null);
		// With no text, no label child is made; the frog button restores its active state on
		// restart but gets no callback.
		UiResettable(frogButton, true, null);
		SceneTools.Set(mainMenu, "frogButton", frogButton);

		GameObject gameCenterMenu = SceneTools.New("GameCenterMenu", menu);
		UiResettable(gameCenterMenu, true, null);
		SceneTools.Set(mainMenu, "gameCenterMenu", gameCenterMenu);
		// The title and its shadow start empty; the main menu fills them.
		SceneTools.Set(mainMenu, "gameCenterMenuTitleLabel", UiLabel("Title", gameCenterMenu.transform, ""));
		SceneTools.Set(mainMenu, "gameCenterMenuTitleLabel_shadow", UiShadow("TitleShadow", gameCenterMenu.transform));
		// These plain buttons have no press scaling, unlike the main menu buttons.
		UiButton("LeaderboardsButton", gameCenterMenu.transform, target, "ShowLeaderboardsMenu", "Leaderboards");
		UiButton("AchievementsButton", gameCenterMenu.transform, target, "ShowAchievmentsMenu", "Achievements");
		UiButton("BackButton", gameCenterMenu.transform, target, "HideGameCenterMenu", "Back");
		// The menu is built complete and then switched off with all its children until the main
		// menu opens it.
		gameCenterMenu.SetActiveRecursively(false);
	}

	// Always-on bars (hats, coins), the in-run bars (score, distance, boost, magnet, pause) and the
	// pause menu.
	static void BuildHud(GameMenu gameMenu, Transform menu)
	{
		// All HUD buttons send to GameMenu.
		GameObject target = gameMenu.gameObject;

		Transform hatsContent;
		HatsBar hatsBar = UiMenu<HatsBar>("HatsBar", menu, SlideDown, true, out hatsContent);
		// The bar gets a BoxCollider, the component NGUI hits touches against, so taps on it
		// register.
		SceneTools.Add<BoxCollider>(hatsBar.gameObject);
		SceneTools.Set(hatsBar, "m_transform", hatsBar.transform);
		UiSprite("HatIcon", hatsContent, "icon_sombrero");
		SceneTools.Set(gameMenu, "hatsBar", hatsBar);
		// UiCounter returns a HatsValueCounter on the label object; that counter, not the label,
		// goes to GameMenu.
		SceneTools.Set(gameMenu, "hatsValueCounter", UiCounter("HatsCount", hatsContent));

		Transform coinsContent;
		CoinsBar coinsBar = UiMenu<CoinsBar>("CoinsBar", menu, SlideDown, true, out coinsContent);
		SceneTools.Add<BoxCollider>(coinsBar.gameObject);
		SceneTools.Set(coinsBar, "m_transform", coinsBar.transform);
		// The icon and the number each get their own pulse tween, so each can zoom on its own when
		// the coin count changes.
		SceneTools.Set(coinsBar, "coinsIconTweenScale", UiPulse(UiSprite("CoinIcon", coinsContent, "icon_coin").gameObject));
		UILabel coinsValue = UiLabel("CoinsValue", coinsContent, "0");
		SceneTools.Set(coinsBar, "coinsValueLabel", coinsValue);
		SceneTools.Set(coinsBar, "coinsValueTweenScale", UiPulse(coinsValue.gameObject));
		GameObject doublerIcon = UiSprite("CoinsDoublerIcon", coinsContent, "icon_coin_doubler").gameObject;
		// The doubler icon starts hidden; the coins bar gets the object so it can show it.
		doublerIcon.active = false;
		SceneTools.Set(coinsBar, "coinsDoublerIcon", doublerIcon);
		SceneTools.Set(gameMenu, "coinsBar", coinsBar);

		Transform scoreContent;
		// Score and distance bars start closed and are switched off with their children until a
		// run shows them.
		SDAnimatedMenu scoreBar = UiMenu<SDAnimatedMenu>("ScoreBar", menu, SlideDown, false, out scoreContent);
		SceneTools.Set(gameMenu, "scoreBar", scoreBar);
		SceneTools.Set(gameMenu, "scoreIconBackground", UiSprite("ScoreIconBackground", scoreContent, "icon_counters_bg"));
		SceneTools.Set(gameMenu, "scoreIcon", UiSprite("ScoreIcon", scoreContent, "icon_score").gameObject);
		SceneTools.Set(gameMenu, "scoreValueLabel", UiLabel("ScoreValue", scoreContent, "0"));
		GameObject multiplierIcon = UiSprite("MultiplierIcon", scoreContent, "icon_multiplier").gameObject;
		SceneTools.Set(gameMenu, "multiplierIcon", multiplierIcon);
		scoreBar.gameObject.SetActiveRecursively(false);
		// Beside the bar, not in it: opening the bar would show "x1"; GameMenu shows it only above x1.
		SceneTools.Set(gameMenu, "scoreMultiplierLabel", UiLabel("ScoreMultiplier", menu, "x1"));

		Transform distContent;
		SDAnimatedMenu distBar = UiMenu<SDAnimatedMenu>("DistanceBar", menu, SlideDown, false, out distContent);
		SceneTools.Set(gameMenu, "distBar", distBar);
		SceneTools.Set(gameMenu, "distIconBackground", UiSprite("DistanceIconBackground", distContent, "icon_counters_bg"));
		SceneTools.Set(gameMenu, "distIcon", UiSprite("DistanceIcon", distContent, "icon_distance").gameObject);
		SceneTools.Set(gameMenu, "distValueLabel", UiLabel("DistanceValue", distContent, "0"));
		distBar.gameObject.SetActiveRecursively(false);

		Transform boostContent;
		// The boost bar slides right and is reset with OnReset on restart; its shine, fill, frog
		// icon and glow are all children of the content root, so they move with the slide.
		BoostEffect boost = UiMenu<BoostEffect>("BoostBar", menu, SlideRight, false, out boostContent);
		UiResettable(boost.gameObject, false, "OnReset");
		SceneTools.Set(boost, "cachedTransform", boost.transform);
		SceneTools.Set(boost, "shineTransform", UiSprite("Shine", boostContent, "boost_shine").transform);
		UiSprite("Background", boostContent, "boost_bar_bg");
		UISprite boostFill = UiSprite("Fill", boostContent, "boost_bar_fill");
		// The fill starts empty; fillAmount runs from 0 to 1.
		boostFill.fillAmount = 0;
		TweenAlpha blink = UiTween<TweenAlpha>(boostFill.gameObject, null, null);
		blink.from = 1;
		blink.to = 0.3f;
		blink.duration = 0.4f;
		// Once played, the fill blinks between alpha 1 and 0.3, 0.4 s each way, ping-ponging until
		// the code stops it.
		blink.style = UITweener.Style.PingPong;
		SceneTools.Set(boost, "sliderForeground", boostFill);
		SceneTools.Set(boost, "sliderForegroundTweenAlpha", blink);
		UISprite frogIcon = UiSprite("FrogIcon", boostContent, "boost_frog_icon_off");
		SceneTools.Set(boost, "frogIcon", frogIcon);
		UIShake shake = SceneTools.Add<UIShake>(frogIcon.gameObject);
		SceneTools.Set(shake, "rotActive", true);
		// Rotation shake on the frog icon: speed 25 and amplitude 8, with rotation switched on.
		SceneTools.Set(shake, "rotSpeed", 25f);
		SceneTools.Set(shake, "rotAmplitude", 8f);
		SceneTools.Set(boost, "shakeScript", shake);
		SceneTools.Set(boost, "glow", UiSprite("Glow", boostContent, "boost_glow"));
		SceneTools.Set(gameMenu, "boostEffect", boost);
		boost.gameObject.SetActiveRecursively(false);

		MagnetCountdown magnet = SceneTools.New("MagnetCountdown", menu, typeof(MagnetCountdown)).GetComponent<MagnetCountdown>();
		// Both magnet icons start hidden; the countdown gets the bright one as a GameObject and
		// the dark one as a UISprite.
		UISprite magnetIcon = UiSprite("MagnetIcon", magnet.transform, "icon_magnet");
		UISprite magnetDarkIcon = UiSprite("MagnetDarkIcon", magnet.transform, "icon_magnet_dark");
		magnetIcon.gameObject.active = false;
		magnetDarkIcon.gameObject.active = false;
		SceneTools.Set(magnet, "magnetIcon", magnetIcon.gameObject);
		SceneTools.Set(magnet, "magnetDarkIcon", magnetDarkIcon);
		SceneTools.Set(gameMenu, "magnetCountdown", magnet);

		GameObject pauseIcon = UiButton("PauseButton", menu, target, "OnPauseButtonClick", "Pause");
		// The pause button is hidden with its label until a run shows it.
		pauseIcon.SetActiveRecursively(false);
		SceneTools.Set(gameMenu, "pauseIcon", pauseIcon);

		// RestartLevel(GameObject) tells the pause buttons apart by name; GameMenu walks the direct
		// children of the pause object for their colliders.
		Transform pauseContent;
		SDAnimatedMenu pauseMenu = UiMenu<SDAnimatedMenu>("PauseMenu", menu, SlideDown, false, out pauseContent);
		GameObject pause = SceneTools.New("Pause", pauseContent);
		UiLabel("Title", pause.transform, "Paused");
		UiButton("ResumeButton", pause.transform, target, "OnResumeButtonClick", "Resume");
		// Restart, Home and Store share one handler and one receiver, so their object names are
		// the only thing that tells them apart.
		UiButton("RestartButton", pause.transform, target, "RestartLevel", "Restart");
		UiButton("HomeButton", pause.transform, target, "RestartLevel", "Home");
		UiButton("StoreButton", pause.transform, target, "RestartLevel", "Store");
		UiButton("SettingsButton", pause.transform, target, "OnSettingsButtonClick", "Settings");
		// Only the "Pause" child is switched off; the pause menu object itself stays active and
		// closed.
		pause.SetActiveRecursively(false);
		SceneTools.Set(gameMenu, "pauseMenu", pauseMenu);
		SceneTools.Set(gameMenu, "pauseObject", pause);
	}

	// The save-me offer, the hat purchase inside it, and the game-over dialog.
	static void BuildGameplayDialogs(GameMenu gameMenu, Transform menu)
	{
		// The save-me and hats dialogs send to GameMenu; the game-over dialog's buttons send to
		// the dialog object.
		GameObject target = gameMenu.gameObject;

		// The save-me offer is a plain object directly under the menu, not an animated menu; it is
		// shown and hidden whole.
		GameObject continueObject = SceneTools.New("Continue", menu);
		Transform save = continueObject.transform;
		UiLabel("Title", save, "Save me?");
		// Empty text, not null, so the button still gets a label; the UIMultiLabel added to that
		// label shows the number of hats required.
		GameObject yesButton = UiButton("YesButton", save, target, "OnYesButtonClickInContinueMenu", "");
		SceneTools.Set(gameMenu, "continueLabel_requiredHatsValue", SceneTools.Add<UIMultiLabel>(yesButton.GetComponentInChildren<UILabel>().gameObject));
		UiButton("NoButton", save, target, "OnNoButtonClickInContinueMenu", "No thanks");
		UiLabel("HatsCaption", save, "Your sombreros");
		SceneTools.Set(gameMenu, "continue_hatsCount", UiCounter("HatsCount", save));
		UISlider countdown = SceneTools.New("Countdown", save, typeof(UISlider)).GetComponent<UISlider>();
		// The slider's foreground is the fill sprite's transform, which the slider sizes by its
		// value.
		countdown.foreground = UiSprite("Fill", countdown.transform, "countdown_fill").transform;
		countdown.eventReceiver = countdown.gameObject;
		countdown.functionName = "";
		SceneTools.Set(gameMenu, "continueSpriteSlider", countdown);
		GameObject videoButton = SceneTools.New("VideoButton", save, typeof(BoxCollider), typeof(SaveMeVideoButton));
		SaveMeVideoButton video = videoButton.GetComponent<SaveMeVideoButton>();
		SceneTools.Set(video, "label", UiLabel("Label", videoButton.transform, "Watch a video"));
		SceneTools.Set(video, "labelShadow", UiShadow("LabelShadow", videoButton.transform));
		// The video button's own collider is handed to it, so the button can switch it.
		SceneTools.Set(video, "m_collider", videoButton.GetComponent<BoxCollider>());
		SceneTools.Set(gameMenu, "saveMeVideoButton", video);
		continueObject.SetActiveRecursively(false);
		// Switched off first, then made resettable with resetActiveState true, so a restart also
		// brings back its active state.
		UiResettable(continueObject, true, null);
		SceneTools.Set(gameMenu, "continueObject", continueObject);

		Transform hatsDialogContent;
		// The hats purchase dialog slides up and starts closed; its content object is off until
		// GameMenu opens it.
		SDAnimatedMenu hatsDialog = UiMenu<SDAnimatedMenu>("PurchaseHatsDialog", menu, SlideUp, false, out hatsDialogContent);
		GameObject purchaseHats = SceneTools.New("PurchaseHats", hatsDialogContent);
		Transform buy = purchaseHats.transform;
		UiLabel("Title", buy, "Not enough sombreros");
		UILabel currentHats = UiLabel("CurrentHats", buy, "");
		SceneTools.Set(gameMenu, "purchaseHats_currentHatsValue", currentHats);
		SceneTools.Set(gameMenu, "purchaseHats_currentHatsValue_shadow", UiShadow("CurrentHatsShadow", buy));
		SceneTools.Set(gameMenu, "purchaseHats_currentHatsValueTweenScale", UiPulse(currentHats.gameObject));
		SceneTools.Set(gameMenu, "purchaseHats_requiredHatsValue", UiLabel("RequiredHats", buy, ""));
		SceneTools.Set(gameMenu, "purchaseHats_requiredHatsValue_shadow", UiShadow("RequiredHatsShadow", buy));
		UiLabel("HatCaption", buy, "1 sombrero");
		// inSaveMe is true only for these two price buttons; the same items on the store page are
		// built with false.
		UiPriceButton("BuyHatButton", buy, StoreAssets.EAllItemIds.SombreroHat, true);
		UiLabel("HatsX5Caption", buy, "5 sombreros");
		UiPriceButton("BuyHatsX5Button", buy, StoreAssets.EAllItemIds.SombreroHatX5, true);
		// These two coin packs send OnCoinPackPurchaseButton to GameMenu, like the coin dialog's
		// packs.
		UiPackButton("SaveMeCoins1kButton", buy, target, StoreAssets.EAllItemIds.coins1k);
		UiPackButton("SaveMeCoins10kButton", buy, target, StoreAssets.EAllItemIds.coins10ksd);
		UiButton("NoButton", buy, target, "OnNoButtonClickInPurchaseDialog", "No thanks");
		purchaseHats.SetActiveRecursively(false);
		SceneTools.Set(gameMenu, "purchaseHatsDialog", hatsDialog);
		SceneTools.Set(gameMenu, "purchaseHatObject", purchaseHats);

		GameObject dialogObject = SceneTools.New("GameOverDialog", menu, typeof(GameOverDialog));
		GameOverDialog dialog = dialogObject.GetComponent<GameOverDialog>();
		Transform over = dialogObject.transform;
		UiLabel("Title", over, "Game over");
		// Each row fills four dialog fields from its prefix: "score" gives scoreValue,
		// scoreRecordLabel, scoreRecordValue and scoreRankValue.
		UiGameOverRow(dialog, over, "Score", "score", typeof(UILabelCountIn), typeof(UIMultiLabel));
		// Only the distance row uses the distance-specific count-in and record label types.
		UiGameOverRow(dialog, over, "Distance", "dist", typeof(UILabelCountInForDistance), typeof(UIMultiLabelForDistance));
		UiGameOverRow(dialog, over, "Coins", "coins", typeof(UILabelCountIn), typeof(UIMultiLabel));
		GameObject newRecord = UiLabel("NewRecord", over, "New record!").gameObject;
		// The particle system is a child of the record label, so it shows and hides with it.
		SceneTools.New("Particles", newRecord.transform, typeof(ParticleSystem));
		SceneTools.Set(dialog, "newRecordObject", newRecord);
		// Four lilypads float in from their sides; each is a button that sends OnLilypadClicked to
		// the dialog.
		SceneTools.Set(dialog, "lilypadRankScore", UiLilypad("LilypadScore", over, dialogObject, FloatingLilypadObject.Side.Left));
		SceneTools.Set(dialog, "lilypadRankDistance", UiLilypad("LilypadDistance", over, dialogObject, FloatingLilypadObject.Side.Right));
		SceneTools.Set(dialog, "lilypadRankCoins", UiLilypad("LilypadCoins", over, dialogObject, FloatingLilypadObject.Side.Left));
		SceneTools.Set(dialog, "lilypadGameOver", UiLilypad("LilypadGameOver", over, dialogObject, FloatingLilypadObject.Side.Top));

		// With null text, no label is made; the name label is added below and becomes the input's
		// label.
		GameObject nameInput = UiButton("NameInput", over, dialogObject, "OnFocusNameInput", null);
		UIInput input = SceneTools.Add<UIInput>(nameInput);
		// The field also sends OnNameChanged to the dialog, alongside the button's
		// OnFocusNameInput click.
		input.eventReceiver = dialogObject;
		input.functionName = "OnNameChanged";
		SceneTools.Set(dialog, "playerNameInput", input);
		// The field shows its text in this label.
		input.label = UiLabel("Name", nameInput.transform, "");
		SceneTools.Set(dialog, "playerNameLabel", input.label);
		UiButton("ClearNameButton", over, dialogObject, "OnClearNameClick", "Clear");

		GameObject offer = UiButton("OfferButton", over, dialogObject, "OnPurchaseItemClicked", null);
		// The offer button gets its icon, description, real-money price and coin price labels as
		// children; all start empty.
		SDIAPProductInGameOverButton offerItem = SceneTools.Add<SDIAPProductInGameOverButton>(offer);
		SceneTools.Set(offerItem, "iconSprite", UiSprite("Icon", offer.transform, ""));
		SceneTools.Set(offerItem, "descrMultilabel", UiMultiLabel("Description", offer.transform, typeof(UIMultiLabel)));
		SceneTools.Set(offerItem, "realPriceLabel", UiMultiLabel("RealPrice", offer.transform, typeof(UIMultiLabel)));
		SceneTools.Set(offerItem, "coinPriceLabel", UiMultiLabel("CoinPrice", offer.transform, typeof(UIMultiLabel)));
		SceneTools.Set(dialog, "purchaseItem", offerItem);

		UiButton("HomeButton", over, dialogObject, "OnHomeButtonClicked", "Home");
		UiButton("RestartButton", over, dialogObject, "OnRestartButtonClicked", "Restart");
		UiButton("StoreButton", over, dialogObject, "OnStoreButtonClicked", "Store");
		UiButton("LeaderboardButton", over, dialogObject, "OnScoreBoardClick", "Leaderboards");
		UiButton("ShareButton", over, dialogObject, "OnCommonShareButtonClick", "Share");
		GameObject shareBoard = SceneTools.New("ShareBoard", over);
		// The three share buttons sit on the share board, so they show and hide with it.
		UiShareButton("FacebookButton", shareBoard.transform, dialog, ShareButton.ShareType.Facebook);
		UiShareButton("TwitterButton", shareBoard.transform, dialog, ShareButton.ShareType.Twitter);
		UiShareButton("InstagramButton", shareBoard.transform, dialog, ShareButton.ShareType.Instagramm);
		SceneTools.Set(dialog, "shareBoard", shareBoard);
		// Show hides the share board; nothing in the code opens it: these buttons open and close it.
		UiActivateButton("ShareBoardButton", over, shareBoard, true, "Share for coins");
		UiActivateButton("CloseShareBoardButton", shareBoard.transform, shareBoard, false, "Close");
		// Nothing in the code closes the dialog: the restart puts it back to hidden.
		dialogObject.SetActiveRecursively(false);
		// Made resettable after it is switched off; a restart restores its active state.
		UiResettable(dialogObject, true, null);
		SceneTools.Set(gameMenu, "gameOverDialog", dialog);
	}

	// The store: section buttons, the pages of items and coins, and the clothing store with the
	// skins and accessories sections.
	static void BuildStore(GameMenu gameMenu, MainMenu mainMenu, FrogSelector frogSelector, Transform menu, Transform ui, Transform assets)
	{
		GameObject target = gameMenu.gameObject;
		Transform storeContent;
		// The store slides up and starts closed. GameMenu's storeMenu field takes the "Store"
		// GameObject, while MainMenu's storeMenu takes the StoreMenu component.
		StoreMenu storeMenu = UiMenu<StoreMenu>("StoreMenu", menu, SlideUp, false, out storeContent);
		SceneTools.Set(storeMenu, "gameMenu", gameMenu);
		SceneTools.Set(mainMenu, "storeMenu", storeMenu);
		GameObject store = SceneTools.New("Store", storeContent);
		Transform st = store.transform;
		SceneTools.Set(gameMenu, "storeMenu", store);
		// Back goes to the main menu; the restore button is a store button, so it acts only while
		// the store is not moving.
		UiButton("BackButton", st, mainMenu.gameObject, "OnCloseStoreButtonClick", "Back");
		UiStoreButton("RestoreButton", st, target, "OnStoreRefreshButtonClick", "Restore purchases");
		// The two corner markers give the main menu the store's layout bounds.
		SceneTools.Set(mainMenu, "store_topLeftTransform", SceneTools.New("TopLeft", st).transform);
		SceneTools.Set(mainMenu, "store_bottomRightTransform", SceneTools.New("BottomRight", st).transform);

		// Both arrays are set empty here.
		SceneTools.Set(storeMenu, "switchersTr", new Transform[0]);
		SceneTools.Set(storeMenu, "bunchesTr", new Transform[0]);
		Transform sections = SceneTools.New("Sections", st).transform;
		PotentialPurchasesCounter counter = gameMenu.potentialPurchasesCounter;
		// Each section button sends OnSectionChange to GameMenu and fills two fields, for example
		// store_skinsButton and store_skinsButtonSprite, with the button and its icon.
		GameObject skinsButton = UiSectionButton(gameMenu, "SkinsButton", sections, "Skins", "store_skinsButton", "store_skinsButtonSprite", "icon_shop_body_off");
		SceneTools.Set(counter, "bodySectionPurchasesIcon", UiBadge(skinsButton.transform));
		GameObject clothingButton = UiSectionButton(gameMenu, "ClothingButton", sections, "Clothing", "store_clothingButton", "store_clothingButtonSprite", "icon_shop_cloth_off");
		SceneTools.Set(counter, "accessoriesSectionPurchasesIcon", UiBadge(clothingButton.transform));
		GameObject itemsButton = UiSectionButton(gameMenu, "ItemsButton", sections, "Items", "store_itemsButton", "store_itemsButtonSprite", "icon_shop_item_off");
		// Skins, clothing and items each get a section badge on the purchase counter; the coins
		// button gets none.
		SceneTools.Set(counter, "itemsSectionPurchasesIcon", UiBadge(itemsButton.transform));
		UiSectionButton(gameMenu, "CoinsButton", sections, "Coins", "store_coinsButton", "store_coinsButtonSprite", "icon_shop_coin_off");

		SceneTools.Set(gameMenu, "store_scrollingMechanism", SceneTools.New("Scrolling", st));
		SceneTools.Set(gameMenu, "store_stationaryCameraObject", SceneTools.New("StationaryCamera", st));
		// The drag area collider is handed to the scroller below as its interaction object; the
		// costume rotator's collider goes to GameMenu.
		GameObject interaction = SceneTools.New("DragArea", st, typeof(BoxCollider));
		GameObject costumeRotator = SceneTools.New("CostumeRotator", st, typeof(BoxCollider));
		SceneTools.Set(gameMenu, "store_costumeRotatorCollider", costumeRotator.GetComponent<BoxCollider>());
		GameObject beams = SceneTools.New("Beams", st);
		SceneTools.Set(gameMenu, "store_beamsRoot", beams);
		// Item and coin beams are children of one root, so GameMenu can switch them together or on
		// their own.
		SceneTools.Set(gameMenu, "store_itemsBeams", SceneTools.New("ItemsBeams", beams.transform));
		SceneTools.Set(gameMenu, "store_coinsBeams", SceneTools.New("CoinsBeams", beams.transform));

		// The page strip: items one page right of it and coins two; the section change tweens it.
		GameObject pages = SceneTools.New("Pages", st, typeof(StoreHorizontalScroller), typeof(SpringPosition));
		StoreHorizontalScroller scroller = pages.GetComponent<StoreHorizontalScroller>();
		SpringPosition pagesSpring = pages.GetComponent<SpringPosition>();
		pagesSpring.eventReceiver = pages;
		pagesSpring.callWhenFinished = "OnScrollComplete";
		pagesSpring.enabled = false;
		// The section change ends with OnChangeSectionComplete on GameMenu; the 0.4 s EaseInOut
		// timing is the same one the clothing bunch and statistics tabs use.
		TweenPosition pagesTween = UiTween<TweenPosition>(pages, target, "OnChangeSectionComplete");
		pagesTween.duration = 0.4f;
		pagesTween.method = UITweener.Method.EaseInOut;
		// The scroller drives the page strip through both movers: the tween for section changes
		// and the spring, which calls OnScrollComplete on the strip when a scroll settles.
		SceneTools.Set(scroller, "m_transform", pages.transform);
		SceneTools.Set(scroller, "tweenPosition", pagesTween);
		SceneTools.Set(scroller, "springPosition", pagesSpring);
		SceneTools.Set(scroller, "store_interactionObject", interaction);
		SceneTools.Set(scroller, "gameMenu", gameMenu);
		SceneTools.Set(scroller, "rotator", rotator);
		SceneTools.Set(scroller, "referenceMenuAtlas", mainMenu.referenceMenuAtlas);
		SceneTools.Set(gameMenu, "storeHorizontalScroller", scroller);
		SceneTools.Set(gameMenu, "sectionsChanging_tweenPosition", pagesTween);
		SceneTools.Set(mainMenu, "swipeBunchTransform", pages.transform);

		// The items page holds the two sombrero price buttons and the four upgrade tracks, and
		// GameMenu keeps it as itemsTable.
		GameObject items = SceneTools.New("Items", pages.transform);
		SceneTools.Set(gameMenu, "itemsTable", items);
		UiLabel("HatCaption", items.transform, "Sombrero");
		UiPriceButton("HatButton", items.transform, StoreAssets.EAllItemIds.SombreroHat, false);
		UiLabel("HatsX5Caption", items.transform, "5 sombreros");
		UiPriceButton("HatsX5Button", items.transform, StoreAssets.EAllItemIds.SombreroHatX5, false);
		UiUpgrade("Magnet", items.transform, StoreAssets.EVirtualUpgradableItems.Magnet);
		UiUpgrade("Trampoline", items.transform, StoreAssets.EVirtualUpgradableItems.Trampoline);
		UiUpgrade("Flying", items.transform, StoreAssets.EVirtualUpgradableItems.Flying);
		UiUpgrade("Grasshopper", items.transform, StoreAssets.EVirtualUpgradableItems.Grasshopper);

		GameObject coins = SceneTools.New("Coins", pages.transform);
		SceneTools.Set(gameMenu, "coinsTable", coins);
		// Each product's buy button is named after it, for example "Coins1kButton". The five packs
		// send OnCoinPackPurchaseButton; the doubler sends OnCoinsDoublerButtonClick.
		UiProduct("Coins1k", coins.transform, target, StoreAssets.EAllItemIds.coins1k, "OnCoinPackPurchaseButton");
		UiProduct("Coins10k", coins.transform, target, StoreAssets.EAllItemIds.coins10ksd, "OnCoinPackPurchaseButton");
		UiProduct("Coins30k", coins.transform, target, StoreAssets.EAllItemIds.coins30ksd, "OnCoinPackPurchaseButton");
		UiProduct("Coins100k", coins.transform, target, StoreAssets.EAllItemIds.coins100ksd, "OnCoinPackPurchaseButton");
		UiProduct("Coins250k", coins.transform, target, StoreAssets.EAllItemIds.coins250k, "OnCoinPackPurchaseButton");
		UiProduct("Doubler", coins.transform, target, StoreAssets.EAllItemIds.coin_multiplier, "OnCoinsDoublerButtonClick");
		// The store content is built complete and then switched off with all its children.
		store.SetActiveRecursively(false);

		GameObject storeCamera = SceneTools.New("StoreCamera", ui, typeof(Camera), typeof(UIDraggableCamera));
		// The store camera's drag bounds come from the page strip, so dragging covers all pages.
		storeCamera.GetComponent<UIDraggableCamera>().rootForBounds = pages.transform;
		SceneTools.Set(gameMenu, "store_draggableCamera", storeCamera.GetComponent<UIDraggableCamera>());
		SceneTools.Set(gameMenu, "store_draggableCameraTransform", storeCamera.transform);

		BuildClothingStore(gameMenu, mainMenu, frogSelector, storeContent, assets);
	}

	// Skins (FrogSelector) and accessories (GearSelector per category, behind AccessoriesController);
	// the bunch holds the body section two pages left of it and the accessories one page left.
	static void BuildClothingStore(GameMenu gameMenu, MainMenu mainMenu, FrogSelector frogSelector, Transform storeContent, Transform assets)
	{
		// ClothingStore and AccessoriesController share one object, and that object is the
		// receiver of all accessory buttons and of the bunch tween callback.
		GameObject clothingObject = SceneTools.New("ClothingStore", storeContent, typeof(ClothingStore), typeof(AccessoriesController));
		ClothingStore clothing = clothingObject.GetComponent<ClothingStore>();
		AccessoriesController accessories = clothingObject.GetComponent<AccessoriesController>();
		Transform cl = clothingObject.transform;
		SceneTools.Set(gameMenu, "clothingStore", clothing);
		SceneTools.Set(clothing, "gameMenu", gameMenu);
		SceneTools.Set(clothing, "cameraFollow", cameraFollow);
		SceneTools.Set(clothing, "rotator", rotator);
		SceneTools.Set(clothing, "frogSelector", frogSelector);
		// The rotator, starting lilypad and both menu frogs link back to the clothing store.
		SceneTools.Set(rotator, "clothingStore", clothing);
		SceneTools.Set(startingLilypad, "clothingStore", clothing);
		SceneTools.Set(frogInMenu, "clothingStore", clothing);
		SceneTools.Set(additionalFrogInMenu, "clothingStore", clothing);
		SceneTools.Set(clothing, "mainFrogGearRoot", frogGearRoot);
		SceneTools.Set(clothing, "additionalFrogGearRoot", additionalFrogGearRoot);

		GameObject bunch = SceneTools.New("Bunch", cl);
		// The section slide ends with OnTweenSectionComplete on the clothing object, with the same
		// 0.4 s EaseInOut timing as the store pages.
		TweenPosition bunchTween = UiTween<TweenPosition>(bunch, clothingObject, "OnTweenSectionComplete");
		bunchTween.duration = 0.4f;
		bunchTween.method = UITweener.Method.EaseInOut;
		SceneTools.Set(clothing, "srollableBunchTransform", bunch.transform);
		SceneTools.Set(clothing, "tweenPosition", bunchTween);

		// Skins: the buttons go to the FrogSelector.
		GameObject body = SceneTools.New("Body", bunch.transform, typeof(SubsectionsSwitch));
		SubsectionsSwitch bodySwitch = body.GetComponent<SubsectionsSwitch>();
		// Both subsection switches get the frog selector and the accessories controller; only the
		// accessories switch is marked with isAccessoriesSection.
		SceneTools.Set(bodySwitch, "frogSelector", frogSelector);
		SceneTools.Set(bodySwitch, "accessoriesController", accessories);
		SceneTools.Set(clothing, "bodySubsectionSwitch", bodySwitch);
		SceneTools.Set(clothing, "bodySection", body);
		SceneTools.Set(mainMenu, "clothingStore_bodySubsectionsTransform", body.transform);
		// The skin buttons target the FrogSelector object made in BuildUi, not the body section.
		GameObject selector = frogSelector.gameObject;
		SceneTools.Set(frogSelector, "frogName", UiLabel("SkinName", body.transform, ""));
		SceneTools.Set(frogSelector, "frogName_shadow", UiShadow("SkinNameShadow", body.transform));
		UiStoreButton("PrevSkinButton", body.transform, selector, "OnBackwardButtonClick", "<");
		UiStoreButton("NextSkinButton", body.transform, selector, "OnForwardButtonClick", ">");
		// The buy label starts empty; the selector receives that label, its shadow and the button
		// so it can show the price or hide the button.
		GameObject buySkin = UiStoreButton("BuySkinButton", body.transform, selector, "OnBuyButtonClick", "");
		SceneTools.Set(frogSelector, "buyButtonLabel", buySkin.GetComponentInChildren<UILabel>());
		SceneTools.Set(frogSelector, "buyButtonLabel_shadow", UiShadow("LabelShadow", buySkin.transform));
		SceneTools.Set(frogSelector, "buyButton", buySkin);
		SceneTools.Set(frogSelector, "applyButton", UiStoreButton("ApplySkinButton", body.transform, selector, "OnApplyButtonClick", "Apply"));
		GameObject revertSkin = UiStoreButton("RevertSkinButton", body.transform, selector, "OnRevertButtonClick", "Revert");
		SceneTools.Set(frogSelector, "revertButton", revertSkin);
		SceneTools.Set(frogSelector, "revertButtonLabel", revertSkin.GetComponentInChildren<UILabel>());
		// The body section starts switched off with all its children.
		body.SetActiveRecursively(false);

		// Accessories: one shared set of buttons; the controller passes each click to the selector
		// of the chosen category. The five selectors sit on one object in the order the purchase
		// counter indexes: headdresses, glasses, neckwear, wear, wings.
		GameObject accessoriesSection = SceneTools.New("Accessories", bunch.transform, typeof(SubsectionsSwitch));
		Transform ac = accessoriesSection.transform;
		SubsectionsSwitch accessoriesSwitch = accessoriesSection.GetComponent<SubsectionsSwitch>();
		SceneTools.Set(accessoriesSwitch, "isAccessoriesSection", true);
		SceneTools.Set(accessoriesSwitch, "accessoriesController", accessories);
		SceneTools.Set(accessoriesSwitch, "frogSelector", frogSelector);
		SceneTools.Set(clothing, "accessoriesSubsectionSwitch", accessoriesSwitch);
		SceneTools.Set(clothing, "accessoriesSection", accessoriesSection);
		SceneTools.Set(mainMenu, "clothingStore_accessoriesSubsectionTransform", ac);
		GameObject controller = clothingObject;
		UiStoreButton("PrevGearButton", ac, controller, "OnBackwardButtonClick", "<");
		UiStoreButton("NextGearButton", ac, controller, "OnForwardButtonClick", ">");
		GameObject buyGear = UiStoreButton("BuyGearButton", ac, controller, "OnBuyButtonClick", "");
		GameObject applyGear = UiStoreButton("ApplyGearButton", ac, controller, "OnApplyButtonClick", "Apply");
		GameObject revertGear = UiStoreButton("RevertGearButton", ac, controller, "OnRevertButtonClick", "Revert");
		// One shadow and one set of buttons serve all five selectors below.
		UILabel buyGearShadow = UiShadow("LabelShadow", buyGear.transform);
		UiButton("AccessoriesBackButton", ac, clothingObject, "OnBackButtonClickInAccessoriesSection", "Back");
		// The gear object holds the five GearSelectors and is handed to the controller as
		// gearObject.
		GameObject gear = SceneTools.New("Gear", ac);
		SceneTools.Set(accessories, "gearObject", gear);
		SceneTools.Set(accessories, "clothingStore", clothing);
		SceneTools.Set(accessories, "frogSelector", frogSelector);
		// Hats and glasses sit on the head bone, the rest on the root bone.
		int[] categories = { 7, 3, 6, 5, 2 };
		foreach (int category in categories)
		{
			bool onHead = category == 7 || category == 3;
			// Each pass adds one more GearSelector to the same gear object, wired to the shared
			// buttons and the two store model roots.
			GearSelector gearSelector = SceneTools.Add<GearSelector>(gear);
			SceneTools.Set(gearSelector, "clothingCategoryIndex", category);
			SceneTools.Set(gearSelector, "buyButton", buyGear);
			SceneTools.Set(gearSelector, "applyButton", applyGear);
			SceneTools.Set(gearSelector, "revertButton", revertGear);
			SceneTools.Set(gearSelector, "buyButtonLabel", buyGear.GetComponentInChildren<UILabel>());
			SceneTools.Set(gearSelector, "buyButtonLabel_shadow", buyGearShadow);
			SceneTools.Set(gearSelector, "revertButtonLabel", revertGear.GetComponentInChildren<UILabel>());
			SceneTools.Set(gearSelector, "frogSelector", frogSelector);
			SceneTools.Set(gearSelector, "storeModelsMainBunchTransform", frogGearRoot);
			SceneTools.Set(gearSelector, "storeModelsAdditionalBunchTransform", additionalFrogGearRoot);
			// One prefab per item id goes under the inactive asset holder, named by the id.
			// Enum.Parse needs each id to match an EAllItemIds name exactly, or it throws
			// ArgumentException.
			System.Collections.Generic.List<string> ids = StoreAssets.GetClothingCategoties()[category].GoodItemIds;
			GearSelector.GearData[] data = new GearSelector.GearData[ids.Count];
			for (int i = 0; i < ids.Count; i++)
			{
				GameObject prefab = SceneTools.New(ids[i], assets);
				prefab.active = false;
				data[i] = new GearSelector.GearData();
				data[i].clothingItemId = (StoreAssets.EAllItemIds)Enum.Parse(typeof(StoreAssets.EAllItemIds), ids[i]);
				data[i].prefab = prefab;
				// onHead is true for the first two categories (7 and 3), which attach to the head
				// bones; the rest attach to bones[0] of each menu frog's main renderer.
				data[i].mainFrogBonesTransform = onHead ? frogHeadBone : frogInMenu.mainRenderer.bones[0];
				data[i].additionalFrogBonesTransform = onHead ? additionalFrogHeadBone : additionalFrogInMenu.mainRenderer.bones[0];
				data[i].gearLocalScale = Vector3.one;
			}
			SceneTools.Set(gearSelector, "gearData", data);
		}
		// GetComponent returns one of the five selectors on the gear object; the hat selector,
		// category 7, was added first.
		SceneTools.Set(frogHeadGearController, "headdressesSelector", gear.GetComponent<GearSelector>());
		// The accessories section starts switched off with all its children.
		accessoriesSection.SetActiveRecursively(false);

		// The category board shows over the accessories section.
		GameObject switcher = SceneTools.New("CategoryBoard", cl);
		SceneTools.Set(clothing, "switcherBoard", switcher);
		// The five arrays are read by the same index. For i = 1 they give "GlassesCategoryButton",
		// label "Glasses", sprites icon_glasses_off and icon_glasses_on, badge field
		// glassesSubsectionPurchasesIcon and buttonNumber 1, so they must keep the order of the
		// selectors.
		string[] names = { "HatsCategoryButton", "GlassesCategoryButton", "NeckwearCategoryButton", "WearCategoryButton", "WingsCategoryButton" };
		string[] texts = { "Hats", "Glasses", "Neckwear", "Wear", "Wings" };
		string[] icons = { "headdresses", "glasses", "neckwear", "wear", "wings" };
		string[] badges = { "headdressesSubsectionPurchasesIcon", "glassesSubsectionPurchasesIcon", "neckwearSubsectionPurchasesIcon", "wearSubsectionPurchasesIcon", "wingsSubsectionPurchasesIcon" };
		AccessoriesButton[] buttons = new AccessoriesButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			GameObject button = SceneTools.New(names[i], switcher.transform, typeof(BoxCollider), typeof(AccessoriesButton));
			buttons[i] = button.GetComponent<AccessoriesButton>();
			UiLabel("Label", button.transform, texts[i]);
			// Each button starts with its off sprite; the on and off names are stored so it can
			// switch between them.
			SceneTools.Set(buttons[i], "buttonSprite", UiSprite("Icon", button.transform, "icon_" + icons[i] + "_off"));
			SceneTools.Set(buttons[i], "enabledSpriteName", "icon_" + icons[i] + "_on");
			SceneTools.Set(buttons[i], "disabledSpriteName", "icon_" + icons[i] + "_off");
			SceneTools.Set(buttons[i], "buttonNumber", i);
			SceneTools.Set(buttons[i], "accessoriesController", accessories);
			SceneTools.Set(gameMenu.potentialPurchasesCounter, badges[i], UiBadge(button.transform));
		}
		SceneTools.Set(accessories, "accessoriesButtons", buttons);
		// The board is built complete and then switched off with its children.
		switcher.SetActiveRecursively(false);
	}

	// Settings: volumes and mutes, control type and sensitivity, reset, tutorial, language,
	// credits and version.
	static void BuildSettings(GameMenu gameMenu, MainMenu mainMenu, Transform menu, Transform assets)
	{
		// Settings toggles and sliders send to GameMenu; reset, tutorial, credits and back send to
		// the main menu.
		GameObject target = gameMenu.gameObject;
		GameObject main = mainMenu.gameObject;
		Transform content;
		// Settings slides in from the right and starts closed; its content scrolls under its own
		// draggable camera.
		SettingsMenu settings = UiMenu<SettingsMenu>("SettingsMenu", menu, SlideLeft, false, out content);
		SceneTools.Set(gameMenu, "settingsMenu", settings);
		SceneTools.Set(settings, "gameMenu", gameMenu);
		SceneTools.Set(settings, "scrollingMechanism", SceneTools.New("Scrolling", content, typeof(BoxCollider)));
		SceneTools.Set(settings, "topLeftTransform", SceneTools.New("TopLeft", content).transform);
		SceneTools.Set(settings, "bottomRightTransform", SceneTools.New("BottomRight", content).transform);
		SceneTools.Set(settings, "stationaryCameraTransform", SceneTools.New("StationaryCamera", settings.transform).transform);
		GameObject settingsCamera = SceneTools.New("SettingsCamera", settings.transform, typeof(Camera), typeof(UIDraggableCamera));
		// The drag bounds come from the content root, and the corner markers mark its extent for
		// the settings menu.
		settingsCamera.GetComponent<UIDraggableCamera>().rootForBounds = content;
		SceneTools.Set(settings, "draggableCamera", settingsCamera.GetComponent<UIDraggableCamera>());
		SceneTools.Set(settings, "draggableCameraTransform", settingsCamera.transform);
		SceneTools.Set(settings, "titleBoardTr", UiLabel("Title", content, "Settings").transform);

		UiLabel("SoundCaption", content, "Sound");
		// With null text, no label is made; the icon sprite child is what GameMenu stores and
		// swaps.
		SceneTools.Set(gameMenu, "settings_muteSoundIcon", UiSprite("Icon", UiButton("MuteSoundButton", content, target, "MuteSound", null).transform, "sound_ speaker_01"));
		// The kind "sound" fills three GameMenu fields: soundSlider,
		// settings_soundSlider_foreground and settings_soundSlider_thumbIcon.
		UiSlider(gameMenu, "sound", "SoundSlider", content, "OnSoundSliderChange", "slider_sound");
		UiLabel("MusicCaption", content, "Music");
		SceneTools.Set(gameMenu, "settings_muteMusicIcon", UiSprite("Icon", UiButton("MuteMusicButton", content, target, "MuteMusic", null).transform, "musical _note_01"));
		UiSlider(gameMenu, "music", "MusicSlider", content, "OnMusicSliderChange", "slider_music");
		UiLabel("ControlCaption", content, "Controls");
		// Tilt and finger buttons each get a label and an icon; GameMenu keeps both icons to mark
		// the active control type.
		SceneTools.Set(gameMenu, "settings_accelerometerControlIcon", UiSprite("Icon", UiButton("AccelerometerButton", content, target, "OnAccelerometerButtonClick", "Tilt").transform, "control_active_icon_01"));
		SceneTools.Set(gameMenu, "settings_fingerControlIcon", UiSprite("Icon", UiButton("FingerButton", content, target, "OnFingerButtonClick", "Finger").transform, "control_inactive_icon_02"));
		SceneTools.Set(gameMenu, "settings_sensitivityIcon", UiSprite("SensitivityIcon", content, "sensitivity_active_icon"));
		UiLabel("SensitivityCaption", content, "Sensitivity");
		UiSlider(gameMenu, "control", "ControlSlider", content, "OnControlSliderChange", "slider_gyroscope");

		// The reset button opens the yes/no board; the main menu keeps the button and its label,
		// and GameMenu keeps the label shadow object.
		GameObject resetButton = UiButton("ResetButton", content, main, "ResetInSettings", "Reset statistics");
		SceneTools.Set(mainMenu, "resetStatisticsButton", resetButton);
		SceneTools.Set(mainMenu, "resetStatisticButtonLabel", resetButton.GetComponentInChildren<UILabel>());
		SceneTools.Set(gameMenu, "settings_resetStatisticButtonText_shadow", UiShadow("LabelShadow", resetButton.transform).gameObject);
		GameObject resetBoard = SceneTools.New("ResetDialog", content);
		UiLabel("Question", resetBoard.transform, "Reset all statistics?");
		UiButton("YesButton", resetBoard.transform, main, "ResetStats", "Yes");
		UiButton("NoButton", resetBoard.transform, main, "OnNoButtonClickInResetDialog", "No");
		// The reset board starts hidden; its Yes sends ResetStats and its No sends
		// OnNoButtonClickInResetDialog, both to the main menu.
		resetBoard.SetActiveRecursively(false);
		SceneTools.Set(gameMenu, "settings_resetBoard", resetBoard);
		SceneTools.Set(gameMenu, "settings_showTutorialButton", UiButton("TutorialButton", content, main, "ShowTutorialInSettings", "Show tutorial"));
		UiButton("CreditsButton", content, main, "CreditsInSettings", "Credits");
		// A null target makes UiButton aim the message at the button itself, so NGUIChangeLanguage
		// reaches the LanguageChanger added on the next line.
		GameObject languageButton = UiButton("LanguageButton", content, null, "NGUIChangeLanguage", "Language");
		SceneTools.Add<LanguageChanger>(languageButton);
		GameObject languageIcon = SceneTools.New("Flag", languageButton.transform, typeof(UISprite), typeof(LanguageIcon));
		// The flag icon stores only the base name "flag_".
		SceneTools.Set(languageIcon.GetComponent<LanguageIcon>(), "langIconBaseName", "flag_");
		SceneTools.New("Version", content, typeof(UILabel), typeof(GameVersionLabel));
		GameObject back = UiButton("BackButton", content, main, "OnCloseSettingsButtonClick", "Back");
		// The main menu gets the back button's UIButtonMessage so it can work with that button's
		// message.
		SceneTools.Set(mainMenu, "settingsBackButtonMessageScript", back.GetComponent<UIButtonMessage>());
		// The settings menu object is switched off with everything under it.
		settings.gameObject.SetActiveRecursively(false);

		// Credits: the list is built from the item prefab in CreditsMenu.Awake.
		GameObject credits = SceneTools.New("CreditsMenu", menu, typeof(CreditsMenu));
		UiLabel("Title", credits.transform, "Credits");
		UiButton("BackButton", credits.transform, main, "CloseCreditsInSettings", "Back");
		GameObject itemsPanel = SceneTools.New("Items", credits.transform, typeof(UIPanel));
		GameObject table = SceneTools.New("Table", itemsPanel.transform, typeof(UITable));
		// The table starts 120 units below the panel origin, under the title and back button.
		table.transform.localPosition = new Vector3(0, -120, 0);
		// The item template lives under the inactive asset holder, with empty heading and text
		// labels.
		GameObject item = SceneTools.New("CreditsItem", assets, typeof(CreditsMenuItem));
		SceneTools.Set(item.GetComponent<CreditsMenuItem>(), "headingLabel", UiLabel("Heading", item.transform, ""));
		SceneTools.Set(item.GetComponent<CreditsMenuItem>(), "textLabel", UiLabel("Text", item.transform, ""));
		SceneTools.Set(credits.GetComponent<CreditsMenu>(), "menuItemPrefab", item.GetComponent<CreditsMenuItem>());
		SceneTools.Set(credits.GetComponent<CreditsMenu>(), "menuItemsRoot", table.GetComponent<UITable>());
		SceneTools.Set(credits.GetComponent<CreditsMenu>(), "menuItemsPanel", itemsPanel.GetComponent<UIPanel>());
		// Credits start switched off; the main menu gets the GameObject, and the back button sends
		// CloseCreditsInSettings to the main menu.
		credits.SetActiveRecursively(false);
		SceneTools.Set(mainMenu, "creditsMenu", credits);
	}

	// Statistics: the history tab with the 24 statistic labels and the runs tab with the local
	// best runs.
	static void BuildStatistics(GameMenu gameMenu, MainMenu mainMenu, Transform menu)
	{
		Transform content;
		// Statistics slides in from the right and starts closed; its m_transform is the menu
		// object itself.
		StatisticsMenu statistics = UiMenu<StatisticsMenu>("StatisticsMenu", menu, SlideLeft, false, out content);
		GameObject statObject = statistics.gameObject;
		SceneTools.Set(statistics, "m_transform", statObject.transform);
		SceneTools.Set(gameMenu, "statisticMenu", statistics);
		SceneTools.Set(statistics, "titleBoardTr", UiLabel("Title", content, "Statistics").transform);
		UiButton("BackButton", content, mainMenu.gameObject, "OnCloseStatisticButtonClick", "Back");
		// The tabs send numbers 0 and 1 with OnSwitchButtonClick to the statistics object; the
		// labels go in that order, matching sectionsTransforms below (0 history, 1 runs).
		UILabel historyTab = UiIntButton("HistoryTab", content, statObject, "OnSwitchButtonClick", 0, "History");
		UILabel runsTab = UiIntButton("RunsTab", content, statObject, "OnSwitchButtonClick", 1, "Runs");
		SceneTools.Set(statistics, "buttonsLabels", new UILabel[] { historyTab, runsTab });
		SceneTools.Set(mainMenu, "statistics_topLeftTransform", SceneTools.New("TopLeft", content).transform);
		SceneTools.Set(mainMenu, "statistics_bottomRightTransform", SceneTools.New("BottomRight", content).transform);
		// The drag area collider goes to GameMenu, and the camera's bounds are set to the sections
		// root below.
		SceneTools.Set(gameMenu, "statistics_interactionObject", SceneTools.New("DragArea", content, typeof(BoxCollider)));
		GameObject statCamera = SceneTools.New("StatisticsCamera", statObject.transform, typeof(Camera), typeof(UIDraggableCamera));
		SceneTools.Set(gameMenu, "statistic_draggableCamera", statCamera.GetComponent<UIDraggableCamera>());

		GameObject sectionsRoot = SceneTools.New("Sections", content);
		// The tab switch ends with the callback named exactly "OnSwitchSectionComlete" on the
		// statistics object.
		TweenPosition sectionsTween = UiTween<TweenPosition>(sectionsRoot, statObject, "OnSwitchSectionComlete");
		sectionsTween.duration = 0.4f;
		sectionsTween.method = UITweener.Method.EaseInOut;
		SceneTools.Set(statistics, "tweenPosition", sectionsTween);
		SceneTools.Set(statistics, "sectionsRootTransform", sectionsRoot.transform);
		statCamera.GetComponent<UIDraggableCamera>().rootForBounds = sectionsRoot.transform;

		string[] captions =
		{
			"Games played", "High score", "Last score", "Average score",
			"Best distance", "Last distance", "Average distance",
			"Total play time", "Longest game", "Last game",
			"Crocodiles killed", "Eaten by small crocodiles",
			"Jumps", "Most jumps in a game", "Jumps last game", "Average jumps",
			"Flower jumps", "Trampoline jumps", "Propeller hat flights", "Spring shoes jumps", "Rocket flights",
			"Missed platforms", "Small crocodile bites", "Most coins in a game",
		};
		GameObject history = SceneTools.New("History", sectionsRoot.transform);
		UILabel[] labels = new UILabel[captions.Length];
		// Each caption gets a row with a Caption label and a Value label starting at "0";
		// labels[i] is the value beside captions[i], so labels[1] sits beside "High score".
		for (int i = 0; i < captions.Length; i++)
		{
			Transform row = SceneTools.New("Row" + i, history.transform).transform;
			UiLabel("Caption", row, captions[i]);
			labels[i] = UiLabel("Value", row, "0");
		}
		SceneTools.Set(gameMenu, "statisticLabels", labels);

		GameObject runs = SceneTools.New("Runs", sectionsRoot.transform, typeof(StatisticsRunsContainer));
		// Ten run rows are made under the container, each with a background and empty name,
		// distance and date labels.
		for (int i = 0; i < 10; i++)
		{
			GameObject row = SceneTools.New("Run" + i, runs.transform, typeof(StatisiticsRunsItem));
			StatisiticsRunsItem run = row.GetComponent<StatisiticsRunsItem>();
			SceneTools.Set(run, "recordBg", UiSprite("Background", row.transform, "statistics_record_bg"));
			SceneTools.Set(run, "playerNameLabel", UiLabel("Name", row.transform, ""));
			SceneTools.Set(run, "recordValueLabel", UiLabel("Distance", row.transform, ""));
			SceneTools.Set(run, "dateLabel", UiLabel("Date", row.transform, ""));
		}
		SceneTools.Set(statistics, "sectionsTransforms", new Transform[] { history.transform, runs.transform });
		SceneTools.Set(mainMenu, "statistics_runsSectionTransform", runs.transform);
		// The statistics menu is switched off with everything under it.
		statObject.SetActiveRecursively(false);
	}

	// Dialogs of the store: coins, coin doubler, confirmation, store errors and the bonus sombrero.
	static void BuildStoreDialogs(GameMenu gameMenu, Transform menu)
	{
		// Coin pack buttons send to GameMenu; close, buy and confirm buttons send to their own
		// dialog objects.
		GameObject target = gameMenu.gameObject;

		Transform coinsContent;
		// The coins dialog slides up and starts closed; it offers three packs: 1k, 10k and 30k.
		PurchaseCoinsDialog coinsDialog = UiMenu<PurchaseCoinsDialog>("PurchaseCoinsDialog", menu, SlideUp, false, out coinsContent);
		SceneTools.Set(coinsDialog, "m_transform", coinsDialog.transform);
		UiLabel("Title", coinsContent, "Not enough coins");
		UiPackButton("DialogCoins1kButton", coinsContent, target, StoreAssets.EAllItemIds.coins1k);
		UiPackButton("DialogCoins10kButton", coinsContent, target, StoreAssets.EAllItemIds.coins10ksd);
		UiPackButton("DialogCoins30kButton", coinsContent, target, StoreAssets.EAllItemIds.coins30ksd);
		UiButton("CoinsCloseButton", coinsContent, coinsDialog.gameObject, "OnCloseButtonClick", "Close");
		coinsDialog.gameObject.SetActiveRecursively(false);
		SceneTools.Set(gameMenu, "purchaseCoinsDialog", coinsDialog);

		// The doubler dialog is a plain object; its buttons send OnBuyButtonClick and
		// OnCloseButtonClick to it, and it starts switched off.
		GameObject doublerObject = SceneTools.New("CoinsDoublerDialog", menu, typeof(PurchaseCoinsDoublerDialog));
		PurchaseCoinsDoublerDialog doubler = doublerObject.GetComponent<PurchaseCoinsDoublerDialog>();
		SceneTools.Set(doubler, "m_transform", doublerObject.transform);
		UiLabel("Message", doublerObject.transform, "Get the coin doubler to unlock this item");
		UiButton("BuyDoublerButton", doublerObject.transform, doublerObject, "OnBuyButtonClick", "Buy coin doubler");
		UiButton("DoublerCloseButton", doublerObject.transform, doublerObject, "OnCloseButtonClick", "Close");
		doublerObject.SetActiveRecursively(false);
		SceneTools.Set(gameMenu, "purchaseCoinsDoublerDialog", doubler);

		GameObject confirmObject = SceneTools.New("StoreConfirmation", menu, typeof(StoreConfirmationDialog));
		StoreConfirmationDialog confirm = confirmObject.GetComponent<StoreConfirmationDialog>();
		// The confirmation dialog is handed to GameMenu as a component and to the main menu,
		// through gameMenu.mainMenu set in BuildUi, as a GameObject.
		SceneTools.Set(confirm, "gameMenu", gameMenu);
		SceneTools.Set(confirm, "m_transform", confirmObject.transform);
		UiLabel("Question", confirmObject.transform, "Buy this item?");
		UiButton("ConfirmButton", confirmObject.transform, confirmObject, "OnConfirmButtonClick", "Buy");
		UiButton("CancelButton", confirmObject.transform, confirmObject, "OnCancelButtonClick", "Cancel");
		confirmObject.SetActiveRecursively(false);
		SceneTools.Set(gameMenu, "storeConfirmationDialog", confirm);
		SceneTools.Set(gameMenu.mainMenu, "store_confirmationBoard", confirmObject);

		// The error dialog stays active (with its content hidden) so its Start subscribes to the
		// store's error events.
		GameObject errorObject = SceneTools.New("ErrorDialog", menu, typeof(ErrorDialog));
		ErrorDialog error = errorObject.GetComponent<ErrorDialog>();
		SceneTools.Set(error, "m_transform", errorObject.transform);
		SceneTools.Set(error, "messageLabel", UiLabel("Message", errorObject.transform, ""));
		UiButton("ErrorCloseButton", errorObject.transform, errorObject, "OnCloseButtonClick", "Close");
		// Only the direct children, the message and the close button, are switched off, each with
		// its own subtree.
		foreach (Transform child in errorObject.transform)
		{
			child.gameObject.SetActiveRecursively(false);
		}

		GameObject bonusObject = SceneTools.New("BonusSombreroDialog", menu, typeof(BonusSombreroDialog));
		UiLabel("Message", bonusObject.transform, "A free sombrero for you!");
		// Thanks sends Hide to the bonus dialog itself; the bonus sombrero controller gets the
		// dialog.
		UiButton("BonusCloseButton", bonusObject.transform, bonusObject, "Hide", "Thanks");
		bonusObject.SetActiveRecursively(false);
		SceneTools.Set(bonusSombreroController, "dialog", bonusObject.GetComponent<BonusSombreroDialog>());
	}

	// The overlay, achievement popup, tutorial hints, danger sign, screen wipe and the swipe area.
	static void BuildEffects(GameMenu gameMenu, MainMenu mainMenu, Transform menu, Transform ui)
	{
		// The overlay object stays active while its background and message start hidden.
		GameObject overlayObject = SceneTools.New("Overlay", menu, typeof(Overlay));
		Overlay overlay = overlayObject.GetComponent<Overlay>();
		SceneTools.Set(overlay, "m_transform", overlayObject.transform);
		UISprite overlayBackground = UiSprite("Background", overlayObject.transform, "overlay");
		UILabel overlayMessage = UiLabel("Message", overlayObject.transform, "");
		overlayBackground.gameObject.active = false;
		overlayMessage.gameObject.active = false;
		SceneTools.Set(overlay, "backgroundTransform", overlayBackground.transform);
		SceneTools.Set(overlay, "messageLabel", overlayMessage);
		SceneTools.Set(gameMenu, "overlay", overlay);

		GameObject popupObject = SceneTools.New("AchievementPopup", menu, typeof(SDAchievementPopup));
		SDAchievementPopup popup = popupObject.GetComponent<SDAchievementPopup>();
		UISprite popupBackground = UiSprite("Background", popupObject.transform, "achievement_bg");
		// The background is sized 400×100, and the popup's position tween calls
		// OnTweenPositionComplete on the popup object.
		popupBackground.transform.localScale = new Vector3(400, 100, 1);
		SceneTools.Set(popup, "m_transform", popupObject.transform);
		SceneTools.Set(popup, "m_SpriteTransform", popupBackground.transform);
		SceneTools.Set(popup, "m_label", UiLabel("Label", popupObject.transform, ""));
		SceneTools.Set(popup, "m_tweenPosition", UiTween<TweenPosition>(popupObject, popupObject, "OnTweenPositionComplete"));
		// The popup starts switched off with its children.
		popupObject.SetActiveRecursively(false);
		SceneTools.Set(gameMenu, "achievementPopup", popup);

		GameObject tutorialObject = SceneTools.New("Tutorial", menu, typeof(TutorialController));
		TutorialController tutorial = tutorialObject.GetComponent<TutorialController>();
		UiResettable(tutorialObject, false, "OnReset");
		// Hint labels and sprites sit under two roots so the tutorial can show one mode's hints at
		// a time.
		Transform texts = SceneTools.New("Labels", tutorialObject.transform).transform;
		GameObject sprites = SceneTools.New("Sprites", tutorialObject.transform);
		SceneTools.Set(tutorial, "tutorialsLabelsRootTransform", texts);
		SceneTools.Set(tutorial, "tutorialsSpritesRoot", sprites);
		Transform art = sprites.transform;
		SceneTools.Set(tutorial, "accelerometerLabel", UiLabel("TiltHint", texts, "Tilt your device to steer the frog"));
		SceneTools.Set(tutorial, "handLabel", UiLabel("TouchHint", texts, "Touch the screen where the frog should go"));
		SceneTools.Set(tutorial, "boostLabel", UiLabel("BoostHint", texts, "Swipe up to boost"));
		SceneTools.Set(tutorial, "acceleratorModeBackground", UiSprite("TiltBackground", art, "tutorial_bg"));
		SceneTools.Set(tutorial, "acceleratorModeArrow1", UiSprite("TiltArrowLeft", art, "tutorial_arrow"));
		SceneTools.Set(tutorial, "acceleratorModeArrow2", UiSprite("TiltArrowRight", art, "tutorial_arrow"));
		SceneTools.Set(tutorial, "fingerModeBackground", UiSprite("TouchBackground", art, "tutorial_bg"));
		SceneTools.Set(tutorial, "fingerModeHand", UiSprite("TouchHand", art, "tutorial_hand"));
		SceneTools.Set(tutorial, "boostModeBackground", UiSprite("BoostBackground", art, "tutorial_bg"));
		UISprite boostHand = UiSprite("BoostHand", art, "tutorial_hand");
		TweenPosition handTween = UiTween<TweenPosition>(boostHand.gameObject, null, null);
		// Once played, the boost hand moves from 100 below the centre to 100 above in 0.6 s.
		handTween.from = new Vector3(0, -100, 0);
		handTween.to = new Vector3(0, 100, 0);
		handTween.duration = 0.6f;
		SceneTools.Set(tutorial, "boostModeHand", boostHand);
		// Every hint label and sprite starts hidden; the tutorial switches on the ones it needs.
		foreach (Transform hint in texts)
		{
			hint.gameObject.active = false;
		}
		foreach (Transform hint in art)
		{
			hint.gameObject.active = false;
		}

		GameObject dangerObject = SceneTools.New("DangerSign", menu, typeof(DangerSignController));
		DangerSignController danger = dangerObject.GetComponent<DangerSignController>();
		// The danger sign is reset with OnReset on restart.
		UiResettable(dangerObject, false, "OnReset");
		UISprite sign = UiSprite("Sign", dangerObject.transform, "danger_sign");
		TweenScale signPulse = UiTween<TweenScale>(sign.gameObject, null, null);
		signPulse.style = UITweener.Style.PingPong;
		signPulse.duration = 0.3f;
		// The only tween in this file switched back on after UiTween: the pulse runs at once, 0.3
		// s each way, while its parts are hidden.
		signPulse.enabled = true;
		SceneTools.Set(danger, "dangerSign", sign);
		SceneTools.Set(danger, "fillBackground", UiSprite("FillBackground", dangerObject.transform, "indicator_eaten3_off"));
		SceneTools.Set(danger, "fillForeground", UiSprite("FillForeground", dangerObject.transform, "indicator_eaten3_full"));
		// The sign and both fill sprites start hidden.
		foreach (Transform part in dangerObject.transform)
		{
			part.gameObject.active = false;
		}

		// The wipe: a ring that scales open over the scene and a cover plane shown when closed.
		GameObject wipeObject = SceneTools.New("WipeEffect", ui, typeof(WipeEffect));
		WipeEffect wipe = wipeObject.GetComponent<WipeEffect>();
		GameObject wipeMover = SceneTools.New("Wipe", wipeObject.transform);
		TweenPosition wipeMove = UiTween<TweenPosition>(wipeMover, null, null);
		// With ignoreTimeScale false, the wipe's move follows Time.timeScale.
		wipeMove.ignoreTimeScale = false;
		GameObject ring = SceneTools.New("Ring", wipeMover.transform, typeof(MeshRenderer));
		TweenScale wipeScale = UiTween<TweenScale>(ring, wipeObject, "OnCompleteInMenu");
		wipeScale.from = Vector3.one;
		// The ring grows 40 times in x and z while y stays 1; at the end it calls OnCompleteInMenu
		// on the wipe object.
		wipeScale.to = new Vector3(40, 1, 40);
		SceneTools.Set(wipe, "tweenScale", wipeScale);
		SceneTools.Set(wipe, "tweenPosition", wipeMove);
		SceneTools.Set(wipe, "totalWipePlane", SceneTools.New("Cover", wipeObject.transform, typeof(MeshRenderer)));

		// Swipes during a run reach the frog through this full-screen area.
		GameObject swipe = SceneTools.New("SwipeArea", ui, typeof(BoxCollider), typeof(SwipeRecognizer));
		// The area covers the full 640×960 layout, starts off, and is handed as a GameObject to
		// both the main menu and the settings menu.
		swipe.transform.localScale = new Vector3(640, 960, 1);
		swipe.active = false;
		SceneTools.Set(mainMenu, "swipeRecognizer", swipe);
		SceneTools.Set(gameMenu.settingsMenu, "swipeRecognizer", swipe);
	}

	// ---- small helpers ----

	static UILabel UiLabel(string name, Transform parent, string text)
	{
		// The label is a child of the parent with its text set at once; an empty string still
		// makes a label.
		UILabel label = SceneTools.New(name, parent, typeof(UILabel)).GetComponent<UILabel>();
		label.text = text;
		return label;
	}

	// A drop shadow repeats its label's text; it is drawn, not read, so its text is not listed.
	static UILabel UiShadow(string name, Transform parent)
	{
		UILabel label = UiLabel(name, parent, "");
		// Disabled, so it does not draw until its owner enables it.
		label.enabled = false;
		return label;
	}

	static UISprite UiSprite(string name, Transform parent, string spriteName)
	{
		UISprite sprite = SceneTools.New(name, parent, typeof(UISprite)).GetComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	// A button: a collider and a UIButtonMessage to the handler, with a child label if text is given.
	static GameObject UiButton(string name, Transform parent, GameObject target, string functionName, string text)
	{
		GameObject button = SceneTools.New(name, parent, typeof(BoxCollider), typeof(UIButtonMessage));
		UIButtonMessage message = button.GetComponent<UIButtonMessage>();
		// A null target makes the button message itself. Null text makes no label, but "" makes an
		// empty label that code can fill later.
		message.target = target != null ? target : button;
		message.functionName = functionName;
		if (text != null)
		{
			UiLabel("Label", button.transform, text);
		}
		return button;
	}

	// A button that switches the target, with its children, on or off.
	static GameObject UiActivateButton(string name, Transform parent, GameObject target, bool state, string text)
	{
		GameObject button = SceneTools.New(name, parent, typeof(BoxCollider), typeof(UIButtonActivate));
		UIButtonActivate activate = button.GetComponent<UIButtonActivate>();
		// The activate button switches the target to state when pressed, and always gets a label.
		activate.target = target;
		activate.state = state;
		UiLabel("Label", button.transform, text);
		return button;
	}

	// A main-menu button also scales when pressed (AppearAtStartup switches both off and on).
	static GameObject UiMenuButton(string name, Transform parent, GameObject target, string functionName, string text)
	{
		GameObject button = UiButton(name, parent, target, functionName, text);
		// The scaling is added on top of the normal button message, so the target still gets its
		// message.
		SceneTools.Add<UIButtonScale>(button);
		return button;
	}

	// A store button sends the button itself, and only while the store is not moving.
	static GameObject UiStoreButton(string name, Transform parent, GameObject target, string functionName, string text)
	{
		GameObject button = SceneTools.New(name, parent, typeof(BoxCollider), typeof(SDStoreButtonMessage));
		// Target and function are set through SceneTools.Set rather than plain fields, and as with
		// UiButton, null text means no label.
		SceneTools.Set(button.GetComponent<SDStoreButtonMessage>(), "target", target);
		SceneTools.Set(button.GetComponent<SDStoreButtonMessage>(), "functionName", functionName);
		if (text != null)
		{
			UiLabel("Label", button.transform, text);
		}
		return button;
	}

	// A tab button sending its number; returns its label.
	static UILabel UiIntButton(string name, Transform parent, GameObject target, string functionName, int number, string text)
	{
		GameObject button = SceneTools.New(name, parent, typeof(BoxCollider), typeof(SDButtonMessageWithIntParameter));
		SDButtonMessageWithIntParameter message = button.GetComponent<SDButtonMessageWithIntParameter>();
		SceneTools.Set(message, "target", target);
		SceneTools.Set(message, "functionName", functionName);
		// The button number is what the handler receives; the label is always made and is the
		// return value, not the button.
		SceneTools.Set(message, "buttonNumber", number);
		return UiLabel("Label", button.transform, text);
	}

	static GameObject UiSectionButton(GameMenu gameMenu, string name, Transform parent, string text, string buttonField, string spriteField, string spriteName)
	{
		// The button sends OnSectionChange to GameMenu, and GameMenu gets both the button and its
		// icon under the two given field names.
		GameObject button = UiStoreButton(name, parent, gameMenu.gameObject, "OnSectionChange", text);
		SceneTools.Set(gameMenu, buttonField, button);
		SceneTools.Set(gameMenu, spriteField, UiSprite("Icon", button.transform, spriteName));
		return button;
	}

	// An SDAnimatedMenu whose tween moves the child "Root" (content) between off-screen and zero.
	static T UiMenu<T>(string name, Transform parent, int direction, bool initiallyOpen, out Transform content) where T : SDAnimatedMenu
	{
		T menu = SceneTools.New(name, parent, typeof(T)).GetComponent<T>();
		// The content root is what the menu animates; everything the menu shows must go under
		// content, not under the menu object.
		content = SceneTools.New("Root", menu.transform).transform;
		SceneTools.Set(menu, "animationRootTr", content);
		SceneTools.Set(menu, "animateDirection", direction);
		SceneTools.Set(menu, "initiallyOpen", initiallyOpen);
		return menu;
	}

	// A tween that waits for the code to play it.
	static T UiTween<T>(GameObject go, GameObject receiver, string callWhenFinished) where T : UITweener
	{
		// The receiver falls back to the tweened object, and a null callback name is stored as is.
		// The tween is disabled, so it does not run until the code plays it.
		T tween = SceneTools.Add<T>(go);
		tween.eventReceiver = receiver != null ? receiver : go;
		tween.callWhenFinished = callWhenFinished;
		tween.enabled = false;
		return tween;
	}

	// The zoom of a value that changed: from a bit bigger back to normal size.
	static TweenScale UiPulse(GameObject go)
	{
		TweenScale tween = UiTween<TweenScale>(go, null, null);
		// The value zooms from 1.3 back to 1 in x and y over 0.2 s; z stays 1.
		tween.from = new Vector3(1.3f, 1.3f, 1);
		tween.to = Vector3.one;
		tween.duration = 0.2f;
		return tween;
	}

	// On restart the object gets its place (and its active state, if asked) back and the callback.
	static void UiResettable(GameObject go, bool resetActiveState, string callback)
	{
		// The object is its own callback target; a null callback name means it is only put back in
		// place (and active state, if asked).
		ResettableObject resettable = SceneTools.Add<ResettableObject>(go);
		SceneTools.Set(resettable, "resetActiveState", resetActiveState);
		SceneTools.Set(resettable, "OnResetCallbackTaget", go);
		SceneTools.Set(resettable, "OnResetCallbackName", callback);
	}

	static HatsValueCounter UiCounter(string name, Transform parent)
	{
		UILabel label = UiLabel(name, parent, "0");
		// Counter, multi-label and pulse all sit on the label's own object, and the label starts
		// at "0".
		HatsValueCounter counter = SceneTools.Add<HatsValueCounter>(label.gameObject);
		SceneTools.Set(counter, "m_label", label);
		SceneTools.Set(counter, "m_multiLabel", SceneTools.Add<UIMultiLabel>(label.gameObject));
		SceneTools.Set(counter, "m_tweenScale", UiPulse(label.gameObject));
		return counter;
	}

	static UIMultiLabel UiMultiLabel(string name, Transform parent, Type type)
	{
		// The type must be UIMultiLabel or derive from it, or the cast throws
		// InvalidCastException; the game-over rows pass their count-in and record types here.
		return (UIMultiLabel)UiLabel(name, parent, "").gameObject.AddComponent(type);
	}

	static PotentialPurchasesIcon UiBadge(Transform button)
	{
		PotentialPurchasesIcon badge = SceneTools.New("Badge", button, typeof(PotentialPurchasesIcon)).GetComponent<PotentialPurchasesIcon>();
		// Each badge has a background sprite and an empty count label under a "Badge" child of the
		// button.
		SceneTools.Set(badge, "sprite", UiSprite("Background", badge.transform, "icon_badge"));
		SceneTools.Set(badge, "label", UiLabel("Count", badge.transform, ""));
		return badge;
	}

	// A settings slider (GameMenu's <kind>Slider with its settings_<kind>Slider_foreground and
	// _thumbIcon); the slider and the thumb take the drags, so both have colliders.
	static void UiSlider(GameMenu gameMenu, string kind, string name, Transform parent, string functionName, string fill)
	{
		UISlider slider = SceneTools.New(name, parent, typeof(BoxCollider), typeof(UISlider)).GetComponent<UISlider>();
		UISlicedSprite foreground = SceneTools.New("Foreground", slider.transform, typeof(UISlicedSprite)).GetComponent<UISlicedSprite>();
		foreground.spriteName = fill;
		// The foreground is sized 300×20 and is what the slider scales; the thumb gets its own
		// collider, and value changes go to GameMenu through functionName.
		foreground.transform.localScale = new Vector3(300, 20, 1);
		UISprite thumb = UiSprite("Thumb", slider.transform, "thumb_02");
		SceneTools.Add<BoxCollider>(thumb.gameObject);
		slider.foreground = foreground.transform;
		slider.eventReceiver = gameMenu.gameObject;
		slider.functionName = functionName;
		SceneTools.Set(gameMenu, kind + "Slider", slider);
		SceneTools.Set(gameMenu, "settings_" + kind + "Slider_foreground", foreground);
		SceneTools.Set(gameMenu, "settings_" + kind + "Slider_thumbIcon", thumb);
	}

	// A coin-priced button (sombreros); its labels all show the price.
	static void UiPriceButton(string name, Transform parent, StoreAssets.EAllItemIds item, bool inSaveMe)
	{
		GameObject button = SceneTools.New(name, parent, typeof(BoxCollider), typeof(SDPriceableButton));
		SceneTools.Set(button.GetComponent<SDPriceableButton>(), "itemId", item);
		SceneTools.Set(button.GetComponent<SDPriceableButton>(), "inSaveMe", inSaveMe);
		// The price label starts empty; the button gets only the item id and inSaveMe here.
		UiLabel("Price", button.transform, "");
	}

	// A coin pack in a dialog: the product is the button, sending itself to GameMenu.
	static void UiPackButton(string name, Transform parent, GameObject target, StoreAssets.EAllItemIds item)
	{
		// The pack button sends OnCoinPackPurchaseButton to the given target; icon, amount and
		// price labels and their shadows start empty.
		GameObject button = UiButton(name, parent, target, "OnCoinPackPurchaseButton", null);
		SDIAPProductInSaveMeDialogButton product = SceneTools.Add<SDIAPProductInSaveMeDialogButton>(button);
		SceneTools.Set(product, "itemId", item);
		SceneTools.Set(product, "iconSprite", UiSprite("Icon", button.transform, ""));
		SceneTools.Set(product, "descrLabel", UiLabel("Amount", button.transform, ""));
		SceneTools.Set(product, "descrLabelShadow", UiShadow("AmountShadow", button.transform));
		SceneTools.Set(product, "priceLabel", UiLabel("Price", button.transform, ""));
		SceneTools.Set(product, "priceLabelShadow", UiShadow("PriceShadow", button.transform));
	}

	// A real-money product of the coins page, with its buy button (NAMEButton).
	static void UiProduct(string name, Transform parent, GameObject target, StoreAssets.EAllItemIds item, string functionName)
	{
		GameObject productObject = SceneTools.New(name, parent, typeof(SDIAPProductButton));
		SDIAPProductButton product = productObject.GetComponent<SDIAPProductButton>();
		Transform p = productObject.transform;
		SceneTools.Set(product, "itemId", item);
		SceneTools.Set(product, "iconSprite", UiSprite("Icon", p, ""));
		SceneTools.Set(product, "nameLabel", UiLabel("Name", p, ""));
		SceneTools.Set(product, "nameLabelShadow", UiShadow("NameShadow", p));
		SceneTools.Set(product, "descriptionLabel", UiLabel("Description", p, ""));
		// The buy button is a store button named NAME + "Button", so "Doubler" gets
		// "DoublerButton"; price labels are children of it, and the "Purchased" label is a child
		// of the product.
		GameObject buyButton = UiStoreButton(name + "Button", p, target, functionName, null);
		SceneTools.Set(product, "buyButton", buyButton);
		SceneTools.Set(product, "priceLabel", UiLabel("Price", buyButton.transform, ""));
		SceneTools.Set(product, "priceLabelShadow", UiShadow("PriceShadow", buyButton.transform));
		SceneTools.Set(product, "purchasedItemSprite", UiLabel("Purchased", p, "Purchased").gameObject);
	}

	// An upgrade track of the items page: title, description, level marks and its buy button.
	static void UiUpgrade(string name, Transform parent, StoreAssets.EVirtualUpgradableItems item)
	{
		GameObject upgradeObject = SceneTools.New(name, parent, typeof(SDUpgradableSubsection));
		SDUpgradableSubsection upgrade = upgradeObject.GetComponent<SDUpgradableSubsection>();
		Transform u = upgradeObject.transform;
		SceneTools.Set(upgrade, "baseItemId", item);
		SceneTools.Set(upgrade, "titleLabel", UiLabel("Title", u, ""));
		SceneTools.Set(upgrade, "titleLabel_shadow", UiShadow("TitleShadow", u));
		SceneTools.Set(upgrade, "descriptionLabel", UiLabel("Description", u, ""));
		// Six level marks, Level1 to Level6, all start with the on sprite; the subsection gets
		// them as an array in that order.
		GameObject[] levels = new GameObject[6];
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i] = UiSprite("Level" + (i + 1), u, "upgrade_indicator_on").gameObject;
		}
		SceneTools.Set(upgrade, "upgradeIndicatorForegrounds", levels);
		// The buy button sends OnBuyButtonClick to the upgrade track itself, not to GameMenu.
		GameObject buyButton = UiStoreButton(name + "Button", u, upgradeObject, "OnBuyButtonClick", null);
		SceneTools.Set(upgrade, "buyButton", buyButton);
		SceneTools.Set(upgrade, "priceLabel", UiLabel("Price", buyButton.transform, ""));
		SceneTools.Set(upgrade, "priceLabel_shadow", UiShadow("PriceShadow", buyButton.transform));
		SceneTools.Set(upgrade, "purchasedItemIcon", UiLabel("Purchased", u, "Fully upgraded").gameObject);
	}

	// One result row of the game-over dialog: the counted-in value, the record and the rank.
	static void UiGameOverRow(GameOverDialog dialog, Transform parent, string caption, string prefix, Type countIn, Type record)
	{
		Transform row = SceneTools.New(caption, parent).transform;
		UiLabel("Caption", row, caption);
		// Field names are prefix plus suffix; the value uses the count-in type and the record uses
		// the record type.
		SceneTools.Set(dialog, prefix + "Value", UiMultiLabel("Value", row, countIn));
		SceneTools.Set(dialog, prefix + "RecordLabel", UiLabel("RecordCaption", row, "Record"));
		SceneTools.Set(dialog, prefix + "RecordValue", UiMultiLabel("Record", row, record));
		UiLabel("RankCaption", row, "Rank");
		SceneTools.Set(dialog, prefix + "RankValue", UiMultiLabel("Rank", row, typeof(UIMultiLabel)));
	}

	static FloatingLilypadObject UiLilypad(string name, Transform parent, GameObject dialog, FloatingLilypadObject.Side side)
	{
		GameObject pad = UiButton(name, parent, dialog, "OnLilypadClicked", null);
		FloatingLilypadObject lilypad = SceneTools.Add<FloatingLilypadObject>(pad);
		UISprite leaf = UiSprite("Leaf", pad.transform, "lilypad");
		// The leaf is sized 120×120; each pad gets an empty rank label and the side it floats in
		// from.
		leaf.transform.localScale = new Vector3(120, 120, 1);
		SceneTools.Set(lilypad, "leafSprite", leaf);
		SceneTools.Set(lilypad, "rankLabel", UiMultiLabel("Rank", pad.transform, typeof(UIMultiLabel)));
		SceneTools.Set(lilypad, "floatFromSide", side);
		return lilypad;
	}

	static void UiShareButton(string name, Transform parent, GameOverDialog dialog, ShareButton.ShareType type)
	{
		// The label text is the enum name, and the button sends OnShareButtonClick to the
		// game-over dialog.
		GameObject button = UiButton(name, parent, dialog.gameObject, "OnShareButtonClick", type.ToString());
		ShareButton share = SceneTools.Add<ShareButton>(button);
		// Icon names come from the enum name in lower case: Facebook gives "share_facebook" and
		// "share_facebook_off"; Instagramm gives "share_instagramm".
		string icon = "share_" + type.ToString().ToLowerInvariant();
		SceneTools.Set(share, "m_gameoverDialog", dialog);
		SceneTools.Set(share, "m_shareType", type);
		SceneTools.Set(share, "m_mainIcon", UiSprite("Icon", button.transform, icon));
		SceneTools.Set(share, "m_enabledSpriteName", icon);
		SceneTools.Set(share, "m_disabledSpriteName", icon + "_off");
		SceneTools.Set(share, "m_coinsForShareIcon", UiSprite("CoinsIcon", button.transform, "icon_coin"));
	}

	// The music and sound player the main menu clones and keeps across loads: eleven sources and one
	// blank clip in each list of clips it picks from.
	static GameObject UiBackgroundPlayerPrefab(Transform assets)
	{
		GameObject prefab = SceneTools.New("Background Player Prefab", assets, typeof(BackgroundPlayer));
		BackgroundPlayer player = prefab.GetComponent<BackgroundPlayer>();
		string[] sources =
		{
			"musicSource", "soundSource", "fallInWaterSoundSourse", "duckAndDragonflySoundSourse", "pickCoinSoundSourse",
			"bubbleSoundSource", "frogSoundSourse", "smallCrocSoundSourse", "jumpFromCrocSoundSourse",
			"caughtByCrocSoundSourse", "uiAdditionalSoundSourse",
		};
		foreach (string source in sources)
		{
			// All eleven AudioSource components sit on the prefab object itself, one per named
			// field.
			SceneTools.Set(player, source, prefab.AddComponent<AudioSource>());
		}
		foreach (string clips in new[] { "jump", "jumpOnTurtle", "frogQuack", "fallInWater", "springShoes", "coinPick", "dangerCroco" })
		{
			// Each of the seven clip lists gets a one-element array holding a blank clip.
			SceneTools.Set(player, clips, new AudioClip[] { SceneTools.Blank<AudioClip>() });
		}
		return prefab;
	}
}
