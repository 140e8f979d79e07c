using UnityEngine;

/// <summary>
/// The race's countdown: starts at the race's 180 seconds and falls by the frame time every frame.
/// </summary>
public class TimerController : MonoBehaviour
{
    public float timer = 180f;

    void Update()
    {
        timer -= Time.deltaTime;
    }
}
