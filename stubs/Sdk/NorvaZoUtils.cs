// Stand-in for NorvaZoUtils (outside SDK, the maker's bridge to the phone: share sheet, leaderboards,
// achievements, vibration, e-mail, web pages, native ads, sign-in): each call records what was asked in
// Calls, e.g. "Share(AskFriendShare)", and does nothing else.
using System;
using System.Collections.Generic;

public class NorvaZoUtils
{
	public static readonly List<string> Calls = new List<string>();

	static NorvaZoUtils s_instance;

	public static NorvaZoUtils Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new NorvaZoUtils();
			}
			return s_instance;
		}
	}

	public void InitNativeAds(float adsRate) { Calls.Add("InitNativeAds(" + adsRate + ")"); }
	public void FetchNativeAds(float adsRate) { Calls.Add("FetchNativeAds(" + adsRate + ")"); }
	public void HidehNativeAds() { Calls.Add("HidehNativeAds()"); }
	public void ReportScoreImmediately(long score) { Calls.Add("ReportScoreImmediately(" + score + ")"); }
	public void Share(string textKey) { Calls.Add("Share(" + textKey + ")"); }
	public void ShowLeaderBoard() { Calls.Add("ShowLeaderBoard()"); }
	public void ShowAchievement() { Calls.Add("ShowAchievement()"); }
	public void PlayVibrate(bool longVibrate) { Calls.Add("PlayVibrate(" + longVibrate + ")"); }
	public void GotoEmail(string body) { Calls.Add("GotoEmail(" + body + ")"); }
	public void OpenNorvaZoFacebookPage() { Calls.Add("OpenNorvaZoFacebookPage()"); }
	public void OpenNorvaZoTwitterPage() { Calls.Add("OpenNorvaZoTwitterPage()"); }
	public void SocialLogin() { Calls.Add("SocialLogin()"); }
}
