/*
 * Disables the camera so it stops rendering every frame, and renders it once at Start.
 */
using UnityEngine;

public class RenderCamera : MonoBehaviour
{
   private void Start ()
	{
        var cam = GetComponent<Camera>();
	    cam.enabled = false;
	    cam.Render();
    }
}
