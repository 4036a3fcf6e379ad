/*
 * When the object is destroyed outside of quit, adds one to the manager's shot counter, records
 * the time and checks the BlowUpAsteroid quest, which ChangeExitText polls.
 */
using UnityEngine;

public class UpdateMainSceneManagerOnDestroyed : MonoBehaviour
{
    private MainSceneManager _mainSceneManager;
    private bool _isQuitting;

    private void Start()
    {
        _mainSceneManager = MainSceneManager.GetInstance();
    }

    private void OnDestroy()
    {
        // Skipping during quit keeps shutdown teardown from counting as shots.
        if (_isQuitting) // Skip during shutdown  
            return;
        _mainSceneManager.AsteroidsShotCounter++;
        _mainSceneManager.TimeStampWhenAsteroidWasLastShot = Time.timeSinceLevelLoad;
        _mainSceneManager.CheckQuest(QuestLogItem.BlowUpAsteroid);
    }

    void OnApplicationQuit()
    {
        _isQuitting = true;
    }
}
