using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// A main scene as the game's scene file holds it, with the scripts' fields set; the test may add to the camera.
public static class MainScene
{
    public static GameObject Asteroid;

    public static Action Build(float autoStartAfter = 120, Action<GameObject> camera = null) => () =>
    {
        var game = new GameObject("GameManager");
        game.AddComponent<MainSceneManagerController>().AutoStartHyperSpeedAfter = autoStartAfter;
        Player.Sound(game);
        game.AddComponent<PlaySoundOnAutoStartAndExitButtonPressed>();
        var ship = new GameObject("Ship");
        ship.AddComponent<SpaceshipHyperSpeedActivator>();

        var eye = new GameObject("Main Camera") { tag = "MainCamera" };
        eye.transform.parent = ship.transform;
        eye.AddComponent<Camera>();
        eye.AddComponent<FirstPersonFreeView>();
        eye.AddComponent<AutoStartHyperSpeed>();
        eye.AddComponent<ReactToExitButtonPressed>();
        var crosshair = new GameObject("Crosshair");
        crosshair.AddComponent<RectTransform>();
        crosshair.AddComponent<CanvasGroup>().alpha = 0;
        var sight = eye.AddComponent<LaserCannonCrosshair>();
        sight.CrosshairBase = crosshair;
        sight.CrosshairText = Player.Add<CanvasGroup>("CrosshairText", crosshair).gameObject;
        sight.CrosshairNoText = Player.Add<CanvasGroup>("CrosshairFull", crosshair).gameObject;
        sight.CrosshairNoText.GetComponent<CanvasGroup>().alpha = 0;
        eye.AddComponent<LaserCannon>()._laserBeam = Player.Prefab("LaserBeam", g => g.AddComponent<LineRenderer>());
        camera?.Invoke(eye);

        var hud = new GameObject("HUD");
        hud.AddComponent<TextMesh>();
        Player.Sound(hud);
        var messages = hud.AddComponent<HUD>();
        messages.AllowedTextRowLength = messages.AllowedTextWordLength = 100;

        var holder = new GameObject("exitButtonHolder");
        holder.transform.position = new Vector3(0, -1, 2);
        var exit = holder.AddComponent<ExitButtonAnimated>();
        exit.Button = new GameObject("exitButton");
        exit.Button.AddComponent<MeshRenderer>();
        exit.ButtonTransform = exit.Button.transform;
        exit.ButtonLight = Player.Add<Light>("ExitButtonLight");
        exit.PanelEmission = Player.Add<MeshRenderer>("Panel").gameObject.AddComponent<PanelEmission>();
        exit.PlayListWhenPressed = new List<AudioSource> { Player.Sound(holder) };
        exit.SoundWhenGazeOn = exit.SoundWhenGazeOff = exit.PlayListWhenPressed[0];
        var exitText = holder.AddComponent<ChangeExitText>();
        EngineHost.SetField(exitText, "_firstExitText", Player.Add<Text>("FirstExitButtonText"));
        var secondText = Player.Add<Text>("SecondExitButtonText");
        secondText.enabled = false;
        EngineHost.SetField(exitText, "_secondExitText", secondText);
        EngineHost.SetField(exitText, "_textureCamera", Player.Add<Camera>("TextureCamera"));
        EngineHost.SetField(exitText, "_exitButton", exit);
        Player.Add<Text>("Information").gameObject.AddComponent<TurnOffWhenExitButtonOrAutoHyperSpaceIsActivated>();
        Player.Add<ShutOffWhenEnteringHyperSpeed>("Scenery");

        var sun = Player.Add<GazeAwareComponent>("Sun").gameObject;
        sun.transform.position = new Vector3(0, 30, 200);
        sun.AddComponent<UpdateQuestLogWhenActivated>().QuestItem = QuestLogItem.LookIntoSun;
        var stars = Player.Add<StarEmitter>("StarField");
        stars.Amount = 3;
        stars.AlternativeMaterial = new Material();
        stars.StarPrefab = Player.Prefab("Star", g =>
        {
            g.AddComponent<MeshRenderer>();
            g.AddComponent<StarsHyperSpeedActivator>().HyperSpeedCurve = AnimationCurve.Linear(0, 0, 1, 1);
        });

        var explosion = Player.Prefab("Explosion", g => { });
        Asteroid = Player.Prefab("Asteroid", g =>
        {
            g.AddComponent<MeshRenderer>();
            g.AddComponent<GazeAwareComponent>();
            g.AddComponent<SetColorBasedOnDistanceToMainCamera2>();
            g.AddComponent<Rotate>();
            g.AddComponent<ReportHasGazeToLaserCannon>();
            g.AddComponent<UpdateMainSceneManagerOnDestroyed>();
            g.AddComponent<CreateExplosionOnDestroyed>().ExplosionParicleEffect = explosion;
            g.AddComponent<PlaySoundOnDestroyed>();
        });
    };

    public static GameObject SpawnAsteroid(Vector3 position)
    {
        var asteroid = UnityEngine.Object.Instantiate(Asteroid, position, Quaternion.identity);
        asteroid.name = "Asteroid: 0";
        return asteroid;
    }
}
