/*
 * Watches the GazeAwareComponent on this object and broadcasts a "HasGaze" message carrying true
 * or false only when gaze changes. The message goes either to this object's hierarchy or to the
 * parent's whole hierarchy. The last state that was sent is kept in a two-value enum, so the
 * message is not repeated every frame.
 */
using UnityEngine;

[RequireComponent(typeof (GazeAwareComponent))]
public class BroadcastHasGazeToChildren : MonoBehaviour
{
    public bool BroadcastToSiblingsAsWell;
    /// <summary>
    /// This starts as Off, so nothing is sent until gaze is first gained.
    /// </summary>
    private GazeState _currentGazeState;
    private GazeAwareComponent _gazeAwareComponent;

    private enum GazeState
    {
        Off,
        On
    }
    private void Start()
    {
        _gazeAwareComponent = GetComponent<GazeAwareComponent>();
    }

    private void Update()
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
        if (_gazeAwareComponent.HasGaze)
        {
            return;
        }
        _currentGazeState = GazeState.Off;

        if (BroadcastToSiblingsAsWell)
        {
            // Broadcasting from the parent reaches the parent, this object and every sibling along
            // with their children. It requires the object to have a parent.
            gameObject.transform.parent.BroadcastMessage("HasGaze", false);
        }
        else
        {
            gameObject.BroadcastMessage("HasGaze", false);
        }
    }

    private void HandleGazeStateOff()
    {
        if (!_gazeAwareComponent.HasGaze)
        {
            return;
        }
        _currentGazeState = GazeState.On;

        if (BroadcastToSiblingsAsWell)
        {
            gameObject.transform.parent.BroadcastMessage("HasGaze", true);
        }
        else
        {
            gameObject.BroadcastMessage("HasGaze", true);
        }
    }
}
