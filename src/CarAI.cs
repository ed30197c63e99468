/*
 * Steers an AI car toward the next checkpoint and drives it with physics, overriding the
 * CarController steps. ControlMovement turns the angle to the target into a left, right or
 * straight movementDirection. ApplyMovement turns that into angular velocity and forward force.
 * ControlCarValues copies skid, shield and boost state onto the Car so it is synced.
 */
using UnityEngine;

public class CarAI : CarController {
	public Transform CarTransform;
	
	float _speedReductionByAngle = 0.5f;

	void Awake(){
		movementDirection = 0;
		CarTransform = transform;
		transformView = GetComponent<PhotonTransformView>();
		carScript = GetComponent<Car>();
		carAI = true;
	}

	protected override void ControlMovement (){
		Transform nextCheckpointTransform = CheckPointManager.GetCheckpoint(carScript.lastCheckpoint+1);
		float toA = nextCheckpointTransform.rotation.eulerAngles.z + 90f;
		float fromA = CarTransform.localEulerAngles.z;

		Vector3 to = nextCheckpointTransform.transform.position - CarTransform.position;
		// Atan2 measures from the x axis while the car faces its up axis, hence minus 90;
		// DeltaAngle wraps the difference into -180 to 180.
		float toAngle = Mathf.DeltaAngle(fromA, Mathf.Atan2(to.y, to.x) * 180 / Mathf.PI - 90f);

		float distanceFromCheckpoint = Vector3.Distance(nextCheckpointTransform.position, CarTransform.position);
		// Beyond 5.5 units the car heads for the checkpoint's position; closer in, it lines up
		// with the checkpoint's rotation plus 90.
		float drivingAngle = (distanceFromCheckpoint>5.5f) ? (toAngle) : Mathf.DeltaAngle(fromA, toA);

		// Within 3 degrees the car drives straight; otherwise a positive angle gives 1 and a
		// negative angle gives -1.
		if (Mathf.Abs(drivingAngle) < 3f)
			movementDirection = 0;
		else movementDirection = (drivingAngle> 0)? 1:-1;
	}

	protected override void ApplyMovement (){
		//Drifting Time
		timeLeftAfterExplosion -= Time.deltaTime;
		// Clamped at zero; while explosion time is left, no steering or force is applied.
		timeLeftAfterExplosion = (timeLeftAfterExplosion<0)?0:timeLeftAfterExplosion;
		if (timeLeftAfterExplosion > 0) return;
		
		float paramAngle = ParseManager.Car_AngularVelocity;
		// With reductionByTurn of 2 and rotationMultiplier of 1, turning gives an angular velocity
		// to paramAngle ratio of 1.45, so the thrust scale is 0.55, while driving straight gives
		// 1.
		float reductionByTurn = ParseManager.Car_AI_SpeedReductionByTurn;
		
		//rotation
		GetComponent<Rigidbody2D>().angularVelocity = movementDirection*paramAngle*rotationMultiplier*1.45f;
		
		//Speed Reduction when racer is turning to somewhere
		_speedReductionByAngle = Mathf.Clamp01(reductionByTurn-Mathf.Abs(GetComponent<Rigidbody2D>().angularVelocity)/paramAngle);
		
		//adding force
		GetComponent<Rigidbody2D>().AddForce(transform.up*ParseManager.Car_Speed*_speedReductionByAngle*(0.7f));

		transformView.SetSynchronizedValues(GetComponent<Rigidbody2D>().velocity, GetComponent<Rigidbody2D>().angularVelocity);
	}

	/// <summary>
	/// Angle in degrees from vec1 to vec2, measured from the x axis, in the range -180 to 180.
	/// </summary>
	public static float AngleInDeg(Vector3 vec1, Vector3 vec2){
		return Mathf.Atan2(vec2.y-vec1.y, vec2.x-vec1.x) * 180 / Mathf.PI;
	}
	#region Shared values
	protected override void ControlCarValues(){
		// The thrust scale doubles as skid: straight driving gives 0, and the 0.55 example gives
		// 0.45, above Car's 0.1 skid threshold.
		carScript.avgSkid = 1f-_speedReductionByAngle;
		carScript.shieldActive = shieldActive;
		carScript.nosActive = nosActive;
	}
	
	protected override void ResetCarValues(){
		carScript.avgSkid = 0f;
		shieldActive = false;
		carScript.shieldActive = false;
		nosActive = false;
		carScript.nosActive = false;
	}

	#endregion
}
