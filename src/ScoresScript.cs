/*
 * When enabled, every player that is active in the hierarchy is frozen at its podium transform,
 * and its score and beer count are written to its labels; players that are not active have their
 * canvas hidden. The camera then moves sideways to the mean x of the podium positions that were
 * used. Each frame the active players turn slowly in place, and any key press loads the start
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoresScript : MonoBehaviour
{
    /// <summary>
    /// Holds the podium positions of active players only; OnEnable appends to it and then averages
    /// it to place the camera.
    /// </summary>
    private List<Vector3> playersEnabled = new List<Vector3>();
    [SerializeField]
    private GameObject player1, player2, player3, player4;
    [SerializeField]
    private GameObject player1Canvas, player2Canvas, player3Canvas, player4Canvas;
    [SerializeField]
    private Transform posPlayer1, posPlayer2, posPlayer3, posPlayer4;
    [SerializeField]
    private Text player1Score, player2Score, player3Score, player4Score, player1Beer, player2Beer, player3Beer, player4Beer;
    [SerializeField]
    private Camera scoresCamera;

    private void OnEnable()
    {
        if (player1.activeInHierarchy)
        {
            Debug.Log("Moving player 1");
            playersEnabled.Add(posPlayer1.position);
            // The "F0" format shows no decimal places, so a value of 12.6 would appear as 13.
            player1Score.text = player1.GetComponent<PlayerController>().score.ToString("F0");
            player1Beer.text = player1.GetComponent<PlayerController>().beerObtained.ToString("F0");
            // A kinematic body ignores forces, and the two scripts are switched off before the
            // transform is set, so neither physics nor those scripts move the player off the
            // podium.
            player1.GetComponent<Rigidbody>().isKinematic = true;
            player1.GetComponent<PlayerController>().enabled = false;
            player1.GetComponent<BottlesGravity>().enabled = false;
            player1.transform.position = posPlayer1.position;
            // Resetting rotation to zero gives every player the same facing before Update starts
            // spinning them.
            player1.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            // An absent player's score panel is hidden instead of being filled in.
            player1Canvas.SetActive(false);
        }

        if (player2.activeInHierarchy)
        {
            playersEnabled.Add(posPlayer2.position);
            player2Score.text = player2.GetComponent<PlayerController>().score.ToString("F0");
            player2Beer.text = player2.GetComponent<PlayerController>().beerObtained.ToString("F0");
            player2.GetComponent<Rigidbody>().isKinematic = true;
            player2.GetComponent<PlayerController>().enabled = false;
            player2.GetComponent<BottlesGravity>().enabled = false;
            player2.transform.position = posPlayer2.position;
            player2.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            player2Canvas.SetActive(false);
        }

        if(player3.activeInHierarchy)
        {
            playersEnabled.Add(posPlayer3.position);
            player3Score.text = player3.GetComponent<PlayerController>().score.ToString("F0");
            player3Beer.text = player3.GetComponent<PlayerController>().beerObtained.ToString("F0");
            player3.GetComponent<Rigidbody>().isKinematic = true;
            player3.GetComponent<PlayerController>().enabled = false;
            player3.GetComponent<BottlesGravity>().enabled = false;
            player3.transform.position = posPlayer3.position;
            player3.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            player3Canvas.SetActive(false);
        }

        if(player4.activeInHierarchy)
        {
            playersEnabled.Add(posPlayer4.position);
            player4Score.text = player4.GetComponent<PlayerController>().score.ToString("F0");
            player4Beer.text = player4.GetComponent<PlayerController>().beerObtained.ToString("F0");
            player4.GetComponent<Rigidbody>().isKinematic = true;
            player4.GetComponent<PlayerController>().enabled = false;
            player4.GetComponent<BottlesGravity>().enabled = false;
            player4.transform.position = posPlayer4.position;
            player4.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            player4Canvas.SetActive(false);
        }

        // Adds up the collected podium positions; dividing by their count gives the mean, e.g.
        // podiums at x = -3 and x = 3 give a mean x of 0.
        Vector3 totalPlayers = Vector3.zero;

        for (int i = 0; i < playersEnabled.Count; i++)
        {
            totalPlayers += playersEnabled[i];
        }

        Vector3 playersAverage = totalPlayers / playersEnabled.Count;

        // Only x is replaced, so the camera keeps its height and depth and slides to centre on the
        // players shown.
        scoresCamera.transform.position = new Vector3(playersAverage.x, scoresCamera.transform.position.y, scoresCamera.transform.position.z);
    }

    private void Update()
    {
        if(player1.activeInHierarchy)
        {
            // Multiplying by Time.deltaTime makes this 20 degrees per second about the y axis,
            // whatever the frame rate.
            player1.transform.Rotate(new Vector3(0, 20 * Time.deltaTime, 0));
        }
        if (player2.activeInHierarchy)
        {
            player2.transform.Rotate(new Vector3(0, 20 * Time.deltaTime, 0));
        }
        if (player3.activeInHierarchy)
        {
            player3.transform.Rotate(new Vector3(0, 20 * Time.deltaTime, 0));
        }
        if (player4.activeInHierarchy)
        {
            player4.transform.Rotate(new Vector3(0, 20 * Time.deltaTime, 0));
        }

        // True only on the frame a key or mouse button goes down, so holding a key does not
        // trigger it again.
        if(Input.anyKeyDown)
        {
            SceneManager.LoadScene("StartScreen");
        }
    }
}
