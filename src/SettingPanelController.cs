using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings panel: the reminder switch, which asks through the confirm dialog, and the rate button.
/// </summary>
public class SettingPanelController : MonoBehaviour {

    /// <summary>
    /// Index 0 is shown while reminders are on and index 1 while they are off.
    /// </summary>
    public Image[] NotiImage;
    public Text txt_RateText;

    public static SettingPanelController s_instance;

    public static SettingPanelController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<SettingPanelController>();
            }
            return s_instance;
        }
    }

    void OnEnable()
    {
        TSUIController.Instance.UpdateThemeDisplay();
        updateButtonType();
        updateRateBtn();
    }

    public void updateButtonType()
    {
        NotiImage[0].gameObject.SetActive(GameManager.Instance.bUseNoti == 1);
        NotiImage[1].gameObject.SetActive(GameManager.Instance.bUseNoti != 1);
    }

    /// <summary>
    /// Reads the rate button's text again, in the language now chosen.
    /// </summary>
    public void updateRateBtn()
    {
        txt_RateText.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey("RateUs");
    }

    /// <summary>
    /// The confirm dialog switches reminders off or on (TSConfirmPanel.MoveOutEnd) and calls
    /// updateButtonType.
    /// </summary>
    public void NotiBtnClick()
    {
        TSUIController.Instance.ShowConfirm(GameManager.Instance.bUseNoti == 1 ? TSConfirmPanel.CONFIRM_TYPE_CLOSENOTIFICATION : TSConfirmPanel.CONFIRM_TYPE_REQUESTNOTIFICATION);
    }
}
