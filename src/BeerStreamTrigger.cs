/*
 * Pulls the stream object onto the nearest point of any collider inside this trigger, and returns
 * it to its start position once none remain.
 */
using UnityEngine;

public class BeerStreamTrigger : MonoBehaviour
{
    [SerializeField]
    private Transform beerStream;
    Vector3 initialPosition;
    /// <summary>
    /// Counts colliders currently inside, so the stream resets only when the last one leaves.
    /// </summary>
    int collidingObjs = 0;
    public int beerFillId;

    void Start()
    {
        initialPosition = beerStream.position;
    }

    void OnTriggerEnter(Collider other)
    {
        collidingObjs++;
    }

    void OnTriggerStay(Collider other)
    {
        // Uses the other collider's bounding box, at the point nearest this trigger's position.
        beerStream.position = other.gameObject.GetComponent<Collider>().ClosestPointOnBounds(transform.position);
    }

    void OnTriggerExit(Collider other)
    {
        collidingObjs--;

        if (collidingObjs <= 0)
        {
            beerStream.position = initialPosition;
        }
    }
}
