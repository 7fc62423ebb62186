using UnityEngine;

/// <summary>
/// The shot ball (the ShootBall prefab, tagged PlayerTrigger, with Magnet beside it; the level
/// select's ball too). Its contacts end the level: the end point wins, a saw or fire loses, a
/// level button starts that level. Coins are collected and switches act on the way.
/// </summary>
public class ShootBallController : MonoBehaviour
{
    private bool bIsOver;   // the result is sent once; later contacts are ignored

    void OnTriggerEnter2D(Collider2D other)
    {
        // A disabled collider (an opened switch, a faded block) makes no contact.
        if (bIsOver || !other.enabled) return;
        switch (other.tag)
        {
            case "EndPoint":
                bIsOver = true;
                GameManager.Instance.CheckForWin(true);
                break;
            case "Block_sawtooth_collider":
            case "FireEmitter":
                bIsOver = true;
                TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.GAME_OVER);
                GameManager.Instance.CheckForWin(false);
                break;
            case "Coin":
                // A slot counts as collected when its Coin(Clone) has no children left, so the
                // part under Coin(Clone) goes, not the clone itself.
                Transform part = other.transform;
                while (part.parent != null && part.parent.name != "Coin(Clone)") part = part.parent;
                Destroy(part.parent != null ? part.gameObject : other.gameObject);
                TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.EAT_COIN);
                break;
            case "Switch":
                SwitchProperty sp = other.GetComponent<SwitchProperty>();
                GamePanelController.Instance.DoActionSwitchWithController(sp.str_SwitchName, LevelInfoController.instance);
                sp.DoOpenAnimation();
                break;
            case "LevelBtn":
                // GotoGame has already set currentLevel to the tapped button's level.
                bIsOver = true;
                TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.LEVELBTN_HIT);
                LevelPanelController.Instance.StartGotoGameCoroutine();
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// The ball bounces off reflecting blocks (solid colliders) with the hit sound; any other solid
    /// contact counts as above.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag != "Block_reflect_collider")
        {
            OnTriggerEnter2D(collision.collider);
        }
        else if (!bIsOver)
        {
            TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.HIT);
        }
    }
}
