/*
 * Once the head-mount message is active, eases the local position and rotation toward FinalPos and
 * FinalRotation. When the time passes Duration it raises CameraIsInHeadPosition and removes
 * itself.
 */
using UnityEngine;

public class MoveCameraToHeadPosition : MonoBehaviour
{
#pragma warning disable 108,114

    /// <summary>
    /// This is static so other scripts can read it to wait for the move to finish.
    /// </summary>
    public static float Duration = 3;
    public Vector3 FinalPos;
    public Vector3 FinalRotation;
    public AnimationCurve PositionAnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

#pragma warning restore 108,114

    private float _elapsedTime;

	private void Update ()
	{
	    if (!MainSceneManager.GetInstance().HeadMountMessageHasBeenActivated)
	    {
	        return;
	    }

	    _elapsedTime += Time.deltaTime;
	    var percentComplete = _elapsedTime / Duration;
	    var curveValue = PositionAnimationCurve.Evaluate(percentComplete);
	    // Each frame lerps from the current position rather than a fixed start, so the motion
	    // closes in faster than the curve alone would; a curve value of 1 lands exactly on the
	    // target.
	    var pos = Vector3.Lerp(transform.localPosition, FinalPos, curveValue);
	    var rot = Quaternion.Lerp( transform.localRotation, Quaternion.Euler(FinalRotation), curveValue);
	    transform.localPosition = pos;
	    transform.localRotation = rot;
	    if ((_elapsedTime/Duration) <= 1)
	    {
	        return;
	    }

	    MainSceneManager.GetInstance().InvokeCameraIsInHeadPosition();
        Destroy(this);
    }
}
