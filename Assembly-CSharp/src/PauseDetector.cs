/*
 * Shows or hides the pause message to match the application's pause state, and survives scene
 * loads. Once hyperspeed has started, pause changes are ignored and the message keeps its last
 * state.
 */
using UnityEngine;

public class PauseDetector : MonoBehaviour
{
    public GameObject PauseMessage;

    void Awake()
    {
        DontDestroyOnLoad(this);

        if (PauseMessage == null)
        {
            Debug.LogError(this + " lacks an pause message!");
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (MainSceneManager.GetInstance().StartHyperSpeed) {
            return;
        }

        PauseMessage.SetActive(pauseStatus);
    }
}
