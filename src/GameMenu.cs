/*
 * Runs the in-game HUD, the pause, continue, settings, statistics and store menus, and the score
 * and distance counting for one run, as a single scene singleton. Each LateUpdate turns the frog's
 * forward z progress into score and distance and marks new records on the labels. When a run ends,
 * the continue countdown offers a resume that costs a growing number of hats, or a video ad. If
 * the countdown runs out or the player declines, ShowGameOverMenu records statistics and analytics
 * and banks the run's coins. Animated menus do their activation in completion callbacks, and
 * Time.timeScale is 0 while paused or buying hats. Init subscribes to store events,
 * OnReleaseInstance removes them, and OnReset restores defaults and reruns Start.
 */
using System;
using UnityEngine;

public class GameMenu : MonoSingleton<GameMenu>
{
	/// <summary>
	/// Score gained per unit of forward z, before the platform multiplier and the time-scale factor
	/// are applied. For example, 2 units at multiplier 1 and time scale 1 add 6 points.
	/// </summary>
	private const float SCORE_PER_METER = 3;
	
	//sprite names
	private const string SPRITE_NAME_SLIDER_SOUND_ENABLED = "slider_sound";
	private const string SPRITE_NAME_SLIDER_MUSIC_ENABLED = "slider_music";
	/// <summary>
	/// Shared by the sound, music and control sliders: it is shown when sound or music is muted, or
	/// when finger control disables the sensitivity slider.
	/// </summary>
	private const string SPRITE_NAME_SLIDER_DISABLED = "background_for_slider_01";
	/// <summary>
	/// Update swaps the score icon background between this sprite and the yellow one below,
	/// depending on whether GameSpeedController reports a speedup.
	/// </summary>
	private const string SPRITE_NAME_SCORE_BG_USUAL = "icon_counters_bg";
	private const string SPRITE_NAME_SCORE_BG_ACTIVE = "icon_counters_bg_yellow";

	//first menu
	public MainMenu mainMenu;
	/// <summary>
	/// OnReset sets this back to true and gameplayMode back to false.
	/// </summary>
	[HideInInspector]
	public bool mainMenuMode = true;
	[HideInInspector] public bool gameplayMode;
	/// <summary>
	/// Stored by RestartLevel before the reload or wipe, so the next startup can tell whether the
	/// player chose restart, store or neither.
	/// </summary>
	[HideInInspector] public MainMenu.EStartupMode gameStartupMode;
	
	/// <summary>
	/// Set by PauseGame and cleared by ResumeGame and OnReset. RestartLevel reads it to decide
	/// whether it must finish the run's bookkeeping itself.
	/// </summary>
	public bool GameIsPaused { get; private set; }

	public PotentialPurchasesCounter potentialPurchasesCounter;
		
	//always on ingame-panel
	[SerializeField]
	private SDAnimatedMenu scoreBar, distBar;
	public GameObject scoreIcon;
	public UISprite scoreIconBackground;
	public CoinsBar coinsBar;
	public GameObject pauseIcon;
	public GameObject distIcon;
	public UISprite distIconBackground;
	public GameObject multiplierIcon;
	public HatsBar hatsBar;
	
	[SerializeField]
	private HatsValueCounter hatsValueCounter;
	
	public UILabel scoreValueLabel;
	public UILabel distValueLabel;
	public UILabel scoreMultiplierLabel;
	
	public BoostEffect boostEffect;
	public MagnetCountdown magnetCountdown;
		
	//for main menu
	[HideInInspector]
	public float pageStep_x;
	
	//overlays
	public Overlay overlay;
	
	//ingame pause-panel
	public GameObject pauseObject;
	[SerializeField]
	private SDAnimatedMenu pauseMenu;
	/// <summary>
	/// Taken when the pause menu opens and passed to the run history when a paused run is abandoned
	/// through RestartLevel.
	/// </summary>
	private DateTime pauseShowingTimestamp;
	
	//in-game countdowns and continue menu
	[SerializeField]
	private GameObject continueObject;

	//purchase hat dialog
	[SerializeField]
	private SDAnimatedMenu purchaseHatsDialog;
	[SerializeField]
	private GameObject purchaseHatObject;
	/// <summary>
	/// Localized format strings loaded by UpdateHatsDialogLocalization. Each is used as the format
	/// for string.Format, with the hat count text as its only argument.
	/// </summary>
	private string currentHatsTextFormatInPurchaseDialog;
	private string requiredHatsTextFormatInPurchaseDialog;
	
	public UILabel purchaseHats_currentHatsValue;
	public UILabel purchaseHats_currentHatsValue_shadow;
	public UILabel purchaseHats_requiredHatsValue;
	public UILabel purchaseHats_requiredHatsValue_shadow;
	public TweenScale purchaseHats_currentHatsValueTweenScale;

	/// <summary>
	/// NGUI colour markup. Only the main label wraps the value in this tag and the closing "[-]";
	/// the shadow label gets the plain value.
	/// </summary>
	const string CURRENT_HATS_VALUE_COLOR_IN_PURCHASE_DIALOG = "[00FF00]";
	const string REQUIRED_HATS_VALUE_COLOR_IN_PURCHASE_DIALOG = "[FF7F00]";
	
	//game over dialog
	private int gameOverCountdownCounter;
	/// <summary>
	/// Time.time when the continue menu opened. LateUpdate measures the draining slider from it.
	/// </summary>
	private float continueMenuStartTime;
	
	/// <summary>
	/// Countdown length in seconds: 3 below 500 distance, 3 + 1 = 4 from 500, and 3 + 2 = 5 from
	/// 1000.
	/// </summary>
	const int GAMEOVER_COUNTDOWN_INITIAL_DURATION = 3;
	const int GAMEOVER_COUNTDOWN_THRESHOLD_DURATION = 1;
	
	const float GAMEOVER_COUNTDOWN_FIRST_THRESHOLD_DISTANCE = 500;
	const float GAMEOVER_COUNTDOWN_SECOND_THRESHOLD_DISTANCE = 1000;
	
	[SerializeField]
	private SaveMeVideoButton saveMeVideoButton;
	
	[SerializeField]
	private HatsValueCounter continue_hatsCount;	
	
	[SerializeField]
	private UIMultiLabel continueLabel_requiredHatsValue;
	
	[SerializeField]
	private UISlider continueSpriteSlider;
	
	/// <summary>
	/// True from RunContinueCountdown until StopContinueCountdown. While it is set, PauseGame does
	/// nothing and LateUpdate drains the continue slider.
	/// </summary>
	private bool continueMenuMode;

	/// <summary>
	/// The required hat count starts at 1 each run and grows by one after each paid continue. The
	/// paid use count goes to analytics when the level finishes.
	/// </summary>
	private int m_requiredHatsCount, m_paidSombreroUsesCount;
	
	[SerializeField]
	private GameOverDialog gameOverDialog;
	
	//store panel
	[SerializeField]
	private UIPanel uiPanel;
	public GameObject storeMenu;
	[SerializeField]
	private GameObject store_scrollingMechanism;
	public GameObject itemsTable, coinsTable;
	public GameObject store_beamsRoot, store_itemsBeams, store_coinsBeams;
	[SerializeField]
	private Collider store_costumeRotatorCollider;
	[SerializeField]
	private GameObject store_stationaryCameraObject;
	[HideInInspector]
	public float store_draggableCameraInitialPos_y;
    /// <summary>
    /// While the store is open, LateUpdate pins this camera's local x to 0, so dragging can only
    /// move it vertically.
    /// </summary>
    [SerializeField]
    private Transform store_draggableCameraTransform;
	public UIDraggableCamera store_draggableCamera;
	
	public GameObject store_skinsButton;
	[SerializeField]
	private GameObject store_clothingButton;
	public GameObject store_itemsButton, store_coinsButton;
	public UISprite store_skinsButtonSprite, store_clothingButtonSprite, store_itemsButtonSprite, store_coinsButtonSprite;
	public StoreHorizontalScroller storeHorizontalScroller;
	
	//sections changing in animation mode
	[HideInInspector]
	public bool sectionsChanging_animationMode;
	public TweenPosition sectionsChanging_tweenPosition;
	
	//store modal dialogs
	public PurchaseCoinsDoublerDialog purchaseCoinsDoublerDialog;
	public PurchaseCoinsDialog purchaseCoinsDialog;
	public StoreConfirmationDialog storeConfirmationDialog;

	[HideInInspector]
	public bool realMoneyPurchaseMode;
	
	public ClothingStore clothingStore;

	//settings menu
	public SettingsMenu settingsMenu;
	
	public UISprite settings_muteSoundIcon = null;
	public UISprite settings_muteMusicIcon = null;
	
	public UISlider soundSlider = null;
	public UISlider musicSlider = null;		
	public UISlider controlSlider = null;	
	
	public UISprite settings_accelerometerControlIcon = null;
	public UISprite settings_fingerControlIcon = null;
	public UISprite settings_sensitivityIcon = null;
	
	public UISprite settings_controlSlider_thumbIcon = null;
	public UISlicedSprite settings_controlSlider_foreground = null;
	
	public UISprite settings_musicSlider_thumbIcon = null;
	public UISlicedSprite settings_musicSlider_foreground = null;

	public UISprite settings_soundSlider_thumbIcon = null;
	public UISlicedSprite settings_soundSlider_foreground = null;

	bool soundMuteMode = false;
	bool musicMuteMode = false;	
		
	/// <summary>
	/// Sensitivity derived from the control slider, from 0 to CONTROL_COEF_MAX_VEL_X.
	/// SaveCommonSettings persists it.
	/// </summary>
	public float controlCoefVelX = 0;
	
	public GameObject settings_resetBoard;
	public GameObject settings_resetStatisticButtonText_shadow;
	
	public GameObject settings_showTutorialButton;
	
	public const float CONTROL_COEF_MAX_VEL_X = 30.0f;	

	//statistic panel
	public StatisticsMenu statisticMenu;
	[HideInInspector]
	public float statistics_draggableCameraInitialPos_y;	
	public GameObject statistics_interactionObject;
	public UIDraggableCamera statistic_draggableCamera;
	public Statistic statistic;
	public UILabel[] statisticLabels;
	
