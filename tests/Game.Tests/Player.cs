/*
 * Drives the game from inside each xUnit test, with test parallelization turned off for the whole
 * assembly. The constructor resets engine, tracker and cursor-visibility state, routes engine
 * output into Log, registers the scenes, turns the tracker on and loads the requested scene. Run
 * then advances the engine in fixed frame steps. Gaze and Look set where the simulated tracker
 * reports the eyes, and a gazed object is followed on screen every frame until it is replaced.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// Plays the host for one test: a new engine and tracker, the game's scenes as the example builds them (Scenes.cs), frames of 1/60 s.
public class Player
{
    public const float Frame = 1 / 60f;
    public readonly List<string> Log = new List<string>();
    GameObject _followed;

    public Player(int scene)
    {
        EngineHost.Reset();
        EyeXHost.Reset();
        // Sets MouseVisibility's private static counter back to zero, so show/hide calls made in
        // an earlier test cannot keep the cursor visible in this one.
        typeof(MouseVisibility).GetField("_visibilityCounter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        EngineHost.Output = Log.Add;
        Scenes.Register();
        Device.EyeTrackingDeviceStatus = EyeXDeviceStatus.DeviceOn;
        SceneManager.LoadScene(scene);
    }

    public EyeXHost Device => EyeXHost.GetInstance();
    public int Scene => SceneManager.GetActiveScene().buildIndex;
    public bool Logged(string text) => Log.Exists(l => l.Contains(text));

    public void Run(float seconds, Action eachFrame = null)
    {
        // The end sits half a frame early, so Run(0.1f) stops once the clock passes start + 0.1 −
        // 1/120 rather than depending on the last float sum landing on start + 0.1.
        var end = Time.realtimeSinceStartup + seconds - Frame / 2;
        while (Time.realtimeSinceStartup < end && !EngineHost.HasQuit)
        {
            // While an object is followed, its world position is projected through the main camera
            // before each step, so the reported gaze point moves with it.
            if (_followed != null)
            {
                var p = Camera.main.WorldToScreenPoint(_followed.transform.position);
                Device.GazePoint = new Vector2(p.x, p.y);
            }
            EngineHost.Step(Frame);
            eachFrame?.Invoke();
        }
    }

    public void Press(KeyCode key)
    {
        EngineHost.Press(key);
        Run(Frame);
    }

    public void Gaze(GameObject target)
    {
        _followed = Device.GazedObject = target;
        // Clearing the target also clears the point, so the tracker then reports no gaze at all.
        if (target == null) Device.GazePoint = null;
    }

    public void Look(float x, float y)
    {
        _followed = Device.GazedObject = null;
        Device.GazePoint = new Vector2(x, y);
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static MainSceneManager Manager => MainSceneManager.GetInstance();
}
