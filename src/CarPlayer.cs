using UnityEngine;

public class CarPlayer : CarController
{
	const float ANGLE_SPACE = 60;

	/// <summary>
	/// Static so UI and sound code can read the local car's values; only one CarPlayer can own
	/// these at a time.
	/// </summary>
	public static float carThrottle, carSkid;
	public static bool rightTouch, leftTouch;

	float speedChangeRate;
	float lastVelocityMagnitude;
	float speedReductionByAngle = 1;

	public static Transform CarTransform = null;

	void Awake()
	{
		movementDirection = 0;
		rightTouch = false;
		leftTouch = false;
		CarTransform = transform;
		transformView = GetComponent<PhotonTransformView>();
		carScript = GetComponent<Car>();
	}

	protected override void ControlMovement()
	{
		if (leftTouch)
		{
			movementDirection = 1;
		}
		else if (rightTouch)
		{
			movementDirection = -1;
		}
		else
		{
			movementDirection = 0;
		}

		// Pressing both sides cancels out to no turning.
		movementDirection = leftTouch && rightTouch ? 0 : movementDirection;
	}

	protected override void ApplyMovement()
	{
		// Steering and thrust are paused until the post-explosion knockback time reaches zero.
		timeLeftAfterExplosion -= Time.deltaTime;
		timeLeftAfterExplosion = timeLeftAfterExplosion < 0 ? 0 : timeLeftAfterExplosion;
		if (timeLeftAfterExplosion > 0)
		{
			return;
		}

		GetComponent<Rigidbody2D>().angularVelocity =
			movementDirection * ParseManager.Car_AngularVelocity * rotationMultiplier;

		// Sharper turning cuts thrust. With SpeedReductionByTurn 1.2 and full turn rate, (1.2 - 1)
		// / 1 gives 0.2 of full force; the result is clamped to 0..1.
		speedReductionByAngle =
			Mathf.Clamp01((ParseManager.Car_AngularVelocity * ParseManager.Car_SpeedReductionByTurn
				- Mathf.Abs(GetComponent<Rigidbody2D>().angularVelocity)) / ParseManager.Car_AngularVelocity);

		GetComponent<Rigidbody2D>().AddForce(
			transform.up * ParseManager.Car_Speed * speedReductionByAngle);

		transformView.SetSynchronizedValues(
			GetComponent<Rigidbody2D>().velocity, GetComponent<Rigidbody2D>().angularVelocity);
	}

	protected override void ControlCarValues()
	{
		// Skid is the share of thrust lost to turning, 0 when driving straight.
		carSkid = 1 - speedReductionByAngle;
		carScript.avgSkid = carSkid;
		carScript.shieldActive = shieldActive;
		carScript.nosActive = nosActive;

		// Values are squared speeds, so the change is in squared units.
		speedChangeRate += GetComponent<Rigidbody2D>().velocity.sqrMagnitude - lastVelocityMagnitude;
		carThrottle = GetComponent<Rigidbody2D>().velocity.sqrMagnitude;
		lastVelocityMagnitude = GetComponent<Rigidbody2D>().velocity.sqrMagnitude;
	}

	protected override void ResetCarValues()
	{
		carScript.avgSkid = 0;
		shieldActive = false;
		carScript.shieldActive = false;
		nosActive = false;
		carScript.nosActive = false;
		speedChangeRate = 0;
		carThrottle = 0;
		lastVelocityMagnitude = 0;
	}
}
