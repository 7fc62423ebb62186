using UnityEngine;

/// <summary>
/// Spins about z all the time (the main menu's play image).
/// </summary>
public class Rotating : MonoBehaviour
{
    public float speed = -90f;      // degrees per second, negative turns clockwise

    void Update()
    {
        transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
