/*
 * Scores an ingredient pickup by checking whether this object's name starts with the touching
 * player's brand.
 */
using UnityEngine;

public class IngredientCollector : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerController playerController = other.GetComponent<PlayerController>();

            // A matching ingredient pays 25 only the first time. Each wrong one is counted and
            // costs 15 on every entry.
            if (gameObject.name.StartsWith(playerController.myBrand))
            {
                if (playerController.rightIngredientObtained == 0)
                {
                    playerController.rightIngredientObtained = 1;
                    playerController.score += 25;
                }
            }
            else
            {
                playerController.badIngredientObtained++;
                playerController.score -= 15;
            }
        }
    }
}
