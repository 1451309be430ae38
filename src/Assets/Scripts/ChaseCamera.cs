/*
 * Follows the object tagged Player from the position of the object tagged Pivot, and switches
 * screen effects on a saved nitro flag.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ChaseCamera : MonoBehaviour
{
	public Transform Pivot;
	public Transform Car;
	
	public virtual void Start()
	{
		this.Car = GameObject.FindGameObjectWithTag("Player").transform;
		this.Pivot = GameObject.FindGameObjectWithTag("Pivot").transform;
	}
	
	public virtual void FixedUpdate()
	{
		this.transform.LookAt(this.Car);
		// Moves 25% of the way to the pivot each step, and after aiming at the car tilts 5 degrees
		// further down.
		this.transform.position = Vector3.Lerp(this.transform.position, this.Pivot.position, 0.25f);
		Vector3 cameraAngles = this.transform.localEulerAngles;
		cameraAngles.x = cameraAngles.x + 5;
		this.transform.localEulerAngles = cameraAngles;
		// A nonzero saved "Nitro" enables colour correction and strengthens the vignette and
		// aberration.
		if (PlayerPrefs.GetInt("Nitro") != 0)
		{
			this.GetComponent<ColorCorrectionCurves>().enabled = true;
			this.GetComponent<Vignetting>().chromaticAberration = 40;
			this.GetComponent<Vignetting>().intensity = -20;
		}
		else
		{
			this.GetComponent<ColorCorrectionCurves>().enabled = false;
			this.GetComponent<Vignetting>().chromaticAberration = 0;
			this.GetComponent<Vignetting>().intensity = -7;
		}
	}
}
