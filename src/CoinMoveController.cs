using UnityEngine;

/// <summary>
/// On the coin part (tagged Coin). Once a magnet sets isCanMove, the coin flies to the shot ball
/// (tagged PlayerTrigger) every frame.
/// </summary>
public class CoinMoveController : MonoBehaviour
{
    public bool isCanMove;
    public float speed = 1500f;     // units per second

    void Update()
    {
        if (isCanMove)
        {
            GameObject ball = GameObject.FindGameObjectWithTag("PlayerTrigger");
            if (ball)
            {
                transform.position = Vector3.MoveTowards(transform.position, ball.transform.position, speed * Time.deltaTime);
            }
        }
    }
}
