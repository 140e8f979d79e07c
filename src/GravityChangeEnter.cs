using UnityEngine;

public class GravityChangeEnter : MonoBehaviour
{
    private Vector3 startGravity = new Vector3(0.0f, 1.0f, 0.0f);
    private Vector3 targetGravity = new Vector3(0.0f, 0.7f, -0.3f);
    private float initialAccelerationForce = 5f;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Remembers the entering player's force so the zone scales from that value.
            initialAccelerationForce = other.gameObject.GetComponent<PlayerController>().accelerationForce;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            //Calcular el lerp
            float lerpFactor = (other.transform.position.x - 0.282f) / 3.13f;

            // lerpFactor is 0 at x = 0.282 and 1 at x = 3.412, and Lerp clamps outside that range.
            // At x = 1.847 it is 0.5, which gives drag 10.4 and 1.5 times the entry force.
            other.gameObject.GetComponent<BottlesGravity>().gravityDirection = Vector3.Lerp(startGravity, targetGravity, lerpFactor);
            other.gameObject.GetComponent<Rigidbody>().drag = Mathf.Lerp(0.8f, 20f, lerpFactor);
            other.gameObject.GetComponent<PlayerController>().accelerationForce = Mathf.Lerp(initialAccelerationForce, initialAccelerationForce * 2, lerpFactor);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            // Sets the end state outright, so it holds even if the last Stay frame fell short of x
            // = 3.412; a player backing out by the start side gets the start state back.
            bool back = other.transform.position.x < 1.847f;
            other.gameObject.GetComponent<BottlesGravity>().gravityDirection = back ? startGravity : targetGravity;
            other.gameObject.GetComponent<Rigidbody>().drag = back ? 0.8f : 20;
            other.gameObject.GetComponent<PlayerController>().accelerationForce = back ? initialAccelerationForce : initialAccelerationForce * 2;
        }
    }
}
