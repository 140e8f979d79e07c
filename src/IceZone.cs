/*
 * Slows the player and makes it slipperier while inside. Top speed is lowered and the capsule's
 * dynamic friction is reduced, and both are reset to fixed values on exit.
 */
using UnityEngine;

public class IceZone : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerController>().maxVelocity = 0.40f;
            // Reading collider.material makes an instance for this collider, so other colliders
            // sharing the asset keep their friction.
            other.gameObject.GetComponent<CapsuleCollider>().material.dynamicFriction = 0.1f;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerController>().maxVelocity = 2.00f;
            other.gameObject.GetComponent<CapsuleCollider>().material.dynamicFriction = 0.15f;
        }
    }
}
