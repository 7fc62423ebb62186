using UnityEngine;

public class ThemePanelController : MonoBehaviour {

    /// <summary>
    /// The tab the theme panel shows; every shop opener resets it to 0.
    /// </summary>
    public static int itemType;
}
