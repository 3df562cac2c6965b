/*
 * Shared tuning values for the meteor mode: shot-target weights, damage amounts, random position
 * ranges, counts and thresholds, and animation and display timings.
 */
using UnityEngine;
using Obtero.Common;

public static class MeteorConst
{
    /// <summary>
    /// The three shot-target weights total 100 (50 + 40 + 10).
    /// </summary>
    public static readonly float ShotTargetCenterWeight = 50;
    public static readonly float ShotTargetPlusWeight = 40;
    public static readonly float ShotTargetCrossWeight = 10;

    /// <summary>
    /// A critical hit deals three times the normal damage.
    /// </summary>
    public static readonly int NormalDamage = 1;
    public static readonly int CriticalDamage = 3;

    public static readonly int MeteorPositionRandomRangeX = 100;
    public static readonly int MeteorPositionRandomRangeY = 60;

    /// <summary>
    /// Static initializers run in textual order, so TimeScale must stay declared above every field
    /// that multiplies by it; a field moved above it would read 0, and its value would become 0.
    /// </summary>
    public static readonly float TimeScale = 1f;

    /// <summary>
    /// At TimeScale 1 each scaled value equals its factor, so ShotInterval is 0.1; with TimeScale 2
    /// it would be 0.2.
    /// </summary>
    public static readonly float ShotInterval = 0.1f * TimeScale;

    public static readonly float CoverAutoCloseTime = 3f * TimeScale;

    public static readonly float SideSlideItemsDisplayTime = 1.5f * TimeScale;

    public static readonly float ShotTime = 0.1f * TimeScale;
    public static readonly float FallDownTime = 0.1f * TimeScale;
    public static readonly float FeatherDropTime = 0.2f * TimeScale;
    public static readonly float DropDelay = 0.1f * TimeScale;
    public static readonly float DropPointCenterStopTime = 0.4f * TimeScale;
    public static readonly float DropTime = 0.2f * TimeScale;
    public static readonly float ShootTime = 0.4f * TimeScale;
    public static readonly float TailLifeTime = 0.1f * TimeScale;

    public static readonly float BombEffect = 0.3f * TimeScale;

    public static readonly int SupplyCountMax = 3;
    public static readonly float SupplyDelay = 0.1f * TimeScale;
    public static readonly float FeverDelay = 0.1f * TimeScale;
    public static readonly float FeverRotate = 0.2f * TimeScale;

    public static readonly int ComboDisplayThreshold = 3;
    public static readonly float ComboEulerAngles = 12;
    public static readonly float ComboDisplayDelay = 0.5f * TimeScale;
    public static readonly float ComboDisplayLifeTime = 0.5f * TimeScale;

    /// <summary>
    /// AbilityGaugeUpdateTime, ClearBonusValueDelay, SleepTimeMax and
    /// SleepTimeDisplayLoadingThreshold are not multiplied by TimeScale, so changing it leaves them
    /// as written.
    /// </summary>
    public static readonly float AbilityGaugeUpdateTime = 0.5f;

    public static readonly float ClearBonusValueDelay = 0.2f;

    public static readonly float ComboShootTime = 0.2f * TimeScale;

    public static readonly float DropBossTime = 0.1f * TimeScale;

    public static readonly float ControlGuideDisplayRemainTime = 5f * TimeScale;

    public static readonly float SleepTimeMax = 10f;

    public static readonly float SleepTimeDisplayLoadingThreshold = 1f;
}
