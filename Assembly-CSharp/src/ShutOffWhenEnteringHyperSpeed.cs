/*
 * Destroys its game object on the first frame in which MainSceneManager reports that hyperspeed
 * has started, checking the flag every frame in Update.
 */
using UnityEngine;

public class ShutOffWhenEnteringHyperSpeed : MonoBehaviour
{
    private MainSceneManager _mainSceneManager = null;

    void Start ()
    {
        _mainSceneManager = MainSceneManager.GetInstance();
    }

    void Update ()
    {
        if (_mainSceneManager.StartHyperSpeed)
        {
            Destroy(gameObject);
        }
    }
}
