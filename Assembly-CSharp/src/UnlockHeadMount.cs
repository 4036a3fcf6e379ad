/*
 * When MainSceneManager raises CameraIsInHeadPosition, runs a coroutine that swings the camera's
 * yaw through four curve-driven moves. It plays every attached audio source after each of the
 * first three moves and pauses between them. It then re-enables free look, destroys the audio
 * sources and removes itself.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class UnlockHeadMount : MonoBehaviour
{
    public float DurationLeft = 1.0f;
    public float DurationRight = 1.0f;
    public float DurationSideToSide = 1.0f;
    public float DurationForward = 1.0f;
    public float DelayBeforeReleasingHeadmount;
    public float DelayBetweenSideSwitch;
    /// <summary>
    /// Scales the curve output into degrees of yaw; for example, a curve value of 1 with 0.1 turns
    /// the camera 0.1 degree.
    /// </summary>
    public float Magnitude = 0.1f;
    public AnimationCurve UnlockingMovementLeft = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve UnlockingMovementRight = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve UnlockingMovementLeftToRight = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve UnlockingMovementRightToLeft = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve UnlockingMovementLeftForward = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve UnlockingMovementRightForward = AnimationCurve.EaseInOut(0, 0, 1, 1);

	private void Start ()
	{
	    // The subscription happens in Start, so this must run before the camera reaches head
	    // position or the event is missed.
	    MainSceneManager.GetInstance().CameraIsInHeadPosition += OnCameraIsInHeadPosition;
	}

    private void OnCameraIsInHeadPosition(object sender, System.EventArgs eventArgs)
    {
        StartCoroutine(Unlock());
    }

    private IEnumerator Unlock()
    {
        // The sources are collected once so the same ones are played and later destroyed.
        var audioSource = GetComponents<AudioSource>();

        // Yielding a started coroutine waits for it to finish before moving on, so the moves and
        // sounds happen strictly in order.
        yield return StartCoroutine(AnimateCamera(UnlockingMovementLeft, DurationLeft));
        audioSource.ToList().ForEach(x => x.Play());
        yield return new WaitForSeconds(DelayBetweenSideSwitch);
        yield return StartCoroutine(AnimateCamera(UnlockingMovementLeftToRight, DurationSideToSide));
        audioSource.ToList().ForEach(x => x.Play());
        yield return new WaitForSeconds(DelayBetweenSideSwitch);
        yield return StartCoroutine(AnimateCamera(UnlockingMovementRightToLeft, DurationSideToSide));
        audioSource.ToList().ForEach(x => x.Play());
        yield return new WaitForSeconds(DelayBetweenSideSwitch);
        yield return StartCoroutine(AnimateCamera(UnlockingMovementLeftForward, DurationForward));
        yield return new WaitForSeconds(DelayBeforeReleasingHeadmount);
        ReleaseHeadmount();
        audioSource.ToList().ForEach(Destroy);
        Destroy(this);
    }

    private void ReleaseHeadmount()
    {
        GetComponent<FirstPersonFreeView>().enabled = true;
    }

    private IEnumerator AnimateCamera(AnimationCurve animationCurve, float duration)
    {
        // Yaw is captured once per move, and each curve value is added to this base; a curve
        // ending at 1 leaves the camera Magnitude degrees from where that move began.
        var yStartRotation = transform.rotation.eulerAngles.y;
        var elapsedTime = 0.0f;
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            var percentComplete = elapsedTime / duration;
            var curveValue = animationCurve.Evaluate(percentComplete);
            var newYRotation = yStartRotation + curveValue * Magnitude;
            // Keeps the current pitch and roll and replaces only the yaw.
            transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, newYRotation, transform.rotation.eulerAngles.z));
            yield return new WaitForEndOfFrame();
        }
    }
}
