/*
 * When the object is destroyed outside of application quit, creates a temporary object at its
 * position that plays an explosion clip loaded from Resources. That temporary object is destroyed
 * after the clip's length.
 */
using UnityEngine;

public class PlaySoundOnDestroyed : MonoBehaviour
{
	private bool _isQuitting = false;

	private void Start ()
	{

	}

	private void OnDestroy()
	{
	    if(_isQuitting) // Skip during shutdown  
	        return;
        var soundObject = new GameObject();
        soundObject.name = "Sound from: " + gameObject.name;
        soundObject.transform.position = transform.position;

        var source = (AudioSource)soundObject.AddComponent(typeof(AudioSource));
	    var clip = (AudioClip) Resources.Load("Sound/Meteroites/Explosion2", typeof (AudioClip));

	    source.PlayOneShot(clip);
        Destroy(soundObject, clip.length);
    }

    void OnApplicationQuit()
    {
        // Set on quit so objects torn down during shutdown do not spawn new sound objects.
        _isQuitting = true;
    }
}