	/// <summary>
	/// Positions in statisticLabels that RefreshStatisticsLabels fills. The unassigned members
	/// follow on from 4, so LastDistance is 5 and LastPlayTime is 9, matching the labels written
	/// there.
	/// </summary>
	public enum EStatisticLabelsArrayIndexes
	{
		HighScore = 1,
		
		HighscoreDistance = 4,
		LastDistance,
		AverageDistance,
		
		TotalPlayTime,
		LongestPlayTime,
		LastPlayTime,
	}
	
	public Transform frogTransform;
	[HideInInspector] public BackgroundPlayer backgroundPlayer;
	
	/// <summary>
	/// The furthest z the frog has reached this run. Score only accrues beyond it, and Start sets
	/// it to 1.5, so the first 1.5 units give no score.
	/// </summary>
	private float frogMax_z;
	
	/// <summary>
	/// Fractional score accumulator. m_score is its truncated value, so small per-frame gains still
	/// add up.
	/// </summary>
	private float m_scoreFloat;
	private int m_score;
	public int highScore;
	
	[HideInInspector] public int coins;
	private int coinsInGame;
	
	public int highscoreCoinsInGame;
	private int traveledDistance;
	public int highscoreDistance;		
						
	/// <summary>
	/// These flags make the record highlight on each label fire once per run; Start clears them and
	/// restores the colours saved in Init.
	/// </summary>
	private bool m_highscoreDistanceShownIngame;
	
	[SerializeField]
	private Color hiscoreLabelColor = Color.green;
	
	private Color m_initialDistanceLabelColor;	
	
	private bool m_highscoreScoreShownIngame;
	
	private Color m_initialScoreLabelColor;
	
	private bool m_highscoreCoinsShownIngame;
	
	private Color m_initialCoinsLabelColor;
	
	/// <summary>
	/// Multiplies score gains in LateUpdate. It is raised by OnScoreMultiplierIncrease and dropped
	/// back to 1 by OnScoreMultiplierReset and Start.
	/// </summary>
	private int m_scoreMultiplierByPlatforms = 1;
	
	//achievements
	public SDAchievementPopup achievementPopup;
	
	//SFX
	[HideInInspector] public bool playSFXTestOnMouseUp;
	
	/// <summary>
	/// The first OnSoundSliderChange call is ignored, so the first slider event neither changes the
	/// volume nor queues the test sound.
	/// </summary>
	private bool m_wasFirstSFXSliderChange;

	public UICamera mainUiCamera;

	/// <summary>
	/// Runs once when the singleton is set up: fixes frame rate and screen sleep, wires the store
	/// events, and records the labels' original colours.
	/// </summary>
	public override void Init()
	{
		base.Init();			
		
		Application.targetFrameRate = 120;
		if (Screen.sleepTimeout != SleepTimeout.NeverSleep)
		{			
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}				
		
		// Every handler added here is removed again in OnReleaseInstance; the two lists must stay
		// in step.
		Soomla.Events.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		Soomla.Events.OnMarketPurchase += OnMarketPurchase;
		StoreInterface.instance.OnCoinBalanceChanged += OnCoinsBalanceChanged;
		StoreInterface.instance.OnHatCountChanged += OnHatCountChanged;
		StoreInterface.instance.OnCoinDoublerPurchase += OnCoinDoublerPurchase;
		StoreInterface.instance.OnBeforeMarketPurchase += OnBeforeMarketPurchase;
		
		// Captured before any record highlight recolours the labels, so Start can restore the
		// normal colours on every reset.
		m_initialDistanceLabelColor = distValueLabel.color;
		m_initialScoreLabelColor = scoreValueLabel.color;
		m_initialCoinsLabelColor = coinsBar.coinsValueLabel.color;
	}
	
	/// <summary>
	/// Reloads both purchase dialog format strings, then redraws the required and current hat texts
	/// that use them.
	/// </summary>
	public void UpdateHatsDialogLocalization()
	{
		currentHatsTextFormatInPurchaseDialog = Language.Get("PURCHASE_DIALOG_CURRENT_HATS");
		requiredHatsTextFormatInPurchaseDialog = Language.Get("PURCHASE_DIALOG_REQUIRED_HATS");
		UpdateRequiredHatsCount();
		UpdateHatsCount();
	}
	
	/// <summary>
	/// Both the language-change handler and OnLocalize lead to the same refresh of the hat dialog
	/// texts.
	/// </summary>
	private void ChangedLanguage(LanguageCode code)
	{
		UpdateHatsDialogLocalization();	
	}
	
	private void OnLocalize()
	{
		UpdateHatsDialogLocalization();
	}
		
	/// <summary>
	/// Returns the menu to its main-menu state after a run: re-enables pause controls, resets each
	/// sub-menu, leaves any pause, restores gravity and the hat pricing, hides the HUD, and finally
	/// reruns Start for the per-run counters.
	/// </summary>
	private void OnReset()
	{
		//re-enable the pause menu colliders that were disabled on restart
		foreach (Transform t in pauseObject.transform)
		{
			// RestartLevel disabled these pause-menu child colliders, so they are turned back on
			// here.
			Collider collider = t.collider;
			
			if (collider != null)
			{
				collider.enabled = true;
			}			
		}
			
		mainMenuMode = true;		
		
		gameplayMode = false;
		
		settingsMenu.OnReset();
		
		statisticMenu.OnReset();
		
		pauseMenu.OnReset();
		
		scoreBar.OnReset();
		distBar.OnReset();
		
		hatsBar.OnReset();
		
		coinsBar.OnReset();
		
		sectionsChanging_animationMode = false;			
		
		//in case if OnReset will be called while we are paused - we need to return timescale to non-paused mode
		if (GameIsPaused) 
		{
			// The pause panel is hidden before the time scale returns to 1, so gameplay does not
			// run while the pause panel is still shown.
			SetPauseMenuVisible(false);
			
			Time.timeScale = 1;
			GameIsPaused = false;
		}
		
		// Restores the standard downward gravity of 9.81.
		Physics.gravity = new Vector3(0, -9.81f, 0);
		
        m_requiredHatsCount = 1;		
        m_paidSombreroUsesCount = 0;
					
		overlay.OnReset();		
		
		achievementPopup.OnReset();
		
		// Hides the pause icon, score and distance bars and the boost bar at once, with no
		// animation.
		SetPauseIconAndScorebarAndDistbarAndBoostbarActive(false, false, false);		
		
		// Start holds the per-run initialisation, so calling it here applies the same defaults as
		// a fresh scene.
		Start();
	}		
	
	/// <summary>
	/// Unity calls this once at startup, and OnReset calls it again for each new run. It zeroes the
	/// run's score, distance and coins and resets the hat pricing, multiplier and record flags,
	/// then redraws every HUD text.
	/// </summary>
	void Start() 
	{		        
		traveledDistance = 0;
		coinsInGame = 0;
		
		m_score = 0;
		m_scoreFloat = 0;
				
		m_requiredHatsCount = 1;
		m_paidSombreroUsesCount = 0;
		
		frogMax_z = 1.5f;
		
		m_scoreMultiplierByPlatforms = 1;
		
		m_highscoreDistanceShownIngame = false;		
		m_highscoreScoreShownIngame = false;		
		m_highscoreCoinsShownIngame = false;		
		
		distValueLabel.color = m_initialDistanceLabelColor;	
		scoreValueLabel.color = m_initialScoreLabelColor;		
		coinsBar.coinsValueLabel.color = m_initialCoinsLabelColor;	
		
		// The coins bar shows the stored total here, but during a run AdjustCoinsCountIngame
		// switches it to the run's own count.
		coins = StoreInterface.instance.GetCoinsCount();
		
		coinsBar.coinsValueLabel.text = TextFormatting.FormatBigIntValueToText(coins);
		
		// The countdown length depends on traveledDistance, which was set to 0 above, so this is
		// always the 3-second minimum.
		gameOverCountdownCounter = GetGameOverCountdownDuration();
		
		saveMeVideoButton.OnReset();					
		
		magnetCountdown.StopCountdown();				
			
		UpdateScoreMultiplierText();	
		UpdateScoreText();
		UpdateDistanceText();
		UpdateRequiredHatsCount();
		UpdateHatsCount();
		mainUiCamera.enabled = true;
	}
	
	/// <summary>
	/// Removes the store event handlers that Init added, so the store singleton no longer calls
	/// into a released menu.
	/// </summary>
	protected override void OnReleaseInstance()
	{
		base.OnReleaseInstance();
		
		Soomla.Events.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
		Soomla.Events.OnMarketPurchase -= OnMarketPurchase;
		StoreInterface.instance.OnCoinBalanceChanged -= OnCoinsBalanceChanged;
		StoreInterface.instance.OnHatCountChanged -= OnHatCountChanged;
		StoreInterface.instance.OnCoinDoublerPurchase -= OnCoinDoublerPurchase;
		StoreInterface.instance.OnBeforeMarketPurchase -= OnBeforeMarketPurchase;
	}
	
	void UpdateScoreText()
	{
		scoreValueLabel.text = TextFormatting.FormatBigIntValueToText(m_score);
	}
	
	void UpdateDistanceText()
	{
		distValueLabel.text = TextFormatting.FormatDistanceValueToText(traveledDistance);
	}
	
