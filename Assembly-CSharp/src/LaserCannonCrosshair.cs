/*
 * Moves a UI crosshair toward the user's gaze each frame. While a target is assigned and the
 * crosshair is active, it moves toward that target's screen position instead. Update runs three
 * steps in order: it swaps between the text and no-text crosshair images depending on how long ago
 * the last asteroid was shot, advances the base crosshair's fade-in or fade-out, and then
 * repositions the crosshair. Other scripts drive it through ActivateCrosshair,
 * DeactivateCrosshair, SetTargetCenterPosition and ResetTarget, and poll HasRechedTargetCenter.
 * Gaze samples come from the EyeX provider, which runs only while the component is enabled, and
 * shared game state is read from MainSceneManager.
 */
using System;
using Tobii.EyeX.Framework;
using UnityEngine;
using UnityEngine.UI;

public class LaserCannonCrosshair : MonoBehaviour
{
    /// <summary>
    /// States of the base crosshair's fade; in Idle, Update leaves its alpha alone.
    /// </summary>
    enum VisibilityStatus
    {
        Idle,
        FadeIn,
        FadeOut
    }

    /// <summary>
    /// Scales how fast the crosshair closes on a target, both in the snap phase and in the
    /// per-frame follow afterwards.
    /// </summary>
    public float MovingSpeedMultiplier = 20.0f;
    /// <summary>
    /// Length of the snap phase, counted in accumulated deltaTime times MovingSpeedMultiplier. With
    /// 0.1 and a multiplier of 20 at 60 fps, each frame adds about 0.33, so a single frame already
    /// passes it.
    /// </summary>
    public float HasReachedTargetCenterThreshold = 0.1f;
    public float FadeDurationBase = 1.0f;
    public float FadeOutDelayBase = 0.0f;
    public float FadeBetweenTextAndNoTextDuration = 1.0f;
    /// <summary>
    /// Seconds after the last asteroid hit before the text crosshair fades back in.
    /// </summary>
    public float DelayBeforeShowingTextAgainSinceLastBlownAsteroid = 10.0f;

    public GameObject CrosshairBase;
    public GameObject CrosshairText;
    public GameObject CrosshairNoText;

    private IEyeXDataProvider<EyeXGazePoint> _gazeProvider = null;
    private ExponentialSmoothingFilter _gazeSmoothingFilter = null;
    private MainSceneManager _mainSceneManager = null;

    private CanvasGroup _crosshairTextCanvasGroup = null;
    private CanvasGroup _crosshairNoTextCanvasGroup = null;

    private Vector2 _gazePoint = Vector2.zero;
    /// <summary>
    /// Null when no target is assigned; it is a world-space point, converted to screen space every
    /// frame.
    /// </summary>
    private Vector3? _targetCenter = null;

    /// <summary>
    /// Seconds into the current base fade; reset to 0 when a fade completes.
    /// </summary>
    private float _crosshairBaseProgress = 0.0f;
    private float _crosshairTextProgress = 0.0f;
    private VisibilityStatus _crosshairBaseVisibilityStatus = VisibilityStatus.Idle;
    private bool _isShowingText = false;

    /// <summary>
    /// Alpha the base crosshair had when the current fade started; it is the lerp start, so a
    /// reversed fade resumes from wherever the last one stopped.
    /// </summary>
    private float _currentAlphaValue = 0.0f;
    /// <summary>
    /// Snap-phase accumulator. It returns to zero only through ResetTarget, so it stays past the
    /// threshold across targets until that is called.
    /// </summary>
    private float _elapsedTimeSinceAssignedToNewTarget = 0.0f;

    private bool _active = false;
    /// <summary>
    /// Time of the last DeactivateCrosshair call; FadeOut waits FadeOutDelayBase seconds from here
    /// before it starts.
    /// </summary>
    private float _deactivationTimestamp = 0.0f;

    private bool _fading = false;
    private CanvasGroup _fromCrosshair;
    private CanvasGroup _toCrosshair;

    void Awake ()
    {
        _mainSceneManager = MainSceneManager.GetInstance();
        // These samples are smoothed again by the exponential filter below before they drive free
        // gaze movement.
        _gazeProvider = EyeXHost.GetInstance().GetGazePointDataProvider(GazePointDataMode.LightlyFiltered);
        _gazeSmoothingFilter = new ExponentialSmoothingFilter(0.2f);

        _crosshairNoTextCanvasGroup = CrosshairNoText.GetComponent<CanvasGroup>();
        _crosshairTextCanvasGroup = CrosshairText.GetComponent<CanvasGroup>();

        // Starts in the text state, so the first Update after a hit fades the text out.
        _isShowingText = true;
    }

