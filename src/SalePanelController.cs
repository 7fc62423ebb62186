using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The shop's special offer, shown by the same rule as the main menu's second gift button
/// (StartPanelController.RefreshSecondGiftDisplay).
/// </summary>
public class SalePanelController : MonoBehaviour {

    public GameObject obj_SaleItem;

    void OnEnable()
    {
        RefreshSaleStatus();
    }

    /// <summary>
    /// SPECIAL_SHOP 0 shows the offer; 1 shows it only if the "SpecialShop2" day is before today;
    /// other values change nothing.
    /// </summary>
    public void RefreshSaleStatus()
    {
        if (GameManager.Instance.SPECIAL_SHOP == 0)
        {
            obj_SaleItem.SetActive(true);
        }
        else if (GameManager.Instance.SPECIAL_SHOP == 1)
        {
            DateTime date = DateTime.ParseExact(PlayerPrefs.GetString("SpecialShop2", "19700101"), "yyyyMMdd", CultureInfo.CurrentCulture);
            obj_SaleItem.SetActive(date.DayOfYear < DateTime.Now.DayOfYear || date.Year < DateTime.Now.Year);
        }
    }
}
