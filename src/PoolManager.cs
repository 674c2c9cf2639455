/*
 * Holds the static registry of pool collections keyed by name, plus the names used to look them
 * up. The registry's indexer throws an ApplicationException naming the missing key instead of the
 * base KeyNotFoundException. DeactivateAll despawns every active object in every collection, and
 * OnDestroy empties the registry.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
	public const string POOL_COLLECTION_EFFECTS = "Effects";
	public const string POOL_COLLECTION_PLATFROMS = "Platforms";
	public const string POOL_COLLECTION_POWERUPS = "Powerups";
	public const string POOL_COLLECTION_COINS = "Coins";
    public const string POOL_COLLECTION_OBSTACLES = "Obstacles";
    public const string POOL_COLLECTION_RIVERBED = "Riverbed";
    public const string POOL_COLLECTION_SHORE_GRASS = "ShoreGrass";
    public const string POOL_COLLECTION_SHORE_PLANTS = "ShorePlants";
    public const string POOL_COLLECTION_FISHES = "Fishes";

    /// <summary>
    /// Static, so it lives beyond this component; each PoolCollection adds itself in Awake.
    /// </summary>
    public static PoolCollectionsContainer poolCollections = new PoolCollectionsContainer();

    private void OnDestroy()
    {
        poolCollections.Clear();
    }

    public void DeactivateAll()
    {
        foreach (PoolCollection pc in poolCollections.Values)
        {
            pc.DeactivateAll();
        }
    }

    private void OnEnable()
    {
    }

    public class PoolCollectionsContainer : Dictionary<string, PoolCollection>
    {
        /// <summary>
        /// Hides the base indexer rather than overriding it, so the check applies only to calls
        /// through a PoolCollectionsContainer reference.
        /// </summary>
        public new PoolCollection this[string key]
        {
            get
            {
                if (ContainsKey(key))
                {
                    return base[key];
                }
                throw new System.ApplicationException(
                    string.Format("Pool '{0}' not found! Add appropriate pool to the PoolManager or fix the call.", key));
            }
            set { base[key] = value; }
        }
    }
}
