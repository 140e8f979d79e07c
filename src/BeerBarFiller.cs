/*
 * Scales the object's height to show the player's beer amount out of 100, starting hidden at zero
 * scale.
 */
using UnityEngine;

public class BeerBarFiller : MonoBehaviour
{
    [SerializeField]
    PlayerController playerController;
    float initialYScale;
    float yScaleFactor;

    void Start()
    {
        initialYScale = transform.localScale.y;
        transform.localScale = Vector3.zero;
    }

    void Update()
    {
        // For example, beerObtained 50 gives half the initial Y scale. X and Z are forced to 1,
        // not kept.
        transform.localScale = new Vector3(1, playerController.beerObtained / 100 * initialYScale, 1);
    }
}
