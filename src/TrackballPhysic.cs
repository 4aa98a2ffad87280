using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Orbits the camera around the target with mouse drag, scroll and one or two finger touch, using
/// decaying velocities.
/// </summary>
public class TrackballPhysic : MonoBehaviour
{

	public Transform					_target;

	public Vector2						_speedFactor = new Vector2(1.0f,1.0f);	// Speed factor

	public Vector2						_angleMin = new Vector2(-180.0f,-10.0f);			//	Angle min x and y
	public Vector2						_angleMax = new Vector2(180.0f,50.0f);			//	Angle max x and y
	public float						_ZoomFactor = 1.0f;							//	Zoom perception factor
	public float						_MinDistance = 0.5f;							//	Minimum camera distance
	public float						_MaxDistance = 5.0f;							//	Maximum camera distance


	public float						_damping = 1.5f;							//	Velocity damping divisor

	private float						_camDistance;								//	Distance between the camera and the target

	private Vector2						_camAngle;									//	Current camera angle

	private float                       _curDist;                                   //	Current distance between touch
	private float                       _lastDist;                                  //	Last distance between touch

	private float						_vx;										//	velocity x
	private float						_vy;										//	velocity y
	private float						_vz;										//	velocity z

	// ------------------------------------------------
	void Start ()
	{

		// Get camera Angles
		_camAngle = new Vector2(transform.localEulerAngles.y, transform.localEulerAngles.x);

		// Get the distance between the camera and the target
		_camDistance = Vector3.Distance(_target.transform.localPosition,transform.localPosition);

	}

	void OnEnable()
	{
		
	}

	// ------------------------------------------------
	void FixedUpdate ()
	{
		// Quit if no target
		if(!_target)
			return;
		
		// Mouse axis deltas are turned into per-second velocities and scaled by 10; axes at zero
		// leave the old velocity to keep decaying.
		if(Input.GetMouseButton(0))
		{
			if(Input.GetAxis("Mouse X") != 0)
				_vx = (Input.GetAxis("Mouse X")/Time.deltaTime)*10.0f;
			if(Input.GetAxis("Mouse Y") != 0)
				_vy = (Input.GetAxis("Mouse Y")/Time.deltaTime)*10.0f;
			
			
		}

		if(Input.GetAxis("Mouse ScrollWheel") != 0)
			_vz = Input.GetAxis("Mouse ScrollWheel")*_camDistance;
		

		// TOUCH {TOUCH {TOUCH {TOUCH {TOUCH {TOUCH {TOUCH {TOUCH {TOUCH 
		if(Input.touchCount == 1)                                               //	If one finger was detected
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)                    // If it's a drag movement
            {
                Touch touch = Input.GetTouch(0);                                //  Get the touch event
                // Returns before damping, so the camera holds still that step.
                if(touch.deltaTime == 0)                                        //  If no traveling of the finger
                    return;
				_vx = (touch.deltaPosition.x/Screen.width)/touch.deltaTime;
				_vy = (touch.deltaPosition.y/Screen.height)/touch.deltaTime;	
            }
            
        }
		if (Input.touchCount > 1)                                                  // When two touches are on the screen
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved
                                            || Input.GetTouch(1).phase == TouchPhase.Moved)             // If either finger is moved
            {
                Touch touch0 = Input.GetTouch(0);                                                       // Get the touch event0
                Touch touch1 = Input.GetTouch(1);                                                       // Get the touch event1

                _curDist = Vector2.Distance(touch0.position, touch1.position);                          // Get current distance between touches0 and 1
                _lastDist = Vector2.Distance(touch0.position - touch0.deltaPosition, touch1.position - touch1.deltaPosition); // Distance one frame earlier
                // Spreading fingers give a negative speed, which shortens the distance, i.e. zooms
                // in.
                if (_curDist > _lastDist)                                                               // If the finger are moving away
                    _vz = -Vector2.Distance((touch0.deltaPosition / (float)Screen.width),
                                            (touch1.deltaPosition / (float)Screen.width));              //  Get the negative deltaposition
                else if (_curDist < _lastDist)                                                          // If they are getting closer
                    _vz = Vector2.Distance((touch0.deltaPosition / (float)Screen.width),
                                                            (touch1.deltaPosition / (float)Screen.width));              //  Get the positive deltaposition
                else                                                                                        // If the distance between fingers
                    return;                                                                                 // are the same between frames, do nothing.
                if(touch0.deltaTime ==0)                                                                    // If no traveling between fingers
                    return;
				_vz*= _camDistance/touch0.deltaTime;
			}
		}

		// Damping
		_vx/=_damping;
		_vy/=_damping;
		_vz/=_damping;

		// Apply the velocity of the camera angle + sensibility
		_camAngle.x += _vx*_speedFactor.x;
		_camAngle.y -= _vy*_speedFactor.y;		// Inverted since the axis is inverted

		// Apply the distance between the camera and the point + sensitivity
		_camDistance += _vz*_ZoomFactor;


		// Clamp camera angles
		_camAngle.x = ClampAngle(_camAngle.x,_angleMin.x,_angleMax.x);
		_camAngle.y = ClampAngle(_camAngle.y,_angleMin.y,_angleMax.y);

		// Distance is kept within 0.5 to 5 by default.
		_camDistance = Mathf.Clamp(_camDistance,_MinDistance,_MaxDistance);


		// Calculate the new rotation quaternion
		Quaternion	rotation 	= Quaternion.Euler(_camAngle.y, _camAngle.x, 0);

		// Calculate the new camera position
		Vector3		position 	= new Vector3(0, 0, -_camDistance);

		// Apply the new rotation and position
		Vector3 		finalPosition 	= rotation * position + _target.localPosition;

		// Update the cam position and rotation
		transform.localPosition = Vector3.Lerp(transform.localPosition,finalPosition,1.0f);
		// A lerp factor of 1 places the camera straight at the target position.
		transform.localRotation = rotation;
		
	}

	public void StopAnim()
    {
        GetComponent<Animator>().enabled = false;
    }

	/// Clamps an angle between min and max (also accounts for values outside of 0...360)
	static float ClampAngle (float angle, float min, float max)
	{
		
		// Wraps one turn only, e.g. 190 becomes -170, before clamping.
		if (angle < -180F)	angle += 360F;
		if (angle > 180F)	angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}
}
