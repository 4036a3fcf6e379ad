/*
 * Plays the clip forward when gaze arrives and backward, through negative pitch, when it leaves. A
 * stopped clip starts from its first or last sample, while a playing clip reverses in place, so
 * the sound rewinds from wherever it was.
 */
using UnityEngine;

public class PlaySoundOnGaze : MonoBehaviour {
	private AudioSource _audioSourceComponent;
	public float Pitch = 1.0f;

	void Start ()
	{
	    _audioSourceComponent = GetComponent<AudioSource>();
	}

	void HasGaze(bool hasGaze)
	{
		var isPlaying = _audioSourceComponent.isPlaying;
		if (!isPlaying)
		{
			HandleIsNotPlaying(hasGaze);
		}
		else if (isPlaying)
		{
			HandleIsPlaying(hasGaze);
		}
	}

	private void HandleIsNotPlaying(bool hasGaze)
	{
		if (hasGaze)
		{
			_audioSourceComponent.timeSamples = 0;
			_audioSourceComponent.pitch = Pitch;
			_audioSourceComponent.Play();
			return;
		}

		// Backward playback starts at the final sample because a negative pitch moves toward
		// sample 0.
		_audioSourceComponent.timeSamples = _audioSourceComponent.clip.samples - 1;
		_audioSourceComponent.pitch = -Pitch;
		_audioSourceComponent.Play();
	}

	private void HandleIsPlaying(bool hasGaze)
	{
		// Pausing around the pitch change keeps the playback position, so only the direction
		// flips.
		_audioSourceComponent.Pause();
		if (hasGaze)
		{
			_audioSourceComponent.pitch = Pitch;
			_audioSourceComponent.UnPause();
		}
		else
		{
			_audioSourceComponent.pitch = -Pitch;
			_audioSourceComponent.UnPause();
		}
	}
}