    void OnEnable ()
    {
        // The provider is started and stopped along with the component's enabled state.
        _gazeProvider.Start();
    }

    void OnDisable ()
    {
        _gazeProvider.Stop();
    }

    void Update ()
    {
        // Time since the last asteroid hit. Before any hit, the counter check below keeps the text
        // visible even though this value is small just after level load.
        float elapsedTime = Time.timeSinceLevelLoad - _mainSceneManager.TimeStampWhenAsteroidWasLastShot;

        if (elapsedTime < DelayBeforeShowingTextAgainSinceLastBlownAsteroid)
        {
            if (_isShowingText && _mainSceneManager.AsteroidsShotCounter != 0)
            {
                _isShowingText = false;
                // Setting _fading makes FadeCrosshairText run every frame until its progress
                // passes the switch duration.
                _fading = true;

                SwitchCrosshair(_crosshairTextCanvasGroup, _crosshairNoTextCanvasGroup);
            }
        }
        else
        {
            if (!_isShowingText)
            {
                _isShowingText = true;
                _fading = true;

                // This runs only while the text is hidden, so the swap back happens once after
                // each quiet gap.
                SwitchCrosshair(_crosshairNoTextCanvasGroup, _crosshairTextCanvasGroup);
            }
        }


        if (_fading)
        {
            FadeCrosshairText();
        }

        switch (_crosshairBaseVisibilityStatus)
        {
            case VisibilityStatus.Idle:
                break;
            case VisibilityStatus.FadeIn:
                FadeIn();
                break;
            case VisibilityStatus.FadeOut:

                if (Time.timeSinceLevelLoad - _deactivationTimestamp < FadeOutDelayBase)
                {          
                    // Nothing, it wait.
                }
                else
                {
                    FadeOut();
                }
                break;
        }


        UpdateGazeAndCrosshairPosition();
    }

    /// <summary>
    /// Cross-fades the two canvas groups: the 'to' group's alpha rises as progress over
    /// FadeDurationBase, and the 'from' group takes 1 minus that, so the two always sum to 1. The
    /// end of the fade is measured against FadeBetweenTextAndNoTextDuration.
    /// </summary>
    private void FadeCrosshairText()
    {
        _crosshairTextProgress += Time.deltaTime;
        float value = Mathf.Lerp(0.0f, 1.0f, _crosshairTextProgress / FadeDurationBase);

        _toCrosshair.alpha = value;
        _fromCrosshair.alpha = 1.0f - value;

        if ((_crosshairTextProgress / FadeBetweenTextAndNoTextDuration) > 1.0f)
        {
            _crosshairTextProgress = 0.0f;
            _fading = false;
        }
    }

    private void SwitchCrosshair(CanvasGroup from, CanvasGroup to)
    {
        _fromCrosshair = from;
        _toCrosshair = to;
    }

    /// <summary>
    /// Lerps the base alpha from the alpha captured at deactivation down to 0 over FadeDurationBase
    /// seconds. For example, from 0.6 with a 1 s duration, 0.5 s in gives 0.3. Once the ratio
    /// passes 1, the state returns to Idle and progress resets.
    /// </summary>
    private void FadeOut()
    {
        _crosshairBaseProgress += Time.deltaTime;
        float value = Mathf.Lerp(_currentAlphaValue, 0.0f, _crosshairBaseProgress / FadeDurationBase);

        CrosshairBase.GetComponent<CanvasGroup>().alpha = value;

        if ((_crosshairBaseProgress / FadeDurationBase) > 1.0f)
        {
            _crosshairBaseProgress = 0.0f;
            _crosshairBaseVisibilityStatus = VisibilityStatus.Idle;
        }
    }

    /// <summary>
    /// Mirror of FadeOut, lerping toward alpha 1 from the alpha captured at activation.
    /// </summary>
    private void FadeIn()
    {
        _crosshairBaseProgress += Time.deltaTime;
        float value = Mathf.Lerp(_currentAlphaValue, 1.0f, _crosshairBaseProgress / FadeDurationBase);

        CrosshairBase.GetComponent<CanvasGroup>().alpha = value;

        if ((_crosshairBaseProgress / FadeDurationBase) > 1.0f)
        {
            _crosshairBaseProgress = 0.0f;
            _crosshairBaseVisibilityStatus = VisibilityStatus.Idle;
        }
    }

