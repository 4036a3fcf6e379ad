/*
 * Lazily created singleton holding the intro timings. Each query compares Time.timeSinceLevelLoad
 * with its delay, so ShowLogo with a delay of 1 turns true one second after the level loads.
 */
using UnityEngine;

public class IntroSceneManager : MonoBehaviour
{

    public float ShowLogoDelay = 1.0f;
    public float StartHyperSpeedDelay = 4.0f;
	public float StartHyperSpeedSoundDelay;
    private static IntroSceneManager _instance;
    public static IntroSceneManager GetInstance()
    {
        // Unity's overloaded == also treats a destroyed instance as null, so a fresh GameObject is
        // made in that case too.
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
        return Time.timeSinceLevelLoad >= ShowLogoDelay;
    }

    public bool StartHyperSpeed()
    {
        return Time.timeSinceLevelLoad >= StartHyperSpeedDelay;
    }

    public bool StartHyperSpeedSound()
    {
        return Time.timeSinceLevelLoad >= StartHyperSpeedSoundDelay;
    }
}
