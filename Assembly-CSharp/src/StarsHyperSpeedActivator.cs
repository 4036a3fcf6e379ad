/*
 * Shows a star as its mesh until hyperspeed starts. It then hides the mesh, enables the line
 * renderer, and pulls the line's second point back along local Z by HyperSpeedCurve, evaluated at
 * seconds since activation, times 300. Activation is latched, so the streak keeps updating even if
 * the flag later clears.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class StarsHyperSpeedActivator : MonoBehaviour
{
    public AnimationCurve HyperSpeedCurve;

    private float _progress = 0.0f;

    private LineRenderer _lr = null;
    private MeshRenderer _mr = null;

    private bool _activated = false;
    private MainSceneManager _mainSceneManager = null;

    void Start ()
    {
        _lr = GetComponent<LineRenderer>();
        _mr = GetComponent<MeshRenderer>();

        _lr.enabled = false;

        _mainSceneManager = MainSceneManager.GetInstance();
    }

    void Update ()
    {
        if (!_activated)
        {
            if (_mainSceneManager.StartHyperSpeed)
            {
                _mr.enabled = false;
                _lr.enabled = true;

                _activated = true;
            }

            return;
        }

        _progress += Time.deltaTime;

        // A curve value of 0.5 puts the end point at z = -150.1; the extra 0.1 keeps the line from
        // having zero length when the curve is 0.
        float forwardPosition = HyperSpeedCurve.Evaluate(_progress) * -300.0f - 0.1f;
        _lr.SetPosition(1, new Vector3(0, 0, forwardPosition));
    }
}