    private void UpdateGazeAndCrosshairPosition ()
    {
        // A sample whose timestamp is within 1e-3 of the filter's LastUpdated value skips the
        // whole block, so on such frames the crosshair does not move at all, even while chasing a
        // target.
        double timeSinceLastFilter = Math.Abs(_gazeSmoothingFilter.LastUpdated - _gazeProvider.Last.Timestamp);

        if (_gazeProvider.Last.IsValid && timeSinceLastFilter > 1e-3)
        {
            _gazePoint = _gazeProvider.Last.Screen;
            // The raw sample is fed to the filter even while chasing a target, so the smoothed
            // point is current as soon as the target is dropped.
            _gazeSmoothingFilter.AddUnfilteredGazePoint(_gazeProvider.Last.Timestamp, _gazePoint);

            RectTransform crossHairRect = CrosshairBase.GetComponent<RectTransform>();

            if (_targetCenter != null && _active)
            {
                // If we are chasing an asteroid we dont want to lag
                Vector3 centerPositionInScreenCoordinates = Camera.main.WorldToScreenPoint(_targetCenter.Value);

                // Snap phase: the lerp factor grows each frame until it reaches the threshold, so
                // each frame pulls the crosshair a larger fraction of the remaining distance.
                if (_elapsedTimeSinceAssignedToNewTarget < HasReachedTargetCenterThreshold)
                {
                    _elapsedTimeSinceAssignedToNewTarget += Time.deltaTime * MovingSpeedMultiplier;

                    Vector3 waitSoWeDontLagSoMuch = Vector3.Lerp(crossHairRect.position, centerPositionInScreenCoordinates, _elapsedTimeSinceAssignedToNewTarget);
                    crossHairRect.position = waitSoWeDontLagSoMuch;
                }
                else
                {
                    // After the snap phase the crosshair moves a fixed fraction each frame. At 60
                    // fps with a multiplier of 20 that is a third of the remaining gap, and
                    // Vector3.Lerp clamps the factor at 1 on slow frames.
                    Vector3 follow = Vector3.Lerp(crossHairRect.position, centerPositionInScreenCoordinates, Time.deltaTime * MovingSpeedMultiplier);
                    crossHairRect.position = follow;
                }
            }
            else
            {
                // And if we are not, we want to smooth out the gaze!
                _gazePoint = _gazeSmoothingFilter.Current;

                Vector3 eyeTransition = new Vector3(_gazePoint.x, _gazePoint.y);
                // Eases toward the smoothed gaze at a rate of 5 per second, which is about 8% of
                // the gap per frame at 60 fps.
                crossHairRect.position = Vector3.Lerp(crossHairRect.position, eyeTransition, Time.deltaTime * 5.0f);
            }
        }
    }


    /// <summary>
    /// Starts fading the base crosshair in from its current alpha and marks it active, which lets
    /// the position update follow a target.
    /// </summary>
    public void ActivateCrosshair()
    {
        if (_crosshairBaseVisibilityStatus == VisibilityStatus.FadeOut)
        {
            // We want to smoothly change back and forth if we switch.
            _crosshairBaseProgress = 0.0f;
        }

        _crosshairBaseVisibilityStatus = VisibilityStatus.FadeIn;
        _currentAlphaValue = CrosshairBase.GetComponent<CanvasGroup>().alpha;
        _active = true;
    }

    public void DeactivateCrosshair()
    {
        if (_crosshairBaseVisibilityStatus == VisibilityStatus.FadeIn)
        {
            // We want to smoothly change back and forth if we switch.
            _crosshairBaseProgress = 0.0f;
        }

        // Starts the FadeOutDelayBase wait that Update checks.
        _deactivationTimestamp = Time.timeSinceLevelLoad;

        _crosshairBaseVisibilityStatus = VisibilityStatus.FadeOut;
        _currentAlphaValue = CrosshairBase.GetComponent<CanvasGroup>().alpha;
        _active = false;
    }

    public void SetTargetCenterPosition(Vector3? centerPosition)
    {
        _targetCenter = centerPosition;
    }

    public bool IsCrosshairActive()
    {
        return _active;
    }

    public Vector3 GetCrosshairCenterPosition ()
    {
        // Returns this component's own transform position, which is the moving crosshair's
        // position only if CrosshairBase is this same object.
        return transform.position;
    }

    public bool HasRechedTargetCenter ()
    {
        // True once the snap phase has completed since the last ResetTarget.
        return _elapsedTimeSinceAssignedToNewTarget >= HasReachedTargetCenterThreshold;
    }

    public void ResetTarget ()
    {
        _elapsedTimeSinceAssignedToNewTarget = 0.0f;
    }
}
