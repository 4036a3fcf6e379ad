/*
 * Fades a Light between its starting intensity and a dimmed level, and scales an optional emissive
 * material colour by the same value. Update blends toward full intensity while the gaze flag is
 * set and toward the dimmed level otherwise. HasGaze flips that flag and restarts the blend from
 * whatever intensity the light has at that moment.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class AlvChangeLightIntensityOnGaze : MonoBehaviour
{
    /// <summary>
    /// Dimmed level as a fraction of the starting intensity: 0.2 with a starting intensity of 5
    /// gives 1.
    /// </summary>
    public float MinIntensity;
    public float IntensityMultiplier = 1;
    public AnimationCurve AnimationCurve = AnimationCurve.EaseInOut(0,0,1,1);
    public Renderer EmissiveRenderer;
    public int EmissiveMaterialIndex;
    private Color emissiveColor;
    private int emissionID;

    private Light _lightComponent;
    private float _defaultIntensityValue;
    private bool _hasGaze;
    /// <summary>
    /// Blend position fed to the curve; IntensityMultiplier scales how fast it advances, so a
    /// multiplier of 2 finishes a 0-to-1 curve in half a second.
    /// </summary>
    private float _elapsedTime;
    private float _intensityWhenHasGazeChanged;

    private void Start()
    {
        _lightComponent = GetComponent<Light>();
        _defaultIntensityValue = _lightComponent.intensity;
        // cache this
        emissionID = Shader.PropertyToID("_EmissionColor");

        if (EmissiveRenderer)
            emissiveColor = EmissiveRenderer.materials[EmissiveMaterialIndex].GetColor(emissionID);
    }

    private void Update()
    {
        if (_hasGaze)
            HandleHasGaze();
        else
            HandleHasNotGaze();
    }

    private void HandleHasGaze()
    {
        _elapsedTime += Time.deltaTime * IntensityMultiplier;
        var curve = AnimationCurve.Evaluate(_elapsedTime);
        var interpolatedValue = Mathf.Lerp(_intensityWhenHasGazeChanged, _defaultIntensityValue, curve);
        _lightComponent.intensity = interpolatedValue;

        if (EmissiveRenderer)
            EmissiveRenderer.materials[EmissiveMaterialIndex].SetColor(emissionID, emissiveColor * interpolatedValue);
    }

    private void HandleHasNotGaze()
    {
        _elapsedTime += Time.deltaTime * IntensityMultiplier;
        var curve = AnimationCurve.Evaluate(_elapsedTime);
        var interpolatedValue = Mathf.Lerp(_intensityWhenHasGazeChanged, MinIntensity * _defaultIntensityValue, curve);
        _lightComponent.intensity = interpolatedValue;

        if (EmissiveRenderer)
            EmissiveRenderer.materials[EmissiveMaterialIndex].SetColor(emissionID, emissiveColor * interpolatedValue);
    }

    private void HasGaze(bool hasGaze)
    {
        // Restarting at 1 minus the old position lets an interrupted blend resume at the mirrored
        // point: switching at 0.3 continues from 0.7, while a finished blend starts over from 0.
        if (_elapsedTime >= 1)
            _elapsedTime = 0;
        else
            _elapsedTime = 1 - _elapsedTime;

        _hasGaze = hasGaze;
        _intensityWhenHasGazeChanged = _lightComponent.intensity;
    }
}
