/*
 * At start, disables free look and sets the camera's field of view to 90. After Delay seconds
 * since level load, it animates the field of view along a curve and re-enables free look once the
 * animation time exceeds DelayBeforeActivatingFirstPersonViewScript.
 */
using UnityEngine;

public class ChangeCameraFovOnStart : MonoBehaviour
{
#pragma warning disable 108,114

    public AnimationCurve FovAnimationCurve = AnimationCurve.EaseInOut(0, 70, 1, 60);
    public float DelayBeforeActivatingFirstPersonViewScript = 1;
    public float Delay = 1;

#pragma warning restore 108,114

    private Camera _cameraComponent;
    private FirstPersonFreeView _firstPersonFreeView;
    private float _elapsedTime;

    private void Start()
	{
	    _firstPersonFreeView = GetComponent<FirstPersonFreeView>();
        _firstPersonFreeView.enabled = false;

        _cameraComponent = GetComponent<Camera>();
	    _cameraComponent.fieldOfView = 90;
    }

    private void Update()
	{
	    // Past the activation time the script does no more work, leaving the last curve value in
	    // place.
	    if (_elapsedTime > DelayBeforeActivatingFirstPersonViewScript)
	    {
	        return;
	    }

	    if (Time.timeSinceLevelLoad < Delay)
	    {
	        return;
	    }

        _elapsedTime += Time.deltaTime;

	    if (_elapsedTime > DelayBeforeActivatingFirstPersonViewScript)
	    {
	        _firstPersonFreeView.enabled = true;
	    }

        // With the default curve, which runs from 70 at time 0 to 60 at time 1, the first animated
        // frame drops from 90 to about 70.
        var fovValue = FovAnimationCurve.Evaluate(_elapsedTime);
	    _cameraComponent.fieldOfView = fovValue;
    }
}
