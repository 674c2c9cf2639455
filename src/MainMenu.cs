/*
 * Runs the main menu of the game scene. Awake sets up shared services (background audio player,
 * game center, ads) and fits the UI to the screen: it derives a pixel size, a UI height, page
 * widths and corner anchors. Start then loads saved statistics and preferences and enters the
 * startup mode stored on GameMenu. The click handlers move between the main menu and the
 * statistics, store, settings, credits and game center screens, and the jump handler hands control
 * over to gameplay. Most state lives on the shared GameMenu instance, and most screen changes end
 * with RefreshUIPanel once mode flags and active objects are set.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	///////////////////////////////////////////////////////////////////////////
	// CONSTANTS

	private const string RESOURCES_PATH_MENU_320 = "GUI/Atlases/320/Menu Atlas Prefab(320)";
	private const string RESOURCES_PATH_DROPS_320 = "GUI/Atlases/320/Drops Atlas Prefab(320)";

	private const string RESOURCES_PATH_MENU_640 = "GUI/Atlases/640/Menu Atlas Prefab(640)";
	private const string RESOURCES_PATH_DROPS_640 = "GUI/Atlases/640/Drops Atlas Prefab(640)";

	private const string RESOURCES_PATH_FONT_320_SansitaOne_18 = "GUI/Fonts/320/SansitaOne18(320)";
	private const string RESOURCES_PATH_FONT_320_SansitaOne_24 = "GUI/Fonts/320/SansitaOne24(320)";
	private const string RESOURCES_PATH_FONT_320_SansitaOne_32 = "GUI/Fonts/320/SansitaOne32(320)";
	private const string RESOURCES_PATH_FONT_320_SansitaOne_36 = "GUI/Fonts/320/SansitaOne36(320)";
	private const string RESOURCES_PATH_FONT_320_SansitaOne_56 = "GUI/Fonts/320/SansitaOne56(320)";

	private const string RESOURCES_PATH_FONT_640_SansiteOne_36 = "GUI/Fonts/640/SansitaOne36(640)";
	private const string RESOURCES_PATH_FONT_640_SansiteOne_48 = "GUI/Fonts/640/SansitaOne48(640)";
	private const string RESOURCES_PATH_FONT_640_SansiteOne_64 = "GUI/Fonts/640/SansitaOne64(640)";
	private const string RESOURCES_PATH_FONT_640_SansiteOne_72 = "GUI/Fonts/640/SansitaOne72(640)";
	private const string RESOURCES_PATH_FONT_640_SansiteOne_112 = "GUI/Fonts/640/SansitaOne112(640)";

	/// <summary>
	/// Read from gameMenu.gameStartupMode in PrepareBeforeStartup. Sitting plays the menu
	/// appearance. Jumping hides the menu and starts a run at once. Shopping plays the appearance
	/// and also opens the store.
	/// </summary>
	public enum EStartupMode
	{
		Sitting,
		Jumping,
		Shopping
	}
	
	///////////////////////////////////////////////////////////////////////////
	// VARIABLES

	[SerializeField]
	private SpringPosition	springPosition							= null;

	[SerializeField]
	private CameraFollow	cameraFollow							= null;
	
	[SerializeField]
	private CameraTransition cameraTransition						= null;

	[SerializeField]
	private GameObject		swipeRecognizer							= null;

	[SerializeField]
	private Rotator			rotator									= null;

	[SerializeField]
	private GameObject		frogInitialShadow						= null;

	[SerializeField]
	private StoreMirror		storeMirror								= null;

	[SerializeField]
	private StoreMenu		storeMenu								= null;

	[SerializeField]
	private Transform		clothingStore_bodySubsectionsTransform	= null;

	[SerializeField]
	private Transform		clothingStore_accessoriesSubsectionTransform = null;

	[SerializeField]
	private FrogSelector	frogSelector							= null;

	[SerializeField]
	private GameObject		gameCenterMenu							= null;

	[SerializeField]
	private UILabel			gameCenterMenuTitleLabel				= null;

	[SerializeField] 
	private UILabel			gameCenterMenuTitleLabel_shadow			= null;

	[SerializeField]
	private UIRoot			uiRoot									= null;

	/// <summary>
	/// GetPixelSize reads this atlas's replacement and pixelSize. It must have a replacement by
	/// Awake, or the UI height and page widths come out as zero.
	/// </summary>
	public  UIAtlas			referenceMenuAtlas						= null;

	public  UIAtlas			referenceDropsAtlas						= null;

	public  UIFont			referenceSansitaOne_18_36				= null;

	public  UIFont			referenceSansitaOne_24_48				= null;

	public  UIFont			referenceSansitaOne_32_64				= null;

	public  UIFont			referenceSansitaOne_36_72				= null;

	public  UIFont			referenceSansitaOne_56_112				= null;

	[SerializeField]
	private GameObject		jumpButton								= null;

	[SerializeField]
	private UILabel			jumpButtonLabel							= null;

	[SerializeField]
	private GameObject		storeButton								= null;

	[SerializeField]
	private GameObject		settingsButton							= null;

	[SerializeField]
	private GameObject		statisticButton							= null;

	[SerializeField]
	private GameObject		frogButton								= null;

	[SerializeField]
	private UILabel			sign_highScore							= null;

	[SerializeField]
	private UILabel			sign_highscoreDistance					= null;

	[SerializeField]
	private GameObject		gameCenterButton						= null;

	[SerializeField]
	private GameObject		gameCenterEnabledIcon					= null;

	[SerializeField]
	private GameObject		gameCenterDisabledIcon					= null;

	[SerializeField]
	private GameObject		resetStatisticsButton					= null;

	[SerializeField]
	private UILabel			resetStatisticButtonLabel				= null;

	/// <summary>
	/// Captured at the end of Awake and restored whenever the reset-statistics button is unblocked.
	/// </summary>
	private Color			resetStatisticButtonLabelInitialColor;

	/// <summary>
	/// Applied to the reset-statistics label while a run blocks the button. The default is black at
	/// 40% alpha.
	/// </summary>
	public  Color			disabledButtonLabelColor				= new Color(0, 0, 0, 0.4f);

	[SerializeField]
	private UIButtonMessage	settingsBackButtonMessageScript			= null;

	[SerializeField]
	private GameObject		creditsMenu								= null;

	[SerializeField]
	private GameObject		store_confirmationBoard					= null;

	[SerializeField]
	private Transform		store_topLeftTransform					= null;

	[SerializeField]
	private Transform		statistics_topLeftTransform				= null;

	[SerializeField]
	private Transform		store_bottomRightTransform				= null;

	[SerializeField]
	private Transform		statistics_bottomRightTransform			= null;

	[SerializeField]
	private Transform		swipeBunchTransform						= null;

	[SerializeField]
	private Transform		statistics_runsSectionTransform			= null;

	[SerializeField]
	private GameObject		landingSpotPrefab						= null;

	[SerializeField]
	private GameObject		backgroundPlayerPrefab					= null;

	private BackgroundPlayer backgroundPlayer						= null;

	[SerializeField]
	private StartMenu		startMenu								= null;

	[SerializeField]
	private GameMenu		gameMenu								= null;

	///////////////////////////////////////////////////////////////////////////

	private void Awake()
	{
		// Order matters here. The audio player must exist before TakeData sets volumes. The manual
		// height must be set before SetupAnchors reads it. Anchors must be applied before
		// SetupDraggableCamerasValues reads the shifted store and statistics positions. Page
		// values must exist before TakeData slides the store pages.
		gameMenu.UpdateHatsDialogLocalization();

		AddBackgroundPlayer();
		AddGameCenter();
		AddAdvertisement();
		Ads.Show(true);
		SetupManualHeight();
		SetupPagesValues();
		SetupAnchors();
		SetupDraggableCamerasValues();

		// Read last, after the labels exist, so that SetResetStatisticsDialogBlocked(false) can
		// restore this colour later.
		resetStatisticButtonLabelInitialColor = resetStatisticButtonLabel.color;
	}

	private void OnReset()
	{
		// Returns the menu to its resting state and then re-runs Start. Saved data is re-read and
		// the startup mode is applied again, but the screen layout from Awake is kept.
		SetResetStatisticsDialogBlocked(false);
		gameMenu.hatsBar.Show(false);
		gameMenu.coinsBar.Show(false);
		storeMenu.OnReset();

		ShowMainMenu(true, false);

		Start();
	}

	private void Start()
	{
		// Loads stored scores and preferences first, so the labels and sliders are filled before
		// the menu appears or a run starts.
		TakeData();

		PrepareBeforeStartup();
	}

	private void PrepareBeforeStartup()
	{
		// Points the shared settings back button at the menu handler again, undoing the
		// retargeting done when a run starts.
		settingsBackButtonMessageScript.target = gameObject;
		settingsBackButtonMessageScript.functionName = "OnCloseSettingsButtonClick";
		swipeRecognizer.active = false;

		MonoSingleton<WipeEffect>.Instance.OpenForMainScreen();
		switch (gameMenu.gameStartupMode)
		{
			case EStartupMode.Sitting:
				AppearAtStartup();
				break;
			case EStartupMode.Jumping:
				// HideMainMenu only deactivates this object's children, not the object itself, so
				// the guard at the top of OnJumpButtonClick still passes.
				HideMainMenu(true, false);
				OnJumpButtonClick();
				break;
			case EStartupMode.Shopping:
				AppearAtStartup();
				storeMenu.Open(() => { this.OpenStore(); }, true);
				break;
		}
	}

	private void Update()
	{
		// Keeps the jump button usable only while the applied frog is in place. It checks the
		// label state before toggling, so each change happens once and is not repeated every
		// frame.
		if (jumpButton.active)
		{
			if (jumpButtonLabel.enabled && !frogSelector.IsAppliedFrogOnPlace())
			{
				jumpButtonLabel.enabled = false;
				jumpButton.collider.enabled = false;
			}
			else if (!jumpButtonLabel.enabled && frogSelector.IsAppliedFrogOnPlace())
			{
				jumpButtonLabel.enabled = true;
				jumpButton.collider.enabled = true;
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////

	private void AppearAtStartup()
	{
		// Blocks clicks and press scaling on the menu buttons while the spring animation runs. The
		// frog button only has its message blocked. OnStartupAppearanceComplete turns the same
		// components back on.
		frogButton.GetComponent<UIButtonMessage>().enabled = false;
		jumpButton.GetComponent<UIButtonMessage>().enabled = false;
		jumpButton.GetComponent<UIButtonScale>().enabled = false;
		storeButton.GetComponent<UIButtonMessage>().enabled = false;
		storeButton.GetComponent<UIButtonScale>().enabled = false;
		settingsButton.GetComponent<UIButtonMessage>().enabled = false;
		settingsButton.GetComponent<UIButtonScale>().enabled = false;
		statisticButton.GetComponent<UIButtonMessage>().enabled = false;
		statisticButton.GetComponent<UIButtonScale>().enabled = false;
		gameCenterButton.GetComponent<UIButtonMessage>().enabled = false;
		gameCenterButton.GetComponent<UIButtonScale>().enabled = false;
		
		springPosition.enabled = true;
	}

	private void OnStartupAppearanceComplete()
	{
		frogButton.GetComponent<UIButtonMessage>().enabled = true;
		jumpButton.GetComponent<UIButtonMessage>().enabled = true;
		jumpButton.GetComponent<UIButtonScale>().enabled = true;
		storeButton.GetComponent<UIButtonMessage>().enabled = true;
		storeButton.GetComponent<UIButtonScale>().enabled = true;
		settingsButton.GetComponent<UIButtonMessage>().enabled = true;
		settingsButton.GetComponent<UIButtonScale>().enabled = true;
		statisticButton.GetComponent<UIButtonMessage>().enabled = true;
		statisticButton.GetComponent<UIButtonScale>().enabled = true;
		gameCenterButton.GetComponent<UIButtonMessage>().enabled = true;
		gameCenterButton.GetComponent<UIButtonScale>().enabled = true;
	}

	///////////////////////////////////////////////////////////////////////////
	// MENU SHOWING/HIDING

	private void ShowMainMenu(bool changeFrogButtonActivity, bool showAds)
	{
		// The mode flag is set before RefreshUIPanel so the refresh sees the menu as active.
		// changeFrogButtonActivity lets the game center screen leave the frog button's collider
		// untouched.
		gameMenu.mainMenuMode = true;
		NGUITools.SetActiveChildren(gameObject, true);
		if (changeFrogButtonActivity)
			frogButton.collider.enabled = true;

		RefreshGameCenterButton();
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
		if (showAds)
			Ads.Show(true);

	}

	private void RefreshGameCenterButton()
	{
		// Shows exactly one of the two icons, matching the current authentication state.
		if (GameCenter.Instance.isAuthenticated)
		{
			gameCenterEnabledIcon.active = true;
			gameCenterDisabledIcon.active = false;
		}
		else
		{
			gameCenterEnabledIcon.active = false;
			gameCenterDisabledIcon.active = true;
		}
	}

	private void HideMainMenu(bool changeFrogButtonActivity, bool hideAds)
	{
		// Mirrors ShowMainMenu. Children are turned off and the mode flag is cleared before the
		// panel refresh. Ads are hidden only when hideAds is set.
		NGUITools.SetActiveChildren(gameObject, false);
		if (changeFrogButtonActivity)
			frogButton.collider.enabled = false;
		gameMenu.mainMenuMode = false;
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
		if (hideAds)
			Ads.Hide();
	}

	private void OnJumpButtonClick()
	{
		// Jumping is allowed only from the main menu or the game center menu. When both are
		// inactive the click is ignored.
		if (!gameObject.active && !gameCenterMenu.active)
			return;
		
		Frog frog = MonoSingleton<Frog>.Instance;
		FrogInMenu frogInMenu = frog.GetComponent<FrogInMenu>();
		// When the frog object is inactive, the current store skin is applied and the frog is
		// placed at its menu finish position. The second frog's menu behaviour is stopped so it no
		// longer runs.
		if (!frog.gameObject.active)
		{
			frogInMenu.ChangeSkin((byte)StoreInterface.instance.GetCurrentSkin());
			frog.m_transform.position = frogInMenu.finishPos;

			FrogInMenu additionalFrogInMenu = frog.additionalFrog.GetComponent<FrogInMenu>();
			additionalFrogInMenu.CancelInvoke();
			additionalFrogInMenu.enabled = false;
		}
		// Stops the frog's pending invoked menu actions and the menu behaviour itself before the
		// camera transition takes over.
		if (frogInMenu.enabled)
		{
			frogInMenu.CancelInvoke();
			frogInMenu.enabled = false;
		}

		cameraTransition.Run();
		swipeRecognizer.active = true;

		// Fades the starting shadow to alpha 0 over 1.25 seconds.
		iTween.FadeTo(frogInitialShadow, 0.0f, 1.25f);

		settingsBackButtonMessageScript.target = gameMenu.gameObject;
		settingsBackButtonMessageScript.functionName = "HideSettingsMenu";

		gameMenu.hatsBar.Hide(true);
		// Coins are shown only when the run starts from the game center menu. From the main menu
		// the coins bar keeps whatever state it has.
		if (gameCenterMenu.active)
			gameMenu.coinsBar.Show(true);
		// Counts the run and stamps its start time with realtimeSinceStartup, then shows zero
		// coins for the new run.
		gameMenu.statistic.totalGamesPlayed++;
		gameMenu.statistic.jumpStartTime = Time.realtimeSinceStartup;
		gameMenu.coinsBar.coinsValueLabel.text = TextFormatting.FormatBigIntValueToText(0);
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.GameStart);
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.StartCrocodileSound);
		// The reset-statistics button is greyed out and made unclickable for the length of the
		// run.
		SetResetStatisticsDialogBlocked(true);

		MonoSingleton<GameOverEffect>.Instance.crocodile.ChaseFromShore();
		IngameAchievementState.Instance.OnLevelStart(frog.m_transform.position.z);

		// These objects go off through ResettableObject rather than directly.
		ResettableObject.DisableObject(frogButton);
		ResettableObject.DisableObject(gameCenterMenu);
		ResettableObject.DisableObject(storeMirror.gameObject);
		ResettableObject.DisableObject(gameObject);

		// The mode flags are switched and the bar colliders turned off before the refresh, so the
		// panel is rebuilt for gameplay.
		gameMenu.mainMenuMode = false;
		gameMenu.gameplayMode = true;
		gameMenu.hatsBar.collider.enabled = false;
		gameMenu.coinsBar.collider.enabled = false;
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();

		MonoSingleton<ShaderTinter>.Instance.OnLevelStart();

		Ads.Hide();
	}

	private void OnStatisticButtonClick()
	{
		gameMenu.hatsBar.Hide(true);
		gameMenu.coinsBar.Hide(true);
		// Two-step transition: StartMenu closes, then its completion callback opens the statistics
		// menu, whose own callback switches the objects over in OpenStatistic.
		startMenu.Close(() =>
		{
			gameMenu.statisticMenu.Open(() =>
			{
				OpenStatistic();
			}, true);
		}, true);
	}

	private void OnCloseStatisticButtonClick()
	{
		gameMenu.hatsBar.Show(true);
		gameMenu.coinsBar.Show(true);
		// Bars come back right away, and the main menu returns only after the statistics menu
		// finishes closing.
		gameMenu.statisticMenu.Close(() => { BackFromStatistic(); }, true);
	}

	private void OpenStatistic()
	{
		HideMainMenu(true, true);
		// The statistics camera is reset each time the screen opens, so it always starts at its
		// initial position.
		gameMenu.ResetDraggableCameraValues(gameMenu.statistic_draggableCamera);
		gameMenu.statisticMenu.gameObject.SetActiveRecursively(true);
		gameMenu.statistics_interactionObject.SetActiveRecursively(false);
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void OnStoreButtonClick()
	{
		startMenu.Close(() =>
		{
			storeMenu.Open(() =>
			{
				OpenStore();
			}, true);
		}, true);
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
	}

	private void OnCloseStoreButtonClick()
	{
		// Shows the main menu again only after the store finishes its closing animation.
		storeMenu.Close(() => { BackFromStore(); }, true);
	}

	/// <summary>
	/// Also called on startup in Shopping mode.
	/// </summary>
	public void OpenStore()
	{
		HideMainMenu(true, true);
		gameMenu.ResetDraggableCameraValues(gameMenu.store_draggableCamera);
		gameMenu.storeMenu.SetActiveRecursively(true);
		store_confirmationBoard.SetActiveRecursively(false);

		// The last store section comes from PlayerPrefs and defaults to 1. TakeData maps 0 to
		// clothing, 1 to items, 2 to coins and 3 to skins.
		int sectionMode = PlayerPrefs.GetInt(PlayerPrefKeys.STORE_SECTION_MODE, 1);
		gameMenu.HideClosedSections(sectionMode);
		// For the clothing (0) and skins (3) sections, the clothing store opens on its accessories
		// or body section and the item and coin tables are switched off.
		if (sectionMode == 0)
		{
			gameMenu.clothingStore.IsOpen = true;
			gameMenu.clothingStore.OpenAccessoriesSection(false, false);
			gameMenu.SetItemsTableActive(false);
			gameMenu.SetCoinsTableActive(false);
		}
		else if (sectionMode == 3)
		{
			gameMenu.clothingStore.IsOpen = true;
			gameMenu.clothingStore.OpenBodySection(false, false);
			gameMenu.SetItemsTableActive(false);
			gameMenu.SetCoinsTableActive(false);
		}

		gameMenu.OnStoreOpen();
		cameraFollow.OnStoreOpenInMainMenu();
		// The rotator is told about the store only for sections 1 and 2. Clothing and skins skip
		// it.
		if (sectionMode != 0 && sectionMode != 3)
			rotator.OnStoreOpenInMainMenu();
		storeMirror.Show();
		MonoSingleton<StoreInfoSign>.Instance.Show();
		MonoSingleton<DistanceSignesController>.Instance.Hide();
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void OnSettingsButtonClick()
	{
		gameMenu.hatsBar.Hide(true);
		gameMenu.coinsBar.Hide(true);
		// Same two-step pattern as statistics: StartMenu closes, then the settings menu opens,
		// then OpenSettings switches the objects over.
		startMenu.Close(() =>
		{
			gameMenu.settingsMenu.Open(() =>
			{
				OpenSettings();
			}, true);
		}, true);
	}

	private void OnCloseSettingsButtonClick()
	{
		gameMenu.hatsBar.Show(true);
		gameMenu.coinsBar.Show(true);
		gameMenu.settingsMenu.Close(() => { BackFromSettings(); }, true);
	}

	private void OpenSettings()
	{
		HideMainMenu(true, true);
		gameMenu.settingsMenu.gameObject.SetActiveRecursively(true);
		// Closes the reset board silently every time settings open, so it never stays visible from
		// an earlier visit.
		HideResetDialog(false);
		gameMenu.settingsMenu.OnOpened();
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void BackFromStatistic()
	{
		gameMenu.statisticMenu.gameObject.SetActiveRecursively(false);
		// ShowMainMenu runs in StartMenu's completion callback, after the menu has finished
		// opening.
		startMenu.Open(() => { ShowMainMenu(true, true); }, true);
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void BackFromStore()
	{
		// Closes an open clothing section before the store objects are turned off.
		if (gameMenu.clothingStore.IsOpen)
			gameMenu.clothingStore.CloseActiveSection(-1, false);
		gameMenu.storeMenu.SetActiveRecursively(false);
		startMenu.Open(() => { ShowMainMenu(true, true); }, true);
		gameMenu.OnStoreClosed();
		cameraFollow.OnStoreClosedInMainMenu();
		rotator.OnStoreClosedInMainMenu();
		storeMirror.Hide();
		MonoSingleton<StoreInfoSign>.Instance.Hide();
		MonoSingleton<DistanceSignesController>.Instance.Show();
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void BackFromSettings()
	{
		// Settings are saved before the settings objects are turned off.
		gameMenu.SaveCommonSettings();
		gameMenu.settingsMenu.gameObject.SetActiveRecursively(false);
		gameMenu.settingsMenu.OnClosed();
		startMenu.Open(() => { ShowMainMenu(true, true); }, true);
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void OnGamecenterButton()
	{
		// An unauthenticated press only requests sign-in. A successful sign-in later updates the
		// button icons through OnGameCenterAuthentication, but does not open this menu.
		if (GameCenter.Instance.isAuthenticated)
			ShowGameCenterMenu();
		else
			GameCenter.Instance.RequestAuthentication();
	}

	private void ShowGameCenterMenu()
	{
		// Passes false so the frog button keeps its collider while the game center menu is up.
		HideMainMenu(false, true);
		gameCenterMenu.SetActiveRecursively(true);
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void HideGameCenterMenu()
	{
		gameCenterMenu.SetActiveRecursively(false);
		ShowMainMenu(false, true);
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void ShowLeaderboardsMenu()
	{
		GameCenter.Instance.ShowLeaderboardsUI();
	}

	private void ShowAchievmentsMenu()
	{
		GameCenter.Instance.ShowAchievementsUI();
	}

	private void SetResetStatisticsDialogBlocked(bool blocked)
	{
		// Label look and button collider change together. Unblocking restores the colour captured
		// in Awake and the shadow effect.
		if (!blocked)
		{
			resetStatisticButtonLabel.color = resetStatisticButtonLabelInitialColor;
			resetStatisticButtonLabel.effectStyle = UILabel.Effect.Shadow;
		}
		else
		{
			resetStatisticButtonLabel.color = disabledButtonLabelColor;
			resetStatisticButtonLabel.effectStyle = UILabel.Effect.None;
		}

		resetStatisticsButton.collider.enabled = !blocked;
	}

	private void ResetInSettings()
	{
		ShowResetDialog();
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
	}

	private void CreditsInSettings()
	{
		gameMenu.settingsMenu.gameObject.SetActiveRecursively(false);
		creditsMenu.SetActiveRecursively(true);
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void CloseCreditsInSettings()
	{
		// OpenSettings re-activates the settings objects and silently closes the reset board
		// before the credits are hidden.
		OpenSettings();
		creditsMenu.SetActiveRecursively(false);
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void ShowTutorialInSettings()
	{
		// Restores the bars and closes settings at once, without the animated close. The tutorial
		// flag is cleared, then the level restarts in Jumping mode so a run begins straight away.
		gameMenu.hatsBar.Show(true);
		gameMenu.coinsBar.Show(true);
		BackFromSettings();
		TutorialState.TutorialSeen = false;
		MonoSingleton<GameMenu>.Instance.RestartLevel(EStartupMode.Jumping);
	}

	private void ResetStats()
	{
		// Clears the run history and statistics, then the high-score fields GameMenu keeps apart
		// from them.
		MonoSingleton<LocalRunsHistoryScript>.Instance.Reset();
		gameMenu.statistic.Reset();

		gameMenu.highScore = 0;
		gameMenu.highscoreDistance = 0;
		gameMenu.highscoreCoinsInGame = 0;

		// Label indexes 4–6 show distances and 7–9 show times, so they get zero in those formats;
		// every other label shows "0". For example, index 5 gets FormatDistanceValueToText(0). The
		// array must hold at least five labels because index 4 is read below.
		for (int i = 0; i < gameMenu.statisticLabels.Length; i++)
		{
			string txt = "0";
			if (i == 4 || i == 5 || i == 6)
				txt = TextFormatting.FormatDistanceValueToText(0);
			else if (i == 7 || i == 8 || i == 9)
				txt = TextFormatting.FormatTimeValueToText(0);
			gameMenu.statisticLabels[i].text = txt;
		}
		// The two signs copy labels 1 and 4, the same pairing TakeData uses.
		sign_highScore.text = gameMenu.statisticLabels[1].text;
		sign_highscoreDistance.text = gameMenu.statisticLabels[4].text;

		HideResetDialog(true);
	}

	private void ShowResetDialog()
	{
		// The overlay is shown over the reset board's transform before the board itself is
		// activated.
		gameMenu.overlay.Show(gameMenu.settings_resetBoard.transform, true);
		gameMenu.settings_resetBoard.SetActiveRecursively(true);
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void HideResetDialog(bool withSFX)
	{
		gameMenu.overlay.Hide();
		gameMenu.settings_resetBoard.SetActiveRecursively(false);
		// The sound is skipped on the silent close done when settings open.
		if (withSFX)
			backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}

	private void OnNoButtonClickInResetDialog()
	{
		HideResetDialog(true);
	}

	///////////////////////////////////////////////////////////////////////////

	private void AddGameCenter()
	{
		gameCenterMenuTitleLabel.text = Language.Get("PLAY_SERVICES");
		// The shadow label copies the localized title so both show the same text.
		gameCenterMenuTitleLabel_shadow.text = gameCenterMenuTitleLabel.text;
		
		// Authentication results come back through OnGameCenterAuthentication.
		GameCenter.Initialize(OnGameCenterAuthentication);
	}

	private void AddAdvertisement()
	{
		Ads.Init();
	}
	
	private void OnGameCenterAuthentication(bool authenticated)
	{
		// Results are ignored while camera follow is enabled. Only successful sign-ins refresh the
		// icons, and only while the main menu is showing; a failure leaves the icons as they are.
		if (cameraFollow.isEnabled)
			return;

		if (authenticated && gameCenterButton != null && gameMenu.mainMenuMode)
			RefreshGameCenterButton();
	}

	private void AddBackgroundPlayer()
	{
		// Unity names an instantiated copy after its prefab plus "(Clone)". Finding that name lets
		// one audio player, kept with DontDestroyOnLoad, be reused across scene loads instead of
		// being created again. This works only while the prefab keeps that name.
		GameObject backgroundPlayerObject = GameObject.Find("Background Player Prefab(Clone)");
		if (!backgroundPlayerObject)
		{
			backgroundPlayerObject = (GameObject)GameObject.Instantiate(backgroundPlayerPrefab);
			DontDestroyOnLoad(backgroundPlayerObject);
		}
		backgroundPlayer = backgroundPlayerObject.GetComponent<BackgroundPlayer>();
		gameMenu.backgroundPlayer = backgroundPlayer;
	}

	private void SetupManualHeight()
	{
		// The UI height is the screen height in pixel-size units. For example, a 2048-pixel screen
		// gets a pixel size of 0.5 and a manual height of 1024.
		uiRoot.manualHeight = Mathf.RoundToInt(Screen.height * GetPixelSize());
	}

	private void SetupDraggableCamerasValues()
	{
		// Only the settings camera positions depend on the exact screen height. Any height not
		// listed uses the default values.
		switch (Screen.height)
		{
		case 1024: // iPad
		case 2048: // iPad Retina
			gameMenu.settingsMenu.draggableCameraPosYInMenu = -22.56f;
			gameMenu.settingsMenu.draggableCameraPosYInGameplay = 58.94f;
			break;
		case 1136: // iPhone 5
			gameMenu.settingsMenu.draggableCameraPosYInMenu = -67.24f;
			gameMenu.settingsMenu.draggableCameraPosYInGameplay = 58.94f;
			break;
		default: // iPhone 4 and not defined
			gameMenu.settingsMenu.draggableCameraPosYInMenu = 41.44f;
			gameMenu.settingsMenu.draggableCameraPosYInGameplay = 59.44f;
			break;
		}

		// The store and statistics menus were already moved by SetupAnchors. Subtracting their
		// current local y makes each camera's initial position offset that shift.
		gameMenu.store_draggableCameraInitialPos_y		= -2.5f - gameMenu.storeMenu.transform.localPosition.y;
		gameMenu.statistics_draggableCameraInitialPos_y	= 15.11f - gameMenu.statisticMenu.m_transform.localPosition.y;
	}

	private void SetupPagesValues()
	{
		// One page step is the screen width in UI units. Items and coins pages sit one and two
		// steps to the right, and the clothing subsections one and two steps to the left. For
		// example, a width of 640 with pixel size 1 puts coins at x 1280 and the body subsection
		// at x -1280.
		gameMenu.pageStep_x = Screen.width * GetPixelSize();
		gameMenu.itemsTable.transform.localPosition = new Vector3(gameMenu.pageStep_x,gameMenu.itemsTable.transform.localPosition.y,
		                                                          gameMenu.itemsTable.transform.localPosition.z);
		gameMenu.coinsTable.transform.localPosition = new Vector3(gameMenu.pageStep_x * 2,gameMenu.coinsTable.transform.localPosition.y,
		                                                          gameMenu.coinsTable.transform.localPosition.z);
		gameMenu.store_itemsBeams.transform.localPosition = new Vector3(gameMenu.pageStep_x,gameMenu.store_itemsBeams.transform.localPosition.y,
		                                                                gameMenu.store_itemsBeams.transform.localPosition.z);
		gameMenu.store_coinsBeams.transform.localPosition = new Vector3(gameMenu.pageStep_x * 2,gameMenu.store_coinsBeams.transform.localPosition.y,
		                                                                gameMenu.store_coinsBeams.transform.localPosition.z);
		statistics_runsSectionTransform.localPosition = new Vector3(gameMenu.pageStep_x, statistics_runsSectionTransform.localPosition.y,
		                                                            statistics_runsSectionTransform.localPosition.z);
		clothingStore_accessoriesSubsectionTransform.localPosition = new Vector3(-gameMenu.pageStep_x, clothingStore_accessoriesSubsectionTransform.localPosition.y,
		                                                                    clothingStore_accessoriesSubsectionTransform.localPosition.z);
		clothingStore_bodySubsectionsTransform.localPosition = new Vector3(-gameMenu.pageStep_x * 2, clothingStore_bodySubsectionsTransform.localPosition.y,
		                                                                   clothingStore_bodySubsectionsTransform.localPosition.z);
	}

	private void SetupAnchors()
	{
		// Screen edges are in UI units centred on the origin. For example, a width of 640 at pixel
		// size 1 gives left -320 and right 320.
		float left				= -(Screen.width * GetPixelSize()) / 2;
		float right				= +(Screen.width * GetPixelSize()) / 2;
		float top				= uiRoot.manualHeight / 2;
		float bottom			= -uiRoot.manualHeight / 2;
		// Half of the amount by which the UI height exceeds 960. For example, a height of 1136
		// gives 88, and a height of 960 gives 0, leaving the shifted elements where they are.
		float ascendingOffset	= (uiRoot.manualHeight - 960f) / 2f;

		// HUD elements on the left are pinned to the top-left corner by fixed offsets, so they
		// keep their distance from the edges on any screen size.
		gameMenu.hatsBar.m_transform.localPosition = new Vector3(left + 42, top - 40, gameMenu.hatsBar.m_transform.localPosition.z);
		gameMenu.scoreIcon.transform.localPosition = new Vector3(left + 41, top - 41, gameMenu.scoreIcon.transform.localPosition.z);
		gameMenu.scoreIconBackground.transform.localPosition	= new Vector3(left + 28, top - 43, gameMenu.scoreIconBackground.transform.localPosition.z);
		gameMenu.scoreValueLabel.cachedTransform.localPosition	= new Vector3(left + 137, top - 40, gameMenu.scoreValueLabel.cachedTransform.localPosition.z);
		gameMenu.multiplierIcon.transform.localPosition			= new Vector3(left + 41, top - 121, gameMenu.multiplierIcon.transform.localPosition.z);
		gameMenu.scoreMultiplierLabel.cachedTransform.localPosition = new Vector3(left + 61, top - 17, gameMenu.scoreMultiplierLabel.cachedTransform.localPosition.z);
		gameMenu.boostEffect.cachedTransform.localPosition		= new Vector3(left + 38, top - 222, gameMenu.boostEffect.cachedTransform.localPosition.z);

		gameMenu.coinsBar.m_transform.localPosition = new Vector3(gameMenu.coinsBar.m_transform.localPosition.x, top - 40, gameMenu.coinsBar.m_transform.localPosition.z);
		// These menus, the store beams and the tutorial labels are moved up by the offset from
		// wherever they currently sit. Applying this twice would move them twice.
		gameMenu.settingsMenu.topLeftTransform.localPosition = new Vector3(gameMenu.settingsMenu.topLeftTransform.localPosition.x, gameMenu.settingsMenu.topLeftTransform.localPosition.y + ascendingOffset, gameMenu.settingsMenu.topLeftTransform.localPosition.z);
		gameMenu.statisticMenu.m_transform.localPosition = new Vector3(gameMenu.statisticMenu.m_transform.localPosition.x, gameMenu.statisticMenu.m_transform.localPosition.y + ascendingOffset, gameMenu.statisticMenu.m_transform.localPosition.z);
		gameMenu.storeMenu.transform.localPosition = new Vector3(gameMenu.storeMenu.transform.localPosition.x, gameMenu.storeMenu.transform.localPosition.y + ascendingOffset, gameMenu.storeMenu.transform.localPosition.z);
		// The clothing store copies the already-shifted store position so the two stay aligned.
		gameMenu.clothingStore.transform.localPosition = gameMenu.storeMenu.transform.localPosition;
		gameMenu.store_beamsRoot.transform.localPosition = new Vector3(gameMenu.store_beamsRoot.transform.localPosition.x, gameMenu.store_beamsRoot.transform.localPosition.y + ascendingOffset, gameMenu.store_beamsRoot.transform.localPosition.z);
		Transform tutorialLabelRootTransform = MonoSingleton<TutorialController>.Instance.tutorialsLabelsRootTransform;
		tutorialLabelRootTransform.localPosition = new Vector3(tutorialLabelRootTransform.localPosition.x, tutorialLabelRootTransform.localPosition.y + ascendingOffset, tutorialLabelRootTransform.localPosition.z);

		// The distance readout and magnet icons are pinned to the top-right corner. The dark
		// magnet icon copies the lit icon's position so they overlap.
		gameMenu.distIcon.transform.localPosition = new Vector3(right - 41, top - 40, gameMenu.distIcon.transform.localPosition.z);
		gameMenu.distIconBackground.transform.localPosition		= new Vector3(right - 28, top - 43, gameMenu.distIconBackground.transform.localPosition.z);
		gameMenu.distValueLabel.cachedTransform.localPosition	= new Vector3(right - 119, top - 40, gameMenu.distValueLabel.cachedTransform.localPosition.z);
		gameMenu.magnetCountdown.magnetIcon.transform.localPosition = new Vector3(right - 41, top - 105, gameMenu.magnetCountdown.magnetIcon.transform.localPosition.z);
		gameMenu.magnetCountdown.magnetDarkIcon.cachedTransform.localPosition = gameMenu.magnetCountdown.magnetIcon.transform.localPosition;

		gameMenu.pauseIcon.transform.localPosition = new Vector3(left + 50, bottom + 51, gameMenu.pauseIcon.transform.localPosition.z);

		// Moves the menu's resting target down to match the taller screen.
		springPosition.target = new Vector3(springPosition.target.x, springPosition.target.y - ascendingOffset, springPosition.target.z);

		store_topLeftTransform.localPosition = new Vector3(left - 10, store_topLeftTransform.localPosition.y, store_topLeftTransform.localPosition.z);
		// Bottom-right bounds and the clothing scroll area move down by twice the offset, because
		// the top edge rose by the offset and the bottom fell by the same amount.
		store_bottomRightTransform.localPosition = new Vector3(right + 10, store_bottomRightTransform.localPosition.y - ascendingOffset * 2, store_bottomRightTransform.localPosition.z);

		gameMenu.settingsMenu.bottomRightTransform.localPosition = new Vector3(gameMenu.settingsMenu.bottomRightTransform.localPosition.x, gameMenu.settingsMenu.bottomRightTransform.localPosition.y - ascendingOffset, gameMenu.settingsMenu.bottomRightTransform.localPosition.z);

		gameMenu.clothingStore.srollableBunchTransform.localPosition = new Vector3(gameMenu.clothingStore.srollableBunchTransform.localPosition.x, gameMenu.clothingStore.srollableBunchTransform.localPosition.y - ascendingOffset * 2, gameMenu.clothingStore.srollableBunchTransform.localPosition.z);

		statistics_topLeftTransform.localPosition = new Vector3(left - 10, statistics_topLeftTransform.localPosition.y, statistics_topLeftTransform.localPosition.z);
		statistics_bottomRightTransform.localPosition = new Vector3(right + 10, statistics_bottomRightTransform.localPosition.y - ascendingOffset * 2, statistics_bottomRightTransform.localPosition.z);

		// The game center menu, pause object, overlay message and settings camera move down by the
		// offset.
		gameCenterMenu.transform.localPosition = new Vector3(gameCenterMenu.transform.localPosition.x, gameCenterMenu.transform.localPosition.y - ascendingOffset, gameCenterMenu.transform.localPosition.z);
		gameMenu.pauseObject.transform.localPosition = new Vector3(gameMenu.pauseObject.transform.localPosition.x, gameMenu.pauseObject.transform.localPosition.y - ascendingOffset, gameMenu.pauseObject.transform.localPosition.z);
		gameMenu.overlay.messageLabel.cachedTransform.localPosition = new Vector3(gameMenu.overlay.messageLabel.cachedTransform.localPosition.x, gameMenu.overlay.messageLabel.cachedTransform.localPosition.y - ascendingOffset, gameMenu.overlay.messageLabel.cachedTransform.localPosition.z);
		gameMenu.settingsMenu.stationaryCameraTransform.localPosition = new Vector3(gameMenu.settingsMenu.stationaryCameraTransform.localPosition.x, gameMenu.settingsMenu.stationaryCameraTransform.localPosition.y - ascendingOffset, gameMenu.settingsMenu.stationaryCameraTransform.localPosition.z);
	}

	public float GetPixelSize()
	{
		// Returns 0 and logs an error when the atlas has no replacement. That 0 would give a zero
		// UI height and zero page steps.
		if (referenceMenuAtlas.replacement == null)
		{
			Debug.LogError("referenceMenuAtlas.replacement is not initialized yet!");
			return 0.0f;
		}
		// iPad check
		if (Screen.height >= 2048) // iPad Retina
			return 0.5f;
		return referenceMenuAtlas.pixelSize;
	}

	private void TakeData()
	{
		// High scores are copied from the saved statistics into GameMenu before the labels are
		// refreshed, so the labels and signs show saved values.
		gameMenu.highScore = gameMenu.statistic.highScore;
		gameMenu.highscoreDistance = gameMenu.statistic.highscoreDistance;
		gameMenu.highscoreCoinsInGame = gameMenu.statistic.highscoreCoinsInGame;
		gameMenu.RefreshStatisticsLabels();
		sign_highScore.text = gameMenu.statisticLabels[1].text;
		sign_highscoreDistance.text = gameMenu.statisticLabels[4].text;

		// Highlights the saved store section. For items (1) and coins (2) the swipe bunch is also
		// slid one or two page steps left, so that page lands on screen. The tween target and
		// scroller are synced to the new x so neither snaps it back.
		switch (PlayerPrefs.GetInt(PlayerPrefKeys.STORE_SECTION_MODE, 1))
		{
			case 0:
				gameMenu.ToggleSectionButtonSprite(gameMenu.store_clothingButtonSprite, true);
				break;
			case 1:
				gameMenu.ToggleSectionButtonSprite(gameMenu.store_itemsButtonSprite, true);
				swipeBunchTransform.localPosition = new Vector3(-gameMenu.pageStep_x, swipeBunchTransform.localPosition.y, swipeBunchTransform.localPosition.z);
				gameMenu.sectionsChanging_tweenPosition.to.x = swipeBunchTransform.localPosition.x;
				gameMenu.storeHorizontalScroller.lastSettedPos_x = swipeBunchTransform.localPosition.x;
				break;
			case 2:
				gameMenu.ToggleSectionButtonSprite(gameMenu.store_coinsButtonSprite, true);
				swipeBunchTransform.localPosition = new Vector3(-gameMenu.pageStep_x * 2, swipeBunchTransform.localPosition.y, swipeBunchTransform.localPosition.z);
				gameMenu.sectionsChanging_tweenPosition.to.x = swipeBunchTransform.localPosition.x;
				gameMenu.storeHorizontalScroller.lastSettedPos_x = swipeBunchTransform.localPosition.x;
				break;
			case 3:
				gameMenu.ToggleSectionButtonSprite(gameMenu.store_skinsButtonSprite, true);
				break;
		}

		// Sliders keep their saved volume even while muted. A mute flag only forces the mute and a
		// volume of 0, leaving the slider value for when it is unmuted.
		gameMenu.soundSlider.sliderValue = PlayerPrefs.GetFloat(PlayerPrefKeys.SOUND_VOLUME, 1.0f);
		gameMenu.musicSlider.sliderValue = PlayerPrefs.GetFloat(PlayerPrefKeys.MUSIC_VOLUME, 1.0f);
		if (PlayerPrefs.GetInt(PlayerPrefKeys.SOUND_MUTED, 0) == 1)
		{
			gameMenu.MuteSoundForceSet(true);
			backgroundPlayer.SetupSoundsVolume(0.0f);
		}
		else
		{
			backgroundPlayer.SetupSoundsVolume(gameMenu.soundSlider.sliderValue);
		}
		if (PlayerPrefs.GetInt(PlayerPrefKeys.MUSIC_MUTED, 0) == 1)
		{
			gameMenu.MuteMusicForceSet(true);
			backgroundPlayer.SetMusicVolume(0.0f);
		}
		else
			backgroundPlayer.SetMusicVolume(gameMenu.musicSlider.sliderValue);

		// Control mode defaults to 1. The toggle is called only when the saved mode is 0.
		if (PlayerPrefs.GetInt(PlayerPrefKeys.CONTROL_MODE, 1) == 0)
			gameMenu.ToggleControlMode(false);

		gameMenu.controlCoefVelX = PlayerPrefs.GetFloat(PlayerPrefKeys.CONTROL_COEF_VEL_X, 14.0f);
		// The slider shows the saved coefficient as a fraction of the maximum. The default of 14
		// gives 14 / CONTROL_COEF_MAX_VEL_X.
		gameMenu.controlSlider.sliderValue = gameMenu.controlCoefVelX / GameMenu.CONTROL_COEF_MAX_VEL_X;
		gameMenu.playSFXTestOnMouseUp = false;

		MonoSingleton<Frog>.Instance.landingSpotMode = false;
	}
}
