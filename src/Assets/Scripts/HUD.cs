[System.Serializable]
public class HUD : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject PlayerCar;
    public UnityEngine.Transform Pointer;
    public UnityEngine.GameObject Light1;
    public UnityEngine.GameObject Light2;
    public UnityEngine.GameObject Light3;
    public virtual void Start()
    {
        Light3.SetActive(false);
        Light2.SetActive(false);
        Light1.SetActive(false);
        PlayerCar = UnityEngine.GameObject.FindGameObjectWithTag("Player");
    }
    public virtual void FixedUpdate()
    {
        float speed = 112 - (196 * PlayerCar.audio.pitch);
        UnityEngine.Vector3 pointerAngles = Pointer.eulerAngles;
        pointerAngles.z = speed;
        Pointer.eulerAngles = pointerAngles;
        if (!(PlayerCar.audio.pitch <= 0.8f))
        {
            if (!(Pointer.eulerAngles.z >= 300))
            {
                Light1.SetActive(true);
            }
            else
            {
                Light1.SetActive(false);
            }
            if (!(Pointer.eulerAngles.z >= 285))
            {
                Light2.SetActive(true);
            }
            else
            {
                Light2.SetActive(false);
            }
            if (!(Pointer.eulerAngles.z >= 278))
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
