/*
 * Draws a toggleable frame-time and frame-rate readout in the top-left corner. Update smooths the
 * frame duration and flips visibility on F12. OnGUI reads that smoothed value on each GUI pass and
 * colors the text by rate.
 */
using UnityEngine;

public class StatsVisualizer : MonoBehaviour
{
    private bool _showStats;
    private float deltaTime = 0.0f;

    void Update()
    {
        // Exponential moving average that weights each new frame at 10%: an average of 0.020 s and
        // a 0.030 s frame give 0.021 s.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        if (Input.GetKeyDown(KeyCode.F12))
        {
            _showStats = !_showStats;
        }
    }

    void OnGUI()
    {
        if (!_showStats)
        {
            return;
        }
        int w = Screen.width, h = Screen.height;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 50);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 50;

        if (fps < 50 && fps > 30)
        {
            style.normal.textColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);
        }
        else if(fps <= 30)
        {
            style.normal.textColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
        }
        else
        { 
            style.normal.textColor = new Color(0.0f, 1.0f, 0.0f, 1.0f);
        }
        GUI.Label(rect, text, style);
    }
}
