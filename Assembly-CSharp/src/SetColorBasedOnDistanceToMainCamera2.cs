/*
 * Each frame, sets the shader property _CamDistance from 1 at CloseDistance down to 0 at
 * FarDistance; outside that band the last value stays.
 */
using UnityEngine;

public class SetColorBasedOnDistanceToMainCamera2 : MonoBehaviour {
	public float FarDistance = 20.0f;
	public float CloseDistance  = 10.0f;

    private Renderer rend;
    private int camDistanceID;

	// Use this for initialization
    void Start()
    {
        camDistanceID = Shader.PropertyToID("_CamDistance");
        rend = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		var distance = Vector3.Distance(transform.position, Camera.main.transform.position);
		
		if (distance > FarDistance) {
			return;
		}else {
		    if (distance < CloseDistance)
		    {
			    return;
		    }
		}
		
		var difference = FarDistance - CloseDistance;
		var deltaDistance = distance - CloseDistance;
		// With Far 20, Close 10 and distance 12: 1 - 2/10 = 0.8.
		var newDistance = 1-(deltaDistance/difference);

		rend.material.SetFloat(camDistanceID, newDistance);
		
	}
}
