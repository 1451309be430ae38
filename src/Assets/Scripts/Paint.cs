/*
 * Works as a touch colour picker. Each physics step it turns HueRot toward the HuePos handle and
 * sets Saturation from the distance between them. While a touch exists, a moving touch updates a
 * world point at depth Dist and a ray from the camera. If that ray hits a collider named "VALUE"
 * or "HUE", the matching handle follows the point and Brightness or Hue is updated. The hue is
 * then mapped to RGB, scaled and blended by brightness and saturation, written to BodyColor and
 * saved to PlayerPrefs. Start must set Dist before the first step.
 */
using System;
using UnityEngine;

[Serializable]
public class Paint : MonoBehaviour
{
    public Ray TouchRay;
    public Transform HuePos;
    private Vector3 HueVector;
    public float Dist;
    public Transform HueRot;
    public Material BodyColor;
    public float Hue = 0f;
    public float Saturation = 0f;
    public float Brightness = 1f;
    public Transform ValuePos;
    public Transform Value0;

    public void Start()
    {
        // Dist fixes the depth passed to ScreenToWorldPoint, so dragged points stay at the
        // handle's starting distance from the camera.
        this.Dist = Vector3.Distance(this.HuePos.position, this.transform.position);
    }

    public void FixedUpdate()
    {
        this.HueRot.LookAt(this.HuePos);

        RaycastHit hit = default(RaycastHit);
        // Clears the x and then the z component of the rotation LookAt produced, so Hue is later
        // read from its y angle.
        Quaternion hueRotation = HueRot.localRotation;
        hueRotation.x = 0;
        HueRot.localRotation = hueRotation;
        hueRotation = HueRot.localRotation;
        hueRotation.z = 0;
        HueRot.localRotation = hueRotation;

        // A distance above 0.5 gives full saturation; otherwise it is distance × 2.1, so 0.2 gives
        // 0.42 and exactly 0.5 gives 1.05.
        if (Vector3.Distance(this.HuePos.position, this.HueRot.position) > 0.5f)
            this.Saturation = 1f;
        else
            this.Saturation = Vector3.Distance(this.HuePos.position, this.HueRot.position) * 2.1f;

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // HueVector and TouchRay change only on a Moved phase; on other phases the
                // previous ray is cast again.
                this.HueVector = this.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, this.Dist));
                this.TouchRay = this.GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(0).position);
            }

            if (Physics.Raycast(this.TouchRay, out hit))
            {
                if (hit.collider.name == "VALUE")
                {
                    Vector3 valuePosition = this.ValuePos.position;
                    valuePosition.y = this.HueVector.y;
                    this.ValuePos.position = valuePosition;
                    this.Brightness = Vector3.Distance(this.Value0.position, this.ValuePos.position);
                }
                if (hit.collider.name == "HUE")
                {
                    // Hue is the yaw in degrees, read before the handle moves, so it reflects this
                    // step's LookAt toward the old handle position.
                    this.Hue = this.HueRot.localEulerAngles.y;
                    Vector3 huePosition = this.HuePos.position;
                    huePosition.z = this.HueVector.z;
                    this.HuePos.position = huePosition;
                    huePosition = this.HuePos.position;
                    huePosition.y = this.HueVector.y;
                    this.HuePos.position = huePosition;
                }

                // Maps hue to RGB in 60-degree segments; for example Hue 90 falls in the second
                // range, giving r = 1 - 30/60 = 0.5, g = 1, b = 0.
                if (this.Hue >= 0 && this.Hue <= 60) this.BodyColor.color = new Color(1f, (this.Hue / 60), 0f);
                if (this.Hue > 60 && this.Hue <= 120) this.BodyColor.color = new Color((1 - ((this.Hue - 60f) / 60)), 1f, 0f);
                if (this.Hue > 120 && this.Hue <= 180) this.BodyColor.color = new Color(0f, 1f, ((this.Hue - 120f) / 60));
                if (this.Hue > 180 && this.Hue <= 240) this.BodyColor.color = new Color(0f, (1 - ((this.Hue - 180f) / 60)), 1f);
                if (this.Hue > 240 && this.Hue <= 300) this.BodyColor.color = new Color(((this.Hue - 240f) / 60), 0f, 1f);
                if (this.Hue > 300 && this.Hue <= 360) this.BodyColor.color = new Color(1f, 0f, (1 - ((this.Hue - 300f) / 60)));

                Color bodyColor = this.BodyColor.color;
                bodyColor.r = (bodyColor.r * this.Brightness);
                bodyColor.g = (bodyColor.g * this.Brightness);
                bodyColor.b = (bodyColor.b * this.Brightness);
                // Blends each channel toward Brightness by (1 - Saturation): r 0.5, Brightness 0.8
                // and Saturation 0.5 give 0.4 after scaling, then 0.4 + 0.4 × 0.5 = 0.6.
                bodyColor.r = (bodyColor.r + ((this.Brightness - bodyColor.r) * (1f - this.Saturation)));
                bodyColor.g = (bodyColor.g + ((this.Brightness - bodyColor.g) * (1f - this.Saturation)));
                bodyColor.b = (bodyColor.b + ((this.Brightness - bodyColor.b) * (1f - this.Saturation)));
                this.BodyColor.color = bodyColor;

                // The final colour is stored after every step that has a hit, under keys R, G and
                // B.
                PlayerPrefs.SetFloat("R", this.BodyColor.color.r);
                PlayerPrefs.SetFloat("G", this.BodyColor.color.g);
                PlayerPrefs.SetFloat("B", this.BodyColor.color.b);
                PlayerPrefs.Save();
            }
        }
    }
}
