using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop: tabs (coins 0, themes 1, shooters 2, balls 3), the special offer, and the free gold views left.
/// </summary>
public class ShopPanelController : MonoBehaviour {

    /// <summary>
    /// The tab to show. Set by TSUIController.openShopView, WinPanelController.openShopView,
    /// StartPanelController.OpenSkin (1) and ShowTab; WinPanelController.showShopPanel leaves it,
    /// so the shop reopens on the last tab shown.
    /// </summary>
    public static int itemType;

    /// <summary>
    /// Where the shop was opened: 1 over the current panel, 2 in place of the win panel, which
    /// closing the shop shows again.
    /// </summary>
    public static int m_type;

    public GameObject[] obj_Tabs;
    public SalePanelController script_SalePanelController;
    public Text txt_FreeCount;

    public static ShopPanelController s_instance;

    public static ShopPanelController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<ShopPanelController>();
            }
            return s_instance;
        }
    }

    void OnEnable()
    {
        TSUIController.Instance.UpdateThemeDisplay();
        TSUIController.Instance.ShowGoldGroup();
        ShowTab(itemType);
        AfterWatchVideo();
    }

    public void ShowTab(int index)
    {
        itemType = index;
        for (int i = 0; i < obj_Tabs.Length; i++)
        {
            obj_Tabs[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// Shows the free gold views left today.
    /// </summary>
    public void AfterWatchVideo()
    {
        txt_FreeCount.text = GameManager.Instance.GetFreeCoinTime().ToString();
    }

    public void CloseBtnClick()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK_REVERSE);
        gameObject.SetActive(false);
        if (m_type == 2)
        {
            TSUIController.Instance.ShowWin();
        }
    }
}
