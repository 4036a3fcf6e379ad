// Does the Unity engine's part for the game's scripts: builds the scenes (Scenes.cs), reads timed lines from standard input,
// plays the eye tracker and the keyboard, steps frames at 60 per second and prints what the game shows and plays.
//
// Input, one command a line, each at a time in seconds since the start (lines starting with # are skipped):
//   <time> status <NoDevices|NoNitro|WrongHardware|Ejected|DeviceOn>   the tracker's status
//   <time> gaze <object name>    the user looks at that object (the gaze point follows it on the screen)
//   <time> look <x> <y>          the user looks at that screen point, in pixels from the bottom left, at no object
//   <time> away                  the user looks away from the screen
//   <time> key <Return|Space|Escape|F12>   the key goes down in the next frame
//   <time> pause | resume        the application loses or regains focus
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// One engine step is a sixtieth of a second, so commands take effect only at frame boundaries.
    /// </summary>
    const float FrameTime = 1 / 60f;
    /// <summary>
    /// Once input runs out, frames keep being stepped until the game quits or the engine clock
    /// reaches 600 seconds.
    /// </summary>
    const float TimeLimit = 600;
    /// <summary>
    /// The object named by the last gaze command; each Frame projects it to the screen again, so
    /// the gaze point follows it as the camera moves. The look and away commands clear it.
    /// </summary>
    static GameObject _followed;
    /// <summary>
    /// Last printed value per watch name, so Frame prints only changes; the Explosion watch also
    /// reads it to tell "gone" from never seen.
    /// </summary>
    static readonly Dictionary<string, string> Shown = new Dictionary<string, string>();

    static int Main()
    {
        // Each output line is prefixed with the engine clock, seven characters wide with two
        // decimals, e.g. "   1.50  Cursor: hidden".
        EngineHost.Output = s => Console.WriteLine("{0,7:0.00}  {1}", Time.realtimeSinceStartup, s);
        // The handler indexes Scenes.Names, so only build indexes 0 to 3 have a name.
        EngineHost.SceneLoaded += i => EngineHost.Output("Scene " + i + " loaded: " + Scenes.Names[i]);
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);

        string line;
        // Reading stops at end of input or as soon as the game has quit; any lines left are
        // ignored.
        while ((line = Console.ReadLine()) != null && !EngineHost.HasQuit)
        {
            // At most three parts: time, command and the rest of the line, so "look 100 200" keeps
            // "100 200" as one argument.
            var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines, lines with only a time and lines starting with # are skipped.
            if (words.Length < 2 || words[0].StartsWith("#")) continue;
            // Parsed with the invariant culture, so "1.5" reads the same on every locale; a
            // malformed time throws and ends the program.
            var at = float.Parse(words[0], CultureInfo.InvariantCulture);
            while (Time.realtimeSinceStartup < at - FrameTime / 2 && !EngineHost.HasQuit) Frame();
            // Frames were stepped while the clock stayed below the command time minus half a
            // frame: for time 1.0 stepping stops once the clock reaches about 0.9917. Commands
            // with the same time are applied in input order between the same two frames.
            Apply(words[1], words.Length > 2 ? words[2] : "");
        }
        while (!EngineHost.HasQuit && Time.realtimeSinceStartup < TimeLimit) Frame();
        EngineHost.Output(EngineHost.HasQuit ? "The game quit." : "Stopped: the game did not quit.");
        // The exit code is 0 whether or not the game quit.
        return 0;
    }

    static void Apply(string command, string argument)
    {
        // The same shared instance that GazeAwareComponent and the gaze-point providers read, so
        // changes here reach the game's scripts.
        var device = EyeXHost.GetInstance();
        EngineHost.Output("> " + command + " " + argument);
        switch (command)
        {
            // Enum.Parse is case-sensitive here, and an unknown status name throws
            // ArgumentException.
            case "status": device.EyeTrackingDeviceStatus = (EyeXDeviceStatus)Enum.Parse(typeof(EyeXDeviceStatus), argument); break;
            case "gaze":
                // When no object has that name both fields become null, and the gaze point keeps
                // its last value.
                _followed = device.GazedObject = GameObject.Find(argument);
                if (_followed == null) EngineHost.Output("No object " + argument);
                break;
            case "look":
                // Two numbers separated by single spaces are expected; fewer throw when indexed,
                // and any extra numbers are ignored.
                var xy = argument.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                // Clearing the followed object keeps Frame from overwriting this fixed point.
                _followed = device.GazedObject = null;
                device.GazePoint = new Vector2(xy[0], xy[1]);
                break;
            // A null gaze point makes the providers report an invalid sample.
            case "away": _followed = device.GazedObject = null; device.GazePoint = null; break;
            case "key": EngineHost.Press((KeyCode)Enum.Parse(typeof(KeyCode), argument)); break;
            case "pause": EngineHost.Pause(true); break;
            case "resume": EngineHost.Pause(false); break;
            // An unknown command throws and ends the run.
            default: throw new ArgumentException("Unknown command " + command);
        }
    }

    static void Frame()
    {
        // Without a followed object or a main camera the gaze point is left as the last command
        // set it.
        if (_followed != null && Camera.main != null)
        {
            // WorldToScreenPoint returns pixels from the bottom left, with z as the depth in front
            // of the camera.
            var p = Camera.main.WorldToScreenPoint(_followed.transform.position);
            // An object behind the camera (z not above 0) puts the gaze at the screen centre, e.g.
            // (960, 540) on a 1920 by 1080 screen.
            EyeXHost.GetInstance().GazePoint = p.z > 0 ? new Vector2(p.x, p.y) : new Vector2(Screen.width / 2f, Screen.height / 2f);
        }
        // The gaze point is updated before the step so the scripts see this frame's position.
        EngineHost.Step(FrameTime);
        foreach (var watch in Watches)
        {
            string value;
            // A watch whose object is missing throws NullReferenceException and counts as absent;
            // any other exception is not caught here.
            try { value = watch.Value(); }
            catch (NullReferenceException) { value = null; }
            // A null value neither prints nor replaces the stored one, so something that
            // disappears and returns unchanged is not printed again.
            if (value == null || (Shown.TryGetValue(watch.Key, out var old) && old == value)) continue;
            Shown[watch.Key] = value;
            EngineHost.Output(watch.Key + ": " + value);
        }
    }

    /// <summary>
    /// When no object has the name, calling GetComponent on null throws NullReferenceException,
    /// which Frame treats as absent.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Rounds to the nearest half: 0.8 gives 1.6, rounded to 2, so 1.0; 0.74 gives 1.48, rounded to
    /// 1, so 0.5.
    /// </summary>
    static double Half(float x) => Math.Round(x * 2) / 2;
    static string OnOff(bool on) => on ? "on" : "off";
    /// <summary>
    /// Reads a private instance field by reflection; a wrong name gives a null FieldInfo, so
    /// GetValue throws NullReferenceException and the watch counts as absent.
    /// </summary>
    static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    /// What the screen shows, each printed when it changes; null where the scene has no such thing.
    static readonly Dictionary<string, Func<string>> Watches = new Dictionary<string, Func<string>>
    {
        ["Cursor"] = () => Cursor.visible ? "visible" : "hidden",
        ["Tracker error screen"] = () => OnOff(Scenes.ErrorCanvas.activeSelf),
        ["Pause message"] = () => OnOff(Scenes.PauseMessage.activeSelf),
        ["Time scale"] = () => Time.timeScale.ToString(CultureInfo.InvariantCulture),
        ["How-to-exit text"] = () => Find<Text>("HowToExitText").color.a > 0.5f ? "shown" + (Find<Text>("HowToExitText").font != null ? " in the branding font" : "") : "hidden",
        ["Logo"] = () => Find<Image>("Logo").color.a > 0.5f ? "shown" : "hidden",
        ["Intro star streak"] = () => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 2 ? null
            : (Mathf.Floor(-Find<LineRenderer>("Star: 0").GetPosition(1).z / 10) * 10).ToString(CultureInfo.InvariantCulture),
        ["HUD"] = () => Find<TextMesh>("HUD").text.Replace("\n", " / "),
        ["Camera field of view"] = () => ((float)Math.Round(Find<Camera>("Main Camera").fieldOfView / 10) * 10).ToString(CultureInfo.InvariantCulture),
        ["Camera"] = () =>
        {
            // The camera's unit forward direction in world space.
            var f = Find<Transform>("Main Camera").forward;
            // Yaw is atan2(x, z) and pitch is minus asin(y), both in degrees rounded to 15:
            // forward (0, 0, 1) gives yaw 0, pitch 0, and looking upward gives a negative pitch.
            return string.Format("yaw {0:0}, pitch {1:0}", Math.Round(Math.Atan2(f.x, f.z) * 180 / Math.PI / 15) * 15, Math.Round(-Math.Asin(f.y) * 180 / Math.PI / 15) * 15);
        },
        ["Camera in head position"] = () => Vector3.Distance(Find<Transform>("Main Camera").localPosition, new Vector3(0, 0.6f, 0)) < 0.01f ? "yes" : null,
        ["Free view"] = () => OnOff(Find<FirstPersonFreeView>("Main Camera").enabled),
        ["Image effects"] = () => Find<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>("Main Camera") == null ? "removed" : "on",
        ["Crosshair"] = () => Find<CanvasGroup>("Crosshair").alpha > 0.5f ? "shown" : "hidden",
        ["Crosshair text"] = () => Find<CanvasGroup>("CrosshairText").alpha > 0.5f ? "shown" : "hidden",
        ["Laser beam"] = () =>
        {
            // A null beam throws on the next line and is treated as absent.
            var beam = (LineRenderer)Field(Find<LaserCannon>("Main Camera"), "_instantiatedLaserBeam");
            // The beam counts as on only while its renderer is enabled and its object is active.
            return OnOff(beam.enabled && beam.gameObject.activeSelf);
        },
        ["Asteroids shot"] = () => UnityEngine.Object.FindObjectOfType<MainSceneManager>().AsteroidsShotCounter.ToString(),
        ["Explosion"] = () => GameObject.Find("Explosion(Clone)") != null ? "burning" : Shown.ContainsKey("Explosion") ? "gone" : null,
        ["Exit button"] = () => Find<Light>("ExitButtonLight").intensity > 0.5f ? "lit" : "dark",
        ["Exit button text"] = () => Find<Text>("SecondExitButtonText").enabled ? "second" : "first",
        ["Exit button pressed"] = () => UnityEngine.Object.FindObjectOfType<MainSceneManager>().ExitButtonIsPressed ? "yes" : null,
        ["Hyper speed"] = () => UnityEngine.Object.FindObjectOfType<MainSceneManager>().StartHyperSpeed ? "started" : null,
        ["Hologram"] = () => string.Format(CultureInfo.InvariantCulture, "scale {0:0.0}, light {1:0.0}, wire alpha {2:0.0}, spin {3}",
            Half(Find<Transform>("MiniMapSaturnus").localScale.x), Half(Find<Light>("HologramPointLight").intensity),
            Half(Find<Renderer>("MiniMapSaturnus").material.GetColor("_WireColor").a), Find<Rigidbody>("MiniMapSaturnus").angularVelocity.z),
        ["Radar"] = () => Find<Renderer>("Radar").material.color.g < 0.5f ? "red" : "white",
        ["Branding"] = () => string.Format("logo {0}, exit button {1}, poster font size {2}", Find<Image>("Logo").sprite?.name ?? "none",
            Find<ExitButtonAnimated>("exitButtonHolder").ActiveColor, Find<TextMesh>("3Dtext").fontSize),
        ["Stars"] = () => Find<MeshRenderer>("Star: 0").enabled ? "points" : "streaks",
        ["Ship"] = () => "z " + Mathf.Floor(Find<Transform>("Ship").position.z / 100) * 100,
        ["Overlay"] = () => EngineHost.Drawn.Count == 0 ? "off" : string.Join(", ", EngineHost.Drawn),
    };
}
