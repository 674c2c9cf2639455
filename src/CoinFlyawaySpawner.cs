/*
 * Spawns extra coins at a given position, one every 1/15 s, and sends each straight into the
 * flight to the top with the pickup sound. Each request runs as its own coroutine; OnReset stops
 * any that are still running.
 */
using System.Collections;
using UnityEngine;

public class CoinFlyawaySpawner : MonoSingleton<CoinFlyawaySpawner>
{
    private const float SPAWN_RATE = 15f;

    private void OnReset()
    {
		StopAllCoroutines();
    }

    public void Spawn(int count, Vector3 worldPosFrom)
    {
        StartCoroutine(SpawnFlyawayCoins(count, worldPosFrom));
    }

    private IEnumerator SpawnFlyawayCoins(int count, Vector3 worldPosFrom)
    {
        for (int i = 0; i < count; ++i)
        {
            yield return new WaitForSeconds(1f / SPAWN_RATE);
            Coin coin = MonoSingleton<SpawningElements>.Instance.SpawnAndGetCoin(worldPosFrom, null);
            // Flyaway coins sit on no platform, so there is no platform link to clear later.
            coin.parentPlatformScript = null;
            coin.FlyToTop();

            MonoSingleton<GameMenu>.Instance.backgroundPlayer.PlaySound(BackgroundPlayer.EType.CoinPick);
        }
    }
}
