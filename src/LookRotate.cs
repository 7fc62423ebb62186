using UnityEngine;

/// <summary>
/// Turns this object's up towards other every frame (the end point watching the shot ball).
/// </summary>
public class LookRotate : MonoBehaviour
{
    public Transform other;

    void Update()
    {
        if (other)
        {
            transform.up = new Vector3(other.position.x - transform.position.x, other.position.y - transform.position.y, 0);
        }
    }
}
