// Pause, gift box, language, reminders; then the rules they rest on: the notification times, the gift
// cooldown, and the gift's once-a-day forced video.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UTNotifications;
using Xunit;

public class PauseGiftLanguageReminderTests
{
    /// <summary>
    /// Returns the first scheduled notification with the id, or null when none is scheduled.
    /// </summary>
    static ScheduledNotification Noti(int id) { return Manager.Instance.Scheduled.FirstOrDefault(n => n.id == id); }

    /// <summary>
    /// Passes when the two times differ by at most the given seconds in either direction.
    /// </summary>
    static void Near(DateTime expected, DateTime actual, double seconds)
    {
        Assert.True(Math.Abs((actual - expected).TotalSeconds) <= seconds, "expected " + expected + ", was " + actual);
    }

    /// <summary>
    /// Seconds, truncated, from the local-time conversion of the 1970 epoch to now. It is the scale
    /// the GiftTime values below are written and compared on.
    /// </summary>
    static long EpochNow() { return (long)(DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds; }

    /// <summary>
    /// The first launch creates the save, and the second runs beforeStart on it as a returning
    /// player.
    /// </summary>
    static Launch Returning(Action<string> beforeStart) { return new Launch().Again(beforeStart); }

    [Fact]
    public void PauseStopsTimeAndItsButtonsWork()
    {
        var g = new Launch();
        g.Run("tap btn_StartBtn", "wait 2", "tap guidePanel/CloseBtn", "tap PauseBtn");
        PausePanelController p = PausePanelController.Instance;
        Assert.True(p.gameObject.activeSelf);
        // While the pause panel is open, the game's time scale is 0.
        Assert.Equal(0, Time.timeScale);

        g.Run("tap SoundSwitchBtn", "tap VibrateSwitchBtn", "tap GuideBtn");
        // The default of 1 in GetInt makes a 0 prove the setting was written.
        Assert.Equal(0, PlayerPrefs.GetInt("UseSound", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("UseVibrate", 1));
        Assert.True(p.SoundImage[1].gameObject.activeSelf && p.VirateImage[1].gameObject.activeSelf);
        Assert.True(TSUIController.Instance.guidePanel.activeSelf);
        g.Run("tap guidePanel/CloseBtn", "tap pausePanel/ShopBtn", "tap Tab2");
        Assert.True(ShopPanelController.Instance.obj_Tabs[2].activeSelf && !ShopPanelController.Instance.obj_Tabs[0].activeSelf);
        g.Run("tap shopPanel/CloseBtn");

        // Five video taps take gold from 500 to 750 and FreeCoinTime down to 0. After that, the
        // button is gone and a sixth tap finds no active object.
        for (int i = 0; i < 5; i++) g.Run("tap pausePanel/Btn_Watchvideo");
        Assert.Equal(750, GameManager.Instance.GoldCount);
        Assert.Equal(0, PlayerPrefs.GetInt("FreeCoinTime"));
        Assert.StartsWith("no active object", g.Run("tap pausePanel/Btn_Watchvideo"));

        // Closing the panel sets the time scale back to 1.
        g.Run("tap CloseBtn", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(p.gameObject.activeSelf);
        g.Run("tap PauseBtn", "tap LevelsBtn", "wait 1");
        Assert.True(TSUIController.Instance.levelSelectPanel.activeSelf);
        Assert.False(TSUIController.Instance.gamePanel.activeSelf);
        g.NoExceptions();
    }

    [Fact]
    public void GiftBoxPaysStartsCooldownAndDoublesByVideo()
    {
        var g = new Launch();
        g.Run("wait 2", "tap GiftBtn");
        GiftBoxPanelController box = GiftBoxPanelController.Instance;
        // The first gift shows 200, taking gold from 500 to 700.
        Assert.Equal("200", box.CountText.text);
        g.Run("tap GetBtn");
        Assert.Equal(700, GameManager.Instance.GoldCount);
        // GiftTime holds the epoch second when the cooldown ends, 14400 seconds (four hours)
        // ahead. The range allows two seconds of drift.
        Assert.InRange(long.Parse(PlayerPrefs.GetString("GiftTime")) - EpochNow(), 14398, 14400);
        Assert.False(box.gameObject.activeSelf);

        // Returning with the gift ready and reminders on: a box from the list, doubled by a rewarded video.
        g = g.Again(dir => { PlayerPrefs.SetString("GiftTime", "0"); PlayerPrefs.SetInt("UseNoti", 1); });
        // A ready gift opens the box on its own, so six seconds are waited rather than tapping
        // GiftBtn.
        g.Run("wait 6");
        box = GiftBoxPanelController.Instance;
        int amount = int.Parse(box.CountText.text);
        Assert.Contains(amount, box.CoinCounts);
        // Roll seeds the dice so that Random.Range(0, Length) gives the last index. showObject
        // then redraws the box with the last and largest amount in CoinCounts.
        Launch.Roll(box.CoinCounts.Length - 1, box.CoinCounts.Length);
        box.showObject();
        amount = int.Parse(box.CountText.text);
        Assert.Equal(box.CoinCounts.Last(), amount);
        g.Run("tap btnGetDouble");
        Assert.Contains("incentivized", Heyzap.HeyzapAds.Shown);
        // The doubled claim pays twice the shown amount on top of the earlier 700.
        Assert.Equal(700 + 2 * amount, GameManager.Instance.GoldCount);
        // With reminders on, the claim schedules the time-limited gift reminder four hours ahead.
        Near(DateTime.Now.AddHours(4), Noti(TSNotification.TIMELIMIT_GIFT).dueTime, 2);
        g.NoExceptions();
    }

    [Fact]
    public void LanguageIsSavedUsedAndKeptForTheNextLaunch()
    {
        // Turning reminders on before start makes the launch schedule them in the default
        // language.
        var g = new Launch(null, dir => PlayerPrefs.SetInt("UseNoti", 1));
        Assert.Equal("Daily gift", Noti(TSNotification.DAILY_GIFT).title);
        g.Run("wait 2", "tap SettingPanelBtn", "tap LanguageBtn", "wait 1", "tap Japan", "wait 1");
        // Choosing Japan stores language type 3 and retitles the already-scheduled reminder.
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLanguageType"));
        Assert.Equal("評価する", SettingPanelController.Instance.txt_RateText.text);
        Assert.Equal("デイリーギフト", Noti(TSNotification.DAILY_GIFT).title);
        Assert.False(TSUIController.Instance.languagePanel.activeSelf);

        g = g.Again();
        // The next launch reads the saved language back before scheduling, so the title stays
        // translated.
        Assert.Equal("Japan", MonoSingleton<LocalizationService>.Instance.Localization);
        Assert.Equal("デイリーギフト", Noti(TSNotification.DAILY_GIFT).title);
        g.NoExceptions();
    }

    [Fact]
    public void RemindersTurnOnAndOffThroughTheConfirmDialogAndShowTheirTip()
    {
        var g = new Launch();
        // Reminders are off by default, so nothing is scheduled.
        Assert.Empty(Manager.Instance.Scheduled);
        // The setting changes only after the confirm dialog's yes button.
        g.Run("wait 2", "tap SettingPanelBtn", "tap NotiBtn", "tap yesBtn", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("UseNoti"));
        Assert.NotNull(Noti(TSNotification.DAILY_GIFT));
        Assert.NotNull(Noti(TSNotification.DAILY_CALL));
        Assert.True(SettingPanelController.Instance.NotiImage[0].gameObject.activeSelf);

        // "notify 3" simulates a click on notification 3, which opens the tip panel with the
        // handler's text.
        g.Run("notify 3");
        Assert.Equal("xzz == DailyCallNotiClick", TSUIController.Instance.tipPanel.GetComponent<TipPanelController>().txt_TipText.text);
        g.Run("tap OkBtn", "wait 1", "tap NotiBtn", "tap yesBtn", "wait 1");
        // Turning reminders off cancels every scheduled notification.
        Assert.Equal(0, PlayerPrefs.GetInt("UseNoti"));
        Assert.Empty(Manager.Instance.Scheduled);
        Assert.True(SettingPanelController.Instance.NotiImage[1].gameObject.activeSelf);
        // On again: a tap still reaches one click handler.
        g.Run("tap NotiBtn", "tap yesBtn", "wait 1");
        // The private click delegate is read by reflection. One entry shows that switching
        // reminders on again did not add a second handler.
        var clicked = (Delegate)typeof(Manager).GetField("OnNotificationClicked", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Manager.Instance);
        Assert.Single(clicked.GetInvocationList());
        g.NoExceptions();
    }

    [Fact]
    public void NotificationTimes()
    {
        // The gift cooldown is set to end one hour from now, so its reminder is due then.
        long giftEnd = EpochNow() + 3600;
        var g = Returning(dir => { PlayerPrefs.SetInt("UseNoti", 1); PlayerPrefs.SetString("GiftTime", giftEnd.ToString()); });
        DateTime now = DateTime.Now;
        Near(now.AddDays(1), Noti(TSNotification.DAILY_GIFT).dueTime, 2);
        // The daily call is due at 08:00:05, tomorrow if the hour is already 8 or later. At 09:00
        // it falls on the next day at 08:00:05, and it repeats every 86400 seconds.
        DateTime call = now.Date.AddHours(8).AddSeconds(5);
        ScheduledNotification daily = Noti(TSNotification.DAILY_CALL);
        Near(now.Hour >= 8 ? call.AddDays(1) : call, daily.dueTime, 1.5);
        Assert.Equal(86400, daily.repeatSeconds);
        Near(now.AddHours(1), Noti(TSNotification.TIMELIMIT_GIFT).dueTime, 2);

        // Leaving early schedules the come-back reminder in 180 s; returning cancels it; after 300 s of play, none.
        EngineLoop.Broadcast("OnApplicationPause", true);
        // Pausing shortly after launch schedules the come-back reminder 180 seconds ahead.
        Near(DateTime.Now.AddSeconds(180), Noti(TSNotification.BACK_PLAY).dueTime, 2);
        EngineLoop.Broadcast("OnApplicationPause", false);
        Assert.Null(Noti(TSNotification.BACK_PLAY));
        // 301 seconds of play passes the 300-second mark, after which pausing schedules no
        // come-back reminder.
        g.Run("wait 301");
        EngineLoop.Broadcast("OnApplicationPause", true);
        Assert.Null(Noti(TSNotification.BACK_PLAY));
        g.NoExceptions();
    }

    [Fact]
    public void GiftCooldownCountsDownThenFreesTheGift()
    {
        // 3725 seconds is 1 h 2 min 5 s, so the countdown reads 01:02:05 down to 01:02:00. The
        // prefix allows for a few seconds passing.
        var g = Returning(dir => PlayerPrefs.SetString("GiftTime", (EpochNow() + 3725).ToString()));
        g.Run("wait 2");
        StartPanelController main = UnityEngine.Object.FindObjectOfType<StartPanelController>();
        Assert.StartsWith("01:02:0", main.GiftCD.text);
        Assert.False(main.GiftBtn.interactable);
        Assert.False(TSUIController.Instance.giftBoxPanel.activeSelf);

        // A cooldown that ended five seconds ago is reset to "0", the countdown text is emptied
        // and the button made usable again.
        g = g.Again(dir => PlayerPrefs.SetString("GiftTime", (EpochNow() - 5).ToString()));
        g.Run("wait 1");
        main = UnityEngine.Object.FindObjectOfType<StartPanelController>();
        Assert.Equal("", main.GiftCD.text);
        Assert.True(main.GiftBtn.interactable);
        Assert.Equal("0", PlayerPrefs.GetString("GiftTime"));
        g.NoExceptions();
    }

    [Fact]
    public void GiftForcesOneVideoADay()
    {
        // An old LastFreeBonus date makes today's first gift claim play a rewarded video and pay
        // double. The date is then set to today.
        var g = Returning(dir => PlayerPrefs.SetString("LastFreeBonus", "20000101"));
        g.Run("wait 6");
        int amount = int.Parse(GiftBoxPanelController.Instance.CountText.text);
        g.Run("tap GetBtn");
        Assert.Contains("incentivized", Heyzap.HeyzapAds.Shown);
        Assert.Equal(500 + 2 * amount, GameManager.Instance.GoldCount);
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), PlayerPrefs.GetString("LastFreeBonus"));

        // The relaunch is on the same day, so the gift (ready again through GiftTime "0") pays the
        // plain amount without a video.
        g = g.Again(dir => PlayerPrefs.SetString("GiftTime", "0"));
        g.Run("wait 6");
        int gold = GameManager.Instance.GoldCount;
        amount = int.Parse(GiftBoxPanelController.Instance.CountText.text);
        g.Run("tap GetBtn");
        Assert.DoesNotContain("incentivized", Heyzap.HeyzapAds.Shown);
        Assert.Equal(gold + amount, GameManager.Instance.GoldCount);
        g.NoExceptions();
    }
}
