/*
 * Scales the transform between its starting localScale and MinScale times it as gaze arrives and
 * leaves. It uses the same timer, curve and captured-start scheme as the alpha and light variants,
 * with ScaleMultiplier setting the speed.
 */
using UnityEngine;

public class ChangeScaleOnGaze : MonoBehaviour
{
	public float MinScale;
	public AnimationCurve AnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public float ScaleMultiplier = 1.0f;
	private Vector3 _defaultScaleValue;
	private bool _hasGaze;
	private float _elapsedTime;
	private Vector3 _scaleWhenHasGazeChanged;

	void Start()
	{
		_defaultScaleValue = transform.localScale;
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
		_elapsedTime += Time.deltaTime * ScaleMultiplier;
		var animationCurveValue = AnimationCurve.Evaluate(_elapsedTime);
		var scaleValue = Vector3.Lerp(_scaleWhenHasGazeChanged, _defaultScaleValue, animationCurveValue);
		transform.localScale = scaleValue;
	}

	private void HandleHasNotGaze()
	{
		_elapsedTime += Time.deltaTime * ScaleMultiplier;
		var animationCurveValue = AnimationCurve.Evaluate(_elapsedTime);
		// MinScale multiplies every axis. A default of (2,2,2) with MinScale 0.5 shrinks toward
		// (1,1,1).
		var scaleValue = Vector3.Lerp(_scaleWhenHasGazeChanged, MinScale * _defaultScaleValue, animationCurveValue);
		transform.localScale = scaleValue;
	}

	void HasGaze(bool hasGaze)
	{
		if (_elapsedTime >= 1.0f)
		{
			_elapsedTime = 0.0f;
		}
		else
		{
			_elapsedTime = 1.0f - _elapsedTime;
		}

		_hasGaze = hasGaze;
		// Capturing the current scale lets an interrupted shrink or grow continue from where it
		// stopped.
		_scaleWhenHasGazeChanged = transform.localScale;
	}
}
