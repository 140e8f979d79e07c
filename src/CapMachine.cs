/*
 * Holds the cap prefab that CapCollector copies when a bottle passes this machine.
 */
using UnityEngine;

public class CapMachine : MonoBehaviour
{
    public GameObject bottleCap;
}
