// Stand-in for the AppsFlyer SDK (outside SDK, attribution analytics): each call is recorded in Calls and
// goes nowhere. The game reaches it only when Play Services are present, which they are not here.
using System;
using System.Collections.Generic;

public static class AppsFlyer
{
	public static readonly List<string> Calls = new List<string>();

	public static void setAppsFlyerKey(string key) { Calls.Add("setAppsFlyerKey(" + key + ")"); }
	public static void setAppID(string appId) { Calls.Add("setAppID(" + appId + ")"); }
	public static void init(string key, string callbackObject) { Calls.Add("init(" + key + ", " + callbackObject + ")"); }
	public static void trackEvent(string eventName, string eventValue) { Calls.Add("trackEvent(" + eventName + ", " + eventValue + ")"); }
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { Calls.Add("trackRichEvent(" + eventName + ")"); }
}
