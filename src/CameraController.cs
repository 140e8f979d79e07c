/*
 * Turns the camera to face the player and eases it toward a point distanceFromObject behind the
 * player along the current line of sight, raised by half that distance.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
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
        newPosition.y = Player.position.y + distanceFromObject/2.0f;

        // Moves a frame-rate-dependent share of the gap each frame. At 60 fps and camSpeed 3, that
        // share is 5%.
        transform.position = Vector3.Lerp(transform.position, newPosition, camSpeed * Time.deltaTime);
    }
}
