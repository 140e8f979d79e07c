/*
 * Drives a player bottle with four configurable keys and holds all the scoring state that trigger
 * scripts write. Update turns the bottle around world up and caps its speed at maxVelocity.
 * FixedUpdate pushes it along camPivot's forward. Counters, score, beer amount and brand are set
 * by the collectors and the finish line. Zones change accelerationForce, maxVelocity and gravity
 * while the bottle is inside them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private Transform camPivot;
    public float accelerationForce = 10.0f;
    [SerializeField]
    private float brakingForce = 5.0f;
    [SerializeField]
    private float rotationSpeed = 35.0f;
    [SerializeField]
    private KeyCode forward;
    [SerializeField]
    private KeyCode backward;
    [SerializeField]
    private KeyCode left;
    [SerializeField]
    private KeyCode right;
    private Vector3 camOffsetPosition = new Vector3(-0.1f, 0.1f, -0.4f);
    public float maxVelocity = 2.0f;
    private Rigidbody rb;
    public int perfectCaps = 0;
    public int bottomCaps = 0;
    public int perfectOthersCaps = 0;
    public int bottomOthersCaps = 0;
    public int perfecStickers = 0;
    public int mediumStickers = 0;
    public int badStickers = 0;
    public int perfecOthersStickers = 0;
    public int mediumOthersStickers = 0;
    public int badOthersStickers = 0;
    public int rightIngredientObtained = 0;
    public int badIngredientObtained = 0;
    /// <summary>
    /// Ids of beer streams already paid, so each stream counts once.
    /// </summary>
    public List<int> obtainedBeers = new List<int>();
    public bool iceObtained = false;
    public float score = 0;
    public float beerObtained = 0;
    /// <summary>
    /// Matched as a name prefix to tell own-brand items and machines from others.
    /// </summary>
    public string myBrand;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        BottleRotate();
        ClampVelocity();
    }

    private void FixedUpdate()
    {
        AccelerateAndBrake();
    }

    void AccelerateAndBrake()
    {
        // Forward wins when both keys are held. Braking pushes opposite camPivot's forward.
        if (Input.GetKey(forward))
        {
            // Impulse mode adds accelerationForce divided by mass to velocity on every physics
            // step the key is held.
            rb.AddForce(camPivot.forward * accelerationForce, ForceMode.Impulse);
        }
        else
        {
            if (Input.GetKey(backward))
            {
                rb.AddForce(-camPivot.forward * brakingForce, ForceMode.Impulse);
            }
        }
    }

    void BottleRotate()
    {
        // Left wins when both keys are held. The turn rate is rotationSpeed degrees per second.
        if (Input.GetKey(left))
        {
            transform.Rotate(Vector3.up, -rotationSpeed * Time.deltaTime, Space.World);
        }
        else
        {
            if (Input.GetKey(right))
            {
                transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime, Space.World);
            }
        }
    }

    void ClampVelocity()
    {
        if(rb.velocity.magnitude > maxVelocity)
        {
            // Keeps the direction and cuts the length. For example, 3 m/s with a cap of 2 becomes
            // 2 m/s.
            rb.velocity = rb.velocity.normalized * maxVelocity;
        }
    }
}
