// Aim and shoot, the ball in play, win, lose, hints; then the rules they rest on (the launcher's clamp,
// GetLevelCoinStatus, the save merge in InitPrefData, CheckForWin's ad branches, gold and prop spending limits).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Heyzap;
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Every access reads the current instance, so it follows each new launch.
    /// </summary>
    static GameManager Gm { get { return GameManager.Instance; } }
    /// <summary>
    /// The launcher is looked up by tag on each access, so it always refers to the current scene's
    /// object.
    /// </summary>
    static BallController Launcher { get { return GameObject.FindGameObjectWithTag("BallController").GetComponent<BallController>(); } }
    static string Loc(string key) { return MonoSingleton<LocalizationService>.Instance.GetTextByKey(key); }
    /// <summary>
    /// Whitespace and line breaks are stripped so the saved arrays compare as compact strings.
    /// </summary>
    static string Save(string key) { return PlayerPrefs.GetString(key).Replace(" ", "").Replace("\n", "").Replace("\r", ""); }

    /// <summary>A launch that opens the given level from the main menu (the last unlocked one) and ends the launcher's entry animation.</summary>
    static Launch At(int level, Action before = null, bool entered = true)
    {
        // The saved last level decides which level btn_StartBtn opens. before runs inside
        // beforeStart, once the save folder is set.
        var g = new Launch(null, d => { PlayerPrefs.SetString("lights_last_level", "[" + level + "]"); if (before != null) before(); });
        g.Run("tap btn_StartBtn", "wait 3");
        // "anim Launcher showMsg" ends the entry animation. With entered false, the launcher stays
        // in its pre-entry state.
        if (entered) g.Run("anim Launcher showMsg");
        return g;
    }

    [Fact]
    public void DragAimsFiresMovesBlockAndSlides()
    {
        var g = At(2);
        g.Run("drag 100 100 300 300 BlockArea", "drag 0 0 -200 0 SlideBlock");
        Assert.Equal(10f, Launcher.transform.eulerAngles.z, 1);
        Assert.True(Gm.arrow.activeSelf);
        Vector3 moved = GameObject.Find("BlockArea").transform.position;
        // Dragging BlockArea by (200, 200) leaves it at (740, 1060), the position the restart must
        // restore.
        Assert.Equal(new Vector3(740, 1060, 0), moved);

        // The release point is (60, -160) from the launcher's pivot at (540, 360). atan(60 / 160)
        // is about 20.6 degrees, the angle the shot leaves at.
        g.Run("drag 540 360 600 200");
        Assert.Equal(20.6f, Launcher.transform.eulerAngles.z, 1);
        // Releasing spawns the ball, hides the arrow and collapses the sight area's scale to zero.
        Assert.NotNull(GameObject.FindGameObjectWithTag("PlayerTrigger"));
        Assert.False(Gm.arrow.activeSelf);
        Assert.Equal(Vector3.zero, LevelInfoController.instance.obj_SightareaMax.transform.localScale);

        // Touching a saw loses. Restart puts the moved block back and lets the launcher be dragged
        // again.
        g.Run("touch Block_sawtooth_collider", "wait 2", "tap losePanel/RestartBtn", "wait 3");
        Assert.Equal(moved, GameObject.Find("BlockArea").transform.position);
        Assert.True(Launcher.canDragAndRelease);
        g.NoExceptions();
    }

    [Fact]
    public void CoinsMagnetSwitchBlocksAndEndPoint()
    {
        var g = At(2);
        g.Run("drag 540 360 600 200", "touch Magnet");
        // The coin's distance to the ball is taken before the magnet acts, so the pull can be
        // measured.
        Transform coin = GameObject.FindGameObjectWithTag("Coin").transform, ball = GameObject.FindGameObjectWithTag("PlayerTrigger").transform;
        float far = Vector3.Distance(coin.position, ball.position);
        g.Run("wait 0.2");
        Assert.True(Vector3.Distance(coin.position, ball.position) < far - 100);

        g.Run("touch Coin", "touch Switch", "wait 1");
        // In these tests, -1 means no coin collected, 0 the first, 1 the second and 2 both.
        // Touching the level's coin gives 0.
        Assert.Equal(0, LevelInfoController.instance.GetLevelCoinStatus());
        Assert.False(GameObject.Find("Switch").GetComponent<Collider2D>().enabled);
        Assert.False(GameObject.Find("NormalArea").GetComponent<Collider2D>().enabled);
        // A round switch fades its collider off and on again.
        SwitchProperty round = GameObject.Find("Switch").GetComponent<SwitchProperty>();
        // The box collider is replaced with a circle collider so the round-switch case is
        // exercised.
        UnityEngine.Object.DestroyImmediate(round.GetComponent<BoxCollider2D>());
        CircleCollider2D circle = round.gameObject.AddComponent<CircleCollider2D>();
        round.ChangeAlphaMin();
        g.Run("wait 1");
        Assert.False(circle.enabled);
        round.ChangeAlphaMax();
        g.Run("wait 1");
        Assert.True(circle.enabled);
        g.Run("touch EndPoint", "wait 1");
        Assert.True(TSUIController.Instance.winPanel.activeSelf);
        g.NoExceptions();

        // Level 3's fading saws, then level 4's fading reflector: turned off and on during the pause at the
        // faintest, they wait for the pending switch.
        g = At(3);
        // Disabling and re-enabling the fader during its pause at the faintest leaves the alpha
        // unchanged for 0.3 s.
        BlockSawtoothFading sawFader = GameObject.Find("SawBlock").GetComponent<BlockSawtoothFading>();
        float sawAlpha = sawFader.obj_BlockReflect.GetComponent<UnityEngine.UI.Image>().color.a;
        sawFader.enabled = false;
        sawFader.enabled = true;
        g.Run("wait 0.3");
        Assert.Equal(sawAlpha, sawFader.obj_BlockReflect.GetComponent<UnityEngine.UI.Image>().color.a);
        // Level 4: the moving block and the fading reflector run on their own.
        g = At(4);
        Transform mover = GameObject.Find("MovingBlock").transform;
        UnityEngine.UI.Image reflector = GameObject.Find("ReflectBlock").GetComponent<UnityEngine.UI.Image>();
        Vector3 at = mover.position;
        float alpha = reflector.color.a;
        // The reflector starts faint with its collider off. After 2.2 more seconds it is brighter
        // and its collider is on.
        Assert.False(reflector.GetComponent<Collider2D>().enabled);
        reflector.GetComponent<BlockReflectFading>().enabled = false;
        reflector.GetComponent<BlockReflectFading>().enabled = true;
        g.Run("wait 0.3");
        Assert.Equal(alpha, reflector.color.a);
        g.Run("wait 2.2");
        Assert.NotEqual(at, mover.position);
        Assert.True(reflector.color.a > alpha && reflector.GetComponent<Collider2D>().enabled);
        // Level 5: its saws show only after the switch; a saw then loses.
        g = At(5);
        // Level 5's saws appear only once the switch is touched, and one then ends the shot as a
        // loss.
        g.Run("drag 540 360 600 200", "touch Switch", "touch Block_sawtooth_collider", "wait 1");
        Assert.True(TSUIController.Instance.losePanel.activeSelf);
        g.NoExceptions();
    }

    [Fact]
    public void WinSavesPaysAndMovesOn()
    {
        var g = At(5);
        // Winning level 5 with its coin saves last level 6, two stars and status 0 for the first
        // coin. Gold goes from 500 to 510.
        g.Run("drag 540 360 600 200", "touch Coin", "touch EndPoint", "wait 4");
        Assert.Equal("[6]", Save("lights_last_level"));
        Assert.Equal("[[0,0,0,0,2]]", Save("lights_level_stars"));
        Assert.Equal("[[-1,-1,-1,-1,0]]", Save("lights_level_status"));
        WinPanelController win = TSUIController.Instance.winPanel.GetComponent<WinPanelController>();
        Assert.Equal(2, win.img_Stars.Count(i => i.gameObject.activeSelf));
        Assert.True(win.PassIcon[1].transform.localScale.x > 2);
        Assert.Equal(510, Gm.GoldCount);

        g.Run("tap btn_RestartBtn", "wait 3");
        Assert.False(TSUIController.Instance.winPanel.activeSelf);
        Assert.True(Launcher.canDragAndRelease);
        // A replay won without the coin keeps the saved status at 0. Next, after the final level,
        // leads to the level select with the WantMore tip.
        g.Run("anim Launcher showMsg", "drag 540 360 600 200", "touch EndPoint", "wait 4", "tap btn_NextBtn", "wait 3");
        Assert.Equal("[[-1,-1,-1,-1,0]]", Save("lights_level_status"));
        Assert.True(TSUIController.Instance.levelSelectPanel.activeSelf);
        Assert.Equal(Loc("WantMore"), TSUIController.Instance.tipPanel.GetComponent<TipPanelController>().txt_TipText.text);
        g.NoExceptions();
    }

    [Fact]
    public void LoseCountsStreaksRestartsAndSkips()
    {
        var g = At(3);
        LosePanelController lose = TSUIController.Instance.losePanel.GetComponent<LosePanelController>();
        // Each loss adds one to TodayLoseCount2, so the i-th loss leaves it at i + 1. The first
        // loss draws its text from loseStr1, later ones from loseStr2, and the skip button grows
        // to full size from the fourth loss.
        for (int i = 1; i <= 4; i++)
        {
            if (i > 1) g.Run("tap losePanel/RestartBtn", "wait 2", "anim Launcher showMsg");
            g.Run("drag 540 360 600 200", "touch FireEmitter", "wait 1");
            Assert.Equal(i + 1, PlayerPrefs.GetInt("TodayLoseCount2"));
            Assert.Contains(lose.m_loseText.text, (i == 1 ? lose.loseStr1 : lose.loseStr2).Select(Loc));
            Assert.Equal(i > 3 ? Vector3.one : Vector3.zero, lose.showBtns[1].transform.localScale);
        }
        // Skipping costs all 500 gold. It saves stars 1 for level 3 and last level 4, and leaves
        // currentLevel at 3.
        g.Run("tap losePanel SkipBtnClick", "wait 1", "tap yesBtn", "wait 3");
        Assert.Equal(0, Gm.GoldCount);
        Assert.Equal(3, Gm.currentLevel);
        Assert.Equal("[4]", Save("lights_last_level"));
        Assert.Equal("[[0,0,1,0,0]]", Save("lights_level_stars"));

        // The lose panel's back button leads to the level select and closes the lose panel.
        g.Run("anim Launcher showMsg", "drag 540 360 600 200", "touch Block_sawtooth_collider", "wait 1", "tap losePanel/BackBtn", "wait 2");
        Assert.True(TSUIController.Instance.levelSelectPanel.activeSelf);
        Assert.False(TSUIController.Instance.losePanel.activeSelf);
        g.NoExceptions();
    }

    [Fact]
    public void HintNarrowsAimAndAimLineShows()
    {
        var g = At(4);
        // The hint costs 100 gold. It narrows the aim to a 30-degree band, and the band must
        // contain 45 degrees between 10 and 25 degrees above its lower edge.
        g.Run("tap btn_UseHint", "wait 1");
        Assert.Equal(400, Gm.GoldCount);
        float min = LevelInfoController.instance.obj_SightareaMin.transform.eulerAngles.z;
        float max = LevelInfoController.instance.obj_SightareaMax.transform.eulerAngles.z;
        Assert.Equal(30f, max - min, 1);
        Assert.InRange(45f, min + 10, min + 25);

        // The aim line costs 25 gold (400 to 375) and is drawn at 45 degrees.
        g.Run("drag 600 200 660 220", "touch Block_sawtooth_collider", "wait 1", "tap losePanel/RestartBtn", "wait 3", "tap SublineBtn", "wait 1");
        Assert.Equal(375, Gm.GoldCount);
        Assert.True(Gm.dottedLine.activeSelf);
        Assert.Equal(45f, Gm.dottedLine.transform.eulerAngles.z, 1);
        g.NoExceptions();
    }

    // ---------------------------------------------------------------- rules

    static Vector2 Touch(float angle)
    {
        // Returns the point 200 px from the pivot at (540, 360) at the given angle. 0 gives (540,
        // 160), 30 gives about (640, 187) and 90 gives (740, 360).
        float r = angle * Mathf.Deg2Rad;
        return new Vector2(540 + 200 * Mathf.Sin(r), 360 - 200 * Mathf.Cos(r));
    }

    /// <summary>Presses where the launcher would point at the first angle and drags through the others, not letting go.</summary>
    static float Turn(params float[] angles)
    {
        // The first angle goes through DragStart and the rest through Draging. There is no
        // release, so nothing is fired.
        BallController bc = Launcher;
        for (int i = 0; i < angles.Length; i++)
        {
            Input.SetMousePosition(Touch(angles[i]));
            if (i == 0) bc.DragStart(); else bc.Draging();
        }
        return bc.transform.eulerAngles.z;
    }

    [Fact]
    public void LauncherClampsHalfADegreePastItsRange()
    {
        // Before the entry animation ends, the aim turns to 30 degrees unclamped and the arrow
        // stays hidden.
        At(1, null, false);
        Assert.Equal(30f, Turn(10, 30), 1);
        Assert.False(Gm.arrow.activeSelf);
        Launcher.SendMessage("showMsg");
        // After entry, level 1's range clamps at plus or minus 45 degrees with half a degree of
        // slack. Turning to 60 gives 45.5, and -60 gives 314.5, which is -45.5.
        Assert.Equal(45.5f, Turn(40, 60), 1);
        Assert.Equal(314.5f, Turn(-40, -60), 1);
        Assert.Equal(30f, Turn(10, 30), 1);
        Assert.True(Gm.arrow.activeSelf);
        Assert.Equal(30f, Gm.arrow.transform.eulerAngles.z, 1);

        At(4);
        // Level 4's range is 10 to 80 degrees with the same slack. 100 gives 80.5, and 5 or -10
        // gives 9.5.
        Assert.Equal(80.5f, Turn(70, 100), 1);
        Assert.Equal(9.5f, Turn(20, 5), 1);
        Assert.Equal(9.5f, Turn(20, -10), 1);
    }

    [Fact]
    public void CoinStatusAndSaveMerge()
    {
        // Stars saved for more levels than there are are cut; status saved for fewer is padded with -1.
        var g = At(1, () =>
        {
            // Seven stars for five levels are cut to five. Two statuses are padded with -1 to
            // five.
            PlayerPrefs.SetString("lights_level_stars", "[[2,1,2,2,2,2,2]]");
            PlayerPrefs.SetString("lights_level_status", "[[1,2]]");
        }, false);
        Assert.Equal(new[] { 2, 1, 2, 2, 2 }, Gm.s_aLevelStars[0]);
        Assert.Equal(new[] { 1, 2, -1, -1, -1 }, Gm.s_aLevelStatus[0]);
        // Refreshing twice writes the same padded status, so the merge is stable.
        Gm.RefreshPrefData();
        Gm.RefreshPrefData();
        Assert.Equal("[[1,2,-1,-1,-1]]", Save("lights_level_status"));

        // Level 1's saved status 1: its second coin shows collected.
        LevelInfoController level = LevelInfoController.instance;
        Assert.Equal(1, level.GetLevelCoinStatus());
        // Removing the first coin's child makes both coins count as collected, giving status 2.
        UnityEngine.Object.DestroyImmediate(level.obj_Coins[0].transform.GetChild(0).gameObject);
        Assert.Equal(2, level.GetLevelCoinStatus());
        g = At(2, null, false);
        // Level 2 has no saved status, so no coin shows collected.
        Assert.Equal(-1, LevelInfoController.instance.GetLevelCoinStatus());

        // A save from before a second chapter was added: a win there unlocks its next level.
        Gm.designLevel = new[] { 5, 5 };
        // With a second chapter of five levels added, the merge extends the save. A win recorded
        // in chapter 1 then saves last level 3 there while chapter 0 keeps 2.
        Gm.RefreshPrefData();
        Gm.currentChapter = 1;
        Gm.UpdateScores();
        Assert.Equal("[2,3]", Save("lights_last_level"));
    }

    static void Odds(string key, double value)
    {
        // The private remote defaults dictionary is written by reflection. In the tests below, 1
        // makes the ad show and 0 makes it not.
        FieldInfo f = typeof(TSAppEventTrackerController).GetField("defaultRemoteDic", BindingFlags.Instance | BindingFlags.NonPublic);
        ((Dictionary<string, object>)f.GetValue(TSAppEventTrackerController.Instance))[key] = value;
    }

    /// <summary>Ends the level with an ad of each kind ready; says which ad showed.</summary>
    static string End(bool win)
    {
        // The timeouts are set and both ad kinds are fetched so each is ready. Only an ad shown
        // during CheckForWin is reported, and "none" otherwise.
        ADSController.Instance.timeout_interstitial_all = 100;
        ADSController.Instance.timeout_forcedvideo_all = 400;
        HZInterstitialAd.Fetch();
        HZIncentivizedAd.Fetch();
        int shown = HeyzapAds.Shown.Count;
        Gm.CheckForWin(win);
        return HeyzapAds.Shown.Count > shown ? HeyzapAds.Shown.Last() : "none";
    }

    [Fact]
    public void CheckForWinAdsByOddsAndDailyCounters()
    {
        At(5, null, false);
        // Last level 6 marks every level of chapter 0 as passed.
        Gm.s_aLastLevel[0] = 6;
        string today = DateTime.Now.ToString("yyyyMMdd");
        // First day: the success odds alone.
        Assert.Equal("interstitial", End(true));
        // The first day's win shows an interstitial and takes TodayWinCount to 2. With odds 0, the
        // next win shows nothing and leaves the count at 2.
        Assert.Equal(2, PlayerPrefs.GetInt("TodayWinCount"));
        Odds("interstitial_success_all", 0);
        Assert.Equal("none", End(true));
        Assert.Equal(2, PlayerPrefs.GetInt("TodayWinCount"));
        // Later days: the first win of the day tries the forced video, the next an interstitial.
        Odds("interstitial_success_all", 1);
        PlayerPrefs.SetString("FirstLoginDate", "20000101");
        PlayerPrefs.SetString("LastWinDate", "20000101");
        // On a later day, the first win of the day plays the forced video. LastWinDate becomes
        // today and the count stays 2, and the next win shows an interstitial and counts 3.
        Assert.Equal("incentivized", End(true));
        Assert.Equal(2, PlayerPrefs.GetInt("TodayWinCount"));
        Assert.Equal(today, PlayerPrefs.GetString("LastWinDate"));
        Assert.Equal("interstitial", End(true));
        Assert.Equal(3, PlayerPrefs.GetInt("TodayWinCount"));

        // Losses: first of the day, second or third, and later ones, each by its own odds.
        Odds("interstitial_failure_second", 1);
        Odds("interstitial_failure_others", 0);
        PlayerPrefs.SetString("LastLoseDate4", "20000101");
        // The first loss of the day and the second loss each show an interstitial by their own
        // odds. At count 4 the "others" odds of 0 show nothing, and the count still goes to 5.
        Assert.Equal("interstitial", End(false));
        Assert.Equal(2, PlayerPrefs.GetInt("TodayLoseCount4"));
        Assert.Equal("interstitial", End(false));
        PlayerPrefs.SetInt("TodayLoseCount4", 4);
        Assert.Equal("none", End(false));
        Assert.Equal(5, PlayerPrefs.GetInt("TodayLoseCount4"));
        // No ads bought: no ad and no counting.
        PlayerPrefs.SetInt("NoAdsInAppBought", 1);
        // With no-ads bought, a loss shows nothing and leaves the counter at 5.
        Assert.Equal("none", End(false));
        Assert.Equal(5, PlayerPrefs.GetInt("TodayLoseCount4"));
    }

    [Fact]
    public void GoldAndPropSpendingLimits()
    {
        var g = At(1, () => PlayerPrefs.SetInt("GoldCount", 20));
        // 20 gold is too little for the hint, so the shop opens and the aim band stays at -45
        // degrees.
        g.Run("tap btn_UseHint");
        Assert.True(TSUIController.Instance.shopPanel.activeSelf);
        Assert.Equal(-45f, LevelInfoController.instance.obj_SightareaMin.transform.eulerAngles.z - 360, 1);
        g.Run("tap shopPanel/CloseBtn", "wait 1", "tap SublineBtn");
        // The aim line is refused with the Uncoin tip, and gold stays 20 in memory and in the
        // save.
        Assert.Equal(Loc("Uncoin"), TSUIController.Instance.tipPanel.GetComponent<TipPanelController>().txt_TipText.text);
        Assert.False(Gm.isUseHint);
        Assert.Equal(20, Gm.GoldCount);
        Assert.Equal(20, PlayerPrefs.GetInt("GoldCount"));

        // The count after adding 2 is 2. Removing 3, more than held, and removing 0 both leave it
        // there, and removing 2 brings it to 0.
        Gm.AddPropCount(GameManager.PropType.PROP_SUBLINE, 2);
        Gm.SubPropCount(GameManager.PropType.PROP_SUBLINE, 3);
        Gm.SubPropCount(GameManager.PropType.PROP_SUBLINE, 0);
        Assert.Equal(2, Gm.GetPropCountByType(GameManager.PropType.PROP_SUBLINE));
        Gm.SubPropCount(GameManager.PropType.PROP_SUBLINE, 2);
        Assert.Equal(0, Gm.GetPropCountByType(GameManager.PropType.PROP_SUBLINE));
    }
}
