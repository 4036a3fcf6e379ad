/*
 * Waits for hyperspeed to start, then thrusts this object forward for two seconds, shaped by
 * MovementCurve. It then looks for the overview program under the 32-bit Program Files folder. If
 * the program is found, it fades the canvas to opaque, launches the program and waits for it to
 * exit. The application quits at the end in every case, and a "+retail" argument given to this
 * program is passed on to the launched one.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using UnityEngine;

public class SpaceshipHyperSpeedActivator : MonoBehaviour
{
    public AnimationCurve MovementCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
    public float SpeedMultiplier = 5.0f;

    [SerializeField]
    private CanvasGroup _fadingCanvas;

    private ApplicationManager _applicationManager = null;
    private MainSceneManager _mainSceneManager = null;

    private bool _retailCommandLineArgument = false;

    /// <summary>
    /// Scans the command line in Awake, so the flag is set before Start begins the coroutine.
    /// </summary>
    void Awake()
    {
        string[] args = Environment.GetCommandLineArgs();
        foreach (string arg in args)
        {
            if (arg == "+retail")
            {
                _retailCommandLineArgument = true;
            }
        }
    }

    void Start ()
    {
        _applicationManager = ApplicationManager.GetInstance();
        _mainSceneManager = MainSceneManager.GetInstance();

        StartCoroutine(MainLoop());
    }

    IEnumerator MainLoop()
    {

        // Polls once per frame; MainSceneManager owns this flag.
        while (!_mainSceneManager.StartHyperSpeed)
        {
            yield return null;
        }

        float elapsedTime = 0.0f;
        float duration = 2.0f;

        while (elapsedTime <= duration)
        {
            elapsedTime += Time.deltaTime;

            // Dividing by 1 leaves progress equal to elapsed seconds, so over the two-second loop
            // the curve is sampled from 0 to about 2.
            float progress = elapsedTime / 1.0f;
            float movement = MovementCurve.Evaluate(progress) * SpeedMultiplier;

            transform.position += transform.forward * movement;

            yield return null;
        }

        bool foundOverview = LookForOverview();

        if (foundOverview)
        {
            // The fade finishes before the launch, so the screen is covered while the other
            // program starts.
            yield return StartCoroutine(FadeTo(_fadingCanvas, 1.0f, 1.0f, AnimationCurve.EaseInOut(0f, 0f, 1f, 1f)));

            print("Starting overview..");
            yield return StartCoroutine(HandleIntro());
        }
        else
        {
            print("Could not find the overview.");
        }

        print("Quitting!");
        _applicationManager.Quit();
    }

    bool LookForOverview ()
    {
        // Builds the same path that HandleIntro rebuilds when it launches the program.
        string programFilesx86Path = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
        bool hasFoundOverview = File.Exists(programFilesx86Path + "\\Tobii\\Tobii EyeX Overview\\EyeXOverview.exe");

        return hasFoundOverview;
    }

    /// <summary>
    /// Starts the overview without the shell and yields once per frame until the process exits, so
    /// MainLoop quits only afterwards. A failure to start is logged and ends the wait.
    /// </summary>
    IEnumerator HandleIntro ()
    {
        Process overviewProcess = new Process();

        try
        {
            string programFilesx86Path = Environment.GetEnvironmentVariable("ProgramFiles(x86)");

            overviewProcess.StartInfo.FileName = programFilesx86Path + "\\Tobii\\Tobii EyeX Overview\\EyeXOverview.exe";

            if (_retailCommandLineArgument)
            {
                overviewProcess.StartInfo.Arguments = "+retail";
            }

            overviewProcess.StartInfo.UseShellExecute = false;
            overviewProcess.StartInfo.CreateNoWindow = false;

            overviewProcess.Start();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e.Message);
            overviewProcess.Dispose();
            yield break;
        }


        while (!overviewProcess.HasExited)
        {
            yield return null;
        }

        overviewProcess.Dispose();
    }

    /// <summary>
    /// Moves the group's alpha from its current value to 'to' over duration seconds, shaped by the
    /// curve. For example, from 0 to 1 over 1 s, the ease-in-out curve gives 0.5 at 0.5 s, so alpha
    /// is 0.5.
    /// </summary>
    IEnumerator FadeTo (CanvasGroup canvasGroup, float to, float duration, AnimationCurve animationCurve)
    {
        float startAlphaValue = canvasGroup.alpha;
        float elapsedTime = 0.0f;

        while (elapsedTime <= duration)
        {
            print("Fading");
            elapsedTime += Time.deltaTime;

            float progress = elapsedTime / duration;
            float animationCurveValue = animationCurve.Evaluate(progress);
            float newAlphaValue = Mathf.Lerp(startAlphaValue, to, animationCurveValue);
            canvasGroup.alpha = newAlphaValue;

            yield return null;
        }
    }
}
