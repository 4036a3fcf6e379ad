/*
 * Moves the object along its own forward axis at SpeedMultiplier units per second, every frame.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour
{
    public float SpeedMultiplier = 10.0f;

    void Update()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * SpeedMultiplier, Space.Self);
    }
}
