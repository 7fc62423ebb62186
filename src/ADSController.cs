using UnityEngine;
using System.Collections;
using Heyzap;
using Firebase.RemoteConfig;

public class ADSController : MonoBehaviour
{
	public static ADSController s_instance = null;
	public bool didGetBanner;
	
	public const int TYPE_GIFTBOX_SINGLE = 1;
	public const int TYPE_GIFTBOX_DOUBLE = 2;
	public const int TYPE_GIFTBOX_DOUBLE_FORCE = 3;
	public const int TYPE_TASK_REWARD = 4;
	public const int TYPE_GAMING_FREEVEDIO = 5;
	public const int TYPE_BACK_MAIN = 6;
	public const int TYPE_PAUSE = 7;
	public const int TYPE_WIN_FORCE = 8;
	public const int TYPE_WIN_STATIC = 9;
	public const int TYPE_LOSE_1 = 16;
	public const int TYPE_LOSE_2_3 = 10;
	public const int TYPE_LOSE_MORE = 11;
	public const int TYPE_REWARD_GUIDE = 12;
	public const int TYPE_REWARD_GUIDE_FORCE = 13;
	public const int TYPE_FREE_VIDEO = 14;
    public const int TYPE_WAKE_UP = 15;


	#region ADS_PARAMETETR
	private const long DEFAULT_LEVEL = 5;
	private const long DEFAULT_REWARD_ALL = 5;
	private const long DEFAULT_INSTERTITIAL_ALL = 60;
	private const long DEFAULT_FORCEDVIDEO_ALL = 300;
	public float timeout_rewarded_all = DEFAULT_REWARD_ALL;
	public float timeout_interstitial_all = DEFAULT_INSTERTITIAL_ALL;
	public float timeout_forcedvideo_all = DEFAULT_FORCEDVIDEO_ALL;
	#endregion

	private static HZBannerAd.AdDisplayListener listenerProcess = (adState, adTag) => {

	};

	public static ADSController Instance
	{
		get {
			if (s_instance == null) {
				s_instance = FindObjectOfType<ADSController> ();
			}
			return s_instance;

		}
	}


