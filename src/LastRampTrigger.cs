/*
 * Sets the entering player's acceleration to a fixed 6. Nothing resets it on exit.
 */
using UnityEngine;

public class LastRampTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerController>().accelerationForce = 6f;
        }
    }
}
