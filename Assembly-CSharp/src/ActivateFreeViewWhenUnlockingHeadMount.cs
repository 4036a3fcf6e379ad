/*
 * Turns free look back on for this object once the head-mount message is active and
 * MoveCameraToHeadPosition.Duration has passed, then removes itself so the check stops.
 */
using UnityEngine;

public class ActivateFreeViewWhenUnlockingHeadMount : MonoBehaviour
{
#pragma warning disable 108,114

    private FirstPersonFreeView _firstPersonFreeView;
    private float _elapsedTime;

#pragma warning restore 108,114

    private void Start()
    {
        _firstPersonFreeView = GetComponent<FirstPersonFreeView>();
    }

    private void Update()
    {
        if (MainSceneManager.GetInstance().HeadMountMessageHasBeenActivated)
        {
            _elapsedTime += Time.deltaTime;
            // The comparison is <=, so the script waits until strictly more than Duration has
            // built up; with Duration 3 it acts on the first frame after 3 seconds.
            if (_elapsedTime <= MoveCameraToHeadPosition.Duration)
            {
                return;
            }
            _firstPersonFreeView.enabled = true;
            Destroy(this);
        }
    }
}
