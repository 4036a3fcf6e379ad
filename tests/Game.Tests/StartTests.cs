/*
 * Checks the first three scenes and the behaviour that runs beside every scene. Each test builds a
 * fresh Player on a scene index, advances time in seconds and asserts on scene index, error
 * canvas, cursor, time scale, faded alpha values and logged engine output.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The first scenes: tracker check, how to exit, intro; and what runs beside every scene.
public class StartTests
{
    [Fact]
    public void TrackerCheck_ShowsTheErrorAfterFourSecondsWithoutDevice_AndGoesOnOnceTheDeviceIsOn()
    {
        var player = new Player(0);
        player.Device.EyeTrackingDeviceStatus = EyeXDeviceStatus.NoDevices;
        // 3.9 s and then 0.2 s bracket the four-second limit: the error is hidden just before it
        // and shown just after.
        player.Run(3.9f);
        Assert.False(Scenes.ErrorCanvas.activeSelf);
        Assert.False(Cursor.visible);
        player.Run(0.2f);
        Assert.True(Scenes.ErrorCanvas.activeSelf);
        Assert.True(Cursor.visible);

        player.Device.EyeTrackingDeviceStatus = EyeXDeviceStatus.DeviceOn;
        // A few frames with the device on are enough to leave scene 0 for scene 1.
        player.Run(0.05f);
        Assert.Equal(1, player.Scene);
        Assert.False(Scenes.ErrorCanvas.activeSelf);
        Assert.False(Cursor.visible);
        Assert.Equal(1920, Screen.width);
    }

    [Fact]
    public void TrackerCheck_WaitsForTheScreenDetection()
    {
        var player = new Player(0);
        // Deactivating the object named Settings on every scene load keeps the check in scene 0,
        // even though the device is on from the constructor.
        EngineHost.SceneLoaded += i => GameObject.Find("Settings").SetActive(false);
        player.Run(2);
        Assert.Equal(0, player.Scene);
    }

    [Fact]
    public void TrackerLostDuringPlay_StopsTimeAndShowsTheError_UntilTheDeviceIsBack()
    {
        var player = new Player(0);
        player.Run(0.1f);
        Assert.Equal(1, player.Scene);

        // The status changes after scene 1 is reached, so this covers a device lost during play
        // and not the start-up check.
        player.Device.EyeTrackingDeviceStatus = EyeXDeviceStatus.Ejected;
        player.Run(0.1f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Scenes.ErrorCanvas.activeSelf);
        Assert.True(Cursor.visible);
        Assert.True(player.Logged("Eye tracking device status: Ejected"));

        player.Device.EyeTrackingDeviceStatus = EyeXDeviceStatus.DeviceOn;
        player.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Scenes.ErrorCanvas.activeSelf);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void ErrorScreen_SupportButton_OpensTheSupportPageAndQuits()
    {
        var player = new Player(0);
        player.Run(Player.Frame);
        // Calls the button's handler directly, as a click would.
        Scenes.ErrorCanvas.GetComponent<ButtonCommands>().OpenSupportUrl();
        player.Run(Player.Frame);
        Assert.True(player.Logged("Opening URL http://www.vendor.example/support/"));
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void Pause_ShowsTheMessageAndCursor_ButNotOnceHyperSpeedHasStarted()
    {
        var player = new Player(0);
        player.Run(0.1f);
        var message = Scenes.PauseMessage;
        EngineHost.Pause(true);
        Assert.True(message.activeSelf);
        Assert.True(Cursor.visible);
        EngineHost.Pause(false);
        Assert.False(message.activeSelf);
        Assert.False(Cursor.visible);

        // With this flag set, pausing no longer shows the message.
        Player.Manager.StartHyperSpeed = true;
        EngineHost.Pause(true);
        Assert.False(message.activeSelf);
    }

    [Fact]
    public void Cursor_StaysVisibleUntilEveryShowIsMatchedByAHide()
    {
        // The Player is built only for its resets, so the cursor counter starts at zero.
        new Player(0);
        Cursor.visible = false;
        MouseVisibility.TrySettingCursorVisiblity(true);
        MouseVisibility.TrySettingCursorVisiblity(true);
        // After two shows and one hide the count is still one, so the cursor stays visible, and
        // only the second hide brings it to zero.
        MouseVisibility.TrySettingCursorVisiblity(false);
        Assert.True(Cursor.visible);
        MouseVisibility.TrySettingCursorVisiblity(false);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void KeepScreenAwake_FailsOffWindows_TheEngineLogsItAndTheGameGoesOn()
    {
        var player = new Player(0);
        player.Run(0.1f);
        // Either log text is accepted, and the scene must still advance to 1.
        Assert.True(player.Logged("SetThreadExecutionState") || player.Logged("kernel32"));
        Assert.Equal(1, player.Scene);
    }

    [Fact]
    public void HowToExit_FadesTheTextInAndOut_ThenLoadsTheNextScene()
    {
        var player = new Player(1);
        player.Run(0.2f);
        var text = Player.Find<Text>("HowToExitText");
        // At 0.2 s the text is part way through fading in.
        Assert.InRange(text.color.a, 0.1f, 0.9f);
        player.Run(1);
        Assert.Equal(1, text.color.a, 3);
        Assert.Equal(1, player.Scene);
        // The times add up to 0.2 + 1 + 1.9 = 3.1 s: by then the text has faded out and scene 2 is
        // loaded.
        player.Run(1.9f);
        Assert.Equal(0, text.color.a, 3);
        Assert.Equal(2, player.Scene);
        Assert.True(player.Logged("No asset bundle for branding in scene how to exit was found."));
    }

    [Fact]
    public void HowToExit_EscQuits()
    {
        var player = new Player(1);
        player.Run(0.5f);
        player.Press(KeyCode.Escape);
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void Intro_ShowsTheLogo_ThenHyperSpeedCarriesTheShipIntoTheNextScene()
    {
        var player = new Player(2);
        // Logo alpha is 0 at 0.9 s, 1 at 1.6 s and 0 again at 3.1 s.
        player.Run(0.9f);
        var logo = Player.Find<Image>("Logo");
        Assert.Equal(0, logo.color.a, 3);
        player.Run(0.7f);
        Assert.Equal(1, logo.color.a, 3);
        player.Run(1.5f);
        Assert.Equal(0, logo.color.a, 3);

        // By 5.1 s hyper speed has started, and star and ship have moved along z. At 6.6 s scene 3
        // is active.
        player.Run(2);
        Assert.True(player.Logged("Sound HyperSpeed"));
        Assert.True(Player.Find<LineRenderer>("Star: 0").GetPosition(1).z < -10);
        Assert.True(GameObject.Find("Ship").transform.position.z > 1);
        player.Run(1.5f);
        Assert.Equal(3, player.Scene);
        Assert.True(player.Logged("Going to next scene"));
    }

    [Fact]
    public void Intro_EscSkipsToTheNextScene()
    {
        var player = new Player(2);
        player.Run(0.5f);
        player.Press(KeyCode.Escape);
        // The extra frame after the key press lets the scene load take effect before the index is
        // read.
        player.Run(Player.Frame);
        Assert.Equal(3, player.Scene);
    }

    [Fact]
    public void QuestLog_ChecksOnlyTheQuestGiven()
    {
        // QuestLog is used on its own, with no Player or scene.
        var log = new QuestLog();
        log.CheckQuest(QuestLogItem.PressExitButton);
        Assert.True(log.IsChecked(QuestLogItem.PressExitButton));
        Assert.False(log.IsChecked(QuestLogItem.LookIntoSun));
    }
}
