/*
 * Pays the player for beer while a stream collider stays inside this trigger, adding 25 to both
 * score and beer once per stream id.
 */
using UnityEngine;

public class BeerCollectTrigger : MonoBehaviour
{
    [SerializeField]
    private PlayerController playerController;

    void OnTriggerStay(Collider other)
    {
        float dotProduct = Vector3.Dot(other.transform.forward, playerController.transform.up);
        Debug.Log(dotProduct);
        Debug.Log(other.gameObject.name);
        Debug.Log(playerController.myBrand);

        // The stream's forward must point at least 60° against the player's up (dot ≤ −0.5), its
        // id must not be collected yet, and its name must start with the player's brand. The other
        // collider must carry a BeerStreamTrigger.
        if (dotProduct <= -0.5f && !playerController.obtainedBeers.Contains(other.GetComponent<BeerStreamTrigger>().beerFillId) && other.gameObject.name.StartsWith(playerController.myBrand))
        {
            playerController.obtainedBeers.Add(other.GetComponent<BeerStreamTrigger>().beerFillId);
            playerController.score += 25;
            playerController.beerObtained += 25;
        }
    }
}
