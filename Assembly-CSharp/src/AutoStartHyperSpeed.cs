/*
 * Once MainSceneManager reports that the auto-start time has passed, this takes control of the
 * object's rotation away from the main camera's FirstPersonFreeView. It tilts the rotation to a 20
 * degree pitch, then eases it back to identity, and after both delays it sets StartHyperSpeed. The
 * starting rotation is captured only on the first qualifying frame. Pressing the exit button
 * removes the component.
 */
using UnityEngine;

public class AutoStartHyperSpeed : MonoBehaviour
{
#pragma warning disable 108,114

    public AnimationCurve CameraMovementCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float FirstStopDelay = 3.0f;
    public float HyperSpeedDelay = 2.0f;

#pragma warning restore 108,114

    private FirstPersonFreeView _firstPersonFreeView;
    private MainSceneManager _mainSceneManager;
    private bool _firstTime;
    private Quaternion _rotationWhenAutoStartWasInitialized;
    private float _rotationProgress;

    private void Start()
    {
        _firstPersonFreeView = Camera.main.gameObject.GetComponent<FirstPersonFreeView>();
        _mainSceneManager = MainSceneManager.GetInstance();
    }

    private void Update()
    {
        // Destroy takes effect at the end of the frame, so the rest of this Update still runs this
        // frame.
        if (_mainSceneManager.ExitButtonIsPressed)
        {
            Destroy(this);
        }

        if (_mainSceneManager.ShouldAutoStartHyperSpeed())
        {
            if (!_firstTime)
            {
                _firstTime = true;
                _rotationWhenAutoStartWasInitialized = transform.rotation;
                // ReSharper disable once Unity.InefficientPropertyAccess
                _firstPersonFreeView.enabled = false;
            }
            HandleHyperSpeedAutoStart();
        }
    }

    private void HandleHyperSpeedAutoStart()
    {
        _rotationProgress += Time.deltaTime;
        var newRotation = Quaternion.identity;
        newRotation.eulerAngles = new Vector3(20, 0, 0);
        if (_rotationProgress <= FirstStopDelay)
        {
            // The curve is evaluated at raw seconds, not at a fraction of FirstStopDelay, so with
            // the default curve (keys at 0 and 1) the tilt reaches its target one second in.
            var percentComplete = CameraMovementCurve.Evaluate(_rotationProgress);
            transform.rotation = Quaternion.Lerp(_rotationWhenAutoStartWasInitialized, newRotation, percentComplete);
            return;
        }

        // The second leg begins counting from zero at FirstStopDelay, so with defaults it uses
        // seconds 3 to 4.
        var secondPercentComplete = CameraMovementCurve.Evaluate(_rotationProgress - FirstStopDelay);
        transform.rotation = Quaternion.Lerp(newRotation, Quaternion.identity, secondPercentComplete);

        // With the defaults 3 + 2, StartHyperSpeed is set once more than 5 seconds have built up,
        // and it is set again on every later frame.
        if (_rotationProgress > FirstStopDelay + HyperSpeedDelay)
        {
            _mainSceneManager.StartHyperSpeed = true;
        }
    }
}
