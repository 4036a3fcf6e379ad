/*
 * Moves this object along its forward axis with a fixed creep until IntroSceneManager signals
 * hyperspeed, then with a curve-driven step. After two seconds of the curve-driven phase it asks
 * ApplicationManager for the next scene.
 */
using UnityEngine;

public class IntroMoveForward : MonoBehaviour
{
    public AnimationCurve MovementCurve = AnimationCurve.Linear(0, 0, 1, 1);

    private float _progress;
    private float _speedMultiplier = 5;
    private bool _activated;

    private ApplicationManager _applicationManager;
    private IntroSceneManager _introSceneManager;

    private void Start()
    {
        _applicationManager = ApplicationManager.GetInstance();
        _introSceneManager = IntroSceneManager.GetInstance();
    }

    private void Update()
    {
        if (!_activated)
        {
            // 0.005 units per frame, not scaled by frame time.
            var speed = 0.001f*_speedMultiplier;
            transform.position += transform.forward*speed;

            if (_introSceneManager.StartHyperSpeed())
                _activated = true;
            return;
        }

        _progress += Time.deltaTime;
        // Per-frame step of curve × 5; with the default linear curve it is 2.5 units per frame
        // half a second in.
        var step = MovementCurve.Evaluate(_progress)*_speedMultiplier;

        transform.position += transform.forward*step;

        if (_progress >= 2.0f)
        {
            print("Going to next scene");
            _applicationManager.GoToNextScene();
        }
    }
}
