using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The first scenes: tracker check, how to exit, intro; and what runs beside every scene.
public class StartTests
{
    static GameObject _canvas;

    static void TrackerCheck(bool withDetection)
    {
        var game = new GameObject("Game");
        var verify = game.AddComponent<VerifyTrackerConnection>();
        game.AddComponent<MouseVisibility>();
        verify.ErrorMessageCanvas = _canvas = new GameObject("ErrorMessageCanvas");
        _canvas.transform.parent = game.transform;
        _canvas.SetActive(false);
        if (withDetection) Player.Add<AutoDetectScreenResolutionAndQuality>("Settings");
    }

    [Fact]
    public void TrackerCheck_ShowsTheErrorAfterFourSecondsWithoutDevice_AndGoesOnOnceTheDeviceIsOn()
    {
        var player = new Player(() => TrackerCheck(true), () => { });
        player.Device.EyeTrackingDeviceStatus = EyeXDeviceStatus.NoDevices;
        player.Run(3.9f);
        Assert.False(_canvas.activeSelf);
        Assert.False(Cursor.visible);
        player.Run(0.2f);
        Assert.True(_canvas.activeSelf);
        Assert.True(Cursor.visible);

        player.Device.EyeTrackingDeviceStatus = EyeXDeviceStatus.DeviceOn;
        player.Run(0.05f);
        Assert.Equal(1, player.Scene);
        Assert.False(_canvas.activeSelf);
        Assert.False(Cursor.visible);
        Assert.Equal(1920, Screen.width);
    }

    [Fact]
    public void TrackerCheck_WaitsForTheScreenDetection()
    {
        var player = new Player(() => TrackerCheck(false), () => { });
        player.Run(2);
        Assert.Equal(0, player.Scene);
    }

