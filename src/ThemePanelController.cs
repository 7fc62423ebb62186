using UnityEngine;

public class ThemePanelController : MonoBehaviour {

    /// <summary>
    /// The tab the theme panel shows (nothing reads it). TSUIController.openShopView,
    /// WinPanelController.openShopView and StartPanelController.OpenSkin reset it to 0;
    /// WinPanelController.showShopPanel leaves it as it was.
    /// </summary>
    public static int itemType;
}
