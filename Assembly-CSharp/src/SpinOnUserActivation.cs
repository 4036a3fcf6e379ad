/*
 * While gazed at, each Return or Space press adds a torque of magnitude 200 about the world z axis
 * to the Rigidbody. HasGaze(bool) only stores the flag that Update checks.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class SpinOnUserActivation : MonoBehaviour {

	private Rigidbody _rigidbodyComponent;
	private bool _hasGaze;

	// Use this for initialization
	void Start () {
		_rigidbodyComponent = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {

		if (!_hasGaze)
			return;

		var keyDown = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space);

		if (keyDown)
		{
			_rigidbodyComponent.AddTorque(new Vector3(0, 0, 1) * 200f);
		}
	}

	void HasGaze(bool hasGaze)
	{
		_hasGaze = hasGaze;
	}
}
