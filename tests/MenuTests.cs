// The main menu's buttons, play from the main menu, and the level select; then InitLevelPanel's
// button states.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Starts a fresh launch whose save already holds the three progress strings. They are written
    /// in beforeStart, after the save folder is set and before the scene is built, so the game
    /// reads them at start. Each is an array per chapter.
    /// </summary>
    static Launch WithProgress(string last, string stars, string status)
    {
        return new Launch(null, dir =>
        {
            PlayerPrefs.SetString("lights_last_level", last);
            PlayerPrefs.SetString("lights_level_stars", stars);
            PlayerPrefs.SetString("lights_level_status", status);
        });
    }

    /// <summary>The state panel each level button shows (0 current, 1 locked, 2..4 passed with 0..2 coins, 5 skipped).</summary>
    static int[] ButtonStates()
    {
        // For each level from 1 to LevelCount, this returns the index of the first active panel in
        // that button's obj_Panels, or -1 when none is active. The states are read off the shown
        // panels, not off any state field.
        return Enumerable.Range(1, PlayScene.LevelCount)
            .Select(n => Array.FindIndex(Launch.Find("LevelBtn" + n).GetComponent<LevelBtnController>().obj_Panels, p => p.activeSelf)).ToArray();
    }

    [Fact]
    public void MainMenuButtons()
    {
        var g = new Launch();
        Image sound = Launch.Find("SoundBtn").GetComponent<Image>();
        // The two-second wait lets the start sequence finish before the settings group is opened.
        g.Run("wait 2", "tap settingBtn");
        Assert.True(Launch.Find("m_SettingGroup").GetComponent<Animator>().GetBool("settingOpenAnimation"));
        string[] icons = { "icon_sound_vibra", "icon_sound_off", "icon_sound_on" };
        // Each tap moves the sound setting on by one state. For i = 0, 1, 2, IsMute reads 1, 2, 0
        // and the icon reads vibra, off, on. The main source is muted after the first two taps and
        // unmuted after the third.
        for (int i = 0; i < 3; i++)
        {
            g.Run("tap SoundBtn");
            Assert.Equal((i + 1) % 3, PlayerPrefs.GetInt("IsMute"));
            Assert.Equal("theme/common/" + icons[i], sound.sprite.name);
            Assert.Equal(i < 2, TSSoundController.Instance.mainAudioSource.mute);
        }
        // The one-second wait lets the new theme's colours reach the UI, and the gold icon takes
        // slot 8 of theme 1.
        g.Run("tap ThemeBtn", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("ThemeType"));
        Color gold = GameDataController.Instance.themeColors[1][8];
        Assert.Equal(gold, Launch.Find("GoldIcon").GetComponent<Image>().color);
        g.Run("tap InfoBtn");
        Assert.True(TSUIController.Instance.creditsPanel.activeSelf);
        // The leaderboard button is tapped twice: the recorded calls show the first tap as
        // ShowLeaderBoard and the second as ShowAchievement.
        g.Run("tap creditsPanel/CloseBtn", "tap LeaderBoardBtn", "tap LeaderBoardBtn", "tap EmailBtn", "tap FacebookBtn", "tap ShareBtn");
        Assert.False(TSUIController.Instance.creditsPanel.activeSelf);
        Assert.True(TSUIController.Instance.sharePanel.activeSelf);
        // NorvaZoUtils.Calls was cleared only at launch, so its first entry, PlayVibrate(False),
        // comes from a step before this batch of taps. The order of the list is checked exactly.
        Assert.Equal(new[] { "PlayVibrate(False)", "ShowLeaderBoard()", "ShowAchievement()", "GotoEmail()", "OpenNorvaZoFacebookPage()" }, NorvaZoUtils.Calls);
        // A second tap on settingBtn sets the group's close flag instead of the open one.
        g.Run("tap sharePanel/CloseBtn", "tap settingBtn", "tap shopBtn");
        Assert.True(Launch.Find("m_SettingGroup").GetComponent<Animator>().GetBool("settingCloseAnimation"));
        Assert.True(TSUIController.Instance.shopPanel.activeSelf);
        g.Run("tap shopPanel/CloseBtn");
        Assert.False(TSUIController.Instance.shopPanel.activeSelf);
        // In a level, the arrow shown takes the theme's slot-3 colour.
        g.Run("tap btn_1Btn", "wait 3", "anim Launcher showMsg", "drag 0 0 -200 0 SlideBlock");
        // The arrow appears only after the launcher's entry animation has been ended and the slide
        // block dragged.
        Assert.True(GameManager.Instance.arrow.activeSelf);
        Assert.Equal(GameDataController.Instance.themeColors[1][3], GameManager.Instance.arrow.GetComponent<Image>().color);
        g.NoExceptions();

        // A returning player claims the gift: the button counts down the 4 hours.
        g = g.Again();
        // On the second launch, the two-second wait lets the gift box appear on its own. GetBtn
        // then claims the gift.
        g.Run("wait 2", "tap GetBtn", "wait 1");
        // The pattern accepts both 03:xx:xx and 04:xx:xx, so the check passes on either side of
        // the four-hour mark.
        Assert.Matches(@"^0[34]:[0-5]\d:[0-5]\d$", Launch.Find("GiftCD").GetComponent<Text>().text);
        Assert.False(Launch.Find("GiftBtn").GetComponent<Button>().interactable);
        g.NoExceptions();
    }

    [Fact]
    public void PlayOpensTheLastUnlockedLevelOrWantMore()
    {
        // A fresh save has only level 1 open, so play opens Level1.
        var g = new Launch();
        g.Run("wait 2", "tap btn_1Btn", "wait 1");
        Assert.False(TSUIController.Instance.mainPanel.activeSelf);
        Assert.NotNull(Launch.Find("levelParent/Level1(Clone)"));
        // Every coin slot still holds its child, so no coin shows as collected.
        Assert.True(LevelInfoController.instance.obj_Coins.All(c => c.transform.childCount > 0));
        Assert.NotNull(Launch.Find("Endpoint(Clone)"));
        Assert.True(TSUIController.Instance.guidePanel.activeSelf);
        g.NoExceptions();

        // The last level is 6 and all five levels are saved as passed. Play then opens no game and
        // shows the WantMore tip instead.
        g = WithProgress("[6]", "[[2,2,2,2,2]]", "[[2,2,2,2,2]]");
        g.Run("tap btn_1Btn", "wait 1");
        Assert.False(TSUIController.Instance.gamePanel.activeSelf);
        Assert.Equal(LocalizationService.Instance.GetTextByKey("WantMore"), Launch.Find("txt_TipText").GetComponent<Text>().text);
        g.NoExceptions();
    }

    [Fact]
    public void LevelSelectPagesAndOpensALevel()
    {
        // The expected states follow from this save. Level 1 (stars 2, status 2) shows 4. Level 2
        // (stars 1) shows 5. Level 3 (stars 2, status 0) shows 3. Level 4 is the last level and
        // shows 0. Level 5 shows 1.
        var g = WithProgress("[4]", "[[2,1,2,0,0]]", "[[2,-1,0,-1,-1]]");
        g.Run("tap btn_1Btn", "wait 1");
        Assert.NotNull(Launch.Find("levelParent/Level4(Clone)"));
        g.Run("tap PauseBtn", "tap LevelsBtn", "wait 2");
        Assert.Equal(new[] { 4, 5, 3, 0, 1 }, ButtonStates());
        LevelPanelController levels = LevelPanelController.Instance;
        // With a current level on the strip, the select opens on page 1. Compare page 0 in the
        // all-passed case below.
        Assert.Equal(1, levels.currPageNum);
        // Run returns the host's output, and a locked button answers that it does not respond.
        Assert.Contains("does not respond", g.Run("tap LevelBtn5"));
        g.Run("tap btn_PrevBtn", "wait 1");
        Assert.Equal(0, levels.currPageNum);
        // Dragging right to left moves to the next page. The reverse drag in the next batch goes
        // back to page 0, where LevelBtn2 sits.
        g.Run("drag 800 1000 300 1000", "wait 1");
        Assert.Equal(1, levels.currPageNum);
        g.Run("drag 300 1000 800 1000", "wait 1", "tap LevelBtn2", "wait 1");
        // Tapping a level button spawns a ball inside the select panel. The level opens only once
        // that ball touches the level button.
        Assert.NotNull(GameObject.Find("levelSelectPanel/ShootBall(Clone)"));
        g.Run("touch LevelBtn", "wait 1");
        Assert.NotNull(Launch.Find("levelParent/Level2(Clone)"));
        g.Run("tap PauseBtn", "tap LevelsBtn", "wait 2", "tap btn_BackBtn", "wait 1");
        Assert.True(TSUIController.Instance.mainPanel.activeSelf);
        Assert.False(TSUIController.Instance.levelSelectPanel.activeSelf);
        // The grid's button labelled 1 opens the first level, with its guide; HideGame hides it again.
        TSUIController.Instance.ShowLevelSelect(0);
        // ReFreshUI(0) fills the grid for chapter 0, and its first child is the button for level
        // 1.
        TSUIController.Instance.ReFreshUI(0);
        TSUIController.Instance.grid.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.NotNull(Launch.Find("levelParent/Level1(Clone)"));
        Assert.True(TSUIController.Instance.guidePanel.activeSelf);
        TSUIController.Instance.HideGame();
        Assert.False(TSUIController.Instance.gamePanel.activeSelf);
        g.NoExceptions();
    }

    [Fact]
    public void InitLevelPanelPastTheLastLevel()
    {
        // Every level passed: no current button, the strip starts at page 1; a skip outranks the coin status.
        WithProgress("[6]", "[[1,2,2,2,2]]", "[[2,-1,0,1,2]]");
        // The level select is opened directly, without going through the menus.
        TSUIController.Instance.ShowLevelSelect(0);
        // A saved stars value of 1 gives state 5 even when the status is 2. Status -1, 0, 1 and 2
        // give states 2, 3, 3 and 4.
        Assert.Equal(new[] { 5, 2, 3, 3, 4 }, ButtonStates());
        LevelPanelController levels = LevelPanelController.Instance;
        Assert.Equal(0, levels.currPageNum);
        // The page mark shows currPageNum + 1 over the page count.
        Assert.Equal("1 / 2", levels.txt_CurrLevelMark.text);
        // Every button on every page has its Button enabled, including the skipped one.
        Assert.True(levels.obj_Level_Pages.All(p => p.GetComponent<LevelPageProperty>().obj_Levels.All(b => b.GetComponent<Button>().enabled)));
    }
}
