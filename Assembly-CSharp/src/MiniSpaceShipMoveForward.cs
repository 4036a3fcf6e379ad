/*
 * Each frame, pushes the object forward along its parent-space z axis at SpeedMultiplier units per
 * second, using Time.deltaTime so the speed does not depend on frame rate.
 */
using UnityEngine;

public class MiniSpaceShipMoveForward : MonoBehaviour {

	public float SpeedMultiplier = 10.0f;

	void Update () {
	    transform.localPosition = new Vector3(
			transform.localPosition.x,
			transform.localPosition.y,
			transform.localPosition.z + Time.deltaTime * SpeedMultiplier);
	}
}
