/*
 * Copies its Inspector delays onto the IntroSceneManager singleton at Start and lets Escape skip
 * to the next scene.
 */
using UnityEngine;

public class IntroSceneManagerController : MonoBehaviour
{
    private IntroSceneManager _introSceneManager;

    public float ShowLogoDelay = 1.0f;
    public float StartHyperSpeedDelay = 4.0f;
	public float StartHyperSpeedSoundDelay;
    private ApplicationManager _applicationManager;

    void Start()
    {
        _applicationManager = ApplicationManager.GetInstance();
        _introSceneManager = IntroSceneManager.GetInstance();

        // The intro components read these values only from Update, which Unity calls after Start
        // for scene objects, so the copied delays are in place before they are checked.
        _introSceneManager.ShowLogoDelay = ShowLogoDelay;
        _introSceneManager.StartHyperSpeedDelay = StartHyperSpeedDelay;
		_introSceneManager.StartHyperSpeedSoundDelay = StartHyperSpeedSoundDelay;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _applicationManager.GoToNextScene();
        }
    }
}
