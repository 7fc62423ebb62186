/*
 * Schedules the game's local reminder notifications through the UTNotifications Manager and sends
 * taps on them to a handler chosen by the "event_type" user-data string. On Start, ResetAllNoti
 * reads the "UseNoti" player pref and, only when it holds 1, calls InitNoti and then schedules the
 * daily gift, daily call and time-limit gift reminders. Each branch that schedules cancels the
 * same id first, so a reset drops the old reminder before setting the new one. Instance finds the
 * scene component on first use and caches it in s_instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UTNotifications;
using System;
using System.Collections.Generic;
using Firebase.Messaging;
using MiniJSON;

public class TSNotification : MonoBehaviour
{
	public void ResetAllNoti()
	{
		// A missing key reads as 0, so nothing is scheduled until "UseNoti" holds exactly 1.
		iUseNoti = PlayerPrefs.GetInt ("UseNoti", 0);
		if (iUseNoti == 1) {

			// The handlers and Initialize run before scheduling. The click and receive handlers
			// are added once, however often the reminders are reset.
			InitNoti ();
			CreateLocalNotificationById (DAILY_GIFT); //Daily Gift
			CreateLocalNotificationById (DAILY_CALL);
			CreateLocalNotificationById (TIMELIMIT_GIFT); //TIMELIMIT_GIFT

		}
	}
	public static TSNotification s_instance;
	/// <summary>
	/// The scene search runs only while s_instance is null; the result is still null if no
	/// TSNotification exists in the scene.
	/// </summary>
	public static TSNotification Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<TSNotification>();
			}
			return s_instance;
		}
	}

	private int iUseNoti = 0;
	private bool bHandlersAdded = false;

	public bool NotiAllowed()
	{
        return Manager.Instance.NotificationsAllowed();
    }

	void Start()
	{
		ResetAllNoti ();
	}

	/// <summary>
	/// These numbers serve both as notification ids for scheduling and cancelling and as selectors
	/// in CreateLocalNotificationById; the click handler matches the "event_type" strings instead.
	/// </summary>
	public const int DAILY_GIFT = 1;
	public const int TIMELIMIT_GIFT = 2;
	public const int DAILY_CALL = 3;
	public const int BACK_PLAY = 4;

	public void InitNoti()
	{
		Manager notificationManager = Manager.Instance;
		// The handlers are added on the first call only; later calls initialise the manager again.
		if (!bHandlersAdded)
		{
			bHandlersAdded = true;
			// A notification without userData or without an "event_type" key is only logged; an
			// unknown key logs a warning.
			notificationManager.OnNotificationClicked += (notification) => {
				Debug.Log(notification.text + " clicked");
				if(notification.userData != null && notification.userData.ContainsKey("event_type"))
				{
					string eventName = notification.userData["event_type"];
					switch(eventName)
					{
						case "DAILY_GIFT":
							DailyGiftNotiClick();
							break;
						case "TIMELIMIT_GIFT":
							TimeLimitGiftNotiClick();
							break;
						case "DAILY_CALL":
							DailyCallNotiClick();
							break;
						case "BACK_PLAY":
							BackPlayNotiClick();
							break;
						default:
							Debug.LogWarning("Unexpected event_type: " + eventName);
							break;
					}
				}
			};
			notificationManager.OnNotificationsReceived += (receivedNotifications) => {
				foreach(var receivedNotification in receivedNotifications)
				{
					Debug.Log(receivedNotification.text + " xzz received/triggered");
				}
			};
		}

		notificationManager.Initialize(true, 0, false);
	}

	void Update()
	{
		
	}

	void DailyCallNotiClick()
	{
		Debug.Log ("xzz == DailyCallNotiClick");
		TSUIController.Instance.ShowTip("xzz == DailyCallNotiClick");
	}

	void DailyGiftNotiClick()
	{
		Debug.Log ("xzz == DailyGiftNotiClick");
		TSUIController.Instance.ShowTip ("xzz == DailyGiftNotiClick");
	}

	void BackPlayNotiClick()
	{
		Debug.Log ("xzz == BackPlayNotiClick");
		TSUIController.Instance.ShowTip ("xzz == BackPlayNotiClick");
	}

	void TimeLimitGiftNotiClick()
	{
		Debug.Log ("xzz == TimeLimitGiftNotiClick");
		TSUIController.Instance.ShowTip ("xzz == TimeLimitGiftNotiClick");
	}
		
	public void CancelAll()
	{
		Manager.Instance.CancelAllNotifications();
	}

	public void CancelNotiById(int notiId)
	{
		Manager.Instance.CancelNotification (notiId);
	}

	/// <summary>
	/// Every branch builds its own userData; an id matching no constant falls through all branches
	/// and does nothing.
	/// </summary>
	public void CreateLocalNotificationById(int notiId)
	{
		Dictionary<string, string> userData = new Dictionary<string, string>();
		if (notiId == DAILY_GIFT) {

			CancelNotiById (DAILY_GIFT);

			userData.Add("event_type", "DAILY_GIFT");

			// Fires 24 hours after the call, for example at 21:30 the next day when called at
			// 21:30.
			Manager.Instance.ScheduleNotification(DateTime.Now.AddDays(1),
				MonoSingleton<LocalizationService>.Instance.GetTextByKey("NotiTitle4"),
				MonoSingleton<LocalizationService>.Instance.GetTextByKey("NotiContent7"),
				DAILY_GIFT,
				userData,
				"ts_profile",
				-1,
				null);
		} else if(notiId == TIMELIMIT_GIFT)
		{
			// When i_Gift_time is 0 this branch neither cancels nor schedules, so a time-limit
			// reminder set earlier stays pending.
			if(GameManager.i_Gift_time!=0)
			{
				CancelNotiById(TIMELIMIT_GIFT);

				userData.Add ("event_type", "TIMELIMIT_GIFT");

				// The gift's end time, seconds since the epoch counted as the gift box counts them.
				Manager.Instance.ScheduleNotification(TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0)).AddSeconds(GameManager.i_Gift_time), 
					MonoSingleton<LocalizationService>.Instance.GetTextByKey ("NotiTitle2"),
					MonoSingleton<LocalizationService>.Instance.GetTextByKey ("NotiContent5"),
					TIMELIMIT_GIFT, 
					userData,
					"ts_profile",
					-1,
					null);
			}
		} else if (notiId == DAILY_CALL)
		{

			CancelNotiById (DAILY_CALL);

			userData.Add("event_type", "DAILY_CALL");

			DateTime finalDateTime; //目标时间
			DateTime nowDateTime = DateTime.Now; //系统时间

			// Example: at 07:30 the hour is below 8, so the target is 08:00:05 today, 1805 seconds
			// ahead; at 09:00 the target is 08:00:05 tomorrow, 82805 seconds ahead; at exactly
			// 08:00 it is already tomorrow.
			if (nowDateTime.Hour>=8) //输出天时间到第二天
			{
				finalDateTime = nowDateTime.AddDays (1);
			}
			else
			{
				finalDateTime = nowDateTime; //输出同天时间
			}
			// Only the date is kept from the chosen day; the time is fixed to 08:00:05 local.
			finalDateTime = new DateTime(finalDateTime.Year, finalDateTime.Month, finalDateTime.Day, 8, 0, 5, DateTimeKind.Local);
			TimeSpan finalSpan = finalDateTime - nowDateTime; //计算起始时间

			string[] contentKeys = new string[] {"NotiContent1","NotiContent2","NotiContent3","NotiContent4"};

			// The first delay is cast to whole seconds, dropping any fraction, and the reminder
			// then repeats every day.
			Manager.Instance.ScheduleNotificationRepeating((int)finalSpan.TotalSeconds, 
				TimeUtils.DaysToSeconds(1), 
				MonoSingleton<LocalizationService>.Instance.GetTextByKey("NotiTitle1"),
				MonoSingleton<LocalizationService>.Instance.GetTextByKey(contentKeys[UnityEngine.Random.Range(0,4)]),
				DAILY_CALL,
				userData,
				"ts_profile",
				-1,
				null);
		}
		else if (notiId == BACK_PLAY)
		{
			CancelNotiById (BACK_PLAY);

			userData.Add("event_type", "BACK_PLAY");

			// Fires 180 seconds after the call; ResetAllNoti never schedules this one.
			Manager.Instance.ScheduleNotification(180,
				MonoSingleton<LocalizationService>.Instance.GetTextByKey("NotiTitle3"),
				MonoSingleton<LocalizationService>.Instance.GetTextByKey("NotiContent6"),
				BACK_PLAY,
				userData,
				"ts_profile",
				-1,
				null);
			
		}
	}

	public void SetNotiEnable(bool bIsEnable)
	{
		Manager.Instance.SetNotificationsEnabled(bIsEnable);
	}

	/// <summary>
	/// Posts at once with id 6 and a DAILY_GIFT event_type, so tapping it runs DailyGiftNotiClick.
	/// </summary>
	public void TestNotification() {
		Debug.Log("xzz == TestNotification");
        Dictionary<string, string> userData = new Dictionary<string, string>();
        userData.Add("event_type", "DAILY_GIFT");
      
        Manager.Instance.PostLocalNotification(
            "testnoti1title",
            "testnoticontent1",
            6, 
            userData, 
            null,
            -1,
            null);
    }
    /// <summary>
    /// Fires after 10 seconds with id 7 and, when tapped, also runs DailyGiftNotiClick.
    /// </summary>
    public void TestScheduleNotification() {
		Debug.Log("xzz == TestScheduleNotification");
        Dictionary<string, string> userData = new Dictionary<string, string>();
        userData.Add("event_type", "DAILY_GIFT");

        Manager.Instance.ScheduleNotification(
            10,
            "testnoti2title",
            "testnoticontent2",
            7, 
            userData,
            "ts_profile",
            -1,
            null);
    }
    private static Manager.OnNotificationsReceivedHandler notificationsReceivedHandler = null;
}
