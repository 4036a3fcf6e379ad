/*
 * Asks Windows, through SetThreadExecutionState, to keep the display and system awake from Start
 * until quit, and clears the request when the application quits. The component survives scene
 * loads.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class ScreenAwakeLogic : MonoBehaviour
{
    /// <summary>
    /// Flag values passed to SetThreadExecutionState. ES_CONTINUOUS makes the request hold until it
    /// is changed, rather than resetting the idle timer once.
    /// </summary>
    [FlagsAttribute]
    enum EXECUTION_STATE : uint
    {
        ES_AWAYMODE_REQUIRED = 0x00000040,
        ES_CONTINUOUS = 0x80000000,
        ES_DISPLAY_REQUIRED = 0x00000002,
        ES_SYSTEM_REQUIRED = 0x00000001
    }

    [DllImport("kernel32.dll", EntryPoint = "SetThreadExecutionState")]
    static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

    void Start ()
    {
        DontDestroyOnLoad(this);
        // A return of 0 means the call failed, so it is retried without the away-mode flag.
        if (SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS | EXECUTION_STATE.ES_DISPLAY_REQUIRED | EXECUTION_STATE.ES_SYSTEM_REQUIRED | EXECUTION_STATE.ES_AWAYMODE_REQUIRED) == 0)
        {
            // Away mode cannot be used with Windows XP.
            SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS | EXECUTION_STATE.ES_DISPLAY_REQUIRED | EXECUTION_STATE.ES_SYSTEM_REQUIRED);
        }
    }

    void OnApplicationQuit()
    {
        // Restore normal operation.
        SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS);
    }
}
