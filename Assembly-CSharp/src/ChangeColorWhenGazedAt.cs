/*
 * Blends this object's material colour toward GazeColor while the GazeAwareComponent reports gaze,
 * and back to the original colour when it does not. Update runs a two-state machine. Each switch
 * resets the timer, records the current colour as the blend start, and broadcasts
 * ExitButtonHasGaze with the new state to this object and its children.
 */
using UnityEngine;

[RequireComponent(typeof(GazeAwareComponent))]
public class ChangeColorWhenGazedAt : MonoBehaviour {

    public float Speed = 1.0f;

    public Color GazeColor = Color.red;

    private GazeAwareComponent _gazeAwareComponent;
    /// <summary>
    /// Renderer.material gives this object its own material instance, so recolouring does not
    /// affect other objects that share the asset.
    /// </summary>
    private Material _material;
    private Color _defaultMaterialColor;
    private Color _currentColorWhenSwitchingGazeState;
    private GazeState _currentGazeState;
    private float _elapsedTime;


    private enum GazeState
    {
        Off,
        On
    }
	// Use this for initialization
	void Start ()
	{
	    _gazeAwareComponent = GetComponent<GazeAwareComponent>();
	    _material = GetComponent<Renderer>().material;

	    _defaultMaterialColor = _material.color;
        _currentColorWhenSwitchingGazeState = _defaultMaterialColor;
    }
	
	// Update is called once per frame
    void Update()
    {
        switch (_currentGazeState)
        {
            case GazeState.Off:
                HandleGazeStateOff();
                break;
            case GazeState.On:
                HandleGazeStateOn();
                break;
        }
    }

    private void HandleGazeStateOn()
    {
        if (!_gazeAwareComponent.HasGaze)
        {
            SwitchToGazeStateOff();
            return;
        }

        // A blend takes 1/Speed seconds, so Speed 2 finishes in half a second; once the timer
        // passes 1 the colour is left alone until the next state switch.
        if (_elapsedTime > 1.0f)
            return;

        _elapsedTime += Time.deltaTime * Speed;

        _material.color = Color.Lerp(_currentColorWhenSwitchingGazeState, GazeColor, _elapsedTime);
    }

    private void HandleGazeStateOff()
    {
        if (_gazeAwareComponent.HasGaze)
        {
            SwitchToGazeStateOn();
            return;
        }

        if (_elapsedTime > 1.0f)
            return;

        _elapsedTime += Time.deltaTime * Speed;

        _material.color = Color.Lerp(_currentColorWhenSwitchingGazeState, _defaultMaterialColor, _elapsedTime);

    }

    private void SwitchToGazeStateOff()
    {
        _elapsedTime = 0;
        // Starting from the live colour keeps the change smooth when gaze flips in the middle of a
        // blend.
        _currentColorWhenSwitchingGazeState = _material.color;
        _currentGazeState = GazeState.Off;
        gameObject.BroadcastMessage("ExitButtonHasGaze", false);
    }

    private void SwitchToGazeStateOn()
    {
        _elapsedTime = 0;
        _currentColorWhenSwitchingGazeState = _material.color;
        _currentGazeState = GazeState.On;
        gameObject.BroadcastMessage("ExitButtonHasGaze", true);

    }
}
