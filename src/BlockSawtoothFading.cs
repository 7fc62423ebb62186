/*
 * Runs the same fade loop as the reflect block, but each step also writes the shared colour to the
 * Image on every direct child of each sawtooth object, so the block and its sawtooth fade
 * together. At the faded end the block's BoxCollider2D and each child's PolygonCollider2D are
 * switched off. ChangeTurnSwitch, run fTimeOffset seconds later by Invoke, reverses the direction,
 * restarts fading and turns all of those colliders back on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开启后，组件会定时更改对应图片的透明度
/// </summary>
public class BlockSawtoothFading : MonoBehaviour
{
    public GameObject obj_BlockReflect;
    public GameObject[] objs_Sawtooths;
    bool isTurn = false;
    public float dis = 100.0f;
    public float speed = 0.001f;
    public float fTimeOffset = 2f;      //切换动画的时间间隔
    public float fAlphaMax = 1.0f;
    public float fAlphaMin;
    bool fadeEnable = false;
    Color oldColor;
    Color newColor;

    void OnEnable()
    {
        // A switch still pending from before the disable resumes the fading when it fires.
        fadeEnable = !IsInvoking("ChangeTurnSwitch");
    }

    void OnDisable()
    {
        fadeEnable = false;
    }

    void Start()
    {
        // The sawtooth children take the block image's whole colour, including its RGB, not only
        // its alpha.
        oldColor = obj_BlockReflect.GetComponent<Image>().color;
        newColor = oldColor;
    }

    void SubAlpha()
    {
        newColor.a -= speed * Time.deltaTime;
        for (int i = 0; i < objs_Sawtooths.Length; i++)
        {
            // A foreach over a Transform visits only direct children, not grandchildren; children
            // without an Image are skipped.
            foreach (Transform child in objs_Sawtooths[i].transform)
            {
                if (child.gameObject.GetComponent<Image>())
                {
                    child.gameObject.GetComponent<Image>().color = newColor;
                }
            }
        }
        obj_BlockReflect.GetComponent<Image>().color = newColor;
        Debug.Log(newColor.a);
        if (newColor.a <= fAlphaMin)
        {
            obj_BlockReflect.GetComponent<BoxCollider2D>().enabled = false;
            for (int i = 0; i < objs_Sawtooths.Length; i++)
            {
                // Each direct child's PolygonCollider2D is switched off, so the faded sawtooth
                // stops colliding during the wait.
                foreach (Transform child in objs_Sawtooths[i].transform)
                {
                    child.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                }
            }
            fadeEnable = false;
            Invoke("ChangeTurnSwitch", fTimeOffset);
        }
    }

    void ChangeTurnSwitch()
    {
        isTurn = !isTurn;
        fadeEnable = true;
        obj_BlockReflect.GetComponent<BoxCollider2D>().enabled = true;
        for (int i = 0; i < objs_Sawtooths.Length; i++)
        {
            foreach (Transform child in objs_Sawtooths[i].transform)
            {
                child.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
            }
        }
    }

    void AddAlpha()
    {
        newColor.a += speed * Time.deltaTime;
        for (int i = 0; i < objs_Sawtooths.Length; i++)
        {
            foreach (Transform child in objs_Sawtooths[i].transform)
            {
                if (child.gameObject.GetComponent<Image>())
                {
                    child.gameObject.GetComponent<Image>().color = newColor;
                }
            }
        }
        obj_BlockReflect.GetComponent<Image>().color = newColor;

        // Reaching fAlphaMax only pauses the loop; the colliders stay on, since ChangeTurnSwitch
        // re-enabled them when the fade-in started.
        if (newColor.a >= fAlphaMax)
        {
            fadeEnable = false;
            Invoke("ChangeTurnSwitch", fTimeOffset);
        }
    }

    void Update()
    {
        if (fadeEnable)
        {
            if (isTurn == true)
            {
                AddAlpha();
            }
            else if (isTurn == false)
            {
                SubAlpha();
            }
        }
    }
}
