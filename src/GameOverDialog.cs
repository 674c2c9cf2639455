/*
 * Drives the end-of-run popup. Show resets the record colours, ranks and lily pads, then counts
 * the run's coins, score and distance up from zero. When each count-in ends, OnCountInFinished
 * compares the value with its record and may raise the shared new-record popup. Show also stores
 * the distance, score and show time in fields. Share messages, share bonuses and the run history
 * written by the home, restart and store buttons all read those fields, so Show must run before
 * any of them. A share first captures a screenshot and then reports a completed post, which can
 * grant bonus coins at most once per 1440 minutes for each share type.
 */
using System;
using System.Collections.Generic;
using U3DXT.iOS.Social;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Скрипт попапа о конце игры.
/// </summary>
public class GameOverDialog : MonoBehaviour {

	/// <summary>
	/// Coins granted by OnPostCompleted when WillGiveCoinsForShare allows a bonus for that share
	/// type.
	/// </summary>
	private const int FREE_COINS_FOR_SHARE = 50;
	private const int MINUTES_BETWEEN_BONUS_FOR_SHARE = 1440; // 24 часа
	private const float countInEffectDuration = 0.6f;
	/// <summary>
	/// Prefix for the player-prefs key; the share type's enum name is appended, so each share type
	/// has its own cooldown timestamp.
	/// </summary>
	private const string LAST_SOCIAL_SHARE_KEY = "code4_";

	[SerializeField]
	private UILabelCountIn coinsValue;
	[SerializeField]
	private UILabelCountInForDistance distValue;
	[SerializeField]
	private UILabelCountIn scoreValue;

	[SerializeField]
	private UIMultiLabel coinsRecordValue;
	[SerializeField]
	private UIMultiLabelForDistance distRecordValue;
	[SerializeField]
	private UIMultiLabel scoreRecordValue;
	[SerializeField]
	private UILabel coinsRecordLabel;
	[SerializeField]
	private UILabel distRecordLabel;
	[SerializeField]
	private UILabel scoreRecordLabel;
	/// <summary>
	/// Applied to a record caption only when the run beats that record; Show restores the normal
	/// colour each time.
	/// </summary>
	[SerializeField] private Color recordLabelRecrodColor = Color.green;

	[SerializeField]
	private UIMultiLabel coinsRankValue;
	[SerializeField]
	private UIMultiLabel distRankValue;
	[SerializeField]
	private UIMultiLabel scoreRankValue;

	[SerializeField]
	private UILabel playerNameLabel;
	[SerializeField]
	private UIInput playerNameInput;

	[SerializeField]
	private GameObject newRecordObject;

	[SerializeField]
	private FloatingLilypadObject lilypadRankScore;
	[SerializeField]
	private FloatingLilypadObject lilypadRankDistance;
	[SerializeField]
	private FloatingLilypadObject lilypadRankCoins;
	[SerializeField]
	private FloatingLilypadObject lilypadGameOver;

	[SerializeField]
	private SDIAPProductInGameOverButton purchaseItem;

	/// <summary>
	/// Set in Show; used for the share message and the run-history entry.
	/// </summary>
	private int m_distance;
	private int m_score;
	/// <summary>
	/// Passed to OnRunFinish as the run's timestamp, so the moment the dialog opened is what gets
	/// recorded.
	/// </summary>
	private DateTime m_showTimestamp;
	/// <summary>
	/// Captured from coinsRecordLabel in Awake and used as the normal colour for all three record
	/// captions.
	/// </summary>
	private Color m_normalRecordLabelColor;
	/// <summary>
	/// Owned by this dialog: it is destroyed when a new screenshot replaces it or when a post or
	/// share completes.
	/// </summary>
	private Texture2D m_screenshot;
	/// <summary>
	/// Set by OnShareButtonClick and read in OnPostCompleted, so a post has to follow a
	/// share-button click.
	/// </summary>
	private ShareButton m_currentShareButton;

	[SerializeField]
	private GameObject shareBoard;

	/// <summary>
	/// Reads the colour before Show can recolour the label, so the saved value is the design-time
	/// colour.
	/// </summary>
	private void Awake() {
		m_normalRecordLabelColor = coinsRecordLabel.color;
	}

	private void OnDestroy() {
	}

