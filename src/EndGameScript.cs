/*
 * Each frame, ends the round once the timer reaches zero or at least as many players have finished
 * as are active under playersPool. It then hides the timer, shows the end objects and enables
 * their ScoresScript. These steps repeat on every later frame.
 */
using UnityEngine;

public class EndGameScript : MonoBehaviour
{
    [SerializeField]
    private TimerController timerController;
    [SerializeField]
    private RaceFinishedController raceController;
    [SerializeField]
    private Transform playersPool;
    [SerializeField]
    private GameObject endGameText;
    [SerializeField]
    private GameObject endGameGO;
    private int activeChilds;

    void Update()
    {
        // Recounted every frame, so players deactivated later are not waited for.
        activeChilds = 0;
        for (int j = 0; j < playersPool.childCount; j++)
        {
            if (playersPool.GetChild(j).gameObject.activeInHierarchy)
            {
                activeChilds++;
            }
        }

        if (timerController.timer <= 0 || raceController.playersFinished >= activeChilds)
        {
            timerController.gameObject.SetActive(false);
            endGameText.SetActive(true);
            endGameGO.SetActive(true);
            endGameGO.GetComponent<ScoresScript>().enabled = true;
        }
    }
}
