/*
 * Sets the player's custom gravity to a fifth while inside this trigger, and back to a fixed 1 on
 * exit.
 */
using UnityEngine;

public class JumpTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            other.gameObject.GetComponent<BottlesGravity>().gravityScale = 0.2f;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            other.gameObject.GetComponent<BottlesGravity>().gravityScale = 1.0f;
        }
    }
}
