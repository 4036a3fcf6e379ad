using UnityEngine;


public class LaserCannon : MonoBehaviour {
	public GameObject _laserBeam;

	static GameObject _gazedObject;
	static float _lastReportedGaze = 0.0f;
	private LineRenderer _instantiatedLaserBeam;
	private GameObject _instantiatedLaserBeamGameObject;
	static bool _lookingAtNewObject = false;

	LaserCannonCrosshair _laserCannonCrosshair;



	// Use this for initialization
	void Start () {
	
		_laserCannonCrosshair = this.GetComponent<LaserCannonCrosshair>();

		_instantiatedLaserBeamGameObject = Instantiate(_laserBeam, this.transform.position, Quaternion.identity);
		_instantiatedLaserBeamGameObject.SetActive(false);			//Deactivate the beamobject

		_instantiatedLaserBeam = _instantiatedLaserBeamGameObject.GetComponent<LineRenderer>();
		_instantiatedLaserBeam.SetWidth(0.1f, 0.3f);
		_instantiatedLaserBeam.enabled = false;
	}
	
	// Update is called once per frame
	void Update() 
	{
		//reset if no gazed object but still active
		if(_gazedObject == null && _laserCannonCrosshair.IsCrosshairActive())
		{
			_instantiatedLaserBeam.enabled = false;
			_laserCannonCrosshair.DeactivateCrosshair();
			return;
		}

		//return if no gazedobject
		if(_gazedObject == null)
		{
			return;
		}


		//If new object is found reset the target and the beam
		if(_lookingAtNewObject)
		{
			HandleIfLookingAtNewObject();
		}

		//deactivate all if gazetime expire
		float timeSinceLastReportedGaze = Time.timeSinceLevelLoad - _lastReportedGaze;
		if(timeSinceLastReportedGaze > 0.5f) // Gaze timeout
		{
			HandleGazeTimeOut();
			return;
		}

		//Activate Crosshair
		if(!_laserCannonCrosshair.IsCrosshairActive())	//displayed on first time gazed
		{
			_laserCannonCrosshair.ActivateCrosshair();
		}

		//Activate beam if crosshair has reached target
		if(!_instantiatedLaserBeam.enabled && (_laserCannonCrosshair.HasRechedTargetCenter()))
		{
			_instantiatedLaserBeamGameObject.SetActive(true);
			_instantiatedLaserBeam.enabled = true;
		}

		//set laserbeam pointstage
		_laserCannonCrosshair.SetTargetCenterPosition(_gazedObject.transform.position);
		_instantiatedLaserBeam.SetPosition(0, _gazedObject.transform.position);
		var beamOrigin = new Vector3(this.transform.position.x, this.transform.position.y-2f, this.transform.position.z);
		_instantiatedLaserBeam.SetPosition(1, beamOrigin);

		
		//Shoot Asteroid
		bool shoot = Input.anyKeyDown;
		if (shoot)
		{
			if (_instantiatedLaserBeam.enabled)
			{
				Destroy(_gazedObject);
			}		
		}
	}

	private void HandleGazeTimeOut()
	{
		_gazedObject = null;
		_instantiatedLaserBeam.enabled = false;
		_laserCannonCrosshair.SetTargetCenterPosition(null);
		_laserCannonCrosshair.DeactivateCrosshair();
	}

	private void HandleIfLookingAtNewObject()
	{
		_lookingAtNewObject = false;
		_laserCannonCrosshair.ResetTarget();
		_instantiatedLaserBeam.enabled = false;
	}

	public static void ReportHasGaze(GameObject gazedObject)
	{
		_lastReportedGaze = Time.timeSinceLevelLoad;

		if (_gazedObject != null && _gazedObject.name == gazedObject.name)
			return;
		
		_lookingAtNewObject = true;

		_gazedObject = gazedObject;

	}
}
