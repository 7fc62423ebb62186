/*
 * Runs the start menu panel. Each enable moves the logo and gift group, brings button 1 in, fans
 * out buttons 2 to 4 and launches a ball; GotoMode plays the reverse exit and then opens a level.
 * FixedUpdate turns the stored gift time into an hh:mm:ss countdown and locks or unlocks the gift
 * button. The other public methods are button handlers that play a sound and open panels through
 * TSUIController, or cycle settings saved in PlayerPrefs. Two flags record which slide-out group
 * is open, so SettingClick, CloseSetting and StartGotoMode can close it.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class StartPanelController : MonoBehaviour
{
    public Button btn_StartBtn;
    public Button btn_1Btn;
    public Button btn_2Btn;
    public Button btn_3Btn;
    public Button btn_4Btn;
    /// <summary>
    /// isClose starts true and nothing here sets it, so CloseClick always deactivates the panel.
    /// </summary>
    private bool isClose = true;

    public GameObject obj_LogoGroup;
    public GameObject obj_BtnGroup;
    /// <summary>
    /// Counts leaderboard presses so ShowLeaderBoard can alternate between the leaderboard and
    /// achievements.
    /// </summary>
    private int leaderBoardShowTimes = 0;

    public Transform goTransform;
    public GameObject shootball;
    /// <summary>
    /// Holds only the most recently launched ball; GotoMode and StartGotoMode destroy this one.
    /// </summary>
    private GameObject obj_ShootBall;

    public Text GiftCD;
    public Image img_Banner;
    public Button GiftBtn;
    public GameObject obj_GiftBtnGroup;
    public GameObject obj_NewComerPackage;
    public GameObject obj_TimeLimitPackage;
    public Toggle tog_UseNotification;
    public GameObject m_SettingGroup;
    public GameObject m_ShopGroup;

    /// <summary>
    /// m_SettigBtn_IsOn tells whether the settings group is open. SettingClick flips it, and
    /// CloseSetting and StartGotoMode read it to close the group first.
    /// </summary>
    bool m_SettigBtn_IsOn = false;
    bool m_ShopBtn_IsOn = false;

    public Button settingBtn;
    public Button shopBtn;
    public Button secondGiftBtn;
    /// <summary>
    /// 小球瞄串口坐标(相对的世界坐标)
    /// </summary>
    public Transform tran_ShootPos;

    public Rotating scri_Rotating_PlayImg;

    /// <summary>
    /// Filled lazily by Instance; nothing else here assigns it.
    /// </summary>
    public static StartPanelController s_instance = null;

    void Awake()
    {
        // Awake runs even when the component is disabled, so this check keeps a disabled panel
        // from switching off GUIAnimSystem's automatic animation.
        if (this.enabled)      //如果This脚本被启用。
        {
            GUIAnimSystem.Instance.m_AutoAnimation = false;      //禁用UI动画自动化。
        }
    }

    public static StartPanelController Instance
    {
        get
        {
            // If no active instance exists, FindObjectOfType returns null. s_instance then stays
            // null and the next access searches again.
            if (s_instance == null)
            {
                s_instance = FindObjectOfType(typeof(StartPanelController)) as StartPanelController;
            }
            return s_instance;
        }
    }

    void Start()
    {
        ADSController.Instance.InitAdsControllerData();
        //打开app
        TSAppEventTrackerController.Instance.LogEventBehavior(TSAppEventTrackerController.LOG_OPEN_APP, string.Empty, string.Empty, string.Empty);
        // On first login the gift buttons are hidden by scaling them to zero; PlayEndAni scales
        // them back to one.
        if (GameManager.isFirstLogin)
        {
            GiftBtn.transform.localScale = Vector3.zero;
            secondGiftBtn.transform.localScale = Vector3.zero;
        }
    }

    void FixedUpdate()
    {
        // i_Gift_time is compared with seconds since the Unix epoch, so it holds the moment the
        // gift becomes available. Zero or less means no cooldown.
        if (GameManager.i_Gift_time > 0)
        {
            // The UTC epoch is shifted to local time so that subtracting it from the local
            // DateTime.Now gives elapsed Unix time.
            DateTime epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            DateTime now = System.DateTime.Now;
            long curTime = Convert.ToInt64(Math.Round((now - epoch).TotalMilliseconds, MidpointRounding.AwayFromZero));
            // curTime / 1000 is integer division on a long, so fractional seconds are dropped
            // before the subtraction.
            float seconds = GameManager.i_Gift_time - curTime / 1000;
            // Once the target has passed, the time is zeroed here, and the next fixed step takes
            // the else branch that unlocks the button.
            if (seconds < 0)
            {
                GameManager.i_Gift_time = 0;
            }
            else
            {
                // Example: 3725 seconds left gives 1 hour, (3725 - 3600) / 60 = 2 minutes and 5
                // seconds, shown as 01:02:05.
                int hours = (int)seconds / 3600;
                int minutes = (int)(seconds - hours * 3600) / 60;
                int second = (int)(seconds - hours * 3600 - minutes * 60);
                GiftCD.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, second);
                // While the countdown runs, the button is locked, its animation stopped and its
                // rotation reset, so it rests upright.
                GiftBtn.interactable = false;
                GiftBtn.GetComponent<Animation>().Stop();
                GiftBtn.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }

        }
        else
        {
            // This branch runs on every fixed step while no cooldown is active. Each time it
            // rewrites GiftTime as "0" in PlayerPrefs and calls Play on the button's animation.
            GameManager.i_Gift_time = 0;
            PlayerPrefs.SetString("GiftTime", "0");
            GiftCD.text = string.Empty;
            GiftBtn.interactable = true;
            GiftBtn.GetComponent<Animation>().Play();
        }
    }

    /// <summary>
    /// Sets all five menu buttons' interactability at once; BannerFadeOutEnd uses it to turn them
    /// on.
    /// </summary>
    private void btnCanClick(bool click)
    {
        btn_StartBtn.interactable = click;
        btn_1Btn.interactable = click;
        btn_2Btn.interactable = click;
        btn_3Btn.interactable = click;
        btn_4Btn.interactable = click;
    }

    /// <summary>
    /// The logo, gift group and button 1 moves all take 0.5 s, and the wait lets them finish.
    /// Buttons 2, 4 and 3 then fan out to the left, below and right while fading in, and the ball
    /// is launched last.
    /// </summary>
    IEnumerator PlayStartAni()
    {
        TSUIController.Instance.ShowGoldGroup();

        //退场
        iTween.MoveTo(obj_LogoGroup, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(0, 311f, 0), "time", 0.5f));
        iTween.MoveTo(obj_GiftBtnGroup, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(-293, 610f, 0f), "time", 0.5f));
        //进场
        iTween.MoveTo(btn_1Btn.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(0f, 0, 0), "time", 0.5f));

        yield return new WaitForSeconds(0.5f);


        iTween.MoveTo(btn_2Btn.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(-155f, -180f, 0), "time", 0.2f));
        iTween.FadeTo(btn_2Btn.gameObject, iTween.Hash("amount", 1, "time", 0.5f));
        iTween.MoveTo(btn_4Btn.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(0f, -266f, 0), "time", 0.2f));
        iTween.FadeTo(btn_4Btn.gameObject, iTween.Hash("amount", 1, "time", 0.5f));
        iTween.MoveTo(btn_3Btn.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(155f, -180f, 0), "time", 0.2f));
        iTween.FadeTo(btn_3Btn.gameObject, iTween.Hash("amount", 1, "time", 0.5f));
        ShootABall();
    }

    /// <summary>
    /// Reverses PlayStartAni. The logo and gift group leave upward to y 1000, and buttons 2 to 4
    /// gather at y -30 and fade out. After 0.1 s button 1 drops to y -508; 0.4 s later the gift
    /// buttons are restored and a level is chosen.
    /// </summary>
    IEnumerator PlayEndAni()
    {
        //退场
        iTween.MoveTo(obj_LogoGroup, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(0, 1000, 0), "time", 0.4f));
        iTween.MoveTo(obj_GiftBtnGroup, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(-293, 1000f, 0f), "time", 0.4f));
        //隐藏金币面板
        TSUIController.Instance.HideGoldGroup();
        iTween.MoveTo(btn_2Btn.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(-155f, -30f, 0), "time", 0.4f));
        iTween.FadeTo(btn_2Btn.gameObject, iTween.Hash("amount", 0, "time", 0.3f));
        iTween.MoveTo(btn_3Btn.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(155f, -30f, 0), "time", 0.4f));
        iTween.FadeTo(btn_3Btn.gameObject, iTween.Hash("amount", 0, "time", 0.3f));
        iTween.MoveTo(btn_4Btn.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(0f, -30f, 0), "time", 0.4f));
        iTween.FadeTo(btn_4Btn.gameObject, iTween.Hash("amount", 0, "time", 0.3f));

        yield return new WaitForSeconds(0.1f);
        //进场
        iTween.MoveTo(btn_1Btn.gameObject, iTween.Hash("easeType", iTween.EaseType.easeOutQuad, "isLocal", true, "position", new Vector3(0f, -508f, 0), "time", 0.4f));
        yield return new WaitForSeconds(0.4f);

        GiftBtn.transform.localScale = Vector3.one;
        secondGiftBtn.transform.localScale = Vector3.one;

        // The chapter is forced to 0 before it is read, so only chapter 0's progress decides the
        // level.
        GameManager.Instance.currentChapter = 0;
        int currChapter = GameManager.Instance.currentChapter;
        int lastLv = GameManager.Instance.s_aLastLevel[currChapter];
        // Any lastLv up to designLevel takes this branch and opens index lastLv - 1. For example,
        // with designLevel 50 and lastLv 12, index 11 opens.
        if (lastLv < GameManager.Instance.designLevel[currChapter] + 1)
        {
            GameManager.Instance.currentLevel = lastLv - 1;
            TSUIController.Instance.ShowGame(currChapter, lastLv - 1);
        }
        else
        {
            // Past the last designed level, the first level whose status is not 2 opens instead;
            // statuses 2, 2, 1 open index 2. If every level has status 2, the localized "WantMore"
            // tip is shown and no game starts.
            bool isFullStar = true;
            for (int i = 0, imax = GameManager.Instance.designLevel[currChapter]; i < imax; i++)
            {
                if (GameManager.Instance.s_aLevelStatus[currChapter][i] != 2)
                {
                    lastLv = i;
                    isFullStar = false;
                    break;
                }
            }
            if (isFullStar)
            {
                TSUIController.Instance.ShowTip(LocalizationService.Instance.GetTextByKey("WantMore"));
            }
            else
            {
                GameManager.Instance.currentLevel = lastLv;
                TSUIController.Instance.ShowGame(currChapter, GameManager.Instance.currentLevel);
            }
        }
    }

    /// <summary>
    /// Runs on every activation, so reopening the panel after CloseClick replays the entry
    /// animation. It also launches another ball, replacing obj_ShootBall, and refreshes theme, gold
    /// and second-gift state.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(PlayStartAni());
        TSUIController.Instance.UpdateThemeDisplay();
        TSUIController.Instance.ShowGoldGroup();
        GameManager.Instance.RefreshGoldText();
        RefreshSecondGiftDisplay();
    }

    /// <summary>
    /// 刷新二次礼包的按钮显示
    /// </summary>
    public void RefreshSecondGiftDisplay()
    {
        // SPECIAL_SHOP 0 always shows the button. A value of 1 shows it only if the date stored
        // under SpecialShop2 is an earlier day. Any other value leaves the current scale
        // unchanged.
        if (GameManager.Instance.SPECIAL_SHOP == 0)
        {
            ShowSecondGift(true);
        }
        else if (GameManager.Instance.SPECIAL_SHOP == 1)
        {
            // The date is stored as yyyyMMdd; when the key is missing, the default lies in an
            // earlier year, so the button shows.
            DateTime date = DateTime.ParseExact(PlayerPrefs.GetString("SpecialShop2", "19700101"), "yyyyMMdd", CultureInfo.CurrentCulture);
            // Either an earlier year or an earlier day of the current year counts; a date saved
            // today hides the button.
            if (date.DayOfYear < DateTime.Now.DayOfYear || date.Year < DateTime.Now.Year)
            {
                ShowSecondGift(true);
            }
            else
            {
                ShowSecondGift(false);
            }
        }
    }

    public void ShowSecondGift(bool isShow)
    {
        // Zero scale hides the button while its GameObject stays active.
        if (isShow)
            secondGiftBtn.transform.localScale = Vector3.one;
        else
            secondGiftBtn.transform.localScale = Vector3.zero;
    }

    public void LogoMoveInEnd()
    {
        // Invoke calls the method by name, so ShootABall must keep that name.
        Invoke("ShootABall", 0.5f);
    }

    public void ShootABall()
    {
        // The ball is created under the panel's parent and positioned in that space before being
        // reparented to tran_ShootPos. Assigning transform.parent keeps its world position.
        obj_ShootBall = Instantiate(shootball, this.transform.parent);               //shootball物体传给obj_ShootBall.
        obj_ShootBall.transform.localPosition = tran_ShootPos.localPosition;        //小球瞄串口坐标.
        obj_ShootBall.transform.parent = tran_ShootPos;
        // As the first sibling it comes before the other children of tran_ShootPos, which in UI
        // means it is drawn behind them.
        obj_ShootBall.transform.SetAsFirstSibling();
        
        // Each call spawns a new ball and pushes it along goTransform's up direction with a force
        // of 5000.
        obj_ShootBall.GetComponent<Rigidbody2D>().AddForce(goTransform.up * 5000);

        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.LEVELBTN_HIT);
    }

    public void BannerFadeOutEnd()
    {
        btnCanClick(true);
    }

    public void ToggleButton_1()
    {
        Debug.Log("xzz == " + TSNotification.Instance.NotiAllowed());
        NorvaZoUtils.Instance.GotoEmail(string.Empty);
    }

    public void ToggleButton_2()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.HIT);
        TSNotification.Instance.TestScheduleNotification();
    }

    void Update()
    {

    }

    public void Talk()
    {
    }

    public void ShowSharePanel()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        TSUIController.Instance.ShowShare();
    }

    public void ChangeTheme()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        // Themes cycle from 1 to 10: from 10 the increment gives 11, which wraps back to 1. The
        // choice is saved under ThemeType.
        GameManager.THEME_TYPE++;
        if (GameManager.THEME_TYPE > 10)
        {
            GameManager.THEME_TYPE = 1;
        }
        PlayerPrefs.SetInt("ThemeType", GameManager.THEME_TYPE);
        UpdateThemeBtnStatus();
        StartCoroutine(StartUpdateThemeDisplay());
    }

    IEnumerator StartUpdateThemeDisplay()
    {
        TSUIController.Instance.FadeCamera(1);
        // The new theme is applied only after the camera fade has run for twice the transitioner's
        // block animation time.
        yield return new WaitForSeconds(Transitioner.Instance._transitionBlockAnimationTime * 2);
        TSUIController.Instance.UpdateThemeDisplay();
    }

    private void UpdateThemeBtnStatus()
    {
        if (GameManager.THEME_TYPE == 0)
        {
        }
    }

    private void EnableBtns()
    {
        btn_StartBtn.interactable = true;
    }

    private void DisableBtns()
    {
        btn_StartBtn.interactable = false;
    }

    public void GotoMode()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.GAME_WIN);
        Destroy(obj_ShootBall);
        StartCoroutine(PlayEndAni());
    }

    /// <summary>
    /// An open setting group is closed first, and if the shop flag is set ShowShop is called (it
    /// opens the shop view). Each waits 0.3 s before the camera fades.
    /// </summary>
    IEnumerator StartGotoMode()
    {
        if(m_SettigBtn_IsOn == true)
        {
            SettingClick();
            yield return new WaitForSeconds(0.3f);
        }
        if (m_ShopBtn_IsOn == true)
        {
            ShowShop();
            yield return new WaitForSeconds(0.3f);
        }
        Destroy(obj_ShootBall);
        TSUIController.Instance.FadeCamera(1);
        // Waits that same double transition time plus 0.1 s, then opens the level select at the
        // current level.
        yield return new WaitForSeconds(Transitioner.Instance._transitionBlockAnimationTime * 2 + 0.1f);
        GameManager.Instance.currentChapter = 0;
        EnableBtns();
        TSUIController.Instance.ShowLevelSelect(GameManager.Instance.currentLevel);
    }

    /// <summary>
    /// Icons come from theme/common/, except for themes 9 and 10, which have their own folders. For
    /// example, theme 9 with muteStatus 1 loads theme/t9/icon_sound_vibra. Status 0 gives the on
    /// icon, 1 the vibrate icon and any other value the off icon.
    /// </summary>
    public void UpdateSoundBtnStatus(Image btnImg, int muteStatus)
    {
        //load res
        string btnResPath = "theme/common/";

        int themeType = PlayerPrefs.GetInt("ThemeType", 1);
        if (themeType == 9 || themeType == 10)
        {
            btnResPath = "theme/t" + themeType + "/";
        }
        if (muteStatus == 0)
        {
            btnImg.sprite = Resources.Load<Sprite>(btnResPath + "icon_sound_on");
        }    
        else if (muteStatus == 1)
        {
            btnImg.sprite = Resources.Load<Sprite>(btnResPath + "icon_sound_vibra");
        }
        else
        {
            btnImg.sprite = Resources.Load<Sprite>(btnResPath + "icon_sound_off");
        }
    }

    /// <summary>
    /// Applies the stored mode: 0 plays sound, while 1 and 2 are both muted.
    /// </summary>
    public void UpdateSoundBtnStatus()
    {
        int isMute = PlayerPrefs.GetInt("IsMute", 0);
        if (isMute == 0)
            TSSoundController.Instance.MuteAllSound(false);
        else
            TSSoundController.Instance.MuteAllSound(true);
    }

    /// <summary>
    /// Each click steps IsMute from 0 to 1 to 2 and back to 0; any unexpected value resets to 0.
    /// Mode 1 is muted with the vibrate icon and mode 2 muted with the off icon. The click sound
    /// plays only on the steps out of 1 and 2.
    /// </summary>
    public void SoundToggleClick(Image btnImg)
    {
        int isMute = PlayerPrefs.GetInt("IsMute", 0);
        if (isMute == 0)
        {
            NorvaZoUtils.Instance.PlayVibrate(false);
            PlayerPrefs.SetInt("IsMute", 1);
            TSSoundController.Instance.MuteAllSound(true);
        }
        else if (isMute == 1)
        {
            PlayerPrefs.SetInt("IsMute", 2);
            TSSoundController.Instance.MuteAllSound(true);
            TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        }
        else
        {
            PlayerPrefs.SetInt("IsMute", 0);
            TSSoundController.Instance.MuteAllSound(false);
            TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        }
        // The icon is refreshed from the saved value, so it matches what was just stored.
        UpdateSoundBtnStatus(btnImg, PlayerPrefs.GetInt("IsMute", 0));
    }

    public void ShowLeaderBoard()
    {
        // The counter increments before the test, so the first press shows the leaderboard and the
        // second the achievements.
        leaderBoardShowTimes++;
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        if (leaderBoardShowTimes % 2 == 0)
        {
            NorvaZoUtils.Instance.ShowAchievement();
        }
        else
        {
            NorvaZoUtils.Instance.ShowLeaderBoard();
        }
    }

    public void ShowRate()
    {
    }

    public void ShowShare()
    {
    }

    public void ShowGiftBox()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK_PROP);
        TSUIController.Instance.ShowGiftBox();
    }

    public void ShowNewComerPackage()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK_PROP);
        TSUIController.Instance.ShowNewComer();
    }

    public void ShowTimeLimit()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK_PROP);
        TSUIController.Instance.ShowTimeLimit();
    }

    public void ShowShop()
    {
        TSUIController.Instance.openShopView(0);
    }
    
    public void CloseSetting()
    {
        // Closes whichever group is open by calling the same handlers that open it, since they
        // toggle.
        if(m_SettigBtn_IsOn == true)
        {
            SettingClick();
        }

        if(m_ShopBtn_IsOn == true)
        {
            ShowShop();
        }
    }

    public void SettingClick()
    {
        // The settings button is disabled for 0.5 s, blocking another toggle for that time.
        StartCoroutine(DisableButtonsForSeconds(0.5f, settingBtn.gameObject));
        m_SettigBtn_IsOn = !m_SettigBtn_IsOn;
        if (m_SettigBtn_IsOn)
        {
            m_SettingGroup.GetComponent<Animator>().SetBool("settingOpenAnimation", true);
            // Opening settings also closes the shop group if it is open, so the two are not left
            // open together.
            if(m_ShopBtn_IsOn == true)
            {
                m_ShopBtn_IsOn = !m_ShopBtn_IsOn;
                m_ShopGroup.GetComponent<Animator>().SetBool("shopCloseAnimation", true);
            }
        }
        else
        {
            // Only true is written to these Animator flags here.
            m_SettingGroup.GetComponent<Animator>().SetBool("settingCloseAnimation", true);
        }
    }

    IEnumerator DisableButtonsForSeconds(float DisableTime, GameObject btn)
    {
        GUIAnimSystem.Instance.EnableButton(btn.transform, false);
        yield return new WaitForSeconds(DisableTime);
        GUIAnimSystem.Instance.EnableButton(btn.transform, true);
    }

    public void CloseClick()
    {
        if (isClose)
            this.gameObject.SetActive(false);
    }

    public void OpenSound()
    {
        TSUIController.Instance.ShowSound();
    }

    public void OpenMusic()
    {
        TSUIController.Instance.ShowMusic();
    }

    public void OpenLanguage()
    {
        TSUIController.Instance.ShowLanguage();
        // m_type is set after ShowLanguage has returned.
        LanguagePanelController.m_type = 1;
    }

    public void OpenSkin()
    {
        // The static item types are set before ShowSkin is called.
        ShopPanelController.itemType = 1;
        ThemePanelController.itemType = 0;
        TSUIController.Instance.ShowSkin();
    }

    public void FbPraise()
    {
        NorvaZoUtils.Instance.OpenNorvaZoFacebookPage();
    }

    public void TwitterPraise()
    {
        NorvaZoUtils.Instance.OpenNorvaZoTwitterPage();
    }

    /// <summary>
    /// 打开设置界面
    /// </summary>
    public void SettingBtnClick()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK_PAPER);
        TSUIController.Instance.ShowSetting();
    }

    /// <summary>
    /// 打开商店界面
    /// </summary>
    public void ShopBtnClick()
    {
        TSUIController.Instance.openShopView(0);
    }

    /// <summary>
    /// 打开公司信息
    /// </summary>
    public void InfoBtnClick()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        TSUIController.Instance.ShowCredits();
    }

    public void BannerBtnClick()
    {
        TSUIController.Instance.openShopView(0);
    }
}