	/// <summary>
	/// Runs after the frame's movement. It turns new forward progress into score and distance,
	/// highlights a record once per run, drains the continue timer, and keeps the store camera's x
	/// pinned.
	/// </summary>
	void LateUpdate() 
	{
		if(frogTransform.position.z > frogMax_z)  
		{	
			// Only the gain beyond the previous maximum is scored, so moving back and forth over
			// the same ground earns nothing twice.
			float frog_z_shift = frogTransform.position.z - frogMax_z;						
			
			frogMax_z = frogTransform.position.z;		
			
			// The cube of the time scale makes slow motion earn far less: at 0.5 the factor is
			// 0.125. At 0, while paused, nothing is earned. For example, z from 10 to 12 at
			// multiplier 2 and time scale 1 adds 3 * 2 * 2 * 1 = 12.
			float scaledTimeScale = Time.timeScale * Time.timeScale * Time.timeScale;
			m_scoreFloat += SCORE_PER_METER * frog_z_shift * m_scoreMultiplierByPlatforms * scaledTimeScale;
			
			m_score = (int)m_scoreFloat;
			
			UpdateScoreText();
			
			if (m_score > highScore)
			{
				if (!m_highscoreScoreShownIngame)
				{
					m_highscoreScoreShownIngame = true;					
					UIEffectZoomExplode.RunFor(scoreValueLabel.gameObject);							
					scoreValueLabel.color = hiscoreLabelColor;
				}
			}							
		}
				
		// Distance is the truncated z itself, counted from 0 and kept apart from frogMax_z. For
		// example, z 12.9 gives 12.
		int frogDistance = (int)frogTransform.position.z;				
		if (frogDistance > traveledDistance)				
		{					
			traveledDistance = frogDistance;
					
			UpdateDistanceText();	
			
			if (traveledDistance > highscoreDistance)
			{
				if (!m_highscoreDistanceShownIngame)
				{
					m_highscoreDistanceShownIngame = true;					
					UIEffectZoomExplode.RunFor(distValueLabel.gameObject);	
					distValueLabel.color = hiscoreLabelColor;
				}				
			}					
		}						
				
		// Coins are checked every frame because they change elsewhere, through
		// AdjustCoinsCountIngame, and not with movement.
		if (coinsInGame > highscoreCoinsInGame)
		{
			if (!m_highscoreCoinsShownIngame)
			{
				m_highscoreCoinsShownIngame = true;					
				UIEffectZoomExplode.RunFor(coinsBar.coinsValueLabel.gameObject);
				coinsBar.coinsValueLabel.color = hiscoreLabelColor;
			}			
		}
		
		if (continueMenuMode && continueSpriteSlider.foreground.gameObject.active)
		{
			// The slider falls from 1 to 0 over the countdown. For example, 2 s into a 4 s
			// countdown gives 0.5. It uses scaled Time.time, so it stops moving while the time
			// scale is 0.
			continueSpriteSlider.sliderValue = 1f - (Time.time - continueMenuStartTime) / GetGameOverCountdownDuration();
			
			// Once the value reaches 0.05 or below, the foreground is hidden, which also stops
			// this update because of the active check above.
			if  (continueSpriteSlider.sliderValue <= 0.05f)
			{
				continueSpriteSlider.foreground.gameObject.SetActiveRecursively(false);
			}			
		}
	
		if (storeMenu.active) 
		{
			store_draggableCameraTransform.localPosition = new Vector3(0f, store_draggableCameraTransform.localPosition.y, store_draggableCameraTransform.localPosition.z);			
		}	
	}
	
	/// <summary>
	/// Plays the sound-test effect once the mouse button is released after a sound slider change,
	/// and keeps the score icon background in step with the speedup state.
	/// </summary>
	void Update() 
	{
		if (playSFXTestOnMouseUp && Input.GetMouseButtonUp(0))
		{
			backgroundPlayer.PlaySound(BackgroundPlayer.EType.SfxAudioTest);
			playSFXTestOnMouseUp = false;
		}

		bool isSpeedup = MonoSingleton<GameSpeedController>.Instance.IsSpeedup();
		
		string oldSpriteName = scoreIconBackground.spriteName;

		string newSpriteName = isSpeedup ? SPRITE_NAME_SCORE_BG_ACTIVE : SPRITE_NAME_SCORE_BG_USUAL;
		// The sprite is only reassigned when it changes, so MakePixelPerfect is not run every
		// frame.
		if (oldSpriteName != newSpriteName)
		{
			scoreIconBackground.spriteName = newSpriteName;
			scoreIconBackground.MakePixelPerfect();
		}				
	}	
	
	/// <summary>
	/// Shows or hides the HUD bars together. When pauseExcludeMode is true, the pause icon is left
	/// as it is; the settings menu uses that to keep the pause icon's state. The bars become active
	/// or inactive in their animation callbacks, which capture b.
	/// </summary>
	public void SetPauseIconAndScorebarAndDistbarAndBoostbarActive(bool b, bool pauseExcludeMode, bool withAnimation)
	{
		if (!pauseExcludeMode)
					
			pauseIcon.active = b;
		
		if (b)
		{
			scoreBar.Open(()=>{scoreBar.gameObject.SetActiveRecursively(b);}, withAnimation);
			distBar.Open(()=>{distBar.gameObject.SetActiveRecursively(b);}, withAnimation);
		}
		else
		{
			scoreBar.Close(()=>{scoreBar.gameObject.SetActiveRecursively(b);}, withAnimation);
			distBar.Close(()=>{distBar.gameObject.SetActiveRecursively(b);}, withAnimation);
		}
		
		boostEffect.SetEnabled(b, withAnimation);		
		
		RefreshUIPanel();
	}
	
	/// <summary>
	/// The bar shows only the coins collected this run, while coins keeps the running total. Each
	/// pickup also charges the boost effect by the same amount.
	/// </summary>
	public void AdjustCoinsCountIngame(int addCoins)
	{
		coins += addCoins;
		coinsInGame += addCoins;
		coinsBar.coinsValueLabel.text = TextFormatting.FormatBigIntValueToText(coinsInGame);					
		
		coinsBar.ZoomCoinsValue();
						
		boostEffect.AddCharge(addCoins);
	}
	
	/// <summary>
	/// Outside a run the bar shows the whole balance, not a run count.
	/// </summary>
	public void AdjustCoinsCountMenu(int addCoins)
	{
		coins += addCoins;
		coinsBar.coinsValueLabel.text = TextFormatting.FormatBigIntValueToText(coins);					
		
		coinsBar.ZoomCoinsValue();
	}
	
	public void RunMagnetCountdown()
	{
		magnetCountdown.StartCountdown();
	}
	
	public void StopMagnet()
	{
		magnetCountdown.StopCountdown();
	}
	
	private void OnPauseButtonClick()
	{
		PauseGame(true);
	}
	
	/// <summary>
	/// Does nothing while the continue menu or the game-over effect is running, so a run that has
	/// ended cannot be paused. withSFX is false when the app is sent to the background.
	/// </summary>
	private void PauseGame(bool withSFX)
	{
		if (continueMenuMode || MonoSingleton<Frog>.Instance.gameOverEffectMode)
			return;				
		
		if (withSFX)
			backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
		
		if (backgroundPlayer.duckAndDragonflySoundSourse.isPlaying)
			backgroundPlayer.duckAndDragonflySoundSourse.Pause();
		
		// Gameplay is frozen before the pause menu animates in. The panel itself only becomes
		// visible in the Open callback.
		Time.timeScale = 0;
		
		pauseMenu.Open(()=>{SetPauseMenuVisible(true);}, true);
		
		pauseShowingTimestamp = DateTime.Now;
		
		MonoSingleton<TutorialController>.Instance.OnGameplayPaused();
		
		GameIsPaused = true;
		
		Ads.Show(true);
	}
	
	/// <summary>
	/// The continue menu and the pause panel are never shown together: showing the pause panel
	/// hides the continue menu, and hiding it shows the continue menu again when continue mode is
	/// on.
	/// </summary>
	private void SetPauseMenuVisible(bool b)
	{
		if (continueMenuMode)
			SetContinueMenuVisible(!b, false);
		
		pauseIcon.active = !b;
		
		pauseObject.SetActiveRecursively(b);
	}
	
	//GAMEOVER countdown methods
	public int GetGameOverCountdownDuration()
	{				
		// Thresholds are checked from the largest down. For example, a distance of 750 gives 3 + 1
		// = 4 seconds and 1200 gives 5.
		if (traveledDistance >= GAMEOVER_COUNTDOWN_SECOND_THRESHOLD_DISTANCE) 
		{
			return (GAMEOVER_COUNTDOWN_INITIAL_DURATION + 2*GAMEOVER_COUNTDOWN_THRESHOLD_DURATION);
		}
		
		if (traveledDistance >= GAMEOVER_COUNTDOWN_FIRST_THRESHOLD_DISTANCE) 
		{
			return (GAMEOVER_COUNTDOWN_INITIAL_DURATION + GAMEOVER_COUNTDOWN_THRESHOLD_DURATION);
		}
		
		return GAMEOVER_COUNTDOWN_INITIAL_DURATION;
	}

	/// <summary>
	/// Opens the continue menu and ticks DecreaseCountdownValue once per second, starting after 1
	/// s. A 3 s countdown therefore ends on the third tick.
	/// </summary>
	public void RunContinueCountdown()
	{
		gameOverCountdownCounter = GetGameOverCountdownDuration();
		
		SetContinueMenuVisible(true, false);
		InvokeRepeating("DecreaseCountdownValue", 1, 1);
		
		continueMenuStartTime = Time.time;
		
		continueMenuMode = true;
	}

	/// <summary>
	/// Stops the ticks and leaves continue mode. It does not hide the continue menu; callers do
	/// that themselves.
	/// </summary>
	public void StopContinueCountdown()
	{
		CancelInvoke("DecreaseCountdownValue");
		continueMenuMode = false;
	}

	/// <summary>
	/// The required-hats label is refreshed when the menu is shown normally, but not when it is
	/// shown again after a video ad.
	/// </summary>
	void SetContinueMenuVisible(bool state, bool afterVideo)  
	{
		if (state && afterVideo == false) 
		{
			UpdateRequiredHatsCount();
		} 

		continueObject.SetActiveRecursively(state);
	}

	//hat purchase dialog
	void SetPurchaseHatDialogVisible(bool b) 
	{			
		// Tells the store that its UI is showing or hidden, moves the overlay onto the dialog, and
		// shows the full coin balance in the bar.
		if (b)
		{
			StoreInterface.instance.OnStoreUIShown();
			
			overlay.Show(purchaseHatObject.transform, true);
		}
		else
		{
			StoreInterface.instance.OnStoreUIHidden();
			
			overlay.Hide();
		}

		coinsBar.coinsValueLabel.text = TextFormatting.FormatBigIntValueToText(coins);
		
		purchaseHatObject.SetActiveRecursively(b);
		
		RefreshUIPanel();
	}
		
