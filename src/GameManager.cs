/*
 * Holds the player's saved state and drives level flow in a Unity scene. Awake loads counters,
 * settings, unlock lists and per-chapter progress from PlayerPrefs, and resets the daily counters
 * when the stored login day is earlier than today. Progress lives in memory as per-chapter arrays
 * that UpdatePrefData saves as JSON strings and InitPrefData rebuilds to the sizes in designLevel.
 * When a level ends, CheckForWin records the result, may show an interstitial or forced video
 * based on remote-config rates and daily counters, and then hands off to the game panel's win or
 * lose action. The Add/Sub methods here change gold, hint and prop counters and write each one to
 * PlayerPrefs at once, while the focus and pause callbacks schedule a return notification and a
 * wake-up interstitial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using System.Globalization;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Selects which counter AddPropCount, SubPropCount and GetPropCountByType work on; the
    /// explicit values fix each member's integer.
    /// </summary>
    public enum PropType
    {
        PROP_SUBLINE = 0,
        PROP_ACCURATE = 1,
    }

    /// <summary>
    /// When false, Awake turns Unity's default logger off, so the Debug.Log calls in this class
    /// produce no output.
    /// </summary>
    public bool bIsDebug;
    public int s_iTotalScore;
    /// <summary>
    /// StartNextBtnClick sets this back to 0 each time it moves to the next level.
    /// </summary>
    public int iLoseTimes;

    /// <summary>
    /// Best score per chapter, where -1 means no score yet. InitPrefData replaces this one-element
    /// array with one sized to designLevel.Length, and UpdatePrefData saves it under
    /// lights_best_score.
    /// </summary>
    public int[] s_aBestScore = new int[]{ -1 };
    /// <summary>
    /// Per chapter, the 1-based number of the highest unlocked level. After a win UpdateLastLevel
    /// raises it to currentLevel + 2, so winning level index 4 (level 5) stores 6.
    /// </summary>
    public int[] s_aLastLevel = new int[] { 1 };
    /// <summary>
    /// Stars per level, one int[] row per chapter, indexed [chapter][level]. UpdateLevelStars
    /// writes 2 for a win, and ReportScore counts the entries equal to 2.
    /// </summary>
    public List<int[]> s_aLevelStars = new List<int[]>();
    /// <summary>
    /// Highest GetLevelCoinStatus result per level, with the same layout as s_aLevelStars; rows
    /// built for a stored chapter or for a first launch start at -1.
    /// </summary>
    public List<int[]> s_aLevelStatus = new List<int[]>();

    /// <summary>
    /// Unlock flags per item, filled in Awake from PlayerPrefs. Entries are appended, and the first
    /// entry of the skin, music, sound, ball and sight lists is saved as 1 before it is read.
    /// </summary>
    public static List<int> list_skin = new List<int>();
    public static List<int> list_music = new List<int>();
    public static List<int> list_sound = new List<int>();
    public static List<int> list_ball = new List<int>();
    public static List<int> list_sight = new List<int>();
    public static List<int> list_task = new List<int>();

    public static int THEME_TYPE = 0;
    /// <summary>
    /// Level count per chapter. Its Length is the chapter count that sizes every progress array,
    /// and designLevel[0] also bounds the per-level lose counters that Awake resets.
    /// </summary>
    public int[] designLevel = new int[]{ 40 };//关卡数量
    public static int LANGUAGE_TYPE;
    public static int SOUND_TYPE;
    public static int MUSIC_TYPE;
    public static int BALL_TYPE;
    public static int SIGHT_TYPE;
    public int WatchedVideoCount;

    public List<Vector3> list_moveBlock_Vec = new List<Vector3>();
    public int curStarsCount;
    public int HintCount;
    public int SubLineCount;
    public int AccurateCount;
    public int GoldCount;
    public int startTimes;
    public int gameTimes;
    public int FirstRate;
    private bool isPaused;
    public bool isGoToRate;
    public bool isGoToShare;

    public bool bSwitch_RateReward;
    public bool bSwitch_ShareReward;

    public int bUseVibrate;
    public int bUseSound;
    public int bUseNoti;

    /// <summary>
    /// 4 * 60 * 60 evaluates to 14400; i_Gift_time is loaded from the GiftTime string in Awake.
    /// </summary>
    public static long i_Gift_CD = 4 * 60 * 60;
    public static long i_Gift_time;
    /// <summary>
    /// Free coin videos left. Awake refills it to 5 when FreeCoinReset holds an earlier day, and
    /// SubFreeVideoCount lowers it without going below 0.
    /// </summary>
    public static int i_FreeCoinTime = 5;
    public static string i_FreeCoinReset = string.Empty;
    public bool bIsNewDay;
    public bool bPage1 = true;
    public int[] Chapter1_PageLevels;//每页的关卡数
    public bool isUseHint = false;

    public float TSActionSpeedRate;
    public float TSActionWaitRate;

    public int SPECIAL_SHOP = 0;

    public static bool isFirstLogin = false;

    public GameObject levelParent;//关卡父类
    public GameObject[] levels1;//关卡对象们
    public GameObject laserSys2D;
    public Canvas mainCanvas;
    public GameObject arrow;
    public GameObject dottedLine;
    public GameObject[] pathInArrow;
    public bool isCanShowArrow;

    /// <summary>
    /// Cached by the Instance getter; Awake does not assign it, so the first Instance access looks
    /// it up.
    /// </summary>
    private static GameManager s_instance;
    #region 橙色曲线星0
    public GameObject obj_GoldGroup;
    public GameObject GemPopupPoint;
    public int i_NativeAdsCount;
    public int currentLevel;//当前关卡
    public int currentChapter;//当前章节
    /// <summary>
    /// saveArrowPos tests only the z component against 0, and StartNextBtnClick sets z to 0 on each
    /// new level, so a z of 0 keeps the dotted line hidden.
    /// </summary>
    public Quaternion arrowRotation;

    #endregion

    public Text txt_GoldText;

    public int modeAdsClickCount;
    private int rateCount;
    /// <summary>
    /// fTimeSpend adds up seconds in Update until ResetTimeSpend; the focus and pause handlers
    /// compare it with 300.
    /// </summary>
    private float fTimeSpendTotal;
    private float fTimeSpend;

    /// <summary>
    /// Passed as the isAdd argument of JumpNumber to choose counting up or counting down.
    /// </summary>
    private const bool ADD = true;
    private const bool SUB = false;

    public int iStartPanelGiftShowCount;
    /// <summary>
    /// Returns the cached GameManager, or else finds one in the loaded scenes with
    /// FindObjectOfType, which gives null when none exists. After a successful find, later calls
    /// reuse the cached reference.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<GameManager>();
            }

            return s_instance;
        }
    }

    /// <summary>
    /// Realtime stamp taken when the app last lost focus or paused, compared with
    /// Time.realtimeSinceStartup on return.
    /// </summary>
    private double lastOnlineTime = 0;
    /// <summary>
    /// On the next resume, the first of waitForRating, waitForShare and waitForAds that is true is
    /// cleared, and that also clears the pending wake-up interstitial.
    /// </summary>
    public bool waitForRating = false;
    public bool waitForAds = false;
    public bool waitForShare = false;
    /// <summary>
    /// Set on every pause or focus loss; the wake-up branch clears it only once more than 10
    /// seconds have passed.
    /// </summary>
    private bool showWakeupAds = false;

    public bool is_canTouch = true;

    #region 写死的关卡数据
    /// <summary>
    /// Awake assigns these same values again, so values set on the serialized component in the
    /// Inspector do not survive startup.
    /// </summary>
    public int needStar1 = 36;
    public int needStar2 = 32;
    public int needStar3 = 30;
    public int needAdsCnt1 = 45;
    public int needAdsCnt2 = 95;

    /// <summary>
    /// Gold granted by WatchFreeVideo; 50 takes the count / 5 branch of AddGoldCollectIPositionType
    /// and gives 10 items.
    /// </summary>
    public static int HINT_COIN = 50;
    public static int REMOVE_ADS = 0;
    /// <summary>
    /// Incremented on each loss and reset to 0 on each win in CheckForWin; being static, it keeps
    /// its value across GameManager instances.
    /// </summary>
    public static int loseTime = 0;
    #endregion

    /// <summary>
    /// Runs before Start. InitPrefData loads progress first, and then the cookies key separates a
    /// first launch from later ones. Daily counters reset on a new day, counters, settings and
    /// unlock lists are read, and StartTimes is incremented and saved near the end.
    /// </summary>
    private void Awake()
    {
        if (enabled)
        {
            // Turns off GUIAnimSystem's automatic animation whenever this component is enabled.
            GUIAnimSystem.Instance.m_AutoAnimation = false;
        }

        if (!bIsDebug)
        {
            Debug.logger.logEnabled = false;
        }
        
        bPage1 = true;
        // Loads the progress arrays before any code below or in Start reads them.
        InitPrefData();        

        // The cookies key exists only after the first launch writes it below, so when it is absent
        // this is the first launch.
        if (PlayerPrefs.HasKey("cookies"))
        {
            isFirstLogin = false;
            // Parsed with the yyyyMMdd pattern; the fallback string is used only when the key is
            // missing.
            DateTime lastDate = DateTime.ParseExact(PlayerPrefs.GetString("LastLoginDate", "19700101"), "yyyyMMdd", CultureInfo.CurrentCulture);
            string strDate = string.Format("{0:yyyyMMdd}", DateTime.Now);
            // A day counts as new when the stored day of year is smaller or the stored year is
            // earlier. A last login on day 365 and a launch on day 1 of the next year fails the
            // day test but passes the year test.
            if (lastDate.DayOfYear < DateTime.Now.DayOfYear || lastDate.Year < DateTime.Now.Year)
            {
                // On a new day, every level's lose counter and the win counter go back to 1. These
                // counters drive the ad frequency in CheckForWin. The lose dates are set to
                // yesterday, so the day's first loss on a level counts as the first.
                for (int i = 0; i < designLevel[0]; i++)
                {
                    PlayerPrefs.SetString("LastLoseDate" + i, string.Format("{0:yyyyMMdd}", DateTime.Now.AddDays(-1)));
                    PlayerPrefs.SetInt("TodayLoseCount" + i, 1);
                }
                PlayerPrefs.SetString("LastWinDate", strDate);
                PlayerPrefs.SetInt("TodayWinCount", 1);
                bIsNewDay = true;
            }
            else
            {
                bIsNewDay = false;
            }
            // Stored after the check, so the next launch compares against today.
            PlayerPrefs.SetString("LastLoginDate", strDate);
        }
        else
        {
            isFirstLogin = true;

            PlayerPrefs.SetInt("cookies", 0);
            string strDate = string.Format("{0:yyyyMMdd}", DateTime.Now);
            // CheckForWin reads FirstLoginDate, and it never takes the forced video branch for
            // wins on this same day.
            PlayerPrefs.SetString("FirstLoginDate", strDate);
            PlayerPrefs.SetString("LastLoginDate", strDate);
            // The last win and lose dates are set to yesterday so that the first win or loss on
            // install day takes the new-day branch.
            PlayerPrefs.SetString("LastWinDate", string.Format("{0:yyyyMMdd}", DateTime.Now.AddDays(-1)));
            PlayerPrefs.SetString("LastShareDate", string.Format("{0:yyyyMMdd}", DateTime.Now.AddDays(-1)));

            PlayerPrefs.SetInt("TodayWinCount", 1);
            for (int i = 0; i < designLevel[0]; i++)
            {
                PlayerPrefs.SetString("LastLoseDate" + i, string.Format("{0:yyyyMMdd}", DateTime.Now.AddDays(-1)));
                PlayerPrefs.SetInt("TodayLoseCount" + i, 1);
            }

            PlayerPrefs.SetString("SpecialShop2", string.Format("{0:yyyyMMdd}", DateTime.Now.AddDays(-1)));

            bIsNewDay = true;
        }

        HintCount = PlayerPrefs.GetInt("HintCount", 0);
        // A new install starts with 500 gold.
        GoldCount = PlayerPrefs.GetInt("GoldCount", 500);
        SubLineCount = PlayerPrefs.GetInt("SubLineCount", 0);
        AccurateCount = PlayerPrefs.GetInt("AccurateCount", 0);

        WatchedVideoCount = PlayerPrefs.GetInt("WatchedVideo", 0);
        FirstRate = PlayerPrefs.GetInt("FirstRate", 1);

        THEME_TYPE = PlayerPrefs.GetInt("ThemeType", 0);
        // The stored theme is read and then replaced by 0, so after Awake the theme index is 0
        // whatever was stored.
        THEME_TYPE = 0;
        startTimes = PlayerPrefs.GetInt("StartTimes", 0);
        // GiftTime is stored as a string and parsed as a long; a missing key parses "0".
        i_Gift_time = long.Parse(PlayerPrefs.GetString("GiftTime", "0"));
        // -1 marks a language that was never set. In that case the game falls back to English and
        // stores 0.
        LANGUAGE_TYPE = PlayerPrefs.GetInt("CurrentLanguageType", -1);
        if (LANGUAGE_TYPE == -1)
        {
            LANGUAGE_TYPE = 0;
            PlayerPrefs.SetInt("CurrentLanguageType", 0);
            MonoSingleton<LocalizationService>.Instance.Localization = "English";
        }
        SOUND_TYPE = PlayerPrefs.GetInt("SoundType", 0);
        MUSIC_TYPE = PlayerPrefs.GetInt("MusicType", 0);
        BALL_TYPE = PlayerPrefs.GetInt("BallType", 0);
        SIGHT_TYPE = PlayerPrefs.GetInt("SightType", 0);
        SPECIAL_SHOP = PlayerPrefs.GetInt("SpecialShop", 0);
        REMOVE_ADS = PlayerPrefs.GetInt("RemoveADS", 0);

        iStartPanelGiftShowCount = 0;


        // Item 0 is saved as unlocked before it is read, so the first skin reads as 1. Later items
        // default to 0 under their own indexed keys.
        PlayerPrefs.SetInt("skinList0", 1);
        list_skin.Add(PlayerPrefs.GetInt("skinList0", 1));
        // One flag per name in GameDataController.SkinNameList, so this list's length follows that
        // list.
        for (int i = 1; i < GameDataController.Instance.SkinNameList.Count; i++)
        {
            list_skin.Add(PlayerPrefs.GetInt("SkinList" + i.ToString(), 0));
        }

        PlayerPrefs.SetInt("musicList0", 1);
        list_music.Add(PlayerPrefs.GetInt("musicList0", 1));
        for (int i = 1; i < GameDataController.Instance.MusicNameList.Count; i++)
        {
            list_music.Add(PlayerPrefs.GetInt("musicList" + i.ToString(), 0));
        }

        PlayerPrefs.SetInt("soundList0", 1);
        list_sound.Add(PlayerPrefs.GetInt("soundList0", 1));
        for (int i = 1; i < GameDataController.Instance.SoundNameList.Count; i++)
        {
            list_sound.Add(PlayerPrefs.GetInt("soundList" + i.ToString(), 0));
        }

        PlayerPrefs.SetInt("list_ball0", 1);
        list_ball.Add(PlayerPrefs.GetInt("list_ball0", 1));
        // Ball unlocks use a fixed 12 entries: index 0 plus indices 1 to 11.
        for (int i = 1; i < 12; i++)
        {
            list_ball.Add(PlayerPrefs.GetInt("list_ball" + i.ToString(), 0));
        }

        PlayerPrefs.SetInt("list_sight0", 1);
        list_sight.Add(PlayerPrefs.GetInt("list_sight0", 1));
        // Sight unlocks have two entries, index 0 and index 1.
        for (int i = 1; i < 2; i++)
        {
            list_sight.Add(PlayerPrefs.GetInt("list_sight" + i.ToString(), 0));
        }

        // One task flag per entry of Chapter1_PageLevels, and index 0 is not forced to 1 as in the
        // lists above.
        for (int i = 0; i < Chapter1_PageLevels.Length; i++)
        {
            list_task.Add(PlayerPrefs.GetInt("list_task" + i.ToString(), 0));
        }
        // Reading with default 5 and writing the value back makes sure the key exists, so
        // GetFreeCoinTime finds it later.
        i_FreeCoinTime = PlayerPrefs.GetInt("FreeCoinTime", 5);
        PlayerPrefs.SetInt("FreeCoinTime", i_FreeCoinTime);
        i_FreeCoinReset = PlayerPrefs.GetString("FreeCoinReset", "19700101");
        if (i_FreeCoinReset != string.Empty)
        {
            DateTime lastDate = DateTime.ParseExact(PlayerPrefs.GetString("FreeCoinReset", "19700101"), "yyyyMMdd", CultureInfo.CurrentCulture);
            // The refill runs when the stored reset day is earlier than today. SubFreeVideoCount
            // stamps today on each use, so the count returns to 5 on the first launch on a later
            // day.
            if (lastDate.DayOfYear < DateTime.Now.DayOfYear || lastDate.Year < DateTime.Now.Year)
            {
                i_FreeCoinTime = 5;
                PlayerPrefs.SetInt("FreeCoinTime", i_FreeCoinTime);
            }
        }

        bUseNoti = PlayerPrefs.GetInt("UseNoti", 0);
        // Vibration and sound default to on (1), and notifications default to off (0).
        bUseVibrate = PlayerPrefs.GetInt("UseVibrate", 1);
        bUseSound = PlayerPrefs.GetInt("UseSound", 1);

        // Incremented after reading, so the first launch stores 1; AddGameStartTimes counts games
        // only once this value is above 2.
        PlayerPrefs.SetInt("StartTimes", ++startTimes);

        needStar1 = 36;
        needStar2 = 32;
        needStar3 = 30;
        needAdsCnt1 = 45;
        needAdsCnt2 = 95;

        isGoToRate = false;
        isGoToShare = false;
        isPaused = false;
        rateCount = PlayerPrefs.GetInt("RateCount", 0);
        modeAdsClickCount = 0;
        TSActionSpeedRate = 1.0f;
        TSActionWaitRate = 1.0f;
        i_NativeAdsCount = 0;
    }

    private void Start()
    {
        // Shows the main panel after Awake has loaded all state.
        TSUIController.Instance.ShowMain(true);
    }

    private void Update()
    {
        // Adds scaled frame time in seconds. OnApplicationFocus and OnApplicationPause compare the
        // total with 300 to decide on the return notification.
        fTimeSpend += Time.deltaTime;
    }

    public void ResetTimeSpend()
    {
        fTimeSpend = 0.0f;
    }

    /// <summary>
    /// Delivers a share result. When the win panel is active it first gets an AddFirstShareReward
    /// message, and then the onShareSuccess delegate runs if a listener is attached. The focus and
    /// pause handlers call this with "Success" when the app returns while waitForShare is set.
    /// </summary>
    void OnNativeShareSuccess(string result)
    {
        Debug.Log("xzz == OnNativeShareSuccess==" + result);
        if (TSUIController.Instance.winPanel.activeInHierarchy)
        {
            // SendMessage with default options expects a component on winPanel to have a method of
            // this name.
            TSUIController.Instance.winPanel.SendMessage("AddFirstShareReward");
        }
        if (onShareSuccess != null)
        {
            onShareSuccess(result);
        }
    }

    /// <summary>
    /// Forwards a cancelled share to onShareCancel when a listener is attached; nothing else
    /// changes.
    /// </summary>
    void OnNativeShareCancel(string result)
    {
        Debug.Log("xzz == OnNativeShareCancel==" + result);
        if (onShareCancel != null)
        {
            onShareCancel(result);
        }
    }

    public delegate void OnShareSuccess(string platform);
    public delegate void OnShareCancel(string platform);
    public OnShareSuccess onShareSuccess;
    public OnShareCancel onShareCancel;

    /// <summary>
    /// Unity calls this on focus changes. OnApplicationPause below has the same body, and both can
    /// run for one transition. On leaving, the time is stamped and a notification may be scheduled;
    /// on return, the branches are checked in order and only the first matching one runs.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        isPaused = !hasFocus;

        if (isPaused)
        {
            Debug.Log("xzz 游戏暂停 一切停止");

            // The notification is scheduled only when less than 300 s of play were counted. For
            // example, 120 s schedules it and 400 s does not.
            if (fTimeSpend < 300.0f)
            {
                TSNotification.Instance.CreateLocalNotificationById(TSNotification.BACK_PLAY);
            }
            showWakeupAds = true;
            lastOnlineTime = Time.realtimeSinceStartup;
        }
        else if (waitForRating)
        {
            Debug.Log("xzz waitForRating 通过rate回到游戏界面");
            waitForRating = false;
            showWakeupAds = false;
        }
        else if (waitForShare)
        {
            Debug.Log("xzz waitForShare share");
            waitForShare = false;
            showWakeupAds = false;
            OnNativeShareSuccess("Success");
        }
        else if (waitForAds)
        {
            waitForAds = false;
            showWakeupAds = false;
            Debug.Log("xzz test waitforads  OnApplicationFocus ==" + GameManager.Instance.waitForAds);
        }
        else if (showWakeupAds)
        {
            // Seconds away, measured in real time. At 15 s an interstitial can show; at 8 s
            // nothing shows and the flag stays set until a later return.
            double duration = Time.realtimeSinceStartup - lastOnlineTime;
            Debug.Log("xzz 游戏开始 OnApplicationFocus 万物生机 == " + duration);
            if (duration > 10)
            {
                // Clearing the flag here keeps the paired pause or focus callback from showing a
                // second wake-up ad for the same return.
                showWakeupAds = false;
                if (!ADSController.Instance.IsNoAdsInAppPurchased())
                {
                    // Eligibility is logged before readiness is checked, so it is recorded even
                    // when no ad is loaded.
                    TSAppEventTrackerController.Instance.LogEventStaticAds(TSAppEventTrackerController.LOG_STATICADS_ELIGIBLE, "interstitial_wakeup");
                    if (ADSController.Instance.isADSStaticReady())
                    {
                        ADSController.Instance.ShowInterstitialAD(ADSController.TYPE_WAKE_UP, "interstitial_wakeup");
                    }
                }
            }
            // Cancelled only in this branch, so a return handled by a waitFor flag leaves a
            // scheduled BACK_PLAY notification in place.
            TSNotification.Instance.CancelNotiById(TSNotification.BACK_PLAY);
        }
    }

    /// <summary>
    /// Same flow as OnApplicationFocus, with isPaused taken straight from pauseStatus; a change to
    /// one handler needs the same change in the other.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;

        if (isPaused)
        {
            Debug.Log("xzz 游戏暂停 一切停止");

            if (fTimeSpend < 300.0f)
            {
                TSNotification.Instance.CreateLocalNotificationById(TSNotification.BACK_PLAY);
            }
            showWakeupAds = true;
            lastOnlineTime = Time.realtimeSinceStartup;
        }
        else if (waitForRating)
        {
            Debug.Log("xzz waitForRating 通过rate回到游戏界面");
            waitForRating = false;
            showWakeupAds = false;
        }
        else if (waitForShare)
        {
            Debug.Log("xzz waitForShare share");
            waitForShare = false;
            showWakeupAds = false;
            OnNativeShareSuccess("Success");
        }
        else if (waitForAds)
        {
            waitForAds = false;
            showWakeupAds = false;
            Debug.Log("xzz test waitforads  OnApplicationPause ==" + GameManager.Instance.waitForAds);
        }
        else if (showWakeupAds)
        {
            double duration = Time.realtimeSinceStartup - lastOnlineTime;
            Debug.Log("xzz 游戏开始 OnApplicationPause 万物生机 == " + duration);
            if (duration > 10)
            {
                showWakeupAds = false;
                if (!ADSController.Instance.IsNoAdsInAppPurchased())
                {
                    TSAppEventTrackerController.Instance.LogEventStaticAds(TSAppEventTrackerController.LOG_STATICADS_ELIGIBLE, "interstitial_wakeup");
                    if (ADSController.Instance.isADSStaticReady())
                    {
                        ADSController.Instance.ShowInterstitialAD(ADSController.TYPE_WAKE_UP, "interstitial_wakeup");
                    }
                }
            }
            TSNotification.Instance.CancelNotiById(TSNotification.BACK_PLAY);
        }
    }

    /// <summary>
    /// Maps the LocalizationService name to an index: English 0, Chinese 1, ChineseTraditional 2,
    /// Japan 3, Korea 4. Any other name also gives 0.
    /// </summary>
    public int languageType()
    {
        int lt = 0;
        if (MonoSingleton<LocalizationService>.Instance.Localization == "English")
        {
            lt = 0;
        }
        else if (MonoSingleton<LocalizationService>.Instance.Localization == "Chinese")
        {
            lt = 1;
        }
        else if (MonoSingleton<LocalizationService>.Instance.Localization == "ChineseTraditional")
        {
            lt = 2;
        }
        else if (MonoSingleton<LocalizationService>.Instance.Localization == "Japan")
        {
            lt = 3;
        }
        else if (MonoSingleton<LocalizationService>.Instance.Localization == "Korea")
        {
            lt = 4;
        }
        return lt;
    }

    /// <summary>
    /// Rebuilds the four progress structures from PlayerPrefs JSON and sizes them by designLevel.
    /// Stored arrays shorter than the design are padded, and longer ones are read only up to the
    /// design size. A missing key parses as an empty array.
    /// </summary>
    private void InitPrefData()
    {
        // Both lists are cleared before loading, so a reload replaces the rows instead of adding to them.
        s_aLevelStars.Clear();
        s_aLevelStatus.Clear();

        s_iTotalScore = PlayerPrefs.GetInt("lights_total_score", 0);
        // chapters is the design chapter count, and both flat arrays below get exactly this
        // length.
        int chapters = designLevel.Length;

        JArray jBest = JArray.Parse(PlayerPrefs.GetString("lights_best_score", "[]"));
        if (jBest.Count() == 0)
        {
            // With no stored best scores, every chapter starts at -1.
            s_aBestScore = new int[chapters];
            for (int i = 0; i < s_aBestScore.Length; i++)
            {
                s_aBestScore[i] = -1;
            }
        }
        else
        {
            // The array always has one entry per chapter. With 3 chapters and 2 stored values,
            // the third chapter gets -1.
            if (jBest.Count() < chapters)              //added_more_chapters new data chapters is 3 ,jBest.count is 2
            {
                s_aBestScore = new int[chapters];
            }
            else
            {
                s_aBestScore = new int[chapters];
            }

            for (int i = 0; i < s_aBestScore.Length; i++)
            {
                if (i < jBest.Count())
                {
                    s_aBestScore[i] = (int)jBest[i];
                }
                else
                {
                    s_aBestScore[i] = -1;
                }
            }
        }

        JArray jLast = JArray.Parse(PlayerPrefs.GetString("lights_last_level", "[]"));
        if (jLast.Count() == 0)
        {
            // With no stored data, chapter 0 starts with level 1 unlocked and every other chapter
            // with 0.
            s_aLastLevel = new int[chapters];
            for (int i = 0; i < s_aLastLevel.Length; i++)
            {
                if (i == 0)
                {
                    s_aLastLevel[i] = 1;
                }
                else
                {
                    s_aLastLevel[i] = 0;
                }
            }
        }
        else
        {
            // This uses the same sizing rule as best score: chapters missing from the stored
            // array start at 0.
            if (jLast.Count() < chapters)              //added_more_chapters
            {
                s_aLastLevel = new int[chapters];
            }
            else
            {
                s_aLastLevel = new int[chapters];
            }
            for (int i = 0; i < s_aLastLevel.Length; i++)
            {
                if (i < jLast.Count())
                {
                    s_aLastLevel[i] = (int)jLast[i];
                }
                else
                {
                    s_aLastLevel[i] = 0;
                }
            }
        }
 
        JArray jStars = JArray.Parse(PlayerPrefs.GetString("lights_level_stars", "[]"));
        if (jStars.Count() == 0)   //当数据里关卡没数据
		{
            for (int i = 0; i < designLevel.Length; i++)
            {
                JArray ja = new JArray();
                int levels = designLevel[i];
                s_aLevelStars.Add(new int[levels]);
                for (int j = 0; j < levels; j++)
                {
                    ja.Add(0);
                    s_aLevelStars[i][j] = 0;
                }

                // jStars and ja are local copies of the parsed JSON. Padding them does not change
                // PlayerPrefs; UpdatePrefData rewrites the key from the int arrays.
                jStars.Add(ja);
            }
        }
        else   //数据里有之前关卡的数据   ，  j总数据数  ，i 新数据ids
        {
            for (int i = 0; i < designLevel.Length; i++)
            {
                if (i < jStars.Count())
                {
                    JArray ja = (JArray)jStars[i];
                    int levels = designLevel[i];
                    s_aLevelStars.Add(new int[levels]);
                
                    // A stored row shorter than the design gets 0 stars for the new levels. With
                    // 40 levels designed and 35 stored, indices 35 to 39 are 0.
                    if (ja.Count() < levels)           //not all levels have datas      加了关卡
					{
                        for (int j = 0; j < levels; j++)
                        {
                            if (j >= ja.Count())
                            {
                                ja.Add(0);
                                s_aLevelStars[i][j] = 0;
                            }
                            else
                            {
                                s_aLevelStars[i][j] = (int)ja[j];
                            }
                        }
                    }
                    else                                //启动加载数据
                    {
                        // When the stored row has at least as many entries, only the first
                        // designLevel[i] values are read and any extras are ignored.
                        for (int j = 0; j < levels; j++)
                        {
                            s_aLevelStars[i][j] = (int)ja[j];
                        }
                    }
                }
                else
                {
                     // A chapter with no stored row gets 0 stars for every level.
                     int levels = designLevel[i];
					 int [] stars = new int[levels];
                    
                    for (int j = 0; j < levels; j++)
                    {
                        stars[j] = 0;
                    }
                    s_aLevelStars.Add(stars);
                }
            }
        }
        JArray jStatus = JArray.Parse(PlayerPrefs.GetString("lights_level_status", "[]"));
        if (jStatus.Count() == 0)
        {
            for (int i = 0; i < designLevel.Length; i++)
            {
                JArray ja = new JArray();
                int levels = designLevel[i];
                s_aLevelStatus.Add(new int[levels]);
                for (int j = 0; j < levels; j++)
                {
                    ja.Add(0);
                    // Fresh status rows start at -1, so UpdateLevelStatus stores any status
                    // greater than -1 for these levels.
                    s_aLevelStatus[i][j] = -1;
                }

                jStatus.Add(ja);
            }
        }
        else
        {
            for (int i = 0; i < designLevel.Length; i++)
            {
                if (i < jStatus.Count())
                {
                    JArray ja = (JArray)jStatus[i];
                    int levels = designLevel[i];
                    s_aLevelStatus.Add(new int[levels]);
                    if (ja.Count() < levels)                    //not all levels have datas
                    {
                        for (int j = 0; j < levels; j++)
                        {
                            if (j >= ja.Count())
                            {
                                ja.Add(0);
                                // Levels added to a stored chapter also start at -1.
                                s_aLevelStatus[i][j] = -1;
                            }
                            else
                            {
                                s_aLevelStatus[i][j] = (int)ja[j];
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < levels; j++)
                        {
                            s_aLevelStatus[i][j] = (int)ja[j];
                        }
                    }
                }
                else
                {
                    // A chapter that is missing entirely from the stored status starts each level
                    // at 0, so UpdateLevelStatus stores only statuses above 0 for it.
                    int levels = designLevel[i];
                    int[] statusRow = new int[levels];

                    for (int j = 0; j < levels; j++)
                    {
                        statusRow[j] = 0;
                    }
                    s_aLevelStatus.Add(statusRow);
                }
            }
        }
    }

    public void SaveItem(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// Saves the in-memory progress and reloads it, so the arrays come back sized to designLevel.
    /// Row arrays a caller took before the call are replaced by new instances in the lists.
    /// </summary>
    public void RefreshPrefData()
    {
        UpdatePrefData();
        InitPrefData();
    }

    /// <summary>
    /// Writes the total score and the four structures under the keys InitPrefData reads. Best score
    /// and last level are flat arrays, and stars and status are nested with one array per chapter.
    /// It saves whatever is in memory, at whatever length.
    /// </summary>
    private void UpdatePrefData()
    {
        PlayerPrefs.SetInt("lights_total_score", s_iTotalScore);

        JArray jBest = new JArray();
        for (int i = 0; i < s_aBestScore.Length; i++)
        {
            jBest.Add(s_aBestScore[i]);
        }
        PlayerPrefs.SetString("lights_best_score", jBest.ToString());

        JArray jLast = new JArray();
        for (int i = 0; i < s_aLastLevel.Length; i++)
        {
            jLast.Add(s_aLastLevel[i]);
        }
        PlayerPrefs.SetString("lights_last_level", jLast.ToString());

        JArray jStars = new JArray();
        for (int i = 0; i < s_aLevelStars.Count; i++)
        {
            JArray ja = new JArray();
            for (int j = 0; j < s_aLevelStars[i].Length; j++)
            {
                ja.Add(s_aLevelStars[i][j]);
            }

            jStars.Add(ja);
        }
        PlayerPrefs.SetString("lights_level_stars", jStars.ToString());

        JArray jStatus = new JArray();
        for (int i = 0; i < s_aLevelStatus.Count; i++)
        {
            JArray ja = new JArray();
            for (int j = 0; j < s_aLevelStatus[i].Length; j++)
            {
                ja.Add(s_aLevelStatus[i][j]);
            }

            jStatus.Add(ja);
        }
        PlayerPrefs.SetString("lights_level_status", jStatus.ToString());
    }

    /// <summary>
    /// Applies a win for currentChapter and currentLevel: it unlocks the next level, records stars
    /// and status, and then saves and reloads. The three updates must come before RefreshPrefData,
    /// which saves them.
    /// </summary>
    public void UpdateScores()
    {
        UpdateLastLevel();
        UpdateLevelStars();
        UpdateLevelStatus();
        RefreshPrefData();
    }

    private void UpdateLastLevel()
    {
        // Runs only when this win unlocks something new, so replaying an earlier level neither
        // lowers progress nor repeats the events below.
        if (currentLevel + 2 > s_aLastLevel[currentChapter])
        {
            s_aLastLevel[currentChapter] = currentLevel + 2;

            // A milestone falls on every fifth level number from 5 to 120. The event id is 1000
            // plus the level number, so level 25 logs 1025.
            if (currentLevel + 1 == 5 || currentLevel + 1 == 10 || currentLevel + 1 == 15 || currentLevel + 1 == 20 || currentLevel + 1 == 25 || currentLevel + 1 == 30 || currentLevel + 1 == 35 || currentLevel + 1 == 40 || currentLevel + 1 == 45 || currentLevel + 1 == 50 || currentLevel + 1 == 55 || currentLevel + 1 == 60 || currentLevel + 1 == 65 || currentLevel + 1 == 70 || currentLevel + 1 == 75 || currentLevel + 1 == 80 || currentLevel + 1 == 85 || currentLevel + 1 == 90 || currentLevel + 1 == 95 || currentLevel + 1 == 100 || currentLevel + 1 == 105 || currentLevel + 1 == 110 || currentLevel + 1 == 115 || currentLevel + 1 == 120)
            {
                TSAppEventTrackerController.Instance.LogEventBehavior(currentLevel + 1 + 1000, string.Empty, string.Empty, string.Empty);
            }

            TSAppEventTrackerController.Instance.LogEventBehavior(TSAppEventTrackerController.LOG_POST_SCORE, string.Empty, (currentLevel + 1).ToString(), string.Empty);
        }
    }

    /// <summary>
    /// Records 2 stars for the current level and keeps any higher stored value.
    /// </summary>
    private void UpdateLevelStars()
    {
        int[] stars = s_aLevelStars[currentChapter];
        // A zero-length row is rebuilt from designLevel, and the rebuilt row is stored back in the
        // list only when the star value is raised below.
        if (stars.Length == 0 || stars == null)
        {
            int n_levels = designLevel[currentChapter];
            stars = new int[n_levels];

            for (int i = 0; i < n_levels; i++)
            {
                stars[i] = 0;
            }
        }

        // Every win records the fixed value 2.
        int tmpStar = 2;

        if (tmpStar > stars[currentLevel])
        {
            stars[currentLevel] = tmpStar;
            s_aLevelStars[currentChapter] = stars;
        }
    }

    /// <summary>
    /// Logs LOG_LEVEL_END with the status from LevelInfoController, then keeps the highest status
    /// seen for this level. A stored 1 and a new 0 leave 1.
    /// </summary>
    private void UpdateLevelStatus()
    {
        int[] states = s_aLevelStatus[currentChapter];
        if (states.Length == 0 || states == null)
        {
            int n_levels = designLevel[currentChapter];
            states = new int[n_levels];

            for (int i = 0; i < n_levels; i++)
            {
                states[i] = -1;
            }
        }

        int _status = LevelInfoController.instance.GetLevelCoinStatus();
        TSAppEventTrackerController.Instance.LogEventBehavior(TSAppEventTrackerController.LOG_LEVEL_END, string.Empty, (currentLevel + 1).ToString(), _status.ToString());

        if (_status > states[currentLevel])
        {
            states[currentLevel] = _status;
            s_aLevelStatus[currentChapter] = states;
        }
    }

    /// <summary>
    /// Plays the click sound, hides the game, win and lose panels, and returns to the main panel.
    /// </summary>
    public void HomeBtnClick()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        TSUIController.Instance.HideGame();
        TSUIController.Instance.HideWin();
        TSUIController.Instance.HideLose();
        TSUIController.Instance.ShowMain(false);
    }

    /// <summary>
    /// Fades the countdown text to 0 over 0.5 s and starts StartNextBtnClick, whose 0.5 s wait
    /// matches that fade.
    /// </summary>
    public void NextBtnClick()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        GamePanelController.Instance.txt_currCountDown.CrossFadeAlpha(0, 0.5f, false);

        StartCoroutine(StartNextBtnClick());
    }

    private IEnumerator StartNextBtnClick()
    {
        // Moves forward within the chapter only while a later level exists. With 40 levels, index
        // 38 moves to 39, and index 39 goes to the else branch.
        if (currentLevel + 1 < Instance.designLevel[currentChapter])
        {
            Instance.iLoseTimes = 0;
            // Saved moving-block positions are zeroed in place, and the list keeps its length.
            for (int i = 0; i < Instance.list_moveBlock_Vec.Count; i++)
            {
                Instance.list_moveBlock_Vec[i] = new Vector3(0, 0, 0);
            }

            // Incremented before the wait, so currentLevel already names the new level while the
            // fade runs.
            currentLevel++;
            yield return new WaitForSeconds(0.5f);
            // A z of 0 marks the arrow as not aimed yet, which keeps the dotted line hidden in
            // saveArrowPos.
            Instance.arrowRotation.z = 0;
            Instance.is_canTouch = true;

            // InstantiateNewLevel removes the current level object before adding the prefab for
            // the new index.
            Instance.InstantiateNewLevel(currentChapter, currentLevel);

            LevelInfoController.instance.NowMoveBlockPos();
            GamePanelController.Instance.PreciseShot.SetActive(false);
            // Puts the slide object back at x = 300 in its parent's space.
            GamePanelController.Instance.slideObject.GetComponent<RectTransform>().localPosition = new Vector3(300, 0, 0);

            //进入下关时的InGame界面的显示情况；
            TSUIController.Instance.HideWin();

            TSUIController.Instance.HideGoldGroup();

            GamePanelController.Instance.RefreshLevelDisplay();
            // Fades the countdown text back in, reversing the fade that NextBtnClick started.
            GamePanelController.Instance.txt_currCountDown.CrossFadeAlpha(5, 0.5f, false);

            //动态提示跳关信息
            GamePanelController.Instance.GuideToRecommend();

            dottedLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else
        {
            // After the last level, it waits twice the transition animation time before level select
            // opens.
            yield return new WaitForSeconds(Transitioner.Instance._transitionBlockAnimationTime * 2);
            Instance.is_canTouch = true;
            TSUIController.Instance.HideWin();
            // currentLevel is not advanced here, so level select opens at the last level played.
            TSUIController.Instance.ShowLevelSelect(currentLevel);
            TSUIController.Instance.ShowTip(MonoSingleton<LocalizationService>.Instance.GetTextByKey("WantMore"));
        }
    }

    /// <summary>
    /// Reports 1 plus the number of levels across all chapters that hold 2 stars. With 12 cleared
    /// levels it reports 13.
    /// </summary>
    public void ReportScore()
    {
        int score = 1;
        double[] designLevelStatus = new double[Instance.designLevel.Length];
        for (int i = 0; i < Instance.designLevel.Length; i++)
        {
            designLevelStatus[i] = 0;
            for (int j = 0; j < Instance.s_aLevelStars[i].Length; j++)
            {
                if (Instance.s_aLevelStars[i][j] == 2)
                {
                    score++;
                    designLevelStatus[i]++;
                }
            }

            designLevelStatus[i] = designLevelStatus[i] / designLevel[i];
        }
        NorvaZoUtils.Instance.ReportScoreImmediately(score);
    }

    /// <summary>
    /// Replaces the object tagged Level with a fresh copy of levels1[iLevel] under levelParent.
    /// DestroyImmediate removes the old object at once, whereas Destroy waits until the end of the
    /// frame, so a tag lookup later in the same frame does not return it.
    /// </summary>
    public void InstantiateNewLevel(int iChapter, int iLevel)
    {
        DestroyImmediate(GameObject.FindGameObjectWithTag("Level"));

        GameObject go = Instantiate(Instance.levels1[iLevel]);
        // Setting transform.parent keeps the world position, so local position and scale are reset
        // next to fit levelParent.
        go.transform.parent = Instance.levelParent.transform;

        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Counts games only from the third app launch on, since Awake stores StartTimes as 1 on the
    /// first. gameTimes is not saved, so it starts again at 0 on each launch.
    /// </summary>
    public void AddGameStartTimes()
    {
        int storedStartTimes = PlayerPrefs.GetInt("StartTimes", 0);
        if (storedStartTimes > 2)
        {
            ++gameTimes;
        }
    }

    /// <summary>
    /// Ends a level. A win saves progress, may show a success ad and then runs DoWinAction; a loss
    /// logs events, may show a failure ad based on a per-level daily counter and then runs
    /// DoLoseAction. No ad code runs when the no-ads purchase is owned.
    /// </summary>
    public void CheckForWin(bool bIsWin)
    {
        bool hasADS = false;

        // The hint button is enabled again on both outcomes.
        GamePanelController.Instance.btn_UseHint.interactable = true;
        if (bIsWin)
        {
            Instance.UpdateScores();
            loseTime = 0;
            if (!ADSController.Instance.IsNoAdsInAppPurchased())
            {
                //首次登陆的玩家一次也不弹出；
                DateTime firstLoginDate = DateTime.ParseExact(PlayerPrefs.GetString("FirstLoginDate", "19700101"), "yyyyMMdd", CultureInfo.CurrentCulture);
                // True on any day after install. On install day only the interstitial path below
                // can run, never the forced video.
                if (firstLoginDate.DayOfYear < DateTime.Now.DayOfYear || firstLoginDate.Year < DateTime.Now.Year) //每日重置的检查
                {
                    double successAdRate = TSAppEventTrackerController.Instance.GetDoubleRemoteConfigValueByKey("interstitial_success_all");

                    bool showSuccessInterstitialAD = false;
                    // Random.Range with int arguments excludes the maximum, giving 0 to 99. A rate
                    // of 0.3 becomes 30 and passes for rolls 0 to 29, which is 30 percent of wins.
                    int iPercent = UnityEngine.Random.Range(0, 100);
                    if (iPercent < (int)(successAdRate * 100))
                    {
                        showSuccessInterstitialAD = true;
                    }
                    if (showSuccessInterstitialAD)
                    {
                        int iWinCount = 1;
                        DateTime lastWinDate = DateTime.ParseExact(PlayerPrefs.GetString("LastWinDate", "19700101"), "yyyyMMdd", CultureInfo.CurrentCulture);
                        if (lastWinDate.DayOfYear < DateTime.Now.DayOfYear || lastWinDate.Year < DateTime.Now.Year) //每日重置的检查
                        {
                            iWinCount = 1;
                        }
                        else
                        {
                            iWinCount = PlayerPrefs.GetInt("TodayWinCount", 1);
                        }

                        long forcedVideoInterval = TSAppEventTrackerController.Instance.GetLongRemoteConfigValueByKey("rewarded_successforced_A");
                        // With an interval of 3, win counts 1, 4 and 7 take the forced video,
                        // while 2, 3, 5 and 6 take the interstitial. An interval of 1 always
                        // leaves a remainder of 0, so only interstitials show.
                        if (iWinCount % forcedVideoInterval == 1)
                        {
                            if (ADSController.Instance.isADSForceVideoReady())
                            {
                                ADSController.Instance.ShowVideoAds(ADSController.TYPE_WIN_FORCE, "rewarded_successforced");
                                hasADS = true;
                            }
                        }
                        else
                        {
                            //通关播放广告 1
                            TSAppEventTrackerController.Instance.LogEventStaticAds(TSAppEventTrackerController.LOG_STATICADS_ELIGIBLE, "interstitial_success");
                            if (ADSController.Instance.isADSStaticReady())
                            {
                                ADSController.Instance.ShowInterstitialAD(ADSController.TYPE_WIN_STATIC, "interstitial_success");
                                hasADS = true;
                            }
                        }

                        // The count and date move only when the roll passed, so the interval
                        // counts wins that passed the roll, not all wins.
                        iWinCount++;
                        PlayerPrefs.SetInt("TodayWinCount", iWinCount);
                        PlayerPrefs.SetString("LastWinDate", string.Format("{0:yyyyMMdd}", DateTime.Now));
                    }
                }
                else
                {
                    double successAdRate = TSAppEventTrackerController.Instance.GetDoubleRemoteConfigValueByKey("interstitial_success_all");

                    bool showSuccessInterstitialAD = false;
                    int iPercent = UnityEngine.Random.Range(0, 100);
                    if (iPercent < (int)(successAdRate * 100))
                    {
                        showSuccessInterstitialAD = true;
                    }

                    if (showSuccessInterstitialAD)
                    {
                        int iWinCount = 1;

                        iWinCount = PlayerPrefs.GetInt("TodayWinCount", 1);

                        //通关播放广告 1
                        TSAppEventTrackerController.Instance.LogEventStaticAds(TSAppEventTrackerController.LOG_STATICADS_ELIGIBLE, "interstitial_success");
                        if (ADSController.Instance.isADSStaticReady())
                        {
                            ADSController.Instance.ShowInterstitialAD(ADSController.TYPE_WIN_STATIC, "interstitial_success");
                            hasADS = true;
                        }

                        iWinCount++;
                        PlayerPrefs.SetInt("TodayWinCount", iWinCount);
                        PlayerPrefs.SetString("LastWinDate", string.Format("{0:yyyyMMdd}", DateTime.Now));
                    }
                }
            }
            // When an ad was requested, the win action waits 0.5 s. Invoke finds DoWinAction by
            // its name string, so that method must keep its name.
            if (hasADS)
            {
                Invoke("DoWinAction", 0.5f);
            }
            else
            {
                DoWinAction();
            }
        }
        else
        {
            loseTime++;
            TSAppEventTrackerController.Instance.LogEventBehavior(TSAppEventTrackerController.LOG_LEVEL_END, string.Empty, (currentLevel + 1).ToString(), (-2).ToString());
            // Level-lose events are logged only for level numbers below 122.
            if (currentLevel + 1 < 122)
            {
                TSAppEventTrackerController.Instance.LogEventBehavior(TSAppEventTrackerController.LOG_LEVEL_LOSE, string.Empty, (currentLevel + 1).ToString(), (-2).ToString());
            }
            if (!ADSController.Instance.IsNoAdsInAppPurchased())
            {
                bool showFailureInterstitialAD = false;
                int iCurLevel = Instance.currentLevel;
                int iLoseCount = -1;

                // Lose counters are kept per level index, not per chapter, under keys ending in
                // that index.
                DateTime lastLoseDate = DateTime.ParseExact(PlayerPrefs.GetString("LastLoseDate" + iCurLevel, "19700101"), "yyyyMMdd", CultureInfo.CurrentCulture);

                // One roll from 0 to 99 serves whichever rate branch runs below.
                int iPercent = UnityEngine.Random.Range(0, 100);
                // The first loss of the day on this level uses the first-failure rate.
                if (lastLoseDate.DayOfYear < DateTime.Now.DayOfYear || lastLoseDate.Year < DateTime.Now.Year) //每日重置的检查
                {
                    iLoseCount = 1;
                    double failureAdRate = TSAppEventTrackerController.Instance.GetDoubleRemoteConfigValueByKey("interstitial_failure_first");

                    if (iPercent < (int)(failureAdRate * 100))
                    {
                        showFailureInterstitialAD = true;
                    }
                    if (showFailureInterstitialAD)
                    {
                        TSAppEventTrackerController.Instance.LogEventStaticAds(TSAppEventTrackerController.LOG_STATICADS_ELIGIBLE, "interstitial_failure");
                        if (ADSController.Instance.isADSStaticReady())
                        {
                            ADSController.Instance.ShowInterstitialAD(ADSController.TYPE_LOSE_1, "interstitial_failure");
                            hasADS = true;
                        }
                    }
                }
                else
                {
                    iLoseCount = PlayerPrefs.GetInt("TodayLoseCount" + iCurLevel, 1);
                    // The second and third losses of the day use the second-failure rate, and
                    // later ones use the others rate: 1 first, 2 and 3 second, 4 and up others.
                    if (iLoseCount == 2 || iLoseCount == 3)
                    {
                        double failureAdRate = TSAppEventTrackerController.Instance.GetDoubleRemoteConfigValueByKey("interstitial_failure_second");

                        if (iPercent < (int)(failureAdRate * 100))
                        {
                            showFailureInterstitialAD = true;
                        }

                        if (showFailureInterstitialAD)
                        {
                            TSAppEventTrackerController.Instance.LogEventStaticAds(TSAppEventTrackerController.LOG_STATICADS_ELIGIBLE, "interstitial_failure");
                            if (ADSController.Instance.isADSStaticReady())
                            {
                                ADSController.Instance.ShowInterstitialAD(ADSController.TYPE_LOSE_2_3, "interstitial_failure");
                                hasADS = true;
                            }
                        }
                    }
                    else
                    {
                        double failureAdRate = TSAppEventTrackerController.Instance.GetDoubleRemoteConfigValueByKey("interstitial_failure_others");

                        if (iPercent < (int)(failureAdRate * 100))
                        {
                            showFailureInterstitialAD = true;
                        }

                        if (showFailureInterstitialAD)
                        {
                            TSAppEventTrackerController.Instance.LogEventStaticAds(TSAppEventTrackerController.LOG_STATICADS_ELIGIBLE, "interstitial_failure");
                            if (ADSController.Instance.isADSStaticReady())
                            {
                                ADSController.Instance.ShowInterstitialAD(ADSController.TYPE_LOSE_MORE, "interstitial_failure");
                                hasADS = true;
                            }
                        }
                    }
                }

                // Unlike wins, the lose count and date move forward on every loss, whether or not
                // the roll passed or an ad showed.
                iLoseCount++;
                PlayerPrefs.SetInt("TodayLoseCount" + iCurLevel, iLoseCount);
                PlayerPrefs.SetString("LastLoseDate" + iCurLevel, string.Format("{0:yyyyMMdd}", DateTime.Now));
            }

            if (hasADS)
            {
                // Delayed by name through Invoke in the same way as DoWinAction, giving a
                // requested ad 0.5 s to start.
                Invoke("DoLoseAction", 0.5f);
            }
            else
            {
                DoLoseAction();
            }
        }
    }

    private void DoWinAction()
    {
        // The cheer sound plays before the game panel runs its win handling.
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CHEER);
        GamePanelController.Instance.DoWinAction();
    }

    private void DoLoseAction()
    {
        GamePanelController.Instance.DoLoseAction();
    }

    /// <summary>
    /// Places the aiming dotted line at the arrow. The line starts hidden and is turned on only
    /// when arrowRotation.z is nonzero. With a hint in use it tweens to LevelInfoController's
    /// HintRotation over 0.9 s; without one it shows only when bUseAimAt is 1 and copies
    /// arrowRotation directly.
    /// </summary>
    public void saveArrowPos()
    {
        dottedLine.SetActive(false);
        //提示虚线
        if (isUseHint)
        {
            if (Instance.arrowRotation.z != 0)
            {
                dottedLine.SetActive(true);
            }
            // The tween also runs when z is 0 and the line stays hidden.
            iTween.RotateTo(dottedLine, iTween.Hash("rotation", new Vector3(0, 0, LevelInfoController.instance.HintRotation), "easetype", iTween.EaseType.easeInOutSine, "time", 0.9f));//动态线
        }
        else
        {

            if (FunctionSwitchController.Instance.bUseAimAt == 1)
            {
                if (Instance.arrowRotation.z != 0)
                {
                    dottedLine.SetActive(true);
                }
            }
            else
            {
                dottedLine.SetActive(false);
            }
            dottedLine.transform.localRotation = Instance.arrowRotation;
        }

        // The position is set on every path, so the line follows the arrow even while hidden.
        dottedLine.transform.position = Instance.arrow.transform.position;
    }

    /// <summary>
    /// Adds to the chosen counter, saves it, and shows a tip. The tip's localization key is the
    /// prop name with an s added when count is above 1, so 3 sublines uses Sublines with 3.
    /// </summary>
    public void AddPropCount(PropType propType, int count)
    {
        string strPropText = string.Empty;
        switch (propType)
        {
            case PropType.PROP_SUBLINE:
                SubLineCount = SubLineCount + count;
                PlayerPrefs.SetInt("SubLineCount", SubLineCount);
                strPropText = "Subline";
                break;
            case PropType.PROP_ACCURATE:
                AccurateCount = AccurateCount + count;
                PlayerPrefs.SetInt("AccurateCount", AccurateCount);
                strPropText = "Accurate";
                break;
            default:
                TSUIController.Instance.ShowTip("please check prop type!");
                break;
        }

        if (count > 1)
        {
            TSUIController.Instance.ShowTip(MonoSingleton<LocalizationService>.Instance.GetTextByKey_1(strPropText + "s", count.ToString()));
        }
        else
        {
            TSUIController.Instance.ShowTip(MonoSingleton<LocalizationService>.Instance.GetTextByKey_1(strPropText, count.ToString()));
        }
    }

    /// <summary>
    /// Subtracts only when count is positive and no more than the stock; otherwise the counter is
    /// unchanged and a tip shows. Removing 2 from 2 leaves 0, and removing 3 from 2 is refused.
    /// </summary>
    public void SubPropCount(PropType propType, int count)
    {
        switch (propType)
        {
            case PropType.PROP_SUBLINE:
                if (SubLineCount >= count && count > 0)
                {
                    SubLineCount = SubLineCount - count;
                    PlayerPrefs.SetInt("SubLineCount", SubLineCount);
                }
                else
                {
                    TSUIController.Instance.ShowTip("prop count not enough!");
                }
                break;
            case PropType.PROP_ACCURATE:
                if (AccurateCount >= count && count > 0)
                {
                    AccurateCount = AccurateCount - count;
                    PlayerPrefs.SetInt("AccurateCount", AccurateCount);
                }
                else
                {
                    TSUIController.Instance.ShowTip("prop count not enough!");
                }
                break;
            default:
                TSUIController.Instance.ShowTip("please check prop type!");
                break;
        }
    }

    /// <summary>
    /// Adds hints and saves them. The tip key becomes GetHints when count is above 1 and GetHint
    /// otherwise, and the game panel's hint text is refreshed only while that panel is active.
    /// </summary>
    public void AddHintCount(int count)
    {
        HintCount = HintCount + count;
        PlayerPrefs.SetInt("HintCount", HintCount);

        if (count > 1)
        {
            TSUIController.Instance.ShowTip(MonoSingleton<LocalizationService>.Instance.GetTextByKey_1("GetHints", count.ToString()));
        }
        else
        {
            TSUIController.Instance.ShowTip(MonoSingleton<LocalizationService>.Instance.GetTextByKey_1("GetHint", count.ToString()));
        }

        if (TSUIController.Instance.gamePanel.activeInHierarchy)
        {
            GamePanelController.Instance.RefreshHintText();
        }

    }

    public void SubHintCount(int count)
    {
        // Subtracts when at least one hint remains, and the result is saved right away.
        if (HintCount > 0)
        {
            HintCount = HintCount - count;
            PlayerPrefs.SetInt("HintCount", HintCount);
        }

        if (TSUIController.Instance.gamePanel.activeInHierarchy)
        {
            GamePanelController.Instance.RefreshHintText();
        }
    }

    /// <summary>
    /// Reads from PlayerPrefs rather than the fields; Add/SubPropCount write both together, so the
    /// two agree after those calls. Unknown types show a tip and return 0.
    /// </summary>
    public int GetPropCountByType(PropType pt)
    {
        int propCount = 0;
        switch (pt)
        {
            case PropType.PROP_SUBLINE:
                propCount = PlayerPrefs.GetInt("SubLineCount", 0);
                break;
            case PropType.PROP_ACCURATE:
                propCount = PlayerPrefs.GetInt("AccurateCount", 0);
                break;
            default:
                TSUIController.Instance.ShowTip("get prop count error,please check prop type!");
                break;
        }
        return propCount;
    }

    public void AddGoldCount(int count)
    {
        GoldCount += count;
        // The final value is written first, and then JumpNumber animates the label from the old
        // total GoldCount - count up to it.
        txt_GoldText.text = GoldCount.ToString();
        StartCoroutine(JumpNumber(txt_GoldText, GoldCount - count, count, ADD));
        PlayerPrefs.SetInt("GoldCount", GoldCount);

        #region 五角星的动效
        // The collect effect is scaled by tier. 50 gives 10 items at 5, 250 gives 25 at 10, 600
        // gives 10 at 60, and 2000 gives 20 at 100.
        if (count < 100)//0-99范围
        {
            CollectingEffectController.Instance.CollectItem(count / 5, 5, GameDataController.Instance.themeColors[THEME_TYPE][8]);//从0开始，5的级别
        }
        else if (count >= 100 && count < 300)
        {
            CollectingEffectController.Instance.CollectItem(count / 10, 10, GameDataController.Instance.themeColors[THEME_TYPE][8]);//从100开始，10的级别
        }
        else if (count >= 300 && count < 1000)
        {
            CollectingEffectController.Instance.CollectItem(count / 60, 60, GameDataController.Instance.themeColors[THEME_TYPE][8]);
        }
        else if (count >= 1000 && count < 4000)
        {
            CollectingEffectController.Instance.CollectItem(count / 100, 100, GameDataController.Instance.themeColors[THEME_TYPE][8]);
        }
        else if (count >= 4000 && count < 10000)
        {
            // From 4000 to 9999 the item count is count / 200 while the second argument is 100, so
            // 5000 gives 25. Counts of 10000 or more spawn no effect.
            CollectingEffectController.Instance.CollectItem(count / 200, 100, GameDataController.Instance.themeColors[THEME_TYPE][8]);
        }
        #endregion

        // Schedules removal of the spawned effect objects.
        StartCoroutine(deletCollectingEffect());
    }

    /// <summary>
    /// Counts the label up or down over 99 frames in steps of amount/100, then snaps to the exact
    /// total. For example, start 500 and amount 50 step by 0.5 and finish on 550. The text stays
    /// scaled to 1.3 until the last frame.
    /// </summary>
    public IEnumerator JumpNumber(Text textObject, double start, double amount, bool isAdd)
    {
        double result = 0.0;
        // Each of the 99 frames below adds one hundredth of the amount.
        double delta = (amount / 100.0);
        result = 0.0;
        for (int i = 0; i < 99; i++)
        {
            result = result + delta;

            if (isAdd)
            {
                // Math.Round defaults to rounding halves to even, so 0.5 shows 0, 1.5 shows 2 and
                // 2.5 shows 2, and the label can hold a value for two frames.
                textObject.text = (start + Math.Round(result, 0)).ToString();
            }
            else
            {
                textObject.text = (start - Math.Round(result, 0)).ToString();
            }

            textObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            // Yielding a value that is not a Unity yield instruction waits one frame.
            yield return 1;
        }

        // The last frame uses the full amount, so the label ends on start ± amount whatever
        // rounding happened on the way.
        result = amount;
        if (isAdd)
        {
            textObject.text = (start + Math.Round(result, 0)).ToString();
        }
        else
        {
            textObject.text = (start - Math.Round(result, 0)).ToString();
        }

        textObject.transform.localScale = Vector3.one;

    }

    //Normal type
    public void AddGoldCollectIPositionType(Vector3 pos, int count)
    {
        // Unlike AddGoldCount, this saves the gold before updating the label.
        GoldCount += count;
        PlayerPrefs.SetInt("GoldCount", GoldCount);

        txt_GoldText.text = GoldCount.ToString();
        StartCoroutine(JumpNumber(txt_GoldText, GoldCount - count, count, ADD));
        if (count > 5)
        {
            // 500 gives 10 items with a third argument of 10.
            if (count == 500)
            {
                CollectingEffectController.Instance.CollectItemAtPosition(count / 50, pos, (count / 50), GameDataController.Instance.themeColors[THEME_TYPE][8]);
            }
            else
            {
                // Amounts above 5 other than 500 give count / 5 items, so 50 gives 10 items.
                CollectingEffectController.Instance.CollectItemAtPosition(count / 5, pos, 5, GameDataController.Instance.themeColors[THEME_TYPE][8]);//五角星的形成移动
            }
        }
        else
        {
            // An amount of 5 or less gives count items, so 3 gives 3 items with a third argument
            // of 3.
            CollectingEffectController.Instance.CollectItemAtPosition(count, pos, count, GameDataController.Instance.themeColors[THEME_TYPE][8]);
        }

        StartCoroutine(deletCollectingEffect());
    }

    /// <summary>
    /// After 10 s, destroys every child of GemPopupPoint, including effects started by later calls.
    /// Destroy is deferred to the end of the frame, so childCount stays fixed during the loop and
    /// indexing by i reaches each child.
    /// </summary>
    IEnumerator deletCollectingEffect()
    {
        yield return new WaitForSeconds(10f);
        for (int i = 0; i < GemPopupPoint.transform.childCount; i++)
        {
            GameObject go = GemPopupPoint.transform.GetChild(i).gameObject;
            Destroy(go);
        }
    }

    /// <summary>
    /// Spends gold only when enough is held, so spending exactly the balance leaves 0. Otherwise
    /// the balance is unchanged and the Uncoin tip shows.
    /// </summary>
    public void SubGoldCount(int count)
    {
        if (GoldCount >= count)
        {
            GoldCount = GoldCount - count;
            txt_GoldText.text = GoldCount.ToString();
            // The animation counts down from the old total GoldCount + count to the new value.
            StartCoroutine(JumpNumber(txt_GoldText, GoldCount + count, count, SUB));
            PlayerPrefs.SetInt("GoldCount", GoldCount);
            // Reads back the value that was just saved.
            GoldCount = PlayerPrefs.GetInt("GoldCount", 0);
        }
        else
        {
            TSUIController.Instance.ShowTip(MonoSingleton<LocalizationService>.Instance.GetTextByKey("Uncoin"));
        }
    }

    public void RefreshGoldText()
    {
        txt_GoldText.text = GoldCount.ToString();
    }

    /// <summary>
    /// Steps the label down by 10 every 0.1 s for count / 10 steps from GoldCount. A count of 35
    /// gives 3 steps and ends at GoldCount - 30.
    /// </summary>
    IEnumerator SubGoldAnim(int count)
    {
        for (int i = 1; i <= count / 10; i++)
        {
            yield return new WaitForSeconds(0.1f);
            txt_GoldText.text = (GoldCount - (i * 10)).ToString();
        }
    }

    public void AddVideoWatchedCount(int count, int type = 0)
    {
    }

    /// <summary>
    /// Uses one free video and pays HINT_COIN gold, with the effect starting at this object's
    /// position.
    /// </summary>
    public void WatchFreeVideo()
    {
        SubFreeVideoCount();
        AddGoldCollectIPositionType(transform.position, HINT_COIN);
    }

    /// <summary>
    /// Reads the stored count, lowers it by one without going below 0, and stamps today as
    /// FreeCoinReset. Awake compares that stamp on a later launch to refill the count to 5.
    /// </summary>
    public void SubFreeVideoCount()
    {
        i_FreeCoinTime = GetFreeCoinTime();
        if (i_FreeCoinTime > 0)
        {
            i_FreeCoinTime--;
        }
        else
        {
            i_FreeCoinTime = 0;
        }

        PlayerPrefs.SetInt("FreeCoinTime", i_FreeCoinTime);

        i_FreeCoinReset = string.Format("{0:yyyyMMdd}", DateTime.Now);
        PlayerPrefs.SetString("FreeCoinReset", i_FreeCoinReset);
    }

    public int GetFreeCoinTime()
    {
        // The default of 0 applies only if FreeCoinTime was never written, and Awake writes it on
        // every launch.
        return PlayerPrefs.GetInt("FreeCoinTime", 0);
    }
}
