// Stands in for the Soomla store's controller: initialization, the market's answers (billing) and restore.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
	/// <summary>
	/// The store on this machine. There is no market: billing answers every real-money purchase
	/// unpaid (OnMarketPurchaseCancelled), restore finds nothing, and the market's product info is the
	/// catalogue's own names with the listed USD prices.
	///
	/// Timing: the market answers through a hidden object's Update, never inside the call:
	/// - MARKET_REFRESH_FRAMES frames after Initialize, every MarketItem gets its market title,
	///   description and price ("$0.99") and OnMarketItemsRefreshed is raised;
	/// - MARKET_ANSWER_FRAMES frames after BuyItem of a market item, OnMarketPurchaseCancelled(item);
	/// - MARKET_ANSWER_FRAMES frames after RestoreTransactions (which raises OnRestoreTransactionsStarted
	///   at once), OnRestoreTransactionsFinished(true).
	/// Initialize drops answers still pending from before.
	///
	/// Test hook: TestMarketPurchasePasses (off by default; no game code nor host sets it). While a test
	/// holds it true, billing answers paid instead: OnMarketPurchase(item), then the item is given
	/// (balance events), then OnItemPurchased(item).
	/// </summary>
	public static class StoreController
	{
		public const int MARKET_REFRESH_FRAMES = 15;

		public const int MARKET_ANSWER_FRAMES = 10;

		/// <summary>
		/// For tests only: when true, billing answers market purchases paid. Read when billing answers.
		/// </summary>
		public static bool TestMarketPurchasePasses;

		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.Load(storeAssets);
			MarketAnswers.Clear();
			foreach (PurchasableVirtualItem item in StoreInfo.MarketItems)
			{
				((PurchaseWithMarket)item.PurchaseType).MarketItem.ClearMarketInfo();
			}
			MarketAnswers.Schedule(MARKET_REFRESH_FRAMES, RefreshMarketItems);
		}

		public static void RestoreTransactions()
		{
			Events.Raise(Events.OnRestoreTransactionsStarted);
			MarketAnswers.Schedule(MARKET_ANSWER_FRAMES, () => Events.Raise(Events.OnRestoreTransactionsFinished, true));
		}

		public static void StartIabServiceInBg()
		{
		}

		public static void StopIabServiceInBg()
		{
		}

		internal static void RequestMarketPurchase(PurchasableVirtualItem item)
		{
			MarketAnswers.Schedule(MARKET_ANSWER_FRAMES, () => AnswerMarketPurchase(item));
		}

		private static void AnswerMarketPurchase(PurchasableVirtualItem item)
		{
			if (!TestMarketPurchasePasses)
			{
				Events.Raise(Events.OnMarketPurchaseCancelled, item);
				return;
			}
			Events.Raise(Events.OnMarketPurchase, item);
			item.Give(1);
			Events.Raise(Events.OnItemPurchased, item);
		}

		private static void RefreshMarketItems()
		{
			foreach (PurchasableVirtualItem item in StoreInfo.MarketItems)
			{
				((PurchaseWithMarket)item.PurchaseType).MarketItem.SetMarketInfo(item.Name, item.Description);
			}
			Events.Raise(Events.OnMarketItemsRefreshed);
		}
	}

	/// <summary>
	/// Answers waiting for a number of frames. A hidden object kept across level loads counts the
	/// frames; it is made again if it was destroyed (e.g. by the engine's reset).
	/// </summary>
	internal class MarketAnswers : MonoBehaviour
	{
		private class Pending
		{
			public int framesLeft;
			public Action answer;
		}

		private static readonly List<Pending> s_pending = new List<Pending>();

		private static MarketAnswers s_runner;

		public static void Schedule(int frames, Action answer)
		{
			s_pending.Add(new Pending { framesLeft = frames, answer = answer });
			if (s_runner == null)
			{
				GameObject go = new GameObject("Soomla Market");
				DontDestroyOnLoad(go);
				s_runner = go.AddComponent<MarketAnswers>();
			}
		}

		public static void Clear()
		{
			s_pending.Clear();
		}

		private void Update()
		{
			List<Pending> due = new List<Pending>();
			foreach (Pending pending in s_pending)
			{
				pending.framesLeft--;
				if (pending.framesLeft <= 0)
				{
					due.Add(pending);
				}
			}
			foreach (Pending pending in due)
			{
				s_pending.Remove(pending);
				pending.answer();
			}
		}
	}
}
