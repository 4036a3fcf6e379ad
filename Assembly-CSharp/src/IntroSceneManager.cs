using UnityEngine;

public class IntroSceneManager : MonoBehaviour
{

    public float ShowLogoDelay = 1.0f;
    public float StartHyperSpeedDelay = 4.0f;
	public float StartHyperSpeedSoundDelay;
    private static IntroSceneManager _instance;
    public static IntroSceneManager GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject();
            go.name = "IntroSceneManager";
            _instance = go.AddComponent(typeof(IntroSceneManager)) as IntroSceneManager;
        }

        return _instance;
    }

    public bool ShowLogo()
    {
        var result = Time.timeSinceLevelLoad >= ShowLogoDelay ? true : false;

        return result;
    }

    public bool StartHyperSpeed()
    {
        var result = Time.timeSinceLevelLoad >= StartHyperSpeedDelay ? true : false;

        return result;
    }

    public bool StartHyperSpeedSound()
    {
        var result = Time.timeSinceLevelLoad >= StartHyperSpeedSoundDelay ? true : false;

        return result;
    }
}
