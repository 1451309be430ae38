/*
 * Drives a computer-controlled car. Start randomises its paint and gear values and binds its child
 * wheels and effects by name. Update and FixedUpdate then share Torque, EngineSound, CurrentGear
 * and the audio pitch to run an automatic gearbox. FixedUpdate derives EngineSound from the
 * rear-left wheel rpm and the active gear, and the pitch eases toward half its negation. Update
 * turns that pitch into Torque and shifts gears up or down. The PlayerPrefs "Race" flag gates all
 * driving: while it is 0 the front brakes hold the car and the engine idles.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Bot : MonoBehaviour {

	float NoSteering;

	public Material BodyColor;

	/// <summary>
	/// Per-gear values, each moved by a random -20 to 19 in Start. They divide Torque and scale
	/// EngineSound, so a larger value gives less torque and a lower pitch at the same rpm.
	/// </summary>
	public int Gear1;
	public int Gear2;
	public int Gear3;
	public int Gear4;
	public int Gear5;
	public int Gear6;

	public GameObject BackFireAudio;
	public GameObject BackFire;
	public GameObject BlowOffValve;
	/// <summary>
	/// Sum of six saved part levels for the car selected in PlayerPrefs, added to Horsepower
	/// whenever Torque is computed.
	/// </summary>
	public float Upgrade;
	public float angle;
	/// <summary>
	/// Rear-left rpm divided by the gear scale. It is negative when the rear wheels turn under the
	/// negative motor torque, which is why the pitch target is -EngineSound / 2.
	/// </summary>
	public float EngineSound = 0.2f;
	public float ReserveValue;

	private bool Acc;

	public WheelCollider FrontLeftCollider;
	public WheelCollider FrontRightCollider;
	public WheelCollider RearLeftCollider;
	public WheelCollider RearRightCollider;

	public float Horsepower;
	public float Torque;
	public float SteerAngle = 40;

	public Transform FLTrans;
	public Transform FRTrans;
	public Transform RLTrans;
	public Transform RRTrans;

	/// <summary>
	/// One-hot flags mirroring CurrentGear, rebuilt each FixedUpdate; the flag that is set picks
	/// which gear value divides the rpm.
	/// </summary>
	public bool Gear1Bool;
	public bool Gear2Bool;
	public bool Gear3Bool;
	public bool Gear4Bool;
	public bool Gear5Bool;
	public bool Gear6Bool;

	public int CurrentGear = 1;

	//  Color
	public float Red;

	public float Green;
	public float Blue;

	/// <summary>
	/// Waits a random 0 to 0.6 s, plays the backfire sound, then shows the flame object for only 3
	/// to 6 ms before hiding it again.
	/// </summary>
	public virtual IEnumerator BackFireEffect()
	{
		yield return new WaitForSeconds(Random.Range(0, 0.6f));
		BackFireAudio.audio.Play();
		BackFire.SetActive(true);
		yield return new WaitForSeconds(Random.Range(0.003f, 0.006f));
		BackFire.SetActive(false);
	}

	public virtual void Start()
	{
		// Later colour checks override earlier ones, so the last true test wins. For example,
		// 0.95, 0.9, 0.1 ends as (0.95, 0.9, 0) from the first test, while 0.1, 0.1, 0.9 ends as
		// (0, 0, 0.9) from the last.
		Red = Random.value;
		Green = Random.value;
		Blue = Random.value;
		BodyColor.color = new Color(Red, Green, Blue);
		if (Red + Green > 1.8f)
		{
			BodyColor.color = new Color(Red, Green, 0);
		}
		if (Blue + Green < 0.5f)
		{
			BodyColor.color = new Color(Red, 0, 0);
		}
		if (Blue + Red < 0.5f)
		{
			BodyColor.color = new Color(0, Green, 0);
		}
		if (Red + Green + Blue < 0.5f)
		{
			BodyColor.color = new Color(0, 0, 0);
		}
		if (Red + Green + Blue > 2.8f)
		{
			BodyColor.color = new Color(1, 1, 1);
		}
		if (Green + Red < 0.5f)
		{
			BodyColor.color = new Color(0, 0, Blue);
		}
		// Keys are the saved "Car" index joined to a part name, so car 3 reads "3Exhaust",
		// "3Block" and so on; a missing key reads as 0.
		Upgrade = PlayerPrefs.GetInt(PlayerPrefs.GetInt("Car")+"Exhaust") + PlayerPrefs.GetInt(PlayerPrefs.GetInt("Car")+"Block") + PlayerPrefs.GetInt(PlayerPrefs.GetInt("Car")+"Turbo") + PlayerPrefs.GetInt(PlayerPrefs.GetInt("Car")+"Air") + PlayerPrefs.GetInt(PlayerPrefs.GetInt("Car")+"Fuel") + PlayerPrefs.GetInt(PlayerPrefs.GetInt("Car")+"Cam");
		// Children are looked up by exact name, and a missing child makes the .gameObject access
		// throw, so the object must contain every one of them.
		BlowOffValve = transform.Find("BOV").gameObject;
		BackFire = transform.Find("BackFire").gameObject;
		BackFireAudio = transform.Find("BackFireAudio").gameObject;
		BackFire.SetActive(false);
		FLTrans = transform.Find("FLWheel").transform;
		FRTrans = transform.Find("FRWheel").transform;
		RLTrans = transform.Find("RLWheel").transform;
		RRTrans = transform.Find("RRWheel").transform;
		FrontLeftCollider = transform.Find("FL").GetComponent<WheelCollider>();
		FrontRightCollider = transform.Find("FR").GetComponent<WheelCollider>();
		RearLeftCollider = transform.Find("RL").GetComponent<WheelCollider>();
		RearRightCollider = transform.Find("RR").GetComponent<WheelCollider>();
		CurrentGear = 1;
		// Integer Random.Range excludes its maximum, so each gear value moves by -20 to 19.
		Gear1 += Random.Range(-20, 20);
		Gear2 += Random.Range(-20, 20);
		Gear3 += Random.Range(-20, 20);
		Gear4 += Random.Range(-20, 20);
		Gear5 += Random.Range(-20, 20);
		Gear6 += Random.Range(-20, 20);
		// centerOfMass is a struct, so it is copied, lowered to y -0.45 and written back.
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = -0.45f;
		rigidbody.centerOfMass = centerOfMass;
		// Starts at the idle pitch that Update eases back toward while no race is on.
		audio.pitch = 0.1f;
	}

	/// <summary>
	/// Places each wheel mesh by casting down from its collider over suspensionDistance plus
	/// radius. On a hit the mesh centre sits one radius above the ground point; otherwise it hangs
	/// at full suspension extension.
	/// </summary>
	public virtual void WheelPosition()
	{
		RaycastHit info = new RaycastHit();
		{
			if (Physics.Raycast(FrontLeftCollider.transform.position, -FrontLeftCollider.transform.up, out info, FrontLeftCollider.suspensionDistance + FrontLeftCollider.radius))
			{
				FLTrans.position = info.point + FrontLeftCollider.transform.up * FrontLeftCollider.radius;
			}
			else
			{
				FLTrans.position = FrontLeftCollider.transform.position - FrontLeftCollider.transform.up * FrontLeftCollider.suspensionDistance;
			}
			if (Physics.Raycast(FrontRightCollider.transform.position, -FrontRightCollider.transform.up, out info, FrontRightCollider.suspensionDistance + FrontRightCollider.radius))
			{
				FRTrans.position = info.point + FrontRightCollider.transform.up * FrontRightCollider.radius;
			}
			else
			{
				FRTrans.position = FrontRightCollider.transform.position - FrontRightCollider.transform.up * FrontRightCollider.suspensionDistance;
			}
			if (Physics.Raycast(RearLeftCollider.transform.position, -RearLeftCollider.transform.up, out info, RearLeftCollider.suspensionDistance + RearLeftCollider.radius))
			{
				RLTrans.position = info.point + RearLeftCollider.transform.up * RearLeftCollider.radius;
			}
			else
			{
				RLTrans.position = RearLeftCollider.transform.position - RearLeftCollider.transform.up * RearLeftCollider.suspensionDistance;
			}
			if (Physics.Raycast(RearRightCollider.transform.position, -RearRightCollider.transform.up, out info, RearRightCollider.suspensionDistance + RearRightCollider.radius))
			{
				RRTrans.position = info.point + RearRightCollider.transform.up * RearRightCollider.radius;
			}
			else
			{
				RRTrans.position = RearRightCollider.transform.position - RearRightCollider.transform.up * RearRightCollider.suspensionDistance;
			}
		}
	}

	public virtual void Update()
	{
		// While the saved "Race" flag is 0 the car is held: there is no drive torque, the front
		// wheels get 100 brake torque, and the pitch eases 35% per frame toward 0.1.
		if (PlayerPrefs.GetInt("Race") == 0)
		{
			RearLeftCollider.motorTorque = 0;
			RearRightCollider.motorTorque = 0;
			FrontLeftCollider.brakeTorque = 100;
			FrontRightCollider.brakeTorque = 100;
			Torque = 0;
			audio.pitch = Mathf.Lerp(audio.pitch, 0.1f, 0.35f);
		}
		else
		{
			FrontLeftCollider.brakeTorque = 0;
			FrontRightCollider.brakeTorque = 0;
			// FixedUpdate replaces this drive torque with -Torque * 2.
			RearLeftCollider.motorTorque = -Torque / 5;
			RearRightCollider.motorTorque = -Torque / 5;
			Acc = true;
			audio.pitch = Mathf.Lerp(audio.pitch, -EngineSound / 2, 0.15f);
			// Below full pitch, Torque is (Horsepower + Upgrade) / (1 + gear / 300); for example,
			// 300 + 0 with a gear of 150 gives 300 / 1.5 = 200. At a pitch of 1 or more Torque
			// becomes -10, which reverses the sign of the motor torque.
			if (audio.pitch < 1f)
			{
				if (CurrentGear == 1)
				{
					Torque = (Horsepower + Upgrade) / (1f + (float)Gear1 / 300);
				}
				if (CurrentGear == 2)
				{
					Torque = (Horsepower + Upgrade) / (1f + (float)Gear2 / 300);
				}
				if (CurrentGear == 3)
				{
					Torque = (Horsepower + Upgrade) / (1f + (float)Gear3 / 300);
				}
				if (CurrentGear == 4)
				{
					Torque = (Horsepower + Upgrade) / (1f + (float)Gear4 / 300);
				}
				if (CurrentGear == 5)
				{
					Torque = (Horsepower + Upgrade) / (1f + (float)Gear5 / 300);
				}
				if (CurrentGear == 6)
				{
					Torque = (Horsepower + Upgrade) / (1f + (float)Gear6 / 300);
				}
			}
			else
			{
				Torque = -10;
			}
		}
		// An EngineSound below -1.99 means a pitch target near 1, so the car shifts up, no higher
		// than sixth, with a backfire and the blow-off sound.
		if (EngineSound < -1.99f)
		{
			if (CurrentGear < 6)
			{
				CurrentGear += 1;
				StartCoroutine(BackFireEffect());
				BlowOffValve.audio.Play();
			}
		}
		// A pitch under 0.3 shifts down, no lower than first gear, with a backfire.
		if (audio.pitch < 0.3f)
		{
			if (CurrentGear > 1)
			{
				CurrentGear -= 1;
				StartCoroutine(BackFireEffect());
			}
		}
	}

	public virtual void FixedUpdate()
	{
		if (PlayerPrefs.GetInt("Race") == 0)
		{
			audio.pitch = Mathf.Lerp(audio.pitch, 0.1f, 0.35f);
		}
		else
		{
			// Applied every physics step, so it overrides the -Torque / 5 set in Update.
			RearLeftCollider.motorTorque = -Torque * 2;
			RearRightCollider.motorTorque = -Torque * 2;
			Acc = true;
			audio.pitch = Mathf.Lerp(audio.pitch, -EngineSound / 2, 0.15f);
		}
		audio.volume = 0.6f;
		// Caps the pitch at 1 and fires a backfire on each step that reaches the cap.
		if (audio.pitch >= 1f)
		{
			StartCoroutine(BackFireEffect());
			audio.pitch = 1;
		}
		FrontLeftCollider.steerAngle = angle;
		FrontRightCollider.steerAngle = angle;
		if (CurrentGear == 1)
		{
			Gear1Bool = true;
			Gear2Bool = false;
			Gear3Bool = false;
			Gear4Bool = false;
			Gear5Bool = false;
			Gear6Bool = false;
		}
		if (Gear1Bool)
		{
			// For example, a rear-left rpm of -1000 with Gear1 at 100 gives -1000 / 540 ≈ -1.85, a
			// pitch target of about 0.93.
			EngineSound = RearLeftCollider.rpm / (Gear1 * 5.4f);
		}
		if (CurrentGear == 2)
		{
			Gear1Bool = false;
			Gear2Bool = true;
			Gear3Bool = false;
			Gear4Bool = false;
			Gear5Bool = false;
			Gear6Bool = false;
		}
		if (Gear2Bool)
		{
			EngineSound = RearLeftCollider.rpm / (Gear2 * 5.4f);
		}
		if (CurrentGear == 3)
		{
			Gear1Bool = false;
			Gear2Bool = false;
			Gear3Bool = true;
			Gear4Bool = false;
			Gear5Bool = false;
			Gear6Bool = false;
		}
		if (Gear3Bool)
		{
			EngineSound = RearLeftCollider.rpm / (Gear3 * 5.4f);
		}
		if (CurrentGear == 4)
		{
			Gear1Bool = false;
			Gear2Bool = false;
			Gear3Bool = false;
			Gear4Bool = true;
			Gear5Bool = false;
			Gear6Bool = false;
		}
		if (Gear4Bool)
		{
			EngineSound = RearLeftCollider.rpm / (Gear4 * 5.4f);
		}
		if (CurrentGear == 5)
		{
			Gear1Bool = false;
			Gear2Bool = false;
			Gear3Bool = false;
			Gear4Bool = false;
			Gear5Bool = true;
			Gear6Bool = false;
		}
		if (Gear5Bool)
		{
			EngineSound = RearLeftCollider.rpm / (Gear5 * 5.4f);
		}
		if (CurrentGear == 6)
		{
			Gear1Bool = false;
			Gear2Bool = false;
			Gear3Bool = false;
			Gear4Bool = false;
			Gear5Bool = false;
			Gear6Bool = true;
		}
		if (Gear6Bool)
		{
			EngineSound = RearLeftCollider.rpm / (Gear6 * 5.4f);
		}
		// rpm / 60 * 360 turns revolutions per minute into degrees per second, and multiplying by
		// the frame time gives the turn for this step; the rear meshes spin with the opposite
		// sign.
		FLTrans.Rotate(FrontLeftCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		FRTrans.Rotate(FrontRightCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		RLTrans.Rotate(-RearLeftCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		RRTrans.Rotate(-RearRightCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		float leftSteer;
		// The visual yaw is the steer angle minus the wheel's z angle, and the left mesh is offset
		// a further 180 degrees.
		leftSteer = FrontLeftCollider.steerAngle - FLTrans.localEulerAngles.z - 180;
		Vector3 leftAngles = FLTrans.localEulerAngles;
		leftAngles.y = leftSteer;
		FLTrans.localEulerAngles = leftAngles;
		float rightSteer;
		rightSteer = FrontRightCollider.steerAngle - FRTrans.localEulerAngles.z;
		Vector3 rightAngles = FRTrans.localEulerAngles;
		rightAngles.y = rightSteer;
		FRTrans.localEulerAngles = rightAngles;
		WheelPosition();
		rigidbody.drag = 0.02f;
		// WheelFrictionCurve is a struct, so each curve is copied, changed and assigned back; the
		// rear wheels get 0.2 forward stiffness and the fronts get 1.
		WheelFrictionCurve rearRightFriction = RearRightCollider.forwardFriction;
		rearRightFriction.stiffness = 0.2f;
		RearRightCollider.forwardFriction = rearRightFriction;
		WheelFrictionCurve rearLeftFriction = RearLeftCollider.forwardFriction;
		rearLeftFriction.stiffness = 0.2f;
		RearLeftCollider.forwardFriction = rearLeftFriction;
		WheelFrictionCurve frontRightFriction = FrontRightCollider.forwardFriction;
		frontRightFriction.stiffness = 1;
		FrontRightCollider.forwardFriction = frontRightFriction;
		WheelFrictionCurve frontLeftFriction = FrontLeftCollider.forwardFriction;
		frontLeftFriction.stiffness = 1;
		FrontLeftCollider.forwardFriction = frontLeftFriction;
		// Replaces all constraints with a freeze of Y rotation only.
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationY;
	}

}
