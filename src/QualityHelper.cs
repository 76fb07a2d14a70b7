using System;
using UnityEngine;

/// <summary>
/// Picks the device's quality tier once and remembers it across runs.
/// </summary>
public static class QualityHelper
{
    private const string QualityPrefsName = "DeviceQuality";

    public static bool IsQualitySelected
    {
        get { return PlayerPrefs.GetInt(QualityPrefsName, -1) >= 0; }
    }

    public static DeviceQualities DeviceQuality
    {
        get { return (DeviceQualities)Mathf.Max(PlayerPrefs.GetInt(QualityPrefsName, (int)DeviceQualities.High), 0); }
    }

    /// <summary>
    /// The tier follows the device's processor cores: four or more High, two or three Middle, else
    /// LowEnd.
    /// </summary>
    public static void SelectQuality()
    {
        int cores = Environment.ProcessorCount;
        DeviceQualities quality = cores >= 4 ? DeviceQualities.High : (cores >= 2 ? DeviceQualities.Middle : DeviceQualities.LowEnd);
        PlayerPrefs.SetInt(QualityPrefsName, (int)quality);
    }
}
