/*
 * Turns the main camera toward where the user looks on screen. On each frame with calibrated
 * tracking and a valid gaze point, the point is mapped to -1..1 on both axes and shaped by curve.
 * The result is integrated into yaw and pitch at up to AnglesPerSecond, then clamped to the min
 * and max limits.
 */
using Tobii.EyeX.Framework;
using UnityEngine;

public class FirstPersonFreeView : MonoBehaviour {
	public float MaxYaw = 150.0f;
	public float MinYaw = -150.0f;

	public float MaxPitch = 70.0f;
	public float MinPitch = -70.0f;

	public float CurveA = 2.2f;
	public float CurveB = 0.5f;

	public float AnglesPerSecond = 65.0f;

	private IEyeXDataProvider<EyeXGazePoint> _gazeProvider;
	private EyeXHost _eyexHost;
	private float _yaw;
	private float _pitch;
	private Transform _cameraTransform;

	/// <summary>
	/// Odd-symmetric S-curve mapping -1..1 onto -1..1. Below CurveB it gives (v/B)^A·B and above it
	/// 1-((1-v)/(1-B))^A·(1-B), the two meeting at v=B. With A=2.2 and B=0.5, 0.25 maps to about
	/// 0.11 and 0.75 to about 0.89, so small offsets from centre turn slowly.
	/// </summary>
	private float curve(float value) {
		int sign = (int)Mathf.Sign(value);
		
		float clampedValue = Mathf.Min( Mathf.Max(0f, Mathf.Abs(value)), 1.0f );
		
		float expA = CurveA;
		float expB = 1.0f/CurveB;
		float step = Mathf.Min( Mathf.Floor(expB * clampedValue), 1.0f );
		
		float inverseStep = 1.0f - step;
		return sign * (
			inverseStep * ( Mathf.Pow( expB * clampedValue, expA ) / expB)
			+
			step * (1.0f-Mathf.Pow( expB/(expB-1.0f) * (1.0f-clampedValue), expA )/(expB/(expB-1.0f))));
	}

	/// <summary>
	/// Fetched in Awake because Unity calls OnEnable before Start, and OnEnable starts this
	/// provider.
	/// </summary>
	private void Awake()
	{
		_gazeProvider = EyeXHost.GetInstance().GetGazePointDataProvider(GazePointDataMode.LightlyFiltered);
	}

	private void OnEnable()
	{
		_gazeProvider.Start();
	}

	private void OnDisable()
	{
		_gazeProvider.Stop();
	}

	private void Start()
	{
		_cameraTransform = Camera.main.transform;
		_eyexHost = EyeXHost.GetInstance();
	}

	private void Update()
	{
		if (_eyexHost.GazeTracking != EyeXGazeTracking.Calibrated)
			return;

		var gazePoint = _gazeProvider.Last;
		if (gazePoint.IsValid)
		{
			float x = gazePoint.Screen.x/Screen.width;
			float y = 1f - gazePoint.Screen.y/Screen.height;

			x = (x-0.5f)*2f;
			y = (y-0.5f)*2f;

			float yawAmount = curve(x);
			float pitchAmount = curve(y);

			_yaw += yawAmount * Time.deltaTime * AnglesPerSecond;
			_pitch += pitchAmount * Time.deltaTime * AnglesPerSecond;

			if(_yaw > MaxYaw)
				_yaw = MaxYaw;
			if(_yaw < MinYaw)
				_yaw = MinYaw;
			if(_pitch > MaxPitch)
				_pitch = MaxPitch;
			if(_pitch < MinPitch)
				_pitch = MinPitch;

			_cameraTransform.localRotation = 
				Quaternion.Euler( 0.0f, Mathf.DeltaAngle( 0.0f, _yaw ), 0.0f) * 
				Quaternion.Euler( Mathf.DeltaAngle( 0.0f, _pitch ), 0.0f, 0.0f);
		}
	}
}
