using UnityEngine;

/// <summary>
/// Spins about z while bCanUpdate is true (the current level button's ring).
/// </summary>
public class RotatingOffset : MonoBehaviour
{
    public bool bCanUpdate;
    public float speed = -90f;      // degrees per second, negative turns clockwise

    void Update()
    {
        if (bCanUpdate)
        {
            transform.Rotate(0, 0, speed * Time.deltaTime);
        }
    }
}
