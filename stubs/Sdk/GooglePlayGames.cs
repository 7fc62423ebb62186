// Stand-in for Google Play Games (outside SDK, the sign-in service): the calls record that they ran in
// PlayGamesPlatform.Calls; nobody signs in on this machine (Social.localUser stays unauthenticated).
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static readonly List<string> Calls = new List<string>();

		static bool debugLogEnabled;

		public static bool DebugLogEnabled
		{
			get { return debugLogEnabled; }
			set { debugLogEnabled = value; Calls.Add("DebugLogEnabled = " + value); }
		}

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
		{
			Calls.Add("InitializeInstance");
		}

		public static PlayGamesPlatform Activate()
		{
			Calls.Add("Activate");
			return new PlayGamesPlatform();
		}
	}
}
