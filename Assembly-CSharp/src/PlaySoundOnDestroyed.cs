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
        var x = new GameObject();
        x.name = "Sound from: " + gameObject.name;
        x.transform.position = transform.position;

        var source = (AudioSource)x.AddComponent(typeof(AudioSource));
	    var clip = (AudioClip) Resources.Load("Sound/Meteroites/Explosion2", typeof (AudioClip));

	    source.PlayOneShot(clip);
        Destroy(x, clip.length);
    }

    void OnApplicationQuit()
    {
        _isQuitting = true;
    }
}
