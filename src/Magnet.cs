/*
 * Lets the object pull coins once it has picked up a magnet. While isMagnet is set, every frame it
 * finds colliders within magnetScope and allows those tagged Coin to move. Touching a trigger
 * tagged Magnet turns the flag on and destroys that pickup; nothing in this class turns it off
 * again.
 */
using UnityEngine;

public class Magnet : MonoBehaviour {
    public int magnetScope;
    public bool isMagnet;
    // Use this for initialization
    void Start () {
	
	}
    
    // Update is called once per frame
    void Update () {
        if (isMagnet)
        {
            Collider2D[] cols = Physics2D.OverlapCircleAll(this.transform.position, magnetScope);
            foreach(Collider2D col in cols)
            {
                if (col.tag.Equals("Coin"))
                {
                    col.GetComponent<CoinMoveController>().isCanMove = true;
                }
            }
        }
	}
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Magnet"))
        {
            isMagnet = true;
            TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.EAT_COIN);
            Destroy(other.gameObject);
        }
    }
}
