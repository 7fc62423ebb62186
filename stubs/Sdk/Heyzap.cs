// Stand-in for the Heyzap SDK (outside SDK, an ad network): an ad is available once fetched and used up when
// shown. Showing calls the registered display listener with "show", then "incentivized_result_complete" for
// a rewarded video, then "hide"; showing with no ad fetched calls it with "failed". Every ad shown is recorded
// in HeyzapAds.Shown ("interstitial", "incentivized", "banner bottom").
using System;
using System.Collections;
using System.Collections.Generic;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static readonly List<string> Shown = new List<string>();
		public static bool Started;

		public static void Start(string publisherId, int options)
		{
			Started = true;
		}

		public static void HideDebugLogs()
		{
		}

		public static void HideThirdPartyDebugLogs()
		{
		}

		// Test hook: no ad fetched, no listener, nothing shown (a fresh network).
		public static void ResetStandIn()
		{
			Shown.Clear();
			Started = false;
			HZInterstitialAd.Reset();
			HZIncentivizedAd.Reset();
			HZBannerAd.Reset();
		}
	}

	// One kind of ad: available once fetched, used up when shown; showing tells the listener each state in turn.
	internal class AdSlot
	{
		internal bool fetched;

		internal void Show(string kind, Action<string> tell, params string[] states)
		{
			if (!fetched)
			{
				if (tell != null) tell("failed");
				return;
			}
			fetched = false;
			HeyzapAds.Shown.Add(kind);
			if (tell != null) foreach (string state in states) tell(state);
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		static AdDisplayListener listener;
		static readonly AdSlot slot = new AdSlot();

		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
		public static void Fetch() { slot.fetched = true; }
		public static bool IsAvailable() { return slot.fetched; }
		public static void Show() { slot.Show("interstitial", listener == null ? null : (Action<string>)(st => listener(st, "default")), "show", "hide"); }
		internal static void Reset() { listener = null; slot.fetched = false; }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		static AdDisplayListener listener;
		static readonly AdSlot slot = new AdSlot();

		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
		public static void Fetch() { slot.fetched = true; }
		public static bool IsAvailable() { return slot.fetched; }
		public static void Show()
		{
			slot.Show("incentivized", listener == null ? null : (Action<string>)(st => listener(st, "default")), "show", "incentivized_result_complete", "hide");
		}
		internal static void Reset() { listener = null; slot.fetched = false; }
	}

	public class HZBannerShowOptions
	{
		public const string POSITION_TOP = "top";
		public const string POSITION_BOTTOM = "bottom";

		public string Position = POSITION_BOTTOM;
		public bool AllowAutomaticRefresh;
	}

	public static class HZBannerAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		static AdDisplayListener listener;

		public static bool Showing;

		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			Showing = true;
			HeyzapAds.Shown.Add("banner " + options.Position);
			if (listener != null) listener("show", "default");
		}

		public static void Destroy()
		{
			Showing = false;
		}

		internal static void Reset() { listener = null; Showing = false; }
	}
}