    [Fact]
    public void TrackerLostDuringPlay_StopsTimeAndShowsTheError_UntilTheDeviceIsBack()
    {
        var player = new Player(() => TrackerCheck(true), () => { });
        player.Run(0.1f);
        Assert.Equal(1, player.Scene);

        player.Device.EyeTrackingDeviceStatus = EyeXDeviceStatus.Ejected;
        player.Run(0.1f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(_canvas.activeSelf);
        Assert.True(Cursor.visible);
        Assert.True(player.Logged("Eye tracking device status: Ejected"));

        player.Device.EyeTrackingDeviceStatus = EyeXDeviceStatus.DeviceOn;
        player.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(_canvas.activeSelf);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void Pause_ShowsTheMessageAndCursor_ButNotOnceHyperSpeedHasStarted()
    {
        GameObject message = null;
        var player = new Player(() =>
        {
            var game = new GameObject("Game");
            game.AddComponent<MouseVisibility>();
            message = new GameObject("PauseMessage");
            message.SetActive(false);
            game.AddComponent<PauseDetector>().PauseMessage = message;
        });
        player.Run(0.1f);
        EngineHost.Pause(true);
        Assert.True(message.activeSelf);
        Assert.True(Cursor.visible);
        EngineHost.Pause(false);
        Assert.False(message.activeSelf);
        Assert.False(Cursor.visible);

        Player.Manager.StartHyperSpeed = true;
        EngineHost.Pause(true);
        Assert.False(message.activeSelf);
    }

    [Fact]
    public void Cursor_StaysVisibleUntilEveryShowIsMatchedByAHide()
    {
        new Player();
        Cursor.visible = false;
        MouseVisibility.TrySettingCursorVisiblity(true);
        MouseVisibility.TrySettingCursorVisiblity(true);
        MouseVisibility.TrySettingCursorVisiblity(false);
        Assert.True(Cursor.visible);
        MouseVisibility.TrySettingCursorVisiblity(false);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void KeepScreenAwake_FailsOffWindows_TheEngineLogsItAndTheGameGoesOn()
    {
        var player = new Player(() =>
        {
            var game = new GameObject("Game");
            game.AddComponent<ScreenAwakeLogic>();
            game.AddComponent<GoToNextScene>();
        }, () => { });
        player.Run(0.1f);
        Assert.True(player.Logged("SetThreadExecutionState") || player.Logged("kernel32"));
        Assert.Equal(1, player.Scene);
    }

    static Text HowToExit()
    {
        var text = Player.Add<Text>("Text");
        text.color = new Color(1, 1, 1, 0);
        var logic = new GameObject("SceneLogic");
        EngineHost.SetField(logic.AddComponent<SceneLogic>(), "_text", text);
        EngineHost.SetField(logic.AddComponent<SetupBrandingForHowToExit>(), "_textComponent", text);
        return text;
    }

    [Fact]
    public void HowToExit_FadesTheTextInAndOut_ThenLoadsTheNextScene()
    {
        Text text = null;
        var player = new Player(() => text = HowToExit(), () => { });
        player.Run(0.2f);
        Assert.InRange(text.color.a, 0.1f, 0.9f);
        player.Run(1);
        Assert.Equal(1, text.color.a, 3);
        Assert.Equal(0, player.Scene);
        player.Run(1.9f);
        Assert.Equal(0, text.color.a, 3);
        Assert.Equal(1, player.Scene);
        Assert.True(player.Logged("No asset bundle for branding in scene how to exit was found."));
    }

    [Fact]
    public void HowToExit_EscQuits()
    {
        var player = new Player(() => HowToExit());
        player.Run(0.5f);
        player.Press(KeyCode.Escape);
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void Intro_ShowsTheLogo_ThenHyperSpeedCarriesTheShipIntoTheNextScene()
    {
        Image logo = null;
        var player = new Player(() =>
        {
            new GameObject("Controller").AddComponent<IntroSceneManagerController>().StartHyperSpeedSoundDelay = 3;
            var fade = Player.Add<FadeCavasElements>("Canvas");
            fade.Logo = logo = Player.Add<Image>("Logo");
            fade.Hashtag = Player.Add<Text>("Hashtag");
            logo.color = new Color(1, 1, 1, 0);
            var stars = Player.Add<StarSpawnerIntro>("StarField");
            stars.Amount = 2;
            stars.StarPrefab = Player.Prefab("Star", g => g.AddComponent<IntroHyperSpeed>().HyperSpeedCurve = AnimationCurve.Linear(0, 0, 1, 1));
            Player.Add<IntroMoveForward>("Ship");
            var sound = new GameObject("HyperSpeed");
            Player.Sound(sound);
            sound.AddComponent<StartHyperSpeedSound>();
        }, () => { });
        player.Run(0.9f);
        Assert.Equal(0, logo.color.a, 3);
        player.Run(0.7f);
        Assert.Equal(1, logo.color.a, 3);
        player.Run(1.5f);
        Assert.Equal(0, logo.color.a, 3);
        Assert.True(player.Logged("Sound HyperSpeed"));

        player.Run(1.5f);
        Assert.True(Player.Find<LineRenderer>("Star: 0").GetPosition(1).z < -10);
        Assert.True(GameObject.Find("Ship").transform.position.z > 1);
        player.Run(1.5f);
        Assert.Equal(1, player.Scene);
        Assert.True(player.Logged("Going to next scene"));
    }

    [Fact]
    public void Intro_EscSkipsToTheNextScene()
    {
        var player = new Player(() => new GameObject("Controller").AddComponent<IntroSceneManagerController>(), () => { });
        player.Run(0.5f);
        player.Press(KeyCode.Escape);
        player.Run(Player.Frame);
        Assert.Equal(1, player.Scene);
    }

    [Fact]
    public void QuestLog_ChecksOnlyTheQuestGiven()
    {
        var log = new QuestLog();
        log.CheckQuest(QuestLogItem.PressExitButton);
        Assert.True(log.IsChecked(QuestLogItem.PressExitButton));
        Assert.False(log.IsChecked(QuestLogItem.LookIntoSun));
    }
}
