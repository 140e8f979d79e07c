/*
 * Takes only the first ice pickup: adds 20 points, destroys the pickup and hides the IceGlow layer
 * from this player's camera.
 */
using UnityEngine;

public class IceCollector : MonoBehaviour
{
    [SerializeField]
    private PlayerController playerController;
    [SerializeField]
    private Camera playerCam;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "IceCollectable" && !playerController.iceObtained)
        {
            playerController.iceObtained = true;
            playerController.score += 20;
            // Clears that layer's bit in the culling mask.
            playerCam.cullingMask &= ~(1 << LayerMask.NameToLayer("IceGlow"));
            Destroy(other.gameObject);
        }
    }
}
