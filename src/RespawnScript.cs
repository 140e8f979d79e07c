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
    private Transform playerCam;
    private Transform playerForcePivot;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // The coroutine first runs past its wait after this method returns, so the fields
            // below are set before it reads them.
            StartCoroutine(RespawnPlayer(other.gameObject));
            // Camera and pivot are found by name among the bottle's parent's children.
            playerCam = other.transform.parent.Find("PlayerCam");
            playerForcePivot = other.transform.parent.Find("ForcePivot");
        }
    }

    /// <summary>
    /// Waits one second, then puts the body to sleep and moves the bottle, camera and force pivot
    /// to the respawn points.
    /// </summary>
    IEnumerator RespawnPlayer(GameObject collided)
    {
        yield return new WaitForSeconds(1f);

        collided.GetComponent<Rigidbody>().Sleep();
        collided.transform.position = respawnPoint.position;
        playerCam.position = respawnCamPoint.position;
        playerForcePivot.position = respawnCamPoint.position;
        collided.transform.LookAt(respawnLookAt.position, Vector3.right);     
    }
}
