/*
 * Moves this object's Light intensity between its starting value and MinIntensity times that
 * value, following gaze. HasGaze(bool) sets the direction and captures the current intensity.
 * Update then advances a timer scaled by IntensityMultiplier and lerps along AnimationCurve.
 * RequireComponent guarantees the Light that Start reads.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class ChangeLightIntensityOnGaze : MonoBehaviour
{
	public float MinIntensity;
	public AnimationCurve AnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public float IntensityMultiplier = 1.0f;
	private Light _lightComponent;
	private float _defaultIntensityValue;
	private bool _hasGaze;
	private float _elapsedTime;
	private float _intensityWhenHasGazeChanged;

	void Start()
	{
		_lightComponent = GetComponent<Light>();
		_defaultIntensityValue = _lightComponent.intensity;
	}

	void Update()
	{
		if (_hasGaze)
		{
			HandleHasGaze();
		}
		else
		{
			HandleHasNotGaze();
		}
	}

	private void HandleHasGaze()
	{
		_elapsedTime += Time.deltaTime * IntensityMultiplier;
		var animationCurveValue = AnimationCurve.Evaluate(_elapsedTime);
		var intensityValue = Mathf.Lerp(_intensityWhenHasGazeChanged, _defaultIntensityValue, animationCurveValue);
		_lightComponent.intensity = intensityValue;
	}

	private void HandleHasNotGaze()
	{
		_elapsedTime += Time.deltaTime * IntensityMultiplier;
		var animationCurveValue = AnimationCurve.Evaluate(_elapsedTime);
		// With a default intensity of 2 and MinIntensity 0.25, the light settles at 0.5 once the
		// curve reaches 1.
		var intensityValue = Mathf.Lerp(_intensityWhenHasGazeChanged, MinIntensity * _defaultIntensityValue, animationCurveValue);
		_lightComponent.intensity = intensityValue;
	}

	void HasGaze(bool hasGaze)
	{
		// When the light is interrupted mid-transition, the timer is mirrored (0.4 becomes 0.6). A
		// completed timer is reset to 0.
		if (_elapsedTime >= 1.0f)
		{
			_elapsedTime = 0.0f;
		}
		else
		{
			_elapsedTime = 1.0f - _elapsedTime;
		}

		_hasGaze = hasGaze;
		_intensityWhenHasGazeChanged = _lightComponent.intensity;
	}
}
