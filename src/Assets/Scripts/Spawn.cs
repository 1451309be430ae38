/*
 * At Awake, instantiates one car at this object's position with identity rotation, choosing by the
 * object's name: "PlayerSpawn" or "BotSpawn". The saved "Car" index selects the player car, and it
 * also bounds the random choice of bot car.
 */
using System;
using UnityEngine;

[Serializable]
public class Spawn : MonoBehaviour
{
    public GameObject[] BotCars;
    public GameObject[] PlayerCars;
    public void Awake()
    {
        if (this.gameObject.name == ("PlayerSpawn"))
            Instantiate(this.PlayerCars[PlayerPrefs.GetInt("Car")], this.transform.position, Quaternion.identity);
        if (this.gameObject.name == ("BotSpawn"))
        {
            // The integer Random.Range excludes its maximum, so Car 0 picks bot index 0 or 1.
            if (PlayerPrefs.GetInt("Car") == 0)
                Instantiate(this.BotCars[UnityEngine.Random.Range(PlayerPrefs.GetInt("Car"), PlayerPrefs.GetInt("Car") + 2)], this.transform.position, Quaternion.identity);
            // For Car 1 to 3 the index runs from 0 to Car + 1; for example Car 2 gives 0 to 3.
            if (PlayerPrefs.GetInt("Car") >= 1 && PlayerPrefs.GetInt("Car") < 4)
                Instantiate(this.BotCars[UnityEngine.Random.Range(0, PlayerPrefs.GetInt("Car") + 2)], this.transform.position, Quaternion.identity);
            // From Car 4 upward the index runs from 0 to Car - 1.
            if (PlayerPrefs.GetInt("Car") >= 4)
                Instantiate(this.BotCars[UnityEngine.Random.Range(0, PlayerPrefs.GetInt("Car"))], this.transform.position, Quaternion.identity);
        }
    }

    public void Update()
    {
    }
}
