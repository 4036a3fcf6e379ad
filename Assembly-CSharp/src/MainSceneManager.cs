/*
 * A lazily created singleton that holds shared scene state: flags other components poll, asteroid
 * counters, the auto-start timer and a quest log. The first GetInstance call creates a GameObject
 * with this component and a fresh QuestLog. CameraIsInHeadPosition lets listeners react when the
 * head-position move ends.
 */
using System;
using UnityEngine;

public class MainSceneManager : MonoBehaviour
{
    public float AutoStartHyperSpeedAfter = 120;
    public float DelayHyperSpeedSound;

    public event EventHandler CameraIsInHeadPosition;

    public bool StartHyperSpeed { get; set; }
    public bool ExitButtonIsPressed { get; set; }
    public bool HeadMountMessageHasBeenActivated { get; set; }
    
    public float TimeStampWhenAsteroidWasLastShot { get; set; }
    public int AsteroidsShotCounter { get; set; }

    private static MainSceneManager _instance;

    /// <summary>
    /// The quest log is static and created only together with the instance, so CheckQuest and
    /// IsQuestChecked depend on GetInstance having run.
    /// </summary>
    private static QuestLog _questLog;

    public static MainSceneManager GetInstance()
    {
        // Unity's overloaded null check also counts a destroyed instance as null, so a new one is
        // created in that case.
        if (_instance == null)
        {
            var go = new GameObject();
            go.name = "MainSceneManager";
            _instance = (MainSceneManager)go.AddComponent(typeof(MainSceneManager));
            _questLog = new QuestLog();
        }
        return _instance;

    }

    public bool ShouldAutoStartHyperSpeed()
    {
        // This is measured from level load, so it stays true from that moment on.
        return Time.timeSinceLevelLoad >= AutoStartHyperSpeedAfter;
    }

    public void InvokeCameraIsInHeadPosition()
    {
        if (CameraIsInHeadPosition != null)
        {
            CameraIsInHeadPosition(this, new EventArgs());
        }
    }

    public void CheckQuest(QuestLogItem q)
    {
        _questLog.CheckQuest(q);
    }

    public bool IsQuestChecked(QuestLogItem q)
    {
        return _questLog.IsChecked(q);
    }
}
