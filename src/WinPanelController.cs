/*
 * Runs the level-won panel. When enabled, it resets and animates its UI, shows one, two or three
 * stars from the current level's status in GameManager, picks a random victory line and checks
 * whether today's share bonus is still open. Later coroutines compare that status with a fresh
 * read to fly coins and award gold for newly earned stars, then scale up the matching pass icon.
 * iStatus links the steps: MoveInStars or showPassIcon store the earlier status, so changePassIcon
 * must run after one of them. The button handlers hide native ads, play the move-out animations,
 * wait, then deactivate the panel.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class WinPanelController : MonoBehaviour
{
    public GUIAnim m_BlackBg;
    public GUIAnim m_WinGroup;
    public GUIAnim m_btnGroup;
    public GUIAnim m_Riband;
    public Image m_Holo;
    public GUIAnim[] m_Coin;
    public GUIAnim[] m_CoinChild;
    public Button btn_BackBtn;
    public Button btn_RestartBtn;
    public Button btn_NextBtn;
    public Button btn_ShareBtn;
    public Image[] img_Stars;
    public ParticleSystem ps_VictoryPart;
    public GameObject m_tipsView;
    public GameObject[] PassIcon;
    public GameObject[] getCoin;
    private int curLevel;
    private int curChapter;
    /// <summary>
    /// Indices into PassIcon for ShowPanelWithIndex: 0 for status -1, 1 for status 0 or 1, 2 for
    /// status 2.
    /// </summary>
    public static int PANEL_PASS0 = 0;
    public static int PANEL_PASS1 = 1;
    public static int PANEL_PASS2 = 2;
    /// <summary>
    /// Localization keys. OnEnable picks one of the first three entries, from WinStr2 on a
    /// three-star result (status 2) and from WinStr1 otherwise, so each array needs at least three
    /// entries.
    /// </summary>
    public string[] WinStr1;
    public string[] WinStr2;
    public Text WinText;
    public Image centerBall;
    public Image img_LogoEdge;
    private float delay = 0.7f;
    public GameObject obj_FirstShare;
    /// <summary>
    /// HideView sets isDown and stamps lastIsDownTime when the tips view is hidden, and ShowView
    /// clears isDown.
    /// </summary>
    private bool isDown;
    private float lastIsDownTime;
    /// <summary>
    /// True while today's first-share bonus is still available; OnEnable sets it and
    /// AddFirstShareReward clears it.
    /// </summary>
    public bool isFirstShare;
    public static WinPanelController s_instance;

    /// <summary>
    /// Initialize a Singleton role
    /// </summary>
    public static WinPanelController Instance
    {
        get
        {
            // Looks the panel up in the scene on first use and caches it; if none exists it stays
            // null and the next call searches again.
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<WinPanelController>();
            }

            return s_instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        
    }
    /// <summary>
    /// Level status captured before the coin animation; changePassIcon compares it with a fresh
    /// read to find newly earned stars.
    /// </summary>
    private int iStatus;
    void OnEnable()
    {
        TSUIController.Instance.UpdateThemeDisplay();
        TSUIController.Instance.ShowGoldGroup();
        // The halo starts at zero; MoveInStars tweens it back to full size with a delay that grows
        // with the star count.
        m_Holo.transform.localScale = Vector3.zero;
        m_BlackBg.MoveIn(GUIAnimSystem.eGUIMove.Self);
        m_WinGroup.MoveIn(GUIAnimSystem.eGUIMove.Self);
        m_btnGroup.MoveIn(GUIAnimSystem.eGUIMove.Self);
        m_Riband.MoveIn(GUIAnimSystem.eGUIMove.Self);
        for(int  x= 0; x < PassIcon.Length; x++)
        {
        }
        // Coin children are restored here because FlyCoin and NoFlyCoin shrink them to zero.
        m_CoinChild[0].gameObject.GetComponent<Transform>().localScale = Vector3.one;
        m_CoinChild[1].gameObject.GetComponent<Transform>().localScale = Vector3.one;

        // All stars are hidden first so that a replay with fewer stars leaves none of the earlier
        // ones showing.
        for (int i = 0; i < img_Stars.Length; i++)
        {
            img_Stars[i].gameObject.SetActive(false);
        }
        MoveInStars();
        // Random.Range with int bounds excludes 3, so the index is 0, 1 or 2.
        if (GameManager.Instance.s_aLevelStatus[0][GameManager.Instance.currentLevel] == 2)
        {
            WinText.text =  MonoSingleton<LocalizationService>.Instance.GetTextByKey(WinStr2[UnityEngine.Random.Range(0, 3)]);
        }
        else
        {
            WinText.text =  MonoSingleton<LocalizationService>.Instance.GetTextByKey(WinStr1[UnityEngine.Random.Range(0, 3)]);
        }
        btn_NextBtn.interactable = true;

        isFirstShare = false;
        obj_FirstShare.transform.localScale = Vector3.zero;
        // The stored value uses the same yyyyMMdd format that AddFirstShareReward writes; the
        // default string parses to a date in a past year, so a player who never shared gets the
        // bonus.
        DateTime lastShareDate = DateTime.ParseExact(PlayerPrefs.GetString("LastShareDate", "19700101"), "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
        // A share counts as new when the stored date falls in an earlier year or on an earlier day
        // of the current year.
        if (lastShareDate.DayOfYear < DateTime.Now.DayOfYear || lastShareDate.Year < DateTime.Now.Year)
        {
            isFirstShare = true;
            obj_FirstShare.transform.localScale = Vector3.one;
        }

        ps_VictoryPart.Play();
        curLevel = GameManager.Instance.currentLevel;

        // Level index 6 (the seventh level) with no gift time left schedules the gift box one
        // second later; Invoke finds ShowGiftBox by name, so renaming the method breaks this.
        if (curLevel + 1 == 7 && GameManager.i_Gift_time <= 0)
        {
            Invoke("ShowGiftBox", 1.0f);
        }
    }

    void ShowGiftBox()
    {
        TSUIController.Instance.ShowGiftBox();
    }
    /// <summary>
    /// 第一次分享的奖励
    /// </summary>
    void AddFirstShareReward()
    {
        // The flag limits the 100 gold to once per enable, and the stored date keeps OnEnable from
        // setting the flag again later the same day.
        if (isFirstShare)
        {
            GameManager.Instance.AddGoldCount(100);

            // 填入分享日期
            PlayerPrefs.SetString("LastShareDate", string.Format("{0:yyyyMMdd}", System.DateTime.Now));
            obj_FirstShare.transform.localScale = Vector3.zero;

            isFirstShare = false;
        }
    }

    /// <summary>
    /// 显示原生广告
    /// </summary>
    void DisplayNativeAds()
    {
        // 获取 Logo 的边缘 相对位置，并计算相对于 全屏幕 的 Viewport 位置
        float yPosNow = img_LogoEdge.transform.localPosition.y;
        // Worked example: a canvas height of 1920 and a logo edge at local y 400 give 960 - 400 =
        // 560, then 560 / 1920 ≈ 0.29 as the ratio passed to the ad calls.
        float scrHeight = GameManager.Instance.mainCanvas.gameObject.GetComponent<RectTransform>().rect.height;
        yPosNow = scrHeight / 2 - yPosNow;
        float yViewPortNow = yPosNow / scrHeight;

        // Counts divisible by 3 fetch a new ad and the others show the current one; because the
        // increment comes after the check, a run starting at 0 goes fetch, show, show, fetch.
        if (GameManager.Instance.i_NativeAdsCount % 3 == 0)
        {
            // 获取视野面积比例，传入 安卓广告显示
            // 因为 Viewport 是左下角开始计算，所以取得 y 轴 的 比例
            ADSController.Instance.FetchNativeAds(yViewPortNow);
        }
        else
        {
            ADSController.Instance.ShowNativeAds(yViewPortNow);
        }

        GameManager.Instance.i_NativeAdsCount++;
    }


    //禁用WinPanel的时候要调用的事情
    void OnDisable()
    {
        // Stops the cheer sound so it does not keep playing once the panel is off.
        TSSoundController.Instance.StopPlaySound(TSSoundController.SOUND_TYPE.CHEER);
    }
    IEnumerator showSimpleGrabPassBlur()
    {
        // Waits half a second, grants 10 gold from the victory text's position, then starts the
        // star comparison.
        yield return new WaitForSeconds(0.5f);
        GameManager.Instance.AddGoldCollectIPositionType(WinText.transform.position, 10);
        StartCoroutine(changePassIcon());
    }

    public void DisableBtns()
    {
        btn_NextBtn.interactable = false;
        btn_ShareBtn.interactable = false;
        btn_BackBtn.interactable = false;
        btn_RestartBtn.interactable = false;
    }

    public void EnableBtns()
    {
        btn_NextBtn.interactable = true;
        btn_ShareBtn.interactable = true;
        btn_BackBtn.interactable = true;
        btn_RestartBtn.interactable = true;

        // The rating prompt appears only after a three-star win beyond level index 10 while
        // GameManager.FirstRate is 1 and the FirstRate preference is still 0; setting the
        // preference to 1 keeps later wins from showing it.
        if (GameManager.Instance.s_aLevelStatus[0][GameManager.Instance.currentLevel] == 2
            && GameManager.Instance.currentLevel > 10
            && GameManager.Instance.FirstRate == 1)
        {
            int firstRate = PlayerPrefs.GetInt("FirstRate", 0);
            if (firstRate == 0)
            {
                GameManager.Instance.FirstRate = 0;
                PlayerPrefs.SetInt("FirstRate", 1);
                ADSController.Instance.HidehNativeAds();
                TSUIController.Instance.ShowRate();
            }
        }
        
    }


    public void BtnsMoveOut()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void BlackBgMoveInEnd()
    {
        ps_VictoryPart.Play();
    }
    /// <summary>
    /// 隐藏提示
    /// </summary>
    public void HideView()
    {
        // Records when the tips view was hidden; ShowView clears the flag but keeps the time.
        isDown =true;
        lastIsDownTime = Time.time;
        m_tipsView.SetActive(false);
    }
    public void ShowView()
    {
        isDown = false;
        m_tipsView.SetActive(true);
    }
    /// <summary>
    /// 关闭通关界面
    /// </summary>
    public void CloseWinPanel()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 打开主题商店
    /// </summary>
    /// <param name="index"></param>
    public void openShopView(int index)
    {
        // Item types are set before ShowShop and m_type after it; showShopPanel uses m_type 2
        // instead and also hides this panel.
        ShopPanelController.itemType = index;
        ThemePanelController.itemType = 0;
        TSUIController.Instance.ShowShop();
        ShopPanelController.m_type = 1;
    }
    public void showShopPanel()
    {
        this.gameObject.SetActive(false);
        TSUIController.Instance.ShowShop();
        ShopPanelController.m_type = 2;
    }
    public void showPassIcon()
    {
        // Stores the status in iStatus, the baseline changePassIcon compares against, and shows
        // the matching pass icon; any other value shows none.
        iStatus = GameManager.Instance.s_aLevelStatus[0][GameManager.Instance.currentLevel];
        if (iStatus == -1)
        {
            ShowPanelWithIndex(WinPanelController.PANEL_PASS0);
        }
        else if (iStatus == 0 || iStatus == 1)
        {
            ShowPanelWithIndex(WinPanelController.PANEL_PASS1);
        }
        else if (iStatus == 2)
        {
            ShowPanelWithIndex(WinPanelController.PANEL_PASS2);
        }
        GameManager.Instance.UpdateScores();
    }



    /// <summary>
    /// 星星h星星
    /// </summary>
    public void MoveInStars()
    {
        // Status maps to stars: -1 gives one star, 0 or 1 two, and 2 three, with halo delays of
        // 0.5, 0.6 and 0.7 seconds. This also sets iStatus, which changePassIcon uses as the
        // earlier value.
        iStatus = GameManager.Instance.s_aLevelStatus[0][GameManager.Instance.currentLevel];
        if (iStatus == -1)
        {

            img_Stars[0].gameObject.SetActive(true);
            img_Stars[0].GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
            iTween.ScaleTo(m_Holo.gameObject, iTween.Hash("local", true, "scale", Vector3.one, "delay", 0.5f, "time", 0.2f, "easetype", iTween.EaseType.linear));

        }
        else if (iStatus == 0 || iStatus == 1)
        {
            img_Stars[0].gameObject.SetActive(true);
            img_Stars[1].gameObject.SetActive(true);
            img_Stars[0].GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
            img_Stars[1].GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
            iTween.ScaleTo(m_Holo.gameObject, iTween.Hash("local", true, "scale", Vector3.one, "delay", 0.6f, "time", 0.2f, "easetype", iTween.EaseType.linear));

        }
        else if (iStatus == 2)
        {
            img_Stars[0].gameObject.SetActive(true);
            img_Stars[1].gameObject.SetActive(true);
            img_Stars[2].gameObject.SetActive(true);
            img_Stars[0].GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
            img_Stars[1].GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
            img_Stars[2].GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
            iTween.ScaleTo(m_Holo.gameObject, iTween.Hash("local", true, "scale", Vector3.one, "delay", 0.7f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        }
    }
    /// <summary>
    /// 更换icon池子
    /// </summary>
    /// <returns></returns>
    IEnumerator changePassIcon()
    {
        // Re-reads the status after 0.6 seconds; if it rose since iStatus was stored, the newly
        // earned stars are paid out as coins.
        yield return new WaitForSeconds(0.6f);
        int iStatusNew = GameManager.Instance.s_aLevelStatus[0][GameManager.Instance.currentLevel];

        getCoin[0].transform.localPosition = new Vector3(-224, 438, 0);
        getCoin[1].transform.localPosition = new Vector3(224, 438, 0);
        m_Coin[0].MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
        m_Coin[1].MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
        // Cases: -1 to 0 or 1 flies one coin (status 1), -1 to 2 flies two in sequence (status 3),
        // and 0 or 1 to 2 flies the second coin (status 2). An unchanged status skips the flight,
        // and a lower one does nothing here.
        if (iStatusNew > iStatus)
        {
            if (iStatus == -1 && iStatusNew < 2)
            {
                StartCoroutine(FlyCoin(getCoin[0], 1,1));
            }
            else if (iStatus == -1 && iStatusNew == 2)
            {
                StartCoroutine(FlyCoin(getCoin[0], 3,2));
            }
            else if (iStatus == 0 || iStatus == 1)
            {
                if (iStatusNew == 2)
                {
                    StartCoroutine(FlyCoin(getCoin[0], 2,1));
                }
            }
        }
        else if (iStatusNew == iStatus)
        {
            StartCoroutine(NoFlyCoin(iStatusNew));
        }
    }
    /// <summary>
    /// coin飞行状态
    /// </summary>
    /// <param name="coin"></param>
    /// <param name="status"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator FlyCoin(GameObject coin, int status,int index)
    {

        // index is the loop count; status picks the branch and the pass icon shown after each
        // pass.
        if (index > 0)
        {
            for(int i=0; i < index;i++)
            {
                if (status == 2)
                {
                    // Status 2 fades both coins in but pays 100 gold only once, at the second
                    // coin's position.
                    iTween.FadeTo(getCoin[0], iTween.Hash("alpha", 1f, "time", 0.01f, "includechildren", true, "delay", 0.2f));
                    iTween.FadeTo(getCoin[1], iTween.Hash("alpha", 1f, "time", 0.3f, "includechildren", true, "delay", 0.2f));
                    m_CoinChild[0].MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
                    m_CoinChild[1].MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
                    yield return new WaitForSeconds(0.9f);
                    GameManager.Instance.AddGoldCollectIPositionType(getCoin[1].transform.position, 100);
                    yield return new WaitForSeconds(0.3f);
                    m_CoinChild[1].MoveOut(GUIAnimSystem.eGUIMove.SelfAndChildren);
                }
                else
                {
                    // For status 3 the loop runs twice, paying coin 0 and then coin 1, and
                    // ShowPanelWithIndex(i+1) steps the icon from 1 to 2.
                    iTween.FadeTo(getCoin[i], iTween.Hash("alpha", 1f, "time", 0.3f, "includechildren", true, "delay", 0.2f));
                    m_CoinChild[i].MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
                    yield return new WaitForSeconds(0.9f);
                    GameManager.Instance.AddGoldCollectIPositionType(getCoin[i].transform.position, 100);
                    yield return new WaitForSeconds(0.3f);
                    m_CoinChild[i].MoveOut(GUIAnimSystem.eGUIMove.SelfAndChildren);
                    // With one coin earned, the second coin's child is shrunk so that only the
                    // first stays visible.
                    if (status == 1)
                    {
                        m_CoinChild[1].gameObject.GetComponent<Transform>().localScale = Vector3.zero;
                    }
                }

                yield return new WaitForSeconds(0.3f);

                if (status == 3)
                {
                    ShowPanelWithIndex(i+1);
                }
                else
                {
                    ShowPanelWithIndex(status);
                }

            }
        }
        BtnsMoveOut();
    }
    /// <summary>
    /// coin不飞行
    /// </summary>
    /// <param name="iLevelStatus"></param>
    /// <returns></returns>
    IEnumerator NoFlyCoin(int iLevelStatus)
    {
        // An unchanged status fades in the coins already held (none, the first, or both), then
        // shrinks both coin children and shows the matching pass icon without paying gold.
        if (iLevelStatus == -1)
        {

        }
        else if (iLevelStatus == 0 || iLevelStatus == 1)
        {

            iTween.FadeTo(getCoin[0], iTween.Hash("alpha", 1f, "time", 0.01f, "includechildren", true, "delay", 0.2f));
        }
        else
        {
            iTween.FadeTo(getCoin[0], iTween.Hash("alpha", 1f, "time", 0.01f, "includechildren", true, "delay", 0.2f));
            iTween.FadeTo(getCoin[1], iTween.Hash("alpha", 1f, "time", 0.01f, "includechildren", true, "delay", 0.2f));
        }

        yield return new WaitForSeconds(0.3f);
        m_CoinChild[0].gameObject.GetComponent<Transform>().localScale = Vector3.zero;
        m_CoinChild[1].gameObject.GetComponent<Transform>().localScale = Vector3.zero;
        if (iLevelStatus == -1)
        {
            ShowPanelWithIndex(PANEL_PASS0);
        }
        else if (iLevelStatus == 0 || iLevelStatus == 1)
        {
            ShowPanelWithIndex(PANEL_PASS1);
        }
        else
        {
            ShowPanelWithIndex(PANEL_PASS2);
        }
        BtnsMoveOut();
    }

    public void ShowPanelWithIndex(int iIndex)
    {
        // Grows the selected pass icon to 2.2 and shrinks every other icon to zero over 0.5
        // seconds; an index outside PassIcon shrinks all of them.
        for (int a = 0; a < PassIcon.Length; a++)
        {
            if (a == iIndex)
            {
                Hashtable args = new Hashtable();
                args.Add("scale", new Vector3(2.2f, 2.2f, 2.2f));
                args.Add("time", 0.5f);
                args.Add("easeType", iTween.EaseType.easeInOutExpo);
                iTween.ScaleTo(PassIcon[a], args);

            }
            else
            {
                Hashtable args = new Hashtable();
                args.Add("scale", Vector3.zero);
                args.Add("time", 0.5f);
                args.Add("easeType", iTween.EaseType.easeInOutExpo);
                iTween.ScaleTo(PassIcon[a], args);
            }
        }
    }

    /// <summary>
    /// 分享
    /// </summary>
    public void ShowShare()
    {

    }

    /// <summary>
    /// 重玩按钮
    /// </summary>
    public void RestartBtnClick()
    {
        ADSController.Instance.HidehNativeAds();
        RestartGame();
    }

    /// <summary>
    /// 重玩游戏
    /// </summary>
    public void RestartGame()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK_PAPER);
        LevelInfoController.instance.deletBlockParent();
        // Time scale is reset to 1 so that the WaitForSeconds in StartRestartGame, which runs on
        // scaled time, can finish.
        Time.timeScale = 1f;
        GamePanelController.Instance.txt_currCountDown.CrossFadeAlpha(0, 0.3f, false);
        StartCoroutine(StartRestartGame());

        TSUIController.Instance.HideGoldGroup();
    }


    /// <summary>
    /// 重玩游戏
    /// </summary>
    private IEnumerator StartRestartGame()
    {
        // The 0.5-second wait lets the move-out animations play; ClosePanel runs last because
        // deactivating this object stops its coroutines.
        AnimationMoveOut();
        yield return new WaitForSeconds(0.5f);
        GamePanelController.Instance.Reload();
        GameManager.Instance.is_canTouch = true;
        ClosePanel();
    }

    public void AnimationMoveOut()
    {
        m_BlackBg.MoveOut(GUIAnimSystem.eGUIMove.Self);
        m_WinGroup.MoveOut(GUIAnimSystem.eGUIMove.Self);
        m_btnGroup.MoveOut(GUIAnimSystem.eGUIMove.Self);
        m_Riband.MoveOut(GUIAnimSystem.eGUIMove.Self);
        // Only active stars get a move-out, matching the ones MoveInStars turned on.
        for (int i = 0; i < img_Stars.Length; i++)
        {
            if (img_Stars[i].gameObject.activeSelf)
            {
                img_Stars[i].GetComponent<GUIAnim>().MoveOut(GUIAnimSystem.eGUIMove.Self);
            }
        }
    }

    /// <summary>
    /// 下一关按钮
    /// </summary>
    public void NextBtnClick()
    {
        // Disabled at once so a second tap cannot advance twice; OnEnable turns it back on.
        btn_NextBtn.interactable = false;
        ADSController.Instance.HidehNativeAds();
        AnimationMoveOut();
        GameManager.Instance.NextBtnClick();
        // Closing is delayed 0.2 seconds so the move-out can start; Invoke calls ClosePanel by
        // name.
        Invoke("ClosePanel", 0.2f);
    }

    /// <summary>
    /// 关卡界面
    /// </summary>
    public void BackBtnClick()
    {
        ADSController.Instance.HidehNativeAds();
        StartCoroutine(StartBackToLevel());
    }

    private IEnumerator StartBackToLevel()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK_REVERSE);
        // As in RestartGame, the time scale must be 1 for the wait below to elapse.
        Time.timeScale = 1f;
        AnimationMoveOut();
        yield return new WaitForSeconds(0.5f);
        TSUIController.Instance.ShowLevelSelect(GameManager.Instance.currentLevel);
        GameManager.Instance.is_canTouch = true;
        // Hides the dotted line and restores the gold group before the panel closes.
        GameManager.Instance.dottedLine.SetActive(false);

        TSUIController.Instance.ShowGoldGroup();
        ClosePanel();
    }




    private void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }
}
