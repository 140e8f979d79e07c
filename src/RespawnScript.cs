using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RespawnScript : MonoBehaviour
{
    [SerializeField]
    private Transform respawnPoint;
    [SerializeField]
    private Transform respawnLookAt;
    [SerializeField]
    private Transform respawnCamPoint;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            StartCoroutine(RespawnPlayer(other.gameObject));
        }
    }

    /// <summary>
    /// Waits one second, then puts the body to sleep and moves the bottle, camera and force pivot
    /// to the respawn points.
    /// </summary>
    IEnumerator RespawnPlayer(GameObject collided)
    {
        // Camera and pivot are found by name among the bottle's parent's children, for this
        // bottle alone, so another player's respawn meanwhile doesn't move them.
        Transform playerCam = collided.transform.parent.Find("PlayerCam");
        Transform playerForcePivot = collided.transform.parent.Find("ForcePivot");
        yield return new WaitForSeconds(1f);

        collided.GetComponent<Rigidbody>().Sleep();
        collided.transform.position = respawnPoint.position;
        playerCam.position = respawnCamPoint.position;
        playerForcePivot.position = respawnCamPoint.position;
        collided.transform.LookAt(respawnLookAt.position, Vector3.right);     
    }
}
