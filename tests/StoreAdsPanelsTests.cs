// Purchases, ads, the confirm dialog, sound, the mode/guide/tip panels, remote config without Play Services.
using System;
using System.Linq;
using System.Reflection;
using Heyzap;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreAdsPanelsTests
{
    // The store's completion: a payment the test marks, then the purchase the store controller makes.
    static void Pay(string id)
    {
        // The store controller is a private field of the IAPController singleton, so it is read by
        // reflection. The id is marked paid before InitiatePurchase is called, and only this
        // completion grants anything. The first fact shows that tapping a Buy button by itself
        // never reaches InitiatePurchase.
        var store = (IStoreController)typeof(IAPController).GetField("controller", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(IAPController.Instance);
        StoreStandIn.MarkPaid(id);
        store.InitiatePurchase(id);
    }

    /// <summary>
    /// Counts how many recorded ad shows equal the given kind, for example how many entries are
    /// "interstitial".
    /// </summary>
    static int Shown(string kind) { return HeyzapAds.Shown.Count(s => s == kind); }

    // A returning player with the given unlocked levels and the gift box on its cooldown (or ready).
    static Launch Returning(string lastLevel, bool giftReady = false, bool noAds = false)
    {
        // The callback seeds PlayerPrefs before the game starts and ignores its directory
        // argument. Gold is reset to zero so that later gold checks are not affected by a starting
        // balance.
        return new Launch(null, dir =>
        {
            PlayerPrefs.SetInt("cookies", 0);
            // The unlocked levels are given as a bracketed list string, such as "[6]".
            PlayerPrefs.SetString("lights_last_level", lastLevel);
            // The value "0" makes the gift ready at once. Otherwise the timestamp is set 100000
            // seconds ahead, which keeps the gift box on cooldown for the whole test.
            PlayerPrefs.SetString("GiftTime", giftReady ? "0" : (DateTimeOffset.Now.ToUnixTimeSeconds() + 100000).ToString());
            if (noAds) PlayerPrefs.SetInt("NoAdsInAppBought", 1);
        });
    }

    /// <summary>
    /// Reads the text the tip panel currently shows.
    /// </summary>
    static string Tip() { return TSUIController.Instance.tipPanel.GetComponent<TipPanelController>().txt_TipText.text; }

    // ---------------------------------------------------------------- purchases

    [Fact]
    public void BuyingAsksForSignInAndOnlyTheStoresCompletionGrants()
    {
        var g = new Launch();
        // These four taps hit shop, Buy, NoAds and Restore. Together they only log two SocialLogin
        // calls and a failed restore, and gold stays at the 500 a fresh launch starts with.
        g.Run("tap shopBtn", "tap Buy99Btn", "tap NoAdsBtn", "tap RestoreBtn");
        Assert.Equal(500, GameManager.Instance.GoldCount);
        Assert.Equal(2, NorvaZoUtils.Calls.Count(c => c.StartsWith("SocialLogin")));
        Assert.DoesNotContain(StoreStandIn.Calls, c => c.StartsWith("InitiatePurchase"));
        Assert.Contains("RestoreTransactions -> false", StoreStandIn.Calls);
        Assert.Equal(0, PlayerPrefs.GetInt("NoAdsInAppBought", 0));

        // Completing identifier1 adds 500, taking gold from 500 to 1000. It also shows the tip,
        // while the no-ads flag stays unset.
        Pay(IAPController.identifier1);
        Assert.Equal(1000, GameManager.Instance.GoldCount);
        Assert.Equal("You got 500 gold!", Tip());
        Assert.Equal(0, PlayerPrefs.GetInt("NoAdsInAppBought", 0));
        g.NoExceptions();
    }

    [Fact]
    public void ProductsGrantCoinsOffersAndNoAdsAndRefreshOpenPanels()
    {
        var g = new Launch();
        g.Run("tap shopBtn");
        // The sale item is captured before buying so that its active state can be compared after
        // each purchase.
        GameObject sale = ShopPanelController.Instance.script_SalePanelController.obj_SaleItem;
        // The special offer takes gold from 500 to 2750, a gain of 2250. It sets both the no-ads
        // and SpecialShop flags and still leaves the sale item visible.
        Pay(IAPController.identifier_special);
        Assert.Equal(2750, GameManager.Instance.GoldCount);
        Assert.Equal(1, PlayerPrefs.GetInt("NoAdsInAppBought", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("SpecialShop", 0));
        Assert.True(sale.activeSelf);
        // The limited offer takes gold from 2750 to 6500, a gain of 3750. It stamps today's
        // yyyyMMdd into SpecialShop2, hides the sale item and collapses the second gift button to
        // zero scale.
        Pay(IAPController.identifier_limited);
        Assert.Equal(6500, GameManager.Instance.GoldCount);
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), PlayerPrefs.GetString("SpecialShop2"));
        Assert.False(sale.activeSelf);
        Assert.Equal(Vector3.zero, StartPanelController.Instance.secondGiftBtn.transform.localScale);

        // A second launch starts from 500 gold and has the game panel open. This shows that the
        // no-ads product grants no coins but hides the watch-video button.
        var h = new Launch();
        h.Run("tap btn_1Btn", "wait 3");
        Pay(IAPController.identifier_noads);
        Assert.Equal(500, GameManager.Instance.GoldCount);
        Assert.Equal(1, PlayerPrefs.GetInt("NoAdsInAppBought", 0));
        Assert.Equal("Ads removed. Thank you!", Tip());
        Assert.Equal(Vector3.zero, GamePanelController.Instance.Btn_Watchvideo.transform.localScale);
        g.NoExceptions();
    }

    // ---------------------------------------------------------------- ads

    [Fact]
    public void PauseBackAndWakeUpInterstitialsFollowTheDefaultOddsAndReadiness()
    {
        // Level 6 unlocked is enough to enable interstitials, while the next fact shows that "[5]"
        // is not. The 61-second wait clears the 60-second spacing before the first pause.
        var g = Returning("[6]");
        g.Run("wait 2", "tap btn_StartBtn", "wait 3", "tap CloseBtn", "wait 61");
        Assert.Contains("banner bottom", HeyzapAds.Shown);
        // HZInterstitialAd.Fetch() marks an interstitial ready. Each show consumes it, so it is
        // fetched again before every attempt that should succeed.
        HZInterstitialAd.Fetch();
        Launch.Roll(50);                 // interstitial_pause_all 0.5: a roll of 50 misses
        g.Run("tap PauseBtn", "tap CloseBtn");
        Assert.Equal(0, Shown("interstitial"));
        Launch.Roll(49);
        g.Run("tap PauseBtn", "tap CloseBtn");
        Assert.Equal(1, Shown("interstitial"));
        HZInterstitialAd.Fetch();
        Launch.Roll(49);                 // not 60 s since the last one
        // A 10-second absence shows nothing, while the later 11-second absence brings up the
        // second interstitial as the wake-up ad.
        g.Run("tap PauseBtn", "tap CloseBtn", "wait 61", "away 10");
        Assert.Equal(1, Shown("interstitial"));
        g.Run("away 11");
        Assert.Equal(2, Shown("interstitial"));
        g.Run("wait 61");
        HZInterstitialAd.Fetch();
        Launch.Roll(49);                 // interstitial_back_all 0.5
        // Going back to the main screen is the back action that rolls against
        // interstitial_back_all.
        TSUIController.Instance.ShowMain(false);
        Assert.Equal(3, Shown("interstitial"));
        g.NoExceptions();
    }

    [Fact]
    public void NoInterstitialBelowTheEnableLevelOrOnceAdsAreRemoved()
    {
        // The two launches cover the two blocking cases: a level below the enable level, and ads
        // already removed.
        foreach (var g in new[] { Returning("[5]"), Returning("[6]", noAds: true) })
        {
            g.Run("wait 2", "tap btn_StartBtn", "wait 3", "tap CloseBtn", "wait 61");
            HZInterstitialAd.Fetch();
            // A roll of 0 is the most favourable roll possible. So when nothing shows, it is
            // because of the level or the flag, not the odds.
            Launch.Roll(0);
            g.Run("tap PauseBtn", "tap CloseBtn", "away 11");
            Launch.Roll(0);
            TSUIController.Instance.ShowMain(false);
            Assert.Equal(0, Shown("interstitial"));
            g.NoExceptions();
        }
    }

    [Fact]
    public void FreeCoinVideoPaysOnCompletion()
    {
        // The free-coin video is offered at level 2 already, unlike interstitials.
        var g = Returning("[2]");
        g.Run("wait 2", "tap btn_StartBtn", "wait 6");
        int gold = GameManager.Instance.GoldCount;
        g.Run("tap Btn_Watchvideo");
        // One completed video pays 50 gold.
        Assert.Equal(gold + 50, GameManager.Instance.GoldCount);
        Assert.Equal(4, PlayerPrefs.GetInt("FreeCoinTime"));
        Assert.Equal(1, Shown("incentivized"));
        g.Run("wait 4");                 // timeout_rewarded_all 5 s before the next video
        // Four seconds after the video the button is still disabled. By seven seconds it is
        // enabled again.
        Assert.False(GamePanelController.Instance.Btn_Watchvideo.interactable);
        g.Run("wait 3");
        Assert.True(GamePanelController.Instance.Btn_Watchvideo.interactable);
        g.NoExceptions();
    }

    // ---------------------------------------------------------------- confirm dialog

    static string Content() { return TSConfirmPanel.Instance.txt_Content.text; }

    static bool ConfirmShown() { return TSUIController.Instance.confirmPanel.activeSelf; }

    [Fact]
    public void QuitAsksAndActsOnlyAfterTheCloseAnimation()
    {
        // QuitRequested is a static flag, so it is cleared before and after this test to keep
        // other tests unaffected.
        Application.QuitRequested = false;
        var g = new Launch();
        g.Run("tap btn_1Btn", "wait 3", "tap btn_Exitgame");
        Assert.Equal("Quit the game?", Content());
        g.Run("tap noBtn", "wait 1");
        Assert.False(ConfirmShown());
        Assert.False(Application.QuitRequested);
        // Yes does not quit at once. The quit comes only after the one-second close animation, as
        // the next two checks show.
        g.Run("tap btn_Exitgame", "tap yesBtn");
        Assert.False(Application.QuitRequested);
        g.Run("wait 1");
        Assert.True(Application.QuitRequested);
        Assert.False(ConfirmShown());
        Application.QuitRequested = false;
        g.NoExceptions();
    }

    [Fact]
    public void EachTypeShowsItsTextAndButtonsActAsTheLastTypeShown()
    {
        Application.QuitRequested = false;
        var g = new Launch();
        // The keys are indexed by type minus 2, so type 2 reads "CTGT" and type 13 reads "CTCN".
        string[] keys = { "CTGT", "CTGH", "CTEG", "CTUH", "CTGS", "CTFF", "CTIAP", "CTRG", "CTSL", "CTQT", "CTRN", "CTCN" };
        // Each type is shown over the previous one without closing it. The buttons afterwards
        // therefore answer to type 13.
        for (int type = 2; type <= 13; type++)
        {
            TSUIController.Instance.ShowConfirm(type);
            Assert.Equal(LocalizationService.Instance.GetTextByKey(keys[type - 2]), Content());
        }
        g.Run("tap noBtn", "wait 1");    // the last type's No: reminders stay off
        Assert.False(ConfirmShown());
        Assert.Equal(0, PlayerPrefs.GetInt("UseNoti", 0));

        TSUIController.Instance.ShowSetting();
        GameObject on = SettingPanelController.Instance.NotiImage[0].gameObject;
        // Yes on the reminder dialog turns UseNoti on, schedules notifications and shows the "on"
        // image. A second round turns all three off.
        g.Run("tap NotiBtn", "tap yesBtn", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("UseNoti", 0));
        Assert.NotEmpty(UTNotifications.Manager.Instance.Scheduled);
        Assert.True(on.activeSelf);
        g.Run("tap NotiBtn", "tap yesBtn", "wait 1");
        // The default here is 1, so the check passes only if the key was written as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("UseNoti", 1));
        Assert.Empty(UTNotifications.Manager.Instance.Scheduled);
        Assert.False(on.activeSelf);

        TSUIController.Instance.ShowConfirm(TSConfirmPanel.CONFIRM_TYPE_QUITGAME);
        // Quit is shown first and restart second. Yes must act as restart, so no quit is
        // requested.
        TSUIController.Instance.ShowConfirm(TSConfirmPanel.CONFIRM_TYPE_RESTARTGAME);
        g.Run("tap yesBtn", "wait 1");   // restart's Yes only closes
        Assert.False(Application.QuitRequested);
        Assert.False(ConfirmShown());
        g.NoExceptions();
    }

    [Fact]
    public void SkipYesTipsWhenShortOfGold()
    {
        // A balance of 499 makes the skip unaffordable, so the skip must change neither gold nor
        // progress.
        var g = new Launch(null, dir => PlayerPrefs.SetInt("GoldCount", 499));
        // This plays level 1 into the sawtooth to lose, then confirms a skip from the loss screen.
        g.Run("tap btn_1Btn", "wait 3", "tap CloseBtn", "anim Launcher showMsg", "drag 540 360 540 200", "touch Block_sawtooth_collider", "wait 3",
            "tap SkipBtn", "tap yesBtn", "wait 1");
        Assert.Equal("Not enough gold!", Tip());
        Assert.Equal(499, GameManager.Instance.GoldCount);
        Assert.Equal(1, GameManager.Instance.s_aLastLevel[0]);
        g.NoExceptions();
    }

    // ---------------------------------------------------------------- sound

    [Fact]
    public void LossAndWinPlayTheirSoundsAndDuckTheMusic()
    {
        var g = new Launch();
        // The effects play on the second source, while the music source is the one that gets
        // ducked.
        AudioSource effects = TSSoundController.Instance.secondAudioSource, music = TSSoundController.Instance.mainAudioSource;
        g.Run("tap btn_1Btn", "wait 3", "tap CloseBtn", "anim Launcher showMsg", "drag 540 360 540 200", "touch Block_sawtooth_collider");
        Assert.Equal("gameoverClip", effects.clip.name);
        // On a loss the music drops from 0.5 to 0.3 and is back to 0.5 within 1.5 seconds.
        Assert.Equal(0.3f, music.volume);
        g.Run("wait 1.5");
        Assert.Equal(0.5f, music.volume);
        g.Run("tap RestartBtn", "wait 2", "anim Launcher showMsg", "drag 540 360 540 200", "touch EndPoint");
        Assert.Equal("cheerClip", effects.clip.name);
        Assert.Equal(0.3f, music.volume);
        g.NoExceptions();
    }

    [Fact]
    public void EachEffectHasItsClipOnlyCheerAndGameOverDuckAndAdsKeepTheMute()
    {
        var g = new Launch();
        TSSoundController s = TSSoundController.Instance;
        // The clip names are indexed by the enum's integer value. "pickupClip" appears twice, so
        // two sound types share that clip.
        string[] clips = { "clickClip", "gameoverClip", "gamewinClip", "cheerClip", "gobackClip", "eatcoinClip", "pickupClip", "captureClip", "pickupClip",
            "levelBtnHitClip", "scrollClip", "clickReverseClip", "fireBallClip", "startBallHitClip", "clickCommercialClip", "clickPropClip", "clickPaperClip" };
        foreach (TSSoundController.SOUND_TYPE t in Enum.GetValues(typeof(TSSoundController.SOUND_TYPE)))
        {
            s.PlaySound(t);
            Assert.Equal(clips[(int)t], s.secondAudioSource.clip.name);
            // Game over ducks the music for about 1.3 seconds and cheer for about 4.7 seconds;
            // every other sound leaves it at 0.5. For cheer, the music is still 0.3 after a
            // 4.5-second wait and is back to 0.5 after 0.3 more seconds.
            float ducked = t == TSSoundController.SOUND_TYPE.GAME_OVER ? 1.3f : t == TSSoundController.SOUND_TYPE.CHEER ? 4.7f : 0;
            Assert.Equal(ducked > 0 ? 0.3f : 0.5f, s.mainAudioSource.volume);
            if (ducked == 0) continue;
            g.Run("wait " + (ducked - 0.2f));
            Assert.Equal(0.3f, s.mainAudioSource.volume);
            g.Run("wait 0.3");
            Assert.Equal(0.5f, s.mainAudioSource.volume);
        }

        PlayerPrefs.SetInt("IsMute", 1);
        // After an ad, the mute state of both sources follows the IsMute pref. With the pref at 1
        // they stay muted after the video. With it at 0 they are unmuted after the interstitial,
        // even though MuteAllSound(true) was called earlier.
        s.MuteAllSound(true);
        ADSController.Instance.ShowVideoAds(ADSController.TYPE_FREE_VIDEO, "test");
        Assert.True(s.mainAudioSource.mute && s.secondAudioSource.mute);
        PlayerPrefs.SetInt("IsMute", 0);
        HZInterstitialAd.Fetch();
        ADSController.Instance.ShowInterstitialAD(ADSController.TYPE_PAUSE, "test");
        Assert.False(s.mainAudioSource.mute || s.secondAudioSource.mute);
        Assert.Equal(1, Shown("incentivized"));
        Assert.Equal(1, Shown("interstitial"));
        g.NoExceptions();
    }

    // ---------------------------------------------------------------- mode, guide and tip panels

    [Fact]
    public void GuideModeAndTipPanelsShowTheirContent()
    {
        var g = new Launch();
        g.Run("tap btn_1Btn", "wait 3");
        var guide = TSUIController.Instance.guidePanel.GetComponent<GuidePanelController>();
        Assert.True(guide.obj_DescPanel.activeSelf && !guide.obj_MoveBlockPanel.activeSelf);
        // Index 2 swaps the description panel for the move-block panel.
        g.Run("tap guidePanel ShowPanelWithIndex 2");
        Assert.True(!guide.obj_DescPanel.activeSelf && guide.obj_MoveBlockPanel.activeSelf);
        g.Run("tap guidePanel/CloseBtn");
        Assert.False(guide.gameObject.activeSelf);

        g.Run("tap PauseBtn", "tap LevelsBtn", "wait 3", "tap ArchieveButton");
        ModePanelController mode = ModePanelController.Instance;
        // A fresh player is on level 1 of a 40-level chapter, so the fill amount is 1/40, which is
        // 0.025.
        Assert.Equal("1/40", mode.txt_ChapterPrg[0].text);
        Assert.Equal(1 / 40f, mode.img_ChapterPrg[0].fillAmount);
        Assert.True(mode.btn_GetHintBtn.interactable);
        Assert.Equal("Get Hint", mode.txt_GetHintText.text);
        // A second tap on the same button closes the mode panel after its one-second animation.
        g.Run("tap ArchieveButton", "wait 1");
        Assert.False(mode.gameObject.activeSelf);

        TSUIController.Instance.ShowTipWithKey("Uncoin");
        Assert.Equal("Not enough gold!", Tip());
        // OK leaves the tip panel active until its one-second close animation ends.
        g.Run("tap OkBtn");
        Assert.True(TSUIController.Instance.tipPanel.activeSelf);
        g.Run("wait 1");
        Assert.False(TSUIController.Instance.tipPanel.activeSelf);
        g.NoExceptions();
    }

    [Fact]
    public void ChapterProgressStopsAtFortyAndTheHintButtonWaitsOutItsHour()
    {
        var g = Returning("[6]");
        // The last hint time is stored as a file time 10 seconds in the past, so the hint button
        // starts its one-hour wait already running.
        PlayerPrefs.SetString("OldMillSecond", DateTime.Now.AddSeconds(-10).ToFileTime().ToString());
        g.Run("wait 2", "tap btn_StartBtn", "wait 3", "tap CloseBtn", "tap PauseBtn", "tap LevelsBtn", "wait 3", "tap ArchieveButton");
        ModePanelController mode = ModePanelController.Instance;
        Assert.Equal("6/40", mode.txt_ChapterPrg[0].text);
        Assert.False(mode.btn_GetHintBtn.interactable);
        g.Run("wait 1");
        // That leaves about 3600 - 10 - 1 = 3589 seconds, which is 00:59:49. The pattern allows 40
        // to 49 seconds to tolerate timing slack.
        Assert.Matches("^00:59:4[0-9]$", mode.txt_GetHintText.text);
        // A level past the chapter size is capped, so 55 reads "40/40" with a full fill amount.
        GameManager.Instance.s_aLastLevel[0] = 55;
        mode.RefreshChapterData();
        Assert.Equal("40/40", mode.txt_ChapterPrg[0].text);
        Assert.Equal(1f, mode.img_ChapterPrg[0].fillAmount);
        g.NoExceptions();
    }

    // ---------------------------------------------------------------- remote config without Play Services

    [Fact]
    public void WithoutPlayServicesNothingIsTracked()
    {
        // Both call logs are static and shared between tests, so they are cleared before this run.
        Firebase.FirebaseApp.Calls.Clear();
        AppsFlyer.Calls.Clear();
        var g = new Launch();
        // This run wins a level, opens the pause path, comes back after 11 seconds and watches a
        // video. A purchase follows, so every kind of event has had a chance to be tracked.
        g.Run("wait 2", "tap btn_1Btn", "wait 3", "tap CloseBtn", "anim Launcher showMsg", "drag 540 360 540 200", "touch EndPoint", "wait 6",
            "tap btn_NextBtn", "wait 3", "tap PauseBtn", "tap CloseBtn", "away 11", "tap Btn_Watchvideo");
        Pay(IAPController.identifier1);
        Assert.Empty(Firebase.FirebaseApp.Calls);
        Assert.Empty(AppsFlyer.Calls);
        // No user id is written to PlayerPrefs in this setup.
        Assert.False(PlayerPrefs.HasKey("UserId"));
        g.NoExceptions();
    }
}
