/*
 * Switches off Unity's gravity on the Rigidbody and applies a custom one each physics step, whose
 * direction and scale other scripts change at run time.
 */
using UnityEngine;

public class BottlesGravity : MonoBehaviour
{
    public float gravityScale = 1.0f;
    public Vector3 gravityDirection = new Vector3(0.0f, 1.0f, 0.0f);
    private float globalGravity = -9.81f;
    private Rigidbody m_rb;

    private void OnEnable()
    {
        m_rb = GetComponent<Rigidbody>();
        m_rb.useGravity = false;
    }

    void FixedUpdate()
    {
        // The defaults give (0, −9.81, 0). Acceleration mode ignores the body's mass.
        Vector3 gravity = globalGravity * gravityScale * gravityDirection;
        m_rb.AddForce(gravity, ForceMode.Acceleration);
    }
}
