/*
 * Hides the cursor at startup and shows it while the application is paused. A static counter of
 * show requests ensures the cursor is hidden only when every show has been matched by a hide. The
 * component survives scene loads.
 */
using UnityEngine;

public class MouseVisibility : MonoBehaviour
{
    private static int _visibilityCounter = 0;

    void Awake()
    {
        DontDestroyOnLoad(this);
        TrySettingCursorVisiblity(false);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        TrySettingCursorVisiblity(pauseStatus);
    }

    /// <summary>
    /// A show increments the counter, and a hide decrements it and hides only at 0. For example,
    /// two shows give 2; the first hide leaves 1 and returns, and the second hides the cursor. A
    /// hide while the cursor is already hidden does nothing.
    /// </summary>
    public static void TrySettingCursorVisiblity(bool isVisible)
    {
        bool curVisibility = Cursor.visible;

        if (curVisibility == false && isVisible)
        {
            _visibilityCounter++;
            SetCursorVisibility(true);
        }
        else if (curVisibility == true && isVisible == false)
        {
            if (_visibilityCounter > 0)
            {
                _visibilityCounter--;
            }

            if (_visibilityCounter > 0)
            {
                return;
            }

            SetCursorVisibility(false);
        }
        else if (curVisibility == true && isVisible)
        {
            _visibilityCounter++;
        }
    }

    private static void SetCursorVisibility(bool isVisible)
    {
        Cursor.visible = isVisible;
    }
}
