// Stand-in for UTNotifications (outside SDK, the phone's local notifications): Manager keeps the scheduled
// notifications (id, due time, repeat interval, title, text, user data) in Scheduled, cancels them by id or
// all, and fires OnNotificationClicked when the host taps one with Tap(id). Notifications are allowed and
// initialise successfully.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UTNotifications
{
	public class ReceivedNotification
	{
		public int id;
		public string title;
		public string text;
		public IDictionary<string, string> userData;
		public string notificationProfile;
		public int badgeNumber;
	}

	public class ScheduledNotification
	{
		public int id;
		public DateTime dueTime;
		public int repeatSeconds; // 0 when it does not repeat
		public string title;
		public string text;
		public IDictionary<string, string> userData;
		public string notificationProfile;
		public int badgeNumber;

		public override string ToString()
		{
			return string.Format("#{0} {1:yyyy-MM-dd HH:mm:ss}{2} \"{3}\" \"{4}\"", id, dueTime,
				repeatSeconds > 0 ? " every " + repeatSeconds + "s" : "", title, text);
		}
	}

	public class Manager
	{
		public delegate void OnNotificationClickedHandler(ReceivedNotification notification);
		public delegate void OnNotificationsReceivedHandler(IList<ReceivedNotification> receivedNotifications);

		static Manager s_instance;

		public static Manager Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new Manager();
				}
				return s_instance;
			}
		}

		// Test hook: forgets every notification, handler and setting (a fresh phone).
		public static void ResetStandIn()
		{
			s_instance = null;
		}

		public event OnNotificationClickedHandler OnNotificationClicked;
		public event OnNotificationsReceivedHandler OnNotificationsReceived;

		public readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();
		public bool Initialized;
		public bool NotificationsEnabled = true;

		public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
		{
			Initialized = true;
			return true;
		}

		public bool NotificationsAllowed()
		{
			return true;
		}

		public void SetNotificationsEnabled(bool enabled)
		{
			NotificationsEnabled = enabled;
		}

		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id,
			IDictionary<string, string> userData, string notificationProfile, int badgeNumber, object buttons)
		{
			Add(DateTime.Now.AddSeconds(triggerInSeconds), 0, title, text, id, userData, notificationProfile, badgeNumber);
		}

		public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id,
			IDictionary<string, string> userData, string notificationProfile, int badgeNumber, object buttons)
		{
			Add(triggerDateTime, 0, title, text, id, userData, notificationProfile, badgeNumber);
		}

		public void ScheduleNotificationRepeating(int firstTriggerInSeconds, int intervalSeconds, string title, string text, int id,
			IDictionary<string, string> userData, string notificationProfile, int badgeNumber, object buttons)
		{
			Add(DateTime.Now.AddSeconds(firstTriggerInSeconds), intervalSeconds, title, text, id, userData, notificationProfile, badgeNumber);
		}

		// Shown at once: it is kept with a due time of now.
		public void PostLocalNotification(string title, string text, int id,
			IDictionary<string, string> userData, string notificationProfile, int badgeNumber, object buttons)
		{
			Add(DateTime.Now, 0, title, text, id, userData, notificationProfile, badgeNumber);
		}

		public void CancelNotification(int id)
		{
			Scheduled.RemoveAll(n => n.id == id);
		}

		public void CancelAllNotifications()
		{
			Scheduled.Clear();
		}

		// Host hook: the player taps notification id. It is shown (OnNotificationsReceived), then clicked
		// (OnNotificationClicked); one that does not repeat is gone afterwards. False when none has that id.
		public bool Tap(int id)
		{
			ScheduledNotification n = Scheduled.Find(x => x.id == id);
			if (n == null)
			{
				return false;
			}
			if (n.repeatSeconds <= 0)
			{
				Scheduled.Remove(n);
			}
			ReceivedNotification r = new ReceivedNotification();
			r.id = n.id;
			r.title = n.title;
			r.text = n.text;
			r.userData = n.userData;
			r.notificationProfile = n.notificationProfile;
			r.badgeNumber = n.badgeNumber;
			if (OnNotificationsReceived != null)
			{
				OnNotificationsReceived(new List<ReceivedNotification> { r });
			}
			if (OnNotificationClicked != null)
			{
				OnNotificationClicked(r);
			}
			return true;
		}

		void Add(DateTime due, int repeatSeconds, string title, string text, int id,
			IDictionary<string, string> userData, string notificationProfile, int badgeNumber)
		{
			// A new notification with the id of a pending one replaces it.
			CancelNotification(id);
			ScheduledNotification n = new ScheduledNotification();
			n.id = id;
			n.dueTime = due;
			n.repeatSeconds = repeatSeconds;
			n.title = title;
			n.text = text;
			n.userData = userData != null ? new Dictionary<string, string>(userData) : null;
			n.notificationProfile = notificationProfile;
			n.badgeNumber = badgeNumber;
			Scheduled.Add(n);
		}
	}

	public static class TimeUtils
	{
		public static int DaysToSeconds(int days)
		{
			return days * 24 * 60 * 60;
		}
	}
}
