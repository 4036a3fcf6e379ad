/*
 * At Start, copies the timing values set in the inspector into the shared MainSceneManager, and
 * quits through ApplicationManager when Escape is pressed.
 */
using UnityEngine;

public class MainSceneManagerController : MonoBehaviour
{
    /// <summary>
    /// This replaces the manager's own default of 120 seconds.
    /// </summary>
    public float AutoStartHyperSpeedAfter = 1;
    public float DelayHyperSpeedSound;

    private MainSceneManager _mainSceneManager;
    private ApplicationManager _applicationManager;

    private void Start()
    {
        _applicationManager = ApplicationManager.GetInstance();
        _mainSceneManager = MainSceneManager.GetInstance();
        _mainSceneManager.AutoStartHyperSpeedAfter = AutoStartHyperSpeedAfter;
        _mainSceneManager.DelayHyperSpeedSound = DelayHyperSpeedSound;
    }
	
	private void Update ()
	{
	    if (Input.GetKeyDown(KeyCode.Escape))
	    {
	        _applicationManager.Quit();
	    }
	}
}
