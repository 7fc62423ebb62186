using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gold effect: tinted items fly from a point to the gold counter. They are spawned under
/// GameManager.GemPopupPoint, which GameManager empties 10 s after each reward.
/// </summary>
public class CollectingEffectController : MonoBehaviour {

    [Header("Effect item: an Image (a Text child, if any, shows its value)")]
    public GameObject obj_EffectItem;
    public float f_FlyTime = 0.8f;
    public float f_Spread = 60f;

    public static CollectingEffectController s_instance;

    public static CollectingEffectController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<CollectingEffectController>();
            }
            return s_instance;
        }
    }

    public void CollectItem(int count, int value, Color color)
    {
        CollectItemAtPosition(count, GameManager.Instance.GemPopupPoint.transform.position, value, color);
    }

    /// <summary>
    /// Spawns count items around position, each worth value, and sends them one after another to
    /// the gold counter. They ignore the time scale, as rewards also come while the game is paused.
    /// </summary>
    public void CollectItemAtPosition(int count, Vector3 position, int value, Color color)
    {
        Vector3 target = GameManager.Instance.txt_GoldText.transform.position;
        for (int i = 0; i < count; i++)
        {
            GameObject item = Instantiate(obj_EffectItem, GameManager.Instance.GemPopupPoint.transform);
            item.SetActive(true);
            item.transform.position = position + new Vector3(Random.Range(-f_Spread, f_Spread), Random.Range(-f_Spread, f_Spread), 0);
            item.GetComponent<Image>().color = color;
            Text label = item.GetComponentInChildren<Text>();
            if (label)
            {
                label.text = "+" + value;
            }
            iTween.MoveTo(item, iTween.Hash("position", target, "time", f_FlyTime, "delay", i * 0.03f, "easetype", iTween.EaseType.easeInBack,
                "ignoretimescale", true, "oncomplete", "ItemArrived", "oncompletetarget", gameObject, "oncompleteparams", item));
        }
    }

    void ItemArrived(GameObject item)
    {
        item.SetActive(false);
    }
}
