/*
 * Keeps one settings object holding player count and volumes alive across scene loads.
 */
using UnityEngine;

public class GlobalController : MonoBehaviour
{
    public int numPlayers = 1;
    public float musicVolume = 1f;
    public float soundVolume = 1f;

    void Awake()
    {
        // The search counts this object too, so more than one result means a copy already exists.
        if (GameObject.FindGameObjectsWithTag("PersistentGO").Length > 1)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
