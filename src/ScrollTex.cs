/*
 * Scrolls this renderer's main texture offset steadily over time, at ScrollX and ScrollY units per
 * second.
 */
using UnityEngine;

public class ScrollTex : MonoBehaviour
{
    public float ScrollX = 0.5f;
    public float ScrollY = 0.5f;

    void Start()
    {

    }

    void Update()
    {
        float OffsetX = Time.time * ScrollX;
        float OffsetY = Time.time * ScrollY;

        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(OffsetX, OffsetY);
    }
}
