/*
 * Runs the chapter selection screen: it shows each chapter's progress out of 40 levels and manages
 * a one-hour cooldown for the hint button. The start of the cooldown is saved in PlayerPrefs as a
 * file time, so the countdown continues across sessions. On enable, CheckCountDown works out the
 * time remaining and either enables the button or runs a coroutine that ticks the label down once
 * per second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ModePanelController : MonoBehaviour
{
    public Text[] txt_ChapterPrg;
    public Image[] img_ChapterPrg;
    public Image[] img_ChapterLocker;
    //For debug
    public Text txt_DebugText;

    public Text txt_GetHintText;
    public Button btn_GetHintBtn;
    /// <summary>
    /// Seconds left in the hint cooldown; 0 means the button is available.
    /// </summary>
    long countDownNum;

    //---Singleton----//
    public static ModePanelController s_instance = null;

    public static ModePanelController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<ModePanelController>();
            }
            return s_instance;
        }
    }

    void Start()
    {

    }

    void OnEnable()
    {
        countDownNum = 0;
        TSUIController.Instance.UpdateThemeDisplay();
        RefreshChapterData();
        CheckCountDown();
    }
    void Update()
    {
    }

    public void GetHintBtenClick()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
    }

    /// <summary>
    /// Less than an hour since the stored time disables the button and counts down the rest; e.g.
    /// 1200 s elapsed leaves 2400 s, while 5400 s enables the button at once.
    /// </summary>
    void CheckCountDown() {

        long elapsedSeconds = GetTimeOffset();
        if (elapsedSeconds < 3600L)
        {
            btn_GetHintBtn.interactable = false;
            countDownNum = 3600 - elapsedSeconds;
            StopCoroutine(StartUpdateCountDownText());
            StartCoroutine(StartUpdateCountDownText());
        }
        else {

            countDownNum = 0;
            btn_GetHintBtn.interactable = true;
            txt_GetHintText.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey("Hints");
        }
    }
    /// <summary>
    /// File times count 100-nanosecond ticks, so dividing the difference by 10,000,000 gives whole
    /// seconds.
    /// </summary>
    long GetTimeOffset() {
        long last_time = 0;
        string storedFileTime = PlayerPrefs.GetString("OldMillSecond", "131666251749291991");

        last_time = long.Parse(storedFileTime);
        long nowTime = System.DateTime.Now.ToFileTime();
        long elapsedTicks = nowTime - last_time;
        System.DateTime time_pass = System.DateTime.FromFileTime(elapsedTicks);
        return elapsedTicks / 10000000;
    }

    /// <summary>
    /// Saves the current time as the new cooldown start and begins a full hour.
    /// </summary>
    void StartCountDown() {

        btn_GetHintBtn.interactable = false;
        PlayerPrefs.SetString("OldMillSecond", System.DateTime.Now.ToFileTime().ToString());

        countDownNum = 3600;
        StopCoroutine(StartUpdateCountDownText());
        StartCoroutine(StartUpdateCountDownText());
    }
    /// <summary>
    /// Each pass waits one second before decrementing, so the label first shows 3599 for a fresh
    /// hour. When the count reaches 0 the button is re-enabled and the "Hints" text is restored.
    /// </summary>
    IEnumerator StartUpdateCountDownText()
    {
        while (countDownNum > 0)
        {
            yield return new WaitForSeconds(1.0f);
            countDownNum--;

            txt_GetHintText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", 
            (countDownNum / 3600), (countDownNum / 60), (countDownNum % 60));
        }
        if (countDownNum <= 0) {

            btn_GetHintBtn.interactable = true;
            countDownNum = 0;
            txt_GetHintText.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey("Hints");
           
            StopCoroutine(StartUpdateCountDownText());
        }
    }
    /// <summary>
    /// Clamps each chapter's last level at 40 for the text and fill; e.g. 25 gives "25/40" and a
    /// fill of 0.625. The UI arrays must be at least as long as s_aLastLevel.
    /// </summary>
    public void RefreshChapterData()
    {
        //ChapterData
        int[] chapterLevelsArray = GameManager.Instance.s_aLastLevel;
        int iCurrLevel = 0;
        for (int i = 0; i < chapterLevelsArray.Length; i++)
        {
            if (chapterLevelsArray[i] > 40)
            {
                iCurrLevel = 40;
            }
            else
            {
                iCurrLevel = chapterLevelsArray[i];
            }
            txt_ChapterPrg[i].text = iCurrLevel + "/40";
            img_ChapterPrg[i].fillAmount = (float)iCurrLevel / 40.0f;
        }
    }
    public void GotoStart()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        StartCoroutine(StartGotoStart());
    }
    /// <summary>
    /// Waits twice the transition block time so the camera fade finishes before the main screen
    /// appears.
    /// </summary>
    IEnumerator StartGotoStart()
    {
        TSUIController.Instance.FadeCamera(0);
        yield return new WaitForSeconds(Transitioner.Instance._transitionBlockAnimationTime * 2);
        TSUIController.Instance.ShowMain(false);
    }
    public void Buy12Hints()
    {
    }
}