	//countdown and menu buttons
	private void DecreaseCountdownValue()
	{		
		// Counts down once per tick. At zero the run ends exactly as if No had been pressed,
		// except that no wipe effect is played.
		gameOverCountdownCounter -= 1;
		if (gameOverCountdownCounter == 0)
		{
			StopContinueCountdown();
			SetContinueMenuVisible(false, false);			
			ShowGameOverMenu();
		}
	}

	/// <summary>
	/// Yes in the continue menu: with too few hats, it freezes gameplay and opens the hat purchase
	/// dialog; with enough, it pays and resumes at once.
	/// </summary>
	void OnYesButtonClickInContinueMenu()
	{		
		if (StoreInterface.instance.GetHatCount() < m_requiredHatsCount) 
		{	
			Time.timeScale = 0;
			
			SetContinueMenuVisible(false, false);
			
			purchaseHatsDialog.Open(()=>{SetPurchaseHatDialogVisible(true);}, true);		
		}
		else 
		{
			SetContinueMenuVisible (false, false);
			ConsumePaidSombrerosAndContinue(false);
		}		
	}
	
	/// <summary>
	/// Gameplay is frozen only when a video is available. Without one, this call does nothing and
	/// the continue countdown keeps running.
	/// </summary>
	public void ShowVideoAd()
	{
		VungleAd vungleAd = VungleAd.Instance();
		
		if (vungleAd.IsVideoAvailable())
		{
			Time.timeScale = 0;
			vungleAd.PlayInterstitialAd();			
		}
	}
	
	/// <summary>
	/// Resumes a run after a rewarded video. It restores the time scale, hides the continue menu
	/// without refreshing its price, clears powerups and the game-over effect, and stops the
	/// countdown. It does not consume hats or raise the required count.
	/// </summary>
	public void ContinueAfterVideoAd()
	{
		Time.timeScale = 1;
		SetContinueMenuVisible(false, true);
		MonoSingleton<Frog>.Instance.KillAllPowerups();
		MonoSingleton<GameOverEffect>.Instance.Finish();	
		StopContinueCountdown();
		
		MonoSingleton<WipeEffect>.Instance.OpenOrCloseQuicklyInSaveMeEffect(true);
		saveMeVideoButton.OnContinueAfterVideoAd();		
	}
	
	/// <summary>
	/// Pays for a continue and resumes. The current price is consumed before it is raised, so
	/// successive continues in one run cost 1, 2, 3 hats and so on. After a purchase, the wipe
	/// effect is left to the dialog's close callback.
	/// </summary>
	private void ConsumePaidSombrerosAndContinue(bool afterHatBuying)
	{		
		StoreInterface.instance.ConsumeHats(m_requiredHatsCount);
		MonoSingleton<AnalyticsInterface>.Instance.OnPaidSombreroUsed(MonoSingleton<GameOverEffect>.Instance.GameOverReason, MonoSingleton<Frog>.Instance.transform.position.z);				m_paidSombreroUsesCount++;
		
		IncreaseRequiredHatCount();
		
		MonoSingleton<Frog>.Instance.KillAllPowerups();
		MonoSingleton<GameOverEffect>.Instance.Finish();			
		
		StopContinueCountdown();
		
		if (!afterHatBuying)
		{
			MonoSingleton<WipeEffect>.Instance.OpenOrCloseQuicklyInSaveMeEffect(true);
		}
		
		MonoSingleton<GameSpeedController>.Instance.OnPaidSombreroUsage();
        MonoSingleton<LevelSettings>.Instance.OnPaidSombreroUsed();
	}

	void OnNoButtonClickInContinueMenu()
	{
		StopContinueCountdown();
		SetContinueMenuVisible(false, false);				

		MonoSingleton<WipeEffect>.Instance.OpenOrCloseQuicklyInSaveMeEffect(false);
			
		ShowGameOverMenu();
	}
	
	/// <summary>
	/// No in the hat purchase dialog: it drops the pending purchase handler, restores the time
	/// scale, and shows the game-over menu only once the dialog's close animation finishes.
	/// </summary>
	void OnNoButtonClickInPurchaseDialog()
	{
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
		
		StoreInterface.instance.OnHatCountChanged -= OnHatCountChangedInSaveMeDialog;
		
		StopContinueCountdown();
		
		Time.timeScale = 1;
		
		MonoSingleton<WipeEffect>.Instance.OpenOrCloseQuicklyInSaveMeEffect(false);
		purchaseHatsDialog.Close(()=>{SetPurchaseHatDialogVisible(false); ShowGameOverMenu();}, true);							
	}
	
	/// <summary>
	/// Resets the coins bar to the whole balance, then starts a purchase of a single hat or the
	/// five-hat pack.
	/// </summary>
	public void BeginHatPurchaseInSaveMeDialog(bool buyingPack)
	{						
		coinsBar.coinsValueLabel.text = TextFormatting.FormatBigIntValueToText(coins);
						
		// Subscribes only for the length of this purchase, once however many purchases are made.
		// The handler unsubscribes itself once the balance covers the required hats; No in the
		// dialog unsubscribes it too.
		StoreInterface.instance.OnHatCountChanged -= OnHatCountChangedInSaveMeDialog;
		StoreInterface.instance.OnHatCountChanged += OnHatCountChangedInSaveMeDialog;		
		
		if(buyingPack) 
		{
			StoreInterface.instance.BuyHatX5();
		}
		else
		{
			StoreInterface.instance.BuyHat();
		}
	}

	/// <summary>
	/// Ignores hat changes until the balance covers the price. For example, if 3 hats are required
	/// and the player has 1, a five-hat pack brings it to 6 and the continue goes ahead. The
	/// handler is removed before the hats are consumed, so a hat-change event raised by the
	/// consumption cannot enter it again.
	/// </summary>
	void OnHatCountChangedInSaveMeDialog(int count, int added)
	{
		if (StoreInterface.instance.GetHatCount() < m_requiredHatsCount)
			return;
		
		StoreInterface.instance.OnHatCountChanged -= OnHatCountChangedInSaveMeDialog;
		
		ConsumePaidSombrerosAndContinue(true);
		
		// Once the dialog has closed, time resumes, the bar goes back to the run's coins, and the
		// wipe effect that ConsumePaidSombrerosAndContinue skipped is played.
		purchaseHatsDialog.Close(()=>{Time.timeScale = 1; SetPurchaseHatDialogVisible(false); coinsBar.coinsValueLabel.text = TextFormatting.FormatBigIntValueToText(coinsInGame);
			MonoSingleton<WipeEffect>.Instance.OpenOrCloseQuicklyInSaveMeEffect(true);},true);		
	}

	void IncreaseRequiredHatCount()
	{
		m_requiredHatsCount++;
		UpdateRequiredHatsCount();
	}
	
	/// <summary>
	/// Writes the current price into both the continue button and the purchase dialog.
	/// </summary>
	void UpdateRequiredHatsCount()
	{
		continueLabel_requiredHatsValue.SetText(string.Format(Language.Get("SAVE_ME_BUTTON_FORMAT"), m_requiredHatsCount));
		
		SetTextForHatsValuesInPurchaseDialog(purchaseHats_requiredHatsValue, purchaseHats_requiredHatsValue_shadow, requiredHatsTextFormatInPurchaseDialog, m_requiredHatsCount, REQUIRED_HATS_VALUE_COLOR_IN_PURCHASE_DIALOG);
	}

	/// <summary>
	/// Reads the hat balance from the store and shows it on the HUD counter, in the purchase dialog
	/// and on the continue menu counter.
	/// </summary>
	void UpdateHatsCount()
	{
		var hatCount = StoreInterface.instance.GetHatCount();
		
		hatsValueCounter.SetCount(hatCount);
		
		SetTextForHatsValuesInPurchaseDialog(purchaseHats_currentHatsValue, purchaseHats_currentHatsValue_shadow, currentHatsTextFormatInPurchaseDialog, hatCount, CURRENT_HATS_VALUE_COLOR_IN_PURCHASE_DIALOG);

		continue_hatsCount.SetCount(hatCount);
	}
	
	/// <summary>
	/// For example, the value 5 with colour "[00FF00]" puts "[00FF00]5[-]" into the main label's
	/// format, while the shadow label gets plain "5".
	/// </summary>
	void SetTextForHatsValuesInPurchaseDialog(UILabel mainLabel, UILabel shadowLabel, string format, int value, string valueColor)
	{
		string valueText = TextFormatting.FormatBigIntValueToText(value);
		
		mainLabel.text = string.Format(format, valueColor + valueText + "[-]");
		shadowLabel.text = string.Format(format, valueText);
	}

	/// <summary>
	/// Ends the run after the continue chance is refused or runs out. It reports analytics, shows
	/// the result dialog, updates statistics, plays the defeat sound and adds the run's coins to
	/// the store balance.
	/// </summary>
	void ShowGameOverMenu()
	{
		coinsBar.coinsValueLabel.text = TextFormatting.FormatBigIntValueToText(coins);
		
		coinsBar.OnGameOver();
		hatsBar.OnGameOver();
		
		MonoSingleton<AnalyticsInterface>.Instance.OnLevelFinished(MonoSingleton<GameOverEffect>.Instance.GameOverReason.ToString(), traveledDistance, coinsInGame, m_paidSombreroUsesCount);		
		
		MonoSingleton<BonusSombreroController>.Instance.OnLevelFinished();
		
		// The dialog gets the stored record fields, and RefreshStatisticsScoresAndDistances only
		// writes to statistic, so these are the records as they were before this run.
		gameOverDialog.Show(coinsInGame, highscoreCoinsInGame, traveledDistance, highscoreDistance, m_score, highScore);
					
		RefreshStatisticsScoresAndDistances();
		// Big crocodile and wood both count as a missed platform. Other reasons add to neither
		// counter.
		switch (MonoSingleton<GameOverEffect>.Instance.GameOverReason)
		{
		case GameOverEffect.EGameOverReasons.BigCrocodile:
		case GameOverEffect.EGameOverReasons.Wood:
			statistic.missedPlatform += 1;
			break;
		case GameOverEffect.EGameOverReasons.SmallCrocodile:
			statistic.eatenBySmallCroc += 1;
			break;
        }		
		
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.Defeat);
		
