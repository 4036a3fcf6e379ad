using UnityEngine;

public class StartHyperSpeedSound : MonoBehaviour {

	AudioSource _audioSource;
	IntroSceneManager _introSceneManager;

	bool _activated = false;
	// Use this for initialization
	void Start () {
		_audioSource = GetComponent<AudioSource>();
		_introSceneManager = IntroSceneManager.GetInstance();
	}
	
	// Update is called once per frame
	void Update () {
		if (_activated)
			return;

		if(_introSceneManager.StartHyperSpeedSound())
        {
			_activated = true;
			_audioSource.Play();
		}
	}
}
