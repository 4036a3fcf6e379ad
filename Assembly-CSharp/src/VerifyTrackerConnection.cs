/*
 * Holds the startup scene until the eye tracker is ready, then guards the rest of the game against
 * losing it. Awake subscribes to the resolution-detection event and reads the command line. Until
 * activation, each Update waits for both a connected device and finished detection before loading
 * a later scene. Afterwards it pauses and unpauses the game as the device disappears and returns.
 * The component persists across scene loads, so this second phase keeps running.
 */
using System;
using UnityEngine;

public class VerifyTrackerConnection : MonoBehaviour
{
    public GameObject ErrorMessageCanvas;
    private EyeXHost _eyeXHost;
    private float _timeWithoutTracker;
    private bool _hasActivatedIntro;
    private bool _autoDetectScreenResolutionIsDone;
    private bool _retailCommandLineArgument;

    void Awake()
    {
        AutoDetectScreenResolutionAndQuality.OnDetectionIsDone += AutoDetectScreenResolutionAndQualityOnOnDetectionIsDone;
        EyeXHost.GetInstance().initializeOnStart = true;
        DontDestroyOnLoad(this);

        var args = System.Environment.GetCommandLineArgs();
        foreach (var arg in args)
        {
            // Only an exact "+retail" argument makes startup skip one extra scene.
            if (arg == "+retail")
            {
                _retailCommandLineArgument = true;
            }
        }
    }

    private void AutoDetectScreenResolutionAndQualityOnOnDetectionIsDone(object sender, EventArgs eventArgs)
    {
        _autoDetectScreenResolutionIsDone = true;
    }

    void Start ()
    {
        _eyeXHost = EyeXHost.GetInstance();
	}

	void Update ()
	{
	    if (_hasActivatedIntro == false)
	    {
	        HandleWhenNotActivated();
	    }
	    else if (_hasActivatedIntro)
	    {
            HandleWhenActivated();
        }
    }

    private void HandleWhenActivated()
    {
        switch (_eyeXHost.EyeTrackingDeviceStatus)
        {
            case EyeXDeviceStatus.NoDevices:
            case EyeXDeviceStatus.NoNitro:
            case EyeXDeviceStatus.WrongHardware:
            case EyeXDeviceStatus.Ejected:
                // Checking timeScale makes the pause, cursor change and error canvas happen once
                // per outage rather than every frame, and timeScale 0 is the marker that the
                // DeviceOn branch must resume from.
                if (Time.timeScale == 1)
                {
                    print("Eye tracking device status: " + _eyeXHost.EyeTrackingDeviceStatus);
                    Time.timeScale = 0;
                    MouseVisibility.TrySettingCursorVisiblity(true);
                    ErrorMessageCanvas.SetActive(true);
                }
                break;
            case EyeXDeviceStatus.DeviceOn:
                if (Time.timeScale == 0)
                {
                    Time.timeScale = 1;
                    MouseVisibility.TrySettingCursorVisiblity(false);
                    ErrorMessageCanvas.SetActive(false);
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void HandleWhenNotActivated()
    {
        switch (_eyeXHost.EyeTrackingDeviceStatus)
        {
            case EyeXDeviceStatus.NoDevices:
            case EyeXDeviceStatus.NoNitro:
            case EyeXDeviceStatus.WrongHardware:
            case EyeXDeviceStatus.Ejected:
                // The counter is never reset, so time from separate outages adds up, and the error
                // shows once the total absence exceeds 4 seconds.
                _timeWithoutTracker += Time.deltaTime;
                if (_timeWithoutTracker > 4 && !ErrorMessageCanvas.activeSelf)
                {
                    MouseVisibility.TrySettingCursorVisiblity(true);
                    ErrorMessageCanvas.SetActive(true);
                }
                break;
            case EyeXDeviceStatus.DeviceOn:
                // Both conditions must hold, in either order of arrival; a connected tracker alone
                // waits here each frame until the detection event has fired.
                if (_autoDetectScreenResolutionIsDone)
                {
                    Debug.Log("Has set correct screen bounds and tracking, going to main scene.");
                    // Set before loading, so later frames take the pause and resume handling
                    // instead of loading scenes again.
                    _hasActivatedIntro = true;
                    MouseVisibility.TrySettingCursorVisiblity(false);
                    // If this runs in build index 0, retail goes to index 2 and otherwise to index
                    // 1.
                    if (_retailCommandLineArgument)
                    {
                        ApplicationManager.GetInstance().SkipNextScene();
                    }
                    else
                    {
                        ApplicationManager.GetInstance().GoToNextScene();
                    }

                    if (ErrorMessageCanvas.activeSelf)
                    {
                        ErrorMessageCanvas.SetActive(false);
                    }
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
