/*
 * Mirrors purchases of cloud-syncable store items into iCloud key-value prefs and restores them
 * from there. Each item uses the key STORE_ plus the enum name, with a positive int meaning owned.
 * Start subscribes to account and external-change events and runs Resync, and OnReleaseInstance
 * unsubscribes them. Resync and external changes both report an item to StoreInterface only when
 * it is set in the cloud but not owned locally.
 */
using U3DXT.iOS.Data;
using U3DXT.iOS.Native.Foundation;
using UnityEngine;
using System;

public class CloudSync : MonoSingleton<CloudSync>
{
	private const string STORE_ITEM_PREFIX = "STORE_";

	// Use this for initialization
	void Start()
	{
		iCloudPrefs.AccountChanged += OnAccountChanged;
		iCloudPrefs.ValuesChangedExternally += OnValuesChanged;
		Resync();
	}

	protected override void OnReleaseInstance ()
	{
		iCloudPrefs.AccountChanged -= OnAccountChanged;
		iCloudPrefs.ValuesChangedExternally -= OnValuesChanged;
		base.OnReleaseInstance();
	}

	private void Resync ()
	{
        // Local ownership wins: owned items are written up, and only unowned ones are checked
        // against the cloud value.
        foreach (StoreAssets.EAllItemIds item in Enum.GetValues(typeof(StoreAssets.EAllItemIds)))
		{
			if (StoreInterface.instance.IsCloudSyncItem(item)) {
				if (StoreInterface.instance.HasItem(item)) {
					SetItemPurchased(item);
				}
				else if (iCloudPrefs.GetInt(STORE_ITEM_PREFIX + item, 0) > 0) {
					StoreInterface.instance.OnStoreItemExistsInCloud(item);
				}
			}
		}
	}

	private void OnAccountChanged(object sender, EventArgs e)
	{
		Debug.Log ("iCloud account changed to new ID: " + iCloudPrefs.iCloudID);
		Resync();
	}

	private void OnValuesChanged(object sender, iCloudPrefsChangedEventArgs e)
	{
		Debug.Log("iCloud change reason: " + e.reason);
		foreach (iCloudPrefsChange change in e.changes) {
			Debug.Log("Change for " + change.key + ": " + change.oldValue + " -> " + change.newValue);
			if(change.key.StartsWith(STORE_ITEM_PREFIX))
			{
				OnStoreItemChanged(change, e.reason);
			}
		}
	}

    private void OnStoreItemChanged(iCloudPrefsChange change, NSUbiquitousKeyValueStoreChangeReasonValues changeReason)
	{
		// A value of zero or less is ignored, so clearing a key in the cloud never removes a local
		// purchase.
		if (Convert.ToInt32(change.newValue) > 0)
		{
			// Stripping the prefix leaves the enum name that SetItemPurchased wrote, which
			// StringIdToEnum turns back into the item id.
			StoreAssets.EAllItemIds itemId = StoreInterface.StringIdToEnum(change.key.Substring(STORE_ITEM_PREFIX.Length));
			if (!StoreInterface.instance.HasItem(itemId)) {
				StoreInterface.instance.OnStoreItemExistsInCloud(itemId);
			}
		}
	}

	public void SetItemPurchased(StoreAssets.EAllItemIds itemId)
	{
		iCloudPrefs.SetInt(STORE_ITEM_PREFIX + itemId, 1);
	}
}