	/// <summary>
	/// The list can't be empty because both sombrero ids are always added, so the random index is
	/// always valid. Each booster adds its next upgrade only if GetNextUpgrade gives something
	/// other than NONE.
	/// </summary>
	private StoreAssets.EAllItemIds ChooseProposeItemId() {
		List<StoreAssets.EAllItemIds> availableIds = new List<StoreAssets.EAllItemIds>();

		// Все монетные паки
		availableIds.AddRange(StoreAssets.GetCoinPacksIds());

		// Sombrero
		availableIds.Add(StoreAssets.EAllItemIds.SombreroHat);
		availableIds.Add(StoreAssets.EAllItemIds.SombreroHatX5);

		// Все апгрейды усилений, доступные для покупки
		foreach (StoreAssets.EVirtualUpgradableItems booster in Enum.GetValues(typeof(StoreAssets.EVirtualUpgradableItems))) {
			StoreAssets.EAllItemIds upgradeId = StoreInterface.instance.GetNextUpgrade(booster);
			if (upgradeId != StoreAssets.EAllItemIds.NONE) {
				availableIds.Add(upgradeId);
			}
		}

		// Random
		int rndIndex = Random.Range(0, availableIds.Count);
		// Random.Range with ints excludes the upper bound, e.g. 5 entries give an index from 0 to
		// 4.
		return availableIds[rndIndex];
	}

	public void Show(int coins, int coinsRecord, int distance, int distanceRecord, int score, int scoreRecord) {
		gameObject.SetActiveRecursively(true);
		shareBoard.SetActiveRecursively(false);

		// Скрыть все лилипады
		lilypadRankCoins.Hide();
		lilypadRankDistance.Hide();
		lilypadRankScore.Hide();
		lilypadGameOver.Hide();

		// Clear any default name when the name field is focused.
		playerNameLabel.text = MonoSingleton<LocalRunsHistoryScript>.Instance.GetPlayerName();

		// Скрываем клавиатуру
		TouchScreenKeyboard.hideInput = true;

		m_distance = distance;
		m_score = score;
		// Records the current time as the run's timestamp for StoreRunHistory.
		m_showTimestamp = DateTime.Now;

		// Цвета надписей "Record"
		coinsRecordLabel.color = m_normalRecordLabelColor;
		distRecordLabel.color = m_normalRecordLabelColor;
		scoreRecordLabel.color = m_normalRecordLabelColor;

		// Записи
		coinsRecordValue.SetText(coinsRecord);
		scoreRecordValue.SetText(scoreRecord);
		distRecordValue.SetText(distanceRecord);

		// Результаты с анимацией
		coinsValue.SetValue(0, coins, countInEffectDuration, 0f,
		                    delegate { OnCountInFinished(coins, coinsRecord, coinsRecordValue, coinsRecordLabel); });
		// Each finish callback fires from the label's Update, after this method returns. That is
		// why hiding newRecordObject a few lines below still happens before any new-record popup.
		scoreValue.SetValue(0, score, countInEffectDuration, 0f,
		                    delegate { OnCountInFinished(score, scoreRecord, scoreRecordValue, scoreRecordLabel); });
		distValue.SetValue(0, distance, countInEffectDuration, 0f,
		                   delegate { OnCountInFinished(distance, distanceRecord, distRecordValue, distRecordLabel); });

		// Hidden here so ShowNewRecordPopup's active check starts fresh for each run.
		newRecordObject.SetActiveRecursively(false);
		
		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();

		// Скрыть ранги
		string strUnknown = Language.Get("GAMEOVER_RANK_UNKNOWN");
		// Ranks show a placeholder until the leaderboard callback replaces them. If the player is
		// not authenticated, the placeholder stays.
		coinsRankValue.SetText(strUnknown);
		distRankValue.SetText(strUnknown);
		scoreRankValue.SetText(strUnknown);

		StoreInterface.instance.OnStoreUIShown();

		// Получение рангов в игровом центре
		if (GameCenter.Instance.isAuthenticated) {
			GameCenter.Instance.GetSelfLeaderboardsScores(OnSelfLeaderboardScoresReceived);
		}

		// Выбрать случайный продукт для продажи в Store
		purchaseItem.itemId = ChooseProposeItemId();
	}

	/// <summary>
	/// Drops the ranks if the dialog was hidden before they arrived.
	/// </summary>
	private void OnSelfLeaderboardScoresReceived(GameCenter.SelfLeaderboardsRanks ranks) {
		if (!gameObject.active) {
			return;
		}

		coinsRankValue.SetText(ranks.rankCoins.ToString());
		distRankValue.SetText(ranks.rankDistance.ToString());
		scoreRankValue.SetText(ranks.rankScore.ToString());

		UIEffectZoomExplode.RunFor(coinsRankValue.gameObject);
		UIEffectZoomExplode.RunFor(distRankValue.gameObject);
		UIEffectZoomExplode.RunFor(scoreRankValue.gameObject);
	}

