using UnityEngine;

public class MainSceneManagerController : MonoBehaviour
{
    public float AutoStartHyperSpeedAfter = 1;
    public float DelayHyperSpeedSound;

    private MainSceneManager _introSceneManager;
    private ApplicationManager _applicationManager;

    private void Start()
    {
        _applicationManager = ApplicationManager.GetInstance();
        _introSceneManager = MainSceneManager.GetInstance();
        _introSceneManager.AutoStartHyperSpeedAfter = AutoStartHyperSpeedAfter;
        _introSceneManager.DelayHyperSpeedSound = DelayHyperSpeedSound;
    }
	
	private void Update ()
	{
	    if (Input.GetKeyDown(KeyCode.Escape))
	    {
	        _applicationManager.Quit();
	    }
	}
}
