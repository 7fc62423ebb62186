using UnityEngine;

/// <summary>
/// On the launcher of a level with a second shot: where the sight moves for that shot.
/// </summary>
public class SecondBallController : MonoBehaviour
{
    public GameObject obj_SecondBallPos;
}
