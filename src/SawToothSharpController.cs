using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A block with saw teeth on its four sides (tagged Block_sawtooth, or Block_Fade; the reflecting
/// block prefab carries it too). On start the body takes m_normalWidth x m_normalHeight, the sides
/// sit on its edges, an empty side is filled with sawTooth clones, and the saws show or hide as
/// isShowSaw says. Switches flip the saws (showSaw/hideSaw) or fade the body (FadeNormal).
/// </summary>
public class SawToothSharpController : MonoBehaviour
{
    /// <summary>
    /// Theme colouring: 1 to 3 colour the body with palette 12 to 14, 4 colours the teeth with 14.
    /// </summary>
    public int iColorType;
    /// <summary>
    /// The body: its Image and its collider (on it or below it).
    /// </summary>
    public GameObject m_normalArea;
    /// <summary>
    /// Each side is turned so its local x runs along the edge and its up points outward.
    /// </summary>
    public GameObject upObject;
    public GameObject downObject;
    public GameObject leftObject;
    public GameObject rightObject;
    public GameObject sawTooth;         // tooth prefab (Image + PolygonCollider2D, tagged Block_sawtooth_collider)
    public float fToothSize = 20f;
    public float m_normalWidth = 44f;
    public float m_normalHeight = 44f;
    public bool isShowSaw = true;
    public float fAlphaMin = 0.2f;      // the body's alpha when faded out

    void Start()
    {
        m_normalArea.GetComponent<RectTransform>().sizeDelta = new Vector2(m_normalWidth, m_normalHeight);
        PlaceSide(upObject, new Vector3(0, m_normalHeight / 2, 0), m_normalWidth);
        PlaceSide(downObject, new Vector3(0, -m_normalHeight / 2, 0), m_normalWidth);
        PlaceSide(leftObject, new Vector3(-m_normalWidth / 2, 0, 0), m_normalHeight);
        PlaceSide(rightObject, new Vector3(m_normalWidth / 2, 0, 0), m_normalHeight);
        if (isShowSaw) showSaw(); else hideSaw();
    }

    private void PlaceSide(GameObject side, Vector3 edge, float length)
    {
        if (side == null) return;
        side.transform.localPosition = edge;
        // Teeth already there (built with the block) are kept; an empty side gets one per fToothSize.
        if (sawTooth == null || side.transform.childCount > 0) return;
        int n = Mathf.Max(1, (int)(length / fToothSize));
        for (int i = 0; i < n; i++)
        {
            Instantiate(sawTooth, side.transform).transform.localPosition = new Vector3((i - (n - 1) / 2f) * fToothSize, 0, 0);
        }
    }

    public void showSaw()
    {
        SetSaw(true);
    }

    public void hideSaw()
    {
        SetSaw(false);
    }

    /// <summary>
    /// A hidden side is deactivated, so its teeth and their colliders are gone with it.
    /// </summary>
    private void SetSaw(bool show)
    {
        isShowSaw = show;
        foreach (GameObject side in new GameObject[] { upObject, downObject, leftObject, rightObject })
        {
            if (side) side.SetActive(show);
        }
    }

    /// <summary>
    /// Fades the body out (down to fAlphaMin, colliders off, so the ball passes) or, when it is
    /// faded, back in (alpha 1, colliders on). Each call flips it.
    /// </summary>
    public void FadeNormal()
    {
        bool show = m_normalArea.GetComponent<Image>().color.a < (fAlphaMin + 1f) / 2;
        iTween.FadeTo(m_normalArea, iTween.Hash("alpha", show ? 1f : fAlphaMin, "time", 0.3f));
        foreach (Collider2D c in m_normalArea.GetComponentsInChildren<Collider2D>())
        {
            c.enabled = show;
        }
    }
}
