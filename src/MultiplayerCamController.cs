/*
 * Turns on one child per player and splits the screen among the player cameras. Without a
 * PersistentGO object, only the first child is activated; otherwise the first numPlayers children
 * are. It then counts active children, including any already active in the scene, and gives
 * viewport rects for one to four views.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MultiplayerCamController : MonoBehaviour
{
    [SerializeField]
    private Camera player0;
    [SerializeField]
    private Camera player1;
    [SerializeField]
    private Camera player2;
    [SerializeField]
    private Camera player3;
    [SerializeField]
    private Transform playerHUD0;
    [SerializeField]
    private Transform playerHUD1;
    [SerializeField]
    private Transform playerHUD2;
    [SerializeField]
    private Transform playerHUD3;
    int countActiveChildren = 0;

    void Awake()
    {
        // Looked up by name, whereas GlobalController detects copies by tag.
        GameObject persistentGO = GameObject.Find("PersistentGO");

        if (persistentGO == null)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            // A numPlayers larger than the child count makes GetChild throw.
            for (int i = 0; i < persistentGO.GetComponent<GlobalController>().numPlayers; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }

        for(int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
                countActiveChildren++;
        }

        // A count outside 1–4 leaves every rect as it was.
        switch (countActiveChildren)
        {
            case 1:
                {
                    player0.rect = new Rect(0, 0, 1, 1);
                    break;
                }
            case 2:
                {
                    player0.rect = new Rect(0, 0, 0.5f, 1);
                    player1.rect = new Rect(0.5f, 0, 0.5f, 1);
                    break;
                }
            case 3:
                {
                    // Player 0 takes the left half, and players 1 and 2 take the top and bottom of
                    // the right half.
                    player0.rect = new Rect(0, 0, 0.5f, 1);
                    player1.rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                    player2.rect = new Rect(0.5f, 0, 0.5f, 0.5f);
                    break;
                }
            case 4:
                {
                    // Rect y is measured from the bottom, so y 0.5 is the top row.
                    player0.rect = new Rect(0, 0.5f, 0.5f, 0.5f);
                    player1.rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                    player2.rect = new Rect(0, 0, 0.5f, 0.5f);
                    player3.rect = new Rect(0.5f, 0, 0.5f, 0.5f);
                    break;
                }
        }
    }
}
