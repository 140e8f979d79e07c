/*
 * Blends a player from tilted gravity, high drag and raised acceleration back to normal gravity,
 * low drag and half that acceleration, by X position inside this trigger. Entry stores the
 * starting acceleration, and each Stay frame interpolates from it. The result therefore depends on
 * position, not on frame count. Exit then sets the start or end values outright, depending on
 * which side the player left by.
 */
using UnityEngine;

public class GravityChangeExit : MonoBehaviour
{
    private Vector3 startGravity = new Vector3(0.0f, 0.7f, -0.3f);
    private Vector3 targetGravity = new Vector3(0.0f, 1.0f, 0.0f);
    private float initialAccelerationForce = 10f;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Saved once as the start of the blend, so the halving in Stay never compounds.
            initialAccelerationForce = other.gameObject.GetComponent<PlayerController>().accelerationForce;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            //Calcular el lerp
            float lerpFactor = (other.transform.position.x - 8.343f) / 5.187f;

            other.gameObject.GetComponent<BottlesGravity>().gravityDirection = Vector3.Lerp(startGravity, targetGravity, lerpFactor);
            other.gameObject.GetComponent<Rigidbody>().drag = Mathf.Lerp(20f, 0.8f, lerpFactor);
            other.gameObject.GetComponent<PlayerController>().accelerationForce = Mathf.Lerp(initialAccelerationForce, initialAccelerationForce / 2f, lerpFactor);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            // Restores normal gravity and zero drag, and halves the force to undo the earlier
            // doubling; a player backing out by the start side keeps the tilted start state.
            bool back = other.transform.position.x < 10.9365f;
            other.gameObject.GetComponent<BottlesGravity>().gravityDirection = back ? startGravity : targetGravity;
            other.gameObject.GetComponent<Rigidbody>().drag = back ? 20 : 0;
            other.gameObject.GetComponent<PlayerController>().accelerationForce = back ? initialAccelerationForce : initialAccelerationForce/2f;
        }
    }
}
