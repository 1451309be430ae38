using System;
using UnityEngine;

[System.Serializable]
public class ChaseCamera : MonoBehaviour
{
	public Transform Pivot;
	public Transform Car;
	
	public ChaseCamera() 
	{
	}
	
	public virtual void Start()
	{
		this.Car = GameObject.FindGameObjectWithTag("Player").transform;
		this.Pivot = GameObject.FindGameObjectWithTag("Pivot").transform;
	}
	
	public virtual void FixedUpdate()
	{
		float num3;
		Vector3 vector;
		this.transform.LookAt(this.Car);
		this.transform.position = Vector3.Lerp(this.transform.position, this.Pivot.position, 0.25f);
		float num = this.transform.localEulerAngles.x + 5;
		Vector3 vector2 = this.transform.localEulerAngles;
		float num2;
		vector2.x = num2 = num;
		this.transform.localEulerAngles = vector = vector2;
		if (PlayerPrefs.GetInt("Nitro") != 0)
		{
			((ColorCorrectionCurves)this.GetComponent<ColorCorrectionCurves>()).enabled = true;
			this.GetComponent<Vignetting>().chromaticAberration = 40;
			this.GetComponent<Vignetting>().intensity = -20;
		}
		else
		{
			((ColorCorrectionCurves)this.GetComponent<ColorCorrectionCurves>()).enabled = false;
			this.GetComponent<Vignetting>().chromaticAberration = 0;
			this.GetComponent<Vignetting>().intensity = -7;
		}
	}
}
