/*
 * Scores a cap pass when this trigger meets a CapMachine-tagged collider, at most once per second.
 * An object named LowScore stacks a flipped copy of the cap downward under lowPoint and always
 * subtracts points. Any other name stacks the copy upward under highPoint and adds or subtracts
 * points. Caps from a machine whose name starts with the player's brand score better, and each of
 * the four cases bumps its own counter.
 */
using UnityEngine;

public class CapCollector : MonoBehaviour
{
    [SerializeField]
    private PlayerController playerController;
    [SerializeField]
    private Transform lowPoint;
    [SerializeField]
    private Transform highPoint;
    private float capHeight = 0.007f;
    private GameObject bottleCap;

    private float lastTimeCap = 0.0f;

    private void OnTriggerEnter(Collider other)
    {
        // The cooldown is shared by all machines. Because lastTimeCap starts at 0, the first
        // contact needs Time.time ≥ 1.
        if (Time.time - lastTimeCap >= 1.0f && other.tag == "CapMachine")
        {
            lastTimeCap = Time.time;
            bottleCap = other.gameObject.GetComponent<CapMachine>().bottleCap;

            if (gameObject.name == "LowScore")
            {
                GameObject cap = Instantiate(bottleCap, lowPoint);
                // A Y scale of −1 turns the cap upside down.
                cap.transform.localScale = new Vector3(1, -1, 1);
                // The copy is already a child, so childCount − 1 is its index. For example, the
                // third cap sits at −2 × 0.007 = −0.014.
                cap.transform.localPosition = new Vector3(0, (lowPoint.childCount - 1) * -capHeight, 0);

                if (other.gameObject.name.StartsWith(playerController.myBrand))
                {
                    playerController.score -= 5;
                    playerController.bottomCaps++;
                }
                else
                {
                    playerController.score -= 15;
                    playerController.bottomOthersCaps++;
                }
            }
            else
            {
                GameObject cap = Instantiate(bottleCap, highPoint);
                cap.transform.localPosition = new Vector3(0, (highPoint.childCount - 1) * capHeight, 0);

                if (other.gameObject.name.StartsWith(playerController.myBrand))
                {
                    playerController.score += 20;
                    playerController.perfectCaps++;
                }
                else
                {
                    playerController.score -= 10;
                    playerController.perfectOthersCaps++;
                }
            }
        }
    }
}
