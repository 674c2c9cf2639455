// Stands in for the Soomla store's static events (subscribed with += and -=).
using System;
using UnityEngine;

namespace Soomla
{
	/// <summary>
	/// The store's events. Balances change at once, inside the call that changed them, but the store
	/// delivers its events as messages: balance and purchase events come on the next frame, market
	/// (billing) answers on a later one (see StoreController). A handler that throws is reported with Debug.LogException and the other handlers
	/// still run, as the store delivers each event as its own message.
	/// </summary>
	public static class Events
	{
		public static Action OnBillingNotSupported;

		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;

		public static Action<VirtualGood, int, int> OnGoodBalanceChanged;

		public static Action<PurchasableVirtualItem> OnItemPurchased;

		public static Action OnMarketItemsRefreshed;

		public static Action<PurchasableVirtualItem> OnMarketPurchase;

		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;

		public static Action<bool> OnRestoreTransactionsFinished;

		public static Action OnRestoreTransactionsStarted;

		public static Action<string> OnUnexpectedErrorInStore;

		internal static void Raise(Action handlers)
		{
			if (handlers == null)
			{
				return;
			}
			foreach (Action handler in handlers.GetInvocationList())
			{
				try
				{
					handler();
				}
				catch (Exception e)
				{
					Report(e);
				}
			}
		}

		internal static void Raise<T>(Action<T> handlers, T arg)
		{
			if (handlers == null)
			{
				return;
			}
			foreach (Action<T> handler in handlers.GetInvocationList())
			{
				try
				{
					handler(arg);
				}
				catch (Exception e)
				{
					Report(e);
				}
			}
		}

		internal static void Raise<T>(Action<T, int, int> handlers, T item, int balance, int amountAdded)
		{
			if (handlers == null)
			{
				return;
			}
			MarketAnswers.Schedule(1, () => RaiseNow(handlers, item, balance, amountAdded));
		}

		private static void RaiseNow<T>(Action<T, int, int> handlers, T item, int balance, int amountAdded)
		{
			foreach (Action<T, int, int> handler in handlers.GetInvocationList())
			{
				try
				{
					handler(item, balance, amountAdded);
				}
				catch (Exception e)
				{
					Report(e);
				}
			}
		}

		private static void Report(Exception e)
		{
			Debug.LogException(e);
		}
	}
}