	/// <summary>
	/// Only a strictly greater value counts. For example, a score of 1200 against a record of 1000
	/// shows 1200 as the record, turns the caption green and shows the popup, while 1000 against
	/// 1000 changes nothing.
	/// </summary>
	private void OnCountInFinished(int value, int record, UIMultiLabel recordValueLabel, UILabel recordLabel) {
		if (value <= record) {
			return;
		}

		// Эффект при растяжении текста
		recordValueLabel.SetText(value);
		UIEffectZoomExplode.RunFor(recordValueLabel.gameObject);

		recordLabel.color = recordLabelRecrodColor;

		// Показать новый рекорд
		ShowNewRecordPopup();
	}

	/// <summary>
	/// Показать попап о новом рекорде.
	/// </summary>
	private void ShowNewRecordPopup() {
		// Several records can be beaten in one run, so this guard plays the sound and particles
		// once per Show.
		if (newRecordObject.active) {
			return;
		}

		// Эффект звука
		BackgroundPlayer bp = GameMenu.Instance.backgroundPlayer;
		bp.soundSource.PlayOneShot(bp.record);

		// Эффект показа
		newRecordObject.SetActiveRecursively(true);
		ParticleSystem ps = newRecordObject.GetComponentInChildren<ParticleSystem>();
		if (ps == null) {
			// The popup needs a particle system among its children; without one this throws.
			throw new ApplicationException("No particle effect found in newRecordObject's children!");
		}
		ps.Play();
	}


	/// <summary>
	/// Sends only text and doesn't set m_currentShareButton.
	/// </summary>
	private void OnCommonShareButtonClick() {
		AndroidTools.ShareText(GetSharedMessage(), "My Splash Dash distance");
	}

	/// <summary>
	/// Remembers the pressed button, which OnPostCompleted reads, and requests the screenshot that
	/// is shared.
	/// </summary>
	private void OnShareButtonClick(GameObject sender) {
		// Фокус на кнопке
		m_currentShareButton = sender.GetComponent<ShareButton>();
		Camera.main.GetComponent<ScreenshotCapturer>().RequestScreenshot(OnScreenshotCaptured);
	}

	/// <summary>
	/// Frees the previous screenshot before keeping the new one, so at most one capture is held.
	/// </summary>
	private void OnScreenshotCaptured(Texture2D screenshot) {
		if (m_screenshot != null) {
			Destroy(m_screenshot);
			m_screenshot = null;
			GC.Collect();
		}

		m_screenshot = screenshot;
		Share();
	}

	private string GetSharedMessage() {
		string message = Language.Get("TWITTER_MESSAGE_FORMAT");
		return string.Format(message, TextFormatting.FormatIntValueToText(m_distance));
	}

	/// <summary>
	/// Reports a completed post right away, which leads straight into the bonus logic.
	/// </summary>
	private void Share() {
		OnPostCompleted(null, new PostCompletedEventArgs(true));
	}

	private void OnNameChanged() {
		MonoSingleton<LocalRunsHistoryScript>.Instance.SetPlayerName(playerNameInput.text);
	}

	private void OnFocusNameInput() {
		// Clears the text when it still reads the literal "Player", so the player can type a name
		// without deleting it first.
		if ("Player".Equals(playerNameInput.text)) {
			playerNameInput.text = string.Empty;
			playerNameLabel.text = string.Empty;
		}
	}

	private void OnClearNameClick() {
		playerNameInput.text = string.Empty;
		playerNameLabel.text = string.Empty;
		// Moves input focus to the emptied name field.
		UICamera.selectedObject = playerNameInput.gameObject;
	}

	private void OnShareCompleted(object sender, ShareCompletedEventArgs e) {
		Debug.Log("Share to " + e.activityType + " completed: " + e.completed);

		if (m_screenshot != null) {
			Destroy(m_screenshot);
			m_screenshot = null;
			GC.Collect();
		}
	}


