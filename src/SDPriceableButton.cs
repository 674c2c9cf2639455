/*
 * Turns a store button into a coin-priced hat purchase. Start writes the item's price into every
 * child label. A click picks a purchase action by item id and sends it through a coins check,
 * which opens either the confirmation dialog with that action or the buy-coins dialog. Outside the
 * save-me dialog, the button also toggles the store's horizontal scroller while pressed and
 * ignores clicks when store interaction is not allowed.
 */
using UnityEngine;
using System;

public class SDPriceableButton : MonoBehaviour {
	
	[SerializeField]
	private StoreAssets.EAllItemIds itemId;
	[SerializeField]
	private bool inSaveMe;
	
	//microtranzaction cost
	private int itemPrice;

	// Use this for initialization
	private void Start () {

		itemPrice = StoreInterface.instance.GetPrice(itemId.ToString());

		// Passing true includes labels on inactive children, so hidden labels also get the price.
		UILabel[] labels = this.GetComponentsInChildren<UILabel>(true);
		if (labels == null || labels.Length <= 0) {
			throw new ArgumentNullException("No UILabels detected!");
		}

		string itemPriceStr
			= TextFormatting.FormatIntValueToText(itemPrice);

		foreach (var uiLabel in labels) {
			uiLabel.text = itemPriceStr;
		}
	}
	
	private void OnPress(bool isPressed)
	{
		if (!inSaveMe) {
			MonoSingleton<GameMenu>.Instance.SetStoreHorizontalScrollerEnableStateIfNeeded(!isPressed);
		}
	}

	private void OnClick() {
		if (!inSaveMe) {
			if (!MonoSingleton<GameMenu>.Instance.InteractionInStoreAllowed()) {
				return;
			}
		}
		
		Action action
			= null;


		//Select what to buy
		switch (itemId)
		{
			case StoreAssets.EAllItemIds.SombreroHat:
				if (!this.inSaveMe)
				{
					action
						= new Action(StoreInterface.instance.BuyHat);
				}
				else
				{
					action = (() => {
						MonoSingleton<GameMenu>.Instance.BeginHatPurchaseInSaveMeDialog(false);
					});
				}
				break;
			case StoreAssets.EAllItemIds.SombreroHatX5:
				if (!this.inSaveMe)
				{
					action = new Action(StoreInterface.instance.BuyHatX5);
				}
				else
				//continue playing
				{
					action = (() => {
						MonoSingleton<GameMenu>.Instance.BeginHatPurchaseInSaveMeDialog(true);
					});
				}
				break;
		}

		if (action != null) {
			this.OnBuySombreroHat(action);
		}
	}

	private void OnBuySombreroHat(Action callback)
	{
		//You have enough coins?
		if (StoreInterface.instance.GetCoinsCount() >= this.itemPrice) {
			MonoSingleton<GameMenu>.Instance.storeConfirmationDialog.Open(callback);
		} else {
			//If not show how much u need.
			MonoSingleton<GameMenu>.Instance.purchaseCoinsDialog.Open();
		}
	}
}
