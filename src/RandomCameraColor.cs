/*
 * Gives the main camera a random, fairly saturated and bright background color at start.
 */
using UnityEngine;

public class RandomCameraColor : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Camera.main.backgroundColor = Random.ColorHSV(0, 1, 0.5f, 0.7f, 0.7f, 0.8f, 1, 1);
    }
}
