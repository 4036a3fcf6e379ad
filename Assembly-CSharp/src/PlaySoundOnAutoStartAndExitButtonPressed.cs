/*
 * Plays the object's AudioSource once, after the manager's DelayHyperSpeedSound, the first time
 * the exit button is pressed or the auto-start time is reached.
 */
using UnityEngine;

public class PlaySoundOnAutoStartAndExitButtonPressed : MonoBehaviour
{
    private AudioSource _audioSource;
    private MainSceneManager _mainSceneManager;
    private bool _activated;

    private void Start ()
	{
	    _audioSource = GetComponent<AudioSource>();
	    _mainSceneManager = MainSceneManager.GetInstance();
	}
	
	private void Update ()
	{
	    if (_activated)
	    {
	        return;
	    }
	    if (_mainSceneManager.ExitButtonIsPressed || _mainSceneManager.ShouldAutoStartHyperSpeed())
	    {
	        // The flag is set first so later frames, where both conditions stay true, do not
	        // restart the sound.
	        _activated = true;
	        _audioSource.PlayDelayed(_mainSceneManager.DelayHyperSpeedSound);
	    }
	}
}
