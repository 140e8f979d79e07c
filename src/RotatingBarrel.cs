/*
 * Spins the object about its local Y axis at 35 degrees per second.
 */
using UnityEngine;

public class RotatingBarrel : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(new Vector3(0, 35 * Time.deltaTime, 0));
    }
}
