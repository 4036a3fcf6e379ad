// The game's four scenes, built in code as the engine would load them: only the objects, components and field values the
// scripts use. Build index 0: tracker check, 1: how to exit, 2: intro, 3: main.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

static class Scenes
{
    /// <summary>
    /// Indexed by build index; the order has to match the RegisterScene calls below, since Program
    /// prints Names[i] on each load.
    /// </summary>
    public static readonly string[] Names = { "tracker check", "how to exit", "intro", "main" };
    /// <summary>
    /// Set when scene 0 is built; Program's watches read activeSelf on these two objects directly
    /// rather than looking them up by name.
    /// </summary>
    public static GameObject ErrorCanvas, PauseMessage;

    public static void Register()
    {
        EngineHost.RegisterScene(0, TrackerCheck);
        EngineHost.RegisterScene(1, HowToExit);
        EngineHost.RegisterScene(2, Intro);
        EngineHost.RegisterScene(3, MainScene);
        // A 2 second clip registered under that path string exactly as spelled, for a script that
        // loads it as a resource.
        EngineHost.AddResource("Sound/Meteroites/Explosion2", Clip("Explosion2", 2));
    }

    /// <summary>
    /// The position is local to the parent, or in world space without one; the default is the
    /// origin.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, Vector3 position = default(Vector3))
    {
        var g = new GameObject(name);
        // The parent is set before localPosition so that the position is taken relative to it.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// The setup runs before MakePrefab so its components belong to the template; the template
    /// object itself is returned.
    /// </summary>
    static GameObject Prefab(string name, Action<GameObject> setup)
    {
        var g = new GameObject(name);
        setup(g);
        EngineHost.MakePrefab(g);
        return g;
    }

    /// <summary>
    /// Mono clip at 44100 Hz with seconds times 44100 samples, truncated: 2 seconds gives 88200
    /// samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>
    /// Returns the new AudioSource so callers can keep configuring it or its object.
    /// </summary>
    static AudioSource Sound(GameObject g, string clip, float seconds)
    {
        var source = g.AddComponent<AudioSource>();
        source.clip = Clip(clip, seconds);
        return source;
    }

    /// <summary>
    /// Each entry is a distinct new Material, so setting a colour on one leaves the others
    /// unchanged.
    /// </summary>
    static Material[] Materials(int count)
    {
        var m = new Material[count];
        for (var i = 0; i < count; i++) m[i] = new Material();
        return m;
    }

    static void TrackerCheck()
    {
        var game = Make("Game");
        var verify = game.AddComponent<VerifyTrackerConnection>();
        game.AddComponent<MouseVisibility>();
        game.AddComponent<ScreenAwakeLogic>();
        var pause = game.AddComponent<PauseDetector>();
        // The chained assignment fills the script's field and the static used by Program in one
        // step.
        verify.ErrorMessageCanvas = ErrorCanvas = Make("ErrorMessageCanvas", game);
        ErrorCanvas.AddComponent<ButtonCommands>();
        // Hidden at start, so the "Tracker error screen" watch prints off until a script activates
        // it.
        ErrorCanvas.SetActive(false);
        pause.PauseMessage = PauseMessage = Make("PauseMessage", game);
        PauseMessage.SetActive(false);
        Make("Settings").AddComponent<AutoDetectScreenResolutionAndQuality>();
        var camera = Make("Camera");
        // The tag lets Camera.main find this camera, which Program's Frame needs to project a
        // followed object.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var stars = Make("Stars").AddComponent<StarSpawner>();
        stars.StarPrefab = Prefab("Star", g => g.AddComponent<LineRenderer>());
        stars.Amount = 100;
    }

    static void HowToExit()
    {
        var text = Make("HowToExitText").AddComponent<Text>();
        // Alpha 0, so the "How-to-exit text" watch reads hidden until the alpha goes above 0.5.
        text.color = new Color(1, 1, 1, 0);
        var logic = Make("SceneLogic");
        // SetField fills private fields by name; both scripts get the same Text component.
        EngineHost.SetField(logic.AddComponent<SceneLogic>(), "_text", text);
        EngineHost.SetField(logic.AddComponent<SetupBrandingForHowToExit>(), "_textComponent", text);
    }

    static void Intro()
    {
        // The hyper-speed sound is delayed by 3.5 seconds.
        Make("IntroSceneManagerController").AddComponent<IntroSceneManagerController>().StartHyperSpeedSoundDelay = 3.5f;
        var canvas = Make("Canvas");
        var fade = canvas.AddComponent<FadeCavasElements>();
        fade.Logo = Make("Logo", canvas).AddComponent<Image>();
        fade.Hashtag = Make("Hashtag", canvas).AddComponent<Text>();
        // The chained assignment starts both the logo and the hashtag fully transparent.
        fade.Logo.color = fade.Hashtag.color = new Color(1, 1, 1, 0);
        var stars = Make("StarField").AddComponent<StarSpawnerIntro>();
        // The ease runs from 0 at time 0 to 1 at time 2.
        stars.StarPrefab = Prefab("Star", g => g.AddComponent<IntroHyperSpeed>().HyperSpeedCurve = AnimationCurve.EaseInOut(0, 0, 2, 1));
        stars.Amount = 100;
        Make("Ship").AddComponent<IntroMoveForward>();
        // The AudioSource is added first, then StartHyperSpeedSound goes onto the same
        // HyperSpeedSound object.
        Sound(Make("HyperSpeedSound"), "HyperSpeed", 3).gameObject.AddComponent<StartHyperSpeedSound>();
    }

    static void MainScene()
    {
        var game = Make("GameManager");
        var controller = game.AddComponent<MainSceneManagerController>();
        // Hyper speed starts on its own after 90, with its sound delayed by 1.
        controller.AutoStartHyperSpeedAfter = 90;
        controller.DelayHyperSpeedSound = 1;
        game.AddComponent<StatsVisualizer>();
        game.AddComponent<SetupBranding>();
        Sound(game, "HyperSpeed", 3);
        game.AddComponent<PlaySoundOnAutoStartAndExitButtonPressed>();

        // The ship, its camera (the player's head) and the HUD monitor in front of it.
        var ship = Make("Ship");
        // The fade canvas starts fully transparent.
        var fadeCanvas = Make("FadeCanvas").AddComponent<CanvasGroup>();
        fadeCanvas.alpha = 0;
        EngineHost.SetField(ship.AddComponent<SpaceshipHyperSpeedActivator>(), "_fadingCanvas", fadeCanvas);
        // The camera is a child of the ship at (0, 0.2, -0.5); the "Camera in head position" watch
        // says yes once it is within 0.01 of the FinalPos (0, 0.6, 0) set below.
        var camera = Make("Main Camera", ship, new Vector3(0, 0.2f, -0.5f));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<FirstPersonFreeView>();
        camera.AddComponent<ChangeCameraFovOnStart>();
        camera.AddComponent<ActivateFreeViewWhenUnlockingHeadMount>();
        camera.AddComponent<MoveCameraToHeadPosition>().FinalPos = new Vector3(0, 0.6f, 0);
        var unlock = camera.AddComponent<UnlockHeadMount>();
        unlock.DelayBetweenSideSwitch = 0.2f;
        unlock.DelayBeforeReleasingHeadmount = 0.5f;
        Sound(camera, "HeadMountClick", 0.3f);
        camera.AddComponent<AutoStartHyperSpeed>();
        camera.AddComponent<ReactToExitButtonPressed>();
        // The same ColorCorrectionCurves instance is added to the camera and handed to the
        // saturation script; the "Image effects" watch prints removed once no such component is
        // found.
        camera.AddComponent<ChangeSaturationWhenUnlockingHeadmount>().ColorCorrectionCurves = camera.AddComponent<ColorCorrectionCurves>();
        // Saturation starts at 0.
        camera.GetComponent<ColorCorrectionCurves>().saturation = 0;
        camera.AddComponent<ChangeVignetteWhenUnlockingHeadmount>().VignetteAndChromaticAberration = camera.AddComponent<VignetteAndChromaticAberration>();

        var crosshair = Make("Crosshair");
        crosshair.AddComponent<RectTransform>();
        // The crosshair base starts at alpha 0, so the "Crosshair" watch reads hidden until it
        // goes above 0.5.
        crosshair.AddComponent<CanvasGroup>().alpha = 0;
        var crosshairText = Make("CrosshairText", crosshair);
        crosshairText.AddComponent<Image>();
        crosshairText.AddComponent<CanvasGroup>();
        var crosshairFull = Make("CrosshairFull", crosshair);
        crosshairFull.AddComponent<Image>();
        crosshairFull.AddComponent<CanvasGroup>().alpha = 0;
        // The sight gets the base and its two children: the one with text and the full one, which
        // starts at alpha 0.
        var sight = camera.AddComponent<LaserCannonCrosshair>();
        sight.CrosshairBase = crosshair;
        sight.CrosshairText = crosshairText;
        sight.CrosshairNoText = crosshairFull;
        // The beam prefab is a LineRenderer; Program reads the cannon's private
        // _instantiatedLaserBeam field, not this one.
        camera.AddComponent<LaserCannon>()._laserBeam = Prefab("LaserBeam", g => g.AddComponent<LineRenderer>());

        // The HUD text sits 2 units in front of the ship's origin, and the Monitor below sits 0.1
        // further behind it.
        var hud = Make("HUD", ship, new Vector3(0, 0.5f, 2));
        var text = hud.AddComponent<TextMesh>();
        Sound(hud, "Beep", 0.2f);
        var messages = hud.AddComponent<HUD>();
        // Rows of at most 40 and words of at most 20, with 0.2 between text sounds.
        messages.AllowedTextRowLength = 40;
        messages.AllowedTextWordLength = 20;
        messages.TextSoundDelay = 0.2f;
        // Message start times rise from 1 to 52 in the order set here.
        messages.StartTimeWelcome1 = 1;
        messages.StartTimeWelcome2 = 5;
        messages.StartTimeGeneral1 = 16;
        messages.StartTimeQuest1 = 24;
        messages.StartTimeQuest2 = 30;
        messages.StartTimeGeneral2 = 36;
        messages.StartTimeGeneral3 = 46;
        messages.StartTimeGeneral4 = 52;
        var monitor = Make("Monitor", ship, new Vector3(0, 0.5f, 2.1f));
        monitor.AddComponent<MeshRenderer>();
        var monitorColor = monitor.AddComponent<MonitorColor>();
        monitorColor.textMesh = text;
        monitorColor.Monitor = monitor;
        monitorColor.Light = monitor.AddComponent<Light>();

        // The panel, the exit button and the texts that SetupBranding looks up by name.
        var panel = Make("Panel", ship, new Vector3(0, -0.5f, 1.5f));
        // Four materials, so the LightBarID, PlanetInfoID and LogoID values 1, 2 and 3 all index
        // within the array.
        panel.AddComponent<MeshRenderer>().materials = Materials(4);
        var emission = panel.AddComponent<PanelEmission>();
        emission.LightBarID = 1;
        emission.PlanetInfoID = 2;
        emission.LogoID = 3;
        var holder = Make("exitButtonHolder", ship, new Vector3(0.5f, -0.4f, 1.5f));
        var exit = holder.AddComponent<ExitButtonAnimated>();
        exit.Button = Make("exitButton", holder);
        exit.Button.AddComponent<MeshRenderer>();
        exit.ButtonTransform = exit.Button.transform;
        // The "Exit button" watch reads this light: lit when its intensity is above 0.5.
        exit.ButtonLight = Make("ExitButtonLight", holder).AddComponent<Light>();
        exit.PanelEmission = emission;
        exit.InactiveColor = new Color(0.2f, 0.2f, 0.2f);
        // ActiveColor and LightColor get the same colour; the "Branding" watch prints ActiveColor.
        exit.ActiveColor = exit.LightColor = new Color(0, 0.6f, 1);
        // The deactivate curve falls from 1 at time 0 to 0 at time 1.
        exit.DeactivateAnimation = AnimationCurve.EaseInOut(0, 1, 1, 0);
        exit.ButtonUp = new Vector3(0, 0.05f, 0);
        exit.PlayListWhenPressed = new List<AudioSource> { Sound(holder, "ExitPressed", 0.5f) };
        exit.SoundWhenGazeOn = Sound(holder, "GazeOn", 0.3f);
        exit.SoundWhenGazeOff = Sound(holder, "GazeOff", 0.3f);
        var information = Make("Information", ship);
        information.AddComponent<Text>();
        information.AddComponent<TurnOffWhenExitButtonOrAutoHyperSpaceIsActivated>();
        var firstExitText = Make("FirstExitButtonText", holder).AddComponent<Text>();
        var secondExitText = Make("SecondExitButtonText", holder).AddComponent<Text>();
        // The second text starts disabled, so the "Exit button text" watch reads first until it is
        // enabled.
        secondExitText.enabled = false;
        Make("PlanetInfoText", ship).AddComponent<Text>();
        // The poster has no parent, so its position is in world space.
        var poster = Make("3Dtext", null, new Vector3(-5, 2, 10));
        poster.AddComponent<TextMesh>();
        poster.AddComponent<MeshRenderer>();
        Make("Logo", ship).AddComponent<Image>();
        var textureCamera = Make("TextureCamera", holder);
        textureCamera.AddComponent<Camera>();
        textureCamera.AddComponent<RenderCamera>();
        var exitText = Make("ExitText", holder).AddComponent<ChangeExitText>();
        // The four private fields are filled by name with the texture camera, both exit texts and
        // the exit button.
        EngineHost.SetField(exitText, "_textureCamera", textureCamera.GetComponent<Camera>());
        EngineHost.SetField(exitText, "_firstExitText", firstExitText);
        EngineHost.SetField(exitText, "_secondExitText", secondExitText);
        EngineHost.SetField(exitText, "_exitButton", exit);
        var radar = Make("Radar", ship, new Vector3(-0.5f, -0.4f, 1.5f));
        // White at start; the "Radar" watch reads red only when the green channel drops below 0.5.
        radar.AddComponent<MeshRenderer>().material.color = Color.white;
        radar.AddComponent<ChangeColorWhenGazedAt>();

        // The hologram of the planet beside the pilot.
        var hologram = Make("HologramBase", ship, new Vector3(-1.5f, 0, 2));
        hologram.AddComponent<PanelFader>().Part = PanelEmission.EmissivePart.PlanetInfo;
        hologram.AddComponent<BroadcastHasGazeToChildren>();
        hologram.AddComponent<UpdateQuestLogWhenActivated>().QuestItem = QuestLogItem.LookAtHologramPlanet;
        Sound(hologram, "HologramHum", 1);
        hologram.AddComponent<PlaySoundOnGaze>();
        var miniPlanet = Make("MiniMapSaturnus", hologram);
        // The wire colour starts with alpha 1; the "Hologram" watch prints that alpha rounded to
        // the nearest half.
        miniPlanet.AddComponent<MeshRenderer>().material.SetColor("_WireColor", new Color(0, 1, 1, 1));
        // The gaze effects have floors of 0.3 alpha and 0.8 scale.
        miniPlanet.AddComponent<ChangeAlphaOnGaze>().MinAlpha = 0.3f;
        miniPlanet.AddComponent<ChangeScaleOnGaze>().MinScale = 0.8f;
        miniPlanet.AddComponent<SpinOnUserActivation>();
        Make("SaturnusRing", hologram).AddComponent<MeshRenderer>();
        Make("UserPosition", hologram).AddComponent<MeshRenderer>();
        var projector = Make("holoProjector", hologram);
        // Two materials; the second gets a white emission colour, and EmissiveMaterialIndex 1
        // points the light script at it.
        projector.AddComponent<MeshRenderer>().materials = Materials(2);
        projector.GetComponent<Renderer>().materials[1].SetColor("_EmissionColor", Color.white);
        var projectorLight = Make("HologramProjectorLight", hologram).AddComponent<AlvChangeLightIntensityOnGaze>();
        projectorLight.MinIntensity = 0.2f;
        projectorLight.EmissiveRenderer = projector.GetComponent<Renderer>();
        projectorLight.EmissiveMaterialIndex = 1;
        // Both hologram lights have a minimum intensity of 0.2.
        Make("HologramPointLight", hologram).AddComponent<ChangeLightIntensityOnGaze>().MinIntensity = 0.2f;

        // Space around the ship.
        var sun = Make("Sun", null, new Vector3(0, 30, 200));
        sun.AddComponent<Light>();
        sun.AddComponent<GazeAwareComponent>();
        sun.AddComponent<UpdateQuestLogWhenActivated>().QuestItem = QuestLogItem.LookIntoSun;
        var planet = Make("Saturnus", null, new Vector3(-80, -10, 120));
        planet.AddComponent<MeshRenderer>();
        planet.AddComponent<LightDirToShader>().TargetRenderers = new[] { planet.GetComponent<Renderer>() };
        // The planet is set to look at the sun's transform.
        planet.AddComponent<LookAtTarget>().Target = sun.transform;
        Make("Comet", null, new Vector3(40, 10, 80)).AddComponent<MoveForward>();
        var miniShip = Make("MiniSpaceShip", hologram);
        // The mini ship's speed multiplier is 0.01.
        miniShip.AddComponent<MiniSpaceShipMoveForward>().SpeedMultiplier = 0.01f;
        miniShip.AddComponent<ShutOffWhenEnteringHyperSpeed>();
        var stars = Make("StarField").AddComponent<StarEmitter>();
        stars.StarPrefab = Prefab("Star", g =>
        {
            g.AddComponent<MeshRenderer>();
            g.AddComponent<StarsHyperSpeedActivator>().HyperSpeedCurve = AnimationCurve.EaseInOut(0, 0, 2, 1);
        });
        // An alternative star material named "Neon".
        stars.AlternativeMaterial = new Material { name = "Neon" };
        stars.Amount = 100;

        // An empty explosion prefab, shared by the asteroid and the debris prefabs below.
        var explosion = Prefab("Explosion", g => { });
        var asteroid = Prefab("Asteroid", g =>
        {
            g.AddComponent<MeshRenderer>();
            g.AddComponent<GazeAwareComponent>();
            g.AddComponent<SetColorBasedOnDistanceToMainCamera>();
            g.AddComponent<SetColorBasedOnDistanceToMainCamera2>();
            g.AddComponent<Rotate>();
            g.AddComponent<ReportHasGazeToLaserCannon>();
            g.AddComponent<UpdateMainSceneManagerOnDestroyed>();
            g.AddComponent<CreateExplosionOnDestroyed>().ExplosionParicleEffect = explosion;
            g.AddComponent<PlaySoundOnDestroyed>();
        });
        // The emitter sits at the origin and gets a one-prefab array, a quantity of 20 and a
        // BigRadius of 12.
        var belt = Make("AsteroidBelt", null, new Vector3(0, 0, 0)).AddComponent<AsteriodEmitter>();
        belt.EmittedObject = new[] { asteroid };
        belt.Quantity = 20;
        belt.BigRadius = 12;
        var debris = Prefab("Debris", g => g.AddComponent<CreateExplosionOnDestroyed2>().ExplosionParicleEffect = explosion);
        // The debris emitter sits at z 300 and gets a quantity of 5.
        var field = Make("DebrisField", null, new Vector3(0, 0, 300)).AddComponent<GameObjectEmitter>();
        field.EmittedObject = debris;
        field.Quantity = 5;
    }
}
