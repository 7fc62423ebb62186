// Stand-in for the Firebase SDK (outside SDK, analytics, remote config and cloud messaging servers): each
// call is recorded in Firebase.FirebaseApp.Calls and goes nowhere. The game reaches analytics and remote
// config only when Play Services are present, which they are not here; it may add messaging handlers.
// No server answers: dependencies are unavailable, a fetch fails, and values come from the defaults set.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableOther }

	public enum LogLevel { Error }

	public static class FirebaseApp
	{
		public static readonly List<string> Calls = new List<string>();

		static LogLevel logLevel;

		public static LogLevel LogLevel
		{
			get { return logLevel; }
			set { logLevel = value; Calls.Add("FirebaseApp.LogLevel = " + value); }
		}

		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			Calls.Add("FirebaseApp.CheckAndFixDependenciesAsync");
			return Task.FromResult(DependencyStatus.UnavailableOther);
		}
	}
}

namespace Firebase.Analytics
{
	public class Parameter
	{
		public readonly string Name;
		public readonly object Value;
		public Parameter(string name, string value) { Name = name; Value = value; }
		public Parameter(string name, long value) { Name = name; Value = value; }
		public Parameter(string name, double value) { Name = name; Value = value; }
	}

	public static class FirebaseAnalytics
	{
		public const string EventBeginCheckout = "begin_checkout";
		public const string EventEcommercePurchase = "ecommerce_purchase";
		public const string EventLevelEnd = "level_end";
		public const string EventPostScore = "post_score";
		public const string ParameterCharacter = "character";
		public const string ParameterCurrency = "currency";
		public const string ParameterLevel = "level";
		public const string ParameterLevelName = "level_name";
		public const string ParameterScore = "score";
		public const string ParameterSuccess = "success";
		public const string ParameterValue = "value";
		public const string UserPropertySignUpMethod = "sign_up_method";

		public static void LogEvent(string name) { FirebaseApp.Calls.Add("LogEvent(" + name + ")"); }
		public static void LogEvent(string name, string parameterName, string parameterValue) { FirebaseApp.Calls.Add("LogEvent(" + name + ", " + parameterName + "=" + parameterValue + ")"); }
		public static void LogEvent(string name, params Parameter[] parameters) { FirebaseApp.Calls.Add("LogEvent(" + name + ", " + parameters.Length + " parameters)"); }
		public static void SetAnalyticsCollectionEnabled(bool enabled) { FirebaseApp.Calls.Add("SetAnalyticsCollectionEnabled(" + enabled + ")"); }
		public static void SetUserProperty(string name, string value) { FirebaseApp.Calls.Add("SetUserProperty(" + name + ", " + value + ")"); }
		public static void SetUserId(string id) { FirebaseApp.Calls.Add("SetUserId(" + id + ")"); }
	}
}

namespace Firebase.RemoteConfig
{
	public enum LastFetchStatus { Success, Failure, Pending }

	public enum FetchFailureReason { Error, Throttled }

	public class ConfigSettings
	{
	}

	public class ConfigInfo
	{
		public LastFetchStatus LastFetchStatus { get; internal set; }
		public FetchFailureReason LastFetchFailureReason { get; internal set; }
		public DateTime FetchTime { get; internal set; }
		public DateTime ThrottledEndTime { get; internal set; }
	}

	public struct ConfigValue
	{
		readonly object value;
		internal ConfigValue(object value) { this.value = value; }
		public string StringValue { get { return value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : ""; } }
		public double DoubleValue { get { return value != null ? Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture) : 0; } }
		public long LongValue { get { return (long)DoubleValue; } }
	}

	public static class FirebaseRemoteConfig
	{
		static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
		static readonly ConfigInfo info = new ConfigInfo();
		static ConfigSettings settings = new ConfigSettings();

		public static ConfigSettings Settings
		{
			get { return settings; }
			set { settings = value; FirebaseApp.Calls.Add("FirebaseRemoteConfig.Settings set"); }
		}

		public static ConfigInfo Info { get { return info; } }

		// No server is reached: the fetch ends at once and fails.
		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			FirebaseApp.Calls.Add("FirebaseRemoteConfig.FetchAsync");
			info.LastFetchStatus = LastFetchStatus.Failure;
			info.LastFetchFailureReason = FetchFailureReason.Error;
			return Task.CompletedTask;
		}

		/// <summary>
		/// Always reports that nothing was activated, since no fetch succeeds here; the real call
		/// returns true when fetched values were activated.
		/// </summary>
		public static bool ActivateFetched()
		{
			FirebaseApp.Calls.Add("FirebaseRemoteConfig.ActivateFetched");
			return false;
		}

		public static void SetDefaults(IDictionary<string, object> values)
		{
			FirebaseApp.Calls.Add("FirebaseRemoteConfig.SetDefaults(" + values.Count + ")");
			foreach (KeyValuePair<string, object> kv in values)
			{
				defaults[kv.Key] = kv.Value;
			}
		}

		public static ConfigValue GetValue(string key)
		{
			object v;
			defaults.TryGetValue(key, out v);
			return new ConfigValue(v);
		}
	}
}

namespace Firebase.Messaging
{
	public class FirebaseNotification
	{
		public string Title { get; set; }
		public string Body { get; set; }
	}

	public class FirebaseMessage
	{
		public FirebaseNotification Notification { get; set; }
		public string From { get; set; }
		public Uri Link { get; set; }
		public IDictionary<string, string> Data { get; set; }
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; set; }
	}

	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; set; }
	}

	public static class FirebaseMessaging
	{
		/// <summary>
		/// Handlers are stored but nothing in this stub ever calls them, so TokenReceived and
		/// MessageReceived never fire; the real SDK raises them when a registration token or a
		/// message arrives.
		/// </summary>
		static EventHandler<TokenReceivedEventArgs> tokenReceived;
		static EventHandler<MessageReceivedEventArgs> messageReceived;

		public static event EventHandler<TokenReceivedEventArgs> TokenReceived
		{
			add { tokenReceived += value; FirebaseApp.Calls.Add("FirebaseMessaging.TokenReceived +="); }
			remove { tokenReceived -= value; }
		}

		public static event EventHandler<MessageReceivedEventArgs> MessageReceived
		{
			add { messageReceived += value; FirebaseApp.Calls.Add("FirebaseMessaging.MessageReceived +="); }
			remove { messageReceived -= value; }
		}
	}
}
