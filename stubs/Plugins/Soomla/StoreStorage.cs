// Stands in for the Soomla store's on-device storage: balances and equipped goods, kept in PlayerPrefs.
using UnityEngine;

namespace Soomla
{
	/// <summary>
	/// Every change is written through UnityEngine.PlayerPrefs and saved at once, as the store's own
	/// storage is, so balances survive a restart and follow the PlayerPrefs folder (FROG_PREFS_DIR).
	/// Keys: "soomla.balance.ITEMID" (int) and "soomla.equipped.ITEMID" (int 0/1).
	/// </summary>
	internal static class StoreStorage
	{
		private const string BALANCE_PREFIX = "soomla.balance.";

		private const string EQUIPPED_PREFIX = "soomla.equipped.";

		public static int GetBalance(string itemId)
		{
			return PlayerPrefs.GetInt(BALANCE_PREFIX + itemId, 0);
		}

		public static void SetBalance(string itemId, int balance)
		{
			PlayerPrefs.SetInt(BALANCE_PREFIX + itemId, balance);
			PlayerPrefs.Save();
		}

		public static bool IsEquipped(string itemId)
		{
			return PlayerPrefs.GetInt(EQUIPPED_PREFIX + itemId, 0) == 1;
		}

		public static void SetEquipped(string itemId, bool equipped)
		{
			PlayerPrefs.SetInt(EQUIPPED_PREFIX + itemId, equipped ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