	public void ShowInterstitialAD(int whichType, string logName, int coin = -1, Vector3 goldPos = new Vector3())
	{
		HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show"))
			{
				TSSoundController.Instance.MuteAllSound(true);
			}
			if (adState.Equals("hide"))
			{
				timeout_interstitial_all = 0;
				int isMute = PlayerPrefs.GetInt("IsMute", 0);
				if(isMute==0)
					TSSoundController.Instance.MuteAllSound(false);
				else
					TSSoundController.Instance.MuteAllSound(true);
				// Ad is hidden. Life is beautiful!
			}
			if (adState.Equals("click"))
			{
				// User visited the ad's landing page. Money in the bank!
			}
			if (adState.Equals("failed"))
			{
				// Ad failed to show. Displayed instead of the ad when show was called without a cached ad being available. 
			}
			if (adState.Equals("show"))
			{
				//Send Log
				TSAppEventTrackerController.Instance.LogEvent(logName);
				TSAppEventTrackerController.Instance.LogEventStaticAds(TSAppEventTrackerController.LOG_STATICADS_SHOW, logName);
				switch (whichType)
				{
				case TYPE_GIFTBOX_SINGLE:
					if (coin != -1)
					{
						//Send Log
						TSAppEventTrackerController.Instance.LogEventBehavior(TSAppEventTrackerController.LOG_GIFTBOX_GAIN_SINGLE, string.Empty, string.Empty, string.Empty);
					}
					break;
				}
			}
			if (adState.Equals("fetch_failed"))
			{
				// Ad request failed to get an ad from any available network partner. 
			}
			if (adState.Equals("audio_starting"))
			{
				// The ad is about to play audio, so you should stop playing your own.
			}
			if (adState.Equals("audio_finished"))
			{
				// The ad has finished playing audio, so you can resume audio playback.
			}
		};
		HZInterstitialAd.SetDisplayListener(listener);
		HZInterstitialAd.Show();
	}
		
	public void ShowVideoAds(int whichType, string logName, int coin = -1, Vector3 goldPos = new Vector3())
	{
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show"))
			{
				//Send Log
				TSSoundController.Instance.MuteAllSound(true);
				TSAppEventTrackerController.Instance.LogEventVideoAds(TSAppEventTrackerController.LOG_VIDEOADS_POPUP, logName);
			}
			if (adState.Equals("hide"))
			{
				int isMute = PlayerPrefs.GetInt("IsMute", 0);
				if(isMute==0)
					TSSoundController.Instance.MuteAllSound(false);
				else
					TSSoundController.Instance.MuteAllSound(true);
				switch (whichType)
				{
				case TYPE_WIN_FORCE:
					TSUIController.Instance.gamePanel.SendMessage("AfterWatchVideo");
					break;
				case TYPE_GAMING_FREEVEDIO:
					TSUIController.Instance.gamePanel.SendMessage("AfterWatchVideo");
					break;
				}
			}
			if (adState.Equals("incentivized_result_complete"))
			{
				
				//Send Log
				if(whichType == TYPE_GAMING_FREEVEDIO|| whichType == TYPE_FREE_VIDEO || whichType == TYPE_REWARD_GUIDE || whichType == TYPE_GIFTBOX_DOUBLE)
					timeout_rewarded_all = 0;
				else
					timeout_forcedvideo_all = 0;

				TSAppEventTrackerController.Instance.LogEvent(logName);
				TSAppEventTrackerController.Instance.LogEventVideoAds(TSAppEventTrackerController.LOG_VIDEOADS_GAINREWARD, logName);

				switch (whichType)
				{
				case TYPE_GIFTBOX_DOUBLE:
					if (coin != -1)
					{
						GameManager.Instance.AddGoldCollectIPositionType(goldPos, coin);
						//Send Log
						TSAppEventTrackerController.Instance.LogEventBehavior(TSAppEventTrackerController.LOG_GIFTBOX_GAIN_DOUBLE, string.Empty, string.Empty, string.Empty);
					}
					break;
				case TYPE_GIFTBOX_DOUBLE_FORCE:
					if (coin != -1)
					{
						GameManager.Instance.AddGoldCollectIPositionType(goldPos, coin);
					}
					break;
				case TYPE_GAMING_FREEVEDIO:
					TSUIController.Instance.gamePanel.SendMessage("DoWatchFreeVideoAction");
					break;
				case TYPE_WIN_FORCE:
					break;
				case TYPE_REWARD_GUIDE:
					if (coin != -1)
					{
						GameManager.Instance.AddGoldCollectIPositionType(goldPos, coin);
					}
					break;
				case TYPE_FREE_VIDEO:
					if (coin != -1)
					{
						GameManager.Instance.AddGoldCollectIPositionType(goldPos, coin);
						GameManager.Instance.SubFreeVideoCount();
						TSUIController.Instance.shopPanel.SendMessage("AfterWatchVideo");
					}
					break;
				}
			}

			if(adState.Equals("incentivized_result_incomplete"))
			{
				GameManager.Instance.AddVideoWatchedCount(1,0);
			}

			if (adState.Equals("click"))
			{
				// User visited the ad's landing page. Money in the bank!
			}
			if (adState.Equals("failed"))
			{
				// Ad failed to show. Displayed instead of the ad when show was called without a cached ad being available. 
			}
			if (adState.Equals("available"))
			{
				// An ad was fetched and is now available to be shown.
				GameManager.Instance.AddVideoWatchedCount(1, 0);
			}
			if (adState.Equals("fetch_failed"))
			{
				// Ad request failed to get an ad from any available network partner. 
			}
			if (adState.Equals("audio_starting"))
			{
				// The ad is about to play audio, so you should stop playing your own.
			}
			if (adState.Equals("audio_finished"))
			{
				// The ad has finished playing audio, so you can resume audio playback.
			}
		};
		HZIncentivizedAd.SetDisplayListener(listener);
		HZIncentivizedAd.Show();
	}

	public bool isADSForceVideoReady()
	{
		int currentLevel = GameManager.Instance.s_aLastLevel [0] - 1;
		long valueEnableLevel = TSAppEventTrackerController.Instance.GetLongRemoteConfigValueByKey ("ad_enable_level");
		long valueTimeCount = TSAppEventTrackerController.Instance.GetLongRemoteConfigValueByKey ("timeout_forcedvideo_all");
		if ((Heyzap.HZIncentivizedAd.IsAvailable () && (long)timeout_forcedvideo_all > valueTimeCount && currentLevel >= valueEnableLevel)) {
			Debug.Log ("xzz  isADSVideoReady 3== chenggong");
			return true;
		} else {
			Heyzap.HZIncentivizedAd.Fetch ();
		}
		return false;
	}

	

	public bool isADSRewardVideoReady()
	{
		int currentLevel = GameManager.Instance.s_aLastLevel [0] - 1;
		long valueTimeCount = TSAppEventTrackerController.Instance.GetLongRemoteConfigValueByKey ("timeout_rewarded_all");
		if ((Heyzap.HZIncentivizedAd.IsAvailable () && (long)timeout_rewarded_all > valueTimeCount)) {
		Debug.Log ("xzz  isADSRewardVideoReady 3== chenggong");
			return true;
		} else {
			Heyzap.HZIncentivizedAd.Fetch ();
		}
		return false;
	}

	public bool isADSStaticReady()
	{
		int currentLevel = GameManager.Instance.s_aLastLevel [0] - 1;
		long valueEnableLevel = TSAppEventTrackerController.Instance.GetLongRemoteConfigValueByKey ("ad_enable_level");
		long valueTimeCount = TSAppEventTrackerController.Instance.GetLongRemoteConfigValueByKey ("timeout_interstitial_all");

		if ((Heyzap.HZInterstitialAd.IsAvailable () && (long)timeout_interstitial_all > valueTimeCount && currentLevel >= valueEnableLevel)) {
			Debug.Log ("xzz  isADSStaticReady 3== chenggong");
			return true;
		} else {
			Heyzap.HZInterstitialAd.Fetch ();
		}
		return false;
	}

	public void SetNoAds(){
		PlayerPrefs.SetInt ("NoAdsInAppBought", 1);
		didGetBanner = true;
		HZBannerAd.Destroy ();
	}
	public bool IsNoAdsInAppPurchased(){
		if (PlayerPrefs.GetInt ("NoAdsInAppBought", 0) == 0) {
			return false;
		}
		didGetBanner = true;
		return true;
	}

	public void ShowBannerAds()
	{
		HZBannerAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show"))
			{
			}
			if (adState.Equals("hide"))
			{
			}
			if (adState.Equals("click"))
			{
			}
			if (adState.Equals("failed"))
			{
			}
			if (adState.Equals("available"))
			{
			}
			if (adState.Equals("fetch_failed"))
			{
			}
			if (adState.Equals("audio_starting"))
			{
				// The ad is about to play audio, so you should stop playing your own.
			}
			if (adState.Equals("audio_finished"))
			{
				// The ad has finished playing audio, so you can resume audio playback.
			}
		};
			
		HZBannerShowOptions showOptions = new HZBannerShowOptions();
		showOptions.Position = HZBannerShowOptions.POSITION_BOTTOM;
		showOptions.AllowAutomaticRefresh = true;
		HZBannerAd.SetDisplayListener(listener);
		HZBannerAd.ShowWithOptions(showOptions);
	}

	private IEnumerator StartHeyzapAd(){

		yield return 1;
		HeyzapAds.HideDebugLogs();
		HeyzapAds.HideThirdPartyDebugLogs();
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 1);
			
		ShowBannerAds();
		HZIncentivizedAd.Fetch();
	}

	public void DestoryAllAds()
	{
		HZBannerAd.Destroy();
	}



	void Start ()
	{
		didGetBanner = false;
		timeout_rewarded_all = 1;
		timeout_interstitial_all = 1;
		timeout_forcedvideo_all = 1;
	}

	public void InitAdsControllerData()
	{
#if UNITY_ANDROID || UNITY_IPHONE
		StartCoroutine (StartHeyzapAd ());
#endif
#if TS_STORES_NATIVE
		NorvaZoUtils.Instance.InitNativeAds(10);
#endif
	}

	public void InitNativeAds(float adsRate)
	{
		NorvaZoUtils.Instance.InitNativeAds(adsRate);
	}


	public void FetchNativeAds(float adsRate)
	{
		NorvaZoUtils.Instance.FetchNativeAds(adsRate);
	}


	public void ShowNativeAds(float adsRate)
	{
	}

	public void HidehNativeAds()
	{
		NorvaZoUtils.Instance.HidehNativeAds();
	}

	void Update ()
	{
		timeout_interstitial_all += Time.deltaTime;
		timeout_rewarded_all += Time.deltaTime;
		timeout_forcedvideo_all += Time.deltaTime;
	}


	void OnEnable()
	{
		
	}

	void OnDisable()
	{
		
	}

	void AddAdsTimeCountDown()
	{
		timeout_interstitial_all ++;
		timeout_rewarded_all ++;
		timeout_forcedvideo_all ++;
	}
}
