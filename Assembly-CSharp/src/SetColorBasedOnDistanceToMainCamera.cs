/*
 * Fades the material's brightness, metallic and glossiness from full to zero as the main camera
 * moves from CloseDistance out to FarDistance; outside that band the last values stay. As an
 * option, objects below y 0 are tinted red while the camera sits at a steeper angle than the
 * limit.
 */
using UnityEngine;

public class SetColorBasedOnDistanceToMainCamera : MonoBehaviour
{
    public float FarDistance = 20;
    public float CloseDistance = 10;
    public float AngleForIgnoringGazeIfBelowShip = 27;
    public bool ShowIfIgnoredByAngle;

    private Material _material;
    private bool _hasDebugColor;

	private void Start ()
	{
	    // Renderer.material returns an instance for this renderer, so these color changes do not
	    // reach other objects that share the material.
	    _material = GetComponent<Renderer>().material;
	}
	
	private void Update ()
	{
	    if (ShowIfIgnoredByAngle)
	    {
            if (transform.position.y < 0)
            {
                var direction = Camera.main.transform.position - transform.position;
                var horizontalVector = new Vector3(direction.x, 0, direction.z);
                var angle = Vector3.Angle(direction.normalized, horizontalVector.normalized);
                if (angle > AngleForIgnoringGazeIfBelowShip)
                {
                    if (_hasDebugColor)
                    {
                        return;
                    }
                    _hasDebugColor = true;
                    _material.color = Color.red;
                    return;
                }
                if (_hasDebugColor)
                {
                    _hasDebugColor = false;
                    _material.color = Color.white;
                }
            }
	    }

	    // The flag can only still be true here when the angle check did not run this frame; it is
	    // cleared, and the color is left to the distance code below.
	    if (_hasDebugColor)
	    {
	        _hasDebugColor = false;
	    }

	    var distance = Vector3.Distance(transform.position, Camera.main.transform.position);

	    if (distance > FarDistance)
	    {
	        return;
	    }

	    if (distance < CloseDistance)
	    {
	        return;
	    }

	    var totalDistance = FarDistance - CloseDistance;
	    var deltaDistance = distance - CloseDistance;
	    // For example, Far 20, Close 10 and distance 15 give 1 - 5/10 = 0.5, with glossiness 0.25.
	    var colorValue = 1 - deltaDistance / totalDistance;
	    _material.color = new Color(colorValue, colorValue, colorValue, colorValue);
        _material.SetFloat("_Metallic", colorValue);
        _material.SetFloat("_Glossiness", colorValue/2);
	}
}
