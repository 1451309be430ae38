/*
 * Drives a touch-controlled, tilt-steered car on Unity wheel colliders, with a HUD, a six-gear
 * box, a one-shot nitro boost and engine sound. Awake runs first: it sums the saved upgrade levels
 * for the selected car, shifts the gear values by that sum, finds the child wheels and scene HUD
 * textures, and resets "Race", "Time" and "Score" in PlayerPrefs. Update handles button taps, and
 * FixedUpdate runs the physics, audio and HUD. FixedUpdate branches on the "Race" preference:
 * while it is 0 the car is held on its front brakes and the gas button only revs the engine.
 * LaunchNitro and BackFireEffect are coroutines started from these loops.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Car : MonoBehaviour {
	private float NoSteering;
	public bool Nitro;
	public bool NitroUsed;
	public int Gear1;
	public int Gear2;
	public int Gear3;
	public int Gear4;
	public int Gear5;
	public int Gear6;
	public bool Test;
	public GameObject NOSSound;
	public GameObject BackFireAudio;
	public GameObject BackFire;
	public GameObject BOV;
	public GUITexture NOS;
	public GUITexture GearUp;
	public GUITexture GearDown;
	public TextMesh Taho1;
	public GUITexture Gas;
	public bool GasBool;
	public TextMesh SpeedometerText;
	private int Score;
	public float angle;
	public GUITexture Menu;
	public float EngineSound = 0.2f;
	public float Timer;
	private bool Acc;
	public WheelCollider FL;
	public WheelCollider FR;
	public WheelCollider RL;
	public WheelCollider RR;
	public float HP;
	public float Torque;
	public float Upgrade;
	public float SteerAngle = 40f;
	public Transform FLTrans;
	public Transform FRTrans;
	public Transform RLTrans;
	public Transform RRTrans;
	public bool Gear1Bool;
	public bool Gear2Bool;
	public bool Gear3Bool;
	public bool Gear4Bool;
	public bool Gear5Bool;
	public bool Gear6Bool;
	public int CurrentGear = 1;
	public Material BodyColor;

	/// <summary>
	/// Waits a random 0–0.6 s, plays the backfire sound, shows the flame object for 3–6 ms, then
	/// hides it again.
	/// </summary>
	public IEnumerator BackFireEffect() {
		yield return new WaitForSeconds (Random.Range (0, .6f));
		BackFireAudio.audio.Play ();
		BackFire.SetActive (true);
		yield return new WaitForSeconds (Random.Range (.003f, .006f));
		BackFire.SetActive (false);
	}
	
	// Use this for initialization
	public void Awake () { 
		// Builds the shared body material colour from the saved "R", "G" and "B" floats, one
		// channel at a time, keeping the existing alpha.
		Color bodyColor = BodyColor.color;
		bodyColor.r = PlayerPrefs.GetFloat("R");
		BodyColor.color = bodyColor;
		bodyColor = BodyColor.color;
		bodyColor.g = PlayerPrefs.GetFloat("G");
		BodyColor.color = bodyColor;
		bodyColor = BodyColor.color;
		bodyColor.b = PlayerPrefs.GetFloat("B");
		BodyColor.color = bodyColor;
		Nitro = false;
		// Preference keys are the selected car index joined to a part name, so car 2 reads
		// "2Exhaust", "2Block" and so on; Upgrade is the sum of the six levels.
		Upgrade = PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Exhaust") + PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Block") + PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Turbo") +
						PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Air") + PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Fuel") + PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Cam");
		// Upgrade is a float, so the tenth is not truncated before the add, only the result: Gear1
		// = 60 with Upgrade = 25 gives 62.5, stored as 62. Awake runs once, so the gears are
		// shifted once per scene load.
		Gear1 = (int)(Gear1 + Upgrade / 10);
		Gear2 = (int)(Gear2 + Upgrade / 10);
		Gear3 = (int)(Gear3 + Upgrade / 10);
		Gear4 = (int)(Gear4 + Upgrade / 10);
		Gear5 = (int)(Gear5 + Upgrade / 10);
		Gear6 = (int)(Gear6 + Upgrade / 10);
		// Starts the car in the pre-race branch of FixedUpdate until "Race" becomes nonzero.
		PlayerPrefs.SetInt ("Race", 0);
		BOV = transform.Find ("BOV").gameObject;
		BackFire = transform.Find ("BackFire").gameObject;
		BackFireAudio = transform.Find ("BackFireAudio").gameObject;
		BackFire.SetActive (false);
		FLTrans = transform.Find ("FLWheel").transform;
		FRTrans = transform.Find ("FRWheel").transform;
		RLTrans = transform.Find ("RLWheel").transform;
		RRTrans = transform.Find ("RRWheel").transform;
		FL = transform.Find ("FL").GetComponent<WheelCollider> ();
		FR = transform.Find ("FR").GetComponent<WheelCollider> ();
		RL = transform.Find ("RL").GetComponent<WheelCollider> ();
		RR = transform.Find ("RR").GetComponent<WheelCollider> ();
		SpeedometerText = GameObject.Find ("Speedometer").GetComponent< TextMesh>();
		NOS = GameObject.Find ("NOS").guiTexture;
		// A GUITexture is placed in viewport space, so x = 0 keeps the NOS button in view and x =
		// 100 puts it far outside the 0–1 range. It is shown only when this car has a saved nitro
		// level above zero.
		if (PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Nos") > 0) {
			Vector3 nosPosition = NOS.transform.position;
			nosPosition.x = 0;
			NOS.transform.position = nosPosition;
		} else {
			Vector3 nosPosition = NOS.transform.position;
			nosPosition.x = 100;
			NOS.transform.position = nosPosition;
		}
		Menu = GameObject.Find ("Menu").guiTexture;
		GearUp = GameObject.Find ("GearUp").guiTexture;
		GearDown = GameObject.Find ("GearDown").guiTexture;
		Gas = GameObject.Find ("Gas").guiTexture;
		CurrentGear = 1;
		PlayerPrefs.SetInt ("Time", 0);
		PlayerPrefs.SetInt ("Score", 0);
		Timer = 0;
		// The pixel insets pin the buttons to screen corners: gear down at bottom left, gear up
		// and gas 180 px in from the right edge, and menu near the top left.
		Rect inset = GearDown.pixelInset;
		inset.x = 0;
		GearDown.pixelInset = inset;
		inset = GearDown.pixelInset;
		inset.y = -30;
		GearDown.pixelInset = inset;
		inset = GearUp.pixelInset;
		inset.x = Screen.width - 180;
		GearUp.pixelInset = inset;
		inset = GearUp.pixelInset;
		inset.y = -30;
		GearUp.pixelInset = inset;
		inset = Gas.pixelInset;
		inset.x = Screen.width - 180;
		Gas.pixelInset = inset;
		inset = Gas.pixelInset;
		inset.y = 30;
		Gas.pixelInset = inset;
		inset = Menu.pixelInset;
		inset.x = 10;
		Menu.pixelInset = inset;
		inset = Menu.pixelInset;
		inset.y = Screen.height - 50;
		Menu.pixelInset = inset;
		// Lowers the rigidbody's local centre of mass to y = -0.45.
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = -.45f;
		rigidbody.centerOfMass = centerOfMass;
		// Starts the engine sound at idle pitch. The pitch is read again in FixedUpdate to choose
		// between drive torque and the rev limit.
		audio.pitch = 0.1f;
		NOSSound = GameObject.Find ("NOSSound");
	}
	
	//Update Wheels Position //////////////////////////////
	public void WheelPosition() {
		RaycastHit Position;
		
		if (Physics.Raycast (FL.transform.position, -FL.transform.up, out Position, FL.suspensionDistance + FL.radius))
			FLTrans.position = Position.point + FL.transform.up * FL.radius;
		else
		FLTrans.position = FL.transform.position - FL.transform.up * FL.suspensionDistance;
		if (Physics.Raycast (FR.transform.position, -FR.transform.up, out Position, FR.suspensionDistance + FR.radius))
			FRTrans.position = Position.point + FR.transform.up * FR.radius;
		else
		FRTrans.position = FR.transform.position - FR.transform.up * FR.suspensionDistance;
		if (Physics.Raycast (RL.transform.position, -RL.transform.up, out Position, RL.suspensionDistance + RL.radius))
			RLTrans.position = Position.point + RL.transform.up * RL.radius;
		else
			RLTrans.position = RL.transform.position - RL.transform.up * RL.suspensionDistance;
		if (Physics.Raycast (RR.transform.position, -RR.transform.up, out Position, RR.suspensionDistance + RR.radius))
			RRTrans.position = Position.point + RR.transform.up * RR.radius;
		else
			RRTrans.position = RR.transform.position - RR.transform.up * RR.suspensionDistance;
	}

	
	// Update is called once per frame
	public void Update () {
		// Recomputed every frame, so upgrade levels changed during play feed straight into the
		// torque formula in FixedUpdate.
		Upgrade = PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Exhaust") + PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Block") + PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Turbo") +
						PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Air") + PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Fuel") + PlayerPrefs.GetInt (PlayerPrefs.GetInt ("Car") + "Cam");
		foreach(Touch TouchKey in Input.touches) {
			// Only touches that begin on a button count, so holding a finger does not repeat a
			// shift. Gears stay within 1..6, and each shift starts a backfire; only upshifts play
			// the blow-off sound.
			if (TouchKey.phase == TouchPhase.Began && GearUp.HitTest(TouchKey.position) && CurrentGear < 6) {CurrentGear++; StartCoroutine(BackFireEffect());BOV.audio.Play();}
			if (TouchKey.phase == TouchPhase.Began && GearDown.HitTest(TouchKey.position) && CurrentGear > 1) {CurrentGear--;StartCoroutine(BackFireEffect());}
			if (TouchKey.phase == TouchPhase.Began && Menu.HitTest (TouchKey.position)) Application.LoadLevel("Menu");
			if (TouchKey.phase == TouchPhase.Began && NOS.HitTest(TouchKey.position)) StartCoroutine(LaunchNitro());
		}
	}

	/// <summary>
	/// If nitro has not yet been used, it turns it on for two seconds and mirrors that in the
	/// "Nitro" preference. After the wait, NitroUsed is set whatever the entry state was, so the
	/// boost works once per scene.
	/// </summary>
	public IEnumerator LaunchNitro() {
		if (NitroUsed == false) {Nitro = true;NOSSound.audio.Play();PlayerPrefs.SetInt("Nitro",1);}
		yield return new WaitForSeconds (2);
		NOSSound.audio.Stop();
		PlayerPrefs.SetInt("Nitro",0);
		NitroUsed = true;
		Nitro = false;
	}

	public void FixedUpdate () {
		// Runs before the race branch. It adds the saved nitro level to the last step's Torque,
		// and the wheels receive that sum as motorTorque before Torque is recomputed, so the boost
		// is re-added on each step while Nitro is on.
		if (NitroUsed == false && Nitro == true) {Torque += PlayerPrefs.GetInt(PlayerPrefs.GetInt ("Car") + "Nos");print("NOS!");}
		Vector3 buttonPosition;
		// Pre-race state: rear motors off, front brakes on, gas button shown, gear buttons and
		// speedometer hidden.
		if (PlayerPrefs.GetInt("Race") == 0) {
			RL.motorTorque = 0;
			RR.motorTorque = 0;
			FL.brakeTorque = 100;
			FR.brakeTorque = 100;
			Torque = 0;
			// The last touch in the list decides GasBool, and GasBool only counts as held while
			// that touch is stationary. With no touches the loop does not run and GasBool keeps
			// its previous value.
			foreach(Touch TouchKey in Input.touches) {
				if (TouchKey.phase == TouchPhase.Stationary && Gas.HitTest(TouchKey.position)) GasBool = true;
				else GasBool = false;
			}
			if (GasBool == true) {
				// Revving raises the pitch by 35% of a 0.1 step each physics step, up to about 1.
				// Releasing lowers it by 35% of 0.06 each step, down to the idle floor of 0.1.
				if (audio.pitch < 1) {audio.pitch = Mathf.Lerp(audio.pitch, audio.pitch + 0.1f, 0.35f);}
			}else
				if (audio.pitch > 0.1f) {audio.pitch = Mathf.Lerp(audio.pitch, audio.pitch - 0.06f, 0.35f);} else {audio.pitch = Mathf.Lerp(audio.pitch, 0.1f, 0.35f);}
			
			buttonPosition = GearUp.transform.position;
			buttonPosition.x = 100;
			GearUp.transform.position = buttonPosition;
			buttonPosition = GearDown.transform.position;
			buttonPosition.x = 100;
			GearDown.transform.position = buttonPosition;
			buttonPosition = Gas.transform.position;
			buttonPosition.x = 0;
			Gas.transform.position = buttonPosition;
			SpeedometerText.gameObject.SetActive(false);
		} else {
			FL.brakeTorque = 0;
			FR.brakeTorque = 0;
			SpeedometerText.gameObject.SetActive(true);
			buttonPosition = Gas.transform.position;
			buttonPosition.x = 100;
			Gas.transform.position = buttonPosition;
			buttonPosition = GearUp.transform.position;
			buttonPosition.x = 0;
			GearUp.transform.position = buttonPosition;
			buttonPosition = GearDown.transform.position;
			buttonPosition.x = 0;
			GearDown.transform.position = buttonPosition;
			// Torque from the previous step is applied with its sign flipped and doubled at the
			// rear wheels: Torque 175 gives motorTorque -350 on each.
			RL.motorTorque = -Torque * 2;
			RR.motorTorque = -Torque * 2;
			Acc = true;
			// Pitch eases 15% of the way toward -EngineSound / 2 each step, so it follows
			// rear-wheel rpm scaled by the current gear.
			audio.pitch = Mathf.Lerp (audio.pitch, -EngineSound / 2, 0.15f);
			if (audio.pitch < 1) {
				// The current gear's value divides the available power: HP 200, Upgrade 10 and
				// Gear1 60 give 210 / 1.2 = 175. Higher gear values give less torque. Once pitch
				// reaches 1, Torque becomes -10, acting as a rev limiter.
				if (CurrentGear == 1) Torque = (HP + Upgrade) / (1 + Gear1 / 300f);
				if (CurrentGear == 2) Torque = (HP + Upgrade) / (1 + Gear2 / 300f);
				if (CurrentGear == 3) Torque = (HP + Upgrade) / (1 + Gear3 / 300f);
				if (CurrentGear == 4) Torque = (HP  + Upgrade)/ (1 + Gear4 / 300f);
				if (CurrentGear == 5) Torque = (HP + Upgrade) / (1 + Gear5 / 300f);
				if (CurrentGear == 6) Torque = (HP + Upgrade) / (1 + Gear6 / 300f);
			} else Torque =  -10;
		}
		// Velocity is in metres per second, and 3.6 converts it to km/h, shown with no decimals.
		SpeedometerText.text = (rigidbody.velocity.magnitude * 3.6f).ToString("F0") + " km/h"; 
		audio.volume = 0.6f;
		// At full pitch, a new backfire coroutine starts on each such step, and pitch is clamped
		// to 1.
		if (audio.pitch >= 1) {StartCoroutine(BackFireEffect());audio.pitch = 1;}
		//Gearbox/////////////////////////
		if (rigidbody.velocity.magnitude * 3.6f > Gear6) rigidbody.drag = 0.5f; else rigidbody.drag = 0.02f;
		//Steering///////////////////////
		if (PlayerPrefs.GetInt ("Test") == 0) {
			// Tilt steering: the "Test" preference picks a 55 or 45 gain. Tilt x = 0.5 with gain
			// 55 targets 27.5°, the angle moves 14% of the way there each step, and it is clamped
			// to ±40°.
			angle = Mathf.Lerp (angle, Input.acceleration.x * 55, 0.14f);
			if (angle > 40f) angle = 40f;
			if (angle < -40f) angle = -40f;
			FL.steerAngle = angle;
			FR.steerAngle = angle;
		} else {
		angle = Mathf.Lerp (angle, Input.acceleration.x * 45, 0.14f);
		if (angle > 40f) angle = 40f;
		if (angle < -40f) angle = -40f;
		FL.steerAngle = angle;
		FR.steerAngle = angle;
		}
		// The GearNBool flags mirror CurrentGear, and the matching gear value scales rear-left rpm
		// into EngineSound: 540 rpm in gear value 100 gives 540 / 540 = 1.
		if (CurrentGear == 1) { Gear1Bool = true;Gear2Bool = false;Gear3Bool = false;Gear4Bool = false;Gear5Bool = false;Gear6Bool = false;}
		if (Gear1Bool == true) EngineSound = RL.rpm / (Gear1 * 5.4f);
		if (CurrentGear == 2) { Gear1Bool = false;Gear2Bool = true;Gear3Bool = false;Gear4Bool = false;Gear5Bool = false;Gear6Bool = false;}
		if (Gear2Bool == true) EngineSound = RL.rpm / (Gear2 * 5.4f);
		if (CurrentGear == 3) { Gear1Bool = false;Gear2Bool = false;Gear3Bool = true;Gear4Bool = false;Gear5Bool = false;Gear6Bool = false;}
		if (Gear3Bool == true) EngineSound = RL.rpm / (Gear3 * 5.4f);
		if (CurrentGear == 4) { Gear1Bool = false;Gear2Bool = false;Gear3Bool = false;Gear4Bool = true;Gear5Bool = false;Gear6Bool = false;}
		if (Gear4Bool == true) EngineSound = RL.rpm / (Gear4 * 5.4f);
		if (CurrentGear == 5) { Gear1Bool = false;Gear2Bool = false;Gear3Bool = false;Gear4Bool = false;Gear5Bool = true;Gear6Bool = false;}
		if (Gear5Bool == true) EngineSound = RL.rpm / (Gear5 * 5.4f);
		if (CurrentGear == 6) { Gear1Bool = false;Gear2Bool = false;Gear3Bool = false;Gear4Bool = false;Gear5Bool = false;Gear6Bool = true;}
		if (Gear6Bool == true) EngineSound = RL.rpm / (Gear6 * 5.4f);
		// Converts rpm to degrees for this step (rpm / 60 × 360 × deltaTime). Rear meshes spin
		// with the opposite sign.
		FLTrans.Rotate ((FL.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		FRTrans.Rotate ((FR.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		RLTrans.Rotate (-(RL.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		RRTrans.Rotate (-(RR.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		Vector3 wheelAngles = FLTrans.localEulerAngles;
		// Copies the collider's steer angle onto the mesh yaw, subtracting the current roll. The
		// left mesh is also offset by 180°.
		wheelAngles.y = FL.steerAngle - FLTrans.localEulerAngles.z - 180;
		FLTrans.localEulerAngles = wheelAngles;
		wheelAngles = FRTrans.localEulerAngles;
		wheelAngles.y = FR.steerAngle - FRTrans.localEulerAngles.z;
		FRTrans.localEulerAngles = wheelAngles;
		WheelPosition ();
		// With Test set, the friction, drag and rotation constraints below are left as configured
		// in the scene.
		if (Test == true) return;
		rigidbody.drag = 0.02f;
		// Sets forward grip each step: 0.2 stiffness at the rear and 1 at the front. Sideways
		// extremum and asymptote are 150 on all four wheels.
		WheelFrictionCurve friction = RR.forwardFriction;
		friction.stiffness = 0.2f;
		RR.forwardFriction = friction;
		friction = RL.forwardFriction;
		friction.stiffness = 0.2f;
		RL.forwardFriction = friction;
		friction = FR.forwardFriction;
		friction.stiffness = 1;
		FR.forwardFriction = friction;
		friction = FL.forwardFriction;
		friction.stiffness = 1;
		FL.forwardFriction = friction;
		friction = RR.sidewaysFriction;
		friction.extremumValue = 150f;
		RR.sidewaysFriction = friction;
		friction = RL.sidewaysFriction;
		friction.extremumValue = 150f;
		RL.sidewaysFriction = friction;
		friction = RR.sidewaysFriction;
		friction.asymptoteValue = 150f;
		RR.sidewaysFriction = friction;
		friction = RL.sidewaysFriction;
		friction.asymptoteValue = 150f;
		RL.sidewaysFriction = friction;
		friction = FR.sidewaysFriction;
		friction.extremumValue = 150f;
		FR.sidewaysFriction = friction;
		friction = FL.sidewaysFriction;
		friction.extremumValue = 150f;
		FL.sidewaysFriction = friction;
		friction = FR.sidewaysFriction;
		friction.asymptoteValue = 150f;
		FR.sidewaysFriction = friction;
		friction = FL.sidewaysFriction;
		friction.asymptoteValue = 150f;
		FL.sidewaysFriction = friction;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationY;
	}
}
