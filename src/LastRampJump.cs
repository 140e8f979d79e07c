/*
 * Sets the player's custom gravity to a tenth while inside. Exit restores a fixed 1, so any other
 * scale held before entry is lost.
 */
using UnityEngine;

public class LastRampJump : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.gameObject.GetComponent<BottlesGravity>().gravityScale = 0.1f;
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
