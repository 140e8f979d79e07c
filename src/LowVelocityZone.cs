/*
 * Lowers the player's top speed to 1 while inside. Exit sets a fixed 2, not the speed held on
 * entry.
 */
using UnityEngine;

public class LowVelocityZone : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerController>().maxVelocity = 1.0f;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerController>().maxVelocity = 2.00f;
        }
    }
}
