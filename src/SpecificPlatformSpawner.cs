/*
 * Platform spawner with a fixed platform type and a fixed extra on every platform: nothing, a
 * small coin, a big coin or one specific powerup. The static presets are the ready-made variants
 * that the opening and tutorial sequences use. Spawn places the platform through SpawningElements
 * and then attaches the extra to it.
 */
using UnityEngine;

public class SpecificPlatformSpawner : IPlatformSpawner {
  public enum SpecialType
  {
    Empty = 0,
    Coin,
    BigCoin,
    Powerup
  }

  readonly Platform.Type m_platformType;
  readonly SpecialType m_specialType;
  readonly Powerup.Type? m_powerupType;


  public static readonly SpecificPlatformSpawner lilypadSpawnerEmpty =
    new SpecificPlatformSpawner(Platform.Type.Lily, SpecialType.Empty, null);
  public static readonly SpecificPlatformSpawner lilypadSpawnerCoin =
      new SpecificPlatformSpawner(Platform.Type.Lily, SpecialType.Coin, null);
  public static readonly SpecificPlatformSpawner lilypadSpawnerSearose =
      new SpecificPlatformSpawner(Platform.Type.Lily, SpecialType.Powerup, Powerup.Type.Searose);
  public static readonly SpecificPlatformSpawner emptySpawner =
      new SpecificPlatformSpawner(Platform.Type.Empty, SpecialType.Empty, null);
  public static readonly SpecificPlatformSpawner StoneSpawnerEmpty =
      new SpecificPlatformSpawner(Platform.Type.Stone, SpecialType.Empty, null);


  public SpecificPlatformSpawner(Platform.Type platformType, SpecialType specialType, Powerup.Type? powerupType) {
    // A powerup type is required exactly when specialType is Powerup; any other pairing throws, so
    // Spawn can read m_powerupType.Value without a check.
    if ((specialType == SpecialType.Powerup && !powerupType.HasValue) ||
        (specialType != SpecialType.Powerup && powerupType.HasValue)) {
      throw new System.ApplicationException("Bad combination of special type (" + specialType + ") and powerupType " + powerupType);
    }

    m_platformType = platformType;
    m_specialType = specialType;
    m_powerupType = powerupType;
  }

  public Platform Spawn(Vector3 pos, float relativeDistanceFromSpawnerStart) {
    Platform result = SpawningElements.Instance.SpawnPlatform(m_platformType, pos, 0f);

    // Empty has no case, so such platforms are returned bare.
    switch (m_specialType)
    {
      case SpecialType.Coin:
        SpawningElements.Instance.AddSmallCoin(result);
        break;        
      case SpecialType.BigCoin:
        SpawningElements.Instance.AddBigCoin(result);
        break;
      case SpecialType.Powerup:
        SpawningElements.Instance.SpawnPowerup(result, m_powerupType.Value, false);
        break; 
    }

    return result;
  }
}
