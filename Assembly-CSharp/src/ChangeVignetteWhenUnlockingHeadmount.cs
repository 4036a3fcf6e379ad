/*
 * After the head-mount message is active and MoveCameraToHeadPosition.Duration has passed, a
 * coroutine fades the vignette intensity from its starting value to zero over Duration seconds. It
 * then destroys the effect and this component.
 */
using System.Collections;
using UnityEngine;

public class ChangeVignetteWhenUnlockingHeadmount : MonoBehaviour
{
    public UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration VignetteAndChromaticAberration;
    public float Duration = 1;

    private bool _activated;
    private float _elapsedTime;
    private float _startValue;

    // Use this for initialization
    void Start ()
	{
	    // The start value is captured in Start, so the fade begins from whatever intensity the
	    // effect had when the scene began.
	    _startValue = VignetteAndChromaticAberration.intensity;
	}

    void Update ()
	{
        if (_activated)
	    {
	        return;
	    }

	    if (MainSceneManager.GetInstance().HeadMountMessageHasBeenActivated)
	    {
	        _elapsedTime += Time.deltaTime;
	        if (_elapsedTime <= MoveCameraToHeadPosition.Duration)
	        {
	            return;
	        }

	        // This is set before the coroutine starts, so Update cannot launch it a second time.
	        _activated = true;
	        StartCoroutine(ChangeVignette());
	    }
    }

    private IEnumerator ChangeVignette()
    {
        var elapsed = 0.0f;
        while (elapsed < Duration)
        {
            elapsed += Time.deltaTime;
            var percentComplete = elapsed / Duration;

            // For example, a start value of 0.4 gives 0.4 - 0.2 = 0.2 at the halfway point.
            VignetteAndChromaticAberration.intensity = _startValue - (_startValue*percentComplete);
            yield return new WaitForEndOfFrame();
        }
        Destroy(VignetteAndChromaticAberration);
        Destroy(this);
    }
}
