/*
 * Points this object's forward axis at Target once in Start, logging a warning if none is set, and
 * again every frame unless OnlyAtStart is checked.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
    public Transform Target;
    public bool OnlyAtStart;

    // Use this for initialization
    void Start()
    {
        if (Target != null)
        {
            transform.LookAt(Target);
        }
        else
        {
            Debug.LogWarning(gameObject.name + " has no Transform to LookAtTarget target specified!");
        }
    }

    void Update()
    {
        if (!OnlyAtStart)
            transform.LookAt(Target);
    }
}
