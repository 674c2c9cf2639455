/*
 * Shared spawning helpers: placing a sidekick platform beside a main one, and deciding whether a
 * freshly spawned platform gets a powerup and which. Platforms with a coin are skipped, and
 * LevelSettings decides whether any powerup is due at the platform's z. The candidates are those
 * allowed for the platform type, minus any the frog already holds. One is then drawn at random,
 * weighted by the per-type frequencies LevelSettings gives for that z.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SpawnerHelper
{
    private static readonly Powerup.Type[] LILYPAD_POWERUPS = new Powerup.Type[]{ Powerup.Type.Searose, Powerup.Type.Dragonfly, Powerup.Type.Duck,
        Powerup.Type.Grasshopper, Powerup.Type.Trampoline, Powerup.Type.Hat, Powerup.Type.Magnet };
    private static readonly Powerup.Type[] STONE_POWERUPS = new Powerup.Type[]{ Powerup.Type.Dragonfly, Powerup.Type.Duck,
        Powerup.Type.Grasshopper, Powerup.Type.Trampoline, Powerup.Type.Hat, Powerup.Type.Magnet };
    /// <summary>
    /// Bubble and SmallCroc have empty lists, so those platforms never get a powerup.
    /// </summary>
    private static readonly Powerup.Type[] BUBBLE_POWERUPS = new Powerup.Type[0];
    private static readonly Powerup.Type[] WOOD_POWERUPS = new Powerup.Type[]{ Powerup.Type.Dragonfly, Powerup.Type.Duck,
        Powerup.Type.Grasshopper, Powerup.Type.Trampoline, Powerup.Type.Hat, Powerup.Type.Magnet };
    private static readonly Powerup.Type[] TURTLE_POWERUPS = new Powerup.Type[]{ Powerup.Type.Dragonfly,
        Powerup.Type.Grasshopper, Powerup.Type.Hat, Powerup.Type.Magnet }; // no Duck, Trampoline
    private static readonly Powerup.Type[] SMALLCROC_POWERUPS = new Powerup.Type[0];

    /// <summary>
    /// Scratch buffer reused by every weighted draw. It is sized to the number of powerup types,
    /// which covers every list since each list holds distinct types.
    /// </summary>
    private static readonly float[] m_freqWorkArray = new float[System.Enum.GetValues(typeof(Powerup.Type)).Length];

    /// <summary>
    /// Picks a sidekick x at least 1.3 from the main platform, on whichever side has more room
    /// inside -2..2, with ties going right. For mainX = 0.5 the left room is 1.2 against 0.2 on the
    /// right, so x is drawn from -2 to -0.8.
    /// </summary>
    public static float SidekickPosition(float mainX)
    {
        float maxXLeft = mainX - 1.3f;
        float maxXRight = mainX + 1.3f;
        float lengthLeftToMain = maxXLeft - -2f;
        float lengthRightToMain = 2f - maxXRight;
        if (lengthLeftToMain > lengthRightToMain)
        {
            return Random.Range(-2f, maxXLeft);
        }
        else
        {
            return Random.Range(maxXRight, 2f);
        }
    }

    public static void SpawnSidekickPlatform(Vector3 mainPlatformPos, IPlatformSpawner sidekickSpawner,
        float sidekickProbability, float relativeDistanceFromSpawnerStart)
    {
        // Probability 1 always spawns, since Random.value never exceeds 1; a null spawner means no
        // sidekick.
        if (sidekickSpawner == null || Random.value > sidekickProbability)
        {
            return;
        }
        Vector3 pos = new Vector3(SidekickPosition(mainPlatformPos.x), mainPlatformPos.y, mainPlatformPos.z);
        sidekickSpawner.Spawn(pos, relativeDistanceFromSpawnerStart);
    }

    public static void SpawnApplicablePowerupIfNeeded(Platform platform)
    {
        if (platform == null)
        {
            return;
        }
        float zPos = platform.transform.position.z;
        // A platform already carrying a coin never gets a powerup as well.
        if (platform.coin != null)
        {
            return;
        }

        if(!LevelSettings.Instance.SpawnAnyPowerup(zPos))
        {
            return;
        }

        Powerup.Type powerupType;
        if (!ChoosePowerupForPlatform(platform.type, zPos, out powerupType))
        {
            return;
        }
        SpawningElements.Instance.SpawnPowerup(platform, powerupType, true);
    }

    private static List<Powerup.Type> GetAvailablePowerups(Platform.Type platformType)
    {
        List<Powerup.Type> result;
        // Each case copies its static array into a new list, so the removals below never alter the
        // shared arrays. A type with no case, such as Empty, throws.
        switch (platformType)
        {
            case Platform.Type.Lily:
                result = new List<Powerup.Type>(LILYPAD_POWERUPS);
                break;
            case Platform.Type.Stone:
                result = new List<Powerup.Type>(STONE_POWERUPS);
                break;
            case Platform.Type.Bubble:
                result = new List<Powerup.Type>(BUBBLE_POWERUPS);
                break;
            case Platform.Type.Wood:
                result = new List<Powerup.Type>(WOOD_POWERUPS);
                break;
            case Platform.Type.Turtle:
                result = new List<Powerup.Type>(TURTLE_POWERUPS);
                break;
            case Platform.Type.SmallCroc:
                result = new List<Powerup.Type>(SMALLCROC_POWERUPS);
                break;
            default:
                throw new System.ApplicationException("Unexpected platform type " + platformType);
        }
        // Hat is withheld while the frog wears one or has any in store, and Grasshopper while
        // grasshopper mode is on.
        if (Frog.Instance.hasHat || StoreInterface.instance.GetHatCount() > 0)
        {
            result.Remove(Powerup.Type.Hat);
        }
        if (Frog.Instance.grasshopperMode)
        {
            result.Remove(Powerup.Type.Grasshopper);
        }
        return result;
    }

    private static bool ChoosePowerupForPlatform(Platform.Type platformType, float zPos, out Powerup.Type powerupType)
    {
        List<Powerup.Type> availablePowerups = GetAvailablePowerups(platformType);

        if (availablePowerups.Count <= 0)
        {
            // The out value must be set even on failure. Duck is only a placeholder, so callers go
            // by the false return.
            powerupType = Powerup.Type.Duck;
            return false;
        }

        float sumFrequency = 0.0f;

        for (int i = 0; i < availablePowerups.Count; i++)
        {
            float freq = LevelSettings.Instance.GetPowerupFrequency(availablePowerups[i], zPos);
            m_freqWorkArray[i] = freq;
            sumFrequency += freq;
        }

        // Weighted draw: frequencies 1, 1 and 2 normalize to 0.25, 0.25 and 0.5, giving cumulative
        // bounds 0.25, 0.5 and 1, so rnd = 0.6 picks the third type.
        for (int i = 0; i < availablePowerups.Count; i++)
        {
            m_freqWorkArray[i] /= sumFrequency;
        }

        float rnd = Random.value;
        float tot = 0.0f;

        for (int i = 0; i < availablePowerups.Count; i++)
        {
            tot += m_freqWorkArray[i];
            if (rnd <= tot)
            {
                powerupType = availablePowerups[i];
                return true;
            }
        }

        powerupType = availablePowerups[0]; // not supposed to reach here
        return true;
    }
}
