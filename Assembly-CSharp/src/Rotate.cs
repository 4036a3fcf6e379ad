using UnityEngine;

/// <summary>
/// Spins the object about its own axes by DegreesPerSecond while enabled; ReportHasGazeToLaserCannon turns it off for
/// asteroids that are too far away.
/// </summary>
public class Rotate : MonoBehaviour
{
    public Vector3 DegreesPerSecond = new Vector3(0, 10, 0);

    private void Update()
    {
        transform.Rotate(DegreesPerSecond * Time.deltaTime);
    }
}
