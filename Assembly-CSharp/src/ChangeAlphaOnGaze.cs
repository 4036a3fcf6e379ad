/*
 * Fades the "_WireColor" alpha of this object's material between its starting alpha and a reduced
 * alpha as gaze arrives and leaves. HasGaze(bool) sets the direction and records the current alpha
 * as the new starting point. Each Update then advances a shared timer scaled by AlphaMultiplier,
 * maps it through AnimationCurve, and lerps from the recorded alpha toward the target. Start must
 * run first because it caches the material and the default alpha.
 */
using UnityEngine;

public class ChangeAlphaOnGaze : MonoBehaviour
{
	public float MinAlpha;
	public AnimationCurve AnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public float AlphaMultiplier = 1.0f;
	private Material _materialComponent;
	private float _defaultAlphaValue;
	private bool _hasGaze;
	private float _elapsedTime;
	private float _alphaWhenHasGazeChanged;

	void Start()
	{
		_materialComponent = GetComponent<Renderer>().material;
		_defaultAlphaValue = _materialComponent.GetColor("_WireColor").a;

		SetAlphaValue(MinAlpha);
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
		_elapsedTime += Time.deltaTime * AlphaMultiplier;
		var animationCurveValue = AnimationCurve.Evaluate(_elapsedTime);
		var alphaValue = Mathf.Lerp(_alphaWhenHasGazeChanged, _defaultAlphaValue, animationCurveValue);
		SetAlphaValue(alphaValue);
	}

	private void HandleHasNotGaze()
	{
		_elapsedTime += Time.deltaTime * AlphaMultiplier;
		var animationCurveValue = AnimationCurve.Evaluate(_elapsedTime);
		// MinAlpha is a fraction of the default alpha: MinAlpha 0.2 with a default of 0.5 targets
		// 0.1.
		var alphaValue = Mathf.Lerp(_alphaWhenHasGazeChanged, MinAlpha * _defaultAlphaValue, animationCurveValue);
		SetAlphaValue(alphaValue);
	}

	private void SetAlphaValue(float alphaValue)
	{
		var color = _materialComponent.GetColor("_WireColor");
		color.a = alphaValue;
		_materialComponent.SetColor("_WireColor", color);
	}

	void HasGaze(bool hasGaze)
	{
		// A finished transition restarts at 0. An unfinished one is mirrored, so 0.3 becomes 0.7
		// and the curve resumes near its end.
		if (_elapsedTime >= 1.0f)
		{
			_elapsedTime = 0.0f;
		}
		else
		{
			_elapsedTime = 1.0f - _elapsedTime;
		}

		_hasGaze = hasGaze;
		_alphaWhenHasGazeChanged = _materialComponent.GetColor("_WireColor").a;
	}
}
