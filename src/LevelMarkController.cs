/*
 * Shows which page of a level list is current. The mark at the given index gets the level_point
 * sprite and the others get level_select_circle. The left and right arrows are shown, or hidden at
 * zero scale, depending on whether a neighbouring page exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMarkController : MonoBehaviour
{
    public GameObject[] objs_Mark;
    public int iCurrGroup;
    public Image img_LeftArrow;
    public Image img_RightArrow;

    static public LevelMarkController s_instance;
    static public LevelMarkController Instance
    {
        get
        {
            // Finds the controller in the scene on first access and caches it.
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<LevelMarkController>();
            }

            return s_instance;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowMarkPoint(int iIndex)
    {
        for (int i = 0; i < objs_Mark.Length; i++)
        {
            // select this
            if (i == iIndex)
            {
                objs_Mark[i].GetComponent<Image>().sprite =  Resources.Load<Sprite>("level_point");
            }
            // else
            else
            {
                objs_Mark[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("level_select_circle");
            }
        }

        // A single mark takes this first branch and hides both arrows. With three marks, index 2
        // shows only the left arrow.
        if (iIndex == 0)
        {
            img_LeftArrow.transform.localScale = Vector3.zero;
            img_RightArrow.transform.localScale = objs_Mark.Length > 1 ? Vector3.one : Vector3.zero;
        }
        else if (iIndex == objs_Mark.Length - 1)
        {
            img_RightArrow.transform.localScale = Vector3.zero;
            img_LeftArrow.transform.localScale = Vector3.one;
        }
        else
        {
            img_LeftArrow.transform.localScale = Vector3.one;
            img_RightArrow.transform.localScale = Vector3.one;
        }
    }
}
