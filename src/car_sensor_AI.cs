using UnityEngine;

/// <summary>
/// Drives the CarControl toward target_tracking while search_target is set, and steers around
/// anything its raycasts hit unless it is tagged "TrafficCar".
/// </summary>
public class car_sensor_AI : MonoBehaviour {
	
	public float avoidSpeed = 10;					//Steering speed to avoid collision with other side.
	public float decellarationSpeed = 10;			//Speed to slow down in front of another vehicle.
	public float sensorLength = 15;					//Distance variable for front of car sensors.
	public float frontSensorStartPoint = 2;			//Start point for distance to check collision from.
	public float frontSensorSideDist = 1;			//Distance that creates spread between parallel sensors to check side colliders.
	public float frontSensorsAngle = 5;				//Angle variable to detect closing in or open space on sides.
	public float sidewaySensorLength = 2;			//Sideway sensor length to detect side collision.

	
	private CarControl CarControl_scr;				//CarControl script.
	public Transform target_tracking;				//Tracking target for different scripts.
	private bool reverse;							//Reverse gear for AI
	private float timer_reverse = 2;				//Timer to go forward after reverse.
	private bool inSector;							//If hits the limit, where steering is used - execute steer.
	
	void Awake () {
		CarControl_scr = this.GetComponent<CarControl>();
	}
	void Start () {
		
	}
	
	void Update () {
		if (target_tracking != null) {
			// Reversing lasts 2 seconds, and then the timer is reset for the next time.
			if(reverse) {
				timer_reverse -= Time.deltaTime;
				if (timer_reverse <= 0) {
					reverse = false;
					timer_reverse = 2;
				}
			}
			
			if(CarControl_scr.search_target) {
				Sensors ();
				Move();
				
				// Steering toward the target overrides the avoidance steering only when no sensor
				// set inSector, or while reversing.
				if(!inSector || reverse)
					GetSteer();
			}
		}
		else if(CarControl_scr.player != null)
			target_tracking = CarControl_scr.player.transform;
	}
	
	void GetSteer() {
		
		Vector3 localPos = transform.InverseTransformPoint(new Vector3(target_tracking.position.x, transform.position.y, target_tracking.position.z));
		// The ratio is the sine of the angle to the target, from -1 to 1. A target 30° to the
		// right gives half of SteerAngle, then three times that below.
		float calculatedSteerAngle = CarControl_scr.SteerAngle * (localPos.x / localPos.magnitude);
		
		if (!reverse) {
			CarControl_scr.Wheel_coll[0].steerAngle = calculatedSteerAngle * 3;
			CarControl_scr.Wheel_coll[1].steerAngle = calculatedSteerAngle * 3;
		} else {
			// While reversing, the wheels turn the other way so the nose still swings toward the
			// target.
			CarControl_scr.Wheel_coll[0].steerAngle = -calculatedSteerAngle * 3;
			CarControl_scr.Wheel_coll[1].steerAngle = -calculatedSteerAngle * 3;
		}
	}
	
	void Move() {
		// Throttle is 1.5 up to maxSpeed; above maxSpeed, or while reversing, it is -1.
		if(CarControl_scr.Speed <= CarControl_scr.maxSpeed && !reverse) {
			CarControl_scr.motorInput = 1.5f;
		}
		else {
			CarControl_scr.motorInput = -1;
		}
	}
	
