/*
 * Keeps the object facing the player at exactly distanceFromObject along the current line toward
 * it. It snaps there each frame with no smoothing or height offset, and camSpeed is never read.
 */
using UnityEngine;

public class ImpulseController : MonoBehaviour
{
    [SerializeField]
    private Transform Player;
    public float distanceFromObject = 3.0f;
    public float camSpeed = 3.0f;


    void Update()
    {
        Vector3 vectorCamToPlayer = Player.position - transform.position;
        transform.forward = vectorCamToPlayer.normalized;

        Vector3 newPosition = Player.position - (vectorCamToPlayer.normalized * distanceFromObject);
        transform.position = newPosition;
    }
}
