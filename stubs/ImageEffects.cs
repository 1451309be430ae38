// Stand-in for the two Standard Assets image effects that ChaseCamera.cs switches: they only keep their settings.
using UnityEngine;

public class ColorCorrectionCurves : MonoBehaviour { }

public class Vignetting : MonoBehaviour
{
    public float chromaticAberration, intensity;
}
