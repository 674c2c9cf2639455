// Stands in for the Soomla store's asset description interface, which the game's StoreAssets implements.
namespace Soomla
{
	public interface IStoreAssets
	{
		int GetVersion();

		VirtualCurrency[] GetCurrencies();

		VirtualGood[] GetGoods();

		VirtualCurrencyPack[] GetCurrencyPacks();

		VirtualCategory[] GetCategories();

		NonConsumableItem[] GetNonConsumableItems();
	}
}