	private void OnPostCompleted (object sender, PostCompletedEventArgs e)
	{
		Debug.Log ("Post completed: " + e.completed);

		if (e.completed) {
			// Throws if no share button was clicked first, because m_currentShareButton would
			// still be null.
			ShareButton.ShareType shareType = m_currentShareButton.shareType;
			MonoSingleton<AnalyticsInterface>.Instance.OnSocialShare(shareType.ToString());

			// Раздача бонусных монет
			if (WillGiveCoinsForShare(shareType)) {
				// Bonus branch: grant the coins, update the coin display, play the sound, then
				// stamp the cooldown so the next check fails for 1440 minutes.
				Debug.Log("Give bonus coins");
	
				// Данные
				StoreInterface.instance.GiveFreeCoins(FREE_COINS_FOR_SHARE);
	
				// Графика
				GameMenu.Instance.AdjustCoinsCountMenu(FREE_COINS_FOR_SHARE);
	
				// Звук
				GameMenu.Instance.backgroundPlayer.PlaySound(BackgroundPlayer.EType.FreeCoins);
	
				// Зафиксировать обмен
				MarkGiveCoinsForShare(shareType);
			}
	
			//обновление иконки монеты
			m_currentShareButton.UpdateCoinsIconState();
		}

		// The screenshot is released whether or not the post completed.
		if (m_screenshot != null) {
			Destroy(m_screenshot);
			m_screenshot = null;
			GC.Collect();
		}
	}


	/// <summary>
	/// Called by each exit button before the level restarts, so every way out of the dialog saves
	/// the run once.
	/// </summary>
	private void StoreRunHistory() {
		LocalRunsHistoryScript.Instance.OnRunFinish(m_distance, m_score, m_showTimestamp);
	}

	/// <summary>
	/// The three exit handlers differ only in the startup mode passed to RestartLevel.
	/// </summary>
	private void OnHomeButtonClicked() {
		StoreRunHistory();
		StoreInterface.instance.OnStoreUIHidden();
		GameMenu.Instance.RestartLevel(MainMenu.EStartupMode.Sitting);
	}

	private void OnRestartButtonClicked() {
		StoreRunHistory();
		StoreInterface.instance.OnStoreUIHidden();
		GameMenu.Instance.RestartLevel(MainMenu.EStartupMode.Jumping);
	}

	private void OnStoreButtonClicked() {
		StoreRunHistory();
		StoreInterface.instance.OnStoreUIHidden();
		GameMenu.Instance.RestartLevel(MainMenu.EStartupMode.Shopping);
	}

	private void OnLilypadClicked() {
		GameCenter.Instance.ShowLeaderboardsUI();
	}

	private void OnScoreBoardClick() {
		GameCenter.Instance.ShowLeaderboardsUI();
	}


	private void OnPurchaseItemClicked() {
		StoreAssets.EAllItemIds itemId = purchaseItem.itemId;
		StoreAssets.ItemDetails itemDetails = StoreAssets.GetItemDetails(itemId);

		// Real-money items are bought directly. Coin items need enough coins: with 300 coins a
		// 250-coin item opens the confirmation dialog, while with 200 coins the purchase-coins
		// dialog opens instead.
		if (itemDetails.isRealMoneyPurchase) {
			StoreInterface.instance.BuyItem(itemId);
		} else {
			int priceInCoins = itemDetails.priceInCoins;
			if (StoreInterface.instance.GetCoinsCount() >= priceInCoins) {
				// Денег хватает - предложить купить за них
				GameMenu.Instance.storeConfirmationDialog.Open(OnPurchaseItemForCoinsConfirmed);
			} else {
				// Денег не хватает - предложить выбрать коин пак
				GameMenu.Instance.purchaseCoinsDialog.Open();
			}
		}
	}

	/// <summary>
	/// After a confirmed purchase, a new random item is chosen for the offer.
	/// </summary>
	private void OnPurchaseItemForCoinsConfirmed() {
		StoreInterface.instance.BuyItem(purchaseItem.itemId);
		// Выбрать ДРУГОЙ случайный продукт для продажи в Store
		purchaseItem.itemId = ChooseProposeItemId();
	}

	public bool WillGiveCoinsForShare(ShareButton.ShareType shareType) {
		string key = LAST_SOCIAL_SHARE_KEY + shareType;
		// With no stored timestamp the default DateTime(0) is used, so the first share of each
		// type always earns the bonus.
		DateTime lastSocialShareAt = PlayerPrefKeys.GetTimestamp(key, new DateTime(0));

		// For example, after a bonus at 10:00, the next one for that type is allowed from 10:00
		// the following day.
		return DateTime.Now >= lastSocialShareAt.AddMinutes(MINUTES_BETWEEN_BONUS_FOR_SHARE);
	}

	private void MarkGiveCoinsForShare(ShareButton.ShareType shareType) {
		string key = LAST_SOCIAL_SHARE_KEY + shareType;
		PlayerPrefKeys.SetTimestamp(key, DateTime.Now);
	}
}
