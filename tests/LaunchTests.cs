// The first launch creates the save and shows the main menu; a later launch reads it back; a new day resets the
// daily counters; a returning player with a ready gift sees the gift box.
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchSavesAndSecondReadsBack()
    {
        var first = new Launch();
        Assert.True(TSUIController.Instance.mainPanel.activeSelf);
        Assert.Equal(500, GameManager.Instance.GoldCount);
        Assert.Equal(1, PlayerPrefs.GetInt("StartTimes"));
        Assert.True(PlayerPrefs.HasKey("cookies") && PlayerPrefs.HasKey("FirstLoginDate") && PlayerPrefs.HasKey("skinList0"));
        Assert.NotEqual(Color.black, Camera.main.backgroundColor);
        first.Run("wait 2");
        Assert.False(TSUIController.Instance.giftBoxPanel.activeSelf);
        first.NoExceptions();

        var second = first.Again();
        Assert.Equal(2, PlayerPrefs.GetInt("StartTimes"));
        Assert.False(GameManager.isFirstLogin);
        second.Run("wait 2");
        Assert.True(TSUIController.Instance.giftBoxPanel.activeSelf);
        second.NoExceptions();
    }

    [Fact]
    public void NewDayResetsDailyCounters()
    {
        var first = new Launch();
        PlayerPrefs.SetInt("TodayWinCount", 4);
        PlayerPrefs.SetInt("TodayLoseCount2", 3);
        PlayerPrefs.SetInt("FreeCoinTime", 0);
        PlayerPrefs.SetString("FreeCoinReset", "20000101");
        PlayerPrefs.SetString("LastLoginDate", "20000101");
        first.Again();
        Assert.True(GameManager.Instance.bIsNewDay);
        Assert.Equal(1, PlayerPrefs.GetInt("TodayWinCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("TodayLoseCount2"));
        Assert.Equal(5, GameManager.i_FreeCoinTime);
    }
}
