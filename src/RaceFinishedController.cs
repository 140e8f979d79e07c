/*
 * Records each brand the first time a player enters this trigger, adds a time bonus, disables that
 * player's controller and counts the finish for EndGameScript.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceFinishedController : MonoBehaviour
{
    [SerializeField]
    private TimerController timerController;
    public List<string> brandsFinished = new List<string>();
    public int playersFinished = 0;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !brandsFinished.Contains(other.GetComponent<PlayerController>().myBrand))
        {
            brandsFinished.Add(other.GetComponent<PlayerController>().myBrand);
            // The bonus is 180 minus the timer's value, so a timer of 120 gives 60.
            other.GetComponent<PlayerController>().score += (int)(180f - timerController.timer);
            // Disabling the controller stops its input and its speed cap.
            other.GetComponent<PlayerController>().enabled = false;
            playersFinished++;
        }
    }
}
