using System;
using UnityEngine;

/// <summary>
/// Sets the window to the monitor's resolution and picks the quality level for it, then raises OnDetectionIsDone, which
/// VerifyTrackerConnection waits for before it leaves the first scene.
/// </summary>
public class AutoDetectScreenResolutionAndQuality : MonoBehaviour
{
    public static event EventHandler OnDetectionIsDone;

    public int MinimumWidthForHighestQuality = 1920;

    private void Start()
    {
        var resolution = Screen.currentResolution;
        Screen.SetResolution(resolution.width, resolution.height, true);

        var levels = QualitySettings.names;
        var level = resolution.width >= MinimumWidthForHighestQuality ? levels.Length - 1 : levels.Length / 2;
        QualitySettings.SetQualityLevel(level, true);
        Debug.Log(string.Format("Screen set to {0}x{1}, quality {2}.", resolution.width, resolution.height, levels[level]));

        if (OnDetectionIsDone != null)
        {
            OnDetectionIsDone(this, EventArgs.Empty);
        }
    }
}
