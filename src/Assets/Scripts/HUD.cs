/*
 * Turns a needle from the player car's audio pitch and switches on up to three lights as the
 * needle nears the top. Start hides the lights and finds the car by tag; FixedUpdate sets the
 * needle and lights.
 */
using UnityEngine;

[System.Serializable]
public class HUD : MonoBehaviour
{
    public GameObject PlayerCar;
    public Transform Pointer;
    public GameObject Light1;
    public GameObject Light2;
    public GameObject Light3;
    public virtual void Start()
    {
        Light3.SetActive(false);
        Light2.SetActive(false);
        Light1.SetActive(false);
        PlayerCar = GameObject.FindGameObjectWithTag("Player");
    }
    public virtual void FixedUpdate()
    {
        // Pitch 1 gives -84, which eulerAngles reads back as 276; pitch 0.8 gives -44.8, which
        // reads back as 315.2.
        float needleAngle = 112 - (196 * PlayerCar.audio.pitch);
        Vector3 pointerAngles = Pointer.eulerAngles;
        pointerAngles.z = needleAngle;
        Pointer.eulerAngles = pointerAngles;
        // Angles are read back in the 0 to 360 range, so the 300, 285 and 278 thresholds are
        // crossed near pitch 0.88, 0.95 and 0.99, lighting 1, 2 and 3 in turn.
        if (PlayerCar.audio.pitch > 0.8f)
        {
            if (Pointer.eulerAngles.z < 300)
            {
                Light1.SetActive(true);
            }
            else
            {
                Light1.SetActive(false);
            }
            if (Pointer.eulerAngles.z < 285)
            {
                Light2.SetActive(true);
            }
            else
            {
                Light2.SetActive(false);
            }
            if (Pointer.eulerAngles.z < 278)
            {
                Light3.SetActive(true);
            }
            else
            {
                Light3.SetActive(false);
            }
        }
    }
}