	void Sensors() {
		// Negative sums steer left and positive sums steer right, through AvoidSteer.
		float avoidSenstivity = 0;
		Vector3 sensorStartPos;
		RaycastHit hit;

		Vector3 sensorRight = Quaternion.AngleAxis(frontSensorsAngle, transform.up) * transform.forward;
		Vector3 sensorLeft = Quaternion.AngleAxis(-frontSensorsAngle, transform.up) * transform.forward;
		// inSector is rebuilt every frame from scratch.
		inSector = false;
		
		//Front center sensor.
		sensorStartPos = transform.position;
		sensorStartPos += transform.forward * frontSensorStartPoint;
		sensorStartPos += transform.up * 0.3f;
		// This ray starts 2 units ahead and 0.3 up. A hit brakes the rear wheels (2 and 3) and
		// cuts the throttle, and a miss releases those brakes.
		if (Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength)) {
			if (hit.transform.tag != "TrafficCar") {				
				CarControl_scr.Wheel_coll[2].brakeTorque = decellarationSpeed;
				CarControl_scr.Wheel_coll[3].brakeTorque = decellarationSpeed;
				CarControl_scr.motorInput = -1;
				Debug.DrawLine (sensorStartPos,hit.point,Color.red);
			}
		}
		else {
			CarControl_scr.Wheel_coll[2].brakeTorque = 0;
			CarControl_scr.Wheel_coll[3].brakeTorque = 0;
		}
		
		
		//Front right sensor.
		sensorStartPos += transform.right * frontSensorSideDist;
		if (Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength)) {
			if(hit.transform.tag != "TrafficCar") {
				avoidSenstivity -= 1.25f;
				inSector = true;
				Debug.DrawLine (sensorStartPos,hit.point,Color.white);
			}
		}
		//Front right angle sensor.
		else if(Physics.Raycast(sensorStartPos, sensorRight, out hit, sensorLength)) {
			if(hit.transform.tag != "TrafficCar") {
				avoidSenstivity -= 0.75f;
				inSector = true;
				Debug.DrawLine (sensorStartPos,hit.point,Color.white);
			}
		}
		
		//Front left sensor.
		sensorStartPos = transform.position;
		sensorStartPos += transform.forward * frontSensorStartPoint;
		sensorStartPos -= transform.right * frontSensorSideDist;
		sensorStartPos += transform.up * 0.3f;
		
		if (Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength)) {
			if(hit.transform.tag != "TrafficCar") {
				avoidSenstivity += 1.25f;
				inSector = true;
				Debug.DrawLine (sensorStartPos,hit.point,Color.white);
			}
		}
		//Front left angle sensor.
		else if(Physics.Raycast(sensorStartPos, sensorLeft, out hit, sensorLength)) {
			if(hit.transform.tag != "TrafficCar") {
				avoidSenstivity += 0.75f;
				inSector = true;
				Debug.DrawLine (sensorStartPos,hit.point,Color.white);
			}
		}
		
		//Right sideway sensor for collision.
		if (Physics.Raycast(transform.position, transform.right, out hit, sidewaySensorLength)) {
			if(hit.transform.tag != "TrafficCar") {
				avoidSenstivity -= 0.75f;
				inSector = true;
				Debug.DrawLine (transform.position, hit.point,Color.white);
			}
		}
		
		//Left sideway sensor for collision.
		if (Physics.Raycast(transform.position, -transform.right, out hit, sidewaySensorLength)) {
			if(hit.transform.tag != "TrafficCar") {
				avoidSenstivity += 0.75f;
				inSector = true;
				Debug.DrawLine (transform.position, hit.point, Color.white);
			}
		}
		
		//Far away center sensor to make more clear path.
		sensorStartPos += transform.right * frontSensorSideDist;
		if(avoidSenstivity == 0)
			if (Physics.Raycast(sensorStartPos, transform.forward, out hit, sensorLength)) {
				if(hit.transform.tag != "TrafficCar") {
					if(hit.normal.x < 0) {
						avoidSenstivity = 1.25f;
						inSector = true;
					} else {
						avoidSenstivity = -1.25f;
						inSector = true;
					}
					Debug.DrawLine (sensorStartPos,hit.point,Color.white);
				}
			}
		
		// hit holds the result of whichever raycast ran last in this method; a miss has no collider.
		if(hit.collider != null && hit.distance < 2 && CarControl_scr.Speed < 2 && inSector == true){
			this.reverse = true;
		}
		
		AvoidSteer(avoidSenstivity);
	}
	
	void AvoidSteer(float senstivity) {
		// With avoidSpeed 10, a single right front hit (-1.25) gives -12.5°, a left turn.
		CarControl_scr.Wheel_coll[0].steerAngle = avoidSpeed * senstivity;
		CarControl_scr.Wheel_coll[1].steerAngle = avoidSpeed * senstivity;
	}
}
