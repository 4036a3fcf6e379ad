/*
 * Deactivates its own game object once the exit button is pressed or MainSceneManager says
 * hyperspeed should start on its own. A deactivated object gets no more Update calls, so it stays
 * off.
 */
using UnityEngine;

public class TurnOffWhenExitButtonOrAutoHyperSpaceIsActivated : MonoBehaviour
{
    private MainSceneManager _mainSceneManager = null; 

    void Start ()
    {
        _mainSceneManager = MainSceneManager.GetInstance();
    }

    void Update ()
    {
        if (gameObject.activeSelf)
        {
            if (_mainSceneManager.ExitButtonIsPressed || _mainSceneManager.ShouldAutoStartHyperSpeed())
            {
                gameObject.SetActive(false);
            }
        }
    }
}
