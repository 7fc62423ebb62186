/*
 * Fades one UI Image down to fAlphaMin and back up to fAlphaMax in a loop, pausing fTimeOffset
 * seconds at each end. While fadeEnable is set, Update calls SubAlpha or AddAlpha each frame.
 * isTurn picks the direction and starts false, so the first pass fades out. At either limit
 * fadeEnable is cleared and ChangeTurnSwitch is scheduled with Invoke; it flips isTurn, resumes
 * fading and turns the block's BoxCollider2D back on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开启后，组件会定时更改对应图片的透明度
/// </summary>
public class BlockReflectFading : MonoBehaviour
{
    public GameObject obj_BlockReflect;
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

        // newColor starts from the image's current colour, so the first fade begins at whatever
        // alpha the image has, not at fAlphaMax.
        oldColor = obj_BlockReflect.GetComponent<Image>().color;
        newColor = oldColor;
    }

    /// <summary>
    /// Alpha falls by speed per second and is not clamped, so the last frame can end below
    /// fAlphaMin. For example, speed 0.5 from alpha 1 to 0 takes about 2 s. The collider stays off
    /// for the whole wait at the faded end.
    /// </summary>
    void SubAlpha()
    {
        newColor.a -= speed * Time.deltaTime;
        obj_BlockReflect.GetComponent<Image>().color = newColor;
        Debug.Log(newColor.a);
        if (newColor.a <= fAlphaMin)
        {
            obj_BlockReflect.GetComponent<BoxCollider2D>().enabled = false;
            fadeEnable = false;
            Invoke("ChangeTurnSwitch", fTimeOffset);
        }
    }

    void ChangeTurnSwitch()
    {
        isTurn = !isTurn;
        fadeEnable = true;
        obj_BlockReflect.GetComponent<BoxCollider2D>().enabled = true;
    }

    void AddAlpha()
    {
        newColor.a += speed * Time.deltaTime;
        obj_BlockReflect.GetComponent<Image>().color = newColor;

        if (newColor.a >= fAlphaMax)
        {            
            fadeEnable = false;
            Invoke("ChangeTurnSwitch", fTimeOffset);
        }
    }

    void Update()
    {
        if(fadeEnable)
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
