/*
 * Moves the object up and down forever on its local Y axis through a four-step cycle: wait at the
 * top, slide down, wait at the bottom, then slide up. Update adds frame time to one counter for
 * the current state. When the counter passes that state's limit, it switches to the next state and
 * resets the counter to zero.
 */
using UnityEngine;

public class BarrelsUpDown : MonoBehaviour
{
    public enum BarrelState
    {
        UpWait = 0,
        GoingDown = 1,
        DownWait = 2,
        GoingUp = 3
    }

    public BarrelState actualState = BarrelState.UpWait;
    /// <summary>
    /// Seconds spent in each of the two wait states.
    /// </summary>
    float waitTimer = 2.0f;
    /// <summary>
    /// Only decides when a slide state ends. The slide itself uses elapsed seconds as the Lerp
    /// factor, which Unity clamps to 0..1, so the movement always takes one second.
    /// </summary>
    float moveTimer = 1.0f;
    float minY = -0.04f;
    float maxY = 0.035f;
    float actualStateTime = 0.0f;


    void Update()
    {
        if (actualState == BarrelState.UpWait)
        {
            actualStateTime += Time.deltaTime;
            if (actualStateTime >= waitTimer)
            {
                actualState = BarrelState.GoingDown;
                actualStateTime = 0.0f;
            }
        }
        else if (actualState == BarrelState.GoingDown)
        {
            actualStateTime += Time.deltaTime;

            // Top-to-bottom blend. For example, 0.5 s in gives 0.035 + (−0.04 − 0.035) × 0.5 =
            // −0.0025.
            float yVal = Mathf.Lerp(maxY, minY, actualStateTime);
            transform.localPosition = new Vector3(transform.localPosition.x, yVal, transform.localPosition.z);

            if (actualStateTime >= moveTimer)
            {
                actualState = BarrelState.DownWait;
                actualStateTime = 0.0f;
            }
        }
        else if (actualState == BarrelState.DownWait)
        {
            actualStateTime += Time.deltaTime;

            if (actualStateTime >= waitTimer)
            {
                actualState = BarrelState.GoingUp;
                actualStateTime = 0.0f;
            }
        }
        else if (actualState == BarrelState.GoingUp)
        {
            actualStateTime += Time.deltaTime;

            float yVal = Mathf.Lerp(minY, maxY, actualStateTime);
            transform.localPosition = new Vector3(transform.localPosition.x, yVal, transform.localPosition.z);

            if (actualStateTime >= moveTimer)
            {
                actualState = BarrelState.UpWait;
                actualStateTime = 0.0f;
            }
        }
    }
}