		IngameAchievementState.Instance.OnLevelEnd();
		
		StoreInterface.instance.AddCoinsFromIngame(coinsInGame);
		
		Ads.Show(true);
	}

	// pause menu buttons handling
	void OnResumeButtonClick()
	{ 
		// The game resumes only after the pause menu's close animation completes.
		pauseMenu.Close(()=>{ResumeGame();}, true);
	}
	
	/// <summary>
	/// Restarts the duck or dragonfly sound that PauseGame paused, and hides the pause panel before
	/// time resumes. It also lets the game-over effect run if it is waiting on the pause.
	/// </summary>
	void ResumeGame()
	{				
		if (MonoSingleton<Frog>.Instance.mode == Frog.Mode.DuckOrDragonfly)
		{
			backgroundPlayer.duckAndDragonflySoundSourse.Play();
		}
		
		SetPauseMenuVisible(false);		
		
		Time.timeScale = 1;
		
		MonoSingleton<TutorialController>.Instance.OnGameplayResumed();
		
		GameIsPaused = false;
		
		MonoSingleton<GameOverEffect>.Instance.RunAfterPauseIfNeeded();
		
		Ads.Hide();
	}
	
	/// <summary>
	/// Leaves the current run for a new startup mode. Pause-menu colliders are disabled first to
	/// block further taps; OnReset turns them back on.
	/// </summary>
	public void RestartLevel(MainMenu.EStartupMode startupMode)
	{				
		gameStartupMode = startupMode;
		
		foreach (Transform t in pauseObject.transform)
		{
			if (t.collider != null)
				t.collider.enabled = false;
		}
		
		if (MonoSingleton<Frog>.Instance.mode == Frog.Mode.DuckOrDragonfly)
		{
			backgroundPlayer.duckAndDragonflySoundSourse.Stop();
		}
		
		// Only a run abandoned from the pause menu is closed out here, with the same records,
		// achievements and coin banking that ShowGameOverMenu does for a run that ended in game
		// over.
		if (GameIsPaused)
		{			
			MonoSingleton<AnalyticsInterface>.Instance.OnLevelFinished("exit from the pause menu", traveledDistance, coinsInGame, m_paidSombreroUsesCount);
			
			MonoSingleton<BonusSombreroController>.Instance.OnLevelFinished();
			
			RefreshStatisticsScoresAndDistances();			
			
			IngameAchievementState.Instance.OnLevelEnd();
						
			MonoSingleton<LocalRunsHistoryScript>.Instance.OnRunFinish(traveledDistance, m_score, pauseShowingTimestamp);		
			
			StoreInterface.instance.AddCoinsFromIngame(coinsInGame);
		}		
		
		statistic.Commit();

		// From the pause menu a quick wipe closes the scene; otherwise the game is reloaded
		// directly.
		if (GameIsPaused) 
		{
			MonoSingleton<WipeEffect>.Instance.CloseQuicklyInPauseMenu();
		} 
		else 
		{
			LoadingManager.ReloadGame();
		}
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
	}
	
	/// <summary>
	/// Maps the button that was pressed to a startup mode: "RestartButton" gives Jumping,
	/// "StoreButton" gives Shopping, and any other button gives Sitting.
	/// </summary>
	void RestartLevel(GameObject sender)
	{	
		var startupMode = MainMenu.EStartupMode.Sitting;		
		if (sender.name == "RestartButton")
		{
			startupMode = MainMenu.EStartupMode.Jumping;
		}
		else if (sender.name == "StoreButton")
		{
			startupMode = MainMenu.EStartupMode.Shopping;
		}
		
		RestartLevel(startupMode);
	}
	
	#region Store

	public void OnStoreOpen()
	{
		StoreInterface.instance.OnStoreUIShown();
	}

	public void OnStoreClosed()
	{
		StoreInterface.instance.OnStoreUIHidden();
	}
	
	public void OnClothingStoreOpen()
	{
		store_costumeRotatorCollider.gameObject.active = true;
		store_costumeRotatorCollider.enabled = true;
		RefreshUIPanel();
	}
	
	public void OnClothingStoreClose()
	{
		storeHorizontalScroller.gameObject.SetActiveRecursively(true);		
		store_costumeRotatorCollider.enabled = false;
		RefreshUIPanel();
	}
	
	//purchases
	public void OnCoinsDoublerButtonClick()
	{		
		StoreInterface.instance.BuyCoinDoubler();
	}

	void OnCoinDoublerPurchase()
	{		
		coinsBar.coinsDoublerIcon.SetActiveRecursively(true);		
	}
	
	void OnCoinPackPurchaseButtonById(StoreAssets.EAllItemIds packId)
	{
		StoreInterface.instance.BuyCoinPack(packId.ToString());
	}
	
	/// <summary>
	/// Looks first for a save-me dialog product button among the sender's parents, then for a
	/// regular store product button. It returns NONE if neither is found.
	/// </summary>
	StoreAssets.EAllItemIds TryGetStoreItemIdFromSender(GameObject sender)
	{
		var saveMeViewButton = NGUITools.FindInParents<SDIAPProductInSaveMeDialogButton>(sender);		
		if (saveMeViewButton != null)
		{
			return saveMeViewButton.itemId;
		}		
		
		var viewButton = NGUITools.FindInParents<SDIAPProductButton>(sender);
		if (viewButton != null)
		{
			return viewButton.itemId;
		}		
		
		return StoreAssets.EAllItemIds.NONE;
	}
	
	/// <summary>
	/// A sender that has no product button above it is treated as a wiring error and raises an
	/// exception.
	/// </summary>
	void OnCoinPackPurchaseButton(GameObject sender)
	{			
		var itemid = TryGetStoreItemIdFromSender(sender);
		if (itemid == StoreAssets.EAllItemIds.NONE)
		{			
			throw new ApplicationException("Unexpected sender " + sender);
		}
		else
		{
			OnCoinPackPurchaseButtonById(itemid);
		}
	}
	
	void OnStoreRefreshButtonClick()
	{
		Soomla.StoreController.RestoreTransactions();
	}	
		
	//store sections functional - scroller' methods
	private void SetScrollingMechanismActive(bool b)
	{
		store_scrollingMechanism.SetActiveRecursively(b);
		RefreshUIPanel();
	}
	
	/// <summary>
	/// Switches store sections unless a page or clothing tween is running. The horizontal page x
	/// and the saved section mode are: skins pageStep_x and 3, clothing 0 and 0, items -pageStep_x
	/// and 1, coins -2*pageStep_x and 2. The draggable camera is disabled during the move;
	/// OnChangeSectionComplete turns it back on for items and coins.
	/// </summary>
	public void OnSectionChange(GameObject sender) 
	{		
		if (sectionsChanging_tweenPosition.enabled || 
			clothingStore.tweenPosition.enabled) 					
			return;
		
		if (sender == store_skinsButton) 
		{			
			// When the clothing store is already open, only its body and accessories sections are
			// swapped, with no horizontal move.
			if (!clothingStore.IsOpen)
			{						
				if (store_draggableCamera.enabled)
				{
					store_draggableCamera.enabled = false;
				}

				RefreshSectionsButtonSprite(store_skinsButtonSprite);	
								
				clothingStore.OpenBodySection(itemsTable.active, true);				
				
				sectionsChanging_animationMode = true;			
				
				ChangeSection(pageStep_x);				
				
				SaveStoreValues(3);			
			}
			else
			{
				clothingStore.ExchangeSections(false);
			}
			
			clothingStore.SetSwitcherBoardActive(false);				
		}
		else if (sender == store_clothingButton) 
		{		
			if (!clothingStore.IsOpen)
			{
				if (store_draggableCamera.enabled)
				{
					store_draggableCamera.enabled = false;
				}

				RefreshSectionsButtonSprite(store_clothingButtonSprite);	
				
				clothingStore.OpenAccessoriesSection(itemsTable.active, true);				
							
				sectionsChanging_animationMode = true;
				
				ChangeSection(0);		
								
				SaveStoreValues(0);			
			}
			else
			{
				clothingStore.ExchangeSections(true);
			}
			
			
			clothingStore.SetSwitcherBoardActive(true);			
		}
		else if (sender == store_itemsButton)
		{						
			if (!itemsTable.active)
			{
				if (clothingStore.IsOpen)
				{
					clothingStore.CloseActiveSection(0, true);
				}
				
				ResetDraggableCameraValues(store_draggableCamera);
				
				if (store_draggableCamera.enabled)
				{
					store_draggableCamera.enabled = false;
				}
								
				sectionsChanging_animationMode = true;								
				
				ChangeSection(-pageStep_x);
				
				RefreshSectionsButtonSprite(store_itemsButtonSprite);	
				
				SaveStoreValues(1);					
				
				clothingStore.SetSwitcherBoardActive(false);					
			}
		}	
		else if (sender == store_coinsButton || sender == coinsBar.gameObject)
		{
			if(!coinsTable.active) 
			{			
				// Only the coins button turns animation mode on. A tap on the coins bar leaves
				// sectionsChanging_animationMode as it is, which decides whether the move is
				// animated.
				if (sender == store_coinsButton)
				{
					sectionsChanging_animationMode = true;			
				}
				
				if (clothingStore.IsOpen)
				{
					clothingStore.CloseActiveSection(1, sectionsChanging_animationMode);
				}
				
				ResetDraggableCameraValues(store_draggableCamera);
				
				if (store_draggableCamera.enabled)
				{
					store_draggableCamera.enabled = false;
				}
												
				ChangeSection(-pageStep_x * 2);		
				RefreshSectionsButtonSprite(store_coinsButtonSprite);	

				SaveStoreValues(2);
				
				clothingStore.SetSwitcherBoardActive(false);								
			}
		} 
	}
	
	/// <summary>
	/// All tables are shown before the move so the scroller's positions are valid. With animation,
	/// the tween runs from the current x to the destination. Without it, the page jumps there and
	/// completion runs at once.
	/// </summary>
	void ChangeSection(float destination_x)
	{		
		ShowClosedSections();
		
		if (sectionsChanging_animationMode)
		{
			sectionsChanging_tweenPosition.from.x = storeHorizontalScroller.m_transform.localPosition.x;
			sectionsChanging_tweenPosition.to.x = destination_x;

			sectionsChanging_tweenPosition.Reset();
			sectionsChanging_tweenPosition.Play(true);			
		}
		else
		{			
			Transform pagesTransform = sectionsChanging_tweenPosition.cachedTransform;
			pagesTransform.localPosition = new Vector3(destination_x, pagesTransform.localPosition.y, pagesTransform.localPosition.z);			
						
			OnChangeSectionComplete();									   			
		}
		
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuChange);
	}
	
	/// <summary>
	/// Hides the sections that are not on screen and enables finger dragging on pages 1 and 2. It
	/// then highlights the matching button, treating an open body section as page 3.
	/// </summary>
	public void OnChangeSectionComplete() 
	{
		int storeCurrentPage = storeHorizontalScroller.DetermineCurrentPage();
		
		HideClosedSections(storeCurrentPage);
		
		if (storeCurrentPage == 1 || storeCurrentPage == 2) //for items and coins sections - enable the mode of dragging store pages by finger
		{
			storeHorizontalScroller.store_interactionObject.active = true;
			store_draggableCamera.enabled = true;
		}			
		
		// Records the x where the scroller came to rest.
		storeHorizontalScroller.lastSettedPos_x = storeHorizontalScroller.m_transform.localPosition.x;
		
		if (clothingStore.IsOpen)
		{
			if (!clothingStore.isAccessoriesSection)
			{
				storeCurrentPage = 3;
			}
		}
				
		switch (storeCurrentPage)
		{
		case 0:
			RefreshSectionsButtonSprite(store_clothingButtonSprite);
			break;
		case 1:
			RefreshSectionsButtonSprite(store_itemsButtonSprite);
			break;
		case 2:
			RefreshSectionsButtonSprite(store_coinsButtonSprite);
			break;
		case 3:
			RefreshSectionsButtonSprite(store_skinsButtonSprite);
			break;
		}		
	}	
	
	/// <summary>
	/// The table and its beams are toggled together, followed by a panel refresh.
	/// </summary>
	public void SetItemsTableActive(bool b)
	{
		itemsTable.SetActiveRecursively(b); 
		store_itemsBeams.SetActiveRecursively(b);
		RefreshUIPanel();
	}
	
	public void SetCoinsTableActive(bool b)
	{
		coinsTable.SetActiveRecursively(b);
		store_coinsBeams.SetActiveRecursively(b);
		RefreshUIPanel();
	}
	
	public void ShowClosedSections() 
	{
		if (itemsTable.active || coinsTable.active) 
		{
			SetScrollingMechanismActive(true);			
			store_beamsRoot.active = true;
			store_stationaryCameraObject.active = true;
		}
		
		//make them visible to accomplish proper result with the storeHorizontalScroller transform position during the MoveToPoint mechanism
		if (!itemsTable.active)
		{ 
			SetItemsTableActive(true);
		}
		if (!coinsTable.active) 
		{			
			SetCoinsTableActive(true);
		}
		
		storeHorizontalScroller.store_interactionObject.active = false;											
		
		RefreshUIPanel();
	}
	
	/// <summary>
	/// Mode 0 hides both tables and the whole scrolling setup, mode 1 hides only coins, and mode 2
	/// hides only items. Any other value changes nothing.
	/// </summary>
	public void HideClosedSections(int currentMode) 
	{
		switch (currentMode) 
		{
		case 0:  		
			SetItemsTableActive(false);
			SetCoinsTableActive(false);
			SetScrollingMechanismActive(false);
			store_beamsRoot.active = false;
			store_stationaryCameraObject.active = false;					
			break;
		case 1:  							
			SetCoinsTableActive(false);			
			break;
		case 2: 						
			SetItemsTableActive(false);			
			break;
		}
	}
	
	/// <summary>
	/// Leaves exactly one of the four section buttons checked. A sprite that is none of the four
	/// changes nothing.
	/// </summary>
	public void RefreshSectionsButtonSprite(UISprite buttonSprite)
	{
		if (buttonSprite == store_skinsButtonSprite) 
		{
			ToggleSectionButtonSprite(store_skinsButtonSprite, true);
			ToggleSectionButtonSprite(store_clothingButtonSprite, false);
			ToggleSectionButtonSprite(store_itemsButtonSprite, false);
			ToggleSectionButtonSprite(store_coinsButtonSprite, false);
		}
		else if (buttonSprite == store_clothingButtonSprite)
		{
			ToggleSectionButtonSprite(store_skinsButtonSprite, false);
			ToggleSectionButtonSprite(store_clothingButtonSprite, true);
			ToggleSectionButtonSprite(store_itemsButtonSprite, false);
			ToggleSectionButtonSprite(store_coinsButtonSprite, false);
		}
		else if (buttonSprite == store_itemsButtonSprite)
		{
			ToggleSectionButtonSprite(store_skinsButtonSprite, false);
			ToggleSectionButtonSprite(store_clothingButtonSprite, false);
			ToggleSectionButtonSprite(store_itemsButtonSprite, true);
			ToggleSectionButtonSprite(store_coinsButtonSprite, false);
		}
		else if (buttonSprite == store_coinsButtonSprite)
		{
			ToggleSectionButtonSprite(store_skinsButtonSprite, false);
			ToggleSectionButtonSprite(store_clothingButtonSprite, false);
			ToggleSectionButtonSprite(store_itemsButtonSprite, false);
			ToggleSectionButtonSprite(store_coinsButtonSprite, true);
		}
	}
	
	/// <summary>
	/// The current effect style marks the label's state, so a second call with the same flag
	/// returns without touching the colours.
	/// </summary>
	public void ToggleSectionButtonColors(UILabel label, bool isChecked)
	{
		if (isChecked) 
		{
			if (label.effectStyle == UILabel.Effect.Outline) 
				return;

			label.color = new Color (1, 0.945f, 0, 1);
			label.effectColor = new Color (0.353f, 0.161f, 0.031f, 1);
			label.effectStyle = UILabel.Effect.Outline;
			label.effectDistance = new Vector2 (2, 2);
		}
		else
		{
			if (label.effectStyle == UILabel.Effect.Shadow)
				return;

			label.color = new Color (0.898f, 0.592f, 0.133f, 1);
			label.effectColor = new Color (0.569f, 0.22f, 0.067f, 1);
			label.effectStyle = UILabel.Effect.Shadow;
			label.effectDistance = new Vector2(0, 2.6f);
		}
	}

	/// <summary>
	/// Picks the on or off sprite for the given section button, and throws for any other sprite.
	/// MakePixelPerfect runs only when the name actually changes.
	/// </summary>
	public void ToggleSectionButtonSprite(UISprite buttonSprite, bool isChecked)
	{
		string desiredName;
		
		if (buttonSprite == store_skinsButtonSprite) 
		{
			desiredName = isChecked ? "icon_shop_body_on" : "icon_shop_body_off";
		}
		else if (buttonSprite == store_clothingButtonSprite)
		{
			desiredName = isChecked ? "icon_shop_cloth_on" : "icon_shop_cloth_off";
		}
		else if (buttonSprite == store_itemsButtonSprite)
		{
			desiredName = isChecked ? "icon_shop_item_on" : "icon_shop_item_off";
		}
		else if (buttonSprite == store_coinsButtonSprite)
		{
			desiredName = isChecked ? "icon_shop_coin_on" : "icon_shop_coin_off";
		}
		else
		{
			throw new ApplicationException("Wrong button sprite!");
		}

		if (buttonSprite.spriteName != desiredName)
		{
			buttonSprite.spriteName = desiredName;
			buttonSprite.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Changes the scroller only while its object is active, and only when the state differs.
	/// </summary>
	public void SetStoreHorizontalScrollerEnableStateIfNeeded(bool state)
	{
		if (storeHorizontalScroller.gameObject.active)
		{
			if (storeHorizontalScroller.enabled != state)
			{
				storeHorizontalScroller.enabled = state;
			}
		}
	}
	#endregion
	
	#region Settings
	
	//settings panel
	
	void OnSettingsButtonClick()
	{
		// The HUD hides at once, excluding the pause icon. The pause menu closes first and the
		// settings menu opens in its callback, so the two never animate at the same time.
		SetPauseIconAndScorebarAndDistbarAndBoostbarActive(false, true, true);
		coinsBar.Hide(true);
		SetScoreMultiplierTextActiveIfNeeded(false);			
		
		magnetCountdown.SetMagnetbarActiveIfNeeded(false);
		
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
		
		pauseMenu.Close(()=>
		{
			settingsMenu.Open(()=>{ShowSettingsMenu();}, true);
		}, true);		
	}	
	
	/// <summary>
	/// Runs when the settings open animation ends: it swaps the pause panel for the settings panel,
	/// collapses the reset board, and hides the tutorial button once a level has started.
	/// </summary>
	void ShowSettingsMenu()
	{					
		pauseObject.SetActiveRecursively(false);
		
		settingsMenu.gameObject.SetActiveRecursively(true);					

		settings_resetStatisticButtonText_shadow.SetActiveRecursively(false);
		settings_resetBoard.SetActiveRecursively(false);
		
		settingsMenu.OnOpened();
		
		if (MonoSingleton<Frog>.Instance.isLevelStarted)
		{
			settings_showTutorialButton.SetActiveRecursively(false);
		}
		
		Ads.Hide();		
		
		RefreshUIPanel();
	}
	
	/// <summary>
	/// Settings are saved before the close animation starts. The HUD comes back right away while
	/// settings closes and the pause menu opens in the chained callbacks.
	/// </summary>
	void HideSettingsMenu()
	{				
		SaveCommonSettings();		
		settingsMenu.Close(()=>
		{
			settingsMenu.gameObject.SetActiveRecursively(false);		
			settingsMenu.OnClosed();
			
			pauseMenu.Open(()=>
			{
				pauseObject.SetActiveRecursively(true);											
			}, true);
		}, true);		
		
		SetPauseIconAndScorebarAndDistbarAndBoostbarActive(true, true, true);
		coinsBar.Show(true);
		SetScoreMultiplierTextActiveIfNeeded(true);
		
		magnetCountdown.SetMagnetbarActiveIfNeeded(true);
		
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
		
		Ads.Show(true);
		
		RefreshUIPanel();
	}
	
	/// <summary>
	/// Stops the camera's momentum and moves it back to its stored start height. A camera that
	/// matches none of the three known ones goes to y = 0. Its spring is disabled so it does not
	/// pull the camera away again.
	/// </summary>
	public void ResetDraggableCameraValues(UIDraggableCamera draggableCamera)
	{
		draggableCamera.currentMomentum	= Vector2.zero;		
		
		float draggableCameraInitPos_y = 0;
		if (draggableCamera == store_draggableCamera)
		{
			draggableCameraInitPos_y = store_draggableCameraInitialPos_y;
		}
		else if (draggableCamera == statistic_draggableCamera)
		{
			draggableCameraInitPos_y = statistics_draggableCameraInitialPos_y;
		}
		else if (draggableCamera == settingsMenu.draggableCamera)
		{
			draggableCameraInitPos_y = settingsMenu.draggableCameraPos_y;
		}

		Transform draggableCameraTransform = draggableCamera.transform;
		draggableCameraTransform.localPosition = new Vector3(draggableCameraTransform.localPosition.x, draggableCameraInitPos_y, draggableCameraTransform.localPosition.z);
		
		SpringPosition springPos = draggableCamera.GetComponent<SpringPosition>();
		if (springPos != null)
		{
			springPos.enabled = false;
		}
	}

	
	#endregion
	
	#region Statistics
	
	/// <summary>
	/// Writes this run's score, distance and coins into statistic, reporting only values that beat
	/// a record. The record fields on this class are left unchanged.
	/// </summary>
	void RefreshStatisticsScoresAndDistances()
	{		
		if (m_score > highScore)
		{
			statistic.highScore = m_score;
			GameCenter.Instance.OnScoreRecord(m_score);			
		}
		
		statistic.lastScore = m_score;			
		
		if (traveledDistance > highscoreDistance)
		{
			statistic.highscoreDistance = traveledDistance;
			GameCenter.Instance.OnDistanceRecord(traveledDistance);			
		}
		
		statistic.lastDistance = traveledDistance;			
		
		if (coinsInGame > highscoreCoinsInGame)
		{			
			statistic.highscoreCoinsInGame = coinsInGame;
			GameCenter.Instance.OnCoinRecord(coinsInGame);			
		}				
	}
	
	/// <summary>
	/// Needs at least 24 labels, indices 0 to 23. Label 22 copies the small-crocodile text from
	/// label 11 instead of formatting it again.
	/// </summary>
	public void RefreshStatisticsLabels()
	{						
		statisticLabels[0].text = TextFormatting.FormatIntValueToText(statistic.totalGamesPlayed);
		statisticLabels[1].text = TextFormatting.FormatIntValueToText(statistic.highScore);
		statisticLabels[2].text = TextFormatting.FormatIntValueToText(statistic.lastScore);
		statisticLabels[3].text = TextFormatting.FormatIntValueToText(statistic.averageScore);
		
		statisticLabels[4].text = TextFormatting.FormatDistanceValueToText(statistic.highscoreDistance);
		statisticLabels[5].text = TextFormatting.FormatDistanceValueToText(statistic.lastDistance);
		statisticLabels[6].text = TextFormatting.FormatDistanceValueToText(statistic.averageDistance);
		
		statisticLabels[7].text = TextFormatting.FormatTimeValueToText(statistic.totalPlayTime);
		statisticLabels[8].text = TextFormatting.FormatTimeValueToText(statistic.longestPlayTime);
		statisticLabels[9].text = TextFormatting.FormatTimeValueToText(statistic.lastPlayTime);

		statisticLabels[10].text = TextFormatting.FormatIntValueToText(statistic.killedCrocs);
		statisticLabels[11].text = TextFormatting.FormatIntValueToText(statistic.eatenBySmallCroc);
		
		statisticLabels[12].text = TextFormatting.FormatIntValueToText(statistic.totalJumps);
		statisticLabels[13].text = TextFormatting.FormatIntValueToText(statistic.maxJumps);
		statisticLabels[14].text = TextFormatting.FormatIntValueToText(statistic.lastGameJumps);
		statisticLabels[15].text = TextFormatting.FormatIntValueToText(statistic.averageJumps);
		statisticLabels[16].text = TextFormatting.FormatIntValueToText(statistic.flowerJumps);
		statisticLabels[17].text = TextFormatting.FormatIntValueToText(statistic.trampolineJumps);
		statisticLabels[18].text = TextFormatting.FormatIntValueToText(statistic.propellerhatFlights);
		statisticLabels[19].text = TextFormatting.FormatIntValueToText(statistic.springShoesJumps);
		statisticLabels[20].text = TextFormatting.FormatIntValueToText(statistic.rocketFlights);
		statisticLabels[21].text = TextFormatting.FormatIntValueToText(statistic.missedPlatform);
		statisticLabels[22].text = statisticLabels[11].text;
		statisticLabels[23].text = TextFormatting.FormatIntValueToText(statistic.highscoreCoinsInGame);

		
	}
	#endregion
	
	#region Loading/saving Values

	public void SaveStoreValues(int sectionMode) 
	{
		PlayerPrefs.SetInt(PlayerPrefKeys.STORE_SECTION_MODE, sectionMode);
	}
		
	/// <summary>
	/// Saves both volumes, the control mode as 1 for accelerometer or 0 for finger, and the
	/// sensitivity, then flushes PlayerPrefs.
	/// </summary>
	public void SaveCommonSettings()
	{						
		PlayerPrefs.SetFloat(PlayerPrefKeys.SOUND_VOLUME, soundSlider.sliderValue);
		PlayerPrefs.SetFloat(PlayerPrefKeys.MUSIC_VOLUME, musicSlider.sliderValue);						
		
		PlayerPrefs.SetInt(PlayerPrefKeys.CONTROL_MODE, (MonoSingleton<Frog>.Instance.controlsModeAccelerometer ? 1 : 0) );
		PlayerPrefs.SetFloat(PlayerPrefKeys.CONTROL_COEF_VEL_X, controlCoefVelX);					
		
		PlayerPrefs.Save();
	}
	#endregion
	
	#region Setting panel - sliders and control mode buttons
	
	/// <summary>
	/// While sound is unmuted, a slider move applies the new volume right away and queues a test
	/// sound for when the mouse button is released.
	/// </summary>
	void OnSoundSliderChange()
	{
		if (!m_wasFirstSFXSliderChange)
		{
			m_wasFirstSFXSliderChange = true;
			return;
		}
		
		if (!soundMuteMode)
		{						
			backgroundPlayer.SetupSoundsVolume(soundSlider.sliderValue);
			playSFXTestOnMouseUp = true;
		}
	}
	
	void OnMusicSliderChange()
	{
		if (!musicMuteMode)
		{
			backgroundPlayer.SetMusicVolume(musicSlider.sliderValue);
		}
	}
	
	/// <summary>
	/// For example, a slider value of 0.5 gives 15 and a value of 1 gives 30.
	/// </summary>
	void OnControlSliderChange()
	{
		controlCoefVelX = Mathf.Lerp(0, CONTROL_COEF_MAX_VEL_X, controlSlider.sliderValue);
	}
	
	/// <summary>
	/// Stores the opposite of the requested state, so that MuteSound's toggle leaves soundMuteMode
	/// equal to value. For example, true becomes false, then toggles to true.
	/// </summary>
	public void MuteSoundForceSet(bool value)
	{
		soundMuteMode = !value;
		MuteSound();		
	}
	
	/// <summary>
	/// Toggles mute. When muted, the volume is set to 0 but the slider keeps its value, so unmuting
	/// restores the previous level. The state is persisted as 1 or 0.
	/// </summary>
	public void MuteSound()
	{
		soundMuteMode = !soundMuteMode; 
		
		if (soundMuteMode)
		{
			settings_muteSoundIcon.spriteName = "sound_speaker_02";
			settings_muteSoundIcon.MakePixelPerfect();
			
			backgroundPlayer.SetupSoundsVolume(0);
			
			PlayerPrefs.SetInt(PlayerPrefKeys.SOUND_MUTED, 1);
		}
		else
		{
			settings_muteSoundIcon.spriteName = "sound_ speaker_01";
			settings_muteSoundIcon.MakePixelPerfect();
			
			backgroundPlayer.SetupSoundsVolume(soundSlider.sliderValue);
			
			PlayerPrefs.SetInt(PlayerPrefKeys.SOUND_MUTED, 0);
		}			
				
		SetSoundSliderMuted(soundMuteMode);
		RefreshUIPanel();
	}
	
	/// <summary>
	/// Same inversion trick as MuteSoundForceSet, applied to music.
	/// </summary>
	public void MuteMusicForceSet(bool value)
	{
		musicMuteMode = !value;
		MuteMusic();
	}
	
	public void MuteMusic()
	{
		musicMuteMode = !musicMuteMode;
		
		if (musicMuteMode)
		{				
			settings_muteMusicIcon.spriteName = "musical_note_02";
			settings_muteMusicIcon.MakePixelPerfect();
			
			backgroundPlayer.SetMusicVolume(0);
			
			PlayerPrefs.SetInt(PlayerPrefKeys.MUSIC_MUTED, 1);			
		}
		else
		{			
			settings_muteMusicIcon.spriteName = "musical _note_01";
			settings_muteMusicIcon.MakePixelPerfect();
			
			backgroundPlayer.SetMusicVolume(musicSlider.sliderValue);
			
			PlayerPrefs.SetInt(PlayerPrefKeys.MUSIC_MUTED, 0);
		}
										
		SetMusicSliderMuted(musicMuteMode);
		RefreshUIPanel();
	}

	/// <summary>
	/// Greys out the track and disables the colliders on the track (the foreground's parent) and
	/// the thumb, so a muted slider cannot be dragged.
	/// </summary>
	private void SetSoundSliderMuted(bool mute) 
	{
		if (mute)
		{
			settings_soundSlider_foreground.spriteName = SPRITE_NAME_SLIDER_DISABLED;
		}
		else
		{
			settings_soundSlider_foreground.spriteName = SPRITE_NAME_SLIDER_SOUND_ENABLED;
		}
						
		settings_soundSlider_foreground.transform.parent.collider.enabled = !mute;
		settings_soundSlider_thumbIcon.collider.enabled = !mute;
		settings_soundSlider_foreground.MakePixelPerfect();
		
		RefreshUIPanel();
	}
	
	private void SetMusicSliderMuted(bool mute) 
	{
		if (mute)
		{
			settings_musicSlider_foreground.spriteName = SPRITE_NAME_SLIDER_DISABLED;
		}
		else
		{
			settings_musicSlider_foreground.spriteName = SPRITE_NAME_SLIDER_MUSIC_ENABLED;
		}
		
		settings_musicSlider_foreground.transform.parent.collider.enabled = !mute;
		settings_musicSlider_thumbIcon.collider.enabled = !mute;
		settings_musicSlider_foreground.MakePixelPerfect();			
		
		RefreshUIPanel();
	}
	
	/// <summary>
	/// Tapping the mode that is already active does nothing, with no sound.
	/// </summary>
	void OnAccelerometerButtonClick()
	{		
		if (MonoSingleton<Frog>.Instance.controlsModeAccelerometer)
		{
			return;
		}
		
		ToggleControlMode(true);
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
	}			
	
	void OnFingerButtonClick()
	{
		if (!MonoSingleton<Frog>.Instance.controlsModeAccelerometer)
		{
			return;
		}
		
		ToggleControlMode(false);
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuNavigate);
	}
	
	/// <summary>
	/// Sets the frog's control mode and allows the sensitivity slider only for the accelerometer.
	/// Choosing the accelerometer also puts the slider back to the middle, which makes the
	/// sensitivity 15.
	/// </summary>
	public void ToggleControlMode(bool accelerometer)
	{
		MonoSingleton<Frog>.Instance.controlsModeAccelerometer = accelerometer;
		
		controlSlider.collider.enabled = accelerometer;
		settings_controlSlider_thumbIcon.collider.enabled = accelerometer;										
		
		if (accelerometer)	
		{					
			controlSlider.sliderValue = 0.5f;
			OnControlSliderChange();
			
			settings_accelerometerControlIcon.spriteName =  "control_active_icon_01";
			settings_accelerometerControlIcon.MakePixelPerfect();
			
			settings_fingerControlIcon.spriteName =  "control_inactive_icon_02";
			settings_fingerControlIcon.MakePixelPerfect();
			
			settings_sensitivityIcon.spriteName = "sensitivity_active_icon";
			settings_sensitivityIcon.MakePixelPerfect();
			
			settings_controlSlider_thumbIcon.spriteName = "thumb_02";
			settings_controlSlider_thumbIcon.MakePixelPerfect();
			
			settings_controlSlider_foreground.spriteName = "slider_gyroscope";
			settings_controlSlider_foreground.MakePixelPerfect();
		}
		else
		{					
			settings_fingerControlIcon.spriteName =  "control_active_icon_02";
			settings_fingerControlIcon.MakePixelPerfect();
			
			settings_accelerometerControlIcon.spriteName =  "control_inactive_icon_01";
			settings_accelerometerControlIcon.MakePixelPerfect();
			
			settings_sensitivityIcon.spriteName = "sensitivity_inactive_icon";
			settings_sensitivityIcon.MakePixelPerfect();
			
			settings_controlSlider_thumbIcon.spriteName = "thumb_02_inactive";
			settings_controlSlider_thumbIcon.MakePixelPerfect();
			
			settings_controlSlider_foreground.spriteName = SPRITE_NAME_SLIDER_DISABLED;
			settings_controlSlider_foreground.MakePixelPerfect();
		}
	}
	
	#endregion
	
	#region Overlays
	/// <summary>
	/// Marks a real-money purchase as in progress. If the coin dialog is open, that dialog handles
	/// it; otherwise the overlay goes over the first open view, checked in this order: hat dialog,
	/// store, game-over dialog, and finally this menu.
	/// </summary>
	void OnBeforeMarketPurchase()
	{				
		realMoneyPurchaseMode = true;
		
		if (purchaseCoinsDialog.IsActive())
		{
			purchaseCoinsDialog.OnBeforeCoinsPurchase();
		}
		else 
		{						
			Transform parentTransform = null;
			if (purchaseHatObject.active)
			{
				parentTransform = purchaseHatObject.transform;
			}
			else if (storeMenu.active)
			{
				parentTransform = storeMenu.transform;
			}
			else if (gameOverDialog.gameObject.active)
			{
				parentTransform = gameOverDialog.transform;
			}
			else
			{
				parentTransform = transform;
			}
					
			overlay.Show(parentTransform, false);
		}
	}
	
	/// <summary>
	/// A cancelled or completed market purchase undoes whatever OnBeforeMarketPurchase showed, then
	/// clears the in-progress flag.
	/// </summary>
	void OnMarketPurchaseCancelled(Soomla.PurchasableVirtualItem pvi)
	{		
		if (purchaseCoinsDialog.IsActive())
		{
			purchaseCoinsDialog.OnCoinsPurchaseCancelled();
		} 
		else 
		{
			overlay.Hide();
		}
		realMoneyPurchaseMode = false;									
	}
	
	void OnMarketPurchase(Soomla.PurchasableVirtualItem pvi)
	{		
		if (purchaseCoinsDialog.IsActive())
		{
			purchaseCoinsDialog.OnCoinsPurchase();
		} 
		else 
		{
			overlay.Hide();
		}
		
		realMoneyPurchaseMode = false;				
	}		
	
	/// <summary>
	/// Acts only while a real-money purchase is in progress, so closing an unrelated error dialog
	/// leaves the overlay alone.
	/// </summary>
	public void OnErrorDialogClose()
	{
		if (realMoneyPurchaseMode)
		{
			if (purchaseCoinsDialog.IsActive())
			{
				purchaseCoinsDialog.OnErrorDialogClose();
			}
			else 
			{
				overlay.Hide();
			}
			realMoneyPurchaseMode = false;
		}
	}
	
	#endregion
	
	#region Handling coins and hats changing

	/// <summary>
	/// The store reports the new balance. The value pops only when coins were added, not when they
	/// were spent.
	/// </summary>
	void OnCoinsBalanceChanged(int balance, int added)
	{
		coins = balance;
		coinsBar.coinsValueLabel.text = TextFormatting.FormatBigIntValueToText(coins);					
		
		if (added > 0)
		{
			coinsBar.ZoomCoinsValue();
		}
	}

	void OnHatCountChanged(int count, int added)
	{
		hatsValueCounter.SetCount(count);
		
		SetTextForHatsValuesInPurchaseDialog(purchaseHats_currentHatsValue, purchaseHats_currentHatsValue_shadow, currentHatsTextFormatInPurchaseDialog, count, CURRENT_HATS_VALUE_COLOR_IN_PURCHASE_DIALOG);
		
		// The current-hats value pops only when hats were added and the balance is still short of
		// the price. For example, if 3 are required and 2 are now held, it pops.
		if (added > 0 && m_requiredHatsCount - count > 0 && purchaseHats_currentHatsValueTweenScale.gameObject.active)
		{
			purchaseHats_currentHatsValueTweenScale.Play(true);
		}

		continue_hatsCount.SetCount(count);
	}
	#endregion
	#region Handle application events

	/// <summary>
	/// When the app goes to the background during an unpaused, started run outside the store,
	/// settings are saved if open and the game is paused silently.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (MonoSingleton<Frog>.Instance == null)
			return;

		if (pause && !GameIsPaused && MonoSingleton<Frog>.Instance.isLevelStarted && !storeMenu.active)
		{
			if (settingsMenu.gameObject.active)
			{
				SaveCommonSettings();
			}
			
			PlayerPrefs.Save();
			
			PauseGame(false);
			
		}
	}

	void OnApplicationQuit()
	{
		if (settingsMenu.gameObject.active)
		{
			SaveCommonSettings();
		}
		
		PlayerPrefs.Save();
	}
	
	#endregion
	
	//multiplier text
	void UpdateScoreMultiplierText()
	{
		// The label shows "x" and the multiplier, and is visible only above 1.
		scoreMultiplierLabel.text = "x" + m_scoreMultiplierByPlatforms;
		scoreMultiplierLabel.gameObject.active = (m_scoreMultiplierByPlatforms > 1);
	}

	void SetScoreMultiplierTextActiveIfNeeded(bool b)
	{
		// When the multiplier is 1 the label stays hidden, whatever b is.
		if (m_scoreMultiplierByPlatforms > 1)
		{
			scoreMultiplierLabel.gameObject.active = b;
		}
	}

	public void OnScoreMultiplierIncrease()
	{
		m_scoreMultiplierByPlatforms++;
		UpdateScoreMultiplierText();
	}

	public void OnScoreMultiplierReset()
	{
		// Only redraws when the multiplier was actually raised.
		if (m_scoreMultiplierByPlatforms > 1)
		{
			m_scoreMultiplierByPlatforms = 1;
			UpdateScoreMultiplierText();
		}
	}
	
	/// <summary>
	/// Called after many visibility changes in this class so the panel picks up objects that were
	/// just turned on or off.
	/// </summary>
	public void RefreshUIPanel()
	{
		//need to call this things because of wrong UIPanel code
		uiPanel.Refresh();
	}

	/// <summary>
	/// Store input is blocked while the page scroller, the clothing store or the page spring is
	/// still moving.
	/// </summary>
	public bool InteractionInStoreAllowed()
	{					
		if (storeHorizontalScroller.tweenPosition.enabled || clothingStore.tweenPosition.enabled || storeHorizontalScroller.springPosition.enabled)					
			return false;
		
		return true;
	}
}
