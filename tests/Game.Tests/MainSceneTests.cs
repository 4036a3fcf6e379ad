/*
 * Plays the main scene through the Player and EngineHost helpers: each test advances scene time
 * with Run, steers the gaze and presses keys, then checks components found by name, the shared
 * Player.Manager state and the lines the player's log records. Yaw and Pitch turn a camera's
 * forward vector into degrees for the view tests. Tests that need files on disk build them in a
 * fresh temporary folder and remove them in finally, along with any environment variable or
 * working directory they change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// The main scene's jobs, on the scene that the example builds.
public class MainSceneTests
{
    /// <summary>
    /// Yaw is 0 facing +z and grows toward +x: a forward of (1, 0, 1) normalised gives 45. Pitch is
    /// positive when looking down, so a forward y of -0.5 gives 30.
    /// </summary>
    static float Yaw(Transform t) => (float)(Math.Atan2(t.forward.x, t.forward.z) * 180 / Math.PI);
    static float Pitch(Transform t) => (float)(Math.Asin(-t.forward.y) * 180 / Math.PI);

    [Fact]
    public void Hud_ShowsItsMessagesInOrder_SkippingAQuestAlreadyDone_ThenTheExitMessage()
    {
        var player = new Player(3);
        player.Run(Player.Frame);
        var hud = Player.Find<TextMesh>("HUD");
        var texts = new List<string>();
        // Gazing at the Sun first completes its quest, so the message for it is expected to be
        // skipped among the seven.
        player.Gaze(GameObject.Find("Sun"));
        // The callback keeps each HUD text that differs from the last one kept; while the list is
        // empty, the text is compared against an empty string.
        player.Run(55, () => { if (hud.text != (texts.LastOrDefault() ?? "")) texts.Add(hud.text); });
        var expected = new[] { "Hi, pilot!", "The autopilot is on.", "Look around", "hit the space", "Alert!", "Leaving the asteroid belt.", "exit button" };
        Assert.Equal(expected.Length, texts.Count);
        // Each recorded text must contain its fragment at the same position, so both order and
        // count are checked.
        for (var i = 0; i < expected.Length; i++) Assert.Contains(expected[i], texts[i]);
        Assert.True(Player.Manager.HeadMountMessageHasBeenActivated);

        // HUD sounds are counted before the exit; the exit message must appear without any new
        // sound from HUD.
        var sounds = player.Log.Count(l => l.EndsWith("from HUD"));
        Player.Manager.ExitButtonIsPressed = true;
        player.Run(2.5f);
        Assert.Equal("Leaving the game.\nEntering hyperspace.", hud.text);
        Assert.Equal(sounds, player.Log.Count(l => l.EndsWith("from HUD")));
    }

    [Fact]
    public void HeadMount_MovesTheCameraToTheHead_UnlocksIt_AndHandsOverToFreeView()
    {
        var player = new Player(3);
        // Subscribed before the first Run so FinalRotation is set when the scene loads, before the
        // camera moves toward the head.
        EngineHost.SceneLoaded += i => Player.Find<MoveCameraToHeadPosition>("Main Camera").FinalRotation = new Vector3(10, 20, 0);
        player.Run(2.1f);
        var camera = GameObject.Find("Main Camera");
        Assert.Equal(60, camera.GetComponent<Camera>().fieldOfView, 1);
        Assert.True(camera.GetComponent<FirstPersonFreeView>().enabled);
        player.Run(3);
        Assert.True(Player.Manager.HeadMountMessageHasBeenActivated);
        player.Run(3.1f);
        // By then the camera sits 0.6 above its parent and the component that moved it is gone.
        Assert.Equal(0.6f, camera.transform.localPosition.y, 2);
        Assert.Null(camera.GetComponent<MoveCameraToHeadPosition>());

        player.Run(5);
        Assert.True(camera.GetComponent<FirstPersonFreeView>().enabled);
        Assert.Null(camera.GetComponent<UnlockHeadMount>());
        Assert.Empty(camera.GetComponents<AudioSource>());
        // Three sounds from the camera are expected over the whole mount and unlock.
        Assert.Equal(3, player.Log.Count(l => l.EndsWith("from Main Camera")));
        // The unlock turns the head 0.1 degrees four times from where the mount left it, keeping its pitch.
        Assert.Equal(10, Pitch(camera.transform), 1);
        Assert.Equal(20.4, Yaw(camera.transform), 1);
        // The image effects are gone once the unlock finishes.
        Assert.Null(camera.GetComponent<ColorCorrectionCurves>());
        Assert.Null(camera.GetComponent<VignetteAndChromaticAberration>());
    }

    [Fact]
    public void LookAround_TurnsTheViewTowardTheGaze_UpToItsLimit()
    {
        var player = new Player(3);
        player.Run(13);
        var camera = GameObject.Find("Main Camera").transform;
        // Looking at the right edge turns the view gradually: 60 to 70 degrees of yaw after one
        // second, 150 after three more, and it stays there when the gaze returns to the centre.
        player.Look(Screen.width, Screen.height / 2f);
        player.Run(1);
        Assert.InRange(Yaw(camera), 60, 70);
        player.Run(3);
        Assert.Equal(150, Yaw(camera), 0);
        player.Look(Screen.width / 2f, Screen.height / 2f);
        player.Run(1);
        Assert.Equal(150, Yaw(camera), 0);
    }

    [Fact]
    public void ShootingAnAsteroid_TakesGazeThenAKey_AndCountsTheKill()
    {
        var player = new Player(3);
        player.Run(0.1f);
        var asteroid = GameObject.Find("Asteroid: 0");
        player.Gaze(asteroid);
        player.Run(1.1f);
        // A gaze of 1.1 seconds fully shows the crosshair and enables the laser beam before the
        // key is pressed.
        Assert.Equal(1, Player.Find<CanvasGroup>("Crosshair").alpha, 2);
        Assert.True(Player.Find<LineRenderer>("LaserBeam(Clone)").enabled);
        player.Press(KeyCode.Space);
        player.Run(0.1f);
        // Unity's == reports a destroyed object as null, which Assert.Null, comparing the
        // reference, would not see.
        Assert.True(asteroid == null);
        Assert.Equal(1, Player.Manager.AsteroidsShotCounter);
        Assert.True(Player.Manager.IsQuestChecked(QuestLogItem.BlowUpAsteroid));
        Assert.True(player.Logged("BlowUpAsteroid was checked in the quest log."));
        Assert.True(player.Logged("Sound Explosion2 from Sound from: Asteroid: 0"));
        // The shot also swaps the first exit-button text for the second.
        Assert.False(Player.Find<Text>("FirstExitButtonText").enabled);
        Assert.True(Player.Find<Text>("SecondExitButtonText").enabled);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        player.Run(7.1f);
        // The explosion is removed again within 7.1 seconds.
        Assert.Null(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void LaserCannon_DropsItsTargetHalfASecondAfterTheGaze_AndIgnoresFarAndLowAsteroids()
    {
        var player = new Player(3);
        player.Run(0.1f);
        var sight = Player.Find<LaserCannonCrosshair>("Main Camera");
        var near = GameObject.Find("Asteroid: 0");
        player.Gaze(near);
        player.Run(0.5f);
        Assert.True(sight.IsCrosshairActive());
        Assert.True(sight.HasRechedTargetCenter());
        // The crosshair lingers for 0.4 seconds after the gaze leaves and is gone by 0.6; a press
        // then destroys nothing.
        player.Gaze(null);
        player.Run(0.4f);
        Assert.True(sight.IsCrosshairActive());
        player.Run(0.2f);
        Assert.False(sight.IsCrosshairActive());
        player.Press(KeyCode.Space);
        Assert.True(near != null);

        // Clones 30 units ahead and 10 below are not targeted within half a second, so the key
        // leaves them standing.
        foreach (var position in new[] { new Vector3(0, 0, 30), new Vector3(0, -10, 5) })
        {
            var asteroid = UnityEngine.Object.Instantiate(near, position, Quaternion.identity);
            asteroid.name = "Asteroid: " + position.z;
            player.Gaze(asteroid);
            player.Run(0.5f);
            Assert.False(sight.IsCrosshairActive());
            player.Press(KeyCode.Space);
            Assert.True(asteroid != null);
        }
    }

    [Fact]
    public void LookingIntoTheSun_ChecksItsQuest()
    {
        var player = new Player(3);
        player.Run(0.1f);
        Assert.False(Player.Manager.IsQuestChecked(QuestLogItem.LookIntoSun));
        player.Gaze(GameObject.Find("Sun"));
        player.Run(0.1f);
        Assert.True(Player.Manager.IsQuestChecked(QuestLogItem.LookIntoSun));
        Assert.False(Player.Manager.IsQuestChecked(QuestLogItem.LookAtHologramPlanet));
        // The Sun's quest component is removed once it has fired, and only LookIntoSun is checked.
        Assert.Null(Player.Find<UpdateQuestLogWhenActivated>("Sun"));
    }

    [Fact]
    public void ExitButton_GazeAndReturn_StartHyperSpeed_ThenTheShipLeavesAndTheGameQuits()
    {
        var player = new Player(3);
        player.Run(0.1f);
        // Return without gaze on the exit button does nothing.
        player.Press(KeyCode.Return);
        player.Run(1.1f);
        Assert.False(Player.Manager.ExitButtonIsPressed);

        player.Gaze(GameObject.Find("exitButtonHolder"));
        player.Run(1.1f);
        Assert.Equal(1, Player.Find<Light>("ExitButtonLight").intensity, 2);
        // After a 1.1 second gaze the button light is at full intensity, and Return then presses
        // it.
        player.Press(KeyCode.Return);
        player.Run(1.1f);
        Assert.True(Player.Manager.ExitButtonIsPressed);
        Assert.Null(GameObject.Find("Information"));
        Assert.Null(Player.Find<AutoStartHyperSpeed>("Main Camera"));
        Assert.False(Player.Find<FirstPersonFreeView>("Main Camera").enabled);
        Assert.True(player.Logged("Sound HyperSpeed from GameManager"));

        // Hyperspeed starts within five seconds of the press; stars switch from mesh to line
        // rendering and the small ship is gone.
        player.Run(5);
        Assert.True(Player.Manager.StartHyperSpeed);
        Assert.Null(GameObject.Find("MiniSpaceShip"));
        Assert.False(Player.Find<MeshRenderer>("Star: 0").enabled);
        Assert.True(Player.Find<LineRenderer>("Star: 0").enabled);
        player.Run(2.5f);
        Assert.True(Player.Find<LineRenderer>("Star: 0").GetPosition(1).z < -299);
        Assert.True(GameObject.Find("Ship").transform.position.z > 100);
        // With no overview program found, the failure is logged before the quit.
        Assert.True(player.Logged("Could not find the overview."));
        Assert.True(player.Logged("Quitting!"));
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void HyperSpeed_WithAnOverviewThatCannotStart_LogsTheFailureAndQuits()
    {
        var folder = Path.Combine(Path.GetTempPath(), "programs" + Guid.NewGuid().ToString("N"));
        // ProgramFiles(x86) is pointed at a fresh folder holding an empty file at the overview's
        // path, so the program is found but cannot start.
        var overview = Path.Combine(folder, "Tobii", "Tobii EyeX Overview", "EyeXOverview.exe");
        Directory.CreateDirectory(Path.GetDirectoryName(overview));
        File.WriteAllText(overview, "");
        // Without MONO_IOMAP, the script's Windows path names one file beside the folder: it gets a copy.
        var scriptPath = folder + "\\Tobii\\Tobii EyeX Overview\\EyeXOverview.exe";
        if (!File.Exists(scriptPath)) File.Copy(overview, scriptPath);
        var previous = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
        Environment.SetEnvironmentVariable("ProgramFiles(x86)", folder);
        try
        {
            var player = new Player(3);
            player.Run(0.1f);
            Player.Manager.ExitButtonIsPressed = true;
            player.Run(12);
            Assert.True(player.Logged("Starting overview.."));
            Assert.True(player.Logged("Quitting!"));
            Assert.True(EngineHost.HasQuit);
        }
        finally
        {
            // The variable, the folder and the flat copy are all put back or removed, even when an
            // assertion fails.
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", previous);
            Directory.Delete(folder, true);
            File.Delete(scriptPath);
        }
    }

    [Fact]
    public void AutoStart_BeginsHyperSpeedAtTheSceneTimeSetOnTheController()
    {
        var player = new Player(3);
        // Set when the scene loads, so the controller's timer counts from 3 seconds of scene time.
        EngineHost.SceneLoaded += i => Player.Find<MainSceneManagerController>("GameManager").AutoStartHyperSpeedAfter = 3;
        player.Run(2.9f);
        Assert.False(Player.Manager.ShouldAutoStartHyperSpeed());
        Assert.True(Player.Find<FirstPersonFreeView>("Main Camera").enabled);
        // At 3.1 seconds the free view stops and the information panel is removed, but hyperspeed
        // itself only starts within the next 5.1 seconds.
        player.Run(0.2f);
        Assert.False(Player.Find<FirstPersonFreeView>("Main Camera").enabled);
        Assert.Null(GameObject.Find("Information"));
        Assert.False(Player.Manager.StartHyperSpeed);
        player.Run(5.1f);
        Assert.True(Player.Manager.StartHyperSpeed);
    }

    [Fact]
    public void EscInTheMainSceneQuits()
    {
        var player = new Player(3);
        player.Run(0.1f);
        // No Run follows the press, so Escape is expected to quit on the press itself.
        player.Press(KeyCode.Escape);
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void GazeFeedback_ReachesTheHologramsParts_AndFadesBackWhenTheGazeLeaves()
    {
        var player = new Player(3);
        player.Run(Player.Frame);
        // A white active colour lets the panel's emission red reach 1 when gazed at.
        Player.Find<PanelFader>("HologramBase").ActiveColor = Color.white;
        var planet = GameObject.Find("MiniMapSaturnus");
        // Five readings: planet scale x, wire-colour alpha, the point and projector light
        // intensities and the panel's emission red; idle, they round to 0.8, 0.3, 0.2, 0.2 and 0.
        Func<float[]> state = () => new[]
        {
            planet.transform.localScale.x, planet.GetComponent<Renderer>().material.GetColor("_WireColor").a,
            Player.Find<Light>("HologramPointLight").intensity, Player.Find<Light>("HologramProjectorLight").intensity,
            Player.Find<PanelEmission>("Panel").GetComponent<Renderer>().materials[2].GetColor("_EmissionColor").r
        };
        player.Run(1.1f);
        Assert.Equal(new[] { 0.8f, 0.3f, 0.2f, 0.2f, 0 }, state().Select(v => (float)Math.Round(v, 2)));
        player.Gaze(GameObject.Find("HologramBase"));
        player.Run(1.1f);
        Assert.Equal(new[] { 1f, 1, 1, 1, 1 }, state().Select(v => (float)Math.Round(v, 2)));
        Assert.True(player.Logged("Sound HologramHum from HologramBase"));
        Assert.True(Player.Manager.IsQuestChecked(QuestLogItem.LookAtHologramPlanet));
        // Return while gazing spins the planet about z.
        player.Press(KeyCode.Return);
        Assert.True(planet.GetComponent<Rigidbody>().angularVelocity.z > 0);

        // Moving the gaze to the radar fades every reading back, plays the hum reversed and turns
        // the radar red; its broadcast finds no exit-button receiver.
        player.Gaze(GameObject.Find("Radar"));
        player.Run(1.1f);
        Assert.Equal(new[] { 0.8f, 0.3f, 0.2f, 0.2f, 0 }, state().Select(v => (float)Math.Round(v, 2)));
        Assert.True(player.Logged("Sound HologramHum from HologramBase, reversed"));
        Assert.Equal(Color.red, Player.Find<Renderer>("Radar").material.color);
        Assert.True(player.Logged("BroadcastMessage ExitButtonHasGaze has no receiver!"));
    }

    [Fact]
    public void Overlay_F12TogglesTheFrameTime_ColouredByTheFrameRate()
    {
        var player = new Player(3);
        player.Run(3);
        Assert.Empty(EngineHost.Drawn);
        player.Press(KeyCode.F12);
        // The expected text is built with string.Format, so colour and number formats match: 16.7
        // ms and 60 fps fit a 1/60 second frame and show in green.
        Assert.Equal(string.Format("{0:0.0} ms ({1:0.} fps) in {2}", 16.7, 60, new Color(0, 1, 0, 1)), EngineHost.Drawn.Single());
        // 200 frames at 1/40 second turn the colour to yellow, and 200 at 1/20 turn it to red.
        for (var i = 0; i < 200; i++) EngineHost.Step(1 / 40f);
        Assert.EndsWith(new Color(1, 1, 0, 1).ToString(), EngineHost.Drawn.Single());
        for (var i = 0; i < 200; i++) EngineHost.Step(1 / 20f);
        Assert.EndsWith(new Color(1, 0, 0, 1).ToString(), EngineHost.Drawn.Single());
        player.Press(KeyCode.F12);
        Assert.Empty(EngineHost.Drawn);
    }

    [Fact]
    public void Branding_FromTheAssetBundle_SetsLogoColoursAndFonts()
    {
        var folder = Path.Combine(Path.GetTempPath(), "branding" + Guid.NewGuid().ToString("N"));
        var bundle = Path.Combine(folder, "AssetBundles");
        Directory.CreateDirectory(bundle);
        // Each line maps a bundle entry to a file written beside it in the AssetBundles folder.
        File.WriteAllText(Path.Combine(bundle, "brandingassetbundle"),
            "logo = logo.png\ncolors = colors.json\nfont = font.ttf\nfontMaterial = font.mat\nfontProperties = size.json\n");
        // The main colour is orange (1, 0.5, 0), the second one green, and size.json sets a font
        // size of 40.
        File.WriteAllText(Path.Combine(bundle, "colors.json"), "{\"MainColor\":{\"r\":1,\"g\":0.5,\"b\":0,\"a\":1},\"SecondColor\":{\"r\":0,\"g\":1,\"b\":0,\"a\":1}}");
        File.WriteAllText(Path.Combine(bundle, "size.json"), "{\"FontSize\": 40}");
        File.WriteAllText(Path.Combine(bundle, "font.ttf"), "");
        File.WriteAllText(Path.Combine(bundle, "font.mat"), "");
        var png = new byte[24];
        png[19] = 64;
        png[23] = 32;
        File.WriteAllBytes(Path.Combine(bundle, "logo.png"), png);
        // Without MONO_IOMAP, the script's Windows path names one file beside the folder: it gets a copy.
        var scriptPath = folder + "\\AssetBundles\\brandingassetbundle";
        if (!File.Exists(scriptPath)) File.Copy(Path.Combine(bundle, "brandingassetbundle"), scriptPath);
        var previous = Directory.GetCurrentDirectory();
        // The working directory moves to the folder so the bundle is found under it.
        Directory.SetCurrentDirectory(folder);
        try
        {
            var player = new Player(3);
            player.Run(Player.Frame);
            var main = new Color(1, 0.5f, 0, 1);
            Assert.Equal("logo", Player.Find<Image>("Logo").sprite.name);
            // The main colour reaches the exit button, the full crosshair and the star field, and
            // the second colour reaches the hologram point light.
            Assert.Equal(main, Player.Find<ExitButtonAnimated>("exitButtonHolder").ActiveColor);
            Assert.Equal(main, Player.Find<Image>("CrosshairFull").color);
            Assert.Equal(main, Player.Find<StarEmitter>("StarField").BrandingColor);
            Assert.Equal(new Color(0, 1, 0, 1), Player.Find<Light>("HologramPointLight").color);
            Assert.Equal(40, Player.Find<TextMesh>("3Dtext").fontSize);
            Assert.NotNull(Player.Find<Text>("PlanetInfoText").font);
        }
        finally
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(folder, true);
            File.Delete(scriptPath);
        }
    }
}
