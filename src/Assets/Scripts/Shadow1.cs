/*
 * Keeps this object under the object tagged "Player". Each frame it copies that object's x and z
 * position and y rotation, leaving its own height and other angles unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class Shadow1 : MonoBehaviour
{
    public Transform Car;
    public void Start()
    {
        Car = GameObject.FindGameObjectWithTag("Player").transform;
    }

    public void Update()
    {
        // The lookup is repeated every frame, so a Player object created or replaced later is
        // followed; with no such object the .transform access fails.
        Car = GameObject.FindGameObjectWithTag("Player").transform;
        Vector3 position = this.transform.position;
        position.x = this.Car.position.x;
        this.transform.position = position;
        position = this.transform.position;
        position.z = this.Car.position.z;
        this.transform.position = position;
        Vector3 eulerAngles = this.transform.eulerAngles;
        eulerAngles.y = this.Car.eulerAngles.y;
        this.transform.eulerAngles = eulerAngles;
    }
}
