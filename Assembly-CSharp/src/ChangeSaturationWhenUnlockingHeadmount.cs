/*
 * After the head-mount message is active and MoveCameraToHeadPosition.Duration has passed, a
 * coroutine ramps the color correction saturation up from near 0 over Duration seconds. It then
 * destroys the effect component and this one.
 */
using System.Collections;
using UnityEngine;

public class ChangeSaturationWhenUnlockingHeadmount : MonoBehaviour
{
#pragma warning disable 108,114

    public UnityStandardAssets.ImageEffects.ColorCorrectionCurves ColorCorrectionCurves;
    public float Duration = 1;

#pragma warning restore 108,114

    private bool _activated;
    private float _elapsedTime;

    private void Update()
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
            StartCoroutine(ChangeSaturation());
	    }
    }

    private IEnumerator ChangeSaturation()
    {
        var elapsed = 0.0f;
        while (elapsed < Duration)
        {
            elapsed += Time.deltaTime;
            var percentComplete = elapsed / Duration;
            // The last step can pass 1; for example, Duration 1 with elapsed 1.02 sets 1.02.
            ColorCorrectionCurves.saturation = 1 * percentComplete;
            yield return new WaitForEndOfFrame();
        }
        Destroy(ColorCorrectionCurves);
        Destroy(this);
    }
}
