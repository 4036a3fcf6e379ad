/*
 * After IntroSceneManager signals hyperspeed, stretches the LineRenderer each frame by setting its
 * second point's z to curve(seconds since activation) × -30 - 0.1; a curve value of 1 puts the
 * point at -30.1.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class IntroHyperSpeed : MonoBehaviour
{
    public AnimationCurve HyperSpeedCurve;

    private float _progress;
    private LineRenderer _lr;

    private bool _activated;
    private IntroSceneManager _introSceneManager;

    private void Start()
    {
        _lr = GetComponent<LineRenderer>();
        _introSceneManager = IntroSceneManager.GetInstance();
    }

    private void Update()
    {
        if (!_activated)
        {
            if(_introSceneManager.StartHyperSpeed())
                _activated = true;
            return;
        }

        _progress += Time.deltaTime;
        var value = HyperSpeedCurve.Evaluate(_progress)*-30 + -0.1f;

        _lr.SetPosition(1, new Vector3(0, 0, value));
	}
}
