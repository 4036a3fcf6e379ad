/*
 * While the main camera is within Distance, turns on the gaze, color and rotation components and
 * reports any gaze to LaserCannon; beyond that distance it turns them off. For objects below y 0,
 * gaze is ignored when the camera sits too steeply above them.
 */
using UnityEngine;

public class ReportHasGazeToLaserCannon : MonoBehaviour
{
    public float Distance = 20;
    public bool PrintAngle;
    public float AngleForIgnoringGazeIfBelowShip = 27;

    private GazeAwareComponent _gazeAwareComponent;
    /// <summary>
    /// This starts as false, so the first frame within range turns the components on.
    /// </summary>
    private bool _componentsAreActivated;
    private SetColorBasedOnDistanceToMainCamera2 _setColorBasedOnDistanceComponent;
    private Rotate _rotateComponent;

    private void Start()
    {
        _gazeAwareComponent = GetComponent<GazeAwareComponent>();
        _setColorBasedOnDistanceComponent = GetComponent<SetColorBasedOnDistanceToMainCamera2>();
        _rotateComponent = GetComponent<Rotate>();
    }

    private void Update()
    {
        var distance = Vector3.Distance(transform.position, Camera.main.transform.position);
        if(distance > Distance)
        {
            if (_componentsAreActivated)
            {
                TurnOffComponents();
            }

            return;
        }
        if (!_componentsAreActivated)
        {
            TurnOnComponents();
        }

        if (transform.position.y < 0)
        {
            var direction = Camera.main.transform.position - transform.position;
            var horizontalVector = new Vector3(direction.x, 0, direction.z);
            // This angle is the camera's elevation as seen from the object. For example, a camera
            // 10 units up and 10 units across gives 45, which is above the default of 27, so gaze
            // is skipped.
            var angle = Vector3.Angle(direction, horizontalVector);

            if (PrintAngle)
            {
                print("angle: " + angle);
            }
            if (angle > AngleForIgnoringGazeIfBelowShip)
            {
                return;
            }
        }

        // HasGaze can be read on the same frame its component was just enabled.
        if (_gazeAwareComponent.HasGaze)
        {
            LaserCannon.ReportHasGaze(gameObject);
        }
    }

    private void TurnOnComponents()
    {
        _gazeAwareComponent.enabled = true;
        _setColorBasedOnDistanceComponent.enabled = true;
        _rotateComponent.enabled = true;
        _componentsAreActivated = true;
    }

    private void TurnOffComponents()
    {
        _gazeAwareComponent.enabled = false;
        _setColorBasedOnDistanceComponent.enabled = false;
        _rotateComponent.enabled = false;
        _componentsAreActivated = false;
    }
}
