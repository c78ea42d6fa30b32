using UnityEngine;

/// <summary>
/// Haptic feedback kinds with fixed integer values from 0 to 6.
/// </summary>
public enum VibrationHapticTypes
{
    Selection = 0,
    Success = 1,
    Warning = 2,
    Failure = 3,
    LightImpact = 4,
    MediumImpact = 5,
    HeavyImpact = 6
}
