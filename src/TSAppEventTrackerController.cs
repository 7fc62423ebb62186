/*
 * Wraps Firebase Analytics, Remote Config and Messaging, plus the AppsFlyer SDK, behind one
 * singleton found in the scene. Awake asks Android Play Services whether it is available and
 * stores the answer in bIsGoogleOK, which the logging methods check before any SDK call and which
 * the remote-config getters use to choose between Firebase and local defaults. Start fills
 * defaultRemoteDic and, when Play Services is available, loads or creates a persistent random user
 * id, initialises AppsFlyer and starts the asynchronous Firebase dependency check. Once Firebase
 * reports available, analytics, the user id and the defaults are applied, a remote fetch is
 * started and messaging handlers are registered; FetchComplete activates fetched values on
 * success.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TSAppEventTrackerController : MonoBehaviour
{
	/// <summary>
	/// Set true at the end of InitializeFirebase, after analytics, the user id and the Remote
	/// Config defaults have been applied.
	/// </summary>
	protected bool firebaseInitialized = false;
    /// <summary>
    /// Null until InitAppEventData loads or generates it; InitFirebase runs after that, so
    /// InitializeFirebase sees the final id.
    /// </summary>
    private string usrId=null;
	/// <summary>
	/// Computed once in Awake; when false, the logging methods make no SDK call and the getters
	/// read defaultRemoteDic instead of Remote Config.
	/// </summary>
	private bool bIsGoogleOK=false;
	/// <summary>
	/// Values are boxed doubles; the getters' fallback path turns them into text and parses them,
	/// so a key missing here throws KeyNotFoundException when Play Services is unavailable.
	/// </summary>
	Dictionary<string,object> defaultRemoteDic=new Dictionary<string, object>();
	/// <summary>
	/// Overwritten with the dependency check's result inside the task continuation.
	/// </summary>
	private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    /// <summary>
    /// Stage codes are grouped per logging method, so one number means different things: 1 is
    /// purchase start here, popup for LogEventVideoAds, eligible for LogEventStaticAds and level
    /// select for LogEventBehavior.
    /// </summary>
    public static int LOG_PURCHASE_START = 1;
    public static int LOG_PURCHASE_END = 2;
    public static int LOG_VIDEOADS_POPUP = 1;
    public static int LOG_VIDEOADS_WATCHOVER = 2;
    public static int LOG_VIDEOADS_GAINREWARD = 3;
    public static int LOG_STATICADS_ELIGIBLE = 1;
    public static int LOG_STATICADS_SHOW = 2;
    /// <summary>
    /// Stages for LogEventBehavior: 8 to 11 have dedicated branches, while 0 to 7 map to plain
    /// event names in its final switch.
    /// </summary>
    public static int LOG_INTOLEVEL_SELECT = 1;
    public static int LOG_INTOGAME = 2;
    public static int LOG_USEHINT = 3;
    public static int LOG_ASKFRIEND = 4;
    public static int LOG_GIFTBOX_SHOW = 5;
    public static int LOG_GIFTBOX_GAIN_SINGLE = 6;
    public static int LOG_GIFTBOX_GAIN_DOUBLE = 7;
    public static int LOG_TASK_FINISH = 8;
    public static int LOG_LEVEL_END = 9;
    public static int LOG_POST_SCORE = 10;
    public static int LOG_LEVEL_LOSE = 11;

    public static int LOG_OPEN_APP = 0;

    /// <summary>
    /// Milestone codes are 1000 plus the level number; LogEventBehavior subtracts 1000 to build the
    /// event name, so 1005 logs z_Level_5_success.
    /// </summary>
    public static int LOG_LEVEL_5_END = 1005;
    public static int LOG_LEVEL_10_END = 1010;
    public static int LOG_LEVEL_15_END = 1015;
    public static int LOG_LEVEL_20_END = 1020;
    public static int LOG_LEVEL_25_END = 1025;

    public static int LOG_LEVEL_30_END = 1030;
    public static int LOG_LEVEL_35_END = 1035;
    public static int LOG_LEVEL_40_END = 1040;
    public static int LOG_LEVEL_45_END = 1045;
    public static int LOG_LEVEL_50_END = 1050;

    public static int LOG_LEVEL_55_END = 1055;
    public static int LOG_LEVEL_60_END = 1060;
    public static int LOG_LEVEL_65_END = 1065;
    public static int LOG_LEVEL_70_END = 1070;
    public static int LOG_LEVEL_75_END = 1075;

    public static int LOG_LEVEL_80_END = 1080;
    public static int LOG_LEVEL_85_END = 1085;
    public static int LOG_LEVEL_90_END = 1090;
    public static int LOG_LEVEL_95_END = 1095;
    public static int LOG_LEVEL_100_END = 1100;

    public static int LOG_LEVEL_105_END = 1105;
    public static int LOG_LEVEL_110_END = 1110;
    public static int LOG_LEVEL_115_END = 1115;
    public static int LOG_LEVEL_120_END = 1120;

	public static TSAppEventTrackerController s_instance = null;
	
	/// <summary>
	/// Lazily finds the first active component of this type and caches it; returns null if there is
	/// none, and a destroyed cached instance compares equal to null under Unity's equality, so a
	/// new search is made.
	/// </summary>
	public static TSAppEventTrackerController Instance
	{
		get {
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(TSAppEventTrackerController)) as TSAppEventTrackerController;
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Calls GoogleApiAvailability through the Android Java bridge with the current Unity activity;
	/// 0 is the success status, and any other status counts as unavailable.
	/// </summary>
	public bool IsPlayServicesAvailable()
	{
	  	
		AndroidJavaClass googleAPI = new AndroidJavaClass("com.google.android.gms.common.GoogleApiAvailability");
		AndroidJavaObject googleAPIInstance = googleAPI.CallStatic<AndroidJavaObject>("getInstance");

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		int result = googleAPIInstance.Call<int>("isGooglePlayServicesAvailable", currentActivity);

		return (result == 0);
	}

	/// <summary>
	/// Runs before Start, so bIsGoogleOK is known when Start decides whether to initialise the
	/// SDKs.
	/// </summary>
	void Awake()
	{
		bIsGoogleOK = IsPlayServicesAvailable ();
	}

	void Start()
	{
		// A double such as 5.0 prints as "5", so the long getter's fallback can parse
		// ad_enable_level; a fractional default like 0.5 would make long.Parse throw.
		defaultRemoteDic=new Dictionary<string, object>();
		defaultRemoteDic.Add("interstitial_back_all", 0.5);
		defaultRemoteDic.Add("interstitial_pause_all", 0.5);
		defaultRemoteDic.Add("rewarded_successforced_A", 3.0);
		defaultRemoteDic.Add("interstitial_success_all", 1.0);
		defaultRemoteDic.Add("interstitial_failure_others", 0.2);
		defaultRemoteDic.Add("interstitial_failure_second", 0.5);
		defaultRemoteDic.Add("interstitial_failure_first", 1.0);
		defaultRemoteDic.Add("ad_enable_level", 5.0);
		defaultRemoteDic.Add("timeout_forcedvideo_all",300.0);
		defaultRemoteDic.Add("timeout_interstitial_all",60.0);
		defaultRemoteDic.Add("timeout_rewarded_all",5.0);

		// Without Play Services, no user id is created and neither SDK is initialised.
		if (bIsGoogleOK)
		{
			InitAppEventData();
		}
	}

	/// <summary>
	/// Logs a parameterless Firebase event, or does nothing if Play Services was unavailable at
	/// Awake.
	/// </summary>
	public void LogEvent(string eventName)
	{
		if (bIsGoogleOK)
		{
			Firebase.Analytics.FirebaseAnalytics.LogEvent (eventName);
		}
	}

	public void LogEventAppsflyer(string eventName,string eventValue)
	{
		if (bIsGoogleOK)
		{
			AppsFlyer.trackEvent(eventName,eventValue);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void InitAppEventData()
	{
		// The id persists across sessions in PlayerPrefs under "UserId"; an empty stored value is
		// treated as absent.
		usrId = PlayerPrefs.GetString ("UserId", string.Empty);

		if (usrId == string.Empty) {
			// Twelve characters from a 62-character pool of digits and lower- and upper-case
			// letters.
			usrId = GetRnd (12, true, true, true, false, string.Empty);
			PlayerPrefs.SetString ("UserId", usrId);
		}

		// InitializeFirebase reads usrId, so the id must be set before this call.
		InitAppsflyer ();
		InitFirebase ();

    }
	private void InitAppsflyer()
	{
		// The key is set before init, which receives it again.
		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID ("YOUR_APP_ID");
		AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
	}

	/// <summary>
	/// The dependency check completes asynchronously; the fetch and messaging setup start only
	/// once it finds Firebase available, after InitializeFirebase has applied the defaults.
	/// </summary>
	private void InitFirebase()
	{
		// Setup Dependency Status
		Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
			// Runs in the task continuation, not necessarily on Unity's main thread; reading
			// Result rethrows if the check itself faulted.
			dependencyStatus = task.Result;
			
			if (dependencyStatus == Firebase.DependencyStatus.Available) {
				InitializeFirebase();
				//Setup Remote Config
				System.Threading.Tasks.Task fetchTask =
					Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(System.TimeSpan.Zero);
				// TimeSpan.Zero means cached values are treated as expired, so each launch asks
				// for fresh values; FetchComplete decides whether to activate them.
				fetchTask.ContinueWith(FetchComplete);
				//Setup Firebase Messaging
				InitFirebaseMessaging ();
			} else {
				Debug.LogError(
					"Could not resolve all Firebase dependencies: " + dependencyStatus);
			}
		});
		// Set right after the check starts, without waiting for it to finish.
		Firebase.FirebaseApp.LogLevel = Firebase.LogLevel.Error;
	}

	/// <summary>
	/// Returns length characters picked from custom plus each selected group. Cryptographic bytes
	/// only seed System.Random, which then picks every character. With length 0 the result is null,
	/// because result starts null and nothing is appended. With an empty pool, Next(0, 0) returns 0
	/// and Substring(0, 1) throws.
	/// </summary>
	public string GetRnd(int length, bool useNum, bool useLow, bool useUpp, bool useSpe, string custom) {
		byte[] randomArray = new byte[4];
		new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(randomArray);
		// All four bytes form one int seed, which may be negative.
		System.Random random = new System.Random(BitConverter.ToInt32(randomArray, 0));

		string result = null;
		string charPool = custom;
		if (useNum == true) { charPool += "0123456789"; }
		if (useLow == true) { charPool += "abcdefghijklmnopqrstuvwxyz"; }
		if (useUpp == true) { charPool += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }
		if (useSpe == true) { charPool += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~"; }
		// Next's upper bound is exclusive, so every index falls within charPool.
		for (int i = 0; i < length; i++) { result += charPool.Substring(random.Next(0, charPool.Length), 1); }
		return result;
	}

	/// <summary>
	/// Handler registered by InitFirebaseMessaging. It logs the notification title and body, the
	/// sender, the link and each data pair, and changes no state. It is virtual, so a subclass can
	/// replace the handling.
	/// </summary>
	public virtual void OnMessageReceived(object sender, Firebase.Messaging.MessageReceivedEventArgs e) {
        Debug.Log("xzz Received a new message");
        Firebase.Messaging.FirebaseNotification notification = e.Message.Notification;
        if (notification != null) {
            Debug.Log("title: " + notification.Title);
            Debug.Log("body: " + notification.Body);
        }

        if (e.Message.From.Length > 0)
            Debug.Log("from: " + e.Message.From);
        if (e.Message.Link != null) {
            Debug.Log("link: " + e.Message.Link.ToString());
        }

        if (e.Message.Data.Count > 0) {
            Debug.Log("data:");
            foreach (System.Collections.Generic.KeyValuePair<string, string> iter in
                     e.Message.Data) {
                Debug.Log("  " + iter.Key + ": " + iter.Value);
            }
        }
    }

    /// <summary>
    /// The token is logged but not stored.
    /// </summary>
    public virtual void OnTokenReceived(object sender, Firebase.Messaging.TokenReceivedEventArgs token) {
        Debug.Log("xzz Received Registration Token: " + token.Token);
    }

	/// <summary>
	/// Enables analytics collection, tags the user with the sign-up method "google" and the
	/// persistent id, then installs the defaults.
	/// </summary>
	private void InitializeFirebase()
	{
		Debug.Log ("Enabling data collection.");
		Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled (true);
		
		Debug.Log ("Set user properties.");

		string platformType="default";

		platformType="google";

		Firebase.Analytics.FirebaseAnalytics.SetUserProperty(
			Firebase.Analytics.FirebaseAnalytics.UserPropertySignUpMethod,
			platformType);

		Debug.Log ("xzz usrId == " + usrId);

		Firebase.Analytics.FirebaseAnalytics.SetUserId (usrId);

		Firebase.RemoteConfig.ConfigSettings configSettings = Firebase.RemoteConfig.FirebaseRemoteConfig.Settings;
		Firebase.RemoteConfig.FirebaseRemoteConfig.Settings = configSettings;

		// Must run before the fetch that InitFirebase starts next, so GetValue returns these
		// values until fetched ones are activated.
		Firebase.RemoteConfig.FirebaseRemoteConfig.SetDefaults(defaultRemoteDic);

		firebaseInitialized = true;

	}

	/// <summary>
	/// Removes the handlers before adding them, so a second call still logs every message and
	/// token once.
	/// </summary>
	public void InitFirebaseMessaging()
	{
		Debug.Log ("xzz == InitFirebaseMessaging");
		Firebase.Messaging.FirebaseMessaging.TokenReceived -= OnTokenReceived;
		Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived -= OnMessageReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;

	}

	/// <summary>
	/// Continuation of the remote fetch. Task state is only logged; the action depends on
	/// LastFetchStatus. Success activates the values, Failure logs Error or Throttled, and any
	/// other failure reason passes through the inner switch silently.
	/// </summary>
	private void FetchComplete(System.Threading.Tasks.Task fetchTask) {
		if (fetchTask.IsCanceled) {
			Debug.Log("xzz Fetch canceled.");
		} else if (fetchTask.IsFaulted) {
			Debug.Log("xzz Fetch encountered an error.");
		} else if (fetchTask.IsCompleted) {
			Debug.Log("xzz Fetch completed successfully!");
		}

		var info = Firebase.RemoteConfig.FirebaseRemoteConfig.Info;
		switch (info.LastFetchStatus) {
		case Firebase.RemoteConfig.LastFetchStatus.Success:
			// Fetched values take effect only after this call; until then GetValue returns
			// previously activated values or the defaults.
			Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();
			Debug.Log(String.Format("xzz Remote data loaded and ready (last fetch time {0}).",info.FetchTime));
			break;
		case Firebase.RemoteConfig.LastFetchStatus.Failure:
			switch (info.LastFetchFailureReason) {
			case Firebase.RemoteConfig.FetchFailureReason.Error:
				Debug.Log("xzz Fetch failed for unknown reason");
				break;
			case Firebase.RemoteConfig.FetchFailureReason.Throttled:
				Debug.Log("xzz Fetch throttled until " + info.ThrottledEndTime);
				break;
			}
			break;
		case Firebase.RemoteConfig.LastFetchStatus.Pending:
			Debug.Log("xzz Latest Fetch call still pending.");
			break;
		}
	}

	/// <summary>
	/// Sends two AppsFlyer rich events with fixed values: a purchase of 0.99 USD with quantity 1,
	/// and a level-achieved event with fixed content id, type and revenue.
	/// </summary>
	private void TrackIapPurchaseAppsflyer()
	{
		if (bIsGoogleOK)
		{
			Dictionary<string,string> aAppsFlyerParms = new Dictionary<string, string>();
			aAppsFlyerParms.Add("af_currency", "USD");
			aAppsFlyerParms.Add("af_revenue", "0.99");
			aAppsFlyerParms.Add("af_quantity", "1");
			
			AppsFlyer.trackRichEvent( "af_purchase", aAppsFlyerParms );
			
			AppsFlyer.trackRichEvent("af_level_achieved",
				new Dictionary<string, string>() {
					{ "af_content_id", "1234567" },
					{ "af_content_type", "category_a" },
					{ "af_revenue", "1.99" },
					{ "af_currency", "USD" }
				});
		}
	}

    /// <summary>
    /// Stage 1 logs Firebase's begin-checkout event and stage 2 its purchase event, both with price
    /// as the value and USD as the currency. Only stage 2 also reports to AppsFlyer, and any other
    /// stage logs nothing.
    /// </summary>
    public void LogEventPurchase( int stage, double price )
	{
        if (bIsGoogleOK)
        {
            if (stage == LOG_PURCHASE_START)
            {
                Firebase.Analytics.Parameter[] paramsPurchase = {
                    new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterValue, price),
                    new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterCurrency, "USD")
                };
                Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventBeginCheckout, paramsPurchase);
            }
            else if (stage == LOG_PURCHASE_END)
            {
                Firebase.Analytics.Parameter[] paramsPurchase = {
                    new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterValue, price),
                    new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterCurrency, "USD")
                };
                Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventEcommercePurchase, paramsPurchase);

				Dictionary<string,string> aAppsFlyerParms = new Dictionary<string, string>();
				aAppsFlyerParms.Add("af_currency", "USD");
				// Written in the invariant culture, so a comma-decimal locale still sends "0.99".
				aAppsFlyerParms.Add("af_revenue", price.ToString(System.Globalization.CultureInfo.InvariantCulture));
				aAppsFlyerParms.Add("af_quantity", "1");

				AppsFlyer.trackRichEvent( "af_purchase", aAppsFlyerParms );
            }
        }
	}

	/// <summary>
	/// Logs IncentivizedAdEvent with adPos as the parameter name and the stage label as its value;
	/// an unknown stage sends an empty value.
	/// </summary>
	public void LogEventVideoAds( int stage, string adPos )
	{
        if (bIsGoogleOK)
        {
            string stateString = string.Empty;

            switch (stage)
            {
                case 1:
                    {
                        stateString = "Popup";
                        break;
                    }
                case 2:
                    {
                        stateString = "WatchOver";
                        break;
                    }
                case 3:
                    {
                        stateString = "GainReward";
                        break;
                    }
            }

            Firebase.Analytics.FirebaseAnalytics.LogEvent("IncentivizedAdEvent", adPos, stateString);
        }
	}

	/// <summary>
	/// Same pattern as the video events, under InterstitialAdEvent; stages other than 1 and 2 send
	/// an empty value.
	/// </summary>
	public void LogEventStaticAds(int stage, string adPos )
	{
        if (bIsGoogleOK)
        {
            string stateString = string.Empty;

            switch (stage)
            {
                case 1:
                    {
                        stateString = "Eligible";
                        break;
                    }
                case 2:
                    {
                        stateString = "Show";
                        break;
                    }
            }

            Firebase.Analytics.FirebaseAnalytics.LogEvent("InterstitialAdEvent", adPos, stateString);
        }
	}

	/// <summary>
	/// Has no body, so calls have no effect.
	/// </summary>
	public void LogEventCharacter(string username)
	{
	}

	/// <summary>
	/// Routes by stage: 8 logs TaskFinish with strIndex, 9 logs the level-end event with levelId
	/// and levelStatus, and the milestone codes log z_Level_N_success. Stage 10 posts a score, 11
	/// logs a failure named from levelId, and the rest fall to the name switch. Each optional
	/// string is read only by the stage that uses it.
	/// </summary>
	public void LogEventBehavior( int stage, string strIndex="", string levelId="", string levelStatus="" )
	{
        if (bIsGoogleOK)
        {
            string stateString = string.Empty;

            if (stage == LOG_TASK_FINISH)
            {
                Firebase.Analytics.Parameter[] parameters = {
                               new Firebase.Analytics.Parameter("TaskIndex", strIndex)
                            };
                Firebase.Analytics.FirebaseAnalytics.LogEvent("TaskFinish", parameters);
            }
            else if (stage == LOG_LEVEL_END)
            {
                Firebase.Analytics.Parameter[] parameters = {
                    new Firebase.Analytics.Parameter (
						Firebase.Analytics.FirebaseAnalytics.ParameterLevelName, levelId),
					new Firebase.Analytics.Parameter (
						Firebase.Analytics.FirebaseAnalytics.ParameterSuccess, levelStatus)
				};
				Firebase.Analytics.FirebaseAnalytics.LogEvent(
					Firebase.Analytics.FirebaseAnalytics.EventLevelEnd, parameters);
            }
            else if (stage == LOG_LEVEL_5_END ||
                stage == LOG_LEVEL_10_END ||
                stage == LOG_LEVEL_15_END ||
                stage == LOG_LEVEL_20_END ||
                stage == LOG_LEVEL_25_END ||
                stage == LOG_LEVEL_30_END ||
                stage == LOG_LEVEL_35_END ||
                stage == LOG_LEVEL_40_END ||
                stage == LOG_LEVEL_45_END ||
                stage == LOG_LEVEL_50_END ||
                stage == LOG_LEVEL_55_END ||
                stage == LOG_LEVEL_60_END ||
                stage == LOG_LEVEL_65_END ||
                stage == LOG_LEVEL_70_END ||
                stage == LOG_LEVEL_75_END ||
                stage == LOG_LEVEL_80_END ||
                stage == LOG_LEVEL_85_END ||
                stage == LOG_LEVEL_90_END ||
                stage == LOG_LEVEL_95_END ||
                stage == LOG_LEVEL_100_END ||
                stage == LOG_LEVEL_105_END ||
                stage == LOG_LEVEL_110_END ||
                stage == LOG_LEVEL_115_END ||
                stage == LOG_LEVEL_120_END)
            {
                Firebase.Analytics.Parameter[] parameters = {
                               new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterSuccess, 2L)
                           };
                // Example: stage 1020 gives "z_Level_20_success", with the fixed success value 2.
                Firebase.Analytics.FirebaseAnalytics.LogEvent("z_Level_" + (stage - 1000) + "_success", parameters);
            }
            else if (stage == LOG_POST_SCORE)
            {
                // levelId must parse as an int; the empty default or a non-numeric id makes
                // int.Parse throw. The character parameter is the stored user id, or "na" if none
                // exists.
                Firebase.Analytics.Parameter[] parameters = {
                               new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterScore, 1L),
                               new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterLevel, (long)int.Parse( levelId ) ),
                               new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterCharacter,PlayerPrefs.GetString("UserId", "na"))
                           };
                Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventPostScore, parameters);
            }
            else if (stage == LOG_LEVEL_LOSE)
            {
                Firebase.Analytics.Parameter[] parameters = {
                               new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterSuccess, -2L)
                           };
                // Uses levelId as given, so "7" gives "z_Level_7_failed".
                Firebase.Analytics.FirebaseAnalytics.LogEvent("z_Level_" + levelId + "_failed", parameters);
            }
            else
            {
                // Stage 0 (LOG_OPEN_APP) maps to IntoMain. A stage outside every branch leaves
                // stateString empty and logs an event with an empty name.
                switch (stage)
                {
                    case 0:
                        {
                            stateString = "IntoMain";
                            break;
                        }
                    case 1:
                        {
                            stateString = "IntoLevelSelect";
                            break;
                        }
                    case 2:
                        {
                            stateString = "IntoGame";
                            break;
                        }
                    case 3:
                        {
                            stateString = "UseHint";
                            break;
                        }
                    case 4:
                        {
                            stateString = "AskFriend";
                            break;
                        }
                    case 5:
                        {
                            stateString = "GiftBoxShow";
                            break;
                        }
                    case 6:
                        {
                            stateString = "GiftBoxGainSingle";
                            break;
                        }
                    case 7:
                        {
                            stateString = "GiftBoxGainDouble";
                            break;
                        }
                }

                Firebase.Analytics.FirebaseAnalytics.LogEvent(stateString);
            }
        }
	}

	/// <summary>
	/// With Play Services, returns the active Remote Config value; otherwise it parses the local
	/// default, where an unknown key throws KeyNotFoundException.
	/// </summary>
	public long GetLongRemoteConfigValueByKey( string remoteKey )
	{
		long rtnValue=0;
		if (bIsGoogleOK)
		{
			rtnValue=Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(remoteKey).LongValue;
		}
		else
		{
			rtnValue = long.Parse(defaultRemoteDic[remoteKey].ToString());
		}

		Debug.Log("xzz test remote long == "+rtnValue);
		return rtnValue;
	}

	/// <summary>
	/// The fallback goes through ToString and Parse in the current culture, so 0.5 for
	/// interstitial_back_all comes back as 0.5.
	/// </summary>
	public double GetDoubleRemoteConfigValueByKey( string remoteKey )
	{
		double rtnValue=0;
		if (bIsGoogleOK)
		{
			rtnValue=Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(remoteKey).DoubleValue;
		}
		else
		{
			rtnValue = double.Parse(defaultRemoteDic[remoteKey].ToString());
		}

		Debug.Log("xzz test remote double == "+rtnValue);
		return rtnValue;
	}

	public string GetStringRemoteConfigValueByKey( string remoteKey )
	{
		string rtnValue=string.Empty;
		if (bIsGoogleOK)
		{
			// Returns the active Remote Config value as text; the fallback returns the default's
			// ToString, so 300.0 becomes "300".
			rtnValue=Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(remoteKey).StringValue;
		}
		else
		{
			rtnValue = defaultRemoteDic[remoteKey].ToString();
		}
		Debug.Log("xzz test remote string == "+rtnValue);
		return rtnValue;
	}
}
