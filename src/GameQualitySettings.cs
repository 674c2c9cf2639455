/*
 * Exposes three visual-effect switches that Init turns on after the base singleton setup; nothing
 * in this class turns them off.
 */
using UnityEngine;

public class GameQualitySettings : MonoSingleton<GameQualitySettings>
{
    public bool EnableWaterWiggle { get; private set; }
    public bool EnableLightRays { get; private set; }
    public bool EnableSparkBugs { get; private set; }

    public override void Init()
    {
        base.Init();
        WorkstationSettings();
    }

    void WorkstationSettings()
    {
        EnableWaterWiggle = true;
        EnableLightRays = true;
        EnableSparkBugs = true;
    }
}
